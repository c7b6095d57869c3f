// Stands in for the host's default value service: an element may offer a provider of the default
// value of the control it shows.
using System.Linq;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls
{
    public interface IDefaultValueProvider
    {
        object DefaultValue { get; set; }

        /// <summary>Sets the control's current value to the default.</summary>
        void ResetToDefault();

        /// <summary>Tells the observer of each later change of the default value.</summary>
        void RegisterForDefaultValueChanges(NationalInstruments.SourceModel.IModelObserver observer);

        /// <summary>Whether the default value may be replaced (reset to a new default).</summary>
        bool CanResetToDefault { get; }
    }
}

namespace NationalInstruments.PanelCommon.SourceModel
{
    using NationalInstruments.Controls;

    public static class CreateDefaultValueProviderExtensions
    {
        /// <summary>The element's default value provider: itself when it is one, else its service, else null.</summary>
        public static IDefaultValueProvider GetDefaultValueProvider(this Element element) =>
            element as IDefaultValueProvider ?? element?.QueryService<IDefaultValueProvider>().FirstOrDefault();
    }
}
