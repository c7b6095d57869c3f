// Stands in for the host's scale division helpers: a division's label presenter and the
// conversion between the model's visibility and WPF's.
using System.Windows;
using NationalInstruments.Core;

namespace NationalInstruments.Controls
{
    /// <summary>Presents the label of a scale value (a WPF freezable).</summary>
    public abstract class ValuePresenter : Freezable
    {
    }

    /// <summary>Presents a custom division's label: its fixed text.</summary>
    public class CustomDivisionLabelPresenter : ValuePresenter
    {
        public CustomDivisionLabelPresenter(string label)
        {
            Label = label;
        }

        public string Label { get; }

        protected override Freezable CreateInstanceCore() => new CustomDivisionLabelPresenter(Label);

        /// <summary>The label text.</summary>
        public override string ToString() => Label ?? string.Empty;
    }

    /// <summary>The labeled divisions of a runtime scale: the label presenter property of a division.</summary>
    public static class ScaleLabeledDivisions
    {
        public static readonly DependencyProperty LabelPresenterProperty = ScaleDivision.LabelPresenterProperty;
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

        public static SMVisibility FromVisibility(Visibility visibility) =>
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
