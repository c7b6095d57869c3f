using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.DataInfrastructure.Descriptors;
using NationalInstruments.DataTypes;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Core;
using NationalInstruments.FuseControls;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.Controls.Internal;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    ///Data model for the text label editor for numeric pointers.
    /// </summary>
    public sealed class NumericPointerTextLabelsEditorDataModel : INotifyPropertyChanged, IModelObserver
    {
        private readonly NumericPointerModel _numericPointerModel;
        private readonly NumericPointerViewModel _numericPointerViewModel;
        private readonly ISelectorNumericOperations _ops;
        private ObservableCollection<CustomDivision> _editableLabelInfoItems;
        private string _error;
        private Visibility _editorVisibility;
        private ICollectionView _dataModelCollectionView;
        private SortDescriptionCollection _valueSortDescriptions;
        private ICommand _deleteItemCommand;
        private ICommand _addItemCommand;
        private ICommand _updateModelElementsCommand;
        private readonly List<DependencyPropertyListener> _listeners = new List<DependencyPropertyListener>();

        /// <summary>
        /// Initializes an instance of the <see cref="NumericPointerTextLabelsEditorDataModel"/> class.
        /// </summary>
        public NumericPointerTextLabelsEditorDataModel(NumericPointerViewModel viewModel)
        {
            _numericPointerViewModel = viewModel;
            _numericPointerModel = (NumericPointerModel)viewModel.Model;
            _ops = SelectorHelpers.GetSelectorControlOperations(_numericPointerModel.ValueType);

            // The initial visibility comes from the model. Later changes arrive through
            // ModelPropertyChanged.
            _editorVisibility = _numericPointerModel.EnableTextLabels ? Visibility.Visible : Visibility.Collapsed;
            // This registration and the collection subscription below last until RemoveObservers
            // is called.
            _numericPointerModel.GetModelNotificationManager().AddObserver(_numericPointerModel, this);
            _numericPointerViewModel.BackingCustomDivisions.CollectionChanged += OnViewModelBackingCustomDivisionsChanged;
        }

        /// <summary>
        /// Gets the increase or decrease order of the sort performed on a collection.
        /// Collection ValueSortDescriptions is used in Editor dialog to sort CustomDivision by its value while user adding/deleting item/items
        /// </summary>
        public SortDescriptionCollection ValueSortDescriptions
        {
            get
            {
                if (_valueSortDescriptions == null)
                {
                    _valueSortDescriptions = new SortDescriptionCollection();
                    // A linear pointer with IsInverted set, or a radial pointer with a positive
                    // sweep angle, lists values in descending order. All others list them in
                    // ascending order.
                    var isInverted = (_numericPointerModel is LinearNumericPointerModel && ((LinearNumericPointerModel)_numericPointerModel).IsInverted) ||
                                     (_numericPointerModel is RadialNumericPointerModel && ((RadialNumericPointerModel)_numericPointerModel).ScaleArc.SweepAngle > 0);

                    _valueSortDescriptions.Add(new SortDescription("Value", isInverted ? ListSortDirection.Descending : ListSortDirection.Ascending));
                }

                return _valueSortDescriptions;
            }
        }

        /// <summary>
        /// Gets the view from EditableLabelInfoItems (collection) by utilizing the Sorting(SortedValueCollectionView) completely, used to sort CustomDivision by its value while user adding/deleting item/items,
        /// As we are sorting EditableLabelInfoItems, it will not editable (impact on Simple API and API)
        /// </summary>
        public ICollectionView SortedValueCollectionView
        {
            get
            {
                if (_dataModelCollectionView == null)
                {
                    // GetDefaultView returns the same shared view for the same collection each
                    // time. The sort descriptions are therefore cleared first, so rebuilding the
                    // view does not stack duplicate sort entries.
                    _dataModelCollectionView = CollectionViewSource.GetDefaultView(EditableLabelInfoItems);
                    _dataModelCollectionView.SortDescriptions.Clear();
                    _dataModelCollectionView.SortDescriptions.AddRange(ValueSortDescriptions);
                }

                return _dataModelCollectionView;
            }
        }

        /// <summary>
        /// Gets the collection of <see cref="CustomDivision"/> items we are editing.
        /// </summary>
        public ObservableCollection<CustomDivision> EditableLabelInfoItems
        {
            get
            {
                // The item list is built on first read, and only once the model has an owner.
                // Until then this returns null.
                if (_editableLabelInfoItems is null && _numericPointerModel != null && _numericPointerModel.Owner != null)
                {
                    _editableLabelInfoItems = new ObservableCollection<CustomDivision>();
                    foreach (CustomDivision customDivision in _numericPointerViewModel.BackingCustomDivisions)
                    {
                        _editableLabelInfoItems.Add(customDivision);
                        // Each item gets one listener for its value and one for its label. All of
                        // them are detached in RemoveObservers and when the backing collection
                        // changes.
                        var valueListener = new DependencyPropertyListener(customDivision, CustomDivision.ValueProperty);
                        valueListener.Changed += OnCustomDivisionPropertyChanged;
                        _listeners.Add(valueListener);

                        var labelListener = new DependencyPropertyListener(customDivision, ScaleLabeledDivisions.LabelPresenterProperty);
                        labelListener.Changed += OnCustomDivisionPropertyChanged;
                        _listeners.Add(labelListener);
                    }

                    // Validating right after building sets Error for data that already holds
                    // duplicates or unparseable values.
                    ValidateData();
                }

                return _editableLabelInfoItems;
            }
        }

        /// <summary>
        /// Gets the editor's error based on data.
        /// </summary>
        public string Error
        {
            get
            {
                return _error;
            }

            private set
            {
                if (_error != value)
                {
                    _error = value;
                    RaisePropertyChanged(nameof(Error));
                }
            }
        }

        /// <summary>
        /// Gets the editor's visibility based on whether the text labels are enabled.
        /// </summary>
        public Visibility EditorVisibility
        {
            get { return _editorVisibility; }

            private set
            {
                if (_editorVisibility != value)
                {
                    _editorVisibility = value;
                    RaisePropertyChanged(nameof(EditorVisibility));
                }
            }
        }

        /// <summary>
        /// Unregisters any observers this instance is registered as.
        /// </summary>
        public void RemoveObservers()
        {
            var modelElement = (Element)_numericPointerModel;
            var manager = modelElement.GetModelNotificationManager();
            // The notification manager may be absent, in which case there is no observer to
            // remove.
            manager?.RemoveObserver(modelElement, this);

            foreach (DependencyPropertyListener listener in _listeners)
            {
                listener.Changed -= OnCustomDivisionPropertyChanged;
            }

            _listeners.Clear();

            if (_numericPointerViewModel != null)
            {
                _numericPointerViewModel.BackingCustomDivisions.CollectionChanged -= OnViewModelBackingCustomDivisionsChanged;
            }
        }

        /// <summary>
        /// Returns if the data model can be adding more divisions/items.
        /// </summary>
        /// <param name="lastIndex">
        /// The last index of the item inside the collection of editable items.
        /// </param>
        /// <returns>
        /// Returns true if the new index can be inside the corrects limits according to the type, otherwise return false.
        /// </returns>
        public bool CanAddMoreItems(int lastIndex)
        {
            // The next index is converted to the pointer's value type and back to int. If the
            // value type cannot hold that index, the round trip changes the number, and adding is
            // refused with an error.
            lastIndex++;
            // The converted value is read back as an int in the current culture to compare with
            // the requested index.
            int convertLastIndexBackToInt = Convert.ToInt32(ConvertIndexValue(_numericPointerModel.ValueType, lastIndex), CultureInfo.CurrentCulture);
            if (lastIndex != convertLastIndexBackToInt)
            {
                Error = LocalizedStrings.NumericPointerTextLabelsEditorDataModel_UnableToAddMoreItemsError;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Convert the data to <see cref="CustomDivision"/> type and validate it.
        /// </summary>
        /// <returns>
        /// Returns CustomDivisionError as Validation result.
        /// </returns>
        public Tuple<CustomDivisionError, CustomDivision> ValidateData()
        {
            var errorInfo = ValidateDataCore();
            switch (errorInfo.Item1)
            {
                case CustomDivisionError.DuplicatedLabel:
                    Error = LocalizedStrings.NumericPointerTextLabelsEditorDataModel_DuplicatedItemsNotAllowedError;
                    break;
                case CustomDivisionError.DuplicatedValue:
                    Error = LocalizedStrings.NumericPointerTextLabelsEditorDataModel_DuplicatedValuesNotAllowedError;
                    break;
                case CustomDivisionError.CannotParseValue:
                    Error = LocalizedStrings.NumericPointerTextLabelsEditorDataModel_OneOrMoreInvalidValuesError;
                    break;
                default:
                    Error = null;
                    break;
            }

            return errorInfo;
        }

        #region NumericTextLabelItemsIndexer
        /// <summary>
        /// Identifies the <see cref="NumericTextLabelItemsIndexer"/> XAML attached property,
        /// which specifies a shared <see cref="NumericPointerTextLabelsEditorDataModel"/> object to use in order to find index of
        /// the item that is bound to the property, the result appears in TextBox;
        /// </summary>
        public static readonly DependencyProperty NumericTextLabelItemsIndexerProperty = DependencyProperty.RegisterAttached(
            "NumericTextLabelItemsIndexer",
            typeof(NumericPointerTextLabelsEditorDataModel),
            typeof(NumericPointerTextLabelsEditorDataModel),
            new PropertyMetadata(OnNumericTextLabelItemsIndexerChanged));

        /// <summary>
        /// Returns the NumericPointerTextLabelsEditorDataModel associated with a TextBox is used to find Item index that's bound to that TextBox.
        /// </summary>
        /// <param name="element">
        /// The element to get the value of the NumericTextLabelItemsIndexer attached property from.
        /// </param>
        /// <returns>
        /// The value.
        /// </returns>
        public static NumericPointerTextLabelsEditorDataModel GetNumericTextLabelItemsIndexer(TextBox element)
        {
            return (NumericPointerTextLabelsEditorDataModel)element.GetValue(NumericTextLabelItemsIndexerProperty);
        }

        /// <summary>
        /// Sets the NumericPointerTextLabelsEditorDataModel associated with a TextBox is used to find Item index that's bound to that TextBox.
        /// </summary>
        /// <param name="element">
        /// The element to get the value of the NumericTextLabelItemsIndexer attached property from.
        /// </param>
        /// <param name="value">
        /// The value to set.
        /// </param>
        public static void SetNumericTextLabelItemsIndexer(TextBox element, NumericPointerTextLabelsEditorDataModel value)
        {
            element.SetValue(NumericTextLabelItemsIndexerProperty, value);
        }

        private static void OnNumericTextLabelItemsIndexerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBox = (TextBox)d;
            var dataModel = (NumericPointerTextLabelsEditorDataModel)e.NewValue;

            // The handler is always detached first, so it is attached at most once however often
            // the property is set. Setting null leaves it detached.
            textBox.DataContextChanged -= OnIndexDataContextChanged;
            if (dataModel != null)
            {
                textBox.DataContextChanged += OnIndexDataContextChanged;
                UpdateIndexTextBoxValue(textBox, dataModel);
            }
        }

        private static void OnIndexDataContextChanged(
            object sender,
            DependencyPropertyChangedEventArgs args)
        {
            var textBox = (TextBox)sender;
            UpdateIndexTextBoxValue(textBox, GetNumericTextLabelItemsIndexer(textBox));
        }

        private static void UpdateIndexTextBoxValue(TextBox textBox, NumericPointerTextLabelsEditorDataModel dataModel)
        {
            var divisionInfo = textBox.DataContext as CustomDivision;
            if (dataModel != null && divisionInfo != null)
            {
                // The shown index is the item's position in the value-sorted view, not in the
                // underlying collection. The cast holds because WPF's default view of an
                // ObservableCollection is a ListCollectionView.
                int index = ((ListCollectionView)dataModel.SortedValueCollectionView).IndexOf(divisionInfo);
                textBox.Text = index.ToString(CultureInfo.CurrentCulture);
            }
        }
        #endregion

        #region Implementation of IModelObserver

        /// <inheritdoc/>
        public void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
        {
            if (propertyName == nameof(NumericPointerModel.EnableTextLabels))
            {
                // EnableTextLabels changes reported in the PostUndo or PreRedo state leave the
                // visibility unchanged. All other states update it.
                if (transactionItem.State == TransactionState.PostUndo || transactionItem.State == TransactionState.PreRedo)
                {
                    return;
                }

                if (modelElement is NumericPointerModel numericPointerModel)
                {
                    EditorVisibility = numericPointerModel.EnableTextLabels ? Visibility.Visible : Visibility.Collapsed;
                }
            }
            else if (propertyName == nameof(LinearNumericPointerModel.IsInverted) || propertyName == nameof(RadialNumericPointerModel.ScaleArc))
            {
                // In case inverting point once user already add some item to Text Label and invert Label and re-open Text Label editor, items ordering will not in order
                // so when user re-open the Text Label Editor. we need to update the data first.
                _valueSortDescriptions = null;
                // Clearing the cache before raising the notification makes bindings re-read a
                // collection built with the new sort direction.
                RaisePropertyChanged(nameof(ValueSortDescriptions));

                _dataModelCollectionView = null;
                RaisePropertyChanged(nameof(SortedValueCollectionView));
            }
        }

        /// <inheritdoc/>
        public void ComponentAdded(
            Element owner,
            Element newComponent,
            int insertedAtIndex,
            TransactionItem transactionItem)
        {
        }

        /// <inheritdoc/>
        public void ComponentRemoved(Element owner, Element oldComponent, TransactionItem transactionItem)
        {
        }

        /// <inheritdoc/>
        public bool ModelDetached(Element modelElement)
        {
            // This must return true so that the observer receives ModelAttached calls after reattaching to a plug-in.
            // If this returned false, and the user disconnected from the plug-in, the observer would no longer receive
            // callbacks, as there is no way to receive callbacks while detached.
            return true;
        }

        #endregion

        #region Buttons (Add,Delete,OK)

        /// <summary>
        /// Gets the command for delete item function.
        /// </summary>
        public ICommand DeleteItemCommand
        {
            get
            {
                if (_deleteItemCommand is null)
                {
                    _deleteItemCommand = new RelayCommand(DeleteItem, CanDeleteItem);
                }

                return _deleteItemCommand;
            }
        }

        private bool CanDeleteItem(object selection)
        {
            // Deleting is allowed only while more than two items exist, so at least two remain.
            // The min/max logic below needs them to pick a neighbouring value.
            return EditableLabelInfoItems.Count > 2;
        }

        /// <summary>
        /// Delete item  once delete button is clicked on.
        /// </summary>
        /// <param name="selection">
        /// The item to delete.
        /// </param>
        public void DeleteItem(object selection)
        {
            var itemToRemove = (CustomDivision)selection;
            int removeIndex = EditableLabelInfoItems.IndexOf(itemToRemove);

            // update model elements when delete function is done
            UpdateModelElementsForDeleteOperation(removeIndex);
        }

        /// <summary>
        /// Gets the command for add item function.
        /// </summary>
        public ICommand AddItemCommand
        {
            get
            {
                if (_addItemCommand is null)
                {
                    _addItemCommand = new RelayCommand(_ => AddItem());
                }

                return _addItemCommand;
            }
        }

        private void AddItem()
        {
            NIType valueType = _numericPointerModel.ValueType;
            CustomDivision customDivisionInformation = GetNextDivision(valueType);

            // update model elements when Add function is done
            UpdateModelElementsForAddOperation(customDivisionInformation);
        }

        /// <summary>
        /// Gets the command for OK function.
        /// </summary>
        public ICommand UpdateModelElementsCommand
        {
            get
            {
                if (_updateModelElementsCommand is null)
                {
                    _updateModelElementsCommand = new RelayCommand(_ => UpdateModelElements());
                }

                return _updateModelElementsCommand;
            }
        }

        private void UpdateModelElements()
        {
            // Clearing and re-adding every division happens in one transaction, so a single undo
            // restores the previous set.
            using (IActiveTransaction transaction = _numericPointerModel.TransactionManager.BeginTransaction("Update custom divisions"))
            {
                // clear the current property and update it the new sets.
                _numericPointerModel.ClearCustomDivisions();

                foreach (CustomDivision editableInfo in EditableLabelInfoItems)
                {
                    CustomDivisionModel divisionModel = _numericPointerModel.CreateCustomDivision();
                    // Every editor item is written back in collection order, with its value
                    // converted to the pointer's value type.
                    divisionModel.Label = editableInfo.LabelPresenter.ToString();
                    divisionModel.Value = ConvertCustomDivisionValue(_numericPointerModel.ValueType, (CustomDivision)editableInfo);
                    _numericPointerModel.AddCustomDivision(divisionModel);
                }

                // Need to sort the list by the Value property (like SortedValueCollectionView)
                // because we want to hard commit and not lazy sort.
                var sortedList = EditableLabelInfoItems.ToList();
                // The list is sorted by value so the first and last entries give the smallest and
                // largest values.
                sortedList.Sort(CompareCustomDivisionByValue);

                object minValue = sortedList.First().Value;
                object maxValue = sortedList.Last().Value;
                // Minimum and Maximum are written only when the smallest and largest values
                // differ. When all values are equal, the existing range stays. An empty list makes
                // First throw.
                if (_ops.Compare(minValue, maxValue) != 0)
                {
                    // Make sure that we are setting Min and Max.
                    _numericPointerModel.Minimum = minValue;
                    _numericPointerModel.Maximum = maxValue;
                }

                transaction.Commit();
            }
        }

        private void UpdateModelElementsForDeleteOperation(int deleteIndex)
        {
            using (IActiveTransaction transaction = _numericPointerModel.TransactionManager.BeginTransaction("Delete one custom division and update remaining divisions"))
            {
                // The index comes from EditableLabelInfoItems and is used on the model's list.
                // Both lists must keep the same order for the right division to be removed.
                CustomDivisionModel itemToRemove = _numericPointerModel.CustomDivisions.ToList()[deleteIndex];
                _numericPointerModel.RemoveCustomDivision(itemToRemove);

                // Need to sort the list by the Value property (like SortedValueCollectionView)
                // because we want to hard commit and not lazy sort.
                var tempEditableLabelInfoItems = EditableLabelInfoItems.ToList();
                tempEditableLabelInfoItems.Sort(CompareCustomDivisionByValue);

                object minValue = tempEditableLabelInfoItems.First().Value;
                object maxValue = tempEditableLabelInfoItems.Last().Value;

                // User is deleting the item that is the min we need to assign the new min.
                if (_ops.Compare(itemToRemove.Value, minValue) == 0)
                {
                    // Index 1 is taken as the new minimum. With sorted values 1, 4 and 9 and 1
                    // removed, the minimum becomes 4.
                    object newMinValue = tempEditableLabelInfoItems.ElementAt(1).Value;

                    // Set Min and Max.
                    if (_ops.Compare(newMinValue, maxValue) != 0)
                    {
                        _numericPointerModel.Minimum = newMinValue;
                    }
                }

                // User is deleting the item that is the max we need to assign the new max
                if (_ops.Compare(itemToRemove.Value, maxValue) == 0)
                {
                    // Count - 2 picks the second-largest value as the new maximum. With sorted
                    // values 1, 4 and 9 and 9 removed, it becomes 4.
                    object newMaxValue = tempEditableLabelInfoItems.ElementAt(EditableLabelInfoItems.Count - 2).Value;

                    // Set Min and Max.
                    if (_ops.Compare(minValue, newMaxValue) != 0)
                    {
                        _numericPointerModel.Maximum = newMaxValue;
                    }
                }

                transaction.Commit();
            }
        }

        private void UpdateModelElementsForAddOperation(CustomDivision division)
        {
            using (IActiveTransaction transaction = _numericPointerModel.TransactionManager.BeginTransaction("Add a custom division"))
            {
                // update model for particular inserted divison
                CustomDivisionModel divisionModel = _numericPointerModel.CreateCustomDivision();
                divisionModel.Label = division.LabelPresenter.ToString();
                divisionModel.Value = ConvertCustomDivisionValue(_numericPointerModel.ValueType, division);
                _numericPointerModel.AddCustomDivision(divisionModel);

                // Need to adjust boundries if needed.
                if (_ops.Compare(divisionModel.Value, _numericPointerModel.Maximum) > 0)
                {
                    _numericPointerModel.Maximum = divisionModel.Value;
                }
                else if (_ops.Compare(divisionModel.Value, _numericPointerModel.Minimum) < 0)
                {
                    _numericPointerModel.Minimum = divisionModel.Value;
                }

                transaction.Commit();
            }
        }
        #endregion

        #region Implementation of INotifyPropertyChanged

        /// <summary>
        /// Occurs when a property has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        private void OnViewModelBackingCustomDivisionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (DependencyPropertyListener listener in _listeners)
            {
                listener.Changed -= OnCustomDivisionPropertyChanged;
            }

            _listeners.Clear();

            // Clearing the cached items makes the next read rebuild them from
            // BackingCustomDivisions with fresh listeners. The old listeners are detached above,
            // so none keep firing for replaced items.
            _editableLabelInfoItems = null;
            RaisePropertyChanged(nameof(EditableLabelInfoItems));

            _dataModelCollectionView = null;
            RaisePropertyChanged(nameof(SortedValueCollectionView));
        }

        private void OnCustomDivisionPropertyChanged(object sender, DependencyPropertyListenerChangedEventArgs e)
        {
            // We are in the middle of transaction (DeleteItem, UpdateModelElements), following logic repair the processing.
            if (_numericPointerModel.TransactionManager.IsTransacting)
            {
                return;
            }

            var sourceElement = (CustomDivision)e.Source;
            // Validation runs on every label or value edit and sets Error to match the current
            // data.
            var data = ValidateData();
            if (data.Item1 == CustomDivisionError.NoError)
            {
                // if no error, clear the Error state of Viewmodel
                Error = null;
            }

            if (e.PropertyName == CustomDivision.ValueProperty.Name)
            {
                var oldValue = e.OldValue;
                // This applies only when the duplicate found has the same value as the element
                // just edited, so only the edited item is corrected.
                if (data.Item1 == CustomDivisionError.DuplicatedValue && data.Item2.Value.Equals(sourceElement.Value))
                {
                    // Without an old value, or if the list still contains it, look for the next unique value.
                    if (oldValue == null || _editableLabelInfoItems.Find(infoItem => infoItem.Value.Equals(oldValue)) != null)
                    {
                        var nextValue = GetNextUniqueValue(sourceElement.Value);
                        // An unchanged result means every value of the type is taken, so the
                        // duplicate stays and is reported as an error.
                        if (nextValue.Equals(sourceElement.Value))
                        {
                            Error = LocalizedStrings.NumericPointerTextLabelsEditorDataModel_DuplicatedValuesNotAllowedError;
                        }
                        else
                        {
                            // Use the next unique value.
                            sourceElement.Value = nextValue;
                        }
                    }
                    else
                    {
                        // Use the old value;
                        sourceElement.Value = oldValue;
                    }
                }

                // This runs for every value edit, including one just corrected above. The model
                // then receives the final value, and Minimum and Maximum follow the new extremes.
                CommitTextBoxValue(sourceElement, sourceElement.Value);
                // Dropping the cached view makes the next read rebuild it, so the edited item
                // moves to its sorted position.
                _dataModelCollectionView = null;
                RaisePropertyChanged(nameof(SortedValueCollectionView));
            }
            else if (e.PropertyName == ScaleLabeledDivisions.LabelPresenterProperty.Name)
            {
                // The previous label text is kept so a rejected duplicate can be reverted to it.
                var oldValue = e.OldValue.ToString();
                var newValue = ((CustomDivision)e.Source).LabelPresenter.ToString();
                if (data.Item1 == CustomDivisionError.DuplicatedLabel && data.Item2.LabelPresenter.ToString().Equals(sourceElement.LabelPresenter.ToString()))
                {
                    // A duplicated label is rolled back to the previous label. If there was no
                    // previous text, a unique name is made from the typed label instead.
                    newValue = string.IsNullOrEmpty(oldValue) ? GetNextUniqueLabel(sourceElement.LabelPresenter.ToString()) : oldValue;

                    var customNewValue = new CustomDivisionLabelPresenter(newValue);
                    customNewValue.Freeze();
                    sourceElement.LabelPresenter = customNewValue;
                }

                CommitTextBoxLabel(sourceElement, newValue);
            }
        }

        #region Comparison and checking methods
        private object GetNextUniqueValue(object baseValue)
        {
            // The candidate search checks against the values stored in the model, not the items in
            // the editor.
            var uniqueValues = new object[_numericPointerModel.CustomDivisions.Count()];
            var index = 0;

            _numericPointerModel.CustomDivisions.ForEach(division => uniqueValues[index++] = division.Value);

            object uniqueValue = baseValue;
            bool foundDuplicate = true;
            var maxRange = NumericRangeHelpers.GetMaximumRange(_numericPointerModel.ValueType, false);
            var maxValue = maxRange.GetMaximum();
            // Starting from the base value, this increments until the value matches no value in
            // the model. From the type's maximum it wraps to the type's minimum. For example, with
            // values 3, 4 and 5 and base 4, the result is 6. If the search comes back around to
            // the base value, no free value exists and the base value is returned unchanged.
            while (foundDuplicate)
            {
                foundDuplicate = false;

                if (uniqueValues.Any(value => _ops.Compare(uniqueValue, value) == 0))
                {
                    foundDuplicate = true;

                    uniqueValue = uniqueValue.Equals(maxValue)
                                    ? maxRange.GetMinimum()
                                    : _ops.Increment(uniqueValue);

                    if (uniqueValue.Equals(baseValue))
                    {
                        return baseValue;
                    }
                }
            }

            return uniqueValue;
        }

        private string GetNextUniqueLabel(string baseValue)
        {
            var uniqueNames = new List<string>();

            // Existing model labels are collected so the new name avoids all of them.
            _numericPointerModel.CustomDivisions.ForEach(item => uniqueNames.Add(item.Label));
            return UniqueNameHelpers.CreateUniqueName(uniqueNames, baseValue);
        }

        private void CommitTextBoxLabel(CustomDivision info, string label)
        {
            int index = EditableLabelInfoItems.IndexOf(info);

            // The model division is looked up by the editable item's position, which relies on
            // both lists sharing the same order.
            CustomDivisionModel item = _numericPointerModel.CustomDivisions.ElementAt<CustomDivisionModel>(index);
            using (IActiveTransaction transaction = _numericPointerModel.TransactionManager.BeginTransaction("Update custom division's Label"))
            {
                item.Label = label;

                transaction.Commit();
            }
        }

        private void CommitTextBoxValue(CustomDivision info, object value)
        {
            int index = EditableLabelInfoItems.IndexOf(info);

            // The model division is looked up by the editable item's position, which relies on
            // both lists sharing the same order.
            CustomDivisionModel item = _numericPointerModel.CustomDivisions.ElementAt<CustomDivisionModel>(index);
            using (IActiveTransaction transaction = _numericPointerModel.TransactionManager.BeginTransaction("Update custom division's Value"))
            {
                item.Value = value;

                // Need to sort the list by the Value property (like SortedValueCollectionView)
                // because we want to hard commit and not lazy sort.
                var sortedList = EditableLabelInfoItems.ToList();
                sortedList.Sort(CompareCustomDivisionByValue);

                object minValue = sortedList.First().Value;
                object maxValue = sortedList.Last().Value;
                if (_ops.Compare(minValue, maxValue) != 0)
                {
                    // Make sure that we are setting Min and Max.
                    _numericPointerModel.Minimum = minValue;
                    _numericPointerModel.Maximum = maxValue;
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// A null on either side reports the pair as equal rather than calling the value
        /// operations.
        /// </summary>
        private int CompareCustomDivisionByValue(CustomDivision left, CustomDivision right)
        {
            if (left != null && right != null)
            {
                return _ops.Compare(left.Value, right.Value);
            }

            return 0;
        }

        private CustomDivision GetNextDivision(NIType valueType)
        {
            int divisionCount = EditableLabelInfoItems.Count;
            // Candidate indices run from the current item count up to three times that count. With
            // 3 items, for example, the values tried are 3 through 9. The first candidate whose
            // label and value clash with no existing item is used. First throws
            // InvalidOperationException if none of them qualifies.
            return Enumerable.Range(divisionCount, 1 + (2 * divisionCount))
                             .Select(index => CreateCustomDivision(valueType, index))
                             .First(IsCustomDivisionUnique);
        }

        private CustomDivision CreateCustomDivision(NIType valueType, int index)
        {
            // A new division's value is its index converted to the value type, and its label
            // starts empty.
            var divisionInfo = new CustomDivision(ConvertIndexValue(valueType, index));
            divisionInfo.LabelPresenter = new CustomDivisionLabelPresenter(string.Empty);

            return divisionInfo;
        }

        private object ConvertIndexValue(NIType valueType, int index)
        {
            object convertedValue;
            _ops.TryConvert(index, out convertedValue);
            // The converted index is then brought to the pointer's value type.
            return DataServices.ConvertData(convertedValue, valueType);
        }

        private bool IsCustomDivisionUnique(CustomDivision newDivision)
        {
            var newLabel = newDivision.LabelPresenter?.ToString();
            bool foundDuplicated = false;
            for (int index = 0; !foundDuplicated && index < EditableLabelInfoItems.Count; index++)
            {
                CustomDivision currentDivision = EditableLabelInfoItems.ElementAt(index);

                // Empty labels never count as duplicates, because new divisions are created with
                // an empty label.
                if (newLabel == currentDivision.LabelPresenter.ToString())
                {
                    foundDuplicated = !string.IsNullOrEmpty(newLabel) || _ops.Compare(currentDivision.Value, newDivision.Value) == 0;
                }
                else if (_ops.Compare(currentDivision.Value, newDivision.Value) == 0)
                {
                    foundDuplicated = true;
                }
            }

            return !foundDuplicated;
        }

        private static object ConvertCustomDivisionValue(NIType valueType, CustomDivision division)
        {
            return DataServices.ConvertData(division.Value, valueType);
        }

        private static readonly Tuple<CustomDivisionError, CustomDivision> NoErrorInfo =
            new Tuple<CustomDivisionError, CustomDivision>(CustomDivisionError.NoError, null);

        private Tuple<CustomDivisionError, CustomDivision> ValidateDataCore()
        {
            var labels = new HashSet<string>();
            // Values are compared through the type's numeric operations, so two numerically equal
            // values count as duplicates even if their objects differ.
            var values = new HashSet<object>(new ValueComparer(_ops));

            if (_editableLabelInfoItems != null)
            {
                // Validate custom divisions for duplicate labels.
                foreach (var division in _editableLabelInfoItems)
                {
                    // A division with a null value ends validation at once and reports no error,
                    // whatever the remaining items hold.
                    if (division.Value is null)
                    {
                        return NoErrorInfo;
                    }

                    var currentLabelText = division.LabelPresenter.ToString();
                    // Labels are compared by their exact text, so labels differing only in case
                    // are distinct.
                    if (!labels.Add(currentLabelText))
                    {
                        return new Tuple<CustomDivisionError, CustomDivision>(CustomDivisionError.DuplicatedLabel, division);
                    }
                }

                // Validate custom divisions for duplicate values and parseable values.
                foreach (var division in _editableLabelInfoItems)
                {
                    object convertedValue;
                    // Each value goes through its text form and is parsed by the value type's
                    // operations. Any value whose text cannot be parsed for that type is reported
                    // as CannotParseValue.
                    var currentValueText = division.Value.ToString();
                    if (_ops.TryConvert(currentValueText, out convertedValue) == ConversionResult.Failed)
                    {
                        return new Tuple<CustomDivisionError, CustomDivision>(CustomDivisionError.CannotParseValue, division);
                    }

                    if (!values.Add(convertedValue))
                    {
                        return new Tuple<CustomDivisionError, CustomDivision>(CustomDivisionError.DuplicatedValue, division);
                    }
                }
            }

            return NoErrorInfo;
        }
        #endregion

        /// <summary>
        /// Compares division values using the numeric operations of the value type, and strings by the current culture.
        /// </summary>
        private sealed class ValueComparer : IEqualityComparer<object>
        {
            private readonly ISelectorNumericOperations _ops;

            public ValueComparer(ISelectorNumericOperations ops)
            {
                _ops = ops;
            }

            bool IEqualityComparer<object>.Equals(object x, object y)
            {
                if (x is string && y is string)
                {
                    // Two strings are equal when the current culture compares them as equal.
                    return StringComparer.CurrentCulture.Compare(x, y) == 0;
                }

                return _ops.Compare(x, y) == 0;
            }

            int IEqualityComparer<object>.GetHashCode(object obj)
            {
                return obj.GetHashCode();
            }
        }
    }
}
