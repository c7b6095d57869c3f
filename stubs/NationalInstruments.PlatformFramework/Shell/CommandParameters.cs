// Stands in for the host's shell: the edit site of a document and the command parameters that
// carry a checked state or a value between a command and its presenter.
using NationalInstruments.Core;

namespace NationalInstruments.Shell
{
    /// <summary>The editor site of the document whose selection a command acts on.</summary>
    public partial class DocumentEditSite : NationalInstruments.Design.IEditSite
    {
        public bool IsReadOnly { get; set; }
    }

    /// <summary>A command parameter that carries a list of items (choices a visual offers).</summary>
    public interface IItemsEnumerableCommandParameter : ICommandParameter
    {
        System.Collections.Generic.IEnumerable<object> Items { get; }
    }

    /// <summary>A plain command parameter: visible and enabled unless told otherwise.</summary>
    public class CommandParameter : ICommandParameter
    {
        public string LabelTitle { get; set; }

        public bool Visible { get; set; } = true;

        public bool Enabled { get; set; } = true;

        public object Parameter { get; set; }

        public object LargeImageSource { get; set; }

        public object SmallImageSource { get; set; }
    }

    /// <summary>The parameter of a check box command: the checked state (null = mixed).</summary>
    public class CheckableCommandParameter : CommandParameter, ICheckableCommandParameter
    {
        public bool? IsChecked { get; set; }

        /// <summary>The checked state (the name some callers use).</summary>
        public bool? Value
        {
            get => IsChecked;
            set => IsChecked = value;
        }

        /// <summary>Sets the checked state when the parameter can hold one.</summary>
        public static void SetChecked(ICommandParameter parameter, bool? isChecked)
        {
            if (parameter is CheckableCommandParameter checkable)
            {
                checkable.IsChecked = isChecked;
            }
        }

        /// <summary>The checked state the parameter carries; <paramref name="defaultValue"/> when it carries none.</summary>
        public static bool IsCheckedOrDefault(ICommandParameter parameter, bool defaultValue) =>
            (parameter as ICheckableCommandParameter)?.IsChecked ?? defaultValue;
    }

    /// <summary>The parameter of a value command (a number box, a text box): the value shown or entered.</summary>
    public class ValueCommandParameter : CommandParameter, IValueCommandParameter
    {
        public object Value { get; set; }
    }
}
