// Stands in for the host: the runtime's visibility converter (under the runtime namespace, where the
// graph editor's view models name it), forwarding to the model's converter.
using System.Windows;
using NationalInstruments.Core;

namespace NationalInstruments.Controls.Runtime
{
    /// <summary>Converts between the model's visibility and WPF's.</summary>
    public static class SMVisibilityConverter
    {
        public static Visibility ToVisibility(SMVisibility visibility) => NationalInstruments.SMVisibilityConverter.ToVisibility(visibility);

        public static SMVisibility FromVisibility(Visibility visibility) => NationalInstruments.SMVisibilityConverter.FromVisibility(visibility);
    }
}
