using System;
using System.Linq;
using System.Globalization;
using System.Collections.Generic;
using NationalInstruments.Core;
using NationalInstruments.DataInfrastructure.Descriptors;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Controls.Shell;
using NationalInstruments.DataInfrastructure;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Creates PropertySymbolDataModels
    /// </summary>
    public class ProgressBarMinMaxPropertySymbolDataModel : UIModelPropertySymbolDataModel
    {
        /// <summary>
        /// A single creator instance is shared by every caller of GetCreator.
        /// </summary>
        private static readonly ProgressBarMinMaxPropertySymbolModelCreator _creator = new ProgressBarMinMaxPropertySymbolModelCreator();

        /// <summary>
        /// These generic-method makers close Compare and ConvertValue over runtime types, so values
        /// of any numeric type can be compared without knowing that type at compile time.
        /// </summary>
        private static readonly IGenericMaker<Func<object, object, int>> _compare = GenericMemberUtility.CreateMethodMaker<object, object, int>(() => Compare(default(object), default(object)));

        private static readonly IGenericMaker<Func<object, object>> _convert = GenericMemberUtility.CreateMethodMaker<object, object>(() => ConvertValue<object, object>(default(object)));

        /// <summary>
        /// Returns a instance of a creator class that has one method which creates a new PropertySymbolDataModelCreator
        /// that allows you to get and set extended property data
        /// </summary>
        /// <returns>Instance of a PropertySymbolDataModelCreator</returns>
        public static PropertySymbolDataModelCreator GetCreator()
        {
            return _creator;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="models">the models from wich to grab data</param>
        /// <param name="property">the property in question</param>
        public ProgressBarMinMaxPropertySymbolDataModel(IEnumerable<Element> models, PropertySymbol property)
            : base(models, property)
        {
        }

        /// <summary>
        /// Helper function used to disable editing some properties of the DataModel if the values are invalidated by
        /// the value that will be set
        /// </summary>
        /// <param name="value">the proposed value</param>
        /// <returns>whether the value passed in is valid with respect to the PropertySymbolDataModel</returns>
        protected override bool CanSetValueOnElements(object value)
        {
            // Every selected model must accept the value. A single model that is not a progress
            // bar blocks the edit. With no models, All returns true.
            return Models.All(model => CanSetValueOnElement(model, value));
        }

        private static int Compare<TValue>(TValue left, TValue right)
        {
            return (DataTypeDescriptors.GetDescriptorInstance<TValue>() as IOpComparison<TValue>).Compare(left, right);
        }

        private bool CanSetValueOnElement(Element model, object value)
        {
            if (model is LVProgressBarModel progressBarModel)
            {
                Type type = value.GetType();
                // The value's own runtime type becomes the comparison type, so the current limits
                // are converted to that type first.
                Func<object, object, int> compare = _compare.Make(type);
                object maximum = progressBarModel.Maximum;
                object minimum = progressBarModel.Minimum;
                Type maximumType = maximum.GetType();
                Type minimumType = minimum.GetType();
                if (maximum.GetType() != type)
                {
                    maximum = _convert.Make(type, maximumType)(maximum);
                }

                if (minimum.GetType() != type)
                {
                    minimum = _convert.Make(type, minimumType)(minimum);
                }

                // The comparisons are strict. With Maximum 100, a Minimum of 99 is accepted but
                // 100 is rejected. With Minimum 0, a Maximum of 0 is rejected.
                if (Identifier == LVProgressBarModel.MinimumSymbol && compare(value, maximum) < 0)
                {
                    return true;
                }

                if (Identifier == LVProgressBarModel.MaximumSymbol && compare(value, minimum) > 0)
                {
                    return true;
                }
            }

            // Any symbol other than Minimum or Maximum is also rejected here.
            return false;
        }

        private static object ConvertValue<TNewValue, TOldValue>(TOldValue oldValue)
        {
            TNewValue newValue = default(TNewValue);
            IOpContinuous<TOldValue> oldDescriptor = DataTypeDescriptors.GetDescriptorInstance<TOldValue>() as IOpContinuous<TOldValue>;
            IOpContinuous<TNewValue> newDescriptor = DataTypeDescriptors.GetDescriptorInstance<TNewValue>() as IOpContinuous<TNewValue>;
            // A value of a continuous type is rounded by its own descriptor before it is converted
            // to a non-continuous type.
            if (oldDescriptor != null && newDescriptor == null)
            {
                oldValue = oldDescriptor.Round(oldValue);
            }

            IOpConversion<TOldValue, TNewValue> converter = DataTypeDescriptors.GetConverter<TOldValue, TNewValue>();
            if (converter != null)
            {
                converter.TryConvert(oldValue, out newValue);
            }
            else
            {
                // Used only when no descriptor converter exists. The invariant culture keeps the
                // conversion from depending on locale settings.
                newValue = (TNewValue)Convert.ChangeType(oldValue, typeof(TNewValue), CultureInfo.InvariantCulture);
            }

            return newValue;
        }
    }
}
