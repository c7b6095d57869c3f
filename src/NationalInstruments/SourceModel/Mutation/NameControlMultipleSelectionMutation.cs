/*
 * Upgrades saved XML forward by replacing the AllowMultipleSelection and
 * MultipleSelectionTypesEnabled attributes of name control elements with one MultipleSelectionMode
 * attribute. It matches elements of two name control kinds, each in its own namespace. Backward
 * mutation is not supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.DynamicProperties;

namespace NationalInstruments.SourceModel.Mutation
{
    /// <summary>
    /// Mutation for multiple selections on a name control
    /// </summary>
    public class NameControlMultipleSelectionMutation : IXmlMutation
    {
        private Version _version;
        public NameControlMultipleSelectionMutation(Version version)
        {
            _version = version; ;
        }
        public MutationAttributes Attributes
        {
            get
            {
                // Marks this mutation as tied to the document version it carries.
                return MutationAttributes.VersionCritical;
            }
        }

        public DateTime DateAdded
        {
            get { return new DateTime(2016, 12, 6); }
        }

        public Version Version
        {
            get { return _version; }
        }

        /// <summary>
        /// Always throws, so documents cannot be converted back to the older attribute form.
        /// </summary>
        public bool MutateBackward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces)
        {
            throw new NotSupportedException();
        }

        private static readonly XName NameControlName = XName.Get("IONameControl", "http://www.ni.com/Controls.LabVIEW.Design");
        private static readonly XName FpgaNameControlName = XName.Get("FpgaNameControl", "http://www.ni.com/LabVIEW.FPGA");
        private static readonly XName AllowMultipleSelectionName = XName.Get("AllowMultipleSelection");
        private static readonly XName MultipleSelectionTypesEnabledName = XName.Get("MultipleSelectionTypesEnabled");
        private static readonly XName MultipleSelectionModeName = XName.Get("MultipleSelectionMode");
        /// <summary>
        /// Example: AllowMultipleSelection "[bool]True" with no types attribute gives
        /// MultipleSelectionMode "[MultipleSelectionModes]List, Range". With a types attribute
        /// present, its value is copied instead. Any other value sets no mode, and both old
        /// attributes are still removed. Elements that lack AllowMultipleSelection are left alone,
        /// even if they carry a types attribute. The method returns true if any element changed,
        /// and addedNamespaces is always null.
        /// </summary>
        public bool MutateForward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces)
        {
            addedNamespaces = null;
            bool anyChanges = false;
            //Get IONameControl and FPGANameControl Elements
            foreach (var nameControlElement in rootElement.DescendantsAndSelf(NameControlName).Concat(rootElement.DescendantsAndSelf(FpgaNameControlName)))
            {
                var allowMultipleSelection = nameControlElement.Attribute(AllowMultipleSelectionName);
                if(allowMultipleSelection != null)
                {
                    var multipleSelectionTypesEnabled = nameControlElement.Attribute(MultipleSelectionTypesEnabledName);
                    // The comparison uses this exact serialized text, so any other spelling counts
                    // as not allowing multiple selection.
                    if (allowMultipleSelection.Value == "[bool]True")
                    {
                        if (multipleSelectionTypesEnabled == null)
                        {
                            nameControlElement.SetAttributeValue(
                                MultipleSelectionModeName,
                                "[MultipleSelectionModes]List, Range");
                        }
                        else
                        {
                            nameControlElement.SetAttributeValue(MultipleSelectionModeName, multipleSelectionTypesEnabled.Value);
                        }
                    }

                    multipleSelectionTypesEnabled?.Remove();
                    allowMultipleSelection.Remove();
                    anyChanges = true;
                }
            }

            return anyChanges;
        }
    }
}
