// Stand-in for the host: makes a sequence of one item; finds an item, or its index, by a condition.
using System;
using System.Collections.Generic;

namespace NationalInstruments
{
    public static class EnumerableHelper
    {
        public static IEnumerable<T> ToEnumerable<T>(T item)
        {
            yield return item;
        }

        /// <summary>The index of the first item that meets the condition; -1 when none does.</summary>
        public static int IndexOf<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            int index = 0;
            foreach (var item in items)
            {
                if (predicate(item))
                {
                    return index;
                }

                index++;
            }

            return -1;
        }

        /// <summary>The first item that meets the condition; default when none does.</summary>
        public static T Find<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            foreach (var item in items)
            {
                if (predicate(item))
                {
                    return item;
                }
            }

            return default;
        }
    }
}
