// The start: a short host that does the editor's part for one panel document. It reads the
// document, runs the mutations that the plug-in's namespace schemas hand over, loads each control
// through the factory registered for it, and writes the document back from the loaded models.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.PanelCommon.DataTypes;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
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
            Console.WriteLine("== Loaded controls");
            var loaded = Load(root, host);
            foreach (var (xml, model, missing) in loaded)
            {
                Console.WriteLine(model != null ? Describe(model) : $"{xml.Name.LocalName}: not loaded here, it needs {missing} at run time");
            }
            Console.WriteLine("== Diagram events");
            foreach (var model in loaded.Select(control => control.Model).OfType<UIModel>().Where(model => model.DiagramEvents.Count > 0))
            {
                Console.WriteLine($"{model.XmlElementName.LocalName} {model.Identifier.IdToString()}: {DescribeDiagramEvents(model)}");
            }
            Console.WriteLine("== Saved document");
            Console.WriteLine(root);
            Console.WriteLine("== Generated XAML and HTML");
            foreach (var model in loaded.Select(control => control.Model).OfType<UIModel>())
            {
                Console.WriteLine(Generate(model));
            }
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

        /// <summary>
        /// Loads each outermost element that has a registered factory (its children come along)
        /// and puts the XML its model saves in its place. A model whose loading touches WPF, which
        /// this machine does not have, is left as it was and reported with the assembly it needs.
        /// </summary>
        public static (XElement Xml, Element Model, string MissingAssembly)[] Load(XElement root, CompositionHost host)
        {
            var factory = host.GetSharedExportedValue<ParsedElementFactory>();
            foreach (var id in root.DescendantsAndSelf().Attributes("Id"))
            {
                ElementIdentifier.Reserve(id.Value);
            }
            bool IsControl(XElement xml) => factory.GetElementType(xml.Name) != null;
            var controls = root.Descendants().Where(xml => IsControl(xml) && !xml.Ancestors().Any(IsControl)).ToList();
            return controls.Select(xml =>
            {
                try
                {
                    var model = XmlPersistence.Parse(xml, factory);
                    var saved = XmlPersistence.Generate(model);
                    xml.ReplaceWith(saved);
                    return (saved, model, (string)null);
                }
                catch (Exception exception) when (exception.GetBaseException() is FileNotFoundException missing)
                {
                    return (xml, (Element)null, missing.FileName.Split(',')[0]);
                }
            }).ToArray();
        }

        /// <summary>
        /// The model's runtime XAML element and its web HTML element, each as its helper writes it;
        /// a helper that needs WPF here is named instead.
        /// </summary>
        public static string Generate(UIModel model)
        {
            string Try(Func<object> generate)
            {
                try
                {
                    return generate()?.ToString() ?? "(none)";
                }
                catch (Exception exception) when (exception.GetBaseException() is FileNotFoundException missing)
                {
                    return "(needs " + missing.FileName.Split(',')[0] + " at run time)";
                }
            }
            return $"{model.XmlElementName.LocalName} {model.Identifier.IdToString()}{Environment.NewLine}" +
                $"  XAML: {Try(() => XamlGenerationHelper.GenerateXamlForModel(model, new XamlGenerationContext(XamlGeneratingHints.Runtime)))}{Environment.NewLine}" +
                $"  HTML: {Try(() => HtmlGenerator.GenerateHtmlForModel(model, new HtmlGenerationContext(HtmlGenerationHints.ForWeb)))}";
        }

        /// <summary>
        /// The model's diagram events, each with the fields of its event data for the data bound to the
        /// control's default property (where the control names one).
        /// </summary>
        public static string DescribeDiagramEvents(UIModel model)
        {
            var moderator = (model as IProvidePropertyBindingBehavior)?.CreateModerator();
            var binding = moderator?.GetBehavior(moderator.DefaultProperty);
            string Describe(IDiagramEvent diagramEvent) => diagramEvent is ControlDiagramEvent control
                ? control.EventName + (binding == null ? string.Empty
                    : $" ({string.Join(", ", control.GetEventDataFactory(null).CreateEventDataType(binding).Fields.Select(field => field.Name))})")
                : diagramEvent.GetType().Name;
            return string.Join("; ", model.DiagramEvents.Select(Describe));
        }

        private static string Describe(Element model)
        {
            var text = $"{model.XmlElementName.LocalName}: {model.GetType().Name}";
            if (model is NumericControlModel numeric)
            {
                text += $", value type {numeric.ValueType}";
            }
            return text + string.Concat(model.Children.Select(child => $"; child {child.XmlElementName.LocalName}: {child.GetType().Name}"));
        }
    }
}
