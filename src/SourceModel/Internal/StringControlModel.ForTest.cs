using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.DataValues;
using System.Xml.Linq;
using System.Linq;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.MocCommon;

namespace NationalInstruments.Controls.SourceModel.Internal
{
    /// <summary>
    /// Test variant of the string control. It loads and saves under its own element name and adds
    /// an automation name to its generated XAML.
    /// </summary>
    internal sealed class StringControlModelForTest : StringControlModel
    {
        /// <summary>
        /// Used by both the parser registration and XmlElementName. The two must stay equal, or
        /// saved elements will not load back as this class.
        /// </summary>
        private const string StringControlName = "StringControlForTest";
        #region Construction/Destruction

        /// <summary>
        /// parserFactoryMethod creates an element from the given info
        /// </summary>
        /// <param name="info">details on how to create the model element</param>
        /// <returns>created element</returns>
        [XmlParserFactoryMethod(StringControlName, NamespaceConstants.ControlsNamespace)]
        public static StringControlModelForTest Create(IElementCreateInfo info)
        {
            var element = new StringControlModelForTest();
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
                return XName.Get(StringControlName, NamespaceConstants.ControlsNamespace);
            }
        }

        /// <summary>
        /// Gets an instance of the XAML generation helper for this model.
        /// </summary>
        public override XamlGenerationHelper XamlGenerationHelper
        {
            get { return new StringControlXamlHelperForTest(); }
        }

        #endregion

        #region Inner Classes

        /// <summary>
        /// A XAML generator for the string control model for test purposes.
        /// </summary>
        private sealed class StringControlXamlHelperForTest : StringControlModel.StringControlXamlHelper
        {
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
