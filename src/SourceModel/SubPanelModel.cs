using System;
using System.Xml.Linq;
using NationalInstruments.Controls.DataTypes;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.Core;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Model representing a <see cref="SubPanel"/>.
    /// </summary>
    public class SubPanelModel : PanelControlModel, IConfigurationPaneControl
    {
        /// <summary>
        /// This name and the namespace string (the controls design namespace every model uses) must
        /// match the XmlParserFactoryMethod attribute and XmlElementName, so that a saved SubPanel
        /// element is read back through Create.
        /// </summary>
        private const string SubPanelName = "SubPanel";

        /// <summary>
        /// Creates a new instance of the SubPanel model.
        /// Intended to be only called during deserialization
        /// </summary>
        /// <remarks>A zero parameter constructor is needed for the sourcemodel framework to create new instances of the model.
        /// Initialize does the necessary property initializaton that is typically done by the constructor</remarks>
        [XmlParserFactoryMethod(SubPanelName, "http://www.ni.com/Controls.LabVIEW.Design")]
        public static SubPanelModel Create(IElementCreateInfo info)
        {
            // The protected constructor does no setup. Initialize must run before the model is
            // returned, because it does the property initialization a constructor would normally
            // do.
            var controlModel = new SubPanelModel();
            controlModel.Initialize(info);
            return controlModel;
        }

        /// <inheritdoc />
        public override XName XmlElementName { get { return XName.Get(SubPanelName, "http://www.ni.com/Controls.LabVIEW.Design"); } }

        /// <inheritdoc />
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.SubPanel";
        
        /// <summary>
        /// Create a new instance of the SubPanel model
        /// </summary>
        protected SubPanelModel()
        {
        }

        /// <summary>
        /// Handles the static initialization.
        /// </summary>
        static SubPanelModel()
        {
            // These run once, before any SubPanelModel exists. They set the default minimum width
            // and height to 10 for this type only, without changing the base class defaults.
            MinWidthSymbol.OverrideMetadata(
                new SerializablePropertySymbolMetadata(10f),
                typeof(SubPanelModel));

            MinHeightSymbol.OverrideMetadata(
                new SerializablePropertySymbolMetadata(10f),
                typeof(SubPanelModel));
        }

        public override QueryResult<T> QueryService<T>()
        {
            // A sub-panel reports no directionality and does not allow type-definition behavior.
            // Any other service request falls through to the base model.
            if (typeof(T) == typeof(IDirectionalityBehavior))
            {
                return new QueryResult<T>(DirectionalityBehavior.None as T);
            }
            if (typeof(T) == typeof(ITypeDefinitionControlBehavior))
            {
                return new QueryResult<T>(DisallowedTypeDefinitionControlBehavior.Instance as T);
            }
            return base.QueryService<T>();
        }

        /// <inheritdoc />
        public override XamlGenerationHelper XamlGenerationHelper
        {
            get { return SubPanelXamlHelper.Singleton; }
        }

        /// <summary>
        /// The class behaves like the XamlGenerationHelper when generating the XAML. This class controls what is put in the UI Editor
        /// </summary>
        protected class SubPanelXamlHelper : PanelControlXamlGenerationHelper
        {
            /// <summary>
            /// Singleton instance of SubPanelXamlHelper
            /// </summary>
            public static readonly SubPanelXamlHelper Singleton = new SubPanelXamlHelper();

            /// <summary>
            /// Creates a new instance of SubPanelXamlHelper
            /// </summary>
            private SubPanelXamlHelper()
            {
            }

            /// <inheritdoc />
            public override bool HasSkins
            {
                get
                {
                    // SubPanel has no skins, so no skin data is generated for it.
                    return false;
                }
            }

            /// <inheritdoc />
            public override Type ControlType
            {
                get { return typeof(SubPanel); }
            }

            /// <inheritdoc />
            public override NameWithNamespace AttributeName(
                UIModel model,
                PropertySymbol propertyName)
            {
                return base.AttributeName(model, propertyName);
            }

            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                base.GenerateAdditionalData(model, uiElement, context);

                // The base data is written first. Then the attached ContainerBounds property gets
                // a proxy type descriptor, which SubPanelProxyPropertyTypeResolver resolves by the
                // id "SubPanelProxy_ContainerBounds".
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors<SubPanelProxyPropertyTypeResolver>(
                    uiElement, context,"SubPanelProxy_ContainerBounds", typeof(RuntimeAttachedProperties), "ContainerBounds", "ContainerBoundsProxyTypeDescriptor");
            }
        }
    }
}
