/*
 * Layout panel element stored as a LayoutPanel element in the design namespace. A static
 * constructor changes only its HTML defaults: padding becomes 3 and minimum height becomes 200.
 * Its HTML generator treats MinHeight differently for the two outputs. In HTML it is written as
 * the CSS custom property --ni-min-height inside the style, and in the JSON model it is written as
 * minHeight. Both outputs use the same position string serializer, and all other properties go to
 * the base panel generator.
 */
using System.Xml.Linq;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// LayoutPanelModel is the HotConnect model representing a El Lay Panel control.
    /// </summary>
    public class LayoutPanelModel : CanvasModel, IHtmlGeneratorProvider
    {
        /// <summary>
        /// Shared by XmlElementName and the factory attribute so parsing and saving agree on the
        /// element name.
        /// </summary>
        private const string ModelName = "LayoutPanel";

        static LayoutPanelModel()
        {
            // These override only HTML default values and only for LayoutPanelModel; other canvas
            // models keep theirs.
            VisualModel.PaddingSymbol.OverrideHtmlDefaultValue<LayoutPanelModel>(new SMThickness(3f));
            VisualModel.MinHeightSymbol.OverrideHtmlDefaultValue<LayoutPanelModel>(200f);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutPanelModel"/> class.
        /// </summary>
        protected LayoutPanelModel()
        {
        }

        /// <inheritdoc />
        public override XName XmlElementName => XName.Get(ModelName, ModelResolver.DesignNamespace);

        /// <summary>
        /// Creation method used by generated parser.
        /// </summary>
        /// <param name="info">Creation info from generated parser.</param>
        /// <returns>A new instance of the LayoutPanelModel.</returns>
        [XmlParserFactoryMethod(ModelName, ModelResolver.DesignNamespace)]
        public static LayoutPanelModel Create(IElementCreateInfo info)
        {
            // The constructor is protected, so the parser creates panels here and Initialize
            // applies the parsed info.
            LayoutPanelModel layoutPanel = new LayoutPanelModel();
            layoutPanel.Initialize(info);
            return layoutPanel;
        }

        /// <inheritdoc />
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator => new LayoutPanelHtmlGenerator();

        /// <summary>
        /// Generates the HTML an HTML bundle for ULV operation
        /// </summary>
        protected class LayoutPanelHtmlGenerator : PanelLayoutControlHtmlGenerator
        {
            /// <inheritdoc />
            public override string JsonModelKind => "niLayoutPanel";

            /// <inheritdoc />
            public override string HtmlElementName => "ni-layout-panel";

            /// <inheritdoc />
            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
            {
                // MinHeight is put into the style as a CSS custom property rather than an element
                // attribute. CurrentValue must be a float, or the cast throws
                // InvalidCastException. Returning true stops base generation for this property.
                if (propertyName == nameof(LayoutPanelModel.MinHeight))
                {
                    context.AttributeLocation = HtmlAttributeLocation.Style;
                    context.AttributeName = "--ni-min-height";
                    context.AttributeValue = JsonModelDataTypeSerializer.SerializePositionString((float)propertyExpression.CurrentValue);
                    return true;
                }
                return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
            }

            /// <inheritdoc />
            protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
            {
                // JSON counterpart of the HTML branch, using the same serializer, so the JSON
                // minHeight and the style value come from the same float.
                if (propertyName == nameof(LayoutPanelModel.MinHeight))
                {
                    context.AttributeName = "minHeight";
                    context.AttributeValue = JsonModelDataTypeSerializer.SerializePositionString((float)propertyExpression.CurrentValue);
                    return true;
                }
                return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
            }
        }
    }
}
