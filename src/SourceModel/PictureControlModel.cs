using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.CommonModel;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;
using NationalInstruments.Dfir;
using NationalInstruments.DynamicProperties;
using NationalInstruments.MocCommon;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Model that represents a NationalInstruments.Controls.PictureControl.
    /// </summary>
    public class PictureControlModel : PanelControlModel, IProvidePropertyBindingBehavior, IConfigurationPaneControl
    {
        /// <summary>
        /// The name of the model
        /// </summary>
        private const string PictureControlModelName = "PictureControl";

        /// <summary>
        /// Data property name
        /// </summary>
        public const string DataPropertyName = "Data";

        /// <summary>
        /// HorizontalScrollBarVisibility name
        /// </summary>
        public const string HorizontalScrollBarVisibilityName = "HorizontalScrollBarVisibility";

        /// <summary>
        /// VerticalScrollBarVisibility name
        /// </summary>
        public const string VerticalScrollBarVisibilityName = "VerticalScrollBarVisibility";

        /// <summary>
        /// ZoomFactor name
        /// </summary>
        public const string ZoomFactorName = "ZoomFactor";

        /// <summary>
        /// EraseFirst name
        /// </summary>
        public const string EraseFirstName = "EraseFirst";

        /// <summary>
        /// The strongly-typed symbol used to refer to the Data property.
        /// </summary>
        public static readonly PropertySymbol DataSymbol = ExposePropertySymbol<PictureControlModel>(DataPropertyName, string.Empty);

        /// <summary>
        /// The strongly-typed symbol used to refer to the HorizontalScrollBarVisibility property.
        /// </summary>
        public static readonly PropertySymbol HorizontalScrollBarVisibilitySymbol
            = ExposePropertySymbol<PictureControlModel>(HorizontalScrollBarVisibilityName, SMScrollBarVisibility.Auto);

        /// <summary>
        /// The strongly-typed symbol used to refer to the VerticalScrollBarVisibility property.
        /// </summary>
        public static readonly PropertySymbol VerticalScrollBarVisibilitySymbol
            = ExposePropertySymbol<PictureControlModel>(VerticalScrollBarVisibilityName, SMScrollBarVisibility.Auto);

        /// <summary>
        /// The strongly-typed symbol used to refer to the ZoomFactor property.
        /// </summary>
        public static readonly PropertySymbol ZoomFactorSymbol = ExposePropertySymbol<PictureControlModel>(ZoomFactorName, 100d);

        /// <summary>
        /// The strongly-typed symbol used to refer to the EraseFirst property.
        /// </summary>
        public static readonly PropertySymbol EraseFirstSymbol = ExposePropertySymbol<PictureControlModel>(EraseFirstName, true);

        /// <inheritdoc />
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.PictureControl";

        /// <summary>
        /// Initializes a new instance of the <see cref="PictureControlModel"/> class.
        /// </summary>
        public PictureControlModel()
        {
        }

        /// <inheritdoc />
        public override XName XmlElementName
        {
            // The name and namespace must match the XmlParserFactoryMethod attribute on Create. If
            // they differ, elements written under this name will no longer be parsed back into
            // this model.
            get { return XName.Get(PictureControlModelName, "http://www.ni.com/Controls.LabVIEW.Design"); }
        }

        /// <summary>
        /// The factory method for instances of this class when parsing from XML.
        /// </summary>
        /// <param name="info">
        /// Provides contextual information for use during element creation.
        /// </param>
        /// <returns>
        /// An INameableModel for the given creation info.
        /// </returns>
        [XmlParserFactoryMethod(PictureControlModelName, "http://www.ni.com/Controls.LabVIEW.Design")]
        public static PictureControlModel Create(IElementCreateInfo info)
        {
            // Create uses the parameterless constructor and then applies the creation info. Keep
            // Initialize before returning so the parsed element is set up before any use.
            var model = new PictureControlModel();
            model.Initialize(info);
            return model;
        }

        /// <summary>
        /// Get or set the Data property.
        /// </summary>
        public string Data
        {
            get
            {
                // When no value has been set, this returns the default registered with DataSymbol,
                // which is an empty string, never null from that default.
                return ImmediateValueOrDefault<string>(DataSymbol);
            }

            set
            {
                SetOrReplaceImmediateValue(DataSymbol, value);
            }
        }

        /// <summary>
        /// Get or set the HorizontalScrollBarVisibility property.
        /// </summary>
        public SMScrollBarVisibility HorizontalScrollBarVisibility
        {
            get
            {
                return ImmediateValueOrDefault<SMScrollBarVisibility>(HorizontalScrollBarVisibilitySymbol);
            }

            set
            {
                SetOrReplaceImmediateValue(HorizontalScrollBarVisibilitySymbol, value);
            }
        }

        /// <summary>
        /// Get or set the VerticalScrollBarVisibility property.
        /// </summary>
        public SMScrollBarVisibility VerticalScrollBarVisibility
        {
            get
            {
                return ImmediateValueOrDefault<SMScrollBarVisibility>(VerticalScrollBarVisibilitySymbol);
            }

            set
            {
                SetOrReplaceImmediateValue(VerticalScrollBarVisibilitySymbol, value);
            }
        }

        /// <summary>
        /// Get or set the ZoomFactor property.
        /// </summary>
        public double ZoomFactor
        {
            get
            {
                // The unset value is 100, as registered on ZoomFactorSymbol and returned by
                // DefaultValue. Changing one without the other makes the two disagree.
                return ImmediateValueOrDefault<double>(ZoomFactorSymbol);
            }

            set
            {
                SetOrReplaceImmediateValue(ZoomFactorSymbol, value);
            }
        }

        /// <summary>
        /// Get or set the EraseFirst property.
        /// </summary>
        public bool EraseFirst
        {
            get
            {
                return ImmediateValueOrDefault<bool>(EraseFirstSymbol);
            }

            set
            {
                SetOrReplaceImmediateValue(EraseFirstSymbol, value);
            }
        }

        /// <summary>
        /// Gets or sets the font for this control.
        /// </summary>
        public override SMFont Font
        {
            // This control has no font. Reads always give null and assignments are discarded, so
            // font edits have no effect here.
            get => null;
            set { }
        }

        /// <summary>
        /// Gets the type that corresponds to the given property.
        /// </summary>
        /// <param name="identifier">Identifies the given property.</param>
        /// <returns>
        /// The type that corresponds to the given property.
        /// </returns>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Each name handled here must also be handled in DefaultValue and
            // PictureControlXamlHelper.AttributeName. Both vertical and horizontal visibility
            // share one enum type. Unknown names fall through to the base model.
            switch (identifier.Name)
            {
                case DataPropertyName:
                    return typeof(string);
                case HorizontalScrollBarVisibilityName:
                case VerticalScrollBarVisibilityName:
                    return typeof(SMScrollBarVisibility);
                case ZoomFactorName:
                    return typeof(double);
                case EraseFirstName:
                    return typeof(bool);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        /// <summary>
        /// Returns the given property's default value.
        /// </summary>
        /// <param name="identifier">Identifies the given property.</param>
        /// <returns>
        /// The given property's default value.
        /// </returns>
        public override object DefaultValue(PropertySymbol identifier)
        {
            // These values duplicate the defaults passed to ExposePropertySymbol above. Keep both
            // in step, for example 100d for ZoomFactor and Auto for both scroll bars.
            switch (identifier.Name)
            {
                case DataPropertyName:
                    return string.Empty;
                case HorizontalScrollBarVisibilityName:
                case VerticalScrollBarVisibilityName:
                    return SMScrollBarVisibility.Auto;
                case ZoomFactorName:
                    return 100d;
                case EraseFirstName:
                    return true;
                default:
                    return base.DefaultValue(identifier);
            }
        }

        /// <inheritdoc/>
        public override XamlGenerationHelper XamlGenerationHelper { get { return new PictureControlXamlHelper(); } }

        /// <inheritdoc />
        public override IEnumerable<PartInformation> ControlDesignParts
        {
            get
            {
                // A new array is built on each read. Only the content placeholder part is
                // hit-testable and defines the margin. The background and transparent center
                // images use the default part behaviors.
                return new[]
                {
                    new PartInformation(CommonRenderProperties.BackgroundImageProperty, LocalizedStrings.CommonRenderProperties_BackgroundImageName),
                    new PartInformation(CommonRenderProperties.ContentPlaceholderImageProperty,
                        LocalizedStrings.CommonRenderProperties_ContentPlaceholderImageName,
                        PartBehaviors.Hitable | PartBehaviors.DefinesMargin ),
                    new PartInformation(PictureControlRenderProperties.TransparentCenterImageProperty, LocalizedStrings.PictureRenderProperties_TransparentCenterImageName)
                };
            }
        }

        /// <inheritdoc />
        public PropertyTypeModerator CreateModerator()
        {
            // Binding is moderated through the Data property by name and typed as the standard
            // library picture type. DataSymbol must stay the property that carries the picture.
            return new SimpleControlPropertyTypeModerator(this, DataSymbol.Name, new PropertyBindingBehavior(StandardLibraryExports.PictureType, true));
        }
    }
}
