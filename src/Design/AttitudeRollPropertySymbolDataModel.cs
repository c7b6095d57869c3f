using System.Collections.Generic;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.DataValues;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using PropertySymbol = NationalInstruments.DynamicProperties.PropertySymbol;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// This class defines the Data Model object for the AttitudeRollPropertyType
    /// </summary>
    public class AttitudeRollPropertySymbolDataModel : UIModelPropertySymbolDataModel
    {
        /// <summary>
        /// Data model creator for the attitude roll Property Symbol.
        /// </summary>
        private static readonly AttitudeRollPropertySymbolModelCreator _creator = new AttitudeRollPropertySymbolModelCreator();

        /// <summary>
        /// Returns the creator for the attitude roll property symbol
        /// </summary>
        /// <returns>The creator</returns>
        public static PropertySymbolDataModelCreator GetCreator()
        {
            return _creator;
        }

        public AttitudeRollPropertySymbolDataModel(IEnumerable<Element> models, PropertySymbol property)
            : base(models, property)
        {
        }

        /// <summary>
        /// Roll is index 0 of the Roll, Pitch cluster.
        /// </summary>
        protected override object GetValueOnOneElement(Element model)
        {
            var attitudeModel = model as AttitudeModel;

            return attitudeModel.Value[0];
        }

        /// <summary>
        /// The cluster is rebuilt and assigned as a whole instead of being edited in place. It
        /// keeps pitch from index 1 and the field order Roll, Pitch.
        /// </summary>
        protected override void SetValueOnOneElement(Element model, object value)
        {
            var attitudeModel = model as AttitudeModel;

            attitudeModel.Value = new DynamicCluster(new[] { "Roll", "Pitch" }, 
                                                     new[] { value, attitudeModel.Value[1] });
        }
    }
}
