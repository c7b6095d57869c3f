// Stands in for the host's editor interfaces: a view model shows one model element; a command
// parameter carries what the command's presenter asks or shows (visible, enabled).
using NationalInstruments.SourceModel;

namespace NationalInstruments.Core
{
    /// <summary>A view model of one model element.</summary>
    public interface IViewModel
    {
        Element Model { get; }
    }

    /// <summary>What a command's presenter passes to the command and reads back.</summary>
    public interface ICommandParameter
    {
        bool Visible { get; set; }

        bool Enabled { get; set; }

        /// <summary>The value the command was set up with (for instance the choice it stands for).</summary>
        object Parameter { get; set; }

        /// <summary>The large image the presenter shows for the command (a WPF image source).</summary>
        object LargeImageSource { get; set; }

        /// <summary>The small image the presenter shows for the command (a WPF image source).</summary>
        object SmallImageSource { get; set; }

        /// <summary>The label the command is shown with (a command may change it for the selection).</summary>
        string LabelTitle { get; set; }
    }
}
