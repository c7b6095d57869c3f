// Stands in for the host's visual factories of the configuration pane: a number box (of a data
// type, within a range).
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

        /// <summary>A number box for values of a data type, any value, with or without spin buttons.</summary>
        public NumericTextBoxFactory(NIType dataType, bool showSpinButtons)
            : this(dataType)
        {
            ShowSpinButtons = showSpinButtons;
        }

        public NIType DataType { get; }

        /// <summary>Whether the box shows buttons that step the value up and down.</summary>
        public bool ShowSpinButtons { get; } = true;

        public IRange Range { get; }

        /// <summary>Whether the range follows the value's data type as it changes.</summary>
        public bool UseDynamicRange { get; set; }

        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.TextBox();
    }
}
