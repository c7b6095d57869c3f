/*
 * Design-time view model for the time stamp text box, which accepts DateTime or PrecisionDateTime
 * values. CreateViewForType builds the typed view, and CreateTextViewHelper uses reflection to
 * build a TimeStampTextBoxViewHelper closed over the value type and its offset type. SetProperty
 * casts the base Helper to ISetTimeStampProperties to push minimum, maximum, interval, formatter,
 * alignment and interaction mode onto the view. When a run finishes, a separate helper over the
 * runtime visual reads the final minimum and maximum back into the model through IProvideMinMax,
 * and CreateCommandContent builds the configuration pane without the base content.
 */
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Restricted;
using NationalInstruments.RuntimeSerialization;
using NationalInstruments.SourceModel;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using NationalInstruments.Controls.ViewModelProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.Design;
using NationalInstruments.PanelCommon.Properties;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Details for TimeStampTextBox.
    /// </summary>
    public class TimeStampTextBoxViewModel : NumericControlViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TimeStampTextBoxViewModel"/> class.
        /// </summary>
        /// <param name="model">Model element.</param>
        public TimeStampTextBoxViewModel(Element model)
            : base(model)
        {
        }

        /// <inheritdoc/>
        protected override ResourceUri ForegroundUri
        {
            get
            {
                // The model's directionality is appended to the resource name, formatted with the
                // invariant culture so the path doesn't vary with locale.
                var directionality = (Model as IDirectionalControl).GetValueOrDefault(c => c.Directionality);
                return new ResourceUri(typeof(TimeStampTextBoxViewModel), string.Format(CultureInfo.InvariantCulture, "Resources/FrontPanel/NeutralTimeStamp{0}", directionality));
            }
        }

        /// <summary>
        /// Gets a value indicating whether this control supports fractional seconds.
        /// </summary>
        protected virtual bool SupportsFractionalSeconds
        {
            // Passed to each time stamp editor factory in the configuration pane; subclasses can
            // override it to return false.
            get { return true; }
        }

        /// <inheritdoc />
        protected override bool ShouldUpdateHeightWhenFontSizeChanges
        {
            get { return true; }
        }

        /// <inheritdoc/>
        protected override NumericControlViewHelper CreateHelper(Type valueType, NumericControlViewModel viewModel, System.Windows.FrameworkElement view)
        {
            // The view model argument is cast with as, so the null that OnRunFinished passes comes
            // through as null.
            return CreateTextViewHelper(valueType, viewModel as TimeStampTextBoxViewModel, view);
        }

        /// <summary>
        /// Creates the platform-specific FrameworkElement for the NumericControl for the given type. 
        /// </summary>
        /// <param name="numericType">Type of the value.</param>
        /// <returns>The view.</returns>
        protected override FrameworkElement CreateViewForType(Type numericType)
        {
            FrameworkElement view;
            // Taken before the view is built, so focus behavior can be attached to the view below.
            var panel = EditControl.EditPanel;
            // Only the two date/time types get a view, both displaying local time; any other type
            // throws.
            if (numericType == typeof(PrecisionDateTime))
            {
                view = new TimeStampTextBoxPrecisionDateTime() { DisplayKind = DateTimeKind.Local };
            }
            else if (numericType == typeof(DateTime))
            {
                view = new TimeStampTextBoxDateTime() { DisplayKind = DateTimeKind.Local };
            }
            else
            {
                throw new ArgumentException("Type must be a date/time type.");
            }

            ControlFocusBehavior.SetIsAttachedControlFocusBehavior(view, panel);

            // A helper is built here only to apply the model's current formatter to the new view
            // before it is returned.
            ISetTimeStampProperties helper = (ISetTimeStampProperties)CreateTextViewHelper(numericType, this, view);
            SMTimeValueFormatter valueFormatter = ((TimeStampTextBoxModel)Model).ValueFormatter;
            helper.SetValueFormatter(valueFormatter);

            // The time stamp context menu is attached to the view, and whether it may show is
            // checked through the lambda each time, using the panel helper for this view model.
            TimeStampContextMenuManager.SetAttachContextMenu(view, true);
            TimeStampContextMenuManager.SetCanShowContextMenu(view, () => PanelContextMenuHelper.CanShowContextMenu(this));

            return view;
        }

        private static NumericControlViewHelper CreateTextViewHelper(Type valueType, TimeStampTextBoxViewModel viewModel, FrameworkElement view)
        {
            Type pointType;
            // Value types listed in ValueToOffsetType use their mapped offset type; any other type
            // is used as its own offset type.
            var pointsType = ValueToOffsetType.TryGetValue(valueType, out pointType) ? pointType : valueType;
            // The generic helper type is closed at run time and built through its (viewModel,
            // view) constructor, so the view must be a matching TimeStampTextBox<TValue, TOffset>.
            return (NumericControlViewHelper)Activator.CreateInstance(typeof(TimeStampTextBoxViewHelper<,>).MakeGenericType(valueType, pointsType), viewModel, view);
        }

        /// <inheritdoc/>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            switch (identifier.Name)
            {
                // Each case here casts the base Helper to ISetTimeStampProperties, which holds for
                // helpers built by CreateHelper, since those are TimeStampTextBoxViewHelper
                // instances.
                case "Maximum":
                    ((ISetTimeStampProperties)this.Helper).SetMaximum(value);
                    break;
                case "Minimum":
                    ((ISetTimeStampProperties)this.Helper).SetMinimum(value);
                    break;
                case "InteractionMode":
                    ((ISetTimeStampProperties)this.Helper).SetInteractionMode((TimeStampTextBoxInteractionModes)value);
                    break;
                // The passed value is not used; the formatter is read from the model again.
                case "ValueFormatter":
                    {
                        SMTimeValueFormatter valueFormatter = ((TimeStampTextBoxModel)Model).ValueFormatter;
                        ((ISetTimeStampProperties)this.Helper).SetValueFormatter(valueFormatter);
                    }
                    break;
                // CheckForValueTypeChange is given a callback that repeats this same call; the
                // interval is applied to the helper only when it returns false.
                case "Interval":
                    {
                        var timeSpan = (PrecisionTimeSpan)value;
                        if (!this.CheckForValueTypeChange(identifier, value, () => this.SetProperty(identifier, value)))
                        {
                            this.Helper.SetInterval(timeSpan);
                        }
                    }
                    break;

                case "TextAlignment":
                    ((ISetTimeStampProperties)this.Helper).SetTextAlignment(SMTextAlignmentConverter.ToTextAlignment((SMTextAlignment)value));
                    break;

                // Swallowed here, so the base class never sees value type changes through this
                // method.
                case "ValueType":
                    break;

                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        /// <inheritdoc/>
        public override void OnRunFinished(PlatformVisual runtimeVisual)
        {
            // Base handling runs first, then the model is updated from the run's final state.
            base.OnRunFinished(runtimeVisual);

            var model = (TimeStampTextBoxModel)Model;
            Type valueType = PFTypes.NITypeToRuntimeType(model.ValueType);
            // A fresh helper, with no view model, is wrapped around the runtime visual only to
            // read its minimum and maximum.
            IProvideMinMax timeHelper = (IProvideMinMax)CreateHelper(valueType, null, (FrameworkElement)runtimeVisual);
            model.Minimum = timeHelper.GetMinimum();
            model.Maximum = timeHelper.GetMaximum();

            // The value is copied back only for PrecisionDateTime views; a DateTime view leaves
            // the model's value as it was.
            var view = runtimeVisual.AsPlatformSpecificView as TimeStampTextBoxPrecisionDateTime;
            if (view != null)
            {
                model.Value = view.Value;
            }
        }

        /// <inheritdoc/>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            // The base content is not added; the header, format and behavior sections below make
            // up the whole pane.
            using (context.AddConfigurationPaneHeaderContent())
            {
                this.AddConfigurationPanelHeaderContent(context);
            }

            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.FormatGroupCommand))
                {
                    TimeValueFormatterEditorHelpers.AddTimeValueFormatEditor(context, NumericDesignerCommands.TimeStampTextBoxFormatCommand);
                }

                using (context.AddGroup(ConfigurationPaneCommands.BehaviorGroupCommand))
                {
                    // Default value, minimum and maximum use time stamp editors and the interval
                    // uses a time span editor, each honoring SupportsFractionalSeconds.
                    context.Add(NumericDesignerCommands.BindTimeStampDefaultValueCommand, new TimeStampTextBoxFactory(SupportsFractionalSeconds));
                    context.Add(NumericDesignerCommands.BindTimeStampMinimumCommand, new TimeStampTextBoxFactory(SupportsFractionalSeconds));
                    context.Add(NumericDesignerCommands.BindTimeStampMaximumCommand, new TimeStampTextBoxFactory(SupportsFractionalSeconds));
                    context.Add(NumericDesignerCommands.BindTimeStampIntervalCommand, new TimeStampTimeSpanTextBoxFactory(SupportsFractionalSeconds));
                    context.Add(CommandHelpers.SeparatorItem);
                }
            }
        }

        /// <inheritdoc/>
        protected override void OnCreateContextMenu(CreateContextMenuRoutedEventArgs args)
        {
        }

        /// <inheritdoc />
        public override PlatformImage GetContentPlaceholderImage(string name, SMRect bounds)
        {
            // The placeholder shows the model's value as text from ToString, drawn with the
            // model's font and a solid brush of its foreground color.
            return ControlEditInitializeHelpers.CreateImageFromContent(Model, bounds, (((TimeStampTextBoxModel)Model).Value).ToString(), Model.Font, new SMSolidColorBrush(Model.Foreground));
        }

        /// <summary>
        /// <see cref="NumericControlViewHelper"/> object for TimeStampTextBox
        /// </summary>
        /// <typeparam name="TValue">Numeric data type of the value.</typeparam>
        /// <typeparam name="TOffset">Numeric data type of the offset. Equal to the smallest data type capable of spanning the value's range.</typeparam>
        protected class TimeStampTextBoxViewHelper<TValue, TOffset> : NumericControlViewHelper<TValue, TOffset>, ISetTimeStampProperties, IProvideMinMax
        {
            /// <summary>
            /// Typed view reference used by every setter and getter of this helper.
            /// </summary>
            private readonly TimeStampTextBox<TValue, TOffset> _view;

            /// <summary>
            /// Initializes a new instance of the <see cref="TimeStampTextBoxViewHelper{TValue, TOffset}"/> class.
            /// </summary>
            /// <param name="viewModel">The view model.</param>
            /// <param name="view">The platform-specific view.</param>
            public TimeStampTextBoxViewHelper(TimeStampTextBoxViewModel viewModel, TimeStampTextBox<TValue, TOffset> view)
                : base(viewModel, view)
            {
                _view = view;
            }

            /// <summary>
            /// Sets the text box interaction mode.
            /// </summary>
            /// <param name="mode">.The interaction mode.</param>
            public void SetInteractionMode(TimeStampTextBoxInteractionModes mode)
            {
                // None is shown as ReadOnly with the render indicator set.
                if (mode == TimeStampTextBoxInteractionModes.None)
                {
                    _view.InteractionMode = TimeStampTextBoxInteractionModes.ReadOnly;
                    ViewAppearance.SetRenderIndicator(_view, true);
                }
                else
                {
                    // Every other mode is applied as it is and clears the render indicator that
                    // None sets.
                    _view.InteractionMode = mode;
                    ViewAppearance.SetRenderIndicator(_view, false);
                }
            }

            /// <summary>
            /// Sets the time value formatter.
            /// </summary>
            /// <param name="formatter">.The formatter.</param>
            public void SetValueFormatter(SMTimeValueFormatter formatter)
            {
                // The SM formatter is converted to a run-time TimeValueFormatter and wrapped
                // before it is assigned to the view.
                _view.ValueFormatter = new LVAssignedTimeValueFormatterWrapper() { ValueFormatter = (TimeValueFormatter)((SMValueFormatter)formatter).AsValueFormatter };
            }

            /// <summary>
            /// Sets the maximum of the control.
            /// </summary>
            /// <param name="maximum">.The maximum.</param>
            public void SetMaximum(object maximum)
            {
                // Both date types are converted to universal time and then to TValue with the
                // invariant culture; a value of any other type is ignored and the maximum stays
                // unchanged.
                if (maximum is PrecisionDateTime)
                {
                    _view.Maximum = (TValue)Convert.ChangeType(((PrecisionDateTime)maximum).ToUniversalTime(), typeof(TValue), CultureInfo.InvariantCulture);
                }
                else if (maximum is DateTime)
                {
                    _view.Maximum = (TValue)Convert.ChangeType(((DateTime)maximum).ToUniversalTime(), typeof(TValue), CultureInfo.InvariantCulture);
                }
            }

            /// <summary>
            /// Sets the minimum of the control.
            /// </summary>
            /// <param name="minimum">.The minimum.</param>
            public void SetMinimum(object minimum)
            {
                // Mirrors SetMaximum: universal time first, then conversion to TValue; a value of
                // any other type leaves the minimum unchanged.
                if (minimum is PrecisionDateTime)
                {
                    _view.Minimum = (TValue)Convert.ChangeType(((PrecisionDateTime)minimum).ToUniversalTime(), typeof(TValue), CultureInfo.InvariantCulture);
                }
                else if (minimum is DateTime)
                {
                    _view.Minimum = (TValue)Convert.ChangeType(((DateTime)minimum).ToUniversalTime(), typeof(TValue), CultureInfo.InvariantCulture);
                }
            }

            /// <inheritdoc />
            public void SetTextAlignment(TextAlignment alignment)
            {
                _view.TextAlignment = alignment;
            }

            /// <summary>
            /// Gets the maximum.
            /// </summary>
            /// <returns>The maximum.</returns>
            public object GetMaximum()
            {
                // Returned boxed as the view's TValue, which OnRunFinished assigns directly to the
                // model.
                return _view.Maximum;
            }

            /// <summary>
            /// Gets the minimum.
            /// </summary>
            /// <returns>The minimum.</returns>
            public object GetMinimum()
            {
                return _view.Minimum;
            }
        }

        /// <summary>
        /// Time stamp max min interface.
        /// </summary>
        protected interface IProvideMinMax
        {
            /// <summary>
            /// Gets the maximum.
            /// </summary>
            /// <returns>The maximum.</returns>
            object GetMaximum();

            /// <summary>
            /// Gets the minimum.
            /// </summary>
            /// <returns>The minimum.</returns>
            object GetMinimum();
        }

        /// <summary>
        /// Set time stamp properties interface.
        /// </summary>
        protected interface ISetTimeStampProperties
        {
            /// <summary>
            /// Sets the interaction mode.
            /// </summary>
            /// <param name="mode">The mode.</param>
            void SetInteractionMode(TimeStampTextBoxInteractionModes mode);

            /// <summary>
            /// Sets the value formatter.
            /// </summary>
            /// <param name="formatter">The formatter.</param>
            void SetValueFormatter(SMTimeValueFormatter formatter);

            /// <summary>
            /// Sets the maximum.
            /// </summary>
            /// <param name="maximum">The maximum.</param>
            void SetMaximum(object maximum);

            /// <summary>
            /// Sets the minimum.
            /// </summary>
            /// <param name="minimum">The minimum.</param>
            void SetMinimum(object minimum);

            /// <summary>
            /// Sets the text alignment.
            /// </summary>
            /// <param name="alignment">The alignment.</param>
            void SetTextAlignment(TextAlignment alignment);
        }
    }
}
