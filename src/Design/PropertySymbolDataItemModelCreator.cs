using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Creator class for <see cref="PropertySymbolDataItemModel"/>.
    /// </summary>
    public class PropertySymbolDataItemModelCreator : PropertySymbolDataModelCreator
    {
        /// <summary>
        /// Constructs a data model.
        /// </summary>
        /// <param name="models">the models for the data model.</param>
        /// <param name="property">the property in question.</param>
        /// <param name="propertyType">type of the property.</param>
        /// <param name="startTransaction">whether or not to start a transaction.</param>
        /// <returns>A <see cref="Controls.Design.PropertySymbolDataItemModel"/>.</returns>
        protected override PropertySymbolDataModel ConstructDataModel(IEnumerable<Element> models, PropertySymbol property, Type propertyType, bool startTransaction)
        {
            // Elements that are not UIModels are filtered out silently. The false flag edits only
            // the default and leaves the current value unchanged.
            return new PropertySymbolDataItemModel(models.OfType<UIModel>(), property, false); // dont change current value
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
