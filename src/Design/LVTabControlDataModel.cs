using NationalInstruments.SourceModel;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Restricted;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;

namespace NationalInstruments.Controls.Design
{
	/// <summary>
	/// Data Model for the LVTabControl type.
	/// </summary>
	public class LVTabControlDataModel : LVTabDataModelBase, IModelObserver
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public LVTabControlDataModel(UIModel source, IReadOnlyList<LayoutSystem> supportedLayoutSystems) : base(supportedLayoutSystems)
		{
			_tabControlModel = source as LVTabControlModel;

			// Add listeners
			_tabControlModel.GetModelNotificationManager().AddObserver(_tabControlModel, this);
		}

		#region Properties

		readonly LVTabControlModel _tabControlModel;

		private static readonly string _tabItemBaseName = LocalizedStrings.NewTabBaseName;
		private ObservableCollection<LVTabItemDataModel> _tabItems;
		private InteractiveTransactionHelper _transactionHelper;
		private LVTabItemDataModel _draggingItem;

		public void AddTab()
		{
			var newTab = GetNextTabItem();
			// Add to the model
			TabItems.Add(newTab);
			// This action implies that we will initialize a new layout object unless the layout system is specified otherwise.
			newTab.PropertyChanged += OnTabItemPropertyChanged;
			SynchronizeTabItemsWithModel();
		}

		/// <summary>
		/// At least one tab must remain; header numbering also reads the first existing tab.
		/// </summary>
		public bool CanDeleteTab(object selection)
		{
			return TabItems.Count > 1;
		}

		public void DeleteTab(object selection)
		{
			var tabItemToDelete = (LVTabItemDataModel)selection;

			// Removed the selected tab
			int index = TabItems.IndexOf(tabItemToDelete);
			// A tab not in the list is still synced, which only re-aligns the model with the
			// current items.
			if (index >= 0)
			{
				TabItems.RemoveAt(index);
			}

			tabItemToDelete.PropertyChanged -= OnTabItemPropertyChanged;

			// Update the Tabs array to reflect the current state
			SynchronizeTabItemsWithModel();
		}

		public ObservableCollection<LVTabItemDataModel> TabItems
		{
			get
			{
				// Lazily initialize
				if (_tabItems == null && _tabControlModel != null)
				{
					// Rebuilt from the model's tabs whenever RefreshTabItemsFromModel has cleared
					// the list.
					_tabItems = new ObservableCollection<LVTabItemDataModel>(_tabControlModel.Tabs.Select(x =>
					{
						var nextItem = new LVTabItemDataModel(x, SupportedLayoutSystems);
						nextItem.PropertyChanged += OnTabItemPropertyChanged;

						return nextItem;
					}));

					_tabItems.CollectionChanged += TabItemsOnCollectionChanged;
				}

				return _tabItems;
			}
		}

		/// <summary>
		/// Flag to indicate that the tab control does not auto-size.  
		/// This property is backed by a context dependency property on the Layout.AutoAndFlexibleLayoutBehavior property, 
		/// and thus must be in database with the Host as the creator so that the view model can provide it to the tab control tag edit box.
		/// </summary>
		public bool IsTabControlUsingFlexibleLayoutBehavior => _tabControlModel.IsUsingFlexibleLayoutBehavior();

		/// <summary>
		/// Called by the RemovableTag code when the tag is being disabled which will cause the "unknown"
		/// local variable to disappear and for the datacontext for this configuration dialog to go away cleaning up
		/// all the other local variables. We need to make sure we clean up our notifications.
		/// </summary>
		public void RemoveObservers()
		{
			var notificationManager = _tabControlModel.GetModelNotificationManager();
			// The manager may already be gone when the dialog is torn down.
			notificationManager?.RemoveObserver(_tabControlModel, this);
			RemoveTabItemListeners();
		}

		#endregion //Properties

		#region Dragging & Order Changed

		private ICompletedTransaction LastTransaction { get; set; }

		/// <summary>
		/// Called to start a drag operation to reorder tabs
		/// </summary>
		/// <param name="item">The tab item that we are using as the drag indicator</param>
		public void StartDrag(LVTabItemDataModel item)
		{
			_draggingItem = item;

			// Start the Transaction. We could not use a transaction here, we could instead just execute the tag change after the drag operation is complete but
			// we need to use transaction to get the dirty mechanism / tracking feature to be usable in stand-alone windows.
			Log.Assert(3992852635u, _transactionHelper is null, "Should be null");
			_transactionHelper = new InteractiveTransactionHelper();
			TransactionManager.BeginInteractiveTransaction("Reorder", _transactionHelper);
		}

