using System;
using System.ComponentModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Represents the base data model for a DataGrid's column width properties.
    /// </summary>
    public class DataGridWidthBaseDataModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Triggered when a property is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invoke a PropertyChanged event with the specified property name.
        /// </summary>
        /// <param name="propertyName">The name of the property that has changed.</param>
        protected void RaisePropertyChanged(string propertyName) 
		{
            // With no subscribers the event is null, so nothing is raised and no event args are
            // allocated.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Backing field for Value. The setter needs it so that every assignment can raise
        /// PropertyChanged.
        /// </summary>
        private double _value;

        /// <summary>
        /// Construct a Column Width Data Model with the given index, header, and value.
        /// </summary>
        /// <param name="index">The data model's index.</param>
        /// <param name="header">The data model's header.</param>
        /// <param name="value">The data model's width value.</param>
        public DataGridWidthBaseDataModel(int index, string header, double value)
        {
            Index = index;
            Header = header;
            // Writes the field rather than the property, so construction never raises
            // PropertyChanged. Index and Header are plain auto-properties, so later changes to
            // them never notify bindings.
            _value = value;
        }

        /// <summary>
        /// The data model's index.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// The data model's header.
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// The data model's width value.
        /// </summary>
        public double Value
        {
            get => _value;
            set
            {
                // There is no equality check, so assigning the current width still raises
                // PropertyChanged.
                _value = value;
                // Must do this manually because the _value field cannot provide a Property Changed event.
                RaisePropertyChanged(nameof(Value));
            }
        }
    }

    /// <summary>
    /// Represents the data model a DataGrid's distributed width properties.
    /// </summary>
    public class DataGridDistributedWidthDataModel : DataGridWidthBaseDataModel
    {
        /// <summary>
        /// Constructor for data model.
        /// </summary>
        /// <param name="index">Index of column.</param>
        /// <param name="header">Column header.</param>
        /// <param name="value">Width Value of column in pixels.</param>
        /// <param name="percentage">Width of column as a percentage of DataGrid width.</param>
        public DataGridDistributedWidthDataModel(int index, string header, double value, string percentage) : base(index, header, value)
        {
            // Percentage is stored as given, as text, and changing it later raises no
            // PropertyChanged.
            Percentage = percentage;
        }

        /// <summary>
        /// The available width of the column as a percentage of the available DataGrid width.
        /// </summary>
        public string Percentage { get; set; }
    }

    /// <summary>
    /// Represents the data model a DataGrid's fit one column width properties.
    /// </summary>
    public class DataGridFitOneColumnWidthDataModel : DataGridWidthBaseDataModel
    {
        private bool _isFit;

        /// <summary>
        /// Constructor for data model.
        /// </summary>
        /// <param name="index">Index of column.</param>
        /// <param name="header">Column header.</param>
        /// <param name="value">Width Value of column in pixels.</param>
        /// <param name="isFit">Whether or not the column is fitted.</param>
        public DataGridFitOneColumnWidthDataModel(int index, string header, double value, bool isFit) : base(index, header, value)
        {
            // Writes the field directly, so the initial fit state raises no PropertyChanged.
            _isFit = isFit;
        }

        /// <summary>
        /// Whether the column is fit or not.
        /// </summary>
        public bool IsFit
        {
            get => _isFit;
            set
            {
                // There is no equality check, so assigning the same fit state still notifies
                // listeners.
                _isFit = value;
                // Must do this manually because the _isFit field cannot provide a Property Changed event.
                RaisePropertyChanged(nameof(IsFit));
            }
        }
    }

    /// <summary>
    /// Represents the data model a DataGrid's fixed size column width properties.
    /// </summary>
    public class DataGridFixedSizeColumnWidthDataModel : DataGridWidthBaseDataModel
    {
        private bool _isAuto;

        /// <summary>
        /// Constructor for data model.
        /// </summary>
        /// <param name="index">Index of column.</param>
        /// <param name="header">Column header.</param>
        /// <param name="value">Width Value of column in pixels.</param>
        /// <param name="isAuto">Whether or not the column is auto-sized.</param>
        public DataGridFixedSizeColumnWidthDataModel(int index, string header, double value, bool isAuto) : base(index, header, value)
        {
            // Writes the field directly, so the initial auto state raises no PropertyChanged.
            _isAuto = isAuto;
        }

        /// <summary>
        /// Whether the column is auto sized or not.
        /// </summary>
        public bool IsAuto
        {
            get => _isAuto;
            set
            {
                // There is no equality check, so assigning the same auto state still notifies
                // listeners.
                _isAuto = value;
                // Must do this manually because the _isAuto field cannot provide a Property Changed event.
                RaisePropertyChanged(nameof(IsAuto));
            }
        }
    }
}
