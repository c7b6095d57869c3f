using Foundation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using NationalInstruments.Compiler;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Rendering;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Controls.SourceModel.Internal;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Editing;
using NationalInstruments.Editing.Internal;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.PanelCommon.SourceModel.Constraints;
using NationalInstruments.Restricted.Controls.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.InformationServices;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.SourceModel.Persistence.Internal;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// SourceModel implementation of <see cref="Graph"/> used to get nodes for  serialization.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class CartesianGraphModel : GraphBaseModel, ICartesianGraphModel, IGraphModel, IRenderableGraphModel, ICursorGraphModel, IHtmlGeneratorProvider, IGraphModelWithPreferIndexData, IGraphModelWithPlotAreaMargin
    {
        /// <summary>
        /// String value for the Graph element name.
        /// </summary>
        public const string GraphName = "Graph";

        /// <summary>
        /// String value for the Axes property that contains the collection of axes in the graph.
        /// </summary>
        public const string AxesName = "Axes";

        /// <summary>
        /// String value for the Cursors property that contains the collection of cursors in the graph.
        /// </summary>
        public const string CursorsName = "Cursors";

        /// <summary>
        /// String value for the Render Mode property.
        /// </summary>
        public const string RenderModeName = "RenderMode";

        /// <summary>
        /// String value for the Prefer Index Data property.
        /// </summary>
        public const string PreferIndexDataName = "PreferIndexData";

        /// <summary>
        /// String value for the SuppressScaleLayout property.
        /// </summary>
        public const string SuppressScaleLayoutName = "SuppressScaleLayout";

        /// <summary>
        /// String value for the PlotAreaMargin property.
        /// </summary>
        public const string PlotAreaMarginName = "PlotAreaMargin";

        /// <summary>
        /// Property symbol for the Render Mode property.
        /// Source of truth for which types own this property and its data type.
        /// </summary>
        public static readonly PropertySymbol RenderModeSymbol = UIModel.ExposePropertySymbol<CartesianGraphModel>(RenderModeName, RenderMode.Batched);

        /// <summary>
        /// Property symbol for the Prefer Index Data property.
        /// Source of truth for which types own this property and its data type.
        /// </summary>
        public static readonly PropertySymbol PreferIndexDataSymbol = UIModel.ExposePropertySymbol<CartesianGraphModel>(PreferIndexDataName, false);

        /// <summary>
        /// Property symbol for SuppressScaleLayout property.
        /// Source of truth for which types own this property and its data type.
        /// </summary>
        public static readonly PropertySymbol SuppressScaleLayoutSymbol =
            UIModel.ExposePropertySymbol<CartesianGraphModel>(SuppressScaleLayoutName, false)
            .WithDifferenceNotSupportedMetadata("SuppressScaleLayout should not be displayed to the user");

        /// <summary>
        /// Property symbol for the PlotAreaMargin property.
        /// Source of truth for which types own this property and its data type.
        /// </summary>
        public static readonly PropertySymbol PlotAreaMarginSymbol =
            UIModel.ExposePropertySymbol<CartesianGraphModel>(PlotAreaMarginName, default(SMThickness))
            .WithDifferenceNotSupportedMetadata("PlotAreaMargin should not be displayed to the user");

        private readonly UniqueNameProvider _axisNameProvider;
        private readonly UniqueNameProvider _cursorNameProvider;

        static CartesianGraphModel()
        {
            // New graphs bind to a one-dimensional double array by default and cannot be sized
            // below 100 by 75.
            GraphBaseModel.DataSourceTypeSymbol
                .OverrideMetadata<CartesianGraphModel>(new SerializablePropertySymbolMetadata(NITypes.DoubleArray1D));

            // The minimum sizes are float values, matching the metadata type these symbols expect.
            VisualModel.MinWidthSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(100.0f), typeof(CartesianGraphModel));
            VisualModel.MinHeightSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(75.0f), typeof(CartesianGraphModel));
        }

        /// <inheritdoc/>
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.Graph";

        /// <summary>
        /// Set only while SetOwnedDataType runs. OnTypeChanged reads it to tell an owned-type
        /// update apart from other type changes.
        /// </summary>
        private readonly ScopedFlag _settingOwnedDataType = new ScopedFlag("Setting owned data type.");

        /// <summary>
        /// Initializes a new instance of the <see cref="CartesianGraphModel"/> class.
        /// </summary>
        protected CartesianGraphModel()
        {
            Axes = new OwnerComponentSubsetCollection<CartesianAxisModel>(this);
            Cursors = new OwnerComponentSubsetCollection<CursorModel>(this);
            Renderers = new OwnerComponentSubsetCollection<PlotRendererModel>(this);
            _axisNameProvider = new UniqueNameProvider();
            // The name providers remember labels already in use, so that AssignAxisUniqueName and
            // AssignCursorUniqueName avoid repeating them.
            _axisNameProvider.AddNames(Axes.Select(m => m.Label));
            _cursorNameProvider = new UniqueNameProvider();
            _cursorNameProvider.AddNames(Cursors.Select(m => m.Label));
        }

        /// <summary>
        /// The plot currently selected.
        /// </summary>
        public CartesianPlotModel SelectedPlot { get; set; }

        /// <summary>
        /// The cursor currently selected.
        /// </summary>
        public CursorModel SelectedCursor { get; set; }

        /// <summary>
        /// Gets a strongly typed collection of zero or more <see cref="CartesianAxisModel"/> objects.
        /// </summary>
        public OwnerComponentSubsetCollection<CartesianAxisModel> Axes { get; }

        /// <summary>
        /// Gets a colection of renderers, which contain style information used when rendering plots.
        /// </summary>
        public OwnerComponentSubsetCollection<PlotRendererModel> Renderers { get; }

        /// <summary>
        /// Gets a strongly typed collection of zero or more <see cref="CursorModel"/> objects.
        /// </summary>
        public OwnerComponentSubsetCollection<CursorModel> Cursors { get; }

        /// <summary>
        /// Gets or sets the index of the active plot associated with the graph.
        /// </summary>
        public int ActivePlot { get; set; }

        /// <summary>
        /// Gets or sets the index of the active cursor associated with the graph.
        /// </summary>
        public int ActiveCursor { get; set; }

        /// <summary>
        /// Accesses the active X scale index.
        /// </summary>
        public int ActiveXScale { get; set; }

        /// <summary>
        /// Accesses the active Y scale index.
        /// </summary>
        public int ActiveYScale { get; set; }

        RenderablePlotModel IRenderableGraphModel.SelectedPlot
        {
            get => SelectedPlot;
            // Assigning a plot that is not a CartesianPlotModel through this interface throws
            // InvalidCastException. Null passes through unchanged.
            set => SelectedPlot = (CartesianPlotModel)value;
        }

        /// <summary>
        /// Creates an axis.
        /// </summary>
        public virtual CartesianAxisModel CreateAxis(IElementCreateInfo info)
        {
            return CartesianAxisModel.Create(info);
        }

        IList<CartesianAxisModel> ICartesianGraphModel.Axes => Axes;
        IList<PlotRendererModel> IRenderableGraphModel.Renderers => Renderers;
        IList<CursorModel> ICursorGraphModel.Cursors => Cursors;

        /// <summary>
        /// Gets/sets a value indicating how the graph re-renders when its RenderableElements change.
        /// </summary>
        public RenderMode RenderMode
        {
            get => ImmediateValueOrDefault<RenderMode>(RenderModeSymbol);
            set => SetOrReplaceImmediateValue(RenderModeSymbol, value);
        }

        /// <summary>
        /// Gets/sets if the graph considers index data more efficient than expanded waveform data for rendering.
        /// Control doesn't know the index mode of data set, and it is not worthy to add code to get the index mode.
        /// The property is set through the distribution manager and UI wizard.
        /// </summary>
        public bool PreferIndexData
        {
            get => ImmediateValueOrDefault<bool>(PreferIndexDataSymbol);
            set => SetOrReplaceImmediateValue(PreferIndexDataSymbol, value);
        }

        /// <summary>
        /// Enabling this property will improve performance and memory usage at the expense of the flexibility of layout.
        /// </summary>
        public bool SuppressScaleLayout
        {
            get => ImmediateValueOrDefault<bool>(SuppressScaleLayoutSymbol);
            set => SetOrReplaceImmediateValue(SuppressScaleLayoutSymbol, value);
        }

        /// <summary>
        /// Gets/sets the PlotAreaMargin
        /// </summary>
        public SMThickness PlotAreaMargin
        {
            get => ImmediateValueOrDefault<SMThickness>(PlotAreaMarginSymbol);
            set => SetOrReplaceImmediateValue(PlotAreaMarginSymbol, value);
        }

        /// <inheritdoc/>
        public override XName XmlElementName => XName.Get(GraphName, Constants.LabVIEWDesignNamespace);

        /// <summary>
        /// Creates <see cref="CartesianGraphModel"/> instance.
        /// </summary>
        /// <param name="info">The element create information.</param>
        [XmlParserFactoryMethod(GraphName, Constants.LabVIEWDesignNamespace)]
        public static CartesianGraphModel Create(IElementCreateInfo info)
        {
            var model = new CartesianGraphModel();
            model.Initialize(info);
            // Parsed elements get their plots, axes and renderers from the markup. Adding the
            // defaults here as well would duplicate them.
            if (!info.ForParse)
            {
                model.InitializeNewModel(info);
            }
            return model;
        }

        private void InitializeNewModel(IElementCreateInfo info)
        {
            // The plot is created before it is added to Plots. On an HTML panel this makes
            // CreatePlotRenderer see a count of 0 and give it the first color.
            var plot = CreatePlot(info);
            Plots.Add(plot);

            // The horizontal axis starts at a fixed range of 0 to 100 and fits that range exactly.
            var xAxis = CreateAxis(info);
            xAxis.Orientation = SMOrientation.Horizontal;
            xAxis.Range = new Range<double>(0.0, 100.0);
            xAxis.Label = LocalizedStrings.GraphDefault_HorizontalAxisLabel;
            xAxis.Adjuster = RangeAdjuster.FitExactly;
            Axes.Add(xAxis);
            xAxis.EnsureMajorDivisions(info);
            xAxis.MajorDivisions.LabelPresenter = GraphModelHelpers.DefaultDigitsOfPrecisionAxisFormatter;

            // The vertical axis keeps the range and orientation it is created with and adjusts
            // loosely to the visible data. Its labels use significant digits, while the horizontal
            // axis labels use digits of precision.
            var yAxis = CreateAxis(info);
            yAxis.Adjuster = RangeAdjuster.FitVisibleLoosely;
            yAxis.Label = LocalizedStrings.GraphDefault_VerticalAxisLabel;
            Axes.Add(yAxis);
            yAxis.EnsureMajorDivisions(info);
            yAxis.MajorDivisions.LabelPresenter = GraphModelHelpers.DefaultSignificantDigitsAxisFormatter;

            ((CartesianPlotModel)plot).HorizontalScale = xAxis;
            ((CartesianPlotModel)plot).VerticalScale = yAxis;

            // One renderer is added per default color, so a new graph has as many renderers as
            // palette entries, independent of its single plot.
            foreach (var renderer in this.GetDefaultPlotColors().Select(
                color => new PlotRendererModel { LineStroke = new SMSolidColorBrush(color) }))
            {
                Renderers.Add(renderer);
            }
        }

        /// <inheritdoc/>
        public override string SpecificKind
        {
            get
            {
                // The kind is derived from the first renderer only. A point fill wins over area
                // and bar fills, and a point fill without a line stroke means a scatter graph.
                // With no renderers, or with none of these fills set, the base kind applies.
                if (this.Renderers.Count > 0)
                {
                    if (this.Renderers[0].PointFill != null)
                    {
                        return this.Renderers[0].LineStroke != null ? "LineAndPointGraph" : "ScatterGraph";
                    }
                    else if (this.Renderers[0].AreaFill != null)
                    {
                        return "AreaGraph";
                    }
                    else if (this.Renderers[0].BarFill != null)
                    {
                        return "BarGraph";
                    }
                }
                return base.SpecificKind;
            }
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Return", Justification = "It is a copy of the base property")]
        public override PropertyTypeModerator CreateModerator()
        {
            // Web panels and desktop panels get different moderators, which decide the property
            // types offered for the graph.
            return this.IsOnHtmlPanel() ? HtmlGraphPropertyTypeModerator.CreateHtmlGraphTypeModerator(this) : GraphPropertyTypeModerator.CreateGraphTypeModerator(this);
        }

        /// <inheritdoc/>
        public override QueryResult<T> QueryService<T>()
        {
            if (typeof(T) == typeof(ISearchable))
            {
                // An existing searchable service from the base is reused when there is one. Either
                // way its SearchType is overwritten, so every cartesian graph is found under the
                // same general graph type.
                var searchable = base.QueryService<ISearchable>().FirstOrDefault();
                searchable ??= new DefaultSearchableService(this);
                searchable.SearchType = DomainName + ":GeneralGraph";
                return new QueryResult<T>(searchable as T);
            }
            return base.QueryService<T>();
        }

        /// <inheritdoc/>
        public override bool FilterComponent(Element component)
        {
            // Only plot renderers are accepted as components by this filter. Axes, cursors and
            // plots are not.
            return component is PlotRendererModel;
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Return", Justification = "It is a copy of the base property")]
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            switch (identifier.Name)
            {
                case RenderModeName:
                    return typeof(RenderMode);
                case PreferIndexDataName:
                    return typeof(bool);
                case SuppressScaleLayoutName:
                    return typeof(bool);
                case PlotAreaMarginName:
                    return typeof(SMThickness);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Return", Justification = "It is a copy of the base property")]
        public override object DefaultValue(PropertySymbol identifier)
        {
            switch (identifier.Name)
            {
                case RenderModeName:
                    return RenderModeSymbol.GetDefaultValue(GetType());
                case PreferIndexDataName:
                    return PreferIndexDataSymbol.GetDefaultValue(GetType());
                case SuppressScaleLayoutName:
                    return SuppressScaleLayoutSymbol.GetDefaultValue(GetType());
                default:
                    return base.DefaultValue(identifier);
            }
        }

        /// <inheritdoc/>
        public virtual RenderablePlotModel CreatePlot(IElementCreateInfo info)
        {
            var plot = CartesianPlotModel.Create(info);

            // Only web graphs give each plot its own renderer color here. Desktop graphs rely on
            // the graph-level Renderers list.
            if (this.IsOnHtmlPanel())
            {
                // Create renderer for web graph
                CreatePlotRenderer(plot);
            }
            return plot;
        }

        /// <inheritdoc/>
        public virtual CursorModel CreateCursor(IElementCreateInfo info)
        {
            return CursorModel.Create(info);
        }

        /// <summary>
        /// Assign an unique name for the specified <see cref="CartesianAxisModel"/>.
        /// </summary>
        /// <param name="axis">The <see cref="CartesianAxisModel"/> to assign name for.</param>
        public void AssignAxisUniqueName(CartesianAxisModel axis)
        {
            // The axis's own current label is excluded, so that label is not treated as taken.
            // Re-assigning a name can therefore keep the axis's present label.
            var otherLabels = Axes.Except(axis.ToEnumerable()).Select(a => a.Label);
            var preferredLabel = axis.Orientation == SMOrientation.Horizontal ? LocalizedStrings.GraphDefault_HorizontalAxisLabel : LocalizedStrings.GraphDefault_VerticalAxisLabel;
            // The preferred base name follows orientation. A renamed axis gets a horizontal or
            // vertical default depending on how it is set at the time of the call.
            var autoLabel = _axisNameProvider.GetName(preferredLabel, otherLabels);
            axis.Label = autoLabel;
        }

        /// <summary>
        /// Assign an unique name for the specified <see cref="CursorModel"/>.
        /// </summary>
        /// <param name="cursor">The <see cref="CursorModel"/> to assign name for.</param>
        public void AssignCursorUniqueName(CursorModel cursor)
        {
            var otherLabels = Cursors.Except(cursor.ToEnumerable()).Select(a => a.Label);
            var preferredLabel = LocalizedStrings.GraphDefault_CursorName;
            var autoLabel = _cursorNameProvider.GetName(preferredLabel, otherLabels);
            cursor.Label = autoLabel;
        }

        private void CreatePlotRenderer(CartesianPlotModel model)
        {
            IRenderableGraphModel graphModel = this;
            var plotColors = graphModel.GetDefaultPlotColors();
            // Plots.Count is read before the new plot is added, so the first plot takes color 0.
            // The modulo cycles through the palette; with 3 colors, the fifth plot (Count 4) takes
            // color 1. An empty color list would make the modulo throw DivideByZeroException.
            model.Renderer.LineStroke = new SMSolidColorBrush(plotColors[graphModel.Plots.Count % plotColors.Count]);
        }

        /// <inheritdoc/>
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator => new CartesianGraphHtmlGenerator();

        /// <inheritdoc/>
        public override XamlGenerationHelper XamlGenerationHelper => new GraphXamlHelper();

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Code in if clause checks for null")]
        public override void SetFontSize(float fontSize)
        {
            // The graph applies the size first, then pushes the same value into every cursor and
            // axis. Passing inheritExistingValue false means children do not keep an earlier value
            // of their own.
            base.SetFontSize(fontSize);
            foreach (var cursor in Cursors)
            {
                cursor.SetContentFontSize(fontSize);
                cursor.SetFontSizeToUIComponentModel(inheritExistingValue: false, fontSize);
            }
            foreach (var axis in Axes)
            {
                axis.SetContentFontSize(fontSize);
                axis.SetFontSizeToUIComponentModel(inheritExistingValue: false, fontSize);
            }
        }

        /// <inheritdoc/>
        public override void SetFontFamily(string fontFamily)
        {
            base.SetFontFamily(fontFamily);
            foreach (var cursor in Cursors)
            {
                cursor.SetContentFontFamily(fontFamily);
                cursor.SetFontFamilyToUIComponentModel(inheritExistingValue: false, fontFamily);
            }
            foreach (var axis in Axes)
            {
                axis.SetContentFontFamily(fontFamily);
                axis.SetFontFamilyToUIComponentModel(inheritExistingValue: false, fontFamily);
            }
        }

        /// <inheritdoc/>
        public override void SetFontStyle(SMFontStyles fontStyle, bool mergeUnderlineAndStrikeout)
        {
            base.SetFontStyle(fontStyle, mergeUnderlineAndStrikeout);
            foreach (var cursor in Cursors)
            {
                cursor.SetContentFontStyle(fontStyle, mergeUnderlineAndStrikeout);
                // The content style follows the caller's merge flag. The UI component model is
                // always given mergeUnderlineAndStrikeout true, whatever the argument is.
                cursor.SetFontStyleToUIComponentModel(inheritExistingValue: false, fontStyle, mergeUnderlineAndStrikeout: true);
            }
            foreach (var axis in Axes)
            {
                axis.SetContentFontStyle(fontStyle, mergeUnderlineAndStrikeout);
                axis.SetFontStyleToUIComponentModel(inheritExistingValue: false, fontStyle, mergeUnderlineAndStrikeout: true);
            }
        }

        /// <inheritdoc/>
        public override void SetOwnedDataType(NIType dataType, PropertySymbol symbol)
        {
            // The flag is scoped with using, so it is cleared even when the base call throws.
            using (_settingOwnedDataType.SetFlag())
            {
                base.SetOwnedDataType(dataType, symbol);
            }
        }

        /// <inheritdoc/>
        protected override void OnTypeChanged(NIType oldType, NIType newType)
        {
            base.OnTypeChanged(oldType, newType);
            // We don't care about changing between a numeric to a non-numeric. However, if we go from non-numeric to numeric or vice versa,
            // we need to update the label formatter of the horizontal axes.
            var oldIsNumeric = oldType.IsNumeric() || oldType.GetElementTypeIfArray().IsNumeric();
            var newIsNumeric = newType.IsNumeric() || newType.GetElementTypeIfArray().IsNumeric();
            // Formatters are reset only when the data type crosses between numeric and
            // non-numeric. A change inside one class, such as double to int32, leaves user-chosen
            // horizontal formatters alone. Changes that arrive through SetOwnedDataType never
            // reset them, because the flag is set for that call.
            if (oldIsNumeric != newIsNumeric && !_settingOwnedDataType.IsSet)
            {
                var labelPresenter = GraphModelHelpers.GetDefaultHorizontalAxisFormatter(this);
                foreach (var axis in Axes)
                {
                    // Only horizontal axes get the new formatter. An axis without major divisions
                    // gets them created first, so that the formatter has somewhere to go.
                    if (axis.Orientation == SMOrientation.Horizontal)
                    {
                        (axis.MajorDivisions ?? axis.EnsureMajorDivisions(null)).LabelPresenter = labelPresenter;
                    }
                }
            }
        }

        private static Type GetControlType() => typeof(Graph);

        /// <summary>
        /// A <see cref="HtmlGenerator"/> used to create a web Xaml element and HTML element for a <see cref="CartesianGraphModel"/>
        /// </summary>
        protected class CartesianGraphHtmlGenerator : GraphBaseHtmlGenerator
        {
            /// <inheritdoc/>
            public override string JsonModelKind => "niCartesianGraph";

            /// <inheritdoc/>
            public override string HtmlElementName => "ni-cartesian-graph";

            /// <inheritdoc/>
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                var names = base.GetReservedHtmlAttributeNames(model).ToList();
                // The margin is reserved because this generator writes it itself, below, rather
                // than leaving it to the generic attribute path.
                names.Add("plot-area-margin");
                return names;
            }

            /// <inheritdoc/>
            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
            {
                if (propertyName == PlotAreaMarginName)
                {
                    context.AttributeName = "plot-area-margin";
                    // The HTML attribute and the JSON property share one serializer and differ
                    // only in name: kebab case here, camel case for JSON.
                    context.AttributeValue = ControlsJsonDataTypeSerializer.SerializePlotAreaMargin((SMThickness)propertyExpression.CurrentValue);
                    return true;
                }

                return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
            }

            /// <inheritdoc/>
            protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
            {
                if (propertyName == PlotAreaMarginName)
                {
                    context.AttributeName = "plotAreaMargin";
                    context.AttributeValue = ControlsJsonDataTypeSerializer.SerializePlotAreaMargin((SMThickness)propertyExpression.CurrentValue);
                    return true;
                }

                return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
            }

            /// <inheritdoc/>
            public override void GenerateAdditionalNativeProxyData(VisualModel model, TypelessXamlElement proxyElement, XamlGenerationContext context)
            {
                base.GenerateAdditionalNativeProxyData(model, proxyElement, context);
                //Get the runtime Data Type
                var repType = ((CartesianGraphModel)model).RepresentationType;
                // The value property's type descriptors are generated from the graph's
                // representation type, so the proxy matches the data type the graph plots.
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptorsOfValueProperty(proxyElement, context, repType);
            }
        }

        /// <summary>
        /// XamlGenerationHelper class for CartesianGraphModel.
        /// </summary>
        protected class GraphXamlHelper : GraphBaseXamlHelper
        {
            private static readonly NameWithNamespace _staticResourceNamespace = new NameWithNamespace("StaticResource", "http://schemas.microsoft.com/winfx/2006/xaml/presentation");
            private static readonly NameWithNamespace _resourceKeyNamespace = new NameWithNamespace("ResourceKey", string.Empty);
            /// <summary>
            /// These collections collect elements across VisitComponent calls for one graph. A
            /// fresh helper is built on every read of XamlGenerationHelper, so nothing carries over
            /// between graphs.
            /// </summary>
            private readonly ICollection<TypelessXamlElement> _axes = new Collection<TypelessXamlElement>();
            private readonly ICollection<TypelessXamlElement> _plots = new Collection<TypelessXamlElement>();

            /// <inheritdoc/>
            public override Type ControlType => GetControlType();

            /// <inheritdoc/>
            public override NameWithNamespace AttributeName(
                UIModel model,
                PropertySymbol propertyName)
            {
                switch (propertyName.Name)
                {
                    case RenderModeName:
                    case PreferIndexDataName:
                    case PlotAreaMarginName:
                    case SuppressScaleLayoutName:
                        // These four properties use the plain attribute name. The base naming
                        // scheme does not apply to them.
                        return DefaultAttributeName(propertyName);
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }

            /// <inheritdoc/>
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "4", Justification = "Code in if clause checks for null")]
            public override void VisitComponent(UIModel model, UIModel component, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                if (component is CartesianAxisModel)
                {
                    var axisElem = XamlGenerationHelper.GenerateXamlForModel(component, context);
                    // Each axis is emitted once as a keyed local resource. The Axes property holds
                    // StaticResource references to these resources, not the axis elements
                    // themselves. The key is built from the component identifier, so two axes
                    // never share a key while their identifiers differ.
                    var key = "axis" + component.Identifier.ToString();
                    context.LocalResourceHelper.AddKeyedResource(key, axisElem);
                    var staticResourceElement = new TypelessXamlElement(_staticResourceNamespace);
                    staticResourceElement.AttributePropertyValues.Add(_resourceKeyNamespace, key);
                    _axes.Add(staticResourceElement);
                    var name = new NameWithNamespace(AxesName, uiElement.ParsedType.Namespace);
                    // Only the first axis registers the shared _axes collection under the Axes
                    // property. Later axes are added to that same collection instance, so they
                    // appear without a second registration.
                    if (!uiElement.ElementPropertyValues.ContainsKey(name))
                        uiElement.ElementPropertyValues.Add(name, _axes);
                }
                else if (component is CartesianPlotModel)
                {
                    var plotElem = XamlGenerationHelper.GenerateXamlForModel(component, context);
                    uiElement.AddSimpleComponent(plotElem, "Plots", _plots);
                }
                else
                    base.VisitComponent(model, component, uiElement, context);
            }

            /// <inheritdoc/>
            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                var nameNS = AttributeName(model, propertySymbol);
                switch (propertySymbol.Name)
                {
                    case RenderModeName:
                    case PreferIndexDataName:
                        // ui.Name = value
                        uiElement.AttributePropertyValues.Add(nameNS, propertyValue.CurrentValue);
                        break;

                    case PlotAreaMarginName:
                        var thicknessConverter = new ThicknessConverter();
                        // The model thickness is converted to the WPF Thickness and written with
                        // the invariant culture. A margin of 1.5 on each side is written as
                        // "1.5,1.5,1.5,1.5" on any locale.
                        Thickness thickness = (Thickness)(SMThickness)propertyValue.CurrentValue;
                        string value = thicknessConverter.ConvertToInvariantString(thickness);
                        uiElement.AttributePropertyValues.Add(nameNS, value);
                        break;

                    // SuppressScaleLayout is deliberately written to no attribute in the desktop
                    // markup.
                    case SuppressScaleLayoutName:
                        break;

                    default:
                        base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                        break;
                }
            }

            /// <inheritdoc/>
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                base.GenerateAdditionalData(model, uiElement, context);
                /* High Limit and Low Limit would be removed from the axis annotations list during the serialization.
                * So add them here */
                ((CartesianGraphModel)model).Axes.ForEach(axis =>
                {
                    // Each limit that is set becomes a child element of the graph. An axis with no
                    // high or low limit adds nothing.
                    if (axis.HighLimit != null)
                    {
                        var highLimitElem = XamlGenerationHelper.GenerateXamlForModel(axis.HighLimit, context);
                        uiElement.AddSimpleComponent(highLimitElem, "Children", Children);
                    }
                    if (axis.LowLimit != null)
                    {
                        var lowLimitElem = XamlGenerationHelper.GenerateXamlForModel(axis.LowLimit, context);
                        uiElement.AddSimpleComponent(lowLimitElem, "Children", Children);
                    }
                });
            }

            /// <inheritdoc/>
            protected override void GenerateActiveGraphElementProperties(GraphBaseModel model, TypelessXamlElement xaml)
            {
                base.GenerateActiveGraphElementProperties(model, xaml);
                var cartesianGraphModel = (CartesianGraphModel)model;
                string xmlns = ReflectionHelpers.GetXmlnsFromType(typeof(RuntimeAttachedProperties));
                // The active indices are emitted as attached properties from the
                // RuntimeAttachedProperties namespace, not as properties of the graph element
                // itself.
                xaml.AttributePropertyValues.Add(new NameWithNamespace("RuntimeAttachedProperties.ActivePlot", xmlns), cartesianGraphModel.ActivePlot);
                xaml.AttributePropertyValues.Add(new NameWithNamespace("RuntimeAttachedProperties.ActiveCursor", xmlns), cartesianGraphModel.ActiveCursor);
                xaml.AttributePropertyValues.Add(new NameWithNamespace("RuntimeAttachedProperties.ActiveXScale", xmlns), cartesianGraphModel.ActiveXScale);
                xaml.AttributePropertyValues.Add(new NameWithNamespace("RuntimeAttachedProperties.ActiveYScale", xmlns), cartesianGraphModel.ActiveYScale);
            }
        }
    }
}
