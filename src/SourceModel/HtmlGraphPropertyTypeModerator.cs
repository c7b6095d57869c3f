/*
 * Extends the graph type moderator so that HTML graphs and charts accept more bound data types,
 * mainly 64-bit integer, waveform and spectrum data, reporting full compatibility for them before
 * falling back to the base checks. Two factories fix the maximum dimension count passed to the
 * base constructor: 1 for charts and 2 for graphs. IsCompatibleBehaviorCore branches on whether
 * the bound type is a cluster, an array or neither, and tests each case with the private helpers.
 * Only the branch for types that are neither consults ChartMode, which allows scalar 64-bit
 * integers.
 */
using System;
using System.Linq;
using NationalInstruments.CommonModel;
using NationalInstruments.DataTypes;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Html specific type moderator for Graph and Chart
    /// </summary>
    internal sealed class HtmlGraphPropertyTypeModerator : GraphPropertyTypeModerator
    {
        /// <summary>
        /// Creates a new Chart specific HTML graph moderator.
        /// </summary>
        public static HtmlGraphPropertyTypeModerator CreateHtmlChartTypeModerator(GraphBaseModel model)
        {
            // Passes 1 as the base's maximum dimension count, where the graph factory passes 2.
            return new HtmlGraphPropertyTypeModerator(model, 1);
        }

        /// <summary>
        /// Creates a new Graph specific HTML graph moderator.
        /// </summary>
        public static HtmlGraphPropertyTypeModerator CreateHtmlGraphTypeModerator(GraphBaseModel model)
        {
            return new HtmlGraphPropertyTypeModerator(model, 2);
        }

        private HtmlGraphPropertyTypeModerator(GraphBaseModel graphModel, int maximumDimensionCount) : base(graphModel, maximumDimensionCount)
        {
        }

        /// <inheritdoc />
        protected override PropertyTypeCompatibilityResult IsCompatibleBehaviorCore(
            string propertyName,
            PropertyBindingBehavior newBehavior)
        {
            // Each recognized shape returns Full at once; nothing here reports partial or no
            // compatibility, so any rejection comes only from the base call at the end.
            var behaviorType = newBehavior.DataType;
            if (behaviorType.IsCluster())
            {
                if (IsMagicSpectrumCluster(behaviorType.GetFields().ToArray()))
                {
                    // NamedMagicSpectrum clusters and Complex Dbl Spectra are lumped together.
                    return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Full);
                }

                // A cluster qualifies when any field is a 64-bit integer, or when its first field
                // is a 1D array of them.
                if (IsClusterOfInt64Data(behaviorType))
                {
                    return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Full);
                }
            }
            else if (behaviorType.IsArray())
            {
                // The rest of this branch depends on the element type: clusters, analog waveforms
                // and 64-bit integers are each tested separately.
                var arrayElementType = PFTypes.GetElementTypeUsingEphemeral(behaviorType);
                if (arrayElementType.IsCluster())
                {
                    NIType[] clusterFields = arrayElementType.GetFields().ToArray();
                    if (IsClusterOf1DArrayOfNumericData(clusterFields))
                    {
                        // 1D array of double data bundled with something else via cluster
                        return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Full);
                    }

                    if (IsMagicSpectrumCluster(clusterFields))
                    {
                        // Array of NamedMagicSpectrum clusters and Complex Dbl Spectra are lumped together.
                        return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Full);
                    }

                    if (IsClusterOfInt64Data(arrayElementType))
                    {
                        return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Full);
                    }
                }
                else if (arrayElementType.IsAnalogWaveform())
                {
                    // Only analog waveforms with I64 or U64 samples, or complex analog waveforms,
                    // qualify; other waveform arrays fall through to the base.
                    if (IsWaveform64(arrayElementType) ||
                        arrayElementType.IsComplexAnalogWaveform())
                    {
                        // WaveformArray I64/U64 & Dbl  & Complex Dbl are all lumped together.
                        return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Full);
                    }
                }
                else if (arrayElementType.IsInt64() || arrayElementType.IsUInt64())
                {
                    // A plain array of I64 or U64 is accepted whatever the value of ChartMode.
                    return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Full);
                }
            }
            else
            {
                // 1D Array of Doubles, as well as Complex Dbl Waveforms are lumped together.
                if (IsWaveform64(behaviorType) ||
                    behaviorType.IsComplexAnalogWaveform())
                {
                    return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Full);
                }

                // Scalar 64-bit integers are accepted only in chart mode, so a graph passes them
                // on to the base check.
                if (ChartMode)
                {
                    // In a chart, we allow U64 & I64 as scalar values
                    if (behaviorType.IsInt64() || behaviorType.IsUInt64())
                    {
                        return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Full);
                    }
                }
            }

            return base.IsCompatibleBehaviorCore(propertyName, newBehavior);
        }

        /// <summary>
        /// Example: an analog waveform with Int64 samples returns true, while a waveform with
        /// double samples or a non-waveform type returns false.
        /// </summary>
        private static bool IsWaveform64(NIType type)
        {
            if (type.IsAnalogWaveform())
            {
                var elementType = type.GetAnalogWaveformSampleType();
                if (elementType.IsInt64() ||
                    elementType.IsUInt64())
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsClusterOfInt64Data(NIType type)
        {
            // The fields are collected into an array once, so the Any test and the first-field
            // check read the same sequence.
            NIType[] fields = type.GetFields().ToArray();
            if (fields.Any(f => f.GetDataType().IsUInt64() || f.GetDataType().IsInt64()))
            {
                return true;
            }

            // Only the first field's 1D array element type is tested; array fields after it are
            // not examined.
            var arrayElementType = Get1DArrayElementType(fields.First());
            if (arrayElementType.IsUInt64() || arrayElementType.IsInt64())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        ///  Returns whether the cluster holds a single 1D array of numeric data.
        /// </summary>
        private bool IsClusterOf1DArrayOfNumericData(NIType[] clusterFields)
        {
            // Example: a cluster holding just one 1D array of doubles passes, while one with two
            // fields, or whose single array holds an enumeration, fails.
            return clusterFields.Length == 1
                && IsNumericElement(Get1DArrayElementType(clusterFields[0]));
        }

        private bool IsNumericElement(NIType type)
        {
            // Enumerations are excluded even when IsNumeric reports them as numeric.
            return type.IsNumeric() && !type.IsEnumeration();
        }
    }
}
