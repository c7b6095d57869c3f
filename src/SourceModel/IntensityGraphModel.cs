/*
 * Models an intensity graph control in the source model. It owns a color scale and Cartesian axes
 * as child components, and it exposes the intensity type, plot area margin and scale layout
 * settings through property symbols. It also produces the graph's XAML, HTML and JSON output.
 * Create always builds the instance and runs Initialize. It adds the default color scale and two
 * axes only when the create info is not for parsing. Font changes made on the graph are pushed
 * down to every axis and to the color scale. The nested helpers handle PlotAreaMargin specially in
 * each output format and hand every other property to the graph base helpers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using NationalInstruments.Common.Design.SourceModel;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Restricted;
using NationalInstruments.Restricted.Controls.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using OMCodeGenerator;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.SourceModel.Internal;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.CommonModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// The model component for IntensityGraph
    /// </summary>
    public class IntensityGraphModel : GraphBaseModel, ICartesianGraphModel, IGraphModel, IGraphModelWithPlotAreaMargin, IHtmlGeneratorProvider
    {
        /// <summary>
        /// Three matches the number of scales a new graph gets in InitializeNewModel: one color
        /// scale plus an X axis and a Y axis.
        /// </summary>
        internal override int MinimumNumberOfScales => 3;

        /// <summary>
        /// The XML element name
        /// </summary>
        public const string IntensityGraphName = "IntensityGraph";

        /// <summary>
        /// The XML element name for ColorScale
        /// </summary>
        public const string ColorScaleName = "ColorScale";

        /// <summary>
        /// The XML element name for SuppressScaleLayout.
        /// </summary>
        public const string SuppressScaleLayoutName = "SuppressScaleLayout";

        /// <summary>
        /// The XML element name for PlotAreaMargin.
        /// </summary>
        public const string PlotAreaMarginName = "PlotAreaMargin";

        /// <summary>
        /// Gets the kind of the control proxy for IntensityGraph
        /// </summary>
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.IntensityGraph";

        /// <summary>
        /// Flattened version of the Scales collection for just ColorScales.
        /// </summary>
        private readonly OwnerComponentSubsetCollection<ColorScaleModel> _colorScales;
        /// <summary>
        /// Provides unique names for the axes collection.
        /// </summary>
        readonly UniqueNameProvider _axisNameProvider;

        /// <summary>Constructor</summary>
        public IntensityGraphModel()
        {
            // Axes has to exist before the name provider below reads its labels, so this
            // assignment must stay first.
            Axes = new OwnerComponentSubsetCollection<CartesianAxisModel>(this);

            // Both subset collections take this graph as owner. ColorScale later reads index 0 of
            // this one.
            _colorScales = new OwnerComponentSubsetCollection<ColorScaleModel>(this);

            _axisNameProvider = new UniqueNameProvider();
            // Seeds the provider only with the labels Axes holds at construction time. Axes added
            // later are not registered here, which is why AssignAxisUniqueName passes the current
            // labels to GetName explicitly.
            _axisNameProvider.AddNames(Axes.Select(m => m.Label));
        }

        /// <summary>
        /// Create a new model element from the given create info.
        /// </summary>
        /// <param name="info">The create info (an intent passed from the parent).</param>
        /// <returns>A new element.</returns>
        [XmlParserFactoryMethod(IntensityGraphName, Constants.ControlsLabViewDesignNS)]
        public static IntensityGraphModel Create(IElementCreateInfo info)
        {
            var model = new IntensityGraphModel();

            // A parsed graph gets its scales and axes from the XML, so the defaults are added only
            // for graphs created fresh.
            if (!info.ForParse)
            {
                model.InitializeNewModel(info);
            }

            // Runs for both new and parsed models, and always after any default children are in
            // place.
            model.Initialize(info);

            return model;
        }

        /// <summary>
        /// The create info must be passed if you're initializing a new model, not loading an existing one.
        /// </summary>
        /// <param name="info">The element create info.</param>
        private void InitializeNewModel(IElementCreateInfo info)
        {
            // The color scale is added first, so it is the entry at index 0 that ColorScale
            // returns.
            ColorScaleModel colorScaleModel = ColorScaleModel.Create(info);
            colorScaleModel.Label = LocalizedStrings.GraphDefault_IntensityColorScaleLabel;
            colorScaleModel.LabelVisibility = SMVisibility.Visible;
            _colorScales.Add(colorScaleModel);
            // EnsureMajorDivisions must run before MajorDivisions is read on the next line, which
            // sets how its tick labels are formatted.
            colorScaleModel.EnsureMajorDivisions(info);
            colorScaleModel.MajorDivisions.LabelPresenter = GraphModelHelpers.DefaultSignificantDigitsAxisFormatter;

            // Goes through the virtual CreateAxis, so a subclass override also changes the type of
            // both default axes.
            var xAxisModel = CreateAxis(info);
            xAxisModel.Orientation = SMOrientation.Horizontal;
            xAxisModel.Adjuster = RangeAdjuster.FitExactly;
            // The default X range is 0 to 100, and FitExactly is used as its range adjuster.
            xAxisModel.Range = new Range<double>(0.0, 100.0);
            xAxisModel.Label = LocalizedStrings.GraphDefault_IntensityXAxisLabel;
            Axes.Add(xAxisModel);
            xAxisModel.EnsureMajorDivisions(info);
            xAxisModel.MajorDivisions.LabelPresenter = GraphModelHelpers.DefaultDigitsOfPrecisionAxisFormatter;

            // No orientation is set for this axis, so the Y axis keeps whatever orientation
            // CartesianAxisModel.Create gives it.
            var yAxisModel = CreateAxis(info);
            yAxisModel.Adjuster = RangeAdjuster.FitExactly;
            // The default Y range is 0 to 50, half the X range.
            yAxisModel.Range = new Range<double>(0.0, 50.0);
            yAxisModel.Label = LocalizedStrings.GraphDefault_IntensityYAxisLabel;
            Axes.Add(yAxisModel);
            yAxisModel.EnsureMajorDivisions(info);
            yAxisModel.MajorDivisions.LabelPresenter = GraphModelHelpers.DefaultDigitsOfPrecisionAxisFormatter;
        }

        /// <summary>
        /// Gets the axes of this graph.
        /// </summary>
        public OwnerComponentSubsetCollection<CartesianAxisModel> Axes { get; }

        /// <summary>
        /// Gets the color scale along this graph's Z dimension.
        /// </summary>
        public ColorScaleModel ColorScale => _colorScales[0];

        /// <inheritdoc />
        public override bool FilterComponent(Element component)
        {
            // Returns true only for color scales. Any other component, axes included, gets false.
            return component is ColorScaleModel;
        }

        /// <summary>
        /// The name of the IntensityType property.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1507:UseNamedArgumentsWhenCallingMethodsWithMultiplePrimitiveArguments", Justification = "This is not a valid failure, upgrade to use nameof() user can rename and will break.")]
        public const string IntensityTypeName = "IntensityType";
        /// <summary>
        /// The symbol representing the IntensityType.
        /// </summary>
        public static readonly PropertySymbol IntensityTypeSymbol = ExposePropertySymbol<IntensityGraphModel>(IntensityTypeName, null);

        /// <summary>
        /// The symbol representing SuppressScaleLayout.
        /// </summary>
        public static readonly PropertySymbol SuppressScaleLayoutSymbol = ExposePropertySymbol<IntensityGraphModel>(SuppressScaleLayoutName, false)
            .WithDifferenceNotSupportedMetadata("SuppressScaleLayout should not be displayed to the user");

        /// <summary>
        /// The symbol representing PlotAreaMargin.
        /// </summary>
        public static readonly PropertySymbol PlotAreaMarginSymbol = ExposePropertySymbol<IntensityGraphModel>(PlotAreaMarginName, default(SMThickness))
            .WithDifferenceNotSupportedMetadata("PlotAreaMargin should not be displayed to the user");

        /// <summary>
        /// Sets type-wide defaults for this graph. The data source type becomes a 2-D array of
        /// doubles, and the minimum width and height become 132 and 75.
        /// </summary>
        static IntensityGraphModel()
        {
            DataSourceTypeSymbol.OverrideMetadata<IntensityGraphModel>(new SerializablePropertySymbolMetadata(NITypes.DoubleArray2D));
            MinWidthSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(132f), typeof(IntensityGraphModel));
            MinHeightSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(75f), typeof(IntensityGraphModel));
        }

        /// <summary>
        /// Gets or sets the IntensityType of the Intensity Graph.
        /// <para/>
        /// Value is a string.
        /// </summary>
        public string IntensityType  
        {           
            // The default is null, as registered on IntensityTypeSymbol. SpecificKind treats null
            // and empty alike.
            get => ImmediateValueOrDefault<string>(IntensityTypeSymbol); 
            set => SetOrReplaceImmediateValue(IntensityTypeSymbol, value);
        }

        /// <summary>
        /// Gets or sets the margin, in device independent units, that specifies each edge of the plot area margin.
        /// This margin is unallocated.
        /// </summary>
        public SMThickness PlotAreaMargin
        {
            // The default is default(SMThickness), as registered on PlotAreaMarginSymbol.
            get => ImmediateValueOrDefault<SMThickness>(PlotAreaMarginSymbol);
            set => SetOrReplaceImmediateValue(PlotAreaMarginSymbol, value);
        }

        /// <summary>
        /// Gets or sets a value indicating if the nested scales should have their
        /// layout suppressed. 
        /// </summary>
        public bool SuppressScaleLayout
        {
            // The default is false, as registered on SuppressScaleLayoutSymbol.
            get{return ImmediateValueOrDefault<bool>(SuppressScaleLayoutSymbol);}
            set { SetOrReplaceImmediateValue(SuppressScaleLayoutSymbol, value);}
        }

        /// <inheritdoc />
        public override XName XmlElementName
        {
            get
            {
                return XName.Get(IntensityGraphName, Constants.ControlsLabViewDesignNS);
            }
        }        

        /// <summary>
        /// Gets the intensity graph model's specific kind. Useful for getting type information from an ITypeAndKindPropertyTypeModelator in the
        /// native proxy case.
        /// </summary>
        public override string SpecificKind
        {
            get
            {
                // A null or empty IntensityType falls back to the base kind. Any other string is
                // returned as the kind unchanged, so setting IntensityType changes what
                // SpecificKind reports.
                if (IntensityType == null || IntensityType.IsEmpty())
                {
                    return base.SpecificKind;
                }
                else
                {
                    return IntensityType;
                }
            }
        }

        /// <summary>
        /// Gets the new axis model.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "This issue will be fixed in the next minor version of OM")]
        public virtual CartesianAxisModel CreateAxis(IElementCreateInfo info)
        {
            // InitializeNewModel calls this for both default axes.
            return CartesianAxisModel.Create(info);
        }

        /// <summary>
        /// Gets the new cursor.
        /// </summary>
        /// <param name="info">The information.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "This issue will be fixed in the next minor version of OM")]
        public virtual CursorModel CreateCursor(IElementCreateInfo info)
        {
            return CursorModel.Create(info);
        }

        /// <inheritdoc />
        public override PropertyTypeModerator CreateModerator()
        {
            // Returns a new moderator bound to this graph on each call. It decides which binding
            // types the DataSource property accepts.
            return new IntensityGraphPropertyTypeModerator(this);
        }

        /// <summary>
        /// The read-only wrapper is built on the first access through ICartesianGraphModel and
        /// cached in this field for later calls.
        /// </summary>
        IList<CartesianAxisModel> _cartesianGraphModelAxes;
        IList<CartesianAxisModel> ICartesianGraphModel.Axes
        {
            get { return _cartesianGraphModelAxes ?? (_cartesianGraphModelAxes = Axes.ToReadOnlyCollection()); }
        }

        /// <inheritdoc />
        public void AssignAxisUniqueName(CartesianAxisModel axis)
        {
            var otherAxesLabels = Axes.Except(axis.ToEnumerable()).Select(a => a.Label);  // Exclude the source axis itself because we need unique names but if our axis happens to already have a unique name then leave it alone
            // The name provider receives the base axis name and the labels of all other axes, so
            // the result can be checked against each of them. The chosen name then overwrites the
            // axis label.
            string newName = _axisNameProvider.GetName(LocalizedStrings.GraphDefault_AxisName, otherAxesLabels);
            axis.Label = newName;
        }

        /// <inheritdoc />
        void ICartesianGraphModel.AssignCursorUniqueName(CursorModel cursor)
        {
            // Cursor naming is not supported on this graph. Any caller going through
            // ICartesianGraphModel gets NotSupportedException.
            throw new NotSupportedException();
        }

        #region HTML

        /// <inheritdoc />
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator
        {
            // Returns a new generator instance on every access.
            get { return new IntensityGraphHtmlGenerator(); }
        }

        /// <summary>
        /// Generates HTML and JSON for the intensity graph.
        /// </summary>
        protected class IntensityGraphHtmlGenerator : GraphBaseHtmlGenerator
        {
            /// <summary>
            /// These names tie the generated JSON model and HTML element to the web intensity
            /// graph.
            /// </summary>
            public override string JsonModelKind { get { return "niIntensityGraph"; } }
            public override string HtmlElementName { get { return "ni-intensity-graph"; } }

            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                // Adds plot-area-margin to the base reserved names, because
                // TryGenerateHtmlProperty writes that attribute itself.
                return base.GetReservedHtmlAttributeNames(model).Concat(new[] { "plot-area-margin" });

            }

            protected override bool TryGenerateHtmlProperty(string propertyName,
                PropertyExpression propertyExpression,
                HtmlPropertyGenerationContext context)
            {
                // Only PlotAreaMargin is handled here. Returning true tells the caller the
                // attribute was produced, and every other property goes to the base generator.
                if (propertyName == PlotAreaMarginName)
                {
                    context.AttributeName = "plot-area-margin";
                    context.AttributeValue =
                        ControlsJsonDataTypeSerializer.SerializePlotAreaMargin((SMThickness)propertyExpression.CurrentValue);
                    return true;
                }
                else
                {
                    return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
                }
            }

            protected override bool TryGenerateJsonProperty(string propertyName,
                PropertyExpression propertyExpression,
                JsonPropertyGenerationContext context)
            {
                // The same serialized margin is written as in HTML, but under the camel-case JSON
                // name plotAreaMargin.
                if (propertyName == PlotAreaMarginName)
                {
                    context.AttributeName = "plotAreaMargin";
                    context.AttributeValue =
                        ControlsJsonDataTypeSerializer.SerializePlotAreaMargin((SMThickness)propertyExpression.CurrentValue);
                    return true;
                }
                else
                {
                    return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
                }
            }

            public override void GenerateAdditionalNativeProxyData(VisualModel model, TypelessXamlElement proxyElement,
               XamlGenerationContext context)
            {
                // Base data is generated first. The type descriptors for the value property are
                // then added from the graph's RepresentationType, and the cast assumes the model
                // is an IntensityGraphModel.
                base.GenerateAdditionalNativeProxyData(model, proxyElement, context);
                var thisModel = (IntensityGraphModel)model;
                NIType representationType = thisModel.RepresentationType;
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptorsOfValueProperty(
                    proxyElement, context, representationType);
            }
        }

        #endregion


        #region XAML

        /// <summary>
        /// Maps the graph to the IntensityGraph control in XAML. It gives PlotAreaMargin and the
        /// nested scales their own handling.
        /// </summary>
        private sealed class IntensityGraphXamlHelper : GraphBaseXamlHelper
        {
            public override Type ControlType
            {
                // Resolved through GetControlType, which returns the IntensityGraph control type.
                get { return GetControlType(); }
            }

            /// <inheritdoc />
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                switch (propertyName.Name)
                {
                    // PlotAreaMargin uses the default attribute name instead of the base mapping.
                    // All other symbols go to the base.
                    case IntensityGraphModel.PlotAreaMarginName:
                        return DefaultAttributeName(propertyName);
                }
                return base.AttributeName(model, propertyName);
            }

            /// <inheritdoc />
            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // The name is computed before the switch so the margin case below uses the name
                // chosen in AttributeName.
                NameWithNamespace attributeName = AttributeName(model, propertySymbol);

                switch (propertySymbol.Name)
                {
                    case IntensityGraphModel.PlotAreaMarginName:
                        // Serialize SMThickness as a Margin in XAML, as that is what the control expects
                        var thicknessConverter = new ThicknessConverter();
                        // The property value is first unboxed to SMThickness and then converted to
                        // a WPF Thickness that ThicknessConverter can format.
                        Thickness marginThickness = (Thickness)(SMThickness)propertyValue.CurrentValue;
                        // Uses the invariant culture so the text does not depend on the machine's
                        // number format. For example, Thickness(1,2,3,4) becomes "1,2,3,4".
                        string converterString = thicknessConverter.ConvertToInvariantString(marginThickness);
                        uiElement.AttributePropertyValues.Add(attributeName, converterString);
                        break;
                    default:
                        base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                        break;
                }
            }

            /// <inheritdoc />
            public override void VisitComponent(UIModel model, UIModel component, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // Chooses a style slot for each scale. An axis uses its orientation plus "Axis",
                // so a Horizontal axis goes into "HorizontalAxis", and a color scale goes into
                // "ColorScale".
                string scaleStyleName = null;
                CartesianAxisModel cartesianAxisModel = component as CartesianAxisModel;
                if (cartesianAxisModel != null)
                {
                    scaleStyleName = cartesianAxisModel.Orientation.ToString() + "Axis";
                }
                else if (component is ColorScaleModel)
                {
                    scaleStyleName = ColorScaleName;
                }

                // Components that are neither axes nor color scales keep a null style name and
                // fall through to the base visitor.
                if (scaleStyleName != null)
                {
                    TypelessXamlElement xamlElement = XamlGenerationHelper.GenerateXamlForModel(component, context);
                    uiElement.AddSimpleComponent(xamlElement, scaleStyleName);
                }
                else
                {
                    base.VisitComponent(model, component, uiElement, context);
                }
            }
        }

        /// <summary>
        /// Override to return the XamlGenerationHelper responsible for generating XAML for this model.
        /// </summary>
        public override XamlGenerationHelper XamlGenerationHelper
        {
            // Returns a new helper instance on every access.
            get { return new IntensityGraphXamlHelper(); }
        }
        #endregion

        #region FontSetting members

        /// <inheritdoc />
        public override void SetFontSize(float fontSize)
        {
            // The base applies the font to the graph first. Each axis then gets it both for its
            // content and, with the false flag, for its UI component model.
            base.SetFontSize(fontSize);

            foreach (CartesianAxisModel axisModel in this.Axes)
            {
                axisModel.SetContentFontSize(fontSize);
                axisModel.SetFontSizeToUIComponentModel(false, fontSize);
            }

            // The color scale gets only its content font. ColorScale indexes the first color
            // scale, so this step needs one to exist.
            this.ColorScale.SetContentFontSize(fontSize);
        }

        /// <inheritdoc />
        public override void SetFontFamily(string fontFamily)
        {
            // Follows the same order as SetFontSize: the graph first, then every axis, then the
            // color scale's content.
            base.SetFontFamily(fontFamily);

            foreach (CartesianAxisModel axisModel in this.Axes)
            {
                axisModel.SetContentFontFamily(fontFamily);
                axisModel.SetFontFamilyToUIComponentModel(false, fontFamily);
            }

            this.ColorScale.SetContentFontFamily(fontFamily);
        }

        /// <inheritdoc />
        public override void SetFontStyle(SMFontStyles fontStyle, bool mergeUnderlineAndStrikeout)
        {
            // Follows the same order as SetFontSize. Each axis and the color scale get the style
            // together with the underline and strikeout merge flag.
            base.SetFontStyle(fontStyle, mergeUnderlineAndStrikeout);

            foreach (CartesianAxisModel axisModel in this.Axes)
            {
                axisModel.SetContentFontStyle(fontStyle, mergeUnderlineAndStrikeout);
                axisModel.SetFontStyleToUIComponentModel(false, fontStyle, true);
            }

            this.ColorScale.SetContentFontStyle(fontStyle, mergeUnderlineAndStrikeout);
        }

        #endregion

        private static Type GetControlType()
        {
            // Supplies the control type reported by IntensityGraphXamlHelper.ControlType.
            return typeof(IntensityGraph);
        }
    }
}
