using System.Xml.Linq;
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
    }
}
