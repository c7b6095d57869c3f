// Stand-in for the host's small sequence helpers.
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments
{
    public static class EnumerableExtensions
    {
        public static IEnumerable<T> ToEnumerable<T>(this T item)
        {
            yield return item;
        }

        public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T> items) where T : class => items.Where(item => item != null);
    }
}
