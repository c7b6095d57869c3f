using NationalInstruments.Controls.ObjectModel;
using NationalInstruments.Design;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;
using AccessMode = NationalInstruments.PanelCommon.SourceModel.AccessMode;
using ISelectorInfoModel = NationalInstruments.Controls.ISelectorInfoModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>The UI framework-independent base class for listbox selector info view model objects.</summary>
    public class ListBoxSelectorInfoViewModel : SelectorInfoViewModel
    {
        /// <summary>Constructs a new instance of the ListBoxSelectorInfoViewModel class.</summary>
        /// <param name="model">The source model for this element.</param>
        public ListBoxSelectorInfoViewModel(Element model) : base(model)
        {
        }
    }
}
