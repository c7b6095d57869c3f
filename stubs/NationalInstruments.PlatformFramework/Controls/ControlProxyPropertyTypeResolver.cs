// Stand-in for the host: the base of the control-proxy type-id resolvers.
using NationalInstruments.DataTypes;

namespace NationalInstruments.Controls
{
    public class ControlProxyPropertyTypeResolver : IDiagramTypeIdResolver
    {
        /// <summary>The base knows no type ids: anything not resolved by a derived class is Unset.</summary>
        public virtual NIType ResolveType(string typeId) => NIType.Unset;
    }
}
