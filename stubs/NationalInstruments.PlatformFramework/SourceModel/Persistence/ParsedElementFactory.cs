// Stand-in for the host's persistence: the registry of element factories, filled from every
// [XmlParserFactoryMethod] of the loaded assemblies, that creates an element for a saved name.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace NationalInstruments.SourceModel.Persistence
{
    [Export(typeof(ParsedElementFactory))]
    public sealed class ParsedElementFactory
    {
        private readonly Dictionary<XName, MethodInfo> _factories = new Dictionary<XName, MethodInfo>();

        public ParsedElementFactory()
            : this(AppDomain.CurrentDomain.GetAssemblies())
        {
        }

        public ParsedElementFactory(IEnumerable<Assembly> assemblies)
        {
            foreach (var type in assemblies.SelectMany(LoadableTypes))
            {
                foreach (var method in type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly))
                {
                    foreach (var attribute in method.GetCustomAttributes<XmlParserFactoryMethodAttribute>())
                    {
                        _factories[XName.Get(attribute.ElementName, attribute.NamespaceName)] = method;
                    }
                }
            }
        }

        public IEnumerable<XName> RegisteredNames => _factories.Keys;

        /// <summary>The element type a saved name creates, or null when no factory is registered for it.</summary>
        public Type GetElementType(XName name) => _factories.TryGetValue(name, out var method) ? method.ReturnType : null;

        /// <summary>Creates the element saved under <paramref name="name"/> through its factory; null when none is registered.</summary>
        public Element CreateElement(XName name, IElementCreateInfo info) =>
            _factories.TryGetValue(name, out var method) ? (Element)method.Invoke(null, new object[] { info }) : null;

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            // The host's own elements (its assembly) are registered too, beside those of the plug-ins that reference it.
            if (assembly.IsDynamic || (assembly != typeof(Element).Assembly && !assembly.GetReferencedAssemblies().Any(name => name.Name == typeof(Element).Assembly.GetName().Name)))
            {
                return Enumerable.Empty<Type>();
            }
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException exception)
            {
                return exception.Types.Where(type => type != null);
            }
        }
    }
}
