// Stand-in for the host: runs an action on each item of a copy, so the action may change the source.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.Restricted
{
    public static class RestrictedEnumerableExtensions
    {
        public static void SafeForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items.ToList())
            {
                action(item);
            }
        }
    }
}
