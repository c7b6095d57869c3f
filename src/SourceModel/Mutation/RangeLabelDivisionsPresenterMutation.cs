/*
 * Replaces two older relative-seconds label formats on RangeLabeledDivisions elements in the
 * design namespace with "LVRelativeSeconds:0" and reports whether any element changed.
 */
using NationalInstruments.SourceModel.Mutation;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace NationalInstruments.Controls.SourceModel.Mutation
{
    internal sealed class RangeLabelDivisionsPresenterMutation : ForwardMutation
    {
        private static readonly XName _labelPresenterXName = XName.Get("LabelPresenter");

        public RangeLabelDivisionsPresenterMutation() : base("5.1.0d0", new DateTime(2017, 6, 16)) { }

        public override bool MutateForward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces)
        {
            addedNamespaces = null;
            bool didMutate = false;

            foreach (var descendant in rootElement.Descendants(XName.Get("RangeLabeledDivisions", "http://www.ni.com/Controls.LabVIEW.Design")))
            {
                // Cuts off the bracketed type tag up to the first ']' before comparing. A missing
                // attribute gives null, which matches neither format.
                var formatSpecifier = descendant.Attribute(_labelPresenterXName)?.Value.Substring(descendant.Attribute(_labelPresenterXName).Value.IndexOf(']') + 1);
                // Only exact matches after the tag are rewritten. For example
                // "[string]LVRelativeSeconds:N0" qualifies, while "[string]LVRelativeSeconds:N1"
                // does not.
                if (formatSpecifier == "LVRelativeSeconds:N0" || formatSpecifier == "LVRelativeSeconds:>>0.0#E+0")
                {
                    descendant.SetAttributeValue(_labelPresenterXName, "LVRelativeSeconds:0");
                    didMutate = true;
                }
            }
            return didMutate;
        }
    }
}
