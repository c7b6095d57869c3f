// Stands in for the host's unique name helpers: a name that none of the given names has.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace NationalInstruments.Core
{
    public static class UniqueNameHelpers
    {
        /// <summary>The base name if no name has it, else the base name followed by the first free number (" 2", " 3", ...).</summary>
        public static string CreateUniqueName(this IEnumerable<string> existingNames, string baseName)
        {
            var names = new HashSet<string>(existingNames.Where(name => name != null));
            if (!names.Contains(baseName))
            {
                return baseName;
            }

            for (int number = 2; ; number++)
            {
                var candidate = baseName + " " + number.ToString(CultureInfo.InvariantCulture);
                if (!names.Contains(candidate))
                {
                    return candidate;
                }
            }
        }
    }
}
