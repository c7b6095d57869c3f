/*
 * Keeps the design-time state of one Cartesian graph or chart axis as property-symbol values:
 * value type, range, scale kind, inversion, orientation, auto-scale adjuster and optional high and
 * low range-limit child models. Creation through the XML factory runs Initialize, which adds
 * default limits only under a CartesianGraphModel owner and places them from the current range.
 * ValueType drives several derived answers: the cached closed Axis<T> type, the runtime type of
 * the Range property and the concrete XAML axis control type, so setting it clears the cache. Two
 * nested helpers turn the model into output: one writes web HTML attributes or JSON properties,
 * the other writes XAML attributes and bindings, each translating model properties into the
 * target's names and value forms.
 */
namespace NationalInstruments.Controls.SourceModel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Json;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;
    using System.Xml.Linq;
    using NationalInstruments.Controls.Converters;
    using NationalInstruments.Controls.Design;
    using NationalInstruments.Controls.Primitives;
    using NationalInstruments.Controls.SourceModel.Internal;
    using NationalInstruments.Controls.SourceModel.Internal.DiagnosticStrings;
    using NationalInstruments.Core;
    using NationalInstruments.DataTypes;
    using NationalInstruments.DynamicProperties;
    using NationalInstruments.ExecutionFramework;
    using NationalInstruments.PanelCommon.SourceModel;
    using NationalInstruments.SourceModel;
    using NationalInstruments.SourceModel.Persistence;
    using HtmlPropertyGenerationContext = NationalInstruments.SourceModel.HtmlPropertyGenerationContext;
    using JsonPropertyGenerationContext = NationalInstruments.SourceModel.JsonPropertyGenerationContext;

    /// <summary>
    /// Represents a Axis control's state.
    /// </summary>
    [DebuggerDisplay("{GetType().Name} ({Identifier}): Label={Label}, Orientation={Orientation}, Range={Range}")]
    public class CartesianAxisModel : AxisModel, IDataTypeReferenceOwner, IScaleInvertible, ITimeValueFormatterOwner, IHtmlGeneratorProvider
    {
        /// <summary>
        /// The default name used for serializing <see cref="CartesianAxisModel"/>s.
        /// </summary>
        public const string AxisName = "Axis";

        /// <summary>
        /// ValueType is the name of the property that stores the ValueType value.
        /// </summary>
        public const string ValueTypeName = "ValueType";

        /// <summary>
        /// Range is the name of the property that stores the Range value.
        /// </summary>
        public const string RangeName = "Range";

        /// <summary>
        /// Scalekind is the name of the property that stores the ScaleKind value.
        /// </summary>
        public const string ScaleKindName = "ScaleKind";

        /// <summary>
        /// IsInverted is the name of the property that stores the IsInverted value.
        /// </summary>
        public const string IsInvertedName = "IsInverted";

        /// <summary>
        /// DisableMappingChanges is the name of the property that stores the DisableMappingChanges value.
        /// </summary>
        public const string DisableMappingChangesName = "DisableMappingChanges";

        /// <summary>
        /// Orientation is the name of the property that stores the Orientation value.
        /// </summary>
        public const string OrientationName = "Orientation";

        /// <summary>
        /// HighLimit is the name of the property that stores the HighLimit range limit model value.
        /// </summary>
        public const string HighLimitName = "HighLimit";

        /// <summary>
        /// LowLimit is the name of the property that stores the LowLimit range limit model value
        /// </summary>
        public const string LowLimitName = "LowLimit";
        
        /// <summary>
        /// A <see cref="PropertySymbol"/> referring to the <see cref="CartesianAxisModel.Adjuster"/> property.
        /// </summary>
        public static readonly PropertySymbol AdjusterSymbol = ExposePropertySymbol<CartesianAxisModel>(
            name: AdjusterName,
            defaultValue: RangeAdjuster.FitLoosely,
            EnumObjectPropertySerializer.StaticInstance);

        /// <summary>
        /// A <see cref="PropertySymbol"/> referring to the <see cref="CartesianAxisModel.ValueType"/> property.
        /// </summary>
        public static readonly PropertySymbol ValueTypeSymbol = ExposePropertySymbol<CartesianAxisModel>(
            name: ValueTypeName,
            defaultValue: TypeCode.Double);

        /// <summary>
        /// A <see cref="PropertySymbol"/> referring to the <see cref="CartesianAxisModel.Range"/> property.
        /// </summary>
        public static readonly PropertySymbol RangeSymbol = ExposePropertySymbol<CartesianAxisModel>(
            name: RangeName,
            defaultValue: new Range<double>(0, 10));

        /// <summary>
        /// A <see cref="PropertySymbol"/> referring to the <see cref="CartesianAxisModel.ScaleKind"/> property.
        /// </summary>
        public static readonly PropertySymbol ScaleKindSymbol = ExposePropertySymbol<CartesianAxisModel>(
            name: ScaleKindName,
            defaultValue: RangeScaleKind.Linear);

        /// <summary>
        /// A <see cref="PropertySymbol"/> referring to the <see cref="CartesianAxisModel.IsInverted"/> property.
        /// </summary>
        public static readonly PropertySymbol IsInvertedSymbol = ExposePropertySymbol<CartesianAxisModel>(
            name: IsInvertedName,
            defaultValue: false);

        /// <summary>
        /// A <see cref="PropertySymbol"/> referring to the <see cref="CartesianAxisModel.DisableMappingChanges"/> property.
        /// </summary>
        public static readonly PropertySymbol DisableMappingChangesSymbol = ExposePropertySymbol<CartesianAxisModel>(
            name: DisableMappingChangesName,
            defaultValue: false);

        /// <summary>
        /// A <see cref="PropertySymbol"/> referring to the <see cref="CartesianAxisModel.Orientation"/> property.
        /// </summary>
        public static readonly PropertySymbol OrientationSymbol = ExposePropertySymbol<CartesianAxisModel>(
            name: OrientationName,
            defaultValue: SMOrientation.Vertical);

        /// <summary>
        /// A <see cref="PropertySymbol"/> referring to the <see cref="CartesianAxisModel.HighLimit"/> property.
        /// </summary>
        public static readonly PropertySymbol HighLimitSymbol = ExposePropertySymbol<CartesianAxisModel>(
            name: HighLimitName,
            defaultValue: null);

        /// <summary>
        /// A <see cref="PropertySymbol"/> referring to the <see cref="CartesianAxisModel.LowLimit"/> property.
        /// </summary>
        public static readonly PropertySymbol LowLimitSymbol = ExposePropertySymbol<CartesianAxisModel>(
            name: LowLimitName,
            defaultValue: null);

        /// <summary>
        /// One static service shared by every axis instance; QueryService hands it out for
        /// ILocalizableContentService, and it builds dictionary keys through MakeDictionaryKeyName,
        /// which looks up the axis's sibling axes on the owning graph.
        /// </summary>
        private static readonly ElementLocalizableContentService _localizableContentService = new ElementLocalizableContentService(MakeDictionaryKeyName);

        /// <summary>
        /// Cache for the closed Axis&lt;T&gt; type built from ValueType; null means not yet
        /// computed, and the ValueType setter resets it to null so the next read rebuilds it.
        /// </summary>
        private Type _axisBaseType;

        /// <inheritdoc/>
        public virtual bool SupportsGrowOnlyAutoScale
        {
            get
            {
                // Constant true here; the property is virtual, so a derived axis model may answer
                // differently.
                return true;
            }
        }

        /// <summary>
        /// Gets the type of the axis being used.
        /// </summary>
        public Type AxisBaseType
        {
            get
            {
                // Built lazily on first read from the runtime type of ValueType, so a double value
                // type yields Axis<double>; later reads reuse the cached type until ValueType
                // changes.
                if (_axisBaseType == null)
                {
                    _axisBaseType = typeof(Axis<>).MakeGenericType(ValueType.NITypeToRuntimeType());
                }

                return _axisBaseType;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="NIType"/> of the axis values.
        /// </summary>
        public NIType ValueType
        {
            get
            {
                return ImmediateValueOrDefault<NIType>(ValueTypeSymbol);
            }

            set
            {
                // The cache is cleared before the new type is stored, so the next AxisBaseType
                // read cannot return the closed type built for the previous value type.
                _axisBaseType = null;
                SetOrReplaceImmediateValue(ValueTypeSymbol, value);
            }
        }

        /// <summary>
        /// Gets or sets the auto-scale adjuster scheme for this axis
        /// </summary>
        public RangeAdjuster Adjuster
        {
            get
            {
                return ImmediateValueOrDefault<RangeAdjuster>(AdjusterSymbol);
            }

            set
            {
                SetOrReplaceImmediateValue(AdjusterSymbol, value);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Range"/> of the axis values.
        /// </summary>
        public IRange Range
        {
            get
            {
                // Stored as the IRange interface because the concrete Range<T> depends on
                // ValueType; with nothing stored, the symbol default is a Range<double> from 0 to
                // 10.
                return ImmediateValueOrDefault<IRange>(RangeSymbol);
            }

            set
            {
                SetOrReplaceImmediateValue(RangeSymbol, value);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="RangeScaleKind"/> of the axes mapping.
        /// </summary>
        public RangeScaleKind ScaleKind
        {
            get
            {
                return ImmediateValueOrDefault<RangeScaleKind>(ScaleKindSymbol);
            }

            set
            {
                SetOrReplaceImmediateValue(ScaleKindSymbol, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not to invert the axes mapping.
        /// </summary>
        public bool IsInverted
        {
            get
            {
                return ImmediateValueOrDefault<bool>(IsInvertedSymbol);
            }

            set
            {
                SetOrReplaceImmediateValue(IsInvertedSymbol, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not the scale can be inverted.
        /// </summary>
        public bool CanInvert
        {
            // Constant true: this axis always reports that its mapping can be inverted, matching
            // the IScaleInvertible contract it implements.
            get { return true; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not to disable mapping changes on the axis.
        /// </summary>
        public bool DisableMappingChanges
        {
            get
            {
                return ImmediateValueOrDefault<bool>(DisableMappingChangesSymbol);
            }

            set
            {
                SetOrReplaceImmediateValue(DisableMappingChangesSymbol, value);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="SMOrientation"/> of the axis.
        /// </summary>
        public SMOrientation Orientation
        {
            get
            {
                return ImmediateValueOrDefault<SMOrientation>(OrientationSymbol);
            }

            set
            {
                SetOrReplaceImmediateValue(OrientationSymbol, value);
            }
        }

        /// <summary>
        /// Gets the <see cref="RangeLimitModel"/> for the high limit.
        /// </summary>
        public RangeLimitModel HighLimit
        {
            get
            {
                // Unlike the other properties, the limits are stored as child model values rather
                // than immediate values, and the private setter means only code in this class, in
                // practice EnsureLimits, assigns them.
                return ModelValueOrDefault<RangeLimitModel>(HighLimitSymbol);
            }

            private set
            {
                SetModelValue(HighLimitSymbol, value);
            }
        }

        /// <summary>
        /// Gets the <see cref="RangeLimitModel"/> for the low limit.
        /// </summary>
        public RangeLimitModel LowLimit
        {
            get
            {
                return ModelValueOrDefault<RangeLimitModel>(LowLimitSymbol);
            }

            private set
            {
                SetModelValue(LowLimitSymbol, value);
            }
        }

        /// <summary>
        /// Gets a read-only <see cref="XName"/> representing the Axis XML element name
        /// </summary>
        public override XName XmlElementName
        {
            get
            {
                return XName.Get(AxisName, "http://www.ni.com/Controls.LabVIEW.Design");
            }
        }

        /// <summary>
        /// Creates a new instance of <see cref="CartesianAxisModel"/>.
        /// </summary>
        /// <param name="info">The creation parameters that identify type, location, and state about the <see cref="CartesianAxisModel"/> to be created.</param>
        /// <returns>
        /// The created UI model for the Axis
        /// </returns>
        [XmlParserFactoryMethod(AxisName, "http://www.ni.com/Controls.LabVIEW.Design")]
        public static CartesianAxisModel Create(IElementCreateInfo info)
        {
            // Registered as the XML parser factory for the Axis element name in the design
            // namespace, so loading an Axis element constructs the model and then runs Initialize
            // with the parse info.
            var axis = new CartesianAxisModel();
            axis.Initialize(info);
            return axis;
        }

        /// <inheritdoc />
        protected override void Initialize(IElementCreateInfo info)
        {
            // Only an axis owned by a CartesianGraphModel receives range limits; axes under any
            // other owner, such as a chart, are left without them.
            if (Owner is CartesianGraphModel)
            {
                EnsureLimits(info);
            }
            // Runs for every owner, after the optional limit step.
            EnsureMajorDivisionsWithValuePresenter();
        }

        /// <summary>
        /// Ensures that the model contains high and low limit <see cref="RangeLimitModel"/>s.
        /// </summary>
        /// <param name="info">The info about the owner for new model creation.</param>
        public void EnsureLimits(IElementCreateInfo info)
        {
            // The cast requires Range to currently hold a Range<double>; an axis whose range holds
            // another Range<T> would make this cast throw InvalidCastException.
            var range = (Range<double>)Range;

            // Each limit is created only when missing, so limits already loaded from a saved
            // document keep their values and calling this again changes nothing.
            if (HighLimit == null)
            {
                HighLimit = CreateRangeLimit(info, true);
                // The high limit sits at 90 percent of the span: for the default range 0 to 10
                // that is 0 + 10 × 0.9 = 9, and for a range of -5 to 15 it is -5 + 20 × 0.9 = 13.
                HighLimit.Value = range.Minimum + ((range.Maximum - range.Minimum) * .9);
            }

            if (LowLimit == null)
            {
                LowLimit = CreateRangeLimit(info, false);
                // The low limit sits at 10 percent of the span: for 0 to 10 that is 1, and for -5
                // to 15 it is -5 + 20 × 0.1 = -3.
                LowLimit.Value = range.Minimum + ((range.Maximum - range.Minimum) * .1);
            }
        }

        /// <summary>
        /// Creates a <see cref="RangeLimitModel"/> that is a default representation of either a high limit or a low limit.
        /// </summary>
        /// <param name="info">The info about the owner for new model creation.</param>
        /// <param name="highLimit">Indicates whether this range limit should be the high or low limit.</param>
        public static RangeLimitModel CreateRangeLimit(IElementCreateInfo info, bool highLimit)
        {
            // A null info falls back to ElementCreateInfo.ForNew, so this can be called outside of
            // parsing.
            var rangeLimit = RangeLimitModel.Create(info ?? ElementCreateInfo.ForNew);
            // New limits start disabled, so they exist in the model without being active until a
            // user turns them on.
            rangeLimit.Enabled = false;
            // High and low limits each get their own fixed color, used for both fill and stroke,
            // and then share the same 0.4 opacity.
            rangeLimit.Fill = highLimit ? new SMSolidColorBrush(255, 238, 28, 36) : new SMSolidColorBrush(255, 0, 166, 78);
            rangeLimit.Stroke = highLimit ? new SMSolidColorBrush(255, 238, 28, 36) : new SMSolidColorBrush(255, 0, 166, 78);
            rangeLimit.Opacity = .4;
            // The fixed values 9 and 1 equal the 90 and 10 percent points of the default 0 to 10
            // range; EnsureLimits overwrites them with values computed from the axis's actual
            // range.
            rangeLimit.Value = highLimit ? 9 : 1;

            return rangeLimit;
        }

        /// <summary>
        /// Adds a component to this element on load
        /// </summary>
        /// <param name="component">element to add</param>
        protected override void AddParsedComponent(Element component)
        {
            // Divisions read from a saved document get the same RangeLabeledDivisions type that
            // CreateMajorDivisions assigns to new ones, so loaded and freshly created axes agree
            // before the base class stores the component.
            if (component is RangeLabeledDivisionsModel model)
            {
                model.DivisionsType = typeof(RangeLabeledDivisions);
            }

            base.AddParsedComponent(component);
        }

        /// <inheritdoc/>
        protected override RangeLabeledDivisionsModel CreateMajorDivisions(IElementCreateInfo info)
        {
            // The base class builds the divisions model; this override only replaces its
            // DivisionsType so the axis gets range-labeled divisions.
            var labels = base.CreateMajorDivisions(info);
            labels.DivisionsType = typeof(RangeLabeledDivisions);

            return labels;
        }

        /// <inheritdoc />
        public override object DefaultValue(PropertySymbol identifier)
        {
            // ValueType defaults to the double NIType and Range to a fresh 0 to 10 Range<double>
            // on each call; the limits default to null so a missing limit reads as absent; any
            // other symbol defers to the base class.
            switch (identifier.Name)
            {
                case ValueTypeName:
                    return NITypes.Double;
                case RangeName:
                    return new Range<double>(0, 10);
                case HighLimitName:
                case LowLimitName:
                    return null;
                default:
                    return base.DefaultValue(identifier);
            }
        }

        /// <inheritdoc />
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Most properties have a fixed type, but Range's type follows ValueType: an Int32
            // value type gives Range<int>, a DateTime value type gives Range<DateTime>.
            switch (identifier.Name)
            {
                case ValueTypeName:
                    return typeof(NIType);
                case RangeName:
                    // A value type whose runtime type has no matching case, such as Decimal or
                    // String, makes TypeCodeToRangeType throw ArgumentException.
                    return TypeCodeToRangeType(Type.GetTypeCode(ValueType.NITypeToRuntimeType()));
                case ScaleKindName:
                    return typeof(RangeScaleKind);
                case IsInvertedName:
                    return typeof(bool);
                case DisableMappingChangesName:
                    return typeof(bool);
                case OrientationName:
                    return typeof(SMOrientation);
                case MajorGridLinesName:
                    return typeof(GridLinesModel);
                case HighLimitName:
                case LowLimitName:
                    return typeof(RangeLimitModel);
                case AdjusterName:
                    return typeof(RangeAdjuster);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        /// <inheritdoc />
        public override QueryResult<T> QueryService<T>()
        {
            // Only the localizable content service is answered here, with the shared static
            // instance; every other service request goes to the base implementation.
            if (typeof(T) == typeof(ILocalizableContentService))
            {
                return new QueryResult<T>(_localizableContentService as T);
            }

            return base.QueryService<T>();
        }

        /// <summary>
        /// The key depends on both the axis and its siblings; when the owner is not an
        /// ICartesianGraphModel the sibling list passed on is null.
        /// </summary>
        private static string MakeDictionaryKeyName(Element element)
        {
            var scaleModel = (CartesianAxisModel)element;
            var graph = scaleModel.Owner as ICartesianGraphModel;
            IList<CartesianAxisModel> siblings = graph == null ? null : graph.Axes;

            return MakeDictionaryKeyName(scaleModel, siblings);
        }

        /// <summary>
        /// Maps each supported TypeCode to its closed Range&lt;T&gt;; Single maps to
        /// Range&lt;float&gt;, and unlisted codes such as Boolean, Char, Decimal or String throw
        /// ArgumentException.
        /// </summary>
        private static Type TypeCodeToRangeType(TypeCode code)
        {
            switch (code)
            {
                case TypeCode.Byte:
                    return typeof(Range<byte>);
                case TypeCode.SByte:
                    return typeof(Range<sbyte>);
                case TypeCode.Int16:
                    return typeof(Range<short>);
                case TypeCode.UInt16:
                    return typeof(Range<ushort>);
                case TypeCode.Int32:
                    return typeof(Range<int>);
                case TypeCode.UInt32:
                    return typeof(Range<uint>);
                case TypeCode.Int64:
                    return typeof(Range<long>);
                case TypeCode.UInt64:
                    return typeof(Range<ulong>);
                case TypeCode.Double:
                    return typeof(Range<double>);
                case TypeCode.Single:
                    return typeof(Range<float>);
                case TypeCode.DateTime:
                    return typeof(Range<DateTime>);
                default:
                    throw new ArgumentException("TypeCode must be a numeric TypeCode.");
            }
        }

        /// <summary>
        /// Creates the Documentation.
        /// </summary>
        /// <returns>IDocumentation created.</returns>
        protected override IDocumentation CreateDocumentation()
        {
            // The base documentation is wrapped so its instance name can be rewritten with the
            // axis label.
            var base_doc = new Documentation(base.CreateDocumentation());

            // With no base instance name the label alone is used; otherwise both are joined, so a
            // base name "Graph" and label "Time" give "Graph (Time)", formatted with the invariant
            // culture.
            if (string.IsNullOrEmpty(base_doc.InstanceName))
            {
                base_doc.InstanceName = Label;
            }
            else
            {
                base_doc.InstanceName = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", base_doc.InstanceName, Label);
            }

            return base_doc;
        }

        /// <inheritdoc />
        protected override void SetMajorDivisionsLabelPresenter()
        {
            // Vertical axes get the significant-digits formatter and horizontal axes the
            // digits-of-precision formatter; MajorDivisions must be non-null when this runs.
            MajorDivisions.LabelPresenter = Orientation == SMOrientation.Vertical
                ? GraphModelHelpers.DefaultSignificantDigitsAxisFormatter
                : GraphModelHelpers.DefaultDigitsOfPrecisionAxisFormatter;
        }

        #region ITimeValueFormatterOwner Members

        /// <inheritdoc/>
        /// <remarks>
        /// The ValueFormatter is only read-write when there is an <see cref ="SMTimeValueFormatter"/>
        /// set as the <see cref="LabeledDivisionsModel.LabelPresenter"/> for the <see cref ="MajorDivisions"/>.
        /// </remarks>
        public SMTimeValueFormatter ValueFormatter
        {
            // Reads null whenever the current label presenter is not an SMTimeValueFormatter; the
            // setter replaces whatever presenter is there, and both accessors require
            // MajorDivisions to be non-null.
            get { return MajorDivisions.LabelPresenter as SMTimeValueFormatter; }
            set { MajorDivisions.LabelPresenter = value; }
        }
        #endregion

        #region IDataTypeReferenceOwner Members

        /// <inheritdoc/>
        public void SetOwnedDataType(NIType dataType, PropertySymbol symbol)
        {
            // The symbol argument is ignored: every data-type symbol maps onto ValueType, so
            // setting it also clears the cached AxisBaseType.
            ValueType = dataType;
        }

        /// <inheritdoc/>
        public NIType GetOwnedDataType(PropertySymbol symbol)
        {
            return ValueType;
        }

        #endregion
        #region IHtmlGeneratorProvider Members

        /// <summary>
        /// A new generator is returned on each access; the generator keeps no model reference and
        /// reads the axis from each generation context.
        /// </summary>
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator
        {
            get { return new CartesianAxisHtmlGenerator(); }
        }

        /// <summary>
        /// Generator for <see cref="CartesianAxisModel"/> elements.
        /// </summary>
        protected class CartesianAxisHtmlGenerator : ScaleHtmlGenerator
        {
            /// <summary>
            /// Matches the property name the base generator passes for the major divisions, which
            /// expands into three output attributes below.
            /// </summary>
            private const string MajorDivisionsName = "MajorDivisions";
            private const SMVisibility DefaultGridLinesVisibility = SMVisibility.Visible;
            private const SMVisibility DefaultTickVisibility = SMVisibility.Visible;
            /// <summary>
            /// Value in milliseconds, written as the time-format-epoch attribute only when the
            /// DefineTimeValueEpoch hint is set.
            /// </summary>
            private const double NITimeEpochOffsetFromJSEpoch = -2082844800000; // In ms

            /// <inheritdoc/>
            public override string JsonModelKind
            {
                get { return "niCartesianAxis"; }
            }

            /// <inheritdoc/>
            public override string HtmlElementName
            {
                get { return "ni-cartesian-axis"; }
            }

            /// <inheritdoc/>
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                // The ten names added to the base list are exactly the attributes this generator
                // writes itself, in TryGenerateHtmlProperty and GenerateAdditionalData.
                return base.GetReservedHtmlAttributeNames(model).Concat(
                    new[]
                    {
                        "axis-position",
                        "format",
                        "grid-lines",
                        "log-scale",
                        "maximum",
                        "minimum",
                        "show-minor-ticks",
                        "show-tick-labels",
                        "show-ticks",
                        "time-format-epoch"
                    });
            }

            /// <inheritdoc/>
            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
            {
                var model = (CartesianAxisModel)context.ControlModel;
                switch (propertyName)
                {
                    // Location and Orientation both produce the single axis-position attribute,
                    // because the position string is computed from the two together.
                    case "Location":
                    case CartesianAxisModel.OrientationName:
                        context.AttributeName = "axis-position";
                        context.AttributeValue = SerializeAxisPosition(model);
                        return true;
                    // One property fans out into three attributes: format from the label
                    // presenter, then show-tick-labels and show-ticks through extra property
                    // contexts; a null MajorDivisions still yields all three, with a null
                    // presenter, "all" labels and the default tick visibility.
                    case CartesianAxisHtmlGenerator.MajorDivisionsName:
                        context.AttributeName = "format";
                        context.AttributeValue = ControlsJsonDataTypeSerializer.SerializeValueFormatter(model.MajorDivisions?.LabelPresenter);
                        var tickLabelsContext = context.CreatePropertyContext();
                        tickLabelsContext.AttributeName = "show-tick-labels";
                        tickLabelsContext.AttributeValue = SerializeShowTickLabels(model.MajorDivisions);
                        context.CreatePropertyContext().GenerateVisibility("show-ticks", model.MajorDivisions?.TickVisibility, CartesianAxisHtmlGenerator.DefaultTickVisibility);
                        return true;
                    case "MajorGridLines":
                        // The result of GenerateVisibility is returned directly, with Visible
                        // passed as the default grid-line visibility.
                        return context.GenerateVisibility("grid-lines", model.MajorGridLines?.Visibility, CartesianAxisHtmlGenerator.DefaultGridLinesVisibility);
                    case "MinorTickVisibility":
                        return context.GenerateVisibility("show-minor-ticks", (SMVisibility)propertyExpression.CurrentValue);
                    case CartesianAxisModel.RangeName:
                        // One Range value produces two attributes, minimum on this context and
                        // maximum on a new property context, both written as doubles.
                        var range = (IRange)propertyExpression.CurrentValue;
                        context.GenerateDouble("minimum", (double)range.GetMinimum());
                        context.CreatePropertyContext().GenerateDouble("maximum", (double)range.GetMaximum());
                        return true;
                    case CartesianAxisModel.ScaleKindName:
                        context.AttributeName = "log-scale";
                        // Any scale kind other than Linear is written as log-scale true.
                        context.AttributeValue = SerializeLogScale((RangeScaleKind)propertyExpression.CurrentValue);
                        return true;
                    default:
                        return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
                }
            }

            /// <inheritdoc/>
            protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
            {
                // Mirrors the HTML method case for case, with camel-case JSON property names in
                // place of hyphenated attribute names.
                var model = (CartesianAxisModel)context.ControlModel;
                switch (propertyName)
                {
                    case "Location":
                    case CartesianAxisModel.OrientationName:
                        context.AttributeName = "axisPosition";
                        context.AttributeValue = SerializeAxisPosition(model);
                        return true;
                    case CartesianAxisHtmlGenerator.MajorDivisionsName:
                        context.AttributeName = "format";
                        context.AttributeValue = ControlsJsonDataTypeSerializer.SerializeValueFormatter(model.MajorDivisions?.LabelPresenter);
                        var tickLabelsContext = context.CreatePropertyContext();
                        tickLabelsContext.AttributeName = "showTickLabels";
                        tickLabelsContext.AttributeValue = SerializeShowTickLabels(model.MajorDivisions);
                        context.CreatePropertyContext().GenerateVisibility("showTicks", model.MajorDivisions?.TickVisibility, CartesianAxisHtmlGenerator.DefaultTickVisibility);
                        return true;
                    case "MajorGridLines":
                        return context.GenerateVisibility("gridLines", model.MajorGridLines?.Visibility, CartesianAxisHtmlGenerator.DefaultGridLinesVisibility);
                    case "MinorTickVisibility":
                        return context.GenerateVisibility("showMinorTicks", (SMVisibility)propertyExpression.CurrentValue);
                    case CartesianAxisModel.RangeName:
                        var range = (IRange)propertyExpression.CurrentValue;
                        context.GenerateDouble("minimum", (double)range.GetMinimum());
                        context.CreatePropertyContext().GenerateDouble("maximum", (double)range.GetMaximum());
                        return true;
                    case CartesianAxisModel.ScaleKindName:
                        context.AttributeName = "logScale";
                        context.AttributeValue = SerializeLogScale((RangeScaleKind)propertyExpression.CurrentValue);
                        return true;
                    default:
                        return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
                }
            }

            /// <inheritdoc/>
            public override void GenerateAdditionalData(UIModel model, TypelessHtmlElement uiElement, IHtmlGenerationContext context)
            {
                // The base data is generated first; the epoch attribute is then added only when
                // the generation hints ask for a time value epoch.
                base.GenerateAdditionalData(model, uiElement, context);

                if (context.Hints.AreFlagsSet(HtmlGenerationHints.DefineTimeValueEpoch))
                {
                    uiElement.AddHtmlAttribute("time-format-epoch", JsonDataTypeSerializer.SerializeDouble(NITimeEpochOffsetFromJSEpoch).ToString());
                }
            }

            /// <summary>
            /// Four cases: horizontal at TopLeft gives "bottom" and otherwise "top"; vertical at
            /// TopLeft gives "left" and otherwise "right".
            /// </summary>
            private static JsonValue SerializeAxisPosition(CartesianAxisModel model)
            {
                string position;
                if (model.Orientation == SMOrientation.Horizontal)
                {
                    position = model.Location == RelativeLocation.TopLeft ? "bottom" : "top";
                }
                else
                {
                    position = model.Location == RelativeLocation.TopLeft ? "left" : "right";
                }
                return JsonDataTypeSerializer.SerializeString(position);
            }

            private static JsonValue SerializeLogScale(RangeScaleKind rangeScaleKind)
            {
                // Produces a boolean, so every non-linear scale kind collapses to true.
                return JsonDataTypeSerializer.SerializeBoolean(!rangeScaleKind.Equals(RangeScaleKind.Linear));
            }

            /// <summary>
            /// A null divisions model gives "all"; Collapsed labels give "none"; otherwise Auto
            /// mode gives "all" and any other mode gives "endpoints", so Hidden labels are not
            /// treated as "none".
            /// </summary>
            private static JsonValue SerializeShowTickLabels(RangeLabeledDivisionsModel model)
            {
                var showTickLabels = "all";
                if (model != null)
                {
                    showTickLabels = model.LabelVisibility == SMVisibility.Collapsed
                        ? "none"
                        : model.Mode == RangeDivisionsMode.Auto
                            ? "all"
                            : "endpoints";
                }
                return JsonDataTypeSerializer.SerializeString(showTickLabels);
            }
        }

        /// <inheritdoc/>
        public override XamlGenerationHelper XamlGenerationHelper
        {
            // A new helper is created on each access and holds this model, which its ControlType
            // and GenerateAdditionalData read from.
            get { return new CartesianAxisXamlHelper(this); }
        }

        private sealed class CartesianAxisXamlHelper : AxisXamlHelper
        {
            private readonly CartesianAxisModel _model;

            public CartesianAxisXamlHelper(CartesianAxisModel model)
            {
                _model = model;
            }

            /// <inheritdoc/>
            public override Type ControlType
            {
                get
                {
                    // Picks the concrete axis control class from the runtime type of ValueType, so
                    // a Double value type gives AxisDouble; a type without a case throws
                    // ArgumentException.
                    switch (Type.GetTypeCode(_model.ValueType.NITypeToRuntimeType()))
                    {
                        case TypeCode.Byte:
                            return typeof(AxisUInt8);
                        case TypeCode.SByte:
                            return typeof(AxisInt8);
                        case TypeCode.Int16:
                            return typeof(AxisInt16);
                        case TypeCode.UInt16:
                            return typeof(AxisUInt16);
                        case TypeCode.Int32:
                            return typeof(AxisInt32);
                        case TypeCode.UInt32:
                            return typeof(AxisUInt32);
                        case TypeCode.Int64:
                            return typeof(AxisInt64);
                        case TypeCode.UInt64:
                            return typeof(AxisUInt64);
                        case TypeCode.Single:
                            return typeof(AxisSingle);
                        case TypeCode.Double:
                            return typeof(AxisDouble);
                        case TypeCode.DateTime:
                            return typeof(AxisDateTime);
                        default:
                            throw new ArgumentException("Type must be a numeric type.");
                    }
                }
            }

            /// <inheritdoc/>
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // The base class writes its attributes first, and the steps below only add entries
                // it has not already produced.
                base.GenerateAdditionalData(model, uiElement, context);
                var axis = (CartesianAxisModel)model;

                // Generate our support of auto-scale adjuster through a proxy binding on the ScaleLegendCommandHost.ActualAdjuster attached property.
                if (!uiElement.AttributePropertyValues.ContainsKey(new NameWithNamespace("ScaleLegendCommandHost.ActualAdjuster", "http://schemas.ni.com/controls/2009/xaml/presentation")))
                {
                    // Runs only when no ActualAdjuster attribute is present yet, which keeps this
                    // block from adding a second ActualAdjuster entry or a second Adjuster
                    // binding.
                    var actualAdjusterName = ScaleLegendCommandHost.ActualAdjusterProperty.GetAttachedPropertyNameWithNamespace("http://schemas.ni.com/controls/2009/xaml/presentation");
                    // The attached ActualAdjuster property starts with the axis's current adjuster
                    // value.
                    uiElement.AttributePropertyValues.Add(actualAdjusterName, axis.Adjuster);

                    // The Binding built here is assigned to the axis's own Adjuster attribute,
                    // linking it two-way to the ActualAdjuster attached property on the same
                    // element.
                    var binding = new MarkupExtension
                    {
                        Name = new NameWithNamespace("Binding", "http://schemas.microsoft.com/winfx/2006/xaml/presentation")
                    };

                    // The attached property is entered as a key with no value, alongside the named
                    // settings added below.
                    binding.Properties.Add(new NameWithNamespace("ScaleLegendCommandHost.ActualAdjuster", "http://schemas.ni.com/controls/2009/xaml/presentation"), null);

                    binding.Properties.Add(new NameWithNamespace("Mode", string.Empty), "TwoWay");

                    var relativeSource = new MarkupExtension
                    {
                        Name = new NameWithNamespace("RelativeSource", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"),
                    };
                    // Self is entered with no value, so the RelativeSource points at the element
                    // carrying the binding.
                    relativeSource.Properties.Add(new NameWithNamespace("Self", string.Empty), null);
                    binding.Properties.Add(new NameWithNamespace("RelativeSource", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"), relativeSource);

                    // The fallback is the adjuster's enum name, so the Adjuster attribute still
                    // has the model's value when the binding cannot resolve.
                    binding.Properties.Add(new NameWithNamespace("FallbackValue", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"), axis.Adjuster.ToString());

                    // The Adjuster attribute name comes from AttributeName, which gives it the
                    // default attribute name.
                    uiElement.AttributePropertyValues.Add(
                        AttributeName(model, CartesianAxisModel.AdjusterSymbol),
                        binding);
                }

                // When the model has no major divisions, a default divisions model is generated to
                // XAML and added, unless the element already has a MajorDivisions entry in its own
                // namespace.
                if (_model.MajorDivisions == null)
                {
                    var defaultMajorDivisions = RangeLabeledDivisionsModel.Create(null).GenerateXamlForModel(context);
                    var majorDivisionName = new NameWithNamespace("MajorDivisions", uiElement.ParsedType.Namespace);

                    if (!uiElement.ElementPropertyValues.ContainsKey(majorDivisionName))
                    {
                        uiElement.ElementPropertyValues.Add(majorDivisionName, defaultMajorDivisions);
                    }
                }

                // Axes owned by a chart are flagged through the OwnerIsChart attached property set
                // to true; other owners get no such attribute.
                if (_model.Owner is ChartModel)
                {
                    var ownerIsChartName = AxisHelpers.OwnerIsChartProperty.GetAttachedPropertyNameWithNamespace("http://schemas.ni.com/controls/2009/xaml/presentation/primitives");
                    uiElement.AttributePropertyValues.Add(ownerIsChartName, true);
                }

                // Adds proxy type descriptors for the Range property, resolved by
                // CartesianAxisProxyTypeResolver and attached through the runtime
                // attached-properties type.
                uiElement.GenerateProxyPropertyTypeDescriptors<CartesianAxisProxyTypeResolver>(
                    context,
                    "ScaleProxy_Range",
                    typeof(Controls.Runtime.RuntimeAttachedProperties),
                    CartesianAxisModel.RangeName,
                    "RangeProxyTypeDescriptor");
            }

            /// <inheritdoc />
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                // The listed properties keep their default attribute names; DisableMappingChanges
                // is written as the ScaleLegendCommandHost attached property instead; all others
                // defer to the base helper.
                switch (propertyName.Name)
                {
                    case CartesianAxisModel.RangeName:
                    case CartesianAxisModel.ScaleKindName:
                    case CartesianAxisModel.OrientationName:
                    case AdjusterName:
                    case CartesianAxisModel.IsInvertedName:
                    case CartesianAxisModel.HighLimitName:
                    case CartesianAxisModel.LowLimitName:
                        return DefaultAttributeName(propertyName);
                    case CartesianAxisModel.DisableMappingChangesName:
                        return ScaleLegendCommandHost.DisableMappingChangesProperty.GetAttachedPropertyNameWithNamespace("http://schemas.ni.com/controls/2009/xaml/presentation");
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }

            /// <inheritdoc />
            public override void VisitProperty(UIModel model,
                                               PropertySymbol propertySymbol,
                                               PropertyExpression propertyValue,
                                               TypelessXamlElement uiElement,
                                               XamlGenerationContext context)
            {
                switch (propertySymbol.Name)
                {
                    case CartesianAxisModel.RangeName:
                        // Range is written as a string produced by RangeConverter with the
                        // invariant culture, so the XAML text does not depend on the current
                        // culture.
                        var attrName = AttributeName(model, propertySymbol);
                        var rangeConvert = new RangeConverter();
                        var serializedStr = rangeConvert.ConvertToString(null, CultureInfo.InvariantCulture, propertyValue.CurrentValue);
                        uiElement.AttributePropertyValues.Add(attrName, serializedStr);
                        break;
                    case CartesianAxisModel.ScaleKindName:
                    case CartesianAxisModel.OrientationName:
                    case "Location":
                    case CartesianAxisModel.IsInvertedName:
                    case CartesianAxisModel.DisableMappingChangesName:
                        // These values are added as they are, under the name AttributeName gives
                        // them, which for DisableMappingChanges is the attached property name.
                        var orientationName = AttributeName(model, propertySymbol);
                        uiElement.AttributePropertyValues.Add(orientationName, propertyValue.CurrentValue);
                        break;
                    case AdjusterName:
                        // No attribute here: GenerateAdditionalData writes Adjuster as a binding
                        // instead.
                        break;
                    case CartesianAxisModel.HighLimitName:
                        // The high and low limits produce no attribute from this visitor.
                        break;
                    case CartesianAxisModel.LowLimitName:
                        break;
                    default:
                        base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                        break;
                }
            }
        }
        #endregion
    }
}
