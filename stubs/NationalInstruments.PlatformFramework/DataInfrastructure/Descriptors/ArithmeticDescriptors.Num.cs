// Stands in for the host's data descriptors: the arithmetic a value type offers (subtraction,
// division) and the conversion of a whole number to each numeric type, as the radial pointers'
// view helper uses them to find a default step (a tenth of the range).
using System;
using System.Globalization;
using System.Numerics;

namespace NationalInstruments.DataInfrastructure.Descriptors
{
    public interface IOpSubtraction<TValue, TResult>
    {
        TResult Subtract(TValue left, TValue right);
    }

    public interface IOpDivision<TValue, TResult>
    {
        TResult Divide(TValue dividend, TValue divisor);
    }

    public partial struct UnsignedIntegerDescriptor<T> : IOpSubtraction<T, T>, IOpDivision<T, T>
    {
        public T Subtract(T left, T right) => left - right;

        /// <summary>Whole-number division (the remainder is dropped).</summary>
        public T Divide(T dividend, T divisor) => dividend / divisor;
    }

    public partial struct FloatingPointDescriptor<T> : IOpSubtraction<T, T>, IOpDivision<T, T>
    {
        public T Subtract(T left, T right) => left - right;

        public T Divide(T dividend, T divisor) => dividend / divisor;
    }

    /// <summary>
    /// A signed whole number converts to every numeric type that can hold it: the conversion
    /// fails (false) when the value is out of the target's range.
    /// </summary>
    public partial struct SignedIntegerDescriptor<T> : IOpSubtraction<T, T>, IOpDivision<T, T>,
        IOpConversion<T, sbyte>, IOpConversion<T, byte>, IOpConversion<T, short>, IOpConversion<T, ushort>,
        IOpConversion<T, int>, IOpConversion<T, uint>, IOpConversion<T, long>, IOpConversion<T, ulong>,
        IOpConversion<T, float>, IOpConversion<T, double>
    {
        public T Subtract(T left, T right) => left - right;

        /// <summary>Whole-number division (the remainder is dropped).</summary>
        public T Divide(T dividend, T divisor) => dividend / divisor;

        bool IOpConversion<T, sbyte>.TryConvert(T value, out sbyte result) => TryConvert(value, out result);

        bool IOpConversion<T, byte>.TryConvert(T value, out byte result) => TryConvert(value, out result);

        bool IOpConversion<T, short>.TryConvert(T value, out short result) => TryConvert(value, out result);

        bool IOpConversion<T, ushort>.TryConvert(T value, out ushort result) => TryConvert(value, out result);

        bool IOpConversion<T, int>.TryConvert(T value, out int result) => TryConvert(value, out result);

        bool IOpConversion<T, uint>.TryConvert(T value, out uint result) => TryConvert(value, out result);

        bool IOpConversion<T, long>.TryConvert(T value, out long result) => TryConvert(value, out result);

        bool IOpConversion<T, ulong>.TryConvert(T value, out ulong result) => TryConvert(value, out result);

        bool IOpConversion<T, float>.TryConvert(T value, out float result) => TryConvert(value, out result);

        bool IOpConversion<T, double>.TryConvert(T value, out double result) => TryConvert(value, out result);

        private static bool TryConvert<TTo>(T value, out TTo result)
        {
            try
            {
                result = (TTo)Convert.ChangeType(value, typeof(TTo), CultureInfo.InvariantCulture);
                return true;
            }
            catch (OverflowException)
            {
                result = default;
                return false;
            }
        }
    }
}
