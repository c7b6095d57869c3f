// Stands in for the host: named values of a flags enumeration.
using System;

namespace NationalInstruments.Core
{
    public static class FlagsObject<T>
        where T : struct, Enum
    {
        /// <summary>No flag set.</summary>
        public static T None => default;
    }
}
