/*
 * Wraps a struct descriptor type with numeric operations and fills in capabilities that the
 * descriptor may lack. The optional infinity, signed and bounded interfaces are probed once for
 * each closed generic type through static casts. When infinity is missing, the bounds stand in for
 * it; when bounds are missing, the result falls back to default.
 */
using System.Reflection;
using NationalInstruments.DataInfrastructure.Descriptors;

namespace NationalInstruments.Restricted.Controls.SourceModel
{
    /// <summary>
    /// Provides extensible numeric operations for various value types
    /// </summary>
    internal sealed class NumericOperations<TValue, TOperations> : INumericOperations<TValue>
        where TOperations : struct, IDataTypeDescriptor<TValue>, IOpComparison<TValue>, IOpNumeric<TValue>
    {
        static readonly TOperations _ops = new TOperations();
        /// <summary>
        /// These casts box the static descriptor once; null means the value type lacks that
        /// capability.
        /// </summary>
        static readonly IOpInfinity<TValue>? _opsInfinity = _ops as IOpInfinity<TValue>;
        static readonly IOpSigned<TValue>? _opsSigned = _ops as IOpSigned<TValue>;
        static readonly IOpBounded<TValue>? _opsBounded = _ops as IOpBounded<TValue>;

        public NumericOperations()
        {
            
        }

        /// <summary>
        /// Without IOpBounded, MaxValue and MinValue are default(TValue), for example 0 for an
        /// integer type.
        /// </summary>
        public TValue MaxValue => _opsBounded != null
            ? _opsBounded.MaxValue
            : default!;

        public TValue MinValue => _opsBounded != null
            ? _opsBounded.MinValue
            : default!;

        public bool IsInfinite(TValue value) => _ops.IsInfinite(value);
        public bool IsDefined(TValue value) => _ops.IsDefined(value);
        public int Compare(TValue left, TValue right) => _ops.Compare(left, right);

        /// <summary>
        /// A type without infinity reports MaxValue, so callers can still use it as an upper
        /// sentinel.
        /// </summary>
        public TValue Infinity => _opsInfinity != null
            ? _opsInfinity.Infinity
            : MaxValue;

        /// <summary>
        /// Negative infinity needs both infinity and negation; if either is missing, MinValue is
        /// used instead.
        /// </summary>
        public TValue NegativeInfinity => _opsInfinity != null && _opsSigned != null
            ? _opsSigned.Negate(_opsInfinity.Infinity)
            : MinValue;

        public TValue Zero => _ops.Zero;
    }
}
