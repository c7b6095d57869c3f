/*
 * Builds the selector items editor shown in a data grid's configuration pane. One lazily created
 * factory instance wraps a SelectorItemsEditControl in a shell content control. The control's data
 * context is built from the view model of the selected column's element.
 */
using System;
using System.Collections.Generic;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Shell;
using NationalInstruments.Controls.Shell;

namespace NationalInstruments.Controls.Design
{
    internal sealed class DataGridSelectorDataModelFactory : SelectorDataModelFactory
    {
        public override SelectorItemsEditControlDataModel? CreateDataContext(IEnumerable<IViewModel> selectedItems)
        {
            // Returns null when the selection yields no column element view model that can edit
            // selector items.
            if (DataGridCommandHelpers.GetColumnElementViewModelFromSelection(selectedItems) is ISelectorEditItemsViewModel selectedItemViewModel)
            {
                return new SelectorItemsEditControlDataModel(selectedItemViewModel);
            }
            else return null;
        }
    }

    /// <summary>
    /// Provides a visual for the <see cref="SelectorItemsEditControl"/>
    /// </summary>
    public class DataGridSelectorItemsEditorVisualFactory : SelectorItemsEditorVisualFactory
    {
        /// <summary>
        /// Lazy creates the shared instance on the first access to ForConfigurationPane and reuses
        /// it after that.
        /// </summary>
        private static readonly Lazy<DataGridSelectorItemsEditorVisualFactory> _forConfigurationPaneInstance = new Lazy<DataGridSelectorItemsEditorVisualFactory>(
            () => new DataGridSelectorItemsEditorVisualFactory());

        /// <summary>
        /// Gets the shared instance of the data grid <see cref="ICommandVisualFactory"/>
        /// </summary>
        public static ICommandVisualFactory ForConfigurationPane => _forConfigurationPaneInstance.Value;

        /// <summary>
        /// Create the visual for the data grid item selector
        /// </summary>
        protected override PlatformVisual CreateVisual() =>
                new ShellContentControl() { Content = new SelectorItemsEditControl(new DataGridSelectorDataModelFactory()) };
    }
}
