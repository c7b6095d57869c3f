/*
 * Keeps a data grid column model and its LVDataGridColumn view in step in both directions, and
 * builds the column's configuration pane. Model property changes arrive through SetProperty and
 * are copied onto the column, or they cause the cell template to be rebuilt from the model.
 * CreateView attaches listeners to the column's width and sort direction, and their handlers write
 * view changes back into the model inside transactions. A width drag opens an interactive
 * transaction owned by this object, in which each step replaces the previous nested commit;
 * CompleteTransaction then closes it, and the _resizing flag stops SetProperty from pushing widths
 * back onto the view in between.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NationalInstruments.Controls.Internal;
using NationalInstruments.Controls.Primitives.Tables;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.MocCommon.Design;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.DynamicProperties;
using NationalInstruments.DataTypes;
using NationalInstruments.Controls.Primitives.Validation;
using System.Windows.Threading;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View model for LVDataGridColumnModel. It acts as the interactive transaction owner during
    /// column resizing, and as the target whose element model, value property name and notification
    /// manager the element template scheduler reads.
    /// </summary>
    [NIImplementsModels(typeof(LVDataGridColumnModel))]
    [Experimental]
    public class LVDataGridColumnViewModel : UIComponentViewModel, IInteractiveTransactionOwner, IColumnElementTemplateSchedulerTarget
    {
        /// <summary>
        /// Watches DataViewerColumn.WidthProperty on the column created by CreateView and calls
        /// OnColumnWidthChanged.
        /// </summary>
        DependencyPropertyListener _widthListener;
        /// <summary>
        /// Watches DataViewerColumn.SortDirectionProperty on the same column and calls
        /// OnSortDirectionChanged.
        /// </summary>
        DependencyPropertyListener _sortDirectionListener;
        /// <summary>
        /// The nested transaction committed by the latest drag step. The next step reverts it
        /// before committing its own width, and CompleteTransaction sets it back to null.
        /// </summary>
        ICompletedTransaction _resizeTransaction;
        /// <summary>
        /// Set when OnColumnWidthChanged starts an interactive width drag and cleared in
        /// CompleteTransaction. While it is true, SetProperty does not write model widths onto the
        /// view, because the view already has them.
        /// </summary>
        bool _resizing;

        /// <summary>
        /// Created once per view model, with this object passed in as its
        /// IColumnElementTemplateSchedulerTarget.
        /// </summary>
        private LVDataGridColumnElementTemplateScheduler ElementTemplateService { get; set; }

        public LVDataGridColumnViewModel(Element model)
            :base(model)
        {
            // The scheduler reads this object through the explicit
            // IColumnElementTemplateSchedulerTarget members below.
            ElementTemplateService = new LVDataGridColumnElementTemplateScheduler(this);

            var columnModel = model as LVDataGridColumnModel;
            if (columnModel is not null &&
                columnModel.ColumnElement != null)
            {
                // Observation is registered only here, and only when the model is an
                // LVDataGridColumnModel that already has a column element.
                NotificationManager.AddObserver(columnModel.ColumnElement, this);
            }
        }

        /// <summary>
        /// Routes model property changes to the proxied LVDataGridColumn. If there is no such view
        /// yet, nothing is applied, not even through the base class, because the base call sits
        /// inside the check.
        /// </summary>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            var dataGridColumn = ProxiedElement as LVDataGridColumn;
            if (dataGridColumn != null)
            {
                switch (identifier.Name)
                {

                    // A new cell control sets the column's default value type from the control's
                    // default bindable property, for example a numeric control's value type. If
                    // the value is not a UIModel or has no such property, the type is left
                    // unchanged, but the template is still rebuilt.
                    case "ColumnElement":
                        if (value is UIModel controlModel)
                        {
                            var valueCandidate = controlModel.ToBindable().DefaultBindableProperty;
                            if (valueCandidate != null)
                            {
                                var type = controlModel.GetPropertyType(valueCandidate);
                                dataGridColumn.SetDefaultValueType(type);
                            }
                        }
                        RegenerateDataTemplate();
                        break;

                    case "Width":
                        // During a drag the view is the source of the width, so echoing the
                        // model's width back onto it is skipped.
                        if (_resizing is false)
                        {
                            // The value must be a boxed DataViewerLength, or this cast throws.
                            var width = (DataViewerLength)value;
                            dataGridColumn.Width = width;
                        }
                        break;

                    case "Header":
                        // A null header value throws here because ToString is called on it.
                        dataGridColumn.Header = value.ToString();
                        break;

                    case "Index":
                        // Index selects which item value the column shows, and the value must
                        // unbox as an int.
                        dataGridColumn.ItemValueIndex = (int)value;
                        break;

                    // These properties only affect how cells are built, so the cell template is
                    // regenerated instead of a column property being set.
                    case "ValueType":
                    case "IsReadOnly":
                        RegenerateDataTemplate();
                        break;

                    case "SortDirection":
                        // A null value clears the column's sort direction.
                        dataGridColumn.SortDirection = (ListSortDirection?)value;
                        break;

                    default:
                        base.SetProperty(identifier, value);
                        break;
                }
            }

        }

        /// <summary>
        /// Replaces the column's cell template with a fresh one from the model. It does nothing
        /// before CreateView has produced the column, and it is called for element, type, read-only
        /// and content font changes.
        /// </summary>
        public void RegenerateDataTemplate()
        {
            if (ProxiedElement is LVDataGridColumn dataGridColumn)
            {
                dataGridColumn.CellTemplate = ColumnModel.RegenerateDataTemplate();
            }
        }

        /// <summary>
        /// The control model that renders each cell, stored on the column model; both accessors
        /// dereference ColumnModel without a null check.
        /// </summary>
        public VisualModel ColumnElementModel
        {
            get { return ColumnModel.ColumnElement; }
            private set { ColumnModel.ColumnElement = value; }
        }

        #region IColumnElementTemplateSchedulerTarget interface

        /// <summary>
        /// Hands the scheduler the cell control model.
        /// </summary>
        Element IColumnElementTemplateSchedulerTarget.ColumnElementModel
        {
            get { return ColumnElementModel; }
        }

        /// <summary>
        /// Hands the scheduler this view model's own element.
        /// </summary>
        Element IColumnElementTemplateSchedulerTarget.Model
        {
            get { return Element; }
        }

        /// <summary>
        /// The name of the cell control's default bindable property, or an empty string when there
        /// is no cell control.
        /// </summary>
        string IColumnElementTemplateSchedulerTarget.ColumnElementValuePropertyName
        {
            get
            {
                if (ColumnElementModel == null)
                {
                    return string.Empty;
                }

                // Assumes the cell control is a UIModel with a default bindable property;
                // otherwise the cast or the Name access throws.
                return ((UIModel)ColumnElementModel).ToBindable().DefaultBindableProperty.Name;
            }
        }

        #endregion IColumnElementTemplateSchedulerTarget interface

        /// <summary>
        /// Null when the model is not an LVDataGridColumnModel, and several members use it without
        /// checking.
        /// </summary>
        LVDataGridColumnModel ColumnModel
        {
            get { return Model as LVDataGridColumnModel; }
        }

        /// <summary>
        /// Each call creates a new column and new listeners, and stores the listeners in the
        /// fields, so the handlers follow the most recently created view.
        /// </summary>
        public override object CreateView()
        {
            var datagridColumn = new LVDataGridColumn();
            _widthListener = new DependencyPropertyListener(datagridColumn, DataViewerColumn.WidthProperty);
            _widthListener.Changed += OnColumnWidthChanged;
            _sortDirectionListener = new DependencyPropertyListener(datagridColumn, DataViewerColumn.SortDirectionProperty);
            _sortDirectionListener.Changed += OnSortDirectionChanged;
            return datagridColumn;
        }

        /// <summary>
        /// Writes a view sort direction change back into the model. It acts only when the view and
        /// the model differ, so a change that SetProperty copied from the model arrives with equal
        /// values and starts no transaction.
        /// </summary>
        private void OnSortDirectionChanged(object sender, DependencyPropertyListenerChangedEventArgs e)
        {
            var dataGridColumn = ProxiedElement as LVDataGridColumn;
            var columnModel = Model as LVDataGridColumnModel;

            var tm = TransactionManager;

            if (dataGridColumn != null &&
                columnModel != null &&
                (dataGridColumn.SortDirection != columnModel.SortDirection))
            {
                // Chooses how to wrap the write. Disabled drops it, a guaranteed current
                // transaction gets a top-level ModelChange transaction, an inaccessible one gets a
                // direct write, and New gets its own UserChange transaction that is committed.
                var shouldBeginTransaction = tm.ShouldBeginTransaction();
                switch (shouldBeginTransaction)
                {
                    case BeginTransactionState.Disabled:
                        return;
                    case BeginTransactionState.CurrentTransactionGuaranteed:
                        tm.TransactTopLevel("Update the SortDirection of columns", TransactionPurpose.ModelChange, () => ChangeColumnSortDirection());
                        break;
                    case BeginTransactionState.CannotAccessCurrentTransaction:
                        ChangeColumnSortDirection();
                        break;
                    case BeginTransactionState.New:
                        // If ChangeColumnSortDirection throws, the using block disposes the
                        // transaction without committing it.
                        using (var transaction = tm.BeginTransaction("Update the SortDirection of columns", TransactionPurpose.UserChange))
                        {
                            ChangeColumnSortDirection();
                            transaction.Commit();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Keeps at most one sorted column in the owning grid. For example, with column A ascending
        /// and column B set to descending in the view, A's model direction is cleared to null and
        /// then B's is set to descending. Clearing B leaves the others as they are, and with no
        /// owning grid only this column is updated. Both casts are assumed to succeed, since the
        /// only caller has checked them.
        /// </summary>
        void ChangeColumnSortDirection()
        {
            var dataGridColumn = ProxiedElement as LVDataGridColumn;
            var columnModel = Model as LVDataGridColumnModel;

            var columnDataGrid = columnModel.DataGridOwner;

            if (columnDataGrid is not null)
            {
                // Only giving this column a direction clears the others; removing it does not.
                if (dataGridColumn.SortDirection != null)
                {
                    // Clear aribitrary SortDirection
                    foreach (var col in columnDataGrid.Columns.Where(c => c.SortDirection.HasValue && c != columnModel))
                    {
                        col.SortDirection = null;
                    }
                }
            }

            // Runs after the other columns are cleared, so the model never holds two sorted
            // columns.
            columnModel.SortDirection = dataGridColumn.SortDirection;
        }

        /// <summary>
        /// Writes view width changes back into the model. Equal widths, and grids whose view is not
        /// yet loaded, are ignored. Outside any transaction, a change to auto is committed at once
        /// and any other change starts an interactive drag. After that, the owner of the drag
        /// replaces its nested commit on each step, while other columns defer their update.
        /// </summary>
        private void OnColumnWidthChanged(object sender, DependencyPropertyListenerChangedEventArgs args)
        {
            var dataGridColumn = ProxiedElement as LVDataGridColumn;

            var oldWidth = (DataViewerLength)args.OldValue;
            var newWidth = (DataViewerLength)args.NewValue;

            if (dataGridColumn == null || oldWidth.Equals(newWidth))
            {
                return;
            }

            // Check the status of VisualModel of LVDataGrid model element to which this model element belongs
            // Proxied dataGrid is not loaded when a new optional column is added
            var dataGrid = EditControl.TryGetViewModelForModel(Model.Owner) as VisualViewModel;
            // A missing view model, or a proxied element that is not an LVDataGrid, makes the
            // chain null, and the method returns below.
            var dataGridProxiedElement = dataGrid?.ProxiedElement as LVDataGrid;
            var isDataGridLoaded = dataGridProxiedElement?.IsLoaded;
            // isDataGridLoaded is a nullable bool, so both null and false return here.
            if (isDataGridLoaded != true)
            {
                return;
            }

            var tm = TransactionManager;

            // If the event isn't the result of a user change (e.g.... undo, redo), update width synchronously
            if (!tm.IsTransacting &&
                !tm.InAtomicActionOrNotification)
            {
                if (newWidth.IsAuto)
                {
                    var oldAutoWidth = oldWidth.IsAuto;
                    // Moving between two auto widths is recorded as a ModelChange, and moving from
                    // a fixed width to auto as a UserChange.
                    TransactionPurpose purpose = oldAutoWidth ? TransactionPurpose.ModelChange : TransactionPurpose.UserChange;
                    using (var trans = TransactionManager.BeginTransaction("Change column width to auto", purpose))
                    {
                        ColumnModel.Width = newWidth;
                        trans.Commit();
                    }
                }
                else
                {
                    // From here on this object owns the interactive transaction. The block below
                    // records this event and later ones until CompleteTransaction ends the drag.
                    TransactionManager.BeginInteractiveTransaction("Column Width Change", this);
                    _resizing = true;
                }
            }

            //When resize is being handled and interactive transaction is the owner of the current transaction, update the width model.
            if (tm.InteractiveTransactionOwner == this)
            {
                // The revert and the new commit are grouped in one atomic action.
                using (tm.BeginAtomicAction())
                {
                    // Undoes the previous step so that only the latest width stays. For example, a
                    // drag from 100 to 110 to 120 commits 110 and then replaces it with 120.
                    if (_resizeTransaction != null && _resizeTransaction.CanRevertCommittedNestedTransaction)
                    {
                        _resizeTransaction.RevertCommittedNestedTransaction();
                    }
                    using (var trans = tm.BeginTransaction("dragging column divider"))
                    {
                        ColumnModel.Width = dataGridColumn.Width;
                        // Commit returns the completed transaction, which is kept so the next step
                        // can revert it.
                        _resizeTransaction = trans.Commit();
                    }
                }
            }
            else if (tm.InteractiveTransactionOwner is LVDataGridColumnViewModel)
            {
                // Another column owns the drag, so this column's width is written later. The
                // lambda reads dataGridColumn.Width when it runs, not when it is queued.
                tm.TransactWhenPossible("Update width of affected column", TransactionPurpose.ModelChange, () => ColumnModel.Width = dataGridColumn.Width);
            }
        }

        /// <summary>
        /// Builds a 2x2 header area showing the column's name and type, then the configuration
        /// pane. The pane always has a read-only option under Behavior, plus groups chosen by the
        /// first matching type of the cell control. A control that matches several branches is
        /// handled only by the first one, with numeric controls checked before the others.
        /// </summary>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);

            using (context.AddConfigurationPaneHeaderAdditionalContent())
            {
                var columnGroupColumns = new List<ColumnDefinition>();
                // The first grid column sizes to its content and the second takes the remaining
                // width.
                columnGroupColumns.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                columnGroupColumns.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                using (context.AddGroup(DataGridCommands.ColumnHeaderGroupCommand, new GridLayoutFactory
                {
                    NumberOfColumns = 2,
                    NumberOfRows = 2,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    ColumnDefinitions = columnGroupColumns
                }))
                {
                    // Each command gets two entries: one whose Text is the command's LabelTitle,
                    // and one with no Text set. The type entries have a top margin of 5 to
                    // separate them from the name entries.
                    context.Add(DataGridCommands.ColumnNameCommand,
                        new StaticTextFactory
                        {
                            CreateLabel = false,
                            Margin = new SMThickness(15, 0, 0, 0),
                            Text = DataGridCommands.ColumnNameCommand.LabelTitle
                        });
                    context.Add(DataGridCommands.ColumnNameCommand,
                        new StaticTextFactory
                        {
                            CreateLabel = false,
                            Margin = new SMThickness(15, 0, 0, 0),
                            TextTrimming = TextTrimming.CharacterEllipsis
                        });
                    context.Add(DataGridCommands.ColumnTypeCommand,
                        new StaticTextFactory
                        {
                            CreateLabel = false,
                            Margin = new SMThickness(15, 5, 0, 0),
                            Text = DataGridCommands.ColumnTypeCommand.LabelTitle
                        });
                    context.Add(DataGridCommands.ColumnTypeCommand,
                        new StaticTextFactory
                        {
                            CreateLabel = false,
                            Margin = new SMThickness(15, 5, 0, 0)
                        });
                }
            }

            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.BehaviorGroupCommand))
                {
                    DataGridCommandHelpers.AddColumnCommand(context, DataGridCommands.ColumnIsReadOnlyCommand, CheckBoxFactory.ForConfigurationPane);
                }

                // Numeric text boxes get representation and format groups as well. Every numeric
                // control gets minimum, maximum and interval unless its type is complex, along
                // with bold and italic font commands.
                if (ColumnModel.ColumnElement is NumericControlModel)
                {
                    if (ColumnModel.ColumnElement is NumericTextBoxModel)
                    {
                        using (context.AddGroup(ConfigurationPaneCommands.RepresentationGroupCommand))
                        {
                            TypePickerHelpers.AddTypePicker(context, DataGridCommands.NumericTextBoxDataTypeCommand);
                        }

                        using (context.AddGroup(ConfigurationPaneCommands.FormatGroupCommand))
                        {
                            DataGridCommands.AddDisplayFormatContent(context);
                            DataGridCommands.AddDisplayDigitsContent(context);
                            DataGridCommands.AddUnitAnnotationContent(context);

                            // Minimum field width takes an Int32 from 0 to int.MaxValue.
                            var uintPositiveTextBoxFactory = new NumericTextBoxFactory(NITypes.Int32, new Range<int>(0, int.MaxValue));
                            DataGridCommandHelpers.AddColumnElementCommand(context, LiteralCommands.MinimumFieldWidthCommand, uintPositiveTextBoxFactory);
                            DataGridCommandHelpers.AddColumnElementCommand(context, LiteralCommands.AlwaysShowSignCommand, CheckBoxFactory.ForConfigurationPane);
                            DataGridCommandHelpers.AddColumnElementCommand(context, LiteralCommands.ThousandsSeparatorCommand, CheckBoxFactory.ForConfigurationPane);
                        }
                    }

                    using (context.AddGroup(ConfigurationPaneCommands.BehaviorGroupCommand))
                    {
                        var columnType = this.ColumnModel.ValueType;
                        // Complex value types have no single ordered value to bound, so minimum,
                        // maximum and interval are left out for them.
                        if (!columnType.IsComplex())
                        {
                            // These commands are built on each call, and each text box factory is
                            // typed to the column's current value type.
                            TypedNumericPropertySymbolCommand minimumCommand = new TypedNumericPropertySymbolCommand(NumericControlModel.MinimumSymbol, MinMaxPropertySymbolDataModel.GetCreator())
                            {
                                LabelTitle = NumericHeaders.NumericMinimumLabel,
                                UniqueId = "NI.NumericCommands:SetNumericMinimumCommand"
                            };
                            DataGridCommandHelpers.AddColumnElementCommand(context, minimumCommand, new NumericTextBoxFactory(columnType));

                            TypedNumericPropertySymbolCommand maximumCommand = new TypedNumericPropertySymbolCommand(NumericControlModel.MaximumSymbol, MinMaxPropertySymbolDataModel.GetCreator())
                            {
                                LabelTitle = NumericHeaders.NumericMaximumLabel,
                                UniqueId = "NI.NumericCommands:SetNumericMaximumCommand"
                            };
                            DataGridCommandHelpers.AddColumnElementCommand(context, maximumCommand, new NumericTextBoxFactory(columnType));

                            TypedNumericPropertySymbolCommand intervalCommand = new TypedNumericPropertySymbolCommand(NumericControlModel.IntervalSymbol, IntervalPropertySymbolDataModel.GetCreator())
                            {
                                LabelTitle = NumericHeaders.NumericIntervalLabel,
                                UniqueId = "NI.NumericCommands:SetNumericIntervalCommand"
                            };
                            DataGridCommandHelpers.AddColumnElementCommand(context, intervalCommand, new NumericTextBoxFactory(columnType));
                        }
                    }
                    DataGridCommands.AddFontCommands(context, SMFontStyles.Bold | SMFontStyles.Italic);
                }
                else if (ColumnModel.ColumnElement is LVProgressBarModel)
                {
                    // Progress bar bounds are doubles from 0 to double.MaxValue.
                    using (context.AddGroup(ConfigurationPaneCommands.BehaviorGroupCommand))
                    {
                        DataGridCommandHelpers.AddColumnElementCommand(context, NumericDesignerCommands.BindProgressBarMinimumCommand, new NumericTextBoxFactory(NITypes.Double, Range.Create(0.0, double.MaxValue)));
                        DataGridCommandHelpers.AddColumnElementCommand(context, NumericDesignerCommands.BindProgressBarMaximumCommand, new NumericTextBoxFactory(NITypes.Double, Range.Create(0.0, double.MaxValue)));
                    }
                }
                else if (ColumnModel.ColumnElement is StringControlModel)
                {
                    using (context.AddGroup(ConfigurationPaneCommands.BehaviorGroupCommand))
                    {
                        DataGridCommandHelpers.AddColumnElementCommand(context, StringCommands.EnterKeyBehaviorCommandInstance, ChoiceRadioGroupFactory.ForConfigurationPane);
                    }
                    // String columns get font commands with SMFontStyles.None, unlike the bold and
                    // italic set used by the other branches; LED and check box columns get no font
                    // commands at all.
                    DataGridCommands.AddFontCommands(context, SMFontStyles.None);
                }
                else if (ColumnModel.ColumnElement is EnumSelectorModel)
                {
                    using (context.AddGroup(ConfigurationPaneCommands.RepresentationGroupCommand))
                    {
                        TypePickerHelpers.AddTypePicker(context, DataGridCommands.EnumSelectorDataTypeCommand);
                    }
                    using (context.AddGroup(ConfigurationPaneCommands.ItemsGroupCommand))
                    {
                        context.Add(EditItemsCommands.EditSelectorItemsCommand,
                                    DataGridSelectorItemsEditorVisualFactory.ForConfigurationPane);
                    }
                    DataGridCommands.AddFontCommands(context, SMFontStyles.Bold | SMFontStyles.Italic);
                }
                else if (ColumnModel.ColumnElement is RingSelectorModel)
                {
                    using (context.AddGroup(ConfigurationPaneCommands.RepresentationGroupCommand))
                    {
                        TypePickerHelpers.AddTypePicker(context, DataGridCommands.RingSelectorDataTypeCommand);
                    }
                    using (context.AddGroup(ConfigurationPaneCommands.ItemsGroupCommand))
                    {
                        context.Add(EditItemsCommands.EditSelectorItemsCommand,
                                    DataGridSelectorItemsEditorVisualFactory.ForConfigurationPane);
                    }
                    DataGridCommands.AddFontCommands(context, SMFontStyles.Bold | SMFontStyles.Italic);
                }
                else if (ColumnModel.ColumnElement is ComboBoxSelectorModel)
                {
                    using (context.AddGroup(ConfigurationPaneCommands.ItemsGroupCommand))
                    {
                        context.Add(EditItemsCommands.EditSelectorItemsCommand,
                                    new DataGridSelectorItemsEditorVisualFactory() { ValueIsString = true });
                        DataGridCommandHelpers.AddColumnElementCommand(context, LVSelectorCommands.AllowUndefinedValuesCommand,
                                    CheckBoxFactory.ForConfigurationPane);
                    }
                    DataGridCommands.AddFontCommands(context, SMFontStyles.Bold | SMFontStyles.Italic);
                }
                else if (ColumnModel.ColumnElement is StatusIndicatorModel)
                {
                    using (context.AddGroup(ConfigurationPaneCommands.ItemsGroupCommand))
                    {
                        context.Add(DataGridCommands.StatusIndicatorValuesCommand, StatusIndicatorValuesVisualFactory.ForConfigurationPane);
                        DataGridCommandHelpers.AddColumnCommand(context, DataGridCommands.DisplayStatusIndicatorTextCommand,
                                    CheckBoxFactory.ForConfigurationPane);
                    }
                    DataGridCommands.AddFontCommands(context, SMFontStyles.Bold | SMFontStyles.Italic);
                }
                else if (ColumnModel.ColumnElement is BooleanLEDModel)
                {
                    using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
                    {
                        DataGridCommandHelpers.AddColumnElementCommand(context, BooleanControlCommands.TrueBackgroundCommand,
                                                ColorBoxFactory.ForConfigurationPane);
                        DataGridCommandHelpers.AddColumnElementCommand(context, BooleanControlCommands.LEDFalseBackgroundCommand,
                                                ColorBoxFactory.ForConfigurationPane);
                    }
                }
                else if (ColumnModel.ColumnElement is LVCheckBoxModel)
                {
                    using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
                    {
                        DataGridCommandHelpers.AddColumnElementCommand(context, BooleanControlCommands.CheckBoxCheckMarkBrushCommand,
                                                ColorBoxFactory.ForConfigurationPane);
                    }
                }
            }
        }

        public override QueryResult<T> QueryService<T>()
        {
            // A numeric-specific list of display formats is supplied only when IFormatsSupported
            // is requested and the cell control is an INumericModel; every other request goes to
            // the base class.
            if (typeof(IFormatsSupported) == typeof(T) && ColumnElementModel is INumericModel)
            {
                return new QueryResult<T>(SupportFormatsOfNumericInDataGrid.Instance as T);
            }

            return base.QueryService<T>();
        }

        /// <summary>
        /// A stateless singleton. For complex types it lists ComplexCartesian and
        /// StandardDotNetType, and for all other types it lists six formats.
        /// </summary>
        private sealed class SupportFormatsOfNumericInDataGrid : IFormatsSupported
        {
            /// <summary>
            /// The single shared instance returned by QueryService.
            /// </summary>
            public static readonly SupportFormatsOfNumericInDataGrid Instance = new SupportFormatsOfNumericInDataGrid();

            /// <inheritdoc />
            public IEnumerable<NumericDisplayFormat> GetFormatsSupported(NIType type)
            {
                if (type.IsComplex())
                {
                    return new Collection<NumericDisplayFormat>
                    {
                        NumericDisplayFormat.ComplexCartesian,
                        NumericDisplayFormat.StandardDotNetType,
                    };
                }
                return new Collection<NumericDisplayFormat>
                {
                    NumericDisplayFormat.Engineering,
                    NumericDisplayFormat.FloatingPoint,
                    NumericDisplayFormat.Scientific,
                    NumericDisplayFormat.Binary,
                    NumericDisplayFormat.StandardDotNetType,
                    NumericDisplayFormat.ComplexCartesian,
                };
            }
        }

        /// <summary>
        /// A column shows no label of its own (its header is set through Header), so there is no label font to set.
        /// </summary>
        public override void SetLabelFontToView()
        {
        }

        /// <summary>
        /// The content font is applied through the cell template, so the template is rebuilt.
        /// </summary>
        public override void SetContentFontToView()
        {
            RegenerateDataTemplate();
        }

        /// <summary>
        /// Completes the transaction.
        /// </summary>
        public void CompleteTransaction(bool cancel)
        {
            // Acts only when this object owns the interactive transaction. It ends that
            // transaction, clears the drag state, and then writes the view's final width into the
            // model in a separate ModelChange transaction, whatever the value of cancel.
            var tm = TransactionManager;
            if (tm != null && tm.InteractiveTransactionOwner == this)
            {
                tm.EndInteractiveTransaction(this, cancel);
                _resizeTransaction = null;
                _resizing = false;

                using (var currentTransaction = tm.BeginTransaction("Update column width", TransactionPurpose.ModelChange))
                {
                    // Assumes the proxied element is an LVDataGridColumn; otherwise this throws.
                    DataViewerLength width = (base.ProxiedElement as LVDataGridColumn).Width;
                    ColumnModel.Width = width;
                    currentTransaction.Commit();
                }
            }
        }

        /// <inheritdoc cref="IInteractiveTransactionOwner.NewTransactionStarting" />
        public TransactionTransferPolicy NewTransactionStarting(IInteractiveTransactionOwner newTransaction)
        {
            // Returns RevertToCommitted regardless of which owner is starting the new transaction.
            return TransactionTransferPolicy.RevertToCommitted;
        }

        #region IColumnElementTemplateSchedulerTarget interface

        /// <summary>
        /// Gives the scheduler the same notification manager that the constructor uses to observe
        /// the cell control.
        /// </summary>
        IModelNotificationManager IColumnElementTemplateSchedulerTarget.NotificationManager
        {
            get { return NotificationManager; }
        }

        #endregion IColumnElementTemplateSchedulerTarget interface
    }
}
