using NationalInstruments.DataTypes;

namespace NationalInstruments.Controls.Design
{
    internal static class ConversionHelper
    {
        /// <summary>
        /// Takes an object and converts it to the newType.
        /// </summary>
        public static object ConvertInstance(object value, System.Type newType)
        {
            // A null value throws here. Only an exact type match is returned unchanged; a subclass
            // of newType still goes through ConvertData.
            if (value.GetType() == newType)
            {
                return value;
            }
            return DataServices.ConvertData(value, PFTypes.TypeToNIType(newType));
        }
    }
}
