using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using NationalInstruments.Common.SourceModel.Enums;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DataTypes.Adapters;
using NationalInstruments.DesignResources;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Controls.MocControls;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.Controls.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View model for SelectorInfo
    /// </summary>
    public class RingSelectorInfoViewModel : SelectorInfoViewModel
    {
        /// <summary>
        /// Holds Value updates that arrive while Helper still has the old value type. They are
        /// replayed in order once a ValueType change has replaced Helper.
        /// </summary>
        private readonly Queue<Action> _queuedPropertyChanges = new Queue<Action>();

        /// <summary>
        /// Initializes a new instance of the <see cref="RingSelectorInfoViewModel"/> class.
        /// </summary>
        /// <param name="model">The model object that matches this view model.</param>
        public RingSelectorInfoViewModel(Element model)
            : base(model)
        {
        }

        /// <inheritdoc/>
        public override void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
        {
            IDisposable ignoreDisposable = null;

            // While selector entries are reordered, the owning ring selector ignores view value
            // changes until base handling is done, so the moved values are not read back from the
            // view. The owner must be a RingSelectorModel.
            if (propertyName == "Value" && transactionItem.ParentTransaction.HasTag(typeof(SelectorInfoReorderTag)))
            {
                RingSelectorModel ringSelectorModel = (RingSelectorModel)modelElement.Owner;
                RingSelectorViewModel selectorViewModel = (RingSelectorViewModel)EditControl.FindOrCreateViewModelForModel(null, ringSelectorModel);
                ignoreDisposable = selectorViewModel.IgnoreViewValueChanges();
            }

            // A null resource is allowed in a using statement; without the reorder tag nothing is
            // disposed.
            using (ignoreDisposable)
            {
                base.ModelPropertyChanged(modelElement, propertyName, transactionItem);
            }
        }

        /// <summary>
        /// Creates MWF View
        /// </summary>
        /// <returns>The newly created view object</returns>
        public override object CreateView()
        {
            // The model must be a RingSelectorInfoModel; otherwise the as-cast gives null and this
            // throws NullReferenceException.
            Type valueType = (Model as RingSelectorInfoModel).ValueType.NITypeToRuntimeType();
            // The view does not depend on the type; only Helper does.
            SelectorInfo view = this.CreateViewForType(valueType);
            this.Helper = RingSelectorInfoViewHelper.CreateHelper(valueType, this, view);
            return view;
        }

        /// <inheritdoc/>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // Until CreateView has set Helper, every property change is dropped, including those
            // meant for the base class.
            if (Helper == null)
            {
                return;
            }

            SelectorInfo view = ProxiedElement as SelectorInfo;

            switch (identifier.Name)
            {
                case "ValueType":
                    Type valueType = ((NIType)value).NITypeToRuntimeType();
                    // This return also skips the replay loop below, so queued values wait for a
                    // later ValueType change that replaces Helper.
                    if (Helper.ValueType == valueType)
                    {
                        return;
                    }

                    // The new helper wraps the same view object.
                    Helper = RingSelectorInfoViewHelper.CreateHelper(valueType, this, view);
                    break;
                case "Value":
                    // The check uses the model's current type, not the incoming value. If the
                    // model has switched from Int32 to Double but Helper is still Int32, the value
                    // is queued.
                    Type currentModelValueType = (Model as RingSelectorInfoModel).ValueType.NITypeToRuntimeType();
                    if (Helper.ValueType == currentModelValueType)
                    {
                        Helper.SetValue(value);
                    }
                    else
                    {
                        // delay setting value until model reflects change to ValueType
                        _queuedPropertyChanges.Enqueue(() => SetProperty(identifier, value));
                    }

                    return;
                case "DisplayValue":
                    // A null display value throws NullReferenceException in ToString.
                    Helper.SetDisplayValue(value);
                    return;
                default:
                    base.SetProperty(identifier, value);
                    return;
            }

            // process any delayed changes
            // supports the case where the change to the model's ValueType triggers a
            // reset of Value which then attempts to set Value on the view, which has
            // its own idea of what its ValueType should be. So the call to SetValue is
            // delayed until the view has updated its ValueType based on the change.
            while (_queuedPropertyChanges.Count > 0)
            {
                // Each replay goes back through SetProperty and is checked against the new Helper
                // type.
                _queuedPropertyChanges.Dequeue()();
            }
        }

        /// <summary>
        /// Creates the view for type.
        /// </summary>
        /// <param name="valueType">The value type.</param>
        /// <returns>The view</returns>
        private SelectorInfo CreateViewForType(Type valueType)
        {
            return new SelectorInfo();
        }

        /// <summary>
        /// Gets or sets the helper that is responsible for setting values on the view.
        /// </summary>
        protected RingSelectorInfoViewHelper Helper { get; set; }

        /// <summary>
        /// Abstract base class that abstracts the calls made to the WPF view to set values.
        /// </summary>
        protected abstract class RingSelectorInfoViewHelper
        {
            /// <summary>
            /// Sets the value.
            /// </summary>
            /// <param name="value">The value.</param>
            public abstract void SetValue(object value);

            /// <summary>
            /// Sets the display value.
            /// </summary>
            /// <param name="displayValue">The display value.</param>
            public abstract void SetDisplayValue(object displayValue);

            /// <summary>
            /// Gets the type of the value managed by this helper.
            /// </summary>
            public abstract Type ValueType { get; }

            /// <summary>
            /// Creates an instance of the appropriate helper based on the runtime type of the property.
            /// </summary>
            /// <param name="valueType">The runtime type of the property.</param>
            /// <param name="viewModel">The model.</param>
            /// <param name="view">The view.</param>
            /// <returns>A newly create helper of the appropriate generic type.</returns>
            [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Type.MakeGenericType")]
            public static RingSelectorInfoViewHelper CreateHelper(Type valueType, RingSelectorInfoViewModel viewModel, SelectorInfo view)
            {
                // This builds a RingSelectorInfoViewHelper for valueType by reflection; the
                // constructor arguments must stay in the order view model, view.
                return (RingSelectorInfoViewHelper)Activator.CreateInstance(typeof(RingSelectorInfoViewHelper<>).MakeGenericType(valueType), viewModel, view);
            }
        }

        /// <summary>
        /// Concrete ring selector info view helper.
        /// Handles the setting of values on the control.
        /// </summary>
        /// <typeparam name="TValue">The strongly typed underlying type.</typeparam>
        protected class RingSelectorInfoViewHelper<TValue> : RingSelectorInfoViewHelper
        {
            /// <summary>
            /// Gets the view.
            /// </summary>
            protected SelectorInfo View { get; private set; }

            /// <summary>
            /// Initializes a new instance of the RingSelectorInfoViewModel.RingSelectorInfoViewHelper class.
            /// </summary>
            /// <param name="viewModel">The owning view model.</param>
            /// <param name="view">SelectorInfo view object.</param>
            public RingSelectorInfoViewHelper(RingSelectorInfoViewModel viewModel, SelectorInfo view)
            {
                this.View = view;
            }

            /// <summary>
            /// Sets the display value.
            /// </summary>
            /// <param name="displayValue">The display value.</param>
            public override void SetDisplayValue(object displayValue)
            {
                // A null display value throws NullReferenceException.
                View.DisplayValue = displayValue.ToString();
            }

            /// <summary>
            /// Sets the value.
            /// </summary>
            /// <param name="value">The value.</param>
            public override void SetValue(object value)
            {
                // The value must convert to TValue, or this throws InvalidCastException or
                // OverflowException. The invariant culture makes "1.5" parse the same in every
                // locale. Doubles round to even, so 2.5 becomes 2 for Int32.
                View.Value = Convert.ChangeType(value, typeof(TValue), CultureInfo.InvariantCulture);
            }

            /// <summary>
            /// Gets the type of the value managed by this helper.
            /// </summary>
            public override Type ValueType => typeof(TValue);
        }
    }
}
