using System;
using System.ComponentModel;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using NationalInstruments.Shell;
using System.Linq;
using System.Collections.Generic;
using NationalInstruments.Controls.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Creator class for <see cref="PropertySymbolDataItemModel"/>.
    /// </summary>
    public class PropertySymbolDataItemCurrentValueModelCreator : PropertySymbolDataModelCreator
    {
        /// <summary>
        /// Constructs a data model.
        /// </summary>
        /// <param name="models">the models for the data model.</param>
        /// <param name="property">the property in question.</param>
        /// <param name="propertyType">type of the property.</param>
        /// <param name="startTransaction">whether or not to start a transaction.</param>
        /// <returns>A <see cref="PropertySymbolDataItemModel"/>.</returns>
        protected override PropertySymbolDataModel ConstructDataModel(IEnumerable<Element> models, PropertySymbol property, Type propertyType, bool startTransaction)
        {
            // Same as PropertySymbolDataItemModelCreator, except that true also resets each
            // model's current value to the default it has just set.
            return new PropertySymbolDataItemModel(models.OfType<UIModel>(), property, true);
        }

        /// <inheritdoc/>
        public override PropertySymbolDataModel AttemptToCreate(IEnumerable<Element> models, PropertySymbol property, PropertyChangedEventHandler handler, bool startTransaction)
        {
            // Always constructs the model directly: the change handler is dropped and no property
            // type is passed.
            return ConstructDataModel(models, property, null, startTransaction);
        }
    }
}
