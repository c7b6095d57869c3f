using System;
using System.Collections.Generic;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Creator class for ProgressBarMinMaxPropertySymbolDataModel
    /// </summary>
    public class ProgressBarMinMaxPropertySymbolModelCreator : PropertySymbolDataModelCreator
    {
        /// <summary>
        /// Constructs a data model.
        /// </summary>
        /// <param name="models">the models for the data model</param>
        /// <param name="property">the property in question</param>
        /// <param name="propertyType">type of the property</param>
        /// <param name="startTransaction">whether or not to start a transaction</param>
        /// <returns>A ProgressBarMinMaxPropertySymbolDataModel.</returns>
        protected override PropertySymbolDataModel ConstructDataModel(IEnumerable<Element> models, PropertySymbol property, Type propertyType, bool startTransaction)
        {
            // Always builds the min/max data model, whatever the property type or transaction
            // flag. This is what applies the Minimum-below-Maximum check to edits.
            return new ProgressBarMinMaxPropertySymbolDataModel(models, property);
        }
    }
}
