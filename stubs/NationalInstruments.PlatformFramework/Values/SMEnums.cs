// Stand-in for the host: the source model's small enumerations (visual ones in
// NationalInstruments.Core, as the plug-in names them there) and the radix of a numeric value.
namespace NationalInstruments.Core
{
    public enum SMOrientation
    {
        Horizontal,
        Vertical,
        Right,
        Down
    }

    public enum SMTextAlignment
    {
        Left,
        Center,
        Near
    }

    public enum SMVisibility
    {
        Visible,
        Hidden,
        Collapsed,
        NeverVisible
    }

    public static class SMTextAlignmentExtensions
    {
        /// <summary>The WPF text alignment; Near is Left.</summary>
        public static System.Windows.TextAlignment ToTextAlignment(this SMTextAlignment alignment) => alignment switch
        {
            SMTextAlignment.Center => System.Windows.TextAlignment.Center,
            _ => System.Windows.TextAlignment.Left
        };
    }

    public static class SMVisibilityExtensions
    {
        /// <summary>The WPF visibility of the same name; NeverVisible gives Collapsed.</summary>
        public static System.Windows.Visibility ToVisibility(this SMVisibility visibility) => visibility switch
        {
            SMVisibility.Visible => System.Windows.Visibility.Visible,
            SMVisibility.Hidden => System.Windows.Visibility.Hidden,
            _ => System.Windows.Visibility.Collapsed
        };
    }
}

namespace NationalInstruments
{
    /// <summary>The number base a numeric value is shown in.</summary>
    public enum RadixBase
    {
        None,
        Decimal,
        Hexadecimal,
        Octal,
        Binary
    }
}
