using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Primitives.Validation;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The base of the view models of the numeric controls (<see cref="NumericControlModel"/>).
    /// The view is the runtime control for the model's value type.
    /// </summary>
    public abstract class NumericControlViewModel : PanelControlViewModel, IFormatsSupported
    {
        /// <summary>The runtime value type the view was made for; null before the view is made.</summary>
        private Type _viewValueType;

        /// <summary>
        /// Initializes a new instance of the <see cref="NumericControlViewModel"/> class.
        /// </summary>
        /// <param name="model">The numeric control model this view model shows.</param>
        protected NumericControlViewModel(Element model)
            : base(model)
        {
        }

        /// <summary>
        /// Makes the runtime control for the model's value type (see <see cref="CreateViewForType"/>)
        /// and shows the model's properties on it.
        /// </summary>
        public override object CreateView()
        {
            var valueType = ModelValueType;
            _viewValueType = valueType;
            var view = CreateViewForType(valueType);
            OnCreatingView(valueType, view);
            InitializeView(view);
            return view;
        }

        /// <summary>Gets the runtime type of the model's value.</summary>
        private Type ModelValueType => Model is NumericControlModel numericModel ? numericModel.ValueType.NITypeToRuntimeType() : typeof(double);

        /// <summary>
        /// The display formats offered for values of <paramref name="type"/>: the floating-point
        /// formats, and for integers the radix formats as well. A new collection each time, so a
        /// derived view model can take formats out of it.
        /// </summary>
        /// <param name="type">The value type.</param>
        public virtual IEnumerable<NumericDisplayFormat> GetFormatsSupported(NIType type)
        {
            var formats = new Collection<NumericDisplayFormat> { NumericDisplayFormat.FloatingPoint, NumericDisplayFormat.Scientific, NumericDisplayFormat.Engineering };
            if (type.IsInteger())
            {
                formats.Add(NumericDisplayFormat.Decimal);
                formats.Add(NumericDisplayFormat.Hex);
                formats.Add(NumericDisplayFormat.Octal);
                formats.Add(NumericDisplayFormat.Bin);
            }
            return formats;
        }

        /// <summary>
        /// Checks whether the model's value type changed since the view was made, so that the
        /// view shows values of another type than <paramref name="identifier"/>'s
        /// <paramref name="value"/>. If so, the view for the model's value type replaces it,
        /// <paramref name="applyToNewView"/> shows the property on the new view, and true is returned.
        /// </summary>
        /// <param name="identifier">The property being shown.</param>
        /// <param name="value">Its value.</param>
        /// <param name="applyToNewView">Shows the property on the view again.</param>
        /// <returns>True when the view was made anew; false when the caller shows the property itself.</returns>
        protected bool CheckForValueTypeChange(DynamicProperties.PropertySymbol identifier, object value, Action applyToNewView)
        {
            if (_viewValueType == null || _viewValueType == ModelValueType)
            {
                return false;
            }
            ReplaceView(CreateView());
            applyToNewView();
            return true;
        }

        /// <summary>
        /// The offset type (the type of a step or a distance between two values) of the runtime
        /// controls whose value type has one of its own; every other value type is its own offset type.
        /// </summary>
        protected static IReadOnlyDictionary<Type, Type> ValueToOffsetType { get; } = new Dictionary<Type, Type>
        {
            { typeof(DateTime), typeof(TimeSpan) },
            { typeof(PrecisionDateTime), typeof(PrecisionTimeSpan) }
        };

        /// <summary>
        /// Gets or sets the helper that passes the model's properties on to the view, typed for the
        /// view's value type; null before the view is made, and for views that need none.
        /// </summary>
        protected NumericControlViewHelper Helper { get; set; }

        /// <summary>
        /// Called when the view for <paramref name="valueType"/> has been made, before the model's
        /// properties are shown on it: makes the view's helper (see <see cref="CreateHelper"/>).
        /// </summary>
        /// <param name="valueType">The runtime type of the model's value.</param>
        /// <param name="view">The view just made.</param>
        protected virtual void OnCreatingView(Type valueType, FrameworkElement view)
        {
            Helper = CreateHelper(valueType, this, view);
        }

        /// <summary>
        /// Makes the helper that works on <paramref name="view"/>, a runtime control for values of
        /// <paramref name="valueType"/>. The base makes none.
        /// </summary>
        /// <param name="valueType">The runtime type of the view's value.</param>
        /// <param name="viewModel">The view model the helper works for (null for a helper that only reads a runtime visual).</param>
        /// <param name="view">The runtime control.</param>
        protected virtual NumericControlViewHelper CreateHelper(Type valueType, NumericControlViewModel viewModel, FrameworkElement view)
        {
            return null;
        }

        /// <inheritdoc />
        protected override void SetProperty(DynamicProperties.PropertySymbol identifier, object value)
        {
            // The step goes to the view through the helper, which converts it to the view's offset
            // type.
            if (identifier.Name == NumericControlModel.IntervalName && Helper != null)
            {
                Helper.SetInterval(value);
                return;
            }

            base.SetProperty(identifier, value);
        }

        /// <summary>
        /// Makes the runtime control that shows values of the given runtime type.
        /// </summary>
        /// <param name="numericType">The runtime type of the model's value (double, int, ...).</param>
        protected abstract FrameworkElement CreateViewForType(Type numericType);

        /// <summary>
        /// Does the view specific work of a view model, so that the view model need not check the
        /// view's type: one helper class per kind of view, closed over the view's value type.
        /// </summary>
        protected abstract class NumericControlViewHelper
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="NumericControlViewHelper"/> class.
            /// </summary>
            /// <param name="viewModel">The view model the helper works for (may be null).</param>
            /// <param name="view">The runtime control the helper works on.</param>
            protected NumericControlViewHelper(NumericControlViewModel viewModel, FrameworkElement view)
            {
                ViewModel = viewModel;
                View = view;
            }

            /// <summary>Gets the view model the helper works for.</summary>
            public NumericControlViewModel ViewModel { get; }

            /// <summary>Gets the runtime control the helper works on.</summary>
            public FrameworkElement View { get; }

            /// <summary>Sets the view's step (its interval).</summary>
            /// <param name="interval">The step, of the model's value type.</param>
            public abstract void SetInterval(object interval);

            /// <summary>Shows the unit annotation with the view's value.</summary>
            /// <param name="annotation">The unit text.</param>
            public void SetUnitAnnotation(string annotation)
            {
                NumericUnitDescription.SetAnnotation(View, annotation);
            }
        }

        /// <summary>
        /// A helper for a view whose values are of type <typeparamref name="TValue"/> and whose
        /// steps are of type <typeparamref name="TOffset"/>.
        /// </summary>
        protected abstract class NumericControlViewHelper<TValue, TOffset> : NumericControlViewHelper
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="NumericControlViewHelper{TValue, TOffset}"/> class.
            /// </summary>
            /// <param name="viewModel">The view model the helper works for (may be null).</param>
            /// <param name="view">The runtime control the helper works on.</param>
            protected NumericControlViewHelper(NumericControlViewModel viewModel, FrameworkElement view)
                : base(viewModel, view)
            {
            }

            /// <inheritdoc />
            public override void SetInterval(object interval)
            {
                ((INumericControl<TValue, TOffset>)View).Interval = ToOffset(interval);
            }

            /// <summary>
            /// The given step as the view's offset type: taken as it is when it already is one,
            /// otherwise converted (invariant culture, so "0.5" reads the same everywhere).
            /// </summary>
            protected static TOffset ToOffset(object offset)
            {
                return offset is TOffset typed
                    ? typed
                    : (TOffset)Convert.ChangeType(offset, typeof(TOffset), CultureInfo.InvariantCulture);
            }
        }
    }
}
