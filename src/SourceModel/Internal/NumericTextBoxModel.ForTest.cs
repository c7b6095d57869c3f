using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using System.Xml.Linq;
using NationalInstruments.MocCommon.SourceModel;

namespace NationalInstruments.Controls.SourceModel.Internal
{
    /// <summary>
    /// Test variant of the numeric text box. It loads and saves under its own element name and adds
    /// an automation name to its generated XAML.
    /// </summary>
    internal sealed class NumericTextBoxModelForTest : NumericTextBoxModel
    {
        /// <summary>
        /// Used by both the parser registration and XmlElementName. The two must stay equal, or
        /// saved elements will not load back as this class.
        /// </summary>
        private const string NumericTextName = "NumericTextForTest";
        #region Construction/Destruction

        /// <summary>
        /// parserFactoryMethod creates an element from the given info
        /// </summary>
        /// <param name="info">details on how to create the model element</param>
        /// <returns>created element</returns>
        [XmlParserFactoryMethod(NumericTextName, NamespaceConstants.ControlsNamespace)]
        public static NumericTextBoxModelForTest Create(IElementCreateInfo info)
        {
            var element = new NumericTextBoxModelForTest();
            // Initialize applies the parser info, so it must run before the element is handed
            // back.
            element.Initialize(info);
            return element;
        }
        #endregion

        #region Base Overrides

        public override XName XmlElementName
        {
            get
            {
                return XName.Get(NumericTextName, NamespaceConstants.ControlsNamespace);
            }
        }

        /// <summary>
        /// Gets an instance of the XAML generation helper for this model.
        /// </summary>
        public override XamlGenerationHelper XamlGenerationHelper
        {
            // Unlike some other test helpers, this base helper is built around the model, so a new
            // one is created for this instance on every read.
            get { return new NumericTextBoxXamlHelperForTest(this); }
        }

        #endregion

        #region Inner Classes

        /// <summary>
        /// A XAML generator for the numeric textbox model for test purposes.
        /// </summary>
        private sealed class NumericTextBoxXamlHelperForTest : NumericTextBoxModel.NumericTextBoxXamlHelper
        {
            public NumericTextBoxXamlHelperForTest(NumericTextBoxModelForTest model) : base(model)
            {
            }

            /// <summary>
            /// Runs the base generation first, then adds AutomationProperties.Name to the same
            /// element.
            /// </summary>
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                base.GenerateAdditionalData(model, uiElement, context);
                TestModelsXamlGenerationHelper.GenerateAutomationProperties(model, uiElement);
            }
            
        }

        #endregion
    }
}
