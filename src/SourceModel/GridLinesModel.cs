using System;
using System.Xml.Linq;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// The model for the GridLines class.
    /// </summary>
    public class GridLinesModel : UIModel, IXamlGeneratorProvider
    {
        /// <summary>The name used in the file format for grid lines.</summary>
        public const string GridLinesName = "GridLines";
        /// <summary>Name for Visibility property.</summary>
        public const string VisibilityName = "Visibility";

        /// <summary>PropertySymbol for Visibility property.</summary>
        public static readonly PropertySymbol VisibilitySymbol = ExposePropertySymbol<GridLinesModel>(VisibilityName, SMVisibility.Visible);
        /// <summary>PropertySymbol for Color property.</summary>
        public static readonly PropertySymbol ColorSymbol = ExposePropertySymbol<GridLinesModel>("Color", new SMColor(0x40,0,0,0xB0));

        /// <summary>
        /// One helper is shared by every instance. It has no fields, so it holds no per-model
        /// state.
        /// </summary>
        private static GridLinesXamlGenerationHelper _xamlGenerator = new GridLinesXamlGenerationHelper();

        /// <summary>
        /// Protected constructor makes this uncreatable through new operator.
        /// </summary>
        protected GridLinesModel()
        {
        }

        #region Visual Model overrides

        /// <summary>
        /// Property Default Value overrides to customize the value of Visibility property
        /// when being serialized.
        /// </summary>
        /// <param name="identifier">Property to get the default value.</param>
        /// <returns>Default value of property specified by identifier.</returns>
        public override object DefaultValue(PropertySymbol identifier)
        {
            // Returns Visible, matching the default given to VisibilitySymbol, so a serialized
            // value equal to Visible is treated as the default.
            if(identifier.Name == VisibilityName)
            {
                return SMVisibility.Visible;
            }

            return base.DefaultValue(identifier);
        }

        /// <summary>
        /// Return type of the property specified by identifier.
        /// </summary>
        /// <param name="identifier">Property to return type of.</param>
        /// <returns>Type of the property specified by identifier.</returns>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Only Visibility and Color have a type here. Any other property is answered by the
            // base class.
            switch(identifier.Name)
            {
                case VisibilityName:
                    return typeof(SMVisibility);
                case "Color":
                    return typeof(SMColor);
            }

            return base.GetPropertyType(identifier);
        }
        #endregion Visual Model overrides

        #region Properties

        /// <summary>
        /// Gets or sets the value for Visibility.
        /// </summary>
        public SMVisibility Visibility
        {
            // When no immediate value is set, this falls back to DefaultValue, which is Visible.
            get { return ImmediateValueOrDefault<SMVisibility>(VisibilitySymbol); }
            set { SetOrReplaceImmediateValue(VisibilitySymbol, value); }
        }

        /// <summary>
        /// Gets or sets the value for Color.
        /// </summary>
        public SMColor Color
        {
            get { return ImmediateValueOrDefault<SMColor>(ColorSymbol); }
            set { SetOrReplaceImmediateValue(ColorSymbol, value); }
        }

        #endregion Properties

        #region IPersistFile functions

        /// <summary>
        /// Creates a GridLinesModel.
        /// </summary>
        /// <param name="info">Information used to Initialize the element.</param>
        /// <returns>New instance of GridLinesModel.</returns>
        [XmlParserFactoryMethod(GridLinesName, GraphModelsDesign.XmlNamespaceName)]
        public static GridLinesModel Create(IElementCreateInfo info)
        {
            // The constructor is protected, so outside subclasses this factory is the only way to
            // create the model, and it initializes the model from the element info.
            GridLinesModel gridLines = new GridLinesModel();
            gridLines.Initialize(info);
            return gridLines;
        }

        /// <summary>
        /// Gets the xml element name of this model.
        /// </summary>
        public override XName XmlElementName
        {
            get
            {
                // Must match the name in the XmlParserFactoryMethod attribute, or saved grid lines
                // cannot be read back.
                return XName.Get(GridLinesName, GraphModelsDesign.XmlNamespaceName);
            }
        }
        #endregion IPersistFile functions

        #region Documentation

        /// <summary>
        /// Gets the documentation object.
        /// </summary>
        /// <returns>A documentation object.</returns>
        protected override IDocumentation CreateDocumentation()
        {
            return new Documentation(base.CreateDocumentation())
                           {
                               Name = LocalizedStrings.GridLinesModel_Name
                           };
        }

        #endregion

        #region IXamlGeneratorProvider Members

        /// <summary>
        /// Gets the XAML generator for this model.
        /// </summary>
        public XamlGenerationHelper XamlGenerationHelper
        {
            get { return _xamlGenerator; }
        }

        private sealed class GridLinesXamlGenerationHelper : PanelControlXamlGenerationHelper
        {
            /// <summary>
            /// Gets the ControlType associated with this generation helper.
            /// </summary>
            public override Type ControlType
            {
                get
                {
                    return typeof(GridLines);
                }
            }

            /// <summary>
            /// Indicates whether the Control associated with this generation helper has different
            /// skin options.
            /// </summary>
            public override bool HasSkins
            {
                get
                {
                    return false;
                }
            }

            /// <summary>
            /// Gets the NameWithNamespace to be used for the specified property for the specified model.
            /// </summary>
            /// <param name="model">The model being described.</param>
            /// <param name="propertyName">The identifier of the property or command being described.</param>
            /// <returns>NameWithNamespace to be used for specified property for the specified model</returns>
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                // Visibility always becomes a plain attribute name. Other properties use the base
                // naming rules.
                if(propertyName.Name == VisibilityName)
                {
                    // Has to be an attribute since this is a ValueType and not a UIElement
                     return DefaultAttributeName(propertyName);
                }

                return base.AttributeName(model, propertyName);
            }

            /// <summary>
            /// Visit a value property and make any necessary alterations to the generated XAML.
            /// </summary>
            /// <param name="model">The model to which the property belongs.</param>
            /// <param name="propertySymbol">An identifier for the property.</param>
            /// <param name="propertyValue">The value of the property.</param>
            /// <param name="uiElement">The element created by this generation helper.</param>
            /// <param name="context">The context in which generation is taking place.</param>
            public override void VisitProperty(
                UIModel model,
                PropertySymbol propertySymbol,
                PropertyExpression propertyValue,
                TypelessXamlElement uiElement,
                XamlGenerationContext context)
            {
                // Visibility is written directly as an attribute from its current value, bypassing
                // the base visit. All other properties go through the base.
                if(propertySymbol.Name == VisibilityName)
                {
                    NameWithNamespace nameWithNs = AttributeName(model, propertySymbol);
                    uiElement.AttributePropertyValues.Add(nameWithNs, propertyValue.CurrentValue);
                }
                else
                {
                    base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                }
            }
        }

        #endregion
    }
}
