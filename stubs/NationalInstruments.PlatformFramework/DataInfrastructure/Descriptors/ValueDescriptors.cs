// Stand-in for the host's data descriptors: one struct per runtime value type, offering the operations
// that type has (compare, bounds, zero, infinity, negation), and the table that finds a value type's
// descriptor.
using System;
using System.Collections.Generic;

namespace NationalInstruments.DataInfrastructure.Descriptors
{
    /// <summary>Finds the descriptor of a runtime value type.</summary>
    public static class DataTypeDescriptors
    {
        private static readonly Dictionary<Type, Type> _descriptorTypes = new Dictionary<Type, Type>
        {
            { typeof(sbyte), typeof(SByteDescriptor) },
            { typeof(byte), typeof(ByteDescriptor) },
            { typeof(short), typeof(Int16Descriptor) },
            { typeof(ushort), typeof(UInt16Descriptor) },
            { typeof(int), typeof(Int32Descriptor) },
            { typeof(uint), typeof(UInt32Descriptor) },
            { typeof(long), typeof(Int64Descriptor) },
            { typeof(ulong), typeof(UInt64Descriptor) },
            { typeof(float), typeof(SingleDescriptor) },
            { typeof(double), typeof(DoubleDescriptor) },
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
    }

    public struct SByteDescriptor : IDataTypeDescriptor<sbyte>, IOpComparison<sbyte>, IOpNumeric<sbyte>, IOpBounded<sbyte>, IOpSigned<sbyte>
    {
        public bool IsDefined(sbyte value) => true;

        public int Compare(sbyte left, sbyte right) => left.CompareTo(right);

        public sbyte Zero => 0;

        public bool IsInfinite(sbyte value) => false;

        public sbyte MaxValue => sbyte.MaxValue;

        public sbyte MinValue => sbyte.MinValue;

        public sbyte Negate(sbyte value) => (sbyte)(-value);

    }

    public struct ByteDescriptor : IDataTypeDescriptor<byte>, IOpComparison<byte>, IOpNumeric<byte>, IOpBounded<byte>
    {
        public bool IsDefined(byte value) => true;

        public int Compare(byte left, byte right) => left.CompareTo(right);

        public byte Zero => 0;

        public bool IsInfinite(byte value) => false;

        public byte MaxValue => byte.MaxValue;

        public byte MinValue => byte.MinValue;

    }

    public struct Int16Descriptor : IDataTypeDescriptor<short>, IOpComparison<short>, IOpNumeric<short>, IOpBounded<short>, IOpSigned<short>
    {
        public bool IsDefined(short value) => true;

        public int Compare(short left, short right) => left.CompareTo(right);

        public short Zero => 0;

        public bool IsInfinite(short value) => false;

        public short MaxValue => short.MaxValue;

        public short MinValue => short.MinValue;

        public short Negate(short value) => (short)(-value);

    }

    public struct UInt16Descriptor : IDataTypeDescriptor<ushort>, IOpComparison<ushort>, IOpNumeric<ushort>, IOpBounded<ushort>
    {
        public bool IsDefined(ushort value) => true;

        public int Compare(ushort left, ushort right) => left.CompareTo(right);

        public ushort Zero => 0;

        public bool IsInfinite(ushort value) => false;

        public ushort MaxValue => ushort.MaxValue;

        public ushort MinValue => ushort.MinValue;

    }

    public struct Int32Descriptor : IDataTypeDescriptor<int>, IOpComparison<int>, IOpNumeric<int>, IOpBounded<int>, IOpSigned<int>
    {
        public bool IsDefined(int value) => true;

        public int Compare(int left, int right) => left.CompareTo(right);

        public int Zero => 0;

        public bool IsInfinite(int value) => false;

        public int MaxValue => int.MaxValue;

        public int MinValue => int.MinValue;

        public int Negate(int value) => (int)(-value);

    }

    public struct UInt32Descriptor : IDataTypeDescriptor<uint>, IOpComparison<uint>, IOpNumeric<uint>, IOpBounded<uint>
    {
        public bool IsDefined(uint value) => true;

        public int Compare(uint left, uint right) => left.CompareTo(right);

        public uint Zero => 0;

        public bool IsInfinite(uint value) => false;

        public uint MaxValue => uint.MaxValue;

        public uint MinValue => uint.MinValue;

    }

    public struct Int64Descriptor : IDataTypeDescriptor<long>, IOpComparison<long>, IOpNumeric<long>, IOpBounded<long>, IOpSigned<long>
    {
        public bool IsDefined(long value) => true;

        public int Compare(long left, long right) => left.CompareTo(right);

        public long Zero => 0;

        public bool IsInfinite(long value) => false;

        public long MaxValue => long.MaxValue;

        public long MinValue => long.MinValue;

        public long Negate(long value) => (long)(-value);

    }

    public struct UInt64Descriptor : IDataTypeDescriptor<ulong>, IOpComparison<ulong>, IOpNumeric<ulong>, IOpBounded<ulong>
    {
        public bool IsDefined(ulong value) => true;

        public int Compare(ulong left, ulong right) => left.CompareTo(right);

        public ulong Zero => 0;

        public bool IsInfinite(ulong value) => false;

        public ulong MaxValue => ulong.MaxValue;

        public ulong MinValue => ulong.MinValue;

    }

    public struct SingleDescriptor : IDataTypeDescriptor<float>, IOpComparison<float>, IOpNumeric<float>, IOpBounded<float>, IOpSigned<float>, IOpInfinity<float>
    {
        /// <summary>NaN is the one value that is not defined.</summary>
        public bool IsDefined(float value) => !float.IsNaN(value);

        public int Compare(float left, float right) => left.CompareTo(right);

        public float Zero => 0;

        public bool IsInfinite(float value) => float.IsInfinity(value);

        public float MaxValue => float.MaxValue;

        public float MinValue => float.MinValue;

        public float Negate(float value) => -value;

        public float Infinity => float.PositiveInfinity;
    }

    public struct DoubleDescriptor : IDataTypeDescriptor<double>, IOpComparison<double>, IOpNumeric<double>, IOpBounded<double>, IOpSigned<double>, IOpInfinity<double>
    {
        /// <summary>NaN is the one value that is not defined.</summary>
        public bool IsDefined(double value) => !double.IsNaN(value);

        public int Compare(double left, double right) => left.CompareTo(right);

        public double Zero => 0;

        public bool IsInfinite(double value) => double.IsInfinity(value);

        public double MaxValue => double.MaxValue;

        public double MinValue => double.MinValue;

        public double Negate(double value) => -value;

        public double Infinity => double.PositiveInfinity;
    }

}
