using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The configuration pane commands of the boolean controls (buttons, LEDs, switches, check
    /// boxes, radio buttons and image buttons). Each handler applies its change to every selected
    /// boolean model of the kind it edits, in one transaction.
    /// </summary>
    public static class BooleanControlCommands
    {
        /// <summary>
        /// The mechanical actions a boolean offers: when the value switches (on press or on release)
        /// and whether it switches back (until released) or latches (reads once, then resets).
        /// </summary>
        private enum BooleanMechanicalAction
        {
            SwitchWhenPressed,
            SwitchWhenReleased,
            SwitchUntilReleased,
            LatchWhenPressed,
            LatchWhenReleased
        }

        #region Groups

        /// <summary>
        /// The subgroup that holds the value-specific appearance commands (contents, images, colours).
        /// </summary>
        public static readonly ICommandEx ValuesSubgroupCommand = new ShellRelayCommand
        {
            UniqueId = "NI.BooleanControlCommands:ValuesSubgroupCommand",
            LabelTitle = LocalizedStrings.BooleanCommands_ValuesSubgroupCommandName,
            Weight = 0.7
        };

        /// <summary>
        /// The group of the true state's colours.
        /// </summary>
        public static readonly ICommandEx TrueStateGroupCommand = new ShellRelayCommand
        {
            UniqueId = "NI.BooleanControlCommands:TrueStateGroupCommand",
            LabelTitle = LocalizedStrings.BooleanControlCommands_TrueGroupName,
            Weight = 0.8
        };

        /// <summary>
        /// The group of the false state's colours.
        /// </summary>
        public static readonly ICommandEx FalseStateGroupCommand = new ShellRelayCommand
        {
            UniqueId = "NI.BooleanControlCommands:FalseStateGroupCommand",
            LabelTitle = LocalizedStrings.BooleanControlCommands_FalseGroupName,
            Weight = 0.81
        };

        /// <summary>
        /// The group of the border colour, added after the state groups.
        /// </summary>
        private static readonly ICommandEx BorderGroupCommand = new ShellRelayCommand
        {
            UniqueId = "NI.BooleanControlCommands:BorderGroupCommand",
            LabelTitle = LocalizedStrings.BooleanControlCommands_BorderGroupCommand,
            Weight = 0.82
        };

        /// <summary>
        /// The row of the check box's true state colours (background and check mark).
        /// </summary>
        public static readonly ICommandEx CheckBoxTrueStateStyleGroupCommand = new ShellRelayCommand
        {
            UniqueId = "NI.BooleanControlCommands:CheckBoxTrueStateStyleGroupCommand"
        };

        /// <summary>
        /// The row of the check box's false state colour (background).
        /// </summary>
        public static readonly ICommandEx CheckBoxFalseStateStyleGroupCommand = new ShellRelayCommand
        {
            UniqueId = "NI.BooleanControlCommands:CheckBoxFalseStateStyleGroupCommand"
        };

        /// <summary>
        /// The row of an LED's fill colours and shape.
        /// </summary>
        public static readonly ICommandEx LEDBackgroundStyleGroupCommand = new ShellRelayCommand
        {
            UniqueId = "NI.BooleanControlCommands:LEDBackgroundStyleGroupCommand",
            LabelTitle = LocalizedStrings.BooleanControlCommands_FillTextLabel
        };

        #endregion

        #region Static texts

        /// <summary>
        /// Invoking this does nothing. The command carries only the id of a static text in the
        /// check box's true state row.
        /// </summary>
        public static readonly ICommandEx CheckBoxTrueBackgroundTextCommand = new ShellRelayCommand
        {
            UniqueId = "NI.BooleanControlCommands:CheckBoxTrueBackgroundTextCommand"
        };

        /// <summary>
        /// Invoking this does nothing. The command carries only the id of a static text in the
        /// check box's true state row.
        /// </summary>
        public static readonly ICommandEx CheckBoxFalseBackgroundTextCommand = new ShellRelayCommand
        {
            UniqueId = "NI.BooleanControlCommands:CheckBoxFalseBackgroundTextCommand"
        };

        /// <summary>
        /// Invoking this does nothing. The command carries only the id of a static text in the
        /// check box's false state row.
        /// </summary>
        public static readonly ICommandEx CheckBoxCheckMarkBrushTextCommand = new ShellRelayCommand
        {
            UniqueId = "NI.BooleanControlCommands:CheckBoxCheckMarkBrushTextCommand"
        };

        #endregion

        #region Colours

        /// <summary>
        /// One converter instance is shared by the foreground commands for their whole lifetime.
        /// </summary>
        private static readonly SMColorToSolidColorBrushConverter _colorConverter = new SMColorToSolidColorBrushConverter();

        /// <summary>
        /// The background of the true state.
        /// </summary>
        public static readonly ThemeBrushOverrideCommand TrueBackgroundCommand = new ThemeBrushOverrideCommand(BooleanControlModel.TrueBackgroundSymbol)
        {
            UniqueId = "NI.BooleanControlCommands:TrueBackgroundCommand",
            LabelTitle = LocalizedStrings.BooleanCommands_TrueBackgroundCommand
        };

        /// <summary>
        /// The background of the false state.
        /// </summary>
        public static readonly ThemeBrushOverrideCommand FalseBackgroundCommand = new ThemeBrushOverrideCommand(BooleanControlModel.FalseBackgroundSymbol)
        {
            UniqueId = "NI.BooleanControlCommands:FalseBackgroundCommand",
            LabelTitle = LocalizedStrings.BooleanCommands_FalseBackgroundCommand
        };

        /// <summary>
        /// The fill of an LED in the false state (the LED's false background).
        /// </summary>
        public static readonly ThemeBrushOverrideCommand LEDFalseBackgroundCommand = new ThemeBrushOverrideCommand(BooleanControlModel.FalseBackgroundSymbol)
        {
            UniqueId = "NI.BooleanControlCommands:LEDFalseBackgroundCommand",
            LabelTitle = LocalizedStrings.BooleanCommands_FalseBackgroundCommand
        };

        /// <summary>
        /// The background of a check box in the true state.
        /// </summary>
        public static readonly ThemeBrushOverrideCommand CheckBoxTrueBackgroundCommand = new ThemeBrushOverrideCommand(BooleanControlModel.TrueBackgroundSymbol)
        {
            UniqueId = "NI.BooleanControlCommands:CheckBoxTrueBackgroundCommand",
            LabelTitle = LocalizedStrings.BooleanCommands_CheckBoxTrueBackgroundCommandName
        };

        /// <summary>
        /// The background of a check box in the false state.
        /// </summary>
        public static readonly ThemeBrushOverrideCommand CheckBoxFalseBackgroundCommand = new ThemeBrushOverrideCommand(BooleanControlModel.FalseBackgroundSymbol)
        {
            UniqueId = "NI.BooleanControlCommands:CheckBoxFalseBackgroundCommand",
            LabelTitle = LocalizedStrings.BooleanCommands_CheckBoxFalseBackgroundCommandName
        };

        /// <summary>
        /// The brush of a check box's check mark.
        /// </summary>
        public static readonly ThemeBrushOverrideCommand CheckBoxCheckMarkBrushCommand = new ThemeBrushOverrideCommand(LVCheckBoxModel.CheckMarkBrushSymbol)
        {
            UniqueId = "NI.BooleanControlCommands:CheckBoxCheckMarkBrushCommand",
            LabelTitle = LocalizedStrings.BooleanCommands_CheckBoxCheckMarkBrushCommandName
        };

        /// <summary>
        /// The colour of the content in the true state.
        /// </summary>
        public static readonly PropertySymbolCommand TrueForegroundCommand = new PropertySymbolCommand(BooleanControlModel.TrueForegroundSymbol, UIModelPropertySymbolDataModel.GetCreator(), _colorConverter)
        {
            UniqueId = "NI.BooleanControlCommands:TrueForegroundCommand",
            LabelTitle = LocalizedStrings.BooleanControlCommands_ForegroundTextLabel
        };

        /// <summary>
        /// The colour of the content in the false state.
        /// </summary>
        public static readonly PropertySymbolCommand FalseForegroundCommand = new PropertySymbolCommand(BooleanControlModel.FalseForegroundSymbol, UIModelPropertySymbolDataModel.GetCreator(), _colorConverter)
        {
            UniqueId = "NI.BooleanControlCommands:FalseForegroundCommand",
            LabelTitle = LocalizedStrings.BooleanControlCommands_ForegroundTextLabel
        };

        /// <summary>
        /// Adds the state colour commands: the true state group with the true background, the
        /// false state group with <paramref name="falseBackgroundCommand"/>, each with its content
        /// colour when <paramref name="addForegroundCommands"/>, then <paramref name="borderCommand"/>
        /// in the border group when there is one.
        /// </summary>
        /// <param name="context">The context the commands are added to.</param>
        /// <param name="addForegroundCommands">Whether the content colours are offered (not for image content).</param>
        /// <param name="falseBackgroundCommand">The command of the false state's background.</param>
        /// <param name="borderCommand">The command of the border colour; null for none.</param>
        public static void AddOverridableColorCommands(ICommandPresentationContext context, bool addForegroundCommands, ICommandEx falseBackgroundCommand, ICommandEx borderCommand)
        {
            using (context.AddGroup(TrueStateGroupCommand))
            {
                context.Add(TrueBackgroundCommand, ColorBoxFactory.ForConfigurationPane);
                if (addForegroundCommands)
                {
                    context.Add(TrueForegroundCommand, ColorBoxFactory.ForColorOnlyConfigurationPane);
                }
            }

            using (context.AddGroup(FalseStateGroupCommand))
            {
                context.Add(falseBackgroundCommand, ColorBoxFactory.ForConfigurationPane);
                if (addForegroundCommands)
                {
                    context.Add(FalseForegroundCommand, ColorBoxFactory.ForColorOnlyConfigurationPane);
                }
            }

            if (borderCommand != null)
            {
                using (context.AddGroup(BorderGroupCommand))
                {
                    context.Add(borderCommand, ColorBoxFactory.ForConfigurationPane);
                }
            }
        }

        #endregion

        #region Mechanical action

        /// <summary>
        /// The combo box of the mechanical actions. It only shows the choice; the entries below
        /// make the change.
        /// </summary>
        public static readonly ICommandEx MechanicalActionCommand = new ShellSelectionRelayCommand(null, CanUseBooleanModels)
        {
            UniqueId = "NI.BooleanControlCommands:MechanicalActionCommand",
            LabelTitle = LocalizedStrings.BooleanControlCommands_MechanicalActionCommandName
        };

        /// <summary>
        /// The value switches when the button is pressed.
        /// </summary>
        public static readonly ICommandEx MechanicalActionSwitchWhenPressedCommand = CreateMechanicalActionCommand(
            BooleanMechanicalAction.SwitchWhenPressed,
            "NI.BooleanControlCommands:MechanicalActionSwitchWhenPressedCommand",
            LocalizedStrings.BooleanControlCommands_MechanicalActionSwitchWhenPressedCommandName);

        /// <summary>
        /// The value switches when the button is released.
        /// </summary>
        public static readonly ICommandEx MechanicalActionSwitchWhenReleasedCommand = CreateMechanicalActionCommand(
            BooleanMechanicalAction.SwitchWhenReleased,
            "NI.BooleanControlCommands:MechanicalActionSwitchWhenReleasedCommand",
            LocalizedStrings.BooleanControlCommands_MechanicalActionSwitchWhenReleasedCommandName);

        /// <summary>
        /// The value switches when the button is pressed and switches back when it is released.
        /// </summary>
        public static readonly ICommandEx MechanicalActionSwitchUntilReleasedCommand = CreateMechanicalActionCommand(
            BooleanMechanicalAction.SwitchUntilReleased,
            "NI.BooleanControlCommands:MechanicalActionSwitchUntilReleasedCommand",
            LocalizedStrings.BooleanControlCommands_MechanicalActionSwitchUntilReleasedCommandName);

        /// <summary>
        /// The value switches when the button is pressed and goes back once it has been read.
        /// </summary>
        public static readonly ICommandEx MechanicalActionLatchWhenPressedCommand = CreateMechanicalActionCommand(
            BooleanMechanicalAction.LatchWhenPressed,
            "NI.BooleanControlCommands:MechanicalActionLatchWhenPressedCommand",
            LocalizedStrings.BooleanControlCommands_MechanicalActionLatchWhenPressedCommandName);

        /// <summary>
        /// The value switches when the button is released and goes back once it has been read.
        /// </summary>
        public static readonly ICommandEx MechanicalActionLatchWhenReleasedCommand = CreateMechanicalActionCommand(
            BooleanMechanicalAction.LatchWhenReleased,
            "NI.BooleanControlCommands:MechanicalActionLatchWhenReleasedCommand",
            LocalizedStrings.BooleanControlCommands_MechanicalActionLatchWhenReleasedCommandName);

        private static ICommandEx CreateMechanicalActionCommand(BooleanMechanicalAction action, string uniqueId, string labelTitle)
        {
            return new ShellSelectionRelayCommand(
                (parameter, selection, host, site) =>
                    selection.GetSelectedModels<BooleanControlModel>().TransactOnElements("Set mechanical action", model => SetMechanicalAction(model, action)),
                (parameter, selection, host, site) =>
                {
                    // The entry shows as checked only when every selected boolean has this action;
                    // a mixed selection checks none of the entries.
                    var currentAction = selection.GetSelectedValue<BooleanControlModel, BooleanMechanicalAction>(GetMechanicalAction);
                    CheckableCommandParameter.SetChecked(parameter, currentAction == action);
                    return selection.GetSelectedModels<BooleanControlModel>().Any();
                })
            {
                UniqueId = uniqueId,
                LabelTitle = labelTitle
            };
        }

#pragma warning disable CS0618 // ClickMode is the model's click mode; the mechanical action is made of it.
        /// <summary>
        /// Reads the action from the click mode, the momentary flag and the latch of the model's
        /// binding. A momentary boolean switches until released whatever its click mode.
        /// </summary>
        private static BooleanMechanicalAction GetMechanicalAction(BooleanControlModel model)
        {
            if (model.IsMomentary)
            {
                return BooleanMechanicalAction.SwitchUntilReleased;
            }

            bool latch = model.ToBindable().GetBooleanMechanicalActionProvider().Latch;
            if (model.ClickMode == ClickMode.Press)
            {
                return latch ? BooleanMechanicalAction.LatchWhenPressed : BooleanMechanicalAction.SwitchWhenPressed;
            }

            return latch ? BooleanMechanicalAction.LatchWhenReleased : BooleanMechanicalAction.SwitchWhenReleased;
        }

        private static void SetMechanicalAction(BooleanControlModel model, BooleanMechanicalAction action)
        {
            model.ClickMode = action == BooleanMechanicalAction.SwitchWhenReleased || action == BooleanMechanicalAction.LatchWhenReleased
                ? ClickMode.Release
                : ClickMode.Press;
            model.IsMomentary = action == BooleanMechanicalAction.SwitchUntilReleased;
            model.ToBindable().GetBooleanMechanicalActionProvider().Latch =
                action == BooleanMechanicalAction.LatchWhenPressed || action == BooleanMechanicalAction.LatchWhenReleased;
        }
#pragma warning restore CS0618

        #endregion

        #region Default value

        /// <summary>
        /// The two default values; the chosen value is the bool the handler stores.
        /// </summary>
        private static readonly ICommandParameter _defaultValueCommandParameter = new ChoiceCommandParameter
        {
            Choices = new[]
            {
                new ChoiceCommandParameterChoice(true, null, LocalizedStrings.BooleanControlCommands_SetDefaultValueTrueCommandName),
                new ChoiceCommandParameterChoice(false, null, LocalizedStrings.BooleanControlCommands_SetDefaultValueFalseCommandName)
            }
        };

        /// <summary>
        /// The radio group of the default value (the value the control holds in the saved panel).
        /// </summary>
        public static readonly ICommandEx DefaultValueCommandInstance = new ShellCommandInstance(new ShellSelectionRelayCommand(HandleSetDefaultValue, HandleCanSetDefaultValue)
        {
            UniqueId = "NI.BooleanControlCommands:DefaultValueCommand",
            LabelTitle = LocalizedStrings.BooleanControlCommands_DefaultValueCommandInstanceName
        }, _defaultValueCommandParameter);

        private static bool HandleCanSetDefaultValue(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // With a mixed selection no choice is shown as chosen.
            var value = selection.GetSelectedValue<BooleanControlModel, bool>(model => model.Value);
            ChoiceCommandParameter.SetChosen(parameter, value);
            return selection.GetSelectedModels<BooleanControlModel>().Any();
        }

        private static void HandleSetDefaultValue(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var defaultValue = (bool)((IChoiceCommandParameter)parameter).Chosen;
            selection.GetSelectedModels<BooleanControlModel>().TransactOnElements("Set default value", model => model.Value = defaultValue);
        }

        #endregion

        #region Contents

        /// <summary>
        /// Whether the content (the text, or the image of an image button) is shown.
        /// </summary>
        public static readonly ICommandEx ContentVisibilityCommand = CreateVisibilityCommand<BooleanControlModel>(
            "NI.BooleanControlCommands:ContentVisibilityCommand",
            LocalizedStrings.BooleanControlCommands_ContentVisibilityCommandName,
            model => model.ContentVisibility,
            (model, visibility) => model.ContentVisibility = visibility);

        /// <summary>
        /// Whether the image of an image button is shown.
        /// </summary>
        public static readonly ICommandEx ImageVisibilityCommand = CreateVisibilityCommand<BooleanControlModel>(
            "NI.BooleanControlCommands:ImageVisibilityCommand",
            LocalizedStrings.BooleanControlCommands_ImageVisibilityCommandName,
            model => model.ContentVisibility,
            (model, visibility) => model.ContentVisibility = visibility);

        /// <summary>
        /// Whether a switch shows its true content.
        /// </summary>
        public static readonly ICommandEx TrueContentVisibilityCommand = CreateVisibilityCommand<BooleanSwitchModel>(
            "NI.BooleanControlCommands:TrueContentVisibilityCommand",
            LocalizedStrings.BooleanControlCommands_TrueContentVisibilityCommandName,
            model => model.ContentVisibility,
            (model, visibility) => model.ContentVisibility = visibility);

        /// <summary>
        /// Whether a switch shows its false content.
        /// </summary>
        public static readonly ICommandEx FalseContentVisibilityCommand = CreateVisibilityCommand<BooleanSwitchModel>(
            "NI.BooleanControlCommands:FalseContentVisibilityCommand",
            LocalizedStrings.BooleanControlCommands_FalseContentVisibilityCommandName,
            model => model.FalseContentVisibility,
            (model, visibility) => model.FalseContentVisibility = visibility);

        private static ICommandEx CreateVisibilityCommand<TModel>(string uniqueId, string labelTitle, Func<TModel, Visibility> getVisibility, Action<TModel, Visibility> setVisibility)
            where TModel : Element
        {
            return new ShellSelectionRelayCommand(
                (parameter, selection, host, site) =>
                {
                    // Unchecking collapses the content, so it takes no room in the control; an
                    // indeterminate state counts as unchecked.
                    var visibility = ((ICheckableCommandParameter)parameter).IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
                    selection.GetSelectedModels<TModel>().TransactOnElements("Set content visibility", model => setVisibility(model, visibility));
                },
                (parameter, selection, host, site) =>
                {
                    var selectedModels = selection.GetSelectedModels<TModel>();
                    if (parameter is ICheckableCommandParameter checkableParameter)
                    {
                        // Only Visible counts as checked; Hidden and Collapsed show the box unchecked.
                        checkableParameter.IsChecked = selectedModels.GetCheckedState(model => getVisibility(model) == Visibility.Visible);
                    }
                    return selectedModels.Any();
                })
            {
                UniqueId = uniqueId,
                LabelTitle = labelTitle,
                UIType = "checkBox"
            };
        }

        /// <summary>
        /// The text content of a button, check box or radio button.
        /// </summary>
        public static readonly ICommandEx ContentCommand = new ShellSelectionRelayCommand(HandleSetContent, HandleCanSetContent)
        {
            UniqueId = "NI.BooleanControlCommands:ContentCommand",
            LabelTitle = LocalizedStrings.BooleanControlCommands_ContentCommandName,
            UIType = "textBox"
        };

        private static bool HandleCanSetContent(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // Non-text content (an image) gives no common text, so the box shows empty.
            if (parameter is IValueCommandParameter valueParameter)
            {
                valueParameter.Value = selection.GetSelectedValueClass<BooleanControlModel, string>(model => model.Content as string);
            }
            return selection.GetSelectedModels<BooleanControlModel>().Any();
        }

        private static void HandleSetContent(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var content = ((IValueCommandParameter)parameter).Value as string;
            var viewModels = selection.Where(viewModel => viewModel.Model is BooleanControlModel).ToList();
            if (!viewModels.Any())
            {
                return;
            }

            // The view models that size their control to its text set the content themselves and
            // resize with it; the others only get the new content.
            using (var transaction = viewModels[0].Model.TransactionManager.BeginTransaction("Set content", TransactionPurpose.User))
            {
                foreach (var viewModel in viewModels)
                {
                    switch (viewModel)
                    {
                        case BooleanControlViewModel booleanViewModel:
                            booleanViewModel.SetTextContentAndResize(content);
                            break;
                        case LVCheckBoxViewModel checkBoxViewModel:
                            checkBoxViewModel.SetTextContentAndResize(content);
                            break;
                        default:
                            ((BooleanControlModel)viewModel.Model).Content = content;
                            break;
                    }
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// The text of an LED's or switch's true state.
        /// </summary>
        public static readonly ICommandEx TrueContentCommand = new ShellSelectionRelayCommand(
            (parameter, selection, host, site) => SetStateContent(parameter, selection, true),
            (parameter, selection, host, site) => CanSetStateContent(parameter, selection, model => model.TrueContent))
        {
            UniqueId = "NI.BooleanControlCommands:TrueContentCommand",
            LabelTitle = LocalizedStrings.BooleanControlCommands_TrueContentCommandName,
            UIType = "textBox"
        };

        /// <summary>
        /// The text of an LED's or switch's false state.
        /// </summary>
        public static readonly ICommandEx FalseContentCommand = new ShellSelectionRelayCommand(
            (parameter, selection, host, site) => SetStateContent(parameter, selection, false),
            (parameter, selection, host, site) => CanSetStateContent(parameter, selection, model => model.FalseContent))
        {
            UniqueId = "NI.BooleanControlCommands:FalseContentCommand",
            LabelTitle = LocalizedStrings.BooleanControlCommands_FalseContentCommandName,
            UIType = "textBox"
        };

        private static bool CanSetStateContent(ICommandParameter parameter, IEnumerable<IViewModel> selection, Func<BooleanContentButtonModel, string> getContent)
        {
            if (parameter is IValueCommandParameter valueParameter)
            {
                valueParameter.Value = selection.GetSelectedValueClass(getContent);
            }
            return selection.GetSelectedModels<BooleanContentButtonModel>().Any();
        }

        private static void SetStateContent(ICommandParameter parameter, IEnumerable<IViewModel> selection, bool trueState)
        {
            var content = ((IValueCommandParameter)parameter).Value as string;
            var viewModels = selection.OfType<BooleanContentButtonViewModel>().ToList();
            if (!viewModels.Any())
            {
                return;
            }

            // The view models set the text and resize the control to fit it.
            using (var transaction = viewModels[0].Model.TransactionManager.BeginTransaction(trueState ? "Set true content" : "Set false content", TransactionPurpose.User))
            {
                foreach (var viewModel in viewModels)
                {
                    if (trueState)
                    {
                        viewModel.SetTrueTextContentAndResize(content);
                    }
                    else
                    {
                        viewModel.SetFalseTextContentAndResize(content);
                    }
                }
                transaction.Commit();
            }
        }

        #endregion

        #region Images

        /// <summary>
        /// Imports the image of a button whose content is an image.
        /// </summary>
        public static readonly ICommandEx ContentGlyphCommand = new ShellSelectionRelayCommand(
            (parameter, selection, host, site) => ImportImage(
                selection.GetSelectedModels<BooleanButtonModel>().Where(model => model.Content is ImageModel),
                "Change button image", model => (ImageModel)model.Content, host, site),
            (parameter, selection, host, site) => selection.GetSelectedModels<BooleanButtonModel>().Any(model => model.Content is ImageModel))
        {
            UniqueId = "NI.BooleanControlCommands:ContentGlyphCommand",
            LabelTitle = LocalizedStrings.BooleanControlCommands_ContentGlyphCommandName
        };

        /// <summary>
        /// Imports the true state's image of an image button.
        /// </summary>
        public static readonly ICommandEx TrueImageContentCommand = new ShellSelectionRelayCommand(
            (parameter, selection, host, site) => ImportImage(
                selection.GetSelectedModels<BooleanImageButtonBaseModel>().Where(model => model.TrueImage != null),
                "Change true image", model => model.TrueImage, host, site),
            (parameter, selection, host, site) => selection.GetSelectedModels<BooleanImageButtonBaseModel>().Any(model => model.TrueImage != null))
        {
            UniqueId = "NI.BooleanControlCommands:TrueImageContentCommand",
            LabelTitle = LocalizedStrings.BooleanControlCommands_TrueImageContentCommandName
        };

        /// <summary>
        /// Imports the false state's image of an image button.
        /// </summary>
        public static readonly ICommandEx FalseImageContentCommand = new ShellSelectionRelayCommand(
            (parameter, selection, host, site) => ImportImage(
                selection.GetSelectedModels<BooleanImageButtonBaseModel>().Where(model => model.FalseImage != null),
                "Change false image", model => model.FalseImage, host, site),
            (parameter, selection, host, site) => selection.GetSelectedModels<BooleanImageButtonBaseModel>().Any(model => model.FalseImage != null))
        {
            UniqueId = "NI.BooleanControlCommands:FalseImageContentCommand",
            LabelTitle = LocalizedStrings.BooleanControlCommands_FalseImageContentCommandName
        };

        /// <summary>
        /// Asks for an image file and, unless the user cancels, embeds it in the image each model
        /// gives, in one transaction.
        /// </summary>
        private static void ImportImage<TModel>(IEnumerable<TModel> models, string description, Func<TModel, ImageModel> getImage, ICompositionHost host, DocumentEditSite site)
            where TModel : BooleanControlModel
        {
            var selectedModels = models.ToList();
            if (!selectedModels.Any())
            {
                return;
            }

            var dialog = BooleanImageHelper.CreateImageDialog();
            if (dialog.ShowDialog() == true)
            {
                BooleanImageHelper.TransactImageContent(selectedModels, description, getImage, dialog.FileName, host, site);
            }
        }

        /// <summary>
        /// The combo box of how an image button's image fills the button. It only shows the
        /// choice; the entries below make the change.
        /// </summary>
        public static readonly ICommandEx StretchModeCommand = new ShellSelectionRelayCommand(null, CanUseImageButtons)
        {
            UniqueId = "NI.BooleanControlCommands:StretchModeCommand",
            LabelTitle = LocalizedStrings.StretchCommand_Label
        };

        /// <summary>
        /// The image keeps its size.
        /// </summary>
        public static readonly ICommandEx StretchModeNoneCommand = CreateStretchCommand(SMStretch.None, "NI.BooleanControlCommands:StretchModeNoneCommand", LocalizedStrings.Stretch_None);

        /// <summary>
        /// The image fills as much of the button as it can while keeping its aspect ratio.
        /// </summary>
        public static readonly ICommandEx StretchModeUniformCommand = CreateStretchCommand(SMStretch.Uniform, "NI.BooleanControlCommands:StretchModeUniformCommand", LocalizedStrings.Stretch_Uniform);

        /// <summary>
        /// The image covers the button while keeping its aspect ratio (cut where it overflows).
        /// </summary>
        public static readonly ICommandEx StretchModeUniformToFillCommand = CreateStretchCommand(SMStretch.UniformToFill, "NI.BooleanControlCommands:StretchModeUniformToFillCommand", LocalizedStrings.Stretch_UniformToFill);

        /// <summary>
        /// The image is stretched to the button's size.
        /// </summary>
        public static readonly ICommandEx StretchModeFillCommand = CreateStretchCommand(SMStretch.Fill, "NI.BooleanControlCommands:StretchModeFillCommand", LocalizedStrings.Stretch_Fill);

        private static IEnumerable<ImageModel> GetSelectedButtonImages(IEnumerable<IViewModel> selection) =>
            selection.GetSelectedModels<BooleanButtonModel>().Select(model => model.Content).OfType<ImageModel>().ToList();

        private static bool CanUseImageButtons(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site) =>
            GetSelectedButtonImages(selection).Any();

        private static ICommandEx CreateStretchCommand(SMStretch stretch, string uniqueId, string labelTitle)
        {
            return new ShellSelectionRelayCommand(
                (parameter, selection, host, site) => GetSelectedButtonImages(selection).TransactOnElements("Set image stretch", image => image.Stretch = stretch),
                (parameter, selection, host, site) =>
                {
                    var images = GetSelectedButtonImages(selection);
                    SMStretch? currentStretch = images.Select(image => image.Stretch).TryGetCommonValue(out var commonStretch) ? commonStretch : null;
                    CheckableCommandParameter.SetChecked(parameter, currentStretch == stretch);
                    return images.Any();
                })
            {
                UniqueId = uniqueId,
                LabelTitle = labelTitle
            };
        }

        #endregion

        #region Shapes and layout

        /// <summary>
        /// The combo box of a button's shape. It only shows the choice; the entries below make the
        /// change.
        /// </summary>
        public static readonly ICommandEx ButtonShapeCommand = new ShellSelectionRelayCommand(null, CanUseModels<BooleanButtonModel>)
        {
            UniqueId = "NI.BooleanControlCommands:ButtonShapeCommand",
            LabelTitle = LocalizedStrings.BooleanControlCommands_ButtonShapeCommandName
        };

        /// <summary>
        /// A rectangular button.
        /// </summary>
        public static readonly ICommandEx ButtonShapeSquareCommand = CreateChoiceCommand<BooleanButtonModel, ButtonShape>(
            ButtonShape.RoundedRectangle, "NI.BooleanControlCommands:ButtonShapeSquareCommand", LocalizedStrings.BooleanControlCommands_ButtonShapeSquareCommandName,
            "Set button shape", model => model.Shape, (model, shape) => model.Shape = shape);

        /// <summary>
        /// A round button.
        /// </summary>
        public static readonly ICommandEx ButtonShapeRoundCommand = CreateChoiceCommand<BooleanButtonModel, ButtonShape>(
            ButtonShape.Round, "NI.BooleanControlCommands:ButtonShapeRoundCommand", LocalizedStrings.BooleanControlCommands_ButtonShapeRoundCommandName,
            "Set button shape", model => model.Shape, (model, shape) => model.Shape = shape);

        /// <summary>
        /// A button drawn as an arrow.
        /// </summary>
        public static readonly ICommandEx ButtonShapeArrowCommand = CreateChoiceCommand<BooleanButtonModel, ButtonShape>(
            ButtonShape.Arrow, "NI.BooleanControlCommands:ButtonShapeArrowCommand", LocalizedStrings.BooleanControlCommands_ButtonShapeArrowCommandName,
            "Set button shape", model => model.Shape, (model, shape) => model.Shape = shape);

        /// <summary>
        /// The combo box of where an arrow button points. It only shows the choice; the entries
        /// below make the change.
        /// </summary>
        public static readonly ICommandEx ArrowDirectionCommand = new ShellSelectionRelayCommand(null, CanUseModels<BooleanButtonModel>)
        {
            UniqueId = "NI.BooleanControlCommands:ArrowDirectionCommand",
            LabelTitle = LocalizedStrings.BooleanControlCommands_ArrowDirectionCommandName
        };

        /// <summary>
        /// The arrow points up.
        /// </summary>
        public static readonly ICommandEx ArrowDirectionUpCommand = CreateArrowDirectionCommand(
            ArrowDirection.Up, "NI.BooleanControlCommands:ArrowDirectionUpCommand", LocalizedStrings.BooleanControlCommands_ArrowDirectionUpCommandName);

        /// <summary>
        /// The arrow points right.
        /// </summary>
        public static readonly ICommandEx ArrowDirectionRightCommand = CreateArrowDirectionCommand(
            ArrowDirection.Right, "NI.BooleanControlCommands:ArrowDirectionRightCommand", LocalizedStrings.BooleanControlCommands_ArrowDirectionRightCommandName);

        /// <summary>
        /// The arrow points down.
        /// </summary>
        public static readonly ICommandEx ArrowDirectionDownCommand = CreateArrowDirectionCommand(
            ArrowDirection.Down, "NI.BooleanControlCommands:ArrowDirectionDownCommand", LocalizedStrings.BooleanControlCommands_ArrowDirectionDownCommandName);

        /// <summary>
        /// The arrow points left.
        /// </summary>
        public static readonly ICommandEx ArrowDirectionLeftCommand = CreateArrowDirectionCommand(
            ArrowDirection.Left, "NI.BooleanControlCommands:ArrowDirectionLeftCommand", LocalizedStrings.BooleanControlCommands_ArrowDirectionLeftCommandName);

        private static ICommandEx CreateArrowDirectionCommand(ArrowDirection direction, string uniqueId, string labelTitle) =>
            CreateChoiceCommand<BooleanButtonModel, ArrowDirection>(direction, uniqueId, labelTitle, "Set arrow direction", model => model.Direction, (model, value) => model.Direction = value);

        /// <summary>
        /// The combo box of an LED's shape. It only shows the choice; the entries below make the
        /// change.
        /// </summary>
        public static readonly ICommandEx LEDShapeCommand = new ShellSelectionRelayCommand(null, CanUseModels<BooleanLEDModel>)
        {
            UniqueId = "NI.BooleanControlCommands:LEDShapeCommand",
            LabelTitle = LocalizedStrings.BooleanControlCommands_LEDShapeCommandName
        };

        /// <summary>
        /// A round LED.
        /// </summary>
        public static readonly ICommandEx LEDShapeRoundCommand = CreateChoiceCommand<BooleanLEDModel, LEDShape>(
            LEDShape.Round, "NI.BooleanControlCommands:LEDShapeRoundCommand", LocalizedStrings.BooleanControlCommands_LEDShapeRoundCommandName,
            "Set LED shape", model => model.Shape, (model, shape) => model.Shape = shape);

        /// <summary>
        /// A square LED.
        /// </summary>
        public static readonly ICommandEx LEDShapeSquareCommand = CreateChoiceCommand<BooleanLEDModel, LEDShape>(
            LEDShape.Square, "NI.BooleanControlCommands:LEDShapeSquareCommand", LocalizedStrings.BooleanControlCommands_LEDShapeSquareCommandName,
            "Set LED shape", model => model.Shape, (model, shape) => model.Shape = shape);

        /// <summary>
        /// The combo box of a switch's orientation. It only shows the choice; the entries below
        /// make the change.
        /// </summary>
        public static readonly ICommandEx SwitchOrientationCommand = new ShellSelectionRelayCommand(null, CanUseModels<BooleanSwitchModel>)
        {
            UniqueId = "NI.BooleanControlCommands:SwitchOrientationCommand",
            LabelTitle = LocalizedStrings.BooleanControlCommands_SwitchOrientationCommandName
        };

        /// <summary>
        /// A horizontal switch.
        /// </summary>
        public static readonly ICommandEx SwitchOrientationHorizontalCommand = CreateSwitchOrientationCommand(
            SMOrientation.Horizontal, "NI.BooleanControlCommands:SwitchOrientationHorizontalCommand", LocalizedStrings.BooleanControlCommands_SwitchOrientationHorizontalCommandName);

        /// <summary>
        /// A vertical switch.
        /// </summary>
        public static readonly ICommandEx SwitchOrientationVerticalCommand = CreateSwitchOrientationCommand(
            SMOrientation.Vertical, "NI.BooleanControlCommands:SwitchOrientationVerticalCommand", LocalizedStrings.BooleanControlCommands_SwitchOrientationVerticalCommandName);

        private static ICommandEx CreateSwitchOrientationCommand(SMOrientation orientation, string uniqueId, string labelTitle)
        {
            return new ShellSelectionRelayCommand(
                (parameter, selection, host, site) =>
                {
                    // The view models turn the switch and swap its size to fit the new
                    // orientation; switches already in that orientation are left as they are.
                    var viewModels = selection.OfType<BooleanSwitchViewModel>()
                        .Where(viewModel => ((BooleanSwitchModel)viewModel.Model).Orientation != orientation)
                        .ToList();
                    if (!viewModels.Any())
                    {
                        return;
                    }

                    using (var transaction = viewModels[0].Model.TransactionManager.BeginTransaction("Set switch orientation", TransactionPurpose.User))
                    {
                        foreach (var viewModel in viewModels)
                        {
                            viewModel.SetOrientationAndResize(orientation);
                        }
                        transaction.Commit();
                    }
                },
                (parameter, selection, host, site) =>
                {
                    var currentOrientation = selection.GetSelectedValue<BooleanSwitchModel, SMOrientation>(model => model.Orientation);
                    CheckableCommandParameter.SetChecked(parameter, currentOrientation == orientation);
                    return selection.GetSelectedModels<BooleanSwitchModel>().Any();
                })
            {
                UniqueId = uniqueId,
                LabelTitle = labelTitle
            };
        }

        #endregion

        #region Helpers

        private static bool CanUseBooleanModels(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site) =>
            selection.GetSelectedModels<BooleanControlModel>().Any();

        private static bool CanUseModels<TModel>(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site) =>
            selection.GetSelectedModels<TModel>().Any();

        /// <summary>
        /// An entry of a combo box: it sets <paramref name="value"/> on every selected model of the
        /// kind, and shows as checked when every one of them already has it.
        /// </summary>
        private static ICommandEx CreateChoiceCommand<TModel, TValue>(TValue value, string uniqueId, string labelTitle, string transactionName, Func<TModel, TValue> getValue, Action<TModel, TValue> setValue)
            where TModel : Element
            where TValue : struct
        {
            return new ShellSelectionRelayCommand(
                (parameter, selection, host, site) =>
                    selection.GetSelectedModels<TModel>().TransactOnElements(transactionName, model => setValue(model, value)),
                (parameter, selection, host, site) =>
                {
                    // A mixed selection has no common value, so no entry is checked.
                    var currentValue = selection.GetSelectedValue(getValue);
                    CheckableCommandParameter.SetChecked(parameter, currentValue.HasValue && currentValue.Value.Equals(value));
                    return selection.GetSelectedModels<TModel>().Any();
                })
            {
                UniqueId = uniqueId,
                LabelTitle = labelTitle
            };
        }

        #endregion
    }
}
