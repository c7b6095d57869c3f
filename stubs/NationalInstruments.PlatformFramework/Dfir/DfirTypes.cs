// Stand-in for the host's diagram types.
using NationalInstruments.DataTypes;

namespace NationalInstruments.Dfir
{
    public static class DfirTypes
    {
        public static readonly NIType VIReference = NITypes.Factory.DefineRefnum("VIReference");
    }
}
