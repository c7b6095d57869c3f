// Stand-in for the host: marks a class as the converter (to and from NI types) of a .NET type,
// exported under a name.
using System;

namespace NationalInstruments.Core
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ExportTypeConverterAttribute : Attribute
    {
        public ExportTypeConverterAttribute(Type convertedType, string name)
        {
            ConvertedType = convertedType;
            Name = name;
        }

        public Type ConvertedType { get; }

        public string Name { get; }
    }
}
