// Stand-in for the host's persistence: how an element factory is declared, and what it is handed.
using System;

namespace NationalInstruments.SourceModel.Persistence
{
    /// <summary>Marks a static factory method that creates the element saved under (name, namespace).</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class XmlParserFactoryMethodAttribute : Attribute
    {
        public XmlParserFactoryMethodAttribute(string elementName, string namespaceName)
        {
            ElementName = elementName;
            NamespaceName = namespaceName;
        }

        public string ElementName { get; }

        public string NamespaceName { get; }
    }

    /// <summary>One namespace a serialized item can be read from, and the version from which it can.</summary>
    public sealed class ParsableNamespaceVersionCompatibility
    {
        public ParsableNamespaceVersionCompatibility(string namespaceName, Version version)
        {
            NamespaceName = namespaceName;
            Version = version;
        }

        public string NamespaceName { get; }

        public Version Version { get; }
    }
}

namespace NationalInstruments.SourceModel
{
    /// <summary>What a factory method is handed when an element is created.</summary>
    public interface IElementCreateInfo
    {
        /// <summary>True when the element is being created by parsing a saved document.</summary>
        bool ForParse { get; }

        /// <summary>The composition host the element is created in; null when none is given.</summary>
        NationalInstruments.Composition.ICompositionHost Host { get; }

        /// <summary>Where fixups that run once the element is parsed are registered.</summary>
        NationalInstruments.SourceModel.FixupRegistrar FixupRegistrar { get; }

        /// <summary>The element the new element is created for (its owner-to-be); null when none is given.</summary>
        Element NewOwner { get; }
    }

    public sealed class ElementCreateInfo : IElementCreateInfo
    {
        /// <summary>What a new element, not read from a document, is created with.</summary>
        public static readonly ElementCreateInfo ForNew = new ElementCreateInfo(false);

        public ElementCreateInfo(bool forParse)
        {
            ForParse = forParse;
        }

        /// <summary>Information for a new element made in the composition host <paramref name="host"/>.</summary>
        public ElementCreateInfo(NationalInstruments.Composition.ICompositionHost host)
            : this(false)
        {
            Host = host;
        }

        /// <summary>Information for a new element made in <paramref name="host"/> for <paramref name="newOwner"/>.</summary>
        public ElementCreateInfo(NationalInstruments.Composition.ICompositionHost host, Element newOwner)
            : this(host)
        {
            NewOwner = newOwner;
        }

        public NationalInstruments.Composition.ICompositionHost Host { get; }

        public Element NewOwner { get; }

        public bool ForParse { get; }

        /// <summary>The parse's fixups; a new element has a registrar of its own.</summary>
        public NationalInstruments.SourceModel.FixupRegistrar FixupRegistrar { get; set; } =
            new NationalInstruments.SourceModel.FixupRegistrar();
    }
}
