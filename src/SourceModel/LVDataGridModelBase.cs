using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using NationalInstruments.Controls.SourceModel.Internal;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DataValues;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Linking;
using NationalInstruments.MocCommon.Design;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using Directionality = NationalInstruments.Controls.Directionality;

// ReSharper disable once CheckNamespace
namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Shared base class for all the DataGrids
    /// </summary>
    public abstract class LVDataGridModelBase : TabularControlModel,
        NationalInstruments.Controls.IDirectionalControl,
        NationalInstruments.SourceModel.IUIModelContext,
        IConfigurationPaneControl,
        NationalInstruments.SourceModel.IDataTypeReferenceOwner
    {
        /// <summary>
        /// Default column width of LVDataGrid
        /// </summary>
        public static readonly DataViewerLength DefaultDataGridColumnWidth = new DataViewerLength(50, DataViewerLengthUnitType.Pixel);

        /// <summary>
        /// Name of DataGrid RowHeights property
        /// </summary>
        public const string RowHeightsName = "RowHeights";

        /// <summary>
        /// PropertySymbol for DataGrid RowHeights property
        /// </summary>
        public static readonly PropertySymbol RowHeightsSymbol;

        /// <summary>
        /// Name of DataGridType
        /// </summary>
        public const string DataGridTypeName = "Type";

        /// <summary>
        /// PropertySymbol for DataGrid DataGridType property
        /// </summary>
        public static readonly PropertySymbol DataGridTypeSymbol;

        /// <summary>
        /// Gets or sets the row heights.
        /// </summary>
        /// <value>The row heights.</value>
        public string RowHeights
        {
            get { return ImmediateValueOrDefault<string>(RowHeightsSymbol); }
            set { SetOrReplaceImmediateValue(RowHeightsSymbol, value); }
        }

        /// <summary>the NIType for the data grid, automatically generated from the columns of the data grid</summary>
        public abstract NIType DataGridType { get; set; }

        /// <summary>
        /// Gets or sets the rows of the data grid.
        /// </summary>
        public abstract IList<ICluster> ItemsSource { get; set; }

        /// <summary>
        /// Gets the data type owned by this element for the given property.
        /// </summary>
        /// <param name="symbol">The property symbol.</param>
        /// <returns>The owned data type.</returns>
        public abstract NIType GetOwnedDataType(PropertySymbol symbol);

        private IList<ICluster> _oldItemsSource;
        private IList<ICluster> _oldDefaultValue;

        /// <summary>
        /// Name of DataGrid ColumnSizeMode property
        /// </summary>
        public const string ColumnSizeModeName = "ColumnSizeMode";

        /// <summary>
        /// PropertySymbol for DataGrid ColumnSizeMode property
        /// </summary>
        public static readonly PropertySymbol ColumnSizeModeSymbol;

        // <summary>Gets or sets the column size mode.</summary>
        // <value>The column size mode.</value>
        public DataGridColumnSizeMode ColumnSizeMode
        {
            get { return ImmediateValueOrDefault<DataGridColumnSizeMode>(ColumnSizeModeSymbol); }
            set { SetOrReplaceImmediateValue(ColumnSizeModeSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the default row value.
        /// </summary>
        /// <value>The default row value.</value>
        public ICluster DefaultRowValue
        {
            get { return _defaultRowValue; }

            set
            {
                var oldValue = _defaultRowValue;
                // If no value is stored yet, any value is accepted.
                if (oldValue == null || !oldValue.Equals(value))
                {
                    // A deep copy is stored so later edits to the caller's cluster do not change
                    // the default row.
                    _defaultRowValue = (ICluster)((IDeepCopyData) value).DeepCopy();
                    // Undo and redo restore a copy of the recorded value, never the recorded
                    // instance itself.
                    TransactionRecruiter.EnlistNonPersistedElementChange(
                        this,
                        nameof(DefaultRowValue),
                        oldValue,
                        _defaultRowValue,
                        (d, _) => _defaultRowValue = (ICluster) (d as IDeepCopyData).DeepCopy(),
                        TransactionHints.Semantic);
                }
            }
        }

        private ICluster _defaultRowValue;

        /// <summary>
        /// Name of DataGrid ColumnSeparatorLocked property
        /// </summary>
        public const string ColumnSeparatorLockedName = "ColumnSeparatorLocked";

        /// <summary>
        /// PropertySymbol for DataGrid ColumnSeparatorLocked property
        /// </summary>
        public static readonly PropertySymbol ColumnSeparatorLockedSymbol;

        /// <summary>
        /// Gets or sets whether the column separators are locked.
        /// </summary>
        public bool ColumnSeparatorLocked
        {
            get { return ImmediateValueOrDefault<bool>(ColumnSeparatorLockedSymbol); }
            set { SetOrReplaceImmediateValue(ColumnSeparatorLockedSymbol, value); }
        }

        static LVDataGridModelBase()
        {
            RowHeightsSymbol = VisualModel.ExposePropertySymbol<LVDataGridModelBase>(RowHeightsName, string.Empty);
            DataGridTypeSymbol = VisualModel.ExposePropertySymbol<LVDataGridModelBase>(
                DataGridTypeName,
                NITypes.Void)
                .WithService<LVDataGridModelBase>(new HtmlPropertyGenerator("ni-type", HtmlPropertySerializers.DataTypeSerializer))
                .WithService<LVDataGridModelBase>(new JsonPropertyGenerator("niType", JsonPropertySerializers.DataTypeSerializer));
            ColumnSizeModeSymbol = VisualModel.ExposePropertySymbol<LVDataGridModelBase>(
                ColumnSizeModeName,
                DataGridColumnSizeMode.StretchSingleColumn);
            ColumnSeparatorLockedSymbol = VisualModel.ExposePropertySymbol<LVDataGridModelBase>(
                    ColumnSeparatorLockedName,
                    false);

            // Both size limits are raised to 4096 for this type only.
            VisualModel.MaxWidthSymbol.OverrideMetadata(
                new SerializablePropertySymbolMetadata(4096f),
                typeof(LVDataGridModelBase));

            VisualModel.MaxHeightSymbol.OverrideMetadata(
                new SerializablePropertySymbolMetadata(4096f),
                typeof(LVDataGridModelBase));
        }

        /// <inheritdoc />
        protected override void Initialize(IElementCreateInfo info)
        {
            base.Initialize(info);
            if (info.ForParse)
            {
                // Registered only for parse, so the type and default row are rebuilt once after
                // all components have loaded.
                info.FixupRegistrar.RegisterParseCompleteFixup(this, FixupDataType);
                info.FixupRegistrar.RegisterParseCompleteFixup(this, ColumnSizeModeFixup);
            }
        }

        private static void FixupDataType(Element element, IElementServices services)
        {
            if (element is LVDataGridModelBase instance)
            {
                instance.RegenerateDataType();
            }
        }

        private void ColumnSizeModeFixup(Element element, IElementServices services)
        {
            // A grid on an HTML panel is always forced to StretchSingleColumn after parse,
            // whatever mode was stored.
            if (this.IsOnHtmlPanel() && ColumnSizeMode != DataGridColumnSizeMode.StretchSingleColumn)
            {
                ColumnSizeMode = DataGridColumnSizeMode.StretchSingleColumn;
            }
        }

        #region IDirectionalControl implementation

        /// <summary>
        /// Specifies the read/write accessibility of the control, as set for this instance of the model.
        /// </summary>
        public Directionality Directionality
        {
            get
            {
                var columns = Columns as IEnumerable<LVDataGridColumnModel> ?? Columns.ToArray();

                // Rules, in order: any writable column makes the grid read-write. Otherwise the
                // bound data item decides, with Default read as ReadOnly. Otherwise the parent
                // decides. Otherwise the result is Default.
                if (columns.Any(x => x.IsReadOnly == false))
                {
                    return Directionality.ReadWrite;
                }

                var dataItem = this.ToBindable().GetDefaultPropertyDataItem();
                if (dataItem != null)
                {
                    var directionality = dataItem.GetDirectionalityFromDataItem();
                    return (directionality == Directionality.Default) ? Directionality.ReadOnly : directionality;
                }

                var parentDirectionalControl = IViewElementHelper.GetParent(this) as IDirectionalControl;
                if (parentDirectionalControl != null)
                {
                    return parentDirectionalControl.Directionality;
                }
                return Directionality.Default;
            }

            set
            {
                // The comparison uses the computed value, so setting the value it already reports
                // changes nothing.
                var oldValue = Directionality;
                if (value != oldValue)
                {
                    // Every column becomes read-only unless the value is ReadWrite.
                    Columns.ForEach(x => x.IsReadOnly = (value != Directionality.ReadWrite));
                    TransactionRecruiter.EnlistPropertyChanged(this, IDirectionalControlConstants.DirectionalityName);
                    IsReadOnly = value == Directionality.ReadOnly;
                    // A writable grid has user sorting switched off.
                    if (value == Directionality.ReadWrite)
                    {
                        // directionality has been set to read-write
                        CanUserSortColumns = false;
                    }
                }
            }
        }

        #endregion IDirectionalControl implementation

        #region Common DataGridModel methods

        // All the codes are common to the various versions of the DataGridModel.

        /// <summary>Exposes the columns of the data grid.</summary>
        public IEnumerable<LVDataGridColumnModel> Columns => Components.OfType<LVDataGridColumnModel>().OrderBy(x => x.Index);

        /// <summary>
        /// Create an instance of a column from this DataGrid, used in the constructor of an instance of this data grid or when the columns are edit at runtime.
        /// </summary>
        /// <returns>A new instance of a LabView model</returns>
        public virtual LVDataGridColumnModel CreateColumnModel()
        {
            return LVDataGridColumnModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc />
        protected override void AddParsedComponent(Element component)
        {
            base.AddParsedComponent(component);
            if (component is LVDataGridColumnModel)
            {
                // Each parsed column triggers a rebuild, so the type and default row follow the
                // columns while loading.
                UpdateDefaultRowValue();
                RegenerateDataType();
            }
        }

        /// <summary>
        /// Add a column to the DataGrid
        /// </summary>
        /// <param name="columnModel">The column model to be added to the DataGrid.</param>
        public void InsertColumn(LVDataGridColumnModel columnModel)
        {
            InsertColumn(columnModel, null);
        }

        /// <summary>
        /// Add a column to the DataGrid
        /// </summary>
        /// <param name="columnModel">The column model to be added to the DataGrid.</param>
        /// <param name="index">The index to insert the column at. If index is null columnModel is added to the end</param>
        public void InsertColumn(LVDataGridColumnModel columnModel, int? index)
        {
            // reindex all the columns
            var pivotIndex = index ?? Columns.Count();
            // The new column is not yet in Components, so the loop shifts only existing columns.
            // Inserting at 1 into indexes 0, 1, 2 moves 1 and 2 to 2 and 3, and the new column
            // takes 1.
            columnModel.Index = pivotIndex;
            foreach (var column in Columns.Reverse().Where(column => column.Index >= pivotIndex))
            {
                column.Index++;
            }

            ComponentsForModify.Add(columnModel);
            // Order matters. The column is added before the type is rebuilt so it becomes one of
            // the fields. The rebuild runs before UpdateItemsSource so the old-row snapshot and
            // the new default row both exist.
            RegenerateDataType();

            // update ItemSource
            UpdateItemsSource(ColumnsCollectionModificationType.Add, pivotIndex);
        }

        /// <summary>
        /// Remove a column from the DataGrid
        /// </summary>
        /// <param name="index">Column index</param>
        public void RemoveColumn(int index)
        {
            // The matching column is removed first, so the loop only shifts the columns after it
            // and the indexes stay contiguous from 0.
            ComponentsForModify.RemoveWhere(x => x is LVDataGridColumnModel && ((LVDataGridColumnModel)x).Index == index);

            // reindex all the columns
            foreach (var column in Columns.Where(column => column.Index >= index))
            {
                column.Index--;
            }

            RegenerateDataType();

            // update ItemSource
            UpdateItemsSource(ColumnsCollectionModificationType.Remove, index);
        }

        /// <summary>
        /// Move a column from one place to another.
        /// </summary>
        /// <param name="fromIndex">Column index to move from.</param>
        /// <param name="toIndex">Column index to move to.</param>
        public void MoveColumn(int fromIndex, int toIndex)
        {
            // From the smaller number to the bigger number, columns between these two columns need to offset themselves
            var headIndex = Math.Min(fromIndex, toIndex);
            var tailIndex = Math.Max(fromIndex, toIndex);

            var offset = (fromIndex > toIndex) ? 1 : -1;

            // reindex all the columns
            foreach (var column in Columns.Where(x => x.Index >= headIndex && x.Index <= tailIndex))
            {
                // Only columns between the two indexes move. The moved column takes toIndex and
                // the others shift one step toward the freed slot. Moving 0 to 2 turns indexes 0,
                // 1, 2 into 2, 0, 1.
                column.Index = (column.Index == fromIndex) ? toIndex : column.Index + offset;
            }

            RegenerateDataType();

            // update ItemSource
            UpdateItemsSource(ColumnsCollectionModificationType.Moved, Tuple.Create(fromIndex, toIndex));
        }

        /// <summary>
        /// Regenerates the data type from the columns.
        /// </summary>
        /// <returns> the data type created the column models</returns>
        public NIType RegenerateDataType()
        {
            var clusterBuilder = NITypes.Factory.DefineCluster();
            foreach (var column in Columns)
            {
                // One field per column in Index order, named by its header. Two columns "A" and
                // "B" give an array of a cluster with fields A and B.
                clusterBuilder.DefineField(column.ValueType, column.Header);
            }

            NIType tempType = ((NITypeBuilder)clusterBuilder).CreateType().MakeArray();
            // These snapshots are taken before DataGridType is replaced, so they still have the
            // old column shape that AdaptItemsSource maps from. With no provider, _oldDefaultValue
            // keeps its earlier content, which is null after a finished adapt.
            _oldItemsSource = ItemsSource;
            var defaultValueProviderService = CreateDefaultValueProviderExtensions.GetDefaultValueProvider(this);
            if (defaultValueProviderService != null)
            {
                _oldDefaultValue = defaultValueProviderService.DefaultValue as IList<ICluster>;
            }
            DataGridType = this.MakeTypedefIfNeeded(tempType);
            OnRegenerateDataTypeDataGridTypeSet();
            // Runs after the new type is set, so DefaultRowValue gets the new column count.
            // AdaptItemsSource uses that count as the row width.
            UpdateDefaultRowValue();
            // Returns the plain array type, not the value from MakeTypedefIfNeeded that was stored
            // in DataGridType.
            return tempType;
        }

        /// <summary>
        /// Called by RegenerateDataType after the data grid type is changed.
        /// </summary>
        protected virtual void OnRegenerateDataTypeDataGridTypeSet()
        { }

        #endregion

        #region Utilities

        /// <summary>
        /// Gets the type of the property identified by <paramref name="identifier"/>.
        /// </summary>
        /// <param name="identifier">Identifier of the property.</param>
        /// <returns>The <see cref="System.Type"/> of the specified property.</returns>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            switch (identifier.Name)
            {
                case CanUserSortColumnsName:
                case ColumnHeaderVisibilityName:
                case ColumnSeparatorLockedName:
                case ColumnSizeModeName:
                case RowHeaderVisibilityName:
                    // These symbols report their own value type instead of asking the base class.
                    return identifier.ValueType;
            }

            return base.GetPropertyType(identifier);
        }

        /// <inheritdoc />
        public override QueryResult<T> QueryService<T>()
        {
            if (typeof(T) == typeof(ISearchable))
            {
                ISearchable searchable = base.QueryService<ISearchable>().FirstOrDefault() ?? new DefaultSearchableService(this);
                // The grid reports no child elements to search.
                searchable.ChildElements = Enumerable.Empty<Element>();

                return new QueryResult<T>(searchable as T);
            }

            return base.QueryService<T>();
        }

        /// <summary>Called when CanUserSortColumns is changing.</summary>
        protected override void CanUserSortColumnsChanging(bool newValue)
        {
            if (newValue)
            {
                // Runs only when sorting is being turned on and no column has a sort direction
                // yet, so the grid always starts with one sorted column.
                if (Columns.FirstOrDefault(x => x.SortDirection.HasValue) == null)
                {
                    if (Columns.Any())
                    {
                        // Relies on indexes starting at 0. First throws if no column has index 0.
                        Columns.First(c => c.Index == 0).SortDirection = ListSortDirection.Ascending;
                    }
                }
            }
        }

        /// <inheritdoc />
        public void SetOwnedDataType(NIType dataType, PropertySymbol symbol)
        {
            DataGridType = dataType;
        }

        #endregion

        #region Serialization helec methods

        /// <summary>
        /// Updates default row value calling data grid parent
        /// </summary>
        public void UpdateDefaultRowValue()
        {
            var columns = this.Columns.OrderBy(x => x.Index).ToList();
            // With no columns, the default row is an empty cluster.
            var count = columns.Count;
            var names = new string[count];
            var values = new object[count];
            var index = 0;
            foreach (var columnModel in columns)
            {
                names[index] = columnModel.Header;
                var column = columnModel.ColumnElement;
                // Columns with no element or no default bindable property leave a null value in
                // that slot.
                if (column != null)
                {
                    var bindableProperty = column.ToBindable().DefaultBindableProperty;
                    if (bindableProperty != null)
                    {
                        var propertyType = column.GetPropertyType(bindableProperty);
                        var provider = new DefaultValueProvider(propertyType);
                        values[index] = provider.GetValueInstance();
                    }
                }
                index++;
            }

            // A one-row collection is built so the default row is read back as the collection's
            // cluster.
            var newClusterCollection = new ClusterFieldCollection(1);
            newClusterCollection.SetCluster(0, new DynamicCluster(names, values));
            DefaultRowValue = newClusterCollection.GetCluster(0) as IndexingCluster;
        }

        /// <summary>
        /// Adapts the items source and the default value to a change of the columns.
        /// </summary>
        public void UpdateItemsSource(ColumnsCollectionModificationType type, object parameter)
        {
            switch (type)
            {
                case ColumnsCollectionModificationType.Add:
                    AdaptItemsSource(parameter, ColumnAddedModifier);
                    break;
                case ColumnsCollectionModificationType.Remove:
                    AdaptItemsSource(parameter, ColumnRemovedModifier);
                    break;
                case ColumnsCollectionModificationType.TypeChanged:
                    AdaptItemsSource(parameter, ColumnTypeChangedModifier);
                    break;
                case ColumnsCollectionModificationType.Moved:
                    AdaptItemsSource(parameter, ColumnsReorderedModifier);
                    break;
            }
        }

        private void AdaptItemsSource(object parameter, Func<object, int, ICluster, ICluster, int> modifier)
        {
            // _oldItemsSource is not cleared here. A later call with no new RegenerateDataType
            // adapts the same snapshot again.
            if (null != _oldItemsSource)
            {
                var rowCount = _oldItemsSource.Count;
                var rowItemSize = DefaultRowValue.Count;
                var newFieldCollection = new ClusterFieldCollection(rowCount);
                for (var i = 0; i < rowCount; i++)
                {
                    // Each new row starts as a copy of the new-shape default row, so any slot the
                    // modifier does not write keeps its column default. rowItemSize is the new
                    // column count, while the old rows still have the old one.
                    var newRowValue = ((IDeepCopyData)DefaultRowValue).DeepCopy() as ICluster;
                    var oldRowValue = _oldItemsSource[i];
                    // If the old row is null, its slot in the new collection is left unset.
                    if (newRowValue != null && oldRowValue != null)
                    {
                        modifier(parameter, rowItemSize, newRowValue, oldRowValue);
                        newFieldCollection.SetCluster(i, newRowValue);
                    }
                }

                ItemsSource = newFieldCollection;
            }

            if (null != _oldDefaultValue)
            {
                var rowCount = _oldDefaultValue.Count;
                var rowItemSize = DefaultRowValue.Count;
                var newFieldCollection = new ClusterFieldCollection(rowCount);
                for (var i = 0; i < rowCount; i++)
                {
                    var newRowValue = ((IDeepCopyData)DefaultRowValue).DeepCopy() as ICluster;
                    var oldRowValue = _oldDefaultValue[i];
                    if (newRowValue != null && oldRowValue != null)
                    {
                        modifier(parameter, rowItemSize, newRowValue, oldRowValue);
                        newFieldCollection.SetCluster(i, newRowValue);
                    }
                }

                var defaultValueProvider = CreateDefaultValueProviderExtensions.GetDefaultValueProvider(this);
                // The adapted default value is stored only when the provider allows a reset to
                // default. The snapshot is dropped in either case.
                if (defaultValueProvider != null && defaultValueProvider.CanResetToDefault)
                {
                    defaultValueProvider.DefaultValue = newFieldCollection;
                }

                _oldDefaultValue = null;
            }
        }

        private static int ColumnsReorderedModifier(object parameter, int rowItemSize, ICluster newRowValue, ICluster oldRowValue)
        {
            var tuple = (Tuple<int, int>)parameter;
            int fromIndex = tuple.Item1, toIndex = tuple.Item2;
            // From the smaller number to the bigger number, columns between these two columns need to offset themselves
            var headIndex = Math.Min(fromIndex, toIndex);
            var tailIndex = Math.Max(fromIndex, toIndex);

            // Change from new to old, -1 means it's offsetting to the right
            // and 1 means it's offsetting to the left.
            var offset = (fromIndex > toIndex) ? -1 : 1;
            for (var i = 0; i < rowItemSize; ++i)
            {
                if (i >= headIndex && i <= tailIndex)
                {
                    // Reads in the opposite direction to MoveColumn's reindexing, so slot i gets
                    // the value of the column that now sits at index i. Moving 0 to 2 turns [a, b,
                    // c] into [b, c, a], and moving 2 to 0 turns it into [c, a, b].
                    newRowValue[i] = (i == toIndex) ? oldRowValue[fromIndex] : oldRowValue[i + offset];
                }
                else
                {
                    newRowValue[i] = oldRowValue[i];
                }
            }
            return 0;
        }

        private static int ColumnTypeChangedModifier(object parameter, int rowItemSize, ICluster newRowValue, ICluster oldRowValue)
        {
            var i = (int)parameter;
            // The changed column keeps the default from DefaultRowValue and its old value is not
            // copied across. Column count and order are unchanged, so the other columns are copied
            // by position.
            for (var j = 0; j < rowItemSize; ++j)
            {
                if (j != i)
                {
                    newRowValue[j] = oldRowValue[j];
                }
            }
            return 0;
        }

        private static int ColumnAddedModifier(object parameter, int rowItemSize, ICluster newRowValue, ICluster oldRowValue)
        {
            var index = (int)parameter;
            for (var i = 0; i < rowItemSize; ++i)
            {
                if (i < index)
                {
                    newRowValue[i] = oldRowValue[i];
                }
                else if (i > index)
                {
                    // Slot i == index is skipped, so the added column keeps the value copied from
                    // DefaultRowValue, and later columns read one slot back. Adding at 1 turns [a,
                    // b] into [a, d, b], where d is the new column's default.
                    newRowValue[i] = oldRowValue[i - 1];
                }
            }
            return 0;
        }

        private static int ColumnRemovedModifier(object parameter, int rowItemSize, ICluster newRowValue, ICluster oldRowValue)
        {
            var index = (int)parameter;
            for (var i = 0; i < rowItemSize; ++i)
            {
                if (i < index)
                {
                    newRowValue[i] = oldRowValue[i];
                }
                else if (i >= index)
                {
                    // rowItemSize is the new, smaller column count, so i + 1 stays inside the old
                    // row. Removing index 1 turns [a, b, c] into [a, c].
                    newRowValue[i] = oldRowValue[i + 1];
                }
            }
            return 0;
        }
        #endregion

        #region IUIModelContext implementation

        /// <inheritdoc />
        public void AddToContext(IEnumerable<UIModel> addedModels)
        {
        }

        /// <inheritdoc />
        public void RemoveFromContext(IEnumerable<Tuple<UIModel, IUIModelContext>> removedContent)
        {
        }

        /// <inheritdoc />
        public string CreateUniqueName(string desiredName, UIModel modelToAdd)
        {
            // Names are returned unchanged, so the grid itself does not enforce unique names.
            return desiredName;
        }

        #endregion IUIModelContext implementation

        /// <summary>
        /// Fires the <see cref="TypeChanged"/> event. In case of a derived class, make sure that base.OnTypeChanged(oldType, newType) is called.
        /// </summary>
        /// <param name="oldType">Old type of the data grid.</param>
        /// <param name="newType">New type of the data grid.</param>
        protected virtual void OnTypeChanged(NIType oldType, NIType newType)
        {
            TypeChanged?.Invoke(this, new TypeChangeEventArgs(oldType, newType));
        }
        
        /// <summary>
        /// Occurs when the type of the data grid changes.
        /// </summary>
        public event TypeChangeEventHandler TypeChanged;

        /// <summary>
        /// Gets the column elements.
        /// </summary>
        /// <value>The column elements.</value>
        public IEnumerable<Element> ColumnElements => Columns.Select(x => x.ColumnElement);

        #region Propagate font styles from the viewer to the columns

        /// <summary>
        /// Sets the font size of this element.
        /// </summary>
        /// <param name="fontSize">The size to set the font to.</param>
        public override void SetFontSize(float fontSize)
        {
            base.SetFontSize(fontSize);
            foreach (var x in Columns)
            {
                x.SetContentFontSize(fontSize);
            }
        }

        /// <summary>
        /// Sets the font family of this element.
        /// </summary>
        /// <param name="fontFamily">The font family to use.</param>
        public override void SetFontFamily(string fontFamily)
        {
            base.SetFontFamily(fontFamily);
            foreach (var x in Columns)
            {
                x.SetContentFontFamily(fontFamily);
            }
        }

        /// <summary>
        /// Sets this element's font style.
        /// </summary>
        /// <param name="fontStyle">The new font style.</param>
        /// <param name="mergeUnderlineAndStrikeout">if set to true consider underline when setting strikethrough and vice versa. </param>
        public override void SetFontStyle(SMFontStyles fontStyle, bool mergeUnderlineAndStrikeout)
        {
            base.SetFontStyle(fontStyle, mergeUnderlineAndStrikeout);
            foreach (var x in Columns)
            {
                // Columns always receive true for merging underline and strikeout, whatever this
                // call was given.
                x.SetContentFontStyle(fontStyle, true);
            }
        }

        #endregion

        /// <summary>
        /// Common XamlGenerationHelper for all version and function of the DataGridModel.
        /// </summary>
        protected abstract class LVDataGridXamlGenerationHelperBase : TabularControlXamlGenerationHelperBase
        {
            /// <inheritdoc />
            public override Type ControlType => typeof(LVDataGrid);

            private readonly ICollection<TypelessXamlElement> _columns = new Collection<TypelessXamlElement>();

            /// <inheritdoc />
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                switch (propertyName.Name)
                {
                    case ColumnSeparatorLockedName:
                        return new NameWithNamespace("CanUserResizeColumns", string.Empty);
                    case RowHeightsName:
                        return new NameWithNamespace("RowHeightExceptions", string.Empty);
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }

            /// <inheritdoc />
            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                if (model is LVDataGridModelBase dataGrid)
                {
                    switch (propertySymbol.Name)
                    {
                        case ColumnSizeModeName:
                            // ColumnSizeMode is not written to the markup.
                            break;
                        case RowHeightsName:
                            // RowHeights is written under the RowHeightExceptions name.
                            uiElement.AttributePropertyValues.Add(AttributeName(dataGrid, propertySymbol), propertyValue);
                            break;
                        case ColumnSeparatorLockedName:
                            // Written inverted: a locked separator produces CanUserResizeColumns
                            // false.
                            uiElement.AttributePropertyValues.Add(AttributeName(dataGrid, propertySymbol), (bool)propertyValue.CurrentValue == false);
                            break;
                        default:
                            base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                            break;
                    }
                }
            }

            /// <inheritdoc />
            public override void VisitComponent(UIModel model, UIModel component, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                if (component is LVDataGridColumnModel)
                {
                    var column = XamlGenerationHelper.GenerateXamlForModel(component, context);
                    // Column markup goes into the Columns collection through _columns, so each
                    // helper instance gathers the columns it has visited.
                    uiElement.AddSimpleComponent(column, "Columns", _columns);
                }
                else
                {
                    base.VisitComponent(model, component, uiElement, context);
                }
            }

            /// <inheritdoc />
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // The context menu is always attached, and the label is bound only when the
                // control has one.
                uiElement.AttributePropertyValues.Add(LVDataGridContextMenuManager.AttachContextMenuProperty.GetAttachedPropertyNameWithNamespace("http://schemas.ni.com/controls/2009/xaml/presentation"), true);
                AttachPanelLabel(LVDataGridContextMenuManager.LabelProperty, model, uiElement, context);

                base.GenerateAdditionalData(model, uiElement, context);
            }

            private static void AttachPanelLabel(System.Windows.DependencyProperty attachedProperty, UIModel dataGridModel, NationalInstruments.SourceModel.TypelessXamlElement xaml, XamlGenerationContext context)
            {
                // The label is bound by element name, and only when it is a UIModel.
                if (dataGridModel.ToPanelControl().Label is UIModel label)
                {
                    var element = new MarkupExtension { Name = new NameWithNamespace("Binding", "http://schemas.microsoft.com/winfx/2006/xaml/presentation") };
                    element.Properties.Add(new NameWithNamespace("ElementName", string.Empty), context.ComputeElementName(label));
                    xaml.AttributePropertyValues.Add(attachedProperty.GetAttachedPropertyNameWithNamespace("http://schemas.ni.com/controls/2009/xaml/presentation"), element);
                }
            }

            /// <inheritdoc />
            protected LVDataGridXamlGenerationHelperBase()
            {
            }
        }
    }
}
