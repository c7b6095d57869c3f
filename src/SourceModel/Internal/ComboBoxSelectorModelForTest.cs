using System.Xml.Linq;
using NationalInstruments.Core;
using NationalInstruments.Controls;

namespace NationalInstruments.Controls.SourceModel.Internal
{
    #region Using Directives
    using System.Xml.Linq;
    using NationalInstruments.SourceModel;
    using NationalInstruments.SourceModel.Persistence;
    using NationalInstruments.Controls;
    #endregion

    /// <summary>
    /// This version of the ComboBox defines method to annotate modules with automationId and accessible name.
    /// </summary>
    internal sealed class ComboBoxSelectorModelForTest : ComboBoxSelectorModel
    {
        #region Construction

        /// <summary>
        /// Shared by the factory attribute and XmlElementName, so that a saved
        /// ComboboxSelectorForTest element parses back into this type.
        /// </summary>
        private const string ComboboxModelName = "ComboboxSelectorForTest";

        /// <summary>
        /// The factory method called to create this type by the <see cref="ParsedElementFactory"/>.
        /// </summary>
        /// <param name="info">The creation information.</param>
        /// <returns>A new instance of this element.</returns>
        [XmlParserFactoryMethod(ComboboxModelName, "http://www.ni.com/Controls.LabVIEW.Design")]
        public static ComboBoxSelectorModelForTest Create(IElementCreateInfo info)
        {
            var element = new ComboBoxSelectorModelForTest();
            element.Initialize(info);
            return element;
        }

        #endregion

        #region Overridden Element Members

        /// <inheritdoc />
        public override XName XmlElementName
        {
            get { return XName.Get(ComboboxModelName, "http://www.ni.com/Controls.LabVIEW.Design"); }
        }

        #endregion

        #region XamlGeneration Members

        /// <inheritdoc />
        public override XamlGenerationHelper XamlGenerationHelper
        {
            // A new helper is returned on each get. It holds no state of its own.
            get { return new ComboBoxXamlHelperForTest(); }
        }

        private sealed class ComboBoxXamlHelperForTest: ComboBoxSelectorXamlHelper
        {
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // Base output comes first, then the automation labels from
                // TestModelsXamlGenerationHelper are added to the same element.
                base.GenerateAdditionalData(model, uiElement, context);
                TestModelsXamlGenerationHelper.GenerateAutomationProperties(model, uiElement);
            }
        }

        #endregion
    }
}
