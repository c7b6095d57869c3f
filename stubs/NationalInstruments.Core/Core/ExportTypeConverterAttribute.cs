// Stand-in for the host: marks a converter class as the one the runtime uses for a value type.
using System;

namespace NationalInstruments.Core
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ExportTypeConverterAttribute : Attribute
    {
        public ExportTypeConverterAttribute(Type convertedType, string typeName)
        {
            ConvertedType = convertedType;
            TypeName = typeName;
        }

        public Type ConvertedType { get; }

        public string TypeName { get; }
    }
}
