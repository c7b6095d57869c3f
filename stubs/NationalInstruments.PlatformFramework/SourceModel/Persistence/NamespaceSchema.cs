// Stand-in for the host: what a plug-in tells the editor about one XML namespace it owns, above
// all the mutations that bring an old document in that namespace up to date.
using System;
using System.Collections.Generic;
using NationalInstruments.Composition;
using NationalInstruments.DynamicProperties;

namespace NationalInstruments.SourceModel.Persistence
{
    public abstract class NamespaceSchema
    {
        /// <summary>The version of a namespace before any mutation.</summary>
        public static readonly Version VersionZero = new Version(0, 0, 0, 0);

        public abstract string NamespaceName { get; }

        public abstract string FeatureSetName { get; }

        /// <summary>The mutations of this namespace, oldest first, each with its version and date.</summary>
        public abstract IEnumerable<IXmlMutation> CreateMutations(ICompositionHost host);
    }
}
