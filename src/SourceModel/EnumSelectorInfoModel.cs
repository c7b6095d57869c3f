/*
 * Models one item of an enum-backed selector, whose value is a UInt16 defaulting to 0. Instances
 * are created by the XML parser through Create. The Xaml helper writes the DisplayValue property
 * itself and passes every other property to the base selector-info helper.
 */
using System.Xml.Linq;
using NationalInstruments.Controls.Design.Html;
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.Design.Xaml;
using NationalInstruments.Controls.SourceModel.Persistence;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.CommonModel;
using NationalInstruments.Controls;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using System.Windows;
using System;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Model that represents an enum info to be used with selectors
    /// </summary>
    public class EnumSelectorInfoModel : SelectorInfoModel, IEnumSelectorInfoModel
    {
        static EnumSelectorInfoModel()
        {
            // For this type, DisplayValue is marked NoDesignBindings.
            DisplayValueSymbol.OverrideMetadataAttributes(
                PropertySymbolAttributes.None,
                PropertySymbolAttributes.NoDesignBindings,
                typeof(EnumSelectorInfoModel));
        }

        /// <summary>
        /// The same name is used by the parser factory attribute and by XmlElementName, so
        /// serialized items round-trip to this class.
        /// </summary>
        private const string EnumSelectorInfoName = "EnumSelectorInfo";

        /// <summary>
        /// ctor
        /// </summary>
        protected EnumSelectorInfoModel()
        {
        }

        /// <inheritdoc />
        public override XName XmlElementName => XName.Get(EnumSelectorInfoName, Mocxml.LVLanguageDesignNamespaceName);

        /// <summary>
        /// Creates an instance of a <see cref="EnumSelectorInfoModel"/>.
        /// </summary>
        [XmlParserFactoryMethod(EnumSelectorInfoName, Mocxml.LVLanguageDesignNamespaceName)]
        public static EnumSelectorInfoModel Create(IElementCreateInfo info)
        {
            // The constructor is protected, so this factory is the public way to obtain an
            // initialized instance.
            var model = new EnumSelectorInfoModel();
            model.Initialize(info);
            return model;
        }

        /// <inheritdoc cref="Element.DefaultValue(PropertySymbol)"/>
        public override object DefaultValue(PropertySymbol identifier)
        {
            switch (identifier.Name)
            {
                // The two defaults agree: ValueType is UInt16, and Value is a boxed ushort 0
                // rather than an int, so the default value has the type it declares.
                case "ValueType":
                    return NITypes.UInt16;
                case ValueName:
                    return (ushort)0;
                default:
                    return base.DefaultValue(identifier);
            }
        }

        /// <inheritdoc />
        public override XamlGenerationHelper XamlGenerationHelper => new EnumSelectorInfoXamlHelper();

        #region XamlGenerationHelper

        /// <summary>
        /// implements <see cref="SelectorInfoXamlHelper"/>.
        /// </summary>
        protected class EnumSelectorInfoXamlHelper : SelectorInfoXamlHelper
        {
            /// <inheritdoc />
            public override void VisitProperty(
                UIModel model,
                PropertySymbol propertySymbol,
                PropertyExpression propertyValue,
                TypelessXamlElement uiElement,
                XamlGenerationContext context)
            {
                // This helper writes properties only for EnumSelectorInfoModel instances. For any
                // other model it adds no attributes.
                if (model is EnumSelectorInfoModel)
                {
                    if (propertySymbol.Name == DisplayValueSymbol.Name)
                    {
                        var prefixedName = AttributeName(model, propertySymbol);

                        var propertyExpression = propertyValue;
                        // The display value is written as its string form, whatever its underlying
                        // type.
                        string valueNameSpace = propertyExpression.CurrentValue.ToString();
                        // append "{}" to the beginning incase it begins with an xml parsing value
                        valueNameSpace = valueNameSpace.Insert(0, "{}");

                        // Prefixing "{}" is the XAML escape, so a text such as "{Red}" is taken
                        // literally and not parsed as a markup extension.
                        uiElement.AttributePropertyValues.Add(prefixedName, valueNameSpace);
                    }
                    else
                    {
                        base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                    }
                }
            }
        }

        #endregion
    }
}
