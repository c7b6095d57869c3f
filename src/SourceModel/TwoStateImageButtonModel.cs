/*
 * Image button model that pairs a true image and a false image. It is serialized under the
 * TwoStateImageButton element name, has no font, and accepts every component. Instances come from
 * Create, which the XML parser also uses through the factory-method attribute, so new models and
 * models loaded from a file both go through Initialize.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    public class TwoStateImageButtonModel : BooleanImageButtonBaseModel, IProvidePropertyBindingBehavior
    {
        private const string ImageButtonName = "TwoStateImageButton";

        #region Public Properties
        /// <inheritdoc />
        public override XName XmlElementName
        {
            get { return XName.Get(ImageButtonName, "http://schemas.example/Controls.LabVIEW.Design"); }
        }

        /// <inheritdoc />
        public override SMFont Font
        {
            get
            {
                // Font always reads null and the setter drops any value, so font settings have no
                // effect on this button.
                return null;
            }
            set
            {
            }
        }
        #endregion

        #region Public Methods

        /// <inheritdoc />
        public override bool FilterComponent(Element component)
        {
            // Returning true for every element means no component is filtered out.
            return true;
        }

        /// <inheritdoc />
        public PropertyTypeModerator CreateModerator()
        {
            // Binding rules for this button are delegated to the content-control moderator.
            return new ContentControlPropertyTypeModerator(this, true);
        }
        #endregion

        /// <summary>
        /// Don't allow creation through this mechanism; do it through the Create method.
        /// </summary>
        protected TwoStateImageButtonModel() { }

        #region Creation Support
        /// <summary>
        /// The name and namespace here must match XmlElementName, or saved elements would not be
        /// routed back to this factory.
        /// </summary>
        [XmlParserFactoryMethod(ImageButtonName, "http://schemas.example/Controls.LabVIEW.Design")]
        public static TwoStateImageButtonModel Create(IElementCreateInfo info)
        {
            // The constructor is protected, so Create is the way to get an initialized instance.
            TwoStateImageButtonModel result = new TwoStateImageButtonModel();
            result.Initialize(info);
            return result;
        }
        #endregion

        /// <inheritdoc cref="IProvideViewInfo.ControlDesignParts" />
        public override IEnumerable<PartInformation> ControlDesignParts
        {
            get
            {
                // The background, true, false and content placeholder images are yielded in this
                // fixed order on each enumeration.
                yield return new PartInformation(CommonRenderProperties.BackgroundImageProperty);
                yield return new PartInformation(BooleanRenderProperties.TrueImageProperty);
                yield return new PartInformation(BooleanRenderProperties.FalseImageProperty);
                yield return new PartInformation(CommonRenderProperties.ContentPlaceholderImageProperty);
            }
        }
    }
}
