/*
 * Declares the static command objects that edit graph axes and scales, and the handlers behind
 * most of them. Each selection command pairs a can-execute handler with an execute handler. The
 * can-execute handler reads the selection's current value into the command parameter so the
 * control can show it. The execute handler reads the parameter and writes it to every matching
 * selected model, in one named transaction. Display type and digit commands both work through the
 * label formatter of an axis's major divisions: one classifies or replaces that formatter, the
 * other parses it into a numeric format model, edits it and regenerates it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Converters;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The command declarations and shared helpers of the scale commands; the handlers are in the
    /// other pieces of this class.
    /// </summary>
    public static partial class GraphScaleCommands
    {
        /// <summary>
        /// Each command's UniqueId is this prefix joined to the nameof its field, for example
        /// "NI.GraphScaleCommands:SetAxisVisibilityCommand", so renaming a field also changes the
        /// id it is known by.
        /// </summary>
        private const string _uniqueIdPrefix = "NI.GraphScaleCommands:";

        /// <summary>The kind prefix of the relative-seconds (numeric) formatters of the axes.</summary>
        private static readonly string RelativeSecondsFormatIdentifier = ValueFormatterConverter.LVRelativeSecondsFormatterPrefix;

        /// <summary>The kind prefix of the SI formatters.</summary>
        private static readonly string SIFormatIdentifier = ValueFormatterConverter.LVSystemInternationalFormatterPrefix;

        /// <summary>The short format the automatic (significant digits) axis formatter ends with.</summary>
        private const string AutomaticShortFormat = "0.000E+0";

        #region Auto-scale

        /// <summary>
        /// The two fitting choices, each pairing an AxisAutoScaleSetting value with its localized
        /// label; IsFitExactlyAdjuster and IsFitLooselyAdjuster map both the whole-data and
        /// visible-data adjusters onto these two settings.
        /// </summary>
        private static readonly ChoiceCommandParameterChoice[] AdjusterFitChoices =
        {
            new ChoiceCommandParameterChoice(AxisAutoScaleSetting.FitExactly, LocalizedStrings.GraphCommands_SetAxisAutoScaleFitExactlyName),
            new ChoiceCommandParameterChoice(AxisAutoScaleSetting.FitLoosely, LocalizedStrings.GraphCommands_SetAxisAutoScaleFitLooselyName),
        };

        /// <summary>
        /// The grow-only choice, kept apart from the two fit choices so it can be offered on its
        /// own.
        /// </summary>
        private static readonly ChoiceCommandParameterChoice GrowOnlyAutoScaleCommandParameterChoice =
            new ChoiceCommandParameterChoice(AxisAutoScaleSetting.GrowOnly, LocalizedStrings.GraphCommands_SetAxisAutoScaleGrowOnlyName);

        /// <summary>
        /// The choice for no automatic scaling; IsFitNoneAdjuster maps both RangeAdjuster.None and
        /// RangeAdjuster.ContinuousChart onto it.
        /// </summary>
        private static readonly ChoiceCommandParameterChoice NoneAutoScaleCommandParameterChoice =
            new ChoiceCommandParameterChoice(AxisAutoScaleSetting.None, LocalizedStrings.GraphCommands_SetAxisAutoScaleFitNoneName);

        /// <summary>Whether the adjuster fits the data exactly (all of it, or the visible part).</summary>
        private static bool IsFitExactlyAdjuster(RangeAdjuster adjuster) =>
            adjuster == RangeAdjuster.FitExactly || adjuster == RangeAdjuster.FitVisibleExactly;

        /// <summary>Whether the adjuster fits the data loosely (all of it, or the visible part).</summary>
        private static bool IsFitLooselyAdjuster(RangeAdjuster adjuster) =>
            adjuster == RangeAdjuster.FitLoosely || adjuster == RangeAdjuster.FitVisibleLoosely;

        /// <summary>Whether the adjuster does not scale automatically (a chart's horizontal axis scrolls instead).</summary>
        private static bool IsFitNoneAdjuster(RangeAdjuster adjuster) =>
            adjuster == RangeAdjuster.None || adjuster == RangeAdjuster.ContinuousChart;

        /// <summary>
        /// The command to set the auto-scale setting of the selected axes.
        /// </summary>
        public static readonly ICommandEx SetAxisAutoScaleCommand = new ShellSelectionRelayCommand(SetAxisAutoScale, CanSetAxisAutoScale)
        {
            LabelTitle = LocalizedStrings.GraphCommands_SetAxisAutoScaleCommandName,
            UniqueId = _uniqueIdPrefix + nameof(SetAxisAutoScaleCommand)
        };

        #endregion

        #region Visibility

        /// <summary>
        /// The command to show or hide the selected axes.
        /// </summary>
        public static readonly ICommandEx SetAxisVisibilityCommand = new ShellSelectionRelayCommand(SetAxisVisibility, CanSetAxisVisibility)
        {
            LabelTitle = LocalizedStrings.GraphCommands_SetAxisVisibilityCommandName,
            UniqueId = _uniqueIdPrefix + nameof(SetAxisVisibilityCommand)
        };

        /// <summary>
        /// The command to show or hide the grid lines of the selected axes.
        /// </summary>
        public static readonly ICommandEx SetGridVisibilityCommand = new ShellSelectionRelayCommand(SetGridVisibility, CanSetGridVisibility)
        {
            LabelTitle = LocalizedStrings.GraphCommands_SetGridVisibilityCommandName,
            UniqueId = _uniqueIdPrefix + nameof(SetGridVisibilityCommand)
        };

        /// <summary>
        /// The command to show or hide the labels of the selected axes.
        /// </summary>
        public static readonly ICommandEx SetAxisLabelVisibilityCommand = new ShellSelectionRelayCommand(SetAxisLabelVisibility, CanSetAxisLabelVisibility)
        {
            LabelTitle = LocalizedStrings.GraphCommands_SetAxisLabelVisibilityCommandName,
            UniqueId = _uniqueIdPrefix + nameof(SetAxisLabelVisibilityCommand)
        };

        #endregion

        #region Scale labels and tick marks

        /// <summary>
        /// The command to show all, the end, or none of the labels of the selected axes.
        /// </summary>
        public static readonly ICommandEx ScaleLabelsCommandInstance = new ShellSelectionRelayCommand(SetScaleLabels, CanSetScaleLabels)
        {
            LabelTitle = LocalizedStrings.NumericPointerCommands_ScaleLabelsName,
            UniqueId = _uniqueIdPrefix + nameof(ScaleLabelsCommandInstance)
        }.SetParameter(new ChoiceCommandParameter
        {
            Choices = new[]
            {
                new ChoiceCommandParameterChoice(ScaleLabelSetting.All, nameof(ScaleLabelSetting.All)),
                new ChoiceCommandParameterChoice(ScaleLabelSetting.Endpoints, nameof(ScaleLabelSetting.Endpoints)),
                new ChoiceCommandParameterChoice(ScaleLabelSetting.None, nameof(ScaleLabelSetting.None)),
            }
        });

        /// <summary>
        /// The command to show major, major and minor, or no tick marks on the selected axes.
        /// </summary>
        public static readonly ICommandEx ScaleTickMarksCommandInstance = new ShellSelectionRelayCommand(SetScaleTickMarks, CanSetScaleTickMarks)
        {
            LabelTitle = LocalizedStrings.NumericPointerCommands_ScaleTickMarksName,
            UniqueId = _uniqueIdPrefix + nameof(ScaleTickMarksCommandInstance)
        }.SetParameter(new ChoiceCommandParameter
        {
            Choices = new[]
            {
                new ChoiceCommandParameterChoice(ScaleTickMarksSetting.Major, LocalizedStrings.NumericPointerCommands_ScaleMajorTickMarksName),
                new ChoiceCommandParameterChoice(ScaleTickMarksSetting.Minor, LocalizedStrings.NumericPointerCommands_ScaleMajorAndMinorTickMarksName),
                new ChoiceCommandParameterChoice(ScaleTickMarksSetting.None, LocalizedStrings.NumericPointerCommands_ScaleNoTickMarksName),
            }
        });

        #endregion

        #region Axis appearance and mapping

        /// <summary>
        /// The command to set the color of the major grid lines of the selected axes.
        /// </summary>
        public static readonly ICommandEx MajorGridLinesColorCommand = new ShellSelectionRelayCommand(SetMajorGridLinesColor, CanSetMajorGridLinesColor)
        {
            LabelTitle = LocalizedStrings.GraphScaleCommands_MajorGridLinesColor,
            UniqueId = _uniqueIdPrefix + nameof(MajorGridLinesColorCommand)
        };

        /// <summary>
        /// The command to set the color of the minor grid lines of the selected axes.
        /// </summary>
        public static readonly ICommandEx MinorGridLinesColorCommand = new ShellSelectionRelayCommand(SetMinorGridLinesColor, CanSetMinorGridLinesColor)
        {
            LabelTitle = LocalizedStrings.GraphScaleCommands_MinorGridLinesColor,
            UniqueId = _uniqueIdPrefix + nameof(MinorGridLinesColorCommand)
        };

        /// <summary>
        /// The command to set the color of the selected scales.
        /// </summary>
        public static readonly ICommandEx ScaleColorCommand = new ShellSelectionRelayCommand(SetScaleColor, CanSetScaleColor)
        {
            LabelTitle = LocalizedStrings.GraphScaleCommands_SetScaleColor,
            UniqueId = _uniqueIdPrefix + nameof(ScaleColorCommand)
        };

        /// <summary>
        /// The command to invert the selected scales.
        /// </summary>
        public static readonly ICommandEx InvertScaleCommand = new ShellSelectionRelayCommand(SetInvertScale, CanSetInvertScale)
        {
            LabelTitle = LocalizedStrings.GraphCommands_InvertScaleName,
            UniqueId = _uniqueIdPrefix + nameof(InvertScaleCommand)
        };

        /// <summary>
        /// The command to keep the user from changing the mapping of the selected axes at run time.
        /// </summary>
        public static readonly ICommandEx DisableMappingChangesCommand = new ShellSelectionRelayCommand(SetDisableMappingChanges, CanSetDisableMappingChanges)
        {
            LabelTitle = LocalizedStrings.GraphCommands_DisableMappingChanges,
            UniqueId = _uniqueIdPrefix + nameof(DisableMappingChangesCommand)
        };

        /// <summary>
        /// The command to map the selected axes linearly or logarithmically.
        /// </summary>
        public static readonly ICommandEx SetAxisMappingCommandInstance = new ShellSelectionRelayCommand(SetAxisMapping, CanSetAxisMapping)
        {
            LabelTitle = LocalizedStrings.GraphCommands_SetAxisMappingCommandInstanceName,
            UniqueId = _uniqueIdPrefix + nameof(SetAxisMappingCommandInstance)
        }.SetParameter(new ChoiceCommandParameter
        {
            Choices = new[]
            {
                new ChoiceCommandParameterChoice(RangeScaleKind.Linear, LocalizedStrings.GraphCommands_LinearAxisMappingCommandParameterName),
                new ChoiceCommandParameterChoice(RangeScaleKind.Logarithmic, LocalizedStrings.GraphCommands_LogarithmicAxisMappingCommandParameterName),
            }
        });

        /// <summary>
        /// The command to place the selected horizontal axes at the bottom or the top of the plot area.
        /// </summary>
        public static readonly ICommandEx HorizontalAxisLocationCommand = new ShellSelectionRelayCommand(SetAxisLocation, CanSetAxisLocation)
        {
            UniqueId = _uniqueIdPrefix + nameof(HorizontalAxisLocationCommand)
        }.SetParameter(new ChoiceCommandParameter
        {
            Choices = new[]
            {
                new ChoiceCommandParameterChoice(RelativeLocation.NearSide, LocalizedStrings.GraphCommands_AxisLocationBottom),
                new ChoiceCommandParameterChoice(RelativeLocation.FarSide, LocalizedStrings.GraphCommands_AxisLocationTop),
            }
        });

        /// <summary>
        /// The command to place the selected vertical axes at the left or the right of the plot area.
        /// </summary>
        public static readonly ICommandEx VerticalAxisLocationCommand = new ShellSelectionRelayCommand(SetAxisLocation, CanSetAxisLocation)
        {
            UniqueId = _uniqueIdPrefix + nameof(VerticalAxisLocationCommand)
        }.SetParameter(new ChoiceCommandParameter
        {
            Choices = new[]
            {
                new ChoiceCommandParameterChoice(RelativeLocation.NearSide, LocalizedStrings.GraphCommands_AxisLocationLeft),
                new ChoiceCommandParameterChoice(RelativeLocation.FarSide, LocalizedStrings.GraphCommands_AxisLocationRight),
            }
        });

        /// <summary>
        /// The command to set the radius of the selected polar radius axes.
        /// </summary>
        public static readonly ICommandEx PolarAxisRadiusCommand = new ShellSelectionRelayCommand(SetPolarAxisRadius, CanSetPolarAxisRadius)
        {
            UniqueId = _uniqueIdPrefix + nameof(PolarAxisRadiusCommand)
        };

        /// <summary>
        /// Applies the chosen major grid line color to every selected axis. Only a solid color
        /// brush is applied; a null value or any other brush type returns without opening a
        /// transaction.
        /// </summary>
        private static void SetMajorGridLinesColor(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // The major grid lines are made when the axis has none yet.
            if (((ColorCommandParameter)parameter).Value is SMSolidColorBrush brush)
            {
                // The color is written to the object EnsureMajorGridLines returns, and all
                // selected axes change inside the single transaction named here.
                ShellCommandHelpers.GetSelectedModels<AxisModel>(selection).TransactOnElements("Set major grid lines color", axisModel => axisModel.EnsureMajorGridLines(null).Color = brush.Color);
            }
        }

        /// <summary>
        /// Shows the minor grid line color of the selection in the color parameter: a solid brush
        /// when GetSelectedValue yields a color, otherwise null.
        /// </summary>
        private static bool CanSetMinorGridLinesColor(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // The result is nullable; HasValue on the next line decides between a new brush and
            // null.
            var color = ShellCommandHelpers.GetSelectedValue(selection, (AxisModel m) => m.MinorGridLinesColor);
            ((ColorCommandParameter)parameter).Value = color.HasValue ? new SMSolidColorBrush(color.Value) : null;
            // The command stays enabled whatever the selection holds, even when no axis gives a
            // color.
            return true;
        }

        /// <summary>
        /// Applies the chosen minor grid line color to the selected axes; as with the major color,
        /// only a solid brush takes effect.
        /// </summary>
        private static void SetMinorGridLinesColor(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // A null or non-solid brush leaves every axis unchanged and records no transaction.
            if (((ColorCommandParameter)parameter).Value is SMSolidColorBrush brush)
            {
                // Unlike the major color, this writes the axis property directly rather than going
                // through an ensured grid line object.
                ShellCommandHelpers.GetSelectedModels<AxisModel>(selection).TransactOnElements("Set minor grid lines color", axisModel => axisModel.MinorGridLinesColor = brush.Color);
            }
        }

        /// <summary>
        /// Shows the scale color of the selection; it reads ScaleModel, so it covers any selected
        /// scale, not only axes.
        /// </summary>
        private static bool CanSetScaleColor(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // Nullable color; no value gives a null brush in the parameter.
            var color = ShellCommandHelpers.GetSelectedValue(selection, (ScaleModel m) => m.ScaleColor);
            ((ColorCommandParameter)parameter).Value = color.HasValue ? new SMSolidColorBrush(color.Value) : null;
            // Always enabled.
            return true;
        }

        /// <summary>
        /// Writes the chosen solid color to every selected ScaleModel in one transaction.
        /// </summary>
        private static void SetScaleColor(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // Other brush types and null are ignored.
            if (((ColorCommandParameter)parameter).Value is SMSolidColorBrush brush)
            {
                // One transaction covers all selected scales, whatever their concrete type.
                ShellCommandHelpers.GetSelectedModels<ScaleModel>(selection).TransactOnElements("Set scale color", scaleModel => scaleModel.ScaleColor = brush.Color);
            }
        }

        /// <summary>
        /// Fills the check state from every selected model that implements IScaleInvertible.
        /// </summary>
        private static bool CanSetInvertScale(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // Mixed settings show the mixed state.
            ((ICheckableCommandParameter)parameter).IsChecked = ShellCommandHelpers.GetSelectedValue(selection, (IScaleInvertible m) => m.IsInverted);
            // Always enabled, even when nothing invertible is selected.
            return true;
        }

        /// <summary>
        /// Sets the inverted flag on each selected invertible scale.
        /// </summary>
        private static void SetInvertScale(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // Comparing with true turns a null (mixed) check state into false, so choosing from a
            // mixed state clears the flag on all selected scales.
            var isInverted = ((ICheckableCommandParameter)parameter).IsChecked == true;
            // The selection is taken as Element and then filtered by the interface, so the cast
            // inside the transaction lambda always succeeds.
            ShellCommandHelpers.GetSelectedModels<Element>(selection).Where(model => model is IScaleInvertible)
                .TransactOnElements("Invert scale", model => ((IScaleInvertible)model).IsInverted = isInverted);
        }

        /// <summary>
        /// Reads DisableMappingChanges from the selected Cartesian axes into the check state.
        /// </summary>
        private static bool CanSetDisableMappingChanges(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            ((ICheckableCommandParameter)parameter).IsChecked = ShellCommandHelpers.GetSelectedValue(selection, (CartesianAxisModel m) => m.DisableMappingChanges);
            // Always enabled.
            return true;
        }

        /// <summary>
        /// Writes the check state to DisableMappingChanges on each selected Cartesian axis.
        /// </summary>
        private static void SetDisableMappingChanges(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // A null check state counts as false here, just as it does for inversion.
            var disable = ((ICheckableCommandParameter)parameter).IsChecked == true;
            // Only Cartesian axes are changed; other selected models are skipped.
            ShellCommandHelpers.GetSelectedModels<CartesianAxisModel>(selection).TransactOnElements("Disable mapping changes", axisModel => axisModel.DisableMappingChanges = disable);
        }

        /// <summary>
        /// Puts the selected Cartesian axes' ScaleKind into Chosen, so the Linear or Logarithmic
        /// choice appears selected.
        /// </summary>
        private static bool CanSetAxisMapping(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            ((ChoiceCommandParameter)parameter).Chosen = ShellCommandHelpers.GetSelectedValue(selection, (CartesianAxisModel m) => m.ScaleKind);
            // Always enabled.
            return true;
        }

        /// <summary>
        /// Applies the chosen mapping to each selected Cartesian axis.
        /// </summary>
        private static void SetAxisMapping(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // Chosen must hold a RangeScaleKind at this point; unboxing a null value into the enum
            // throws.
            var scaleKind = (RangeScaleKind)((ChoiceCommandParameter)parameter).Chosen;
            // Every selected Cartesian axis gets the same kind within one transaction.
            ShellCommandHelpers.GetSelectedModels<CartesianAxisModel>(selection).TransactOnElements("Set axis mapping", axisModel => axisModel.ScaleKind = scaleKind);
        }

        /// <summary>
        /// Shared by the horizontal and the vertical location commands. Their choices carry the
        /// same NearSide and FarSide values and differ only in their labels (bottom/top versus
        /// left/right).
        /// </summary>
        private static bool CanSetAxisLocation(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            ((ChoiceCommandParameter)parameter).Chosen = ShellCommandHelpers.GetSelectedValue(selection, (CartesianAxisModel m) => m.Location);
            // Always enabled.
            return true;
        }

        /// <summary>
        /// Writes the chosen RelativeLocation to each selected Cartesian axis, whichever of the two
        /// location commands ran it.
        /// </summary>
        private static void SetAxisLocation(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // Chosen must be a RelativeLocation; this handler does not check for null.
            var location = (RelativeLocation)((ChoiceCommandParameter)parameter).Chosen;
            // One transaction sets the location on all selected Cartesian axes.
            ShellCommandHelpers.GetSelectedModels<CartesianAxisModel>(selection).TransactOnElements("Set axis location", axisModel => axisModel.Location = location);
        }

        /// <summary>
        /// Puts the radius of the selected polar radius axes into the value parameter.
        /// </summary>
        private static bool CanSetPolarAxisRadius(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            ((ValueCommandParameter)parameter).Value = ShellCommandHelpers.GetSelectedValue(selection, (PolarRadiusAxisModel m) => m.Radius);
            // Always enabled.
            return true;
        }

        /// <summary>
        /// Writes the entered radius to each selected polar radius axis.
        /// </summary>
        private static void SetPolarAxisRadius(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var radius = Convert.ToDouble(((ValueCommandParameter)parameter).Value, System.Globalization.CultureInfo.InvariantCulture);
            // All selected polar radius axes get the same radius in one transaction.
            ShellCommandHelpers.GetSelectedModels<PolarRadiusAxisModel>(selection).TransactOnElements("Set polar axis radius", axisModel => axisModel.Radius = radius);
        }

        #endregion

        #region Axis limits

        /// <summary>
        /// The group of the axis limit settings.
        /// </summary>
        public static readonly ICommandEx ScaleLimitsGroupCommand = new ShellRelayCommand
        {
            LabelTitle = LocalizedStrings.GraphCommands_ScaleLimitsGroupCommandLabel,
            UniqueId = _uniqueIdPrefix + nameof(ScaleLimitsGroupCommand)
        };

        /// <summary>
        /// The group of the upper limit settings.
        /// </summary>
        public static readonly ICommandEx AxisUpperLimitGroupCommand = new ShellRelayCommand
        {
            LabelTitle = LocalizedStrings.GraphCommands_AxisUpperLimitGroupName,
            UniqueId = _uniqueIdPrefix + nameof(AxisUpperLimitGroupCommand)
        };

        /// <summary>
        /// The group of the lower limit settings.
        /// </summary>
        public static readonly ICommandEx AxisLowerLimitGroupCommand = new ShellRelayCommand
        {
            LabelTitle = LocalizedStrings.GraphCommands_AxisLowerLimitGroupName,
            UniqueId = _uniqueIdPrefix + nameof(AxisLowerLimitGroupCommand)
        };

        /// <summary>
        /// The limit commands come in upper and lower pairs, and every one is built by LimitCommand
        /// with its field name as the id suffix.
        /// </summary>
        public static readonly ICommandEx SetAxisUpperLimitEnabledCommand = LimitCommand(SetAxisUpperLimitEnabled, CanSetAxisUpperLimitEnabled, nameof(SetAxisUpperLimitEnabledCommand), LocalizedStrings.GraphCommands_AxisUpperLimitShowName);

        public static readonly ICommandEx SetAxisLowerLimitEnabledCommand = LimitCommand(SetAxisLowerLimitEnabled, CanSetAxisLowerLimitEnabled, nameof(SetAxisLowerLimitEnabledCommand), LocalizedStrings.GraphCommands_AxisLowerLimitShowName);

        /// <summary>
        /// The fill commands, like the stroke, stroke style and stroke width ones below, pass a
        /// null label.
        /// </summary>
        public static readonly ICommandEx SetAxisUpperLimitFillCommand = LimitCommand(SetAxisUpperLimitFill, CanSetAxisUpperLimitFill, nameof(SetAxisUpperLimitFillCommand), null);

        public static readonly ICommandEx SetAxisLowerLimitFillCommand = LimitCommand(SetAxisLowerLimitFill, CanSetAxisLowerLimitFill, nameof(SetAxisLowerLimitFillCommand), null);

        /// <summary>
        /// Stroke color pair, with no label.
        /// </summary>
        public static readonly ICommandEx SetAxisUpperLimitStrokeCommand = LimitCommand(SetAxisUpperLimitStroke, CanSetAxisUpperLimitStroke, nameof(SetAxisUpperLimitStrokeCommand), null);

        public static readonly ICommandEx SetAxisLowerLimitStrokeCommand = LimitCommand(SetAxisLowerLimitStroke, CanSetAxisLowerLimitStroke, nameof(SetAxisLowerLimitStrokeCommand), null);

        public static readonly ICommandEx SetAxisUpperLimitStrokeStyleCommand = LimitCommand(SetAxisUpperLimitStrokeStyle, CanSetAxisUpperLimitStrokeStyle, nameof(SetAxisUpperLimitStrokeStyleCommand), null);

        public static readonly ICommandEx SetAxisLowerLimitStrokeStyleCommand = LimitCommand(SetAxisLowerLimitStrokeStyle, CanSetAxisLowerLimitStrokeStyle, nameof(SetAxisLowerLimitStrokeStyleCommand), null);

        public static readonly ICommandEx SetAxisUpperLimitStrokeWidthCommand = LimitCommand(SetAxisUpperLimitStrokeWidth, CanSetAxisUpperLimitStrokeWidth, nameof(SetAxisUpperLimitStrokeWidthCommand), null);

        public static readonly ICommandEx SetAxisLowerLimitStrokeWidthCommand = LimitCommand(SetAxisLowerLimitStrokeWidth, CanSetAxisLowerLimitStrokeWidth, nameof(SetAxisLowerLimitStrokeWidthCommand), null);

        /// <summary>
        /// Both opacity commands share one localized label.
        /// </summary>
        public static readonly ICommandEx SetAxisUpperLimitOpacityCommand = LimitCommand(SetAxisUpperLimitOpacity, CanSetAxisUpperLimitOpacity, nameof(SetAxisUpperLimitOpacityCommand), LocalizedStrings.GraphCommands_AxisLimitOpacityName);

        public static readonly ICommandEx SetAxisLowerLimitOpacityCommand = LimitCommand(SetAxisLowerLimitOpacity, CanSetAxisLowerLimitOpacity, nameof(SetAxisLowerLimitOpacityCommand), LocalizedStrings.GraphCommands_AxisLimitOpacityName);

        /// <summary>
        /// Both value commands share one localized label.
        /// </summary>
        public static readonly ICommandEx SetAxisUpperLimitValueCommand = LimitCommand(SetAxisUpperLimitValue, CanSetAxisUpperLimitValue, nameof(SetAxisUpperLimitValueCommand), LocalizedStrings.GraphCommands_AxisLimitValueName);

        public static readonly ICommandEx SetAxisLowerLimitValueCommand = LimitCommand(SetAxisLowerLimitValue, CanSetAxisLowerLimitValue, nameof(SetAxisLowerLimitValueCommand), LocalizedStrings.GraphCommands_AxisLimitValueName);

        /// <summary>
        /// Builds a selection command from a handler pair, giving it the label (which may be null)
        /// and the id of the prefix joined to the name.
        /// </summary>
        private static ICommandEx LimitCommand(SelectionCommandHandler execute, CanExecuteSelectionCommandHandler canExecute, string name, string label) =>
            new ShellSelectionRelayCommand(execute, canExecute)
            {
                LabelTitle = label,
                UniqueId = _uniqueIdPrefix + name
            };

        #endregion

        #region Polar angular axis

        /// <summary>
        /// The command to run the selected angular axes the other way.
        /// </summary>
        public static readonly ICommandEx InvertPolarAngularScaleCommand = new ShellSelectionRelayCommand(InvertPolarAngularScale, CanInvertPolarAngularScale)
        {
            LabelTitle = LocalizedStrings.GraphCommands_PolarAngularInvertScaleName,
            UniqueId = _uniqueIdPrefix + nameof(InvertPolarAngularScaleCommand)
        };

        /// <summary>
        /// The group of the angular axis division counts.
        /// </summary>
        public static readonly ICommandEx SetPolarAngularAxisDivisionsCommand = new ShellRelayCommand
        {
            LabelTitle = LocalizedStrings.GraphCommands_SetPolarAngularAxisDivisionsCommandName,
            UniqueId = _uniqueIdPrefix + nameof(SetPolarAngularAxisDivisionsCommand)
        };

        /// <summary>
        /// The label is the division count written out as text: here 4, then 8 and 12 below. Each
        /// count has its own handler pair.
        /// </summary>
        public static readonly ICommandEx SetPolarAngularAxisDivisions4Command = new ShellSelectionRelayCommand(SetPolarAngularAxisDivisions4, CanSetPolarAngularAxisDivisions4)
        {
            LabelTitle = "4",
            UniqueId = _uniqueIdPrefix + nameof(SetPolarAngularAxisDivisions4Command)
        };

        /// <summary>
        /// Eight divisions.
        /// </summary>
        public static readonly ICommandEx SetPolarAngularAxisDivisions8Command = new ShellSelectionRelayCommand(SetPolarAngularAxisDivisions8, CanSetPolarAngularAxisDivisions8)
        {
            LabelTitle = "8",
            UniqueId = _uniqueIdPrefix + nameof(SetPolarAngularAxisDivisions8Command)
        };

        /// <summary>
        /// Twelve divisions.
        /// </summary>
        public static readonly ICommandEx SetPolarAngularAxisDivisions12Command = new ShellSelectionRelayCommand(SetPolarAngularAxisDivisions12, CanSetPolarAngularAxisDivisions12)
        {
            LabelTitle = "12",
            UniqueId = _uniqueIdPrefix + nameof(SetPolarAngularAxisDivisions12Command)
        };

        /// <summary>
        /// The group of the angular axis formats.
        /// </summary>
        public static readonly ICommandEx SetPolarAngularAxisFormatCommand = new ShellRelayCommand
        {
            LabelTitle = LocalizedStrings.GraphCommands_SetPolarAngularAxisFormatCommandName,
            UniqueId = _uniqueIdPrefix + nameof(SetPolarAngularAxisFormatCommand)
        };

        /// <summary>
        /// The command to show the selected angular axes in degrees (its parameter is the kind).
        /// </summary>
        public static readonly ICommandEx SetPolarAngularAxisFormatDegreesCommand = new ShellSelectionRelayCommand(ChangeAngularAxisFormat, CanChangeAngularAxisFormat)
        {
            LabelTitle = LocalizedStrings.GraphCommands_SetPolarAngularAxisFormatDegreesCommandName,
            UniqueId = _uniqueIdPrefix + nameof(SetPolarAngularAxisFormatDegreesCommand)
        }.SetParameter(AngularScaleKind.Degrees);

        /// <summary>
        /// The command to show the selected angular axes in radians (its parameter is the kind).
        /// </summary>
        public static readonly ICommandEx SetPolarAngularAxisFormatRadiansCommand = new ShellSelectionRelayCommand(ChangeAngularAxisFormat, CanChangeAngularAxisFormat)
        {
            LabelTitle = LocalizedStrings.GraphCommands_SetPolarAngularAxisFormatRadiansCommandName,
            UniqueId = _uniqueIdPrefix + nameof(SetPolarAngularAxisFormatRadiansCommand)
        }.SetParameter(AngularScaleKind.Radians);

        #endregion

        #region Selection helpers

        /// <summary>
        /// The major divisions model of the axis. When the axis has none, one is made and kept
        /// when <paramref name="updateModel"/> is true (inside the caller's transaction); otherwise
        /// a detached default one is returned so that reading never changes the model.
        /// </summary>
        private static RangeLabeledDivisionsModel GetMajorDivisionsFromAxisModel(ScaleModel axisModel, bool updateModel)
        {
            // Reads the existing divisions first; the model is touched only when this is null.
            var majorDivisions = axisModel.MajorDivisions;
            // An axis that already has major divisions returns them unchanged, whatever
            // updateModel is.
            if (majorDivisions == null)
            {
                // Only callers inside a transaction pass true, because this branch changes the
                // axis.
                if (updateModel)
                {
                    // EnsureMajorDivisions attaches new divisions, and the property is read again
                    // on the next line to get them.
                    axisModel.EnsureMajorDivisions(null);
                    // The divisions now belong to the axis, so formatter changes made by the
                    // caller persist.
                    majorDivisions = axisModel.MajorDivisions;
                }
                else
                {
                    // A default model made outside the axis, so reading can go on without adding
                    // divisions to the model.
                    majorDivisions = RangeLabeledDivisionsModel.Create(null);
                }
            }

            // Never null: it is the axis's own divisions, newly ensured ones, or a detached
            // default.
            return majorDivisions;
        }

        #region Range minimum and maximum

        /// <summary>The command to set the minimum of the selected axes' ranges.</summary>
        public static readonly ICommandEx CartesianAxisRangeMinimumCommand = new ShellSelectionRelayCommand(SetAxisRangeMinimum, CanSetAxisRangeMinimum)
        {
            LabelTitle = LocalizedStrings.GraphCommands_SetAxisRangeMinimumCommandName,
            UniqueId = _uniqueIdPrefix + nameof(CartesianAxisRangeMinimumCommand)
        };

        /// <summary>The command to set the maximum of the selected axes' ranges.</summary>
        public static readonly ICommandEx CartesianAxisRangeMaximumCommand = new ShellSelectionRelayCommand(SetAxisRangeMaximum, CanSetAxisRangeMaximum)
        {
            LabelTitle = LocalizedStrings.GraphCommands_SetAxisRangeMaximumCommandName,
            UniqueId = _uniqueIdPrefix + nameof(CartesianAxisRangeMaximumCommand)
        };

        /// <summary>
        /// The minimum and maximum commands share CanSetAxisRangeEnd and differ only in which end
        /// they read.
        /// </summary>
        private static bool CanSetAxisRangeMinimum(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site) =>
            CanSetAxisRangeEnd(parameter, selection, range => range.GetMinimum());

        /// <summary>
        /// Reads the maximum end of each range.
        /// </summary>
        private static bool CanSetAxisRangeMaximum(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site) =>
            CanSetAxisRangeEnd(parameter, selection, range => range.GetMaximum());

        /// <summary>Shows the end every selected axis's range has (none when they differ); enabled when an axis is selected.</summary>
        private static bool CanSetAxisRangeEnd(ICommandParameter parameter, IEnumerable<IViewModel> selection, Func<IRange, object> getEnd)
        {
            // Axes without a range are skipped. Distinct then Take(2) is enough to tell none, one
            // or several distinct values apart. Example: minimums 0, 0 and 10 give [0, 10], a
            // count of 2, so no value is shown.
            var ends = selection.GetSelectedModels<CartesianAxisModel>().Where(axis => axis.Range != null).Select(axis => getEnd(axis.Range)).Distinct().Take(2).ToList();
            // A parameter that does not carry a value still gets the enabling result, just no
            // displayed end.
            if (parameter is IValueCommandParameter valueParameter)
            {
                // Equal ends from several axes show that one value; differing ends show null (a
                // blank box).
                valueParameter.Value = ends.Count == 1 ? ends[0] : null;
            }
            // Enabled only when at least one selected Cartesian axis has a non-null range.
            return ends.Count > 0;
        }

        /// <summary>
        /// Builds the new range from the entered minimum, converted to the type of the old minimum,
        /// and the old maximum. Example: a range of 0 to 10 held as ints, given 2.0, becomes
        /// Range.Create(2, 10).
        /// </summary>
        private static void SetAxisRangeMinimum(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site) =>
            SetAxisRangeEnd(parameter, selection, "Set axis minimum", (range, value) => Range.Create(ValueOfTypeOf(value, range.GetMinimum()), range.GetMaximum()));

        /// <summary>
        /// Keeps the old minimum and puts the converted entry in as the maximum.
        /// </summary>
        private static void SetAxisRangeMaximum(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site) =>
            SetAxisRangeEnd(parameter, selection, "Set axis maximum", (range, value) => Range.Create(range.GetMinimum(), ValueOfTypeOf(value, range.GetMaximum())));

        /// <summary>Gives each selected axis the range with the entered end, in one transaction.</summary>
        private static void SetAxisRangeEnd(ICommandParameter parameter, IEnumerable<IViewModel> selection, string transactionName, Func<IRange, object, object> withEnd)
        {
            // A parameter that is not a value parameter gives null here.
            var value = (parameter as IValueCommandParameter)?.Value;
            // An empty entry changes nothing and opens no transaction.
            if (value == null)
            {
                // Nothing to apply.
                return;
            }
            // The same entered value goes to every selected axis with a range. withEnd builds each
            // range from that axis's own other end, so axes with different ranges keep their own
            // opposite ends.
            selection.GetSelectedModels<CartesianAxisModel>().Where(axis => axis.Range != null)
                .TransactOnElements(transactionName, axis => axis.Range = (IRange)withEnd(axis.Range, value));
        }

        /// <summary>The value as the type of <paramref name="like"/> (a number box gives doubles for any axis).</summary>
        private static object ValueOfTypeOf(object value, object like) =>
            like == null || value.GetType() == like.GetType() || !(value is IConvertible)
                ? value
                : Convert.ChangeType(value, like.GetType(), System.Globalization.CultureInfo.InvariantCulture);

        #endregion

        #region Display type

        /// <summary>The display types of an axis's labels.</summary>
        private enum AxisDisplayType
        {
            /// <summary>
            /// The default branch of CreateFormatter serves Automatic, and GetDisplayType tests for
            /// it just before Decimal.
            /// </summary>
            Automatic,
            /// <summary>
            /// Shares the relative-seconds kind prefix with Automatic, but has an empty short
            /// format.
            /// </summary>
            Decimal,
            /// <summary>
            /// Built with the SI kind prefix.
            /// </summary>
            SINotation,
            /// <summary>
            /// Offered only by the Cartesian display type command; the polar one lists just the
            /// first three members.
            /// </summary>
            AbsoluteTime,
            /// <summary>
            /// Also offered only to Cartesian axes.
            /// </summary>
            RelativeTime
        }

        /// <summary>The command to choose how the selected axes show their values.</summary>
        public static readonly ICommandEx SetAxisDisplayTypeCommand = new ShellSelectionRelayCommand(SetAxisDisplayType, CanSetAxisDisplayType)
        {
            LabelTitle = LocalizedStrings.GraphCommands_SetDisplayTypeCommandName,
            UniqueId = _uniqueIdPrefix + nameof(SetAxisDisplayTypeCommand)
        }.SetParameter(new ChoiceCommandParameter
        {
            Choices = new[]
            {
                new ChoiceCommandParameterChoice(AxisDisplayType.Automatic, LocalizedStrings.GraphCommands_SetDisplayTypeAutomaticCommandName),
                new ChoiceCommandParameterChoice(AxisDisplayType.Decimal, LocalizedStrings.GraphCommands_SetDisplayTypeDecimalCommandName),
                new ChoiceCommandParameterChoice(AxisDisplayType.SINotation, LocalizedStrings.GraphCommands_SetDisplayTypeSINotationCommandName),
                new ChoiceCommandParameterChoice(AxisDisplayType.AbsoluteTime, LocalizedStrings.GraphCommands_SetDisplayTypeAbsoluteTimeCommandName),
                new ChoiceCommandParameterChoice(AxisDisplayType.RelativeTime, LocalizedStrings.GraphCommands_SetDisplayTypeRelativeTimeCommandName),
            }
        });

        /// <summary>The command to choose how the selected polar axes show their values (no time types).</summary>
        public static readonly ICommandEx SetPolarAxisDisplayTypeCommand = new ShellSelectionRelayCommand(SetAxisDisplayType, CanSetAxisDisplayType)
        {
            LabelTitle = LocalizedStrings.GraphCommands_SetDisplayTypeCommandName,
            UniqueId = _uniqueIdPrefix + nameof(SetPolarAxisDisplayTypeCommand)
        }.SetParameter(new ChoiceCommandParameter
        {
            Choices = new[]
            {
                new ChoiceCommandParameterChoice(AxisDisplayType.Automatic, LocalizedStrings.GraphCommands_SetDisplayTypeAutomaticCommandName),
                new ChoiceCommandParameterChoice(AxisDisplayType.Decimal, LocalizedStrings.GraphCommands_SetDisplayTypeDecimalCommandName),
                new ChoiceCommandParameterChoice(AxisDisplayType.SINotation, LocalizedStrings.GraphCommands_SetDisplayTypeSINotationCommandName),
            }
        });

        /// <summary>Adds the display type choice of the selected axes.</summary>
        public static void AddAxisDisplayTypeContent(ICommandPresentationContext context) =>
            context.Add(SetAxisDisplayTypeCommand, ChoiceComboBoxFactory.ForConfigurationPane);

        /// <summary>Adds the display type choice of the selected polar axes.</summary>
        public static void AddPolarAxisDisplayTypeContent(ICommandPresentationContext context) =>
            context.Add(SetPolarAxisDisplayTypeCommand, ChoiceComboBoxFactory.ForConfigurationPane);

        /// <summary>The display type a formatter shows; null for none of them.</summary>
        private static AxisDisplayType? GetDisplayType(SMValueFormatter formatter)
        {
            // Both time kinds are tested first, then SI, then Automatic and finally Decimal; the
            // first match decides.
            if (IsAbsoluteTimeFormatter(formatter))
            {
                // An absolute-time formatter.
                return AxisDisplayType.AbsoluteTime;
            }
            // The relative-time test comes second.
            if (IsRelativeTimeFormatter(formatter))
            {
                // A relative-time formatter.
                return AxisDisplayType.RelativeTime;
            }
            // SI is tested before the two relative-seconds kinds.
            if (IsSIFormatter(formatter))
            {
                // An SI formatter.
                return AxisDisplayType.SINotation;
            }
            // Automatic comes before Decimal because CreateFormatter builds both with the same
            // kind prefix; the automatic one differs only by its short format.
            if (IsAutomaticFormatter(formatter))
            {
                // An automatic formatter.
                return AxisDisplayType.Automatic;
            }
            // Only this test guards against null; the earlier tests receive the formatter as it
            // is, null included.
            if (formatter != null && IsDecimalFormatter(formatter))
            {
                // A decimal formatter.
                return AxisDisplayType.Decimal;
            }
            // A null or unrecognized formatter gives no display type, so the choice shows nothing
            // selected.
            return null;
        }

        /// <summary>A formatter of the display type.</summary>
        private static SMValueFormatter CreateFormatter(AxisDisplayType displayType)
        {
            // Builds a new formatter on each call, so axes never share one instance.
            switch (displayType)
            {
                // Absolute time.
                case AxisDisplayType.AbsoluteTime:
                    // Empty format string and absolute-time mode; the remaining arguments are the
                    // same as in the relative-time case.
                    return new SMTimeValueFormatter(string.Empty, SMTimeValueFormatterMode.AbsoluteTime, 0, true);
                // Relative time.
                case AxisDisplayType.RelativeTime:
                    // Differs from the absolute case only in its mode.
                    return new SMTimeValueFormatter(string.Empty, SMTimeValueFormatterMode.RelativeTime, 0, true);
                // SI notation.
                case AxisDisplayType.SINotation:
                    // SI kind prefix with both format strings empty.
                    return new SMValueFormatter(SIFormatIdentifier, string.Empty, string.Empty);
                // Decimal.
                case AxisDisplayType.Decimal:
                    // Relative-seconds kind prefix with an empty short format.
                    return new SMValueFormatter(RelativeSecondsFormatIdentifier, string.Empty, string.Empty);
                // Covers Automatic and any other value.
                default:
                    // The same prefix as Decimal, plus the automatic short format "0.000E+0".
                    return new SMValueFormatter(RelativeSecondsFormatIdentifier, string.Empty, AutomaticShortFormat);
            }
        }

        /// <summary>
        /// Shows the display type of the selected axes and is shared by the Cartesian and polar
        /// commands.
        /// </summary>
        private static bool CanSetAxisDisplayType(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // The selection is read once to compute types and again to test Any.
            var axes = selection.GetSelectedModels<AxisModel>();
            // An axis without major divisions passes a null formatter. Distinct plus Take(2) tells
            // one shared type from mixed types, and a type of null counts as a value of its own.
            var types = axes.Select(axis => GetDisplayType(axis.MajorDivisions?.LabelPresenter)).Distinct().Take(2).ToList();
            ((ChoiceCommandParameter)parameter).Chosen = types.Count == 1 ? types[0] : null;
            // Enabled whenever any axis is selected, even when the types are mixed or unknown.
            return axes.Any();
        }

        /// <summary>
        /// Replaces the label formatter of each selected axis with a fresh one of the chosen type.
        /// </summary>
        private static void SetAxisDisplayType(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // Chosen is null when the selection was mixed, and any value that is not an
            // AxisDisplayType also makes this return without a change.
            if (!(((ChoiceCommandParameter)parameter).Chosen is AxisDisplayType displayType))
            {
                // Nothing to apply.
                return;
            }
            // Passing true makes axes without major divisions get them inside this transaction.
            // CreateFormatter runs once per axis, so each axis gets its own formatter.
            selection.GetSelectedModels<AxisModel>().TransactOnElements(
                "Set axis display type",
                axis => GetMajorDivisionsFromAxisModel(axis, true).LabelPresenter = CreateFormatter(displayType));
        }

        #endregion

        #region Digits

        /// <summary>The group of the digit count and digit type of the selected axes.</summary>
        public static readonly ICommandEx SetDisplayDigitsCommand = new ShellRelayCommand
        {
            LabelTitle = LocalizedStrings.GraphCommands_SetDisplayDigitsCommandName,
            UniqueId = _uniqueIdPrefix + nameof(SetDisplayDigitsCommand)
        };

        /// <summary>The command to set how many digits the selected axes show.</summary>
        public static readonly ICommandEx SetAxisDigitCountCommand = new ShellSelectionRelayCommand(SetAxisDigitCount, CanSetAxisDigitCount)
        {
            LabelTitle = LocalizedStrings.GraphCommands_SetAxisDigitCountCommandName,
            UniqueId = _uniqueIdPrefix + nameof(SetAxisDigitCountCommand)
        };

        /// <summary>The command to choose whether the digits are a precision or significant digits.</summary>
        public static readonly ICommandEx SetAxisDigitTypeCommand = new ShellSelectionRelayCommand(SetAxisDigitType, CanSetAxisDigitType)
        {
            LabelTitle = LocalizedStrings.GraphCommands_SetAxisDigitTypeCommandName,
            UniqueId = _uniqueIdPrefix + nameof(SetAxisDigitTypeCommand)
        }.SetParameter(new ChoiceCommandParameter
        {
            Choices = new[]
            {
                new ChoiceCommandParameterChoice(DigitDisplayType.ByPrecision, nameof(DigitDisplayType.ByPrecision)),
                new ChoiceCommandParameterChoice(DigitDisplayType.BySignificance, nameof(DigitDisplayType.BySignificance)),
            }
        });

        /// <summary>The numeric format the axis's labels have; null when they have none (a time or other formatter).</summary>
        private static NumericValueFormatterModel GetFormat(AxisModel axis) =>
            NumericValueFormatterParser.TryParse(axis?.MajorDivisions?.LabelPresenter?.ToString(), out var format) ? format : null;

        /// <summary>Whether the view model is an axis whose labels have a numeric format.</summary>
        private static bool CanSetDigits(IViewModel viewModel) => GetFormat(viewModel.Model as AxisModel) != null;

        /// <summary>The numeric formats of the selected axes.</summary>
        private static List<NumericValueFormatterModel> GetFormats(IEnumerable<IViewModel> selection) =>
            selection.GetSelectedModels<AxisModel>().Select(GetFormat).Where(format => format != null).ToList();

        /// <summary>The digit type every format has; null when they differ or there are none.</summary>
        private static DigitDisplayType? GetUniqueFormatIdentifier(IEnumerable<NumericValueFormatterModel> formats)
        {
            // Distinct then Take(2) keeps at most two types, which is enough to tell one from
            // several.
            var types = formats.Select(format => format.DigitDisplayType).Distinct().Take(2).ToList();
            // One shared type is returned; mixed types or an empty list give null.
            return types.Count == 1 ? types[0] : null;
        }

        /// <summary>The digit count every format has; null when they differ or there are none.</summary>
        private static object GetUniqueDigits(IEnumerable<NumericValueFormatterModel> formats)
        {
            // The counts are compared as ints, so equal counts from different axes merge into one.
            var digits = formats.Select(GetDigits).Distinct().Take(2).ToList();
            // A single shared count comes back as a boxed int; mixed counts or no formats give
            // null.
            return digits.Count == 1 ? digits[0] : null;
        }

        /// <summary>
        /// Used as a method group in GetUniqueDigits.
        /// </summary>
        private static int GetDigits(NumericValueFormatterModel format) => format.Digits;

        /// <summary>
        /// Applies the entered digit count to each selected axis that has a numeric format.
        /// </summary>
        private static void SetAxisDigitCount(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // Only an int applies; null, a double or a string leaves every axis unchanged.
            if (!(((IValueCommandParameter)parameter).Value is int digits))
            {
                // Nothing to apply.
                return;
            }
            // ChangeAxisFormats skips axes whose labels are not numeric.
            ChangeAxisFormats(selection, "Set axis digits", format => format.Digits = digits);
        }

        /// <summary>
        /// Enabled only when every selected view model is an axis with a numeric format, so a
        /// time-formatted axis or any other selected item disables it. An empty selection passes
        /// All and is enabled with Chosen null.
        /// </summary>
        private static bool CanSetAxisDigitType(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // A single non-numeric item disables the command for the whole selection.
            if (!selection.All(CanSetDigits))
            {
                // Chosen is left as it was when the command is disabled.
                return false;
            }
            ((ChoiceCommandParameter)parameter).Chosen = GetUniqueFormatIdentifier(GetFormats(selection));
            // Chosen now holds the shared digit type, or null when the types are mixed.
            return true;
        }

        /// <summary>
        /// Applies the chosen digit type to each selected axis with a numeric format.
        /// </summary>
        private static void SetAxisDigitType(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // A null Chosen from a mixed selection, or any other value, changes nothing.
            if (!(((ChoiceCommandParameter)parameter).Chosen is DigitDisplayType digitType))
            {
                // Nothing to apply.
                return;
            }
            // The digit count in each format is kept; only the type changes.
            ChangeAxisFormats(selection, "Set axis digit type", format => format.DigitDisplayType = digitType);
        }

        /// <summary>Changes the numeric format of each selected axis that has one, in one transaction.</summary>
        private static void ChangeAxisFormats(IEnumerable<IViewModel> selection, string transactionName, Action<NumericValueFormatterModel> change)
        {
            // Axes whose labels do not parse as a numeric format are left out before the
            // transaction opens.
            selection.GetSelectedModels<AxisModel>().Where(axis => GetFormat(axis) != null).TransactOnElements(transactionName, axis =>
            {
                // The format is parsed again inside the transaction, so each axis edits its own
                // model.
                var format = GetFormat(axis);
                // The change is made to the parsed model, not yet to the axis.
                change(format);
                // The edited model is written back to an invariant string and turned into a new
                // formatter. Example: a format of 3 digits changed to 5 yields a formatter whose
                // string carries 5.
                axis.MajorDivisions.LabelPresenter = SMValueFormatter.GetFormatterFromInvariantString(NumericValueFormatterModelGenerator.Generate(format));
            });
        }

        #endregion

        #region Time format and color scale markers

        /// <summary>The command to edit the time format of the selected axis (the parameter carries the edited formatter).</summary>
        public static readonly ICommandEx EditTimeValueFormatCommand = new ShellSelectionRelayCommand(EditTimeFormat, CanEditTimeFormat)
        {
            UniqueId = _uniqueIdPrefix + nameof(EditTimeValueFormatCommand)
        };

        /// <summary>
        /// Applies the formatter carried in the parameter to every selected Cartesian axis.
        /// </summary>
        private static void EditTimeFormat(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // Any parameter object other than an SMTimeValueFormatter is ignored.
            if (!(parameter.Parameter is SMTimeValueFormatter formatter))
            {
                // Nothing to apply.
                return;
            }
            // The same formatter reference goes to each axis through ValueFormatter, not through
            // the major divisions' LabelPresenter.
            selection.GetSelectedModels<CartesianAxisModel>().TransactOnElements("Set axis time format", axis => axis.ValueFormatter = formatter);
        }

        /// <summary>The command the color scale editor shows to add a marker.</summary>
        public static readonly ICommandEx ColorScaleAddMarkerCommand = new ShellRelayCommand
        {
            LabelTitle = LocalizedStrings.GraphCommands_ColorScaleAddMarkerCommandName,
            UniqueId = _uniqueIdPrefix + nameof(ColorScaleAddMarkerCommand)
        };

        /// <summary>The command the color scale editor shows to delete a marker.</summary>
        public static readonly ICommandEx ColorScaleDeleteMarkerCommand = new ShellRelayCommand
        {
            LabelTitle = LocalizedStrings.GraphCommands_ColorScaleDeleteMarkerCommandName,
            UniqueId = _uniqueIdPrefix + nameof(ColorScaleDeleteMarkerCommand)
        };

        #endregion

        /// <summary>
        /// The axis of a selection of exactly one axis.
        /// </summary>
        private static bool TryGetSelectedAxis(IEnumerable<IViewModel> selection, out AxisModel axisModel)
        {
            // The list is built once so the count and the first item come from the same result.
            var axes = ShellCommandHelpers.GetSelectedModels<AxisModel>(selection).ToList();
            // Anything but exactly one axis gives null: none, or two and more.
            axisModel = axes.Count == 1 ? axes[0] : null;
            // True only for a single selected axis.
            return axisModel != null;
        }

        /// <summary>
        /// The first selected axis; throws when none is selected.
        /// </summary>
        private static AxisModel GetSelectedAxis(IEnumerable<IViewModel> selection) =>
            ShellCommandHelpers.GetSelectedModels<AxisModel>(selection).First();

        #endregion
    }
}
