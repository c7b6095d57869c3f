// Stand-in for the host's data descriptors: the operations a value type offers, one interface per capability.
namespace NationalInstruments.DataInfrastructure.Descriptors
{
    public interface IDataTypeDescriptor<TValue>
    {
    }

    public interface IOpComparison<TValue>
    {
        int Compare(TValue left, TValue right);

        bool IsDefined(TValue value);

        bool IsInfinite(TValue value);
    }

    public interface IOpNumeric<TValue>
    {
        TValue Zero { get; }

        /// <summary>The smallest value above zero.</summary>
        TValue SmallestPositiveValue { get; }
    }

    public interface IOpInfinity<TValue>
    {
        TValue Infinity { get; }
    }

    public interface IOpSigned<TValue>
    {
        TValue Negate(TValue value);

        TValue AbsoluteValue(TValue value);
    }

    public interface IOpBounded<TValue>
    {
        TValue MaxValue { get; }

        TValue MinValue { get; }
    }

    /// <summary>A type whose values lie on a continuum, and so can be rounded to whole numbers.</summary>
    public interface IOpContinuous<TValue>
    {
        TValue Round(TValue value);
    }

    /// <summary>Converts values of one type to another.</summary>
    public interface IOpConversion<TFrom, TTo>
    {
        bool TryConvert(TFrom value, out TTo result);
    }
}
