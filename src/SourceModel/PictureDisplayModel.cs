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
    /// Model of a picture display: a panel control that holds a list of pictures (each naming an
    /// image of the project) and shows the one at the index given by its Value.
    /// </summary>
    public class PictureDisplayModel : PanelControlModel
    {
        /// <summary>
        /// The name of the model in XML.
        /// </summary>
        private const string PictureDisplayModelName = "PictureDisplay";

        /// <summary>
        /// Value property name.
        /// </summary>
        public const string ValueName = "Value";

        /// <summary>
        /// Stretch property name.
        /// </summary>
        public const string StretchName = "Stretch";

        /// <summary>
        /// The index of the picture shown; 0, the first picture, by default.
        /// </summary>
        public static readonly PropertySymbol ValueSymbol = ExposePropertySymbol<PictureDisplayModel>(ValueName, 0);

        /// <summary>
        /// How the picture shown fills the control.
        /// </summary>
        public static readonly PropertySymbol StretchSymbol = ExposePropertySymbol<PictureDisplayModel>(StretchName, SMStretch.Uniform);

        private IReadOnlyList<QualifiedName> _imageDependencyTargets = Array.Empty<QualifiedName>();

        /// <summary>
        /// Initializes a new instance of the <see cref="PictureDisplayModel"/> class.
        /// </summary>
        public PictureDisplayModel()
        {
        }

        /// <inheritdoc />
        public override XName XmlElementName
        {
            // Must match the XmlParserFactoryMethod attribute on Create so saved elements parse
            // back into this model.
            get { return XName.Get(PictureDisplayModelName, "http://www.ni.com/Controls.LabVIEW.Design"); }
        }

        /// <summary>
        /// The factory method for instances of this class when parsing from XML. The pictures are
        /// read as children of the element.
        /// </summary>
        /// <param name="info">Provides contextual information for use during element creation.</param>
        /// <returns>The new picture display.</returns>
        [XmlParserFactoryMethod(PictureDisplayModelName, "http://www.ni.com/Controls.LabVIEW.Design")]
        public static PictureDisplayModel Create(IElementCreateInfo info)
        {
            var model = new PictureDisplayModel();
            model.Initialize(info);
            return model;
        }

        /// <summary>
        /// The pictures of the display, in order; the components of this model.
        /// </summary>
        public IList<PictureModel> Pictures => new OwnerComponentSubsetCollection<PictureModel>(this);

        /// <summary>
        /// Gets or sets the index of the picture shown.
        /// </summary>
        public int Value
        {
            get { return ImmediateValueOrDefault<int>(ValueSymbol); }
            set { SetOrReplaceImmediateValue(ValueSymbol, value); }
        }

        /// <summary>
        /// Gets or sets how the picture shown fills the control.
        /// </summary>
        public SMStretch Stretch
        {
            get { return ImmediateValueOrDefault<SMStretch>(StretchSymbol); }
            set { SetOrReplaceImmediateValue(StretchSymbol, value); }
        }

        /// <summary>
        /// The images the display depends on: the distinct targets of its pictures, in picture
        /// order, as of the last <see cref="UpdatePictureDependencies"/>.
        /// </summary>
        public IReadOnlyList<QualifiedName> ImageDependencyTargets => _imageDependencyTargets;

        /// <summary>
        /// Brings the image dependencies in step with the pictures: one per distinct target,
        /// pictures with no target add none. The batch rule calls this once per transaction for
        /// each display whose pictures were retargeted or moved.
        /// </summary>
        public void UpdatePictureDependencies()
        {
            _imageDependencyTargets = Pictures.Select(picture => picture.Target).Where(target => target != null).Distinct().ToList();
        }

        /// <inheritdoc />
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            switch (identifier.Name)
            {
                case ValueName:
                    return typeof(int);
                case StretchName:
                    return typeof(SMStretch);
                default:
                    return base.GetPropertyType(identifier);
            }
        }
    }
}
