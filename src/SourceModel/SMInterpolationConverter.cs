using System.Linq;
using Foundation;
using NationalInstruments.Controls.Rendering;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Converts the enumeration to an NI type and back.
    /// </summary>
    [PreserveAttribute(AllMembers = true)]
    [NationalInstruments.Core.ExportTypeConverterAttribute(typeof(SMInterpolation), "SMInterpolation")]
    public class SMInterpolationConverter : RuntimeSerialization.EnumSerializer<SMInterpolation>
    {
        /// <summary>
        /// Converts from the runtime LineStep to the design time eqivilent.
        /// </summary>
        /// <param name="lineStep">The LineStep to convert</param>
        /// <returns>A representation of the interpolation in the LineStep.</returns>
        public static SMInterpolation FromLineStep(LineStep lineStep)
        {
            // Only the three step kinds have design-time counterparts. Every other LineStep,
            // including None, becomes SMInterpolation.None, so those values do not survive a round
            // trip.
            if (lineStep == LineStep.HorizontalStep)
            {
                return SMInterpolation.Horizontal;
            }
            if (lineStep == LineStep.VerticalStep)
            {
                return SMInterpolation.Vertical;
            }
            if (lineStep == LineStep.CenteredHorizontalStep)
            {
                return SMInterpolation.CenteredHorizontal;
            }
            return SMInterpolation.None;
        }

        /// <summary>
        /// Converts from the design time interpolation to the runtime equivilent.
        /// </summary>
        /// <param name="interpolation">The interpolation to convert.</param>
        /// <returns>A representation of the interpolation in the runtime.</returns>
        public static LineStep ToLineStep(SMInterpolation interpolation)
        {
            // The reverse mapping: anything other than Horizontal, Vertical or CenteredHorizontal
            // becomes LineStep.None. The three named pairs round-trip exactly.
            if (interpolation == SMInterpolation.Horizontal)
            {
                return LineStep.HorizontalStep;
            }
            if (interpolation == SMInterpolation.Vertical)
            {
                return LineStep.VerticalStep;
            }
            if (interpolation == SMInterpolation.CenteredHorizontal)
            {
                return LineStep.CenteredHorizontalStep;
            }
            return LineStep.None;
        }
    }
}
