using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.DataValues;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using PropertySymbol = NationalInstruments.DynamicProperties.PropertySymbol;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// This class defines the model creator for the Attitude pitch control's PropertySymbol.
    /// </summary>
    public class AttitudePitchPropertySymbolModelCreator : PropertySymbolDataModelCreator
    {
        /// <summary>
        /// Called to construct the data model.
        /// </summary>
        /// <param name="models">The selected source model elements.</param>
        /// <param name="property">The PropertyType being edited.</param>
        /// <returns>The data model to be used by the dialog.</returns>
        protected override PropertySymbolDataModel ConstructDataModel(IEnumerable<Element> models, PropertySymbol property, System.Type propertyType, bool startTransaction)
        {
            // Only the UIModel elements of the selection reach the data model. propertyType and
            // startTransaction are not used here.
            return new AttitudePitchPropertySymbolDataModel(models.OfType<UIModel>(), property);
        }
    }
}
