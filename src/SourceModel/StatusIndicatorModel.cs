using System;
using System.Linq;
using NationalInstruments.Controls.MocControls;
using NationalInstruments.Controls.Rendering;
using NationalInstruments.Controls.Gauges;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.SourceModel.Utilities;
using System.Xml.Linq;
using TypeSymbol = NationalInstruments.SourceModel.TypeSymbol;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.DynamicProperties.MocAttributes;
using NationalInstruments.Controls.DataTypes;
using NationalInstruments.DataTypes;
using NationalInstruments.Controls.Implementation;
using NationalInstruments.Core;
using NationalInstruments.Controls.Design;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// The source model for <see cref="StatusIndicator"/>.
    /// </summary>
    public class StatusIndicatorModel : VisualModel, IXamlGeneratorProvider, IControlModelTypeProvider
    {
        #region Symbols

        /// <summary>
        /// The current mode of the status indicator.
        /// </summary>
        public static readonly PropertySymbol ValueSymbol = ExposePropertySymbol<StatusIndicatorModel>("Value", 0u);

        /// <summary>
        /// The <see cref="SMVisibility"/> of the <see cref="StatusIndicator"/> text.
        /// </summary>
        public static readonly PropertySymbol TextVisibilitySymbol = ExposePropertySymbol<StatusIndicatorModel>("TextVisibility", 
            SMVisibility.Visible);


        #endregion Symbols

        /// <summary>
        /// Current 'value' of the <see cref="StatusIndicatorModel"/>.
        /// </summary>
        public uint Value
        {
            // Read and written as uint, the same type that GetPropertyType reports for "Value".
            get { return ImmediateValueOrDefault<uint>(ValueSymbol); }
            set { SetOrReplaceImmediateValue(ValueSymbol, value); }
        }

        /// <summary>
        /// Value of <see cref="StatusIndicator"/>'s <see cref="StatusIndicator.TextVisibility"/> property.
        /// </summary>
        public SMVisibility TextVisibility
        {
            // When no value is stored, this reads the symbol default, Visible.
            get { return ImmediateValueOrDefault<SMVisibility>(TextVisibilitySymbol); }
            set { SetOrReplaceImmediateValue(TextVisibilitySymbol, value); }
        }

        /// <inheritdoc/>
        public override XName XmlElementName
        {
            // Must match the XmlParserFactoryMethod attribute on Create. Both use
            // StatusIndicatorName.
            get { return XName.Get(StatusIndicatorName, ControlsXmlNamespaces.ControlsDesignNamespace); }
        }

        /// <summary>
        /// Factory method for the StatusIndicator class. Do not call directly. Elements will create you when parsing the model.
        /// </summary>
        /// <remarks>
        /// This is an XmlParserFactoryMethod, and will be called from NationalInstruments.SourceModel.ISourceParser
        /// </remarks>
        /// <param name="info">The info used to create the StatusIndicator.</param>
        /// <returns>The newly created StatusIndicator.</returns>
        [XmlParserFactoryMethod(StatusIndicatorName, ControlsXmlNamespaces.ControlsDesignNamespace)]
        public static StatusIndicatorModel Create(IElementCreateInfo info)
        {
            var newInstance = new StatusIndicatorModel();
            // Initialize applies the parsed element info before the parser receives the instance.
            newInstance.Initialize(info);
            return newInstance;
        }

        /// <summary>
        /// The <see cref="XamlGenerationHelper"/> that provides information about this <see cref="StatusIndicatorModel"/>
        /// instance.
        /// </summary>
        /// <value>A <see cref="XamlGenerationHelper"/>.</value>
        public override XamlGenerationHelper XamlGenerationHelper
        {
            // A new stateless helper is built on every access.
            get { return new StatusIndicatorXamlHelper(); }
        }

        /// <summary>
        /// Returns the <see cref="Type"/> associated with a <see cref="PropertySymbol"/>.
        /// </summary>
        /// <param name="identifier">The property symbol.</param>
        /// <returns>The type associated with the property symbol.</returns>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // These literals must equal the names given to ValueSymbol and TextVisibilitySymbol,
            // and the names in the helper's AttributeName. A mismatch sends the lookup to the base
            // model.
            switch (identifier.Name)
            {
                case "Value":
                    return typeof(uint);
                case "TextVisibility":
                    return typeof(SMVisibility);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        #region Constants

        /// <summary>
        /// Shared by XmlElementName and the factory attribute, so it names the element both written
        /// and parsed.
        /// </summary>
        private const string StatusIndicatorName = "StatusIndicator";

        #endregion Constants

        #region IControlModelTypeProvider

        /// <summary>
        /// Gets the control type of this control model.
        /// </summary>
        /// <param name="controlModel">Associated control model.</param>
        /// <returns>The <see cref="NIType"/> of the status indicator.</returns>
        public NIType GetControlType(UIModel controlModel)
        {
            // The argument is not read. Every status indicator reports the same typedef.
            return ControlsTypes.StatusIndicatorTypedef;
        }

        #endregion IControlModelTypeProvider

        #region Xaml Helper

        /// <summary>
        /// A xaml generation helper for <see cref="StatusIndicatorModel"/>.
        /// </summary>
        private sealed class StatusIndicatorXamlHelper : PanelControlXamlGenerationHelper
        {
            /// <summary>
            /// The <see cref="Type"/> of the control this helper is associated with.
            /// </summary>
            /// <value>The <see cref="Type"/> of the control this helper is associated with.</value>
            public override Type ControlType
            {
                // Status indicator models always generate the StatusIndicator control.
                get { return typeof(StatusIndicator); }
            }

            /// <summary>
            /// Whether the control has skins
            /// </summary>
            public override bool HasSkins
            {
                get
                {
                    // No skins are offered for this control.
                    return false;
                }
            }

            /// <summary>
            /// Gets the attribute to be used for the given property.
            /// </summary>
            /// <param name="model">The associated <see cref="UIModel"/>.</param>
            /// <param name="propertyName">The associated <see cref="PropertySymbol"/>.</param>
            /// <returns>
            /// The name of the attribute with namespace if the property maps to an attribute; otherwise
            /// <code>null</code>.
            /// </returns>
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                // Only the two status indicator properties are written as attributes with their
                // default names. Everything else uses the base mapping.
                switch (propertyName.Name)
                {
                    case "Value":
                    case "TextVisibility":
                        return DefaultAttributeName(propertyName);
                }
                return base.AttributeName(model, propertyName);
            }
        }

        #endregion Xaml Helper
    }
}
