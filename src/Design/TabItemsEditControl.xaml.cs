/*
 * Lets the user edit a tab control's tabs in a data grid by adding, deleting, renaming and
 * drag-reordering rows. Attach builds an LVTabControlDataModel from the selected tab control and
 * makes it the DataContext, and Detach removes its observers and clears it. SupportedLayoutSystems
 * must be set before Attach, because it is passed to the model's constructor. Each grid action is
 * forwarded to that model, and the drag helper reports its states through
 * DragBehaviorOnStateChanged.
 */
namespace NationalInstruments.Controls.Design
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using NationalInstruments.Core;
	using NationalInstruments.Composition;
	using NationalInstruments.Controls.Shell;
	using NationalInstruments.Design;
	using NationalInstruments.Shell;
	using NationalInstruments.SourceModel;

	/// <summary>
	/// Interaction logic for TabItemsEditControl.xaml
	/// </summary>
	public partial class TabItemsEditControl : ISelectionChangedObserver
	{
		// Include placeholder column in indices.
		internal const int IndexColumnIndex = 1;
		internal const int HeaderColumnIndex = 2;
		internal const int LayoutSystemColumnIndex = 3;
		internal const int DeleteColumnIndex = 4;

		private readonly DataGridDragBehavior _dragHelper;

		public TabItemsEditControl()
		{
			InitializeComponent();
			_dragHelper = new DataGridDragBehavior(EditorGrid);
			_dragHelper.StateChanged += DragBehaviorOnStateChanged;
		}

		public IReadOnlyList<LayoutSystem> SupportedLayoutSystems { get; set; }

		/// <summary>
		/// Looked up from the composition host on first use and cached only once a non-null value
		/// is found.
		/// </summary>
		private IScheduledActivityManager ScheduledActivityManager
		{
			get
			{
				if (_scheduledActivityManager == null)
				{
					_scheduledActivityManager = this.GetHost()?.GetSharedExportedValue<IScheduledActivityManager>();
				}

				return _scheduledActivityManager;
			}
		}

		private void HandleAdd(object sender, RoutedEventArgs e)
		{
			_viewModel.AddTab();

			// AddTab appends the tab, so the new tab is the last item.
			var newTab = _viewModel?.TabItems.Last();
			if (newTab != null)
			{
				BeginEditHeader(newTab);
			}
		}

		private void HandleCanDelete(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = _viewModel?.CanDeleteTab(EditorGrid.CurrentItem) ?? false;
		}

		private void HandleDelete(object sender, ExecutedRoutedEventArgs args)
		{
			_viewModel.DeleteTab(EditorGrid.CurrentItem);
		}

		private void BeginEditHeader(LVTabItemDataModel item)
		{
			EditorGrid.CurrentCell = new DataGridCellInfo(item, HeaderColumn);
			// BeginEdit is queued as a low-priority UI activity after the current cell is set, and
			// the returned task is not awaited.
			ScheduledActivityManager.RunUIActivityAsync(AsyncTaskPriority.Low, "Start edit in new cell.", () => EditorGrid?.BeginEdit()).IgnoreAwait();
		}

		private void PrepareCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
		{
			// Focuses the header text box and selects all its text, so typing replaces the old
			// header.
			var tb = e.EditingElement.FindVisualChild<ThinTextBox>();
			tb?.Focus();
			if (tb == null)
			{
				return;
			}

			tb.SelectAll();
		}

		internal void DragBehaviorOnStateChanged(object sender, DataGridDragEventArgs args)
		{
			switch (args.State)
			{
				case DataGridDragState.DragEnded:
					_viewModel.EndDrag();
					// Refreshes the grid so the rows show the order the model now holds.
					EditorGrid.Items.Refresh();
					break;
				case DataGridDragState.DragStarted:
					// Any pending cell edit is committed before the model starts the drag.
					EditorGrid.CommitEdit();
					_viewModel.StartDrag((LVTabItemDataModel)args.DraggingRow.Item);
					break;
				default:
					if (args.OverRow != null)
					{
						var overRowIndex = args.OverRow.GetIndex();
						// GetIndex returns -1 for a row not tied to an item, and those rows are
						// skipped.
						if (overRowIndex >= 0)
						{
							_viewModel.DragOver(overRowIndex);
						}
					}

					break;
			}
		}

		internal DataGridCell GetCellForTesting(int row, int column)
		{
			if (row < 0 || row > EditorGrid.Items.Count - 1)
			{
				return null;
			}

			if (column < 0 || column > EditorGrid.Columns.Count - 1)
			{
				return null;
			}

			var data = EditorGrid.Items[row];
			// If the row's container is virtualized, the row is scrolled into view and looked up
			// once more, so the result can still be null.
			if (!(EditorGrid.ItemContainerGenerator.ContainerFromIndex(row) is DataGridRow docRow))
			{
				EditorGrid.ScrollIntoView(data);
				docRow = (EditorGrid.ItemContainerGenerator.ContainerFromIndex(row) as DataGridRow);
			}

			return docRow != null ? NationalInstruments.Controls.Shell.DataGrid.GetCell(EditorGrid, docRow, column) : null;
		}

		public void Attach(IEnumerable<IViewModel> selectedItems, ICompositionHost host, DocumentEditSite site)
		{
			// Only the first LVTabControlViewModel in the selection is used. With none, the
			// current model and DataContext stay unchanged.
			var controlVM = selectedItems.FirstOrDefault(s => s is LVTabControlViewModel);
			if (controlVM != null)
			{
				_viewModel = new LVTabControlDataModel((UIModel)controlVM.Model, SupportedLayoutSystems);
				DataContext = _viewModel;
			}
		}

		public void Detach()
		{
			if (_viewModel != null)
			{
				_viewModel.RemoveObservers();
			}

			_viewModel = null;
			DataContext = null;
		}

		private NationalInstruments.Core.IScheduledActivityManager _scheduledActivityManager;
		private LVTabControlDataModel _viewModel;

		private void OnLoadingRow(object sender, DataGridRowEventArgs e)
		{
			// Stores each row's position on the row itself, so bindings can read it.
			DataGridRowProperties.SetRowIndex(e.Row, e.Row.GetIndex());
		}
	}
}
