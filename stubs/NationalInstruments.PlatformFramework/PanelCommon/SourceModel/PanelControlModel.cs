// Stand-in for the host: the base of every control placed on a front panel.
using NationalInstruments.SourceModel;

namespace NationalInstruments.PanelCommon.SourceModel
{
    public abstract class PanelControlModel : UIModel
    {
    }
}
