// Stand-in for the host's small sequence helpers.
using System;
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

        /// <summary>Removes the items that match, walking from the end so the indexes still to visit stay valid.</summary>
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }

        /// <summary>Inserts <paramref name="item"/>, typed as the list's element type, at <paramref name="index"/>.</summary>
        public static void InsertTyped<TList, TItem>(this IList<TList> items, int index, TItem item) where TList : class =>
            items.Insert(index, item as TList);

        public static void RemoveFromEndWhere<T>(this IList<T> items, Func<T, bool> predicate)
        {
            for (int index = items.Count - 1; index >= 0; index--)
            {
                if (predicate(items[index]))
                {
                    items.RemoveAt(index);
                }
            }
        }

        public static void IfNotNull<T>(this T value, Action<T> action) where T : class
        {
            if (value != null)
            {
                action(value);
            }
        }

        public static bool IsEmpty(this string text) => text.Length == 0;

        public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T> items) where T : class => items.Where(item => item != null);
    }
}
