/*
 * Keeps a design-time NIListBox view in step with a ListBoxSelectorModel in both directions. Item
 * changes in the model (selector infos added, removed or renamed) reach the view's Items through
 * UpdateListBox, which unhooks ListBoxOnCollectionChanged during the edit so the change does not
 * loop back. Edits made in the view's Items reach the model through that handler inside User
 * transactions. Selection also goes both ways: a SelectedIndices listener writes the model Value,
 * and SetProperty("Value") writes the view's SelectedIndices, with flags stopping each side from
 * echoing the other. Value is a single int, with -1 meaning none, or an int[] when ValueType is an
 * array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Primitives.Tables;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.ControlSupport.Internal;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.Controls.Internal;
using NationalInstruments.DynamicProperties;
using NationalInstruments.MocCommon.Design;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using AccessMode = NationalInstruments.PanelCommon.SourceModel.AccessMode;
using ISelectorInfoModel = NationalInstruments.Controls.ISelectorInfoModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Design-time representation of a ListBox control.
    /// </summary>
    public class ListBoxSelectorViewModel : PanelControlViewModel
    {
        /// <summary>
        /// Created in SetupNewView; each new or rebound view replaces the reference with a listener
        /// on that view.
        /// </summary>
        private DependencyPropertyListener _selectedIndicesListener;
        /// <summary>
        /// True while a view selection change is being written to the model, so the resulting
        /// SetProperty("Value") call does not push the same selection back into the view.
        /// </summary>
        private bool _changingSelectedIndices;
        /// <summary>
        /// True while ListBoxOnCollectionChanged is copying view edits into the model;
        /// UpdateListBox skips its work then, so the model notifications those writes raise do not
        /// edit the view's Items a second time.
        /// </summary>
        private bool _viewIsChanging;
        /// <summary>
        /// Set for the duration of ComponentRemoved; selection writes made while it is set are
        /// recorded with TransactionPurpose.Other instead of NonUser.
        /// </summary>
        private ScopedFlag _deletingItem = new ScopedFlag("Removing item");

        /// <summary>
        /// Constructs a new instance of the ListBoxSelectorViewModel class.
        /// </summary>
        /// <param name="model">The source model for this view model.</param>
        public ListBoxSelectorViewModel(ListBoxSelectorModel model) : base(model)
        {
            // Observing the existing selector infos lets ModelPropertyChanged see their
            // DisplayValue changes; ComponentAdded and ComponentRemoved keep the observer list
            // current for later items.
            foreach (var selectorInfo in model.SelectorInfos.OfType<Element>())
            {
                selectorInfo.AddObserver(this);
            }
        }

        private ListBoxSelectorModel ListBoxModel => (ListBoxSelectorModel)Model;

        /// <inheritdoc/>
        public override IEnumerable<Type> SkinTypes => Enumerable.Empty<Type>();

        /// <summary>
        /// Creates a new NIListBox view.
        /// </summary>
        /// <returns>A reference to the newly created NIListBox.</returns>
        public override object CreateView()
        {
            var listBox = new NIListBox();
            // The view is filled and hooked up before it is returned, so it already shows the
            // model's items.
            SetupNewView(listBox);
            return listBox;
        }

        /// <inheritdoc/>
        public override void BindToView(PlatformVisual view)
        {
            base.BindToView(view);
            // SetupNewView returns at once when the bound visual is not an NIListBox.
            SetupNewView(view.Visual as NIListBox);
        }

        private void SetupNewView(NIListBox listBox)
        {
            if (listBox == null)
            {
                return;
            }

            // Rebuilds the rows in SelectorInfos order. Going through UpdateListBox matters here:
            // if the handler were attached, clearing and re-adding rows would add every item to
            // the model again.
            UpdateListBox(listBox, theListBox =>
                                   {
                                       theListBox.Items.Clear();
                                       foreach (var selectorInfo in ListBoxModel.SelectorInfos)
                                       {
                                           theListBox.Items.Add(selectorInfo.DisplayValue);
                                       }
                                   });

            // The render indicator serves as the read-only flag, the same way the
            // "InteractionMode" case sets it.
            SetAlternatingRowBackgrounds(listBox, ListBoxModel.AlternatingRowBackgrounds, ViewAppearance.GetRenderIndicator(listBox));
            UpdateInteractionMode(listBox, ((Element) Model).IsOrPartOfTypedef());

            _selectedIndicesListener = new DependencyPropertyListener(listBox, NIListBox.SelectedIndicesProperty);
            // The handler is given a setter for _changingSelectedIndices rather than touching the
            // field itself.
            _selectedIndicesListener.Changed += (o, e) => ListBoxOnSelectedIndicesChanged(b => _changingSelectedIndices = b);
            listBox.IsKeyboardFocusWithinChanged += ListBoxOnIsKeyboardFocusWithinChanged;
            // The view's scale factor follows the document editor's WindowZoom.
            listBox.SetBinding(VirtualizedGrid.ScaleFactorProperty, new Binding("WindowZoom") { Source = DocumentEditor });
        }

        private void ListBoxOnSelectedIndicesChanged(Action<bool> setChangingSelectedIndices)
        {
            // Selection changes raised before the view is loaded, for example while it is first
            // filled, never reach the model.
            if (View == null || !View.AsFrameworkElement.IsLoaded)
            {
                return;
            }

            // Must be set before Value is written, because writing Value calls back into
            // SetProperty("Value").
            setChangingSelectedIndices(true);

            var indicesList = ((IRowControl)ProxiedElement).SelectedIndices;
            object newValue;
            if (ListBoxModel.ValueType.IsArray())
            {
                // Array type: selected rows 1 and 3 become int[] {1, 3}; a null list becomes
                // EmptyArraySelection.
                newValue = indicesList?.ToArray() ?? ListBoxSelectorModel.EmptyArraySelection;
            }
            else
            {
                // Scalar type: only the first selected index is kept, so {2, 5} gives 2 and an
                // empty or null list gives -1.
                newValue = indicesList != null && indicesList.Count > 0 ? indicesList[0] : -1;
            }

            var tm = ((Element) ListBoxModel).TransactionManager;
            // Nothing is written when the model Value is null or Equals reports it unchanged.
            bool endOnLastNotification = ListBoxModel.Value != null && !ListBoxModel.Value.Equals(newValue);
            if (!Entry.IsExternallyManaged && endOnLastNotification)
            {
                // A selection change caused by deleting an item is recorded as Other; any other
                // change made here is NonUser.
                var purpose = _deletingItem.IsSet ? TransactionPurpose.Other : TransactionPurpose.NonUser;
                var beginShouldTransact = tm.ShouldBeginTransaction();
                // Inconclusive wraps the write in a top-level transaction and Yes uses an explicit
                // begin and commit. For any other answer the model Value is left as it was.
                if (beginShouldTransact == BeginTransactionState.Inconclusive)
                {
                    tm.TransactTopLevel("Update listbox value", purpose, () =>
                                                                          {
                                                                              ListBoxModel.Value = newValue;
                                                                          });
                }
                else if (beginShouldTransact == BeginTransactionState.Yes)
                {
                    using (var transaction = tm.BeginTransaction("Update listbox value", purpose))
                    {
                        ListBoxModel.Value = newValue;
                        transaction.Commit();
                    }
                }
            }

            // Cleared on every path through the method except the early return, which never set
            // it.
            setChangingSelectedIndices(false);
        }

        private void ListBoxOnIsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Applies only when focus leaves the listbox.
            if (!(bool) e.NewValue) //Deselect past number of elements in the list in case a listbox isn't always read-only.
            {
                // The model must have a Value, be rooted, and allow a new transaction; otherwise
                // the selection is left untouched.
                if (ListBoxModel?.Value != null &&
                    ((Element) Model).Rooted &&
                    ((Element) Model).TransactionManager.ShouldBeginTransaction() == BeginTransactionState.Yes)
                {
                    using (var transaction = TransactionManager.BeginTransaction("Deselect row past end of list", TransactionPurpose.Other))
                    {
                        if (ListBoxModel.ValueType.IsArray())
                        {
                            // With 3 items, {0, 4, 2} becomes {0, 2}.
                            ListBoxModel.Value = ((int[])ListBoxModel.Value).Where(i => i < ListBoxModel.SelectorInfos.Count()).ToArray();
                        }
                        else if ((int)ListBoxModel.Value >= ListBoxModel.SelectorInfos.Count())
                        {
                            // With 3 items, a single selection of 5 becomes -1; 2 is kept.
                            ListBoxModel.Value = -1;
                        }
                        transaction.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Called when the run has been finished.
        /// </summary>
        /// <param name="runtimeVisual">The visual element that is running.</param>
        public override void OnRunFinished(PlatformVisual runtimeVisual)
        {
            base.OnRunFinished(runtimeVisual);
            // The runtime visual has to be an NIListBox, or this cast throws.
            var listBox = (NIListBox)(FrameworkElement)runtimeVisual;

            // The attached flag marks a run that changed the item list. The model is rebuilt from
            // the runtime items in their order, and the flag is reset so the next run does not
            // copy them again.
            if (RuntimeAttachedProperties.GetNIListBoxItemsRefresh(listBox))
            {
                ListBoxModel.ClearItems();
                // Every runtime item is cast to string.
                foreach (string item in listBox.Items)
                {
                    ListBoxModel.AddItem(item);
                }
                RuntimeAttachedProperties.SetNIListBoxItemsRefresh(listBox, false);
            }

            var stackPanel = VisualTreeWalker.FindVisualChild<VirtualizingStackPanel>(runtimeVisual);
            if (stackPanel != null)
            {
                // Find out which item is at the top of the virtualized stack panel and set the container grid index to that.
                var verticalOffset = (int)stackPanel.VerticalOffset;
                // The row offset comes from the runtime visual but is applied to the design view's
                // TabularView, so the design view opens at the row the run was showing.
                var tabularView = VisualTreeWalker.FindVisualChild<TabularView>(ProxiedElement as FrameworkElement);
                if (tabularView != null)
                {
                    tabularView.SetViewportIndex(new TableIndex(verticalOffset, 0));
                }
            }

            // Removes any DisabledIndexes value left on the runtime listbox by the run.
            listBox.ClearValue(NIListBox.DisabledIndexesProperty);
        }

        /// <inheritdoc/>
        protected override ResourceUri ForegroundUri => new ResourceUri(typeof(ListBoxSelectorViewModel), "Resources/FrontPanel/NeutralListBoxControl");

        /// <summary>
        /// Copies edits made in the view's Items into the model. Only the first new item is used,
        /// and it must be a string; an empty string is used when there is none. Add appends that
        /// item. Replace first pads the model with null items up to the target index: with 2 items
        /// and index 4, nulls are added at 2, 3 and 4, and item 4 is then replaced. Other actions
        /// are ignored.
        /// </summary>
        private void ListBoxOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            var listBoxModel = ListBoxModel;
            var item = e.NewItems != null && e.NewItems.Count > 0 ? (string)e.NewItems[0] : string.Empty;

            // Stops UpdateListBox from editing the view while the model changes made below raise
            // their notifications.
            _viewIsChanging = true;
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                using (var trans = listBoxModel.TransactionManager.BeginTransaction("Add item to list box", TransactionPurpose.User))
                {
                    listBoxModel.AddItem(item);
                    trans.Commit();
                }
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Replace)
            {
                var index = e.NewStartingIndex;
                using (var trans = listBoxModel.TransactionManager.BeginTransaction("Update list box", TransactionPurpose.User))
                {
                    for (int i = listBoxModel.SelectorInfos.Count(); i <= index; i++)
                    {
                        listBoxModel.AddItem(null);
                    }
                    listBoxModel.ReplaceItem(index, item);
                    trans.Commit();
                }
            }
            _viewIsChanging = false;
        }

        /// <summary>
        /// Rows alternate only when the option is on and the listbox is not read-only. Clearing the
        /// local value lets the default or styled brushes apply again, while null gives every row
        /// the plain background.
        /// </summary>
        private void SetAlternatingRowBackgrounds(NIListBox listBox, bool shouldAlternateRowBackground, bool isReadOnly)
        {
            if (shouldAlternateRowBackground && !isReadOnly)
            {
                listBox.ClearValue(NIListBox.AlternatingRowBackgroundsProperty);
            }
            else
            {
                // this will set all the background to control background (or the read only color)
                listBox.AlternatingRowBackgrounds = null;
            }
        }

        /// <summary>
        /// Sets the value of a known property for the current NIListBoxSelectorView.
        /// </summary>
        /// <param name="identifier">The property identifier.</param>
        /// <param name="value">The value to attempt to set.</param>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // With no NIListBox proxy, nothing is applied, not even the base handling for other
            // property names.
            NIListBox listBox = ProxiedElement as NIListBox;
            if (listBox != null)
            {
                switch (identifier.Name)
                {
                    case "AlternatingRowBackgrounds":
                        {
                            var shouldAlternateRowBackground = (bool)value;
                            var isReadOnly = ViewAppearance.GetRenderIndicator(listBox);
                            SetAlternatingRowBackgrounds(listBox, shouldAlternateRowBackground, isReadOnly);
                            break;
                        }

                    case "HorizontalGridLineVisibility":
                        listBox.HorizontalGridLineVisibility = (Visibility)value;
                        break;

                    case "SelectionMode":
                        // One model selection mode sets two view properties: whether no selection
                        // is allowed, and whether one or several rows can be selected.
                        listBox.AllowEmptySelection = ListBoxSelectorModel.SupportsEmptySelection((SMListBoxSelectionMode) value);
                        listBox.SelectionMode = ListBoxSelectorModel.SupportsMultipleSelection((SMListBoxSelectionMode) value)
                                                    ? DataViewerSelectionMode.Multiple
                                                    : DataViewerSelectionMode.Single;
                        break;

                    case "InteractionMode":
                        {
                            // Read-only is shown through the render indicator, and alternating
                            // rows are recomputed because they depend on it.
                            var isReadOnly = (SelectorInteractionModes)value == SelectorInteractionModes.ReadOnly;
                            ViewAppearance.SetRenderIndicator(listBox, isReadOnly);
                            SetAlternatingRowBackgrounds(listBox, ListBoxModel.AlternatingRowBackgrounds, isReadOnly);
                            break;
                        }

                    case "Value":
                        // The flag is passed in so that a Value change started by the view's own
                        // selection is not written back to it.
                        SetViewSelectedIndices(listBox, value, _changingSelectedIndices);
                        break;

                    default:
                        base.SetProperty(identifier, value);
                        break;
                }
            }
        }

        /// <summary>
        /// Turns a model Value into the view's selection. A scalar -1 or null becomes an empty
        /// selection; for array types, null becomes EmptyArraySelection.
        /// </summary>
        private void SetViewSelectedIndices(NIListBox view, object modelValue, bool changingSelectedIndices)
        {
            if (changingSelectedIndices)
            {
                return;
            }

            int[] newIndexArr;
            if (ListBoxModel.ValueType.IsArray())
            {
                newIndexArr = modelValue == null
                                  ? ListBoxSelectorModel.EmptyArraySelection
                                  : (int[])modelValue;
            }
            else
            {
                var index = modelValue != null ? (int)modelValue : -1;
                newIndexArr = index == -1
                                  ? ListBoxSelectorModel.EmptyArraySelection
                                  : new[] { index };
            }

            List<int> selectedIndicesList = new List<int>();
            foreach (var i in newIndexArr)
            {
                // Indices from -1 up to Items.Count - 1 are kept. With 3 rows, {-1, 1, 5} becomes
                // {-1, 1}.
                if (i >= -1 && i < view.Items.Count)
                {
                    selectedIndicesList.Add(i);
                }
            }

            // The view is assigned only when the selection really differs, which avoids raising
            // the SelectedIndices listener for no change.
            if (!view.SelectedIndices.SequenceEqual(selectedIndicesList))
            {
                view.SelectedIndices = selectedIndicesList;
            }
        }

        /// <inheritdoc/>
        public override void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
        {
            base.ModelPropertyChanged(modelElement, propertyName, transactionItem);

            if (modelElement is ISelectorInfoModel selectorInfo && propertyName == "DisplayValue")
            {
                // The view row is the selector info's position among the ISelectorInfoModel
                // components only; other component types are not counted.
                var index = ((Element)Model).Components.OfType<ISelectorInfoModel>().IndexOf(selectorInfo);
                UpdateListBox(ProxiedElement as NIListBox, theListBox =>
                                                           {
                                                               theListBox.Items[index] = (string) selectorInfo.DisplayValue;
                                                           });
            }

            if (modelElement == ListBoxModel)
            {
                if (propertyName == "Font")
                {
                    // A font change resizes the visible rows and stores the new height in
                    // DefaultRowHeight.
                    TabularControlViewModel.AutoSizeVisibleRowsWhenPossible(Entry, height => ListBoxModel.DefaultRowHeight = height);
                }
                else if (propertyName == "ControlIndicatorChange")
                {
                    DocumentEditSite editSite = EditSite;
                    if (editSite == null)
                    {
                        return;
                    }

                    // Rebuilds the edit site's command content after a control/indicator change;
                    // nothing happens when there is no edit site.
                    editSite.RefreshCommandContent();
                }
                else if (propertyName == "IsTypeDefinitionTargetChange")
                {
                    bool isOrPartOfTypedef;
                    var propertyChange = (PropertyTransactionItem)transactionItem;
                    // On undo, or when the transaction is inconsistent, the change is being
                    // reverted, so the old value is the current one.
                    if (transactionItem.State == TransactionState.Undo ||
                        transactionItem.State == TransactionState.Inconsistent)
                    {
                        isOrPartOfTypedef = (bool)propertyChange.OldValue;
                    }
                    else
                    {
                        isOrPartOfTypedef = (bool)propertyChange.NewValue;
                    }

                    UpdateInteractionMode(ProxiedElement as NIListBox, isOrPartOfTypedef);
                }
            }
        }

        /// <inheritdoc/>
        public override void ComponentAdded(Element owner, Element newComponent, int insertedAtIndex, TransactionItem transactionItem)
        {
            base.ComponentAdded(owner, newComponent, insertedAtIndex, transactionItem);
            if (newComponent is ISelectorInfoModel)
            {
                // Observing the new item lets its DisplayValue changes reach ModelPropertyChanged.
                newComponent.AddObserver(this);

                // Only owner-component transactions update the view rows here.
                if (transactionItem is OwnerComponentTransactionItem ownerComponentTransactionItem)
                {
                    NIListBox listBox = ProxiedElement as NIListBox;
                    HandleOwnerComponentTransactionItem(listBox, ownerComponentTransactionItem);
                }
            }
        }

        /// <inheritdoc/>
        public override void ComponentRemoved(Element owner, Element oldComponent, TransactionItem transactionItem)
        {
            // The flag covers both the base call and the view update, so selection writes caused
            // by the removal are recorded with purpose Other.
            using (_deletingItem.SetFlag())
            {
                base.ComponentRemoved(owner, oldComponent, transactionItem);
                oldComponent.RemoveObserver(this);

                if (transactionItem is OwnerComponentTransactionItem ownerComponentTransactionItem)
                {
                    NIListBox listBox = ProxiedElement as NIListBox;
                    HandleOwnerComponentTransactionItem(listBox, ownerComponentTransactionItem);
                }
            }
        }

        /// <summary>
        /// Applies a single insert or remove of a selector info to the view rows, and does the
        /// reverse when the transaction is being undone or is inconsistent. Model component indices
        /// are first turned into view row indices.
        /// </summary>
        private void HandleOwnerComponentTransactionItem(NIListBox listBox, OwnerComponentTransactionItem transaction)
        {
            UpdateListBox(listBox, theListBox =>
            {
                if (transaction.TargetElement is ISelectorInfoModel selectorInfo)
                {
                    if (transaction.ChangeType == OwnerComponentChangeType.Insert)
                    {
                        var viewIndex = FindViewSelectorInfoIndex(transaction.NewComponentIndex);
                        if (transaction.State == TransactionState.Undo ||
                            transaction.State == TransactionState.Inconsistent)
                        {
                            theListBox.Items.RemoveAt(viewIndex);
                        }
                        else
                        {
                            theListBox.Items.Insert(viewIndex, selectorInfo.DisplayValue);
                        }
                    }
                    else if (transaction.ChangeType == OwnerComponentChangeType.Remove)
                    {
                        var viewIndex = FindViewSelectorInfoIndex(transaction.OldComponentIndex);
                        if (transaction.State == TransactionState.Undo ||
                            transaction.State == TransactionState.Inconsistent)
                        {
                            theListBox.Items.Insert(viewIndex, selectorInfo.DisplayValue);
                        }
                        else
                        {
                            // The removed row's index is dropped from the selection before the row
                            // itself is removed.
                            theListBox.SelectedIndices = theListBox.SelectedIndices.Where(i => i != viewIndex).ToList();
                            theListBox.Items.RemoveAt(viewIndex);
                        }
                    }
                }
            });
        }

        private int FindViewSelectorInfoIndex(int selectorInfoModelComponentIndex)
        {
            // Counts the selector infos before the given component index. With Components [info A,
            // other X, info B, info C] and index 3, A, X and B are taken, two of them are infos,
            // so the view row is 2.
            return ListBoxModel.Components.Take(selectorInfoModelComponentIndex).OfType<ISelectorInfoModel>().Count();
        }

        /// <inheritdoc/>
        protected override void OnBoundViewChanged(PlatformVisual oldView)
        {
            base.OnBoundViewChanged(oldView);
            // A newly bound view gets its row height sized again from the current font.
            TabularControlViewModel.AutoSizeVisibleRowsWhenPossible(Entry, height => ListBoxModel.DefaultRowHeight = height);
        }

        private void UpdateInteractionMode(NIListBox listBox, bool isOrPartOfTypedef)
        {
            if (listBox != null)
            {
                // Typedefs, or parts of them, use Typedef interaction, and all other listboxes use
                // RunTime interaction.
                listBox.InteractionMode = isOrPartOfTypedef
                                              ? ListSelectorInteractionMode.Typedef
                                              : ListSelectorInteractionMode.RunTime;
            }
        }

        private void UpdateListBox(NIListBox listBox, Action<NIListBox> updateAction)
        {
            // Does nothing with no listbox, or while a view-originated change is being copied to
            // the model. The handler is removed before the update and added back after it;
            // removing first keeps a single subscription even on the first call, when nothing was
            // attached yet.
            if (listBox != null && !_viewIsChanging)
            {
                ((System.Collections.Specialized.INotifyCollectionChanged)listBox.Items).CollectionChanged -= ListBoxOnCollectionChanged;
                updateAction(listBox);
                ((System.Collections.Specialized.INotifyCollectionChanged)listBox.Items).CollectionChanged += ListBoxOnCollectionChanged;
            }
        }

        /// <summary>Adds the implementation of this configuration pane to the given configuation pane model.</summary>
        /// <param name="context">The context to expand.</param>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);

            using (context.AddConfigurationPaneContent())
            {
                // The adapt-to-source group appears only when every selected element qualifies for
                // it.
                if (context.Selection.All(AdaptToTypeCommandsHelper.ShouldAdaptToDiagramTypeBeVisible))
                {
                    using (context.AddGroup(ConfigurationPaneCommands.AdaptToSourceGroupCommand))
                    {
                        context.Add(AdaptToTypeCommands.AdaptToTypeCommand);
                    }
                }

                using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
                {
                    context.Add(ListBoxSelectorCommands.AlternatingRowBackgroundsCommand);
                    context.Add(ListBoxSelectorCommands.ShowHorizontalLinesCommand);
                }

                using (context.AddGroup(ConfigurationPaneCommands.BehaviorGroupCommand))
                {
                    context.Add(ListBoxSelectorCommands.AllowEmptySelectionCommand);
                    context.Add(ListBoxSelectorCommands.SetListBoxSelectionModeCommand);

                    if (context.Selection.All(AdaptToTypeCommandsHelper.ShouldAdaptToDiagramTypeBeVisible))
                    {
                        // Only for such a selection, the adapt-to-source message text goes into
                        // the Behavior group, after the selection-mode command and without a
                        // label.
                        context.Add(AdaptToTypeCommands.SinglePropertyAdaptToSourceMessageCommand, new StaticTextFactory() { CreateLabel = false });
                    }

                    context.Add(ListBoxSelectorCommands.SetListBoxDataTypeCommand);
                    context.Add(CommandHelpers.SeparatorItem);
                }
            }
        }

        /// <inheritdoc/>
        protected override void OnCreateContextMenu(CreateContextMenuRoutedEventArgs args)
        {
            // The separator and the row insert and delete commands are added only when control
            // configuration commands may be shown; the base menu items are added afterwards in
            // every case.
            if (ContextMenuCommandsHelper.CanShowControlConfigurationCommands(this, args))
            {
                args.Add(CommandHelpers.SeparatorItem
                    .SetWeight(0.71));
                args.Add(ListBoxSelectorCommands.InsertRowBeforeCommand);
                args.Add(ListBoxSelectorCommands.DeleteRowsCommand);
            }

            base.OnCreateContextMenu(args);
        }
    }
}
