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

        /// <summary>The items followed by <paramref name="item"/>.</summary>
        public static IEnumerable<T> Append<T>(IEnumerable<T> items, T item)
        {
            foreach (var each in items)
            {
                yield return each;
            }
            yield return item;
        }

        /// <summary>The items of both sequences paired in order (first as Key, second as Value), as many pairs as the shorter sequence has items.</summary>
        public static IEnumerable<KeyValuePair<TFirst, TSecond>> Zip<TFirst, TSecond>(this IEnumerable<TFirst> first, IEnumerable<TSecond> second)
        {
            using (var firstItems = first.GetEnumerator())
            using (var secondItems = second.GetEnumerator())
            {
                while (firstItems.MoveNext() && secondItems.MoveNext())
                {
                    yield return new KeyValuePair<TFirst, TSecond>(firstItems.Current, secondItems.Current);
                }
            }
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
