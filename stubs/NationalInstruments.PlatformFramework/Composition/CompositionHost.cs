// Stand-in for the host: the editor's composition host, a MEF container over the loaded plug-in
// assemblies and the editor's own shared parts.
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using System.Reflection;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Composition
{
    public sealed class CompositionHost : ICompositionHost
    {
        public CompositionHost(params Assembly[] pluginAssemblies)
        {
            // A catalog over the types of each assembly that load here: a type built on a WPF type
            // (a value converter, say) cannot load where WPF is absent, and is left out.
            var catalogs = pluginAssemblies.Select(assembly => (ComposablePartCatalog)new TypeCatalog(LoadableTypes(assembly)))
                .Append(new TypeCatalog(typeof(ParsedElementFactory)));
            Container = new CompositionContainer(new AggregateCatalog(catalogs), isThreadSafe: true);
            // Parts that import the composition host get this one.
            Container.ComposeExportedValue<ICompositionHost>(this);
            // The editor has one composition host: its transactions run the batch rules it exports.
            NationalInstruments.SourceModel.TransactionManager.Instance.Host = this;
        }

        public CompositionContainer Container { get; }

        /// <summary>The types of the assembly that load.</summary>
        public static System.Collections.Generic.IEnumerable<System.Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException exception)
            {
                return exception.Types.Where(type => type != null).ToList();
            }
        }

        public T GetSharedExportedValue<T>() => Container.GetExportedValue<T>();
    }
}
