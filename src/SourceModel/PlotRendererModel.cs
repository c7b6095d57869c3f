/*
 * Holds the settings for up to four kinds of cartesian plot renderer (point, line, area and bar)
 * as source-model properties, and turns them into live renderer objects, XAML elements, and HTML
 * or JSON attributes. A kind counts as used only while its primary brush (PointFill, LineStroke,
 * AreaFill or BarFill) is non-null; GetUsedRenderers builds that flag set, and GetRendererCount,
 * GetRenderers and the XAML helper all depend on it. UpdateFromRenderer works in the other
 * direction: it copies a renderer's values into the properties and, for a standalone renderer,
 * clears the primary brushes of the other kinds so only one kind stays in use. A PlotRendererGroup
 * is unpacked child by child without that clearing. XAML output writes a single renderer element
 * when exactly one kind is used; otherwise it writes a PlotRendererGroup with one child element
 * per kind, kept in ascending flag order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Json;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Rendering;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Restricted;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using Tuple = System.Tuple;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// The source model equivalent for a PlotRenderer.
    /// This element is used mainly to configure the source model with the same properties as the renderers
    /// used in the Waveform Graph, XY Graph, and Coordinate Graph.  This way these renderer properties are
    /// available in the source model.
    /// </summary>
    /// <threadsafety static="true" instance="true"/>
    public class PlotRendererModel : UIModel, IHtmlGeneratorProvider, IXamlGeneratorProvider
    {
        /// <summary>
        /// The name of the PlotRenderer element.
        /// </summary>
        public const string PlotRendererName = "PlotRenderer";

        /// <summary>The name of the point fill property.</summary>
        public const string PointFillName = "PointFill";

        /// <summary>The name of the point shape property.</summary>
        public const string PointShapeName = "PointShape";

        /// <summary>The name of the point size property.</summary>
        public const string PointSizeName = "PointSize";

        /// <summary>The name of the line stroke property.</summary>
        public const string LineStrokeName = "LineStroke";

        /// <summary>The name of the line style property.</summary>
        public const string LineStyleName = "LineStyle";

        /// <summary>The name of the line thickness property.</summary>
        public const string LineThicknessName = "LineThickness";

        /// <summary>The name of the area fill property.</summary>
        public const string AreaFillName = "AreaFill";

        /// <summary>The name of the area baseline property.</summary>
        public const string AreaBaselineName = "AreaBaseline";

        /// <summary>The name of the bar fill property.</summary>
        public const string BarFillName = "BarFill";

        /// <summary>The name of the bar width property.</summary>
        public const string BarWidthName = "BarWidth";

        /// <summary>The name of the bar baseline property.</summary>
        public const string BarBaselineName = "BarBaseline";

        /// <summary>Source model symbol for point fill brush for renderer.</summary>
        public static readonly PropertySymbol PointFillSymbol =
            ExposePropertySymbol<PlotRendererModel>(PointFillName, null, SMBrushPropertyExpressionSerializer.StaticInstance);

        /// <summary>Source model symbol for point shape for renderer.</summary>
        public static readonly PropertySymbol PointShapeSymbol =
            ExposePropertySymbol<PlotRendererModel>(PointShapeName, PointShape.Ellipse, EnumObjectPropertySerializer.StaticInstance);

        /// <summary>Source model symbol for point size for renderer.</summary>
        public static readonly PropertySymbol PointSizeSymbol =
            ExposePropertySymbol<PlotRendererModel>(PointSizeName, new SMSize(5, 5));

        /// <summary>Source model symbol for line interpolation for renderer.</summary>
        public static readonly PropertySymbol LineInterpolationSymbol = ExposePropertySymbol<PlotRendererModel>("LineInterpolation", SMInterpolation.None);

        /// <summary>Source model symbol for line stroke brush for renderer.</summary>
        public static readonly PropertySymbol LineStrokeSymbol =
            ExposePropertySymbol<PlotRendererModel>(LineStrokeName, null, SMBrushPropertyExpressionSerializer.StaticInstance);

        /// <summary>Source model symbol for line style for renderer.</summary>
        public static readonly PropertySymbol LineStyleSymbol = ExposePropertySymbol<PlotRendererModel>(LineStyleName, LineStyle.Solid);

        /// <summary>Source model symbol for line thickness for renderer.</summary>
        public static readonly PropertySymbol LineThicknessSymbol = ExposePropertySymbol<PlotRendererModel>(LineThicknessName, 1.0)
            .WithService<PlotRendererModel>(
                new HtmlPropertyGenerator("line-width",
                    HtmlPropertySerializers.DoubleSerializer))
            .WithService<PlotRendererModel>(
                new JsonPropertyGenerator("lineWidth",
                    JsonPropertySerializers.DoubleSerializer));

        /// <summary>Source model symbol for area fill brush for renderer.</summary>
        public static readonly PropertySymbol AreaFillSymbol =
            ExposePropertySymbol<PlotRendererModel>(AreaFillName, null, SMBrushPropertyExpressionSerializer.StaticInstance);

        /// <summary>Source model symbol for area baseline for renderer.</summary>
        public static readonly PropertySymbol AreaBaselineSymbol = ExposePropertySymbol<PlotRendererModel>(AreaBaselineName, FillBaseline.NegativeInfinity, EnumObjectPropertySerializer.StaticInstance);

        /// <summary>Source model symbol for area interpolation for renderer.</summary>
        public static readonly PropertySymbol AreaInterpolationSymbol = ExposePropertySymbol<PlotRendererModel>(
            "AreaInterpolation", SMInterpolation.None);

        /// <summary>Source model symbol for the bar fill brush.</summary>
        public static readonly PropertySymbol BarFillSymbol =
            ExposePropertySymbol<PlotRendererModel>(BarFillName, null, SMBrushPropertyExpressionSerializer.StaticInstance);

        /// <summary>
        /// Source model symbol for the stroke of the bars of a bar plot renderer.
        /// </summary>
        public static readonly PropertySymbol BarStrokeSymbol =
            ExposePropertySymbol<PlotRendererModel>("BarStroke", new SMSolidColorBrush(SMColors.Black), SMBrushPropertyExpressionSerializer.StaticInstance);

        /// <summary>
        /// Source model symbol for the stroke thickness of the bars of a bar plot renderer.
        /// </summary>
        public static readonly PropertySymbol BarStrokeThicknessSymbol =
            ExposePropertySymbol<PlotRendererModel>("BarStrokeThickness", 0.0);

        /// <summary>source model symbol for bar width for renderer.</summary>
        public static readonly PropertySymbol BarWidthSymbol = ExposePropertySymbol<PlotRendererModel>(BarWidthName, 0.75);

        /// <summary>Source model symbol for bar baseline for renderer.</summary>
        public static readonly PropertySymbol BarBaselineSymbol = ExposePropertySymbol<PlotRendererModel>(BarBaselineName, FillBaseline.NegativeInfinity, EnumObjectPropertySerializer.StaticInstance);

        /// <summary>
        /// The fill brush for the glyphs of a point renderer.
        /// </summary>
        public SMBrush PointFill
        {
            // The symbol's default is null, so until a brush is assigned no point renderer is
            // reported by GetUsedRenderers, created by GetRenderers or written to XAML; setting it
            // to null again turns the point kind off.
            get => ImmediateValueOrDefault<SMBrush>(PointFillSymbol);
            set => SetOrReplaceImmediateValue(PointFillSymbol, value);
        }

        /// <summary>
        /// The shape of the glyphs of a point renderer.
        /// </summary>
        public PointShape PointShape
        {
            get => ImmediateValueOrDefault<PointShape>(PointShapeSymbol);
            set => SetOrReplaceImmediateValue(PointShapeSymbol, value);
        }

        /// <summary>
        /// The size of the glyphs of a point renderer.
        /// </summary>
        public SMSize PointSize
        {
            // Defaults to 5 by 5 from the symbol; the HTML and JSON output reduce this pair to one
            // number, its hypotenuse.
            get => ImmediateValueOrDefault<SMSize>(PointSizeSymbol);
            set => SetOrReplaceImmediateValue(PointSizeSymbol, value);
        }

        /// <summary>
        /// The line interpolation to use for the line plot renderer.
        /// </summary>
        public SMInterpolation LineInterpolation
        {
            get => ImmediateValueOrDefault<SMInterpolation>(LineInterpolationSymbol);
            set => SetOrReplaceImmediateValue(LineInterpolationSymbol, value);
        }

        /// <summary>
        /// The stroke of the line of a line plot renderer.
        /// </summary>
        public SMBrush LineStroke
        {
            // The null default keeps the line kind unused, and this brush takes first place in
            // GetRendererBrush.
            get => ImmediateValueOrDefault<SMBrush>(LineStrokeSymbol);
            set => SetOrReplaceImmediateValue(LineStrokeSymbol, value);
        }

        /// <summary>
        /// The stroke style of the line of a line plot renderer.
        /// </summary>
        public LineStyle LineStyle
        {
            get => ImmediateValueOrDefault<LineStyle>(LineStyleSymbol);
            set => SetOrReplaceImmediateValue(LineStyleSymbol, value);
        }

        /// <summary>
        /// The stroke thickness of the line of a line plot renderer.
        /// </summary>
        public double LineThickness
        {
            get => ImmediateValueOrDefault<double>(LineThicknessSymbol);
            set => SetOrReplaceImmediateValue(LineThicknessSymbol, value);
        }

        /// <summary>
        /// The fill brush of a area plot renderer.
        /// </summary>
        public SMBrush AreaFill
        {
            // A non-null value turns on the area kind; AreaBaseline and AreaInterpolation have no
            // effect on their own while this stays null.
            get => ImmediateValueOrDefault<SMBrush>(AreaFillSymbol);
            set => SetOrReplaceImmediateValue(AreaFillSymbol, value);
        }

        /// <summary>
        /// The baseline for the area plot renderer.
        /// </summary>
        public FillBaseline AreaBaseline
        {
            get => ImmediateValueOrDefault<FillBaseline>(AreaBaselineSymbol);
            set => SetOrReplaceImmediateValue(AreaBaselineSymbol, value);
        }

        /// <summary>
        /// The line interpolation to use for an area plot renderer.
        /// </summary>
        public SMInterpolation AreaInterpolation
        {
            get => ImmediateValueOrDefault<SMInterpolation>(AreaInterpolationSymbol);
            set => SetOrReplaceImmediateValue(AreaInterpolationSymbol, value);
        }

        /// <summary>
        /// The fill brush for the bars of a bar plot renderer.
        /// </summary>
        public SMBrush BarFill
        {
            // A non-null value turns on the bar kind; BarStroke, BarWidth and the other bar
            // settings only matter once it is set.
            get => ImmediateValueOrDefault<SMBrush>(BarFillSymbol);
            set => SetOrReplaceImmediateValue(BarFillSymbol, value);
        }

        /// <summary>
        /// The stroke of the bars of a bar plot renderer.
        /// </summary>
        public SMBrush BarStroke
        {
            // Unlike the fill brushes, this one defaults to a solid black brush rather than null
            // and does not decide whether the bar kind is used.
            get => ImmediateValueOrDefault<SMBrush>(BarStrokeSymbol);
            set => SetOrReplaceImmediateValue(BarStrokeSymbol, value);
        }

        /// <summary>
        /// The stroke thickness of the bars of a bar plot renderer.
        /// </summary>
        public double BarStrokeThickness
        {
            // Defaults to 0.0, so the default black bar stroke is drawn with no thickness.
            get => ImmediateValueOrDefault<double>(BarStrokeThicknessSymbol);
            set => SetOrReplaceImmediateValue(BarStrokeThicknessSymbol, value);
        }

        /// <summary>
        /// The width of the bars of a bar plot renderer.
        /// </summary>
        public double BarWidth
        {
            get => ImmediateValueOrDefault<double>(BarWidthSymbol);
            set => SetOrReplaceImmediateValue(BarWidthSymbol, value);
        }

        /// <summary>
        /// The baseline of the bars in a bar plot renderer.
        /// </summary>
        public FillBaseline BarBaseline
        {
            get => ImmediateValueOrDefault<FillBaseline>(BarBaselineSymbol);
            set => SetOrReplaceImmediateValue(BarBaselineSymbol, value);
        }

        /// <inheritdoc />
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // The case labels must match the names passed to ExposePropertySymbol. An unknown
            // property is answered by the base class.
            switch (identifier.Name)
            {
                case PointFillName:
                    return typeof(SMBrush);
                case PointShapeName:
                    return typeof(PointShape);
                case PointSizeName:
                    return typeof(SMSize);
                // Four of the cases use string literals because those property names have no
                // constants. A rename must be made in the ExposePropertySymbol call, here, and in
                // both switches of PlotRendererXamlHelper, or the property silently falls through
                // to the base or default branches.
                case "LineInterpolation":
                    return typeof(SMInterpolation);
                case LineStrokeName:
                    return typeof(SMBrush);
                case LineStyleName:
                    return typeof(LineStyle);
                case LineThicknessName:
                    return typeof(double);
                case AreaFillName:
                    return typeof(SMBrush);
                case AreaBaselineName:
                    return typeof(FillBaseline);
                case "AreaInterpolation":
                    return typeof(SMInterpolation);
                case BarFillName:
                    return typeof(SMBrush);
                case BarWidthName:
                    return typeof(double);
                case BarBaselineName:
                    return typeof(FillBaseline);
                case "BarStroke":
                    return typeof(SMBrush);
                case "BarStrokeThickness":
                    return typeof(double);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        /// <inheritdoc />
        public override XName XmlElementName => XName.Get(PlotRendererName, "http://www.ni.com/Controls.LabVIEW.Design");

        /// <summary>
        /// Create a Plot Renderer model object.
        /// </summary>
        /// <param name="info">Information used to create the model object.</param>
        /// <returns>The newly-created model object.</returns>
        [XmlParserFactoryMethod(PlotRendererName, "http://www.ni.com/Controls.LabVIEW.Design")]
        public static PlotRendererModel Create(IElementCreateInfo info)
        {
            // The model is built with its parameterless constructor and then initialized from the
            // creation info before the parser receives it.
            var plotRenderer = new PlotRendererModel();
            plotRenderer.Initialize(info);
            return plotRenderer;
        }

        /// <summary>
        /// Gets the number of renderers that are actually used.
        /// </summary>
        /// <returns>The number of renderers that are actually available.</returns>
        public int GetRendererCount()
        {
            // Counts the kinds whose primary brush is set right now; for example, with PointFill
            // and BarFill set and the other two null, the result is 2.
            return GetRendererCount(GetUsedRenderers());
        }

        private static int GetRendererCount(Renderers usedRenderers)
        {
            // None is skipped because HasFlag with a zero value always returns true. For
            // usedRenderers = Point | Line, only Point and Line pass the test, so the count is 2.
            return EnumUtility.GetValues<Renderers>().Count(r => r != Renderers.None && usedRenderers.HasFlag(r));
        }

        /// <summary>
        /// Gets the flags of the actually available renderers.
        /// </summary>
        /// <returns>The flags of the available renderers.</returns>
        public Renderers GetUsedRenderers()
        {
            // Only the four primary brushes decide usage; shapes, thicknesses and baselines are
            // ignored. The literal 0 converts implicitly to the enum, so with only LineStroke and
            // BarFill set the result is Line | Bar, and with none set it is the zero value.
            return (PointFill != null ? Renderers.Point : 0)
                   | (LineStroke != null ? Renderers.Line : 0)
                   | (AreaFill != null ? Renderers.Area : 0)
                   | (BarFill != null ? Renderers.Bar : 0);
        }

        /// <summary>
        /// Gets the renderer brush in a Line &gt; Point &gt; Bar &gt; Area order.
        /// </summary>
        /// <returns>The brush of the renderer.</returns>
        public SMBrush GetRendererBrush()
        {
            // Returns the first non-null brush, so with a line stroke and a point fill both set
            // the line stroke wins. The result is null when no kind is used.
            return LineStroke ?? PointFill ?? BarFill ?? AreaFill;
        }

        /// <inheritdoc />
        public override QueryResult<T> QueryService<T>()
        {
            // Renderer models are kept out of search: the base class's searchable service is
            // reused when one exists, or a default one is created, and in both cases its
            // Searchable flag is switched off before it is returned.
            if (typeof(T) == typeof(ISearchable))
            {
                var searchableService = base.QueryService<ISearchable>().FirstOrDefault()
                                        ?? new DefaultSearchableService(this);
                searchableService.Searchable = false;
                // The "as T" cast succeeds because T was just checked to be ISearchable. Every
                // other service query goes straight to the base class.
                return new QueryResult<T>(searchableService as T);
            }
            return base.QueryService<T>();
        }

        internal object GetKeyForCompare()
        {
            // Builds nested tuples grouped by renderer kind. Tuples compare member by member
            // through Equals, so two models with matching values give equal keys. Brushes go in as
            // their invariant-culture strings, so two distinct brush objects with the same text
            // compare as equal.
            return Tuple.Create(
                Tuple.Create(Convert.ToString(AreaFill, CultureInfo.InvariantCulture), AreaBaseline, AreaInterpolation),
                Tuple.Create(Convert.ToString(BarFill, CultureInfo.InvariantCulture), BarBaseline, BarWidth),
                Tuple.Create(Convert.ToString(LineStroke, CultureInfo.InvariantCulture), LineStyle, LineThickness, LineInterpolation),
                Tuple.Create(Convert.ToString(PointFill, CultureInfo.InvariantCulture), PointShape, PointSize)
            );
        }

        #region IHtmlGeneratorProvider implementation

        /// <summary>
        /// Each access returns a new generator instance; none is cached on the model.
        /// </summary>
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator => new PlotRendererHtmlGenerator();

        /// <summary>
        /// The HTML generator for the plot renderer model.
        /// </summary>
        protected class PlotRendererHtmlGenerator : UIModelHtmlGenerator
        {
            /// <inheritdoc/>
            public override string JsonModelKind => "niCartesianPlotRenderer";

            /// <inheritdoc/>
            public override string HtmlElementName => "ni-cartesian-plot-renderer";

            /// <inheritdoc/>
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                // Adds the attribute names that TryGenerateHtmlProperty writes itself to the base
                // class's reserved names. Keep this list in step with the names used in that
                // switch.
                return base.GetReservedHtmlAttributeNames(model).Concat(new[]
                {
                    "area-base-line",
                    "area-fill",
                    "bar-base-line",
                    "bar-fill",
                    "line-stroke",
                    "line-style",
                    "point-color",
                    "point-shape",
                    "point-size"
                }
                );
            }

            /// <inheritdoc/>
            protected override bool TryGenerateHtmlProperty(
                string propertyName,
                PropertyExpression propertyExpression,
                HtmlPropertyGenerationContext context)
            {
                // The cast holds because this generator is handed out only by PlotRendererModel's
                // HtmlGenerator property; any other control model would throw InvalidCastException
                // here.
                var plotRendererModel = (PlotRendererModel)context.ControlModel;
                switch (propertyName)
                {
                    // Enum values are written as lowercase strings and brushes through
                    // GenerateBrush. PointFill is written as "point-color" rather than a fill
                    // name. LineThickness reaches the default branch; its symbol carries its own
                    // HTML generator for "line-width".
                    case AreaBaselineName:
                        return context.GenerateLowerString("area-base-line", propertyExpression.CurrentValue);
                    case AreaFillName:
                        return context.GenerateBrush("area-fill", (SMBrush)propertyExpression.CurrentValue);
                    case BarBaselineName:
                        return context.GenerateLowerString("bar-base-line", propertyExpression.CurrentValue);
                    case BarFillName:
                        return context.GenerateBrush("bar-fill", (SMBrush)propertyExpression.CurrentValue);
                    case LineStrokeName:
                        return context.GenerateBrush("line-stroke", (SMBrush)propertyExpression.CurrentValue);
                    case LineStyleName:
                        return context.GenerateLowerString("line-style", propertyExpression.CurrentValue);
                    case PointFillName:
                        return context.GenerateBrush("point-color", (SMBrush)propertyExpression.CurrentValue);
                    case PointShapeName:
                        return context.GenerateLowerString("point-shape", propertyExpression.CurrentValue);
                    case PointSizeName:
                        // The size is read from the model rather than from propertyExpression and
                        // written as one number, the hypotenuse of width and height; the default 5
                        // by 5 size gives about 7.07.
                        context.AttributeName = "point-size";
                        context.AttributeValue = SerializeSizeHypotenuse(plotRendererModel.PointSize);
                        return true;
                    default:
                        return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
                }
            }

            /// <inheritdoc/>
            protected override bool TryGenerateJsonProperty(
                string propertyName,
                PropertyExpression propertyExpression,
                JsonPropertyGenerationContext context)
            {
                // Mirrors TryGenerateHtmlProperty with camel-case JSON names; the two switches
                // must list the same properties. LineThickness again goes through the generator
                // attached to its symbol, here as "lineWidth".
                var plotRendererModel = (PlotRendererModel)context.ControlModel;
                switch (propertyName)
                {
                    case AreaBaselineName:
                        return context.GenerateLowerString("areaBaseLine", propertyExpression.CurrentValue);
                    case AreaFillName:
                        return context.GenerateBrush("areaFill", (SMBrush)propertyExpression.CurrentValue);
                    case BarBaselineName:
                        return context.GenerateLowerString("barBaseLine", propertyExpression.CurrentValue);
                    case BarFillName:
                        return context.GenerateBrush("barFill", (SMBrush)propertyExpression.CurrentValue);
                    case LineStrokeName:
                        return context.GenerateBrush("lineStroke", (SMBrush)propertyExpression.CurrentValue);
                    case LineStyleName:
                        return context.GenerateLowerString("lineStyle", propertyExpression.CurrentValue);
                    case PointFillName:
                        return context.GenerateBrush("pointColor", (SMBrush)propertyExpression.CurrentValue);
                    case PointShapeName:
                        return context.GenerateLowerString("pointShape", propertyExpression.CurrentValue);
                    // Uses the same hypotenuse reduction as the HTML attribute, so both outputs
                    // carry the same number for the point size.
                    case PointSizeName:
                        context.AttributeName = "pointSize";
                        context.AttributeValue = SerializeSizeHypotenuse(plotRendererModel.PointSize);
                        return true;
                    default:
                        return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
                }
            }

            private static JsonValue SerializeSizeHypotenuse(SMSize size)
            {
                // Computes sqrt(width² + height²); for example, a 3 by 4 size serializes as 5, and
                // 0 by 0 serializes as 0.
                return JsonDataTypeSerializer.SerializeDouble(Math.Sqrt(size.Width * size.Width + size.Height * size.Height));
            }
        }

        #endregion IHtmlGeneratorProvider implementation

        #region IXamlGeneratorProvider Members

        /// <inheritdoc/>
        public virtual XamlGenerationHelper XamlGenerationHelper => new PlotRendererXamlHelper(GetUsedRenderers());

        #region PlotRendererXamlHelper

        /// <summary>
        /// Created from the used-renderer set at the moment the XamlGenerationHelper property is
        /// read. Changing the model's brushes afterwards does not change the set this helper works
        /// with.
        /// </summary>
        private sealed class PlotRendererXamlHelper : PanelControlXamlGenerationHelper
        {
            private readonly Renderers _usedRenderers;
            private readonly int _usedRendererCount;
            /// <summary>
            /// Child elements created so far, keyed by kind. It is filled only when more or fewer
            /// than one kind is used, and it keeps a second property of the same kind from creating
            /// a duplicate child.
            /// </summary>
            private readonly Dictionary<Renderers, TypelessXamlElement> _rendererProperties = new Dictionary<Renderers, TypelessXamlElement>();

            public PlotRendererXamlHelper(Renderers usedRenderers)
            {
                _usedRenderers = usedRenderers;
                _usedRendererCount = GetRendererCount(usedRenderers);

                // Exactly one kind makes the root element that renderer's own type, for example
                // PointPlotRenderer when only PointFill is set. Zero or several kinds make it a
                // PlotRendererGroup that will hold children.
                ControlType = _usedRendererCount == 1 ? GetRendererType(_usedRenderers) : typeof(PlotRendererGroup);
            }

            public override bool HasSkins => false;

            public override Type ControlType { get; }

            /// <summary>
            /// Maps model names to renderer property names. Several model properties share a
            /// target, such as Fill for PointFill, AreaFill and BarFill; this works because each
            /// kind's attributes land on a separate element or a single-kind root. LineStyle
            /// becomes StrokeDashArray and both interpolations become LineStep, and GetXamlValue
            /// converts their values to match.
            /// </summary>
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                switch (propertyName.Name)
                {
                    case PointFillName:
                        return new NameWithNamespace("Fill", string.Empty);

                    case PointShapeName:
                        return new NameWithNamespace("Shape", string.Empty);

                    case PointSizeName:
                        return new NameWithNamespace("Size", string.Empty);

                    case "LineInterpolation":
                        return new NameWithNamespace("LineStep", string.Empty);

                    case LineStrokeName:
                        return new NameWithNamespace("Stroke", string.Empty);

                    case LineStyleName:
                        return new NameWithNamespace("StrokeDashArray", string.Empty);

                    case LineThicknessName:
                        return new NameWithNamespace("StrokeThickness", string.Empty);

                    case AreaFillName:
                        return new NameWithNamespace("Fill", string.Empty);

                    case AreaBaselineName:
                        return new NameWithNamespace("FillBaseline", string.Empty);

                    case "AreaInterpolation":
                        return new NameWithNamespace("LineStep", string.Empty);

                    case BarFillName:
                        return new NameWithNamespace("Fill", string.Empty);

                    case BarWidthName:
                        return new NameWithNamespace(BarWidthName, string.Empty);

                    case BarBaselineName:
                        return new NameWithNamespace("FillBaseline", string.Empty);

                    case "BarStroke":
                        return new NameWithNamespace("Stroke", string.Empty);

                    case "BarStrokeThickness":
                        return new NameWithNamespace("StrokeThickness", string.Empty);

                    default:
                        return base.AttributeName(model, propertyName);
                }
            }

            public override void VisitProperty(
                UIModel model,
                PropertySymbol propertySymbol,
                PropertyExpression propertyValue,
                TypelessXamlElement uiElement,
                XamlGenerationContext context)
            {
                var value = propertyValue.CurrentValue;
                // A null value writes nothing, so unset brushes such as the default fills never
                // appear as attributes.
                if (value == null)
                {
                    return;
                }

                Renderers rendererFlag;
                string name = propertySymbol.Name;
                // Sorts each property into its renderer kind. Any other property name returns
                // early, and because this override never calls the base visitor, inherited
                // properties are not written by this helper.
                switch (name)
                {
                    case PointFillName:
                    case PointShapeName:
                    case PointSizeName:
                        rendererFlag = Renderers.Point;
                        break;
                    case "LineInterpolation":
                    case LineStrokeName:
                    case LineStyleName:
                    case LineThicknessName:
                        rendererFlag = Renderers.Line;
                        break;
                    case AreaFillName:
                    case AreaBaselineName:
                    case "AreaInterpolation":
                        rendererFlag = Renderers.Area;
                        break;
                    case BarFillName:
                    case BarWidthName:
                    case BarBaselineName:
                    case "BarStroke":
                    case "BarStrokeThickness":
                        rendererFlag = Renderers.Bar;
                        break;
                    default:
                        return;
                }

                // Properties of unused kinds are dropped; for example, a non-default AreaBaseline
                // with AreaFill still null produces no area output at all.
                if (_usedRenderers.HasFlag(rendererFlag))
                {
                    // Gets the root element when one kind is used, or creates or looks up that
                    // kind's child inside the group otherwise.
                    TypelessXamlElement element = GetElement(uiElement, rendererFlag);

                    NameWithNamespace attributeName = AttributeName(model, propertySymbol);
                    // A value that GetXamlValue turns into null adds no attribute for this
                    // property.
                    var serializedValue = PlotRendererModel.GetXamlValue(value);
                    if (serializedValue != null)
                    {
                        element.AttributePropertyValues.Add(attributeName, serializedValue);
                    }

                    // Because the renderer of the point plot renderer is a geometry instead of a glyph, we need to set the Stroke to null too.
                    if (attributeName.Name == "Fill" && rendererFlag == Renderers.Point)
                    {
                        // The null is written as an x:Null markup extension, so the Stroke
                        // attribute holds a real null rather than an empty string.
                        element.AttributePropertyValues.Add(new NameWithNamespace("Stroke", string.Empty), new MarkupExtension { Name = new NameWithNamespace("Null", "http://schemas.microsoft.com/winfx/2006/xaml") });
                    }
                }
            }

            private TypelessXamlElement GetElement(TypelessXamlElement xaml, Renderers flag)
            {
                // With a single kind there are no child elements; every attribute goes straight
                // onto the root.
                if (_usedRendererCount == 1)
                {
                    return xaml;
                }

                // Children are created lazily, the first time a property of that kind is visited,
                // so kinds are never given empty children.
                if (!_rendererProperties.TryGetValue(flag, out var element))
                {
                    element = CreateTypelessElementForType(GetRendererType(flag));
                    var keys = _rendererProperties.Keys.ToArray();
                    // The existing keys are copied and sorted so that a binary search can find
                    // where the new flag belongs.
                    Array.Sort(keys);

                    // The flag is known to be absent, so BinarySearch returns the bitwise
                    // complement of its insertion point. For example, if children exist for flags
                    // A and C and flag B lies between them, the result is ~1 and the element goes
                    // in at index 1. Children stay in ascending flag order as long as
                    // ContentObjects holds only these children.
                    int insertIndex = Array.BinarySearch(keys, flag);
                    xaml.ContentObjects.Insert(~insertIndex, element);
                    _rendererProperties.Add(flag, element);
                }

                return element;
            }

            /// <summary>
            /// Maps one kind flag to its renderer type. None, or any value outside the four cases,
            /// returns null.
            /// </summary>
            private static Type GetRendererType(Renderers rendererFlag)
            {
                switch (rendererFlag)
                {
                    case Renderers.Point:
                        return typeof(PointPlotRenderer);

                    case Renderers.Line:
                        return typeof(LinePlotRenderer);

                    case Renderers.Area:
                        return typeof(AreaPlotRenderer);

                    case Renderers.Bar:
                        return typeof(BarPlotRenderer);
                }

                return null;
            }
        }

        #endregion

        /// <summary>
        /// Creates the plot renderers described by this model, in area, bar, line, point order.
        /// </summary>
        /// <returns>The collection of plot renderers.</returns>
        public Collection<PlotRenderer> GetRenderers()
        {
            // Renderers are added only for kinds whose primary brush is non-null, so a model with
            // no brushes returns an empty collection. The fixed order area, bar, line, point
            // controls which renderer is drawn over which.
            var renderers = new Collection<PlotRenderer>();

            if (AreaFill != null)
            {
                renderers.Add(
                    new AreaPlotRenderer
                    {
                        Fill = AreaFill.ToBrush(),
                        FillBaseline = AreaBaseline,
                        LineStep = SMInterpolationConverter.ToLineStep(AreaInterpolation)
                    });
            }

            if (BarFill != null)
            {
                // BarStroke and BarStrokeThickness are copied even though they do not decide
                // whether the bar kind is used; with the defaults the result is a black stroke of
                // zero thickness.
                renderers.Add(
                    new BarPlotRenderer
                    {
                        Stroke = BarStroke.ToBrush(),
                        StrokeThickness = BarStrokeThickness,
                        Fill = BarFill.ToBrush(),
                        BarWidth = BarWidth,
                        FillBaseline = BarBaseline
                    });
            }

            if (LineStroke != null)
            {
                // Turns the LineStyle enum into the dash array the line renderer expects;
                // UpdateFromRenderer maps it back with GetLineStyleFromStrokeDashArray.
                var dashArray = LineStyleValueTranslator.GetDoubleCollection(LineStyle);
                renderers.Add(
                    new LinePlotRenderer
                    {
                        Stroke = LineStroke.ToBrush(),
                        StrokeThickness = LineThickness,
                        StrokeDashArray = dashArray,
                        LineStep = SMInterpolationConverter.ToLineStep(LineInterpolation)
                    });
            }

            if (PointFill != null)
            {
                // The point glyph is only filled, with no stroke and zero stroke thickness, which
                // matches the Stroke null that the XAML path writes beside the point Fill.
                renderers.Add(
                    new PointPlotRenderer
                    {
                        Fill = PointFill.ToBrush(),
                        Shape = PointShape,
                        Size = (Size)PointSize,
                        StrokeThickness = 0.0,
                        Stroke = null
                    });
            }

            return renderers;
        }
        #endregion

        /// <summary>
        /// Updates the data from a renderer.
        /// </summary>
        /// <param name="renderer">The renderer</param>
        public void UpdateFromRenderer(PlotRenderer renderer)
        {
            // A renderer passed here is treated as standalone, so properties belonging to other
            // kinds are cleared afterwards.
            UpdateFromRenderer(renderer, false);
        }

        private void UpdateFromRenderer(PlotRenderer renderer, bool partOfGroup)
        {
            // The type tests run in the order line, point, bar, area, group, and each match
            // returns at once. A renderer of any other type, or null, changes nothing.
            var linePlotRenderer = renderer as LinePlotRenderer;
            if (linePlotRenderer != null)
            {
                LineStroke = SMBrush.FromBrush(linePlotRenderer.Stroke);
                LineThickness = linePlotRenderer.StrokeThickness;
                LineStyle = LineStyleValueTranslator.GetLineStyleFromStrokeDashArray(linePlotRenderer.StrokeDashArray);
                LineInterpolation = SMInterpolationConverter.FromLineStep(linePlotRenderer.LineStep);
                // In standalone mode the other kinds' primary brushes are cleared, which are the
                // values GetUsedRenderers tests, so only this kind stays in use. The line branch
                // also clears AreaInterpolation, and the area branch also clears
                // LineInterpolation.
                if (!partOfGroup)
                {
                    ClearProperty(PointFillSymbol);
                    ClearProperty(BarFillSymbol);
                    ClearProperty(AreaFillSymbol);
                    ClearProperty(AreaInterpolationSymbol);
                }

                return;
            }

            var pointPlotRenderer = renderer as PointPlotRenderer;
            if (pointPlotRenderer != null)
            {
                PointFill = SMBrush.FromBrush(pointPlotRenderer.Fill);
                PointShape = pointPlotRenderer.Shape;
                // The renderer's Size is copied into an SMSize field by field; GetRenderers casts
                // it back to Size.
                PointSize = new SMSize(pointPlotRenderer.Size.Width, pointPlotRenderer.Size.Height);
                if (!partOfGroup)
                {
                    ClearProperty(LineStrokeSymbol);
                    ClearProperty(BarFillSymbol);
                    ClearProperty(AreaFillSymbol);
                }

                return;
            }

            var barPlotRenderer = renderer as BarPlotRenderer;
            if (barPlotRenderer != null)
            {
                BarFill = SMBrush.FromBrush(barPlotRenderer.Fill);
                BarBaseline = barPlotRenderer.FillBaseline;
                BarWidth = barPlotRenderer.BarWidth;
                BarStroke = SMBrush.FromBrush(barPlotRenderer.Stroke);
                BarStrokeThickness = barPlotRenderer.StrokeThickness;
                if (!partOfGroup)
                {
                    ClearProperty(LineStrokeSymbol);
                    ClearProperty(PointFillSymbol);
                    ClearProperty(AreaFillSymbol);
                }

                return;
            }

            var areaPlotRenderer = renderer as AreaPlotRenderer;
            if (areaPlotRenderer != null)
            {
                AreaFill = SMBrush.FromBrush(areaPlotRenderer.Fill);
                AreaBaseline = areaPlotRenderer.FillBaseline;
                AreaInterpolation = SMInterpolationConverter.FromLineStep(areaPlotRenderer.LineStep);
                if (!partOfGroup)
                {
                    ClearProperty(LineInterpolationSymbol);
                    ClearProperty(LineStrokeSymbol);
                    ClearProperty(PointFillSymbol);
                    ClearProperty(BarFillSymbol);
                }

                return;
            }

            var groupPlotRenderer = renderer as PlotRendererGroup;
            if (groupPlotRenderer != null)
            {
                // Each child is applied with partOfGroup true, so nothing is cleared. A group
                // holding a line and a point sets both kinds, and any kind missing from the group
                // keeps whatever values the model already had.
                foreach (var child in groupPlotRenderer.PlotRenderers)
                {
                    UpdateFromRenderer(child, true);
                }
            }
        }

        private static object GetXamlValue(object modelValue)
        {
            // Converts a model value into the form the XAML element expects. Brushes become
            // platform brushes, LineStyle becomes its XAML dash-array string and SMInterpolation
            // becomes a LineStep. Anything else, such as PointShape, SMSize, doubles and
            // FillBaseline, is returned unchanged.
            var brushModel = modelValue as SMBrush;
            if (brushModel != null)
            {
                return brushModel.ToBrush();
            }

            if (modelValue is LineStyle lineStyle)
            {
                return LineStyleValueTranslator.GetXamlStringValue(lineStyle);
            }

            if (modelValue is SMInterpolation smInterpolation)
            {
                return SMInterpolationConverter.ToLineStep(smInterpolation);
            }

            return modelValue;
        }
    }
}
