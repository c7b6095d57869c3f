using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace NationalInstruments.Controls.SourceModel.Mutation
{
    /// <summary>
    /// Forward-only upgrade of NumericText elements in the Controls design namespace, tied to
    /// version 5.2.0d0.
    /// </summary>
    internal sealed class NumericDefaultDisplayFormatMutation : NationalInstruments.SourceModel.Mutation.ForwardMutation
    {
        private static readonly string ParsableNamespaceName = "http://www.ni.com/Controls.LabVIEW.Design";

        public NumericDefaultDisplayFormatMutation() : base("5.2.0d0", new DateTime(2017, 7, 13)) { }

        public override bool MutateForward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces)
        {
            addedNamespaces = null;
            bool result = false;
            
            // Only attributes are removed or edited, so the lazy walk over elements is not
            // disturbed.
            foreach (XElement descendant in rootElement.Descendants(XName.Get("NumericText", NumericDefaultDisplayFormatMutation.ParsableNamespaceName)))
            {
                var valueFormatterAttribute = descendant.Attribute(XName.Get("ValueFormatter"));
                var radixBaseAttribute = descendant.Attribute(XName.Get("RadixBase"));
                var radixVisibilityAttribute = descendant.Attribute(XName.Get("RadixVisibility"));

                var radixBaseAttributeValue = radixBaseAttribute?.Value;
                var valueFormatterAttributeValue = valueFormatterAttribute?.Value;
                var radixVisibilityAttributeValue = radixVisibilityAttribute?.Value;

                // we wish to set the format to Decimal, Uppercase, Signed only if RadixVersion is set to Decimal and prior to this mutation wasn't set and the value is not None, Radix Visibility in this case would be collapse, otherwise if it's none we can leave the value format as is so we just remove radix base
                if (radixBaseAttributeValue != null && radixBaseAttributeValue.Equals("[RadixBase]Decimal") && valueFormatterAttributeValue != null && valueFormatterAttributeValue.StartsWith("[string]LV"))
                {
                    // Any match counts as a change, even when the only edit is removing RadixBase
                    // below.
                    result = true;
                    
                    // A missing RadixVisibility is handled the same way as one that is not
                    // Visible.
                    if (radixVisibilityAttributeValue == null || !radixVisibilityAttributeValue.Equals("[SMVisibility]Visible"))
                    {
                        radixBaseAttribute.Remove();
                        continue;
                    }
                                        
                    // In this branch RadixBase is kept and only the formatter text is replaced.
                    valueFormatterAttribute.Value = "[string]Decimal, Uppercase, Signed";
                }
            }

            return result;
        }
    }
}
