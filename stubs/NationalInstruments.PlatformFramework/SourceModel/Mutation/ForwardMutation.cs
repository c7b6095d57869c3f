// Stand-in for the host: the base of the mutations that only upgrade a document.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using NationalInstruments.DynamicProperties;

namespace NationalInstruments.SourceModel.Mutation
{
    public abstract class ForwardMutation : IXmlMutation
    {
        protected ForwardMutation(string version, DateTime dateAdded)
        {
            Version = VersionExtensions.Parse(version);
            DateAdded = dateAdded;
        }

        public Version Version { get; }

        public DateTime DateAdded { get; }

        public virtual MutationAttributes Attributes => MutationAttributes.Forward;

        public abstract bool MutateForward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces);

        public bool MutateBackward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces)
        {
            throw new NotSupportedException();
        }
    }
}
