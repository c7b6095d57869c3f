using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Controls;
using NationalInstruments;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
	/// <summary>
	/// Commands that are shared by all Tab Control implementations.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This type is highly coupled to user interface and design layers.")]
    public static class TabControlCommands
    {
        /// <summary>
        /// A command parameter for <see cref="TabControlCommands.EditTabItemsCommand"/> that configures it
        /// for the visual and code layout systems.
        /// </summary>
        public static readonly ICommandParameter EditTabItemsCommandParameter = new ItemsEnumerableCommandParameter
        {
            Items = new List<LayoutSystem> { LayoutSystem.Visual, LayoutSystem.Code }
        };

        /// <summary>
        /// A non-exclusive command for entering tab page editing mode.
        /// </summary>
        public static readonly ICommandEx EditTabItemsCommand = new ShellCommandInstance(new ShellRelayCommand { UniqueId = "NI.TabControlCommands.EditTabItemsCommand" },
            EditTabItemsCommandParameter);

        #region Color Commands

        /// <summary>
        /// The command group for commands that change the Active color of the Tab which affect a UI Model's Presentation.
		/// </summary>
        public static readonly ShellRelayCommand ActiveColorCommandsGroup = new ShellRelayCommand
        {
            UniqueId = "NI.TabControlCommands:ActiveColorCommandsGroup",
            LabelTitle = LocalizedStrings.TabControlCommands_ActiveColorCommandsGroupName,
            Weight = 0.9
		};

        /// <summary>
        /// The command group for commands that change the Inactive color of the Tab which affect a UI Model's Presentation.
		/// </summary>
        public static readonly ShellRelayCommand InactiveColorCommandsGroup =new ShellRelayCommand
        {
            UniqueId = "NI.TabControlCommands:InactiveColorCommandsGroup",
            LabelTitle = LocalizedStrings.TabControlCommands_InactiveColorCommandsGroupName,
            Weight = 0.91
		};

        /// <summary>
        /// A command that launches a color editor that allows users to select a new active background color of a tab.
        /// </summary>
        public static readonly ThemeBrushOverrideCommand ActiveFillCommand = new ThemeBrushOverrideCommand(VisualModel.BackgroundSymbol)
        {
            UniqueId = "NI.TabControlCommands:ActiveBackgroundCommand",
            LabelTitle = LocalizedStrings.TabControlCommands_ActiveFillCommandName
        };

        /// <summary>
        /// A command that launches a color editor that allows users to select a new inactive background color of a tab.
        /// </summary>
        public static readonly ThemeBrushOverrideCommand InactiveFillCommand = new ThemeBrushOverrideCommand(LVTabControlModel.InactiveBackgroundSymbol)
        {
            UniqueId = "NI.TabControlCommands:InactiveBackgroundCommand",
            LabelTitle = LocalizedStrings.TabControlCommands_InactiveFillCommandName,
        };

        /// <summary>
        /// Both foreground commands share this converter, which maps between the model's color type
        /// and a SolidColorBrush for the color editor.
        /// </summary>
        private static readonly SMColorToSolidColorBrushConverter _colorConverter = new SMColorToSolidColorBrushConverter();

        /// <summary>
        /// A command that launches a color editor that allows users to select a new Active Foreground color for a tab
        /// </summary>
        public static readonly PropertySymbolCommand ActiveForegroundCommand = new PropertySymbolCommand(VisualModel.ForegroundSymbol, UIModelPropertySymbolDataModel.GetCreator(), _colorConverter)
        {
            UniqueId = "NI.TabControlCommands:ActiveForegroundCommand",
            LabelTitle = LocalizedStrings.TabControlCommands_ActiveForegroundCommandName
        };

        /// <summary>
        /// A command that launches a color editor that allows users to select a new Inactive Foreground color for a tab
        /// </summary>
        public static readonly PropertySymbolCommand InactiveForegroundCommand = new PropertySymbolCommand(LVTabControlModel.InactiveForegroundSymbol, UIModelPropertySymbolDataModel.GetCreator(), _colorConverter)
        {
            UniqueId = "NI.TabControlCommands:InactiveForegroundCommand",
            LabelTitle = LocalizedStrings.TabControlCommands_InactiveForegroundCommandName
        };
        #endregion

        /// <summary>
        /// A command that opens a gallery selector, of the types of available Tab Placement
        /// </summary>
        public static readonly ICommandEx SelectTabPlacementCommand = new ShellSelectionRelayCommand(canExecute: CanChangeTabPlacementMain)
        {
            LabelTitle = LocalizedStrings.TabControlCommands_SelectTabPlacementCommandName,
            LargeImageSource = ResourceHelpers.LoadImage(typeof(TabControlCommands), "Resources/TabStripTop_32x32.png"),
            SmallImageSource = ResourceHelpers.LoadImage(typeof(TabControlCommands), "Resources/TabStripTop_16x16.png"),
            UniqueId = "NI.TabControlCommands:SelectTabPlacementCommand"
        };

        /// <summary>
		/// A command that allows users to choose to have the Tabs displayed at Top of a UI Model
		/// </summary>
        public static readonly ICommandEx SetTabPlacementTopCommand = new ShellSelectionRelayCommand(execute: ChangeTabPlacement, canExecute: CanChangeTabPlacement)
        {
            LabelTitle = LocalizedStrings.TabControlCommands_SetTabPlacementTopCommandName,
            LargeImageSource = ResourceHelpers.LoadImage(typeof(TabControlCommands), "Resources/TabStripTop_32x32.png"),
            SmallImageSource = ResourceHelpers.LoadImage(typeof(TabControlCommands), "Resources/TabStripTop_16x16.png"),
            UniqueId = "NI.TabControlCommands:SetTabPlacementTopCommand"
        }.SetParameter(System.Windows.Controls.Dock.Top);

		 /// <summary>
		/// A command that allows users to choose to have the Tabs displayed on the Left of the UI Model
		/// </summary>
        public static readonly ICommandEx SetTabPlacementLeftCommand = new ShellSelectionRelayCommand(execute: ChangeTabPlacement, canExecute: CanChangeTabPlacement)
        {
            LabelTitle = LocalizedStrings.TabControlCommands_SetTabPlacementLeftCommandName,
            LargeImageSource = ResourceHelpers.LoadImage(typeof(TabControlCommands), "Resources/TabStripLeft_32x32.png"), 
            SmallImageSource = ResourceHelpers.LoadImage(typeof(TabControlCommands), "Resources/TabStripLeft_16x16.png"),
            UniqueId = "NI.TabControlCommands:SetTabPlacementLeftCommand"
        }.SetParameter(System.Windows.Controls.Dock.Left);

        /// <summary>
		/// A command that allows users to choose to have the Tabs displayed on the Bottom of the Ui Model
		/// </summary>
        public static readonly ICommandEx SetTabPlacementBottomCommand = new ShellSelectionRelayCommand(execute: ChangeTabPlacement, canExecute: CanChangeTabPlacement)
        {
            LabelTitle = LocalizedStrings.TabControlCommands_SetTabPlacementBottomCommandName,
            LargeImageSource = ResourceHelpers.LoadImage(typeof(TabControlCommands), "Resources/TabStripBottom_32x32.png"),
            SmallImageSource = ResourceHelpers.LoadImage(typeof(TabControlCommands), "Resources/TabStripBottom_16x16.png"),
            UniqueId = "NI.TabControlCommands:SetTabPlacementBottomCommand"
        }.SetParameter(System.Windows.Controls.Dock.Bottom);

        /// <summary>
		/// A command that allows users to choose to have the Tabs displayed on the Right of the UI Model
		/// </summary>
        public static readonly ICommandEx SetTabPlacementRightCommand = new ShellSelectionRelayCommand(execute: ChangeTabPlacement, canExecute: CanChangeTabPlacement)
        {
            LabelTitle = LocalizedStrings.TabControlCommands_SetTabPlacementRightCommandName,
            LargeImageSource = ResourceHelpers.LoadImage(typeof(TabControlCommands), "Resources/TabStripRight_32x32.png"),
            SmallImageSource = ResourceHelpers.LoadImage(typeof(TabControlCommands), "Resources/TabStripRight_16x16.png"),
            UniqueId = "NI.TabControlCommands:SetTabPlacementRightCommand"
        }.SetParameter(System.Windows.Controls.Dock.Right);

        /// <summary>
        /// The command used to set the TabSelector Visibility on a Tab Control.
        /// </summary>
        public static readonly ICommandEx ShowTabSelectorCommand = new ShellSelectionRelayCommand(execute: HandleShowTabSelectorCommand, canExecute: HandleCanShowTabSelectorCommand)
        {
            UniqueId = "NI.NodeCommands:TabSelectorVisible",
            LabelTitle = LocalizedStrings.TabControlCommands_ShowTabSelectorCommandName,
            UIType = UICommandTypes.CheckBox
        };

        /// <summary>
        /// Command for updates the header in the IUModel of selected TabItem.
        /// </summary>
        public static readonly ICommandEx HeaderInstanceNameCommand = new ShellSelectionRelayCommand(execute: ExecuteHeaderInstanceName, canExecute: CanExecuteHeaderInstanceName)
        {
            UniqueId = "NI.PanelCommonCommands.HeaderInstanceNameCommand",
            LabelTitle = LocalizedStrings.TabControlCommands_HeaderInstanceNameLabel
        };

        /// <summary>
        /// This never disables the gallery button. It always returns true and only swaps the button
        /// icon to match the current placement of the selection.
        /// </summary>
        private static bool CanChangeTabPlacementMain(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host,
           DocumentEditSite site)
        {
            // A null result means the selected tab controls do not share a single placement.
            var placement = selection.GetSelectedValue<LVTabControlModel, Dock>(
                model => model.TabStripPlacement);

            // When the selection has no single placement, no case matches and the icons keep
            // whatever was set last.
            switch (placement)
            {
                case Dock.Bottom:
                    {
                        parameter.LargeImageSource = ResourceHelpers.LoadImage(typeof(TabControlCommands), "Resources/TabStripBottom_32x32.png");
                        parameter.SmallImageSource = ResourceHelpers.LoadImage(typeof(TabControlCommands), "Resources/TabStripBottom_16x16.png");
                        break;
                    }
                case Dock.Left:
                    {
                        parameter.LargeImageSource = ResourceHelpers.LoadImage(typeof(TabControlCommands), "Resources/TabStripLeft_32x32.png");
                        parameter.SmallImageSource = ResourceHelpers.LoadImage(typeof(TabControlCommands), "Resources/TabStripLeft_16x16.png");
                        break;
                    }
                case Dock.Right:
                    {
                        parameter.LargeImageSource = ResourceHelpers.LoadImage(typeof(TabControlCommands), "Resources/TabStripRight_32x32.png");
                        parameter.SmallImageSource = ResourceHelpers.LoadImage(typeof(TabControlCommands), "Resources/TabStripRight_16x16.png");
                        break;
                    }
                case Dock.Top:
                    {
                        parameter.LargeImageSource = ResourceHelpers.LoadImage(typeof(TabControlCommands), "Resources/TabStripTop_32x32.png");
                        parameter.SmallImageSource = ResourceHelpers.LoadImage(typeof(TabControlCommands), "Resources/TabStripTop_16x16.png");
                        break;
                    }
            }

            return true;
        }

        private static bool CanChangeTabPlacement(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host,
            DocumentEditSite site)
        {
            // Each of the four placement commands stores its Dock value through SetParameter, so
            // this cast recovers the side that command represents.
            var newTabStripPlacement = (Dock)parameter.Parameter;

            // With mixed placements none of the four entries matches, so none is shown as checked.
            var currentTabPlacement = selection.GetSelectedValue<LVTabControlModel, Dock>(
                model => model.TabStripPlacement);
            ((ICheckableCommandParameter)parameter).IsChecked = (currentTabPlacement == newTabStripPlacement);

            return true;

        }

        private static void ChangeTabPlacement(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host,
            DocumentEditSite site)
        {
            var tabPlacement = (Dock)parameter.Parameter;
            // Every selected tab control gets the same placement within one transaction named
            // "Change tab strip placement", so it is undone as a single edit.
            selection.GetSelectedModels<LVTabControlModel>()
                .TransactOnElements("Change tab strip placement", model =>
                {
                    model.TabStripPlacement = tabPlacement;
                });

        }

        private static void HandleShowTabSelectorCommand(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // CheckTabSelector returns null when the selection is mixed, so only a definite true
            // (every tab selector shown) hides them. A mixed or all-hidden selection makes every
            // selector visible.
            var visibility = CheckTabSelector(selection) == true ? SMVisibility.Collapsed : SMVisibility.Visible;
            // All changes share one transaction, so toggling many tab controls is a single undo
            // step. The transaction manager comes from the first selected item, which must be a
            // VisualModel. An empty selection makes First throw.
            using (var transaction = ((VisualModel)selection.First().Model).TransactionManager.BeginTransaction("Set property", TransactionPurpose.User))
            {
                foreach (var s in selection)
                {
                    // Items that are not tab controls stay in the selection but are left
                    // unchanged.
                    if (s.Model is LVTabControlModel lvTabControlModel)
                    {
                        lvTabControlModel.TabSelectorVisibility = visibility;
                    }
                }
                transaction.Commit();
            }
        }

        private static bool HandleCanShowTabSelectorCommand(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            ((ICheckableCommandParameter)parameter).IsChecked = CheckTabSelector(selection);
            // IsChecked is refreshed first so the check box shows the current state even when the
            // command ends up disabled. It is enabled only when every selected view model is a tab
            // control.
            return selection.All(select => select is LVTabControlViewModel);
        }

        private static bool? CheckTabSelector(IEnumerable<IViewModel> selection)
        {
            // The nullable result carries three states: true for all shown, false for all hidden,
            // null when the selected controls disagree.
            return selection.GetSelectedValue<LVTabControlModel, bool>(
                    tabControlModel => tabControlModel.TabSelectorVisibility == SMVisibility.Visible);
        }

        private static bool CanExecuteHeaderInstanceName(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var retVal = false;
            // The editor shows a header only for a selection of exactly one item. The current
            // header is copied into the text box so the edit starts from the existing name. Any
            // other selection returns false and disables the command.
            if (parameter is TextCommandParameter textCommandParameter && selection.HasExactly(1) && selection.OfType<LVTabItemViewModel>().Any())
            {
                var tabItem = (LVTabItemModel)selection.OfType<LVTabItemViewModel>().First().Model;
                textCommandParameter.Text = tabItem.Header;
                retVal = true;
            }

            return retVal;
        }

        private static void ExecuteHeaderInstanceName(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            if (parameter is TextCommandParameter textCommandParameter)
            {
                // The text is applied without trimming or other checks, so an empty string becomes
                // an empty header.
                var status = textCommandParameter.Text;
                // Renaming runs only when exactly one tab item is selected. Otherwise the entered
                // text is dropped and no edit is recorded.
                if (selection.OfType<LVTabItemViewModel>().HasExactly(1) && 
                    selection.OfType<LVTabItemViewModel>().First().Model is LVTabItemModel tabItem)
                {
                    // The rename gets its own user transaction, so it shows up as one undoable
                    // "Update tab name" step.
                    using (var transaction = tabItem.TransactionManager.BeginTransaction("Update tab name", TransactionPurpose.User))
                    {
                        tabItem.Header = status;
                        transaction.Commit();
                    }
                }
            }
        }
    }
}
