// Stand-in for the host: control designs (styles kept for a kind of control), capture settings,
// localization and search services, font helpers, and the runtime container controls and attached
// properties the tab control and tab item name when they write XAML.
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.SourceModel;

namespace NationalInstruments.SourceModel
{
    /// <summary>A saved design (style) of a kind of control.</summary>
    public class ControlDesign
    {
    }

    public static class ControlDesignHelpers
    {
        /// <summary>The design the element uses; the stand-in keeps no designs.</summary>
        public static ControlDesign FindControlDesign(Element element) => null;
    }

    /// <summary>Gives an element's localizable content a key in the document's string table.</summary>
    public interface ILocalizableContentService
    {
        string GetKeyName(Element element);
    }

    public static partial class FontSettingHelpers
    {
        public static void RecursiveSetFontSizeToVisualModel(VisualModel model, float fontSize)
        {
            model.SetFontSize(fontSize);
        }

        public static void RecursiveSetFontFamilyToVisualModel(VisualModel model, string fontFamily)
        {
            model.SetFontFamily(fontFamily);
        }

        public static void RecursiveSetFontStyleToVisualModel(VisualModel model, NationalInstruments.Core.SMFontStyles fontStyle, bool mergeUnderlineAndStrikeout)
        {
            model.SetFontStyle(fontStyle, mergeUnderlineAndStrikeout);
        }

        public static void SetFontSizeToUIComponentModel(this UIModel model, bool inheritExistingValue, float fontSize)
        {
            if (!inheritExistingValue || model.Font == null)
            {
                model.SetFontSize(fontSize);
            }
        }

        public static void SetFontFamilyToUIComponentModel(this UIModel model, bool inheritExistingValue, string fontFamily)
        {
            if (!inheritExistingValue || model.Font == null)
            {
                model.SetFontFamily(fontFamily);
            }
        }

        public static void SetFontStyleToUIComponentModel(this UIModel model, bool inheritExistingValue, NationalInstruments.Core.SMFontStyles fontStyle, bool mergeUnderlineAndStrikeout)
        {
            if (!inheritExistingValue || model.Font == null)
            {
                model.SetFontStyle(fontStyle, mergeUnderlineAndStrikeout);
            }
        }

    }
}

namespace NationalInstruments.DataManagement.SourceModel
{
    /// <summary>Whether a control's data is included when the panel's data is captured.</summary>
    public interface ICaptureSettings
    {
        bool IncludeInCapture { get; set; }
    }

    /// <summary>A control whose captured data is that of other controls (a container).</summary>
    public interface IControlDataCaptureSource
    {
        bool CanBeCapturedAsSpecificItem { get; }

        IEnumerable<VisualModel> ControlsForCapture { get; }
    }
}

namespace NationalInstruments.Controls
{
    /// <summary>The runtime tab control and tab item (named by type when XAML is generated).</summary>
    public partial class LVTabControl
    {
    }

    public partial class LVTabItem
    {
    }

    public class SubPanel
    {
    }

    /// <summary>The runtime byte viewer: shows and edits an array of bytes (a WPF control, as the editor's view model makes it).</summary>
    public class ByteViewer : System.Windows.Controls.Control
    {
        public byte[] Value { get; set; }

        /// <summary>How many bytes are shown together.</summary>
        public int GroupSize { get; set; }

        public TextEditMode TextEditMode { get; set; }
    }

    /// <summary>How a byte viewer shows and edits its bytes.</summary>
    public enum TextEditMode
    {
        Hexadecimal,
        Decimal,
        Octal,
        Binary,
        Ascii,
        None,
        Insert,
        Overwrite
    }
}

namespace NationalInstruments.Interfaces
{
    /// <summary>The model of a byte viewer, as the host's panel tools know it.</summary>
    public interface IByteViewerModel
    {
    }
}
