// Stands in for the host's value class model: a panel element that shows a value of a class type.
using NationalInstruments.SourceModel;

namespace NationalInstruments.MocCommon.SourceModel
{
    /// <summary>A panel element showing a value of a class type.</summary>
    public class ValueClassModel : UIModel
    {
    }
}
