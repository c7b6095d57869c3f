// Stands in for the host's platform image: an image the editor shows. Here it describes what the
// image shows (the text of a control's content, in a font and brush, within bounds), so that it
// loads and can be read without WPF.
namespace NationalInstruments.Core
{
    public sealed partial class PlatformImage
    {
        public PlatformImage(SMRect bounds, string content, SMFont font, SMBrush brush)
        {
            Bounds = bounds;
            Content = content;
            Font = font;
            Brush = brush;
        }

        public SMRect Bounds { get; }

        public string Content { get; }

        public SMFont Font { get; }

        public SMBrush Brush { get; }
    }
}

namespace NationalInstruments.PanelCommon.SourceModel
{
    using NationalInstruments.Core;
    using NationalInstruments.SourceModel;

    /// <summary>Helpers of the placement of a control.</summary>
    public static class ControlEditInitializeHelpers
    {
        /// <summary>The image of a control's content text, in a font and brush, within bounds.</summary>
        public static PlatformImage CreateImageFromContent(this VisualModel model, SMRect bounds, string content, SMFont font, SMBrush brush) =>
            new PlatformImage(bounds, content, font, brush);

        /// <summary>The image of a control's content text, in a font and brush, within bounds, aligned as given.</summary>
        public static PlatformImage CreateImageFromContent(this VisualModel model, SMRect bounds, string content, SMFont font, SMBrush brush, System.Windows.TextAlignment alignment) =>
            new PlatformImage(bounds, content, font, brush) { TextAlignment = alignment };
    }
}
