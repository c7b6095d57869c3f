/*
 * Builds the control models that serve as data grid column cells from element creation info. Each
 * method calls the control's own Create and may then adjust it. IsForHtmlPanel decides whether a
 * numeric text box gets a default value formatter. It also decides whether the slider, linear
 * progress bar and drop-down creators return a model or throw NotSupportedException. The selector
 * creators copy default values into explicit property values and add one initial selector info
 * item before returning.
 */
using System;
using NationalInstruments;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    internal static class LVDataGridColumnElementCreationHelper
    {
        /// <summary>
        /// The creation info's new owner must itself be owned by an LVDataGridModel for this to
        /// return true. Any other owner yields false, which makes the HTML-only creators below
        /// throw.
        /// </summary>
        private static bool IsForHtmlPanel(IElementCreateInfo info)
        {
            if (info.NewOwner.Owner is LVDataGridModel dataGridModel)
            {
                return dataGridModel.IsOnHtmlPanel();
            }

            return false;
        }

        public static StringControlModel CreateStringControl(IElementCreateInfo info)
        {
            return StringControlModel.Create(info);
        }

        public static NumericTextBoxModel CreateNumericTextBox(IElementCreateInfo info)
        {
            var model = NumericTextBoxModel.Create(info);

            // Only cells on an HTML panel get a formatter generated from the default numeric
            // formatter model. Otherwise the model is returned exactly as
            // NumericTextBoxModel.Create produced it.
            if (IsForHtmlPanel(info))
            {
                model.ValueFormatter = NumericValueFormatterModelGenerator.Generate(NumericValueFormatterModel.DefaultNumericValueFormatterModel);
            }

            return model;
        }

        public static LVCheckBoxModel CreateCheckBox(IElementCreateInfo info)
        {
            return LVCheckBoxModel.Create(info);
        }

        public static BooleanLEDModel CreateLed(IElementCreateInfo info)
        {
            return BooleanLEDModel.Create(info);
        }

        public static ComboBoxSelectorModel CreateComboBoxSelector(IElementCreateInfo info)
        {
            var selector = ComboBoxSelectorModel.Create(info);

            // Copy settings from defaultSkin
            selector.ValueType = (NIType)selector.DefaultValue(LVSelectorModel.ValueTypeSymbol);
            selector.VisualMode = (SelectorVisualMode)selector.DefaultValue(LVSelectorModel.VisualModeSymbol);
            selector.IsTypeAheadEnabled = (bool)selector.DefaultValue(LVSelectorModel.IsTypeAheadEnabledSymbol);
            selector.AllowUndefinedValueEntry = (bool)selector.DefaultValue(LVSelectorModel.AllowUndefinedValueEntrySymbol);

            // The info model comes from the selector's own CreateInfoModel, and the cast assumes a
            // combo box selector produces a ComboBoxSelectorInfoModel. It gets its default display
            // value and value, so the new combo box starts with exactly one item.
            var selectorInfo = (ComboBoxSelectorInfoModel)selector.CreateInfoModel();
            selectorInfo.DisplayValue = selectorInfo.DefaultValue(SelectorInfoModel.DisplayValueSymbol);
            selectorInfo.Value = selectorInfo.DefaultValue(SelectorInfoModel.ValueSymbol);

            selector.AddSelectorInfo(selectorInfo);
            return selector;
        }

        public static EnumSelectorModel CreateEnumSelector(IElementCreateInfo info)
        {
            var selector = EnumSelectorModel.Create(info);
            // As with the combo box, one info item is created with its default value type, value
            // and display value.
            var selectorInfo = (EnumSelectorInfoModel)selector.CreateInfoModel();
            selectorInfo.ValueType = (NIType)selectorInfo.DefaultValue(SelectorInfoModel.ValueTypeSymbol);
            selectorInfo.Value = selectorInfo.DefaultValue(SelectorInfoModel.ValueSymbol);
            selectorInfo.DisplayValue = selectorInfo.DefaultValue(SelectorInfoModel.DisplayValueSymbol);
            selector.AddSelectorInfo(selectorInfo);
            // The regenerated enum type is computed after AddSelectorInfo, so the selector passed
            // in already holds the new item. The result is then applied to the selector through
            // UpdateDataType.
            var newType = SelectorHelpers.RegenerateEnumType(selector);
            selector.UpdateDataType(selector, newType);
            return selector;
        }

        public static RingSelectorModel CreateRingSelector(IElementCreateInfo info)
        {
            var selector = RingSelectorModel.Create(info);
            selector.ValueType = (NIType)selector.DefaultValue(LVSelectorModel.ValueTypeSymbol);
            selector.IsTypeAheadEnabled = (bool)selector.DefaultValue(LVSelectorModel.IsTypeAheadEnabledSymbol);
            selector.AllowUndefinedValueEntry = (bool)selector.DefaultValue(LVSelectorModel.AllowUndefinedValueEntrySymbol);
            selector.AllowNonSequentialValues = (bool)selector.DefaultValue(RingSelectorModel.AllowNonSequentialValuesSymbol);

            // The ring selector's defaults are copied first, then one info item with default type,
            // value and display value is added.
            var selectorInfo = (RingSelectorInfoModel)selector.CreateInfoModel();
            selectorInfo.ValueType = (NIType)selectorInfo.DefaultValue(SelectorInfoModel.ValueTypeSymbol);
            selectorInfo.Value = selectorInfo.DefaultValue(SelectorInfoModel.ValueSymbol);
            selectorInfo.DisplayValue = selectorInfo.DefaultValue(SelectorInfoModel.DisplayValueSymbol);

            selector.AddSelectorInfo(selectorInfo);

            return selector;
        }

        public static StatusIndicatorModel CreateStatusIndicator(IElementCreateInfo info)
        {
            return StatusIndicatorModel.Create(info);
        }

        public static SliderModel CreateSlider(IElementCreateInfo info)
        {
            // Non-HTML owners reach the else branch and get a NotSupportedException instead of a
            // model.
            if (IsForHtmlPanel(info))
            {
                var model = SliderModel.Create(info);
                // The label presenter is set and the thumb tooltip is turned off for the new
                // slider.
                model.LabelPresenter = "LV:G6";
                model.ShowThumbTooltip = false;
                return model;
            }
            else
            {
                throw new NotSupportedException("Sliders are only supported for HTML panels.");
            }
        }

        public static LVLinearProgressBarModel CreateLinearProgressBar(IElementCreateInfo info)
        {
            if (IsForHtmlPanel(info))
            {
                var model = LVLinearProgressBarModel.Create(info);
                // The new progress bar starts with a range of 0 to 100.
                model.Minimum = 0;
                model.Maximum = 100;

                return model;
            }
            else
            {
                throw new NotSupportedException("Sliders are only supported for HTML panels.");
            }
        }

        public static DropDownSelectorModel CreateDropDown(IElementCreateInfo info)
        {
            if (IsForHtmlPanel(info))
            {
                var model = DropDownSelectorModel.Create(info);
                model.ValueType = NITypes.Int32;

                // The single item uses Int32 to match the model's ValueType, with an empty display
                // value and a value of 0.
                var selectorInfo = RingSelectorInfoModel.Create(info);
                selectorInfo.DisplayValue = string.Empty;
                selectorInfo.ValueType = NITypes.Int32;
                selectorInfo.Value = 0;

                model.AddSelectorInfo(selectorInfo);

                // Value is set after the item is added. At -1 it differs from the only item's
                // value of 0, so the initial value matches no item.
                model.Value = -1;

                return model;
            }
            else
            {
                throw new NotSupportedException("Sliders are only supported for HTML panels.");
            }
        }
    }
}
