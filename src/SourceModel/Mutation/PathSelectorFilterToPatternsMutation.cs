/*
 * Turns a semicolon-separated filter list into file patterns by trimming each entry and adding
 * "*." where it is missing. Null input returns null.
 */
using System;
using NationalInstruments.SourceModel.Mutation;
using System.Text;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel.Mutation
{
    internal static class PathSelectorFilterToPatternsMutation
    {
		internal static string FormatFilterAsPatterns(string filter)
        {
            if (filter == null)
            {
                return null;
            }

            StringBuilder formattedPatterns = new StringBuilder();

            string[] filters = filter.Split(';');
            for (int i = 0; i < filters.Length; i++)
            {
                string currentFilter = filters[i].Trim();
                // Example: "txt; *.csv" gives "*.txt;*.csv". An empty entry becomes "*.", so an
                // empty filter string returns "*.".
                if (!currentFilter.StartsWith("*."))
                {
                    formattedPatterns.Append("*.");
                }

                formattedPatterns.Append(currentFilter);

                if (i != filters.Length - 1)
                {
                    formattedPatterns.Append(';');
                }
            }

            return formattedPatterns.ToString();
        }
    }
}
