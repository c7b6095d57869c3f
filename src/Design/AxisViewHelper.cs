using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using FuseNI = NationalInstruments.FuseControlsImplementation;
using NationalInstruments.AutomationInterfaces;
using NationalInstruments.Controls.Internal;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Controls.SourceModel.Internal;
using NationalInstruments.Internal;
using NationalInstruments.Internal.Controls;
using Foundation;
using Math = System.Math;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Defines a base class for manipulating the model of various Axis types.
    /// Circumvents the need to have seperate models with identical properties.
    /// </summary> 
    public abstract class AxisViewHelper 
    {
        /// <summary>
        /// Returns the range of the axis.
        /// </summary>
        public abstract IRange Range { get; set; }

        /// <summary>
        /// Raised whenever the axis model's range value has changed.
        /// </summary>
        public abstract event EventHandler RangeChanged;

        /// <summary>
        /// Returns the label of the axis.
        /// </summary>
        public abstract object Label { get; }

        /// <summary>
        /// Returns the graph parent of the axis.
        /// </summary>
        public abstract NationalInstruments.Controls.Primitives.IQueryableGraph GraphParent { get; }

        /// <summary>
        /// Returns the dependency property for the axis's MajorGridLines.
        /// </summary>
        public abstract NationalInstruments.Core.PlatformDependencyProperty GridLinesProperty { get; }

        /// <summary>
        /// Returns the MajorDivisions of the axis.
        /// </summary>
        public abstract RangeLabeledDivisions MajorDivisions { get; }

        /// <summary>
        /// Returns the MinorDivisions of the axis.
        /// </summary>
        public abstract RangeDivisions MinorDivisions { get; }

        /// <summary>
        /// Creates a new AxisViewHelper for the given axis.
        /// </summary>
        /// <param name="valueType">Type of Data the axis is expecting</param>
        /// <param name="view">Axis to manipulate</param>
        /// <returns>AxisViewHelper class/subclass that defines and conforms to the helper API</returns>
        public static AxisViewHelper CreateHelper(Type valueType, ICartesianAxis view)
        {
            // valueType must be the data type of the Axis<T> that view really is. Otherwise the
            // cast in the constructor fails, and Activator reports that failure wrapped in a
            // TargetInvocationException.
            return (AxisViewHelper)Activator.CreateInstance(typeof(AxisViewHelperImplementation<>).MakeGenericType(valueType),
                new object[] { view });
        }

        /// <summary>
        /// Implementation class of the helper.
        /// </summary>
        [PreserveAttribute(AllMembers = true)]
        private sealed class AxisViewHelperImplementation<TData> : AxisViewHelper
        {
            private readonly Axis<TData> _view;
            public AxisViewHelperImplementation(ICartesianAxis view)
            {
                _view = (Axis<TData>)view;
                //tell the model to send event notifications to this class
                //but make sure you sever the connection when this helper
                //is found defunct.
                var weakThis = new WeakReference(this);
                // Set to null first so that the lambda can refer to itself and remove itself from
                // the view's event.
                EventHandler<ValueChangedEventArgs<Range<TData>>> weakEventHandler = null;
                weakEventHandler = (s, e) =>
                {
                    var target = (AxisViewHelperImplementation<TData>)weakThis.Target;
                    if (target != null)
                    {
                        // The view's sender is passed through, and the typed range arguments reach
                        // listeners as plain EventArgs.
                        target.RangeChanged(s, e);
                    }
                    else
                    {
                        _view.RangeChanged -= weakEventHandler;
                    }
                };
                _view.RangeChanged += weakEventHandler;
            }

            /// <inheritdoc/>
            public override IRange Range
            {
                get
                {
                    return _view.Range;
                }
                set
                {
                    // A range whose type already matches is stored as is. A null range falls back
                    // to the range symbol's default value, and any other range type is converted
                    // element by element.
                    _view.Range = value is Range<TData>
                        ? (Range<TData>)value
                        : ConvertRange(value ?? (IRange)CartesianAxisModel.RangeSymbol.DefaultMetadata.DefaultValue);
                }
            }
            private static Range<TData> ConvertRange(IRange range)
            {
                var minimum = range.GetMinimum();
                var maximum = range.GetMaximum();
                // ChangeType uses the invariant culture so that parsing does not depend on the
                // user's locale. Converting double to int rounds half to even, so a range of
                // 0.4..10.5 becomes 0..10. Values that cannot convert throw InvalidCastException,
                // FormatException or OverflowException.
                var newRangeMinimum = (TData)Convert.ChangeType(minimum, typeof(TData), CultureInfo.InvariantCulture);
                var newRangeMaximum = (TData)Convert.ChangeType(maximum, typeof(TData), CultureInfo.InvariantCulture);
                return new Range<TData>(newRangeMinimum, newRangeMaximum);
            }

            /// <summary>
            /// The empty delegate means the event always has an invoker, so the forwarding handler
            /// can raise it without checking for null.
            /// </summary>
            public override event EventHandler RangeChanged = delegate { };

            /// <inheritdoc/>
            public override object Label
            {
                get { return _view.Label; }
            }

            /// <inheritdoc/>
            public override NationalInstruments.Controls.Primitives.IQueryableGraph GraphParent
            {
                get { return _view.GraphParent; }
            }

            /// <inheritdoc/>
            public override NationalInstruments.Core.PlatformDependencyProperty GridLinesProperty
            {
                // This is a static property, so every helper for the same TData returns the same
                // value.
                get { return Axis<TData>.MajorGridLinesProperty; }
            }

            /// <inheritdoc/>
            public override RangeLabeledDivisions MajorDivisions
            {
                get { return _view.MajorDivisions; }
            }

            /// <inheritdoc/>
            public override RangeDivisions MinorDivisions
            {
                get { return _view.MinorDivisions; }
            }
        }
    }
}
