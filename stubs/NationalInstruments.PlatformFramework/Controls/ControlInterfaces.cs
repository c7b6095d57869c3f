// Stand-in for the host: the small interfaces the editor uses to ask a control model what it is.
using NationalInstruments.Core;

namespace NationalInstruments.Controls
{
    /// <summary>A control that can be a control (input), an indicator (output) or both.</summary>
    public interface IDirectionalControl
    {
        Directionality Directionality { get; set; }
    }

    public static class IDirectionalControlConstants
    {
        public const string DirectionalityName = "Directionality";
    }

    /// <summary>A control whose settings the editor's configuration pane shows.</summary>
    public interface IConfigurationPaneControl
    {
    }

    /// <summary>A control whose text can be aligned.</summary>
    public interface ITextAlignmentModel
    {
        SMTextAlignment TextAlignment { get; set; }
    }
}
