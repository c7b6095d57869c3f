/*
 * Builds the radio button group info view through the selector base view model, then copies the
 * model's DisplayValue onto the created view before returning it.
 */
using NationalInstruments.Core;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The ElementViewModel associated with the RadioButtonGroupInfoModel
    /// </summary>
    public class RadioButtonGroupInfoViewModel : SelectorInfoViewModel
    {
        /// <include file='MafDocumentation.xml' path='MafDocs/Class[@name="NationalInstruments.Controls.Design.ElementViewModel"]/Constructor[@num="1"]/*' />
        public RadioButtonGroupInfoViewModel(Element model) : base(model)
        {
        }

        /// <include file='MafDocumentation.xml' path='MafDocs/Class[@name="NationalInstruments.Controls.Design.ElementViewModel"]/Method[@name="CreateView"]/*' />
        public override object CreateView()
        {
            // The cast requires the base CreateView to return a SelectorInfo; any other type
            // throws InvalidCastException.
            SelectorInfo view = (SelectorInfo)base.CreateView();
            // DisplayValue is copied from the model once, when the view is created.
            view.DisplayValue = ((SelectorInfoModel)Model).DisplayValue;
            return view;
        }
    }
}
