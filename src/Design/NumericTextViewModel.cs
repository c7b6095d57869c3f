/*
 * Design-time view model for a numeric text box. It picks a concrete WPF box from the runtime
 * numeric type and the radix flag, wraps it in a generic NumericTextViewHelper, and routes model
 * property changes to that helper. Turning RadixVisibility on or off rebuilds both view and
 * helper, because radix and plain boxes are different classes. While the radix is visible, a
 * listener on the runtime control's RadixBase property writes user changes back into the model
 * inside a transaction. After a run, the radix and the range are copied from the runtime visual
 * into the model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NationalInstruments.Core;
using NationalInstruments.Controls.Internal;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Design;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.FuseControls;
using NationalInstruments.MocCommon;
using NationalInstruments.MocCommon.Controls.Design;
using NationalInstruments.Restricted;
using NationalInstruments.RuntimeSerialization;
using NationalInstruments.SourceModel;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.MocCommon.Design;
using NationalInstruments.Restricted.FeatureToggles;
using static NationalInstruments.DataTypes.PFTypes;

namespace NationalInstruments.Controls.Design
{
	/// <summary>
	/// A viewmodel for <see cref="NumericTextBoxModel"/>.
	/// </summary>
	public partial class NumericTextViewModel : NumericControlViewModel
	{
	    /// <summary>
	    /// Holds at most one listener. BindToView and PostAddedToVisualTree attach it;
	    /// PreRemovedFromVisualTree and an out-of-tree change notification drop it.
	    /// </summary>
	    private DependencyPropertyListener _radixBaseListener;

	    /// <summary>
		/// Initializes a new instance of the <see cref="NumericTextViewModel"/> class.
		/// </summary>
		/// <param name="model">The model associated with this view model.</param>
		public NumericTextViewModel(Element model) : base(model)
		{
		}

	    /// <inheritdoc />
	    public override ResizeDirections ResizeDirections => ResizeDirections.Horizontal;

	    /// <inheritdoc />
	    protected override ResourceUri ForegroundUri =>
	        new ResourceUri(
	        typeof(NumericTextViewModel),
	        string.Format(
	        CultureInfo.InvariantCulture,
	        "Resources/FrontPanel/NeutralNumeric{0}",
	        (Model as IDirectionalControl).GetValueOrDefault(c => c.Directionality)));

	    /// <inheritdoc />
	    protected override bool ShouldUpdateHeightWhenFontSizeChanges => true;

	    /// <summary>
	    /// Gets whether or not to listen for changes to the runtime radix property on
	    /// the runtime control.
	    /// </summary>
	    protected virtual bool ListensForRadixProperty => true;

	    /// <inheritdoc/>
	    public override void OnRunFinished(PlatformVisual runtimeVisual)
	    {
	        base.OnRunFinished(runtimeVisual);

	        var helper = (ISetTextBoxProperties)Helper;
	        var numericTextBoxModel = (NumericTextBoxModel)Model;

	        // GetRadixBase casts to a radix box, so the radix is read only when the model shows
	        // it.
	        if (numericTextBoxModel.RadixVisibility == SMVisibility.Visible)
	        {
	            numericTextBoxModel.Radix = helper.GetRadixBase((FrameworkElement)runtimeVisual);
	        }

	        var runtimeType = NITypeToRuntimeType(numericTextBoxModel.ValueType);
	        // A fresh helper is built around the runtime visual, with a null view model, so the
	        // range read back comes from the running control and not from the design-time view.
	        var minMaxHelper = (IProvideMinMax)CreateHelper(runtimeType, null, (FrameworkElement) runtimeVisual);
            
            numericTextBoxModel.Minimum = minMaxHelper.GetMinimum();
            numericTextBoxModel.Maximum = minMaxHelper.GetMaximum();
	    }

	    /// <inheritdoc/>
	    public override IEnumerable<NumericDisplayFormat> GetFormatsSupported(NIType type)
	    {
	        // The cast assumes the base returns a Collection. With the radix visible, Hex and Bin
	        // are removed from the offered formats.
	        var formats = (Collection<NumericDisplayFormat>)base.GetFormatsSupported(type);

	        if (((NumericTextBoxModel)Model).RadixVisibility == SMVisibility.Visible)
	        {
                formats.Remove(NumericDisplayFormat.Hex);
                formats.Remove(NumericDisplayFormat.Bin);
	        }

	        return formats;
	    }

	    /// <inheritdoc />
        protected override NumericControlViewHelper CreateHelper(Type valueType, NumericControlViewModel viewModel, FrameworkElement view)
		{
			// viewModel may be null, as in OnRunFinished; the helper only stores it.
			return CreateTextViewHelper(valueType, viewModel as NumericTextViewModel, view);
		}

        /// <inheritdoc/>
        protected override FrameworkElement CreateViewForType(Type numericType)
        {
            // currentType is the model's NI type and sets the default range below; numericType is
            // the CLR runtime type and chooses the box class.
            var currentType = ((NumericTextBoxModel)Model).ValueType;
            var numericModel = (INumericModel)Model;
            var valueFormatter = numericModel.GetViewNumericValueFormatter();
            FrameworkElement view;
            // The radix flag affects only Number and integer types; complex, Single and Double
            // values always get plain boxes.
            var withRadix = numericModel.RadixVisibility == SMVisibility.Visible;

            if (numericType == typeof(ComplexDouble))
            {
                view = new NumericTextBoxComplexDouble();
            }
            else if (numericType == typeof(ComplexSingle))
            {
                view = new NumericTextBoxComplexSingle();
            }
            else if (typeof(DataValues.Number).IsAssignableFrom(numericType))
            {
                view = withRadix ? new RadixNumericTextBoxNumber() : new NumericTextBoxNumber();
            }
            else if (typeof(DataValues.ComplexNumber).IsAssignableFrom(numericType))
            {
                view = new NumericTextBoxComplexNumber();
            }
            else
            {
                // For example, TypeCode.Int16 with the radix visible gives
                // RadixNumericTextBoxInt16. Any type code not listed, such as Decimal, throws
                // ArgumentException.
                switch (Type.GetTypeCode(numericType))
                {
                    case TypeCode.Byte:
                        view = withRadix ? new RadixNumericTextBoxUInt8() : new NumericTextBoxUInt8();
                        break;
                    case TypeCode.SByte:
                        view = withRadix ? new RadixNumericTextBoxInt8() : new NumericTextBoxInt8();
                        break;
                    case TypeCode.Int16:
                        view = withRadix ? new RadixNumericTextBoxInt16() : new NumericTextBoxInt16();
                        break;
                    case TypeCode.UInt16:
                        view = withRadix ? new RadixNumericTextBoxUInt16() : new NumericTextBoxUInt16();
                        break;
                    case TypeCode.Int32:
                        view = withRadix ? new RadixNumericTextBoxInt32() : new NumericTextBoxInt32();
                        break;
                    case TypeCode.UInt32:
                        view = withRadix ? new RadixNumericTextBoxUInt32() : new NumericTextBoxUInt32();
                        break;
                    case TypeCode.Int64:
                        view = withRadix ? new RadixNumericTextBoxInt64() : new NumericTextBoxInt64();
                        break;
                    case TypeCode.UInt64:
                        view = withRadix ? new RadixNumericTextBoxUInt64() : new NumericTextBoxUInt64();
                        break;
                    case TypeCode.Single:
                        view = new NumericTextBoxSingle();
                        break;
                    case TypeCode.Double:
                        view = new NumericTextBoxDouble();
                        break;
                    default:
                        throw new ArgumentException("Type must be a numeric type.");
                }
            }

            PlatformVisual modal = null;
            // While an edit control exists, its edit panel is passed as the modal scope for focus
            // behavior; otherwise null is passed.
            if (EditControl != null)
            {
                modal = EditControl.EditPanel;
            }

            ControlFocusBehavior.SetIsAttachedControlFocusBehavior(view, modal);

            // OnViewLoaded re-evaluates Foreground once the box is loaded.
            view.Loaded += OnViewLoaded;

            // This helper only configures the new view; SetProperty's RadixVisibility case builds
            // another one for the same view and stores that.
            var helper = (ISetTextBoxProperties)CreateHelper(numericType, this, view);

            if (!currentType.IsComplexFloatingPoint())
            {
                // Complex floating-point types skip this, so their boxes keep their own range; all
                // others start at the range returned for the model's type.
                var defaultRange = NumericRangeHelpers.GetMaximumRange(currentType, true);

                helper.SetMinimum(defaultRange.GetMinimum());
                helper.SetMaximum(defaultRange.GetMaximum());
            }

            // The formatter is applied after the range, using the string read at the top of the
            // method.
            helper.SetValueFormatter(valueFormatter);

            return view;
        }

        /// <summary>
        /// Called before this <see cref="Element"/> is removed from the <see cref="Element.VisualHierarchyRoot"/>.
        /// </summary>
        public override void PreRemovedFromVisualTree()
        {
            base.PreRemovedFromVisualTree();
            // Detaches the radix listener so a removed element no longer writes radix changes into
            // its model.
            StopListeningToRadixBaseDependencyProperty();
        }

        /// <summary>
        /// Called after this <see cref="Element"/> has been added the <see cref="Element.VisualHierarchyRoot"/>.
        /// </summary>
        public override void PostAddedToVisualTree()
        {
            base.PostAddedToVisualTree();

            // Derived view models can turn listening off; the listener watches ProxiedElement, the
            // runtime control.
            if (ListensForRadixProperty)
            {
                var runtimeControl = ProxiedElement as FrameworkElement;

                if (((NumericTextBoxModel)Model).RadixVisibility == SMVisibility.Visible)
                {
                    ListenToRadixBaseDependencyProperty(runtimeControl);
                }
            }
        }

	    private void ListenToRadixBaseDependencyProperty(FrameworkElement newView)
	    {
		// Replacing a listener unsubscribes the old one first, so only one handler is ever
		// attached.
		if (_radixBaseListener is not null)
		{
		    StopListeningToRadixBaseDependencyProperty();
		}

		// The property is found by name, read from the Number radix box's dependency property, on
		// whatever view is passed in.
		_radixBaseListener = new DependencyPropertyListener(
		    newView,
		    RadixNumericTextBox<DataValues.Number>.RadixBaseProperty.Name);

		_radixBaseListener.Changed += OnRadixBaseListenerChanged;
	    }

	    private void StopListeningToRadixBaseDependencyProperty()
	    {
		if (_radixBaseListener is not null)
		{
		    _radixBaseListener.Changed -= OnRadixBaseListenerChanged;
		    // Only unsubscribes and drops the reference; calling this again is harmless because of
		    // the null check.
		    _radixBaseListener = null;
		}
	    }

	    private void  OnRadixBaseListenerChanged(object sender, DependencyPropertyListenerChangedEventArgs args)
	    {
		// If the changed visual is no longer under the edit control's root modeled visual, as with
		// a view replaced after a rebuild, the listener detaches and the change is ignored. This
		// assumes EditControl is set.
		if (!VisualTreeWalker.GetVisualAncestors((PlatformVisual)((DependencyPropertyListener)sender).Source).Contains(EditControl.RootModeledVisual))
		{
		    StopListeningToRadixBaseDependencyProperty();
		    return;
		}

		var radixBase = (RadixBase)args.NewValue;
		NumericTextBoxModel controlModel = Model as NumericTextBoxModel;

		// Skipped in a read-only editor, for other model types, or when the model already holds
		// this radix, which also keeps model-driven pushes from being written back.
		if (!DocumentEditor.IsReadOnly && controlModel is not null && controlModel.Radix != radixBase)
	        {
			// There is a special case where if someone views a radix control in another radix,
			// change back to decimal and check it, it goes back to its original radix. So
			// the control doesnt reformat. If you just clear the format box the right value appears.
			// Need to update the indicator radix to be decimal so that it displays correctly.
			if (!(controlModel.Radix == INumericModelExtensions.DefaultRadixBase && radixBase == RadixBase.Decimal))
			{
				// The radix and the formatter change share one transaction labelled "Update
				// value", so they are applied together.
				using (IActiveTransaction transaction = ((Element)Model).TransactionManager.BeginTransaction("Update value"))
				{
					controlModel.Radix = radixBase;

					controlModel.ApplyNumericValueFormatterChange(formatterModel =>
					{
						// For any radix other than the enum default, the formatter resets to 6
						// digits, no thousands separator and no forced sign; the display format is
						// always recomputed from the radix.
						if (controlModel.Radix != default(RadixBase))
						{
							formatterModel.Digits = 6;
							formatterModel.ShowThousandsSeparator = false;
							formatterModel.AlwaysShowSign = false;
						}

						formatterModel.DisplayFormat = controlModel.GetDisplayFormatFromRadix();
					});


					transaction.Commit();
				}
			}
	        }
	    }

        private static NumericControlViewHelper CreateTextViewHelper(
	        Type numericType,
	        NumericTextViewModel viewModel,
	        FrameworkElement view)
        {
            // Subclasses collapse to Number or ComplexNumber, so the helper's T matches the view's
            // base type; for example, a subclass of Number yields NumericTextViewHelper<Number>.
            // MakeGenericType throws if the type does not meet the helper's constraints.
            if (numericType.IsSubclassOf(typeof(DataValues.Number)))
            {
                numericType = typeof(DataValues.Number);
            }
            else if (numericType.IsSubclassOf(typeof(DataValues.ComplexNumber)))
            {
                numericType = typeof(DataValues.ComplexNumber);
            }

            var helperGenericType = typeof(NumericTextViewHelper<>).MakeGenericType(numericType);

            // Activator needs the helper constructor that takes (NumericTextViewModel,
            // FrameworkElement), with arguments in that order.
            return (NumericControlViewHelper)Activator.CreateInstance(helperGenericType, viewModel, view);
        }

        /// <inheritdoc />
        public override void BindToView(PlatformVisual view)
	    {
	        base.BindToView(view);
	        
	        // The null visual is skipped, so a listener is attached only to a real view with the
	        // radix visible.
	        if (((NumericTextBoxModel)Model).RadixVisibility == SMVisibility.Visible
	            && view != PlatformVisual.NullVisual)
		{
		    ListenToRadixBaseDependencyProperty((FrameworkElement)view);
		}

	    }

		/// <summary>
		/// Sets the specified property.
		/// </summary>
		/// <param name="identifier">Identifies the property to set.</param>
		/// <param name="value">The property value.</param>
		protected override void SetProperty(PropertySymbol identifier, object value)
		{
			// Helpers without text-box support send every property to the base class.
			var helper = Helper as ISetTextBoxProperties;
			if (helper == null)
			{
				base.SetProperty(identifier, value);
				return;
			}

		    switch (identifier.Name)
		    {
		        case "Maximum":
		            // CheckForValueTypeChange receives a callback that repeats this same
		            // SetProperty; when it returns true, nothing is set here.
		            if (CheckForValueTypeChange(identifier, value, () => SetProperty(identifier, value)))
					{
						break;
					}

		            helper.SetMaximum(value);
		            break;
		        case "Minimum":
		            if (CheckForValueTypeChange(identifier, value, () => SetProperty(identifier, value)))
		            {
		                break;
		            }

		            helper.SetMinimum(value);
		            break;
		        case "ButtonsLocation":
		            helper.SetButtonsLocation((HorizontalLocation)value);
		            break;
		        case "RadixVisibility":
		            // Setting the visibility it already has does not rebuild the view.
		            if (helper.RadixVisibility == (SMVisibility)value)
		            {
		                break;
		            }

		            var type = NITypeToRuntimeType(((NumericTextBoxModel)Model).ValueType);
		            var view = CreateViewForType(type);
		            // The new helper is stored and gets its radix visibility before ReplaceView
		            // swaps the view in, so the cached value matches the view on screen.
		            Helper = CreateHelper(type, this, view);

		            helper = Helper as ISetTextBoxProperties;
		            helper.RadixVisibility = (SMVisibility)value;

		            ReplaceView(view);
		            break;
		        case "RadixBase":
		            if (helper.RadixVisibility != SMVisibility.Visible)
		            {
		                break;
		            }
		            RadixBase radix = (RadixBase)value;
		            // The default radix is shown by the view as Decimal.
		            if (radix == INumericModelExtensions.DefaultRadixBase)
		            {
		                radix = RadixBase.Decimal;
		            }
		            helper.SetRadixBase(radix);
		            break;
		        case "ValueFormatter":
		            // The incoming value is not used; the formatter string is read again from the
		            // model.
		            string format = ((INumericModel)Model).GetViewNumericValueFormatter();
		            helper.SetValueFormatter(format);
		            break;
		        case "Interval":
		            var runtimeType = NITypeToRuntimeType(((NumericTextBoxModel)Model).ValueType);
		            // A null interval becomes 0.0, and conversion to the runtime type happens
		            // before the type-change check. For example, 0.5 for an Int32 control converts
		            // to 0, since Convert rounds halves to the even number.
		            object standardSmallChange = Convert.ChangeType(value ?? 0.0, runtimeType, CultureInfo.InvariantCulture);
		            if (CheckForValueTypeChange(identifier, value, () => SetProperty(identifier, value)))
		            {
		                break;
		            }
		            Helper.SetInterval(standardSmallChange);
		            break;
		        case "UnitAnnotation":
		            Helper.SetUnitAnnotation((string)value);
		            break;
		        case "TextAlignment":
		            helper.SetTextAlignment(((SMTextAlignment) value).ToTextAlignment());
		            break;
		        case "IsReadOnly":
		        case "ButtonsVisibility":
			    // Both properties feed one interaction mode, so either change recomputes it from
			    // the whole model.
			    var interactionMode = ((NumericTextBoxModel)Model).CalculateInteractionMode();
			    helper.SetInteractionMode(interactionMode);
		            break;
		        default:
		            base.SetProperty(identifier, value);
		            break;
		    }
		}

		/// <summary>
		/// Invalidating Foreground after load makes the box evaluate that property again.
		/// </summary>
		private void OnViewLoaded(object sender, RoutedEventArgs e)
		{
			(sender as Control).InvalidateProperty(Control.ForegroundProperty);
		}

		/// <inheritdoc />
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);

            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.FormatGroupCommand))
                {
                   // The Show Radix checkbox is added to the Format group.
                   context.Add(LiteralCommands.ShowRadixCommand, CheckBoxFactory.ForConfigurationPane);
                }

                using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
                {
                    NumericDesignerCommands.AddIncrementDecrementButtonsLocationCommand(context);
                    // Transparent-control color commands are added only when the feature toggle is
                    // on.
                    if (ControlsDesignFeatureToggles.IsTransparentControlCommandsEnabled)
                    {
                        context.Add(CommandHelpers.CreateAdjacentSeparator(VisualModelCommands.ForegroundCommand, false));
                        context.Add(VisualModelCommands.ForegroundCommand, ColorBoxFactory.ForColorOnlyConfigurationPane);
                        context.Add(OverridableColorCommands.BackgroundThemeBrushCommand, ColorBoxFactory.ForConfigurationPane);
                        context.Add(OverridableColorCommands.BorderThemeBrushCommand, ColorBoxFactory.ForConfigurationPane);
                    }
                }
            }
        }

        /// <inheritdoc/>
        public override PlatformImage GetContentPlaceholderImage(string name, SMRect bounds)
        {
            var textBox = (NumericTextBoxModel)Model;

            var numericHelper = (ISetTextBoxProperties)Helper;

            // For radix views the helper's ValueFormatter is null, and that null is what is
            // passed.
            var content = NumericLiteralHelpers.GetFormattedText(numericHelper.ValueFormatter, textBox.Value, textBox.ValueType, ProxiedElement);

            var foreground = new SMSolidColorBrush(Model.Foreground);
            // The placeholder is drawn right-aligned with the model's font and foreground color.
            var image = Model.CreateImageFromContent(bounds, content, Model.Font, foreground, System.Windows.TextAlignment.Right);
    
            return image;
        }
    }
}
