using System;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.Shell;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The visual factory for the NumericPointerTextLabelsEditorControl class.
    /// </summary>
    public class NumericPointerTextLabelsEditorVisualFactory : VisualFactory
    {
        /// <summary>
        /// One shared instance, created on first use.
        /// </summary>
        private static readonly Lazy<NumericPointerTextLabelsEditorVisualFactory> _forConfigurationPaneInstance = new Lazy<NumericPointerTextLabelsEditorVisualFactory>(() => new NumericPointerTextLabelsEditorVisualFactory());

        /// <summary>
        /// Gets the VisualFactory for configuration pane.
        /// </summary>
        public static ICommandVisualFactory ForConfigurationPane => _forConfigurationPaneInstance.Value;

        /// <summary>
        /// Initializes a new instance of the NumericPointerTextLabelsEditorVisualFactory class.
        /// </summary>
        public NumericPointerTextLabelsEditorVisualFactory()
        {
            // The editor provides its own grid, so no separate label is created.
            CreateLabel = false;
        }

        /// <summary>
        /// Visual Factory Creates the visual to show in the shell.
        /// </summary>
        /// <returns>visual to return.</returns>
        protected override PlatformVisual CreateVisual()
        {
            // Each visual gets its own editor control.
            return new ShellContentControl
            {
                Content = new NumericPointerTextLabelsEditorControl()
            };
        }
    }
}
