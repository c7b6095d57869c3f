// Stand-in for the host's runtime tables: the width of a data column and the height of a table row,
// the converter that writes a dictionary of them by index, and the context a container gives to the
// models placed in it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls
{
    public enum DataViewerLengthUnitType
    {
        Auto,
        Pixel,
        Star
    }

    /// <summary>The width of a data column: pixels, a share of the rest (star) or automatic.</summary>
    [TypeConverter(typeof(DataViewerLengthConverter))]
    public partial struct DataViewerLength : IEquatable<DataViewerLength>
    {
        public DataViewerLength(double value)
            : this(value, DataViewerLengthUnitType.Pixel)
        {
        }

        public DataViewerLength(double value, DataViewerLengthUnitType unitType)
        {
            Value = value;
            UnitType = unitType;
        }

        public double Value { get; }

        public DataViewerLengthUnitType UnitType { get; }

        public bool Equals(DataViewerLength other) => Value.Equals(other.Value) && UnitType == other.UnitType;

        public override bool Equals(object obj) => obj is DataViewerLength other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(Value, UnitType);

        public static bool operator ==(DataViewerLength left, DataViewerLength right) => left.Equals(right);

        public static bool operator !=(DataViewerLength left, DataViewerLength right) => !left.Equals(right);

        /// <summary>"Auto", "2*" or "40".</summary>
        public override string ToString()
        {
            switch (UnitType)
            {
                case DataViewerLengthUnitType.Auto:
                    return "Auto";
                case DataViewerLengthUnitType.Star:
                    return Value.ToString(CultureInfo.InvariantCulture) + "*";
                default:
                    return Value.ToString(CultureInfo.InvariantCulture);
            }
        }

        public static DataViewerLength Parse(string text)
        {
            text = text.Trim();
            if (string.Equals(text, "Auto", StringComparison.OrdinalIgnoreCase))
            {
                return new DataViewerLength(1.0, DataViewerLengthUnitType.Auto);
            }
            if (text.EndsWith("*", StringComparison.Ordinal))
            {
                var share = text.Length == 1 ? 1.0 : double.Parse(text.Substring(0, text.Length - 1), CultureInfo.InvariantCulture);
                return new DataViewerLength(share, DataViewerLengthUnitType.Star);
            }
            return new DataViewerLength(double.Parse(text, CultureInfo.InvariantCulture));
        }
    }

    public sealed class DataViewerLengthConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) => DataViewerLength.Parse((string)value);
    }
}

namespace NationalInstruments.Controls.Primitives.Tables
{
    /// <summary>The height of a table row, in pixels.</summary>
    [TypeConverter(typeof(CellLengthConverter))]
    public struct CellLength : IEquatable<CellLength>
    {
        public CellLength(double value)
        {
            Value = value;
        }

        public double Value { get; }

        public bool Equals(CellLength other) => Value.Equals(other.Value);

        public override bool Equals(object obj) => obj is CellLength other && Equals(other);

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Value.ToString(CultureInfo.InvariantCulture);
    }

    public sealed class CellLengthConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) =>
            new CellLength(double.Parse((string)value, CultureInfo.InvariantCulture));
    }
}

namespace NationalInstruments.Controls.Converters
{
    /// <summary>Writes a dictionary keyed by index as "index:value,index:value" and reads it back.</summary>
    public class IndexedDictionaryConverter<T>
    {
        public string ConvertToString(object value)
        {
            var dictionary = value as IDictionary<int, T>;
            if (dictionary == null)
            {
                return null;
            }
            return string.Join(",", dictionary.OrderBy(pair => pair.Key)
                .Select(pair => pair.Key.ToString(CultureInfo.InvariantCulture) + ":" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture)));
        }

        public object ConvertFromString(string text)
        {
            var dictionary = new Dictionary<int, T>();
            if (string.IsNullOrWhiteSpace(text))
            {
                return dictionary;
            }
            var converter = TypeDescriptor.GetConverter(typeof(T));
            foreach (var entry in text.Split(','))
            {
                var parts = entry.Split(new[] { ':' }, 2);
                dictionary[int.Parse(parts[0], CultureInfo.InvariantCulture)] = (T)converter.ConvertFromInvariantString(parts[1]);
            }
            return dictionary;
        }
    }
}

namespace NationalInstruments.SourceModel
{
    /// <summary>A model that other models are placed in, told when they come and go.</summary>
    public interface IUIModelContext
    {
        void AddToContext(IEnumerable<UIModel> addedModels);

        void RemoveFromContext(IEnumerable<Tuple<UIModel, IUIModelContext>> removedContent);
    }
}
