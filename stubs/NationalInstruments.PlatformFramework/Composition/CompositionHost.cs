// Stand-in for the host: the editor's composition host, a MEF container over the loaded assemblies.
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;

namespace NationalInstruments.Composition
{
    public sealed class CompositionHost : ICompositionHost
    {
        public CompositionHost(params Assembly[] assemblies)
        {
            Container = new CompositionContainer(new AggregateCatalog(assemblies.Select(assembly => new AssemblyCatalog(assembly))));
        }

        public CompositionContainer Container { get; }

        public T GetSharedExportedValue<T>() => Container.GetExportedValue<T>();
    }
}
