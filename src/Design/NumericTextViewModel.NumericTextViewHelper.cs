/*
 * Forwards design-time text-box settings from NumericTextViewModel to a WPF numeric text box,
 * which is either a plain NumericTextBox<T> or a radix-capable RadixNumericTextBox<T>. Most
 * setters cast View to the kind they support and do nothing when the view is the other kind. Radix
 * visibility is cached in a field so the view model can compare a requested value against it
 * before rebuilding the view. The format-string converter is created once and reused. Minimum and
 * maximum travel as boxed objects and are cast to T, so callers must pass values of exactly T.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using NationalInstruments.Core;
using NationalInstruments.Restricted;
using NationalInstruments.RuntimeSerialization;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Design;
using NationalInstruments.Controls.Converters;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Restricted.FeatureToggles;
using NationalInstruments.SourceModel;
using static NationalInstruments.DataTypes.PFTypes;
using NationalInstruments.Controls.Internal;
using NationalInstruments.MocCommon.Design;
using NationalInstruments.MocCommon.Controls.Design;

namespace NationalInstruments.Controls.Design
{
	partial class NumericTextViewModel
	{
        /// <summary>
        /// Both type arguments of the base are T. ISetTextBoxProperties carries property pushes
        /// from the view model, and IProvideMinMax reads the range back from a runtime visual after
        /// a run.
        /// </summary>
        protected class NumericTextViewHelper<T> : NumericControlViewHelper<T, T>, ISetTextBoxProperties, IProvideMinMax
            where T : IComparable<T>, IConvertible, IEquatable<T>
        {
            private readonly NumericTextBase<T, T> _view;
            private readonly NumericTextViewModel _viewModel;
            private ValuePresenterConverter _converter;
            private SMVisibility _radixVisibility = SMVisibility.Collapsed;

            public NumericTextViewHelper(NumericTextViewModel viewModel, FrameworkElement view)
				: base(viewModel, view)
            {
                // The cast throws if the view is not a NumericTextBase<T, T>, so plain and radix
                // boxes must share that base for range, buttons and alignment to work.
                _view = (NumericTextBase<T, T>)view;
                _viewModel = viewModel;
			}

            public RadixBase GetRadixBase(FrameworkElement runtimeVisual)
            {
                // Direct cast, so runtimeVisual must be a radix box; OnRunFinished calls this only
                // when radix visibility is Visible.
                return ((RadixNumericTextBox<T>)runtimeVisual).RadixBase;
            }

            public object GetMinimum()
            {
                // The value is returned boxed as T, and OnRunFinished stores it on the model as
                // is.
                return _view.Minimum;
            }

            public object GetMaximum()
            {
                return _view.Maximum;
            }

            public void SetInteractionMode(NumericTextBoxInteractionModes mode)
            {
                var nonRadixView = View as NumericTextBox<T>;
                // Unknown means no explicit mode: IndicatorInteractionMode is used and the view is
                // told to render as an indicator. For example, Unknown becomes
                // NotEditableIndicator with indicator rendering on, while any other mode passes
                // through with it off.
                var modeIsUnknown = mode == NumericTextBoxInteractionModes.Unknown;
                mode = modeIsUnknown ? IndicatorInteractionMode : mode;
                if (nonRadixView != null)
                {
                    nonRadixView.InteractionMode = mode;
                    ViewAppearance.SetRenderIndicator(nonRadixView, modeIsUnknown);
                }
                else
                {
                    // Tried only when the plain cast fails; a view that is neither kind is left
                    // unchanged.
                    var radixView = View as RadixNumericTextBox<T>;
                    if(radixView != null)
                    {
                        radixView.InteractionMode = mode;
                        ViewAppearance.SetRenderIndicator(radixView, modeIsUnknown);
                    }
                }
            }

            public void SetMaximum(object maximum)
            {
                // An unboxing cast, so a boxed int passed where T is double throws
                // InvalidCastException.
                _view.Maximum = (T)maximum;
            }

            public void SetMinimum(object minimum)
            {
                _view.Minimum = (T)minimum;
            }

            public void SetButtonsLocation(HorizontalLocation location)
            {
                _view.ButtonsLocation = location;
            }

            public void SetTextAlignment(TextAlignment alignment)
            {
                _view.TextAlignment = alignment;
            }

            public void SetRadixBase(RadixBase radixBase)
            {
                // Plain boxes have no radix base, so the call is ignored for them.
                var radixNum = View as RadixNumericTextBox<T>;
                if(radixNum != null)
                {
                    radixNum.RadixBase = radixBase;
                }
            }
			
			public SMVisibility RadixVisibility
            {
                get
                {
                    return _radixVisibility;
                }
                set
                {
                    // The field is updated even for plain views, which is what SetProperty
                    // compares against. The SMVisibility value is converted to WPF Visibility by a
                    // numeric enum cast, so the members of the two enums must line up.
                    _radixVisibility = value;
                    var radixNum = View as RadixNumericTextBox<T>;
                    if (radixNum != null)
                    {
                        radixNum.RadixVisibility = (Visibility)value;
                    }
                }
            }

            public void SetValueFormatter(string format)
            {

                var nonRadixView = View as NumericTextBox<T>;
                // Read before the branch on view kind, although only the generic radix branch uses
                // it.
                var minimumFieldWidth = ((INumericModel)_viewModel.Model).NumericValueFormatter.MinimumFieldWidth;
                if (nonRadixView != null)
                {
                    var valueFormatter = GetValueFormatter(format);
                    // Plain boxes receive the converted formatter wrapped in
                    // LVAssignedValueFormatterWrapper.
                    nonRadixView.ValueFormatter = new LVAssignedValueFormatterWrapper() { ValueFormatter = valueFormatter };
                } else
                {
                    var radixViewNumber = View as RadixNumericTextBoxNumber;
                    if(radixViewNumber != null)
                    {
                        // The Number radix box takes only a fixed-point formatter; if the
                        // converter returns another formatter type, `as` yields null and null is
                        // assigned.
                        var fixedPointFormatter = GetValueFormatter(format) as LVFixedPointFormatter;
                        radixViewNumber.FixedPointFormatter = fixedPointFormatter;
                    }
                    else
                    {
                        // Reached for any view that is neither a plain box nor the Number radix
                        // box, so the view is taken to be a RadixNumericTextBox<T>. These boxes
                        // ignore the format string and only get the minimum field width.
                        var radixView = View as RadixNumericTextBox<T>;
                        radixView.MinimumFieldWidth = minimumFieldWidth;
                    }
                }
            }

            private ValueFormatter GetValueFormatter(string format)
            {
                // Created on first use and kept for later conversions by this helper.
                if (_converter == null)
                {
                    _converter = new ValuePresenterConverter();
                }
                // The cast throws if the converter's result is not a ValueFormatter.
                return (ValueFormatter)_converter.ConvertFrom(format);
            }

            public ValueFormatter ValueFormatter
            {
                get
                {
                    var nonRadixNumericTextBox = View as NumericTextBox<T>;
                    // Null for radix views, which GetContentPlaceholderImage then passes on to the
                    // text formatting.
                    return nonRadixNumericTextBox?.ValueFormatter;
                }
            }

            /// <summary>
            /// Derived helpers can override this to choose another default for views whose mode is
            /// Unknown.
            /// </summary>
            protected virtual NumericTextBoxInteractionModes IndicatorInteractionMode => NumericTextBoxInteractionModes.NotEditableIndicator;
        }

		/// <summary>
		/// The text-box operations NumericTextViewModel reaches through its Helper cast.
		/// </summary>
		protected interface ISetTextBoxProperties
        {
            SMVisibility RadixVisibility { get; set; }

            ValueFormatter ValueFormatter { get; }

            void SetInteractionMode(NumericTextBoxInteractionModes mode);

            void SetMaximum(object maximum);

            void SetMinimum(object minimum);

            void SetButtonsLocation(HorizontalLocation location);

            void SetTextAlignment(TextAlignment alignment);

	    void SetRadixBase(RadixBase radixBase);

	    void SetValueFormatter(string format);

	    RadixBase GetRadixBase(FrameworkElement runtimeVisual);
        }

        /// <summary>
        /// Lets OnRunFinished read the range off a helper built around the runtime visual.
        /// </summary>
        protected interface IProvideMinMax
	{
	    object GetMaximum();

	    object GetMinimum();
	}
    }
}
