using NationalInstruments.Composition;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.Shell;
using System.Collections.Generic;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Defines the commands that can be applied to ComboBox.
    /// </summary>
    public static class ComboBoxCommands
    {
        #region Commands

        /// <summary>
        /// Gets the data type command of the ComboBox.
        /// </summary>
        public static readonly ICommandEx DataTypeCommand = new ShellSelectionRelayCommand(
            HandleDataTypeCommand,
            HandleCanUseDataTypeCommand)
        {
            LabelTitle = LocalizedStrings.ComboBoxCommands_DataTypeCommandName,
            LargeImageSource = ResourceHelpers.LoadImage(typeof(ComboBoxCommands), @"Resources/DataType_32x32.png"),
            SmallImageSource = ResourceHelpers.LoadImage(typeof(ComboBoxCommands), @"Resources/DataType_16x16.png"),
            UIType = @"dropDown",
            UniqueId = "NI.ComboBoxCommands:DataTypeCommand"
        };
        #endregion

        #region Command Handles
        /// <summary>
        /// This method is executed when CanUseDataTypeCommand canExecute is invoked.
        /// </summary>
        /// <param name="parameter">Command parameter.</param>
        /// <param name="selection">View model selection.</param>
        /// <param name="host"><see cref="NationalInstruments.Composition.ICompositionHost"/>.</param>
        /// <param name="site">Document edit site.</param>
        /// <returns>True if data type command can be executed. False otherwise.</returns>
        /// <remarks>This operation is no-op.</remarks>
        private static bool HandleCanUseDataTypeCommand(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // Reporting false keeps the data type command disabled for every selection. Its
            // execute handler does nothing either way.
            return false;
        }

        /// <summary>
        /// This method is executed from DataTypeCommand execute.
        /// It provides access to view model selection, composition host and document edit site.
        /// </summary>
        /// <param name="parameter">Command parameter.</param>
        /// <param name="selection">View model selection.</param>
        /// <param name="host"><see cref="NationalInstruments.Composition.ICompositionHost"/>.</param>
        /// <param name="site">Document edit site.</param>
        /// <remarks>This operation is no-op.</remarks>
        private static void HandleDataTypeCommand(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
        }

        #endregion
    }
}
