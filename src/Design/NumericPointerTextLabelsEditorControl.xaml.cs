using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.Restricted;
using NationalInstruments.Shell;
using static NationalInstruments.EnumerableHelper;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Control that shows a grid with values and text labels for the edges of the custom range of a numeric pointer or display.
    /// </summary>
    public partial class NumericPointerTextLabelsEditorControl : UserControl, ISelectionChangedObserver, IDataGridEditControlInteractorTarget
    {
        /// <summary>
        /// Handles key interactions and starting cell edits for the grid.
        /// </summary>
        private readonly DataGridEditControlInteractor _dataGridInteractor;

        /// <summary>
        /// Gets the DataModel.
        /// </summary>
        public NumericPointerTextLabelsEditorDataModel ViewModel { get; set; }
        
        /// <summary>
        /// Initializes a new instance of the NumericPointerTextLabelsEditorControl class.
        /// </summary>
        public NumericPointerTextLabelsEditorControl()
        {
            InitializeComponent();
            // DeleteRow is bound here so that its availability follows HandleCanDelete.
            CommandBindings.Add(new CommandBinding(NationalInstruments.Controls.Shell.DataGridDeleteColumn.DeleteRow, HandleDelete, HandleCanDelete));
            _dataGridInteractor = new DataGridEditControlInteractor(this);
        }

        /// <summary>
        /// This method is called when the selection changes.
        /// </summary>
        /// <param name="selectedItems">Selected IViewModel</param>
        /// <param name="host">Composition Host</param>
        /// <param name="site">DocumentEditSite</param>
        public void Attach(IEnumerable<IViewModel> selectedItems, ICompositionHost host, DocumentEditSite site)
        {
            // Only the first numeric pointer in the selection is edited. If there is none, the
            // previous ViewModel and DataContext are kept.
            var numericPointerViewModel = selectedItems.FirstOrDefault(n => n is NumericPointerViewModel);
            if (numericPointerViewModel != null)
            {
                ViewModel = new NumericPointerTextLabelsEditorDataModel((NumericPointerViewModel)numericPointerViewModel);
                DataContext = ViewModel;
            }
        }

        /// <summary>
        /// Called when Contol loses selection, will remove the ViewModel object from the visual tree
        /// to allow it for garbage collection.
        /// </summary>
        public void Detach()
        {
            if (ViewModel != null)
            {
                // Stops the data model observing the pointer before both references are cleared.
                ViewModel.RemoveObservers();
            }

            DataContext = null;
            ViewModel = null;
        }

        /// <summary>
        /// Called when it is time to process the arrangement of this element and its ancestors.
        /// </summary>
        /// <param name="arrangeBounds">The measured arrangement bounds.</param>
        /// <returns>The new size of the element.</returns>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // Sizes the grid to the width it is given, so it fills the pane rather than sizing to
            // its content.
            _dataGrid.Width = arrangeBounds.Width;
            return base.ArrangeOverride(arrangeBounds);
        }

        /// <summary>
        /// This method is called whenever the window detects a key up event.
        /// </summary>
        /// <param name="e">KeyEventArgs object</param>
        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            _dataGridInteractor.ExecuteKeyUpInteraction(e);
        }

        /// <summary>
        /// This method is called whenever the window detects a key down event.
        /// </summary>
        /// <param name="e">KeyEventArgs object</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Base handling runs first, then the grid interactor.
            base.OnPreviewKeyDown(e);
            _dataGridInteractor.ExecuteKeyDownInteraction(e);
        }

        /// <summary>
        /// Returns the DataGridCell found at the given row and column
        /// This method is only to be used for unit testing.
        /// </summary>
        /// <param name="row">row number to focus.</param>
        /// <param name="column">column number to focus.</param>
        /// <returns>cell at the focused position</returns>
        internal DataGridCell GetCellForTesting(int row, int column)
        {
            // Out-of-range row or column indices return null instead of throwing.
            if (row < 0 || row > _dataGrid.Items.Count - 1)
            {
                return null;
            }

            if (column < 0 || column > _dataGrid.Columns.Count - 1)
            {
                return null;
            }

            var dataGridItem = _dataGrid.Items[row];
            // Rows outside the view may not have a container yet. In that case the row is scrolled
            // into view and the lookup is tried once more.
            var dataGridRow = _dataGrid.ItemContainerGenerator.ContainerFromIndex(row) as DataGridRow;
            if (!(dataGridRow is null))
            {
                return NationalInstruments.Controls.Shell.DataGrid.GetCell((NationalInstruments.Controls.Shell.DataGrid)_dataGrid, dataGridRow, column);
            }

            _dataGrid.ScrollIntoView(dataGridItem);
            dataGridRow = _dataGrid.ItemContainerGenerator.ContainerFromIndex(row) as DataGridRow;
            return dataGridRow is null
                ? null
                : NationalInstruments.Controls.Shell.DataGrid.GetCell((NationalInstruments.Controls.Shell.DataGrid)_dataGrid, dataGridRow, column);
        }

        private void HandleCanDelete(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                // Deleting is allowed only while more than two items exist, so at least two rows
                // always remain. With no ViewModel, CanExecute stays false.
                e.CanExecute = ViewModel.EditableLabelInfoItems.Count > 2;
            }
        }

        private void HandleDelete(object sender, ExecutedRoutedEventArgs args)
        {
            if (_dataGrid.SelectedItem != null)
            {
                // ViewModel is not checked here because HandleCanDelete already blocks the command
                // when it is null.
                ViewModel.DeleteItem(_dataGrid.SelectedItem);
            }
        }

        private void HandleAdd(object sender, RoutedEventArgs e)
        {
            var item = GetOrAddItem();
            // Column 1 is the value column (label is 0), so editing starts on the value.
            _dataGridInteractor.BeginEdit(item, 1);
        }

        /// <summary>
        /// Returns the row to edit, in this order: add one to an empty list, else reuse the first
        /// row with an empty label, else the last row when no more can be added, else add a new
        /// row.
        /// </summary>
        private CustomDivision GetOrAddItem()
        {
            if (!ViewModel.EditableLabelInfoItems.Any())
            {
                ViewModel.AddItemCommand.Execute(null);
                // Each newly added item is validated right after it is added.
                ViewModel.ValidateData();
                return ViewModel.EditableLabelInfoItems.Last();
            }
            else
            {
                CustomDivision retVal;
                var lastItemIndex = ViewModel.EditableLabelInfoItems.Count - 1;
                var emptyItemIndex = ViewModel.EditableLabelInfoItems.IndexOf(i => string.IsNullOrEmpty(i.LabelPresenter.ToString()));
                if (emptyItemIndex >= 0)
                {
                    retVal = ViewModel.EditableLabelInfoItems[emptyItemIndex];
                }
                else if (!ViewModel.CanAddMoreItems(lastItemIndex))
                {
                    retVal = ViewModel.EditableLabelInfoItems[lastItemIndex];
                }
                else
                {
                    ViewModel.AddItemCommand.Execute(null);
                    ViewModel.ValidateData();
                    retVal = ViewModel.EditableLabelInfoItems.Last();
                }

                return retVal;
            }
        }

        private void DataGridSetupSortDescriptions(object sender, ValueChangingEventArgs<System.Collections.IEnumerable> e)
        {
            var listCollectionView = e.NewValue as ListCollectionView;
            // Applies the view model's value sorting to each new collection view the grid
            // receives.
            listCollectionView?.SortDescriptions.AddRange(ViewModel.ValueSortDescriptions);
        }

        #region IDataGridEditControlInteractorTarget

        NationalInstruments.Controls.Shell.ShellDataGrid IDataGridEditControlInteractorTarget.DataGrid => _dataGrid;

        IEnumerable<object> IDataGridEditControlInteractorTarget.EditableItems => ViewModel.EditableLabelInfoItems;

        /// <summary>
        /// Editing targets the value column, matching HandleAdd.
        /// </summary>
        Tuple<object, int> IDataGridEditControlInteractorTarget.GetEditableItem()
            => new(GetOrAddItem(), 1);

        #endregion IDataGridEditControlInteractorTarget
    }
}
