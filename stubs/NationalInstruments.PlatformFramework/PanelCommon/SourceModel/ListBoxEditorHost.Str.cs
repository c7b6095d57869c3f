// Stand-in for the host: the access mode the list box view models import by name from the panel
// source model. They take no value of it, so it has none here.
namespace NationalInstruments.PanelCommon.SourceModel
{
    /// <summary>How a control's value may be accessed.</summary>
    public enum AccessMode
    {
    }
}
