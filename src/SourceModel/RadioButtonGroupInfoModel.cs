/*
 * Provides the source model for a radio button group's selector info, which is created from XML
 * and rendered to HTML or JSON through a nested generator. A static constructor adjusts
 * DisplayValueSymbol's metadata for this type, and Create is the factory that the XML parser
 * attribute points to. The generator leaves out DisplayValue and DisplayValueOverride during
 * per-property generation. Instead, GenerateAdditionalData writes a single display value that
 * prefers the override.
 */
using System.Json;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Core;
using NationalInstruments.Controls;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Source Model For RadioButtonGroupInfo
    /// </summary>
    public class RadioButtonGroupInfoModel : EnumSelectorInfoModel, IHtmlGeneratorProvider
    {
        /// <summary>
        /// The same element name is used by XmlElementName and by the parser attribute on Create,
        /// so writing and reading use one element name.
        /// </summary>
        private const string RadioButtonGroupInfoName = "RadioButtonGroupInfo";

        /// <summary>
        /// Runs once, before the type is first used. It overrides DisplayValueSymbol's metadata
        /// attributes for this type only, passing None and Calculated as arguments.
        /// </summary>
        static RadioButtonGroupInfoModel()
        {
            SelectorInfoModel.DisplayValueSymbol.OverrideMetadataAttributes(
                PropertySymbolAttributes.None,
                PropertySymbolAttributes.Calculated,
                typeof(RadioButtonGroupInfoModel));
        }

        /// <summary>
        /// The constructor is protected, so outside code builds instances through Create or a
        /// subclass.
        /// </summary>
        protected RadioButtonGroupInfoModel()
        {
        }

        /// <summary>
        /// XmlElementName
        /// </summary>
        public override XName XmlElementName => XName.Get(
            RadioButtonGroupInfoName,
            "http://www.ni.com/Controls.LabVIEW.Design");

        /// <summary>
        /// Creates a <see cref="RadioButtonGroupInfoModel"/> from parser input
        /// </summary>
        /// <param name="info">The parser input</param>
        /// <returns>A new RadioButtonGroupInfoModel</returns>
        [XmlParserFactoryMethod(RadioButtonGroupInfoName, "http://www.ni.com/Controls.LabVIEW.Design")]
        public static RadioButtonGroupInfoModel Create(IElementCreateInfo info)
        {
            // The model is initialized from the parser info immediately after it is constructed.
            var model = new RadioButtonGroupInfoModel();
            model.Initialize(info);
            return model;
        }

        /// <summary>
        /// Gets html generator
        /// </summary>
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator => new RadioButtonGroupInfoHtmlGenerator();

        /// <summary>
        /// html generator
        /// </summary>
        protected class RadioButtonGroupInfoHtmlGenerator : SelectorInfoHtmlGenerator
        {
            /// <summary>
            /// The JSON model kind
            /// </summary>
            public override string JsonModelKind => string.Empty;

            /// <summary>
            /// The name of the custom element
            /// </summary>
            public override string HtmlElementName => string.Empty;

            protected override bool TryGenerateHtmlProperty(
                string propertyName,
                PropertyExpression propertyExpression,
                HtmlPropertyGenerationContext context)
            {
                // Both display value names return false, so no per-property output is produced for
                // them; GenerateAdditionalData writes the merged value once instead.
                if (propertyName is "DisplayValue" or "DisplayValueOverride")
                {
                    return false;
                }

                return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
            }

            protected override bool TryGenerateJsonProperty(
                string propertyName,
                PropertyExpression propertyExpression,
                JsonPropertyGenerationContext context)
            {
                if (propertyName is "DisplayValue" or "DisplayValueOverride")
                {
                    return false;
                }

                return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
            }

            public override void GenerateAdditionalData(UIModel model, TypelessHtmlElement uiElement, IHtmlGenerationContext context)
            {
                base.GenerateAdditionalData(model, uiElement, context);
                var radioButtonGroupInfoModel = (RadioButtonGroupInfoModel)model;

                // `as string` yields null for a non-string override, so an override that is null,
                // empty or not a string falls back to DisplayValue. For example, an override of ""
                // with DisplayValue "B" yields "B".
                string displayValueOverride = radioButtonGroupInfoModel.DisplayValueOverride as string;
                string displayValue = string.IsNullOrEmpty(displayValueOverride)
                    ? radioButtonGroupInfoModel.DisplayValue as string
                    : displayValueOverride;

                // Preview generation gets an HTML attribute named display-value; all other
                // generation writes a displayValue JSON property instead.
                if (context.Hints.AreFlagsSet(HtmlGenerationHints.ForPreview))
                {
                    uiElement.AddHtmlAttribute("display-value", (JsonValue)displayValue);
                }
                else
                {
                    uiElement.AddJsonProperty("displayValue", (JsonValue)displayValue);
                }
            }
        }
    }
}
