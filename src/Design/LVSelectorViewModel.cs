using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using NationalInstruments.CommonModel;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DataInfrastructure;
using NationalInstruments.DataInfrastructure.Descriptors;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Restricted;
using NationalInstruments.SourceModel;
using SMTextAlignmentConverter = NationalInstruments.RuntimeSerialization.SMTextAlignmentConverter;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Base view model for LVSelector view. Not all mechanisms are supported in the base view model.
    /// </summary>
    public abstract class LVSelectorViewModel : PanelControlViewModel,
        ISelectorEditItemsViewModel,
        IDataTypeGalleryEditor
    {
        private bool _ignoreViewValueChanges;
        private readonly RangeObservableCollection<SelectorInfo> _backingCollection = new RangeObservableCollection<SelectorInfo>();
        private Dictionary<ISelectorInfoModel, SelectorInfo> _selectorEntries = new Dictionary<ISelectorInfoModel, SelectorInfo>();

        /// <summary>
        /// A method maker closed over ConvertValue&lt;TNewValue, TOldValue&gt;. It turns a pair of
        /// runtime Types into a typed converter call, because the entry's current type and the
        /// model's type are only known at run time.
        /// </summary>
        private static readonly IGenericMaker<Func<object, object>> _convertMaker =
            GenericMemberUtility.CreateMethodMaker<object, object>(() => ConvertValue<object, object>(null));

        /// <summary>
        /// Initializes a new instance of the <see cref="LVSelectorViewModel"/> class.
        /// </summary>
        /// <param name="model">The LVSelector source model.</param>
        protected LVSelectorViewModel(LVSelectorModel model)
            :base(model)
        {
        }

        /// <summary>
        /// Gets the source model of this LVSelectorViewModel instance as an LVSelectorModel.
        /// </summary>
        protected LVSelectorModel SelectorModel => (LVSelectorModel)Model;

        #region view properties

        /// <summary>
        /// Gets the items used in the enum. Each index is a <see cref="SelectorInfo"/> object. The items can be used to set the ItemsSource on a LabVIEW Selector Control.
        /// </summary>
        public RangeObservableCollection<SelectorInfo> BackingCollection
        {
            get { return _backingCollection; }
        }

        /// <summary>
        /// Gets the index of the view value in the list of <see cref="SelectorInfo"/> objects.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                // Entries are matched with Equals on boxed values, so the runtime types must
                // agree. A boxed 1 (int) never equals a boxed 1L (long), so the entry values must
                // already be in the model's runtime type.
                return _backingCollection.IndexOf(t => t.Value.Equals(SelectorModel.Value));
            }
        }

        #endregion

        /// <inheritdoc/>
        public override IEnumerable<Type> SkinTypes
        {
            get
            {
                return Enumerable.Empty<Type>();
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not the view model should update the BackingCollection when 
        /// SelectorInfos are added or removed. Descendents can use this to enable/disable the behavior.
        /// </summary>
        protected virtual bool ShouldMaintainBackingCollection
        {
            get
            {
                return true;
            }
        }

        /// <inheritdoc/>
        protected override bool ShouldUpdateHeightWhenFontSizeChanges
        {
            get { return true; }
        }

        /// <summary>
        /// Gets or sets the numeric control view helper.
        /// </summary>
        protected LVSelectorControlViewHelper Helper { get; set; }

        /// <summary>
        /// Gets the actual LVSelector element.
        /// </summary>
        protected LVSelector SelectorElement
        {
            get
            {
                return ProxiedElement as LVSelector;
            }
        }

        #region IPanelControlViewModel members

        /// <inheritdoc/>
        public override ResizeDirections ResizeDirections
        {
            get
            {
                return ResizeDirections.Horizontal | ResizeDirections.Vertical;
            }
        }

        /// <inheritdoc/>
        public override object CreateView()
        {
            Type selectorType = PFTypes.NITypeToRuntimeType(SelectorModel.ValueType);
            FrameworkElement selectorElement = CreateViewForType(selectorType);
            Helper = CreateHelper(selectorType, this, selectorElement);
            return selectorElement;
        }

        /// <summary>
        /// Clears the backing collection, sets the ItemsSource of the new view, and adds the components of the source model.
        /// </summary>
        /// <param name="newView">The new view.</param>
        protected void SetupNewView(FrameworkElement newView)
        {
            // Both lists are cleared before refilling. AddSelectorInfoComponents uses
            // Dictionary.Add, which throws if a component from a previous view is still
            // registered.
            _backingCollection.Clear();
            _selectorEntries.Clear();

            //Ensure the view knows where to fetch the selector info objects
            LVSelector selectorView = newView as LVSelector;
            // The items source is only assigned when it differs, so rebinding the same view does
            // not reset its items.
            if (selectorView != null && selectorView.SelectorInfoItemsSource != _backingCollection)
            {
                selectorView.SelectorInfoItemsSource = _backingCollection;
            }

            // Add on top of the BindToView method. This will set the Front Panel as the "AttachedControlFocusBehavior",
            // which will keep the VI history focus on the Front Panel when the user is configuring this device. This
            // is the desired behavior in the IDE.
            PlatformVisual editPanelVisual = EditControl?.EditPanel ?? PlatformVisual.NullVisual;
            ControlFocusBehavior.SetIsAttachedControlFocusBehavior(newView, editPanelVisual);

            //Prevent duplicate SelectorInfos in the BackingCollection due to binding being set before components are added.
            if (selectorView != null)
            {
                // Components are only added once the view is an LVSelector whose items source
                // already points at the backing collection.
                AddSelectorInfoComponents();
            }
        }

        /// <inheritdoc/>
        public override void BindToView(PlatformVisual view)
        {
            base.BindToView(view);

            // A NullVisual has no FrameworkElement to set up, so view setup is skipped.
            if (view != PlatformVisual.NullVisual)
            {
                // View must be a FrameworkElement (not other Media3D visual types)
                FrameworkElement selectorView = view.AsFrameworkElement;
                SetupNewView(selectorView);
            }
        }

        #endregion
        #region IProxyAndModelMappings members

        /// <inheritdoc/>
        public override void DoRemoveProxiedObject(ViewEntry entry)
        {
            base.DoRemoveProxiedObject(entry);

            LVSelector numericView = entry.ProxiedElement as LVSelector;
            if (numericView != null)
            {
                //No longer binding the backing collection here because the selector is being unloaded in the FPanel, and should not support any
                //kind of two-way binding-induced data movement. This will leave the backing collection empty in the wizard.
                numericView.SelectorInfoItemsSource = null;
            }
        }
        #endregion

        #region IPanelControlDesigner members

        /// <inheritdoc/>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            if (identifier.Name == nameof(LVSelectorModel.ValueType) || identifier.Name == nameof(LVSelectorModel.Value))
            {
                // While a view exists but no helper does, type and value changes are dropped,
                // because both cases below go through Helper.
                if ((Helper == null) && (ProxiedElement != null))
                {
                    return;
                }
            }

            switch (identifier.Name)
            {
                case nameof(LVSelectorModel.ValueType):
                    var desiredType = PFTypes.NITypeToRuntimeType((NIType)value);
                    // The view is rebuilt only when the runtime type changes. Two NITypes that map
                    // to the same runtime type keep the current view and helper.
                    if (Helper.ValueType != desiredType)
                    {
                        //Need to unhook value change event hander on view helper to avoid propagating changes
                        Helper.UnhookEventHandler();

                        //Recreate the view and view helper to ensure type change is completed properly.
                        FrameworkElement newView = CreateViewForType(desiredType);
                        // The old helper is unhooked above first, so the old view's ValueChanged
                        // cannot write back into the model while it is replaced.
                        Helper = CreateHelper(desiredType, this, newView);

                        //Don't need to update model properties during value type change because model does so itself.

                        //Only one property can be updated over the replace view handoff - 
                        //all other updates go in to the transaction and are executed on the next debounce. 
                        ReplaceView(newView);
                    }
                    return;
                case nameof(LVSelectorModel.Value):
                    UpdateViewValue(value);
                    return;
                case nameof(LVSelectorModel.AllowUndefinedValueEntry):
                    SelectorElement.AllowUndefinedValueEntry = (bool)value;
                    return;
                case nameof(LVSelectorModel.IsTypeAheadEnabled):
                    SelectorElement.IsTypeAheadEnabled = (bool)value;
                    return;
                case nameof(LVSelectorModel.VisualMode):
                    SelectorElement.VisualMode = (SelectorVisualMode)value;
                    return;
                case nameof(LVSelectorModel.InteractionMode):
                    var interaction = (SelectorInteractionModes)value;
                    // Off is not passed to the element. Instead the element gets the full
                    // read-write interaction set, and the indicator is forced to render.
                    var isOff = interaction == SelectorInteractionModes.Off;
                    SelectorElement.InteractionMode = isOff
                        ? SelectorInteractionModes.ReadWrite|SelectorInteractionModes.FrontPanel|SelectorInteractionModes.Keyboard|SelectorInteractionModes.SelectionMouse
                        : interaction;

                    //the indicator is bound to whether it is interactive. This overrides
                    //the default binding to force it to be visible in the off state.
                    ViewAppearance.SetRenderIndicator(SelectorElement, isOff);
                    return;
                case nameof(LVSelectorModel.TextAlignment):
                    Block.SetTextAlignment(SelectorElement, SMTextAlignmentConverter.ToTextAlignment((SMTextAlignment)value));
                    return;
                default:
                    break;
            }

            base.SetProperty(identifier, value);
        }
        #endregion

        #region Component Add/Remove methods
        private void AddSelectorInfoComponents()
        {
            //Adding SelectorInfos directly to the backing collection collides in certain cases at load time - two are added.
            //The with a temp list avoids the synchronous notification to the view, ensuring only one change notification.
            var sInfos = new List<SelectorInfo>();
            // Dictionary.Add throws on a component that is already registered. This is why the
            // method is only reached after both lists are cleared in SetupNewView.
            foreach (var component in Element.Components.OfType<SelectorInfoModel>())
            {
                var info = GetSelectorInfo(component);
                sInfos.Add(info);
                _selectorEntries.Add(component, info);
            }

            // A single AddRange raises one change notification instead of one per entry.
            _backingCollection.AddRange(sInfos);
        }

        private SelectorInfo GetSelectorInfo(SelectorInfoModel selectorInfoModel)
        {
            // Returns null when the component's view model is not a SelectorInfoViewModel. The
            // callers add that null to the lists as it is.
            var vm = EditControl.FindOrCreateViewModelForModel(this, selectorInfoModel) as SelectorInfoViewModel;
            if (vm != null)
            {
                //the data binding in the SelectorInfoViewModel
                //is just a view to view data binding and will not actually
                //update the data in the SelectorInfo or its model. As a result
                //whenever a SelectorInfo is shown in the Wizard, the values can
                //be wrong, so we will overwrite them with the backing model.
                vm.EnsureViewCreated();
                var info = (SelectorInfo)vm.ProxiedElement;
                var infoValueType = info.Value.GetType();
                // For an array value type the element type is used, since each entry holds one
                // element.
                var runtimeType = PFTypes.NITypeToRuntimeType(SelectorModel.ValueType.GetElementTypeIfArray());

                //convert the backing values to the new type if the selector's value type changes. This prevents issues
                //between portable and native application environments, where the expected type defined in the model
                //would differ from the runtime's SelectorInfo object, possibly causing exceptions.
                if (infoValueType != runtimeType)
                {
                    // runtimeType goes first to fill TNewValue, and infoValueType second to fill
                    // TOldValue. For example, a stored double with a model type of Int32 builds
                    // ConvertValue<int, double>.
                    Func<object, object> convert = _convertMaker.Make(runtimeType, infoValueType);
                    info.Value = convert(info.Value);
                }

                return info;
            }

            return null;
        }

        /// <inheritdoc/>
        public override void ComponentAdded(Element owner, Element newComponent, int insertedAtIndex, TransactionItem transactionItem)
        {
            base.ComponentAdded(owner, newComponent, insertedAtIndex, transactionItem);

            // Leaving this comment out may cause reordering issues in the LVSelector again. The below is present
            // to fix a reordering issue in the VI preview.

            // If this is a reordering instead of an undo, and if the LVSelector UI is not currently not externally
            // managed, we are reordering SelectorInfo objects. The actual change to the list is made by FP code, we
            // only need to change the backing collection.
            OwnerComponentTransactionItem ownerComponentTransaction = transactionItem as OwnerComponentTransactionItem;
            // This only handles a reorder within the same owner. A move to another owner falls
            // through to the add path below.
            if (newComponent is SelectorInfoModel
                && ownerComponentTransaction != null
                && ownerComponentTransaction.ChangeType == OwnerComponentChangeType.Reorder
                && ownerComponentTransaction.NewOwner == ownerComponentTransaction.OldOwner
                && Entry != null
                && !Entry.IsExternallyManaged)
            {
                //Prevent backing collection from being changed if its values are bound
                if (ShouldMaintainBackingCollection)
                {
                    if (transactionItem.State == TransactionState.Undone)
                    {
                        // On undo the move runs backwards, from the new index to the old one.
                        _backingCollection.Move(ownerComponentTransaction.NewComponentIndex, ownerComponentTransaction.OldComponentIndex);
                    }
                    else
                    {
                        _backingCollection.Move(ownerComponentTransaction.OldComponentIndex, ownerComponentTransaction.NewComponentIndex);
                    }
                }

                // Don't need to update view - This update came from the FP. View order changes are not persisted. The backing values are persisted, but the
                // change has already happened in the backing collection, so no need to update again (this would result in a VI front panel still in the 
                // design state).
                return;
            }

            // If this is a new SelectorInfo and the LVSelector UI is not currently externally managed, we need to put this SelectorInfo into the array at the right place.
            if (newComponent is SelectorInfoModel && Entry != null && !Entry.IsExternallyManaged)
            {
                //only care about added selectorInfos.
                SelectorInfoModel selectInfoComponent = newComponent as SelectorInfoModel;

                var info = GetSelectorInfo(selectInfoComponent);
                // The position is taken from the model's SelectorInfos by DisplayValue. If display
                // texts repeat, the first match wins.
                var index = FindIndexOfSelectorInfo(info);
                //Prevent backing collection from being changed if its values are bound
                if (ShouldMaintainBackingCollection)
                {
                    _backingCollection.Insert(index, info);
                }
                // The entry is recorded even when the backing collection is not maintained, so
                // ComponentRemoved can still find and forget it.
                _selectorEntries.Add(selectInfoComponent, info);
            }
        }

        /// <summary>
        /// Finds the index of the <see cref="SelectorInfo"/> given the display value.
        /// </summary>
        /// <param name="info">The SelectorInfo to inspect.</param>
        /// <returns>The new index.</returns>
        protected virtual int FindIndexOfSelectorInfo(SelectorInfo info)
        {
            return SelectorModel.SelectorInfos.IndexOf((selectorInfo) => selectorInfo.DisplayValue.Equals(info.DisplayValue));
        }
        #endregion

        /// <inheritdoc/>
        public override void ComponentRemoved(Element owner, Element oldComponent, TransactionItem transactionItem)
        {
            base.ComponentRemoved(owner, oldComponent, transactionItem);

            //OwnerComponentChangeType.Reorder indicates that the component was only moved within the model layer. No need to update the backing collection
            OwnerComponentTransactionItem ownerComponentTransaction = transactionItem as OwnerComponentTransactionItem;
            // For a reorder, the move is applied in ComponentAdded. Removing here as well would
            // drop the entry.
            if (ownerComponentTransaction != null && ownerComponentTransaction.ChangeType == OwnerComponentChangeType.Reorder)
            {
                return;
            }

            ISelectorInfoModel selectorInfoComponent = oldComponent as ISelectorInfoModel;
            SelectorInfo info;
            // Components that were never registered, such as non-selector components, are ignored.
            if (selectorInfoComponent != null && _selectorEntries.TryGetValue(selectorInfoComponent, out info))
            {
                //Prevent backing collection from being changed if its values are bound.								
                if (ShouldMaintainBackingCollection)
                {
                    _backingCollection.Remove(info);
                }

                _selectorEntries.Remove(selectorInfoComponent);
            }
        }

        #region ViewModelElement members
        /// <inheritdoc/>
        public override void BindChildViewsToViewModels()
        {
            base.BindChildViewsToViewModels();

            // This query is lazy. Any, Count and Zip each enumerate it again, and each pass calls
            // FindOrCreateChildViewModel for every component.
            var childViewModels = Element.Components.Select(FindOrCreateChildViewModel).OfType<SelectorInfoViewModel>();

            // If the view models haven't been hooked up (because the element was deserialized from the front panel, we should not replace the runtime items).
            if (SelectorElement == null || 
                ((SelectorElement.SelectorInfoItemsSource == null) && !childViewModels.Any()))
            {
                return;
            }

            // Zip pairs view models with items by position, so both lists must have the same
            // length.
            if (childViewModels.Count() != SelectorElement.SelectorInfoItemsSource.Count())
            {
                throw new InvalidOperationException("Mismatch between child view and view model lists.");
            }

            foreach (var pair in EnumerableHelper.Zip(childViewModels, SelectorElement.SelectorInfoItemsSource))
            {
                var vm = pair.Key;
                // An entry that is already externally managed is reused. Any other entry is
                // replaced by an externally managed one before binding.
                if (vm.Entry == null || !vm.Entry.IsExternallyManaged)
                {
                    ViewEntry newEntry = new ViewEntry(isExternallyManaged:true);
                    vm.Entry = newEntry;
                }
                vm.Entry.BindToView(pair.Value, pair.Value);
            }
        }

        /// <inheritdoc/>
        public override void Removed()
        {
            base.Removed();

            foreach (var child in Element.Components.OfType<SelectorInfoModel>())
            {
                // Each child's designer item registration is cleared when the selector is removed.
                EditControl.RegisterDesignerItem(null, child);
            }
        }
        #endregion

        /// <summary>
        /// Sets the constrained property values on the SelectorInfo objects when the test panel runs.
        /// </summary>
        /// <param name="runtimeVisual">The test panel view.</param>
        public override void OnRunFinished(PlatformVisual runtimeVisual)
        {
            base.OnRunFinished(runtimeVisual);
            // The cast throws InvalidCastException if the run view is not an LVSelector.
            LVSelector runtimeSelector = (LVSelector)(FrameworkElement)runtimeVisual;

            //We need to turn off the DisabledIndexes to avoid being left in a bad state and to be consistent with numeric controls
            //Because disabled indexes is linked to IsEnabled on the runtime model, we need to ensure that we turn off the IsEnabled states as well.
            if (runtimeSelector.SelectorInfoItemsSource != null)
            {
                var sInfoRuntimeEnumerator = runtimeSelector.SelectorInfoItemsSource.GetEnumerator();
                var sInfoModelEnumerator = SelectorModel.SelectorInfos.GetEnumerator();
                // The runtime enumerator is advanced first, so the loop stops at the shorter list.
                // For example, 5 runtime items and 3 models re-enable 3 models.
                while (sInfoRuntimeEnumerator.MoveNext() && sInfoModelEnumerator.MoveNext())
                {
                    (sInfoModelEnumerator.Current as SelectorInfoModel).IsEnabled = true;
                }
            }

            // DisabledIndexes is cleared after the models are re-enabled, because the two are
            // linked through IsEnabled.
            runtimeSelector.ClearValue(LVSelector.DisabledIndexesProperty);
        }

        internal IDisposable IgnoreViewValueChanges()
        {
            // Nested scopes are not counted. Disposing any scope turns the flag off, even while an
            // outer scope is still open.
            _ignoreViewValueChanges = true;
            return new DisposeAction(() => _ignoreViewValueChanges = false);
        }

        /// <summary> Called when the selected value changes.</summary>
        /// <param name="newValue">New At index value.</param>
        protected void OnValueChanged(object newValue)
        {
            if (Model != null && !_ignoreViewValueChanges)
            {
                switch (Model.TransactionManager.ShouldBeginTransaction())
                {
                    // There is no open transaction, so the change gets its own non-user
                    // transaction.
                    case BeginTransactionState.Allowed:
                        using (IActiveTransaction trans = Model.TransactionManager.BeginTransaction("Update value", TransactionPurpose.NonUser))
                        {
                            SelectorModel.Value = newValue;
                            trans.Commit();
                        }

                        break; 
                    // A transaction is already open, so the value is set inside it.
                    case BeginTransactionState.Disallowed:
                        SelectorModel.Value = newValue;
                        break;
                    case BeginTransactionState.Failed:
                        // A transaction cannot start now, so the change is queued as a
                        // compensating top-level transaction.
                        Model.TransactionManager.TransactTopLevel("Update value when possible", TransactionPurpose.Compensating, () => { SelectorModel.Value = newValue; });
                        break;
                }
            }
        }

        /// <summary>
        /// Updates the view value.
        /// </summary>
        /// <param name="value">The value to be set.</param>
        protected void UpdateViewValue(object value)
        {
            NIType valueType = SelectorModel.ValueType;
            // A null model value shows the default value of the model's type rather than null.
            if (value != null)
            {
                object newValue = DataServices.ConvertData(value, valueType);
                Helper.SetValue(newValue);
            }
            else
            {
                Helper.SetValue(NITypeDefaultDataExtensions.CreateDefaultValue(valueType));
            }
        }

        /// <summary>
        /// Creates a new <see cref="LVSelectorControlViewHelper" />.
        /// </summary>
        /// <param name="numericType">The new type.</param>
        /// <param name="viewModel">The selector view model.</param>
        /// <param name="view">The framework view.</param>
        /// <returns>The new helper.</returns>
        protected virtual LVSelectorControlViewHelper CreateHelper(Type numericType, LVSelectorViewModel viewModel, FrameworkElement view)
        {
            // A hack. Currently we do not have a way to change data types for the registered types at runtime.
            // Thereby we need to create new ViewModel for each type in order to create the view for the correct type.
            var helperType = typeof(LVSelectorControlViewHelper<>).MakeGenericType(numericType);
            // Activator picks the constructor from the runtime argument types. The view must
            // therefore be an LVSelector, or no constructor matches and creation throws.
            return (LVSelectorControlViewHelper)Activator.CreateInstance(helperType, new object[] { viewModel, view });
        }

        /// <summary>
        /// Creates the frontend framework view for the selector element based on the underlying type.
        /// </summary>
        /// <param name="selectorType">Type of the selector element.</param>
        /// <returns>The new view.</returns>
        /// <remarks>This will be called from Helper from the control logic of the IDE.</remarks>
        protected abstract FrameworkElement CreateViewForType(Type selectorType);

        /// <summary>
        /// Returns the converted value boxed as object, so every closed version fits
        /// Func&lt;object, object&gt;. The TryConvert result is not checked, so the caller gets
        /// whatever the converter left in the out parameter.
        /// </summary>
        private static object ConvertValue<TNewValue, TOldValue>(TOldValue oldValue)
        {
            TNewValue newValue;
            DataTypeDescriptors.GetConverter<TOldValue, TNewValue>().TryConvert(oldValue, out newValue);
            return newValue;
        }

        #region IDataTypeGalleryEditor

        /// <summary>
        /// Called by the Wizard to convert the values in the backing collection to the new type.
        /// </summary>
        public void ConvertBackingCollectionTypes(NIType type)
        {
            // Every entry is converted in place to the given type. Entries are updated but not
            // added, removed or reordered.
            foreach (SelectorInfo info in _backingCollection)
            {
                info.Value = DataServices.ConvertData(info.Value, type);
            }
        }

        #endregion
        #region IDataTypeComboEditor Members
        /// <see cref="IDataTypeComboEditor"/>
        public NIType SelectedDataType
        {
            get { return (Model as LVSelectorModel).ValueType; }
        }

        /// <summary>
        /// Gets or sets list of registered data type ComboBoxItems, this needs to be overridden in derived classes if they want support CustomDataType.
        /// </summary>
        public IEnumerable<DataTypeOption> RegisteredOptions { get; set; }

        /// <summary>
        /// Sets the selected data option to an option based on SelectedDataType, this method is used for the bindings.
        /// </summary>
        public DataTypeOption SelectedDataOption
        {
            get
            {
                // The auto option wins only when the model adapts to the diagram type and that
                // option is compatible. Otherwise the first option compatible with the current
                // type is used, or null if there is none.
                var autoMode = RegisteredOptions.OfType<AutoDataTypeOption>().FirstOrDefault();
                if (Model.ToBindable().GetAdaptToDiagramType(LVSelectorModel.ValueSymbol)
                    && autoMode != null && IsCompatibleOption(autoMode) == PropertyTypeCompatibility.Compatible)
                {
                    return autoMode;
                }
                return RegisteredOptions.FirstOrDefault(option => option.IsCompatibleType(SelectedDataType));
            }
        }

        /// <summary>
        /// Sets the new data type and also replace the view so that we create a new view.
        /// </summary>
        /// <param name="dataTypeOption">Option that contains data type, named data type and whether the option is compatible to current type.</param>
        public void SetDataType(DataTypeOption dataTypeOption)
        {
            using (IActiveTransaction trans = TransactionManager.BeginTransaction("Set property", TransactionPurpose.User))
            {
                // Choosing the auto option only sets the adapt flag and leaves the value type
                // untouched. Any other option also sets the value type and the data item type.
                var adaptToGlobalType = dataTypeOption is AutoDataTypeOption;
                Model.ToBindable().SetAdaptToDiagramTypeOnRoot(adaptToGlobalType);
                if (!adaptToGlobalType)
                {
                    var selectorModel = Model as LVSelectorModel;
                    selectorModel.ValueType = dataTypeOption.DataType;
                    selectorModel.UpdateDataItemType(dataTypeOption.DataType);
                }
                
                // Committing once puts the flag and type changes into a single user transaction,
                // so one undo reverts them all.
                trans.Commit();
            }
        }

        /// <see cref="IDataTypeComboEditor"/>
        public Terminal TerminalToConfigure
        {
            get { return null; }
        }

        /// <see cref="IDataTypeComboEditor"/>
        public IViewModel ViewModel
        {
            get { return this; }
        }


        /// <summary>
        ///  Delegates to <see cref="IsItCompatible"/>.
        /// </summary>
        /// <param name="dataTypeOption">Option that contains data type, named data type and whether the option is compatible to current type.</param>
        public PropertyTypeCompatibility IsCompatibleOption(DataTypeOption dataTypeOption)
        {
            return IsItCompatible(dataTypeOption);
        }

        /// <summary>Returns whether the current instance is compatible with <paramref name="dataTypeOption" />.</summary>
        /// <param name="dataTypeOption">Option that contains data type, named data type and whether the option is compatible to current type.</param>
        /// <returns>Returns Incompatible by default.</returns>
        /// <remarks>This method needs to be in sync with the logic in <see cref="SetDataType"/>. <see cref="SetDataType"/>,
        /// which is called to change the data type, assumes that it can successfully set any type that is marked as compatible via the
        /// results of this method. See the <remarks> section of <see cref="DataTypeOption" /> for more details.</remarks>
        protected virtual PropertyTypeCompatibility IsItCompatible(DataTypeOption dataTypeOption)
        {
            // The base class reports every option as incompatible. Subclasses that add types here
            // must be able to apply them in SetDataType.
            return PropertyTypeCompatibility.Incompatible;
        }
        #endregion

        #region Control View Helper class

        #region Type-specific Helper

        /// <summary>
        /// Abstract class providing a single interface to expose type-specific LVSelector helpers.
        /// </summary>
        protected abstract class LVSelectorControlViewHelper
        {
            /// <summary>
            /// Abstract method to set the value.
            /// </summary>
            /// <param name="value">The value to be set.</param>
            public abstract void SetValue(object value);

            /// <summary> Gets the values type.</summary>
            /// <value>The type of the value.</value>
            public abstract Type ValueType { get; }

            /// <summary>
            /// Abstract method to unhook event handlers.
            /// </summary>
            public abstract void UnhookEventHandler();
        }

        /// <summary>
        /// Generically typed LVSelectorControlViewHelper class containing logic used to control LVSelectors.
        /// </summary>
        /// <typeparam name="TValue">The numeric type of the LVSelector</typeparam>
        protected class LVSelectorControlViewHelper<TValue> : LVSelectorControlViewHelper
        {
            /// <summary> Gets the LVSelector View. </summary>
            protected LVSelector View { get; private set; }

            /// <summary> Gets the LVSelector View Model. </summary>
            protected LVSelectorViewModel ViewModel { get; private set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="LVSelectorControlViewHelper"/> class.
            /// </summary>
            /// <param name="viewModel">The associated view model.</param>
            /// <param name="view">The associated view.</param>
            public LVSelectorControlViewHelper(LVSelectorViewModel viewModel, LVSelector view)
            {
                View = view;
                ViewModel = viewModel;

                // The view keeps a reference to this helper through the handler.
                // UnhookEventHandler must run before the helper is discarded.
                View.ValueChanged += OnSelectedValueChanged;
            }

            /// <summary> Called when the selected value changes.</summary>
            /// <param name="sender">The event sender.</param>
            /// <param name="e">The <see cref="ValueChangedEventArgs{T}"/> object.</param>
            /// <remarks>Note: This will get called during control initialization</remarks>
            private void OnSelectedValueChanged(object sender, ValueChangedEventArgs<object> e)
            {
                // we should not update the model property when we set the property from the model side.
                if (!View.Value.Equals(ViewModel.SelectorModel.Value))
                {
                    ViewModel.OnValueChanged(e.NewValue);
                }
            }

            /// <summary>
            /// Sets the new value.
            /// </summary>
            /// <param name="value">The value to be set.</param>
            public override void SetValue(object value)
            {
                // The null check comes first so Equals is never called on null. Equal values are
                // not reassigned, which avoids a redundant ValueChanged.
                if (View.Value == null || !View.Value.Equals(value))
                {
                    View.Value = value;
                }
            }

            /// <summary> Gets the values type.</summary>
            /// <value>The type of the value.</value>
            public override Type ValueType
            {
                get { return typeof(TValue); }
            }

            /// <summary>
            /// Removes event handler
            /// </summary>
            public override void UnhookEventHandler()
            {
                View.ValueChanged -= OnSelectedValueChanged;
            }
        }

        #endregion Type-specific helper

        #endregion Control view helper class
    }
}
