// Stands in for the host's selection-bound editors: an editor control of the configuration pane is
// attached to the selection it edits and detached when the selection changes; a data grid editor
// hands its grid to an interactor that starts and ends cell edits from the keyboard.
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;

namespace NationalInstruments.Shell
{
    /// <summary>An editor that follows the selection.</summary>
    public interface ISelectionChangedObserver
    {
        void Attach(IEnumerable<IViewModel> selectedItems, ICompositionHost host, DocumentEditSite site);

        void Detach();
    }

    /// <summary>A data grid editor whose cells the interactor edits.</summary>
    public interface IDataGridEditControlInteractorTarget
    {
        ShellDataGrid DataGrid { get; }

        IEnumerable<object> EditableItems { get; }

        /// <summary>The item and column index a new edit starts in.</summary>
        Tuple<object, int> GetEditableItem();
    }

    /// <summary>Starts, commits and cancels the cell edits of the target's grid.</summary>
    public class DataGridEditControlInteractor
    {
        private readonly IDataGridEditControlInteractorTarget _target;

        public DataGridEditControlInteractor(IDataGridEditControlInteractorTarget target)
        {
            _target = target;
        }

        /// <summary>Makes the cell of the item at the column current and starts editing it.</summary>
        public void BeginEdit(object item, int column)
        {
            var grid = _target.DataGrid;
            if (item == null || column < 0 || column >= grid.Columns.Count)
            {
                return;
            }

            grid.ScrollIntoView(item);
            grid.SelectedItem = item;
            grid.CurrentCell = new DataGridCellInfo(item, grid.Columns[column]);
            grid.BeginEdit();
        }

        /// <summary>Enter commits the edit of the row; Escape cancels it; Insert starts editing the target's next editable item.</summary>
        public void ExecuteKeyDownInteraction(KeyEventArgs e)
        {
            var grid = _target.DataGrid;
            switch (e.Key)
            {
                case Key.Enter:
                    grid.CommitEdit(DataGridEditingUnit.Row, true);
                    break;
                case Key.Escape:
                    grid.CancelEdit(DataGridEditingUnit.Row);
                    break;
                case Key.Insert:
                    var editable = _target.GetEditableItem();
                    BeginEdit(editable.Item1, editable.Item2);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>Key releases start nothing.</summary>
        public void ExecuteKeyUpInteraction(KeyEventArgs e)
        {
        }
    }
}

namespace NationalInstruments.Controls.Shell
{
    /// <summary>The delete column of the editor's data grids: its command deletes the row.</summary>
    public static class DataGridDeleteColumn
    {
        public static readonly RoutedCommand DeleteRow = new RoutedCommand("DeleteRow", typeof(DataGridDeleteColumn));
    }
}
