/*
 * Strips the Latch attribute from a fixed list of Boolean-style element names in the design
 * namespace and returns whether any were removed. It implements IXmlMutation with a fixed version
 * and date held in static fields, is marked Flushable, and throws NotSupportedException for
 * backward mutation.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using NationalInstruments.DynamicProperties;
using System;

namespace NationalInstruments.Controls.SourceModel.Mutation
{
    internal sealed class RemoveLatchPropertyMutation : IXmlMutation
    {
        private static readonly Version _version = VersionExtensions.Parse("4.9.0d0");
        private static readonly DateTime _date = new DateTime(2016, 11, 5);

        public Version Version
        {
            get { return _version; }
        }

        public DateTime DateAdded
        {
            get { return _date; }
        }

        public bool MutateForward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces)
        {
            addedNamespaces = null;
            bool didMutate = false;
            // Each name in _models starts its own full walk of the descendants, so the cost grows
            // with the list length times the document size.
            foreach (XName model in _models)
            {
                foreach (var element in rootElement.Descendants(model))
                {
                    if (element.Attribute(XName.Get("Latch")) != null)
                    {
                        didMutate = true;
                        element.Attribute(XName.Get("Latch")).Remove();
                    }
                }
            }
            return didMutate;
        }

        public bool MutateBackward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces)
        {
            throw new NotSupportedException();
        }

        public MutationAttributes Attributes
        {
            get { return MutationAttributes.Flushable; }
        }

        private static readonly string ParsableNamespaceName = "http://www.ni.com/Controls.LabVIEW.Design";
        /// <summary>
        /// Matches by exact qualified element name, so a type stored under another name is not
        /// covered. Static fields initialize in textual order, and ParsableNamespaceName is
        /// declared first; if the two were swapped, these XName.Get calls would see it still null.
        /// </summary>
        private static readonly XName[] _models =
        {
            XName.Get("BooleanControl", ParsableNamespaceName),
            XName.Get("LVRadioButton", ParsableNamespaceName),
            XName.Get("LVCheckBox", ParsableNamespaceName),
            XName.Get("Switch", ParsableNamespaceName),
            XName.Get("BooleanLED", ParsableNamespaceName),
            XName.Get("Button", ParsableNamespaceName),
            XName.Get("LED", ParsableNamespaceName),
            XName.Get("HtmlButton", ParsableNamespaceName),
            XName.Get("HtmlBooleanLED", ParsableNamespaceName),
            XName.Get("HtmlBooleanSwitch", ParsableNamespaceName),
            XName.Get("HtmlCheckBox", ParsableNamespaceName)
        };
    }
}
