// Stand-in for the host: the numeric and time values the controls hold (any-precision number,
// complex numbers, precise date-time and time span), and their coercion to a data type; and the
// runtime classes of real and complex numbers of any representation, as the numeric text boxes show them.
using System;
using System.Globalization;
using NationalInstruments.DataTypes;

namespace NationalInstruments
{
    /// <summary>A real number of any representation, held as a double; value equality; invariant text.</summary>
    public readonly struct Number : IEquatable<Number>, IComparable<Number>, IComparable, IConvertible
    {
        /// <summary>
        /// Every representation is held as one double in this stub, so whole numbers above 2^53
        /// lose their low bits. For example, a long of 2^53 + 1 passed to Create comes back as
        /// 2^53.
        /// </summary>
        private readonly double _value;

        private Number(double value)
        {
            _value = value;
        }

        public static Number Zero => default;

        public static Number Create(double value) => new Number(value);

        /// <summary>A fixed-point number: mantissa times two to the power of exponent.</summary>
        public static Number Create(long mantissa, int exponent) => new Number(mantissa * Math.Pow(2, exponent));

        public double ToDouble() => _value;

        public bool Equals(Number other) => _value.Equals(other._value);
        public override bool Equals(object obj) => obj is Number other && Equals(other);
        public override int GetHashCode() => _value.GetHashCode();
        public int CompareTo(Number other) => _value.CompareTo(other._value);
        public int CompareTo(object obj) => obj is Number other ? CompareTo(other) : throw new ArgumentException("Not a Number.", nameof(obj));
        public static bool operator ==(Number left, Number right) => left.Equals(right);
        public static bool operator !=(Number left, Number right) => !left.Equals(right);

        public override string ToString() => _value.ToString("R", CultureInfo.InvariantCulture);

        public static Number Parse(string text) => new Number(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture));

        public static Number operator -(Number left, Number right) => new Number(left._value - right._value);

        public static explicit operator ulong(Number value) => (ulong)value._value;

        public static explicit operator ComplexNumber(Number value) => ComplexNumber.Create(value);

