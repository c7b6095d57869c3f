// Stands in for the host's designer commands of numeric controls (scale, orientation, fill, text
// labels, buttons location, time stamp bounds and format) that the numeric controls' view models
// put in the configuration pane. Plain: each
// command has its id, title and kind of visual; the "...Instance" ones come with their choice
// parameter. What they do on a selection is the host's (not here).
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.Shell;

namespace NationalInstruments.Design
{
    public static partial class NumericDesignerCommands
    {
        public static readonly ICommandEx ShowScaleCommand = Command("ShowScale", "checkBox");

        public static readonly ICommandEx LinearNumericPointerInvertScaleCommand = Command("LinearNumericPointerInvertScale", "checkBox");

        public static readonly ICommandEx RadialNumericPointerInvertScaleCommand = Command("RadialNumericPointerInvertScale", "checkBox");

        public static readonly ICommandEx FillColorCommand = Command("FillColor", "colorBox");

        public static readonly ICommandEx TextLabelsCommand = Command("TextLabels", "checkBox");

        public static readonly ICommandEx EditTextLabelItemsCommand = Command("EditTextLabelItems", "custom");

        public static readonly ICommandEx OrientationCommandInstance = ChoiceInstance("Orientation");

        public static readonly ICommandEx ScaleLabelsCommandInstance = ChoiceInstance("ScaleLabels");

        public static readonly ICommandEx SetScaleMappingCommandInstance = ChoiceInstance("SetScaleMapping");

        public static readonly ICommandEx ScaleTickMarksCommandInstance = ChoiceInstance("ScaleTickMarks");

        public static readonly ICommandEx TimeStampTextBoxFormatCommand = Command("TimeStampTextBoxFormat", "custom");

        public static readonly ICommandEx BindTimeStampDefaultValueCommand = Command("BindTimeStampDefaultValue", "custom");

        public static readonly ICommandEx BindTimeStampMinimumCommand = Command("BindTimeStampMinimum", "custom");

        public static readonly ICommandEx BindTimeStampMaximumCommand = Command("BindTimeStampMaximum", "custom");

        public static readonly ICommandEx BindTimeStampIntervalCommand = Command("BindTimeStampInterval", "custom");

        private static readonly ICommandEx IncrementDecrementButtonsLocationCommandInstance = ChoiceInstance("IncrementDecrementButtonsLocation");

        /// <summary>Adds the choice of the side a numeric text box's increment and decrement buttons are on.</summary>
        public static void AddIncrementDecrementButtonsLocationCommand(ICommandPresentationContext context) =>
            context.Add(IncrementDecrementButtonsLocationCommandInstance);

        private static ICommandEx Command(string name, string uiType) =>
            new ShellRelayCommand { UniqueId = "NI.NumericDesignerCommands:" + name, LabelTitle = name, UIType = uiType };

        private static ICommandEx ChoiceInstance(string name) =>
            new ShellCommandInstance(Command(name, "radioGroup"), new ChoiceCommandParameter());
    }
}
