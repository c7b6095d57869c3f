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
        private const string _uniqueIdPrefix = "NI.GraphScaleCommands:";

        /// <summary>The kind prefix of the relative-seconds (numeric) formatters of the axes.</summary>
        private static readonly string RelativeSecondsFormatIdentifier = ValueFormatterConverter.LVRelativeSecondsFormatterPrefix;

        /// <summary>The kind prefix of the SI formatters.</summary>
        private static readonly string SIFormatIdentifier = ValueFormatterConverter.LVSystemInternationalFormatterPrefix;

        /// <summary>The short format the automatic (significant digits) axis formatter ends with.</summary>
        private const string AutomaticShortFormat = "0.000E+0";

        #region Auto-scale

        private static readonly ChoiceCommandParameterChoice[] AdjusterFitChoices =
        {
            new ChoiceCommandParameterChoice(AxisAutoScaleSetting.FitExactly, LocalizedStrings.GraphCommands_SetAxisAutoScaleFitExactlyName),
            new ChoiceCommandParameterChoice(AxisAutoScaleSetting.FitLoosely, LocalizedStrings.GraphCommands_SetAxisAutoScaleFitLooselyName),
        };

        private static readonly ChoiceCommandParameterChoice GrowOnlyAutoScaleCommandParameterChoice =
            new ChoiceCommandParameterChoice(AxisAutoScaleSetting.GrowOnly, LocalizedStrings.GraphCommands_SetAxisAutoScaleGrowOnlyName);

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

        private static void SetMajorGridLinesColor(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // The major grid lines are made when the axis has none yet.
            if (((ColorCommandParameter)parameter).Value is SMSolidColorBrush brush)
            {
                ShellCommandHelpers.GetSelectedModels<AxisModel>(selection).TransactOnElements("Set major grid lines color", axisModel => axisModel.EnsureMajorGridLines(null).Color = brush.Color);
            }
        }

        private static bool CanSetMinorGridLinesColor(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var color = ShellCommandHelpers.GetSelectedValue(selection, (AxisModel m) => m.MinorGridLinesColor);
            ((ColorCommandParameter)parameter).Value = color.HasValue ? new SMSolidColorBrush(color.Value) : null;
            return true;
        }

        private static void SetMinorGridLinesColor(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            if (((ColorCommandParameter)parameter).Value is SMSolidColorBrush brush)
            {
                ShellCommandHelpers.GetSelectedModels<AxisModel>(selection).TransactOnElements("Set minor grid lines color", axisModel => axisModel.MinorGridLinesColor = brush.Color);
            }
        }

        private static bool CanSetScaleColor(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var color = ShellCommandHelpers.GetSelectedValue(selection, (ScaleModel m) => m.ScaleColor);
            ((ColorCommandParameter)parameter).Value = color.HasValue ? new SMSolidColorBrush(color.Value) : null;
            return true;
        }

        private static void SetScaleColor(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            if (((ColorCommandParameter)parameter).Value is SMSolidColorBrush brush)
            {
                ShellCommandHelpers.GetSelectedModels<ScaleModel>(selection).TransactOnElements("Set scale color", scaleModel => scaleModel.ScaleColor = brush.Color);
            }
        }

        private static bool CanSetInvertScale(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // Mixed settings show the mixed state.
            ((ICheckableCommandParameter)parameter).IsChecked = ShellCommandHelpers.GetSelectedValue(selection, (IScaleInvertible m) => m.IsInverted);
            return true;
        }

        private static void SetInvertScale(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var isInverted = ((ICheckableCommandParameter)parameter).IsChecked == true;
            ShellCommandHelpers.GetSelectedModels<Element>(selection).Where(model => model is IScaleInvertible)
                .TransactOnElements("Invert scale", model => ((IScaleInvertible)model).IsInverted = isInverted);
        }

        private static bool CanSetDisableMappingChanges(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            ((ICheckableCommandParameter)parameter).IsChecked = ShellCommandHelpers.GetSelectedValue(selection, (CartesianAxisModel m) => m.DisableMappingChanges);
            return true;
        }

        private static void SetDisableMappingChanges(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var disable = ((ICheckableCommandParameter)parameter).IsChecked == true;
            ShellCommandHelpers.GetSelectedModels<CartesianAxisModel>(selection).TransactOnElements("Disable mapping changes", axisModel => axisModel.DisableMappingChanges = disable);
        }

        private static bool CanSetAxisMapping(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            ((ChoiceCommandParameter)parameter).Chosen = ShellCommandHelpers.GetSelectedValue(selection, (CartesianAxisModel m) => m.ScaleKind);
            return true;
        }

        private static void SetAxisMapping(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var scaleKind = (RangeScaleKind)((ChoiceCommandParameter)parameter).Chosen;
            ShellCommandHelpers.GetSelectedModels<CartesianAxisModel>(selection).TransactOnElements("Set axis mapping", axisModel => axisModel.ScaleKind = scaleKind);
        }

        private static bool CanSetAxisLocation(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            ((ChoiceCommandParameter)parameter).Chosen = ShellCommandHelpers.GetSelectedValue(selection, (CartesianAxisModel m) => m.Location);
            return true;
        }

        private static void SetAxisLocation(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var location = (RelativeLocation)((ChoiceCommandParameter)parameter).Chosen;
            ShellCommandHelpers.GetSelectedModels<CartesianAxisModel>(selection).TransactOnElements("Set axis location", axisModel => axisModel.Location = location);
        }

        private static bool CanSetPolarAxisRadius(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            ((ValueCommandParameter)parameter).Value = ShellCommandHelpers.GetSelectedValue(selection, (PolarRadiusAxisModel m) => m.Radius);
            return true;
        }

        private static void SetPolarAxisRadius(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var radius = Convert.ToDouble(((ValueCommandParameter)parameter).Value, System.Globalization.CultureInfo.InvariantCulture);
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

        public static readonly ICommandEx SetAxisUpperLimitEnabledCommand = LimitCommand(SetAxisUpperLimitEnabled, CanSetAxisUpperLimitEnabled, nameof(SetAxisUpperLimitEnabledCommand), LocalizedStrings.GraphCommands_AxisUpperLimitShowName);

        public static readonly ICommandEx SetAxisLowerLimitEnabledCommand = LimitCommand(SetAxisLowerLimitEnabled, CanSetAxisLowerLimitEnabled, nameof(SetAxisLowerLimitEnabledCommand), LocalizedStrings.GraphCommands_AxisLowerLimitShowName);

        public static readonly ICommandEx SetAxisUpperLimitFillCommand = LimitCommand(SetAxisUpperLimitFill, CanSetAxisUpperLimitFill, nameof(SetAxisUpperLimitFillCommand), null);

        public static readonly ICommandEx SetAxisLowerLimitFillCommand = LimitCommand(SetAxisLowerLimitFill, CanSetAxisLowerLimitFill, nameof(SetAxisLowerLimitFillCommand), null);

        public static readonly ICommandEx SetAxisUpperLimitStrokeCommand = LimitCommand(SetAxisUpperLimitStroke, CanSetAxisUpperLimitStroke, nameof(SetAxisUpperLimitStrokeCommand), null);

        public static readonly ICommandEx SetAxisLowerLimitStrokeCommand = LimitCommand(SetAxisLowerLimitStroke, CanSetAxisLowerLimitStroke, nameof(SetAxisLowerLimitStrokeCommand), null);

        public static readonly ICommandEx SetAxisUpperLimitStrokeStyleCommand = LimitCommand(SetAxisUpperLimitStrokeStyle, CanSetAxisUpperLimitStrokeStyle, nameof(SetAxisUpperLimitStrokeStyleCommand), null);

        public static readonly ICommandEx SetAxisLowerLimitStrokeStyleCommand = LimitCommand(SetAxisLowerLimitStrokeStyle, CanSetAxisLowerLimitStrokeStyle, nameof(SetAxisLowerLimitStrokeStyleCommand), null);

        public static readonly ICommandEx SetAxisUpperLimitStrokeWidthCommand = LimitCommand(SetAxisUpperLimitStrokeWidth, CanSetAxisUpperLimitStrokeWidth, nameof(SetAxisUpperLimitStrokeWidthCommand), null);

        public static readonly ICommandEx SetAxisLowerLimitStrokeWidthCommand = LimitCommand(SetAxisLowerLimitStrokeWidth, CanSetAxisLowerLimitStrokeWidth, nameof(SetAxisLowerLimitStrokeWidthCommand), null);

        public static readonly ICommandEx SetAxisUpperLimitOpacityCommand = LimitCommand(SetAxisUpperLimitOpacity, CanSetAxisUpperLimitOpacity, nameof(SetAxisUpperLimitOpacityCommand), LocalizedStrings.GraphCommands_AxisLimitOpacityName);

        public static readonly ICommandEx SetAxisLowerLimitOpacityCommand = LimitCommand(SetAxisLowerLimitOpacity, CanSetAxisLowerLimitOpacity, nameof(SetAxisLowerLimitOpacityCommand), LocalizedStrings.GraphCommands_AxisLimitOpacityName);

        public static readonly ICommandEx SetAxisUpperLimitValueCommand = LimitCommand(SetAxisUpperLimitValue, CanSetAxisUpperLimitValue, nameof(SetAxisUpperLimitValueCommand), LocalizedStrings.GraphCommands_AxisLimitValueName);

        public static readonly ICommandEx SetAxisLowerLimitValueCommand = LimitCommand(SetAxisLowerLimitValue, CanSetAxisLowerLimitValue, nameof(SetAxisLowerLimitValueCommand), LocalizedStrings.GraphCommands_AxisLimitValueName);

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

        public static readonly ICommandEx SetPolarAngularAxisDivisions4Command = new ShellSelectionRelayCommand(SetPolarAngularAxisDivisions4, CanSetPolarAngularAxisDivisions4)
        {
            LabelTitle = "4",
            UniqueId = _uniqueIdPrefix + nameof(SetPolarAngularAxisDivisions4Command)
        };

        public static readonly ICommandEx SetPolarAngularAxisDivisions8Command = new ShellSelectionRelayCommand(SetPolarAngularAxisDivisions8, CanSetPolarAngularAxisDivisions8)
        {
            LabelTitle = "8",
            UniqueId = _uniqueIdPrefix + nameof(SetPolarAngularAxisDivisions8Command)
        };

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
            var majorDivisions = axisModel.MajorDivisions;
            if (majorDivisions == null)
            {
                if (updateModel)
                {
                    axisModel.EnsureMajorDivisions(null);
                    majorDivisions = axisModel.MajorDivisions;
                }
                else
                {
                    majorDivisions = RangeLabeledDivisionsModel.Create(null);
                }
            }

            return majorDivisions;
        }

        /// <summary>
        /// The axis of a selection of exactly one axis.
        /// </summary>
        private static bool TryGetSelectedAxis(IEnumerable<IViewModel> selection, out AxisModel axisModel)
        {
            var axes = ShellCommandHelpers.GetSelectedModels<AxisModel>(selection).ToList();
            axisModel = axes.Count == 1 ? axes[0] : null;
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
