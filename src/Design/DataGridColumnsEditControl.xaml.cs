using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.Shell;
using DataGrid = NationalInstruments.Controls.Shell.DataGrid;
using Keyboard = System.Windows.Input.Keyboard;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Provides UI for editing the columns of a straight DataGrid.
    /// </summary>
    public partial class DataGridColumnsEditControl : UserControl, ISelectionChangedObserver
    {
        private readonly DataGridDragBehavior _dragHelper;
        private IScheduledActivityManager _scheduledActivityManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridColumnsEditControl"/> class.
        /// </summary>
        public DataGridColumnsEditControl()
        {
            InitializeComponent();
            // Delete goes through a command binding so that HandleCanDelete can disable it.
            CommandBindings.Add(new CommandBinding(DataGridDeleteColumn.DeleteRow, HandleDelete, HandleCanDelete));
            _dragHelper = new DataGridDragBehavior(_dataGrid);
            _dragHelper.StateChanged += DragBehaviorOnStateChanged;
            _dataGrid.GotKeyboardFocus += DataGridOnGotKeyboardFocus;
            PreviewKeyDown += OnPreviewKeyDown;
        }

        /// <summary>
        /// Gets or sets the list of available column types.
        /// </summary>
        public IReadOnlyList<DataGridColumnType> ColumnTypes { get; set; }

        /// <summary>
        /// Resolved from the host on first use and cached. While no host is found it stays null,
        /// and the lookup is tried again on the next access.
        /// </summary>
        private IScheduledActivityManager ScheduledActivityManager
        {
            get
            {
                if (_scheduledActivityManager is null)
                {
                    var host = this.GetHost();
                    _scheduledActivityManager = host?.GetSharedExportedValue<IScheduledActivityManager>();
                }

                return _scheduledActivityManager;
            }
        }

        private void HandleCanDelete(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                // Deleting is allowed only while more than one column remains, so the grid always
                // keeps at least one. With no view model, CanExecute keeps its default of false.
                e.CanExecute = ViewModel.Columns.Count > 1;
            }
        }

        private void HandleDelete(object sender, ExecutedRoutedEventArgs args)
        {
            // Deletes the selected row only. With no selection this does nothing.
            if (_dataGrid.SelectedItem != null)
            {
                ViewModel.DeleteColumnCommand.Execute(_dataGrid.SelectedItem);
            }
        }

        private void DragBehaviorOnStateChanged(object sender, DataGridDragEventArgs args)
        {
            // Start records the dragged column, End finishes the drag, and every other state
            // reports the row under the pointer.
            if (args.State == DataGridDragState.End)
            {
                ViewModel.EndDrag();
            }
            else if (args.State == DataGridDragState.Start)
            {
                ViewModel.StartDrag((DataGridColumnDataModel)args.DraggingRow.Item);
            }
            else
            {
                if (args.OverRow != null)
                {
                    var index = args.OverRow.GetIndex();
                    // Negative indexes are ignored, so only rows with a valid position are passed
                    // on as drag targets.
                    if (index >= 0)
                    {
                        ViewModel.DragOver(index);
                    }
                }
            }
        }

        private void DataGridOnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs args)
        {
            // When an editable cell gets keyboard focus, focus moves on to the next focusable
            // element. Read-only cells keep focus.
            if (args.NewFocus is DataGridCell cell && !cell.IsReadOnly)
            {
                cell.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                Keyboard.Focus(null);
                // to make sure the change is recorded (LostFocus doesn't get fired)
                ViewModel.UpdateHeader(_dataGrid.SelectedItem);
            }
        }

        /// <summary>
        /// Gets or sets the view model bound to this control.
        /// </summary>
        public DataGridColumnsEditorDataModel ViewModel { get; set; }

        private void HandleAdd(object sender, RoutedEventArgs e)
        {
            AddItem();
            // Relies on AddColumnCommand appending the new column at the end of Columns.
            var newColumn = ViewModel.Columns.Last();
            BeginEdit(newColumn);
        }

        private void BeginEdit(DataGridColumnDataModel item)
        {
            _dataGrid.ScrollIntoView(item);
            _dataGrid.SelectedItem = item;
            // Editing starts in a later high-priority UI activity. The row for the new item may
            // not be generated yet at this point, and a missing row leaves cell null, which is
            // skipped.
            ScheduledActivityManager.RunUIActivityAsync(AsyncTaskPriority.High, "Start edit in new cell.", () =>
                {
                    // Clearing the current cell is necessary so the newly created cell will know to edit (because this is a template column).
                    // See https://social.msdn.microsoft.com/Forums/vstudio/en-US/5cdb1e4d-8394-4bc0-a0e4-deebcdb55704/datagrid-firing-editingstarted-event-twice?forum=wpf
                    if (_dataGrid is null)
                        return;
                    // Index 2 must name the same column as the GetCell call below.
                    _dataGrid.CurrentCell = new DataGridCellInfo(_dataGrid.SelectedItem, _dataGrid.Columns[2]);
                    var row = _dataGrid.ItemContainerGenerator.ContainerFromItem(_dataGrid.SelectedItem) as DataGridRow;
                    var cell = NationalInstruments.Controls.Shell.DataGrid.GetCell(_dataGrid, row, 2);
                    cell?.Focus();
                }).IgnoreAwait();
        }

        private void AddItem()
        {
            ViewModel.AddColumnCommand.Execute(null);
        }

        /// <summary>
        /// See <see cref="ISelectionChangedObserver.Attach"/>.
        /// </summary>
        /// <param name="selectedItems">The set of current selected items.</param>
        /// <param name="host">The composition host.</param>
        /// <param name="site">The document edit site for the active document.</param>
        public void Attach(IEnumerable<IViewModel> selectedItems, ICompositionHost host, DocumentEditSite site)
        {
            // A selection without a data grid view model leaves the previous ViewModel and
            // DataContext in place.
            var dataGridViewModel = selectedItems.OfType<LVDataGridViewModelBase>().FirstOrDefault();
            if (dataGridViewModel != null)
            {
                // ColumnTypes must already be set; the visual factory assigns it before attaching.
                ViewModel = new DataGridColumnsEditorDataModel(dataGridViewModel.Model, ColumnTypes)
                {
                    ImmediateUpdate = true
                };
                DataContext = ViewModel;
            }
        }

        /// <summary>
        /// See <see cref="ISelectionChangedObserver.Detach"/>.
        /// </summary>
        public void Detach()
        {
            // Observers are removed before the model is dropped, so it stops receiving changes
            // from the grid model.
            ViewModel?.RemoveObservers();
            ViewModel = null;
            DataContext = null;
        }

        /// <summary>
        /// Returns the size that this element should use to arrange its child elements.
        /// </summary>
        /// <param name="arrangeBounds">The final area available; its width is applied to the data grid.</param>
        /// <returns>The size that this element uses to arrange child elements.</returns>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // Pins the grid to the width the pane arranges, so its width follows the pane rather
            // than its content.
            _dataGrid.Width = arrangeBounds.Width;

            return base.ArrangeOverride(arrangeBounds);
        }
    }
}
