/*
 * Builds the design-time commands that show or hide graph axes, their grid lines and labels, and
 * that edit each Cartesian axis's upper and lower range limits. Every pair of methods follows the
 * same pattern: a Can… method reads the current selection and writes its state back into the
 * command parameter, and the matching Set… method applies the user's choice to each selected model
 * inside a named transaction. GetRangeLimitModelFromAxisModel is the shared entry point for limit
 * access. Query paths pass false and get a detached default limit when the axis has none, while
 * edit paths pass true so the axis is given real limits before they are changed.
 * AddAxisLimitsOptionsContent lays the limit commands out in the configuration pane.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.Controls.Design.Properties;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Design;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    using DataTypes = NationalInstruments.DataTypes;
    public static partial class GraphScaleCommands
    {
        /// <summary>
        /// Computes the check state for the axis-visibility toggle and always reports the command
        /// as available. The box is checked only when every selected scale is Visible. Because All
        /// is true for an empty sequence, a selection with no scales shows as checked.
        /// </summary>
        private static bool CanSetAxisVisibility(ICommandParameter parameter,
            IEnumerable<IViewModel> selection,
            ICompositionHost host,
            DocumentEditSite site)
        {
            var selectedAxisModels = selection.GetSelectedModels<ScaleBaseModel>();
            ((ICheckableCommandParameter)parameter).IsChecked = selectedAxisModels.All(m => m.Visibility == SMVisibility.Visible);
            return true;
        }

        private static void SetAxisVisibility(ICommandParameter parameter,
            IEnumerable<IViewModel> selection,
            ICompositionHost host,
            DocumentEditSite site)
        {
            var selectedAxisModels = selection.GetSelectedModels<ScaleBaseModel>();
            // An indeterminate (null) check state counts as false, so the scales are hidden.
            var isVisible = ((CheckableCommandParameter)parameter).IsChecked ?? false;
            // Unchecked maps to Hidden, not Collapsed, for the scale itself.
            selectedAxisModels.TransactOnElements("modify axis visibility", model => model.Visibility = isVisible ? SMVisibility.Visible : SMVisibility.Hidden);
        }

        /// <summary>
        /// Reads AxisModel rather than ScaleBaseModel, so only axes take part in the grid toggle.
        /// An axis whose MajorGridLines is still null counts as visible here, so such axes never
        /// clear the check box.
        /// </summary>
        private static bool CanSetGridVisibility(ICommandParameter parameter,
            IEnumerable<IViewModel> selection,
            ICompositionHost host,
            DocumentEditSite site)
        {
            var selectedAxisModels = selection.GetSelectedModels<AxisModel>();
            ((ICheckableCommandParameter)parameter).IsChecked = selectedAxisModels.All(m => m.MajorGridLines == null || m.MajorGridLines.Visibility == SMVisibility.Visible);
            return true;
        }

        private static void SetGridVisibility(ICommandParameter parameter,
            IEnumerable<IViewModel> selection,
            ICompositionHost host,
            DocumentEditSite site)
        {
            var selectedAxisModels = selection.GetSelectedModels<AxisModel>();
            var isVisible = ((CheckableCommandParameter)parameter).IsChecked ?? false;
            // EnsureMajorGridLines creates the grid-line element when it is absent, so the set
            // path always has an object to write to. Unchecking gives Collapsed here, unlike the
            // Hidden used for axis and label visibility.
            selectedAxisModels.TransactOnElements("modify grid visibility", axisModel =>
                axisModel.EnsureMajorGridLines(ElementCreateInfo.ForNew).Visibility = isVisible ? SMVisibility.Visible : SMVisibility.Collapsed);
        }

        /// <summary>
        /// Same rule as CanSetAxisVisibility, applied to LabelVisibility. The box is checked only
        /// if every selected scale's label is Visible, and it is also checked for an empty
        /// selection.
        /// </summary>
        private static bool CanSetAxisLabelVisibility(ICommandParameter parameter,
            IEnumerable<IViewModel> selection,
            ICompositionHost host,
            DocumentEditSite site)
        {
            var selectedAxisModels = selection.GetSelectedModels<ScaleBaseModel>();
            ((ICheckableCommandParameter)parameter).IsChecked = selectedAxisModels.All(m => m.LabelVisibility == SMVisibility.Visible);
            return true;
        }

        private static void SetAxisLabelVisibility(ICommandParameter parameter,
            IEnumerable<IViewModel> selection,
            ICompositionHost host,
            DocumentEditSite site)
        {
            var selectedAxisModels = selection.GetSelectedModels<ScaleBaseModel>();
            // A null check state is treated as false and hides the labels.
            var isVisible = ((CheckableCommandParameter)parameter).IsChecked ?? false;
            selectedAxisModels.TransactOnElements("modify axis label visibility", model => model.LabelVisibility = isVisible ? SMVisibility.Visible : SMVisibility.Hidden);
        }

        /// <summary>
        /// Returns the high or low limit of an axis, depending on isUpperLimit. When the axis has
        /// no such limit, updateModel chooses what happens. With true, the axis is asked to ensure
        /// its limits and the property is read again, so the returned object belongs to the model
        /// and edits to it persist. With false, a stand-alone limit is made for display only and is
        /// never attached to the axis.
        /// </summary>
        private static RangeLimitModel GetRangeLimitModelFromAxisModel(CartesianAxisModel axisModel, bool isUpperLimit, bool updateModel)
        {
            RangeLimitModel rangeLimit = isUpperLimit ? axisModel.HighLimit : axisModel.LowLimit;
            if (rangeLimit == null)
            {
                if (updateModel)
                {
                    // Both properties are read again after EnsureLimits, because the earlier null
                    // reference cannot show what was created.
                    axisModel.EnsureLimits(null);
                    rangeLimit = isUpperLimit ? axisModel.HighLimit : axisModel.LowLimit;
                }
                else
                {
                    rangeLimit = CartesianAxisModel.CreateRangeLimit(null, isUpperLimit);
                    // This cast assumes the axis range is a Range<double>; any other runtime type
                    // throws InvalidCastException.
                    Range<double> range = (Range<double>)axisModel.Range;
                    double rangeDifferenceMultiplier = isUpperLimit ? 0.9 : 0.1;
                    // The default sits 90% (upper) or 10% (lower) of the way from the minimum to
                    // the maximum. For a range of 0 to 100 that gives 90 or 10. For -10 to 10 the
                    // upper default is -10 + 20 × 0.9 = 8.
                    rangeLimit.Value = range.Minimum + (range.Maximum - range.Minimum) * rangeDifferenceMultiplier;
                }
            }

            return rangeLimit;
        }

        /// <summary>
        /// Read-only helper for the Can… methods: one limit per selected Cartesian axis, in
        /// selection order. Axes without that limit contribute detached defaults, so querying never
        /// changes the document.
        /// </summary>
        private static List<RangeLimitModel> GetSelectedRangeLimitModels(IEnumerable<IViewModel> selection, bool isUpperLimit)
        {
            var selectedAxisModels = selection.GetSelectedModels<CartesianAxisModel>();
            var selectedRangeLimitModels = selectedAxisModels.Select(axisModel => GetRangeLimitModelFromAxisModel(axisModel, isUpperLimit, false)).ToList();
            return selectedRangeLimitModels;
        }

        #region ContextMenu Commands

        /// <summary>
        /// Adds content to configure the upper and lower limits of the selected axes.
        /// </summary>
        /// <param name="context">Command presentation context.</param>
        public static void AddAxisLimitsOptionsContent(ICommandPresentationContext context)
        {
            // Builds nested groups: a limits group holding an upper-limit group and a lower-limit
            // group. Each one has an enable check box, a row of four style controls, then opacity
            // and a numeric value box. The two halves are identical apart from the commands they
            // bind.
            using (context.AddGroup(ScaleLimitsGroupCommand))
            {
                using (context.AddGroup(AxisUpperLimitGroupCommand))
                {
                    context.Add(SetAxisUpperLimitEnabledCommand,
                        CheckBoxFactory.ForConfigurationPane);
                    {
                        // One column definition for each of the four controls added in the group
                        // below. The first two size to their content, and the rest of the width is
                        // split 0.6 : 1 between the last two. With 160 px left over, they get 60
                        // px and 100 px.
                        var columnDefinitions = new List<ColumnDefinition>
                        {
                            new ColumnDefinition {Width = GridLength.Auto},
                            new ColumnDefinition {Width = GridLength.Auto},
                            new ColumnDefinition {Width = new GridLength(0.6, GridUnitType.Star)},
                            new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                        };
                        // Each control's label is turned off, so the row shows only the fill box,
                        // stroke box, stroke-style choice and stroke-width choice, 5 px apart.
                        using (context.AddGroup(ConfigurationPaneCommands.CreateGenericGroupCommand(), new NColumnLayoutFactory
                        {
                            ColumnDefinitions = columnDefinitions, 
                            ColumnSpacing = 5.0
                        }))
                        {
                            context.Add(SetAxisUpperLimitFillCommand,
                                new ColorBoxFactory {CreateLabel = false, ColorOnly = false});
                            context.Add(SetAxisUpperLimitStrokeCommand,
                                new ColorBoxFactory {CreateLabel = false, ColorOnly = false, BorderColorBox = true});
                            context.Add(SetAxisUpperLimitStrokeStyleCommand,
                                new ChoiceComboBoxFactory {CreateLabel = false});
                            context.Add(SetAxisUpperLimitStrokeWidthCommand,
                                new ChoiceComboBoxFactory {CreateLabel = false});
                        }
                    }
                    context.Add(SetAxisUpperLimitOpacityCommand,
                        PercentageComboBoxFactory.ForConfigurationPane);
                    // The limit value is edited as a double, matching the double arithmetic used
                    // for default limit values.
                    context.Add(SetAxisUpperLimitValueCommand,
                        new NumericTextBoxFactory(DataTypes.NITypes.Double));
                }
                using (context.AddGroup(AxisLowerLimitGroupCommand))
                {
                    context.Add(SetAxisLowerLimitEnabledCommand,
                        CheckBoxFactory.ForConfigurationPane);
                    {
                        // Same four-column split as the upper-limit row: two content-sized
                        // columns, then the remainder divided 0.6 : 1.
                        var columnDefinitions = new List<ColumnDefinition>
                        {
                            new ColumnDefinition {Width = GridLength.Auto},
                            new ColumnDefinition {Width = GridLength.Auto},
                            new ColumnDefinition {Width = new GridLength(0.6, GridUnitType.Star)},
                            new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                        };
                        using (context.AddGroup(ConfigurationPaneCommands.CreateGenericGroupCommand(), new NColumnLayoutFactory
                        {
                            ColumnDefinitions = columnDefinitions,
                            ColumnSpacing = 5.0
                        }))
                        {
                            context.Add(SetAxisLowerLimitFillCommand,
                                new ColorBoxFactory {CreateLabel = false, ColorOnly = false});
                            context.Add(SetAxisLowerLimitStrokeCommand,
                                new ColorBoxFactory {CreateLabel = false, ColorOnly = false, BorderColorBox = true});
                            context.Add(SetAxisLowerLimitStrokeStyleCommand,
                                new ChoiceComboBoxFactory {CreateLabel = false});
                            context.Add(SetAxisLowerLimitStrokeWidthCommand,
                                new ChoiceComboBoxFactory {CreateLabel = false});
                        }
                    }
                    context.Add(SetAxisLowerLimitOpacityCommand,
                        PercentageComboBoxFactory.ForConfigurationPane);
                    // Lower-limit value box, also typed as double.
                    context.Add(SetAxisLowerLimitValueCommand,
                        new NumericTextBoxFactory(DataTypes.NITypes.Double));
                }
            }
        }
        #endregion

        #region AxisUpper/LowerLimitGroupCommands

        #region SetAxisLimitEnabledCommands
        /// <summary>
        /// The upper and lower wrappers only fix isUpperLimit and forward to the shared
        /// implementations. The host and site arguments are not used by the implementations.
        /// </summary>
        private static void SetAxisUpperLimitEnabled(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            SetAxisLimitEnabledImplementation(parameter, selection, true);
        }

        private static bool CanSetAxisUpperLimitEnabled(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            return CanSetAxisLimitEnabledImplementation(parameter, selection, true);
        }

        private static void SetAxisLowerLimitEnabled(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            SetAxisLimitEnabledImplementation(parameter, selection, false);
        }

        private static bool CanSetAxisLowerLimitEnabled(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            return CanSetAxisLimitEnabledImplementation(parameter, selection, false);
        }

        /// <summary>
        /// Writes the parameter's boolean to Enabled on the chosen limit of every selected
        /// Cartesian axis. The unboxing cast requires Value to be a non-null bool. Passing true to
        /// the lookup creates missing limits, so enabling a limit on an axis that had none adds
        /// real limit elements inside the transaction.
        /// </summary>
        private static void SetAxisLimitEnabledImplementation(ICommandParameter parameter, IEnumerable<IViewModel> selection, bool isUpperLimit)
        {
            var valueParameter = (ValueCommandParameter)parameter;
            var selectedAxisModels = selection.GetSelectedModels<CartesianAxisModel>();
            selectedAxisModels.TransactOnElements("Change axis limit enabled", axisModel =>
            {
                var limit = GetRangeLimitModelFromAxisModel(axisModel, isUpperLimit, true);
                limit.Enabled = (bool)valueParameter.Value;
            });
        }

        /// <summary>
        /// Fills the check box from GetSelectedValue, which reduces the per-axis Enabled values.
        /// Axes without a limit are read through a detached default, so the query leaves the model
        /// untouched. The command itself is always available.
        /// </summary>
        private static bool CanSetAxisLimitEnabledImplementation(ICommandParameter parameter, IEnumerable<IViewModel> selection, bool isUpperLimit)
        {
            var valueParameter = (ValueCommandParameter)parameter;
            valueParameter.Value = selection.GetSelectedValue<CartesianAxisModel, bool>(m =>
                {
                    var limit = GetRangeLimitModelFromAxisModel(m, isUpperLimit, false);
                    return limit.Enabled;
                });

            return true;
        }
        #endregion

        #region SetAxisLimitFillCommands
        private static void SetAxisUpperLimitFill(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            SetAxisLimitFillImplementation(parameter, selection, true);
        }

        private static bool CanSetAxisUpperLimitFill(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            return CanSetAxisLimitFillImplementation(parameter, selection, true);
        }

        private static void SetAxisLowerLimitFill(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            SetAxisLimitFillImplementation(parameter, selection, false);
        }

        private static bool CanSetAxisLowerLimitFill(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            return CanSetAxisLimitFillImplementation(parameter, selection, false);
        }

        /// <summary>
        /// Takes the first SMBrush offered by the parameter; First throws if none is offered. The
        /// brush is converted to a brush once, and SMBrush.FromBrush is then called separately for
        /// each axis inside the transaction. Missing limits are created before the fill is
        /// assigned.
        /// </summary>
        private static void SetAxisLimitFillImplementation(ICommandParameter parameter, IEnumerable<IViewModel> selection, bool isUpperLimit)
        {
            var brush = parameter.QueryService<SMBrush>().First().ToBrush();
            var selectedAxisModels = selection.GetSelectedModels<CartesianAxisModel>();
            selectedAxisModels.TransactOnElements<CartesianAxisModel>("Change axis limit fill brush", axisModel =>
            {
                var limit = GetRangeLimitModelFromAxisModel(axisModel, isUpperLimit, true);
                limit.Fill = SMBrush.FromBrush(brush);
            });
        }

        /// <summary>
        /// Shows the selection's common fill in the color box and enables the control only while
        /// every selected limit of this kind is Enabled. An empty selection passes All and stays
        /// enabled.
        /// </summary>
        private static bool CanSetAxisLimitFillImplementation(ICommandParameter parameter, IEnumerable<IViewModel> selection, bool isUpperLimit)
        {
            var selectedRangeLimitModels = GetSelectedRangeLimitModels(selection, isUpperLimit);

            var colorParameter = (ColorCommandParameter)parameter;
            // The displayed value is refreshed only when the parameter is not executing, so the
            // color being applied is not overwritten by the old selection value mid-command.
            if (!colorParameter.Executing)
            {
                colorParameter.Value = selectedRangeLimitModels.GetSelectedValueClass(m => m.Fill);
            }

            return selectedRangeLimitModels.All(m => m.Enabled);
        }
        #endregion

        #region SetAxisLimitStrokeCommandss
        private static void SetAxisUpperLimitStroke(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            SetAxisLimitStrokeImplementation(parameter, selection, true);
        }

        private static bool CanSetAxisUpperLimitStroke(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            return CanSetAxisLimitStrokeImplementation(parameter, selection, true);
        }

        private static void SetAxisLowerLimitStroke(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            SetAxisLimitStrokeImplementation(parameter, selection, false);
        }

        private static bool CanSetAxisLowerLimitStroke(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            return CanSetAxisLimitStrokeImplementation(parameter, selection, false);
        }

        /// <summary>
        /// Same flow as the fill implementation, but it writes Stroke. The first SMBrush service is
        /// required, and limits are created on demand inside the transaction.
        /// </summary>
        private static void SetAxisLimitStrokeImplementation(ICommandParameter parameter, IEnumerable<IViewModel> selection, bool isUpperLimit)
        {
            var brush = parameter.QueryService<SMBrush>().First().ToBrush();
            var selectedAxisModels = selection.GetSelectedModels<CartesianAxisModel>();
            selectedAxisModels.TransactOnElements<CartesianAxisModel>("Change axis limit stroke brush", axisModel =>
            {
                var limit = GetRangeLimitModelFromAxisModel(axisModel, isUpperLimit, true);
                limit.Stroke = SMBrush.FromBrush(brush);
            });
        }

        /// <summary>
        /// Mirrors the fill query for Stroke: the common stroke is shown unless the command is
        /// executing, and the control is enabled only when all selected limits of this kind are
        /// Enabled.
        /// </summary>
        private static bool CanSetAxisLimitStrokeImplementation(ICommandParameter parameter, IEnumerable<IViewModel> selection, bool isUpperLimit)
        {
            var selectedRangeLimitModels = GetSelectedRangeLimitModels(selection, isUpperLimit);

            var colorParameter = (ColorCommandParameter)parameter;
            if (!colorParameter.Executing)
            {
                colorParameter.Value = selectedRangeLimitModels.GetSelectedValueClass(m => m.Stroke);
            }

            return selectedRangeLimitModels.All(m => m.Enabled);
        }
        #endregion

        #region SetAxisLimitStrokeStyleCommands
        /// <summary>
        /// These wrappers bind the stroke-style commands to the upper or lower limit, like the
        /// other wrapper pairs.
        /// </summary>
        private static void SetAxisUpperLimitStrokeStyle(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            SetAxisLimitStrokeStyleImplementation(parameter, selection, true);
        }

        private static bool CanSetAxisUpperLimitStrokeStyle(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            return CanSetAxisLimitStrokeStyleImplementation(parameter, selection, true);
        }

        private static void SetAxisLowerLimitStrokeStyle(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            SetAxisLimitStrokeStyleImplementation(parameter, selection, false);
        }

        private static bool CanSetAxisLowerLimitStrokeStyle(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            return CanSetAxisLimitStrokeStyleImplementation(parameter, selection, false);
        }

        /// <summary>
        /// The chosen item of the choice parameter is cast straight to LineStyle, so the choices
        /// offered must be LineStyle values. The style is written to a limit fetched with
        /// updateModel true, which creates it on the axis if absent.
        /// </summary>
        private static void SetAxisLimitStrokeStyleImplementation(ICommandParameter parameter, IEnumerable<IViewModel> selection, bool isUpperLimit)
        {
            var strokeStyle = (LineStyle)((IChoiceCommandParameter)parameter).Chosen;
            var selectedAxisModels = selection.GetSelectedModels<CartesianAxisModel>();
            selectedAxisModels.TransactOnElements("Change axis limit stroke style", axisModel => GetRangeLimitModelFromAxisModel(axisModel, isUpperLimit, true).StrokeStyle = strokeStyle);
        }

        #endregion
        #endregion
    }
}
