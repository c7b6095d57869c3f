// Stand-in for the host: marks a converter that the host finds through MEF to turn values of a type
// into strings and back.
using System;
using System.ComponentModel.Composition;

namespace NationalInstruments.Core
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ExportTypeConverterAttribute : ExportAttribute
    {
        public ExportTypeConverterAttribute(Type convertedType, string typeName)
            : base(typeof(object))
        {
            ConvertedType = convertedType;
            TypeName = typeName;
        }

        public Type ConvertedType { get; }

        public string TypeName { get; }
    }
}
