/*
 * Holds the editor-side model of a data grid whose Value is a one-dimensional array of clusters,
 * with one column per cluster field. The static constructor registers the grid's property symbols,
 * their defaults, and their HTML and JSON names, and Create builds instances when the control's
 * XML element is parsed. Setting RepresentationType first rebuilds the column list from the new
 * type's fields and then stores the type in DataGridType. Each column control is chosen from
 * LVDataGridColumnTypes or HtmlDataGridColumnTypes, depending on the panel. DataGridType's setter
 * keeps Value's data type in step and raises OnTypeChanged. Nested helpers decide which types may
 * bind to Value and write the grid out as HTML, JSON and XAML, where Value becomes value or
 * ItemsSource.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using NationalInstruments.Collaboration;
using NationalInstruments.Collections;
using NationalInstruments.CommonModel;
using NationalInstruments.Controls.DataGrid;
using NationalInstruments.Controls.DataGrid.SourceModel;
using NationalInstruments.Controls.DataTypes;
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DataValues;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.ThemeStyles;
using sm = NationalInstruments.SourceModel;
using si = NationalInstruments.SourceModel.Implementation;

namespace NationalInstruments.Controls.SourceModel
{
	/// <summary>
	/// Source model for the LVGrid.
	/// </summary>
	public class LVDataGridModel : LVDataGridModelBase,
	    IConfigurableAdaptToType,
	    IHtmlGeneratorProvider
	{
	    /// <summary>
	    /// Local name of the XML element that Create is registered for and that XmlElementName
	    /// returns, so parsing and saving use the same name.
	    /// </summary>
	    private const string DataGridName = "LVDataGrid";
        /// <summary>
        /// The symbol for the Value Property
        /// </summary>
		public const string ValueName = "Value";
	    /// <summary>
	    /// The property symbol associated with the <see cref="Value"/> property
	    /// </summary>
	    public static readonly PropertySymbol ValueSymbol;
        /// <summary>
        /// The symbol for the ShowAddRowsToolBar Property
        /// </summary>
        public const string ShowAddRowsToolBarName = "ShowAddRowsToolBar";
	    /// <summary>
	    /// The property symbol associated with the ShowAddRowsToolBar property
	    /// </summary>
	    public static readonly PropertySymbol ShowAddRowsToolBarSymbol;
        /// <summary>
        /// The symbol for the AllowPaging Property
        /// </summary>
        public const string AllowPagingName = "AllowPaging";
	    /// <summary>
	    /// The property symbol associated with the AllowPaging property
	    /// </summary>
	    public static readonly PropertySymbol AllowPagingSymbol;
        /// <summary>
        /// The symbol for the AllowFiltering Property
        /// </summary>
        public const string AllowFilteringName = "AllowFiltering";
	    /// <summary>
	    /// The property symbol associated with the AllowFiltering property
	    /// </summary>
	    public static readonly PropertySymbol AllowFilteringSymbol;
        /// <summary>
        /// The symbol for the AllowGrouping Property
        /// </summary>
        public const string AllowGroupingName = "AllowGrouping";
	    /// <summary>
	    /// The property symbol associated with the AllowGrouping property
	    /// </summary>
	    public static readonly PropertySymbol AllowGroupingSymbol;
	    /// <summary>
	    /// The symbol for the RowHeight property
	    /// </summary>
	    public const string RowHeightName = "RowHeight";
	    /// <summary>
	    /// The property symbol associated with the <see cref="RowHeight" /> property
	    /// </summary>
	    public static readonly PropertySymbol RowHeightSymbol;
        /// <summary>
        /// Lv Data Grid supported Column Types
        /// </summary>
        public static readonly IReadOnlyList<DataGridColumnType> LVDataGridColumnTypes = new List<DataGridColumnType>()
        {
            new DataGridColumnType(typeof(StringControlModel),
                            LVDataGridColumnElementCreationHelper.CreateStringControl,
                            LocalizedStrings.DataGridCommands_ColumnType_String),
            new DataGridColumnType(typeof(NumericTextBoxModel),
                            LVDataGridColumnElementCreationHelper.CreateNumericTextBox,
                            LocalizedStrings.DataGridCommands_ColumnType_Numeric),
            new DataGridColumnType(typeof(LVCheckBoxModel),
                            LVDataGridColumnElementCreationHelper.CreateCheckBox,
                            LocalizedStrings.DataGridCommands_ColumnType_CheckBox),
            new DataGridColumnType(typeof(BooleanLEDModel),
                            LVDataGridColumnElementCreationHelper.CreateLed,
                            LocalizedStrings.DataGridCommands_ColumnType_LED),
            new DataGridColumnType(typeof(EnumSelectorModel),
                            LVDataGridColumnElementCreationHelper.CreateEnumSelector,
                            LocalizedStrings.DataGridCommands_ColumnType_Enum),
            new DataGridColumnType(typeof(RingSelectorModel),
                            LVDataGridColumnElementCreationHelper.CreateRingSelector,
                           LocalizedStrings.DataGridCommands_ColumnType_Ring),
            new DataGridColumnType(typeof(ComboBoxSelectorModel),
                            LVDataGridColumnElementCreationHelper.CreateComboBoxSelector,
                            LocalizedStrings.DataGridCommands_ColumnType_ComboBox),

            new DataGridColumnType(typeof(StatusIndicatorModel),
                LVDataGridColumnElementCreationHelper.CreateStatusIndicator,
                LocalizedStrings.DataGridCommands_ColumnType_StatusIndicator)
        };

        /// <summary>
        /// Html DataGrid supported column types
        /// </summary>
        public static readonly IReadOnlyList<DataGridColumnType> HtmlDataGridColumnTypes = new List<DataGridColumnType>()
        {
            new DataGridColumnType(typeof(StringControlModel),
                            LVDataGridColumnElementCreationHelper.CreateStringControl,
                            LocalizedStrings.DataGridCommands_ColumnType_String),
            new DataGridColumnType(typeof(NumericTextBoxModel),
                            LVDataGridColumnElementCreationHelper.CreateNumericTextBox,
                            LocalizedStrings.DataGridCommands_ColumnType_Numeric),
            new DataGridColumnType(typeof(LVCheckBoxModel),
                            LVDataGridColumnElementCreationHelper.CreateCheckBox,
                            LocalizedStrings.DataGridCommands_ColumnType_CheckBox),
            new DataGridColumnType(typeof(BooleanLEDModel),
                            LVDataGridColumnElementCreationHelper.CreateLed,
                            LocalizedStrings.DataGridCommands_ColumnType_LED),
            new DataGridColumnType(typeof(SliderModel),
                            LVDataGridColumnElementCreationHelper.CreateSlider,
                            LocalizedStrings.HtmlDataGridCommands_ColumnType_Slider),
            new DataGridColumnType(typeof(LVLinearProgressBarModel),
                            LVDataGridColumnElementCreationHelper.CreateLinearProgressBar,
                            LocalizedStrings.HtmlDataGridCommands_ColumnType_ProgressBar),
            new DataGridColumnType(typeof(DropDownSelectorModel),
                            LVDataGridColumnElementCreationHelper.CreateDropDown,
                            LocalizedStrings.HtmlDataGridCommands_ColumnType_DropDown)
        };

	    /// <summary>
	    /// Registers each property symbol once for the type. ShowAddRowsToolBar defaults to true,
	    /// the three Allow flags to false and RowHeight to 22.0. Value gets no HTML or JSON
	    /// generator here because the nested HTML generator writes it by hand.
	    /// </summary>
	    static LVDataGridModel()
	    {
            // default(object) makes the registered default null, so Value reads null until
            // something is stored.
            ValueSymbol = ExposePropertySymbol<LVDataGridModel>(ValueName, default(object));
            // Each flag is tied to a kebab-case HTML attribute and a camelCase JSON key through
            // boolean serializers; renaming either string changes the generated web output.
            ShowAddRowsToolBarSymbol = ExposePropertySymbol<LVDataGridModel>(ShowAddRowsToolBarName, true)
                                .WithService<LVDataGridModel>(new HtmlPropertyGenerator("show-add-rows-tool-bar", HtmlPropertySerializers.BooleanSerializer))
                                .WithService<LVDataGridModel>(new JsonPropertyGenerator("showAddRowsToolBar", JsonPropertySerializers.BooleanSerializer));
            AllowPagingSymbol = ExposePropertySymbol<LVDataGridModel>(AllowPagingName, false)
                                .WithService<LVDataGridModel>(new HtmlPropertyGenerator("allow-paging", HtmlPropertySerializers.BooleanSerializer))
                                .WithService<LVDataGridModel>(new JsonPropertyGenerator("allowPaging", JsonPropertySerializers.BooleanSerializer));
            AllowFilteringSymbol = ExposePropertySymbol<LVDataGridModel>(AllowFilteringName, false)
                                .WithService<LVDataGridModel>(new HtmlPropertyGenerator("allow-filtering", HtmlPropertySerializers.BooleanSerializer))
                                .WithService<LVDataGridModel>(new JsonPropertyGenerator("allowFiltering", JsonPropertySerializers.BooleanSerializer));
            AllowGroupingSymbol = ExposePropertySymbol<LVDataGridModel>(AllowGroupingName, false)
                                .WithService<LVDataGridModel>(new HtmlPropertyGenerator("allow-grouping", HtmlPropertySerializers.BooleanSerializer))
                                .WithService<LVDataGridModel>(new JsonPropertyGenerator("allowGrouping", JsonPropertySerializers.BooleanSerializer));
            // RowHeight uses double serializers, and its 22.0 default lies above the lower bound
            // of 1.0 that the RowHeight setter enforces.
            RowHeightSymbol = ExposePropertySymbol<LVDataGridModel>(RowHeightName, 22.0)
                                .WithService<LVDataGridModel>(new HtmlPropertyGenerator("row-height", HtmlPropertySerializers.DoubleSerializer))
                                .WithService<LVDataGridModel>(new JsonPropertyGenerator("rowHeight", JsonPropertySerializers.DoubleSerializer));

            // The generic argument scopes this HTML default of false for alternating row
            // backgrounds to LVDataGridModel.
            PanelCommon.SourceModel.PropertySymbolExtensions.OverrideHtmlDefaultValue<LVDataGridModel>(TabularControlModel.AlternatingRowBackgroundsSymbol, false);
            // Metadata overridden for this type gives a minimum width of 125 and, on the next
            // line, a minimum height of 100.
            VisualModel.MinWidthSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(125f), typeof(LVDataGridModel));
            VisualModel.MinHeightSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(100f),  typeof(LVDataGridModel));
        }

        /// <summary>
        /// The attribute registers this method as the parser factory for the LVDataGrid element in
        /// the controls namespace. Initialize must run after construction, which is why the
        /// constructor is protected and callers go through here.
        /// </summary>
        [XmlParserFactoryMethod(DataGridName, Constants.ControlsNamespace)]
        public static LVDataGridModel Create(sm.IElementCreateInfo info)
        {
            var control = new LVDataGridModel();
            control.Initialize(info);
            return control;
        }

        /// <summary>
        /// Protected so that instances come from Create, which runs Initialize, or from subclasses.
        /// </summary>
        protected LVDataGridModel()
        {
        }

        /// <summary>
        /// gets the proxy type
        /// </summary>
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.LVDataGrid";

	    /// <summary>
	    /// Built from the same name and namespace as the factory attribute, so a saved grid is read
	    /// back through Create.
	    /// </summary>
	    public override XName XmlElementName
	    {
	        get
	        {
	            return XName.Get(DataGridName, Constants.ControlsNamespace);
	        }
	    }

	    /// <summary>
	    /// Gets the data bound to the data grid
	    /// </summary>
	    public object Value
	    {
	        // Read as an immediate value under ValueSymbol; when nothing has been set, the
	        // registered default of null is returned.
	        get
	        {
	            return ImmediateValueOrDefault<object>(ValueSymbol);
	        }
	        set
	        {
	            SetOrReplaceImmediateValue(ValueSymbol, value);
	        }
	    }

        /// <summary>
        /// A typed view of Value: the as cast yields null whenever Value is not a list of clusters,
        /// and the setter writes the list straight into Value.
        /// </summary>
        public override IList<ICluster> ItemsSource
        {
            get { return Value as IList<ICluster>; }
            set { Value = value; }
        }

        /// <summary>
        /// Gets or sets the DataGridLabel type.
        /// </summary>
        /// <remarks>
        /// Consider this value to be read-only.  It should be modified only by the
        /// Columns property.  The only reason it's public on the DataGridModel at all is for internal
        /// serialization.  Programmatic callers should modify <see cref="Columns"/>, and rely
        /// on <see cref="DataGridType"/> to track it.  Also <see cref="DataGridType"/> is not liable to
        /// breaking change.
        /// </remarks>
        public override NIType DataGridType
        {
            get
            {
                return ImmediateValueOrDefault<NIType>(DataGridTypeSymbol);
            }

            set
            {
                var oldDataGridType = DataGridType;
                // Assigning an equal type does nothing, so the Value type update and OnTypeChanged
                // fire only for a real change.
                if (!oldDataGridType.Equals(value))
                {
                    // The new type is stored before Value's data type is updated and before
                    // OnTypeChanged runs, so handlers that read DataGridType already see the new
                    // value while oldDataGridType carries the previous one.
                    SetOrReplaceImmediateValue(DataGridTypeSymbol, value);
                    // maintain owned data type of the Value property
                    this.ToBindable().UpdateDataTypeOfProperty(ValueSymbol, value);
                    // maintain owned data type of the ViewModel property and the Value property in action proxies through the OnTypeChanged
                    // as the ComboBoxColumnSelector uses OnTypeChanged to persist its data to the ActionProxies 
                    // only on ActionListChanged.
                    OnTypeChanged(oldDataGridType, value);
                }
            }
        }

        /// <summary>
        /// Answers two services itself and defers every other request to the base class. The
        /// IDescribePropertyTypeProvider answer describes Value as a bound property whose type
        /// comes from the describer's dataType argument.
        /// </summary>
        public override QueryResult<T> QueryService<T>()
	    {
            if (typeof(T) == typeof(IDefaultCssSelectorProvider))
            {
                // The shared selector-provider instance is returned rather than a new one per
                // query.
                return new QueryResult<T>(TemplateElementCssSelectorProvider.Instance as T);
            }
            if (typeof(T) == typeof(IDescribePropertyTypeProvider))
            {
                return new QueryResult<T>(new PropertyTypeDescriberProvider(this,
                    (dataType) => new BoundPropertyTypeDescriber(ValueName, dataType)) as T);
            }
            else
	        {
	            return base.QueryService<T>();
	        }
	    }

        protected override void OnRegenerateDataTypeDataGridTypeSet()
        {
            // both "Value" and "ViewModel" OwnedDataType should be in sync, just maintain only one OwnedDataType information 
            // (the instance one for the "Value", DataGridType implicitly sets the OwnedDataType of the ViewModel property)
            this.ToBindable().SetOwnedDataType(ValueSymbol, DataGridType);
        }

        /// <summary>
        /// The moderator captures DataGridType at the moment of creation, so one created before a
        /// type change still reports the old type as its default binding. IsAcceptableColumnType is
        /// passed as a bound method and checks the panel kind again on each call.
        /// </summary>
        public PropertyTypeModerator CreateModerator()
        {
            return new DataGridPropertyTypeModerator(this, DataGridType, IsAcceptableColumnType);
        }

        /// <summary>
        /// A new LVDataGridXamlGenerationHelper is returned on each access.
        /// </summary>
        public override XamlGenerationHelper XamlGenerationHelper
        {
            get { return new LVDataGridXamlGenerationHelper(); }
        }

        /// <summary>
        /// Returns the PropertyType of the property with given name.
        /// <para>
        /// This API should ALWAYS return the PropertyType definition of the property and avoid
        /// calling any other APIs which eventually uses (i.e. based on) this API. 
        /// </para>
        /// </summary>
        /// <param name="identifier">The property symbol name.</param>
        /// <returns>The RuntimeType of the property.</returns>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Value has no fixed runtime type; it is derived from DataGridType. A grid typed as an
            // array of cluster {string, double} reports whatever runtime type PFTypes maps that
            // array to. Other symbols fall back to the base lookup.
            if (identifier.Name == ValueName)
            {
                return PFTypes.NITypeToRuntimeType(DataGridType);
            }
            return base.GetPropertyType(identifier);
        }

        /// <summary>
        /// Ignores the symbol and returns DataGridType for every property, so any request for an
        /// owned type on this model gets the grid's array-of-cluster type.
        /// </summary>
        public override NIType GetOwnedDataType(PropertySymbol symbol)
        {
            return DataGridType;
        }

        #region IConfigurableAdaptToType

        /// <summary>
        /// Gets or sets the RepresentationType.
        /// </summary>
        public NIType RepresentationType
        {
            // RepresentationType is a second view of DataGridType.
            get { return DataGridType; }
            set
            {
                // The columns are rebuilt before DataGridType is set, so when the DataGridType
                // setter raises OnTypeChanged the column list already matches the new fields.
                // Swapping the two calls below would raise the change against the old columns.
                if (!Equals(DataGridType, value))
                {
                    PopulateColumnType(value);
                    DataGridType = value;
                }
            }
        }
        #endregion

        /// <summary>
        /// Stored under RowHeightSymbol and read back with the registered 22.0 default when unset.
        /// </summary>
        public double RowHeight
        {
            get
            {
                return ImmediateValueOrDefault<double>(RowHeightSymbol);
            }
            set
            {
                // Values below 1 are raised to 1: 0.5 and -5 both store 1.0, while 30 is stored
                // unchanged.
                var clampedValue = Math.Max(1.0, value);
                SetOrReplaceImmediateValue(RowHeightSymbol, clampedValue);
            }
        }

        /// <summary>
        /// Brings the column list in line with newType's fields by position. Field i updates or
        /// replaces column i, extra fields append new columns, and surplus columns are removed from
        /// the end. A column whose type and header already match is left alone.
        /// </summary>
        private void PopulateColumnType(NIType newType)
        {
            // The asserts record the precondition: newType is a 1D array of clusters, and every
            // field type passes IsAcceptableColumnType.
            Log.Assert(1672572843u, newType.IsArray() && newType.GetRank() == 1, "New type should be 1D Array");

            // For now RepresentationType of a control proxy can only be Array of Cluster
            NIType newTypeElement = PFTypes.GetElementTypeUsingEphemeral(newType);

            Log.Assert(2727660122u, newTypeElement.IsCluster(), "New type should be 1D Array of cluster");

            // Field order defines column order: the field at position i becomes the column with
            // Index i.
            var newClusterElement = newTypeElement.GetFields().ToList();
            Log.Assert(1864021074u, newClusterElement.All(t => IsAcceptableColumnType(t.GetDataType())), "new column type is not valid");

            // The snapshot is taken before any insertion, so columns appended in this loop do not
            // change which branch later fields take.
            List<LVDataGridColumnModel> currentColumns = Columns.ToList();
            int index = 0;

            while (index < newClusterElement.Count)
            {
                var fieldType = newClusterElement[index];
                var elementType = fieldType.GetDataType();
                string header = fieldType.GetUserDefinedName();

                // Fields within the old column count reuse a column, and the rest go to the insert
                // branch. With 3 existing columns and 5 fields, positions 0 to 2 are updated and
                // new columns are inserted at 3 and 4.
                if (index < currentColumns.Count)
                {
                    bool typeUpdated = false;
                    // The column is found by its Index value, not its list position. First throws
                    // if no column carries this index, so existing columns are expected to be
                    // numbered 0 to n-1.
                    var existingColumn = currentColumns.First(c => c.Index == index);

                    // EqualsWithoutModifiers ignores type modifiers, so a field that differs only
                    // in modifiers and keeps the same header leaves the column untouched.
                    if (existingColumn.ValueType.EqualsWithoutModifiers(elementType) &&
                            existingColumn.Header == header)
                    {
                        typeUpdated = true;
                        // If the type and header of the field is same, no need to do anything.
                        // Incase of custom controls, users can still update the value type during runtime, as we don't track the value type changes,
                        // the proxy controls will be still out-of-sync.
                    }
                    else
                    {
                        // This overwrites the header whether or not the element can take the new
                        // type.
                        typeUpdated = UpdateColumnFromTypeField(existingColumn, fieldType);
                    }

                    // When the existing element cannot adapt, it is replaced by a fresh element
                    // built for elementType. The column object itself is kept, along with its
                    // position, header and width.
                    if (!typeUpdated)
                    {
                        existingColumn.ColumnElement = GetColumnElementFromValueType(elementType, existingColumn);
                    }
                }
                else
                {
                    // need to add new column at the end
                    
                    // this will lead to uniquification of the new column name prior to inserting
                    var currentColumnHeaders = Columns.Select(x => x.Header).ToArray();
                    // InsertNewColumn makes the header unique against these names, so a field
                    // named like an existing column gets a distinct header.
                    InsertNewColumn(index, currentColumnHeaders, elementType, header);
                }

                index++;
            }

            // columnCount starts at the live column count and is decremented per removal rather
            // than re-read, and RemoveColumn is called with the same position each time. With 5
            // columns and 3 fields, index is 3, so RemoveColumn(3) runs twice. With no surplus
            // columns the body never runs.
            for (int columnCount = Columns.Count(); index < columnCount; columnCount--)
            {
                // need to delete an UI element
                RemoveColumn(index);
            }
        }

        /// <summary>
        /// Returns true only when the column's existing element can bind the field type to its
        /// default property and can also adapt its representation type. A false result tells
        /// PopulateColumnType to replace the element. The header is updated in both cases.
        /// </summary>
        private static bool UpdateColumnFromTypeField(LVDataGridColumnModel column, NIType typeField)
        {
            column.Header = typeField.GetUserDefinedName();

            bool typeUpdated = false;

            if (column.ColumnElement is IProvidePropertyBindingBehavior behaviorSource)
            {       
                var elementType = typeField.GetDataType();
                var moderator = behaviorSource.CreateModerator();
                var behavior = new PropertyBindingBehavior(elementType);
                // The element's own moderator decides; any result other than Compatible leaves
                // typeUpdated false.
                if (moderator.IsCompatibleBehavior(moderator.DefaultProperty, behavior).Compatibility == PropertyTypeCompatibility.Compatible)
                {
                    // An element that is compatible but does not implement IAdaptToType still
                    // counts as not updated and is replaced by the caller.
                    if (column.ColumnElement is IAdaptToType adaptToType)
                    {
                        typeUpdated = true;
                        // Assigning only on a difference skips a redundant type assignment on the
                        // element.
                        if (adaptToType.RepresentationType != elementType)
                        {
                            adaptToType.RepresentationType = elementType;
                        }
                    }
                }
            }

            return typeUpdated;
        }

        /// <summary>
        /// Builds a column for a field beyond the current count. Its element is created for the
        /// field type, it gets the default width and a unique header, and it is added through
        /// InsertColumn.
        /// </summary>
        private void InsertNewColumn(int newColumnIndex, string[] currentColumnHeaders, NIType newColumnElementDataType, string header)
        {
            var newColumn = CreateColumnModel();
            newColumn.ColumnElement = GetColumnElementFromValueType(newColumnElementDataType, newColumn);
            newColumn.ValueType = newColumnElementDataType;
            newColumn.Index = newColumnIndex;
            newColumn.Width = DefaultDataGridColumnWidth;
            newColumn.Header = currentColumnHeaders.CreateUniqueName(header);
            // New columns are read-only unless the grid's Directionality is ParentToElement.
            newColumn.IsReadOnly = Directionality != Directionality.ParentToElement;
            InsertColumn(newColumn);
        }

        /// <summary>
        /// Picks a model type for the field and looks up its factory in the column table for the
        /// current panel kind. It creates the element with this model's Host and the owning column,
        /// then sets the element's representation type to the field type. It throws
        /// NotSupportedException when no preferred model exists or the chosen model has no entry in
        /// the panel's table.
        /// </summary>
        private VisualModel GetColumnElementFromValueType(NIType type, LVDataGridColumnModel forColumn)
        {
            Type visualModelType = GetPreferredColumnElementModelType(type);

            if (visualModelType != null)
            {
                var factoryMethod = GetElementFactoryMethodForType(visualModelType);
                if (factoryMethod != null)
                {
                    var columnElement = factoryMethod(new ElementCreateInfo(Host, forColumn));
                    if (columnElement is IAdaptToType adaptToTypeModel)
                    {
                        if (adaptToTypeModel.RepresentationType != type)
                        {
                            adaptToTypeModel.RepresentationType = type;
                        }
                    }
                    return columnElement;
                }
            }
            // Reached for a field type that is not an enumeration, numeric, string or boolean (a
            // nested cluster, for instance), or when the model found has no factory for this
            // panel.
            throw new NotSupportedException($"Type {type} not supported yet");
        }

        /// <summary>
        /// Gets the preferred <see cref="VisualModel"/> type that should be created by default to represent an NI type in a LVDataFrame.
        /// </summary>
        /// <param name="type">The NI type to represent.</param>
        /// <returns>The preferred <see cref="VisualModel"/> type that should 
        /// be created by default to represent an NI type in a LVDataFrame.</returns>
        protected virtual Type GetPreferredColumnElementModelType(NIType type)
        {
            // if typedef is status indicator, create the status indicator typed control model which is a subclass of EnumSelector
            if (!this.IsOnHtmlPanel() && type.IsEnumeration())
            {
                // Only an enum typedef whose qualified name equals that of the status-indicator
                // typedef maps to StatusIndicatorModel; every other enumeration gets
                // EnumSelectorModel. The enumeration test runs before the numeric test and is
                // skipped on HTML panels, where neither model appears in HtmlDataGridColumnTypes.
                if (type.IsTypedef() && type.GetTypeDefinitionQualifiedName() == ControlsTypes.StatusIndicatorTypedef.GetTypeDefinitionQualifiedName())
                {
                    return typeof(StatusIndicatorModel);
                }
                return typeof(EnumSelectorModel);
            }
            // Numeric, string and boolean types map to models that are listed in both column
            // tables.
            if (type.IsNumeric())
            {
                return typeof (NumericTextBoxModel);
            }
            if (type.IsString())
            {
                return typeof (StringControlModel);
            }
            if (type.IsBoolean())
            {
                return typeof(LVCheckBoxModel);
            }
            // Null makes GetColumnElementFromValueType throw NotSupportedException.
            return null;
        }

        internal IEnumerable<DataGridColumnType> DataGridColumnTypes
        {
            get
            {
                // The panel kind picks the table, so one model type may have a factory on one
                // panel and none on the other. EnumSelectorModel appears only in
                // LVDataGridColumnTypes, and SliderModel only in HtmlDataGridColumnTypes.
                return (this.IsOnHtmlPanel()) ? HtmlDataGridColumnTypes : LVDataGridColumnTypes;
            }
        }

        private bool IsAcceptableColumnType(NIType type)
        {
            // Accepts numeric, string and boolean field types. An enumeration that passes the
            // numeric test is rejected only on HTML panels, so an enum field is accepted on other
            // panels and refused on an HTML one.
            return (type.IsNumeric() && !(type.IsEnumeration() && this.IsOnHtmlPanel()))
                    || type.IsString()
                    || type.IsBoolean();
        }

        private DataGridColumnType GetDataGridColumnType(Type type)
        {
            // Matches on exact type equality, so a subclass of a listed model finds no entry; with
            // no match the result is null.
            var columnType = DataGridColumnTypes.FirstOrDefault(d => d.ElementType == type);
            return columnType;
        }

        /// <summary>
        /// Null when the type has no entry in the current table, which
        /// GetColumnElementFromValueType turns into NotSupportedException.
        /// </summary>
        private Func<IElementCreateInfo, VisualModel> GetElementFactoryMethodForType(Type type)
        {
            var descriptor = GetDataGridColumnType(type);
            return descriptor?.ElementFactoryMethod;
        }

        /// <summary>
        /// Keeps the base events and adds one tied to this grid's value changing.
        /// </summary>
        protected override IList<IDiagramEvent> SetupDiagramEvents()
        {
            var diagramEvents = base.SetupDiagramEvents();
            diagramEvents.Add(new ValueChangedDiagramEvent(this));
            return diagramEvents;
        }

        /// <summary>
        /// Gets the HTML generator for the source model.
        /// </summary>
        sm.HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator
        {
            // An explicit interface implementation, so the generator is reached only through
            // IHtmlGeneratorProvider; a new instance is built on each access.
            get
            {
                return new LVDataGridModelHtmlGenerator();
            }
        }

        private static Type GetControlType()
        {
            return typeof(LVDataGrid);
        }

        /// <summary>
        /// HTMLGenerator for the LV Data Grid model
        /// </summary>
#pragma warning disable 0659
        protected class LVDataGridModelHtmlGenerator : PanelControlHtmlGenerator
        {
            /// <summary>
            /// niDataGrid and ni-data-grid are the JSON model kind and custom element tag that the
            /// web output uses for this control.
            /// </summary>
            public override string JsonModelKind
            {
                get { return "niDataGrid"; }
            }

            public override string HtmlElementName
            {
                get { return "ni-data-grid"; }
            }

            /// <summary>
            /// Adds the three attribute names that TryGenerateHtmlProperty writes by hand to the
            /// base class's reserved list.
            /// </summary>
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                return base.GetReservedHtmlAttributeNames(model).Concat(new[] { "column-header-visible", "row-header-visible", "value" });
            }

            /// <summary>
            /// Handles the three properties whose HTML form differs from the model. Value is
            /// written as an array of clusters using the grid's DataGridType. The two visibility
            /// properties become booleans that are true only for Visibility.Visible, so Hidden and
            /// Collapsed both give false. Every other property goes to the base generator.
            /// </summary>
            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
            {
                // The cast assumes the context's control model is an LVDataGridModel and throws
                // otherwise.
                var model = (LVDataGridModel)context.ControlModel;
                switch (propertyName)
                {
                    case ValueName:
                        return context.GenerateArray1DCluster("value", propertyExpression.CurrentValue, model.DataGridType);
                    case "ColumnHeaderVisibility":
                        return context.GenerateBoolean("column-header-visible", (Visibility)propertyExpression.CurrentValue == Visibility.Visible);
                    case "RowHeaderVisibility":
                        return context.GenerateBoolean("row-header-visible", (Visibility)propertyExpression.CurrentValue == Visibility.Visible);
                    default:
                        return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
                }
            }
            /// <summary>
            /// The same mapping as the HTML case, with the camelCase keys columnHeaderVisible and
            /// rowHeaderVisible; the value key is the same in both outputs.
            /// </summary>
            protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
            {
                var model = (LVDataGridModel)context.ControlModel;
                switch (propertyName)
                {
                    case ValueName:
                        return context.GenerateArray1DCluster("value", propertyExpression.CurrentValue, model.DataGridType);
                    case "ColumnHeaderVisibility":
                        return context.GenerateBoolean("columnHeaderVisible", (Visibility)propertyExpression.CurrentValue == Visibility.Visible);
                    case "RowHeaderVisibility":
                        return context.GenerateBoolean("rowHeaderVisible", (Visibility)propertyExpression.CurrentValue == Visibility.Visible);
                    default:
                        return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
                }
            }

            /// <summary>
            /// Additional data when generating native proxy XAML
            /// </summary>
            /// <param name="model">Contextual model</param>
            /// <param name="proxyElement">Proxy element being generated</param>
            /// <param name="context">Xaml generation context</param>
            public override void GenerateAdditionalNativeProxyData(VisualModel model, TypelessXamlElement proxyElement, XamlGenerationContext context)
            {
                // Base data is written first. A grid model then adds a type descriptor for Value
                // from RepresentationType, which equals DataGridType, and a string-array
                // descriptor for the runtime Headers attached property.
                base.GenerateAdditionalNativeProxyData(model, proxyElement, context);

                if (model is LVDataGridModel dataGridModel)
                {
                    var nType = dataGridModel.RepresentationType;
                    ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptorsOfValueProperty(proxyElement, context, nType);

                    ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors(
                        proxyElement, context, NITypes.StringArray1D,
                        typeof(RuntimeAttachedProperties), "Headers",
                        "HeadersProxyTypeDescriptor");
                }
            }
        }
#pragma warning restore 0659

        /// <summary>
        /// Decides which data types may bind to the grid's Value: only a 1D array of a non-empty
        /// cluster whose every field passes the acceptable-column test.
        /// </summary>
        private sealed class DataGridPropertyTypeModerator : PropertyTypeModerator
        {
            private readonly NIType _dataGridType;
            private readonly Func<NIType, bool> _isAcceptableColumnType;

            /// <summary>
            /// Keeps the type and predicate given at creation; CreateModerator passes the grid's
            /// DataGridType at that moment and its IsAcceptableColumnType method.
            /// </summary>
            public DataGridPropertyTypeModerator(LVDataGridModel dataGridModel, NIType dataGridType, Func<NIType, bool> isAcceptableColumnType)
                : base(dataGridModel)
            {
                _dataGridType = dataGridType;
                _isAcceptableColumnType = isAcceptableColumnType;
            }

            public override string DefaultProperty
            {
                get { return ValueName; }
            }

            /// <summary>
            /// A new behavior for the captured grid type is built on each read.
            /// </summary>
            protected override PropertyBindingBehavior DefaultPropertyBindingBehavior
            {
                get { return new PropertyBindingBehavior(_dataGridType); }
            }

            /// <summary>
            /// A 1D array of cluster {string, double} is Compatible. A 2D array, a 1D array of
            /// numbers, or a 1D array of an empty cluster is Incompatible. Any property other than
            /// Value yields InvalidDefaultProperty.
            /// </summary>
            protected override PropertyTypeCompatibilityResult IsCompatibleBehaviorCore(string propertyName, PropertyBindingBehavior newBehavior)
            {
                if (propertyName.Equals(ValueName))
                {
                    var newType = newBehavior.DataType;
                    if (newType.IsArray() && newType.GetRank() == 1)
                    {
                        var elementType = PFTypes.GetElementTypeUsingEphemeral(newType);
                        // The empty-cluster check keeps a zero-column type from binding; the All
                        // test alone would accept it, since All returns true on an empty field
                        // list.
                        if (elementType.IsCluster() && 
                            !elementType.IsEmptyCluster() &&
                            elementType.GetFields().ToList().All(t => _isAcceptableColumnType.Invoke(t.GetDataType())))
                        {
                            return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Compatible);
                        }
                    }
                    return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Incompatible);
                }

                return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.InvalidDefaultProperty);
            }
        }

        #region DataGrid XamlGenerationhelper

        /// <summary>
        /// Adjusts XAML generation for the grid: Value is written as the ItemsSource attribute, and
        /// IsReadOnly is written directly rather than through the normal property visit.
        /// </summary>
        private sealed class LVDataGridXamlGenerationHelper : LVDataGridXamlGenerationHelperBase
        {
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                // Value maps to ItemsSource with an empty namespace; other properties keep the
                // base naming.
                if (propertyName.Name == LVDataGridModel.ValueName)
                {
                    return new NameWithNamespace("ItemsSource", string.Empty);
                }
                return base.AttributeName(model, propertyName);
            }

            /// <summary>
            /// Visiting each property, so that properties can be setup differently from normal
            /// </summary>
            /// <param name="model">The models</param>
            /// <param name="propertySymbol">The exposed property's symbol</param>
            /// <param name="propertyValue">The property's value</param>
            /// <param name="uiElement">the XAML element</param>
            /// <param name="context">The generation context</param>
            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // Only LVDataGridModel instances forward properties to the base visit, and
                // IsReadOnly is held back because GenerateAdditionalData adds it explicitly. For
                // any other model, nothing is visited here.
                if (model is LVDataGridModel && propertySymbol.Name != "IsReadOnly")
                {
                    base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
               }
            }
            /// <summary>
            /// XAML generation will make a call to the standard instantiator, 
            /// but this lets to add additional properties as need be.
            /// </summary>
            /// <param name="model">the exposed model</param>
            /// <param name="uiElement">The parent UI element</param>
            /// <param name="context">the generation context</param>
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                base.GenerateAdditionalData(model, uiElement, context);
                if (model is LVDataGridModel dataGridModel)
                {
                    // IsReadOnly is written once, from the model's property, after the base data.
                    uiElement.AttributePropertyValues.Add("IsReadOnly", dataGridModel.IsReadOnly);
                    var dataGridTypeDescriber = dataGridModel.GetPropertyTypeDescriber();
                    // The Value type is read back through the property type describer with an
                    // empty first argument, rather than from RepresentationType as the HTML
                    // generator's proxy step does.
                    var nType = dataGridTypeDescriber.GetNITypeOfProperty(string.Empty, LVDataGridModel.ValueName);
                    ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptorsOfValueProperty(uiElement, context, nType);

                    ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors(
                        uiElement, context, NITypes.StringArray1D,
                        typeof(RuntimeAttachedProperties), "Headers",
                        "HeadersProxyTypeDescriptor");

                    // The top-left visible cell descriptor is resolved by TabularProxyTypeResolver
                    // from the TableProxy_TopLeftVisibleCell name rather than from an explicit
                    // NIType.
                    ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors<TabularProxyTypeResolver>(
                        uiElement, context, "TableProxy_TopLeftVisibleCell",
                        typeof(RuntimeAttachedProperties), "TopLeftVisibleCell",
                        "TopLeftVisibleCellProxyTypeDescriptor");
                }
            }
        }
        #endregion
    }
}
