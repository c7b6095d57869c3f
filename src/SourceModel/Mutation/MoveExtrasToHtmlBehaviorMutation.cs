/*
 * Migrates saved XML source by moving the Extras attribute of listed control elements into an
 * HtmlBehavior child element. MutateForward finds the first front panel element and, only when one
 * exists, the first unplaced-items element anywhere under the root, and passes each to
 * UpdateDescendants. That method strips each matching control's Extras attribute and hands its
 * text to GetExtras, which parses it into key/value pairs. MoveExtrasToHtmlBehaviorElement then
 * writes those pairs through GetOrCreateHtmlBehaviorElement. The result reports whether any Extras
 * attribute was removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.SourceModel.Mutation;

namespace NationalInstruments.Controls.SourceModel.Mutation
{
    /// <summary>
    /// Moves old HTML Behavior extras to their own html behavior property element
    /// </summary>
    internal sealed class MoveExtrasToHtmlBehaviorMutation : ForwardMutation
    {
        /// <summary>
        /// XNames match only when both the local name and the namespace are equal, so these strings
        /// must be exactly the namespaces used in the saved files.
        /// </summary>
        private const string HtmlControlsNamespaceName = "http://www.ni.com/Controls.LabVIEW.Design";
        private const string HtmlVIParsableNamespaceName = "http://www.ni.com/NationalInstruments.LabVIEW.HtmlVI";
        private const string VIParsableNamespaceName = "http://www.ni.com/LabVIEW.VI";
        private const string HtmlBehaviorNamespaceName = "http://www.ni.com/PlatformFramework";
        /// <summary>
        /// Lookups use the full XName, so a control with a listed local name in any other namespace
        /// is left untouched. The set is static and this class only reads it.
        /// </summary>
        private static HashSet<XName> _controlsToUpdate = new HashSet<XName>
        {
            // *************************************************
            // NEVER REMOVE NAMES FROM THIS LIST. 
            // ONLY ADD NEW NAMES, IN ALPHABETICAL ORDER.
            // *************************************************
            XName.Get("HtmlArrayViewer", HtmlControlsNamespaceName),
            XName.Get("HtmlAxis", HtmlControlsNamespaceName),
            XName.Get("HtmlBooleanLED", HtmlControlsNamespaceName),
            XName.Get("HtmlBooleanSwitch", HtmlControlsNamespaceName),
            XName.Get("HtmlButton", HtmlControlsNamespaceName),
            XName.Get("HtmlCartesianGraph", HtmlControlsNamespaceName),
            XName.Get("HtmlChart", HtmlControlsNamespaceName),
            XName.Get("HtmlCheckBox", HtmlControlsNamespaceName),
            XName.Get("HtmlCluster", HtmlControlsNamespaceName),
            XName.Get("HtmlColorScale", HtmlControlsNamespaceName),
            XName.Get("HtmlCursorLegend", HtmlControlsNamespaceName),
            XName.Get("HtmlCursor", HtmlControlsNamespaceName),
            XName.Get("HtmlDataGrid", HtmlControlsNamespaceName),
            XName.Get("HtmlDataGridColumn", HtmlControlsNamespaceName),
            XName.Get("HtmlDropDown", HtmlControlsNamespaceName),
            XName.Get("HtmlEnumSelector", HtmlControlsNamespaceName),
            XName.Get("HtmlFlexibleLayoutComponent", HtmlControlsNamespaceName),
            XName.Get("HtmlFlexibleLayoutContainer", HtmlControlsNamespaceName),
            XName.Get("HtmlFlexibleLayoutGroup", HtmlControlsNamespaceName),
            XName.Get("HtmlFlexibleLayoutWrapper", HtmlControlsNamespaceName),
            XName.Get("HtmlFrontPanel", HtmlControlsNamespaceName),
            XName.Get("HtmlGauge", HtmlControlsNamespaceName),
            XName.Get("HtmlGraphTools", HtmlControlsNamespaceName),
            XName.Get("HtmlHyperlinkControl", HtmlControlsNamespaceName),
            XName.Get("HtmlIntensityGraph", HtmlControlsNamespaceName),
            XName.Get("HtmlLabel", HtmlControlsNamespaceName),
            XName.Get("HtmlLayoutPanel", HtmlControlsNamespaceName),
            XName.Get("HtmlListBox", HtmlControlsNamespaceName),
            XName.Get("HtmlLVLinearProgressBar", HtmlControlsNamespaceName),
            XName.Get("HtmlLVRadialProgressBar", HtmlControlsNamespaceName),
            XName.Get("HtmlNumericText", HtmlControlsNamespaceName),
            XName.Get("HtmlOpaqueRefnum", HtmlControlsNamespaceName),
            XName.Get("HtmlPathSelector", HtmlControlsNamespaceName),
            XName.Get("HtmlPlot", HtmlControlsNamespaceName),
            XName.Get("HtmlPlotLegend", HtmlControlsNamespaceName),
            XName.Get("HtmlPlotRenderer", HtmlControlsNamespaceName),
            XName.Get("HtmlRadioButtonGroup", HtmlControlsNamespaceName),
            XName.Get("HtmlRingSelector", HtmlControlsNamespaceName),
            XName.Get("HtmlScaleLegend", HtmlControlsNamespaceName),
            XName.Get("HtmlSlider", HtmlControlsNamespaceName),
            XName.Get("HtmlStringControl", HtmlControlsNamespaceName),
            XName.Get("HtmlTabControl", HtmlControlsNamespaceName),
            XName.Get("HtmlTabItem", HtmlControlsNamespaceName),
            XName.Get("HtmlTank", HtmlControlsNamespaceName),
            XName.Get("HtmlText", HtmlControlsNamespaceName),
            XName.Get("HtmlTimeStampTextBox", HtmlControlsNamespaceName),
            XName.Get("HtmlUrlImage", HtmlControlsNamespaceName),
        };

        /// <summary>
        /// Version and date go straight to the base mutation unchanged.
        /// </summary>
        public MoveExtrasToHtmlBehaviorMutation(string version, DateTime dateAdded)
            : base(version, dateAdded)
        {
        }

        /// <summary>
        /// Finds the front panel, loops through it's descendants and any that are
        /// in the control list are checked for extras. Also loops through any unplaced controls.
        /// </summary>
        public override bool MutateForward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces)
        {
            // Always null, so no namespaces are ever declared as added, even though HtmlBehavior
            // elements may be created.
            addedNamespaces = null;
            bool changed = false;
            // Only the first front panel in document order is processed. If there is none, the
            // method returns false without looking at unplaced items.
            XElement frontPanelElement = rootElement.Descendants(XName.Get("HtmlFrontPanel", HtmlVIParsableNamespaceName)).FirstOrDefault();
            if (frontPanelElement != null)
            {
                if (UpdateDescendants(frontPanelElement, _controlsToUpdate))
                    changed = true;

                // The search runs from the document root, not from inside the front panel, so
                // unplaced items kept outside the panel are still found.
                XElement unplacedItemsElement = rootElement.Descendants(XName.Get("FrontPanelUnplacedItems", VIParsableNamespaceName)).FirstOrDefault();
                if (unplacedItemsElement != null)
                {
                    if (UpdateDescendants(unplacedItemsElement, _controlsToUpdate))
                        changed = true;
                }
            }
            return changed;
        }

        /// <summary>
        /// Walks the whole subtree including the root and returns true when at least one Extras
        /// attribute was removed.
        /// </summary>
        private bool UpdateDescendants(XElement rootElement, HashSet<XName> controlsToUpdate)
        {
            // The descendants are copied with ToList so that adding HtmlBehavior children during
            // the loop does not disturb the enumeration.
            bool changed = false;
            // loop through all descendants and check if any of the elements are in the list of controls to update extras on
            // this also checks the root element itself
            foreach (XElement control in rootElement.DescendantsAndSelf().ToList())
            {
                // Elements whose names are not in the set keep any Extras attribute they have.
                if (controlsToUpdate.Contains(control.Name))
                {
                    // Only an Extras attribute with no namespace is matched.
                    XAttribute extrasAttribute = control.Attribute(XName.Get("Extras", string.Empty));
                    if (extrasAttribute != null)
                    {
                        // remove the extras attribute
                        extrasAttribute.Remove();
                        // The change is recorded even if parsing later yields no pairs, so
                        // removing the attribute alone counts as a mutation. The removed attribute
                        // keeps its value, so GetExtras can still read it.
                        changed = true;

                        // read the extras and convert them to the right format
                        Dictionary<string, string> extras = GetExtras(extrasAttribute);

                        // write the extras to the html behavior property element
                        MoveExtrasToHtmlBehaviorElement(extras, control);
                    }
                }
            }
            return changed;
        }

        // some text manipulation to convert the text after the brackets to a dictionary
        private Dictionary<string, string> GetExtras(XAttribute extrasAttribute)
        {
            // An empty dictionary comes back when there is nothing to parse, and the caller then
            // writes nothing.
            Dictionary<string, string> result = new Dictionary<string, string>();
            if (extrasAttribute?.Value != null)
            {
                // If there is no ']', IndexOf returns -1 and Substring(0) keeps the whole string.
                // For example, "[t]'a'='1','class'='b c'" leaves "'a'='1','class'='b c'".
                int endOfTag = extrasAttribute.Value.IndexOf(']');
                string extraValues = extrasAttribute.Value.Substring(endOfTag + 1);
                if (extraValues.Length > 0)
                {
                    // Pairs are split on every comma, so a value containing a comma is broken into
                    // pieces.
                    string[] extraValueList = extraValues.Split(',');
                    foreach (string extraValue in extraValueList)
                    {
                        string[] keyValuePair = extraValue.Split('=');
                        // Any piece that does not split into exactly one key and one value, such
                        // as one with no '=' or more than one, is silently skipped.
                        if (keyValuePair.Length == 2)
                        {
                            string key = keyValuePair[0];
                            string value = keyValuePair[1];
                            // One character is removed from each end of the key and the value. For
                            // example, "'a'" becomes "a" and "'1'" becomes "1", while "''" becomes
                            // an empty string. Parts shorter than two characters are skipped.
                            if (key.Length >= 2 && value.Length >= 2)
                            {
                                key = key.Substring(1, key.Length - 2);
                                value = value.Substring(1, value.Length - 2);
                                // Dictionary.Add throws if the same key appears twice in one
                                // Extras value.
                                result.Add(key, value);
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// See if an html behavior element already exists  -- it might if the user inserted some lines before the extras
        /// Either add it to the top of the control or return the existing element
        /// </summary>
        private XElement GetOrCreateHtmlBehaviorElement(XElement controlElement)
        {
            // Only direct children of the control are searched; an HtmlBehavior element deeper in
            // the tree is not reused.
            XName htmlBehaviorElementName = XName.Get("HtmlBehavior", HtmlBehaviorNamespaceName);
            XElement htmlBehaviorElement = controlElement.Elements()
                                    .Where(element => element.Name == htmlBehaviorElementName)
                                    .FirstOrDefault();
            if (htmlBehaviorElement == null)
            {
                htmlBehaviorElement = new XElement(htmlBehaviorElementName);
                // A newly created HtmlBehavior element is inserted as the first child of the
                // control.
                controlElement.AddFirst(htmlBehaviorElement);
            }
            return htmlBehaviorElement;
        }

        /// <summary>
        /// Does nothing for an empty dictionary, so controls whose Extras held no valid pairs get
        /// no HtmlBehavior element.
        /// </summary>
        private void MoveExtrasToHtmlBehaviorElement(Dictionary<string, string> extras, XElement controlElement)
        {
            // only create an html behavior element if the control has some extra properties to write out
            if (extras.Any())
            {
                XElement htmlBehaviorElement = GetOrCreateHtmlBehaviorElement(controlElement);
                // This container is always appended at the end, even when the only extra is class,
                // so it can be left empty.
                XElement elementAttributes = new XElement(XName.Get("p.ElementAttributes", HtmlBehaviorNamespaceName));

                foreach (KeyValuePair<string, string> extra in extras)
                {
                    // the class attribute goes on the HtmlBehavior element
                    // other extras go inside an p.ElementAttributes element
                    if (string.Compare(extra.Key, "class", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        // The key is compared without regard to case, so "Class" also lands here.
                        // Spaces in the value become commas, so "b c" is stored as "b,c".
                        htmlBehaviorElement.Add(new XAttribute(XName.Get("ClassAttributes"),
                                                               extra.Value.Replace(' ', ','))); // replace spaces with commas
                    }
                    else
                    {
                        // Each other pair becomes an Attribute element with Name and Value
                        // attributes, added in the dictionary's enumeration order.
                        XElement attribute = new XElement(XName.Get("Attribute", HtmlBehaviorNamespaceName));
                        attribute.Add(new XAttribute(XName.Get("Name"), extra.Key));
                        attribute.Add(new XAttribute(XName.Get("Value"), extra.Value));
                        elementAttributes.Add(attribute);
                    }
                }
                // When an existing HtmlBehavior element is reused, this container is added after
                // its current children.
                htmlBehaviorElement.Add(elementAttributes);
            }
        }
    }
}
