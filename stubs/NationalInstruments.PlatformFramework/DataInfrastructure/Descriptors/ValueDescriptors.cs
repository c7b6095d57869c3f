// Stand-in for the host's data descriptors: one descriptor per runtime value type, offering the
// operations that type has (compare, bounds, zero, infinity, negation, rounding), and the table that
// finds a value type's descriptor.
using System;
using System.Collections.Generic;
using System.Numerics;

namespace NationalInstruments.DataInfrastructure.Descriptors
{
    /// <summary>Finds the descriptor of a runtime value type.</summary>
    public static class DataTypeDescriptors
    {
        private static readonly Dictionary<Type, Type> _descriptorTypes = new Dictionary<Type, Type>
        {
            { typeof(sbyte), typeof(SignedIntegerDescriptor<sbyte>) },
            { typeof(byte), typeof(UnsignedIntegerDescriptor<byte>) },
            { typeof(short), typeof(SignedIntegerDescriptor<short>) },
            { typeof(ushort), typeof(UnsignedIntegerDescriptor<ushort>) },
            { typeof(int), typeof(SignedIntegerDescriptor<int>) },
            { typeof(uint), typeof(UnsignedIntegerDescriptor<uint>) },
            { typeof(long), typeof(SignedIntegerDescriptor<long>) },
            { typeof(ulong), typeof(UnsignedIntegerDescriptor<ulong>) },
            { typeof(float), typeof(FloatingPointDescriptor<float>) },
            { typeof(double), typeof(FloatingPointDescriptor<double>) },
        };

        /// <summary>The descriptor struct of <paramref name="valueType"/>, or null when none is known.</summary>
        public static Type GetDescriptorType(Type valueType) =>
            _descriptorTypes.TryGetValue(valueType, out var descriptorType) ? descriptorType : null;

        /// <summary>A descriptor of <typeparamref name="TValue"/>, or null when none is known.</summary>
        public static object GetDescriptorInstance<TValue>()
        {
            var descriptorType = GetDescriptorType(typeof(TValue));
            return descriptorType == null ? null : Activator.CreateInstance(descriptorType);
        }

        /// <summary>A converter between two value types; none are registered, so callers fall back to a plain conversion.</summary>
        public static IOpConversion<TFrom, TTo> GetConverter<TFrom, TTo>() => null;
    }

    public partial struct UnsignedIntegerDescriptor<T> : IDataTypeDescriptor<T>, IOpComparison<T>, IOpNumeric<T>, IOpBounded<T>
        where T : struct, IBinaryInteger<T>, IMinMaxValue<T>
    {
        public int Compare(T left, T right) => left.CompareTo(right);

        public bool IsDefined(T value) => true;

        public bool IsInfinite(T value) => false;

        public T Zero => T.Zero;

        public T SmallestPositiveValue => T.One;

        public T MaxValue => T.MaxValue;

        public T MinValue => T.MinValue;
    }

    public partial struct SignedIntegerDescriptor<T> : IDataTypeDescriptor<T>, IOpComparison<T>, IOpNumeric<T>, IOpBounded<T>, IOpSigned<T>
        where T : struct, IBinaryInteger<T>, ISignedNumber<T>, IMinMaxValue<T>
    {
        public int Compare(T left, T right) => left.CompareTo(right);

        public bool IsDefined(T value) => true;

        public bool IsInfinite(T value) => false;

        public T Zero => T.Zero;

        public T SmallestPositiveValue => T.One;

        public T MaxValue => T.MaxValue;

        public T MinValue => T.MinValue;

        public T Negate(T value) => -value;

        public T AbsoluteValue(T value) => T.Abs(value);
    }

    public partial struct FloatingPointDescriptor<T> : IDataTypeDescriptor<T>, IOpComparison<T>, IOpNumeric<T>, IOpBounded<T>, IOpSigned<T>,
        IOpInfinity<T>, IOpContinuous<T>
        where T : struct, IFloatingPointIeee754<T>, IMinMaxValue<T>
    {
        public int Compare(T left, T right) => left.CompareTo(right);

        /// <summary>NaN is the one value that is not defined.</summary>
        public bool IsDefined(T value) => !T.IsNaN(value);

        public bool IsInfinite(T value) => T.IsInfinity(value);

        public T Zero => T.Zero;

        public T SmallestPositiveValue => T.Epsilon;

        public T MaxValue => T.MaxValue;

        public T MinValue => T.MinValue;

        public T Negate(T value) => -value;

        public T AbsoluteValue(T value) => T.Abs(value);

        public T Infinity => T.PositiveInfinity;

        public T Round(T value) => T.Round(value);
    }
}
