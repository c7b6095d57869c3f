// Stand-in for the host's string helpers.
using System;

namespace NationalInstruments
{
    public static class StringExtensions
    {
        public static bool OrdinalStartsWith(this string text, string prefix, bool ignoreCase) =>
            text.StartsWith(prefix, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);

        public static bool OrdinalEndsWith(this string text, string suffix, bool ignoreCase) =>
            text.EndsWith(suffix, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
    }
}
