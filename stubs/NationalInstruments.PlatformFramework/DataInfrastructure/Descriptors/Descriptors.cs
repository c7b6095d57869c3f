// Stand-in for the host's data descriptors: the operations a value type offers, one interface per capability.
namespace NationalInstruments.DataInfrastructure.Descriptors
{
    public interface IDataTypeDescriptor<TValue>
    {
        bool IsDefined(TValue value);
    }

    public interface IOpComparison<TValue>
    {
        int Compare(TValue left, TValue right);
    }

    public interface IOpNumeric<TValue>
    {
        TValue Zero { get; }

        bool IsInfinite(TValue value);
    }

    public interface IOpInfinity<TValue>
    {
        TValue Infinity { get; }
    }

    public interface IOpSigned<TValue>
    {
        TValue Negate(TValue value);
    }

    public interface IOpBounded<TValue>
    {
        TValue MaxValue { get; }

        TValue MinValue { get; }
    }
}
