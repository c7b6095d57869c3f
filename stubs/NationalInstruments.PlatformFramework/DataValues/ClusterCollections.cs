// Stand-in for the host: data values that copy themselves, and a collection of cluster rows (the
// items of a data grid) whose rows are read and written through indexing clusters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.DataValues
{
    /// <summary>A value that can make a deep copy of itself.</summary>
    public interface IDeepCopyData
    {
        object DeepCopy();
    }

    /// <summary>A fixed number of cluster rows; a row is unset (null) until a cluster is set there.</summary>
    public sealed class ClusterFieldCollection : IList<ICluster>
    {
        private readonly DynamicCluster[] _rows;

        public ClusterFieldCollection(int count)
        {
            _rows = new DynamicCluster[count];
        }

        /// <summary>Stores a copy of <paramref name="cluster"/>'s names and values as row <paramref name="index"/>.</summary>
        public void SetCluster(int index, ICluster cluster)
        {
            _rows[index] = cluster == null ? null : new DynamicCluster(cluster.FieldNames, cluster.FieldValues);
        }

        /// <summary>Row <paramref name="index"/> as a cluster that reads and writes the collection; null when the row is unset.</summary>
        public IndexingCluster GetCluster(int index) => _rows[index] == null ? null : new IndexingCluster(this, index);

        internal DynamicCluster Row(int index) => _rows[index];

        public ICluster this[int index]
        {
            get => GetCluster(index);
            set => SetCluster(index, value);
        }

        public int Count => _rows.Length;

        public bool IsReadOnly => true;

        public int IndexOf(ICluster item)
        {
            for (int i = 0; i < _rows.Length; i++)
            {
                if (Equals(_rows[i], item as DynamicCluster ?? (item == null ? null : new DynamicCluster(item.FieldNames, item.FieldValues))))
                {
                    return i;
                }
            }
            return -1;
        }

        public bool Contains(ICluster item) => IndexOf(item) >= 0;

        public void CopyTo(ICluster[] array, int arrayIndex)
        {
            for (int i = 0; i < _rows.Length; i++)
            {
                array[arrayIndex + i] = GetCluster(i);
            }
        }

        public IEnumerator<ICluster> GetEnumerator() => Enumerable.Range(0, _rows.Length).Select(i => (ICluster)GetCluster(i)).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Add(ICluster item) => throw new NotSupportedException("The collection has a fixed number of rows.");

        public void Insert(int index, ICluster item) => throw new NotSupportedException("The collection has a fixed number of rows.");

        public bool Remove(ICluster item) => throw new NotSupportedException("The collection has a fixed number of rows.");

        public void RemoveAt(int index) => throw new NotSupportedException("The collection has a fixed number of rows.");

        public void Clear() => throw new NotSupportedException("The collection has a fixed number of rows.");

        public override string ToString() => "[" + string.Join(", ", _rows.Select(row => row?.ToString() ?? "null")) + "]";
    }

    /// <summary>One row of a cluster collection, read and written in place.</summary>
    public sealed class IndexingCluster : ICluster, IDeepCopyData
    {
        private readonly ClusterFieldCollection _collection;
        private readonly int _index;

        internal IndexingCluster(ClusterFieldCollection collection, int index)
        {
            _collection = collection;
            _index = index;
        }

        private DynamicCluster Row => _collection.Row(_index);

        public IReadOnlyList<string> FieldNames => Row.FieldNames;

        public IReadOnlyList<object> FieldValues => Row.FieldValues;

        public int Count => Row.Count;

        public object this[string fieldName] => Row[fieldName];

        public object this[int index]
        {
            get => Row[index];
            set => Row[index] = value;
        }

        /// <summary>A cluster of its own with the row's names and values.</summary>
        public object DeepCopy() => Row.DeepCopy();

        public override bool Equals(object obj) => obj is ICluster other && FieldNames.SequenceEqual(other.FieldNames) && FieldValues.SequenceEqual(other.FieldValues);

        public override int GetHashCode() => Row.GetHashCode();

        public override string ToString() => Row.ToString();
    }
}
