// Stands in for the host's selector items editor: the control of the configuration pane that edits
// the items of the selected selector, its data model, and the factory that makes that data model
// from the selection (a plug-in may make it from another selection, such as a data grid column's).
using System.Collections.Generic;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.Shell;

namespace NationalInstruments.PanelCommon.Design
{
    /// <summary>The data model of the items editor: the view model whose items it edits.</summary>
    public class SelectorItemsEditControlDataModel
    {
        public SelectorItemsEditControlDataModel(ISelectorEditItemsViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        public ISelectorEditItemsViewModel ViewModel { get; }
    }

    /// <summary>Makes the items editor's data model from the selection.</summary>
    public abstract class SelectorDataModelFactory
    {
        /// <summary>The data model of the selection; null when the selection has nothing whose items can be edited.</summary>
        public abstract SelectorItemsEditControlDataModel CreateDataContext(IEnumerable<IViewModel> selectedItems);
    }

    /// <summary>The items editor: it takes the data model its factory makes from the selection.</summary>
    public class SelectorItemsEditControl : System.Windows.Controls.UserControl, ISelectionChangedObserver
    {
        private readonly SelectorDataModelFactory _dataModelFactory;

        public SelectorItemsEditControl(SelectorDataModelFactory dataModelFactory)
        {
            _dataModelFactory = dataModelFactory;
        }

        public void Attach(IEnumerable<IViewModel> selectedItems, ICompositionHost host, DocumentEditSite site)
        {
            DataContext = _dataModelFactory.CreateDataContext(selectedItems);
        }

        public void Detach()
        {
            DataContext = null;
        }
    }
}
