using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.Design.ControlModel;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Editing;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Highlight;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    using CommonModel = NationalInstruments.CommonModel;

    /// <summary>
    /// A numeric control model whose value, limits and interval are timestamps. Directionality is
    /// derived from the interaction flags rather than stored.
    /// </summary>
    public class TimeStampTextBoxModel : NumericControlModel,
        IDirectionalControl,
        ITextAlignmentModel,
        ITimeValueFormatterOwner,
        IHtmlGeneratorProvider
    {
        /// <summary>
        /// All interaction modes.
        /// </summary>
        const TimeStampTextBoxInteractionModes AllInteractionModes = TimeStampTextBoxInteractionModes.CalendarButton |
            TimeStampTextBoxInteractionModes.SelectionText | TimeStampTextBoxInteractionModes.SpinButtons |
                                                                TimeStampTextBoxInteractionModes.ClipToSection | TimeStampTextBoxInteractionModes.CapabilityToEdit;
        /// <summary>
        /// Stores the value formatter of the control.
        /// </summary>
        public static readonly PropertySymbol ValueFormatterSymbol;

        /// <summary>
        /// Stores specific interaction modes for the parts of the control.
        /// </summary>
        public static readonly PropertySymbol InteractionModeSymbol;

        /// <summary>
        /// Stores text alignment of the control.
        /// </summary>
        public static readonly PropertySymbol TextAlignmentSymbol;

        /// <summary>
        /// This element name must match the name in the parser factory attribute on Create.
        /// </summary>
        private const string TimeStampTextBoxName = "TimeStampTextBox";

        /// <summary>
        /// Name of the property controlling the behavior of how text is formatted.
        /// </summary>
        public const string ValueFormatterName = "ValueFormatter";

        /// <summary>
        /// Name of the property controlling the interaction mode.
        /// </summary>
        public const string InteractionModeName = "InteractionMode";

        /// <summary>
        /// Name of the property controlling the text alignment.
        /// </summary>
        public const string TextAlignmentName = "TextAlignment";

        /// <inheritdoc/>
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.TimeStampTextBoxPrecisionDateTime";

        /// <summary>
        /// Initializes static members of the TimeStampTextBoxModel class.
        /// </summary>
        static TimeStampTextBoxModel()
        {
            // The formatter has its own serializer and is flagged as a commonly used serializable
            // property.
            ValueFormatterSymbol = UIModel.ExposePropertySymbol<TimeStampTextBoxModel>(ValueFormatterName, SMTimeValueFormatter.Default,
                new TimeValueFormatterPropertySerializer(), PropertySymbolAttributes.CommonlyUsedSerializableProperty);
            // The default enables every interaction, so a new control starts TwoWay. This must
            // stay equal to the InteractionModeName case in DefaultValue.
            InteractionModeSymbol = UIModel.ExposePropertySymbol<TimeStampTextBoxModel>(InteractionModeName, AllInteractionModes);
            // Alignment defaults to centered. Three generators derive the flexbox alignment, the
            // HTML text alignment and the JSON value from this one property.
            TextAlignmentSymbol = UIModel.ExposePropertySymbol<TimeStampTextBoxModel>(TextAlignmentName, SMTextAlignment.Center)
                                                 .WithService<TimeStampTextBoxModel>(HtmlPropertyGenerators.TextAlignmentAsFlexboxAlignmentGenerator)
                                                 .WithService<TimeStampTextBoxModel>(HtmlPropertyGenerators.TextAlignmentGenerator)
                                                 .WithService<TimeStampTextBoxModel>(JsonPropertyGenerators.TextAlignmentGenerator);

            // Only the HTML default of the minimum height is changed. The desktop default comes
            // from the base metadata.
            VisualModel.MinHeightSymbol.OverrideHtmlDefaultValue<TimeStampTextBoxModel>(16f);
            // The minimum width of 40 is overridden through serializable metadata, for this type
            // only.
            VisualModel.MinWidthSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(40f), typeof(TimeStampTextBoxModel));
        }

        /// <summary>
        /// Initializes a new instance of the TimeStampTextBoxModel class.
        /// </summary>
        protected TimeStampTextBoxModel()
        {
        }

        /// <summary>
        /// Gets the name of the XML element.
        /// </summary>
        public override XName XmlElementName => XName.Get(TimeStampTextBoxName, "http://www.ni.com/Controls.LabVIEW.Design");

        /// <summary>
        /// Creates a <see cref="TimeStampTextBoxModel"/> based on the data in <paramref name="info"/>.
        /// </summary>
        /// <param name="info">Parsing information for the current <see cref="Element"/>.</param>
        /// <returns>A new instance of <see cref="TimeStampTextBoxModel"/>.</returns>
        [XmlParserFactoryMethod(TimeStampTextBoxName, "http://www.ni.com/Controls.LabVIEW.Design")]
        public static TimeStampTextBoxModel Create(IElementCreateInfo info)
        {
            // The constructor is protected, so the XML parser builds instances here. The element
            // name and namespace in the attribute match XmlElementName.
            var model = new TimeStampTextBoxModel();
            model.Initialize(info);
            return model;
        }

        /// <inheritdoc />
        public override string SpecificKind => base.SpecificKind + Directionality;

        /// <inheritdoc />
        public override bool ShouldTransferProperty(PropertySymbol symbol, PropertyExpression valueToTransfer, UIModel fromControl)
        {
            // For the numeric target models, only transfer maximum and minimum if they
            // are Date Times (and not Double Precisions).
            if (symbol == MinimumSymbol || symbol == MaximumSymbol || symbol == IntervalSymbol)
            {
                // A null value is never transferred. An expression without an immediate value is
                // always transferred. An immediate value is transferred only when it is a
                // PrecisionDateTime, so a double limit from another numeric control is dropped and
                // this control keeps its own timestamp limits.
                return valueToTransfer != null &&
                      (!valueToTransfer.HasImmediateValue || valueToTransfer.ImmediateValue is PrecisionDateTime);
            }

            return base.ShouldTransferProperty(symbol, valueToTransfer, fromControl);
        }

        /// <inheritdoc />
        public override IEnumerable<PartInformation> ControlDesignParts => new[]
        {
            new PartInformation(CommonRenderProperties.BackgroundImageProperty, LocalizedStrings.CommonRenderProperties_BackgroundImageName),
            new PartInformation(NumericRenderProperties.IncrementBackgroundImageProperty, LocalizedStrings.NumericRenderProperties_IncrementBackgroundImageName),
            new PartInformation(NumericRenderProperties.DecrementBackgroundImageProperty, LocalizedStrings.NumericRenderProperties_DecrementBackgroundImageName),
            new PartInformation(NumericRenderProperties.CalendarBackgroundImageProperty, LocalizedStrings.NumericRenderProperties_CalendarBackgroundImageName),
            new PartInformation(CommonRenderProperties.ContentPlaceholderImageProperty, LocalizedStrings.CommonRenderProperties_ContentPlaceholderImageName, PartBehaviors.AllowedWhenDataBound | PartBehaviors.ShowOnlyLocalValue)
        };

        #region Properties

        /// <summary>
        /// The value formatter controls multiple things about the way the text appears,
        /// the format string used to display it, if the control will show fractional seconds,
        /// and if strings like Short time, Long Time, Short Date, and Long Date will override
        /// formatting.
        /// </summary>
        /// <exclude/>
        public SMTimeValueFormatter ValueFormatter
        {
            // With no immediate value, the symbol default SMTimeValueFormatter.Default is
            // returned.
            get => this.ImmediateValueOrDefault<SMTimeValueFormatter>(ValueFormatterSymbol);
            set => this.SetOrReplaceImmediateValue(ValueFormatterSymbol, value);
        }

        /// <summary>
        /// The interaction mode controls whether or not the user can edit and what part of the timestamp
        /// controls the user can adjust.
        /// </summary>
        /// <exclude/>
        public TimeStampTextBoxInteractionModes InteractionMode
        {
            // With no immediate value, the getter returns AllInteractionModes, which is the
            // symbol's default.
            get => this.ImmediateValueOrDefault<TimeStampTextBoxInteractionModes>(InteractionModeSymbol);
            set
            {
                // Directionality is derived from InteractionMode, so it has to be read before the
                // new value is stored. Read afterwards, it could never differ from the current
                // value, and no change notice would be raised.
                var oldDirectionality = Directionality;
                this.SetOrReplaceImmediateValue(InteractionModeSymbol, value);

                // Notify that Directionality also changed
                if (oldDirectionality != Directionality)
                {
                    TransactionRecruiter.EnlistPropertyChanged(this, IDirectionalControlConstants.DirectionalityName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text alignment of the control.
        /// <exclude/>
        /// </summary>
        public SMTextAlignment TextAlignment
        {
            get => this.ImmediateValueOrDefault<SMTextAlignment>(TextAlignmentSymbol);
            set => this.SetOrReplaceImmediateValue(TextAlignmentSymbol, value);
        }

        /// <summary>
        /// True ahead of time that this model will return true for <see cref="ITextAlignmentModel.SupportsTextAlignment"/>.
        /// </summary>
        public bool SupportsTextAlignment => true;
        #endregion

        #region Overrides

        /// <inheritdoc/>
        public override object DefaultValue(PropertySymbol identifier) => identifier.Name switch
        {
            ValueTypeName => NITypes.Timestamp,
            ValueName => PrecisionDateTime.FromLabViewTime(0, 0, DateTimeKind.Utc),
            InteractionModeName => AllInteractionModes,
            _ => base.DefaultValue(identifier),
        };

        /// <inheritdoc/>
        protected override object GetDefaultMaximum(NIType valueType) => new PrecisionDateTime(new DateTime(9999, 12, 31, 11, 59, 59, 999));

        /// <inheritdoc/>
        protected override object GetDefaultMinimum(NIType valueType) => new PrecisionDateTime(new DateTime(1900, 1, 1, 0, 0, 0, 0));

        /// <inheritdoc/>
        protected override object GetDefaultInterval(NIType valueType) => PrecisionTimeSpan.FromSeconds(1);

        /// <inheritdoc />
        public override Type GetPropertyType(PropertySymbol identifier) => identifier.Name switch
        {
            IntervalName => typeof(PrecisionTimeSpan),
            ValueFormatterName => typeof(SMTimeValueFormatter),
            InteractionModeName => typeof(TimeStampTextBoxInteractionModes),
            TextAlignmentName => typeof(SMTextAlignment),
            _ => base.GetPropertyType(identifier),
        };

        /// <summary>
        /// Gets or sets the type of the value.
        /// </summary>
        public override NIType RepresentationType { get => base.RepresentationType; set { } }

        /// <inheritdoc />
        public override XamlGenerationHelper XamlGenerationHelper => new TimeStampTextBoxXamlHelper(this);

        #endregion

        #region IDirectionalControl

        /// <summary>
        /// Determines if the control is read-only, write-only, or read/write.
        /// </summary>
        public Directionality Directionality
        {
            get
            {
                // Any single flag makes the control TwoWay. Only exactly None gives Output.
                if (InteractionMode != TimeStampTextBoxInteractionModes.None)
                {
                    return Directionality.TwoWay;
                }

                return Directionality.Output;
            }

            set
            {
                // Setting TwoWay replaces any custom subset of flags with all of them, even when
                // the control was already TwoWay. Output clears every flag. Any other
                // directionality is rejected.
                switch (value)
                {
                    case Directionality.TwoWay:
                        InteractionMode = AllInteractionModes;
                        break;
                    case Directionality.Output:
                        InteractionMode = TimeStampTextBoxInteractionModes.None;
                        break;
                    default:
                        // Only TwoWay and Output can be represented by interaction flags.
                        throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Create the control moderator for the model.
        /// </summary>
        /// <returns>The <see cref="PropertyTypeModerator"/>.</returns>
        protected override PropertyTypeModerator CreateModeratorCore() => new TimeStampTextBoxControlPropertyTypeModerator(this);

        /// <summary>
        /// Gets the value of ValuePropertyAndValueTypeProperty.
        /// </summary>
        public override IEnumerable<ValueTypePropertyInformation> ValuePropertyAndValueTypeProperty => new Collection<ValueTypePropertyInformation>()
        {
            new ValueTypePropertyInformation(
                NumericControlModel.ValueTypeSymbol,
                ValueType,
                new Collection<PropertySymbol>()
                {
                    NumericControlModel.MaximumSymbol,
                    NumericControlModel.MinimumSymbol
                })
        };
        #endregion

        #region Helper Methods

        /// <summary>
        /// Returns the type of the control class that is associated with this model class.
        /// </summary>
        /// <returns>The type of the control class.</returns>
        private static Type GetControlType() => typeof(TimeStampTextBoxPrecisionDateTime);

        #endregion

        #region Xaml Helper

        /// <summary>
        /// Class to help with generating Xaml code for <see cref="TimeStampTextBoxModel"/>.
        /// </summary>
        protected class TimeStampTextBoxXamlHelper : NumericControlModel.NumericControlXamlHelper
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="TimeStampTextBoxXamlHelper"/> class.
            /// </summary>
            /// <param name="model">The model.</param>
            public TimeStampTextBoxXamlHelper(TimeStampTextBoxModel model)
            {
            }

            /// <inheritdoc/>
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName) =>
                 propertyName.Name switch
                 {
                     // Don't map these in GenerateAdditionalData
                     ValueFormatterName or
                     InteractionModeName or
                     TextAlignmentName => DefaultAttributeName(propertyName),
                     _ => base.AttributeName(model, propertyName)
                 };

            /// <inheritdoc/>
            public override Type ControlType => GetControlType();

            /// <inheritdoc/>
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                base.GenerateAdditionalData(model, uiElement, context);

                // The desktop markup always shows local time, whatever the formatter holds.
                uiElement.AttributePropertyValues.Add(new NameWithNamespace("DisplayKind", uiElement.ParsedType.Namespace), DateTimeKind.Local);

                // Add additional attibute for surface controls below proxy matrix
                // Using a ValueFormatterWrapper to mimic what the HTML uses for development since it is a value type

                var name = new NameWithNamespace(ValueFormatterName, uiElement.ParsedType.Namespace);
                // The desktop formatter is nested inside a wrapper element, the same shape the
                // HTML uses.
                var valueFormatterWrapper = XamlGenerationHelper.CreateTypelessElementForType(typeof(LVAssignedTimeValueFormatterWrapper));

                var propertyExpression = model.GetPropertyExpression(TimeStampTextBoxModel.ValueFormatterSymbol);
                // When the model holds no expression for the formatter, one is built from the
                // getter, which falls back to SMTimeValueFormatter.Default. The CurrentValue read
                // below therefore always has a source.
                propertyExpression ??= new ValueExpression(((TimeStampTextBoxModel)model).ValueFormatter);
                var formatter = XamlGenerationHelper.CreateTypelessElementForType(typeof(Controls.Primitives.TimeValueFormatter));
                var valueFormatter = (SMTimeValueFormatter)propertyExpression.CurrentValue;
                // Only Format, FractionalSeconds and ExpandStandardFormats are copied onto the
                // desktop formatter element.
                formatter.AttributePropertyValues.Add(new NameWithNamespace("Format", string.Empty), valueFormatter.Format);
                formatter.AttributePropertyValues.Add(new NameWithNamespace("FractionalSeconds", string.Empty), valueFormatter.FractionalSeconds);
                formatter.AttributePropertyValues.Add(new NameWithNamespace("ExpandStandardFormats", string.Empty), valueFormatter.ExpandStandardFormats);
                valueFormatterWrapper.ElementPropertyValues.Add(new NameWithNamespace(ValueFormatterName, name.Namespace), formatter);
                // The indexer overwrites any element already stored under this name rather than
                // adding a second one.
                uiElement.ElementPropertyValues[name] = valueFormatterWrapper;

                // Add proxy type descriptors required for data editor and context menu support
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptorsOfValueProperty(uiElement, context, NITypes.Timestamp);

                // Must add attribute to prevent NXG -> WPF generation from fully qualifying nested attributes
                // The Attibute name cannot be fully qualified as it messes up the Attributes on write
                var attributeName = new NameWithNamespace(TimeStampContextMenuManager.AttachContextMenuPropertyName, ReflectionHelpers.GetXmlnsFromType(typeof(TimeStampContextMenuManager)));
                // The context menu attribute is added as a plain true value under the menu
                // manager's own namespace.
                uiElement.AttributePropertyValues.Add(attributeName, value: true);
            }

            /// <inheritdoc />
            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // Skip these properties for WPF generation
                if (propertySymbol.Name == ValueFormatterName)
                {
                    // The formatter is written as a nested element by GenerateAdditionalData, so
                    // the base visit must not also emit it as an attribute.
                    return;
                }

                // For NGPDialog generation, an Output control is not written as None. It gets
                // AnySpinButton and a visible render indicator instead. Every other hint, or any
                // non-None mode, goes through the base visit.
                if (propertySymbol.Name == InteractionModeName && context.Hints == XamlGeneratingHints.NGPDialog &&
                    (TimeStampTextBoxInteractionModes)propertyValue.CurrentValue == TimeStampTextBoxInteractionModes.None)
                {
                    // AnySpinButton is written under the InteractionMode attribute name in place
                    // of None.
                    uiElement.AttributePropertyValues.Add(DefaultAttributeName(propertySymbol), TimeStampTextBoxInteractionModes.AnySpinButton);
                    // The render indicator is turned on for such controls in the dialog.
                    uiElement.AttributePropertyValues.Add(new NameWithNamespace("ViewAppearance.RenderIndicator", ReflectionHelpers.GetXmlnsFromType(typeof(ViewAppearance))), true);
                    return;
                }

                base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
            }
        }
        #endregion

        #region Property Type Moderator

        /// <summary>
        /// The property type moderator
        /// </summary>
        private sealed class TimeStampTextBoxControlPropertyTypeModerator : NumericControlModel.NumericControlPropertyTypeModerator
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="TimeStampTextBoxControlPropertyTypeModerator"/> class.
            /// </summary>
            /// <param name="model">The model the object works in reference to.</param>
            public TimeStampTextBoxControlPropertyTypeModerator(TimeStampTextBoxModel model) : base(model)
            {
            }

            /// <inheritdoc/>
            protected override CommonModel.PropertyBindingBehavior GetPreferredBehaviorCore(string propertyName)
            {
                if (propertyName == "Value")
                {
                    // Value prefers the Timestamp type. The false is passed to the binding
                    // behavior as given.
                    return new CommonModel.PropertyBindingBehavior(NITypes.Timestamp, false);
                }

                // Every property except Value uses the numeric model's preference.
                return base.GetPreferredBehaviorCore(propertyName);
            }

            /// <inheritdoc/>
            protected override CommonModel.PropertyTypeCompatibilityResult IsCompatibleBehaviorCore(string propertyName, CommonModel.PropertyBindingBehavior newBehavior) =>
                propertyName == "Value" && newBehavior.DataType.IsTimestamp()
                    ? new CommonModel.PropertyTypeCompatibilityResult(CommonModel.PropertyTypeCompatibility.Compatible)
                    : new CommonModel.PropertyTypeCompatibilityResult(CommonModel.PropertyTypeCompatibility.Incompatible);
        }
        #endregion

        #region Html Generators

        /// <inheritdoc />
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator => new TimeStampTextHtmlGenerator();

        /// <summary>
        /// The HTML generator.
        /// </summary>
        protected class TimeStampTextHtmlGenerator : NumericControlModel.NumericControlHtmlGenerator
        {
            /// <inheritdoc />
            public override string JsonModelKind => "niTimeStampTextBox";

            /// <inheritdoc />
            /// <remarks>jqx-date-time-picker is the jqxCore element required to instantiate a timestamp textbox.</remarks>
            public override string HtmlElementName => "jqx-date-time-picker";

            /// <inheritdoc />
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model) => base.GetReservedHtmlAttributeNames(model).Concat(new[]
            {
                "calendar-button",
                "display-kind",
                "drop-down-display-mode",
                "edit-mode",
                "format-string",
                "spin-buttons",
                "spin-buttons-initial-delay",
                "spin-buttons-position",
            });

            /// <inheritdoc />
            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
            {
                // The context's control model is assumed to be this model type. Any other type
                // fails the cast.
                var model = (TimeStampTextBoxModel)context.ControlModel;

                switch (propertyName)
                {
                    case InteractionModeName:
                        // One property produces two attributes. spin-buttons is written on this
                        // context, and calendar-button goes on a new property context whose result
                        // is returned.
                        context.GenerateBoolean("spin-buttons", model.InteractionMode.HasFlag(TimeStampTextBoxInteractionModes.SpinButtons));
                        return context.CreatePropertyContext().GenerateBoolean("calendar-button", model.InteractionMode.HasFlag(TimeStampTextBoxInteractionModes.CalendarButton));
                    case IntervalName:
                        return false; // The Interval in the timestamp textboxes is for the spin buttons. And because we don't currently support buttons we don't need to generate the interval.
                    // The HTML limits are read from the model's Maximum, not from the expression
                    // passed in.
                    case MaximumName:
                        return GeneratePrecisionDateTime("max", model.Maximum, context);
                    case MinimumName:
                        return GeneratePrecisionDateTime("min", model.Minimum, context);
                    case ValueName:
                        // When the expression has no current value, the symbol's default for this
                        // model is used, so the cast never sees null.
                        var updatedValue = propertyExpression.CurrentValue != null ? (PrecisionDateTime)propertyExpression.CurrentValue : (PrecisionDateTime)ValueSymbol.GetDefaultValue(context.ControlModel);
                        return GeneratePrecisionDateTime("value", updatedValue, context);
                    case ValueFormatterName:
                        context.AttributeName = "format-string";
                        // The HTML format string is fixed and ignores ValueFormatter. It shows a
                        // 12-hour clock with milliseconds and an AM/PM marker.
                        context.AttributeValue = JsonModelDataTypeSerializer.SerializeString("MM/dd/yyyy hh:mm:ss.fff tt");
                        return true;
                    case ValueTypeName:
                        return false; // The value type in the timestamp textboxes is always a timestamp type. So, we don't need to generate the valueType.
                    default:
                        return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
                }
            }

            /// <inheritdoc />
            protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
            {
                // Same assumption as the HTML path: the control model must be a
                // TimeStampTextBoxModel.
                var model = (TimeStampTextBoxModel)context.ControlModel;

                switch (propertyName)
                {
                    case InteractionModeName:
                        // Like the HTML path, one property yields two JSON values: spinButtons
                        // here, and showCalendarButton on a separate property context.
                        context.GenerateBoolean("spinButtons", model.InteractionMode.HasFlag(TimeStampTextBoxInteractionModes.SpinButtons));
                        var calcContext = context.CreatePropertyContext();
                        var showCalendar = model.InteractionMode.HasFlag(TimeStampTextBoxInteractionModes.CalendarButton);
                        return calcContext.GenerateBoolean("showCalendarButton", showCalendar);
                    case IntervalName:
                        return false; // The Interval in the timestamp textboxes is for the spin buttons. And because we don't currently support buttons we don't need to generate the interval.
                    case MaximumName:
                        // The JSON limits are likewise read from the model rather than from the
                        // expression.
                        return GeneratePrecisionDateTime("maximum", model.Maximum, context);
                    case MinimumName:
                        return GeneratePrecisionDateTime("minimum", model.Minimum, context);
                    case ValueName:
                        // When the expression has no current value, the symbol's default for this
                        // model is used, so the cast in GeneratePrecisionDateTime never sees null.
                        var updatedValue = propertyExpression.CurrentValue ?? ValueSymbol.GetDefaultValue(context.ControlModel);
                        return GeneratePrecisionDateTime("value", updatedValue, context);
                    case ValueFormatterName:
                        context.AttributeName = "formatString";
                        // Same fixed format string as the HTML attribute, under the JSON name.
                        context.AttributeValue = JsonModelDataTypeSerializer.SerializeString("MM/dd/yyyy hh:mm:ss.fff tt");
                        return true;
                    case ValueTypeName:
                        return false; // The value type in the timestamp textboxes is always a timestamp type. So, we don't need to generate the valueType.
                    default:
                        return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
                }
            }

            /// <inheritdoc/>
            public override void GenerateAdditionalData(UIModel model, TypelessHtmlElement uiElement, IHtmlGenerationContext context)
            {
                base.GenerateAdditionalData(model, uiElement, context);

                var timestampModel = (TimeStampTextBoxModel)model;

                // These attributes are emitted only for runtime HTML. Design-time HTML leaves them
                // to the element's defaults.
                if (context.Hints.AreFlagsSet(HtmlGenerationHints.RuntimeHtmlGeneration))
                {
                    // Output maps to "full" and TwoWay maps to "partial".
                    uiElement.AddHtmlAttribute("edit-mode", JsonModelDataTypeSerializer.SerializeString(timestampModel.Directionality == Directionality.Output ? "full" : "partial"));
                    uiElement.AddHtmlAttribute("display-kind", JsonModelDataTypeSerializer.SerializeString("local"));
                    uiElement.AddHtmlAttribute("drop-down-display-mode", JsonModelDataTypeSerializer.SerializeString("classic"));
                    uiElement.AddHtmlAttribute("spin-buttons-position", JsonModelDataTypeSerializer.SerializeSpinButtonLocation(Controls.HorizontalLocation.Left));
                    // Spin buttons wait 500 before repeating.
                    uiElement.AddHtmlAttribute("spin-buttons-initial-delay", JsonModelDataTypeSerializer.SerializeDouble(500));
                }
            }

            /// <summary>
            /// The HTML overload writes a quoted DateTime expression string. The JSON overload
            /// below uses the serializer's PrecisionDateTime form. Which one is called depends on
            /// the context type.
            /// </summary>
            private bool GeneratePrecisionDateTime(string attributeName, object value, HtmlPropertyGenerationContext context)
            {
                // The value must be a PrecisionDateTime. Any other type fails this cast.
                var pdt = (PrecisionDateTime)value;

                // For HTML right now - use a string to sync with PM code in CDEV.
                // This is in universal time as we don't have timezones in HTML and will luckily be param strings in the future due to the way precision serializes to strings
                context.AttributeName = attributeName;
                // The value is written in UTC, with invariant culture and a 24-hour clock, so the
                // text does not depend on the editor's locale. Only three fractional digits are
                // written. For example, a UTC value of 1900-01-01 00:00:00 becomes "1900-01-01
                // 00:00:00.000", which the next line wraps as DateTime('1900-01-01 00:00:00.000',
                // 'UTC').
                var universalDateTimeValue = pdt.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                var expression = string.Format(CultureInfo.InvariantCulture, "DateTime('{0}', 'UTC')", universalDateTimeValue);
                // The whole DateTime(...) expression is serialized as one string, not as a date
                // value.
                context.AttributeValue = JsonDataTypeSerializer.SerializeString(expression);

                return true;
            }

            private bool GeneratePrecisionDateTime(string attributeName, object value, JsonPropertyGenerationContext context)
            {
                var pdt = (PrecisionDateTime)value;

                context.AttributeName = attributeName;
                // The JSON value keeps the serializer's own PrecisionDateTime format, not the UTC
                // text used for HTML.
                context.AttributeValue = JsonDataTypeSerializer.SerializePrecisionDateTime(pdt);

                return true;
            }
        }

        #endregion
    }

    /// <summary>
    /// TimeStampTextBoxPropertyInfo exports TimeStampTextBox to the non-standard properties editor.
    /// </summary>
    [ExportModelPropertyInfo(typeof(TimeStampTextBoxModel))]
    public class TimeStampTextBoxPropertyInfo : NumericControlModelPropertyInfo
    {
        /// <summary>
        /// Gets the property info about the non-bindable properties of the control.
        /// </summary>
        public override IEnumerable<PropertySymbol> NonBindableProperties =>
            base.NonBindableProperties.Concat(_nonBindableProperties);

        /// <summary>
        /// InteractionMode is added to the inherited list of properties that cannot be bound.
        /// </summary>
        private static PropertySymbol[] _nonBindableProperties = new PropertySymbol[] { TimeStampTextBoxModel.InteractionModeSymbol };
    }

    /// <summary>
    /// Type resolver which handles requests for the Timestamp TextBox value proxy.
    /// </summary>
    [ExportDiagramTypeIdResolver("TimeStampTextBoxProxy_Value")]
    public class TimeStampTextBoxTypeResolver : ControlProxyPropertyTypeResolver
    {
        /// <inheritdoc/>
        public override NIType ResolveType(string typeId) => typeId switch
        {
            "TimeStampTextBoxProxy_Value" => NITypes.Timestamp,
            _ => base.ResolveType(typeId)
        };
    }
}
