using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Design.PlatformInterfaces.Commands;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.SourceModel;
using NationalInstruments.Shell;
using static NationalInstruments.ResourceHelpers;
using static NationalInstruments.Shell.ShellCommandHelpers;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// This class holds the static command definitions and handlers for graph cursors. Each Can
    /// method both decides enablement and loads the parameter with the selection's current state.
    /// </summary>
    public static class GraphCursorCommands
    {
        #region Fields

        /// <summary>
        /// This prefix starts every UniqueId in this class. Changing it changes the identity of all
        /// these commands.
        /// </summary>
        private static readonly string _uniqueIdPrefix = "NI.GraphCursorCommands:";

        #region Horizontal and vertical axis commands

        /// <summary>
        /// When a single cursor is selected, this command allows the user to select to which vertical axis the cursor is associated.
        /// </summary>
        public static readonly ICommandEx SetYAxisForCursorComboBoxCommand = new ShellCommandInstance(new ShellSelectionRelayCommand(SetYAxisForCursor, CanSetYAxisForCursor)
        {
            LabelTitle = Controls.Design.Resources.LocalizedStrings.GraphCommands_SetYAxisForCursorComboBoxCommandName,
            UniqueId = _uniqueIdPrefix + "SetYAxisForPlotCommand",
            Weight = 0.5,
            SmallImageSource = LoadImage(typeof(GraphCommands), "Resources/placeholder_16x16.png"),
            LargeImageSource = LoadImage(typeof(GraphCommands), "Resources/placeholder_32x32.png"),
        });

        /// <summary>
        /// When a single cursor is selected, this command allows the user to select to which horizontal axis the cursor is associated.
        /// </summary>
        public static readonly ICommandEx SetXAxisForCursorComboBoxCommand = new ShellCommandInstance(new ShellSelectionRelayCommand(SetXAxisForCursor, CanSetXAxisForCursor)
        {
            LabelTitle = Controls.Design.Resources.LocalizedStrings.GraphCommands_SetXAxisForCursorComboBoxCommandName,
            UniqueId = _uniqueIdPrefix + "SetXAxisForCursorCommand",
            Weight = 0.5,
            SmallImageSource = LoadImage(typeof(GraphCommands), "Resources/placeholder_16x16.png"),
            LargeImageSource = LoadImage(typeof(GraphCommands), "Resources/placeholder_32x32.png"),
        });

        #endregion

        #region Cursor color and target command

        /// <summary>
        /// This command allows the user to select color for cursor and target color if target is filled.
        /// </summary>
        public static readonly ICommandEx SetCursorColorCommand = new ShellSelectionRelayCommand(SetCursorColor, CanSetCursorColor)
        {
            LabelTitle = Controls.Design.Resources.LocalizedStrings.GraphCommands_SetCursorColorCommandName,
            UniqueId = _uniqueIdPrefix + nameof(SetCursorColorCommand),
            Weight = 0.5,
            SmallImageSource = LoadImage(typeof(GraphCommands), "Resources/placeholder_16x16.png"),
            LargeImageSource = LoadImage(typeof(GraphCommands), "Resources/placeholder_32x32.png"),
        };

        /// <summary>
        /// Choices that represent cursor target shapes.
        /// </summary>
        public static readonly ICommandParameter CursorTargetShapeCommandParameter = new ChoiceCommandParameter()
        {
            Choices = new[]
            {
                new ChoiceCommandParameterChoice(PointShape.Ellipse,
                                                 LoadImage(typeof(ShapeViewModel), "SourceModel/Design/Resources/PointStyleEllipse.png"),
                                                 Controls.Design.Resources.LocalizedStrings.GraphCommands_PointStyleEllipseCommandName),
                new ChoiceCommandParameterChoice(PointShape.Rectangle,
                                                 LoadImage(typeof(ShapeViewModel), "SourceModel/Design/Resources/PointStyleRectangle.png"),
                                                 Controls.Design.Resources.LocalizedStrings.GraphCommands_PointStyleRectangleCommandName),
                new ChoiceCommandParameterChoice(PointShape.Diamond,
                                                 LoadImage(typeof(ShapeViewModel), "SourceModel/Design/Resources/PointStyleDiamond.png"),
                                                 Controls.Design.Resources.LocalizedStrings.GraphCommands_PointStyleDiamondCommandName),
                new ChoiceCommandParameterChoice(PointShape.Cross,
                                                 LoadImage(typeof(ShapeViewModel), "SourceModel/Design/Resources/PointStyleCross.png"),
                                                 Controls.Design.Resources.LocalizedStrings.GraphCommands_PointStyleCrossCommandName),
                new ChoiceCommandParameterChoice(PointShape.Plus,
                                                 LoadImage(typeof(ShapeViewModel), "SourceModel/Design/Resources/PointStylePlus.png"),
                                                 Controls.Design.Resources.LocalizedStrings.GraphCommands_PointStylePlusCommandName),
            }
        };

        /// <summary>
        /// This command allows the user to select the target shape for the selected cursors.
        /// </summary>
        public static readonly ICommandEx TargetShapeCommand = new ShellSelectionRelayCommand(SetCursorTargetShape, CanSetCursorTargetShape)
        {
            LabelTitle = Controls.Design.Resources.LocalizedStrings.GraphCommands_CursorTargetShapeCommandName,
            UniqueId = _uniqueIdPrefix + "CursorTargetShapeCommand",
        }.SetParameter(CursorTargetShapeCommandParameter);

        /// <summary>
        /// This command allows the user to select whether the targets are filled for the selected cursors.
        /// </summary>
        public static readonly ICommandEx SetCursorFillCommand = new ShellSelectionRelayCommand(SetCursorFill, CanSetCursorFill)
        {
            LabelTitle = Controls.Design.Resources.LocalizedStrings.GraphCommands_SetCursorFillName,
            UniqueId = _uniqueIdPrefix + nameof(SetCursorFillCommand),
            Weight = 0.5,
        };

        #endregion

        #region Cursor annotation commands

        /// <summary>
        /// This command allows the user to select whether the selected cursors will display their name.
        /// </summary>
        public static readonly ICommandEx DisplayCursorNameCommand = new ShellSelectionRelayCommand(DisplayCursorName, CanDisplayCursorName)
        {
            LabelTitle = Controls.Design.Resources.LocalizedStrings.GraphCommands_DisplayCursorNameCommandName,
            UniqueId = _uniqueIdPrefix + nameof(DisplayCursorNameCommand),
            Weight = 0.5,
            SmallImageSource = LoadImage(typeof(GraphCommands), "Resources/placeholder_16x16.png"),
            LargeImageSource = LoadImage(typeof(GraphCommands), "Resources/placeholder_32x32.png"),
            UIType = "checkBox",
        };

        /// <summary>
        /// This command allows the user to select whether the selected cursors will display their value.
        /// </summary>
        public static readonly ICommandEx DisplayCursorValueCommand = new ShellSelectionRelayCommand(DisplayCursorValue, CanDisplayCursorValue)
        {
            LabelTitle = Controls.Design.Resources.LocalizedStrings.GraphCommands_DisplayCursorValueCommandName,
            UniqueId = _uniqueIdPrefix + nameof(DisplayCursorValueCommand),
            Weight = 0.5,
            SmallImageSource = LoadImage(typeof(GraphCommands), "Resources/placeholder_16x16.png"),
            LargeImageSource = LoadImage(typeof(GraphCommands), "Resources/placeholder_32x32.png"),
            UIType = "checkBox",
        };

        #endregion

        #region Cursor properties commands

        /// <summary>
        /// This command allows the user to select whether the selected cursor will snap to a data point.
        /// </summary>
        public static readonly ICommandEx CursorSnapToDataCommand = new ShellSelectionRelayCommand(CursorSnapToData, CanCursorSnapToData)
        {
            LabelTitle = Controls.Design.Resources.LocalizedStrings.GraphCommands_CursorSnapToDataCommandName,
            UniqueId = _uniqueIdPrefix + nameof(CursorSnapToDataCommand),
            Weight = 0.5,
            SmallImageSource = LoadImage(typeof(GraphCommands), "Resources/placeholder_16x16.png"),
            LargeImageSource = LoadImage(typeof(GraphCommands), "Resources/placeholder_32x32.png"),
            UIType = "checkBox",
        };

        /// <summary>
        /// This command allows the user to display a dialog to set the allowable plots enabled for the selected cursor.
        /// </summary>
        public static readonly ICommandEx CursorAllowablePlotsCommand = new ShellSelectionRelayCommand(null, CanSetCursorAllowablePlots)
        {
            LabelTitle = Controls.Design.Resources.LocalizedStrings.GraphCommands_CursorAllowablePlotsCommandName,
            UniqueId = _uniqueIdPrefix + nameof(CursorAllowablePlotsCommand),
        };

        /// <summary>
        /// The choices for cursor snap behavior.
        /// </summary>
        public static readonly ChoiceCommandParameterChoice[] CursorSnapBehaviorChoices = new ChoiceCommandParameterChoice[]
        {
            new ChoiceCommandParameterChoice(CursorSnapBehaviorSetting.SnapToAnyPlot,
                                             null,
                                             Controls.Design.Resources.LocalizedStrings.GraphCommands_SetSnapToAnyPlotCommandName),
            new ChoiceCommandParameterChoice(CursorSnapBehaviorSetting.FreePosition,
                                             null,
                                             Controls.Design.Resources.LocalizedStrings.GraphCommands_SetFreePositionCommandName),
        };

        /// <summary>
        /// The choice for cursor snap behavior.
        /// </summary>
        private static readonly ChoiceCommandParameterChoice CursorSnapToWatchedPlots = new ChoiceCommandParameterChoice(CursorSnapBehaviorSetting.SnapToWatchedPlot,
                                                                                                                        null,
                                                                                                                        Controls.Design.Resources.LocalizedStrings.GraphCommands_SetSnapToWatchedPlotsCommandName);

        /// <summary>
        /// This command allows the user to select the cursor snap behavior.
        /// </summary>
        public static readonly ICommandEx CursorSnapBehaviorCommand = new ShellSelectionRelayCommand(SetCursorSnapBehavior, CanSetCursorSnapBehavior)
        {
            LabelTitle = Controls.Design.Resources.LocalizedStrings.GraphCommands_CursorSnapBehaviorCommandName,
            UniqueId = _uniqueIdPrefix + nameof(CursorSnapBehaviorCommand),
        };

        #endregion

        #region Cursor crosshair commands

        /// <summary>
        /// These are bit flags, so a crosshair setting is a combination of the two lines.
        /// </summary>
        [Flags]
        private enum CrosshairSettings
        {
            None       = 0,
            /// <summary>
            /// Vertical = 1, Horizontal = 2.
            /// </summary>
            Vertical   = 1 << 0,
            Horizontal = 1 << 1,
            /// <summary>
            /// All = 3, both lines drawn.
            /// </summary>
            All        = Vertical | Horizontal,
        }

        /// <summary>
        /// Choices that represent the different crosshair settings.
        /// </summary>
        public static readonly ICommandParameter CursorCrosshairLengthsCommandParameter = new ChoiceCommandParameter()
        {
            Choices = new[]
            {
                new ChoiceCommandParameterChoice(CrosshairSettings.None,
                                                 null,
                                                 Controls.Design.Resources.LocalizedStrings.GraphCommands_SetNoCrosshairsCommandName),
                new ChoiceCommandParameterChoice(CrosshairSettings.All,
                                                 LoadImage(typeof(GraphCommands), "Resources/AllCrosshairs_16x16.png"),
                                                 Controls.Design.Resources.LocalizedStrings.GraphCommands_SetAllCrosshairsCommandName),
                new ChoiceCommandParameterChoice(CrosshairSettings.Vertical,
                                                 LoadImage(typeof(GraphCommands), "Resources/VerticalCrosshair_16x16.png"),
                                                 Controls.Design.Resources.LocalizedStrings.GraphCommands_SetOnlyVerticalCrosshairCommandName),
                new ChoiceCommandParameterChoice(CrosshairSettings.Horizontal,
                                                 LoadImage(typeof(GraphCommands), "Resources/HorizontalCrosshair_16x16.png"),
                                                 Controls.Design.Resources.LocalizedStrings.GraphCommands_SetOnlyHorizontalCrosshairCommandName),
            }
        };

        /// <summary>
        /// The polar choices reuse the same flags: Vertical is presented as the angle crosshair and
        /// Horizontal as the radius crosshair. SetCrosshairLengths therefore treats both parameters
        /// the same way.
        /// </summary>
        public static readonly ICommandParameter CursorPolarCrosshairLengthsCommandParameter = new ChoiceCommandParameter()
        {
            Choices = new[]
            {
                new ChoiceCommandParameterChoice(CrosshairSettings.None,
                                                 null,
                                                 Controls.Design.Resources.LocalizedStrings.GraphCommands_SetNoCrosshairsCommandName),
                new ChoiceCommandParameterChoice(CrosshairSettings.All,
                                                 LoadImage(typeof(GraphCommands), "Resources/PolarCursorAllCrosshairs_16x16.png"),
                                                 Controls.Design.Resources.LocalizedStrings.GraphCommands_SetAllCrosshairsCommandName),
                new ChoiceCommandParameterChoice(CrosshairSettings.Vertical,
                                                 LoadImage(typeof(GraphCommands), "Resources/PolarCursorAngleCrosshair_16x16.png"),
                                                 Controls.Design.Resources.LocalizedStrings.GraphCommands_SetOnlyAngleCrosshairCommandName),
                new ChoiceCommandParameterChoice(CrosshairSettings.Horizontal,
                                                 LoadImage(typeof(GraphCommands), "Resources/PolarCursorRadiusCrosshair_16x16.png"),
                                                 Controls.Design.Resources.LocalizedStrings.GraphCommands_SetOnlyRadiusCrosshairCommandName),
            }
        };

        /// <summary>
        /// This command allows the user to select the crosshair settings.
        /// </summary>
        public static readonly ICommandEx CursorCrosshairStyleCommand = new ShellSelectionRelayCommand(SetCrosshairLengths, CanSetCrosshairLengths)
        {
            LabelTitle = Controls.Design.Resources.LocalizedStrings.GraphCommands_CrosshairStyleCommandName,
            UniqueId = _uniqueIdPrefix + "CrosshairStyleCommand",
        };

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Gets the first scale in a graph with the specified orientation.
        /// </summary>
        /// <param name="model">The model to get the axis from.</param>
        /// <param name="orientation">The orientation to get a scale from.</param>
        /// <returns>The desired axis from the model, or <c>null</c> if one can't be found.</returns>
        private static CartesianAxisModel GetCursorScale(CursorModel model, SMOrientation orientation)
        {
            // The owner must be a CartesianGraphModel, or this cast throws.
            var graph = (CartesianGraphModel)model.Owner;

            // Any orientation other than Vertical is treated as horizontal.
            switch (orientation)
            {
                case SMOrientation.Vertical:
                    var verticalScale = model.VerticalScale;
                    // An explicit scale wins. Otherwise the graph's first vertical axis is used,
                    // and the result is null if the graph has none.
                    return verticalScale ?? graph.Axes.FirstOrDefault(a => a.Orientation == SMOrientation.Vertical);
                default:
                    var horizontalScale = model.HorizontalScale;
                    // The same fallback applies to the graph's first horizontal axis.
                    return horizontalScale ?? graph.Axes.FirstOrDefault(a => a.Orientation == SMOrientation.Horizontal);
            }                   
        }

        /// <summary>
        /// Determines whether the command can set an axis for the selected cursor.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <param name="selection">The view models that are currently selected.</param>
        /// <param name="orientation">Whether to check for an x or y axis.</param>
        /// <returns><c>true</c> if the command can execute, <c>false</c> otherwise.</returns>
        private static bool CanSetAxisForCursor(ICommandParameter parameter, IEnumerable<IViewModel> selection, SMOrientation orientation)
        {
            var cursor = GetSelectedCursor(selection);

            var cursorGraph = cursor.Owner as CartesianGraphModel;
            // Cursors whose graph is not Cartesian get no axis choices, and the command is
            // disabled.
            if (cursorGraph == null)
            {
                return false;
            }

            var selectedCursors = GetSelectedModels<CursorModel>(selection);
            // The selection must hold at least one cursor model, or First throws.
            var firstGraphOwner = (GraphBaseModel)selectedCursors.First().Owner;
            // The command is enabled only when every selected cursor belongs to the same graph and
            // none of them snaps to data.
            var selectionMatches = selectedCursors.All(cursorModel => cursorModel.Owner == firstGraphOwner && !cursorModel.SnapToData);

            if (selectionMatches)
            {
                var firstAxisSetting = GetCursorScale(cursor, orientation);
                // When the cursors use different effective axes, Chosen is null and the combo box
                // shows no selection. For example, one cursor on the first Y axis and one on a
                // second Y axis gives null.
                var chosenAxis = selectedCursors.All(cursorModel => GetCursorScale(cursorModel, orientation) == firstAxisSetting) ? firstAxisSetting : null;
                ((ChoiceCommandParameter)parameter).Chosen = chosenAxis;

                // Only axes matching the requested orientation are offered, taken from the graph
                // of the cursor returned by GetSelectedCursor.
                var axisChoices = new HashSet<CartesianAxisModel>(cursorGraph.Axes.Where(a => a.Orientation == orientation));
                // Choices are rebuilt only when the set of axes differs, compared without regard
                // to order. When the axis set is unchanged, the existing choice objects stay in
                // place on each re-query.
                if (((ChoiceCommandParameter)parameter).Choices is null ||
                    axisChoices.SetEquals(((ChoiceCommandParameter)parameter).Choices.Select(c => c.Value).OfType<CartesianAxisModel>()) == false)
                {
                    ((ChoiceCommandParameter)parameter).Choices = axisChoices.Select(a => new ChoiceCommandParameterChoice(a, null, a.Label));
                }
            }
            else { ((ChoiceCommandParameter)parameter).Chosen = null; }

            return selectionMatches;
        }

        /// <summary>
        /// Sets the axis for the selected cursors.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <param name="selection">The view models that are currently selected.</param>
        /// <param name="orientation">Whether to set an x or y axis.</param>
        private static void SetAxisForCursor(ICommandParameter parameter, IEnumerable<IViewModel> selection, SMOrientation orientation)
        {
            // The label names the undoable transaction that applies the axis change to every
            // selected cursor.
            GetSelectedModels<CursorModel>(selection).TransactOnElements("Set Cursor Axis", cursorModel =>
            {
                if (orientation == SMOrientation.Vertical)
                {
                    // Chosen may be null when the selection disagreed and nothing was picked; the
                    // cast then stores null as the vertical scale.
                    cursorModel.VerticalScale = (CartesianAxisModel)((ChoiceCommandParameter)parameter).Chosen;
                    // The horizontal scale is pinned to the cursor's current effective axis. A
                    // null HorizontalScale becomes the graph's first horizontal axis, so both
                    // scales are explicit after the change.
                    cursorModel.HorizontalScale = GetCursorScale(cursorModel, SMOrientation.Horizontal);
                }
                else
                {
                    cursorModel.HorizontalScale = (CartesianAxisModel)((ChoiceCommandParameter)parameter).Chosen;
                    // This mirrors the vertical case: a null VerticalScale is replaced by the
                    // graph's first vertical axis.
                    cursorModel.VerticalScale = GetCursorScale(cursorModel, SMOrientation.Vertical);
                }
            });
        }

        /// <summary>
        /// Determines whether the command can set a y axis for the selected cursor.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <param name="selection">The view models that are currently selected.</param>
        /// <param name="host">The CompositionHost to which this command belongs.</param>
        /// <param name="site">The DocumentEditSite containing the selection.</param>
        /// <returns><c>true</c> if the command can execute, <c>false</c> otherwise.</returns>
        private static bool CanSetYAxisForCursor(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // The host and site arguments are not used here; the signature matches the other
            // handlers passed to ShellSelectionRelayCommand.
            return CanSetAxisForCursor(parameter, selection, SMOrientation.Vertical);
        }

        /// <summary>
        /// Sets the y axis for the cursor.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <param name="selection">The view models that are currently selected.</param>
        /// <param name="host">The CompositionHost to which this command belongs.</param>
        /// <param name="site">The DocumentEditSite containing the selection.</param>
        private static void SetYAxisForCursor(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            SetAxisForCursor(parameter, selection, SMOrientation.Vertical);
        }

        /// <summary>
        /// Determines whether the command can set a x axis for the selected cursor.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <param name="selection">The view models that are currently selected.</param>
        /// <param name="host">The CompositionHost to which this command belongs.</param>
        /// <param name="site">The DocumentEditSite containing the selection.</param>
        /// <returns><c>true</c> if the command can execute, <c>false</c> otherwise.</returns>
        private static bool CanSetXAxisForCursor(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            return CanSetAxisForCursor(parameter, selection, SMOrientation.Horizontal);
        }

        /// <summary>
        /// Sets the x axis for the cursor.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <param name="selection">The view models that are currently selected.</param>
        /// <param name="host">The CompositionHost to which this command belongs.</param>
        /// <param name="site">The DocumentEditSite containing the selection.</param>
        private static void SetXAxisForCursor(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            SetAxisForCursor(parameter, selection, SMOrientation.Horizontal);
        }

        /// <summary>
        /// Determines whether the command can set a cursor color.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <param name="selection">The view models that are currently selected.</param>
        /// <param name="host">The CompositionHost to which this command belongs.</param>
        /// <param name="site">The DocumentEditSite containing the selection.</param>
        /// <returns><c>true</c> if the command can execute, <c>false</c> otherwise.</returns>
        private static bool CanSetCursorColor(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // The color shown comes from the single cursor found by GetSelectedCursor, not from
            // the whole selection. The command is always enabled.
            var cursor = GetSelectedCursor(selection);

            ((ColorCommandParameter)parameter).Value = cursor.CrosshairColor;
            return true;
        }

        /// <summary>
        /// Sets the cursor color.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <param name="selection">The view models that are currently selected.</param>
        /// <param name="host">The CompositionHost to which this command belongs.</param>
        /// <param name="site">The DocumentEditSite containing the selection.</param>
        private static void SetCursorColor(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // The brush is read once from the parameter's query service and reused for every
            // cursor. First throws if the parameter supplies no SMBrush.
            var brushParameter = ((IQueryService)parameter).QueryService<SMBrush>().First().ToBrush();
            GetSelectedModels<CursorModel>(selection).TransactOnElements("Set cursor color", cursorModel =>
            {
                // The cast assumes the picked brush converts to a solid color brush.
                cursorModel.CrosshairColor = (SMSolidColorBrush)SMBrush.FromBrush(brushParameter);
                // The target color follows the crosshair color only while the target is filled;
                // unfilled targets keep their current target color.
                if (cursorModel.Fill == true)
                {
                    cursorModel.TargetColor = (SMSolidColorBrush)SMBrush.FromBrush(brushParameter);
                }
            });
        }

        /// <summary>
        /// Gets the selected Cursor, whether it is graph or plot-based.
        /// </summary>
        /// <param name="selection">The view models that are currently selected.</param>
        /// <returns>The selected CursorModel, <c>null</c> if one can't be found.</returns>
        private static CursorModel GetSelectedCursor(IEnumerable<IViewModel> selection)
        {
            // A selected graph takes precedence over cursor view models; its SelectedCursor is
            // returned even if cursor nodes are also selected. The graph's model must implement
            // ICursorGraphModel, or the cast throws.
            var cursorGraphNode = selection.OfType<GraphBaseViewModel>().FirstOrDefault();
            if (cursorGraphNode != null)
            {
                return ((ICursorGraphModel)cursorGraphNode.Model).SelectedCursor;
            }

            var cursorNode = selection.OfType<CursorViewModel>().FirstOrDefault();
            if (cursorNode != null)
            {
                // The result is null when the cursor node's model is not a CursorModel.
                return cursorNode.Model as CursorModel;
            }

            // The result is null when the selection holds neither a graph nor a cursor node.
            return null;
        }

        /// <summary>
        /// Determines whether the command can set a cursor target shape.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <param name="selection">The view models that are currently selected.</param>
        /// <param name="host">The CompositionHost to which this command belongs.</param>
        /// <param name="site">The DocumentEditSite containing the selection.</param>
        /// <returns><c>true</c> if the command can execute, <c>false</c> otherwise.</returns>
        private static bool CanSetCursorTargetShape(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var selectedCursors = GetSelectedModels<CursorModel>(selection);
            // The selection must hold at least one cursor model, or First throws. Mixed target
            // shapes leave Chosen null.
            var firstTargetShape = selectedCursors.First().TargetShape;
            ((IChoiceCommandParameter)parameter).Chosen = selectedCursors.All(cursorModel => cursorModel.TargetShape == firstTargetShape) ? firstTargetShape : null;
            return true;
        }

        /// <summary>
        /// Sets the cursor target shape.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <param name="selection">The view models that are currently selected.</param>
        /// <param name="host">The CompositionHost to which this command belongs.</param>
        /// <param name="site">The DocumentEditSite containing the selection.</param>
        private static void SetCursorTargetShape(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // Unboxing requires Chosen to hold a PointShape; a null Chosen throws here.
            var pointShape = (PointShape)((ChoiceCommandParameter)parameter).Chosen;
            GetSelectedModels<CursorModel>(selection).TransactOnElements("Set Cursor TargetShape", cursorModel => cursorModel.TargetShape = pointShape);
        }

        /// <summary>
        /// Determines whether the command can set whether the cursor target is filled.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <param name="selection">The view models that are currently selected.</param>
        /// <param name="host">The CompositionHost to which this command belongs.</param>
        /// <param name="site">The DocumentEditSite containing the selection.</param>
        /// <returns><c>true</c> if the command can execute, <c>false</c> otherwise.</returns>
        private static bool CanSetCursorFill(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // The checkbox reflects only the cursor found by GetSelectedCursor.
            var cursor = GetSelectedCursor(selection);

            ((CheckableCommandParameter)parameter).Value = cursor.Fill;
            return true;
        }

        /// <summary>
        /// Sets whether the target is filled.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <param name="selection">The view models that are currently selected.</param>
        /// <param name="host">The CompositionHost to which this command belongs.</param>
        /// <param name="site">The DocumentEditSite containing the selection.</param>
        private static void SetCursorFill(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            GetSelectedModels<CursorModel>(selection).TransactOnElements("Set cursor fill", cursorModel =>
            {
                // Fill is written first because the target color on the next line is derived from
                // it.
                cursorModel.Fill = (bool)((CheckableCommandParameter)parameter).Value;

                // A filled target takes the crosshair color and an unfilled one becomes
                // transparent. This keeps the same rule SetCursorColor applies to filled targets.
                cursorModel.TargetColor = cursorModel.Fill ? cursorModel.CrosshairColor : new SMSolidColorBrush(SMColors.Transparent);
            });
        }

        /// <summary>
        /// Determines whether the command can set the cursor name label visibility.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <param name="selection">The view models that are currently selected.</param>
        /// <param name="host">The CompositionHost to which this command belongs.</param>
        /// <param name="site">The DocumentEditSite containing the selection.</param>
        /// <returns><c>true</c> if the command can execute, <c>false</c> otherwise.</returns>
        private static bool CanDisplayCursorName(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // The checkbox reflects only the cursor found by GetSelectedCursor, even when several
            // are selected.
            var cursor = GetSelectedCursor(selection);

            ((ICheckableCommandParameter)parameter).IsChecked = cursor.LabelVisibility == SMVisibility.Visible;
            return true;
        }

        /// <summary>
        /// Sets the cursor name label visibility.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <param name="selection">The view models that are currently selected.</param>
        /// <param name="host">The CompositionHost to which this command belongs.</param>
        /// <param name="site">The DocumentEditSite containing the selection.</param>
        private static void DisplayCursorName(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // This flips each cursor's own state rather than reading the parameter. In a mixed
            // selection, visible names become hidden and hidden ones become visible. Any value
            // other than Visible becomes Visible.
            GetSelectedModels<CursorModel>(selection).TransactOnElements("modify cursor display name", cursorModel => cursorModel.LabelVisibility = cursorModel.LabelVisibility == SMVisibility.Visible ? SMVisibility.Hidden : SMVisibility.Visible);
        }

        /// <summary>
        /// Determines whether the command can set the cursor value label visibility.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <param name="selection">The view models that are currently selected.</param>
        /// <param name="host">The CompositionHost to which this command belongs.</param>
        /// <param name="site">The DocumentEditSite containing the selection.</param>
        /// <returns><c>true</c> if the command can execute, <c>false</c> otherwise.</returns>
        private static bool CanDisplayCursorValue(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var cursor = GetSelectedCursor(selection);

            ((ICheckableCommandParameter)parameter).IsChecked = cursor.ValueVisibility == SMVisibility.Visible;
            return true;
        }

        /// <summary>
        /// Sets the cursor value label visibility.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <param name="selection">The view models that are currently selected.</param>
        /// <param name="host">The CompositionHost to which this command belongs.</param>
        /// <param name="site">The DocumentEditSite containing the selection.</param>
        private static void DisplayCursorValue(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // This flips each cursor independently, like the name toggle, so a mixed selection
            // stays mixed but inverted.
            GetSelectedModels<CursorModel>(selection).TransactOnElements("modify cursor display value", cursorModel => cursorModel.ValueVisibility = cursorModel.ValueVisibility == SMVisibility.Visible ? SMVisibility.Hidden : SMVisibility.Visible);
        }

        /// <summary>
        /// Determines whether the command can set cursors to snap to their plots.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <param name="selection">The view models that are currently selected.</param>
        /// <param name="host">The CompositionHost to which this command belongs.</param>
        /// <param name="site">The DocumentEditSite containing the selection.</param>
        /// <returns><c>true</c> if the command can execute, <c>false</c> otherwise.</returns>
        private static bool CanCursorSnapToData(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var cursor = GetSelectedCursor(selection);

            ((ICheckableCommandParameter)parameter).IsChecked = cursor.SnapToData;
            return true;
        }

        /// <summary>
        /// Toggles whether the selected cursor will snap to a data point of its plot.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <param name="selection">The view models that are currently selected.</param>
        /// <param name="host">The CompositionHost to which this command belongs.</param>
        /// <param name="site">The DocumentEditSite containing the selection.</param>
        private static void CursorSnapToData(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // This flips SnapToData per cursor. Cursors that disagree before the toggle still
            // disagree after it.
            GetSelectedModels<CursorModel>(selection).TransactOnElements("modify cursor snap to data",
                cursorModel => cursorModel.SnapToData = !cursorModel.SnapToData);
        }

        /// <summary>
        /// Determines whether the command can set the allowable plots for the selected cursor.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <param name="selection">The view models that are currently selected.</param>
        /// <param name="host">The CompositionHost to which this command belongs.</param>
        /// <param name="site">The DocumentEditSite containing the selection.</param>
        /// <returns><c>true</c> if the command can execute, <c>false</c> otherwise.</returns>
        private static bool CanSetCursorAllowablePlots(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // The return value is a nullable bool. The command is enabled only when it holds true,
            // that is, when the selection snaps to data and to watched plots only. A null result
            // disables it.
            var allEnabledChosen = GetSelectedValue<CursorModel, bool>(selection, m => m.SnapToData && m.SnapToWatchedPlotsOnly);
            return allEnabledChosen.GetValueOrDefault() == true && allEnabledChosen.HasValue;
        }

        /// <summary>
        /// Determines whether the command can set the cursor snap behavior.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <param name="selection">The view models that are currently selected.</param>
        /// <param name="host">The CompositionHost to which this command belongs.</param>
        /// <param name="site">The DocumentEditSite containing the selection.</param>
        /// <returns><c>true</c> if the command can execute, <c>false</c> otherwise.</returns>
        private static bool CanSetCursorSnapBehavior(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // Choices and Chosen are updated before the digital-graph check below, so they are
            // refreshed even when the command ends up disabled.
            var selectedCursors = GetSelectedModels<CursorModel>(selection);

            // Comparing with true turns a null result into false.
            var snapEnabled = GetSelectedValue<CursorModel, bool>(selection, m => m.SnapToData) == true;
            var snapOnlyToWatched = GetSelectedValue<CursorModel, bool>(selection, m => m.SnapToWatchedPlotsOnly) == true;

            // The shared static array is copied, so appending the watched-plots choice never
            // changes CursorSnapBehaviorChoices itself.
            var choices = new List<ChoiceCommandParameterChoice>(CursorSnapBehaviorChoices);
            var cursorSnapBehaviorSetParameter = ((ChoiceCommandParameter)parameter);
            var currentChoices = cursorSnapBehaviorSetParameter.Choices;

            // Only add SnapToWatchedPlots if CanSnapToWatchedPlots and select the right choice for the selected cursors
            if (selectedCursors.All(m => m.CanSnapToWatchedPlots))
            {
                // The watched choice is appended last, and only when every selected cursor
                // supports it.
                choices.Add(CursorSnapToWatchedPlots);
            }
            // The list is replaced only when its contents differ. The entries are the same static
            // choice instances on every call, so an unchanged set keeps the current list.
            if (currentChoices is null || !currentChoices.SequenceEqual(choices))
            {
                cursorSnapBehaviorSetParameter.Choices = choices;
            }

            // A choice is shown only when every cursor has the same SnapToData and
            // SnapToWatchedPlotsOnly values. For example, one cursor snapping to any plot and one
            // in free position gives a null Chosen.
            if (selectedCursors.All(cursorModel => cursorModel.SnapToData == snapEnabled && cursorModel.SnapToWatchedPlotsOnly == snapOnlyToWatched))
            {
                // Snap plus watched-only maps to SnapToWatchedPlot, and snap alone maps to
                // SnapToAnyPlot. Without snap the result is FreePosition, whatever the
                // watched-only flag says.
                var chosen = snapEnabled ? (snapOnlyToWatched ? CursorSnapBehaviorSetting.SnapToWatchedPlot : CursorSnapBehaviorSetting.SnapToAnyPlot) : CursorSnapBehaviorSetting.FreePosition;
                cursorSnapBehaviorSetParameter.Chosen = chosen;
            }
            else { cursorSnapBehaviorSetParameter.Chosen = null; }

            // Disable for Digital
            return selectedCursors.All(cursorModel => !(cursorModel.Owner is DigitalGraphModel));
        }

        /// <summary>
        /// Sets the cursor snap behavior.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <param name="selection">The view models that are currently selected.</param>
        /// <param name="host">The CompositionHost to which this command belongs.</param>
        /// <param name="site">The DocumentEditSite containing the selection.</param>
        private static void SetCursorSnapBehavior(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // Unboxing requires Chosen to hold a CursorSnapBehaviorSetting; a null Chosen throws
            // here.
            var snapBehavior = (CursorSnapBehaviorSetting)((ChoiceCommandParameter)parameter).Chosen;
            GetSelectedModels<CursorModel>(selection).TransactOnElements("Set cursor snap behavior", cursorModel =>
            {
                // A value matching none of the cases leaves the cursor unchanged.
                switch (snapBehavior)
                {
                    case CursorSnapBehaviorSetting.SnapToWatchedPlot:
                        cursorModel.SnapToWatchedPlotsOnly = true;
                        cursorModel.SnapToData = true;
                        break;
                    case CursorSnapBehaviorSetting.SnapToAnyPlot:
                        cursorModel.SnapToWatchedPlotsOnly = false; // in case it changes type and the previous type was SnapToWatched
                        cursorModel.SnapToData = true;
                        break;
                    case CursorSnapBehaviorSetting.FreePosition:
                        cursorModel.SnapToWatchedPlotsOnly = false; // in case it changes type and the previous type was SnapToWatched
                        cursorModel.SnapToData = false;
                        break;
                }
            });
        }

        /// <summary>
        /// Converts two cartesian coordinate values to the corresponding <see cref="CrosshairSettings"/> flagged enum.
        /// </summary>
        /// <param name="horizontalLength"> Horizontal crosshair length</param>
        /// <param name="verticalLength">Vertical crosshair length</param>
        /// <returns>The corresponding <see cref="CrosshairSettings"/> flag</returns>
        private static CrosshairSettings CrosshairLengthsToCrosshairSettings(double horizontalLength, double verticalLength)
        {
            // A length counts as drawn only when it is greater than zero; zero, negative and NaN
            // lengths all count as absent, because !(x > 0) is true for NaN. Examples: (∞, 0)
            // gives Horizontal, (0, ∞) gives Vertical, (NaN, 5) gives Vertical, (0, 0) gives None.
            return !(horizontalLength > 0) ? !(verticalLength > 0) ? CrosshairSettings.None : CrosshairSettings.Vertical :
                !(verticalLength > 0) ? CrosshairSettings.Horizontal : CrosshairSettings.All;
        }

        /// <summary>
        /// Determines whether the command can execute.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <param name="selection">The view models that are currently selected.</param>
        /// <param name="host">The CompositionHost to which this command belongs.</param>
        /// <param name="site">The DocumentEditSite containing the selection.</param>
        /// <returns><c>true</c> if the command can execute, <c>false</c> otherwise.</returns>
        private static bool CanSetCrosshairLengths(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var cursors = GetSelectedModels<CursorModel>(selection);
            var chosen = ((ChoiceCommandParameter)parameter);
            // If any selected cursor has two or more allowable plots, the command is disabled and
            // shows Vertical, whatever lengths the cursors hold.
            if (cursors.Any(m => m.AllowablePlots.Count >= 2))
            {
                chosen.Chosen = CrosshairSettings.Vertical;
                return false;
            }
            // Otherwise Chosen is derived from each cursor's current lengths.
            chosen.Chosen = GetSelectedValue<CursorModel, CrosshairSettings>(cursors, null, m => CrosshairLengthsToCrosshairSettings(m.HorizontalCrosshairLength, m.VerticalCrosshairLength));
            return true;
        }

        /// <summary>
        /// Sets the cursor crosshair lengths.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <param name="selection">The view models that are currently selected.</param>
        /// <param name="host">The CompositionHost to which this command belongs.</param>
        /// <param name="site">The DocumentEditSite containing the selection.</param>
        private static void SetCrosshairLengths(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // Unboxing requires Chosen to hold a CrosshairSettings value; a null Chosen throws
            // here.
            var settings = (CrosshairSettings)((ChoiceCommandParameter)parameter).Chosen;
            // A drawn line gets PositiveInfinity and a hidden one gets 0, so the lengths map back
            // to the same flags through CrosshairLengthsToCrosshairSettings. For example, Vertical
            // gives horizontal 0 and vertical ∞. Any finite length a cursor had before is
            // replaced.
            var horizontalLength = settings.HasFlag(CrosshairSettings.Horizontal) ? double.PositiveInfinity : 0;
            var verticalLength = settings.HasFlag(CrosshairSettings.Vertical) ? double.PositiveInfinity : 0;
            // Both lengths are written for every cursor, so each one ends up in exactly the chosen
            // setting whatever it held before.
            GetSelectedModels<CursorModel>(selection).TransactOnElements("Set cursor crosshair lengths", cursorModel => { cursorModel.HorizontalCrosshairLength = horizontalLength; cursorModel.VerticalCrosshairLength = verticalLength; });
        }

        #endregion
    }
}
