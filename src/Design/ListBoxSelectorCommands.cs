/*
 * Provides the designer's shell commands for ListBoxSelectorModel controls: alternating row
 * colors, horizontal grid lines, allowing an empty selection, single or multiple selection mode,
 * scalar or array value type, and inserting or deleting rows. Each command is a
 * ShellSelectionRelayCommand that pairs a "Can" method with a "Handle" method. The "Can" method
 * decides whether the command is enabled and, for the toggle and choice commands, refreshes the
 * check box or radio choice from the current selection. The "Handle" method applies the change to
 * the selected models inside a user transaction, so it forms a single undoable edit. Several
 * commands are hidden when any selected list box has Interface directionality, and the row
 * commands act on the selected index or index array held in the model's Value.
 */
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Runtime.PlatformHelpers;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Defines commands for the ListBox designer gesture and shell menu.
    /// </summary>
    public static class ListBoxSelectorCommands
    {
        #region Commands

        #region Alternating Row Backgrounds

        /// <summary>
        /// Command for toggling alternating row backgrounds.
        /// </summary>
        public static readonly ICommandEx AlternatingRowBackgroundsCommand = new ShellSelectionRelayCommand(
            HandleAlternatingRowBackgrounds,
            CanAlternateRowBackgrounds)
        {
            LabelTitle = LocalizedStrings.ListBoxCommands_AlternateRowColors,
            UIType = ShellCommandUITypes.CheckBox,
            UniqueId = "NI.ListBoxCommands:AlternatingRowBackgrounds",
            Weight = 0.55
        };

        /// <summary>
        /// Enables the command only when at least one list box is selected and none of them is on
        /// an interface. It also sets the check box to true, false or indeterminate (null)
        /// depending on how many of the selected list boxes already alternate row colors.
        /// </summary>
        private static bool CanAlternateRowBackgrounds(
            ICommandParameter parameter,
            IEnumerable<IViewModel> selection,
            NationalInstruments.Composition.ICompositionHost host,
            DocumentEditSite site)
        {
            var rtnVal = false;

            // Get the selected ListBox models and check whether any is on an interface
            var listBoxes = ShellCommandHelpers.GetSelectedModels<ListBoxSelectorModel>(selection);
            // Any returns false for an empty selection, so with no list boxes the command stays
            // visible but is disabled because of the Count check below.
            var anyListsOnInterface = listBoxes.Any(m => m.Directionality == NationalInstruments.Controls.Directionality.Interface);
            if (listBoxes.Count > 0 && !anyListsOnInterface)
            {
                rtnVal = true;
                // For example, with 3 selected list boxes and 1 alternating, checkVal is 1, which
                // matches neither branch, so the check box is left indeterminate (null).
                var checkVal = listBoxes.Count(m => m.AlternatingRowBackgrounds);

                // Update the commmand CheckBox
                bool? checkState = null;
                if (checkVal == 0)
                {
                    checkState = false;
                }
                else if (checkVal == listBoxes.Count)
                {
                    checkState = true;
                }

                CheckableCommandParameter.SetChecked(parameter, checkState);
            }

            // Visibility is set even when the command is disabled, so an interface list box hides
            // the item instead of only greying it out.
            BaseCommandParameter.SetVisibility(parameter, !anyListsOnInterface);

            return rtnVal;
        }

        /// <summary>
        /// Recomputes the shared state from the models instead of trusting the parameter. It then
        /// writes one value to every selected list box inside a single transaction.
        /// </summary>
        private static void HandleAlternatingRowBackgrounds(
            ICommandParameter parameter,
            IEnumerable<IViewModel> selection,
            NationalInstruments.Composition.ICompositionHost host,
            DocumentEditSite site)
        {
            var listBoxes = ShellCommandHelpers.GetSelectedModels<ListBoxSelectorModel>(selection);
            if (listBoxes.Count > 0)
            {
                var checkState = CommandHelpers.GetCheckedState(listBoxes, model => model.AlternatingRowBackgrounds);

                // Turns the property on unless every list box already has it on. For example, a
                // mixed state (null) or all false gives true, and all true gives false.
                var setChecked = !checkState.HasValue || !(checkState.Value);
                // The transaction comes from the first model's TransactionManager, and all the
                // assignments happen before Commit so they undo together.
                using (var trans = listBoxes.First().TransactionManager.BeginTransaction("Toggle alternate row colors selection", TransactionPurpose.User))
                {
                    listBoxes.ForEach(model => model.AlternatingRowBackgrounds = setChecked);
                    trans.Commit();
                }
            }
        }

        #endregion Alternating Row Backgrounds

        #region Show Horizontal Lines

        /// <summary>
        /// Command for toggling row lines gesture
        /// </summary>
        public static readonly ICommandEx ShowHorizontalLinesCommand = new ShellSelectionRelayCommand(
            HandleShowHorizontalLines,
            CanShowHorizontalLines)
        {
            LabelTitle = LocalizedStrings.ListBoxCommands_ShowHorizontalLines,
            UIType = ShellCommandUITypes.CheckBox,
            UniqueId = "NI.ListBoxCommands:ShowHorizontalLinesCommand",
            Weight = 0.56
        };

        /// <summary>
        /// Always returns true, so this command stays enabled even with no list boxes selected or
        /// with an interface list box selected. It only updates the check state when the parameter
        /// is checkable, and it gathers models through each view model's Model rather than through
        /// the selection helper.
        /// </summary>
        private static bool CanShowHorizontalLines(
            ICommandParameter parameter,
            IEnumerable<IViewModel> selection,
            NationalInstruments.Composition.ICompositionHost host,
            DocumentEditSite site)
        {
            var checkBox = parameter as ICheckableCommandParameter;
            if (null != checkBox)
            {
                var models = selection.Select(vm => vm.Model).OfType<ListBoxSelectorModel>();
                // Only Visible counts as shown, so Hidden and Collapsed both read as unchecked.
                checkBox.IsChecked = CommandHelpers.GetCheckedState(models, model => model.HorizontalGridLineVisibility == System.Windows.Visibility.Visible);
            }

            return true;
        }

        private static void HandleShowHorizontalLines(
            ICommandParameter parameter,
            IEnumerable<IViewModel> selection,
            NationalInstruments.Composition.ICompositionHost host,
            DocumentEditSite site)
        {
            var listBoxes = ShellCommandHelpers.GetSelectedModels<ListBoxSelectorModel>(selection);

            if (listBoxes.Count > 0)
            {
                var checkState = CommandHelpers.GetCheckedState(listBoxes, model => model.HorizontalGridLineVisibility == System.Windows.Visibility.Visible);
                
                // If all lines are shown, hide them; otherwise, toggle to show
                var show = !checkState.HasValue || !(checkState.Value);
                // Hiding always uses Collapsed, never Hidden.
                var visibility = show ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                
                using (var trans = listBoxes.First().TransactionManager.BeginTransaction("Toggle horizontal lines visibility", TransactionPurpose.User))
                {
                    listBoxes.ForEach(model => model.HorizontalGridLineVisibility = visibility);
                    trans.Commit();
                }
            }
        }

        #endregion

        #region Allow Empty Selection

        /// <summary>
        /// Command for varying selection controls
        /// </summary>
        public static readonly ICommandEx AllowEmptySelectionCommand = new ShellSelectionRelayCommand(
            HandleAllowEmptySelection,
            CanAllowEmptySelection)
        {
            LabelTitle = LocalizedStrings.ListBoxCommands_AllowNoSelection,
            UIType = ShellCommandUITypes.CheckBox,
            UniqueId = "NI.ListBoxCommands:AllowEmptySelectionCommand"
        };

        /// <summary>
        /// Follows the same pattern as CanAlternateRowBackgrounds, but for AllowEmptySelection: the
        /// command is enabled when there are list boxes and none is on an interface, and the check
        /// box is true, false or null depending on how many allow an empty selection.
        /// </summary>
        private static bool CanAllowEmptySelection(
            ICommandParameter parameter,
            IEnumerable<IViewModel> selection,
            NationalInstruments.Composition.ICompositionHost host,
            DocumentEditSite site)
        {
            var rtnVal = false;
            
            // Get valid list box models
            var listBoxes = ShellCommandHelpers.GetSelectedModels<ListBoxSelectorModel>(selection);
            var hasInterface = listBoxes.Any(m => m.Directionality == NationalInstruments.Controls.Directionality.Interface);

            if (listBoxes.Count > 0 && !hasInterface)
            {
                rtnVal = true;
                var checkVal = listBoxes.Count(model => model.AllowEmptySelection);
                
                // Update the command CheckBox
                bool? checkState = null;
                if (checkVal == 0)
                {
                    checkState = false;
                }
                else if (checkVal == listBoxes.Count)
                {
                    checkState = true;
                }

                CheckableCommandParameter.SetChecked(parameter, checkState);
            }

            BaseCommandParameter.SetVisibility(parameter, !hasInterface);

            return rtnVal;
        }

        /// <summary>
        /// Unlike the other toggles, this handler reads the target value from the parameter's check
        /// state, falling back to false, instead of recomputing it from the models. Each model is
        /// changed through SetEmptySelection, not by assigning the property directly.
        /// </summary>
        private static void HandleAllowEmptySelection(
            ICommandParameter parameter,
            IEnumerable<IViewModel> selection,
            NationalInstruments.Composition.ICompositionHost host,
            DocumentEditSite site)
        {
            var listBoxes = ShellCommandHelpers.GetSelectedModels<ListBoxSelectorModel>(selection);
            // The check state read here is the one the shell holds for the parameter when the
            // command runs. It may have been refreshed by CanAllowEmptySelection before that.
            var allowEmptySelection = CheckableCommandParameter.IsCheckedOrDefault(parameter, false);

            listBoxes.Cast<ListBoxSelectorModel>().TransactOnElements("Toggle allow empty selection", model =>
            {
                model.SetEmptySelection(allowEmptySelection);
            });
        }

        #endregion Allow Empty Selection

        #region Single/Multiple Item Selection

        /// <summary>
        /// Its values are the choice values of the radio group, and they are cast back from the
        /// chosen value in HandleSetListBoxSelectionMode.
        /// </summary>
        internal enum ConfigurationPaneSelectionMode
        {
            SingleItem,
            MultipleItems
        }
        /// <summary>
        /// The two choices map to AllowMultipleSelection being false (SingleItem) or true
        /// (MultipleItems).
        /// </summary>
        private static readonly ICommandParameter _listBoxSelectionModeCommandParameter = new ChoiceCommandParameter()
        {
            Choices = new[]
                {
                    new ChoiceCommandParameterChoice(ConfigurationPaneSelectionMode.SingleItem, null, LocalizedStrings.ListBoxCommands_SingleItem),
                    new ChoiceCommandParameterChoice(ConfigurationPaneSelectionMode.MultipleItems, null, LocalizedStrings.ListBoxCommands_MultipleItems)
                }
        };

        /// <summary>
        /// Command for varying selection modes
        /// </summary>
        public static readonly ICommandEx SetListBoxSelectionModeCommand = new ShellCommandInstance(
            new ShellSelectionRelayCommand(
            HandleSetListBoxSelectionMode,
            CanSetListBoxSelectionMode)
            {
                LabelTitle = LocalizedStrings.ListBoxCommands_SelectionMode,
                UIType = ShellCommandUITypes.RadioGroup,
                UniqueId = "NI.ListBoxCommands:SetListBoxSelectionModeCommand"
            },
            _listBoxSelectionModeCommandParameter);

        /// <summary>
        /// Hides the radio group when any selected list box is on an interface. It disables the
        /// group, while still showing the current mode, when any selected list box sits inside a
        /// cluster.
        /// </summary>
        private static bool CanSetListBoxSelectionMode(
            ICommandParameter parameter,
            IEnumerable<IViewModel> selection,
            NationalInstruments.Composition.ICompositionHost host,
            DocumentEditSite site)
        {
            var rtnVal = false;

            // Get valid list box models
            var listBoxes = ShellCommandHelpers.GetSelectedModels<ListBoxSelectorModel>(selection);
            var anyListsOnInterface = listBoxes.Any(m => m.Directionality == NationalInstruments.Controls.Directionality.Interface);
            if (listBoxes.Count > 0 && !anyListsOnInterface)
            {
                // The radio choice below is still refreshed even when this sets rtnVal to false
                // because of a cluster.
                rtnVal = !IsAnyListBoxContainedInCluster(listBoxes);

                // If none of the list boxes allows multiple selection, SingleItem is chosen; if
                // all do, MultipleItems is chosen; a mix passes null, so no radio button is
                // chosen.
                var checkVal = listBoxes.Count(model => model.AllowMultipleSelection);

                // Update the command Radio Buttons
                ConfigurationPaneSelectionMode? selectionMode = null;
                if (checkVal == 0)
                {
                    selectionMode = ConfigurationPaneSelectionMode.SingleItem;
                }
                else if (checkVal == listBoxes.Count)
                {
                    selectionMode = ConfigurationPaneSelectionMode.MultipleItems;
                }

                ChoiceCommandParameter.SetChosen(parameter, selectionMode);
            }

            BaseCommandParameter.SetVisibility(parameter, !anyListsOnInterface);

            return rtnVal;
        }

        private static void HandleSetListBoxSelectionMode(
            ICommandParameter parameter,
            IEnumerable<IViewModel> selection,
            NationalInstruments.Composition.ICompositionHost host,
            DocumentEditSite site)
        {
            // Assumes that the chosen value is one of the ConfigurationPaneSelectionMode values
            // set up in _listBoxSelectionModeCommandParameter.
            var selectionMode = (ConfigurationPaneSelectionMode)ChoiceCommandParameter.GetChosen(parameter);
            // Each model then goes through SetMultipleSelection within one transaction.
            var allowMultipleSelection = selectionMode == ConfigurationPaneSelectionMode.MultipleItems;

            var listBoxes = ShellCommandHelpers.GetSelectedModels<ListBoxSelectorModel>(selection);
            listBoxes.Cast<ListBoxSelectorModel>().TransactOnElements("Toggle allow multiple selections", model =>
            {
                model.SetMultipleSelection(allowMultipleSelection);
            });
        }

        #endregion Single/Multiple Item Selection

        #region Scalar/Array DataType

        /// <summary>
        /// The choice values are the NIType objects themselves, so HandleSetListBoxDataType writes
        /// the chosen value straight into ValueType.
        /// </summary>
        private static readonly ICommandParameter ListBoxDataTypeCommandParameter = new ChoiceCommandParameter()
        {
            Choices = new[]
                {
                    new ChoiceCommandParameterChoice(NITypes.Int32, null, LocalizedStrings.ListBoxCommands_DataType_Scalar),
                    new ChoiceCommandParameterChoice(NITypes.Int32Array1D, null, LocalizedStrings.ListBoxCommands_DataType_Array)
                }
        };

        /// <summary>
        /// Command for varying the data type. 
        /// </summary>
        public static readonly ICommandEx SetListBoxDataTypeCommand = new ShellCommandInstance(
            new ShellSelectionRelayCommand(
                HandleSetListBoxDataType,
                CanSetListBoxDataType)
                {
                    LabelTitle = LocalizedStrings.ListBoxCommands_DataType,
                    UIType = ShellCommandUITypes.RadioGroup,
                    UniqueId = "NI.ListBoxCommands:SetListBoxDataTypeCommand"
                },
            ListBoxDataTypeCommandParameter);

        /// <summary>
        /// Unlike the other "Can" methods, this one never changes visibility, so interface list
        /// boxes keep it visible. It is enabled when no list box is inside a cluster and either
        /// some list box is on an interface, or some list box is off the interface and none allows
        /// multiple selection. For example, two front-panel list boxes where one allows multiple
        /// selection give false, and adding an interface list box to that selection gives true.
        /// </summary>
        private static bool CanSetListBoxDataType(
            ICommandParameter parameter,
            IEnumerable<IViewModel> selection,
            NationalInstruments.Composition.ICompositionHost host,
            DocumentEditSite site)
        {
            var rtnVal = false;

            // Get valid list box models
            var listBoxes = ShellCommandHelpers.GetSelectedModels<ListBoxSelectorModel>(selection);
            
            var anyListsOnInterfaceCount = listBoxes.Count(m => m.Directionality == NationalInstruments.Controls.Directionality.Interface);
            var anyListsOnInterface = anyListsOnInterfaceCount > 0;
            // For example, with 3 list boxes of which 1 is on an interface, this is 3 > 1, so it
            // is true.
            var anyOnFpOrBd = listBoxes.Count > anyListsOnInterfaceCount; //If the selection contains both referenced values on FP/BD in addition to the interface value, count those too.

            //If all of the selected items are not allowed to have multiple selections, we allow array selection mode anyway because our use case is the following:
            //1. The user puts a multicolumn listbox on an interface
            //2. The user changes it to a single select (which automatically changes it to an i32)
            //3. The user then wants to change the type to i32 array without unchecking the single select option first

            var anyAllowMultipleSelectionOff = listBoxes.All(m => !m.AllowMultipleSelection);

            // All returns true on an empty sequence, but this guard keeps an empty selection
            // disabled.
            if (listBoxes.Count > 0)
            {
                rtnVal = !IsAnyListBoxContainedInCluster(listBoxes) && 
                    ((anyOnFpOrBd && anyAllowMultipleSelectionOff) || anyListsOnInterface);

                // Counts the list boxes whose ValueType is an array: none selects Int32, all
                // selects Int32Array1D, and a mix leaves no choice selected.
                var checkVal = listBoxes.Count(m => m.ValueType.IsArray());

                // Update the command Radio Buttons
                NIType? selectedDatatype = null;
                if (checkVal == 0)
                {
                    selectedDatatype = NITypes.Int32;
                }
                else if (checkVal == listBoxes.Count)
                {
                    selectedDatatype = NITypes.Int32Array1D;
                }

                ChoiceCommandParameter.SetChosen(parameter, selectedDatatype);
            }

            return rtnVal;
        }

        /// <summary>
        /// Checks every list box, whatever its directionality. It returns true as soon as one has
        /// any IClusterModel ancestor, and returns false for an empty sequence.
        /// </summary>
        private static bool IsAnyListBoxContainedInCluster(IEnumerable<ListBoxSelectorModel> listBoxes)
        {
            //Selectors can't be contained within a cluster on the FP or BD. It's fine on an interface.

            return listBoxes.Any(listBox => listBox.GetFirstAncestorOfType<IClusterModel>() != null);
        }

        /// <summary>
        /// Casts the parameter directly to ChoiceCommandParameter. For each model it sets the new
        /// ValueType and clears the bindable's adapt-to-diagram-type flag on the root, all in one
        /// transaction.
        /// </summary>
        private static void HandleSetListBoxDataType(
            ICommandParameter parameter,
            IEnumerable<IViewModel> selection,
            NationalInstruments.Composition.ICompositionHost host,
            DocumentEditSite site)
        {
            var listBoxes = ShellCommandHelpers.GetSelectedModels<ListBoxSelectorModel>(selection);

            if (listBoxes.Count > 0)
            {
                var dataType = (NIType)((ChoiceCommandParameter)parameter).Chosen;
                listBoxes.Cast<ListBoxSelectorModel>().TransactOnElements("Set list box data type", model =>
                {
                    model.ValueType = dataType;

                    model.ToBindable().SetAdaptToDiagramTypeOnRoot(false);
                });
            }
        }

        #endregion Scalar/Array DataType

        #region Insert/Delete Rows in ListBox

        /// <summary>
        /// Command for inserting a blank row before the currently selected row.
        /// </summary>
        public static readonly ICommandEx InsertRowBeforeCommand = new ShellSelectionRelayCommand(
            HandleInsertRowBefore,
            CanInsertRowBefore)
        {
            LabelTitle = LocalizedStrings.ListBoxCommands_InsertRowBefore,
            UniqueId = "NI.ListBoxCommands:InsertRowBeforeCommand",
            Weight = 0.72
        };

        /// <summary>
        /// Looks only at the first selected list box. It is enabled when that list box has an
        /// in-range selection and is not a typedef or part of one. With two list boxes selected
        /// this can return true, but HandleInsertRowBefore then does nothing because it requires
        /// exactly one.
        /// </summary>
        private static bool CanInsertRowBefore(
            ICommandParameter parameter,
            IEnumerable<IViewModel> selection,
            NationalInstruments.Composition.ICompositionHost host,
            DocumentEditSite site)
        {
            var rtnVal = false;

            var listBoxSelector = ShellCommandHelpers.GetSelectedModels<ListBoxSelectorModel>(selection).FirstOrDefault();

            if (listBoxSelector != null)
            {
                rtnVal = !IsEmptySelection(listBoxSelector) && !listBoxSelector.IsOrPartOfTypedef();
            }

            return rtnVal;
        }

        /// <summary>
        /// A listbox is considered to have an empty selection when there are no selectors or the current selection is outside the range.
        /// </summary>
        private static bool IsEmptySelection(ListBoxSelectorModel listBoxModel)
        {
            // The number of rows that can be selected; selected indexes are compared against this
            // count.
            var numSelectors = listBoxModel.SelectorInfos.Count();
            if (listBoxModel.ValueType.IsArray())
            {
                // Only the first selected index is checked. For example, with 3 rows the value {5}
                // counts as empty, while {1, 7} does not.
                var selections = (int[])listBoxModel.Value;
                return (selections == null || selections.Length == 0) || selections[0] >= numSelectors; //user cleared the selection or selected an index outside the selectors range.
            }

            // In the scalar case Value is unboxed to int. With 0 rows every index counts as empty,
            // and with 3 rows an index of 3 or more counts as empty.
            var selection = (int)listBoxModel.Value;
            return (selection == -1) || (numSelectors == 0) || (selection >= numSelectors); // user cleared fp selection (-1) or selected an index outside the selectors range;
        }

        /// <summary>
        /// Runs only with a non-null parameter and exactly one selected list box. It inserts a
        /// blank item at the selected index, so the selected row and every row after it move down
        /// by one.
        /// </summary>
        private static void HandleInsertRowBefore(ICommandParameter parameter, IEnumerable<IViewModel> selection, NationalInstruments.Composition.ICompositionHost host, DocumentEditSite site)
        {
            var selectedListBox = ShellCommandHelpers.GetSelectedModels<ListBoxSelectorModel>(selection);

            if (parameter != null && selectedListBox.Count == 1)
            {
                selectedListBox.TransactOnElements("Insert blank item in list", listBox =>
                {
                    // For an array value it uses the first selected index, or 0 when Value is
                    // null. For example, {2, 4} inserts at 2; a scalar value of 1 inserts at 1.
                    var insertIndex = listBox.ValueType.IsArray() ? listBox.Value == null ? 0 : ((int[])listBox.Value)[0] : (int)listBox.Value;
                    listBox.InsertItem(insertIndex);
                });
            }
        }

        /// <summary>
        /// Command for deleting the currently selected rows. Supports multiple selections.
        /// </summary>
        public static readonly ICommandEx DeleteRowsCommand = new ShellSelectionRelayCommand(
            HandleDeleteRows,
            CanDeleteRows)
        {
            LabelTitle = LocalizedStrings.ListBoxCommands_DeleteRow,
            UniqueId = "NI.ListBoxCommands:DeleteRowsCommand",
            Weight = 0.73 //immediately after/below insert row
        };

        /// <summary>
        /// Applies the same rule as CanInsertRowBefore: the first selected list box must have an
        /// in-range selection and must not be a typedef or part of one.
        /// </summary>
        private static bool CanDeleteRows(
            ICommandParameter parameter,
            IEnumerable<IViewModel> selection,
            NationalInstruments.Composition.ICompositionHost host,
            DocumentEditSite site)
        {
            var rtnVal = false;

            var listBoxSelector = ShellCommandHelpers.GetSelectedModels<ListBoxSelectorModel>(selection).FirstOrDefault();

            if (listBoxSelector != null)
            {
                rtnVal = !IsEmptySelection(listBoxSelector) && !listBoxSelector.IsOrPartOfTypedef();
            }

            return rtnVal;
        }

        /// <summary>
        /// Requires a non-null parameter and exactly one selected list box. It deletes either the
        /// one selected row or every row in the selected index array, inside one transaction.
        /// </summary>
        private static void HandleDeleteRows(ICommandParameter parameter, IEnumerable<IViewModel> selection, NationalInstruments.Composition.ICompositionHost host, DocumentEditSite site)
        {
            var listBoxes = ShellCommandHelpers.GetSelectedModels<ListBoxSelectorModel>(selection);

            if (parameter != null && listBoxes.Count == 1)
            {
                listBoxes.TransactOnElements("Remove item(s) from list", model =>
                {
                    if (model.ValueType.IsArray())
                    {
                        if (model.Value != null)
                        {
                            // For example, {4, 1, 2} sorts to {1, 2, 4} and is deleted as 4, 2, 1.
                            // Deleting 1 first would shift the old rows 2 and 4 down to 1 and 3,
                            // so the wrong rows would be removed.
                            var listOfSelections = ((int[])model.Value).OrderBy(index => index).ToArray();

                            //Removing from highest index to lowest index to avoid shifting the indicies as items are removed
                            for (int i = listOfSelections.Length - 1; i >= 0; i--)
                            {
                                model.DeleteItem(listOfSelections[i]);
                            }
                        }
                    }
                    else
                    {
                        // A scalar value holds one selected index, so exactly one row is removed.
                        model.DeleteItem((int)model.Value);
                    }
                });
            }
        }

        #endregion Insert/Delete Rows in ListBox

        #endregion Commands
    }
}
