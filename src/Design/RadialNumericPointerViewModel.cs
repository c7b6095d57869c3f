using System;
using System.Windows;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DataInfrastructure.Descriptors;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using NationalInstruments.Design;
namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The ViewModel for the <see cref="RadialNumericPointerModel"/> model.
    /// </summary>
    public abstract class RadialNumericPointerViewModel : NumericPointerViewModel
    {
        /// <summary>
        /// This stays null until a view is created, which is why SetProperty checks it before
        /// toggling notifications.
        /// </summary>
        private IViewMonitor _viewMonitor;

        /// <summary>
        /// Initializes a new instance of the RadialNumericPointerViewModel class.
        /// </summary>
        /// <param name="model">The model to take data from.</param>
        protected RadialNumericPointerViewModel(Element model)
            : base(model)
        {
        }

        /// <see cref="IResizable.ResizeDirections"/>
        public override ResizeDirections ResizeDirections
        {
            get
            {
                // All four edges can be dragged, and AspectRatioBehavior.None lets width and
                // height change independently.
                return ResizeDirections.Left
                     | ResizeDirections.Top
                     | ResizeDirections.Right
                     | ResizeDirections.Bottom;
            }
        }

        /// <see cref="IResizable.AspectRatioBehavior"/>
        public override AspectRatioBehavior AspectRatioBehavior
        {
            get
            {
                return AspectRatioBehavior.None;
            }
        }

        /// <see cref="ElementViewModel.OnCreatingView(Type, FrameworkElement)" />
        protected override void OnCreatingView(Type valueType, FrameworkElement view)
        {
            base.OnCreatingView(valueType, view);
            // One monitor is made per created view, and its generic arguments come from the view's
            // value type.
            this._viewMonitor = CreateViewMonitor(valueType, this, view);
        }


        /// <see cref="RuntimeViewModel.OnRunFinished"/>
        public override void OnRunFinished(PlatformVisual runtimeVisual)
        {
            base.OnRunFinished(runtimeVisual);

            // if the helper supports it, ask it for the current value and update the model
            if (Helper is IProvideViewScaleArc provideViewScaleArc
                && Model is RadialNumericPointerModel radialNumericPointerModel)
            {
                // The arc may have changed on the running visual, so it is copied back into the
                // model. This only happens when the helper can read it and the model is radial.
                radialNumericPointerModel.ScaleArc = provideViewScaleArc.GetRadialNumericPointerScaleArc(runtimeVisual.AsFrameworkElement);
            }
        }

        // This method exists so that derived classes can instantiate the correct type of helper.
        /// <see cref="NumericPointerViewModel.CreateHelper"/>
        protected override NumericControlViewModel.NumericControlViewHelper CreateHelper(
            Type valueType, NumericControlViewModel viewModel, FrameworkElement view)
        {
            // create a generic version of the nested helper type for the value type
            Type genericHelperType = typeof(RadialNumericPointerViewHelper<>).MakeGenericType(valueType);

            // The arguments (viewModel, view) must match the helper constructor. That constructor
            // casts the view to RadialNumericPointer<T, T> and throws if the view is any other
            // type.
            NumericControlViewHelper viewHelper = (NumericControlViewHelper)Activator.CreateInstance(genericHelperType, viewModel, view);
            return viewHelper;
        }

        /// <see cref="NumericPointerViewModel.InvertScale"/>
        protected override void InvertScale(NumericPointerModel numericPointerModel)
        {
            var radialNumericPointerModel = (RadialNumericPointerModel)numericPointerModel;
            // The monitor recognises a view arc equal to ArcSweep.Invert of the model arc as an
            // inversion and applies it deferred.
            radialNumericPointerModel.ScaleArc = ArcSweep.Invert(radialNumericPointerModel.ScaleArc);
        }

        private static IViewMonitor CreateViewMonitor(Type valueType, RadialNumericPointerViewModel radialNumericPointerModel, FrameworkElement numericControlView)
        {
            // Value types listed in ValueToOffsetType use their mapped offset type. Every other
            // type uses itself as the offset type.
            Type offsetType = ValueToOffsetType.TryGetValue(valueType, out Type maintainedOffsetType)
                                  ? maintainedOffsetType
                                  : valueType;

            Type genericMonitorType = typeof(RadialNumericPointerViewMonitor<,>).MakeGenericType(valueType, offsetType);

            // The constructor takes (owner, view), so the view must be a RadialNumericPointer of
            // exactly these two type arguments.
            var viewMonitor = (IViewMonitor)Activator.CreateInstance(genericMonitorType, radialNumericPointerModel, numericControlView);
            return viewMonitor;
        }

        /// <see cref="ElementViewModel.SetProperty(PropertySymbol, object)"/>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            bool hasHelper = Helper is ISetRadialNumericPointerProperties;
            if (this._viewMonitor != null)
            {
                // Notifications are muted while the model value is pushed into the view, so the
                // monitor does not write the same change back into the model.
                this._viewMonitor.DisableViewNotifications = true;
            }

            if (hasHelper)
            {
                var helper = (ISetRadialNumericPointerProperties)Helper;

                // Defer the properties the helper supports to the helper
                switch (identifier.Name)
                {
                    // This is matched by a literal name rather than nameof, so it must equal the
                    // property symbol's name exactly.
                    case "AllowsValueWraparound":
                        helper.SetAllowsValueWraparound((bool)value);
                        break;
                    case nameof(RadialNumericPointerModel.ScaleArc):
                        helper.SetScaleArc((ArcSweep)value);
                        break;
                    default:
                        // Delegate the remaining properties to the base class.
                        base.SetProperty(identifier, value);
                        break;
                }
            }
            else
            {
                base.SetProperty(identifier, value);
            }

            // turn the ViewMonitor back on
            if (this._viewMonitor != null)
            {
                // Notifications are switched back on only after the view has received the new
                // value.
                this._viewMonitor.DisableViewNotifications = false;
            }
        }


        /// <see cref="ElementViewModel.CreateCommandContent(ICommandPresentationContext)"/>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);
            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.ScaleGroupCommand))
                {
                    context.Add(NumericDesignerCommands.ShowScaleCommand, CheckBoxFactory.ForConfigurationPane);
                    context.Add(NumericDesignerCommands.RadialNumericPointerInvertScaleCommand, CheckBoxFactory.ForConfigurationPane);
                    context.Add(NumericDesignerCommands.ScaleLabelsCommandInstance, ChoiceRadioGroupFactory.ForConfigurationPane);
                    context.Add(NumericDesignerCommands.ScaleTickMarksCommandInstance, ChoiceRadioGroupFactory.ForConfigurationPane);
                    context.Add(NumericDesignerCommands.SetScaleMappingCommandInstance, ChoiceRadioGroupFactory.ForConfigurationPane);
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
        /// A helper object which performs view specific operations. The helper is available from the ViewModel to reduce the 
        /// need for type checks when interfacing with the view.
        /// </summary>
        /// <typeparam name="T">The type of value this <see cref="RadialNumericPointerViewModel"/> is configured to support.</typeparam>
        protected class RadialNumericPointerViewHelper<T> : NumericPointerViewHelper<T>, ISetRadialNumericPointerProperties, IProvideViewScaleArc
        {
            /// <summary>
            /// A strongly typed version of the view.
            /// </summary>
            private readonly RadialNumericPointer<T, T> _view;

            /// <summary>
            /// Initialize a new instance of the RadialNumericPointerViewHelper class for a specified view model. 
            /// </summary>
            /// <param name="viewModel">The view model that this view operates on.</param>
            /// <param name="view">The view which accepts changes from the view model and displays the state of the view model in a manner appropriate to the target datatype.</param>
            public RadialNumericPointerViewHelper(RadialNumericPointerViewModel viewModel, FrameworkElement view)
                : base(viewModel, view)
            {
                _view = (RadialNumericPointer<T, T>)view;
            }

            /// <inheritdoc/>
            public void SetAllowsValueWraparound(bool allowWraparound)
            {
                _view.AllowValueWraparound = allowWraparound;
            }


            /// <inheritdoc/>
            public void SetScaleArc(ArcSweep scaleArc)
            {
                _view.ScaleArc = scaleArc;
            }

            public override void SetInterval(object interval)
            {
                var descriptor = DataTypeDescriptors.GetDescriptorInstance<T>() as IOpComparison<T>;
                var subDescriptor = DataTypeDescriptors.GetDescriptorInstance<T>() as IOpSubtraction<T, T>;
                var divisionDescriptor = DataTypeDescriptors.GetDescriptorInstance<T>() as IOpDivision<T, T>;
                var conversionDescriptor = DataTypeDescriptors.GetDescriptorInstance<int>() as IOpConversion<int, T>;
                var numericDescriptor = DataTypeDescriptors.GetDescriptorInstance<T>() as IOpNumeric<T>;
                // A zero interval turns coercion off and replaces the interval with one tenth of
                // the range. For example, minimum 0 and maximum 100 give an interval of 10.
                if (descriptor.Compare(ToOffset(interval), numericDescriptor.Zero) == 0)
                {
                    this._view.CoercionMode = NumericPointerCoercionMode.None;
                    var deltaXValue = subDescriptor.Subtract(this._view.Maximum, this._view.Minimum);
                    conversionDescriptor.TryConvert(10, out T tenT);
                    var interval1 = divisionDescriptor.Divide(deltaXValue, tenT);
                    _view.Interval = interval1;
                }
                else
                {
                    // Invariant culture makes a string interval such as "0.5" convert the same way
                    // regardless of the user's locale.
                    _view.Interval = (T)Convert.ChangeType(interval, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
                }
            }

            public ArcSweep GetRadialNumericPointerScaleArc(FrameworkElement runtimeVisual)
            {
                // This requires the runtime visual to be a RadialNumericPointer<T, T>; any other
                // type makes the cast throw.
                return ((RadialNumericPointer<T, T>)runtimeVisual).ScaleArc;
            }
        }

        /// <summary>
        /// Monitors the view's properties for changes and updates the model with those changes.
        /// </summary>
        /// <typeparam name="TValue">The value type of the monitored view.</typeparam>
        /// <typeparam name="TOffset">The offset type of the monitored view.</typeparam>
        private sealed class RadialNumericPointerViewMonitor<TValue, TOffset> : ViewMonitor<RadialNumericPointer<TValue, TOffset>, RadialNumericPointerModel>
        {
            /// <summary>
            /// ScaleArc DependencyProperty  
            /// </summary>
            public static readonly DependencyProperty ScaleArcProperty
                = DependencyProperty.Register(
                    nameof(RadialNumericPointerModel.ScaleArc),
                    typeof(ArcSweep),
                    typeof(RadialNumericPointerViewMonitor<TValue, TOffset>),
                    new PropertyMetadata(OnPropertyChanged));

            private readonly RadialNumericPointer<TValue, TOffset> _view;

            /// <summary>
            /// Initializes a new instance of the RadialNumericPointerViewMonitor class that monitors a particular view instance.  
            /// </summary>
            /// <param name="owner">The view model that created the view monitored by this object.</param>
            /// <param name="view">The FrameworkElement that will be monitored for changes.</param>
            public RadialNumericPointerViewMonitor(ElementViewModel owner, RadialNumericPointer<TValue, TOffset> view) : base(owner, view, ScaleArcProperty)
            {
                // The base class watches ScaleArcProperty. This typed reference is kept so
                // GetTransactionPurpose can check IsLoaded.
                this._view = view;
            }

            /// <summary>
            /// Gets or creates the model to be updated.
            /// </summary>
            /// <param name="owner">The view model that can be used to identify the model to be updated.</param>
            /// <param name="view">The view element being monitored.</param>
            /// <returns>The model to be updated.</returns>
            protected override RadialNumericPointerModel GetModel(ElementViewModel owner, RadialNumericPointer<TValue, TOffset> view)
            {
                // The as cast yields null when the owner's model is not a
                // RadialNumericPointerModel.
                return ((RadialNumericPointerViewModel)owner).Model as RadialNumericPointerModel;
            }

            /// <summary>
            /// Update the model property, but handle the scale arc specifically so that an inverted scale from the view
            /// is applied to the model deferred.
            /// </summary>
            /// <param name="model">The model to set.</param>
            /// <param name="propertyName">The name of the model property to set.</param>
            /// <param name="value">The new property value to apply.</param>
            protected override void SetModelProperty(RadialNumericPointerModel model, string propertyName, object value)
            {
                if (propertyName == nameof(RadialNumericPointerModel.ScaleArc))
                {
                    // The view returns the real values, which can get swapped when the scale arc side order gets inverted.
                    var dpValue = ((ArcSweep)value);
                    // The doubles are compared exactly, so an arc identical to the model's is
                    // dropped and no model update is made.
                    if (dpValue.SweepAngle.Equals(model.ScaleArc.SweepAngle) && dpValue.StartAngle.Equals(model.ScaleArc.StartAngle))
                    {
                        // if the arc sweeps the same way and the start angles match, do nothing
                    }
                    else
                    {
                        var flippedScaleArc = ArcSweep.Invert(model.ScaleArc);
                        // A view arc equal to the inverted model arc means the scale was inverted
                        // in the view. The update is queued on the dispatcher, and its operation
                        // is stored on the view model.
                        if (dpValue.SweepAngle.Equals(flippedScaleArc.SweepAngle) && dpValue.StartAngle.Equals(flippedScaleArc.StartAngle))
                        {
                            var viewModel = (RadialNumericPointerViewModel)Owner;
                            viewModel.InvertScaleDispatcher = this.Dispatcher.BeginInvoke(() =>
                            {
                                // if the view scale was inverted directly, update the model
                                if (ShouldUpdateModelProperty(model))
                                {
                                    // By the time the deferred call runs,
                                    // ShouldUpdateModelProperty decides whether the model still
                                    // needs this value.
                                    base.SetModelProperty(model, propertyName, value);
                                }
                            });
                        }
                        else
                        {
                            // Any other arc is a genuine change and is written to the model
                            // immediately.
                            base.SetModelProperty(model, propertyName, value);
                        }
                    }
                }
                else
                {
                    base.SetModelProperty(model, propertyName, value);
                }
            }

            /// <summary>
            /// Gets the TransactionPurpose to use when updating the model.
            /// </summary>
            /// <param name="model">The model to be updated.</param>
            /// <param name="propertyName">The property to be updated.</param>
            /// <returns>The TransactionPurpose.</returns>
            protected override TransactionPurpose GetTransactionPurpose(RadialNumericPointerModel model, string propertyName)
            {
                // Values that arrive before the view has loaded come from initialisation, so they
                // are recorded as non-user changes.
                if (!this._view.IsLoaded)
                {
                    // if the view has not been fully loaded, its values are not from the user.
                    return TransactionPurpose.NonUser;
                }
                // otherwise use the base class implementation
                return base.GetTransactionPurpose(model, propertyName);
            }

            /// <summary>
            /// Sets a model property.
            /// </summary>
            /// <param name="model">The model to set.</param>
            /// <param name="propertyName">The name of the model property to set.</param>
            /// <param name="value">The new property value to apply.</param>
            protected override void SetProperty(RadialNumericPointerModel model, string propertyName, object value)
            {
                switch (propertyName)
                {
                    // Only ScaleArc is written here; any other property name is ignored.
                    case nameof(RadialNumericPointerModel.ScaleArc):
                        model.ScaleArc = (ArcSweep)value;
                        break;
                }
            }
        }

        /// <summary>
        /// An interface that the helper classes can implement if they can set the properties on their respective runtime visuals.
        /// </summary>
        protected interface ISetRadialNumericPointerProperties
        {
            /// <summary>
            /// Sets the AllowValueWraparound property.
            /// </summary>
            /// <param name="allowWraparound">The new value for the property.</param>
            void SetAllowsValueWraparound(bool allowWraparound);

            /// <summary>
            /// Sets the ScaleArc property.
            /// </summary>
            /// <param name="scaleArc">The new value for the property.</param>
            void SetScaleArc(ArcSweep scaleArc);
        }

        /// <summary>
        /// An interface to ask the helper to return the property value directly from the view.
        /// </summary>
        private interface IProvideViewScaleArc
        {
            /// <summary>
            /// Gets the ScaleArc property from the runtime visual.
            /// </summary>
            /// <param name="runtimeVisual">The view to pull the value from.</param>
            /// <returns>The ScaleArc value of the view.</returns>
            ArcSweep GetRadialNumericPointerScaleArc(FrameworkElement runtimeVisual);
        }
    }
}
