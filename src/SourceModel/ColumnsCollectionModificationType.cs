namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// What changed in a data grid's column collection, so that its items source is adapted.
    /// </summary>
    public enum ColumnsCollectionModificationType
    {
        /// <summary>A column was added.</summary>
        Add,

        /// <summary>A column was removed.</summary>
        Remove,

        /// <summary>A column's type changed.</summary>
        TypeChanged,

        /// <summary>A column was moved.</summary>
        Moved
    }
}