        TypeCode IConvertible.GetTypeCode() => TypeCode.Object;
        bool IConvertible.ToBoolean(IFormatProvider provider) => _value != 0;
        char IConvertible.ToChar(IFormatProvider provider) => ((IConvertible)_value).ToChar(provider);
        sbyte IConvertible.ToSByte(IFormatProvider provider) => ((IConvertible)_value).ToSByte(provider);
        byte IConvertible.ToByte(IFormatProvider provider) => ((IConvertible)_value).ToByte(provider);
        short IConvertible.ToInt16(IFormatProvider provider) => ((IConvertible)_value).ToInt16(provider);
        ushort IConvertible.ToUInt16(IFormatProvider provider) => ((IConvertible)_value).ToUInt16(provider);
        int IConvertible.ToInt32(IFormatProvider provider) => ((IConvertible)_value).ToInt32(provider);
        uint IConvertible.ToUInt32(IFormatProvider provider) => ((IConvertible)_value).ToUInt32(provider);
        long IConvertible.ToInt64(IFormatProvider provider) => ((IConvertible)_value).ToInt64(provider);
        ulong IConvertible.ToUInt64(IFormatProvider provider) => ((IConvertible)_value).ToUInt64(provider);
        float IConvertible.ToSingle(IFormatProvider provider) => (float)_value;
        double IConvertible.ToDouble(IFormatProvider provider) => _value;
        decimal IConvertible.ToDecimal(IFormatProvider provider) => ((IConvertible)_value).ToDecimal(provider);
        DateTime IConvertible.ToDateTime(IFormatProvider provider) => ((IConvertible)_value).ToDateTime(provider);
        string IConvertible.ToString(IFormatProvider provider) => ToString();
        object IConvertible.ToType(Type conversionType, IFormatProvider provider) =>
            conversionType == typeof(Number) ? this : ((IConvertible)_value).ToType(conversionType, provider);
    }

    /// <summary>A complex number of <see cref="Number"/> parts; text form "real,imaginary".</summary>
    public readonly struct ComplexNumber : IEquatable<ComplexNumber>
    {
        private ComplexNumber(Number real, Number imaginary)
        {
            Real = real;
            Imaginary = imaginary;
        }

        public static ComplexNumber Zero => default;

        public Number Real { get; }
        public Number Imaginary { get; }

        public static ComplexNumber Create(Number real) => new ComplexNumber(real, Number.Zero);

        public static ComplexNumber Create(Number real, Number imaginary) => new ComplexNumber(real, imaginary);

        public bool Equals(ComplexNumber other) => Real == other.Real && Imaginary == other.Imaginary;
        public override bool Equals(object obj) => obj is ComplexNumber other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(Real, Imaginary);
        public static bool operator ==(ComplexNumber left, ComplexNumber right) => left.Equals(right);
        public static bool operator !=(ComplexNumber left, ComplexNumber right) => !left.Equals(right);
        public override string ToString() => Real + "," + Imaginary;

        public static ComplexNumber Parse(string text)
        {
            var parts = text.Split(',');
            return new ComplexNumber(Number.Parse(parts[0]), Number.Parse(parts[1]));
        }
    }

    /// <summary>A complex number of doubles; text form "real,imaginary".</summary>
    public readonly struct ComplexDouble : IEquatable<ComplexDouble>
    {
        public ComplexDouble(double real, double imaginary)
        {
            Real = real;
            Imaginary = imaginary;
        }

        public double Real { get; }
        public double Imaginary { get; }

        public bool Equals(ComplexDouble other) => Real.Equals(other.Real) && Imaginary.Equals(other.Imaginary);
        public override bool Equals(object obj) => obj is ComplexDouble other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(Real, Imaginary);
        public static bool operator ==(ComplexDouble left, ComplexDouble right) => left.Equals(right);
        public static bool operator !=(ComplexDouble left, ComplexDouble right) => !left.Equals(right);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0:R},{1:R}", Real, Imaginary);

        public static ComplexDouble Parse(string text)
        {
            var parts = text.Split(',');
            return new ComplexDouble(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
        }
    }

    /// <summary>A complex number of singles; text form "real,imaginary".</summary>
    public readonly struct ComplexSingle : IEquatable<ComplexSingle>
    {
        public ComplexSingle(float real, float imaginary)
        {
            Real = real;
            Imaginary = imaginary;
        }

        public float Real { get; }
        public float Imaginary { get; }

        public bool Equals(ComplexSingle other) => Real.Equals(other.Real) && Imaginary.Equals(other.Imaginary);
        public override bool Equals(object obj) => obj is ComplexSingle other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(Real, Imaginary);
        public static bool operator ==(ComplexSingle left, ComplexSingle right) => left.Equals(right);
        public static bool operator !=(ComplexSingle left, ComplexSingle right) => !left.Equals(right);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0:R},{1:R}", Real, Imaginary);

        public static ComplexSingle Parse(string text)
        {
            var parts = text.Split(',');
            return new ComplexSingle(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture));
        }
    }

    /// <summary>Brings a <see cref="Number"/> into the range and precision of a data type.</summary>
    public static class Numbers
    {
        /// <summary>
        /// In this stub only UInt16, UInt32, Int32 and Single are coerced, also through a typedef
        /// of one of them; every other kind returns the value unchanged. Integer kinds round with
        /// Math.Round, which rounds halves to even, then clamp. For UInt16, 2.5 gives 2, 70000.6
        /// gives 65535, -3 gives 0, and NaN gives the minimum, 0.
        /// </summary>
        public static Number Coerce(Number value, NIType type)
        {
            var kind = (type ?? NIType.Unset).Kind;
            var kindForCoercion = kind == NITypeKind.Typedef && type.ElementType != null ? type.ElementType.Kind : kind;
            var v = value.ToDouble();
            switch (kindForCoercion)
            {
                case NITypeKind.UInt16: return Number.Create(Clamp(Math.Round(v), ushort.MinValue, ushort.MaxValue));
                case NITypeKind.UInt32: return Number.Create(Clamp(Math.Round(v), uint.MinValue, uint.MaxValue));
                case NITypeKind.Int32: return Number.Create(Clamp(Math.Round(v), int.MinValue, int.MaxValue));
                case NITypeKind.Single: return Number.Create((float)v);
                default: return value;
            }
        }

        private static double Clamp(double value, double min, double max) => double.IsNaN(value) ? min : Math.Min(Math.Max(value, min), max);
    }

    /// <summary>Brings a <see cref="ComplexNumber"/> into the range and precision of a data type (part by part).</summary>
    public static class ComplexNumbers
    {
        public static ComplexNumber Coerce(ComplexNumber value, NIType type) =>
            ComplexNumber.Create(Numbers.Coerce(value.Real, type), Numbers.Coerce(value.Imaginary, type));
    }

    /// <summary>A point in time; value equality; text form: round-trip UTC date-time.</summary>
    public readonly struct PrecisionDateTime : IEquatable<PrecisionDateTime>, IComparable<PrecisionDateTime>
    {
        private static readonly DateTime LabViewEpoch = new DateTime(1904, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private readonly DateTime _utc;

        public PrecisionDateTime(DateTime dateTime)
        {
            _utc = dateTime.Kind == DateTimeKind.Local ? dateTime.ToUniversalTime() : DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
        }

        public static PrecisionDateTime Now => new PrecisionDateTime(DateTime.UtcNow);

        /// <summary>Whole seconds since 1904-01-01 UTC plus a binary fraction of a second (fraction / 2^64).</summary>
        public static PrecisionDateTime FromLabViewTime(long seconds, ulong fractions, DateTimeKind kind)
        {
            // The fraction is turned into DateTime ticks of 100 ns, so anything finer than a tick
            // is dropped. For example, a fraction of 2^63 is half a second and gives 5,000,000
            // ticks.
            var time = LabViewEpoch.AddSeconds(seconds).AddTicks((long)(fractions / 18446744073709551616.0 * TimeSpan.TicksPerSecond));
            return new PrecisionDateTime(kind == DateTimeKind.Local ? time.ToLocalTime() : time);
        }

        public DateTime ToUniversalTime() => _utc;

        public DateTime ToLocalTime() => _utc.ToLocalTime();

        public bool Equals(PrecisionDateTime other) => _utc == other._utc;
        public override bool Equals(object obj) => obj is PrecisionDateTime other && Equals(other);
        public override int GetHashCode() => _utc.GetHashCode();
        public int CompareTo(PrecisionDateTime other) => _utc.CompareTo(other._utc);
        public static bool operator ==(PrecisionDateTime left, PrecisionDateTime right) => left.Equals(right);
        public static bool operator !=(PrecisionDateTime left, PrecisionDateTime right) => !left.Equals(right);
        public override string ToString() => _utc.ToString("o", CultureInfo.InvariantCulture);

        public static PrecisionDateTime Parse(string text) =>
            new PrecisionDateTime(DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal));
    }

    /// <summary>A length of time; value equality; text form: seconds, invariant.</summary>
    public readonly struct PrecisionTimeSpan : IEquatable<PrecisionTimeSpan>, IComparable<PrecisionTimeSpan>
    {
        private PrecisionTimeSpan(TimeSpan value)
        {
            Value = value;
        }

        public PrecisionTimeSpan(double seconds)
            : this(TimeSpan.FromSeconds(seconds))
        {
        }

        public static PrecisionTimeSpan MinValue => new PrecisionTimeSpan(TimeSpan.MinValue);

        public TimeSpan Value { get; }

        public double TotalSeconds => Value.TotalSeconds;

        public static PrecisionTimeSpan FromSeconds(double seconds) => new PrecisionTimeSpan(TimeSpan.FromSeconds(seconds));

        public bool Equals(PrecisionTimeSpan other) => Value == other.Value;
        public override bool Equals(object obj) => obj is PrecisionTimeSpan other && Equals(other);
        public override int GetHashCode() => Value.GetHashCode();
        public int CompareTo(PrecisionTimeSpan other) => Value.CompareTo(other.Value);
        public static bool operator ==(PrecisionTimeSpan left, PrecisionTimeSpan right) => left.Equals(right);
        public static bool operator !=(PrecisionTimeSpan left, PrecisionTimeSpan right) => !left.Equals(right);
        public override string ToString() => TotalSeconds.ToString("R", CultureInfo.InvariantCulture);

        public static PrecisionTimeSpan Parse(string text) => FromSeconds(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture));
    }
}

namespace NationalInstruments.DataValues
{
    public class Number
    {
    }

    public class ComplexNumber
    {
    }
}
