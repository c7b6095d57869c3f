// Stands in for the host's base window: the window every editor dialog derives from.
namespace NationalInstruments.Core
{
    /// <summary>A dialog window of the editor.</summary>
    public class BaseWindow : System.Windows.Window
    {
    }
}
