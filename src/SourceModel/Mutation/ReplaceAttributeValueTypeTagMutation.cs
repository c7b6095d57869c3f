/*
 * Rewrites the bracketed type tag at the start of one attribute on every descendant element with
 * one name, keeping the rest of the value. The constructor fixes the element name, attribute name
 * and the old and new tags. MutateForward then swaps the tag only where it opens the value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using NationalInstruments.SourceModel.Mutation;

namespace NationalInstruments.Controls.SourceModel.Mutation
{
    /// <summary>
    /// Changes the Tag of an Attribute Value's type. Overriden AttributeValueType.Tag would require this MutationCreator.
    /// </summary>
    internal sealed class ReplaceAttributeValueTypeTagMutation : ForwardMutation
    {
        private readonly XName _elementName;
        private readonly XName _attributeName;
        private readonly string _oldTag;
        private readonly string _newTag;

        public ReplaceAttributeValueTypeTagMutation(XName elementName, XName attributeName, string oldTag, string newTag, string version,
            DateTime dateAdded)
            : base(version, dateAdded)
        {
            _elementName = elementName;
            _attributeName = attributeName;
            // Trimming lets callers pass either "[Foo]" or "Foo"; Trim removes every leading and
            // trailing bracket character.
            _oldTag = oldTag.Trim('[', ']');
            _newTag = newTag.Trim('[', ']');
        }

        public override bool MutateForward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces)
        {
            addedNamespaces = null;

            var result = false;
            
            var attributeValues = from e in rootElement.Descendants(_elementName) 
                                  let a = e.Attribute(_attributeName) 
                                  where a != null 
                                  select a;

            foreach (var attributeValue in attributeValues)
            {
                // Example: with old tag "A" and new tag "B", "[A]1.5" becomes "[B]1.5", while
                // "[AB]1" and "x[A]1" are left unchanged.
                var newAttributeValue = new Regex("^\\[" + _oldTag + "\\](.*)$").Replace(attributeValue.Value,
                    m => $"[{_newTag}]{m.Groups[1]}");

                // A value that did not match comes back unchanged and is skipped, so result is
                // true only when some value actually changed.
                if (attributeValue.Value == newAttributeValue)
                {
                    continue;
                }

                attributeValue.Value = newAttributeValue;
                result = true;
            }

            return result;
        }
    }
}
