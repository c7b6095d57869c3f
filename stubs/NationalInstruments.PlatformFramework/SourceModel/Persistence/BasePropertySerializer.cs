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

        /// <summary>Where fixups to run once the document is parsed are registered.</summary>
        FixupRegistrar FixupRegistrar { get; }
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
