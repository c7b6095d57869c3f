/*
 * Removes MinWidth and MinHeight from elements whose model type is in a fixed list of text,
 * selector and Boolean-style controls. Matches for each type are found through MutationHelpers
 * with the ParsedElementFactory exported by the composition host. All matches are gathered into
 * one list first and only then changed. The result is true if any attribute was removed.
 */
using System;
using System.Collections.Generic;
using NationalInstruments.Composition;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Mutation;
using NationalInstruments.SourceModel.Persistence;
using System.Xml.Linq;

namespace NationalInstruments.Controls.SourceModel.Mutation
{
    /// <summary>
    /// Mutation to reset minimum size to default state for specified controls
    /// </summary>
    internal sealed class ResetMinimumSizeMutation : ForwardMutation
    {
        private readonly List<Type> _typesToMutate = new List<Type>
        {
            typeof (BooleanControlModel),
            typeof (IONameControlModel),
            typeof (LVRadioButtonModel),
            typeof (RadioButtonGroupModel),
            typeof (PathSelectorModel),
            typeof (ByteViewerModel),
            typeof (StringControlModel),
            typeof (ComboBoxSelectorModel),
            typeof (EnumSelectorModel),
            typeof (RingSelectorModel),
            typeof (MaskedInputControlModel),
            typeof (NumericTextBoxModel),
            typeof (TimeStampTextBoxModel),
        };

        public ResetMinimumSizeMutation(ICompositionHost host, string version, DateTime dateAdded) :
            base(version, dateAdded)
        {
            _host = host;
        }

        public override bool MutateForward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces)
        {
            addedNamespaces = null;
            bool didMutate = false;

            // Fetches the factory once per call and reuses it for every type lookup.
            ParsedElementFactory parsedElementFactory = _host.GetSharedExportedValue<ParsedElementFactory>();

            // AddRange enumerates every match before any attribute is removed, so no descendant
            // query runs while the tree is being edited. If an element is returned for two types
            // it appears twice, which does no harm because the second visit finds nothing left to
            // remove.
            List<XElement> elementsToMutate = new List<XElement>();

            foreach (var typeToMutate in _typesToMutate)
            {
                elementsToMutate.AddRange(MutationHelpers.ElementsOfType(rootElement.Descendants(), typeToMutate,
                    parsedElementFactory));
            }

            foreach (var element in elementsToMutate)
            {
                // Checks each attribute separately, so an element with only one of MinWidth or
                // MinHeight still loses that one.
                XAttribute minWidthAttribute = element.Attribute(_minWidthName);
                if (minWidthAttribute != null)
                {
                    minWidthAttribute.Remove();
                    didMutate = true;
                }
                XAttribute minHeightAttribute = element.Attribute(_minHeightName);
                if (minHeightAttribute != null)
                {
                    minHeightAttribute.Remove();
                    didMutate = true;
                }
            }
            return didMutate;
        }

        #region member variables

        private readonly ICompositionHost _host;
        /// <summary>
        /// Unqualified names, so only attributes without a namespace are matched.
        /// </summary>
        private XName _minWidthName = XName.Get("MinWidth");
        private XName _minHeightName = XName.Get("MinHeight");
        #endregion
    }
}
