// Stand-in for the host: a mutation that upgrades (or downgrades) a saved document's XML.
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace NationalInstruments.DynamicProperties
{
    [Flags]
    public enum MutationAttributes
    {
        None = 0,
        Forward = 1,
        Flushable = 2,
        VersionCritical = 4
    }

    public interface IXmlMutation
    {
        Version Version { get; }

        DateTime DateAdded { get; }

        MutationAttributes Attributes { get; }

        bool MutateForward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces);

        bool MutateBackward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces);
    }
}
