/*
 * Designer view model for a linear numeric pointer. It builds a view helper and a view monitor by
 * closing generic types over the runtime value type, and pushes model property writes into the
 * view through that helper. IsInverted flows the other way, from the view back into the model,
 * through the monitor and after a run. SetProperty switches off the monitor's view notifications
 * while it writes into the view, and the monitor exists only after OnCreatingView has run. The
 * class also fills the configuration pane with fill, orientation and scale commands and supplies a
 * linear-pointer resize adorner helper.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.PanelCommon;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// ViewModel that represents the LinearNumericPointerModel and its view.
    /// </summary>
    public abstract class LinearNumericPointerViewModel : NumericPointerViewModel
    {
        protected LinearNumericPointerViewModel(Element model)
            : base(model)
        {

        }

        /// <inheritdoc />
        protected override void OnCreatingView(Type valueType, FrameworkElement view)
        {
            base.OnCreatingView(valueType, view);

            // Created after the base call so the monitor wraps the view the base has just set up;
            // each new view replaces the previous monitor.
            _viewMonitor = CreateViewMonitor(valueType, this, view);
        }

        /// <inheritdoc />
        public override void OnRunFinished(PlatformVisual runtimeVisual)
        {
            base.OnRunFinished(runtimeVisual);
            
            // Copies the IsInverted state the runtime visual finished with into the model, but
            // only when both the model and the helper support it; otherwise the model keeps its
            // value.
            LinearNumericPointerModel linearNumericPointerModel = Model as LinearNumericPointerModel;
            if (linearNumericPointerModel != null)
            {
                var viewHelper = Helper as IProvideViewIsInverted;                
                if (viewHelper != null)
                {
                    linearNumericPointerModel.IsInverted = viewHelper.GetLinearNumericPointerIsInverted(runtimeVisual.AsFrameworkElement);
                }
            }
        }
        
        /// <inheritdoc />
        protected override NumericControlViewModel.NumericControlViewHelper CreateHelper(Type valueType, NumericControlViewModel viewModel, FrameworkElement view)
        {
            // Closes LinearNumericPointerViewHelper<T> over the value type, so a double value
            // gives LinearNumericPointerViewHelper<double>; its constructor casts the view to
            // LinearNumericPointer<T,T>.
            return (NumericControlViewModel.NumericControlViewHelper)Activator.CreateInstance(typeof(LinearNumericPointerViewHelper<>).MakeGenericType(valueType), viewModel, view);
        }

        private static IViewMonitor CreateViewMonitor(Type valueType, LinearNumericPointerViewModel linearNumericPointerViewModel, FrameworkElement numericControlView)
        {
            Type offsetType;
            // Uses the mapped offset type when ValueToOffsetType has an entry for the value type;
            // otherwise the value type fills both type arguments, e.g.
            // LinearNumericPointerViewMonitor<T,T>.
            Type type = !ValueToOffsetType.TryGetValue(valueType, out offsetType) ? valueType : offsetType;
            return (IViewMonitor)Activator.CreateInstance(typeof(LinearNumericPointerViewMonitor<,>).MakeGenericType(valueType, type), linearNumericPointerViewModel, numericControlView);
        }

        /// <inheritdoc />
        protected override void InvertScale(NumericPointerModel numericPointerModel)
        {
            // The cast throws if the model is not a LinearNumericPointerModel; the scale is
            // inverted by flipping the stored flag.
            LinearNumericPointerModel linearNumericPointerModel = (LinearNumericPointerModel)numericPointerModel;
            linearNumericPointerModel.IsInverted = !linearNumericPointerModel.IsInverted;
        }

        /// <inheritdoc />
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            var helper = Helper as ISetLinearNumericPointerProperties;

            // Notifications stay off for the whole write so the monitor does not react to view
            // changes this method makes itself.
            if (_viewMonitor != null)
            {
                _viewMonitor.DisableViewNotifications = true;
            }

            // Helpers that do not implement ISetLinearNumericPointerProperties take the plain base
            // path, and notifications must be turned back on before this early return.
            if (helper == null)
            {
                base.SetProperty(identifier, value);

                if (_viewMonitor != null)
                {
                    _viewMonitor.DisableViewNotifications = false;
                }
                return;
            }

            switch (identifier.Name)
            {
                // Orientation and IsInverted go only to the helper and skip base.SetProperty,
                // while Fill goes to both the helper and the base.
                case "Orientation":
                    helper.SetOrientation((SMOrientation)value);
                    break;
                case "Fill":
                    helper.SetFill(value as SMBrush);
                    base.SetProperty(identifier, value);
                    break;
                case "IsInverted":
                    helper.SetIsInverted((bool)value);
                    break;
                default:
                    base.SetProperty(identifier, value);
                    break;
            }

            if (_viewMonitor != null)
            {
                _viewMonitor.DisableViewNotifications = false;
            }
        }

        /// <inheritdoc />
        public override ResizeAdornerOptions GetResizeAdornerOptions(bool softSelect)
        {
            ResizeAdornerOptions options = base.GetResizeAdornerOptions(softSelect);
            // Replaces whatever adorner helper the base options carried; ProxiedElement must be a
            // FrameworkElement or the cast throws.
            options.ResizeAdornerHelper = new LinearNumericPointerResizeAdornerHelper(EditControl, this, (FrameworkElement)ProxiedElement);
            return options;
        }

        internal Size CalculatedMinSize()
        {
            var helper = Helper as IGetCalculatedMinSize;

            if (helper != null)
            {
                return helper.CalculatedMinSize();
            }
            // Without a helper that reports a minimum, no minimum size is imposed.
            return new Size(0, 0);
        }

        /// <inheritdoc />
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);

            // Each using scope opens a pane section or group, and disposing it closes that group,
            // so commands added inside the scope land in that group.
            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
                {
                    using (context.AddGroup(ContentFontSettingCommand.ContentFontSubgroupCommand))
                    {
                        context.Add(NumericDesignerCommands.FillColorCommand, ColorBoxFactory.ForConfigurationPane);
                    }
                }

                using (context.AddGroup(ConfigurationPaneCommands.LayoutGroupCommand))
                {
                    context.Add(NumericDesignerCommands.OrientationCommandInstance, ChoiceRadioGroupFactory.ForConfigurationPane);
                }

                using (context.AddGroup(ConfigurationPaneCommands.ScaleGroupCommand))
                {
                    context.Add(NumericDesignerCommands.ShowScaleCommand, CheckBoxFactory.ForConfigurationPane);
                    context.Add(NumericDesignerCommands.LinearNumericPointerInvertScaleCommand, CheckBoxFactory.ForConfigurationPane);
                    context.Add(NumericDesignerCommands.ScaleLabelsCommandInstance, ChoiceRadioGroupFactory.ForConfigurationPane);
                    context.Add(NumericDesignerCommands.SetScaleMappingCommandInstance, ChoiceRadioGroupFactory.ForConfigurationPane);
                    context.Add(NumericDesignerCommands.ScaleTickMarksCommandInstance, ChoiceRadioGroupFactory.ForConfigurationPane);
                    context.Add(NumericDesignerCommands.TextLabelsCommand);

                    // The text label item editor is offered only when exactly one element is
                    // selected.
                    if (context.Selection.HasExactly(1))
                    {
                        context.Add(NumericDesignerCommands.EditTextLabelItemsCommand, NumericPointerTextLabelsEditorVisualFactory.ForConfigurationPane);
                    }
                }
            }
        }

        /// <summary>
        /// Applies model changes directly to a LinearNumericPointer&lt;T,T&gt; view and reports its
        /// inversion and minimum size to the view model.
        /// </summary>
        protected class LinearNumericPointerViewHelper<T> : NumericPointerViewHelper<T>, ISetLinearNumericPointerProperties, IGetCalculatedMinSize, IProvideViewIsInverted
        {
            private readonly LinearNumericPointer<T, T> _view;

            public LinearNumericPointerViewHelper(LinearNumericPointerViewModel viewModel, FrameworkElement view) : base(viewModel, view)
            {
                _view = (LinearNumericPointer<T, T>)view;
            }

            public void SetOrientation(SMOrientation orientation)
            {
                // Any value other than Horizontal, including unexpected ones, maps to Vertical.
                _view.Orientation = orientation == SMOrientation.Horizontal ? Orientation.Horizontal : Orientation.Vertical;
                var model = (LinearNumericPointerModel)ViewModel.Model;

                // The scale location is read back from the view after the orientation change. The
                // label presenter is rebuilt because CreateLabelPresenter pads according to
                // orientation and scale side.
                model.ScaleLocation = _view.ScaleLocation;
                SetLabelPresenter(model.LabelPresenter);

                FrameworkElement frameworkElement = ((ViewModelBase)ViewModel).View.AsFrameworkElement;
                if (frameworkElement != null)
                {
                    // Sets the cross-axis size to NaN (auto) only when the user has not stored
                    // one. For example, switching to horizontal with no saved Height lets the
                    // height size to content.
                    if (_view.Orientation == Orientation.Horizontal
                        && !model.IsSet(VisualModel.HeightSymbol))
                    {
                        frameworkElement.Height = double.NaN;
                    }
                    else if (_view.Orientation == Orientation.Vertical
                        && !model.IsSet(VisualModel.WidthSymbol))
                    {
                        frameworkElement.Width = double.NaN;
                    }
                }
            }

            public void SetFill(SMBrush brush)
            {
                // A null brush clears the view's Fill.
                Brush toSet = brush?.ToBrush();
                _view.Fill = toSet;
            }

            public void SetIsInverted(bool isInverted)
            {
                _view.IsInverted = isInverted;
            }

            /// <inheritdoc />
            protected override ValuePresenter CreateLabelPresenter(string presenter)
            {
                ValuePresenter valuePresenter = base.CreateLabelPresenter(presenter);
                // Only vertical pointers get padding: 4 units on the side where the scale sits, so
                // Right when the scale is on the right, else Left.
                if (((LinearNumericPointerModel)ViewModel.Model).Orientation == SMOrientation.Vertical)
                {
                    var thickness = _view.ScaleLocation == RelativeLocation.Right
                        ? new Thickness { Right = 4 }
                        : new Thickness { Left = 4 };

                    if (valuePresenter == null)
                    {
                        // When the base returns no presenter, a formatter with these format
                        // strings is created; otherwise the existing presenter must be a
                        // ValueFormatter or the cast throws.
                        valuePresenter = new GeneralValueFormatter("G6", "0.00E0")
                        {
                            Padding = thickness
                        };
                    }
                    else
                    {
                        ((ValueFormatter)valuePresenter).Padding = thickness;
                    }
                }
                return valuePresenter;
            }

            public Size CalculatedMinSize()
            {
                
                // The minimum is a fixed 10 by 10 whatever the view's content.
                return new Size(10, 10);
            }

            public bool GetLinearNumericPointerIsInverted(FrameworkElement runtimeVisual)
            {
                // The runtime visual must be a LinearNumericPointer<T,T>; any other type makes the
                // cast throw.
                LinearNumericPointer<T,T> linearNumericPointer = (LinearNumericPointer<T,T>)runtimeVisual;
                return linearNumericPointer.IsInverted;
            }
        }

        #region view monitor class

        private sealed class LinearNumericPointerViewMonitor<TValue, TOffset> : ViewMonitor<LinearNumericPointer<TValue, TOffset>, LinearNumericPointerModel>
        {
            /// <summary>
            /// Registered on the monitor type and handed to the base constructor, with the base's
            /// OnPropertyChanged as its change callback.
            /// </summary>
            public static readonly DependencyProperty IsInvertedProperty =
                    DependencyProperty.Register(
                    "IsInverted",
                    typeof(bool),
                    typeof(LinearNumericPointerViewMonitor<TValue, TOffset>),
                    new PropertyMetadata(OnPropertyChanged));

            public LinearNumericPointerViewMonitor(ElementViewModel owner, LinearNumericPointer<TValue, TOffset> view)
                : base(owner, view, IsInvertedProperty)
            {
            }

            protected override LinearNumericPointerModel GetModel(ElementViewModel owner, LinearNumericPointer<TValue, TOffset> view)
            {
                // Both parameters are ignored; the model always comes from the owning view model.
                return ((LinearNumericPointerViewModel)Owner).Model as LinearNumericPointerModel;
            }

            protected override void SetModelProperty(LinearNumericPointerModel model, string propertyName, object value)
            {
                if (propertyName == "IsInverted")
                {
                    // When the view's value differs from the model's, the write is deferred to the
                    // dispatcher and the pending operation is stored on the owner as
                    // InvertScaleDispatcher. When that operation runs, ShouldUpdateModelProperty
                    // decides whether the write still goes through; an equal value is passed
                    // straight on.
                    if (!model.IsInverted.Equals((bool)value))
                    {
                        ((LinearNumericPointerViewModel)Owner).InvertScaleDispatcher =
                            Dispatcher.BeginInvoke(
                                new Action(() =>
                                {
                                    if (ShouldUpdateModelProperty(model))
                                    {
                                        base.SetModelProperty(model, propertyName, value);
                                    }
                                }));

                        return;
                    }
                }
                base.SetModelProperty(model, propertyName, value);
            }

            protected override void SetProperty(LinearNumericPointerModel model, string propertyName, object value)
            {
                if (propertyName == "IsInverted")
                {
                    // Only IsInverted is written; every other property name is ignored.
                    model.IsInverted = (bool)value;
                }
            }
        }

        #endregion

        /// <summary>
        /// The view model probes Helper for this with "as", so helpers that lack it fall back to
        /// base behaviour.
        /// </summary>
        protected interface ISetLinearNumericPointerProperties
        {
            void SetOrientation(SMOrientation orientation);
            void SetFill(SMBrush brush);
            void SetIsInverted(bool isInverted);
        }

        protected interface IGetCalculatedMinSize
        {
            Size CalculatedMinSize();
        }

        private interface IProvideViewIsInverted
        {
            bool GetLinearNumericPointerIsInverted(FrameworkElement runtimeVisual);
        }

        /// <summary>
        /// Null until OnCreatingView runs; SetProperty checks for null before toggling
        /// notifications.
        /// </summary>
        private IViewMonitor _viewMonitor;
    }
}
