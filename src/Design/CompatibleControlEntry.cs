using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    ///  Helper class to hold compatible controls list
    /// </summary>
    public class CompatibleControlEntry
    {
        /// <summary>
        /// Gets or sets the name of the compatible control.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that ties to the compatible control
        /// </summary>
        public string CompatiblePropertyName { get; set; }

        /// <summary>
        /// Gets or sets the merge script of the compatible control.
        /// </summary>
        public MergeScript MergeScript { get; set; }
    }
}
