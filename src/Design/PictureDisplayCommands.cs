/*
 * Adds the picture display's configuration-pane editors. An image collection editor is added only
 * when exactly one PictureDisplayViewModel is selected. A numeric Int32 box bound to the model's
 * Value property is always added under the Behavior group.
 */
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.Shell;
using NationalInstruments.DataTypes;
using NationalInstruments.Controls.Design.Resources;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Provides static access to commonly used commands in PictureDisplay.
    /// </summary>
    internal static class PictureDisplayCommands
    {
        /// <summary>
        /// Shared prefix for the command ids below; static field initializers run in textual order,
        /// so the prefix is already set when the commands are built.
        /// </summary>
        private static string _uniqueIdPrefix = "NI.PictureDisplayCommands:";
        /// <summary>
        /// Created with no execute or can-execute handler; the editing surface comes from
        /// ImageCollectionEditorVisualFactory when the command is added.
        /// </summary>
        private static readonly ICommandEx _editImagesCommand = new ShellRelayCommand { UniqueId = _uniqueIdPrefix + "EditImagesCommand" };

        private static readonly PropertySymbolCommand _valueCommand = new PropertySymbolCommand(PictureDisplayModel.ValueSymbol, UIModelPropertySymbolDataModel.GetCreator(), null)
        {
            LabelTitle = LocalizedStrings.PictureDisplayCommands_ValueCommandLabel,
            UniqueId = _uniqueIdPrefix + "ValueCommand",
        };

        /// <summary>
        /// Adds an editing element for the Picture collection on PictureDisplay controls.
        /// </summary>
        /// <param name="context">The context to add the picture collection and value editors to.</param>
        public static void AddImageCollectionEditor(this ICommandPresentationContext context)
        {
            // The collection editor works on one display at a time, so when zero or several
            // displays are selected only the Value editor appears.
            if (context.Selection.OfType<PictureDisplayViewModel>().HasExactly(1))
            {
                using (context.AddGroup(ConfigurationPaneCommands.ItemsGroupCommand.SetLabelTitle(LocalizedStrings.PictureDisplayCommands_PicturesGroupCommandLabel)))
                {
                    context.Add(_editImagesCommand, ImageCollectionEditorVisualFactory.ForConfigurationPane);
                }
            }

            using (context.AddGroup(ConfigurationPaneCommands.BehaviorGroupCommand))
            {
                // The Value editor accepts Int32 numbers.
                context.Add(_valueCommand, new NumericTextBoxFactory(NITypes.Int32, false));
            }
        }
    }
}
