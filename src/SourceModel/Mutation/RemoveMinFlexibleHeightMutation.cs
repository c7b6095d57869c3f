/*
 * Moves the MinFlexibleHeight value of HtmlTabControl and HtmlLayoutPanel elements into MinHeight
 * and reports whether anything moved. It searches only under the first HTML front panel in the
 * document. When that panel exists, it also searches the first unplaced-items container. With no
 * HTML front panel, nothing changes, not even in unplaced items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Core;
using NationalInstruments.SourceModel.Mutation;

namespace NationalInstruments.Controls.SourceModel.Mutation
{
    internal sealed class RemoveMinFlexibleHeightMutation : ForwardMutation
    {
        private const string HtmlControlsNamespaceName = "http://www.ni.com/Controls.LabVIEW.Design";
        private const string HtmlVIParsableNamespaceName = "http://www.ni.com/NationalInstruments.LabVIEW.HtmlVI";
        private const string VIParsableNamespaceName = "http://www.ni.com/LabVIEW.VI";

        private readonly XName _minFlexibleHeightName = XName.Get("MinFlexibleHeight");
        private readonly XName _minHeightName = XName.Get("MinHeight");

        private static readonly HashSet<XName> _controlsToUpdate = new HashSet<XName>
        {
            XName.Get("HtmlTabControl", HtmlControlsNamespaceName),
            XName.Get("HtmlLayoutPanel", HtmlControlsNamespaceName),
        };

        public RemoveMinFlexibleHeightMutation(string version, DateTime dateAdded) : base(version, dateAdded)
        {
        }

        public override bool MutateForward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces)
        {
            addedNamespaces = null;
            var result = false;

            // FirstOrDefault means only the first HtmlFrontPanel is processed when a document
            // holds several.
            var html = rootElement.Descendants(XName.Get("HtmlFrontPanel", HtmlVIParsableNamespaceName)).FirstOrDefault();
            if (html != null)
            {
                if (RemovePropertyFromDescendants(html, _controlsToUpdate))
                {
                    result = true;
                }

                var unplaced = rootElement.Descendants(XName.Get("FrontPanelUnplacedItems", VIParsableNamespaceName)).FirstOrDefault();
                if (unplaced != null)
                {
                    if (RemovePropertyFromDescendants(unplaced, _controlsToUpdate))
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        private bool RemovePropertyFromDescendants(XElement rootElement, HashSet<XName> controlsToUpdate)
        {
            var result = false;

            // DescendantsAndSelf includes the subtree root, so a container that is itself one of
            // the listed controls is updated too.
            foreach (var descendant in rootElement.DescendantsAndSelf())
            {
                if (controlsToUpdate.Contains(descendant.Name))
                {
                    var minFlexHeight = descendant.Attribute(_minFlexibleHeightName);
                    if (minFlexHeight != null)
                    {
                        // SetAttributeValue overwrites an existing MinHeight, so the flexible
                        // value wins when both are present.
                        descendant.SetAttributeValue(_minHeightName, minFlexHeight.Value);
                        minFlexHeight.Remove();
                        result = true;
                    }
                }
            }

            return result;
        }
    }
}
