// Stand-in for the host: the composition container the editor hands to the plug-in.
namespace NationalInstruments.Composition
{
    public interface ICompositionHost
    {
        T GetSharedExportedValue<T>();
    }
}
