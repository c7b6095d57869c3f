// Stand-in for the host's source model: elements that own the data type of some of their properties.
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;

namespace NationalInstruments.SourceModel
{
    /// <summary>An element that owns the data type behind some of its properties.</summary>
    public interface IDataTypeReferenceOwner
    {
        NIType GetOwnedDataType(PropertySymbol symbol);

        void SetOwnedDataType(NIType dataType, PropertySymbol symbol);
    }

    /// <summary>Names a type in the source model's symbol tables (the plug-in only imports the name).</summary>
    public sealed class TypeSymbol
    {
    }
}
