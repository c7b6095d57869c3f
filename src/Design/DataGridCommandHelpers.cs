using System.Linq;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Contains helper methods for commands for selection in a <see cref="LVDataGrid"/>.
    /// </summary>
    public static class DataGridCommandHelpers
    {
        #region Get Selection Command helper methods

        /// <summary>
        /// Generates an <see cref="ISelectionCommand"/> that follows the selection to the selected <see cref="LVDataGridColumnViewModel"/>.
        /// </summary>
        /// <param name="command">The <see cref="NationalInstruments.Controls.Shell.ISelectionCommand"/> to get.</param>
        /// <returns>An <see cref="ISelectionCommand"/> that operates on a <see cref="LVDataGridColumnViewModel"/>.</returns>
        public static ISelectionCommand GetCommandForColumn(ShellCommandInstance command)
        {
            // A command that is not an ISelectionCommand yields null instead of a rebound command,
            // so callers must handle null.
            if (!(command.Command is ISelectionCommand selectionCommand))
            {
                return null;
            }

            // Shares the rebinding logic with the ISelectionCommand overload.
            return GetCommandForColumn(selectionCommand);
        }

        /// <summary>
        /// Generates an <see cref="ISelectionCommand"/> that follows the selection to the selected <see cref="LVDataGridColumnViewModel"/>.
        /// </summary>
        /// <param name="command">The <see cref="NationalInstruments.Controls.Shell.ISelectionCommand"/> to get.</param>
        /// <returns>An <see cref="ISelectionCommand"/> that operates on a <see cref="LVDataGridColumnViewModel"/>.</returns>
        public static ISelectionCommand GetCommandForColumn(ISelectionCommand command)
        {
            // Maps the shell selection to at most one column view model. If no column is resolved,
            // the transformed command gets an empty selection instead of the grid itself.
            return command.TransformSelection(selection =>
            {
                var selectedColumnViewModel = GetColumnViewModelFromSelection(selection);
                if (selectedColumnViewModel == null)
                {
                    return Enumerable.Empty<IViewModel>();
                }

                // Holds a single element; other selected items are dropped.
                return new[] { selectedColumnViewModel };
            }, disableUnknownShellCommands: false);
        }

        /// <summary>
        /// Generates an <see cref="ISelectionCommand"/> that follows the selected column's element selection and
        /// operates on the <see cref="LVDataGridColumnViewModel.ColumnElementModel"/>.
        /// </summary>
        /// <param name="command">The <see cref="NationalInstruments.Controls.Shell.ISelectionCommand"/> to get.</param>
        /// <returns>An <see cref="ISelectionCommand"/> that operates on a <see cref="VisualModel"/>.</returns>
        public static ISelectionCommand GetCommandForColumnElement(ShellCommandInstance command)
        {
            // A command that is not an ISelectionCommand yields null instead of a rebound command,
            // so callers must handle null.
            if (!(command.Command is ISelectionCommand selectionCommand))
            {
                return null;
            }

            // Shares the rebinding logic with the ISelectionCommand overload.
            return GetCommandForColumnElement(selectionCommand);
        }

        /// <summary>
        /// Generates an <see cref="ISelectionCommand"/> that follows the selected column's element selection and
        /// operates on the <see cref="LVDataGridColumnViewModel.ColumnElementModel"/>.
        /// </summary>
        /// <param name="command">The <see cref="NationalInstruments.Controls.Shell.ISelectionCommand"/> to get.</param>
        /// <returns>An <see cref="ISelectionCommand"/> that operates on a <see cref="VisualModel"/>.</returns>
        public static ISelectionCommand GetCommandForColumnElement(ISelectionCommand command)
        {
            // Maps the shell selection to at most one column element view model. If none is found,
            // the selection is empty.
            return command.TransformSelection(selection =>
            {
                var selectedColumnElementViewModel = GetColumnElementViewModelFromSelection(selection);
                // This is null when no grid or column is selected, when the column has no element
                // model, or when the lookup finds no view model.
                if (selectedColumnElementViewModel == null)
                {
                    return Enumerable.Empty<IViewModel>();
                }

                return new[] { selectedColumnElementViewModel };
            }, disableUnknownShellCommands: false);
        }

        /// <summary>
        /// Gets the selected <see cref="LVDataGridColumnViewModel"/> from the given selection. Returns null if the
        /// selection does not contain a <see cref="LVDataGridColumnViewModel"/>.
        /// </summary>
        /// <param name="selection">The selection to search.</param>
        /// <returns>The <see cref="LVDataGridColumnViewModel"/> if it was selected.</returns>
        public static LVDataGridColumnViewModel GetColumnViewModelFromSelection(System.Collections.Generic.IEnumerable<IViewModel> selection)
        {
            // Only the first grid view model in the selection is used; any further selected grids
            // are ignored. The result is null when no grid is selected or that grid has no
            // selected column.
            return selection.OfType<LVDataGridViewModelBase>().FirstOrDefault()?.SelectedColumnViewModel;
        }

        /// <summary>
        /// Gets the <see cref="LVDataGridColumnViewModel.ColumnElementViewModel"/> from the selection of a <see cref="LVDataGridColumnViewModel"/>.
        /// Returns null if the selection does not contain a <see cref="LVDataGridColumnViewModel"/>, or the column element is not
        /// in selection.
        /// </summary>
        /// <param name="selection">The selection to search.</param>
        /// <returns>The <see cref="LVDataGridColumnViewModel.ColumnElementViewModel"/> if it was selected.</returns>
        public static IViewModel GetColumnElementViewModelFromSelection(System.Collections.Generic.IEnumerable<IViewModel> selection)
        {
            var columnViewModel = GetColumnViewModelFromSelection(selection);
            // The null-conditional covers the case where no column is selected. The next check
            // then also rejects a column without an element model.
            var columnElementModel = columnViewModel?.ColumnElementModel;
            if (columnElementModel == null)
            {
                return null;
            }

            // By this point columnViewModel is non-null, because a null column would have left
            // columnElementModel null. The lookup result is returned as-is.
            return columnViewModel.EditControl.TryGetViewModelForModel(columnElementModel);
        }

        #endregion

        #region Add Command helper methods

        /// <summary>
        /// Converts the command to one bound to <see cref="LVDataGridColumnViewModel"/> and
        /// adds it to the context.
        /// </summary>
        /// <param name="context">The command presentation context.</param>
        /// <param name="command">The selection command to add.</param>
        /// <param name="visualFactory">The command visual factory.</param>
        public static void AddColumnCommand(ICommandPresentationContext context, ISelectionCommand command, ICommandVisualFactory visualFactory = null)
        {
            context.Add(GetCommandForColumn(command), visualFactory);
        }

        /// <summary>
        /// Adds a command instance to context, rebinding its command to work on LVDataGridColumnViewModel with the selected column.
        /// </summary>
        /// <remarks>
        /// This is useful when you need to add an <see cref="ICommandEx"/> that has an
        /// <see cref="ICommandEx.CommandParameter"/>.
        /// </remarks>
        /// <param name="context">The command presentation context.</param>
        /// <param name="command">The selection command to add.</param>
        /// <param name="visualFactory">The command visual factory.</param>
        public static void AddColumnCommand(ICommandPresentationContext context, ShellCommandInstance command, ICommandVisualFactory visualFactory = null)
        {
            // Builds a new instance so the original CommandParameter travels with the rebound
            // command. The direct cast throws InvalidCastException when command.Command is not an
            // ISelectionCommand, unlike the null return of
            // GetCommandForColumn(ShellCommandInstance).
            context.Add(new ShellCommandInstance(GetCommandForColumn((ISelectionCommand)command.Command), command.CommandParameter), visualFactory);
        }

        /// <summary>
        /// Converts the command to one bound to the Model of the <see cref="LVDataGridColumnViewModel.ColumnElementViewModel"/> and
        /// adds it to the context.
        /// </summary>
        /// <param name="context">The command presentation context.</param>
        /// <param name="command">The selection command to add.</param>
        /// <param name="visualFactory">The command visual factory.</param>
        public static void AddColumnElementCommand(ICommandPresentationContext context, ISelectionCommand command, ICommandVisualFactory visualFactory = null)
        {
            context.Add(GetCommandForColumnElement(command), visualFactory);
        }

        /// <summary>
        /// Adds a command instance to context, rebinding its command to work on the on the Model of the
        /// <see cref="LVDataGridColumnViewModel.ColumnElementViewModel"/> with the selected column.
        /// </summary>
        /// <remarks>
        /// This is useful when you need to add an <see cref="ICommandEx"/> that has an
        /// <see cref="ICommandEx.CommandParameter"/>.
        /// </remarks>
        /// <param name="context">The command presentation context.</param>
        /// <param name="command">The selection command to add.</param>
        /// <param name="visualFactory">The command visual factory.</param>
        public static void AddColumnElementCommand(ICommandPresentationContext context, ShellCommandInstance command, ICommandVisualFactory visualFactory = null)
        {
            // Builds a new instance so the original CommandParameter is kept. The direct cast
            // throws InvalidCastException when command.Command is not an ISelectionCommand.
            context.Add(new ShellCommandInstance(GetCommandForColumnElement((ISelectionCommand)command.Command), command.CommandParameter), visualFactory);
        }
        #endregion
    }
}
