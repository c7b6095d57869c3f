using System;
using System.Windows;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.Shell;
namespace NationalInstruments.Controls.Design
{
    /// <summary>Used for the status indicator values configuration visual.</summary>
    public class StatusIndicatorValuesVisualFactory : VisualFactory
    {
        /// <summary>
        /// The default Lazy mode is thread-safe, so concurrent first reads of ForConfigurationPane
        /// still construct only one shared factory.
        /// </summary>
        private static readonly Lazy<StatusIndicatorValuesVisualFactory> _forConfigurationPaneInstance = new Lazy<StatusIndicatorValuesVisualFactory>(() => new StatusIndicatorValuesVisualFactory());

        /// <summary>
        /// Return the singleton instance of the Status Indicator Values Visual Factory
        /// </summary>
        public static ICommandVisualFactory ForConfigurationPane
        {
            get
            {
                return _forConfigurationPaneInstance.Value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StatusIndicatorValuesVisualFactory"/> class.
        /// </summary>
        public StatusIndicatorValuesVisualFactory()
        {
            CreateLabel = false;
        }

        /// <inheritdoc/>
        protected override PlatformVisual CreateVisual()
        {
            // Each call wraps a new StatusIndicatorValuesControl, so visuals made by the shared
            // factory never share one control instance.
            var visual = new ShellContentControl { Content = new StatusIndicatorValuesControl() };
            return visual;
        }
    }
}
