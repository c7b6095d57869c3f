using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Provides data binding support for editing information in a column editor row and its represented <see cref="LVDataGridColumnModel"/>.
    /// </summary>
    public class DataGridColumnDataModel: INotifyPropertyChanged
    {
        private readonly IReadOnlyList<DataGridColumnType> _columnTypes;
        
        private int _columnType;
        private string _header;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridColumnDataModel"/> class.
        /// </summary>
        /// <param name="element">A <see cref="LVDataGridColumnModel"/> column to represent.</param>
        /// <param name="columnTypes">A list of supported <see cref="DataGridColumnType"/>.</param>
        public DataGridColumnDataModel(LVDataGridColumnModel element, IReadOnlyList<DataGridColumnType> columnTypes)
        {
            ColumnModel = element;
            _header = ColumnModel.Header;
            _columnTypes = columnTypes;
            // Types are matched on the exact runtime type of the column element, so a subclass
            // does not match its base type's entry. SetColumnType maps any out-of-range index to
            // the first type.
            var modelType = ColumnModel.ColumnElement.GetType();
            var dataGridColumnType = columnTypes.FirstOrDefault(c => c.ElementType == modelType);
            _columnType = _columnTypes.IndexOf(dataGridColumnType);
        }

        internal LVDataGridColumnModel ColumnModel { get; }

        /// <summary>
        /// Gets or sets the string header of the column.
        /// </summary>
        public string Header
        {
            get { return _header; }
            set
            {
                // The stored header is deduplicated against the other columns of the same grid, so
                // reading Header can return something other than what was assigned.
                _header = GetUniqueHeader(value);
                RaisePropertyChanged(nameof(Header));
            }
        }

        private string GetUniqueHeader(string header)
        {
            var owner = ColumnModel.DataGridOwner;
            if (owner != null)
            {
                // The column itself is excluded, so re-entering its current header is not a clash.
                var otherNames = owner.Columns.Where(x => x != ColumnModel).Select(x => x.Header);
                return otherNames.CreateUniqueName(header);
            }

            // Without an owning grid there is nothing to clash with, so the header is kept as
            // given.
            return header;
        }

        /// <summary>
        /// Gets or sets which type of column to use.
        /// </summary>
        public int ColumnType
        {
            get { return _columnType; }
            set
            {
                // Only records the index and notifies. The column element changes only when
                // SetColumnType is called.
                _columnType = value;
                RaisePropertyChanged(nameof(ColumnType));
            }
        }

        internal void SetColumnType(int value)
        {
            var type = ColumnModel.ColumnElement.GetType();
            // Any out-of-range index, negative or too large, falls back to the first type. For
            // example, 5 with three types becomes 0.
            if (value < 0 || value >= _columnTypes.Count)
                value = 0;
            // A new column element is created on every call, even for the same type. The grid's
            // items source is refreshed only when the element type actually changes.
            ColumnModel.ColumnElement = _columnTypes[value].ElementFactoryMethod(new ElementCreateInfo(ColumnModel.Host, ColumnModel));
            if (ColumnModel.ColumnElement.GetType() != type)
                ColumnModel.DataGridOwner.UpdateItemsSource(ColumnsCollectionModificationType.TypeChanged, ColumnModel.Index);
        }

        #region Raise Property Changed

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the necessary event when a property is changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
