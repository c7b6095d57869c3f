using System.Collections.Generic;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The property-pane data model of a numeric control's interval (increment) property over the selected elements.
    /// </summary>
    public class IntervalPropertySymbolDataModel : PropertySymbolDataModel
    {
        private static readonly PropertySymbolDataModelCreator _creator = new IntervalPropertySymbolDataModelCreator();

        /// <summary>
        /// Gets the property symbol data model creator for IntervalPropertySymbolDataModels.
        /// </summary>
        /// <returns>The model creator</returns>
        public static PropertySymbolDataModelCreator GetCreator()
        {
            return _creator;
        }

        /// <summary>
        /// Constructs the data model for the given elements and property symbol.
        /// </summary>
        /// <param name="models">The elements.</param>
        /// <param name="property">The property symbol.</param>
        public IntervalPropertySymbolDataModel(IEnumerable<Element> models, PropertySymbol property)
            : base(models, property)
        {
        }

        private sealed class IntervalPropertySymbolDataModelCreator : PropertySymbolDataModelCreator
        {
            protected override PropertySymbolDataModel ConstructDataModel(IEnumerable<Element> models, PropertySymbol property, System.Type propertyType, bool startTransaction) =>
                new IntervalPropertySymbolDataModel(models, property);
        }
    }
}
