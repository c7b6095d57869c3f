// Stand-in for the host's persistence: a serializer that writes and reads one property's text.
using System.Collections.Generic;
using NationalInstruments.DynamicProperties;

namespace NationalInstruments.SourceModel.Persistence
{
    /// <summary>Takes the text a serializer writes for a property.</summary>
    public interface IElementPropertyGenerator
    {
        void WriteValue(string value);
    }

    /// <summary>Hands a serializer the saved text of a property.</summary>
    public interface IElementPropertyParser
    {
        string PropertyValue { get; }

        /// <summary>Where fixups that run after the element is parsed are registered.</summary>
        ElementFixupRegistrar FixupRegistrar { get; }
    }

    /// <summary>Holds the fixups registered while one element is parsed and runs them afterwards.</summary>
    public sealed class ElementFixupRegistrar
    {
        private readonly List<(Element Element, System.Action<Element, IElementServices> Fixup)> _postParseFixups =
            new List<(Element, System.Action<Element, IElementServices>)>();

        public void RegisterPostParseFixup(Element element, System.Action<Element, IElementServices> fixup)
        {
            _postParseFixups.Add((element, fixup));
        }

        /// <summary>A named fixup; the stand-in runs fixups in the order they were registered.</summary>
        public void RegisterPostParseFixup(Element element, System.Action<Element, IElementServices> fixup, string name)
        {
            _postParseFixups.Add((element, fixup));
        }

        /// <summary>A fixup for when the parse is complete; the stand-in parses an element and its children in one go, so it runs with the post-parse fixups.</summary>
        public void RegisterParseCompleteFixup(Element element, System.Action<Element, IElementServices> fixup)
        {
            _postParseFixups.Add((element, fixup));
        }

        /// <summary>Asks that one named fixup run before another; registration order already runs the element's own fixups last.</summary>
        public void AddPostParseFixupOrder(string before, string after)
        {
        }

        /// <summary>Runs the registered fixups in order, then forgets them.</summary>
        public void RunPostParseFixups(IElementServices services)
        {
            var fixups = _postParseFixups.ToArray();
            _postParseFixups.Clear();
            foreach (var (element, fixup) in fixups)
            {
                fixup(element, services);
            }
        }
    }

    public abstract class BasePropertySerializer
    {
        /// <summary>Writes <paramref name="value"/> (a property expression) through the generator; writing nothing leaves the property out.</summary>
        public abstract void Generate(SerializablePropertySymbol symbol, IElementPropertyGenerator generator, object value);

        /// <summary>Reads the saved text into a property expression.</summary>
        public abstract bool TryParse(SerializablePropertySymbol symbol, IElementPropertyParser parser, out object value);

        /// <summary>Whether two values of the property are the same value.</summary>
        public virtual bool AreEqual(object sourceValue, object targetValue) => Equals(sourceValue, targetValue);

        public virtual IEnumerable<ParsableNamespaceVersionCompatibility> ParsableNamespaceVersionCompatibility
        {
            get { yield break; }
        }
    }
}
