namespace NationalInstruments.Controls.Design
{
    /// <summary>Which labels of a graph scale are shown (the scale's "labels" ribbon choice).</summary>
    public enum ScaleLabelSetting
    {
        /// <summary>Every major division is labelled.</summary>
        All,

        /// <summary>No label is shown.</summary>
        None,

        /// <summary>Only the two ends of the scale are labelled.</summary>
        Endpoints
    }

    /// <summary>Which tick marks of a graph scale are shown (the scale's "tick marks" ribbon choice).</summary>
    public enum ScaleTickMarksSetting
    {
        /// <summary>Major ticks only.</summary>
        Major,

        /// <summary>Major and minor ticks.</summary>
        Minor,

        /// <summary>No tick mark.</summary>
        None
    }
}
