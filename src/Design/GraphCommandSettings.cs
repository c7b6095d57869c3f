namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The automatic scaling an axis can be set to from the ribbon or the configuration pane.
    /// </summary>
    public enum AxisAutoScaleSetting
    {
        /// <summary>No automatic scaling.</summary>
        None,

        /// <summary>The range fits the data exactly.</summary>
        FitExactly,

        /// <summary>The range fits the data loosely (rounded out).</summary>
        FitLoosely,

        /// <summary>The range only grows.</summary>
        GrowOnly
    }

    /// <summary>
    /// How a cursor snaps, as chosen from the ribbon or the configuration pane.
    /// </summary>
    public enum CursorSnapBehaviorSetting
    {
        /// <summary>The cursor moves freely.</summary>
        FreePosition,

        /// <summary>The cursor snaps to any plot.</summary>
        SnapToAnyPlot,

        /// <summary>The cursor snaps to its watched plots only.</summary>
        SnapToWatchedPlot
    }
}
