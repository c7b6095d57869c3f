using System;
using System.Xml.Linq;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.DynamicProperties;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Represents a ComboboxSelectorInfo source model.
    /// </summary>
    public class ComboBoxSelectorInfoModel : SelectorInfoModel, IComboBoxSelectorInfoModel
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxSelectorInfoModel" /> class.
        /// Constructor to create a new ComboBox with the default properties.
        /// </summary>
        protected ComboBoxSelectorInfoModel() : base()
        {
        }
        #endregion

        #region Xml

        /// <summary>
        /// The element name in XmlElementName and in the factory attribute both come from this
        /// constant, so saved files parse back into this type.
        /// </summary>
        private const string ComboboxSelectorInfoName = "ComboboxSelectorInfo";
        /// <summary>
        /// Gets the XML element name.
        /// </summary>
        /// <value>
        /// The XML name of the element.
        /// </value>
        public override XName XmlElementName => XName.Get(ComboboxSelectorInfoName, SourceModelExtensions.LVDesignNamespace);

        /// <summary>
        /// Creates an instance of the <see cref="ComboBoxSelectorInfoModel"/> class.
        /// </summary>
        /// <param name="info">The <see cref="IElementCreateInfo" /> to use to initialize this element.</param>
        /// <returns>
        /// A new instance of the <see cref="ComboBoxSelectorInfoModel" /> class.
        /// </returns>
        [XmlParserFactoryMethod(ComboboxSelectorInfoName, SourceModelExtensions.LVDesignNamespace)]
        public static new ComboBoxSelectorInfoModel Create(IElementCreateInfo info)
        {
            // The constructor is protected, so the XML parser creates instances through this
            // factory; Initialize must run before the model is returned.
            var model = new ComboBoxSelectorInfoModel();
            model.Initialize(info);
            return model;
        }
        #endregion

        /// <summary>
        /// Gets the default value for the specified property.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <returns>
        /// The default value for the specified property.
        /// </returns>
        public override object DefaultValue(PropertySymbol identifier)
        {
            switch (identifier.Name)
            {
                // DisplayValue and Value default to an empty string instead of the base default.
                // Keep this list in step with GetPropertyType.
                case (nameof(DisplayValue)):
                case (nameof(Value)):
                    return string.Empty;
            }
            return base.DefaultValue(identifier);
        }

        /// <summary>Gets the type of the property.</summary>
        /// <param name="identifier">The identifier.</param>
        /// <returns>
        /// The <see cref="System.Type" /> for the specified property.
        /// </returns>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            switch (identifier.Name)
            {
                // These must match the string defaults in DefaultValue, or the property reports a
                // type its default value does not have.
                case (nameof(DisplayValue)):
                case (nameof(Value)):
                    return typeof(string);
            }
            return base.GetPropertyType(identifier);
        }
    }
}
