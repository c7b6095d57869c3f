// Stand-in for the host's data values: a cluster value, its fields in order, each with a name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.DataValues
{
    /// <summary>A cluster value: its fields, in order.</summary>
    public interface ICluster
    {
        IReadOnlyList<string> FieldNames { get; }

        object this[int index] { get; }
    }

    /// <summary>A cluster value made of names and values given together.</summary>
    public sealed class DynamicCluster : ICluster
    {
        private readonly object[] _values;

        public DynamicCluster(string[] fieldNames, object[] values)
        {
            if (fieldNames.Length != values.Length)
            {
                throw new ArgumentException("A cluster needs one value per field name.");
            }
            FieldNames = fieldNames.ToArray();
            _values = values.ToArray();
        }

        public IReadOnlyList<string> FieldNames { get; }

        public object this[int index] => _values[index];

        public override string ToString() => "{" + string.Join(", ", FieldNames.Select((name, i) => name + "=" + _values[i])) + "}";
    }
}
