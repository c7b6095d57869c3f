// Stand-in for the host: exports a type-id resolver through MEF under the type id it answers for.
using System;
using System.ComponentModel.Composition;

namespace NationalInstruments.DataTypes
{
    /// <summary>Resolves a diagram type id to its type.</summary>
    public interface IDiagramTypeIdResolver
    {
        NIType ResolveType(string typeId);
    }

    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ExportDiagramTypeIdResolverAttribute : ExportAttribute
    {
        public ExportDiagramTypeIdResolverAttribute(string typeId) : base(typeof(IDiagramTypeIdResolver))
        {
            DiagramTypeId = typeId;
        }

        public string DiagramTypeId { get; }
    }
}
