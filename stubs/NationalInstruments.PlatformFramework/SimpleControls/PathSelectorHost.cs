// Stands in for the host: the runtime path control, its skin parts, the path form of a target,
// and the host's own localized strings that the path control's file dialog uses.
using NationalInstruments.Core;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls
{
    /// <summary>The runtime path control (named in generated XAML).</summary>
    public partial class PathSelector : System.Windows.Controls.Control { }

    public static class StringRenderProperties
    {
        public static readonly RenderProperty TextBoxBackgroundImageProperty = new RenderProperty("TextBoxBackgroundImage", typeof(StringRenderProperties));
        public static readonly RenderProperty NotAPathButtonBackgroundImageProperty = new RenderProperty("NotAPathButtonBackgroundImage", typeof(StringRenderProperties));
        public static readonly RenderProperty BrowseButtonBackgroundImageProperty = new RenderProperty("BrowseButtonBackgroundImage", typeof(StringRenderProperties));
    }
}

namespace NationalInstruments.MocCommon.Core
{
    public static class PathTargetHelper
    {
        /// <summary>The path form of the target the element runs on. The stand-in has one target, the desktop, which shows Windows paths.</summary>
        public static NIPathDisplayFormatter GetTargetDisplayFormatter(Element element) => NIPathDisplayFormatter.WindowsPath;
    }
}

namespace NationalInstruments.PlatformFramework.Resources
{
    /// <summary>The host's localized strings; each value is its key (the plainest working form).</summary>
    public static partial class LocalizedStrings
    {
        public static string NativeFileDialog_AllFilesPatternLabel => "NativeFileDialog_AllFilesPatternLabel";
    }
}
