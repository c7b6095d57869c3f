// Stands in for the host's numeric operations of a selector's value type: compare, step and convert
// values of one numeric type, and the range and conversions the editors use with them.
using System;
using System.Globalization;
using NationalInstruments.DataInfrastructure.Descriptors;
using NationalInstruments.DataTypes;
using NationalInstruments.FuseControls;

namespace NationalInstruments.DataInfrastructure.Descriptors
{
    /// <summary>How a conversion went.</summary>
    public enum ConversionResult
    {
        ValueMatch,
        ValueNotPresent,
        Failed,
    }
}

namespace NationalInstruments.FuseControls
{
    /// <summary>The operations on the values of one numeric type.</summary>
    public interface ISelectorNumericOperations
    {
        /// <summary>Compares two values after converting both to the type.</summary>
        int Compare(object left, object right);

        /// <summary>The value one step above.</summary>
        object Increment(object value);

        /// <summary>Converts a value (text is read in the current culture) to the type.</summary>
        ConversionResult TryConvert(object value, out object convertedValue);
    }

    /// <summary>The operations of a numeric runtime type (the integers, float and double).</summary>
    internal sealed class SelectorNumericOperations : ISelectorNumericOperations
    {
        private readonly Type _type;

        public SelectorNumericOperations(Type type)
        {
            _type = type;
        }

        public int Compare(object left, object right)
        {
            if (left == null || right == null)
            {
                return left == null ? (right == null ? 0 : -1) : 1;
            }

            var leftValue = (IComparable)Convert.ChangeType(left, _type, CultureInfo.InvariantCulture);
            return leftValue.CompareTo(Convert.ChangeType(right, _type, CultureInfo.InvariantCulture));
        }

        public object Increment(object value)
        {
            var typed = Convert.ChangeType(value, _type, CultureInfo.InvariantCulture);
            return typed switch
            {
                sbyte v => (object)unchecked((sbyte)(v + 1)),
                byte v => unchecked((byte)(v + 1)),
                short v => unchecked((short)(v + 1)),
                ushort v => unchecked((ushort)(v + 1)),
                int v => unchecked(v + 1),
                uint v => unchecked(v + 1),
                long v => unchecked(v + 1),
                ulong v => unchecked(v + 1),
                float v => v + 1,
                double v => v + 1,
                _ => throw new NotSupportedException("No numeric operations for " + _type),
            };
        }

        public ConversionResult TryConvert(object value, out object convertedValue)
        {
            try
            {
                var culture = value is string ? CultureInfo.CurrentCulture : CultureInfo.InvariantCulture;
                convertedValue = Convert.ChangeType(value, _type, culture);
                return ConversionResult.ValueMatch;
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException || e is ArgumentNullException)
            {
                convertedValue = null;
                return ConversionResult.Failed;
            }
        }
    }
}

namespace NationalInstruments.FuseControls
{
    public static class NumericTextExtensions
    {
        /// <summary>
        /// Number text outside the range of the numeric type, clamped to the nearest bound (as a value of the type);
        /// text that is no number, or a number inside the range, is returned as it is.
        /// </summary>
        public static object ClampToRange(this string text, NIType valueType)
        {
            var runtimeType = PFTypes.NITypeToRuntimeType(valueType);
            if (runtimeType == null || !double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out var number))
            {
                return text;
            }

            var minimum = Convert.ToDouble(runtimeType.GetField("MinValue").GetValue(null), CultureInfo.InvariantCulture);
            var maximum = Convert.ToDouble(runtimeType.GetField("MaxValue").GetValue(null), CultureInfo.InvariantCulture);
            if (number < minimum)
            {
                return runtimeType.GetField("MinValue").GetValue(null);
            }

            if (number > maximum)
            {
                return runtimeType.GetField("MaxValue").GetValue(null);
            }

            return text;
        }
    }
}

namespace NationalInstruments.PanelCommon.SourceModel
{
    public static partial class SelectorHelpers
    {
        /// <summary>The numeric operations of the value type.</summary>
        public static ISelectorNumericOperations GetSelectorControlOperations(this NIType valueType) =>
            new SelectorNumericOperations(PFTypes.NITypeToRuntimeType(valueType));
    }
}

namespace NationalInstruments.DataTypes
{
    public static class DataServices
    {
        /// <summary>The value converted to the runtime type of the data type (null stays null).</summary>
        public static object ConvertData(object value, NIType dataType)
        {
            var runtimeType = PFTypes.NITypeToRuntimeType(dataType);
            return value == null || runtimeType == null || runtimeType.IsInstanceOfType(value)
                ? value
                : Convert.ChangeType(value, runtimeType, CultureInfo.InvariantCulture);
        }
    }
}

namespace NationalInstruments.Controls
{
    public static class NumericRangeHelpers
    {
        /// <summary>
        /// The widest range of the numeric type: its minimum and maximum values; for float and double,
        /// minus and plus infinity when infinities are allowed.
        /// </summary>
        public static IRange GetMaximumRange(NIType valueType, bool allowInfinity)
        {
            var runtimeType = PFTypes.NITypeToRuntimeType(valueType);
            if (allowInfinity && runtimeType == typeof(double))
            {
                return new Range<double>(double.NegativeInfinity, double.PositiveInfinity);
            }

            if (allowInfinity && runtimeType == typeof(float))
            {
                return new Range<float>(float.NegativeInfinity, float.PositiveInfinity);
            }

            var minimum = runtimeType.GetField("MinValue").GetValue(null);
            var maximum = runtimeType.GetField("MaxValue").GetValue(null);
            return (IRange)Range.Create(minimum, maximum);
        }
    }
}
