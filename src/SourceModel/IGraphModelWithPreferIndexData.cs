namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>A graph that may prefer to show its data against the index rather than time.</summary>
    public interface IGraphModelWithPreferIndexData
    {
        /// <summary>Gets or sets whether the graph shows its data against the index (not time).</summary>
        bool PreferIndexData { get; set; }
    }
}
