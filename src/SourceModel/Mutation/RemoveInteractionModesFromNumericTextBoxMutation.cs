/*
 * Translates the InteractionMode attribute of NumericTextBoxModel elements into IsReadOnly or
 * ButtonsVisibility, then removes InteractionMode. Elements are picked by model type through
 * MutationHelpers, using the ParsedElementFactory exported by the composition host. Any element
 * that had InteractionMode counts as mutated, even if no other attribute was written.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.SourceModel.Mutation;
using NationalInstruments.Composition;
using NationalInstruments.SourceModel.Persistence;
using System;
using System.Xml.Linq;

namespace NationalInstruments.Controls.SourceModel.Mutation
{
    internal sealed class RemoveInteractionModesFromNumericTextBoxMutation : ForwardMutation
    {
        private readonly ICompositionHost _host;

        public RemoveInteractionModesFromNumericTextBoxMutation(ICompositionHost host, string version, DateTime dateAdded) : base(version, dateAdded)
        {
            _host = host;
        }

        public override bool MutateForward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces)
        {
            addedNamespaces = null;
            bool didMutate = false;

            // Resolves the factory from the host on every call, so the host must export a
            // ParsedElementFactory before this mutation runs.
            foreach (var element in MutationHelpers.ElementsOfType(rootElement.Descendants(), typeof(NumericTextBoxModel), _host.GetSharedExportedValue<ParsedElementFactory>()))
            {
                XAttribute interactionModeAttribute = element.Attribute(XName.Get("InteractionMode"));
                if (interactionModeAttribute != null)
                {
                    // Handle read only
                    var readOnlyMode = interactionModeAttribute.Value.Contains("ReadOnly");
                    XAttribute isReadOnlyAttribute = element.Attribute(XName.Get("IsReadOnly"));

                    if (readOnlyMode)
                    {
                        // Only a missing or explicitly false IsReadOnly is set to true; any other
                        // existing value stays as it is.
                        if (isReadOnlyAttribute == null || isReadOnlyAttribute.Value == "[bool]False")
                        {
                            element.SetAttributeValue(XName.Get("IsReadOnly"), "[bool]True");
                        }
                    }
                    
                    // Handle button click
                    if (!readOnlyMode)
                    {
                        // Note the negation: the flag is true when the mode does not mention
                        // ButtonClicks, and only then are the buttons collapsed. Example: a value
                        // containing "ReadOnly" sets IsReadOnly and skips this branch, while a
                        // mode naming neither ReadOnly nor ButtonClicks hides the buttons.
                        var buttonClicks = !interactionModeAttribute.Value.Contains("ButtonClicks");
                        XAttribute buttonsVisibilityAttribute = element.Attribute(XName.Get("ButtonsVisibility"));
                        if (buttonClicks)
                        {
                            if (buttonsVisibilityAttribute == null || buttonsVisibilityAttribute.Value != "[SMVisibility]Collapsed")
                            {
                                element.SetAttributeValue(XName.Get("ButtonsVisibility"), "[SMVisibility]Collapsed");
                            }
                        }
                    }

                    // Removal happens whatever the mode was, so the old attribute never survives
                    // this mutation.
                    interactionModeAttribute.Remove();
                    didMutate = true;
                }
            }
            return didMutate;
        }
    }
}
