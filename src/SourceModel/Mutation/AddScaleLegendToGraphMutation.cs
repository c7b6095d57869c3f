using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Restricted;

namespace NationalInstruments.Controls.SourceModel.Mutation
{
    ///<summary>
    /// This mutation will take a graph in the version specified in the constructor and convert it to the new form.
    /// This is specifically provided because the standard serialization mutation calculates the location of the
    /// mutation based solely on the date provided in the constructor.  Since the other things in the BigRel have
    /// already been tagged this creates a problem because it won't actually find the stuff to be mutated.
    ///</summary>
    internal sealed class AddScaleLegendToGraphMutation : IXmlMutation
    {
        private const int ScaleLegendHeight = 50;
        /// <summary>
        /// Only forward mutation is supported, and MutateBackward always throws.
        /// </summary>
        private static readonly MutationAttributes _mutationAttributes = MutationAttributes.Forward;

        // Graph, Chart, and XYGraph no longer exist as types, so we need to hard code the localName.
        private static readonly string ParsableNamespaceName = "http://www.ni.com/Controls.LabVIEW.Design";

        /// <summary>
        /// Elements are matched by namespace and local name only, so the graph model types are not
        /// needed here.
        /// </summary>
        private static readonly XName[] _graphs =
        {
            XName.Get("Graph", ParsableNamespaceName),
            XName.Get("Chart", ParsableNamespaceName),
            XName.Get("PolarGraph", ParsableNamespaceName),
            XName.Get("IntensityGraph", ParsableNamespaceName),
        };

        ///<summary> The constructor for this mutation. </summary>
        ///<param name="version">The version this mutation upgrades</param>
        ///<param name="dateAdded">The date that this mutation was added to the code base</param>
        public AddScaleLegendToGraphMutation(Version version, DateTime dateAdded)
        {
            Version = version;
            DateAdded = dateAdded;
            Attributes = _mutationAttributes;
        }

        /// <summary> Returns the mutation attributes for the mutation. </summary>
        public MutationAttributes Attributes
        {
            get;
            private set;
        }

        /// <summary> Returns the version that this mutation upgrades </summary>
        public Version Version
        {
            get;
            private set;
        }

        /// <summary> Returns the date that this mutation was added to the code base. </summary>
        public DateTime DateAdded
        {
            get;
            private set;
        }

        ///<summary>Mutates an older model into the latest model. </summary>
        ///<returns>True if the XML was modified. </returns>
        public bool MutateForward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces)
        {
            addedNamespaces = null;
            bool modified = false;

            XName mergeItemXmlName = XName.Get("MergeItem", "http://www.ni.com/PlatformFramework");
            foreach (XName name in _graphs)
            {
                // The elements added below are ScaleLegend or MergeItem, so they never match a
                // graph name in this loop.
                foreach (XElement graphElement in rootElement.Descendants(name))
                {
                    XAttribute idAttribute = graphElement.Attribute(XName.Get("Id"));
                    XElement parent = graphElement.Parent;
                    if (parent.Name.Equals(mergeItemXmlName))
                    {
                        // The graphs are inside of merge items, we need to create a new merge item for the scale legend and put all of the attributes
                        // from the corresponding graph merge item.  This is a very funky mutation since the scale legend must be a child of the graph
                        // but the model uses merge items to share the xml element representation of the models.  Therefore the model does some trickery
                        // to make it work.
                        var scaleLegendMergeItem = new XElement(mergeItemXmlName);
                        // The new merge item copies every attribute of the graph's merge item, so
                        // both resolve to the same shared model.
                        parent.Attributes().SafeForEach(attr =>
                                                            {
                                                                scaleLegendMergeItem.SetAttributeValue(attr.Name, attr.Value);
                                                            });
                        XElement scaleLegend = CreateScaleLegend(graphElement, idAttribute);
                        scaleLegendMergeItem.Add(scaleLegend);
                        parent.AddAfterSelf(scaleLegendMergeItem);
                        modified = true;
                    }
                    else
                    {
                        // Graph references are stored as "[UIModel]" followed by the id, and
                        // splitting on ']' keeps the id. For example, "[UIModel]42" gives "42". A
                        // legend with no Graph attribute, or a value with no ']', throws here.
                        XElement scaleLegend = rootElement.Descendants(XName.Get("ScaleLegend", ParsableNamespaceName)).FirstOrDefault(sL =>
                                                                                                                           sL.Attribute(XName.Get("Graph")).Value.Split(']')[1] == idAttribute.Value);
                        if (scaleLegend == null)
                        {
                            XElement newScaleLegend = CreateScaleLegend(graphElement, idAttribute);
                            graphElement.AddAfterSelf(newScaleLegend);
                            modified = true;
                        }
                        else
                        {
                            // The group exists and we need to get rid of the corresponding old width element if one exists
                            // just make sure it isn't there.
                            IEnumerable<XAttribute> attributesToKeep = scaleLegend.Attributes().Where(attr => attr.Name.LocalName != XName.Get("Width").LocalName);
                            // An existing legend keeps all of its attributes except Width. The
                            // height is taken from Height and MinHeight instead.
                            scaleLegend.ReplaceAttributes(attributesToKeep);
                        }
                    }
                }
            }
            return modified;
        }

