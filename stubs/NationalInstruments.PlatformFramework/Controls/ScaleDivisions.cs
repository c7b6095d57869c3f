// Stands in for the host's scale division helpers: a division's label presenter and the
// conversion between the model's visibility and WPF's.
using System.Windows;
using NationalInstruments.Core;

namespace NationalInstruments.Controls
{
    /// <summary>
    /// Presents the label of a scale value. Plain (not a WPF freezable): it can be frozen, and a
    /// clone is an unfrozen copy. The padding (a WPF struct) is kept boxed.
    /// </summary>
    public abstract class ValuePresenter
    {
        private object _padding;

        /// <summary>Space around a label shown with this presenter.</summary>
        public Thickness Padding
        {
            get => _padding is Thickness padding ? padding : default;
            set => _padding = value;
        }

        public bool IsFrozen { get; private set; }

        public void Freeze() => IsFrozen = true;

        /// <summary>An unfrozen copy of the presenter.</summary>
        public ValuePresenter Clone()
        {
            var clone = (ValuePresenter)MemberwiseClone();
            clone.IsFrozen = false;
            return clone;
        }
    }

    /// <summary>Presents a custom division's label: its fixed text.</summary>
    public class CustomDivisionLabelPresenter : ValuePresenter
    {
        public CustomDivisionLabelPresenter(string label)
        {
            Label = label;
        }

        public string Label { get; }

        /// <summary>The label text.</summary>
        public override string ToString() => Label ?? string.Empty;
    }

    /// <summary>The labeled divisions of a runtime scale: the presenter of their labels.</summary>
    public partial class ScaleLabeledDivisions
    {
        public static readonly DependencyProperty LabelPresenterProperty = ScaleDivision.LabelPresenterProperty;

        /// <summary>Presents the divisions' labels; null shows the values as they are.</summary>
        public ValuePresenter LabelPresenter { get; set; }
    }

    public static class SMVisibilityConverter
    {
        /// <summary>The WPF visibility; NeverVisible is Collapsed.</summary>
        public static Visibility ToVisibility(SMVisibility visibility) =>
            visibility switch
            {
                SMVisibility.Visible => Visibility.Visible,
                SMVisibility.Hidden => Visibility.Hidden,
                _ => Visibility.Collapsed,
            };

        public static SMVisibility FromVisibility(this Visibility visibility) =>
            visibility switch
            {
                Visibility.Visible => SMVisibility.Visible,
                Visibility.Hidden => SMVisibility.Hidden,
                _ => SMVisibility.Collapsed,
            };
    }
}

namespace NationalInstruments.Editors.Metadata
{
    public static class NamespaceMarker
    {
    }
}
