namespace NationalInstruments.Controls.SourceModel.DataGrid
{
    /// <summary>
    /// Base of the models that show their value as rows of data. The data grid's view model names
    /// its <see cref="Value"/> property for the rows its view shows.
    /// </summary>
    public abstract class DataViewerModelBase
    {
        /// <summary>
        /// Gets or sets the rows shown.
        /// </summary>
        public abstract object Value { get; set; }
    }
}