        private static XElement CreateScaleLegend(XElement graphElement, XAttribute idAttribute)
        {
            var scaleLegend = new XElement(XName.Get("ScaleLegend", ParsableNamespaceName));
            // This is the same "[UIModel]" prefix that the lookup in MutateForward removes.
            scaleLegend.SetAttributeValue(XName.Get("Graph"), "[UIModel]" + idAttribute.Value);

            double graphLeft = GetXmlFieldAsDouble(graphElement, "Left");
            double graphTop = GetXmlFieldAsDouble(graphElement, "Top");
            double graphWidth = GetXmlFieldAsDouble(graphElement, "Width");
            double graphHeight = GetXmlFieldAsDouble(graphElement, "Height");

            // The legend sits against the right edge of the graph with its bottom aligned to the
            // graph's bottom. For example, Left 100, Width 300, Top 20 and Height 200 give a
            // legend Left of 400 and Top of 170.
            double scaleLegendLeft = graphLeft + graphWidth;
            double scaleLegendTop = graphTop + graphHeight - ScaleLegendHeight;

            scaleLegend.SetAttributeValue(XName.Get("Left"), "[float]" + scaleLegendLeft.ToString(CultureInfo.InvariantCulture));
            scaleLegend.SetAttributeValue(XName.Get("Top"), "[float]" + scaleLegendTop.ToString(CultureInfo.InvariantCulture));
            // No Width is written, and the legend starts hidden.
            scaleLegend.SetAttributeValue(XName.Get("Height"), "[float]" + ScaleLegendHeight);
            scaleLegend.SetAttributeValue(XName.Get("MinHeight"), "[float]" + ScaleLegendHeight);
            scaleLegend.SetAttributeValue(XName.Get("Visible"), "[bool]False");

            return scaleLegend;
        }

        private static double GetXmlFieldAsDouble(XElement element, string field)
        {
            XAttribute attribute = element.Attribute(XName.Get(field));
            if (attribute != null)
            {
                // Values are stored as "[type]value", for example "[float]12.5", which parses as
                // 12.5. A missing attribute counts as 0, so a graph without Left or Width places
                // the legend at its other edges.
                return double.Parse(attribute.Value.Split(']')[1], CultureInfo.InvariantCulture);
            }
            return 0.0d;
        }

        ///<summary>Mutates the latest into an older model. </summary>
        ///<returns>Never returns; this mutation cannot be reversed. </returns>
        public bool MutateBackward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces)
        {
            // Removing the legend is never needed, so calling this is always an error.
            throw new InvalidOperationException("No need to remove the scale legend");
        }
    }
}
