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
    }
}
