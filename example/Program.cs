// The start: a short host that does the editor's part for one panel document. It reads the
// document, runs the mutations that the plug-in's namespace schemas hand over, and prints the result.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: example <panel.xml>");
                return 2;
            }

            var host = CreateHost();
            var document = XDocument.Load(args[0]);
            Console.WriteLine("== Mutations");
            var root = Migrate(document.Root, host, Console.Out);
            Console.WriteLine("== Migrated document");
            Console.WriteLine(root);
            return 0;
        }

        /// <summary>The editor's composition host, holding the plug-in.</summary>
        public static CompositionHost CreateHost() => new CompositionHost(typeof(FrontPanelNamespaceSchema).Assembly);

        /// <summary>
        /// Runs every mutation of every namespace schema the plug-in exports, in the order each
        /// schema hands them over, and writes one line a mutation. Returns the (possibly new) root.
        /// </summary>
        public static XElement Migrate(XElement root, CompositionHost host, TextWriter log)
        {
            foreach (var schema in host.Container.GetExportedValues<NamespaceSchema>().OrderBy(s => s.NamespaceName))
            {
                foreach (var mutation in schema.CreateMutations(host))
                {
                    bool changed = mutation.MutateForward(ref root, out _);
                    log.WriteLine($"{mutation.GetType().Name} {mutation.Version} {mutation.DateAdded:yyyy-MM-dd}: {(changed ? "changed" : "unchanged")}");
                }
            }
            return root;
        }
    }
}
