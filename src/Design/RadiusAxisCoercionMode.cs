using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.DataInfrastructure.Primitives;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Extension of <see cref="NumericCoercionMode"/> to disallow
    /// a value of 0 for <see cref="PolarRadiusAxis"/>.
    /// </summary>
    public class RadiusAxisCoercionMode : NumericCoercionMode
    {
        private DoubleDescriptor _ops;

        /// <summary>
        /// CoerceValueCore is the workhouse of this coercion mode. This
        /// is called to do the actual coercion - coerce the value you also
        /// have access to the NumericControl itself. This routine will
        /// rarely handle every type or combination of types involved in
        /// the numeric control, so it is very important to bail out early
        /// with a call to the base class CoerceValueCore if this mode does
        /// not know what to do.
        /// </summary>
        /// <typeparam name="TValue">The numeric value type being coerced.</typeparam>
        /// <typeparam name="TOffset">The offset value type being coerced.</typeparam>
        /// <param name="context">The context.</param>
        /// <param name="value">The value to coerce.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1: value", Justification = "Argument will not be null. Checked in PrepareCoercion." )]
        protected override TValue CoerceValueCore<TValue, TOffset>(INumericControl<TValue, TOffset> context, TValue value)
        {
            // Disallow values of 0 for radius axes.
            var doubleValue = Convert.ToDouble(value, CultureInfo.CurrentCulture);
            // A value equal to zero is rejected by returning the control's current value, so the
            // radius stays as it was. Negative and other nonzero values pass through unchanged.
            if (_ops.Compare(doubleValue, 0.0) == 0)
            {
                return context.Value;
            }
            return value;
        }
    }
}
