/*
 * Adds a default LabelPresenter of "[string]General:0.##" to each RangeLabeledDivisions child of a
 * PolarAngularAxis element in the design namespace, but only where it is missing. Unlike the
 * ForwardMutation subclasses, it implements IXmlMutation directly. The caller supplies the version
 * and date, and the mutation marks itself Flushable. Backward mutation throws
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel.Mutation;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel.Mutation
{
    internal sealed class PolarAngularAxisLabelPresenterMutation : IXmlMutation
    {
        private static readonly XName _labelPresenterXName = XName.Get("LabelPresenter");

        public PolarAngularAxisLabelPresenterMutation(
            Version version,
            DateTime dateAdded)
        {
            Version = version;
            DateAdded = dateAdded;
            Attributes = MutationAttributes.Flushable;
        }

        public MutationAttributes Attributes { get; }

        public Version Version { get; }

        public DateTime DateAdded { get; }

        public bool MutateForward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces)
        {
            addedNamespaces = null;
            bool didMutate = false;

            foreach (var polarAngularAxisElement in rootElement.Descendants(XName.Get("PolarAngularAxis", "http://www.ni.com/Controls.LabVIEW.Design")))
            {
                // Elements looks only at direct children, so RangeLabeledDivisions nested deeper
                // under the axis are not touched.
                foreach (var rangeLabelDivisionsElement in polarAngularAxisElement.Elements(
                    XName.Get("RangeLabeledDivisions", "http://www.ni.com/Controls.LabVIEW.Design")))
                {
                    // Only a missing attribute triggers the default. An empty or custom value is
                    // kept, so a second run changes nothing.
                    if (rangeLabelDivisionsElement.Attribute(_labelPresenterXName) == null)
                    {
                        rangeLabelDivisionsElement.SetAttributeValue(_labelPresenterXName, "[string]General:0.##");
                        didMutate = true;
                    }
                }
            }

            return didMutate;
        }

        public bool MutateBackward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces)
        {
            throw new NotSupportedException();
        }
    }
}
