/*
 * Decides which data types may be bound to an intensity graph's properties. Only DataSource
 * accepts bindings, and any other property name is reported incompatible. A DataSource binding
 * must be a single-buffer 2-D array whose element type is a value type that converts to double.
 * Anything else is downgraded to a warning rather than rejected outright.
 */
using System;
using NationalInstruments.CommonModel;
using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Defines behavior for IntensityGraphModel.
    /// </summary>
    public class IntensityGraphPropertyTypeModerator : PropertyTypeModerator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IntensityGraphPropertyTypeModerator"/> class.
        /// </summary>
        public IntensityGraphPropertyTypeModerator(IntensityGraphModel intensityGraphModel) : base(intensityGraphModel)
        {
        }

        /// <inheritdoc />
        public override string DefaultProperty
        {
            get { return "DataSource"; }
        }

        /// <inheritdoc />
        protected override PropertyBindingBehavior DefaultPropertyBindingBehavior
        {
            get
            {
                // The default binding is a 2-D array of doubles, matching the data source type set
                // in the graph's static constructor.
                return new PropertyBindingBehavior(
                    NITypes.DoubleArray2D, true, 1);
            }
        }

        /// <inheritdoc />
        public override bool SupportsNativeDataWrapper(Type managedType)
        {
            // Native data wrappers are accepted only for types the helper classes as scalar
            // arrays.
            return NativeDataWrapperSupportHelper.IsScalarArray(managedType);
        }

        /// <inheritdoc />
        protected override PropertyTypeCompatibilityResult IsCompatibleBehaviorCore(
            string propertyName,
            PropertyBindingBehavior newBehavior)
        {
            switch (propertyName)
            {
                case "DataSource":
                    NIType valueDataType = newBehavior.DataType;
                    // A buffer size above 1, a non-array, or an array whose rank is not 2 gives a
                    // warning. For example, a 1-D double array fails the rank check here.
                    if (newBehavior.BufferSize > 1 || !valueDataType.IsArray() || valueDataType.GetRank() != 2)
                    {
                        return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.PropertyWarningDescription);
                    }
                    // Takes the element type of the 2-D array, for example double for a 2-D double
                    // array. Only that element decides between Compatible and a warning.
                    valueDataType = valueDataType.GetElementTypeUsingEphemeral();
                    return new PropertyTypeCompatibilityResult(CheckElementType(valueDataType) ? PropertyTypeCompatibility.Compatible : PropertyTypeCompatibility.PropertyWarningDescription);

                default:
                    return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Incompatible);
            }
        }

        private bool CheckElementType(NIType elementType)
        {
            // A void element has no runtime value to test, so it is rejected before any conversion
            // check.
            if (elementType.IsVoid())
            {
                return false;
            }

            Type elementRuntimeType = elementType.NITypeToRuntimeType();
            // Reference types such as string fail without a test. For a value type, its default
            // instance, for example 0 for int, is created and checked for conversion to double.
            if (elementRuntimeType.IsValueType
                && DataConverter.CanConvert(Activator.CreateInstance(elementRuntimeType), typeof(double)))
                return true;
            else
                return false;
        }
    }
}
