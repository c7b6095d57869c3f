/*
 * Hands out names of the form "prefix N" that avoid a set of used names, compared without regard
 * to case, plus a per-call ignore list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace NationalInstruments.Restricted.Controls.SourceModel
{
    public sealed class UniqueNameProvider
    {
        private readonly HashSet<string> _usedNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public void AddNames(IEnumerable<string> names)
        {
            _usedNames.UnionWith(names.WhereNotNull());
        }

        /// <summary>
        /// Only names that begin with the prefix are counted. Example: with "Plot 1" and "Plot 2"
        /// used, the search starts at 3 and returns "Plot 3". If only "Plot 5" is used, the search
        /// starts at 2 and returns "Plot 2".
        /// </summary>
        public string GetName(string prefix, IEnumerable<string> ignore)
        {
            var allNames = new HashSet<string>(_usedNames, StringComparer.OrdinalIgnoreCase);
            allNames.UnionWith(ignore.WhereNotNull());
            allNames.RemoveWhere(ignored => !ignored.OrdinalStartsWith(prefix, true));

            int startSet = allNames.Count + 1;
            // The count makes the range end exactly at int.MaxValue, so start + count - 1 cannot
            // overflow.
            int count = int.MaxValue - startSet + 1;
            prefix = prefix.Trim() + " ";
            return Enumerable.Range(startSet, count)
                .Select(i => prefix + i.ToString(CultureInfo.InvariantCulture))
                .Except(allNames)
                .First();
        }

        public void RemoveName(string name)
        {
            if (name != null)
            {
                _usedNames.Remove(name);
            }
        }
    }
}
