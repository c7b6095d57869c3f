using System.Collections.Generic;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.DataValues;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using PropertySymbol = NationalInstruments.DynamicProperties.PropertySymbol;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// This class defines the Data Model object for the AttitudePitchPropertyType
    /// </summary>
    public class AttitudePitchPropertySymbolDataModel : UIModelPropertySymbolDataModel
    {
        /// <summary>
        /// Data model creator for the attitude pitch Property Symbol.
        /// </summary>
        private static readonly AttitudePitchPropertySymbolModelCreator _creator = new AttitudePitchPropertySymbolModelCreator();

        /// <summary>
        /// Returns the creator for the attitude pitch property symbol
        /// </summary>
        /// <returns>The creator</returns>
        public static PropertySymbolDataModelCreator GetCreator()
        {
            return _creator;
        }

        public AttitudePitchPropertySymbolDataModel(IEnumerable<UIModel> models, PropertySymbol property)
            : base(models, property)
        {
        }

        /// <summary>
        /// Pitch is index 1 of the Roll, Pitch cluster.
        /// </summary>
        protected override object GetValueOnOneElement(Element model)
        {
            var attitudeModel = model as AttitudeModel;

            return attitudeModel.Value[1];
        }

        /// <summary>
        /// The cluster is rebuilt and assigned as a whole instead of being edited in place. It
        /// keeps roll from index 0 and the field order Roll, Pitch.
        /// </summary>
        protected override void SetValueOnOneElement(Element model, object value)
        {
            var attitudeModel = model as AttitudeModel;

            attitudeModel.Value = new DynamicCluster(new[] { "Roll", "Pitch" }, 
                                                     new[] { attitudeModel.Value[0], value });
        }
    }
}
