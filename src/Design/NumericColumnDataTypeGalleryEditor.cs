/*
 * Lets the data type gallery change the type of the data grid's selected column, whose element is
 * either a numeric control or a selector. The constructor resolves the column's view model from
 * the grid's SelectedColumn, and the column model and transaction manager are both read from that
 * view model. SelectedDataType reads the element's value type, and SelectedDataOption picks the
 * first registered option compatible with it. SetDataType writes the new type inside an undoable
 * transaction and then refreshes the command content.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.CommonModel;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.Shell;

namespace NationalInstruments.Controls.Design
{
    internal sealed class NumericColumnDataTypeGalleryEditor : IDataTypeGalleryEditor
    {
        private readonly LVDataGridColumnViewModel _columnViewModel;
        private readonly LVDataGridViewModelBase _dataGridViewModel;
        public NumericColumnDataTypeGalleryEditor(IViewModel viewModel)
        {
            _dataGridViewModel = (LVDataGridViewModelBase)viewModel;
            LVDataGridColumnModel selectedColumnModel = _dataGridViewModel.SelectedColumn;
            // Resolved once at construction, so later changes to the grid's selected column do not
            // redirect this editor.
            _columnViewModel = _dataGridViewModel.EditControl.TryGetViewModelForModel(selectedColumnModel) as LVDataGridColumnViewModel;
        }

        public NIType SelectedDataType
        {
            get
            {
                if (Model.ColumnElement is NumericControlModel numericControlModel)
                {
                    return numericControlModel.ValueType;
                }
                if (Model.ColumnElement is LVSelectorModel lvSelectorModel)
                {
                    return lvSelectorModel.ValueType;
                }
                // Any other element type reports NIType.Unset.
                return NIType.Unset;
            }
        }

        public PropertyTypeCompatibility IsCompatibleOption(DataTypeOption dataTypeOption)
        {
            // Every option is reported as directly compatible, so no options are filtered out
            // here.
            return PropertyTypeCompatibility.DirectlyCompatible;
        }

        public IEnumerable<DataTypeOption> RegisteredOptions { get; set; }

        /// <summary>
        /// Gives the default value when no registered option is compatible with the current type.
        /// </summary>
        public DataTypeOption SelectedDataOption => RegisteredOptions.FirstOrDefault(option => option.IsCompatibleType(this.SelectedDataType));

        public void SetDataType(DataTypeOption dataTypeOption)
        {
            //Switch Numeric Control View
            NumericControlModel numericControlModel = Model.ColumnElement as NumericControlModel;
            if (numericControlModel != null)
            {
                using (var actionTransaction = _columnViewModel.TransactionManager.BeginTransaction("Set numeric type", TransactionPurpose.Command))
                {
                    // The element type and the column type are written in one transaction, so a
                    // single undo reverts both.
                    numericControlModel.ValueType = dataTypeOption.DataType;
                    Model.ValueType = dataTypeOption.DataType;
                    actionTransaction.Commit();
                }
            }
            //Switch LVSelector View
            else 
            {
                LVSelectorModel lvSelectorModel = Model.ColumnElement as LVSelectorModel;
                if (lvSelectorModel != null)
                {
                    using (var actionTransaction = _columnViewModel.TransactionManager.BeginTransaction("Set LVSelector type", TransactionPurpose.Command))
                    {
                        lvSelectorModel.ValueType = dataTypeOption.DataType;
                        lvSelectorModel.UpdateDataItemType(dataTypeOption.DataType);
                        // The column type is read back from the selector after its data items are
                        // updated, rather than taken straight from the option.
                        Model.ValueType = lvSelectorModel.GetControlType();
                        actionTransaction.Commit();
                    }
                }
                else return;
            }

            // Reached only after one of the two transactions has committed, so the commands show
            // the new type.
            DocumentEditSite.GetEditSite(((_dataGridViewModel.ProxiedElement as System.Windows.Controls.Control)!)).RefreshCommandContent();
        }

        public Terminal TerminalToConfigure => null;

        public IViewModel ViewModel => _columnViewModel;

        public ITransactionManager TransactionManager => _columnViewModel.TransactionManager;

        public LVDataGridColumnModel Model => _columnViewModel.Model as LVDataGridColumnModel;
    }
}
