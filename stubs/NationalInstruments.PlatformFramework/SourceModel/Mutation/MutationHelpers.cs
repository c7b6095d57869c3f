// Stand-in for the host: picks the saved elements whose registered factory creates a given model type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.SourceModel.Mutation
{
    public static class MutationHelpers
    {
        /// <summary>The elements saved as <paramref name="modelType"/> or a type derived from it.</summary>
        public static IEnumerable<XElement> ElementsOfType(IEnumerable<XElement> elements, Type modelType, ParsedElementFactory factory) =>
            elements.Where(element => factory.GetElementType(element.Name) is Type type && modelType.IsAssignableFrom(type));
    }
}
