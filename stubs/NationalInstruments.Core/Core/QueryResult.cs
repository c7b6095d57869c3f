// Stand-in for the host: the answer to a service query, holding the services found (none, one or more).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.Core
{
    public struct QueryResult<T> : IEnumerable<T>
    {
        private readonly T[] _items;

        /// <summary>A result holding <paramref name="item"/>; a null item gives an empty result.</summary>
        public QueryResult(T item)
        {
            _items = item == null ? new T[0] : new[] { item };
        }

        public QueryResult(IEnumerable<T> items)
        {
            _items = items.Where(item => item != null).ToArray();
        }

        public static QueryResult<T> Empty => new QueryResult<T>(Enumerable.Empty<T>());

        public bool IsEmpty => _items == null || _items.Length == 0;

        /// <summary>The first service found; the default (null) when none was.</summary>
        public T FirstOrDefault() => IsEmpty ? default(T) : _items[0];

        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)(_items ?? new T[0])).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
