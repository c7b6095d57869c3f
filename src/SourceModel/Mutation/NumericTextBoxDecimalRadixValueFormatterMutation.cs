/*
 * Removes ", Signed" from the ValueFormatter of NumericText elements whose RadixBase is Decimal
 * while the radix is not shown, and returns true if at least one formatter changed. Elements that
 * lack either RadixBase or ValueFormatter are left alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace NationalInstruments.Controls.SourceModel.Mutation
{
    internal sealed class NumericTextBoxDecimalRadixValueFormatterMutation : NationalInstruments.SourceModel.Mutation.ForwardMutation
    {
        private static readonly string ParsableNamespaceName = "http://www.ni.com/Controls.LabVIEW.Design";

        public NumericTextBoxDecimalRadixValueFormatterMutation() : base("6.1.0f0", new DateTime(2018, 7, 27)) { }

        public override bool MutateForward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces)
        {
            addedNamespaces = null;
            bool result = false;

            foreach (XElement descendant in rootElement.Descendants(XName.Get("NumericText", NumericTextBoxDecimalRadixValueFormatterMutation.ParsableNamespaceName)))
            {
                var radixBaseAttribute = descendant.Attribute(XName.Get("RadixBase"));
                var valueFormatterAttribute = descendant.Attribute(XName.Get("ValueFormatter"));

                if (radixBaseAttribute == null || valueFormatterAttribute == null)
                {
                    continue;
                }

                var radixVisibilityAttribute = descendant.Attribute(XName.Get("RadixVisibility"));
                // A missing RadixVisibility attribute counts as collapsed, the same as any value
                // containing "Collapsed".
                bool radixVisibilityIsCollapsed = radixVisibilityAttribute == null || radixVisibilityAttribute.Value.Contains("Collapsed");
                // Uses Contains rather than equality, so a value that carries a bracketed type
                // prefix still matches.
                bool radixBaseValueContainsDecimal = radixBaseAttribute.Value.Contains("Decimal");
                var valueFormatter = valueFormatterAttribute.Value;
                bool valueFormatterContainsSigned = valueFormatter.Contains(", Signed");
                if (radixVisibilityIsCollapsed && radixBaseValueContainsDecimal && valueFormatterContainsSigned)
                {
                    result = true;
                    // Example: "[string]Decimal, Uppercase, Signed" becomes "[string]Decimal,
                    // Uppercase"; every occurrence of ", Signed" is removed, not only the first.
                    string newValueFormatter = valueFormatter.Replace(", Signed", string.Empty);
                    valueFormatterAttribute.Value = newValueFormatter;
                }
            }
            return result;
        }
    }
}
