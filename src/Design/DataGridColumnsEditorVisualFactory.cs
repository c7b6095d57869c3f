using System;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.Shell;
using DataGrid = System.Windows.Controls.DataGrid;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Provides a UI to edit the columns of a straight system <see cref="DataGrid"/>.
    /// </summary>
    public class DataGridColumnsEditorVisualFactory : VisualFactory
    {
        /// <summary>
        /// One shared instance, created on first access of ForConfigurationPane. Lazy's default
        /// mode makes that creation thread-safe.
        /// </summary>
        private static readonly Lazy<DataGridColumnsEditorVisualFactory> _forConfigurationPaneInstance =
            new Lazy<DataGridColumnsEditorVisualFactory>(() => new DataGridColumnsEditorVisualFactory());

        /// <summary>
        /// Gets the contract type <see cref="ICommandVisualFactory"/>.
        /// </summary>
        public static ICommandVisualFactory ForConfigurationPane => _forConfigurationPaneInstance.Value;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridColumnsEditorVisualFactory"/> class.
        /// </summary>
        public DataGridColumnsEditorVisualFactory() => CreateLabel = false;

        /// <inheritdoc />
        public override void Attach(ICommandEx command, PlatformVisual visual, ICommandAttachContext context)
        {
            // These casts throw unless the visual came from CreateVisual below.
            var view = (DataGridColumnsEditControl)((ShellContentControl)visual.AsPlatformSpecificView).Content;

            var shellCommand = command as ShellCommandInstance;
            IItemsEnumerableCommandParameter parameter = null;
            if (shellCommand != null)
            {
                parameter = shellCommand.CommandParameter as IItemsEnumerableCommandParameter;
                if (parameter != null)
                {
                    // Only DataGridColumnType items are kept and all others are ignored. A
                    // parameter with no such items yields an empty list, which fails the check
                    // below.
                    view.ColumnTypes = parameter.Items.OfType<DataGridColumnType>().ToList();
                }
            }

            // Checked after the assignment, so column types set by an earlier attach still pass
            // when this command carries none.
            if (view.ColumnTypes == null || !view.ColumnTypes.Any())
                throw new InvalidOperationException("The DataGridColumnsEditorVisualFactory should be used with a ShellCommandInstance and an IItemsEnumerableCommandParameter where the Items property contains at least one DataGridColumnType instance.");

            // The base attach runs only once column types are in place, so the editor model built
            // on selection receives them.
            base.Attach(command, visual, context);
        }

        /// <summary>
        /// Creates a platform specific view. Only called by <see cref="ICommandVisual.AsPlatformSpecificView"/> if the cached value is null.
        /// </summary>
        /// <returns>The platform specific view.</returns>
        protected override PlatformVisual CreateVisual()
        {
            return new ShellContentControl { Content = new DataGridColumnsEditControl() };
        }
    }
}
