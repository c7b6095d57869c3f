/*
 * Rewrites old N-style numeric formats on NumericText elements in the design namespace into a
 * zero-digit pattern and reports whether any element changed. The bracketed type tag is stripped
 * from each ValueFormatter value, and the number after the N becomes that many zeros after a
 * decimal point.
 */
using NationalInstruments.SourceModel.Mutation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace NationalInstruments.Controls.SourceModel.Mutation
{
    internal sealed class NumericFormatterMutation : ForwardMutation
    {
        private static readonly XName _valueFormatterXName = XName.Get("ValueFormatter");

        public NumericFormatterMutation() : base("5.1.0d0", new DateTime(2017, 6, 16)) { }

        public override bool MutateForward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces)
        {
            addedNamespaces = null;
            bool didMutate = false;

            foreach (var descendant in rootElement.Descendants(XName.Get("NumericText", "http://www.ni.com/Controls.LabVIEW.Design")))
            {
                // Keeps everything after the first ']'; with no ']' IndexOf gives -1, so the whole
                // value is kept. A missing attribute yields null and the element is skipped.
                var formatSpecifier = descendant.Attribute(_valueFormatterXName)?.Value.Substring(descendant.Attribute(_valueFormatterXName).Value.IndexOf(']') + 1);
                if (formatSpecifier != null && formatSpecifier.Contains("LV:N"))
                {
                    // Example: "LV:N3" gives digits 3 and the pattern "0.000", written as
                    // "LV:0.000"; "LV:N0" gives "LV:0".
                    var digits = Convert.ToInt32(formatSpecifier.Substring(formatSpecifier.IndexOf('N') + 1));
                    var newValueFormatter = digits == 0 ? "0" : "0." + new string('0', digits);
                    descendant.SetAttributeValue(_valueFormatterXName, "LV:" + newValueFormatter);
                    didMutate = true;
                }
            }
            return didMutate;
        }
    }
}
