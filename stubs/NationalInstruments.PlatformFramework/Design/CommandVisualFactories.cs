// Stands in for the host's visual factories of the configuration pane: a number box (of a data
// type, within a range), a text box and a radio group of a choice command.
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;

namespace NationalInstruments.Design
{
    /// <summary>Makes a number box for a value command: the values it takes are of a data type, within a range (none = any).</summary>
    public class NumericTextBoxFactory : VisualFactory
    {
        public NumericTextBoxFactory(NIType dataType, IRange range = null)
        {
            DataType = dataType;
            Range = range;
        }

        public NIType DataType { get; }

        public IRange Range { get; }

        /// <summary>Whether the range follows the value's data type rather than <see cref="Range"/>.</summary>
        public bool UseDynamicRange { get; set; }

        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.TextBox();
    }

    /// <summary>Makes a text box for a text command.</summary>
    public class TextBoxFactory : VisualFactory
    {
        public double Height { get; set; } = double.NaN;

        /// <summary>Where the label goes (a WPF orientation, boxed); horizontal when not set.</summary>
        public System.Windows.Controls.Orientation LabelOrientation
        {
            get => _labelOrientation is System.Windows.Controls.Orientation orientation ? orientation : System.Windows.Controls.Orientation.Horizontal;
            set => _labelOrientation = value;
        }

        private object _labelOrientation;

        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.TextBox { Height = Height };
    }

    /// <summary>Makes a group of radio buttons for a choice command.</summary>
    public class ChoiceRadioGroupFactory : VisualFactory
    {
        public static ChoiceRadioGroupFactory ForConfigurationPane { get; } = new ChoiceRadioGroupFactory();

        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.StackPanel();
    }
}
