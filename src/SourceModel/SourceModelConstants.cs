namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Constants shared by the control models: the XML namespace their elements are saved in.
    /// </summary>
    public static class SourceModelConstants
    {
        /// <summary>
        /// The namespace of the control elements, the one <see cref="FrontPanelNamespaceSchema"/> migrates.
        /// </summary>
        public const string ControlsNamespace = FrontPanelNamespaceSchema.ParsableNamespaceName;

        /// <summary>
        /// The same namespace under the name some models use.
        /// </summary>
        public const string ControlsLabVIEWDesignXmlNamespace = ControlsNamespace;
    }
}
