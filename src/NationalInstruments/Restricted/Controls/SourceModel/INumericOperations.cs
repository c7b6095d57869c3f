namespace NationalInstruments.Restricted.Controls.SourceModel
{
    /// <summary>
    /// The numeric rules of one value type that the numeric models apply when they coerce values
    /// and ranges: its limits, its infinities and how two values compare.
    /// </summary>
    internal interface INumericOperations<TValue>
    {
        TValue MaxValue { get; }

        TValue MinValue { get; }

        TValue Infinity { get; }

        TValue NegativeInfinity { get; }

        TValue Zero { get; }

        bool IsInfinite(TValue value);

        bool IsDefined(TValue value);

        int Compare(TValue left, TValue right);
    }
}
