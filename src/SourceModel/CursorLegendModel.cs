using System.Xml.Linq;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// The legend that lists a graph's cursors; it follows the graph on the panel.
    /// </summary>
    public class CursorLegendModel : GraphLegendModel, ICursorLegendModel
    {
        private const string CursorLegendName = "CursorLegend";

        /// <summary>Whether the header row (the column names) is shown.</summary>
        public static readonly PropertySymbol LegendHeaderVisibilitySymbol = ExposePropertySymbol<CursorLegendModel>("LegendHeaderVisibility", SMVisibility.Visible);

        /// <summary>The header of the name column.</summary>
        public static readonly PropertySymbol NameHeaderNameSymbol = ExposePropertySymbol<CursorLegendModel>("NameHeaderName", null);

        /// <summary>The header of the X column.</summary>
        public static readonly PropertySymbol XHeaderNameSymbol = ExposePropertySymbol<CursorLegendModel>("XHeaderName", null);

        /// <summary>The header of the Y column.</summary>
        public static readonly PropertySymbol YHeaderNameSymbol = ExposePropertySymbol<CursorLegendModel>("YHeaderName", null);

        /// <summary>The width of the name column.</summary>
        public static readonly PropertySymbol NameColumnWidthSymbol = ExposePropertySymbol<CursorLegendModel>("NameColumnWidth", double.NaN);

        /// <summary>The width of the X column.</summary>
        public static readonly PropertySymbol XColumnWidthSymbol = ExposePropertySymbol<CursorLegendModel>("XColumnWidth", double.NaN);

        /// <summary>The width of the Y column.</summary>
        public static readonly PropertySymbol YColumnWidthSymbol = ExposePropertySymbol<CursorLegendModel>("YColumnWidth", double.NaN);

        /// <summary>The foreground the legend gives a cursor that has none of its own.</summary>
        public static readonly PropertySymbol DefaultCursorForegroundSymbol = ExposePropertySymbol<CursorLegendModel>("DefaultCursorForeground", null, SMBrushPropertyExpressionSerializer.StaticInstance);

        /// <inheritdoc/>
        public override XName XmlElementName => XName.Get(CursorLegendName, GraphModelsDesign.XmlNamespaceName);

        /// <summary>
        /// Creates a cursor legend.
        /// </summary>
        /// <param name="info">Information used to create the element.</param>
        /// <returns>The new cursor legend.</returns>
        [XmlParserFactoryMethod(CursorLegendName, GraphModelsDesign.XmlNamespaceName)]
        public static CursorLegendModel Create(IElementCreateInfo info)
        {
            var model = new CursorLegendModel();
            model.Initialize(info);
            return model;
        }

        public SMVisibility LegendHeaderVisibility
        {
            get => ImmediateValueOrDefault<SMVisibility>(LegendHeaderVisibilitySymbol);
            set => SetOrReplaceImmediateValue(LegendHeaderVisibilitySymbol, value);
        }

        public string NameHeaderName
        {
            get => ImmediateValueOrDefault<string>(NameHeaderNameSymbol);
            set => SetOrReplaceImmediateValue(NameHeaderNameSymbol, value);
        }

        public string XHeaderName
        {
            get => ImmediateValueOrDefault<string>(XHeaderNameSymbol);
            set => SetOrReplaceImmediateValue(XHeaderNameSymbol, value);
        }

        public string YHeaderName
        {
            get => ImmediateValueOrDefault<string>(YHeaderNameSymbol);
            set => SetOrReplaceImmediateValue(YHeaderNameSymbol, value);
        }

        public double NameColumnWidth
        {
            get => ImmediateValueOrDefault<double>(NameColumnWidthSymbol);
            set => SetOrReplaceImmediateValue(NameColumnWidthSymbol, value);
        }

        public double XColumnWidth
        {
            get => ImmediateValueOrDefault<double>(XColumnWidthSymbol);
            set => SetOrReplaceImmediateValue(XColumnWidthSymbol, value);
        }

        public double YColumnWidth
        {
            get => ImmediateValueOrDefault<double>(YColumnWidthSymbol);
            set => SetOrReplaceImmediateValue(YColumnWidthSymbol, value);
        }

        public SMBrush DefaultCursorForeground
        {
            get => ImmediateValueOrDefault<SMBrush>(DefaultCursorForegroundSymbol);
            set => SetOrReplaceImmediateValue(DefaultCursorForegroundSymbol, value);
        }
    }
}
