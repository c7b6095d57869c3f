// Stand-in for the host: the base of every control placed on a front panel.
using NationalInstruments.SourceModel;

namespace NationalInstruments.PanelCommon.SourceModel
{
    public abstract class PanelControlModel : UIModel
    {
        /// <summary>The XML namespace of the panel controls' elements.</summary>
        public const string XmlNamespace = NamespaceConstants.ControlsNamespace;
    }
}
