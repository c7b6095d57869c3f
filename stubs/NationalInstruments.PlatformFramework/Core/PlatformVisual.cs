// Stands in for the host's platform visual: the editor's handle on a visual of the platform (here
// a WPF element). It holds the element as an object so that this type loads without WPF.
namespace NationalInstruments.Core
{
    public sealed class PlatformVisual
    {
        /// <summary>The visual that stands for "no visual".</summary>
        public static readonly PlatformVisual NullVisual = new PlatformVisual(null);

        private readonly object _visual;

        private PlatformVisual(object visual)
        {
            _visual = visual;
        }

        /// <summary>The platform element (a WPF UIElement), or null for <see cref="NullVisual"/>.</summary>
        public object Visual => _visual;

        /// <summary>The visual as a WPF UI element (null when it is none).</summary>
        public System.Windows.UIElement AsUIElement => _visual as System.Windows.UIElement;

        /// <summary>Whether this stands for no visual.</summary>
        public bool IsEmpty => _visual == null;

        /// <summary>The children of the visual (a WPF panel's children; none for another visual).</summary>
        public System.Collections.Generic.IEnumerable<object> Children =>
            _visual is System.Windows.Controls.Panel panel
                ? System.Linq.Enumerable.Cast<object>(panel.Children)
                : System.Linq.Enumerable.Empty<object>();

        /// <summary>The visual that stands for <paramref name="element"/> (the null visual for null).</summary>
        public static PlatformVisual CastToVisual(object element) => element == null ? NullVisual : new PlatformVisual(element);

        /// <summary>The platform element itself (a WPF element here).</summary>
        public object AsPlatformSpecificView => _visual;

        /// <summary>The visual as a WPF framework element (null when it is none).</summary>
        public System.Windows.FrameworkElement AsFrameworkElement => _visual as System.Windows.FrameworkElement;

        /// <summary>The rendered width of the visual (0 when it is none).</summary>
        public float Width => (float)(AsFrameworkElement?.ActualWidth ?? 0);

        /// <summary>The rendered height of the visual (0 when it is none).</summary>
        public float Height => (float)(AsFrameworkElement?.ActualHeight ?? 0);

        /// <summary>The data context of the visual (null when it is none).</summary>
        public object DataContext => AsFrameworkElement?.DataContext;

        /// <summary>Gives the visual the keyboard focus; false when it is none or cannot take it.</summary>
        public bool Focus() => (_visual as System.Windows.UIElement)?.Focus() ?? false;

        public static implicit operator PlatformVisual(System.Windows.UIElement element) =>
            element == null ? NullVisual : new PlatformVisual(element);

        public static explicit operator System.Windows.FrameworkElement(PlatformVisual visual) =>
            (System.Windows.FrameworkElement)visual?._visual;

        public static explicit operator System.Windows.UIElement(PlatformVisual visual) =>
            (System.Windows.UIElement)visual?._visual;

        public static bool operator ==(PlatformVisual left, PlatformVisual right) =>
            ReferenceEquals(left, right) || (left is not null && right is not null && ReferenceEquals(left._visual, right._visual));

        public static bool operator !=(PlatformVisual left, PlatformVisual right) => !(left == right);

        public override bool Equals(object obj) => obj is PlatformVisual other && this == other;

        public override int GetHashCode() => _visual?.GetHashCode() ?? 0;
    }
}
