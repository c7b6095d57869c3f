using System.Collections.Generic;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.DataValues;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using PropertySymbol = NationalInstruments.DynamicProperties.PropertySymbol;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// This class defines the model creator for the Attitude Roll control's PropertySymbol.
    /// </summary>
    public class AttitudeRollPropertySymbolModelCreator : PropertySymbolDataModelCreator
    {
        /// <summary>
        /// Called to construct the data model.
        /// </summary>
        /// <param name="models">The selected source model elements.</param>
        /// <param name="property">The PropertyType being edited.</param>
        /// <returns>The data model to be used by the dialog.</returns>
        protected override PropertySymbolDataModel ConstructDataModel(IEnumerable<Element> models, PropertySymbol property, System.Type propertyType, bool startTransaction)
        {
            // The whole selection is passed on without filtering by type. propertyType and
            // startTransaction are not used here.
            return new AttitudeRollPropertySymbolDataModel(models, property);
        }
    }
}
