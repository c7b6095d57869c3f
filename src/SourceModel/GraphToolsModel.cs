/*
 * Models the graph tools palette that follows a graph: it is read from the graph models XML
 * namespace, written to HTML as an "ni-graph-tools" element with no design parts, and written to
 * XAML against the graph interaction palette control without skins. Create builds an empty model
 * and Initialize then fills it from the parsed element. On an HTML panel Width always counts as
 * set, and when a typed control definition checksum is being generated the height and width values
 * are left out of the generated properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Model of Graph Tools
    /// </summary>
    public class GraphToolsModel : GraphFollowerModel, IGraphToolsModel, IHtmlGeneratorProvider
    {
        private const string GraphToolsName = "GraphTools";

        /// <summary>
        /// XML element name for graph tools model.
        /// </summary>
        public override XName XmlElementName
        {
            get { return XName.Get(GraphToolsName, GraphModelsDesign.XmlNamespaceName); }
        }

        #region Construction

        /// <summary>
        /// Factory Method to achieve De-serialzing
        /// </summary>
        /// <param name="info">Creation information</param>
        /// <returns>A new <see cref="GraphToolsModel"/> instance.</returns>
        [XmlParserFactoryMethod(GraphToolsName, GraphModelsDesign.XmlNamespaceName)]
        public static GraphToolsModel Create(IElementCreateInfo info)
        {
            // The model is built with no values, and Initialize(info) then loads the properties
            // from the element being parsed.
            GraphToolsModel graphToolsModel = new GraphToolsModel();
            graphToolsModel.Initialize(info);
            return graphToolsModel;
        }

        #endregion

        #region HTML

        /// <inheritdoc />
        public override IEnumerable<PartInformation> ControlDesignParts
        {
            get { return Enumerable.Empty<PartInformation>(); }
        }

        /// <inheritdoc />
        public override bool IsSet(PropertySymbol symbol)
        {
            // On an HTML panel Width reports as set even when it still holds its default value; on
            // any other panel the base class decides.
            if (symbol.Name == "Width" && this.IsOnHtmlPanel())
            {
                return true;
            }
            return base.IsSet(symbol);
        }

        /// <inheritdoc />
        public override IEnumerable<KeyValuePair<PropertySymbol, object>> PropertiesForGenerate(ElementGenerationOptions options)
        {
            // if we are generating a checksum, remove the width and height
            IEnumerable<KeyValuePair<PropertySymbol, object>> propertyValues = base.PropertiesForGenerate(options);
            // The presence of any checksum options service marks checksum generation; only then
            // are the size values filtered out, so two palettes that differ only in width or
            // height produce the same property set for the checksum.
            if (options.QueryService<TypedControlDefinitionChecksumGenerationOptions>().Any())
            {
                propertyValues = propertyValues.Where(kvp => kvp.Key != VisualModel.HeightSymbol && kvp.Key != VisualModel.WidthSymbol);
            }
            return propertyValues;
        }

        protected class GraphToolsHtmlGenerator : GraphFollowerHtmlGenerator
        {
            /// <inheritdoc />
            public override string JsonModelKind => "niGraphTools";

            /// <inheritdoc />
            public override string HtmlElementName => "ni-graph-tools";
        }

        /// <inheritdoc />
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator => new GraphToolsHtmlGenerator();
        #endregion

        #region XAML

        /// <inheritdoc />
        public override XamlGenerationHelper XamlGenerationHelper
        {
            get
            {
                // The helper gets the graph property symbol and no binding path for it.
                return new GraphToolsXamlHelper(GetControlType(), GraphFollowerModel.GraphSymbol, null);
            }
        }

        private sealed class GraphToolsXamlHelper : GraphFollowerXamlHelper
        {
            public GraphToolsXamlHelper(
                Type controlType,
                PropertySymbol graphProperty,
                string graphPropertyBindingPath)
                : base(controlType, graphProperty, graphPropertyBindingPath)
            {
            }

            /// <summary>
            /// Returning false tells generation that the palette control has no skin options to
            /// choose from.
            /// </summary>
            public override bool HasSkins
            {
                get { return false; }
            }
        }

        /// <summary>
        /// Returns the associated XAML control type of the GraphTools
        /// </summary>
        /// <returns>The control type.</returns>
        private static Type GetControlType()
        {
            // The XAML control type produced for this model is the graph interaction palette.
            return typeof(LVGraphInteractionPalette);
        }

        #endregion
    }
}
