// Stands in for the host's shell controls: the editor's look of the plain WPF controls that the
// editor dialogs name in their XAML.
namespace NationalInstruments.Controls.Shell
{
    /// <summary>A button of the editor.</summary>
    public class ShellButton : System.Windows.Controls.Button
    {
    }

    /// <summary>A check box of the editor.</summary>
    public class ShellCheckBox : System.Windows.Controls.CheckBox
    {
    }

    /// <summary>A text box of the editor with a thin border.</summary>
    public class ThinTextBox : System.Windows.Controls.TextBox
    {
    }

    /// <summary>The editor's data grid, with a helper that finds a cell of a row.</summary>
    public class DataGrid : System.Windows.Controls.DataGrid
    {
        /// <summary>The cell of the row at the column index, or null when the row has no such cell (yet).</summary>
        public static System.Windows.Controls.DataGridCell GetCell(System.Windows.Controls.DataGrid grid, System.Windows.Controls.DataGridRow row, int column)
        {
            if (grid == null || row == null || column < 0 || column >= grid.Columns.Count)
            {
                return null;
            }

            return grid.Columns[column].GetCellContent(row)?.Parent as System.Windows.Controls.DataGridCell;
        }
    }

    /// <summary>The data grid of the editor's dialogs and configuration pane.</summary>
    public class ShellDataGrid : DataGrid
    {
    }
}

namespace NationalInstruments.Controls.Shell
{
    /// <summary>The shell's editor of a status indicator column's values (the configuration pane shows it).</summary>
    public class StatusIndicatorValuesControl : System.Windows.Controls.UserControl
    {
    }
}
