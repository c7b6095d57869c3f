using System.Xml.Linq;
using NationalInstruments.Core;
using NationalInstruments.Controls;

namespace NationalInstruments.Controls.SourceModel.Internal
{
    #region Using Directives
    using System;
    using System.Xml;
    using System.Xml.Linq;
    using NationalInstruments.SourceModel;
    using NationalInstruments.SourceModel.Persistence;
    using NationalInstruments.Controls;
    #endregion

    /// <summary>
    /// Boolean LED must have its properties changed in metadata become the actually parsable,
    /// so this is not exactly the LED we would normally create.
    /// </summary>
    internal sealed class BooleanLEDModelForTest : BooleanLEDModel
    {
        #region Construction

        /// <summary>
        /// The element name this model is parsed from and saved as. The factory attribute and
        /// XmlElementName must both use it, or saved test files will not load back as this type.
        /// </summary>
        private const string LEDName = "LEDForTest";

        /// <summary>
        /// The factory method called to create this type by the <see cref="ParsedElementFactory"/>.
        /// </summary>
        /// <param name="info">The creation information.</param>
        /// <returns>A new instance of this element.</returns>
        [XmlParserFactoryMethod(LEDName, "http://www.ni.com/Controls.LabVIEW.Design")]
        public static BooleanLEDModelForTest Create(IElementCreateInfo info)
        {
            BooleanLEDModelForTest newElement = new BooleanLEDModelForTest();
            newElement.Initialize(info);
            return newElement;
        }

        #endregion

        #region Overridden Element Members

        /// <inheritdoc />
        public override System.Xml.Linq.XName XmlElementName
        {
            get { return System.Xml.Linq.XName.Get(LEDName, "http://www.ni.com/Controls.LabVIEW.Design"); }
        }
        #endregion

        #region XamlGeneration Members

        /// <inheritdoc/>
        public override XamlGenerationHelper XamlGenerationHelper
        {
            // A new helper is built on every get and carries the current Shape.
            get { return new BooleanLedXamlHelperForTest(Shape); }
        }

        private sealed class BooleanLedXamlHelperForTest : BooleanLedXamlHelper
        {
            public BooleanLedXamlHelperForTest(LEDShape shape) : base(shape)
            { }

            /// <inheritdoc/>
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // Base data is generated first, and the automation properties are then added to
                // the same element.
                base.GenerateAdditionalData(model, uiElement, context);

                TestModelsXamlGenerationHelper.GenerateAutomationProperties(model, uiElement);
            }
        }

        #endregion
    }
}
