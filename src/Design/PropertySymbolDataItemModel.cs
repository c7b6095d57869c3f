using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Controls.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Creates PropertySymbolDataModels.
    /// </summary>
    public class PropertySymbolDataItemModel : UIModelPropertySymbolDataModel
    {
        private readonly bool _clearCurrentValue;
        private static readonly PropertySymbolDataItemModelCreator _creator = new PropertySymbolDataItemModelCreator();

        private static readonly PropertySymbolDataItemCurrentValueModelCreator _currentCreator = new PropertySymbolDataItemCurrentValueModelCreator();

        /// <summary>
        /// Returns a instance of a creator class that has one method which creates a new PropertySymbolDataModelCreator
        /// that allows you to get and set extended property data.
        /// </summary>
        /// <returns>Instance of a PropertySymbolDataModelCreator.</returns>
        public static PropertySymbolDataModelCreator GetCreator()
        {
            return _creator;
        }

        /// <summary>
        /// Returns a instance of a creator class that has one method which creates a new PropertySymbolDataModelCreator
        /// that allows you to get and set extended property data. After get or set it clears the current value
        /// so "Default Value" will do the right thing.
        /// </summary>
        /// <returns>
        /// Instance of a PropertySymbolDataModelCreator.
        /// </returns>
        public static PropertySymbolDataModelCreator GetCurrentAndDefaultCreator()
        {
           return _currentCreator;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="models">the models from wich to grab data.</param>
        /// <param name="property">the property in question.</param>
        /// <param name="clearCurrentValue">if true, set <see cref="NationalInstruments.Controls.Design.PropertySymbolDataItemModel"/> to clear the current value so that "Default Value" will do the right thing.</param>
        public PropertySymbolDataItemModel(IEnumerable<UIModel> models, PropertySymbol property, bool clearCurrentValue)
            : base(models, property)
        {
            // Observing both default-value names lets the editor refresh when a default changes
            // outside this data model.
            AddObservedProperty("DefaultElementValue");
            AddObservedProperty("DefaultValue");
            // Each provider reports its default value changes back to this data model. Models
            // without a provider are skipped.
            foreach (IDefaultValueProvider provider in models.Select(m => m.GetDefaultValueProvider()))
            {
                if (provider != null)
                    provider.RegisterForDefaultValueChanges(this);
            }

            _clearCurrentValue = clearCurrentValue;
        }

        /// <summary>
        /// Sets the property value on a model.
        /// </summary>
        /// <param name="model">the model to set.</param>
        /// <param name="value">the value to set.</param>
        protected override void SetValueOnOneElement(Element model, object value)
        {
            IDefaultValueProvider provider = (model as UIModel).GetDefaultValueProvider();
            if (provider != null)
            {
                // The default is written before any reset, so ResetToDefault sets the current
                // value to the new default.
                provider.DefaultValue = value;

                if (_clearCurrentValue)
                {
                    provider.ResetToDefault();
                }
            }
        }

        /// <summary>
        /// Gets the property value on a model.
        /// </summary>
        /// <param name="model">the model to get the property from.</param>
        /// <returns>The property value.</returns>
        protected override object GetValueOnOneElement(Element model)
        {
            // A model without a default value provider reads as null.
            IDefaultValueProvider provider = (model as UIModel).GetDefaultValueProvider();
            if (provider != null)
            {
                return provider.DefaultValue;
            }

            return null;
        }
    }
}
