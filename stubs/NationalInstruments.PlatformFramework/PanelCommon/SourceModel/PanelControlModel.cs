// Stand-in for the host: the base of every control placed on a front panel.
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;

namespace NationalInstruments.PanelCommon.SourceModel
{
    public abstract class PanelControlModel : UIModel
    {
        /// <summary>The XML namespace of the panel controls' elements.</summary>
        public const string XmlNamespace = NamespaceConstants.ControlsNamespace;

        /// <summary>The domain the panel controls' search types are named in.</summary>
        public override string DomainName => "Controls";

        /// <summary>How the control may be resized on the panel.</summary>
        public static readonly PropertySymbol ControlResizeModeSymbol = ExposePropertySymbol<PanelControlModel>("ControlResizeMode", ControlResizeMode.None);
    }
}
