// Stand-in for the host: a closed range of values, written as "minimum, maximum".
using System;
using System.Globalization;

namespace NationalInstruments
{
    /// <summary>An immutable range from Minimum to Maximum; value equality.</summary>
    public readonly struct Range<T> : IEquatable<Range<T>>, IFormattable, IRange
    {
        public Range(T minimum, T maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public T Minimum { get; }
        public T Maximum { get; }

        /// <summary>Reads "minimum, maximum" (invariant culture).</summary>
        public static Range<T> Parse(string text)
        {
            var parts = text.Split(',');
            if (parts.Length != 2)
            {
                throw new FormatException("A range is written as \"minimum, maximum\": " + text);
            }
            return new Range<T>(ParseBound(parts[0]), ParseBound(parts[1]));
        }

        private static T ParseBound(string text) => (T)Convert.ChangeType(text.Trim(), typeof(T), CultureInfo.InvariantCulture);

        public object GetMinimum() => Minimum;

        public object GetMaximum() => Maximum;

        public bool Equals(Range<T> other) =>
            Equals(Minimum, other.Minimum) && Equals(Maximum, other.Maximum);

        public override bool Equals(object obj) => obj is Range<T> other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(Minimum, Maximum);
        public static bool operator ==(Range<T> left, Range<T> right) => left.Equals(right);
        public static bool operator !=(Range<T> left, Range<T> right) => !left.Equals(right);

        public override string ToString() => ToString(null, CultureInfo.InvariantCulture);

        /// <summary>"minimum, maximum"; every format (including "S") gives this form.</summary>
        public string ToString(string format, IFormatProvider formatProvider) =>
            string.Format(formatProvider ?? CultureInfo.InvariantCulture, "{0}, {1}", Minimum, Maximum);
    }

    /// <summary>A range of any value type, read through its bounds.</summary>
    public interface IRange
    {
        object GetMinimum();

        object GetMaximum();
    }

    public static class Range
    {
        public static Range<T> Create<T>(T minimum, T maximum) => new Range<T>(minimum, maximum);

        /// <summary>A <see cref="Range{T}"/> of the values' run-time type (boxed); null if either is null
        /// or their types differ.</summary>
        public static object Create(object minimum, object maximum)
        {
            if (minimum == null || maximum == null || minimum.GetType() != maximum.GetType())
                return null;
            return Activator.CreateInstance(typeof(Range<>).MakeGenericType(minimum.GetType()), minimum, maximum);
        }
    }
}
