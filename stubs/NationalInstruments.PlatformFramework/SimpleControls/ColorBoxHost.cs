// Stands in for the host: the runtime colour box, its skin parts, its recent-colours helper and the
// converter the generated XAML names (only their names and types are used).
namespace NationalInstruments.Controls
{
    /// <summary>The runtime colour box (named in generated XAML).</summary>
    public class LVColorBox { }

    /// <summary>Converts a brush to the uint colour a colour box binds (named in generated XAML).</summary>
    public class BrushToUInt32Converter { }

    /// <summary>The attached property that holds a colour box's recently used brushes.</summary>
    public static class BrushHistoryHelper
    {
        public const string RecentBrushesName = "RecentBrushes";
    }

    public static class LVColorBoxRenderProperties
    {
        public static readonly RenderProperty DropDownButtonBackgroundImageProperty = new RenderProperty("DropDownButtonBackgroundImage", typeof(LVColorBoxRenderProperties));
        public static readonly RenderProperty DropDownPopupBackgroundImageProperty = new RenderProperty("DropDownPopupBackgroundImage", typeof(LVColorBoxRenderProperties));
    }
}
