using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Composition;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Mutation;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel.Mutation
{
    /// <summary>
    /// Mutation to remove features from FP Draw models. These features inherit
    /// from data-bound ones that we only want to handle for Controls package.
    /// TabIndex is here because it used to apply to everything on the
    /// FP, before we allowed users to set tab order in the UI.
    /// </summary>
    internal sealed class RemoveTabIndexPropertyMutation : ForwardMutation
    {
        /// <summary>
        /// The host supplies the ParsedElementFactory, which is resolved again for each model type.
        /// </summary>
        public RemoveTabIndexPropertyMutation(ICompositionHost host, string version, DateTime dateAdded) :
            base(version, dateAdded)
        {
            _host = host;
        }

        public override bool MutateForward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces)
        {
            addedNamespaces = null;
            bool didMutate = false;
            // Each type is matched through MutationHelpers.ElementsOfType with the shared
            // ParsedElementFactory. Types not in the list keep their TabIndex.
            foreach (var modelType in _modelTypesToRemoveTabIndex)
            {
                foreach (var element in MutationHelpers.ElementsOfType(rootElement.Descendants(), modelType,
                    _host.GetSharedExportedValue<ParsedElementFactory>()))
                {
                    // Only the attribute is removed. If the same element matches again, it finds
                    // no attribute and reports no change.
                    XAttribute tabIndexAttribute = element.Attribute(_tabIndexAttributeXName);
                    if (tabIndexAttribute != null)
                    {
                        didMutate = true;
                        tabIndexAttribute.Remove();
                    }
                }
            }

            return didMutate;
        }

        private static readonly XName _tabIndexAttributeXName = XName.Get("TabIndex");
        private readonly ICompositionHost _host;

        /// <summary>
        /// These are the FP Draw models that we would like to remove TabIndex from.
        /// </summary>
        private readonly IEnumerable<Type> _modelTypesToRemoveTabIndex = new List<Type>
        {
            typeof(LabelModel),
            typeof(GraphFollowerModel),
            typeof(TextModel),
            typeof(ImageModel),
            typeof(ShapeModel),
            typeof(GuidelineModel),
            typeof(CanvasModel)
        };
    }
}
