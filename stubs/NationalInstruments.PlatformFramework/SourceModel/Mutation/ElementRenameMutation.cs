// Stand-in for the host: a mutation that renames elements, reporting the new name's namespace.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.DynamicProperties;

namespace NationalInstruments.SourceModel.Mutation
{
    public class ElementRenameMutation : IXmlMutation
    {
        private readonly XName _oldName;
        private readonly XName _newName;
        private readonly Version _versionOfNewNamespace;

        public ElementRenameMutation(XName oldName, XName newName, Version version, DateTime dateAdded, MutationAttributes attributes,
            Version versionOfNewNamespace)
        {
            _oldName = oldName;
            _newName = newName;
            Version = version;
            DateAdded = dateAdded;
            Attributes = attributes;
            _versionOfNewNamespace = versionOfNewNamespace;
        }

        public Version Version { get; }

        public DateTime DateAdded { get; }

        public MutationAttributes Attributes { get; }

        protected virtual bool ShouldRename(XElement element, XName oldName) => element.Name == oldName;

        public bool MutateForward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces)
        {
            return Rename(rootElement, _oldName, _newName, out addedNamespaces);
        }

        public bool MutateBackward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces)
        {
            return Rename(rootElement, _newName, _oldName, out addedNamespaces);
        }

        private bool Rename(XElement rootElement, XName from, XName to, out IDictionary<string, Version> addedNamespaces)
        {
            addedNamespaces = null;
            var elements = rootElement.DescendantsAndSelf(from).Where(element => ShouldRename(element, from)).ToList();
            foreach (var element in elements)
            {
                element.Name = to;
            }
            if (elements.Count > 0 && to.NamespaceName != from.NamespaceName)
            {
                addedNamespaces = new Dictionary<string, Version> { { to.NamespaceName, _versionOfNewNamespace } };
            }
            return elements.Count > 0;
        }
    }
}
