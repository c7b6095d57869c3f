using NationalInstruments.Controls.Converters;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using System.Collections.Generic;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// A serializable class that allows IndexedDictionary items to be persisted.
    /// </summary>
    /// <typeparam name="T">The value identity type of the indexed dictionary items.</typeparam>
    public sealed class IndexedDictionarySerializer<T> : BasePropertySerializer
    {
        /// <summary>
        /// Generates the symbol using the specified generator.
        /// </summary>
        /// <param name="symbol">The <see cref="SerializablePropertySymbol"/> to generate.</param>
        /// <param name="generator">The property generator to write with.</param>
        /// <param name="value">The value for the object to be stored with</param>
        public override void Generate(SerializablePropertySymbol symbol, IElementPropertyGenerator generator, object value)
        {
            // A null value, a non-ValueExpression value, or a null CurrentValue writes nothing.
            var currentValue = (value as ValueExpression)?.CurrentValue;
            if (currentValue == null)
            {
                // We won't serailize anything if no value has been set.
                return;
            }
            var converter = new IndexedDictionaryConverter<T>();
            var textRepresentation = converter.ConvertToString(currentValue);
            // An empty string form is also skipped, so nothing is written rather than an empty
            // value.
            if (!string.IsNullOrEmpty(textRepresentation))
            {
                generator.WriteValue(textRepresentation);    
            }
        }

        /// <summary>
        /// Parses the symbol
        /// </summary>
        /// <param name="symbol">The <see cref="SerializablePropertySymbol"/> to parse.</param>
        /// <param name="parser">The parsed property</param>
        /// <param name="value">The object value</param>
        /// <returns><c>true</c> if the property symbol was successfully parsed; otherwise <c>false</c></returns>
        public override bool TryParse(SerializablePropertySymbol symbol, IElementPropertyParser parser, out object value)
        {
            var converter = new IndexedDictionaryConverter<T>();
            var textValue = parser.PropertyValue;
            // Never reports failure. Whatever the converter returns, including null, is wrapped in
            // a new ValueExpression.
            value = new ValueExpression(converter.ConvertFromString(textValue));
            return true;
        }

        /// <summary>
        /// Gets the namespace strings matching all namespaces this serializer can parse.
        /// </summary>
        public override IEnumerable<ParsableNamespaceVersionCompatibility> ParsableNamespaceVersionCompatibility
        {
            get
            {
                // Only this namespace at VersionZero is accepted; nothing is inherited from a base
                // list.
                yield return new ParsableNamespaceVersionCompatibility("http://www.ni.com/Controls.LabVIEW.Design",
                          NamespaceSchema.VersionZero);
            }
        }

        /// <summary>
        /// Determines whether the serialized value correctly represents the specified value.
        /// </summary>
        /// <param name="sourceValue">The value to get the serialized value for.</param>
        /// <param name="targetValue">The serialized value.</param>
        /// <returns><c>true</c> if the serialized values are equal; otherwise, <c>false</c>.</returns>
        public override bool AreEqual(object sourceValue, object targetValue)
        {
            // Same reference, or both null, counts as equal without converting.
            if (sourceValue == targetValue)
            {
                return true;
            }
            var sourceValueExpression = (sourceValue as ValueExpression)?.CurrentValue;
            var targetValueExpression = (targetValue as ValueExpression)?.CurrentValue;
            // Values are compared by their serialized text, so two distinct dictionaries with the
            // same string form are equal. If only one side has a value, the result is false.
            if (sourceValueExpression != null && targetValueExpression != null)
            {
                var converter = new IndexedDictionaryConverter<T>();
                return converter.ConvertToString(sourceValueExpression) == converter.ConvertToString(targetValueExpression);
            }
            return false;
        }
    }
}
