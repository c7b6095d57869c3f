using System;
using System.Windows;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.Shell;
using DataGrid = System.Windows.Controls.DataGrid;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// A visual factory to create a UI for selecting data watched by a cursor.
    /// </summary>
    public class CursorAllowablePlotsVisualFactory : VisualFactory, ICommandVisualFactory
    {
        /// <summary>
        /// One shared instance, created on first access of ForConfigurationPane. Lazy's default
        /// mode makes that creation thread-safe.
        /// </summary>
        private static readonly Lazy<CursorAllowablePlotsVisualFactory> _forConfigurationPaneInstance =
            new Lazy<CursorAllowablePlotsVisualFactory>(() => new CursorAllowablePlotsVisualFactory());

        /// <summary>
        /// Gets the contract type <see cref="ICommandVisualFactory"/>.
        /// </summary>
        public static ICommandVisualFactory ForConfigurationPane => _forConfigurationPaneInstance.Value;

        /// <summary>
        /// Initializes a new instance of the <see cref="CursorAllowablePlotsVisualFactory"/> class.
        /// </summary>
        public CursorAllowablePlotsVisualFactory() => CreateLabel = false;

        /// <summary>
        /// Creates a platform specific view. Only called by <see cref="ICommandVisual.AsPlatformSpecificView"/> if the cached value is null.
        /// </summary>
        /// <returns>The platform specific view.</returns>
        protected override PlatformVisual CreateVisual()
        {
            // The edit control is wrapped in a ShellContentControl. It gets its DataContext only
            // when it is attached to a selection.
            return new ShellContentControl { Content = new CursorWatchedPlotsEditControl() };
        }
    }
}
