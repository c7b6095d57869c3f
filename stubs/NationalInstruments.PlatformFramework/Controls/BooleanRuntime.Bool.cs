// Stands in for the host's runtime boolean controls: the buttons, LEDs, switches, check box and
// radio button that the generated XAML names and that the editor's view models show as WPF
// content controls. They derive from the WPF controls they extend, so they load only where WPF
// runs; the models that name them (with typeof) do not load without WPF either.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace NationalInstruments.Controls
{
    /// <summary>A button that holds a boolean value; a click toggles it unless it is read-only.</summary>
    public class BooleanButton : ButtonBase
    {
        private bool _value;

        /// <summary>Raised when <see cref="Value"/> changes, with the old and the new value.</summary>
        public event RoutedPropertyChangedEventHandler<bool> ValueChanged;

        /// <summary>The boolean value the button shows.</summary>
        public bool Value
        {
            get => _value;
            set
            {
                if (_value == value)
                {
                    return;
                }

                var oldValue = _value;
                _value = value;
                ValueChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<bool>(oldValue, value));
            }
        }

        /// <summary>Whether the value goes back when the button is released.</summary>
        public bool IsMomentary { get; set; }

        /// <summary>Whether a click leaves the value as it is.</summary>
        public bool IsReadOnly { get; set; }

        /// <summary>The visibility of the button's content.</summary>
        public Visibility ContentVisibility { get; set; } = Visibility.Visible;

        /// <summary>The foreground of the content in the true state.</summary>
        public Brush TrueForeground { get; set; }

        /// <summary>The foreground of the content in the false state.</summary>
        public Brush FalseForeground { get; set; }

        /// <summary>Whether the button may switch to its light (non-interactive) template now.</summary>
        public bool CanSwitchToFastTemplateNow { get; set; } = true;

        protected override void OnClick()
        {
            base.OnClick();
            if (!IsReadOnly)
            {
                Value = !Value;
            }
        }
    }

    /// <summary>A round boolean button.</summary>
    public class RoundButton : BooleanButton
    {
    }

    /// <summary>A boolean button drawn as an arrow.</summary>
    public class ArrowButton : BooleanButton
    {
        /// <summary>Where the arrow points.</summary>
        public ArrowDirection Direction { get; set; }
    }

    /// <summary>A boolean button that shows one content in the true state and another in the false state.</summary>
    public class BooleanContentButton : BooleanButton
    {
        public static readonly DependencyProperty TrueContentProperty =
            DependencyProperty.Register(nameof(TrueContent), typeof(object), typeof(BooleanContentButton));

        public static readonly DependencyProperty FalseContentProperty =
            DependencyProperty.Register(nameof(FalseContent), typeof(object), typeof(BooleanContentButton));

        /// <summary>The content shown in the true state.</summary>
        public object TrueContent
        {
            get => GetValue(TrueContentProperty);
            set => SetValue(TrueContentProperty, value);
        }

        /// <summary>The content shown in the false state.</summary>
        public object FalseContent
        {
            get => GetValue(FalseContentProperty);
            set => SetValue(FalseContentProperty, value);
        }
    }

    /// <summary>A light that shows a boolean value.</summary>
    public class LED : BooleanContentButton
    {
    }

    /// <summary>A round LED.</summary>
    public class RoundLED : LED
    {
    }

    /// <summary>A square LED.</summary>
    public class SquareLED : LED
    {
    }

    /// <summary>A switch that shows a boolean value.</summary>
    public class Switch : BooleanContentButton
    {
        /// <summary>Which way the switch is laid out.</summary>
        public Orientation Orientation { get; set; } = Orientation.Horizontal;

        /// <summary>The visibility of the false state's content.</summary>
        public Visibility FalseContentVisibility { get; set; } = Visibility.Visible;
    }

    /// <summary>A slide switch.</summary>
    public class SliderSwitch : Switch
    {
    }

    /// <summary>A round (rotary) switch.</summary>
    public class RoundSwitch : Switch
    {
    }

    /// <summary>A power button.</summary>
    public class PowerButton : Switch
    {
    }

    /// <summary>A check box that holds a boolean value.</summary>
    public class LVCheckBox : CheckBox
    {
        /// <summary>The boolean value: whether the box is checked.</summary>
        public bool Value
        {
            get => IsChecked == true;
            set => IsChecked = value;
        }

        /// <summary>The visibility of the check box's content.</summary>
        public Visibility ContentVisibility { get; set; } = Visibility.Visible;

        /// <summary>Whether the check box looks different when it is disabled.</summary>
        public bool ChangeVisualsWhenDisabled { get; set; } = true;

        /// <summary>Whether the check box may switch to its light (non-interactive) template now.</summary>
        public bool CanSwitchToFastTemplateNow { get; set; } = true;
    }

    /// <summary>A radio button that holds a boolean value.</summary>
    public class LVRadioButton : RadioButton
    {
        /// <summary>The boolean value: whether the button is checked.</summary>
        public bool Value
        {
            get => IsChecked == true;
            set => IsChecked = value;
        }

        /// <summary>The visibility of the radio button's content.</summary>
        public Visibility ContentVisibility { get; set; } = Visibility.Visible;

        /// <summary>Whether the radio button looks different when it is disabled.</summary>
        public bool ChangeVisualsWhenDisabled { get; set; } = true;

        /// <summary>Whether the radio button may switch to its light (non-interactive) template now.</summary>
        public bool CanSwitchToFastTemplateNow { get; set; } = true;
    }
}
