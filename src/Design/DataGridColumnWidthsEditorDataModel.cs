using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Data model of the column widths editor: one row per column of the edited data grid, in the
    /// three forms the editor shows (fixed size, fit one column, distributed). Editing a row sets
    /// the width of its column in the grid model, one transaction per edit.
    /// </summary>
    public class DataGridColumnWidthsEditorDataModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridColumnWidthsEditorDataModel"/> class
        /// with the rows of the columns of the grid the view model shows.
        /// </summary>
        /// <param name="dataGridViewModel">The view model of the data grid to edit.</param>
        public DataGridColumnWidthsEditorDataModel(LVDataGridViewModelBase dataGridViewModel)
        {
            Model = dataGridViewModel.Model;
            var columns = Model.Columns.ToList();
            var starTotal = columns.Where(column => column.Width.UnitType == DataViewerLengthUnitType.Star).Sum(column => column.Width.Value);
            foreach (var column in columns)
            {
                var width = column.Width;
                FixedSizeColumnWidths.Add(new DataGridFixedSizeColumnWidthDataModel(column.Index, column.Header, width.Value, width.UnitType == DataViewerLengthUnitType.Auto));
                FitOneColumnWidths.Add(new DataGridFitOneColumnWidthDataModel(column.Index, column.Header, width.Value, width.UnitType == DataViewerLengthUnitType.Star));
                DistributedWidths.Add(new DataGridDistributedWidthDataModel(column.Index, column.Header, width.Value, Percentage(width, starTotal)));
            }

            foreach (var row in Rows)
            {
                row.PropertyChanged += OnRowPropertyChanged;
            }
        }

        /// <summary>Gets the data grid model being edited.</summary>
        public LVDataGridModelBase Model { get; }

        /// <summary>Gets the rows of the columns as fixed widths in pixels, or automatic.</summary>
        public ObservableCollection<DataGridFixedSizeColumnWidthDataModel> FixedSizeColumnWidths { get; } = new ObservableCollection<DataGridFixedSizeColumnWidthDataModel>();

        /// <summary>Gets the rows of the columns as fixed widths in pixels, one of them fitted to the rest of the grid.</summary>
        public ObservableCollection<DataGridFitOneColumnWidthDataModel> FitOneColumnWidths { get; } = new ObservableCollection<DataGridFitOneColumnWidthDataModel>();

        /// <summary>Gets the rows of the columns as shares of the grid's width.</summary>
        public ObservableCollection<DataGridDistributedWidthDataModel> DistributedWidths { get; } = new ObservableCollection<DataGridDistributedWidthDataModel>();

        private IEnumerable<DataGridWidthBaseDataModel> Rows =>
            FixedSizeColumnWidths.Cast<DataGridWidthBaseDataModel>().Concat(FitOneColumnWidths).Concat(DistributedWidths);

        /// <summary>
        /// Makes the column of the row given (a fixed size row), or every column when none is
        /// given, size itself to its content.
        /// </summary>
        /// <param name="parameter">The row whose auto size button was pressed, or null.</param>
        /// <returns>A completed task: the widths are set at once.</returns>
        public Task HandleAutoSizeAsync(object parameter)
        {
            var rows = parameter is DataGridFixedSizeColumnWidthDataModel row ? new[] { row } : FixedSizeColumnWidths.ToArray();
            foreach (var fixedSizeRow in rows)
            {
                fixedSizeRow.IsAuto = true;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Stops following the edits of the rows; the editor is closed.
        /// </summary>
        public void DetachCommandVisual()
        {
            foreach (var row in Rows)
            {
                row.PropertyChanged -= OnRowPropertyChanged;
            }
        }

        private void OnRowPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var row = (DataGridWidthBaseDataModel)sender;
            var column = Model.Columns.FirstOrDefault(c => c.Index == row.Index);
            if (column == null)
            {
                return;
            }

            using (var transaction = Model.TransactionManager.BeginTransaction("Set column width", TransactionPurpose.User))
            {
                switch (row)
                {
                    case DataGridFixedSizeColumnWidthDataModel fixedSizeRow:
                        column.Width = new DataViewerLength(fixedSizeRow.Value, fixedSizeRow.IsAuto ? DataViewerLengthUnitType.Auto : DataViewerLengthUnitType.Pixel);
                        break;
                    case DataGridFitOneColumnWidthDataModel fitRow:
                        if (fitRow.IsFit)
                        {
                            // Only one column is fitted: any other fitted column goes back to its pixel width.
                            foreach (var other in FitOneColumnWidths.Where(r => r != fitRow && r.IsFit))
                            {
                                other.PropertyChanged -= OnRowPropertyChanged;
                                other.IsFit = false;
                                other.PropertyChanged += OnRowPropertyChanged;
                                var otherColumn = Model.Columns.FirstOrDefault(c => c.Index == other.Index);
                                if (otherColumn != null)
                                {
                                    otherColumn.Width = new DataViewerLength(other.Value, DataViewerLengthUnitType.Pixel);
                                }
                            }
                        }
                        column.Width = new DataViewerLength(fitRow.IsFit ? 1 : fitRow.Value, fitRow.IsFit ? DataViewerLengthUnitType.Star : DataViewerLengthUnitType.Pixel);
                        break;
                    case DataGridDistributedWidthDataModel distributedRow:
                        column.Width = new DataViewerLength(distributedRow.Value, DataViewerLengthUnitType.Star);
                        var total = DistributedWidths.Sum(r => r.Value);
                        foreach (var share in DistributedWidths)
                        {
                            share.Percentage = Percentage(new DataViewerLength(share.Value, DataViewerLengthUnitType.Star), total);
                        }
                        break;
                }
                transaction.Commit();
            }
        }

        /// <summary>The share of a star width in the star total, as a whole percentage; empty for other widths or no total.</summary>
        private static string Percentage(DataViewerLength width, double starTotal) =>
            width.UnitType == DataViewerLengthUnitType.Star && starTotal > 0
                ? (width.Value / starTotal).ToString("P0", CultureInfo.CurrentCulture)
                : string.Empty;
    }
}
