/*
 * Defines the shared command objects that configure graphs and charts in the designer's
 * configuration pane, together with the handlers behind them. Most commands pair an execute
 * handler with a can-execute handler. Many can-execute handlers also write the selection's current
 * value into the command parameter, so the bound checkbox, text box or color box shows it. The
 * execute side writes the parameter back to every selected model inside a transaction. The
 * Add...Content methods build the pane by opening nested groups on the presentation context and
 * adding these commands inside them. The four static _reset flags are shared state: toggling
 * scale-layout suppression sets all of them, and each margin side's can-execute clears its own
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.Interactions;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.Restricted;
using NationalInstruments.SourceModel;
using NationalInstruments.Shell;
using SM = NationalInstruments.Controls.SourceModel;

namespace NationalInstruments.Controls.Design
{
    using FeatureToggles = NationalInstruments.Restricted.FeatureToggles;
    /// <summary>
    /// Commands for graphs in controls.
    /// </summary>
    public static class GraphCommands
    {
        /// <summary>
        /// Prefix joined to each command's name to form its UniqueId, for example
        /// "NI.GraphCommands:" plus "ColorScaleSettingsCommand".
        /// </summary>
        private static readonly string _uniqueIdPrefix = "NI.GraphCommands:";

        /// <summary>
        /// Command to focus on the Graph property grid editor.
        /// </summary>
        public static readonly ICommandEx GraphPropertyGridTabCommand = new ShellRelayCommand()
        {
            LabelTitle = LocalizedStrings.GraphCommands_GraphPropertyGridTabCommandName,
            Weight = 0.40000000596046448,
            LargeImageSource = ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/Settings_32x32.png"),
        };

        /// <summary>
        /// Command for setting the font of the labels of a graph's plot area or cursor axes.
        /// </summary>
        public static readonly ICommandEx LabelFontSubgroupCommand = new ShellSelectionRelayCommand()
        {
            UniqueId = _uniqueIdPrefix + "LabelFontSubgroupCommand",
            LabelTitle = Design.Resources.LocalizedStrings.GraphCommands_SetLabelFontCommandName,
        };

        /// <summary>
        /// Command for setting the <see cref="SM.GraphBaseModel.IsAntiAliased"/> property.
        /// </summary>
        public static readonly Controls.Shell.PropertySymbolCommand IsAntiAliasedCommand = new Controls.Shell.PropertySymbolCommand(
            SM.GraphBaseModel.IsAntiAliasedSymbol,
            UIModelPropertySymbolDataModel.GetCreator(),
            null)
        {
            LabelTitle = LocalizedStrings.GraphCommands_IsAntiAliasedCommandName,
            UniqueId = _uniqueIdPrefix + "IsAntiAliasedCommand",
            UIType = "checkBox",
            Weight = 0.55000001192092896,
        };

        /// <summary>
        /// Command for setting the <see cref="SM.GraphBaseModel.MetadataAlwaysOverridesPlotLabels"/> property.
        /// </summary>
        public static readonly Controls.Shell.PropertySymbolCommand MetadataAlwaysOverridesPlotLabelsCommand = new Controls.Shell.PropertySymbolCommand(
            SM.GraphBaseModel.MetadataAlwaysOverridesPlotNamesSymbol,
            UIModelPropertySymbolDataModel.GetCreator(),
            null)
        {
            LabelTitle = LocalizedStrings.GraphCommands_MetadataAlwaysOverridesPlotNamesCommandName,
            UniqueId = _uniqueIdPrefix + "MetadataAlwaysOverridesPlotLabelsCommand",
            UIType = "checkBox",
            Weight = 0.60000002384185791,
        };

        /// <summary>
        /// Subgroup command for configuring the graph and cursor axes.
        /// </summary>
        public static readonly ICommandEx PlotAxesGroupCommand = new ShellRelayCommand()
        {
            LabelTitle = LocalizedStrings.GraphCommands_PlotAxesGroupCommandName,
            UniqueId = _uniqueIdPrefix + "PlotAxesGroupCommand"
        };

        /// <summary>
        /// Subgroup command for configuring the cursor axes.
        /// </summary>
        public static readonly ICommandEx CursorAxesGroupCommand = new ShellRelayCommand()
        {
            LabelTitle = LocalizedStrings.GraphCommands_CursorAxesGroupCommandName,
            UniqueId = _uniqueIdPrefix + "CursorAxesGroupCommand"
        };

        /// <summary>
        /// Command for setting the <see cref="SM.IntensityGraphModel.ColorScale"/> property.
        /// </summary>
        public static readonly ICommandEx ColorScaleSettingsCommand = new ShellSelectionRelayCommand(LaunchColorScaleSettings, CanLaunchColorScaleSettings)
        {
            LabelTitle = LocalizedStrings.GraphCommands_ColorScaleSettingsCommandName,
            UIType = "button",
            UniqueId = _uniqueIdPrefix + "ColorScaleSettingsCommand",
        };

        /// <summary>
        /// Runs a modal editor inside one transaction opened on the model, so every change made in
        /// the dialog is kept or dropped together. The caller supplies the factory that builds the
        /// window for the model.
        /// </summary>
        private static void LaunchTransactedDialog<TModel>(TModel model, Func<TModel, BaseWindow> createDialog)
        {
            // The model is viewed as an Element so its TransactionManager can be reached. The
            // transaction stays open for as long as the dialog is shown.
            var txn = model.Cast<Element>().TransactionManager.BeginTransaction("modify settings");
            try
            {
                // The dialog is created only after the transaction is open, so any edits the
                // editor makes while it is being built are also inside the transaction.
                var editor = createDialog(model);
                // ShowModal blocks until the user closes the window, which is why the
                // commit-or-cancel decision can follow directly.
                editor.ShowModal(System.Windows.Application.Current.MainWindow);
                // DialogResult is a nullable bool, so only an explicit true commits; false, or
                // null when the window is simply closed, cancels.
                if (editor.DialogResult == true)
                    txn.Commit();
                else
                    txn.Cancel();
            }
            finally
            {
                // Disposal runs even if building or showing the dialog throws; in that case
                // neither Commit nor Cancel has been called before the transaction is disposed.
                txn?.Dispose();
            }
        }

        /// <summary>
        /// Enables the color scale dialog by counting both kinds of selection together. One
        /// intensity graph gives 1, so the command is enabled. That graph plus its own color scale
        /// gives 2, so it is disabled. Nothing relevant selected gives 0, so it is also disabled.
        /// </summary>
        private static bool CanLaunchColorScaleSettings(ICommandParameter parameter, IEnumerable<IViewModel> selection, Composition.ICompositionHost host, DocumentEditSite site)
        {
            // enabling requires exactly one intensity graph or color scale selected
            var graphs = selection.GetSelectedModels<SM.IntensityGraphModel>().ToList();
            // Lists are materialized so that Count can be read without enumerating the selection
            // again.
            var scales = selection.GetSelectedModels<SM.ColorScaleModel>().ToList();
            return graphs.Count + scales.Count == 1;
        }

        /// <summary>
        /// Opens the color scale editor for the single scale chosen by CanLaunchColorScaleSettings,
        /// relying on it to have allowed exactly one graph or one scale.
        /// </summary>
        private static void LaunchColorScaleSettings(ICommandParameter parameter, IEnumerable<IViewModel> selection, Composition.ICompositionHost host, DocumentEditSite site)
        {
            // This is null when the selected item is a color scale rather than a graph.
            var graph = selection.GetSelectedModels<SM.IntensityGraphModel>().FirstOrDefault();
            // A directly selected scale wins. The ?? operator evaluates graph.ColorScale only when
            // no scale is selected, so a null graph is never dereferenced while a scale is
            // selected.
            var scale = selection.GetSelectedModels<SM.ColorScaleModel>().FirstOrDefault() ?? graph.ColorScale;
            // The dialog edits the scale itself; the transaction is opened on the scale model's
            // TransactionManager.
            LaunchTransactedDialog(scale, m => new IntensityGraphColorScaleSettingsEditor(m));
        }

        /// <summary>
        /// Command for setting the <see cref="SM.ChartModel.ChartHistory"/> property.
        /// </summary>
        public static readonly ICommandEx BindChartHistoryCommand = new ShellSelectionRelayCommand(SetChartHistoryLength, CanSetChartHistoryLength)
        {
            LabelTitle = LocalizedStrings.GraphCommands_BindChartHistoryCommandName,
            UniqueId = _uniqueIdPrefix + "BindChartHistoryCommand",
        };

        /// <summary>
        /// Applies one history length to every selected chart in a single transaction. The value
        /// comes from the command parameter that CanSetChartHistoryLength filled in.
        /// </summary>
        private static void SetChartHistoryLength(ICommandParameter parameter, IEnumerable<IViewModel> selection, Composition.ICompositionHost host, DocumentEditSite site)
        {
            // The selection is filtered to chart models; the same sequence is then checked, read
            // for its first item and iterated.
            var models = selection.GetSelectedModels<SM.ChartModel>();
            // The parameter must hold a boxed int; the cast is made before the empty check, so
            // this holds even when no chart is selected.
            var buffer = (int)((ValueCommandParameter)parameter).Value;
            // With no charts selected there is nothing to change and no transaction is opened.
            if (models.IsEmpty())
                return;

            // The first chart's TransactionManager hosts the transaction for all charts, so the
            // charts are expected to share one manager.
            using (var txn = models.First().TransactionManager.BeginTransaction("Change chart history length"))
            {
                try
                {
                    // Each chart's history length is changed through the buffer size provider of
                    // its bindable form rather than through a model property.
                    foreach (var m in models)
                    {
                        m.ToBindable().GetBufferSizeProvider().BufferSize = buffer;
                    }
                    // Commit happens only after every chart has been updated, so a failure partway
                    // through commits none of them.
                    txn.Commit();
                }
                catch (OutOfMemoryException)
                {
                    // If resizing any buffer throws OutOfMemoryException, the whole transaction is
                    // cancelled, so charts already resized in the loop are also not committed.
                    // Other exceptions propagate, and the using block still disposes the
                    // transaction.
                    txn.Cancel();
                }
            }
        }

        /// <summary>
        /// Decides whether the history-length control is enabled and seeds it with the selection's
        /// current buffer size.
        /// </summary>
        private static bool CanSetChartHistoryLength(ICommandParameter parameter, IEnumerable<IViewModel> selection, Composition.ICompositionHost host, DocumentEditSite site)
        {
            // The true argument changes how GetSelectedModels reports items; the next line rejects
            // the selection if any returned entry is null.
            var models = selection.GetSelectedModels<SM.ChartModel>(true);
            // All returns true for an empty sequence. In that case the command is enabled, and
            // SetChartHistoryLength then returns early without changing anything.
            var validSelection = models.All(m => m != null);
            if (validSelection)
                ((ValueCommandParameter)parameter).Value = models.GetSelectedValue(null, m => m.ToBindable()?.GetBufferSizeProvider()?.BufferSize ?? 0);

            // When the selection is rejected, the parameter value is left as it was.
            return validSelection;
        }

        /// <summary>
        /// Subgroup command for configuring the plot area.
        /// </summary>
        public static readonly ICommandEx PlotAreaSubgroupCommand = new ShellSelectionRelayCommand()
        {
            UniqueId = _uniqueIdPrefix + "PlotAreaSubgroupCommand",
            LabelTitle = LocalizedStrings.GraphCommands_PlotAreaMarginSubgroup,
            Weight = 0.7
        };

        /// <summary>
        /// Command for toggling the SuppressScaleLayout property.
        /// </summary>
        public static readonly ICommandEx ToggleSuppressScaleLayoutCommand = new ShellSelectionRelayCommand(ToggleSuppressScaleLayout, CanToggleSuppressScaleLayout)
        {
            UniqueId = _uniqueIdPrefix + "ToggleSuppressScaleLayoutCommand",
            LabelTitle = LocalizedStrings.GraphCommands_ToggleSuppressScaleLayoutCommandName,
            SmallImageSource = ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/PlotAreaMargin16x16.png"),
            UIType = "toggle"
        };

        /// <summary>
        /// Builds the command context for any graph.
        /// </summary>
        /// <param name="context">The presentation context's underlying stack of command gallery groups.</param>
        public static void AddPlotAreaMarginContent(ICommandPresentationContext context)
        {
            // Each AddGroup call opens a group on the context's stack, and the using block closes
            // it. Commands added inside the block land in that group, so here they go to the
            // Layout group and then to the Plot Area subgroup.
            using (context.AddGroup(ConfigurationPaneCommands.LayoutGroupCommand))
            {
                // The separator's weight of 0.69 is just below PlotAreaSubgroupCommand's weight of
                // 0.7.
                context.Add(new ShellCommandInstance(CommandHelpers.SeparatorItem) { Weight = 0.69 });

                // The checkbox and both margin rows are placed in the Plot Area subgroup, below
                // the separator.
                using (context.AddGroup(PlotAreaSubgroupCommand))
                {
                    // The toggle is added first, and the four margin boxes follow it.
                    context.Add(ToggleSuppressScaleLayoutCommand, CheckBoxFactory.ForConfigurationPane);

                    // The first of two rows of two equal columns 5.0 apart: left in the first
                    // column, top in the second.
                    using (context.AddGroup(ConfigurationPaneCommands.CreateGenericGroupCommand(),
                                            new NColumnLayoutFactory()
                                            {
                                                ColumnDefinitions = new[] {new ColumnDefinition(), new ColumnDefinition()},
                                                ColumnSpacing = 5.0
                                            }))
                    {
                        // Margin values are entered as doubles; each text box is bound to its own
                        // side's command and parameter.
                        context.Add(SetPlotAreaMarginLeftCommand, new NumericTextBoxFactory(NITypes.Double));
                        context.Add(SetPlotAreaMarginTopCommand, new NumericTextBoxFactory(NITypes.Double));
                    }

                    // The second row holds right and bottom, so the four sides read left, top /
                    // right, bottom.
                    using (context.AddGroup(ConfigurationPaneCommands.CreateGenericGroupCommand(),
                                            new NColumnLayoutFactory()
                                            {
                                                ColumnDefinitions = new[] {new ColumnDefinition(), new ColumnDefinition()},
                                                ColumnSpacing = 5.0
                                            }))
                    {
                        context.Add(SetPlotAreaMarginRightCommand, new NumericTextBoxFactory(NITypes.Double));
                        context.Add(SetPlotAreaMarginBottomCommand, new NumericTextBoxFactory(NITypes.Double));
                    }
                }
            }
        }

        /// <summary>
        /// Sets the SMToggleButton for SuppressScaleLayout.
        /// </summary>
        /// <remarks>
        /// Will disable SuppressScaleLayout on all selected graphs if they all have it currently enabled.
        /// Will enable SuppressScaleLayout on all selected graphs if any of them currently have it disabled.
        /// Will set to the indeterminate state if both selections exist.
        /// </remarks>
        private static bool CanToggleSuppressScaleLayout(ICommandParameter parameter, IEnumerable<IViewModel> selection, Composition.ICompositionHost host, DocumentEditSite site)
        {
            // Assumes a non-empty selection whose models all implement
            // IGraphModelWithPlotAreaMargin. First throws on an empty selection, and the casts
            // fail for any other model.
            var firstGraphSuppressScaleLayout = selection.First().Model.Cast<SM.IGraphModelWithPlotAreaMargin>().SuppressScaleLayout;
            // Exact bool comparison against the first graph detects a mixed selection.
            var allGraphsHaveSameSuppressScaleLayout = selection.All(g => g.Model.Cast<SM.IGraphModelWithPlotAreaMargin>().SuppressScaleLayout == firstGraphSuppressScaleLayout);

            ((ICheckableCommandParameter)parameter).IsChecked = allGraphsHaveSameSuppressScaleLayout
                                                                ? !firstGraphSuppressScaleLayout
                                                                : null;
            // The toggle is always enabled. Example: all graphs suppressed gives IsChecked false;
            // none suppressed gives true; a mix gives null, which is the indeterminate state.
            return true;
        }

        /// <summary>
        /// Toggles the SuppressScaleLayout feature for the graph.
        /// </summary>
        /// <remarks>
        /// If switching from SuppressScaleLayout=false to true, the DesiredPlotAreaMargin will replace PlotAreaMargin and will be slightly inferior to the actual layout position due to rounding.
        /// If switching from SuppressScaleLayout=true to false, the PlotAreaMargin remains unchanged and the DesiredPlotAreaMargin indicates the maximum size at which PlotAreaMargin can be offset.
        /// </remarks>
        private static void ToggleSuppressScaleLayout(ICommandParameter parameter, IEnumerable<IViewModel> selection, Composition.ICompositionHost host, DocumentEditSite site)
        {
            // The transaction belongs to the first selected GraphBaseModel's manager and wraps the
            // changes to every selected graph.
            using (var txn = selection.GetSelectedModels<SM.GraphBaseModel>().First().TransactionManager.BeginTransaction("modify SuppressScaleLayout"))
            {
                // If every graph is already suppressed, the new value is false; otherwise it is
                // true. Example: [true, true] gives false, and [true, false] or [false, false]
                // gives true.
                var newSuppressScaleLayout = !selection.All(g => g.Model.Cast<SM.IGraphModelWithPlotAreaMargin>().SuppressScaleLayout);
                foreach (var graph in selection)
                {
                    // The model and its view model are both needed: the model receives the values,
                    // and the view model supplies the laid-out margin.
                    var model = graph.Model.Cast<SM.IGraphModelWithPlotAreaMargin>();
                    // Each selected view model must implement IGraphViewModelWithPlotAreaMargin,
                    // or this cast throws.
                    var viewModel = (IGraphViewModelWithPlotAreaMargin)graph;

                    // The new value must be stored before the assignment below, which reads it.
                    // Every graph gets the same new value, so a mixed selection becomes all
                    // enabled.
                    model.SuppressScaleLayout = newSuppressScaleLayout;
                    // Turning suppression on copies the view model's DesiredPlotAreaMargin into
                    // the model, so the plot area keeps its current placement. Turning it off
                    // writes NaN to all four sides.
                    model.PlotAreaMargin = model.SuppressScaleLayout
                                           ? (SMThickness)viewModel.DesiredPlotAreaMargin
                                           : new SMThickness(float.NaN, float.NaN, float.NaN, float.NaN);
                }

                // Setting every side's flag forces each margin text box to reload the desired
                // margin on its next CanSetPlotAreaMargin call, and not keep a value typed before
                // the toggle. The flags are static, so they are shared across all graphs.
                _resetLeft = true;
                _resetRight = true;
                _resetBottom = true;
                _resetTop = true;
                // Commit is reached only if every graph was updated; otherwise the using block
                // disposes the uncommitted transaction.
                txn.Commit();
            }
        }

        /// <summary>
        /// Checks if all selected graphs share the same PlotAreaMargin.
        /// Updates the parameter to match the target graph models current PlotAreaMargin ONLY if all selected graph models share the same PlotAreaMargin value AND the command has lost focus AND (IsScaleLayoutSuppressed is false OR the parameter value is null).
        /// Returns true only if all selected graphs suppress scale layout.
        /// </summary>
        /// <remarks>
        /// The underlying SMTextBox uses UIUpdateMode.LostFocus.
        /// On lost focus, we update the command parameter ONLY if the target graph models share the same margins.
        /// Otherwise (and when the graph has focus), the change is handled in SetPlotAreaMarginCommand.
        /// </remarks>
        private static bool CanSetPlotAreaMargin(ICommandParameter parameter, IEnumerable<IViewModel> selection, Func<System.Windows.Thickness, double> getMarginValue,
                                                 ref bool resetValue)
        {
            // The first graph is the reference: its margin side is the value compared against, and
            // its edit control and view model drive the parameter update. The selection must be
            // non-empty, and its first item must be a GraphBaseViewModel.
            var firstGraph = (GraphBaseViewModel)selection.First();
            // getMarginValue picks one side, such as Left, so the same helper serves all four
            // margin commands.
            double firstMarginValue = getMarginValue(((SM.IGraphModelWithPlotAreaMargin)((VisualViewModel)firstGraph).Model).PlotAreaMargin);
            // Sides are compared with exact double equality. A NaN margin, which is written when
            // suppression is turned off, never equals anything, not even itself. So for NaN
            // margins this is false even with a single graph, and the parameter is left unchanged.
            var allGraphsHaveSameMargin = selection.All(g => getMarginValue(((SM.IGraphModelWithPlotAreaMargin)g.Model).PlotAreaMargin) == firstMarginValue);

            // Update the command parameter only on lost focus.
            // The underlying SMTextBox uses UIUpdateMode.LostFocus.
            // As opposed to an SMNumeric, this will only update on focus loss and not on focus gain.
            var shellCommandParameter = (ValueCommandParameter)parameter;
            // The parameter is updated only while the user is not interacting with the first
            // graph's edit control and all selected graphs agree on this side.
            if (!((ElementViewModel)firstGraph).EditControl.IsTrackingUser && allGraphsHaveSameMargin)
            {
                // The current text box value; it is null when nothing has been set yet.
                var marginValueToUpdateParameter = (double?)shellCommandParameter.Value;
                var graph = (SM.IGraphModelWithPlotAreaMargin)((VisualViewModel)firstGraph).Model;
                var graphViewModel = (IGraphViewModelWithPlotAreaMargin)firstGraph;
                // The laid-out margin from the view model is the value the box is reset to.
                var desiredMarginValue = getMarginValue(graphViewModel.DesiredPlotAreaMargin);

                // SuppressScaleLayout = false:
                // Sets the value of the corresponding command parameter to the current value of the PlotAreaMargin property when the command gets focus.
                // SuppressScaleLayout = true:
                // Sets the value of the corresponding command parameter to the current value of the PlotAreaMargin property when:
                // -- The graph is first set to suppress scale layout (indicated by the resetValue flag).
                // -- The corresponding command parameter value is null.
                if (resetValue || (graph.SuppressScaleLayout == false && marginValueToUpdateParameter != desiredMarginValue))
                {
                    // Example: suppression is off, the box shows 10 and the desired left margin is
                    // 12.5, so the box becomes 12.5. A null box also differs from the desired
                    // value and is filled in the same way.
                    shellCommandParameter.Value = desiredMarginValue;
                    // The flag is cleared through the ref parameter, so only the first pass after
                    // a toggle forces the reset.
                    resetValue = false;
                }
                // Sets the value of the corresponding command parameter to the current value of the PlotAreaMargin property when the margin selection command gets focus but does not set a new value.
                else if (graph.SuppressScaleLayout && marginValueToUpdateParameter == null)
                {
                    // Unlike the reset branch, this reads the view model's current PlotAreaMargin
                    // rather than the desired one, so it fills an empty box with the margin in
                    // use.
                    var currentMarginValue = getMarginValue(graphViewModel.PlotAreaMargin);
                    shellCommandParameter.Value = currentMarginValue;
                }
            }

            // The margin boxes are enabled only when every selected graph suppresses scale layout.
            // This result does not depend on whether the parameter was updated above.
            return selection.All(g => ((SM.IGraphModelWithPlotAreaMargin)g.Model).SuppressScaleLayout);
        }

        /// <summary>
        /// Writes the parameter's value into one side of every selected graph's margin.
        /// setMarginWithNewValue rebuilds the thickness with only that side replaced, and the other
        /// three sides are kept.
        /// </summary>
        private static void SetPlotAreaMargin(ICommandParameter parameter, IEnumerable<IViewModel> selection, string description, Func<double, System.Windows.Thickness, System.Windows.Thickness> setMarginWithNewValue)
        {
            var firstGraph = (GraphBaseViewModel)selection.First();
            var graphModel = ((VisualViewModel)firstGraph).Model;
            // The sustained transaction is attached to the parameter the first time and reused on
            // later calls, so a series of edits from one control can be grouped together.
            if (!parameter.QueryService<SimpleSustainedTransaction>().Any())
            {
                parameter.AttachService(new SimpleSustainedTransaction(firstGraph, graphModel.TransactionManager, description));
            }

            // Each edit begins the sustained transaction or extends the one already running before
            // the per-edit transaction is opened.
            parameter.QueryService<SimpleSustainedTransaction>().First().BeginOrSustain();
            // The per-edit transaction is opened on the first graph's manager with the
            // UserInteraction purpose, and it covers every selected graph.
            using (var txn = graphModel.TransactionManager.BeginTransaction(description, TransactionPurpose.UserInteraction))
            {
                foreach (var g in selection)
                {
                    var graph = (SM.IGraphModelWithPlotAreaMargin)g.Model;
                    var graphViewModel = (IGraphViewModelWithPlotAreaMargin)g;
                    // The base for each graph is its view model's current margin. Example: current
                    // (10, 5, 10, 5) with a new left value of 20 gives (20, 5, 10, 5).
                    var currentMargin = graphViewModel.PlotAreaMargin;
                    // The parameter value is unboxed as a double, so it must hold a non-null
                    // double when the command executes.
                    graph.PlotAreaMargin = (SMThickness)setMarginWithNewValue(
                        (double)((ValueCommandParameter)parameter).Value,
                        currentMargin);
                }

                // One commit applies the new side to all selected graphs at once.
                txn.Commit();
            }
        }

        /// <summary>
        /// Set by ToggleSuppressScaleLayout and cleared by CanSetPlotAreaMargin once the left text
        /// box has been reloaded with the desired left margin.
        /// </summary>
        private static bool _resetLeft = false;

        /// <summary>
        /// Command for setting the PlotAreaMargin.Left property.
        /// </summary>
        public static readonly ICommandEx SetPlotAreaMarginLeftCommand = new ShellSelectionRelayCommand(SetPlotAreaMarginLeft, CanSetPlotAreaMarginLeft)
        {
            LabelTitle = LocalizedStrings.GraphCommands_SetPlotAreaMarginLeftCommandName,
            UniqueId = _uniqueIdPrefix + "SetPlotAreaMarginLeftCommand"
        };

        /// <summary>
        /// Passes the Left selector and this side's flag by ref, so the shared helper can clear the
        /// flag after using it.
        /// </summary>
        private static bool CanSetPlotAreaMarginLeft(ICommandParameter parameter, IEnumerable<IViewModel> selection, Composition.ICompositionHost host, DocumentEditSite site)
        {
            return CanSetPlotAreaMargin(parameter, selection, margin => margin.Left, ref _resetLeft);
        }

        /// <summary>
        /// Sets the PlotAreaMargin.Left property.
        /// </summary>
        private static void SetPlotAreaMarginLeft(ICommandParameter parameter, IEnumerable<IViewModel> selection, Composition.ICompositionHost host, DocumentEditSite site)
        {
            // The description names the transaction; the lambda keeps top, right and bottom and
            // replaces only left.
            SetPlotAreaMargin(parameter,
                              selection,
                              "PlotAreaMargin.Left change",
                              (left, margin) => new System.Windows.Thickness(left, margin.Top, margin.Right, margin.Bottom));
        }

        /// <summary>
        /// The Top counterpart of _resetLeft, set and cleared in the same way.
        /// </summary>
        private static bool _resetTop = false;

        /// <summary>
        /// Command for setting the PlotAreaMargin.Top property.
        /// </summary>
        public static readonly ICommandEx SetPlotAreaMarginTopCommand = new ShellSelectionRelayCommand(SetPlotAreaMarginTop, CanSetPlotAreaMarginTop)
        {
            LabelTitle = LocalizedStrings.GraphCommands_SetPlotAreaMarginTopCommandName,
            UniqueId = _uniqueIdPrefix + "SetPlotAreaMarginTopCommand"
        };

        /// <summary>
        /// Same helper as the left side, selecting Top and handing over _resetTop.
        /// </summary>
        private static bool CanSetPlotAreaMarginTop(ICommandParameter parameter, IEnumerable<IViewModel> selection, Composition.ICompositionHost host, DocumentEditSite site)
        {
            return CanSetPlotAreaMargin(parameter, selection, margin => margin.Top, ref _resetTop);
        }

        /// <summary>
        /// Sets the PlotAreaMargin.Top property.
        /// </summary>
        private static void SetPlotAreaMarginTop(ICommandParameter parameter, IEnumerable<IViewModel> selection, Composition.ICompositionHost host, DocumentEditSite site)
        {
            // Replaces only the top side and keeps the other three from the current margin.
            SetPlotAreaMargin(parameter,
                              selection,
                              "PlotAreaMargin.Top change",
                              (top, margin) => new System.Windows.Thickness(margin.Left, top, margin.Right, margin.Bottom));
        }

        /// <summary>
        /// The Right counterpart of _resetLeft, set and cleared in the same way.
        /// </summary>
        private static bool _resetRight = false;

        /// <summary>
        /// Command for setting the PlotAreaMargin.Right property.
        /// </summary>
        public static readonly ICommandEx SetPlotAreaMarginRightCommand = new ShellSelectionRelayCommand(SetPlotAreaMarginRight, CanSetPlotAreaMarginRight)
        {
            LabelTitle = LocalizedStrings.GraphCommands_SetPlotAreaMarginRightCommandName,
            UniqueId = _uniqueIdPrefix + "SetPlotAreaMarginRightCommand"
        };

        /// <summary>
        /// Same helper, selecting Right and handing over _resetRight.
        /// </summary>
        private static bool CanSetPlotAreaMarginRight(ICommandParameter parameter, IEnumerable<IViewModel> selection, Composition.ICompositionHost host, DocumentEditSite site)
        {
            return CanSetPlotAreaMargin(parameter, selection, margin => margin.Right, ref _resetRight);
        }

        /// <summary>
        /// Sets the PlotAreaMargin.Right property.
        /// </summary>
        private static void SetPlotAreaMarginRight(ICommandParameter parameter, IEnumerable<IViewModel> selection, Composition.ICompositionHost host, DocumentEditSite site)
        {
            // Replaces only the right side and keeps the other three from the current margin.
            SetPlotAreaMargin(parameter,
                              selection,
                              "PlotAreaMargin.Right change",
                              (right, margin) => new System.Windows.Thickness(margin.Left, margin.Top, right, margin.Bottom));
        }

        /// <summary>
        /// The Bottom counterpart of _resetLeft, set and cleared in the same way.
        /// </summary>
        private static bool _resetBottom = false;

        /// <summary>
        /// Command for setting the PlotAreaMargin.Bottom property.
        /// </summary>
        public static readonly ICommandEx SetPlotAreaMarginBottomCommand = new ShellSelectionRelayCommand(SetPlotAreaMarginBottom, CanSetPlotAreaMarginBottom)
        {
            LabelTitle = LocalizedStrings.GraphCommands_SetPlotAreaMarginBottomCommandName,
            UniqueId = _uniqueIdPrefix + "SetPlotAreaMarginBottomCommand"
        };

        /// <summary>
        /// Same helper, selecting Bottom and handing over _resetBottom.
        /// </summary>
        private static bool CanSetPlotAreaMarginBottom(ICommandParameter parameter, IEnumerable<IViewModel> selection, Composition.ICompositionHost host, DocumentEditSite site)
        {
            return CanSetPlotAreaMargin(parameter, selection, margin => margin.Bottom, ref _resetBottom);
        }

        /// <summary>
        /// Sets the PlotAreaMargin.Bottom property.
        /// </summary>
        private static void SetPlotAreaMarginBottom(ICommandParameter parameter, IEnumerable<IViewModel> selection, Composition.ICompositionHost host, DocumentEditSite site)
        {
            // Replaces only the bottom side and keeps the other three from the current margin.
            SetPlotAreaMargin(parameter,
                              selection,
                              "PlotAreaMargin.Bottom change",
                              (bottom, margin) => new System.Windows.Thickness(margin.Left, margin.Top, margin.Right, bottom));
        }

        /// <summary> Command for setting the <see cref="NationalInstruments.Controls.SourceModel.GraphModel.PlotAreaBackground"/> property.
        /// </summary>
        public static readonly ICommandEx PlotAreaBackgroundCommand = new ShellSelectionRelayCommand(SetPlotAreaBackground, CanSetPlotAreaBackground)
        {
            LabelTitle = LocalizedStrings.GraphCommands_PlotAreaBackgroundCommandName,
            UniqueId = _uniqueIdPrefix + "PlotAreaBackgroundCommand",
            Weight = 0.5
        };

        /// <summary> Command for setting the <see cref="NationalInstruments.Controls.SourceModel.GraphModel.PlotAreaBorderBrush"/> property.
        /// </summary>
        public static readonly ICommandEx PlotAreaBorderBrushCommand = new ShellSelectionRelayCommand(SetPlotAreaBorderBrush, CanSetPlotAreaBorderBrush)
        {
            LabelTitle = LocalizedStrings.GraphCommands_PlotAreaBorderBrushCommandName,
            UniqueId = _uniqueIdPrefix + "PlotAreaBorderBrushCommand",
            Weight = 0.5
        };

        /// <summary>
        /// Builds the command context for any graph which has PlotAreaMargins, PlotAreaBackground, and PlotAreaBorderBrush
        /// </summary>
        /// <param name="context">The presentation context's underlying stack of command gallery groups.</param>
        /// <param name="addSeparator">True if a separator should be added before the PlotAreaSubgroupCommand group.</param>
        public static void AddPlotAreaBackgroundContent(ICommandPresentationContext context, bool addSeparator)
        {
            // Uses the same Layout group and Plot Area subgroup as AddPlotAreaMarginContent, so
            // when both are called the color box joins the margin controls.
            using (context.AddGroup(ConfigurationPaneCommands.LayoutGroupCommand))
            {
                // Callers that have already added the separator pass false, so it is not added a
                // second time.
                if (addSeparator)
                {
                    // The same 0.69 weight as the separator in AddPlotAreaMarginContent.
                    context.Add(new ShellCommandInstance(CommandHelpers.SeparatorItem) { Weight = 0.69 });
                }

                using (context.AddGroup(PlotAreaSubgroupCommand))
                {
                    // The background editor is a color box built with ColorOnly false and
                    // ShowMoreColors true.
                    context.Add(new ShellCommandInstance(PlotAreaBackgroundCommand),
                        new ColorBoxFactory()
                        {
                            ColorOnly = false,
                            ShowMoreColors = true
                        });
                }
            }
        }

        /// <summary>
        /// Always enabled. It reads PlotAreaBackground across the selected graphs into the color
        /// parameter so the color box shows it. The parameter must be a ColorCommandParameter, or
        /// the cast throws.
        /// </summary>
        private static bool CanSetPlotAreaBackground(ICommandParameter parameter, IEnumerable<IViewModel> selection, Composition.ICompositionHost host, DocumentEditSite site)
        {
            var b = selection.GetSelectedValueClass<SM.GraphBaseModel, SMBrush>(m => m.PlotAreaBackground);
            ((ColorCommandParameter)parameter).Value = b;
            return true;
        }

        private static void SetPlotAreaBackground(ICommandParameter parameter, IEnumerable<IViewModel> selection, Composition.ICompositionHost host, DocumentEditSite site)
        {
            // The chosen brush arrives as an SMBrush service attached to the parameter; First
            // throws if none is attached.
            var brush = parameter.QueryService<SMBrush>().First();
            // One labeled transaction assigns the same brush to every selected graph.
            selection.GetSelectedModels<SM.GraphBaseModel>().TransactOnElements("Set Plot Area Background", model => { model.PlotAreaBackground = brush; });
        }

        /// <summary>
        /// Adds the border brush color box to the Plot Area subgroup.
        /// </summary>
        internal static void AddPlotAreaBorderContent(ICommandPresentationContext context)
        {
            // When this feature toggle is off, nothing is added and the border brush command does
            // not appear in the pane.
            if (FeatureToggles.ControlsDesignFeatureToggles.IsTransparentControlCommandsEnabled)
            {
                using (context.AddGroup(ConfigurationPaneCommands.LayoutGroupCommand))
                {
                    using (context.AddGroup(PlotAreaSubgroupCommand))
                    {
                        // Uses the color-only factory preset for the configuration pane, unlike
                        // the background box.
                        context.Add(new ShellCommandInstance(PlotAreaBorderBrushCommand), ColorBoxFactory.ForColorOnlyConfigurationPane);
                    }
                }
            }
        }

        /// <summary>
        /// Always enabled. It reads PlotAreaBorderBrush across the selected graphs into the color
        /// parameter in the same way as the background.
        /// </summary>
        private static bool CanSetPlotAreaBorderBrush(ICommandParameter parameter, IEnumerable<IViewModel> selection, Composition.ICompositionHost host, DocumentEditSite site)
        {
            var b = selection.GetSelectedValueClass<SM.GraphBaseModel, SMBrush>(m => m.PlotAreaBorderBrush);
            ((ColorCommandParameter)parameter).Value = b;
            return true;
        }

        private static void SetPlotAreaBorderBrush(ICommandParameter parameter, IEnumerable<IViewModel> selection, Composition.ICompositionHost host, DocumentEditSite site)
        {
            // The brush comes from the parameter's SMBrush service, as it does for the background.
            var brush = parameter.QueryService<SMBrush>().First();
            // One labeled transaction assigns the brush to PlotAreaBorderBrush on every selected
            // graph.
            selection.GetSelectedModels<SM.GraphBaseModel>().TransactOnElements("Set plot area border brush", model => { model.PlotAreaBorderBrush = brush; });
        }

        /// <summary> Command for setting the <see cref="NationalInstruments.Controls.SourceModel.GraphModelWithPreferIndexData.PreferIndexData"/> property.
        /// </summary>
        public static readonly ICommandEx UseTimeStampCommand = new ShellSelectionRelayCommand(UseTimeStamp, CanUseTimeStamp)
        {
            LabelTitle = LocalizedStrings.GraphCommands_SetUseTimestampCommandName,
            UniqueId = _uniqueIdPrefix + "UseTimeStampCommand",
            Weight = 0.5,
            UIType = "checkBox",
        };

        /// <summary>
        /// Shows the checkbox as the inverse of PreferIndexData, so a checked box means timestamps
        /// are used.
        /// </summary>
        private static bool CanUseTimeStamp(ICommandParameter parameter, IEnumerable<IViewModel> selection, Composition.ICompositionHost host, DocumentEditSite site)
        {
            // value is a nullable bool; it is null when the selected graphs do not share one
            // PreferIndexData value.
            var value = selection.GetSelectedValue<SM.IGraphModelWithPreferIndexData, bool>(null, m => m.PreferIndexData);
            ((ICheckableCommandParameter)parameter).IsChecked = value != null ? !value.GetValueOrDefault() : null;
            // Example: PreferIndexData false gives checked; true gives unchecked; a mixed
            // selection gives null, which is indeterminate. The command is always enabled.
            return true;
        }

        /// <summary>
        /// Writes the inverse of the checkbox back to PreferIndexData on every selected graph.
        /// </summary>
        private static void UseTimeStamp(ICommandParameter parameter, IEnumerable<IViewModel> selection, Composition.ICompositionHost host, DocumentEditSite site)
        {
            var models = selection.GetSelectedModels<SM.IGraphModelWithPreferIndexData>();
            // An unchecked box, or a null state, gives PreferIndexData true; a checked box gives
            // false.
            bool preferIndexData = !((CheckableCommandParameter)parameter).IsChecked.GetValueOrDefault();

            // The models are viewed as Elements for TransactOnElements, then cast back to the
            // interface inside the lambda to set the property.
            models.Cast<Element>().TransactOnElements("Toggle UseTimeStamp", model => { ((SM.IGraphModelWithPreferIndexData)model).PreferIndexData = preferIndexData; });
        }

        #region Graph gallery commands

        /// <summary>
        /// Command for legacy graph gallery support.
        /// </summary>
        public static readonly ICommandEx GraphStyleCommand = new Design.GalleryCommand(CanSetGraphStyle, SetGraphStyle, new[]
        {
            new ChoiceCommandParameterChoice(SM.GraphStyle.Style1, ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/Settings_32x32.png"), LocalizedStrings.GraphCommands_Style1CommandName),
            new ChoiceCommandParameterChoice(SM.GraphStyle.Style2, ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/Settings_32x32.png"), LocalizedStrings.GraphCommands_Style2CommandName),
            new ChoiceCommandParameterChoice(SM.GraphStyle.Style3, ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/Settings_32x32.png"), LocalizedStrings.GraphCommands_Style3CommandName),
            new ChoiceCommandParameterChoice(SM.GraphStyle.Style4, ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/Settings_32x32.png"), LocalizedStrings.GraphCommands_Style4CommandName),
            new ChoiceCommandParameterChoice(SM.GraphStyle.Style5, ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/Settings_32x32.png"), LocalizedStrings.GraphCommands_Style5CommandName),
            new ChoiceCommandParameterChoice(SM.GraphStyle.Style6, ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/Settings_32x32.png"), LocalizedStrings.GraphCommands_Style6CommandName),
            new ChoiceCommandParameterChoice(SM.GraphStyle.Style7, ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/Settings_32x32.png"), LocalizedStrings.GraphCommands_Style7CommandName),
            new ChoiceCommandParameterChoice(SM.GraphStyle.Style8, ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/Settings_32x32.png"), LocalizedStrings.GraphCommands_Style8CommandName),
        })
        {
            // Each choice pairs a GraphStyle value with an icon and a localized name.
            LabelTitle = LocalizedStrings.GraphCommands_GraphStyleCommandName,
            UniqueId = _uniqueIdPrefix + "GraphStyleCommand"
        };

        /// <summary>
        /// Always shows Style2 as the chosen entry, whatever is selected.
        /// </summary>
        private static bool CanSetGraphStyle(ICommandParameter parameter, IEnumerable<IViewModel> selection, Composition.ICompositionHost host, DocumentEditSite site)
        {
            // Any other parameter type disables the gallery.
            if (parameter is ChoiceCommandParameter choiceParameter)
            {
                choiceParameter.Chosen = SM.GraphStyle.Style2;
                return true;
            }
            return false;
        }

        /// <summary>
        /// So choosing a gallery entry changes no model and opens no transaction.
        /// </summary>
        private static void SetGraphStyle(ICommandParameter parameter, IEnumerable<IViewModel> selection, Composition.ICompositionHost host, DocumentEditSite site)
        {
            // Do not set GraphModel.GraphStyle, this property has already been marked as legacy.
        }

        #endregion

        #region Graph part commands

        /// <summary>
        /// SubcommandRelay command for laying out parts.
        /// </summary>
        public static readonly ICommandEx PartsLayoutCommand = new ShellRelayCommand()
        {
            UniqueId = _uniqueIdPrefix + "PartsLayoutCommand"
        };

        /// <summary>
        /// Collects the follower parts of type TModel from every selected GraphBaseModel. Each is
        /// cast to the concrete GraphFollowerModel so its Visible and Locked can be set and it can
        /// be used with TransactOnElements.
        /// </summary>
        private static System.Collections.Generic.ICollection<SM.GraphFollowerModel> GetPartModels<TModel>(IEnumerable<IViewModel> selection)
            where TModel : SM.IGraphFollowerModel
        {
            // Enumerable.Cast throws if a TModel follower is not a GraphFollowerModel. ToList
            // makes the show and lock handlers read the same fixed collection each time they use
            // it.
            return selection.GetSelectedModels<SM.GraphBaseModel>()
                            .SelectMany(model => model.FollowerControls.OfType<TModel>())
                            .Cast<SM.GraphFollowerModel>()
                            .ToList();
        }

        /// <summary>
        /// Always enabled. It mirrors the parts' shared Visible value into the checkbox.
        /// </summary>
        private static bool CanShowGraphPart<TModel>(ICommandParameter parameter, IEnumerable<IViewModel> selection, Composition.ICompositionHost host, DocumentEditSite site)
            where TModel : SM.IGraphFollowerModel
        {
            // value is nullable, so selected parts that differ in Visible leave the box
            // indeterminate.
            var value = GetPartModels<TModel>(selection).GetSelectedValue(null, model => model.Visible);
            ((CheckableCommandParameter)parameter).IsChecked = value;
            return true;
        }

        private static void ShowGraphPart<TModel>(ICommandParameter parameter, IEnumerable<IViewModel> selection, Composition.ICompositionHost host, DocumentEditSite site)
            where TModel : SM.IGraphFollowerModel
        {
            // This covers every part of the given kind across all selected graphs, so one click
            // shows or hides them all.
            var models = GetPartModels<TModel>(selection);
            // The transaction label comes from the type name with every "Model" removed. Example:
            // IPlotLegendModel gives "IPlotLegend", so the label is "Show/Hide IPlotLegend".
            var name = typeof(TModel).Name.Replace("Model", String.Empty);
            // An indeterminate box counts as false, so it hides the parts.
            var partVisible = ((CheckableCommandParameter)parameter).IsChecked.GetValueOrDefault();

            // One transaction sets the same visibility on every collected part.
            models.TransactOnElements("Show/Hide " + name, model => { model.Visible = partVisible; });
        }

        /// <summary>
        /// Command for showing/hiding the plot legend.
        /// </summary>
        public static readonly ICommandEx ShowPlotLegendCommand = new ShellSelectionRelayCommand(ShowGraphPart<SM.IPlotLegendModel>, CanShowGraphPart<SM.IPlotLegendModel>)
        {
            LabelTitle = LocalizedStrings.GraphCommands_ShowPlotLegendCommandName,
            UniqueId = _uniqueIdPrefix + "ShowPlotLegendCommand",
            Weight = 0.5,
            SmallImageSource = ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/placeholder_16x16.png"),
            LargeImageSource = ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/placeholder_32x32.png"),
        };

        /// <summary>
        /// Command for showing/hiding the cursor legend.
        /// </summary>
        public static readonly ICommandEx ShowCursorLegendCommand = new ShellSelectionRelayCommand(ShowGraphPart<SM.ICursorLegendModel>, CanShowGraphPart<SM.ICursorLegendModel>)
        {
            LabelTitle = LocalizedStrings.GraphCommands_ShowCursorLegendCommandName,
            UniqueId = _uniqueIdPrefix + "ShowCursorLegendCommand",
            Weight = 0.5,
            SmallImageSource = ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/placeholder_16x16.png"),
            LargeImageSource = ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/placeholder_32x32.png"),
        };

        /// <summary>
        /// Command for showing/hiding the scale legend.
        /// </summary>
        public static readonly ICommandEx ShowScaleLegendCommand = new ShellSelectionRelayCommand(ShowGraphPart<SM.IScaleLegendModel>, CanShowGraphPart<SM.IScaleLegendModel>)
        {
            LabelTitle = LocalizedStrings.GraphCommands_ShowScaleLegendCommandName,
            UniqueId = _uniqueIdPrefix + "ShowScaleLegendCommand",
            Weight = 0.5,
            SmallImageSource = ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/placeholder_16x16.png"),
            LargeImageSource = ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/placeholder_32x32.png"),
        };

        /// <summary>
        /// Command for showing/hiding the graph tools.
        /// </summary>
        public static readonly ICommandEx ShowGraphToolsCommand = new ShellSelectionRelayCommand(ShowGraphPart<SM.IGraphToolsModel>, CanShowGraphPart<SM.IGraphToolsModel>)
        {
            LabelTitle = LocalizedStrings.GraphCommands_ShowGraphToolsCommandName,
            UniqueId = _uniqueIdPrefix + "ShowGraphToolsCommand",
            Weight = 0.5,
            SmallImageSource = ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/placeholder_16x16.png"),
            LargeImageSource = ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/placeholder_32x32.png"),
        };

        /// <summary>
        /// The lock toggle is enabled only when the collected parts are all visible. The toggle's
        /// checked state shows whether they are locked.
        /// </summary>
        private static bool CanToggleLockGraphPart<TModel>(ICommandParameter parameter, IEnumerable<IViewModel> selection, Composition.ICompositionHost host, DocumentEditSite site)
            where TModel : SM.IGraphFollowerModel
        {
            var models = GetPartModels<TModel>(selection);
            // The shared Visible value is null when the parts differ.
            var value = models.GetSelectedValue(null, model => model.Visible);
            // The shared Locked value is null when the parts differ.
            var lockState = models.GetSelectedValue(null, model => model.Locked);
            ((CheckableCommandParameter)parameter).IsChecked = lockState ?? true;
            // Example: all parts visible gives enabled; any hidden, or a mix, gives disabled.
            // Mixed lock states show as locked, because of the ?? true on the line above.
            return value ?? false;
        }

        /// <summary>
        /// Applies the toggle's lock state to every part of the given kind across the selection.
        /// </summary>
        private static void ToggleLockGraphPart<TModel>(ICommandParameter parameter, IEnumerable<IViewModel> selection, Composition.ICompositionHost host, DocumentEditSite site)
            where TModel : SM.IGraphFollowerModel
        {
            var models = GetPartModels<TModel>(selection);
            // The label is built the same way as in ShowGraphPart, for example "Lock/Unlock
            // IPlotLegend".
            var name = typeof(TModel).Name.Replace("Model", String.Empty);
            // Unlike visibility, an indeterminate state is treated as true here, so it locks the
            // parts.
            var locked = ((CheckableCommandParameter)parameter).IsChecked ?? true;

            // One transaction sets the same Locked value on every collected part.
            models.TransactOnElements("Lock/Unlock " + name, model => { model.Locked = locked; });
        }

        /// <summary>
        /// Command for locking/unlocking the plot legend.
        /// </summary>
        public static readonly ICommandEx ToggleLockPlotLegendCommand = new ShellSelectionRelayCommand(ToggleLockGraphPart<SM.IPlotLegendModel>, CanToggleLockGraphPart<SM.IPlotLegendModel>)
        {
            UniqueId = _uniqueIdPrefix + "ToggleLockPlotLegendCommand",
            Weight = 0.5,
            SmallImageSource = ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/placeholder_16x16.png"),
            LargeImageSource = ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/placeholder_32x32.png"),
        };

        /// <summary>
        /// Command for locking/unlocking the cursor legend.
        /// </summary>
        public static readonly ICommandEx ToggleLockCursorLegendCommand = new ShellSelectionRelayCommand(ToggleLockGraphPart<SM.ICursorLegendModel>, CanToggleLockGraphPart<SM.ICursorLegendModel>)
        {
            UniqueId = _uniqueIdPrefix + "ToggleLockCursorLegendCommand",
            Weight = 0.5,
            SmallImageSource = ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/placeholder_16x16.png"),
            LargeImageSource = ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/placeholder_32x32.png"),
        };

        /// <summary>
        /// Command for locking/unlocking the scale legend.
        /// </summary>
        public static readonly ICommandEx ToggleLockScaleLegendCommand = new ShellSelectionRelayCommand(ToggleLockGraphPart<SM.IScaleLegendModel>, CanToggleLockGraphPart<SM.IScaleLegendModel>)
        {
            UniqueId = _uniqueIdPrefix + "ToggleLockScaleLegendCommand",
            Weight = 0.5,
            SmallImageSource = ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/placeholder_16x16.png"),
            LargeImageSource = ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/placeholder_32x32.png"),
        };

        /// <summary>
        /// Command for locking/unlocking the graph tools.
        /// </summary>
        public static readonly ICommandEx ToggleLockGraphToolsCommand = new ShellSelectionRelayCommand(ToggleLockGraphPart<SM.IGraphToolsModel>, CanToggleLockGraphPart<SM.IGraphToolsModel>)
        {
            UniqueId = _uniqueIdPrefix + "ToggleLockGraphToolsCommand",
            Weight = 0.5,
            SmallImageSource = ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/placeholder_16x16.png"),
            LargeImageSource = ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/placeholder_32x32.png"),
        };

        /// <summary>
        /// Builds the command at the bottom of the context for any graph.
        /// </summary>
        /// <param name="context">The presentation context's underlying stack of command gallery groups.</param>
        /// <param name="showPlotLegend">Bool for whether to add the  <see cref="ShowPlotLegendCommand"/>.</param>
        /// <param name="showCursorLegend">Bool for whether to add the <see cref="ShowCursorLegendCommand"/>.</param>
        /// <param name="showScaleLegend">Bool for whether to add the <see cref="ShowScaleLegendCommand"/>.</param>
        /// <param name="showToolPalette">Bool for whether to add the <see cref="ShowGraphToolsCommand"/>.</param>
        public static void AddGraphPartCommandsContent(ICommandPresentationContext context, bool showPlotLegend, bool showCursorLegend, bool showScaleLegend, bool showToolPalette)
        {
            // Builds the Parts group under PartsCommand with the control-parts layout. Each
            // enabled part then gets its own grid row holding an unlabeled visibility checkbox and
            // a lock toggle.
            using (context.AddGroup(ConfigurationPaneCommands.PartsGroupCommand))
            {
                // This group uses GraphBaseViewModel.PartsCommand rather than a command defined in
                // this file.
                using (context.AddGroup(
                                        GraphBaseViewModel.PartsCommand,
                                        ControlPartsManagerLayoutFactory.ForConfigurationPane))
                {
                    // Parts are added in a fixed order: plot legend, cursor legend, scale legend,
                    // then tools. A false flag skips that row entirely.
                    if (showPlotLegend)
                    {
                        // Each part gets its own PartsLayoutCommand group, so its checkbox and
                        // lock toggle share one grid row.
                        using (context.AddGroup(PartsLayoutCommand, new GridLayoutFactory<PartItemContent>()))
                        {
                            // CreateLabel is false and the margin is 10 on the left and right; the
                            // box relies on its placement in the row rather than on a label.
                            context.Add(ShowPlotLegendCommand,
                                    new CheckBoxFactory()
                                    {
                                        Margin = new SMThickness(10.0f, 0.0f, 10.0f, 0.0f),
                                        CreateLabel = false
                                    });
                            // The lock toggle is added after the checkbox, in the same row.
                            context.Add(ToggleLockPlotLegendCommand, new ToggleButtonFactory());
                        }
                    }

                    // Same row layout as the plot legend, for the cursor legend.
                    if (showCursorLegend)
                    {
                        using (context.AddGroup(PartsLayoutCommand, new GridLayoutFactory<PartItemContent>()))
                        {
                            // Configured in the same way as the plot legend checkbox.
                            context.Add(ShowCursorLegendCommand,
                                    new CheckBoxFactory()
                                    {
                                        Margin = new SMThickness(10.0f, 0.0f, 10.0f, 0.0f),
                                        CreateLabel = false
                                    });
                            // Lock toggle for the cursor legend, in the same row.
                            context.Add(ToggleLockCursorLegendCommand, new ToggleButtonFactory());
                        }
                    }
                        
                    // Same row layout, for the scale legend.
                    if (showScaleLegend)
                    {
                        using (context.AddGroup(PartsLayoutCommand, new GridLayoutFactory<PartItemContent>()))
                        {
                            // Configured in the same way as the plot legend checkbox.
                            context.Add(ShowScaleLegendCommand,
                                    new CheckBoxFactory()
                                    {
                                        Margin = new SMThickness(10.0f, 0.0f, 10.0f, 0.0f),
                                        CreateLabel = false
                                    });
                            // Lock toggle for the scale legend, in the same row.
                            context.Add(ToggleLockScaleLegendCommand, new ToggleButtonFactory());
                        }
                    }

                    // Same row layout, for the graph tools.
                    if (showToolPalette)
                    {
                        using (context.AddGroup(PartsLayoutCommand, new GridLayoutFactory<PartItemContent>()))
                        {
                            // Configured in the same way as the other part checkboxes.
                            context.Add(ShowGraphToolsCommand,
                                        new CheckBoxFactory()
                                        {
                                            Margin = new SMThickness(10.0f, 0.0f, 10.0f, 0.0f),
                                            CreateLabel = false
                                        });
                            // Lock toggle for the graph tools, in the same row.
                            context.Add(ToggleLockGraphToolsCommand, new ToggleButtonFactory());
                        }
                    }
                }
            }
        }

        #endregion
    }
}
