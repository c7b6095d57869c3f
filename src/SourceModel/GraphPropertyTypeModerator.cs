using System;
using System.Linq;
using NationalInstruments.CommonModel;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.SourceModel;
using NationalInstruments.PanelCommon.SourceModel;


namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Custom property type moderator for axes and plots on a graph.
    /// </summary>
    public class GraphPropertyTypeModerator : PropertyTypeModerator
    {
        /// <summary>
        /// Factory method to create a property type moderator for the 
        /// <see cref="ChartModel"/>.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>A property type moderator that can be used to bind models to properties
        /// of the an <see cref="ChartModel"/>.</returns>
        public static GraphPropertyTypeModerator CreateChartTypeModerator(GraphBaseModel model)
        {
            // Passing 1 makes ChartMode true, so arrays are limited to rank 1 except numeric
            // arrays, which may be up to 2D, and clusters of numerics may have any field count.
            return new GraphPropertyTypeModerator(model, 1);
        }

        /// <summary>
        /// Factory method to create a property type moderator for the 
        /// <see cref="GraphModel"/>.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>A property type moderator that can be used to bind models to 
        /// properties of an <see cref="GraphModel"/>.</returns>
        public static GraphPropertyTypeModerator CreateGraphTypeModerator(GraphBaseModel model)
        {
            // Passing 2 allows 1D and 2D arrays and clusters of up to two fields, and enables the
            // cluster forms that charts reject.
            return new GraphPropertyTypeModerator(model, 2);
        }

        /// <summary>
        /// Captured once at construction, so it reflects the model type passed in and nothing
        /// later.
        /// </summary>
        private readonly bool _isPolarGraph;

        #region Constructors

        /// <summary>
        /// Creates a new instance of the type <see cref="GraphPropertyTypeModerator"/>.
        /// </summary>
        /// <param name="graphModel">The <see cref="GraphBaseModel"/> being moderated.</param>
        /// <param name="maximumDimensionCount">The maximum dimension count.</param>
        protected GraphPropertyTypeModerator(GraphBaseModel graphModel, int maximumDimensionCount)
            : base(graphModel)
        {
            // This single value drives ChartMode (only when it is 1), the array rank limit and the
            // cluster field-count limit.
            MaximumDimensionCount = maximumDimensionCount;
            _isPolarGraph = graphModel is PolarGraphModel;
        }

        #endregion
        #region Overrides of PropertyTypeModerator

        /// <inheritdoc/>
        protected override PropertyBindingBehavior DefaultPropertyBindingBehavior
        {
            get
            {
                // Only 1 and 2 come from the factories; 3 reaches this switch only through a
                // derived class. Any other value, such as 0 or 4, falls to the graph defaults.
                switch (MaximumDimensionCount)
                {
                    case 1: 
                        // We're in Chart land
                        return new PropertyBindingBehavior(NITypes.Double, true, 1024);
                    case 2: // In Graph
                    default:
                        // Polar graphs default to 1D complex arrays instead of 1D double arrays.
                        if (_isPolarGraph)
                        {
                            return new PropertyBindingBehavior(NITypes.ComplexDoubleArray1D, true, 1);
                        }
                        return new PropertyBindingBehavior(NITypes.DoubleArray1D, true, 1);
                    case 3:
                        // We're in IntensityChart land
                        return new PropertyBindingBehavior(NITypes.DoubleArray2D, true, 1);
                }
            }
        }

        /// <inheritdoc/>
        protected override PropertyTypeCompatibilityResult IsCompatibleBehaviorCore(string propertyName,
            PropertyBindingBehavior newBehavior)
        {
            // Only DataSource gets specialized type checking; every other property is reported as
            // not specialized.
            if (propertyName != "DataSource")
            {
                return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.NotASpecializedProperty);
            }

            var newDataType = newBehavior.DataType;

            // An analog wave form is always good.
            if (newDataType.IsAnalogWaveform())
            {
                return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Compatible);
            }

            // Check cluster-wrapped forms or arrays of cluster-wrapped forms.

            // Is this a cluster and we're caring about more than just charts?
            if (!ChartMode && newDataType.IsCluster())
            {
                // These two cluster forms are matched on the raw type before the array branch, and
                // only when not in chart mode.
                var newDataTypeFields = newDataType.GetFields().ToArray();

                // Is it a cluster in the MagicSpectrum form?
                if (IsMagicSpectrumCluster(newDataTypeFields))
                {
                    return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Compatible);
                }

                // Is it a cluster in the form of two 1D arrays?
                if (IsXYArrayCluster(newDataTypeFields))
                {
                    return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Compatible);
                }
            }

            // Arrays are the primary mechanism of passing data to graphs. Check for them
            // along with the dimension of the array.
            if (newDataType.IsArray())
            {
                var elementType = PFTypes.GetElementTypeUsingEphemeral(newDataType);
                // Chart mode also allows 1D array complex or enum
                if (ChartMode)
                {
                    // This is checked before the numeric test below, which would otherwise accept
                    // complex and enum arrays in chart mode.
                    if (elementType.IsComplex() || elementType.IsEnumeration())
                    {
                        return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.MustBeCoerced);
                    }
                }
                var dimensionality = newDataType.GetRank();
                
                // Chart mode also allows 2D of primitive types
                if (ChartMode && dimensionality <= 2 && elementType.IsNumeric())
                {
                    return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Compatible);
                }

                // Others may have other dimension constraints;
                if (dimensionality > Math.Min(2, MaximumDimensionCount))
                {
                    // The cap is 2 even when MaximumDimensionCount is 3. For example, a 3D array
                    // is coerced for intensity, while a chart (limit 1) coerces 2D arrays whose
                    // elements are not numeric.
                    return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.MustBeCoerced);
                }

                // Multi-dimensional arrays of waveforms are not allowed.
                if (dimensionality > 1 && elementType.IsWaveform())
                {
                    // Waveforms are accepted only as 1D arrays.
                    return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.MustBeCoerced);
                }

                // Arrays of numeric and arrays of clusters are magically coerced.
                newDataType = elementType;
            }

            // In the zero dimension case, it must be a scalar type.
            else if (!ChartMode)
            {
                // Graphs need an array, waveform or matching cluster. Charts fall through and
                // treat a scalar as a single point.
                return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.MustBeCoerced);
            }

            // Check the (scalar) element type
            return new PropertyTypeCompatibilityResult(CheckElementType(newDataType));
        }

        /// <summary>
        /// Given an NI array type, obtain its element type. For non-array types, or arrays
        /// not of rank one, an <c>NIVoid</c> instance is returned.
        /// </summary>
        /// <param name="array">An NI array type.</param>
        /// <returns>If the argument is an array of rank 1, its element type. Otherwise, the
        /// <c>NIVoid</c> type.</returns>
        protected static NIType Get1DArrayElementType(NIType array)
        {
            var arrayNIType = array.GetDataType();
            if (!arrayNIType.IsArray() || arrayNIType.GetRank() != 1)
            {
                // Returning Void instead of throwing lets the cluster field tests fail for any
                // field that is not a 1D array.
                return new NITypeFactory().Void;
            }

            return arrayNIType.GetElementType();
        }

        /// <summary>
        /// Given an array of NI types, return a value indicating whether the array comprises
        /// the fields of a 1D magic spectrum cluster.
        /// </summary>
        /// <param name="fields">An array of NI types.</param>
        /// <returns>True if the argument comprises the fields of a 1D magic spectrum cluster.
        /// False if not.</returns>
        protected static bool IsMagicSpectrumCluster(NIType[] fields)
        {
            // The form is two fixed-size numerics followed by a 1D numeric array. Enums are
            // excluded explicitly because they pass IsNumeric.
            return fields.Length == 3 && 
                fields[0].GetDataType().IsFixedSizeNumeric() && 
                fields[1].GetDataType().IsFixedSizeNumeric() &&
                Get1DArrayElementType(fields[2]).IsNumeric() && 
                !Get1DArrayElementType(fields[2]).IsEnumeration();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Expects the element type once any array has been stripped, or a scalar in chart mode.
        /// </summary>
        private PropertyTypeCompatibility CheckElementType(NIType elementType)
        {
            // First check for waveform scalars
            if (elementType.IsAnalogWaveform())
            {
                return PropertyTypeCompatibility.Compatible;
            }

            // Is it a numeric type?
            if (elementType.IsNumeric() && !elementType.IsEnumeration())
            {
                if (ChartMode && elementType.IsComplex())
                {
                    return PropertyTypeCompatibility.MustBeCoerced;
                }
                return PropertyTypeCompatibility.Compatible;
            }

            // Is it a cluster?
            if (elementType.IsCluster())
            {
                var fields = elementType.GetFields().ToArray();

                // Is it a cluster of numerics?
                if (ChartMode)
                {
                    // The int.MaxValue override lifts the field-count limit for charts, but
                    // timestamps are rejected there.
                    if (IsNumericCluster(fields, allowTimestamp: false, maximumFieldCountOverride: int.MaxValue))
                    {
                        return PropertyTypeCompatibility.Compatible;
                    }
                }
                else
                {
                    // For graphs, timestamps are allowed and the field count is capped at
                    // MaximumDimensionCount. For example, {timestamp, double} passes with a limit
                    // of 2, but three numerics do not.
                    if (IsNumericCluster(fields, allowTimestamp: true))
                    {
                        return PropertyTypeCompatibility.Compatible;
                    }

                    // if it's a magicSpectrum cluster
                    if (IsMagicSpectrumCluster(fields))
                    {
                        return PropertyTypeCompatibility.Compatible;
                    }

                    // Is it a cluster of arrays?
                    if (IsArrayCluster(fields))
                    {
                        return PropertyTypeCompatibility.Compatible;
                    }
                }
            }

            return PropertyTypeCompatibility.MustBeCoerced;
        }

        private bool IsNumericCluster(NIType[] fields, bool allowTimestamp, int maximumFieldCountOverride = -1)
        {
            // The default of -1 leaves MaximumDimensionCount as the limit, since Max picks the
            // larger. An empty cluster is always rejected.
            int maxFields = Math.Max(MaximumDimensionCount, maximumFieldCountOverride);
            return fields.Length > 0 && fields.Length <= maxFields &&
                   fields.All(f => (allowTimestamp && f.GetDataType().IsTimestamp()) ||
                                   (f.GetDataType().IsNumeric() && !f.GetDataType().IsEnumeration()));
        }

        private bool IsSinglePlotElement(NIType type)
        {
            // && binds tighter than ||, so this is three separate alternatives: a timestamp, a
            // non-enum numeric, or a numeric cluster.
            return type.IsTimestamp() ||             // Single timestamp
                   type.IsNumeric() && !type.IsEnumeration() || // Single numeric,
                   type.IsCluster() && IsNumericCluster(type.GetFields().ToArray(),
                                                        allowTimestamp: true);   // Single cluster of numerics
        }

        /// <summary>
        /// Every field must be a 1D array of plottable elements. A non-array field maps to Void and
        /// fails the test.
        /// </summary>
        private bool IsArrayCluster(NIType[] fields)
        {
            // Cluster of 1D arrays and ArrayClusters
            return fields.Length > 0 &&
                   fields.Length <= MaximumDimensionCount && 
                   fields.Select(Get1DArrayElementType).All(IsSinglePlotElement);
        }

        /// <summary>
        /// Unlike IsArrayCluster, the count is fixed at exactly two and does not depend on
        /// MaximumDimensionCount.
        /// </summary>
        private bool IsXYArrayCluster(NIType[] fields)
        {
            // Cluster of exactly 2 1D arrays
            return fields.Length == 2 && 
                   fields.Select(Get1DArrayElementType).All(IsSinglePlotElement);
        }

        private static bool Is2DComplexArray(Type managedArrayType)
        {
            var elementType = PFTypes.TypeToNIType(managedArrayType.GetElementType());
            // Unset covers managed element types with no NI mapping; those are not treated as
            // complex.
            return elementType != NIType.Unset && elementType.IsComplex() && managedArrayType.GetArrayRank() > 1;
        }

        /// <inheritdoc/>
        public override bool SupportsNativeDataWrapper(Type managedType)
        {
            // Charts never use native data wrappers. Complex scalar arrays of rank 2 or more are
            // also excluded.
            return !this.ChartMode &&
                (NativeDataWrapperSupportHelper.IsAnalogWaveform(managedType) ||
                NativeDataWrapperSupportHelper.IsAnalogWaveformArray(managedType) ||
                (NativeDataWrapperSupportHelper.IsScalarArray(managedType) && !Is2DComplexArray(managedType)));
        }

        /// <inheritdoc/>
        public override string DefaultProperty
        {
            get { return "DataSource"; }
        }

        protected int MaximumDimensionCount { get; }

        protected bool ChartMode
        {
            get { return MaximumDimensionCount == 1; }
        }
        #endregion
    }
}