		/// <summary>
		/// Call this when we want to update where the tab item should land based on
		/// where we are dragging over.
		/// </summary>
		/// <param name="overIndex">The index to place the items</param>
		public void DragOver(int overIndex)
		{
			// This atomic is for the purposes of re-ordering which we do not want to track, since we are only dragging.
			using (TransactionManager.BeginAtomicAction())
			{
				if (LastTransaction != null)
				{
					// If we are in the middle of the drag, we will have an extra transaction, and we need to revert them so that the extra one is
					// garbage collected
					LastTransaction.RevertCommittedNestedTransaction();
					LastTransaction = null;
				}

				using (var transaction = TransactionManager.BeginTransaction("Reorder Tabs", TransactionPurpose.Undoable))
				{
					var oldIndex = TabItems.IndexOf(_draggingItem);
					TabItems.Move(oldIndex, overIndex);
					LastTransaction = transaction.Commit();
				}
			}
		}

		/// <summary>
		/// Call to indicate that the drag operation has completed
		/// </summary>
		public void EndDrag()
		{
			// Without a started drag there is nothing to end.
			if (_transactionHelper != null)
			{
				LastTransaction = null;
				TransactionManager.EndInteractiveTransaction(_transactionHelper, false);
				_transactionHelper = null;
			}
		}

