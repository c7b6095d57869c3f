/*
 * Command handlers that read and edit the scale settings of the selected graph axes: auto-scale
 * mode, scale labels, tick marks, time formatting and digit count. The Can... handlers inspect the
 * selected models, write the current state into the command parameter (choice list, chosen value,
 * mode, range or value) and return whether the command is enabled. The matching Set... handlers
 * read the parameter's chosen value and write it to every selected axis inside a single
 * transaction. Where selected axes disagree, the shared value is reported as null. The public
 * predicates classify value formatters by kind and short format.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.FuseControls;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Restricted;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    public static partial class GraphScaleCommands
    {
        #region Private Boolean methods

        /// <summary>
        /// The list of choices is rebuilt for the current selection, and Chosen is set to the
        /// setting all selected axes share. With no axes selected, All over the empty polar
        /// collection is true, so FitExactly is chosen and the command stays enabled.
        /// </summary>
        private static bool CanSetAxisAutoScale(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // Both lists are needed because cartesian and polar axes map settings to different
            // adjusters, so a selection that mixes them cannot be edited.
            ICollection<CartesianAxisModel> cartesianAxes = ShellCommandHelpers.GetSelectedModels<CartesianAxisModel>(selection);
            ICollection<PolarRadiusAxisModel> polarAxes = ShellCommandHelpers.GetSelectedModels<PolarRadiusAxisModel>(selection);
            bool hasCartesianAxes = cartesianAxes.Any();

            // if both cartesian and polar axes are selected, then the selection is invalid and can not be edited
            if (hasCartesianAxes && polarAxes.Any())
            {
                return false;
            }

            // The choices are built in a fixed order: the fit choices copied from
            // AdjusterFitChoices, then grow-only when it is allowed, then None last.
            List<ChoiceCommandParameterChoice> choices = new List<ChoiceCommandParameterChoice>(AdjusterFitChoices);
            bool allEqualToFitExactly, allEqualToFitLoosely, allEqualToNone;
            bool hasGrowOnlyAutoScale = false;

            if (hasCartesianAxes)
            {
                // Each later flag is computed only if the one before it is false, and the ternary
                // below tests them in the same order, so the first true flag wins.
                allEqualToFitExactly = cartesianAxes.All(m => IsFitExactlyAdjuster(m.Adjuster));
                allEqualToFitLoosely = !allEqualToFitExactly && cartesianAxes.All(m => IsFitLooselyAdjuster(m.Adjuster));
                hasGrowOnlyAutoScale = !allEqualToFitLoosely && cartesianAxes.All(m => m.Adjuster == RangeAdjuster.GrowLoosely);
                allEqualToNone = !hasGrowOnlyAutoScale && cartesianAxes.All(m => IsFitNoneAdjuster(m.Adjuster));

                // Grow-only is offered only when every selected cartesian axis supports it, so one
                // axis without support removes the option for the whole selection.
                if (cartesianAxes.All(m => m.SupportsGrowOnlyAutoScale))
                {
                    choices.Add(GrowOnlyAutoScaleCommandParameterChoice);
                }
            }
            else
            {
                // Polar axes compare their adjusters directly and are never offered grow-only, so
                // hasGrowOnlyAutoScale stays false on this path.
                allEqualToFitExactly = polarAxes.All(m => m.Adjuster == RangeAdjuster.FitExactly);
                allEqualToFitLoosely = !allEqualToFitExactly && polarAxes.All(m => m.Adjuster == RangeAdjuster.FitLoosely);
                allEqualToNone = !allEqualToFitLoosely && polarAxes.All(m => m.Adjuster == RangeAdjuster.None);
            }

            choices.Add(NoneAutoScaleCommandParameterChoice);

            var choiceParameter = (ChoiceCommandParameter)parameter;
            var existingChoices = choiceParameter.Choices;
            // The list is replaced only when its contents differ, so repeated calls with an
            // unchanged selection keep the existing choices object.
            if (existingChoices == null || !existingChoices.SequenceEqual(choices))
            {
                choiceParameter.Choices = choices;
            }

            // Mixed settings fall through to null. For example, one axis on FitExactly and one on
            // None leave every flag false, so no choice is shown as selected.
            choiceParameter.Chosen = allEqualToFitExactly
                ? AxisAutoScaleSetting.FitExactly
                : allEqualToFitLoosely
                    ? AxisAutoScaleSetting.FitLoosely
                    : hasGrowOnlyAutoScale
                        ? AxisAutoScaleSetting.GrowOnly
                        : allEqualToNone
                            ? AxisAutoScaleSetting.None
                            : null;

            return true;
        }

        /// <summary>
        /// If any cartesian axis is selected, only the cartesian axes are changed and the polar
        /// list is ignored. CanSetAxisAutoScale disables the command for mixed selections. Chosen
        /// is expected to hold an AxisAutoScaleSetting.
        /// </summary>
        private static void SetAxisAutoScale(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var cartesianAxes = ShellCommandHelpers.GetSelectedModels<CartesianAxisModel>(selection);
            var polarAxes = ShellCommandHelpers.GetSelectedModels<PolarRadiusAxisModel>(selection);
            AxisAutoScaleSetting autoScaleSelection = (AxisAutoScaleSetting)((ChoiceCommandParameter)parameter).Chosen;

            if (cartesianAxes.Any())
            {
                cartesianAxes.TransactOnElements("changing auto-scale setting of axes", axisModel =>
                {
                    if (autoScaleSelection == AxisAutoScaleSetting.None)
                    {
                        // On a chart, None for the horizontal axis maps to ContinuousChart rather
                        // than a plain None adjuster. Every other axis gets None.
                        axisModel.Adjuster = axisModel.Owner is ChartModel && axisModel.Orientation == SMOrientation.Horizontal
                            ? RangeAdjuster.ContinuousChart
                            : RangeAdjuster.None;
                        return;
                    }

                    if (autoScaleSelection == AxisAutoScaleSetting.FitExactly)
                    {
                        // Horizontal axes fit the full data range. Other orientations use the
                        // visible-data variant of the same fit.
                        axisModel.Adjuster = axisModel.Orientation == SMOrientation.Horizontal ? RangeAdjuster.FitExactly : RangeAdjuster.FitVisibleExactly;
                        return;
                    }

                    if (autoScaleSelection == AxisAutoScaleSetting.GrowOnly)
                    {
                        axisModel.Adjuster = RangeAdjuster.GrowLoosely;
                        return;
                    }

                    // This is reached for FitLoosely and for any setting not handled above, with
                    // the same horizontal versus visible split as FitExactly.
                    axisModel.Adjuster = axisModel.Orientation == SMOrientation.Horizontal ? RangeAdjuster.FitLoosely : RangeAdjuster.FitVisibleLoosely;
                });
            }
            else
            {
                polarAxes.TransactOnElements("changing auto-scale setting of polar axes", axisModel =>
                {
                    if (autoScaleSelection == AxisAutoScaleSetting.None)
                    {
                        axisModel.Adjuster = RangeAdjuster.None;
                        return;
                    }

                    if (autoScaleSelection == AxisAutoScaleSetting.FitExactly)
                    {
                        axisModel.Adjuster = RangeAdjuster.FitExactly;
                        return;
                    }

                    // Any setting other than None or FitExactly, grow-only included, becomes
                    // FitLoosely for polar axes.
                    axisModel.Adjuster = RangeAdjuster.FitLoosely;
                });
            }
        }

        /// <summary>
        /// The command is enabled only for the time-format parameter type with exactly one selected
        /// formatter owner. The editor's mode follows the formatter's time mode, and any other
        /// formatter hides the editor. A null formatter hides the editor and also returns false.
        /// </summary>
        private static bool CanEditTimeFormat(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var editTimeFormatParameter = parameter as EditTimeValueFormatterCommandParameter;
            var owners = ShellCommandHelpers.GetSelectedModels<ITimeValueFormatterOwner>(selection);

            if (!owners.HasExactly(1) || editTimeFormatParameter == null)
            {
                return false;
            }

            var formatter = owners.First().ValueFormatter;

            if (IsRelativeTimeFormatter(formatter))
            {
                editTimeFormatParameter.Mode = SMTimeValueFormatterMode.RelativeTime;
            }
            else if (IsAbsoluteTimeFormatter(formatter))
            {
                editTimeFormatParameter.Mode = SMTimeValueFormatterMode.AbsoluteTime;
            }
            else
            {
                editTimeFormatParameter.Visible = false;
            }

            return owners.First().ValueFormatter != null;
        }

        /// <summary>
        /// Specifies whether the given <see cref="SMValueFormatter"/> is absolute timestamp.
        /// </summary>
        public static bool IsAbsoluteTimeFormatter(SMValueFormatter formatter)
        {
            var timeFormatter = formatter as SMTimeValueFormatter;
            // The type test makes a null or non-time formatter return false instead of reading
            // Mode from a null reference.
            return formatter is SMTimeValueFormatter && timeFormatter.Mode == SMTimeValueFormatterMode.AbsoluteTime;
        }

        /// <summary>
        /// Specifies whether the given <see cref="SMValueFormatter"/> is relative timestamp.
        /// </summary>
        public static bool IsRelativeTimeFormatter(SMValueFormatter formatter)
        {
            var timeFormatter = formatter as SMTimeValueFormatter;
            return formatter is SMTimeValueFormatter && timeFormatter.Mode == SMTimeValueFormatterMode.RelativeTime;
        }

        /// <summary>
        /// Specifies whether the kind of the given <paramref name="formatter"/> starts with <see cref="RelativeSecondsFormatIdentifier"/> and its short format is empty.
        /// </summary>
        public static bool IsDecimalFormatter(SMValueFormatter formatter)
        {
            // For example, a kind that begins with RelativeSecondsFormatIdentifier and has a null
            // or empty short format counts as decimal.
            return IsDecimalFormat(formatter.Kind, formatter.ShortFormat);
        }

        private static bool IsDecimalFormat(string formatterKind, string shortFormat)
        {
            // A null kind returns false before the prefix test is reached.
            return formatterKind is not null && formatterKind.OrdinalStartsWith(RelativeSecondsFormatIdentifier, true) && string.IsNullOrEmpty(shortFormat);
        }

        /// <summary>
        /// Specifies whether the kind of the given <paramref name="formatter"/> starts with <see cref="RelativeSecondsFormatIdentifier"/> and its short format ends with <see cref="AutomaticShortFormat"/>.
        /// </summary>
        public static bool IsAutomaticFormatter(SMValueFormatter formatter)
        {
            // The null-conditional chain turns a null formatter or null kind into false, and the
            // comparison with true converts the nullable result to a plain bool.
            return formatter?.Kind?.OrdinalStartsWith(RelativeSecondsFormatIdentifier, true) == true && formatter.ShortFormat.OrdinalEndsWith(AutomaticShortFormat, true);
        }

        /// <summary>
        /// Specifies whether the kind of the given <paramref name="formatter"/> starts with <see cref="SIFormatIdentifier"/>.
        /// </summary>
        public static bool IsSIFormatter(SMValueFormatter formatter)
        {
            // A null formatter passes a null kind, which IsSIFormat rejects.
            return IsSIFormat(formatter?.Kind);
        }

        /// <summary>
        /// Specifies whether the given <paramref name="formatterKind"/> is specified as <see cref="SIFormatIdentifier"/>.
        /// </summary>
        private static bool IsSIFormat(string formatterKind)
        {
            return formatterKind is not null && formatterKind.OrdinalStartsWith(SIFormatIdentifier, true);
        }
        #endregion

        #region Basic command handling
        #region Scale label commands

        /// <summary>
        /// The per-axis label state is folded into one value: the first classified axis sets the
        /// result, and a later axis with a different value ends the loop with null. Unclassified
        /// axes before the first classified one are skipped, so [unclassified, All] gives All while
        /// [All, unclassified] gives null.
        /// </summary>
        private static ScaleLabelSetting? GetScaleLabelsSetting(IEnumerable<IViewModel> selection)
        {
            var selectedAxes = ShellCommandHelpers.GetSelectedModels<AxisModel>(selection);

            ScaleLabelSetting? result = null;
            foreach (var axis in selectedAxes)
            {
                var majorDivisions = GetMajorDivisionsFromAxisModel(axis, false);

                ScaleLabelSetting? value = null;
                // Auto mode with visible labels is All. Hidden labels in any mode are None.
                // Visible labels with a count mode of 2 are Endpoints. Visible labels in any other
                // mode stay unclassified.
                if (majorDivisions.Mode == RangeDivisionsMode.Auto && majorDivisions.LabelVisibility == SMVisibility.Visible)
                {
                    value = ScaleLabelSetting.All;
                }
                else if (majorDivisions.LabelVisibility != SMVisibility.Visible)
                {
                    value = ScaleLabelSetting.None;
                }
                else if (majorDivisions.Mode.ToString() == RangeDivisionsMode.CreateCountMode(2).ToString())
                {
                    value = ScaleLabelSetting.Endpoints;
                }

                if (value != null && result == null)
                {
                    result = value;
                }
                else if (result != value)
                {
                    result = null;
                    break;
                }
            }

            return result;
        }

        private static void SetScaleLabelSetting(IEnumerable<IViewModel> selection, ScaleLabelSetting scaleLabelSetting)
        {
            var axesToChange = ShellCommandHelpers.GetSelectedModels<AxisModel>(selection);
            axesToChange.TransactOnElements("Change scale marker label settings", axisModel =>
            {
                var majorDivisions = GetMajorDivisionsFromAxisModel(axisModel, true);
                if (scaleLabelSetting == ScaleLabelSetting.None)
                {
                    // None also resets the mode to Auto. GetScaleLabelsSetting still reads hidden
                    // labels as None whatever the mode is.
                    majorDivisions.LabelVisibility = SMVisibility.Collapsed;
                    majorDivisions.Mode = RangeDivisionsMode.Auto;
                    return;
                }

                majorDivisions.LabelVisibility = SMVisibility.Visible;
                // Endpoints uses a count mode of 2, which GetScaleLabelsSetting reads back as
                // Endpoints.
                majorDivisions.Mode = scaleLabelSetting == ScaleLabelSetting.All
                    ? RangeDivisionsMode.Auto
                    : RangeDivisionsMode.CreateCountMode(2);
            });
        }

        /// <summary>
        /// The command is always enabled and only reflects the current state. Chosen is null when
        /// the selected axes disagree or none can be classified.
        /// </summary>
        private static bool CanSetScaleLabels(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            ((ChoiceCommandParameter)parameter).Chosen = GetScaleLabelsSetting(selection);
            return true;
        }

        private static void SetScaleLabels(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            ScaleLabelSetting labelSetting = (ScaleLabelSetting)((ChoiceCommandParameter)parameter).Chosen;
            SetScaleLabelSetting(selection, labelSetting);
        }
        #endregion

        #region Scale tickmarks commands
        /// <summary>
        /// The fold is the same as for scale labels. A visible major tick with a hidden minor tick
        /// is Major, both visible is Minor, and both hidden is None. A hidden major tick with a
        /// visible minor tick stays unclassified.
        /// </summary>
        private static ScaleTickMarksSetting? GetScaleTickMarksSetting(IEnumerable<IViewModel> selection)
        {
            var selectedAxes = ShellCommandHelpers.GetSelectedModels<AxisModel>(selection);

            ScaleTickMarksSetting? result = null;
            foreach (var axis in selectedAxes)
            {
                ScaleTickMarksSetting? value = null;
                var majorDivisions = GetMajorDivisionsFromAxisModel(axis, false);

                if (majorDivisions.TickVisibility == SMVisibility.Visible && axis.MinorTickVisibility != SMVisibility.Visible)
                {
                    value = ScaleTickMarksSetting.Major;
                }
                else if (majorDivisions.TickVisibility == SMVisibility.Visible && axis.MinorTickVisibility == SMVisibility.Visible)
                {
                    value = ScaleTickMarksSetting.Minor;
                }
                else if (majorDivisions.TickVisibility != SMVisibility.Visible && axis.MinorTickVisibility != SMVisibility.Visible)
                {
                    value = ScaleTickMarksSetting.None;
                }

                if (value != null && result == null)
                {
                    result = value;
                }
                else if (result != value)
                {
                    result = null;
                    break;
                }
            }

            return result;
        }

        private static void SetScaleTickMarksSetting(IEnumerable<IViewModel> selection, ScaleTickMarksSetting scaleTickMarksSetting)
        {
            var axesToChange = ShellCommandHelpers.GetSelectedModels<AxisModel>(selection);
            axesToChange.TransactOnElements("Change scale marker tick mark settings", axisModel =>
            {
                var majorDivisions = GetMajorDivisionsFromAxisModel(axisModel, true);
                // Minor shows both major and minor ticks, Major shows only major ticks, and None
                // hides both. This matches what GetScaleTickMarksSetting reads back.
                majorDivisions.TickVisibility = scaleTickMarksSetting == ScaleTickMarksSetting.None ? SMVisibility.Collapsed : SMVisibility.Visible;
                axisModel.MinorTickVisibility = scaleTickMarksSetting == ScaleTickMarksSetting.Minor ? SMVisibility.Visible : SMVisibility.Collapsed;
            });
        }

        private static bool CanSetScaleTickMarks(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            ((ChoiceCommandParameter)parameter).Chosen = GetScaleTickMarksSetting(selection);
            return true;
        }

        private static void SetScaleTickMarks(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // The chosen value is unboxed directly, so Chosen is expected to hold a
            // ScaleTickMarksSetting here.
            ScaleTickMarksSetting tickMarkSetting = (ScaleTickMarksSetting)((ChoiceCommandParameter)parameter).Chosen;
            SetScaleTickMarksSetting(selection, tickMarkSetting);
        }

        #endregion
        #endregion

        #region Axis digit commands
        /// <summary>
        /// Add command presentations to the context to set the digits format of an axis.
        /// </summary>
        /// <param name="context">The context to set command presentations on.</param>
        public static void AddAxisDigitsContent(ICommandPresentationContext context)
        {
            // The group lays out the numeric digit-count box and the digit-type combo box side by
            // side, both without labels, with a left margin of 5 before the combo box.
            using (context.AddGroup(SetDisplayDigitsCommand, new TwoProportionalWidthControlsLayoutFactory { CreateLabel = false }))
            {
                context.Add(SetAxisDigitCountCommand, new NumericTextBoxFactory(NITypes.Int32) { CreateLabel = false, UseDynamicRange = true });
                context.Add(SetAxisDigitTypeCommand, new ChoiceComboBoxFactory { CreateLabel = false, Margin = new SMThickness(5, 0, 0, 0) });
            }
        }

        /// <summary>
        /// The command is enabled only when every selected item supports digit settings. The
        /// allowed count is 1 to 99 unless the shared format is Precision, which also allows 0.
        /// </summary>
        private static bool CanSetAxisDigitCount(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var countParameter = (CustomRangeValueCommandParameter)parameter;
            if (!selection.All(CanSetDigits)) { return false; }

            var formats = GetFormats(selection);
            var hasScientificFormat = GetUniqueFormatIdentifier(formats) != DigitDisplayType.Precision;
            countParameter.Range = hasScientificFormat ? new Range<int>(1, 99) : new Range<int>(0, 99);

            // An empty value is filled from the digits the formats share. Otherwise, when the
            // command is not executing, a value that not every format matches is cleared to null.
            // For example, formats with 2 and 3 digits clear a shown 2.
            if (countParameter.Value == null)
            {
                countParameter.Value = GetUniqueDigits(formats);
            }
            else if (!countParameter.Executing)
            {
                var digits = (int)countParameter.Value;
                if (!formats.All(format => GetDigits(format) == digits))
                {
                    countParameter.Value = null;
                }
            }

            return true;
        }

        #endregion
    }
}
