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

        /// <summary>The label the command is shown with (a command may change it for the selection).</summary>
        string LabelTitle { get; set; }
    }
}
