// Stands in for the host's runtime tab control and tab item as the editor shows them: WPF tab
// controls with the brush of the inactive headers and the visibility of the tab strip.
using System.Windows;
using System.Windows.Media;

namespace NationalInstruments.Controls
{
    public partial class LVTabControl : System.Windows.Controls.TabControl
    {
        /// <summary>The brush of the headers of the tabs that are not selected.</summary>
        public Brush HeaderForeground { get; set; }

        /// <summary>Whether the strip of tab headers is shown.</summary>
        public Visibility TabSelectorVisibility { get; set; }
    }

    public partial class LVTabItem : System.Windows.Controls.TabItem
    {
        /// <summary>The brush of the header while the tab is not selected.</summary>
        public Brush HeaderForeground { get; set; }
    }
}
