/*
 * Keeps an editable list of column data models in step with a data grid model, so a designer UI
 * can add, delete, rename, retype and drag-reorder columns. The list is built lazily from the
 * model's columns, and each entry's PropertyChanged and the list's CollectionChanged push edits
 * back into the model inside transactions. Every structural edit also switches off the grid's
 * adapt-to-diagram-type setting. The class observes the model and discards its cached list when
 * the model's Type changes; RemoveObservers undoes the registrations. Drag reordering must run
 * StartDrag, then any number of DragOver calls, then EndDrag, all within one interactive
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using NationalInstruments.Core;
using NationalInstruments.Controls;
using NationalInstruments.SourceModel;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Shell;

namespace NationalInstruments.Controls.Design
{
  /// <summary>
  /// Provides a data model for the data grid columns editor
  /// </summary>
  public class DataGridColumnsEditorDataModel : INotifyPropertyChanged, IModelObserver
  {
    private ICommand _deleteColumnCommand;
    private ICommand _addColumnCommand;

    /// <summary>
    /// Built on first read of Columns; reset to null when the model's Type changes so the next read
    /// rebuilds it from the model.
    /// </summary>
    private ObservableCollection<DataGridColumnDataModel> _columns;
    /// <summary>
    /// Selected column index; -1 means nothing is selected yet.
    /// </summary>
    private int _currentIndex = -1;
    /// <summary>
    /// Non-null only between StartDrag and EndDrag, which is how UpdateModelElements tells a drag
    /// is in progress.
    /// </summary>
    private InteractiveTransactionHelper _transactionHelper;
    private DataGridColumnDataModel _draggingItem;

    /// <summary>
    /// Creates a new instance of DataGridColumnsEditorDataModel class.
    /// </summary>
    /// <param name="source">Source of the Data Model</param>
    /// <param name="columnTypes">List of types</param>
    public DataGridColumnsEditorDataModel(UIModel source, IReadOnlyList<DataGridColumnType> columnTypes)
    {
      // If source is not an LVDataGridModelBase, Model stays null and Columns then returns null.
      Model = source as LVDataGridModelBase;
      ColumnTypes = columnTypes;
      // Registers for model notifications so ModelPropertyChanged can drop a stale column list;
      // RemoveObservers undoes this.
      source.GetModelNotificationManager().AddObserver(source, this);
    }

    private void ColumnsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // Selects the first column once the list has items; the field is set directly, so no
      // CurrentElementIndex change is raised here.
      if (_currentIndex == -1 && Columns.Count > 0)
      {
        _currentIndex = 0;
      }

      // Update the model elements only on the move action since other actions like 
      // remove or insert handle it automatically
      if (e.NewItems != null && e.Action == NotifyCollectionChangedAction.Move && ImmediateUpdate)
      {
        // Add and remove paths update the model themselves, so only a Move needs the whole column
        // order and headers written back.
        UpdateModelElements();
      }
    }

    /// <summary>
    /// Runs for any property change on any column, whatever ImmediateUpdate is, so edits to single
    /// columns always reach the model.
    /// </summary>
    private void OnColumnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
      DataGridColumnDataModel datamodel = sender as DataGridColumnDataModel;
      if (datamodel != null)
      {
        using (IActiveTransaction transaction = datamodel.ColumnModel.TransactionManager.BeginTransaction("Update column from data model", TransactionPurpose.User))
        {
            // Update the DataGridColumn model via direct set of property to be independent of ImmediateUpdate to be able to use the
            // DataGridColumnEditor to edit column of already existing Xcontrol
            datamodel.SetColumnType(datamodel.ColumnType);
            datamodel.ColumnModel.Header = datamodel.Header;
            // Called after the type and header are set, so the grid's data type is rebuilt from
            // the updated columns.
            Model.RegenerateDataType();
            TurnOffAdaptToType();
            transaction.Commit();
        }
      }
    }

    /// <summary>
    /// Gets Observable collection of DataGridColumns.
    /// </summary>
    public ObservableCollection<DataGridColumnDataModel> Columns
    {
      get
      {
        if (_columns == null && Model != null)
        {
          // One data model per model column, in model order; each is subscribed so later edits
          // flow back to the model.
          _columns = new ObservableCollection<DataGridColumnDataModel>();
          foreach (LVDataGridColumnModel columnModel in Model.Columns)
          {
            DataGridColumnDataModel dataModel = new DataGridColumnDataModel(columnModel, ColumnTypes);
            _columns.Add(dataModel);
            dataModel.PropertyChanged += OnColumnPropertyChanged;
          }
          // Subscribed after filling, so the initial Adds do not run ColumnsCollectionChanged.
          Columns.CollectionChanged += ColumnsCollectionChanged;
        }

        return _columns;
      }
    }

    /// <summary>
    /// Gets the transaction manager of the model
    /// </summary>
    public ITransactionManager TransactionManager
    {
      get
      {
        return Model.TransactionManager;
      }
    }

    /// <summary>
    /// Current selected Column
    /// </summary>
    public int CurrentElementIndex
    {
      get
      {
        return _currentIndex;
      }
      set
      {
        // Raises a change only when the value really differs.
        if (_currentIndex != value)
        {
          _currentIndex = value;
          RaisePropertyChanged(nameof(CurrentElementIndex));
        }
      }
    }

    /// <summary>
    /// When true, reordering the list and UpdateHeader write to the model at once; per-column
    /// property edits do not depend on it.
    /// </summary>
    public bool ImmediateUpdate { get; set; }

    /// <summary>
    /// Get the list of columns type supported by the editor
    /// </summary>
    public IReadOnlyList<DataGridColumnType> ColumnTypes { get; private set; }

    /// <summary>
    /// Updates the Column header
    /// </summary>
    public void UpdateHeader(object selection)
    {
      // Does nothing unless ImmediateUpdate is set; otherwise every header is copied in a single
      // undoable transaction.
      if (ImmediateUpdate)
      {
        using (IActiveTransaction transaction = TransactionManager.BeginTransaction("Update Data Grid Column Header", TransactionPurpose.User))
        {
          foreach (DataGridColumnDataModel dataColumn in Columns)
          {
            dataColumn.ColumnModel.Header = dataColumn.Header;
          }
          transaction.Commit();
        }
      }
    }

    #region Commands

    /// <summary>
    /// Bindable Add column command
    /// </summary>
    public ICommand AddColumnCommand
    {
      get
      {
        if (_addColumnCommand == null)
        {
          _addColumnCommand = new RelayCommand(_ => this.AddColumn());
        }

        return _addColumnCommand;
      }
    }

    /// <summary>
    /// Adds a column to the end of the list of columns
    /// </summary>
    private void AddColumn()
    {
      // The new column is appended: its Index equals the current count and it takes the first
      // column type.
      DataGridColumnDataModel newColumn = GetNextColumn(Columns);
      // This Add is not a Move, so ColumnsCollectionChanged does not write the order back; the
      // insert below does the model update.
      Columns.Add(newColumn);
      CurrentElementIndex = Columns.Count - 1;
      // Subscribed after the Add so edits to the new column reach the model.
      newColumn.PropertyChanged += OnColumnPropertyChanged;

      using (IActiveTransaction transaction = TransactionManager.BeginTransaction("Add column", TransactionPurpose.User))
      {
        Model.InsertColumn(newColumn.ColumnModel, newColumn.ColumnModel.Index);
        TurnOffAdaptToType();
        transaction.Commit();
      }
    }

    /// <summary>
    /// Bindable Delete column command
    /// </summary>
    public ICommand DeleteColumnCommand
    {
      get
      {
        return _deleteColumnCommand ??
          (_deleteColumnCommand = new RelayCommand(DeleteColumn, CanDeleteColumn));
      }
    }

    private bool CanDeleteColumn(object selection)
    {
      // Keeps at least one column; with a single column, delete is disabled.
      return Columns.Count > 1;
    }

    /// <summary>
    /// Deletes the specified element and updated the model
    /// </summary>
    /// <param name="selection">Element to be deleted</param>
    private void DeleteColumn(object selection)
    {
      DataGridColumnDataModel columnToBeDeleted = (DataGridColumnDataModel)selection;
      // The list index is used as the model index, so the list and Model.Columns must be in the
      // same order.
      int oldDataIndex = Columns.IndexOf(columnToBeDeleted);
      columnToBeDeleted.PropertyChanged -= OnColumnPropertyChanged;
      Columns.RemoveAt(oldDataIndex);
            bool isLast = Columns.Count == oldDataIndex;
            // Keeps the selection at the same position, or moves it to the new last item when the
            // last was removed; with three columns, deleting index 2 leaves two and selects 1,
            // while deleting index 0 selects the new index 0.
            CurrentElementIndex = isLast ? Columns.Count - 1 : oldDataIndex;

            using (IActiveTransaction transaction = TransactionManager.BeginTransaction("Remove column", TransactionPurpose.User))
            {
                Model.RemoveColumn(oldDataIndex);
                TurnOffAdaptToType();
                transaction.Commit();
            }
    }

        #endregion

        public void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
        {
            // For some cases(like Copy-Paste of data grid) AdaptToDiagramType will cause columns to update on our own therefore we need to kill current list
            // This will happen only when columns list is alive which means user is in edit state
            if (propertyName == nameof(VisualModel.Type))
            {
                // Listeners are removed before the list is dropped so the old data models no
                // longer write to the model.
                RemoveColumnListeners();

                _columns = null;
                // Tells bindings to read Columns again, which rebuilds the list from the current
                // model columns.
                RaisePropertyChanged(nameof(Columns));
            }
        }

        public void ComponentAdded(Element owner, Element newComponent, int insertedAtIndex, TransactionItem transactionItem)
        {
        }

        public void ComponentRemoved(Element owner, Element oldComponent, TransactionItem transactionItem)
        {
        }

        /// <summary>
        /// Always returns true.
        /// </summary>
        public virtual bool ModelDetached(Element modelElement)
        {
            return true;
        }

        #region Transaction functions
        private void UpdateModelElements()
        {
            ITransactionManager transactionManager = TransactionManager;

            // Inside a drag the writes use UndoRedo purpose so they belong to the interactive
            // Reorder transaction instead of standing as separate user steps.
            TransactionPurpose purpose = TransactionPurpose.User;
            if (_transactionHelper != null)
            {
                purpose = TransactionPurpose.UndoRedo;
            }

            using (IActiveTransaction updateTransaction = transactionManager.BeginTransaction("Update Data Grid Columns", purpose))
            {
                #region Rename
                using (IActiveTransaction renameTransaction = transactionManager.BeginTransaction("Rename Data Grid Columns", purpose))
                {
                    foreach (DataGridColumnDataModel dataColumn in this.Columns)
                    {
                        dataColumn.ColumnModel.Header = dataColumn.Header;
                    }

                    renameTransaction.Commit();
                }
                #endregion

                #region Reorder
                using (IActiveTransaction reorderTransaction = transactionManager.BeginTransaction("Reorder Data Grid Columns", purpose))
                {
                    int newIndex = 0;
                    foreach (DataGridColumnDataModel dataColumn in this.Columns)
                    {
                        // Moves each model column, in list order, to its list position; for a list
                        // C,A,B over model A,B,C, C is moved from 2 to 0 first, then A and B go to
                        // positions 1 and 2.
                        Model.MoveColumn(dataColumn.ColumnModel.Index, newIndex);
                        newIndex++;
                    }

                    reorderTransaction.Commit();
                }
                #endregion

                updateTransaction.Commit();
            }
        }

        private void TurnOffAdaptToType()
        {
            IPanelBindable callSelectionBindable = Model.ToBindable();
            // Only acts when adapt-to-diagram-type is on for the default bindable property.
            if (callSelectionBindable.GetAdaptToDiagramType(callSelectionBindable.DefaultBindableProperty))
            {
                using (IActiveTransaction transaction = TransactionManager.BeginTransactionIfNecessary("Change auto adapt", TransactionPurpose.UndoRedo))
                {
                    callSelectionBindable.SetAdaptToDiagramTypeOnRoot(false);

                    // When no new transaction was begun there is nothing to commit here, so the
                    // change stays in whatever transaction is already open.
                    if (transaction == null)
                    {
                        return;
                    }

                    transaction.Commit();
                }
            }
        }
        #endregion

        public LVDataGridModelBase Model { get; }

        /// <summary>
        /// Call when the editor is finished, to stop model notifications and column and list
        /// listeners from reaching this instance.
        /// </summary>
        public void RemoveObservers()
        {
            // Remove the data model as an observer
            var modelElement = Model;
            var modelNotificationManager = modelElement.GetModelNotificationManager();
            if (modelNotificationManager != null)
                modelNotificationManager.RemoveObserver(modelElement, this);

            RemoveColumnListeners();
        }

        #region Notify Property Changed

        /// <summary>
        /// Raised when a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            // The handler is copied to a local so an unsubscribe between the null check and the
            // call cannot null it.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        private DataGridColumnDataModel GetNextColumn(ObservableCollection<DataGridColumnDataModel> itemsList)
        {
            int count = itemsList.Count;
            // Enumerable.First throws when ColumnTypes is empty, so at least one column type is
            // required to add a column.
            DataGridColumnType newType = ColumnTypes.First();
            LVDataGridColumnModel columnModel = Model.CreateColumnModel();
            columnModel.ColumnElement = newType.ElementFactoryMethod(new ElementCreateInfo(columnModel.Host, columnModel));
            columnModel.ContentFont = Model.Font;
            // The header is made unique against existing headers, using the type label as the base
            // name.
            columnModel.Header = UniqueNameHelpers.CreateUniqueName(this.Columns.Select(x => x.Header), newType.Label);
            columnModel.Index = count;
            columnModel.Width = LVDataGridModelBase.DefaultDataGridColumnWidth;
            // Columns are read-only unless the grid is an indicator.
            columnModel.IsReadOnly = Model.Directionality != Directionality.Indicator;

            return new DataGridColumnDataModel(columnModel, ColumnTypes);
        }

        private void RemoveColumnListeners()
        {
            if (_columns != null)
            {
                foreach (var column in _columns)
                {
                    column.PropertyChanged -= OnColumnPropertyChanged;
                }
                _columns.CollectionChanged -= ColumnsCollectionChanged;
            }
        }

        /// <summary>
        /// The nested transaction of the last DragOver step, reverted before the next step so each
        /// step starts from the pre-drag order.
        /// </summary>
        private ICompletedTransaction LastTransaction { get; set; }

        public void EndDrag()
        {
            // Does nothing when no drag was started.
            if (_transactionHelper != null)
            {
                LastTransaction = null;
                TransactionManager.EndInteractiveTransaction(_transactionHelper, false);
                _transactionHelper = null;
            }
        }

        public void StartDrag(DataGridColumnDataModel item)
        {
            _draggingItem = item;

            // A new drag must not start while another is still open.
            Log.Assert(1846069954, _transactionHelper == null, "Should be null");

            _transactionHelper = new InteractiveTransactionHelper();
            TransactionManager.BeginInteractiveTransaction("Reorder", _transactionHelper);
        }

        public void DragOver(int overIndex)
        {
            // Finds the dragged item by its column model rather than by reference.
            int oldIndex = Columns.IndexOf(Columns.First(model => model.ColumnModel == _draggingItem.ColumnModel));
            if (overIndex == oldIndex)
            {
                return;
            }

            // Revert and new move run as one atomic action.
            using (TransactionManager.BeginAtomicAction())
            {
                if (LastTransaction != null)
                {
                    LastTransaction.RevertCommittedNestedTransaction();
                    LastTransaction = null;

                    // Recomputed because the revert can change where the dragged column sits.
                    oldIndex = Columns.IndexOf(Columns.First(model => model.ColumnModel == _draggingItem.ColumnModel));
                }

                using (IActiveTransaction transaction = TransactionManager.BeginTransaction("Reorder Columns", TransactionPurpose.UndoRedo))
                {
                    // Fires a Move, so with ImmediateUpdate set UpdateModelElements writes the new
                    // order in this transaction with UndoRedo purpose.
                    Columns.Move(oldIndex, overIndex);
                    TurnOffAdaptToType();
                    LastTransaction = transaction.Commit();
                }
            }
        }
    }
}
