using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using NationalInstruments.Controls;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.DataInfrastructure.Descriptors;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// A property symbol data model for a X Minimum/X Maximum pair
    /// </summary>
    public class MinMaxPropertySymbolDataModel : UIModelPropertySymbolDataModel
    {
        /// <summary>
        /// Gets the property symbol data model creator for MinMaxPropertySymbolDataModels.
        /// </summary>
        /// <returns>The model creator</returns>
        public static new PropertySymbolDataModelCreator GetCreator()
        {
            return _creator;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="models">The models to modify</param>
        /// <param name="property">The property symbol to modify</param>
        public MinMaxPropertySymbolDataModel(IEnumerable<Element> models, PropertySymbol property)
            : base(models, property)
        {
        }

        /// <summary>
        /// Determines whether we can set the specified value on the elements we are reading from/writing to
        /// </summary>
        /// <param name="value">The value to check</param>
        /// <returns>True iff we can assign the specified value to the elements we are reading from/writing to</returns>
        protected override bool CanSetValueOnElements(object value)
        {
            // Every model must accept the value. For an empty model set, All returns true.
            return Models.All(model => CanSetValueOnElement(model, value));
        }

        /// <summary>
        /// Set the specified value on one model. Also, if the other value in 
        /// the min max pair conflicts with this one, update the other one as well.
        /// </summary>
        /// <param name="model">The model to modify</param>
        /// <param name="value">The value to set</param>
        protected override void SetValueOnOneElement(Element model, object value)
        {
            // The bound is written before the value is clamped. Example: with value 15, setting
            // Maximum to 10 stores 10 and then moves the value to 10.
            base.SetValueOnOneElement(model, value);

            var numericModel = model as NumericControlModel;
            if (numericModel != null)
            {
                var valueType = value.GetType();
                var compareFunc = _compare.Make(valueType);

                var currentOtherValue = numericModel.Value;
                var otherPropertyType = currentOtherValue.GetType();
                if (otherPropertyType != valueType)
                {
                    // Brings the control's value into the incoming bound's type so that
                    // compareFunc compares two values of the same type.
                    currentOtherValue = _convert.Make(valueType, otherPropertyType)(currentOtherValue);
                }

                if (Identifier == NumericControlModel.MaximumSymbol &&
                    compareFunc(currentOtherValue, value) > 0)
                {
                    numericModel.Value = value;
                }
                if (Identifier == NumericControlModel.MinimumSymbol &&
                    compareFunc(currentOtherValue, value) < 0)
                {
                    numericModel.Value = value;
                }
            }
        }

        /// <summary>
        /// Returns null when the descriptor reports left as not defined. A null result makes both
        /// "&lt; 0" and "&gt; 0" false, so an undefined value is never accepted and never clamps
        /// the control's value.
        /// </summary>
        private static int? Compare<TValue>(TValue left, TValue right)
        {
            // Try to get the value using the op descriptor
            if (!((IOpComparison<TValue>)DataTypeDescriptors.GetDescriptorInstance<TValue>()).IsDefined(left))
                return null;
            else
                return ((IOpComparison<TValue>)DataTypeDescriptors.GetDescriptorInstance<TValue>()).Compare(left, right);
        }

        /// <summary>
        /// The value must not be null, because its runtime type picks the comparer. Any model that
        /// is not a NumericControlModel is rejected.
        /// </summary>
        private bool CanSetValueOnElement(Element model, object value)
        {
            var numericModel = model as NumericControlModel;
            if (numericModel != null)
            {
                var valueType = value.GetType();
                var compareFunc = _compare.Make(valueType);

                // Minimum and Maximum may each have a different type from the incoming value, so
                // each is converted separately.
                var maxType = numericModel.Maximum.GetType();
                var minType = numericModel.Minimum.GetType();
                var currentMax = numericModel.Maximum;
                var currentMin = numericModel.Minimum;
                if (currentMax.GetType() != valueType)
                {
                    currentMax = _convert.Make(valueType, maxType)(currentMax);
                }
                if (currentMin.GetType() != valueType)
                {
                    currentMin = _convert.Make(valueType, minType)(currentMin);
                }

                // The comparison is strict. With Maximum at 10, a new Minimum of 10 is rejected
                // and 9 is accepted.
                if (Identifier == NumericControlModel.MinimumSymbol &&
                    compareFunc(value, currentMax) < 0)
                {
                    return true;
                }
                if (Identifier == NumericControlModel.MaximumSymbol &&
                    compareFunc(value, currentMin) > 0)
                {
                    return true;
                }
            }
            // Reached when the bound would meet or cross the other bound, when the comparison is
            // undefined, or when the model is not numeric.
            return false;
        }

        private static object ConvertValue<TNewValue, TOldValue>(TOldValue oldValue)
        {
            TNewValue newValue;

            // Determine if the old value is continuous and convert it to the new value
            // if necessary.
            var oldContinuousDescriptor =
                DataTypeDescriptors.GetDescriptorInstance<TOldValue>() as IOpContinuous<TOldValue>;
            var newContinuousDescriptor =
                DataTypeDescriptors.GetDescriptorInstance<TNewValue>() as IOpContinuous<TNewValue>;
            // Rounding applies only when going from a continuous type to a non-continuous one.
            // Other conversions receive the value unchanged.
            if (oldContinuousDescriptor != null && newContinuousDescriptor == null)
            {
                // And round the old, continuous value so convert works.
                oldValue = oldContinuousDescriptor.Round(oldValue);
            }

            // Always use the conversion operator if we can.
            if (DataTypeDescriptors.GetConverter<TOldValue, TNewValue>() != null)
            {
                DataTypeDescriptors.GetConverter<TOldValue, TNewValue>().TryConvert(oldValue, out newValue);
            }
            else
            {
                // fall back to Convert.ChangeType otherwise.
                newValue = (TNewValue)Convert.ChangeType(oldValue, typeof(TNewValue), CultureInfo.InvariantCulture);
            }
            return newValue;
        }

        private static readonly MinMaxPropertySymbolModelCreator _creator = new MinMaxPropertySymbolModelCreator();
        
        /// <summary>
        /// The expression only names the Compare&lt;T&gt; method to bind. Make(type) supplies the
        /// generic argument at run time, so one delegate serves every numeric type.
        /// </summary>
        private static readonly IGenericMaker<Func<object, object, int?>> _compare =
            GenericMemberUtility.CreateMethodMaker<object, object, int?>(() => Compare<object>(null, null));

        /// <summary>
        /// Make(newType, oldType) binds ConvertValue&lt;TNewValue, TOldValue&gt;, so the target
        /// type comes first.
        /// </summary>
        private static readonly IGenericMaker<Func<object, object>> _convert =
            GenericMemberUtility.CreateMethodMaker<object, object>(() => ConvertValue<object, object>(null));
    }
    /// <summary>
    /// Creates a <see cref="MinMaxPropertySymbolDataModel"/>.
    /// </summary>
    public class MinMaxPropertySymbolModelCreator : PropertySymbolDataModelCreator
    {
        /// <summary>
        /// Constructs a DataModelCreator for the given model type
        /// </summary>
        /// <param name="models">The models to set values on</param>
        /// <param name="property">The property to modify values on</param>
        /// <param name="propertyType">The type of the property being modified (may differ if the property is a pseudoproperty)</param>
        /// <param name="startTransaction">True iff starting a new transaction when making model changes</param>
        /// <returns>An instance of the data model</returns>
        protected override PropertySymbolDataModel ConstructDataModel(IEnumerable<NationalInstruments.SourceModel.Element> models, PropertySymbol property, Type propertyType, bool startTransaction)
        {
            return new MinMaxPropertySymbolDataModel(models, property);
        }
    }
}
