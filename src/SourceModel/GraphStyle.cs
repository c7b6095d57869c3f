namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// The styles the graph style gallery offers (the graph's style property itself is legacy and
    /// is not set from the gallery).
    /// </summary>
    public enum GraphStyle
    {
        Style1,
        Style2,
        Style3,
        Style4,
        Style5,
        Style6,
        Style7,
        Style8
    }
}