		private void TabItemsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Only apply this to a "move" operation
			if (e.NewItems != null && e.Action == NotifyCollectionChangedAction.Move)
			{
				SynchronizeTabItemsWithModel();
			}
		}

		#endregion //Dragging & Order Changed

		private void OnTabItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var tabItemViewModel = sender as LVTabItemDataModel;

			if (tabItemViewModel != null)
			{
				// Any item property change rewrites the header and reapplies the layout system in
				// one transaction.
				using (var transaction = tabItemViewModel.TabItemModel.TransactionManager.BeginTransaction("Update tab item from data model"))
				{
					// For now just copy the properties we have on the TabItemDataModel (Page) onto the TabModel. This doesn't handle properties of the control that
					// little what the property name is in the TabItemDataModel so that you don't have to make changes in two places. For now the only property is header, but
					// once the control has more properties an indexer might work (similar to the DynamicDebugData model).
					tabItemViewModel.TabItemModel.Header = tabItemViewModel.Header;
					
					// Log CEIP if we're changing layout system - no more calling LVTAbItemModel.SetLayoutSystem()
					if (e.PropertyName == nameof(LVTabItemDataModel.LayoutSystem))
					{
						LayoutSystemChangedCeipLogger.Log((ILayoutSystemOwner)tabItemViewModel.TabItemModel,
							tabItemViewModel.LayoutSystem);
					}

					tabItemViewModel.SetLayoutSystem(tabItemViewModel.LayoutSystem);
					
					transaction.Commit();
				}
			}
		}

		/// <summary>
		/// Transaction manager on the tab control model.
		/// </summary>
		private ITransactionManager TransactionManager => _tabControlModel?.TransactionManager;

		/// <summary>
		/// Call this method after adding, removing, or swapping tab items and before committing the transaction if there are any changes made to tab items.
		/// </summary>
		private void SynchronizeTabItemsWithModel()
		{
			// During a drag the sync belongs to the interactive reorder transaction and must be
			// undoable; otherwise it is a general change.
			var transactionPurpose = (_transactionHelper != null) ? TransactionPurpose.Undoable : TransactionPurpose.General;

			using (var transaction = _tabControlModel.TransactionManager.BeginTransaction("Update Tab Items", transactionPurpose))
			{
				transaction.AddTag(new CollectionOrderingTag());

				// Walks the UI order and forces the model to match it index by index; kept tabs
				// all end up at the front of the model.
				for (int tabItemIndex = 0; tabItemIndex < TabItems.Count; tabItemIndex++)
				{
					var nextItem = TabItems[tabItemIndex];

					int indexToPlaceNextItemAt = tabItemIndex;

					// Get the current tab index in the model
					int nextItemCurrentIndex = _tabControlModel.Tabs.IndexOf(nextItem.TabItemModel);

					// If the new tab is not yet in the model, add it where the UI says it belongs
					if (nextItemCurrentIndex < 0 && nextItem.TabItemModel != null)
					{
						_tabControlModel.Add(indexToPlaceNextItemAt, nextItem.TabItemModel);
					}
					else
					{
						if (indexToPlaceNextItemAt == nextItemCurrentIndex)
						{
							continue;
						}

						// Otherwise the item already exists in the data model, and we should swap it into the new location, if we need to
						if (nextItemCurrentIndex >= 0 && nextItem.TabItemModel != null)
						{
							_tabControlModel.Move(nextItemCurrentIndex, indexToPlaceNextItemAt);
						}
					}

					nextItem.TabItemModel.Header = nextItem.Header;
				}

				int existingTabCount = _tabControlModel.Tabs.Count;
				int newTabCount = TabItems.Count;

				// Remove extra tabs that went away
				if (existingTabCount > newTabCount)
				{
					_tabControlModel.RemoveRange(TabItems.Count, existingTabCount - newTabCount);
				}

				transaction.Commit();
			}
		}

		private LVTabItemDataModel GetNextTabItem()
		{
			var tabItem = _tabControlModel.CreateTab(new ElementCreateInfo(this._tabControlModel.Host));
			tabItem.Header = GetNextUniqueHeader();

			return new LVTabItemDataModel(tabItem, SupportedLayoutSystems);
		}

		/// <summary>
		/// Get the next tab item name for this control, trying to avoid collisions in the current names.
		/// </summary>
		private string GetNextUniqueHeader()
		{
			// Unescaped base name plus a whitespace run and digits, ignoring case; the captured
			// digits become the tab's number.
			Regex regex = new Regex("^" + _tabItemBaseName + "\\s+([0-9]+)$", RegexOptions.IgnoreCase);

			// Find the next sequential tab name
			var currentValues = TabItems.Select(tabItem =>
			{
				// Match the pattern & output an int for sorting
				Match m = regex.Match(tabItem.Header);
				int value;

				if (m.Success && int.TryParse(m.Groups[1].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
				{
					return value;
				}

				// Shouldn't match default group, so just return 0 to say it doesn't match the restrictions
				return 0;
			}).OrderBy(x => x);

			// Get any non-existant values (including valus outside the current bounds - in case the tabs are labeled 3,4,5) and return the smallest number
			int[] skippedNumbers = Enumerable.Range(currentValues.First(), currentValues.Count()).Except(currentValues).ToArray();
			int nextValue = skippedNumbers.IsEmpty() ? currentValues.Last() + 1 : skippedNumbers.First();

			return $"{_tabItemBaseName} {nextValue}";
		}

		private void RefreshTabItemsFromModel()
		{
			// DragOver runs inside an atomic action, so the model notifications it causes land
			// here and must not throw away TabItems while the drag is still moving items in it.
			if (TransactionManager.InAtomicAction)
			{
				// We could force the TabItems to regenerate, but it's not entirely clear that there is value to doing this
				return;
			}

			// Invalidate the data model - if/when these get lazily regenerated, they'll get the data from the existing model
			if (_tabItems != null)
			{
				_tabItems.CollectionChanged -= TabItemsOnCollectionChanged;
			}

			// The next TabItems read rebuilds the items from the model.
			_tabItems = null;

			// Let the view know that the items need to be re-acquired
			RaisePropertyChanged("TabItems");
		}

		private void RemoveTabItemListeners()
		{
			if (_tabItems != null)
			{
				foreach (var tabItem in _tabItems)
				{
					tabItem.PropertyChanged -= OnTabItemPropertyChanged;
				}

				_tabItems.CollectionChanged -= TabItemsOnCollectionChanged;
			}
		}

		#region IModelObserver Members

		public void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
		{
			// All tabs handle this internally, so no need to handle here currently
		}

		public void ComponentAdded(Element owner, Element newComponent, int insertedAtIndex,
			TransactionItem transactionItem)
		{
			RefreshTabItemsFromModel();
		}

		public void ComponentRemoved(Element owner, Element oldComponent, TransactionItem transactionItem)
		{
			RefreshTabItemsFromModel();
		}

		/// <summary>
		/// Model Detached means that the model is being deleted
		/// </summary>
		public virtual bool ModelDetached(Element modelElement)
		{
			return true;
		}
		#endregion
	}
}
