/*
 * Keeps a designer Table control and a TableModel in step in both directions. From model to view,
 * SetProperty copies header, size and sort dictionaries into the Table, ConvertItemsSource turns
 * the model's array Value into a list for ItemsSource, and ModelPropertyChanged refreshes the cell
 * template and commands. From view to model, the ItemsSource listener and the
 * VisualPropertyChanged handler set up in CreateView both go through a lazily built dispatcher
 * manager into SetModelPropertyFromView, which writes a property only when the incoming value
 * differs from the model's. The class also acts as a data-type gallery editor that chooses between
 * an auto option and fixed element types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Threading;
using NationalInstruments.DataTypes;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.ExecutionFramework;
using NationalInstruments.ExecutionFramework.Design;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Controls.Internal;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.Converters;
using NationalInstruments.Controls.Primitives.Tables;
using NationalInstruments.Controls;
using NationalInstruments.CommonModel;
using NationalInstruments.MocCommon.Design;
using NationalInstruments.PanelCommon;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.PlatformFramework;
using NationalInstruments.SourceModel;
using NationalInstruments.Design.Internal;


namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Context provider for a Table in source model.
    /// </summary>
    public class TableViewModel : TabularControlViewModel, IClusterable, IDataTypeGalleryEditor
    {
        public TableViewModel(TableModel model) : base(model) { }

        /// <inheritdoc />
        /// <remarks>
        /// This type does not expose any skins.
        /// </remarks>
        public override IEnumerable<Type> SkinTypes
        {
            // An empty sequence means the designer offers no skin choices for this control.
            get { return Enumerable.Empty<Type>(); }
        }

        /// <inheritdoc />
        public override object CreateView()
        {
            // Each call builds a fresh Table and replaces _valueListener, so only the most recent
            // view's ItemsSource changes reach the model.
            Table table = new Table();

            // The listener watches ItemsSource, so edits to the table's data in the designer come
            // back through ValueListenerOnChanged.
            _valueListener = new NationalInstruments.Controls.Internal.DependencyPropertyListener(table, Table.ItemsSourceProperty);
            _valueListener.Changed += ValueListenerOnChanged;

            table.VisualPropertyChanged += TableOnVisualPropertyChanged;

            TableContextMenuManager.SetAttachContextMenu(table, true);
            TableContextMenuManager.SetForceShowContextMenuOptions(table, true);

            // Headers are editable unless the model is a typedef or part of one.
            table.IsHeaderEditable = !TableModel.IsOrPartOfTypedef();

            // Binding ScaleFactor to the editor's WindowZoom makes the grid scale along with the
            // document zoom.
            table.SetBinding(VirtualizedGrid.ScaleFactorProperty, new Binding("WindowZoom") { Source = DocumentEditor });

            return table;
        }

        protected override ResourceUri ForegroundUri
        {
            get { return new ResourceUri(typeof(TableViewModel), "Resources/FrontPanel/NeutralTable"); }
        }

        private void TableOnVisualPropertyChanged(object sender, TablePropertyChangedEventArgs e)
        {
            TableModel model = TableModel;

            // No write-back happens while the transaction manager is rolling back, so that view
            // changes caused by restoring the model are not dispatched to it again as new edits.
            if (model?.TransactionManager != null && !model.TransactionManager.IsInRollback)
            {
                // Only dispatch changed properties which probably means the user has resized the table
                DispatcherManager.DispatchSetModelProperty(e.Property.Name, e.NewValue, TransactionPurpose.User);
            }
        }

        /// <summary>
        /// Treats null as an empty dictionary, so null and an empty dictionary compare equal. Pairs
        /// are ordered by key before comparing, so insertion order does not matter. For example,
        /// {1:"A"} against {1:"B"} has equal counts but differing pairs and returns false.
        /// </summary>
        private static bool DictionaryEquals<T>(IDictionary<int, T> left, IDictionary<int, T> right)
        {
            if (left == null)
                left = new Dictionary<int, T>();
            if (right == null)
                right = new Dictionary<int, T>();
            if (left.Count != right.Count)
                return false;
            return left.OrderBy(kvp => kvp.Key).SequenceEqual(right.OrderBy(kvp => kvp.Key));
        }

        /// <summary>
        /// Data changes are dispatched with NonUser purpose, unlike the resize path above, which
        /// uses User.
        /// </summary>
        private void ValueListenerOnChanged(object sender, DependencyPropertyListenerChangedEventArgs e)
        {
            TableModel model = TableModel;

            if (model?.TransactionManager != null && !model.TransactionManager.IsInRollback)
            {
                // The property name must match a case in SetModelPropertyFromView, which converts
                // the ItemsSource list back into an array.
                DispatcherManager.DispatchSetModelProperty(
                    "Value", e.NewValue, TransactionPurpose.NonUser);
            }
        }

        /// <summary>
        /// Null when Model is not a TableModel.
        /// </summary>
        private TableModel TableModel
        {
            get { return Model as TableModel; }
        }

        /// <inheritdoc />
        protected override void SetAlternatingRowBackgrounds(bool shouldAlternateRowBackground)
        {
            // True clears the local value so the control's default alternating brushes apply
            // again. False sets null, which turns alternation off.
            Table table = ProxiedElement as Table;
            if (shouldAlternateRowBackground)
            {
                table.ClearValue(DataViewer.AlternatingRowBackgroundsProperty);
            }
            else
            {
                table.AlternatingRowBackgrounds = null;
            }
        }

        /// <inheritdoc />
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // Acts only when the proxied element is a Table; otherwise nothing is applied, not
            // even the base handling.
            if (ProxiedElement is Table table)
            {
                switch (identifier.Name)
                {
                    // IsReadOnly is deliberately not applied to the designer table.
                    case "IsReadOnly":
                        break;
                    case "ColumnHeaders":
                        // ToDictionary hands the control its own copy, so the control and the
                        // model never share one dictionary instance.
                        table.ColumnHeaders = ((Dictionary<int, string>)value)?.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
                        break;
                    case "ColumnWidths":
                        table.ColumnWidths = ((Dictionary<int, DataViewerLength>)value)?.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
                        break;
                    case "RowHeaders":
                        table.RowHeaders = ((Dictionary<int, string>)value)?.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
                        break;
                    case "RowHeights":
                        table.RowHeights = ((Dictionary<int, CellLength>)value)?.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
                        break;
                    case "CanUserSortColumns":
                    case "SortedColumns":
                        // Both sort properties are read from the model rather than from value, so
                        // a change to either one refreshes both on the control.
                        table.CanUserSortColumns = TableModel.CanUserSortColumns;
                        table.SortedColumns = TableModel.SortedColumns?.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
                        break;
                    case "Value":
                        // The incoming value is ignored here; ConvertItemsSource reads
                        // TableModel.Value itself.
                        ConvertItemsSource();
                        break;
                    case "ElementType":
                        // Cell template needs to be updated when changing runtime element type
                        table.CellTemplate = TableModel.GetCellTemplate();
                        break;
                    default:
                        base.SetProperty(identifier, value);
                        break;
                }
            }
        }

        /// <summary>
        /// Converts the model's array into an ItemsSource list only when Value is null or its
        /// element type already equals the runtime type of ElementType. For example, with
        /// ElementType double and a stored int array, the types differ and ItemsSource is left
        /// unchanged.
        /// </summary>
        private void ConvertItemsSource()
        {
            var value = (Array)TableModel.Value;
            var sourceType = value != null ? ListHelper.GetElementType(value) : null;
            var targetType = PFTypes.NITypeToRuntimeType(TableModel.ElementType);
            if (sourceType == null || sourceType == targetType)
            {
                var table = (Table) ProxiedElement;
                DataViewerItemsSourceConverter converter = new DataViewerItemsSourceConverter();
                // With a null Value, the converter is still called with the target type, so an
                // empty or default source can be produced for the new element type.
                table.ItemsSource = (IList)converter.Convert(value, null, targetType, null);
            }
        }

        /// <inheritdoc />
        public override void AddComponent(IUIViewModel componentViewModel)
        {
            // When the added component is the table's element, the cell template is rebuilt and
            // this view model starts observing that element. That is how ModelPropertyChanged
            // receives the element's changes in its second branch.
            base.AddComponent(componentViewModel);
            var proxyTable = ProxiedElement as Table;
            var element = componentViewModel?.Model as Element;

            // Updates the cell template to be based on the current element type
            if (proxyTable != null && element == TableModel.TableElement)
            {
                proxyTable.CellTemplate = ((TableModel) Model).GetCellTemplate();
                NotificationManager.AddObserver(element, this);
            }
        }

        /// <inheritdoc />
        public override void RemoveComponent(IUIViewModel componentViewModel)
        {
            base.RemoveComponent(componentViewModel);
            var element = componentViewModel?.Model as Element;
            // Stops observing the component's element, pairing with the registration in
            // AddComponent.
            NotificationManager.RemoveObserver(element, this);
        }

        /// <inheritdoc />
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            // The Format group and the Min/Max boxes appear only for numeric element types.
            // ModelPropertyChanged refreshes this content when ElementType changes, so the panel
            // follows type switches.
            base.CreateCommandContent(context);

            using (context.AddConfigurationPaneContent())
            {
                //Representation 
                using (context.AddGroup(ConfigurationPaneCommands.RepresentationGroupCommand))
                {
                    context.AddTypePicker(TableCommands.TableDataTypeCommand
                        .SetParameter(TableCommands.TableTypeCommandParameter));
                }

                if (TableModel.ElementType.IsNumeric())
                {
                    // Format
                    using (context.AddGroup(ConfigurationPaneCommands.FormatGroupCommand))
                    {
                        TableCommands.AddDisplayFormatContent(context);
                        TableCommands.AddDisplayDigitsContent(context);
                    }
                }

                // Layout
                using (context.AddGroup(ConfigurationPaneCommands.LayoutGroupCommand))
                {
                    context.Add(TabularControlCommands.ShowRowHeadersCommand, CheckBoxFactory.ForConfigurationPane);
                }

                // Behavior
                if (!(ShellCommands.GetEditSite(context).EditControl.ViewModel.Info is GTypeControlDefinitionDocumentEditControlInfo)) // For Typedef static view we do not need this group
                {
                    using (context.AddGroup(ConfigurationPaneCommands.BehaviorGroupCommand))
                    {
                        context.Add(TableCommands.IsHeaderEditableCommand, CheckBoxFactory.ForConfigurationPane);

                        if (TableModel.ElementType.IsNumeric())
                        {
                            // These are the static Min/Max commands declared below; the numeric
                            // text box is created for the current element type.
                            TableCommands.AddTableElementCommand(context, MinimumPropertyCommand, new NumericTextBoxFactory(TableModel.ElementType));
                            TableCommands.AddTableElementCommand(context, MaximumPropertyCommand, new NumericTextBoxFactory(TableModel.ElementType));
                        }
                    }
                }
            }
        }

        /// <inheritdoc />
        public override void OnRunFinished(PlatformVisual runtimeVisual)
        {
            // Copies the layout the user changed while running back into the model; non-Table
            // visuals are ignored.
            Table table = runtimeVisual.AsFrameworkElement as Table;
            if (table == null)
                return;

            TableModel model = TableModel as TableModel;
            // Headers and sorting are stored as fresh dictionaries via ToDictionary, while widths
            // and heights are assigned as returned by the table.
            model.ColumnHeaders = table.ColumnHeaders?.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
            model.RowHeaders = table.RowHeaders?.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
            model.ColumnWidths = table.ColumnWidths;
            model.RowHeights = table.RowHeights;
            model.SortedColumns = table.SortedColumns?.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

            // The base call comes after the table state has been copied back.
            base.OnRunFinished(runtimeVisual);
        }

        /// <summary>
        /// Gets a transaction dispatcher manager for this view model.
        /// </summary>
        private ViewModelTransactionDispatcherManager DispatcherManager => _dispatcherManager
            ?? (_dispatcherManager = new ViewModelTransactionDispatcherManager(this, SetModelPropertyFromView));

        /// <summary>
        /// Sets the model property from view.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">The value.</param>
        private void SetModelPropertyFromView(string propertyName, object value)
        {
            // Every case compares before writing, so a value that merely echoes the model's
            // current state does not produce a model change.
            TableModel model = this.TableModel;
            // Without a model or transaction manager there is nowhere to record the change, so the
            // call is dropped.
            if (model?.TransactionManager == null) return;
            switch (propertyName)
            {
                case "ColumnHeaders":
                    {
                        var dictionary = value as Dictionary<int, string>;
                        if (!DictionaryEquals(model.ColumnHeaders, dictionary))
                        {
                            model.ColumnHeaders = dictionary?.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
                        }
                        break;
                    }
                case "RowHeaders":
                    {
                        var dictionary = value as Dictionary<int, string>;
                        if (!DictionaryEquals(model.RowHeaders, dictionary))
                        {
                            model.RowHeaders = dictionary?.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
                        }
                        break;
                    }
                case "ColumnWidths":
                    {
                        var dictionary = value as Dictionary<int, DataViewerLength>;
                        // DictionaryEquals is symmetric, so the reversed argument order here gives
                        // the same result as the other cases.
                        if (!DictionaryEquals(dictionary, model.ColumnWidths))
                        {
                            model.ColumnWidths = dictionary?.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
                        }
                        break;
                    }
                case "RowHeights":
                    {
                        var dictionary = value as Dictionary<int, CellLength>;
                        if (!DictionaryEquals(model.RowHeights, dictionary))
                        {
                            model.RowHeights = dictionary?.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
                        }
                        break;
                    }
                case "RowHeaderWidth":
                    {
                        // Unboxing requires a boxed double here; any other boxed numeric type
                        // would throw.
                        var doubleValue = (double)value;
                        if (doubleValue != model.RowHeaderWidth)
                        {
                            model.RowHeaderWidth = doubleValue;
                        }
                        break;
                    }
                case "SortedColumns":
                    {
                        var dictionary = value as Dictionary<int, ListSortDirection>;
                        if (!DictionaryEquals(model.SortedColumns, dictionary))
                        {
                            model.SortedColumns = dictionary?.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
                        }
                        break;
                    }
                case "Value":
                    {
                        // ConvertBack turns the table's ItemsSource list back into the array form
                        // stored in model.Value.
                        Array array = (Array)new DataViewerItemsSourceConverter().ConvertBack(value, null, null, null);

                        // Despite its name, this flag describes the model's current Value, and the
                        // next flag describes the converted array.
                        bool newValueIsEmpty = model.Value == null || ((Array)model.Value).Length == 0;
                        bool oldValueIsEmpty = array == null || array.Length == 0;

                        // Skips the write when the converted array is the model's own instance or
                        // when both sides are empty. For example, model.Value null and a
                        // zero-length array count as both empty, so no change is recorded.
                        if (!ReferenceEquals(array, model.Value) && !(newValueIsEmpty & oldValueIsEmpty))
                        {
                            model.Value = array;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Reuses the numeric minimum property symbol; CreateCommandContent applies it to the table
        /// element through AddTableElementCommand.
        /// </summary>
        public static readonly ISelectionCommand MinimumPropertyCommand = new TypedNumericPropertySymbolCommand(NumericControlModel.MinimumSymbol, MinMaxPropertySymbolDataModel.GetCreator())
        {
            LabelTitle = NumericHeaders.NumericMinimumLabel,
            UniqueId = "NI.NumericCommands:SetNumericMinimumCommand"
        };

        /// <summary>
        /// The maximum counterpart of MinimumPropertyCommand, with the same symbol-data creator.
        /// </summary>
        public static readonly ISelectionCommand MaximumPropertyCommand = new TypedNumericPropertySymbolCommand(NumericControlModel.MaximumSymbol, MinMaxPropertySymbolDataModel.GetCreator())
        {
            LabelTitle = NumericHeaders.NumericMaximumLabel,
            UniqueId = "NI.NumericCommands:SetNumericMaximumCommand"
        };

        /// <summary>
        /// Created on first use by the DispatcherManager property and kept afterwards.
        /// </summary>
        private ViewModelTransactionDispatcherManager _dispatcherManager;

        /// <summary>
        /// Holds the ItemsSource listener for the view most recently built by CreateView.
        /// </summary>
        private NationalInstruments.Controls.Internal.DependencyPropertyListener _valueListener;

        /// <inheritdoc />
        public override void ModelPropertyChanged(NationalInstruments.SourceModel.Element modelElement,
            string propertyName, TransactionItem transactionItem)
        {
            // The base runs first; then changes to the table model and to its element are handled
            // separately.
            base.ModelPropertyChanged(modelElement, propertyName, transactionItem);
            Table table = ProxiedElement as Table;
            if (ReferenceEquals(modelElement, TableModel))
            {
                if (propertyName == "ElementType")
                {
                    // Updates CanSetMinMax.
                    EditSite.RefreshCommandContent();

                    // If the element type is now a numeric type, convert table.Value to items source if table.Value has no value.
                    if (TableModel.ElementType.IsNumeric() && TableModel.Value == null)
                    {
                        // With Value null, ConvertItemsSource passes its type check and sets
                        // ItemsSource for the new element type.
                        ConvertItemsSource();
                    }
                }
            }
            else if (ReferenceEquals(modelElement, TableModel.TableElement))
            {
                // Table element has changed so update the cell template
                table.CellTemplate = TableModel.GetCellTemplate();
            }
        }

        #region IClusterable Members

        /// <inheritdoc />
        public bool IsClusterable { get { return false; } }

        #endregion

        #region IDataTypeGalleryEditor Members


        private bool IsAdaptToDiagramType
        {
            get
            {
                // Reads the adapt-to-diagram-type flag for the Value property's binding;
                // SelectedDataOption uses it to decide whether the auto option is current.
                return Model.ToBindable().GetAdaptToDiagramType(TableModel.ValueSymbol);
            }
        }

        NIType IDataTypeGalleryEditor.SelectedDataType => TableModel.ElementType;

        /// <summary>
        /// The auto option is incompatible for output tables and for tables without a default
        /// property binding; every other option is reported compatible.
        /// </summary>
        PropertyTypeCompatibility IDataTypeGalleryEditor.IsCompatibleOption(DataTypeOption dataTypeOption)
        {
            if (dataTypeOption is AutoDataTypeOption && (TableModel.Directionality == Directionality.Output || !Model.ToBindable().HasDefaultPropertyBinding()))
            {
                return PropertyTypeCompatibility.Incompatible;
            }
            return PropertyTypeCompatibility.Compatible;
        }

        /// <summary>
        /// Filled in by the gallery; SelectedDataOption searches it for both the auto option and
        /// fixed options.
        /// </summary>
        IEnumerable<DataTypeOption> IDataTypeGalleryEditor.RegisteredOptions { get; set; }

        DataTypeOption IDataTypeGalleryEditor.SelectedDataOption
        {
            get
            {
                IDataTypeGalleryEditor galleryEditor = this;

                // Returns the auto option when adapting to the diagram type and auto is
                // compatible. Otherwise it returns the first other option that accepts the current
                // ElementType, or null if none does.
                AutoDataTypeOption autoOption = galleryEditor.RegisteredOptions.OfType<AutoDataTypeOption>().FirstOrDefault();
                if (IsAdaptToDiagramType
                    && autoOption != null
                    && galleryEditor.IsCompatibleOption(autoOption) == PropertyTypeCompatibility.Compatible)
                {
                    return autoOption;
                }

                return galleryEditor.RegisteredOptions.FirstOrDefault(option => !ReferenceEquals(option, autoOption) && option.IsCompatibleType(galleryEditor.SelectedDataType));
            }
        }

        /// <summary>
        /// Both the adapt flag and ElementType change inside one user transaction, so they undo
        /// together.
        /// </summary>
        void IDataTypeGalleryEditor.SetDataType(DataTypeOption dataTypeOption)
        {
            using (var transaction = TransactionManager.BeginTransaction("Set ElementType", TransactionPurpose.User)) // not localized
            {
                var adaptToDiagramType = dataTypeOption is AutoDataTypeOption;
                Model.ToBindable().SetAdaptToDiagramTypeOnRoot(adaptToDiagramType);
                // Choosing auto only sets the flag and keeps the current ElementType.
                if (!adaptToDiagramType)
                {
                    TableModel.ElementType = dataTypeOption.DataType;
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// No terminal is configured from this editor, so null is returned.
        /// </summary>
        Terminal IDataTypeGalleryEditor.TerminalToConfigure => null;

        /// <summary>
        /// The gallery works with this view model itself.
        /// </summary>
        IViewModel IDataTypeGalleryEditor.ViewModel => this;

        #endregion
        /// <inheritdoc />
        public override QueryResult<T> QueryService<T>()
        {
            // Self is added as IDataTypeGalleryEditor only when the base found none, so an
            // existing provider takes precedence.
            QueryResult<T> result = base.QueryService<T>();
            // We need to return IDataTypeGalleryEditor so that the context menu for prefix will show up.
            if (typeof(T) == typeof(IDataTypeGalleryEditor) && !result.Any())
            {
                result = result.AppendedWith(
                    new QueryResult<T>(this as T));
            }
            // We need to return INumericModel so that we can set the visible property of prefix.
            if (typeof(T) == typeof(INumericModel) && TableModel.TableElement is INumericModel)
            {
                // INumericModel is answered by the table element, and only when that element
                // implements it.
                result = result.AppendedWith(
                    new QueryResult<T>(TableModel.TableElement as T));
            }
            return result;
        }
    }
}
