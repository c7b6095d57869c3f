namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// How the columns of a data grid share its width.
    /// </summary>
    public enum DataGridColumnSizeMode
    {
        /// <summary>Every column keeps its own width.</summary>
        StretchNoneColumns,

        /// <summary>The last column takes the width left over.</summary>
        StretchSingleColumn,

        /// <summary>All columns share the width.</summary>
        StretchAllColumns
    }
}
