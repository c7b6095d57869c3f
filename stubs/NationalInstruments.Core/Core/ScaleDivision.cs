// Stands in for the host's scale division: one mark of a scale with its value, tick and label.
// WPF values are held boxed so that the type loads without WPF.
using System.Windows;

namespace NationalInstruments.Core
{
    public abstract class ScaleDivision
    {
        private object _labelVisibility;
        private object _tickVisibility;
        private object _labelPresenter;

        public object Value { get; set; }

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
            get => _labelPresenter;
            set => _labelPresenter = value;
        }
    }
}
