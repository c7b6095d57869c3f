// Stands in for the host's scale division: one mark of a scale with its value, tick and label.
// The value and the label presenter are dependency properties, so that an editor can listen to them;
// the visibilities are held boxed.
using System.Windows;

namespace NationalInstruments.Core
{
    public abstract class ScaleDivision : DependencyObject
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(ScaleDivision));

        /// <summary>The label presenter of a division (registered here, named by the runtime's labeled divisions).</summary>
        public static readonly DependencyProperty LabelPresenterProperty =
            DependencyProperty.Register("LabelPresenter", typeof(object), typeof(ScaleDivision));

        private object _labelVisibility;
        private object _tickVisibility;

        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public Visibility LabelVisibility
        {
            get => _labelVisibility is Visibility visibility ? visibility : Visibility.Visible;
            set => _labelVisibility = value;
        }

        public Visibility TickVisibility
        {
            get => _tickVisibility is Visibility visibility ? visibility : Visibility.Visible;
            set => _tickVisibility = value;
        }

        /// <summary>The presenter of the label (a WPF freezable of the runtime controls); null = the value's text.</summary>
        public object LabelPresenter
        {
            get => GetValue(LabelPresenterProperty);
            set => SetValue(LabelPresenterProperty, value);
        }
    }
}
