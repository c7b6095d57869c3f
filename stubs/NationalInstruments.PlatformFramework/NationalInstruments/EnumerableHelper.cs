// Stand-in for the host: makes a sequence of one item.
using System.Collections.Generic;

namespace NationalInstruments
{
    public static class EnumerableHelper
    {
        public static IEnumerable<T> ToEnumerable<T>(T item)
        {
            yield return item;
        }

        /// <summary>The items of both sequences paired in order (first as Key, second as Value), as many pairs as the shorter sequence has items.</summary>
        public static IEnumerable<KeyValuePair<TFirst, TSecond>> Zip<TFirst, TSecond>(IEnumerable<TFirst> first, IEnumerable<TSecond> second)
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
    }
}
