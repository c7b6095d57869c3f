using System.Linq;
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.Example;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.Shell;
using Xunit;

namespace NationalInstruments.Controls.Tests
{
    /// <summary>
    /// The data grid column commands as they act on the selected columns (the selection the grid's
    /// commands are rebound to): whether the columns are read-only. (The grid itself, the column's
    /// view, its header, type and data type pickers need WPF to run; a status indicator cannot be a
    /// column's cell control here, see the report.)
    /// </summary>
    public class DataGridColumnEditorTests
    {
        private static LVDataGridColumnModel Column(bool isReadOnly = false)
        {
            var column = LVDataGridColumnModel.Create(ElementCreateInfo.ForNew);
            column.IsReadOnly = isReadOnly;
            return column;
        }

        private static IViewModel[] Selection(params LVDataGridColumnModel[] columns) =>
            columns.Select(column => (IViewModel)new LVDataGridColumnViewModel(column)).ToArray();

        [Theory]
        [InlineData(true, "on on")]
        [InlineData(false, "off off")]
        [InlineData(null, "off on")] // no new state (mixed): nothing changes
        public void ColumnIsReadOnlyCommand_SetsTheSelectedColumnsReadOnly(bool? isChecked, string readOnly)
        {
            Program.CreateHost();
            var columns = new[] { Column(), Column(isReadOnly: true) };

            DataGridCommands.ColumnIsReadOnlyCommand.Execute(new CheckableCommandParameter { IsChecked = isChecked }, Selection(columns), null, null);

            Assert.Equal(readOnly, string.Join(" ", columns.Select(column => column.IsReadOnly ? "on" : "off")));
        }

        [Theory]
        [InlineData("", false, null)] // no column selected: disabled
        [InlineData("on on", true, true)]
        [InlineData("off off", true, false)]
        [InlineData("on off", true, null)] // mixed
        public void ColumnIsReadOnlyCommand_ShowsTheSelectedColumnsState(string readOnly, bool enabled, bool? isChecked)
        {
            Program.CreateHost();
            var columns = readOnly.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(state => Column(isReadOnly: state == "on")).ToArray();
            var parameter = new CheckableCommandParameter { IsChecked = false };

            Assert.Equal(enabled, DataGridCommands.ColumnIsReadOnlyCommand.CanExecute(parameter, Selection(columns), null, null));
            Assert.Equal(isChecked, parameter.IsChecked);
        }
    }
}
