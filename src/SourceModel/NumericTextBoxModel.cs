/*
 * Defines the source model for a numeric text box control. It keeps the box's settings as property
 * symbols, supplies their defaults and types, and turns the model into XAML for desktop panels and
 * into HTML and JSON for web panels. Read-only state doubles as the control's directionality, so
 * changing IsReadOnly can also announce Directionality and ThemeDictionary changes. When the value
 * type changes, UpdateEntangledProperties resets radix settings and hands the value formatter to a
 * batch rule for the new type. Two nested generators read RadixVisibility, IsReadOnly and
 * ButtonsVisibility to decide which attributes to write, and a nested moderator decides which data
 * types the Value property may be bound to.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

using NationalInstruments.Common;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Editor;

using NationalInstruments;
using NationalInstruments.CommonModel;
using NationalInstruments.Controls.Converters;
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.DataValues;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.PanelCommon.Common;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Restricted;
using NationalInstruments.Core;
using NationalInstruments.Core.Internal;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Represents the XML definition of a NumericTextBox control. This class is constructed
    /// when a ProjectModel is being deserialized.
    /// </summary>
    public class NumericTextBoxModel : NumericControlModel, INumericTextModel, IDirectionalControl, ITextAlignmentModel, IHtmlGeneratorProvider
    {
        /// <summary>
        /// Symbol for the ButtonsLocation property.
        /// </summary>
        public static readonly PropertySymbol ButtonsLocationSymbol;

        /// <summary>
        /// Symbol for the value formatter property.
        /// </summary>
        public static readonly PropertySymbol ValueFormatterSymbol;

        /// <summary>
        /// Symbol for the fixed point formatter property.
        /// </summary>
        public static readonly PropertySymbol FixedPointFormatterSymbol;

        /// <summary>
        /// Symbol for the IsReadOnly property.
        /// </summary>
        public static readonly PropertySymbol IsReadOnlySymbol;

        /// <summary>
        /// Symbol for the TextAlignment property.
        /// </summary>
        public static readonly PropertySymbol TextAlignmentSymbol;

        /// <summary>
        /// Symbol for the ButtonsVisibility property.
        /// </summary>
        public static readonly PropertySymbol ButtonsVisibilitySymbol;

        /// <summary>
        /// Symbol for the RadixVisibility property.
        /// </summary>
        public static readonly PropertySymbol RadixVisibilitySymbol;

        /// <summary>
        /// Symbol for the UnitAnnotation property.
        /// </summary>
        public static readonly PropertySymbol UnitAnnotationSymbol;

        /// <summary>
        /// Local name of the XML element for this model. XmlElementName and the
        /// XmlParserFactoryMethod attribute on Create both use it, which keeps writing and reading
        /// in step.
        /// </summary>
        private const string NumericTextName = "NumericText";

        /// <summary>
        /// The property name for the IsReadOnly property.
        /// </summary>
        public const string IsReadOnlyName = "IsReadOnly";

        /// <summary>
        /// The property name for the RadixVisibility property.
        /// </summary>
        public const string RadixVisibilityName = "RadixVisibility";

        /// <summary>
        /// The property name for the ButtonsLocation property.
        /// </summary>
        public const string ButtonsLocationName = "ButtonsLocation";

        /// <summary>
        /// The property name for the ButtonsVisibility property.
        /// </summary>
        public const string ButtonsVisibilityName = "ButtonsVisibility";

        /// <summary>
        /// The property name for the ValueFormatter property.
        /// </summary>
        public const string ValueFormatterName = "ValueFormatter";

        /// <summary>
        /// The property name for the FixedPointFormatter property.
        /// </summary>
        public const string FixedPointFormatterName = "FixedPointFormatter";

        /// <summary>
        /// The property name for the UnitAnnotation property.
        /// </summary>
        public const string UnitAnnotationName = "UnitAnnotation";

        /// <summary>
        /// A string defining the default ValueFormatter.
        /// </summary>
        public const string DefaultValueFormatter = "LV:G6";

        /// <summary>
        /// The property name for the TextAlignment property.
        /// </summary>
        public const string TextAlignmentName = "TextAlignment";

        /// <summary>
        /// Registers every property symbol with its default value, then attaches the HTML and JSON
        /// generators that some of them need and overrides inherited visual defaults. The symbol
        /// fields are static readonly, so they are assigned only here, once for the type, before
        /// any instance or static member is used.
        /// </summary>
        static NumericTextBoxModel()
        {
            // Create all of the properties here.
            ButtonsLocationSymbol = ExposePropertySymbol<NumericTextBoxModel>(ButtonsLocationName, HorizontalLocation.Right)
                .WithService<NumericTextBoxModel>(new HtmlPropertyGenerator("spin-buttons-position", HtmlPropertySerializers.LowercaseStringSerializer))
                .WithService<NumericTextBoxModel>(new JsonPropertyGenerator("spinButtonsPosition", JsonPropertySerializers.LowercaseStringSerializer));
            // Both formatter symbols default to an empty string. For ValueFormatter, DefaultValue
            // below returns a computed format string instead of this empty one.
            ValueFormatterSymbol = ExposePropertySymbol<NumericTextBoxModel>(ValueFormatterName, string.Empty);
            FixedPointFormatterSymbol = ExposePropertySymbol<NumericTextBoxModel>(FixedPointFormatterName, string.Empty);
            // IsReadOnly defaults to false, so a new box reports Directionality.Input until it is
            // set otherwise.
            IsReadOnlySymbol = ExposePropertySymbol<NumericTextBoxModel>(IsReadOnlyName, false);
            // TextAlignment gets three generators: two for HTML output and one for JSON output.
            TextAlignmentSymbol = ExposePropertySymbol<NumericTextBoxModel>(TextAlignmentName, SMTextAlignment.Near)
                .WithService<NumericTextBoxModel>(NationalInstruments.SourceModel.HtmlPropertyGenerators.TextAlignmentAsFlexboxAlignmentGenerator)
                .WithService<NumericTextBoxModel>(NationalInstruments.SourceModel.HtmlPropertyGenerators.TextAlignmentGenerator)
                .WithService<NumericTextBoxModel>(NationalInstruments.SourceModel.JsonPropertyGenerators.TextAlignmentGenerator);
            // Spin buttons start visible and radix elements start collapsed; DefaultValue repeats
            // the Collapsed default for RadixVisibility.
            ButtonsVisibilitySymbol = ExposePropertySymbol<NumericTextBoxModel>(ButtonsVisibilityName, SMVisibility.Visible);
            RadixVisibilitySymbol = ExposePropertySymbol<NumericTextBoxModel>(RadixVisibilityName, SMVisibility.Collapsed);
            UnitAnnotationSymbol = ExposePropertySymbol<NumericTextBoxModel>(UnitAnnotationName, string.Empty);

            // Minimum size on HTML panels differs from the default NumericValueControl.
            VisualModel.MinWidthSymbol.OverrideHtmlDefaultValue<NumericTextBoxModel>(36f);
            VisualModel.MinHeightSymbol.OverrideHtmlDefaultValue<NumericTextBoxModel>(16f);

            // With null defaults for both brushes, the brush key metadata registered just after
            // names the dynamic key and its alternates for each of the two properties.
            VisualModel.BackgroundSymbol.OverrideDefaultValue<NumericTextBoxModel>(null);
            VisualModel.BorderBrushSymbol.OverrideDefaultValue<NumericTextBoxModel>(null);

            // Brush keys used for the background and the border.
            VisualModel.BackgroundSymbol.OverrideBrushKeyMetadata<NumericTextBoxModel>("fill_dynamic", new[] { "fill_pressed", "fill_mouseOver", "fill_indicator" });
            VisualModel.BorderBrushSymbol.OverrideBrushKeyMetadata<NumericTextBoxModel>("border_dynamic", new[] { "border_indicator" });
        }

        /// <summary>
        /// Prevents default instances of the NumericTextBoxModel class from being created.
        /// </summary>
        protected NumericTextBoxModel()
        {
        }

        /// <summary>
        /// Gets the xml name used when this element is serialized.
        /// </summary>
        public override XName XmlElementName
        {
            // Combines NumericTextName with the supported namespace. It must match the namespace
            // and name in the factory attribute on Create, or saved elements would not map back to
            // this class.
            get { return XName.Get(NumericTextName, XmlNameSpaceResolver.SupportedNamespace); }
        }

        /// <summary>
        /// The name of the control proxy class used to instantiate this control at runtime.
        /// </summary>
        public override string ControlProxyKind
        {
            // Takes the proxy class name from ValueType through GetControlProxyKind, so a
            // ValueType of a non-numeric kind makes this getter throw ArgumentException.
            get { return GetControlProxyKind(ValueType); }
        }

        /// <inheritdoc cref="UIModel.SpecificKind"/>
        public override string SpecificKind => (base.SpecificKind + Directionality);

        /// <summary>
        /// Creates a new NumericTextBoxModel based on the specified information; intended only for serialization
        /// purposes. Use a constructor to make a NumericTextBoxModel to be stored in a
        /// PanelModel.
        /// </summary>
        /// <param name="info">The information required to construct a new NumericTextBoxModel.</param>
        [XmlParserFactoryMethod(NumericTextName, XmlNameSpaceResolver.SupportedNamespace)]
        public static NumericTextBoxModel Create(IElementCreateInfo info)
        {
            // The protected constructor leaves the model empty, and Initialize fills it from the
            // element info before the parser receives it.
            NumericTextBoxModel model = new NumericTextBoxModel();
            model.Initialize(info);
            return model;
        }

        /// <summary>
        /// Implementation of the INumericModel.NumericValueType value which dispatches to ValueType.
        /// </summary>
        public NIType ModelType => ValueType;

        /// <summary>
        /// Gets or sets the visibility of the radix elements.
        /// </summary>
        public SMVisibility RadixVisibility
        {
            // Returns the stored value, or the Collapsed default when none is set; the setter
            // stores or replaces the immediate value.
            get => ImmediateValueOrDefault<SMVisibility>(RadixVisibilitySymbol);
            set => SetOrReplaceImmediateValue(RadixVisibilitySymbol, value);
        }

        /// <summary>
        /// The UnitAnnotation property specifies the units of measurement of the value
        /// of the control.
        /// </summary>
        public string UnitAnnotation
        {
            // Empty by default. The XAML helper writes a non-null annotation as the attached
            // NumericUnitDescription.Annotation attribute instead of a plain attribute.
            get => ImmediateValueOrDefault<string>(UnitAnnotationSymbol);
            set => SetOrReplaceImmediateValue(UnitAnnotationSymbol, value);
        }

        /// <summary>
        /// The IsReadOnly property determines whether the user can modify the numeric through
        /// keyboard input and mouse wheel action.
        /// </summary>
        public bool IsReadOnly
        {
            get => ImmediateValueOrDefault<bool>(IsReadOnlySymbol);
            set
            {
                // Directionality is computed from IsReadOnly and has no storage of its own. It is
                // sampled before the write and compared after it to tell whether listeners must be
                // told.
                Directionality oldDirectionality = Directionality;
                SetOrReplaceImmediateValue(IsReadOnlySymbol, value);
                
                // Only a real change enlists notifications: setting true when already true leaves
                // Directionality at Output and sends nothing. ThemeDictionary is enlisted
                // alongside Directionality so both are reported in the same transaction.
                if (oldDirectionality != Directionality)
                {
                    TransactionRecruiter.EnlistPropertyChanged(this, IDirectionalControlConstants.DirectionalityName);
                    TransactionRecruiter.EnlistPropertyChanged(this, "ThemeDictionary");
                }
            }
        }

        /// <summary>
        /// The ButtonsLocation property defines which side of the component the spin buttons
        /// are displayed on.
        /// </summary>
        public HorizontalLocation ButtonsLocation
        {
            get => ImmediateValueOrDefault<HorizontalLocation>(ButtonsLocationSymbol);
            set => SetOrReplaceImmediateValue(ButtonsLocationSymbol, value);
        }

        /// <summary>
        /// Value formatter used to format the value.
        /// The control dispatches Value.ToString should this value be empty.
        /// </summary>
        public string ValueFormatter
        {
            // Empty text is the stored default. NumericValueFormatter falls back to a default
            // formatter whenever this text does not parse.
            get => ImmediateValueOrDefault<string>(ValueFormatterSymbol);
            set => SetOrReplaceImmediateValue(ValueFormatterSymbol, value);
        }

        /// <inheritdoc cref="INumericModel.NumericValueFormatter"/>
        public NumericValueFormatterModel NumericValueFormatter
        {
            get
            {
                NumericValueFormatterModel model;
                // Nothing is cached: the text is parsed on every read. When parsing fails, the
                // INumericModel default formatter is returned instead.
                if (!NumericValueFormatterParser.TryParse(ValueFormatter, out model))
                {
                    model = ((INumericModel)this).GetDefaultValueFormatter();
                }
                return model;
            }
        }

        /// <inheritdoc cref="INumericModel.CanShowRadix"/>
        public bool CanShowRadix => true;

        /// <inheritdoc cref="INumericModel.CanShowUnitAnnotation"/>
        public bool CanShowUnitAnnotation => true;

        /// <inheritdoc />
        protected override string ControlDesignSpecialization => Directionality switch
        {
            Directionality.Output => "Indicator",
            _ => string.Empty
        };

        /// <inheritdoc />
        public override IEnumerable<PartInformation> ControlDesignParts =>
            new[]
            {
                new PartInformation(
                    CommonRenderProperties.BackgroundImageProperty,
                    LocalizedStrings.CommonRenderProperties_BackgroundImageName),
                new PartInformation(
                    NumericRenderProperties.IncrementBackgroundImageProperty,
                    LocalizedStrings.NumericRenderProperties_IncrementBackgroundImageName),
                new PartInformation(
                    NumericRenderProperties.DecrementBackgroundImageProperty,
                    LocalizedStrings.NumericRenderProperties_DecrementBackgroundImageName),
                new PartInformation(
                CommonRenderProperties.ContentPlaceholderImageProperty,
                LocalizedStrings.CommonRenderProperties_ContentPlaceholderImageName,
                PartBehaviors.Visible | PartBehaviors.SelectionEnabled)
            };

        /// <summary>
        /// Runs when the value type changes. The base class updates its own entangled properties
        /// first. Then radix settings are reset for certain type moves, the value formatter is
        /// handed to the batch rule, and on HTML panels a last radix adjustment may follow.
        /// </summary>
        protected override void UpdateEntangledProperties(
            NIType oldNIType,
            NIType newNIType,
            bool updateCurrentValue)
        {
            base.UpdateEntangledProperties(oldNIType, newNIType, updateCurrentValue);

            // Branch order matters. A complex fixed-point target always collapses the radix,
            // whatever the old type was; the later branches look only at the old type or at an
            // integer-to-float move. Example: UInt16 to Double misses the first two branches and
            // reaches the third, which collapses the radix and resets Radix to the default base.
            if (newNIType.IsAnyComplexFixedPoint())
            { 
                RadixVisibility = SMVisibility.Collapsed;
                Radix = INumericModelExtensions.DefaultRadixBase;
            }
            else if (oldNIType.IsAnyFixedPoint() ||
                     oldNIType.IsAnyComplexFixedPoint())
            {
                Radix = INumericModelExtensions.DefaultRadixBase;
                RadixVisibility = SMVisibility.Collapsed;
            }
            else if (oldNIType.IsIntegerOrFixedPoint() && newNIType.IsFloatingPoint())
            {
                RadixVisibility = SMVisibility.Collapsed;
                Radix = INumericModelExtensions.DefaultRadixBase;
            }

            // Receives the formatter parsed from the current ValueFormatter text along with both
            // types, after any radix reset above has been applied.
            UpdateEntangledValueFormatter(oldNIType, newNIType);

            // On HTML panels, a change from floating point to another numeric type switches to the decimal radix.
            if (this.IsOnHtmlPanel() && oldNIType.IsFloatingPoint() && !newNIType.IsFloatingPoint() &&
                    Radix == INumericModelExtensions.DefaultRadixBase)
            {
                // Example: Double to Int32 on an HTML panel, with Radix still at the default base.
                // Radix becomes Decimal, and a decimal formatter is built that is signed (Int32 is
                // signed) and uppercase. Its text is applied as the new formatter, and the
                // callback sets Digits to the default LV digit count. UInt8 gives the same
                // formatter, unsigned.
                Radix = RadixBase.Decimal;
                var newValueFormatter = new RadixValueFormatter(Radix)
                {
                    Signed = newNIType.IsSigned(),
                    Uppercase = true
                };
                ((INumericModel)this).ApplyNumericValueFormatterChange(
                    newValueFormatter.ToString(),
                    formatterModel => formatterModel.Digits = ValueFormatterConverter.DefaultLVFormatterDigitCount);
            }
        }

        private void UpdateEntangledValueFormatter(NIType oldNIType, NIType newNIType)
        {
            // Passes this model together with its current parsed formatter and both types, so the
            // rule works on the model itself rather than on the types alone.
            NumericValueFormatterBatchRule.OnNumericTypeChanged(this, NumericValueFormatter, oldNIType, newNIType);
        }

        /// <summary>
        /// Gets or sets the TextAlignment property. Determines the horizontal alignment of the
        /// text in the control, even if there are multiple lines of text.
        /// </summary>
        public SMTextAlignment TextAlignment
        {
            get => ImmediateValueOrDefault<SMTextAlignment>(TextAlignmentSymbol);
            set => SetOrReplaceImmediateValue(TextAlignmentSymbol, value);
        }

        /// <summary>
        /// IsNumeric type does support TextAlignment.
        /// </summary>
        public bool SupportsTextAlignment => true;

        /// <summary>
        /// Gets or sets the ButtonsVisibility property.
        /// </summary>
        public SMVisibility ButtonsVisibility
        {
            // The generators combine this with IsReadOnly: spin buttons are shown only when this
            // is Visible and the box is not read-only.
            get => ImmediateValueOrDefault<SMVisibility>(ButtonsVisibilitySymbol);
            set => SetOrReplaceImmediateValue(ButtonsVisibilitySymbol, value);
        }

        /// <summary>
        /// Gets the default value for a Dynamic Property.
        /// </summary>
        /// <param name="identifier">Dynamic property identifier.</param>
        /// <returns />
        public override object DefaultValue(PropertySymbol identifier)
        {
            // Matches on the symbol's name, so each case label has to equal the name the symbol
            // was exposed with in the static constructor. IsReadOnly, ButtonsVisibility and
            // FixedPointFormatter have no case here and take the base class default.
            switch (identifier.Name)
            {
                case RadixVisibilityName:
                    return SMVisibility.Collapsed;
                case UnitAnnotationName:
                    return string.Empty;
                case ButtonsLocationName:
                    return HorizontalLocation.Right;
                case ValueFormatterName:
                    {
                        // Uses the current Radix unless it is the default base, in which case
                        // decimal is used. Signed is set only for a decimal base with a signed
                        // fixed-point value type, so an Int32 value type, for example, gets an
                        // unsigned formatter here.
                        var radixBase = Radix != INumericModelExtensions.DefaultRadixBase ? Radix : RadixBase.Decimal;
                        var formatter = new RadixValueFormatter(radixBase)
                        {
                            Signed = radixBase == RadixBase.Decimal && ValueType.IsAnySignedFixedPoint()
                        };
                        // Fixed-point types, plain or complex, get a fixed-point format string
                        // built from the value type, the default LV suffix and the radix
                        // formatter's text.
                        if (ValueType.IsAnyFixedPoint() || ValueType.IsAnyComplexFixedPoint())
                        {
                            return LVFixedPointFormatter.GetFixedPointFormatString(
                                ValueType, ValueFormatterConverter.DefaultLVFormatterSuffix, formatter.ToString());
                        }
                        // Worked cases: Double with the default Radix returns
                        // DefaultValueFormatter, "LV:G6"; an integer type with a non-default Radix
                        // returns that radix formatter's text. The formatter object is built on
                        // both paths, but for non-fixed-point types its text is used only when
                        // Radix is not the default.
                        return Radix != INumericModelExtensions.DefaultRadixBase ? 
                            formatter.ToString() : DefaultValueFormatter;
                    }
                case TextAlignmentName:
                    return SMTextAlignment.Near;
                default:
                    return base.DefaultValue(identifier);
            }
        }

        /// <summary>
        /// Returns the type of the specified Dynamic Property.
        /// </summary>
        /// <param name="identifier">Dynamic property identifier.</param>
        /// <returns />
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Uses the same names as DefaultValue's switch, plus IsReadOnly and ButtonsVisibility.
            // FixedPointFormatter is not listed and goes to the base lookup.
            switch (identifier.Name)
            {
                case RadixVisibilityName:
                    return typeof(SMVisibility);
                case UnitAnnotationName:
                    return typeof(string);
                case IsReadOnlyName:
                    return typeof(bool);
                case ButtonsLocationName:
                    return typeof(HorizontalLocation);
                case ValueFormatterName:
                    return typeof(string);
                case TextAlignmentName:
                    return typeof(SMTextAlignment);
                case ButtonsVisibilityName:
                    return typeof(SMVisibility);

                default:
                    return base.GetPropertyType(identifier);
            }
        }

        /// <summary>
        /// Helper object used to generate XAML for this model.
        /// </summary>
        public override XamlGenerationHelper XamlGenerationHelper => new NumericTextBoxXamlHelper(this);

        /// <summary>
        /// Gets the value types supported by this control, including the complex types.
        /// </summary>
        public override IList<NIType> GetValidValueTypes()
        {
            // Adds the two complex floating types to the list from the base class. Both the proxy
            // name table and the control type table below have entries for ComplexSingle and
            // ComplexDouble.
            IList<NIType> validTypes = base.GetValidValueTypes();
            validTypes.Add(NITypes.ComplexDouble);
            validTypes.Add(NITypes.ComplexSingle);
            return validTypes;
        }

        /// <summary>
        /// Gets the default minimum for the given value type.
        /// </summary>
        /// <param name="valueType">The value type.</param>
        /// <returns>The smallest value of the type.</returns>
        protected override object GetDefaultMinimum(NIType valueType)
        {
            // Checks run through the integer widths, then floating, complex floating and
            // fixed-point types, and the first match wins. The value is boxed in the matching CLR
            // type, so an Int16 value type yields a short, not an int. Any unmatched type gets 0d.
            if (valueType.IsInt8())
            {
                return sbyte.MinValue;
            }
            if (valueType.IsInt16())
            {
                return short.MinValue;
            }
            if (valueType.IsInt32())
            {
                return int.MinValue;
            }
            if (valueType.IsInt64())
            {
                return long.MinValue;
            }
            if (valueType.IsUInt8())
            {
                return byte.MinValue;
            }
            if (valueType.IsUInt16())
            {
                return ushort.MinValue;
            }
            if (valueType.IsUInt32())
            {
                return uint.MinValue;
            }
            if (valueType.IsUInt64())
            {
                return ulong.MinValue;
            }
            if (valueType.IsDouble())
            {
                return double.NegativeInfinity;
            }
            if (valueType.IsSingle())
            {
                return float.NegativeInfinity;
            }
            // Complex minimums set both the real and the imaginary part to negative infinity of
            // the matching width.
            if (valueType.IsComplexDouble())
            {
                return new ComplexDouble(double.NegativeInfinity, double.NegativeInfinity);
            }
            if (valueType.IsComplexSingle())
            {
                return new ComplexSingle(float.NegativeInfinity, float.NegativeInfinity);
            }
            // Fixed-point minimums come from the type's own range, and complex fixed point uses
            // that same bound for both parts.
            if (valueType.IsSignedFixedPoint() || valueType.IsUnsignedFixedPoint())
            {
                return valueType.RangeMin();
            }
            if (valueType.IsSignedComplexFixedPoint() || valueType.IsUnsignedComplexFixedPoint())
            {
                return ComplexNumber.Create(valueType.RangeMin(), valueType.RangeMin());
            }
            return 0d;
        }

        /// <summary>
        /// Gets the default maximum for the given value type.
        /// </summary>
        /// <param name="valueType">The value type.</param>
        /// <returns>The largest value of the type.</returns>
        protected override object GetDefaultMaximum(NIType valueType)
        {
            // Same order as GetDefaultMinimum, with upper bounds: UInt8 ends at 255 as a byte, and
            // floating types at positive infinity. An unmatched type gets 10d, so together with
            // the minimum fallback it gives a range of 0 to 10.
            if (valueType.IsInt8())
            {
                return sbyte.MaxValue;
            }
            if (valueType.IsInt16())
            {
                return short.MaxValue;
            }
            if (valueType.IsInt32())
            {
                return int.MaxValue;
            }
            if (valueType.IsInt64())
            {
                return long.MaxValue;
            }
            if (valueType.IsUInt8())
            {
                return byte.MaxValue;
            }
            if (valueType.IsUInt16())
            {
                return ushort.MaxValue;
            }
            if (valueType.IsUInt32())
            {
                return uint.MaxValue;
            }
            if (valueType.IsUInt64())
            {
                return ulong.MaxValue;
            }
            if (valueType.IsDouble())
            {
                return double.PositiveInfinity;
            }
            if (valueType.IsSingle())
            {
                return float.PositiveInfinity;
            }
            if (valueType.IsComplexDouble())
            {
                return new ComplexDouble(double.PositiveInfinity, double.PositiveInfinity);
            }
            if (valueType.IsComplexSingle())
            {
                return new ComplexSingle(float.PositiveInfinity, float.PositiveInfinity);
            }
            if (valueType.IsSignedFixedPoint() || valueType.IsUnsignedFixedPoint())
            {
                return valueType.RangeMax();
            }
            if (valueType.IsSignedComplexFixedPoint() || valueType.IsUnsignedComplexFixedPoint())
            {
                return ComplexNumber.Create(valueType.RangeMax(), valueType.RangeMax());
            }
            return 10d;
        }

        /// <summary>
        /// Gets or sets the directionality of the control, which follows the IsReadOnly property.
        /// </summary>
        public Directionality Directionality
        {
            // Computed on every read from IsReadOnly: read-only maps to Output and editable to
            // Input.
            get => IsReadOnly ? Directionality.Output : Directionality.Input;
            set
            {
                // Setting goes through IsReadOnly, so the change notifications in its setter still
                // fire. Any value other than Input or Output throws NotSupportedException.
                switch (value)
                {
                    case Directionality.Input:
                        IsReadOnly = false;
                        return;
                    case Directionality.Output:
                        IsReadOnly = true;
                        return;
                    default:
                        throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Applies the default value formatter for floating point types when none is set.
        /// </summary>
        /// <param name="value">The new value type.</param>
        public override void SetValueType(NIType value)
        {
            // Only Double and Single do any work here. An empty ValueFormatter is replaced with
            // DefaultValueFormatter ("LV:G6"), and a formatter that is already set is left alone.
            if (value.IsDouble() || value.IsSingle())
            {
                if (ValueFormatter.IsEmpty())
                {
                    ValueFormatter = DefaultValueFormatter;
                }
            }
        }

        /// <inheritdoc />
        protected override PropertyTypeModerator CreateModeratorCore()
        {
            // Returns the nested moderator, which limits the data types the Value property may be
            // bound to.
            return new NumericTextBoxControlPropertyTypeModerator(this);
        }

        #region NumericTextBoxXamlHelper

        /// <summary>
        /// Represents a XamlGenerationHelper that is used to write out the XAML elements that represent a
        /// NumericTextBoxModel. This class inherits from "NumericControlXamlHelper".
        /// </summary>
        protected class NumericTextBoxXamlHelper : NumericControlXamlHelper
        {
            /// <summary>
            /// The model the helper was created for. ControlType, AttributeName and the radix
            /// checks in GenerateAdditionalData and VisitProperty read it rather than the model
            /// passed to each call.
            /// </summary>
            readonly NumericTextBoxModel _model;

            /// <summary>
            /// Initializes a new instance of the NumericTextBoxXamlHelper class.
            /// </summary>
            /// <param name="model"></param>
            public NumericTextBoxXamlHelper(NumericTextBoxModel model)
            {
                _model = model;
            }

            /// <summary>
            /// Gets the Type of the control associated with this model. For the
            /// NumericTextBoxModel, it returns either RadixNumericTextBoxInt32 or
            /// RadixNumericTextBoxUInt32.
            /// </summary>
            public override Type ControlType
            {
                get
                {
                    // Chooses the class from RepresentationType and whether the radix is visible.
                    // The flag changes the result only for integer kinds and Number/FixedPoint.
                    return GetControlType(_model.RepresentationType, _model.RadixVisibility == SMVisibility.Visible);
                }
            }

            /// <inheritdoc />
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                // Integer here means a plain integer, or a fixed-point type that is not complex.
                // RadixBase gets an attribute only for such types, and only when the radix is
                // visible.
                var nitype = _model.RepresentationType;
                bool fixedPoint = nitype.IsAnyFixedPoint();
                bool integer = (nitype.IsInteger() || (fixedPoint && !nitype.IsComplex()));
                switch (propertyName.Name)
                {
                    case NumericTextBoxModel.ButtonsLocationName:
                    case NumericTextBoxModel.TextAlignmentName:
                        return DefaultAttributeName(propertyName);

                    // A null name means no attribute, and VisitProperty checks for null before
                    // writing RadixBase. Example: a Double with a visible radix is not integer, so
                    // RadixBase gets no name.
                    case "RadixBase":
                        if (_model.RadixVisibility != SMVisibility.Visible
                            || !integer)
                        {
                            return null;
                        }
                        break;
                    // ValueFormatter, ButtonsVisibility and IsReadOnly get no plain attribute of
                    // their own. The special cases in VisitProperty and GenerateAdditionalData
                    // write them instead, as a nested formatter element or an InteractionMode
                    // attribute.
                    case NumericTextBoxModel.ValueFormatterName:
                        return null;
                    case NumericTextBoxModel.ButtonsVisibilityName:
                    case NumericTextBoxModel.IsReadOnlyName:
                        return null;
                    default:
                        return base.AttributeName(model, propertyName);
                }
                // Reached only from the RadixBase case, when the radix is visible and the type
                // counts as integer.
                return DefaultAttributeName(propertyName);
            }

            /// <inheritdoc />
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // Base data is written first. The Range step below adds its attribute only when no
                // attribute of that name exists yet.
                base.GenerateAdditionalData(model, uiElement, context);

                var numericTextBoxModel = model as NumericTextBoxModel;
                // With the radix hidden, the formatter is written as a nested
                // LVAssignedValueFormatterWrapper element that holds the view formatter. This is
                // why VisitProperty skips the plain ValueFormatter property in that case.
                if (_model.RadixVisibility != SMVisibility.Visible)
                {
                    var valueFormatterName = new NameWithNamespace(ValueFormatterName, uiElement.ParsedType.Namespace);
                    var lvValueFormatter = XamlGenerationHelper.CreateTypelessElementForType(typeof(LVAssignedValueFormatterWrapper));
                    var valueFormatter = numericTextBoxModel.GetViewNumericValueFormatter();
                    lvValueFormatter.AttributePropertyValues.Add(DefaultAttributeName(ValueFormatterSymbol), valueFormatter);
                    uiElement.ElementPropertyValues[valueFormatterName] = lvValueFormatter;

                    // Range is built from Minimum and Maximum and formatted with "S" in the
                    // invariant culture, so the text does not vary with the machine's locale.
                    if (!uiElement.HasNamedAttribute("Range"))
                    {
                        NameWithNamespace range = new NameWithNamespace("Range", String.Empty);
                        var numericModel = model as NumericControlModel;
                        string rangeString = ((IFormattable)Range.Create(numericModel.Minimum, numericModel.Maximum)).ToString("S", CultureInfo.InvariantCulture);
                        uiElement.AttributePropertyValues.Add(range, rangeString);
                    }
                }
                else
                {
                    // With a visible radix, IsRadixEnabled is set to false only when both the
                    // WPF-generation hint and the ReplaceProxy hint are present.
                    if (numericTextBoxModel != null &&
                        context.Hints.HasFlag(XamlGeneratingHints.IsLabVIEWGeneratingForWpf) &&
                        context.Hints.HasFlag(XamlGeneratingHints.ReplaceProxy))
                    {
                        uiElement.AttributePropertyValues[(NameWithNamespace)"IsRadixEnabled"] = false;
                    }

                    // The null-conditional chain gives 0 for a missing model or formatter, and a
                    // width of 0 or less writes no MinimumFieldWidth.
                    int width = numericTextBoxModel?.NumericValueFormatter?.MinimumFieldWidth ?? 0;
                    if (width > 0)
                    {
                        uiElement.AttributePropertyValues[(NameWithNamespace)"MinimumFieldWidth"] = width;
                    }
                }

                // Update the Value property immediately when the text changes.
                uiElement.AttributePropertyValues.Add(
                    new NameWithNamespace("ValueControlsAttachedProperties.UpdateValueOnValueChanging", ReflectionHelpers.GetXmlnsFromType(typeof(ValueControlsAttachedProperties))),
                    true);

                // The marshaling step below needs the typed model, so generation stops here when
                // the cast above gave null.
                if (numericTextBoxModel == null) return;

                var niType = numericTextBoxModel.RepresentationType;
                // Only representation types that need marshaling get proxy property type
                // descriptors for the Value property.
                if (niType.DoesSingleTypeRequireMarshaling())
                {
                    ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptorsOfValueProperty(uiElement, context, niType);
                }
            }

            /// <summary>
            /// Adds the given property to the specified XamlElement. If the property is
            /// FixedPointFormatter, the value is converted into a XamlElement of its own,
            /// a FixedPointFormatter.
            /// </summary>
            /// <param name="model">UI control model that includes the property.</param>
            /// <param name="propertySymbol">PropertySymbol part of PropertyPath.</param>
            /// <param name="propertyValue">Value of the property to be added.</param>
            /// <param name="uiElement">The XamlElement to add the property value to.</param>
            /// <param name="context">XAML generation context, which provides necessary information to generate appropriate XAML.</param>
            public override void VisitProperty(
                UIModel model,
                PropertySymbol propertySymbol,
                PropertyExpression propertyValue,
                TypelessXamlElement uiElement,
                XamlGenerationContext context)
            {
                // Each special case below returns once it has handled its property, so only
                // properties that match none of them reach the base visitor at the end.
                if ((_model.RadixVisibility != SMVisibility.Visible) && // Value formatter only applies when radix visibility is off
                        (propertySymbol.Name == ValueFormatterName))
                {
                    return;
                }
                
                // Only a non-null annotation is redirected. It is stored under the attached
                // NumericUnitDescription.Annotation name, with the whole property expression as
                // its value.
                if (propertySymbol.Name == UnitAnnotationName && propertyValue.CurrentValue != null)
                {
                    uiElement.AttributePropertyValues.Add(
                            new NameWithNamespace("NumericUnitDescription.Annotation", ReflectionHelpers.GetXmlnsFromType(typeof(NumericUnitDescription))),
                            propertyValue);
                    return;
                }

                // The default radix base is written as Decimal, and only when AttributeName allows
                // a RadixBase attribute; otherwise nothing is written. Non-default bases fall
                // through to the base visitor.
                if (propertySymbol.Name == "RadixBase" &&
                    ((RadixBase)propertyValue.CurrentValue == INumericModelExtensions.DefaultRadixBase))
                {
                    var name = AttributeName(model, propertySymbol);
                    if (name != null)
                    {
                        uiElement.AttributePropertyValues.Add(name, RadixBase.Decimal);
                    }
                    return;
                }

                if (propertySymbol.Name == NumericTextBoxModel.IsReadOnlyName)
                {
                    NumericTextBoxModel numericTextBoxModel = (NumericTextBoxModel)model;
                    // The hints must equal ReplaceProxy combined with ForWeb exactly, not merely
                    // include them. In that case a read-only box gets TextInput mode and is
                    // flagged to render as an indicator.
                    if (context.Hints == (XamlGeneratingHints.ReplaceProxy | XamlGeneratingHints.ForWeb) && numericTextBoxModel.IsReadOnly)
                    {
                        AddOrChangeInteractionModeInXaml(uiElement, NumericTextBoxInteractionModes.TextInput);
                        uiElement.AttributePropertyValues
                                 .Add(new NameWithNamespace("ViewAppearance.RenderIndicator", ReflectionHelpers.GetXmlnsFromType(typeof(ViewAppearance))), true);

                        return;
                    }

                    // Every other IsReadOnly case uses the interaction mode computed from the
                    // whole model.
                    NumericTextBoxInteractionModes value = NumericTextBoxModelExtensions.CalculateInteractionMode(numericTextBoxModel);
                    AddOrChangeInteractionModeInXaml(uiElement, value);
                    return;
                }

                // ButtonsVisibility and IsReadOnly both write the same InteractionMode attribute,
                // so whichever of them is visited last sets its final value.
                if (propertySymbol.Name == NumericTextBoxModel.ButtonsVisibilityName)
                {
                    NumericTextBoxInteractionModes value = NumericTextBoxModelExtensions.CalculateInteractionMode((NumericTextBoxModel)model);
                    AddOrChangeInteractionModeInXaml(uiElement, value);
                    return;
                }
                base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
            }

            /// <summary>
            /// Writes InteractionMode with an empty namespace. An existing entry is overwritten
            /// instead of added again, since both the IsReadOnly and ButtonsVisibility visits call
            /// this.
            /// </summary>
            static void AddOrChangeInteractionModeInXaml(
                TypelessXamlElement xaml,
                NumericTextBoxInteractionModes interactionMode)
            {
                var name = new NameWithNamespace("InteractionMode", string.Empty);
                if (xaml.AttributePropertyValues.TryGetValue(name, out _))
                {
                    xaml.AttributePropertyValues[name] = interactionMode;
                }
                else
                {
                    xaml.AttributePropertyValues.Add(name, interactionMode);
                }
            }
        }

        #endregion NumericTextBoxXamlHelper

        private sealed class NumericTextBoxControlPropertyTypeModerator : NumericControlPropertyTypeModerator
        {
            /// <summary>
            /// Captured once, when the moderator is created. The compatibility checks use this
            /// snapshot of whether the model is on an HTML panel.
            /// </summary>
            private readonly bool _isOnHtmlPanel;

            public NumericTextBoxControlPropertyTypeModerator(NumericTextBoxModel model)
                : base(model)
            {
                _isOnHtmlPanel = model.IsOnHtmlPanel();
            }

            protected override PropertyTypeCompatibilityResult IsCompatibleBehaviorCore(
                string propertyName,
                PropertyBindingBehavior newBehavior)
            {
                // Only Value has rules here; every other property name is reported as incompatible
                // at the end.
                if (propertyName == nameof(NumericTextBoxModel.Value))
                {
                    // Enumerations are checked before the panel kind, so on either panel they need
                    // an explicit conversion rather than being refused.
                    if (newBehavior.DataType.IsEnumeration())
                    {
                        return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.ExplicitConversionRequired);
                    }

                    if (_isOnHtmlPanel)
                    {
                        return new PropertyTypeCompatibilityResult(
                            IsNewBehaviorSupportedInHtml(newBehavior)
                                ? PropertyTypeCompatibility.Compatible
                                : PropertyTypeCompatibility.Incompatible);
                    }

                    // Outside HTML panels, any numeric type that is not an array is accepted,
                    // fixed point included.
                    return new PropertyTypeCompatibilityResult(
                        (NITypeExtensions.IsNumeric(newBehavior.DataType) && !NITypeExtensions.IsArray(newBehavior.DataType))
                            ? PropertyTypeCompatibility.Compatible
                            : PropertyTypeCompatibility.Incompatible);
                }

                return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Incompatible);
            }

            private static bool IsNewBehaviorSupportedInHtml(PropertyBindingBehavior newBehavior)
            {
                bool isNumeric = newBehavior.DataType.IsNumeric();
                // isArray holds the negation of IsArray, so it is true for non-array types.
                // Together the three flags accept only numeric, non-array, non-fixed-point types.
                // Example: an array of Double fails, while a scalar Int32 passes.
                bool isArray = !newBehavior.DataType.IsArray();
                // On web NumericTextBox does not support fixed point numeric values.
                bool isNotFixedPoint = !newBehavior.DataType.IsAnyFixedPoint();

                return isNumeric && isArray && isNotFixedPoint;
            }

            /// <summary>
            /// Uses the same name table as the model's ControlProxyKind, so both give the same
            /// proxy for a given type.
            /// </summary>
            protected override string GetControlProxyKindBasedOnDataType(NIType type)
            {
                return GetControlProxyKind(type);
            }
        }
        
        /// <summary>
        /// Maps each numeric kind to a runtime proxy class name. Fixed point shares the Number
        /// proxy, complex fixed point shares the ComplexNumber proxy, and any other kind throws
        /// ArgumentException.
        /// </summary>
        private static string GetControlProxyKind(NIType dataType)
        {
            switch (dataType.GetKind())
            {
                case NITypeKind.Int8:
                    return "NationalInstruments.Controls.NumericTextBoxInt8";

                case NITypeKind.UInt8:
                    return "NationalInstruments.Controls.NumericTextBoxUInt8";

                case NITypeKind.Int16:
                    return "NationalInstruments.Controls.NumericTextBoxInt16";

                case NITypeKind.UInt16:
                    return "NationalInstruments.Controls.NumericTextBoxUInt16";

                case NITypeKind.Int32:
                    return "NationalInstruments.Controls.NumericTextBoxInt32";

                case NITypeKind.UInt32:
                    return "NationalInstruments.Controls.NumericTextBoxUInt32";

                case NITypeKind.Int64:
                    return "NationalInstruments.Controls.NumericTextBoxInt64";

                case NITypeKind.UInt64:
                    return "NationalInstruments.Controls.NumericTextBoxUInt64";

                case NITypeKind.Single:
                    return "NationalInstruments.Controls.NumericTextBoxSingle";

                case NITypeKind.Double:
                    return "NationalInstruments.Controls.NumericTextBoxDouble";

                case NITypeKind.ComplexSingle:
                    return "NationalInstruments.Controls.NumericTextBoxComplexSingle";

                case NITypeKind.ComplexDouble:
                    return "NationalInstruments.Controls.NumericTextBoxComplexDouble";

                case NITypeKind.Number:
                case NITypeKind.FixedPoint:
                    return "NationalInstruments.Controls.NumericTextBoxNumber";
                case NITypeKind.ComplexNumber:
                case NITypeKind.ComplexFixedPoint:
                    return "NationalInstruments.Controls.NumericTextBoxComplexNumber";

                default:
                    throw new ArgumentException("Type must be a numeric type.");
            }
        }

        /// <summary>
        /// Covers the same kinds as GetControlProxyKind. Integer kinds and Number/FixedPoint switch
        /// to a Radix class when the radix is visible, while Single, Double and the complex kinds
        /// have a single class each.
        /// </summary>
        private static Type GetControlType(NIType type, bool radixVisible)
        {
            switch (type.GetKind())
            {
                case NITypeKind.UInt8:
                    return radixVisible? typeof(RadixNumericTextBoxUInt8) :typeof(NumericTextBoxUInt8);

                case NITypeKind.Int8:
                    return radixVisible? typeof(RadixNumericTextBoxInt8): typeof(NumericTextBoxInt8);

                case NITypeKind.Int16:
                    return radixVisible? typeof(RadixNumericTextBoxInt16): typeof(NumericTextBoxInt16);

                case NITypeKind.UInt16:
                    return radixVisible? typeof(RadixNumericTextBoxUInt16): typeof(NumericTextBoxUInt16);

                case NITypeKind.Int32:
                    return radixVisible? typeof(RadixNumericTextBoxInt32): typeof(NumericTextBoxInt32);

                case NITypeKind.UInt32:
                    return radixVisible?typeof(RadixNumericTextBoxUInt32): typeof(NumericTextBoxUInt32);

                case NITypeKind.Int64:
                    return radixVisible?typeof(RadixNumericTextBoxInt64): typeof(NumericTextBoxInt64);

                case NITypeKind.UInt64:
                    return radixVisible?typeof(RadixNumericTextBoxUInt64): typeof(NumericTextBoxUInt64);

                case NITypeKind.Single:
                    return typeof(NumericTextBoxSingle);

                case NITypeKind.Double:
                    return typeof(NumericTextBoxDouble);

                case NITypeKind.ComplexDouble:
                    return typeof(NumericTextBoxComplexDouble);

                case NITypeKind.ComplexSingle:
                    return typeof(NumericTextBoxComplexSingle);

                case NITypeKind.Number:
                case NITypeKind.FixedPoint:
                    return radixVisible?typeof(RadixNumericTextBoxNumber): typeof(NumericTextBoxNumber);

                case NITypeKind.ComplexNumber:
                case NITypeKind.ComplexFixedPoint:
                    return typeof(NumericTextBoxComplexNumber);

                default:
                    throw new ArgumentException("Type must be a numeric type.");
            }
        }

        #region IHtmlGeneratorProvider implementation

        /// <inheritdoc />
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator => new NumericTextBoxHtmlGenerator();

        #endregion IHtmlGeneratorProvider implementation

        #region NumericTextBoxHtmlGenerator

        /// <summary>
        /// HTML and JSON generator for <see cref="NumericTextBoxModel"/>.
        /// </summary>
        protected class NumericTextBoxHtmlGenerator : NumericControlHtmlGenerator
        {
            /// <inheritdoc />
            public override string JsonModelKind => "niNumericTextBox";

            /// <inheritdoc />
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                // Adds the formatter's reserved names and seven element attribute names to the
                // base set. Most of these names are written by this generator itself, in
                // TryGenerateHtmlProperty and GenerateAdditionalData.
                return base.GetReservedHtmlAttributeNames(model)
                           .Concat(FormatterHtmlGenerationExtensions.ReservedHtmlAttributeNames)
                           .Concat(new[]
                           {
                               "drop-down-enabled", "enable-mouse-wheel-action", "input-format", "radix-display",
                               "spin-buttons", "spin-buttons-initial-delay", "spin-buttons-step"
                           });
            }

            /// <inheritdoc />
            public override string HtmlElementName => "jqx-numeric-text-box";

            /// <inheritdoc />
            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
            {
                var controlModel = (NumericTextBoxModel)context.ControlModel;
                switch (propertyName)
                {
                    // Both properties produce one spin-buttons attribute computed from both
                    // values, so either visit writes the same result. Example: IsReadOnly true
                    // with ButtonsVisibility Visible writes false.
                    case ButtonsVisibilityName:
                    case IsReadOnlyName:
                        return context.GenerateBoolean("spin-buttons", AreSpinButtonsVisible(controlModel));
                    // Interval becomes the spin step and is serialized according to the model's
                    // ValueType.
                    case "Interval":
                        return context.GenerateNumeric("spin-buttons-step", propertyExpression.CurrentValue, controlModel.ValueType);
                    case NumericTextBoxModel.RadixVisibilityName:
                        // A visible radix writes radix-display, plus drop-down-enabled set to true
                        // through a separate property context. A hidden radix breaks out of the
                        // switch and writes nothing.
                        if (controlModel.RadixVisibility == SMVisibility.Visible)
                        {
                            context.GenerateVisibility("radix-display", controlModel.RadixVisibility);
                            return context.CreatePropertyContext().GenerateBoolean("drop-down-enabled", true);
                        }
                        break;

                    case ValueFormatterName:
                        // Uses the parsed NumericValueFormatter, so text that does not parse is
                        // emitted as the default formatter.
                        return context.GenerateValueFormatter(controlModel.NumericValueFormatter, controlModel.ValueType);
                    default:
                        return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
                }
                // Reached only from the hidden-radix break above.
                return false;
            }

            /// <inheritdoc />
            protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
            {
                var controlModel = (NumericTextBoxModel)context.ControlModel;
                switch (propertyName)
                {
                    case ButtonsVisibilityName:
                    case IsReadOnlyName:
                        return context.GenerateBoolean("spinButtons", AreSpinButtonsVisible(controlModel));

                    case NumericTextBoxModel.RadixVisibilityName:
                        // Unlike the HTML path, JSON writes radixVisible for every visibility, and
                        // popupEnabled is true only for Visible.
                        context.GenerateVisibility("radixVisible", controlModel.RadixVisibility);
                        return context.CreatePropertyContext().GenerateBoolean("popupEnabled", controlModel.RadixVisibility == SMVisibility.Visible);
                    case ValueFormatterName:
                        return context.GenerateValueFormatter(controlModel.NumericValueFormatter, controlModel.ValueType);
                    default:
                        return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
                }
            }

            /// <inheritdoc />
            public override void GenerateAdditionalData(UIModel model, TypelessHtmlElement uiElement, IHtmlGenerationContext context)
            {
                base.GenerateAdditionalData(model, uiElement, context);

                // On the web, enable the mouse wheel and set the initial delay of the spin buttons.
                if (context.Hints.AreFlagsSet(HtmlGenerationHints.ForWeb))
                {
                    // These two attributes are written only when the ForWeb hint is set; the
                    // initial delay is serialized as the double 500.
                    uiElement.AddHtmlAttribute("enable-mouse-wheel-action", JsonDataTypeSerializer.SerializeBoolean(true));
                    uiElement.AddHtmlAttribute("spin-buttons-initial-delay", JsonDataTypeSerializer.SerializeDouble(500d));
                }
            }

            /// <inheritdoc />
            public override void GenerateAdditionalNativeProxyData(VisualModel model, TypelessXamlElement proxyElement, XamlGenerationContext context)
            {
                base.GenerateAdditionalNativeProxyData(model, proxyElement, context);

                // The same marshaling step as in the XAML helper's GenerateAdditionalData, applied
                // to the native proxy element; other model types skip it.
                var numericModel = model as NumericTextBoxModel;
                if (numericModel != null)
                {
                    var type = numericModel.RepresentationType;
                    if (type.DoesSingleTypeRequireMarshaling())
                    {
                        ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptorsOfValueProperty(proxyElement, context, type);
                    }
                }
            }

            /// <summary>
            /// Shared by the HTML and JSON paths: spin buttons show only for an editable box whose
            /// ButtonsVisibility is Visible.
            /// </summary>
            bool AreSpinButtonsVisible(NumericTextBoxModel model) =>
                !model.IsReadOnly && model.ButtonsVisibility == SMVisibility.Visible;
        }

        #endregion
    }
}
