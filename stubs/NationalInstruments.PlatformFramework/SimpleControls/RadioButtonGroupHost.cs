// Stands in for the host: the runtime radio button group, and the names the web panel uses for it.
namespace NationalInstruments.Controls
{
    /// <summary>The runtime radio button group: a selector shown as radio buttons (a WPF control, as LVSelector is).</summary>
    public class RadioButtonGroup : LVSelector
    {
        public bool ShowBackground { get; set; }

        public bool WrapRadioButtonText { get; set; }

        public System.Windows.Controls.Orientation Orientation { get; set; }
    }
}

namespace NationalInstruments.SourceModel
{
    /// <summary>The model kinds of the web controls' JSON models.</summary>
    public static class NIJsonModelKinds
    {
        public const string RadioButtonGroup = "niRadioButtonGroup";
    }

    /// <summary>The HTML element names the web panel expects for the controls.</summary>
    public static class HtmlElementVerifier
    {
        public static class ExpectedHtmlElement
        {
            public const string RadioButtonGroup = "ni-radio-button-group";
        }
    }

    /// <summary>Names of the web panel's HTML model.</summary>
    public static class HTMLModel
    {
        public const string TabIndexAttributeName = "tabindex";
    }
}
