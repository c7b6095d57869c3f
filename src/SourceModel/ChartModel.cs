using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Core;

using NationalInstruments.SourceModel;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.PanelCommon.SourceModel;
using Foundation;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Defines a Chart model.
    /// </summary>
    /// <categoryOrder name="Appearance" value="0"/>
    /// <categoryOrder name="Behavior" value="1"/>
    /// <categoryOrder name="Interaction" value="2"/>
    /// <categoryOrder name="Symbology" value="3"/>
    [Preserve(AllMembers = true)]
    public class ChartModel : CartesianGraphModel, IHtmlGeneratorProvider
    {
        static ChartModel()
        {
            // The chart's data source type is Double. DefaultValue must return 0d and
            // GetPropertyType must return typeof(double) to match it.
            DataSourceTypeSymbol.OverrideMetadata<ChartModel>(new SerializablePropertySymbolMetadata(NITypes.Double));
        }

        private const string ProxyKind = "NationalInstruments.Controls.Graph:ChartProxy";

        /// <summary>
		/// Gets the kind of the control model, used by <see cref="IControlModel.ControlProxyKind"/>.
        /// </summary>
        public override string ControlProxyKind { get; } = ProxyKind;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartModel"/> class.
        /// </summary>
        protected ChartModel()
        {
        }

        private const string ChartName = "Chart";
        
        /// <summary>
        /// Gets the XML name of the <see cref="ChartModel"/> in the LabVIEW to HTML namespace.
        /// </summary>
        public override XName XmlElementName
        {
            // This must match the XmlParserFactoryMethod name and namespace on Create.
            get { return XName.Get(ChartName, "http://www.ni.com/Controls.LabVIEW.Design"); }
        }

        /// <summary>
        /// Constructs an instance of <see cref="ChartModel"/>
        /// </summary>
        /// <param name="info">The element create info</param> 
        /// <returns>This instance of ChartModel</returns>
        [XmlParserFactoryMethod("Chart", "http://www.ni.com/Controls.LabVIEW.Design")]
        public static ChartModel Create(IElementCreateInfo info)
        {
            var chart = new ChartModel();
            chart.Initialize(info);
            // Only newly created charts get the default plot, axes and renderers, so a chart
            // loaded from saved markup gains no extra plot, axes or renderers.
            if (!info.ForParse)
            {
                chart.InitializeNewModel(info);
            }
            return chart;
        }

        private void InitializeNewModel(IElementCreateInfo info)
        {
            RenderablePlotModel newPlot = CreatePlot(info);
            Plots.Add(newPlot);

            var horizontalAxis = CreateAxis(info);
            horizontalAxis.Orientation = SMOrientation.Horizontal;
            // The horizontal axis starts at 0 to 100 with the ContinuousChart adjuster. Only this
            // axis sets Orientation; the vertical axis keeps what CreateAxis gives it.
            horizontalAxis.Range = new Range<double>(0, 100);
            horizontalAxis.Label = LocalizedStrings.GraphDefault_HorizontalAxisLabel;
            horizontalAxis.Adjuster = RangeAdjuster.ContinuousChart;
            Axes.Add(horizontalAxis);
            // EnsureMajorDivisions must run before the next line, because that line dereferences
            // MajorDivisions.
            horizontalAxis.EnsureMajorDivisions(info);
            horizontalAxis.MajorDivisions.LabelPresenter = GraphModelHelpers.DefaultDigitsOfPrecisionAxisFormatter;

            var verticalAxis = CreateAxis(info);
            // The vertical axis fits to the visible data loosely, and its labels use significant
            // digits rather than digits of precision.
            verticalAxis.Adjuster = RangeAdjuster.FitVisibleLoosely;
            verticalAxis.Label = LocalizedStrings.GraphDefault_VerticalAxisLabel;
            Axes.Add(verticalAxis);
            verticalAxis.EnsureMajorDivisions(info);
            verticalAxis.MajorDivisions.LabelPresenter = GraphModelHelpers.DefaultSignificantDigitsAxisFormatter;

            // One line renderer is created per default plot color, in color order, so the first
            // color's renderer is the one SpecificKind inspects.
            this.Renderers.AddRange(from color in this.GetDefaultPlotColors()
                                    let renderer = new PlotRendererModel() { LineStroke = new SMSolidColorBrush(color) }
                                select renderer);
        }

        /// <summary>
        /// Gets the default value of the given property.
        /// </summary>
        /// <param name="identifier">The PropertySymbol identifying the property to get the default value of.</param> 
        /// <returns>The default value of the given property.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "ND")]
        [SuppressMessage("Microsoft.Design", "CA1508:AvoidDeadConditionalCode", Justification = "Xamarin.iOS will trim reference types.")]
        public override object DefaultValue(PropertySymbol identifier)
        {
            // A 0d default matches the Double data source type set in the static constructor.
            if (identifier.Name == DataSourceName)
                return 0d;
            else
                return base.DefaultValue(identifier);
        }

        /// <summary>
        /// Gets the specific chart kind.
        /// </summary>
        public override string SpecificKind
        {
            get
            {
                // Only the first renderer decides the kind. PointFill takes precedence over
                // AreaFill and BarFill, and when PointFill is set, LineStroke chooses between a
                // line-and-point chart and a scatter chart. An empty renderer list, or a first
                // renderer with none of these fills, falls back to the base kind.
                if (Renderers.Count > 0)
                {
                    PlotRendererModel renderer = Renderers[0];
                    if (renderer.PointFill != null)
                    {
                        if (renderer.LineStroke != null)
                            return "LineAndPointChart";

                        return "ScatterChart";
                    }
                    else if (renderer.AreaFill != null)
                        return "AreaChart";
                    else if (renderer.BarFill != null)
                        return "BarChart";
                }

                return base.SpecificKind;
            }
        }

        /// <summary>
        /// Creates a moderator for chart.
        /// </summary>
        /// <returns>Arbiter to determine whether property type changes are allowed.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1506:AvoidExcessiveClassCoupling", Justification = "ND")]
        public override PropertyTypeModerator CreateModerator()
        {
            // Desktop panels and HTML panels get different moderators for the same chart.
            if (!this.IsOnHtmlPanel())
            {
                return GraphPropertyTypeModerator.CreateChartTypeModerator(this);
            }

            return HtmlGraphPropertyTypeModerator.CreateHtmlChartTypeModerator(this);
        }

        /// <copydoc cref="GraphModelHtmlGenerator"/>
        protected class ChartHtmlGenerator : CartesianGraphHtmlGenerator
        {
            /// <inheritDoc/>
            public override string JsonModelKind
            {
                get
                {
                    return "niChart";
                }
            }

            /// <inheritDoc/>
            public override string HtmlElementName
            {
                get
                {
                    return "ni-chart";
                }
            }

            /// <inheritDoc/>
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                return base.GetReservedHtmlAttributeNames(model).Concat(
                    new[]
                    {
                        "buffer-size"
                    });
            }

            /// <inheritDoc/>
            public override void GenerateAdditionalData(UIModel model, TypelessHtmlElement uiElement, IHtmlGenerationContext context)
            {
                base.GenerateAdditionalData(model, uiElement, context);
                // When there is no buffer size provider, the buffer size is serialized as 0.
                var bufferSize = JsonDataTypeSerializer.SerializeInt(model.ToBindable().GetBufferSizeProvider()?.BufferSize ?? 0);
                // With property rules the size goes out as the "buffer-size" HTML attribute, which
                // is reserved above. Otherwise it goes out as the "bufferSize" JSON property.
                if (context.Hints.AreFlagsSet(HtmlGenerationHints.UsePropertyRules))
                {
                    uiElement.AddHtmlAttribute("buffer-size", bufferSize);
                }
                else
                {
                    uiElement.AddJsonProperty("bufferSize", bufferSize);
                }
            }
        }

        /// <summary>
        /// Creates a xaml generation helper for chart.
        /// </summary>
        /// <returns>An instance pattern specific xaml generation helpers for chart.</returns>
        public override XamlGenerationHelper XamlGenerationHelper
            => new ChartXamlHelper();

        /// <summary>
        /// ChartXamlHelper implementation of XamlGenerationHelper.
        /// </summary>
        protected class ChartXamlHelper : GraphXamlHelper
        {
            /// <inheritDoc/>
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                base.GenerateAdditionalData(model, uiElement, context);
                // Chart XAML always sets UseBackgroundProcessing to false in the primitives
                // namespace.
                uiElement.AttributePropertyValues.Add(new NameWithNamespace("GraphConfiguration.UseBackgroundProcessing", "http://schemas.ni.com/controls/2009/xaml/presentation/primitives"), false);
            }
        }

        /// <summary>
        /// Gets the type of the value used to present the given property.
        /// </summary>
        /// <param name="identifier">The PropertySymbol identifying the property to get the type of.</param> 
        /// <returns>Type of the value used to present the given property.</returns>
        [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly")]
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            if (identifier.Name == CartesianGraphModel.DataSourceName)
                return typeof(double);
            else
                return base.GetPropertyType(identifier);
        }

        /// <inheritDoc/>
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator { get { return new ChartHtmlGenerator(); } }
    }
}
