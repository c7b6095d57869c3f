// Stands in for the host: the runtime colour box, its skin parts, its recent-colours helper and the
// converter the generated XAML names (only their names and types are used).
namespace NationalInstruments.Controls
{
    /// <summary>The runtime colour box (named in generated XAML): the brush it shows, and a change event.</summary>
    public class LVColorBox
    {
        private System.Windows.Media.Brush _brush;

        /// <summary>Whether the drop-down offers the custom colours.</summary>
        public bool ShowCustomColors { get; set; } = true;

        public bool IsReadOnly { get; set; }

        /// <summary>The brush shown; setting another brush raises <see cref="BrushChanged"/>.</summary>
        public System.Windows.Media.Brush Brush
        {
            get => _brush;
            set
            {
                if (!ReferenceEquals(_brush, value))
                {
                    _brush = value;
                    BrushChanged?.Invoke(this, System.EventArgs.Empty);
                }
            }
        }

        public event System.EventHandler BrushChanged;
    }

    /// <summary>Converts a brush to the uint colour (ARGB) a colour box binds, and back (named in generated XAML).</summary>
    public class BrushToUInt32Converter
    {
        /// <summary>The ARGB value of a solid colour brush; 0 for any other value.</summary>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is System.Windows.Media.SolidColorBrush solid)
            {
                var color = solid.Color;
                return ((uint)color.A << 24) | ((uint)color.R << 16) | ((uint)color.G << 8) | color.B;
            }

            return 0u;
        }

        /// <summary>The solid colour brush of an ARGB value.</summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var argb = System.Convert.ToUInt32(value, System.Globalization.CultureInfo.InvariantCulture);
            return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(
                (byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb));
        }
    }

    /// <summary>The attached property that holds a colour box's recently used brushes.</summary>
    public static class BrushHistoryHelper
    {
        public const string RecentBrushesName = "RecentBrushes";

        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, System.Collections.Generic.List<System.Windows.Media.Brush>> _recentBrushes =
            new System.Runtime.CompilerServices.ConditionalWeakTable<object, System.Collections.Generic.List<System.Windows.Media.Brush>>();

        /// <summary>The brushes recently used in a colour box; null when none were recorded.</summary>
        public static System.Collections.Generic.IEnumerable<System.Windows.Media.Brush> GetRecentBrushes(object colorBox) =>
            colorBox != null && _recentBrushes.TryGetValue(colorBox, out var brushes) ? brushes : null;

        /// <summary>Records the brushes recently used in a colour box.</summary>
        public static void SetRecentBrushes(object colorBox, System.Collections.Generic.IEnumerable<System.Windows.Media.Brush> brushes)
        {
            _recentBrushes.AddOrUpdate(colorBox, new System.Collections.Generic.List<System.Windows.Media.Brush>(brushes));
        }
    }

    public static class LVColorBoxRenderProperties
    {
        public static readonly RenderProperty DropDownButtonBackgroundImageProperty = new RenderProperty("DropDownButtonBackgroundImage", typeof(LVColorBoxRenderProperties));
        public static readonly RenderProperty DropDownPopupBackgroundImageProperty = new RenderProperty("DropDownPopupBackgroundImage", typeof(LVColorBoxRenderProperties));
    }
}
