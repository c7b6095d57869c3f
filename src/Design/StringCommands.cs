/*
 * Defines the editor commands for string, hyperlink and path-selector controls, mostly as shell
 * selection commands that pair an execute handler with a can-execute handler. Each can-execute
 * handler decides whether the command is enabled. Most of them also write the selection's current
 * state back into the command parameter: a checked state, a chosen option, a color or a text
 * value, which the UI then shows. Each execute handler reads that parameter and applies it to
 * every selected model of the matching type inside one transaction. Checkbox commands read the
 * combined state of the selection and set every control to its opposite. The path-filter and
 * dialog-type commands are disabled when any selected path selector has direction In.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.ModelInterfaces;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.Restricted;
using NationalInstruments.SourceModel;
using NationalInstruments.Shell;
namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Class to define shell commands for strings
    /// </summary>
    public static class StringCommands
    {
        /// <summary>
        /// Summarizes the scrollbar setting across the selected string controls. AllNone means
        /// every string control has the bar Hidden, or no string control is selected. AllAutomatic
        /// means none has it Hidden. Mixed means both kinds occur. The shared scrollbar parameter
        /// offers only AllNone and AllAutomatic as choices, so Mixed comes only from reading a
        /// selection.
        /// </summary>
        internal enum ScrollBarVisibilitySelection
        {
            /// <summary>
            /// Applied as SMScrollBarVisibility.Auto. When the selection is read, any value other
            /// than Hidden counts toward this case.
            /// </summary>
            AllAutomatic,
            /// <summary>
            /// Applied as SMScrollBarVisibility.Hidden, the only value the readers count as hidden.
            /// </summary>
            AllNone,
            /// <summary>
            /// The set handlers have no branch for this value, so if it ends up chosen, executing
            /// the command changes nothing.
            /// </summary>
            Mixed
        }

        /// <summary>
        /// Gets a <see cref="PropertySymbolCommand"/> to edit the Url of the hyperlink control.
        /// </summary>
        public static readonly PropertySymbolCommand BindHyperlinkUrlCommand =
            new DefaultValueHyperlinkPropertySymbolCommand
            {
                UIType = "textBox",
                UniqueId = "NI.StringCommands:BindHyperlinkUrlCommand",
                Weight = 0.41
            };

        /// <summary>
        /// Gets a <see cref="PropertySymbolCommand"/> to edit the Content displayed in the string.
        /// </summary>
        public static readonly PropertySymbolCommand BindHyperlinkContentCommand =
            new HyperlinkContentPropertySymbolCommand
            {
                LabelTitle = LocalizedStrings.StringControlCommands_BindHyperlinkContentCommandName,
                UIType = "textBox",
                UniqueId = "NI.StringCommands:BindHyperlinkContentCommand",
                Weight = 0.43
            };

        /// <summary>
        /// Gets a <see cref="PropertySymbolCommand"/> Hyperlink Target Url Property Symbol command.
        /// </summary>
        public static readonly PropertySymbolCommand HyperlinkCurrentUrlCommand =
            new HyperlinkTargetUrlPropertySymbolCommand
            {
                LabelTitle = LocalizedStrings.StringControlCommands_HyperlinkCurrentUrlCommandName,
                UIType = "textBox",
                UniqueId = "NI.StringCommands.HyperlinkCurrentUrlCommand",
                Weight = 0.42
            };

        /// <summary>
        /// Gets a <see cref="PropertySymbolCommand"/> to indicate whether the hyperlink Url is the same as its display text.
        /// </summary>
        public static readonly PropertySymbolCommand BindHyperlinkIsUrlSameAsDisplayTextCommand =
            new PropertySymbolCommand(HyperlinkControlModel.IsUrlSameAsContentSymbol,
                UIModelPropertySymbolDataModel.GetCreator())
            {
                UniqueId = "NI.StringCommands:HyperlinkUrlSameAsDisplayTextCommand",
                LabelTitle = LocalizedStrings.StringCommands_HyperlinkUrlSameAsDisplayTextCommandName,
                UIType = "checkBox",
                Weight = 0.4
            };

        /// <summary>
        /// Gets a <see cref="PropertySymbolCommand"/> to edit the Content displayed in the string.
        /// </summary>
        public static readonly PropertySymbolCommand BindStringDefaultValueCommand =
            new DefaultValuePropertySymbolCommand(StringControlModel.TextSymbol, PropertySymbolDataItemModel.GetCreator())
            {
                LabelTitle = LocalizedStrings.StringControlCommands_BindStringDefaultValueCommandName,
                UIType = "textBox",
                UniqueId = "NI.StringCommands:BindStringDefaultValueCommand",
            };

        /// <summary>
        /// Gets a <see cref="PropertySymbolCommand"/> to edit the Content displayed in the path control.
        /// </summary>
        public static readonly PropertySymbolCommand BindDefaultPathCommand =
            new DefaultValuePropertySymbolCommand(PathSelectorModel.PathSymbol, PropertySymbolDataItemModel.GetCreator())
            {
                LabelTitle = LocalizedStrings.StringControlCommands_BindDefaultPathCommandName,
                UniqueId = "NI.StringCommands:BindDefaultPathCommand",
            };

        /// <summary>
        /// Gets a <see cref="ICommandParameter"/> to apply to the <see cref="HorizontalScrollBarVisibilityCommand"/>
        /// or <see cref="VerticalScrollBarVisibilityCommand"/> commands
        /// </summary>
        public static readonly ICommandParameter ScrollBarCommandParameter = new ChoiceCommandParameter
        {
            Choices = new[]
            {
                new ChoiceCommandParameterChoice(ScrollBarVisibilitySelection.AllNone, null, LocalizedStrings.StringControlCommands_NoneScrollbarVisibilityName),
                new ChoiceCommandParameterChoice(ScrollBarVisibilitySelection.AllAutomatic, null, LocalizedStrings.StringControlCommands_AutoScrollbarVisibilityName)
            }
        };
       
        /// <summary>
        /// Gets an <see cref="ICommandEx"/> to change the HorizontalScrollBarVisibility of the selected strings.
        /// </summary>
        public static readonly ICommandEx HorizontalScrollBarVisibilityCommand = new ShellCommandInstance(
            new ShellSelectionRelayCommand(HandleSetHorizontalScrollBarVisibility, HandleCanSetHorizontalScrollBarVisibility)
        {
            LabelTitle = LocalizedStrings.StringControlCommands_HorizontalScrollBarVisibilityCommandName,
            UniqueId = "NI.TextControlCommands:ShowHorizontalScrollbarCommand"
        }, ScrollBarCommandParameter);

        /// <summary>
        /// Gets an <see cref="ICommandEx"/> to change the VerticalScrollBarVisibility of the selected strings.
        /// </summary>
        public static readonly ICommandEx VerticalScrollBarVisibilityCommand = new ShellCommandInstance(
            new ShellSelectionRelayCommand(HandleSetVerticalScrollBarVisibility, HandleCanSetVerticalScrollBarVisibility)
        {
            LabelTitle = LocalizedStrings.StringControlCommands_VerticalScrollBarVisibilityCommandName,
            UniqueId = "NI.TextControlCommands:ShowVerticalScrollbarCommand"
        }, ScrollBarCommandParameter);

        /// <summary>
        /// Gets an <see cref="ICommandEx"/> to escape the text for the selected string
        /// </summary>
        public static readonly ICommandEx EscapeTextCommand = new ShellSelectionRelayCommand(HandleEscapeText, HandleCanEscapeText)
        {
            LabelTitle = LocalizedStrings.EscapeTextCommandLabel,
            UIType = "checkBox",
            UniqueId = "NI.TextControlCommands:EscapeTextCommand"
        };

        /// <summary>
        /// Gets an <see cref="ICommandParameter"/> to parameterize what the enter key does when typing into a string.
        /// </summary>
        public static readonly ICommandParameter EnterKeyBehaviorCommandParameter = new ChoiceCommandParameter
        {
            Choices = new[]
            {
                new ChoiceCommandParameterChoice(true, null, LocalizedStrings.StringControlCommands_CommitsTextCommandParameterName),
                new ChoiceCommandParameterChoice(false, null, LocalizedStrings.StringControlCommands_EntersNewlineCommandParameterName)
            }
        };

        /// <summary>
        /// Gets an <see cref="ICommandEx"/> to parameterize what the enter key does when typing into a string.
        /// </summary>
        public static readonly ShellCommandInstance EnterKeyBehaviorCommandInstance = new ShellCommandInstance(new ShellSelectionRelayCommand(HandleLimitToSingleLine, HandleCanLimitToSingleLine)
        {
            LabelTitle = LocalizedStrings.StringControlCommands_EnterKeyBehaviorCommandName,
            UniqueId = "NI.ControlCommands:EnterKeyBehaviorCommand"
        }, EnterKeyBehaviorCommandParameter);

        /// <summary>
        /// Gets an <see cref="ICommandEx"/> to indicate whether the contents of the string should be replaced
        /// when a character is typed while the control is focused.
        /// </summary>
        public static readonly ICommandEx TypeToReplaceCommand = new ShellSelectionRelayCommand(HandleTypeToReplace, HandleCanTypeToReplace)
        {
            LabelTitle = LocalizedStrings.StringControlCommands_TypeToReplaceCommandName,
            UIType = "checkBox",
            UniqueId = "NI.StringCommands:TypeToReplaceCommand"
        };

        /// <summary>
        /// Gets an <see cref="ICommandEx"/> to indicate whether the text in a String should wrap.
        /// </summary>
        public static readonly ICommandEx WrappingCommand = new ShellSelectionRelayCommand(SetWordWrap, CanSetWordWrap)
        {
            LabelTitle = LocalizedStrings.StringControlCommands_WrappingCommandName,
            UIType = "checkBox",
            UniqueId = "NI.StringCommands:WrappingCommand",
            Weight = 0.4
        };

        /// <summary>
        /// Gets an <see cref="ICommandEx"/> to indicate whether the text in a path should wrap.
        /// </summary>
        public static readonly ICommandEx PathTextWrappingCommand = new ShellSelectionRelayCommand(SetPathTextWrapping, CanSetPathTextWrapping)
        {
            LabelTitle = LocalizedStrings.StringControlCommands_WrappingCommandName,
            UIType = "checkBox",
            UniqueId = "NI.StringCommands:PathWrappingCommand",
            Weight = 0.4
        };

        /// <summary>
        /// Gets an <see cref="ICommandEx"/> to indicate the foreground for a String.
        /// </summary>
        public static readonly ICommandEx StringForegroundCommand = new ShellSelectionRelayCommand(SetForeground, CanSetForeground)
        {
            LabelTitle = LocalizedStrings.StringControlCommands_StringForegroundCommandName,
            UniqueId = "NI.StringCommands.StringForegroundCommand",
            Weight = 0.6
        };

        /// <summary>
        /// Gets an <see cref="ICommandEx"/> to indicate the background for a String.
        /// </summary>
        public static readonly ICommandEx StringBackgroundCommand = new ShellSelectionRelayCommand(SetBackground, CanSetBackground)
        {
            LabelTitle = LocalizedStrings.StringControlCommands_StringBackgroundCommandName
        };

        #region Path commands

        /// <summary>
        /// Gets  the PathSelectorSetDialogType command.
        /// This is an empty command that allows scripting and code-gen to execute other commands.
        /// </summary>
        public static readonly ICommandEx PathSelectorSetDialogTypeCommand = new ShellSelectionRelayCommand(null, CanSelectPathBrowseOptions)
        {
            LabelTitle = LocalizedStrings.StringControlCommands_PathSelectorSetDialogTypeCommandName,
            LargeImageSource = ResourceHelpers.LoadImage(typeof(StringCommands), "Resources/SetDisplayType_32x32.png"),
            SmallImageSource = ResourceHelpers.LoadImage(typeof(StringCommands), "Resources/SetDisplayType_16x16.png"),
            UniqueId = "NI.StringCommands:PathSelectorSetDialogTypeCommand"
        };

        /// <summary>
        /// Gets the SetDialogTypeOpenFile command.
        /// </summary>
        public static readonly ICommandEx SetDialogTypeOpenFileCommand = new ShellSelectionRelayCommand(ChangeBrowseOptions, CanChangeBrowseOptions)
        {
            LabelTitle = LocalizedStrings.StringControlCommands_SetDialogTypeOpenFileCommandName,
            LargeImageSource = ResourceHelpers.LoadImage(typeof(StringCommands), "Resources/SetDisplayTypeOpenFile_32x32.png"),
            SmallImageSource = ResourceHelpers.LoadImage(typeof(StringCommands), "Resources/SetDisplayTypeOpenFile_16x16.png"),
            UniqueId = "NI.StringCommands:SetDialogTypeOpenFileCommand"
        }.SetParameter(BrowseOption.OpenFile);

        /// <summary>
        /// Gets the command to switch the dialog type to Select Folder.
        /// </summary>
        public static readonly ICommandEx SetDialogTypeSelectFolderCommand = new ShellSelectionRelayCommand(ChangeBrowseOptions, CanChangeBrowseOptions)
        {
            LabelTitle = LocalizedStrings.StringControlCommands_SetDialogTypeSelectFolderCommandName,
            LargeImageSource = ResourceHelpers.LoadImage(typeof(StringCommands), "Resources/SetDisplayTypeSelectFolder_32x32.png"),
            SmallImageSource = ResourceHelpers.LoadImage(typeof(StringCommands), "Resources/SetDisplayTypeSelectFolder_16x16.png"),
            UniqueId = "NI.StringCommands:SetDialogTypeSelectFolderCommand"
        }.SetParameter(BrowseOption.SelectFolder);

        /// <summary>
        /// Gets the command to switch the dialog type to Save As.
        /// </summary>
        public static readonly ICommandEx SetDialogTypeSaveAsCommand = new ShellSelectionRelayCommand(ChangeBrowseOptions, CanChangeBrowseOptions)
        {
            LabelTitle = LocalizedStrings.StringControlCommands_SetDialogTypeSaveAsCommandName,
            LargeImageSource = ResourceHelpers.LoadImage(typeof(StringCommands), "Resources/SetDisplayTypeSaveAs_32x32.png"),
            SmallImageSource = ResourceHelpers.LoadImage(typeof(StringCommands), "Resources/SetDisplayTypeSaveAs_16x16.png"),
            UniqueId = "NI.StringCommands:SetDialogTypeSaveAsCommand"
        }.SetParameter(BrowseOption.SaveAs);

        /// <summary>
        /// Gets the command to change the dialog filter label.
        /// </summary>
        public static readonly ShellSelectionRelayCommand PathFilterLabelCommand =
            new ShellSelectionRelayCommand(SetFilterLabel, CanSetFilterLabel)
            {
                LabelTitle = LocalizedStrings.StringControlCommands_BindPathFilterLabelCommandName,
                UIType = "textBox",
                UniqueId = "NI.StringCommands:BindPathFilterLabelCommand"
            };

        /// <summary>
        /// Gets the command to change the dialog filter extension.
        /// </summary>
        public static readonly ShellSelectionRelayCommand PathFilterExtensionCommand =
            new ShellSelectionRelayCommand(SetFilterExtension, CanSetFilterExtension)
            {
                LabelTitle = LocalizedStrings.StringControlCommands_BindPathFilterExtensionCommandName,
                UIType = "textBox",
                UniqueId = "NI.StringCommands:BindPathFilterExtensionCommand"
            };

        /// <summary>
        /// Gets the command to change the dialog filter pattern.
        /// </summary>
        public static readonly ShellSelectionRelayCommand PathFilterPatternsCommand =
            new ShellSelectionRelayCommand(SetFilterPatterns, CanSetFilterPatterns)
            {
                LabelTitle = LocalizedStrings.StringControlCommands_BindPathFilterExtensionCommandName,
                UIType = "textBox",
                UniqueId = "NI.StringCommands:BindPathFilterPatternCommand"
            };

        #endregion

        // Takes a bool value and returns an equivalent Model defined SMTextDisplayMode
        private static SMTextDisplayMode BooleanToSMTextDisplayMode(bool isChecked)
        {
            // Checked maps to Escaped and unchecked to Unescaped. HandleEscapeText passes the
            // inverse of the current combined state, so this mapping decides which way the toggle
            // goes.
            if (isChecked)
            {
                return SMTextDisplayMode.Escaped;
            }
            else
            {
                return SMTextDisplayMode.Unescaped;
            }
        }

        /// <summary>
        /// Reads the option picked from the scrollbar choice parameter and writes it to every
        /// selected StringControlModel. GetSelectedModels leaves other model types in the selection
        /// untouched.
        /// </summary>
        private static void HandleSetHorizontalScrollBarVisibility(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // The parameter must be a ChoiceCommandParameter whose Chosen holds a
            // ScrollBarVisibilitySelection; otherwise one of the casts throws.
            var horizontalVisibility = (ScrollBarVisibilitySelection)((ChoiceCommandParameter)parameter).Chosen;
            if (horizontalVisibility == ScrollBarVisibilitySelection.AllAutomatic)
            {
                // TransactOnElements applies the change to all selected controls under one
                // transaction name. For example, three selected strings all switch to Auto in a
                // single step.
                selection.GetSelectedModels<StringControlModel>()
                    .TransactOnElements("Set Horizontal ScrollBar Visibility", controlModel => controlModel.HorizontalScrollBarVisibility = SMScrollBarVisibility.Auto);
            }
            else if (horizontalVisibility == ScrollBarVisibilitySelection.AllNone)
            {
                // Hidden is the only value GetHorizontalScrollBarVisibility reads back as AllNone,
                // so this assignment and that check must stay in step.
                selection.GetSelectedModels<StringControlModel>()
                    .TransactOnElements("Set Horizontal ScrollBar Visibility", controlModel => controlModel.HorizontalScrollBarVisibility = SMScrollBarVisibility.Hidden);
            }
        }

        /// <summary>
        /// Always reports the command as enabled. Its real work is syncing the shown choice with
        /// the current selection before the choice is displayed.
        /// </summary>
        private static bool HandleCanSetHorizontalScrollBarVisibility(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var horizontalParameter = (ChoiceCommandParameter)parameter;
            ScrollBarVisibilitySelection horizontalVisibility = GetHorizontalScrollBarVisibility(selection);
            // Writing Chosen is what makes the UI reflect the selection. Mixed is not one of the
            // offered choices, so for a mixed selection neither offered choice equals Chosen.
            horizontalParameter.Chosen = horizontalVisibility;
            return true;
        }

        /// <summary>
        /// Scans the selection once, tracking whether any string control is Hidden and whether any
        /// is not. Trace: [Hidden, Auto] sets hidden and clears allMatch, giving Mixed; [Auto,
        /// Auto] gives AllAutomatic; [Hidden, Hidden] keeps AllNone. A selection with no
        /// StringControlModel also returns AllNone, because the starting value is never
        /// overwritten.
        /// </summary>
        private static ScrollBarVisibilitySelection GetHorizontalScrollBarVisibility(IEnumerable<IViewModel> selection)
        {
            ScrollBarVisibilitySelection set = ScrollBarVisibilitySelection.AllNone;
            bool hidden = false;
            bool allMatch = true;
            foreach (var viewModel in selection)
            {
                // Non-string models are skipped with a safe cast instead of a hard cast, so they
                // affect neither flag and cause no exception.
                var activeModel = viewModel.Model as StringControlModel;
                if (activeModel != null)
                {
                    if (activeModel.HorizontalScrollBarVisibility == SMScrollBarVisibility.Hidden)
                    {
                        hidden = true;
                    }
                    else
                    {
                        allMatch = false;
                    }
                }
            }
            // allMatch stays true only when no string control is non-hidden, so the AllNone case
            // needs no separate branch.
            if (!allMatch)
            {
                set = hidden ? ScrollBarVisibilitySelection.Mixed : ScrollBarVisibilitySelection.AllAutomatic;
            }
            return set;
        }

        /// <summary>
        /// Vertical counterpart of the horizontal setter, with the same choice handling. It changes
        /// only VerticalScrollBarVisibility, so each control keeps its horizontal setting.
        /// </summary>
        private static void HandleSetVerticalScrollBarVisibility(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var verticalVisibility = (ScrollBarVisibilitySelection)((ChoiceCommandParameter)parameter).Chosen;
            if (verticalVisibility == ScrollBarVisibilitySelection.AllAutomatic)
            {
                selection.GetSelectedModels<StringControlModel>()
                   .TransactOnElements("Set Vertical ScrollBar Visibility", controlModel =>
                   controlModel.VerticalScrollBarVisibility = SMScrollBarVisibility.Auto);
            }
            else if (verticalVisibility == ScrollBarVisibilitySelection.AllNone)
            {
                selection.GetSelectedModels<StringControlModel>()
                    .TransactOnElements("Set Vertical ScrollBar Visibility", controlModel => controlModel.VerticalScrollBarVisibility = SMScrollBarVisibility.Hidden);
            }
        }

        /// <summary>
        /// Mirrors the horizontal can-execute handler. It is always enabled and pushes the vertical
        /// summary of the selection into the parameter's Chosen.
        /// </summary>
        private static bool HandleCanSetVerticalScrollBarVisibility(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var verticalParameter = (ChoiceCommandParameter)parameter;
            ScrollBarVisibilitySelection verticalVisibility = GetVerticalScrollBarVisibility(selection);
            verticalParameter.Chosen = verticalVisibility;
            return true;
        }

        /// <summary>
        /// Runs the same scan as GetHorizontalScrollBarVisibility on the vertical setting. For
        /// example, three controls all Hidden yield AllNone, and one non-Hidden control among them
        /// yields Mixed.
        /// </summary>
        private static ScrollBarVisibilitySelection GetVerticalScrollBarVisibility(IEnumerable<IViewModel> selection)
        {
            ScrollBarVisibilitySelection set = ScrollBarVisibilitySelection.AllNone;
            bool hidden = false;
            bool allMatch = true;
            foreach (var viewModel in selection)
            {
                var activeModel = viewModel.Model as StringControlModel;
                if (activeModel != null)
                {
                    if (activeModel.VerticalScrollBarVisibility == SMScrollBarVisibility.Hidden)
                    {
                        hidden = true;
                    }
                    else
                    {
                        allMatch = false;
                    }
                }
            }
            if (!allMatch)
            {
                set = hidden ? ScrollBarVisibilitySelection.Mixed : ScrollBarVisibilitySelection.AllAutomatic;
            }
            return set;
        }

        /// <summary>
        /// Derives a checked state from the TextDisplayMode of the selected string controls,
        /// counting a control as checked when its mode is Escaped. Only a checkable parameter
        /// receives this state. For any other parameter the command is still enabled but shows
        /// nothing.
        /// </summary>
        private static bool HandleCanEscapeText(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            if (parameter is ICheckableCommandParameter cmdParameter)
            {
                ICollection<StringControlModel> models = selection.GetSelectedModels<StringControlModel>();
                //set checked state for all textDisplayModes equal to Escaped
                cmdParameter.IsChecked = models.GetCheckedState(model => model.TextDisplayMode == SMTextDisplayMode.Escaped);
            }

            return true;
        }

        /// <summary>
        /// Toggles escaping for the whole selection as one unit, not control by control, so a mixed
        /// selection ends up uniform.
        /// </summary>
        private static void HandleEscapeText(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            ICollection<StringControlModel> models = selection.GetSelectedModels<StringControlModel>();
            // An empty selection does nothing. This check also guards the First() call below,
            // which would throw on an empty collection.
            if (models.Any())
            {
                //get current check state
                var checkState = models.GetCheckedState(model => model.TextDisplayMode == SMTextDisplayMode.Escaped);
                // A null combined state is treated like false, so the controls are set to Escaped.
                // Only a true state switches every control to Unescaped.
                bool setChecked = checkState != null && (bool)checkState;
                // The transaction is taken from the first model's TransactionManager and covers
                // every selected model. It is committed once, after all models are set, so the
                // whole change is a single transaction.
                using (var trans = models.First().TransactionManager.BeginTransaction("Set EscapeText"))
                {
                    var textMode = BooleanToSMTextDisplayMode(!setChecked);
                    //Set all to the opposite of the checked state
                    models.ForEach(model => model.TextDisplayMode = textMode);
                    trans.Commit();
                }
            }
        }

        /// <summary>
        /// Applies the Enter-key choice. Chosen true means Enter commits the text, so AcceptsReturn
        /// becomes false. Chosen false means Enter inserts a newline, so AcceptsReturn becomes
        /// true.
        /// </summary>
        private static void HandleLimitToSingleLine(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var choiceParameter = (ChoiceCommandParameter)parameter;
            ICollection<StringControlModel> models = selection.GetSelectedModels<StringControlModel>();
            if (models.Any())
            {
                using (var trans = models.First().TransactionManager.BeginTransaction("Set AcceptsReturn"))
                {
                    // Chosen is unboxed to bool for each model, so it must hold a bool when this
                    // runs.
                    models.ForEach(model => model.AcceptsReturn = !(bool)choiceParameter.Chosen);
                    trans.Commit();
                }
            }
        }

        /// <summary>
        /// Reflects the selection into the choice parameter by inverting AcceptsReturn, so the
        /// value matches the choice's meaning. A control with AcceptsReturn false shows as the
        /// commits-text choice (true).
        /// </summary>
        private static bool HandleCanLimitToSingleLine(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var choiceParameter = (ChoiceCommandParameter)parameter;
            // A null parameter skips the update, but the command is still reported as enabled.
            if (choiceParameter != null)
            {
                ICollection<StringControlModel> models = selection.GetSelectedModels<StringControlModel>();
                // true (no new lines accepted) selects committing text,
                // false selects entering new lines
                choiceParameter.Chosen = models.GetCheckedState(model => !model.AcceptsReturn);
            }
            return true;
        }

        /// <summary>
        /// Toggles TypeToReplace across all selected string controls in one transaction, using the
        /// same rule as HandleEscapeText. A true combined state turns every control off; a false or
        /// null state turns every control on.
        /// </summary>
        private static void HandleTypeToReplace(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            ICollection<StringControlModel> models = selection.GetSelectedModels<StringControlModel>();
            if (models.Any())
            {
                // get the current command state
                bool? checkState = models.GetCheckedState(model => model.TypeToReplace);
                bool setChecked = checkState != null && (bool)checkState;
                using (var trans = models.First().TransactionManager.BeginTransaction("Set TypeToReplace"))
                {
                    // Set all to the opposite of the checked state
                    models.ForEach(model => model.TypeToReplace = !setChecked);
                    trans.Commit();
                }
            }
        }

        /// <summary>
        /// Shows the combined TypeToReplace state through a checkable parameter. With a
        /// non-checkable parameter the command stays enabled but shows no state.
        /// </summary>
        private static bool HandleCanTypeToReplace(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            if (parameter is ICheckableCommandParameter cmdParameter)
            {
                ICollection<StringControlModel> models = selection.GetSelectedModels<StringControlModel>();
                cmdParameter.IsChecked = models.GetCheckedState(model => model.TypeToReplace);
            }

            return true;
        }

        /// <summary>
        /// Toggles WordWrap on the selected string controls. Unless the combined state is true,
        /// every control is set to wrap; when it is true, every control is set not to wrap. An
        /// empty selection changes nothing.
        /// </summary>
        private static void SetWordWrap(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            ICollection<StringControlModel> models = selection.GetSelectedModels<StringControlModel>();
            if (models.Any())
            {
                bool? checkState = models.GetCheckedState(model => model.WordWrap);
                bool setChecked = checkState != null && (bool)checkState;
                models.TransactOnElements("Set text wrapping", controlModel =>
                    controlModel.WordWrap = !setChecked);
            }
        }

        /// <summary>
        /// Enabled for any selection. A checkable parameter receives the combined WordWrap state of
        /// the selected string controls.
        /// </summary>
        private static bool CanSetWordWrap(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            if (parameter is ICheckableCommandParameter cmdParameter)
            {
                ICollection<StringControlModel> models = selection.GetSelectedModels<StringControlModel>();
                cmdParameter.IsChecked = models.GetCheckedState(model => model.WordWrap);
            }
            return true;
        }

        /// <summary>
        /// Applies the same toggle as SetWordWrap, but to PathSelectorModel.WrapText. Path controls
        /// and string controls therefore go through separate commands, even though both commands
        /// show the same label.
        /// </summary>
        private static void SetPathTextWrapping(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            ICollection<PathSelectorModel> models = selection.GetSelectedModels<PathSelectorModel>();
            if (models.Any())
            {
                bool? checkState = models.GetCheckedState(model => model.WrapText);
                bool setChecked = checkState != null && (bool)checkState;
                models.TransactOnElements("Set text wrapping", controlModel =>
                    controlModel.WrapText = !setChecked);
            }
        }

        /// <summary>
        /// Enabled for any selection. A checkable parameter receives the combined WrapText state of
        /// the selected path selectors.
        /// </summary>
        private static bool CanSetPathTextWrapping(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            if (parameter is ICheckableCommandParameter cmdParameter)
            {
                ICollection<PathSelectorModel> models = selection.GetSelectedModels<PathSelectorModel>();
                cmdParameter.IsChecked = models.GetCheckedState(model => model.WrapText);
            }
            return true;
        }

        /// <summary>
        /// Derives one color for the foreground picker. It starts from the first selected model's
        /// Foreground and keeps it only while every later model matches; any mismatch collapses it
        /// to black. For example, Red, Red gives Red and Red, Blue gives Black. An empty selection
        /// also shows black.
        /// </summary>
        private static bool CanSetForeground(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var foreground = SMColors.Black;
            bool first = true;
            foreach (IViewModel viewModel in selection)
            {
                // Every selected model must be a VisualModel, or this cast throws.
                var model = (VisualModel)viewModel.Model;
                if (first)
                {
                    foreground = model.Foreground;
                    first = false;
                }
                else
                {
                    // After a collapse to black, every later comparison also yields black, so
                    // black stands for both "all black" and "mixed".
                    foreground = foreground == model.Foreground ? foreground : SMColors.Black;
                }
            }
            ((ColorCommandParameter)parameter).Value = new SMSolidColorBrush(foreground);
            return true;
        }

        /// <summary>
        /// Takes the first SMBrush the parameter offers and applies only its Color to each selected
        /// VisualModel in one transaction. The brush must be an SMSolidColorBrush or the cast
        /// throws, and an empty brush query makes First() throw.
        /// </summary>
        private static void SetForeground(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            SMBrush brushParameter = parameter.QueryService<SMBrush>().First();
            selection.GetSelectedModels<VisualModel>()
                .TransactOnElements("Set foreground", controlModel => controlModel.Foreground = ((SMSolidColorBrush)brushParameter).Color);
        }

        /// <summary>
        /// Uses the same first-then-compare scheme as CanSetForeground, but on
        /// StringControlModel.Background brushes, with a black brush as the fallback for an empty
        /// or mixed selection. The result goes to the color parameter reached through
        /// parameter.Parameter, not to the parameter itself.
        /// </summary>
        private static bool CanSetBackground(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var background = SMBrush.FromBrush(Brushes.Black);
            bool first = true;
            foreach (var viewModel in selection)
            {
                // The cast throws for any model that is not a StringControlModel, unlike
                // SetBackground, which filters the selection by type.
                var model = (StringControlModel)viewModel.Model;
                if (first)
                {
                    background = model.Background;
                    first = false;
                }
                else
                {
                    background = background == model.Background ? background : SMBrush.FromBrush(Brushes.Black);
                }
            }
            ((ColorCommandParameter)parameter.Parameter).Value = background.ToBrush();
            return true;
        }

        private static void SetBackground(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // parameter.Parameter must offer at least one SMBrush, or First() throws. The WPF
            // brush made here is turned back into an SMBrush separately for each selected control.
            Brush brushParameter = parameter.Parameter.QueryService<SMBrush>().First().ToBrush();
            selection.GetSelectedModels<StringControlModel>()
                .TransactOnElements("Set background", controlModel => controlModel.Background = SMBrush.FromBrush(brushParameter));
        }

        #region Path commands

        /// <summary>
        /// Enabled only when no selected path selector has direction In; a single In selector in
        /// the selection disables it. An empty selection enables it, because All is true for no
        /// items. Each selected model is cast to PathSelectorModel, so other model types make the
        /// cast throw.
        /// </summary>
        private static bool CanSelectPathBrowseOptions(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            return selection.All(x => !(((PathSelectorModel)x.Model).GetDirection() == Directionality.In));
        }

        /// <summary>
        /// Checks a dialog-type command when its BrowseOption equals the value that
        /// GetSelectedValue reads from the selected path selectors. Each dialog-type command
        /// carries its own BrowseOption through SetParameter. They are all compared against one
        /// value, so at most one of OpenFile, SelectFolder and SaveAs is checked.
        /// </summary>
        private static bool CanChangeBrowseOptions(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // The parameter must be checkable and must carry a BrowseOption in Parameter; if
            // either cast fails, it throws.
            ICheckableCommandParameter shellParameter = (ICheckableCommandParameter)parameter;
            BrowseOption browseOption = (BrowseOption)parameter.Parameter;
            shellParameter.IsChecked = selection.GetSelectedValue<PathSelectorModel, BrowseOption>(
                    model => model.BrowseOptions) == browseOption;
            return true;
        }

        /// <summary>
        /// Applies the command's BrowseOption to every selected path selector in one transaction.
        /// It also sets BrowseDialogTitle to the parameter's LabelTitle, so the dialog title
        /// follows the label of the chosen option.
        /// </summary>
        private static void ChangeBrowseOptions(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            BrowseOption browseOption = (BrowseOption)parameter.Parameter;
            selection.GetSelectedModels<PathSelectorModel>()
                .TransactOnElements("Change browse options", model =>
                    {
                        model.BrowseOptions = browseOption;
                        model.BrowseDialogTitle = parameter.LabelTitle;
                    });
        }

        /// <summary>
        /// Sets FilterLabel on every selected path selector to the parameter's string value, all in
        /// one transaction. models is a lazy query, so Any, First and ForEach each re-run the
        /// OfType and Select chain over the selection.
        /// </summary>
        private static void SetFilterLabel(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // OfType keeps only path-selector view models, so other controls in a mixed selection
            // are left unchanged.
            var nonNullViewModels = selection.OfType<PathSelectorViewModel>().WhereNotNull();
            var models = nonNullViewModels.Select(vm => (PathSelectorModel)vm.Model).WhereNotNull();
            if (models.Any())
            {
                // The parameter must be a ValueCommandParameter. Its value is cast to string, so a
                // null value is stored as null, while a non-string value throws.
                var valueParameter = (ValueCommandParameter)parameter;
                using (var trans = models.First().TransactionManager.BeginTransaction("Set Path Selector Filter Label"))
                {
                    models.ForEach(model => model.FilterLabel = (string)valueParameter.Value);
                    trans.Commit();
                }
            }
        }

        /// <summary>
        /// Fills the text box with the FilterLabel shared by the selected path selectors, or with
        /// null when they disagree. For example, labels A and A show A, while A and B show nothing.
        /// The command is enabled unless a selector has direction In. With no path selectors, the
        /// value is left untouched and the command stays enabled.
        /// </summary>
        private static bool CanSetFilterLabel(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var valueParameter = (ValueCommandParameter)parameter;
            bool hasPermissions = true;
            var nonNullViewModels = selection.OfType<PathSelectorViewModel>().WhereNotNull();
            var pathSelectorModels = nonNullViewModels.Select(vm => (PathSelectorModel)vm.Model).WhereNotNull();
            if (!pathSelectorModels.IsEmpty())
            {
                var firstValue = pathSelectorModels.First().FilterLabel;
                // Each label is compared with the first using string ==, which is ordinal and
                // case-sensitive, so Txt and txt count as different.
                var different = pathSelectorModels.Any(x => x.FilterLabel != firstValue);
                valueParameter.Value = different ? null : firstValue;
                // Direction is checked only when path selectors are present; that result replaces
                // the default of true.
                hasPermissions = !pathSelectorModels.Any(x => x.GetDirection() == Directionality.In);
            }

            return hasPermissions;
        }

        /// <summary>
        /// Follows the same flow as SetFilterLabel but writes the Filter property, casting the
        /// parameter value to string in the same way.
        /// </summary>
        private static void SetFilterExtension(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var nonNullViewModels = selection.OfType<PathSelectorViewModel>().WhereNotNull();
            var models = nonNullViewModels.Select(vm => (PathSelectorModel)vm.Model).WhereNotNull();
            if (models.Any())
            {
                var valueParameter = (ValueCommandParameter)parameter;
                using (var trans = models.First().TransactionManager.BeginTransaction("Set Path Selector Filter Label"))
                {
                    models.ForEach(model => model.Filter = (string)valueParameter.Value);
                    trans.Commit();
                }
            }
        }

        /// <summary>
        /// Applies the same shared-value and direction rules as CanSetFilterLabel to Filter.
        /// Differing filters blank the text box, and any In selector disables editing.
        /// </summary>
        private static bool CanSetFilterExtension(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var valueParameter = (ValueCommandParameter)parameter;
            bool hasPermissions = true;
            var nonNullViewModels = selection.OfType<PathSelectorViewModel>().WhereNotNull();
            var pathSelectorModels = nonNullViewModels.Select(vm => (PathSelectorModel)vm.Model).WhereNotNull();
            if (!pathSelectorModels.IsEmpty())
            {
                var firstValue = pathSelectorModels.First().Filter;
                var different = pathSelectorModels.Any(x => x.Filter != firstValue);
                valueParameter.Value = different ? null : firstValue;
                hasPermissions = !pathSelectorModels.Any(x => x.GetDirection() == Directionality.In);
            }

            return hasPermissions;
        }

        /// <summary>
        /// Follows the same flow as SetFilterLabel but writes FilterPatterns, in a transaction
        /// named for patterns.
        /// </summary>
        private static void SetFilterPatterns(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var nonNullViewModels = selection.OfType<PathSelectorViewModel>().WhereNotNull();
            var models = nonNullViewModels.Select(vm => (PathSelectorModel)vm.Model).WhereNotNull();
            if (models.Any())
            {
                var valueParameter = (ValueCommandParameter)parameter;
                using (var trans = models.First().TransactionManager.BeginTransaction("Set Path Selector Filter Patterns"))
                {
                    models.ForEach(model => model.FilterPatterns = (string)valueParameter.Value);
                    trans.Commit();
                }
            }
        }

        /// <summary>
        /// Applies the same shared-value and direction rules to FilterPatterns. Matching patterns
        /// fill the text box, differing ones leave it null, and any In selector disables the
        /// command.
        /// </summary>
        private static bool CanSetFilterPatterns(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var valueParameter = (ValueCommandParameter)parameter;
            bool hasPermissions = true;
            var nonNullViewModels = selection.OfType<PathSelectorViewModel>().WhereNotNull();
            var pathSelectorModels = nonNullViewModels.Select(vm => (PathSelectorModel)vm.Model).WhereNotNull();
            if (!pathSelectorModels.IsEmpty())
            {
                var firstValue = pathSelectorModels.First().FilterPatterns;
                var different = pathSelectorModels.Any(x => x.FilterPatterns != firstValue);
                valueParameter.Value = different ? null : firstValue;
                hasPermissions = !pathSelectorModels.Any(x => x.GetDirection() == Directionality.In);
            }

            return hasPermissions;
        }

        #endregion
    }
}
