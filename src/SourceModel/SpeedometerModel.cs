using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Controls.Gauges;
using NationalInstruments.Controls.MocControls;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Rendering;
using NationalInstruments.Controls.TypeGeneration;
using NationalInstruments.Controls.Implementation;
using NationalInstruments.Controls.ImplementationPrimitives;
using NationalInstruments.DynamicProperties;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties.MocAttributes;
using NationalInstruments.PanelCommon;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.SourceModel.Utilities;
using TypeSymbol=NationalInstruments.SourceModel.TypeSymbol;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// The SourceModel for the vehicle speedometer.
    /// </summary>
    public class SpeedometerModel : VehicleNumericControlModel
    {
        #region Symbols
        /// <summary>
        /// The dependent scale visibility property.
        /// </summary>
        public static readonly PropertySymbol DependentScaleVisibilitySymbol = ExposePropertySymbol<SpeedometerModel>(DependentScaleVisibilityName, Visibility.Visible);

        /// <summary>
        /// The warning arc threshold property.
        /// </summary>
        public static readonly PropertySymbol WarningArcThresholdSymbol = ExposePropertySymbol<SpeedometerModel>(WarningArcThresholdName, 0.0);

        /// <summary>
        /// Speedometer Scale Type
        /// </summary>
        public static readonly PropertySymbol ScaleTypeSymbol = ExposePropertySymbol<SpeedometerModel>(ScaleTypeName, SpeedometerScaleType.Mph, EnumObjectPropertySerializer.StaticInstance);
        #endregion

        #region Constructor
        /// <summary>
        /// A protected constructor for this class.
        /// </summary>
        protected SpeedometerModel()
        {
        }
        #endregion

        /// <summary>
        /// The name of the element representing this model.
        /// </summary>
        public override XName XmlElementName
        {
            get
            {
                // Must match the XmlParserFactoryMethod attribute on Create. Both use
                // SpeedometerName, so saved elements load back into this class.
                return XName.Get(SpeedometerName, ControlsXmlNamespaces.ControlsDesignNamespace);
            }
        }

        /// <summary>
        /// Factory method for the speedometer class. Do not call directly. Elements will create you when parsing the model.
        /// </summary>
        /// <remarks>
        /// This is an XmlParserFactoryMethod, and will be called from NationalInstruments.SourceModel.ISourceParser
        /// </remarks>
        /// <param name="info">The info used to create the speedometer.</param>
        /// <returns>The newly created speedometer.</returns>
        [XmlParserFactoryMethod(SpeedometerName, ControlsXmlNamespaces.ControlsDesignNamespace)]
        public static SpeedometerModel Create(IElementCreateInfo info)
        {
            var newInstance = new SpeedometerModel();
            // Initialize applies the parsed element info before the parser receives the instance.
            newInstance.Initialize(info);
            return newInstance;
        }

        /// <summary>
        /// Gets collection of the control parts. A control part is a collection of one or more dynamic properties.
        /// </summary>
        /// <value>
        /// A <see cref="System.Collections.Generic.IEnumerable{PartInformation}"/> containing the available parts.
        /// </value>
        public override IEnumerable<PartInformation> ControlDesignParts
        {
            get 
            {
                // An empty sequence, never null, so the speedometer exposes no design parts.
                return Enumerable.Empty<PartInformation>();
            }
        }

        /// <summary>
        /// Gets or sets the dependent scale visibility property.
        /// </summary>
        /// <value>
        /// The symbol for this property.
        /// </value>
        public Visibility DependentScaleVisibility
        {
            // When no value is stored, this reads the symbol default, Visible.
            get { return ImmediateValueOrDefault<Visibility>(DependentScaleVisibilitySymbol); }
            set { SetOrReplaceImmediateValue(DependentScaleVisibilitySymbol, value); }
        }

        /// <summary>
        /// Gets or sets the warning arc threshold property.
        /// </summary>
        /// <value>
        /// The symbol for this property.
        /// </value>
        public double WarningArcThreshold
        {
            // Any double is stored as given. When unset, it reads 0.0.
            get { return ImmediateValueOrDefault<double>(WarningArcThresholdSymbol); }
            set { SetOrReplaceImmediateValue(WarningArcThresholdSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the scale type property.
        /// </summary>
        /// <value>
        /// The symbol for this property.
        /// </value>
        public SpeedometerScaleType ScaleType
        {
            // Stored through the symbol, which uses EnumObjectPropertySerializer. When unset, it
            // reads Mph.
            get { return ImmediateValueOrDefault<SpeedometerScaleType>(ScaleTypeSymbol); }
            set { SetOrReplaceImmediateValue(ScaleTypeSymbol, value); }
        }

        /// <summary>
        /// Gets the property type.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <returns>
        /// The type of property
        /// </returns>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // These types must match the default values given to the symbols. Other properties are
            // resolved by the base model.
            switch(identifier.Name)
            {
                case DependentScaleVisibilityName:
                    return typeof(Visibility);
                case WarningArcThresholdName:
                    return typeof(double);
                case ScaleTypeName:
                    return typeof(SpeedometerScaleType);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        /// <summary>
        /// Returns the default value for a properties symbol.
        /// </summary>
        /// <param name="identifier">The associated symbol.</param>
        /// <returns>
        /// The value for the symbol if found; otherwise the default of the symbol.
        /// </returns>
        public override object DefaultValue(PropertySymbol identifier)
        {
            // These defaults repeat the ones passed to ExposePropertySymbol, so change both places
            // together or the two kinds of lookup will disagree.
            switch (identifier.Name)
            {
                case DependentScaleVisibilityName:
                    return Visibility.Visible;
                case WarningArcThresholdName:
                    return 0.0;
                case ScaleTypeName:
                    return SpeedometerScaleType.Mph;
                default:
                    return base.DefaultValue(identifier);
            }
        }

        /// <summary>
        /// The <see cref="XamlGenerationHelper"/> that provides information about this <see cref="SpeedometerModel"/> instance.
        /// </summary>
        public override XamlGenerationHelper XamlGenerationHelper
        {
            get
            {
                // A new stateless helper is built on every access.
                return new SpeedometerXamlHelper();
            }
        }

        #region Constants
        /// <summary>
        /// Shared by XmlElementName and the factory attribute. Changing it changes the element name
        /// both written and recognised when loading.
        /// </summary>
        private const string SpeedometerName = "Speedometer";

        /// <summary>
        /// The name of the dependent scale visibility property.
        /// </summary>
        public const string DependentScaleVisibilityName = "DependentScaleVisibility";

        /// <summary>
        /// The name of the warning arc threshold property.
        /// </summary>
        public const string WarningArcThresholdName = "WarningArcThreshold";

        /// <summary>
        /// The name of the scale type property.
        /// </summary>
        public const string ScaleTypeName = "ScaleType";
        #endregion

        #region Xaml Helper
        /// <summary>
        /// Xaml generation provides information for the XAML that represents a <see cref="SpeedometerModel"/> when it is loaded
        /// into a <see cref="PanelContainerControl"/> for rendering or editing.
        /// </summary>
        protected class SpeedometerXamlHelper : VehicleNumericControlXamlHelper
        {
            /// <summary>
            /// The <see cref="Type"/> of the control this helper is associated with.
            /// </summary>
            public override Type ControlType
            {
                get
                {
                    // Speedometer models always generate the Speedometer control.
                    return typeof(Speedometer);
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
                // The three speedometer properties are written as attributes with their default
                // names. Every other property uses the base mapping.
                switch (propertyName.Name)
                {
                    case DependentScaleVisibilityName:
                    case WarningArcThresholdName:
                    case ScaleTypeName:
                        return DefaultAttributeName(propertyName);
                }
                return base.AttributeName(model, propertyName);
            }
        }
        #endregion
    }
}
