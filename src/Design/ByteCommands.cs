/*
 * Defines two shell commands for ByteViewer controls on the design surface: one for group size and
 * one for text edit mode. Each command pairs a choice parameter with a Can method and a Set
 * method. The Can method runs on the current selection, enables the command only when every
 * selected item qualifies, and writes the selection's shared value into the parameter's Chosen, or
 * null when the values differ. The Set method reads Chosen back and writes it to every selected
 * ByteViewerModel through TransactOnElements.
 */
using System.Collections.Generic;
using NationalInstruments.Composition;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;
using NationalInstruments.Shell;
using NationalInstruments.Design;
using NationalInstruments.Controls.Shell;
using NationalInstruments.SourceModel;
using System.Linq;
using System.Windows.Media;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Commands used for ByteViewer Controls
    /// </summary>
    public static class ByteCommands
    {
        /// <summary>
        /// The integer stored in each choice is the exact value SetGroupSize writes to
        /// ByteViewerModel.GroupSize.
        /// </summary>
        private static readonly ICommandParameter GroupSizeParameter
             = new ChoiceCommandParameter()
            {
                Choices = new[]
                {
                   new ChoiceCommandParameterChoice(
                        2,
                        (ImageSource)null,
                        LocalizedStrings.ByteCommands_OneByte),
                    new ChoiceCommandParameterChoice(
                        4,
                        (ImageSource)null,
                        LocalizedStrings.ByteCommands_TwoBytes),
                    new ChoiceCommandParameterChoice(
                        8,
                        (ImageSource)null,
                        LocalizedStrings.ByteCommands_FourBytes),
                }
            };
        /// <summary>
        /// Command for setting / displaying Group Size
        /// </summary>
        public static readonly ICommandEx GroupSizeCommand
            = new ShellCommandInstance(
                new ShellSelectionRelayCommand(SetGroupSize,
                                            CanSetGroupSize)
                {
                    LabelTitle = LocalizedStrings.ByteCommands_GroupSizeCommandName,
                    UniqueId = "NI.ByteCommands:GroupSizeCommandName",
                }, GroupSizeParameter);

        /// <summary>
        /// Choice values are TextEditMode members, so SetTextEditMode can cast Chosen straight back
        /// to TextEditMode.
        /// </summary>
        private static readonly ICommandParameter TextEditModeParameter
            = new ChoiceCommandParameter()
            {
                Choices = new[]
                {
                    new ChoiceCommandParameterChoice(
                         TextEditMode.Insert,
                         (ImageSource)null,
                         LocalizedStrings.ByteCommands_Insert),
                    new ChoiceCommandParameterChoice(
                         TextEditMode.Overwrite,
                         (ImageSource)null,
                         LocalizedStrings.ByteCommands_Overwrite),
                }
            };
        /// <summary>
        /// Command for setting text edit mode.
        /// </summary>
        public static readonly ICommandEx TextEditModeCommand
            = new ShellCommandInstance(
                        new ShellSelectionRelayCommand(
                            SetTextEditMode,
                            CanSetTextEditMode)
                        {
                            LabelTitle = LocalizedStrings.ByteCommands_TextEditModeCommandName,
                            UniqueId = "NI.ByteCommands:TextEditModeCommandName",
                        },
                        TextEditModeParameter);

        /// <summary>
        /// Enables the group size command and syncs the displayed choice with the selection.
        /// </summary>
        private static bool CanSetGroupSize(
                        ICommandParameter parameter,
                        IEnumerable<IViewModel> selection,
                        ICompositionHost host, DocumentEditSite site)
        {
            ChoiceCommandParameter choiceParameter = (ChoiceCommandParameter)parameter;
            // All is true for an empty selection, so an empty selection also enables the command.
            if (selection.All(d => d is ByteViewerViewModel))
            {
                // The query is deferred, so FirstOrDefault and All below each enumerate the
                // selection again.
                var groupSizes = from viewmodel in selection
                                 select ((ByteViewerModel)viewmodel.Model).GroupSize;
                int? firstGroupSize = groupSizes.FirstOrDefault();
                // Example: group sizes 4 and 4 set Chosen to 4; group sizes 4 and 8 set Chosen to
                // null, so no single choice is marked.
                choiceParameter.Chosen = (groupSizes.All(d => d == firstGroupSize)) ? firstGroupSize : null;
                return true;
            }
            else
            {
                // A mixed selection disables the command, and Chosen keeps whatever value it held
                // before.
                return false;
            }
        }
        private static void SetGroupSize(
            ICommandParameter parameter,
            IEnumerable<IViewModel> selection,
            ICompositionHost host, DocumentEditSite site)
        {
            ChoiceCommandParameter typedParameter = (ChoiceCommandParameter)parameter;
            // Unboxes the value taken from one of the GroupSizeParameter choices.
            var groupNumber = (int)typedParameter.Chosen;
            var byteModels = selection.GetSelectedModels<ByteViewerModel>();
            // The lambda gives the same group size to every selected ByteViewerModel under the
            // "Change Group Size" label.
            byteModels.TransactOnElements("Change Group Size",
                             (byteModel) => byteModel.GroupSize = groupNumber);
        }

        /// <summary>
        /// Like CanSetGroupSize, but each selected model must also have a TextEditMode other than
        /// None.
        /// </summary>
        private static bool CanSetTextEditMode(
                            ICommandParameter parameter,
                            IEnumerable<IViewModel> selection,
                            ICompositionHost host,
                            DocumentEditSite site)
        {
            ChoiceCommandParameter typedParameter = (ChoiceCommandParameter)parameter;
            // The && short-circuits, so the model cast runs only after the type check passes.
            if (selection.All(
                d => d is ByteViewerViewModel
                && (((ByteViewerModel)d.Model).TextEditMode != TextEditMode.None)))
            {
                var insertModes = from viewmodel in selection
                                  select ((ByteViewerModel)viewmodel.Model).TextEditMode;
                var firstTextEditMode = insertModes.FirstOrDefault();
                // Example: Insert and Insert set Chosen to Insert; Insert and Overwrite set Chosen
                // to null.
                if (insertModes.All(d => d == firstTextEditMode))
                {
                    typedParameter.Chosen = firstTextEditMode;
                }
                else
                {
                    typedParameter.Chosen = null;
                }
                return true;
            }
            else
            {
                // Unlike the group size check, a disabled command here also clears the displayed
                // choice.
                typedParameter.Chosen = null;
                return false;
            }
        }

        private static void SetTextEditMode(
                            ICommandParameter parameter,
                            IEnumerable<IViewModel> selection,
                            ICompositionHost host,
                            DocumentEditSite site)
        {
            ChoiceCommandParameter typedParameter = (ChoiceCommandParameter)parameter;
            // Casts back to the TextEditMode that TextEditModeParameter stored in the chosen
            // entry.
            var insertMode = (TextEditMode)typedParameter.Chosen;
            var byteModels = selection.GetSelectedModels<ByteViewerModel>();
            // Writes the one chosen mode to every selected ByteViewerModel under the "Change Text
            // Insert Mode" label.
            byteModels.TransactOnElements("Change Text Insert Mode",
                             (byteModel) => byteModel.TextEditMode = insertMode);
        }
    }
}
