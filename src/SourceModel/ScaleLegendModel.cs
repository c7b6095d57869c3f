using System;
using System.Collections.Generic;
using System.Xml.Linq;
using NationalInstruments.Core;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Model for the ScaleLegendControl. The ScaleLegendControl is responsible
    /// for displaying and simple interaction with a single scale. It is meant
    /// to complement the ScaleRangeDialog which provides editing capabilities
    /// on that scale.
    /// </summary>
    public class ScaleLegendModel : GraphLegendModel, IScaleLegendModel, IHtmlGeneratorProvider
    {
        /// <summary>
        /// Name of the scale legend.
        /// </summary>
        public const string ScaleLegendName = "ScaleLegend";

        /// <summary>
        /// Constructor for parser, scripting, and testing.
        /// </summary>
        protected ScaleLegendModel()
        {
        }

        /// <summary>
        /// Registers type-specific defaults: a 160 minimum width on HTML panels and a 50 minimum
        /// height. Other legend types keep their own defaults.
        /// </summary>
        static ScaleLegendModel()
        {
            VisualModel.MinWidthSymbol.OverrideHtmlDefaultValue<ScaleLegendModel>((float)160);

            VisualModel.MinHeightSymbol.OverrideMetadata(
                new SerializablePropertySymbolMetadata((float)50), typeof(ScaleLegendModel));
        }

        /// <inheritdoc/>
        public override XName XmlElementName => XName.Get(ScaleLegendName, NamespaceConstants.Controls_NamespaceURI);

        /// <summary>
        /// Factory method for the scale legend control using the create info passed
        /// in. This factory method is required for xml persistence.
        /// </summary>
        /// <param name="info">The create info.</param>
        /// <returns>Returns the scale legend model.</returns>
        [XmlParserFactoryMethod(ScaleLegendName, NamespaceConstants.Controls_NamespaceURI)]
        public static ScaleLegendModel Create(IElementCreateInfo info)
        {
            var result = new ScaleLegendModel();
            result.Initialize(info);
            return result;
        }

        /// <summary>
        /// Sets or gets the height of the legend.
        /// </summary>
        public override float Height
        {
            get => base.Height;

            // Every assigned height passes through UpdateHeight. The stored value is a whole
            // number of item rows plus the border, and is capped by AxisCount.
            set => base.Height = UpdateHeight(value, ItemHeight, AxisCount);
        }

        /// <summary>
        /// Gets the number of axes/scales that this legend is connected to. For legacy reasons this
        /// takes the minimum number of scales/axes on a scale legend into account.
        /// </summary>
        public int AxisCount
        {
            get
            {
                // For a cartesian graph this is the larger of its axis count and the graph's
                // minimum number of scales. With no graph at all it falls back to 2.
                if (Graph is ICartesianGraphModel cartesianGraph)
                {
                    return Math.Max(cartesianGraph.Axes.Count, Graph.MinimumNumberOfScales);
                }
                else
                {
                    return Graph?.MinimumNumberOfScales ?? 2;
                }
            }
        }

        /// <inheritdoc/>
        public override bool IsSet(PropertySymbol symbol)
        {
            // On an HTML panel the width always counts as set, so the inferred width is used
            // rather than one taken from the graph.
            if (symbol.Name == VisualModel.WidthSymbol.Name && IsOnHtmlPanel())
            {
                // The width isn't dependent on the width of the Graph. Always use the
                // inferred value.
                return true;
            }
            return base.IsSet(symbol);
        }

        /// <inheritdoc/>
        protected override float CalculateMinimumHeight()
        {
            // Example: with item height 20, two minimum scales and a border of 4, this gives 44.
            return (float)(ItemHeight * (Graph?.MinimumNumberOfScales ?? 2) + LegendBorderHeight);
        }

        /// <inheritdoc/>
        protected override TransactionHints TransactionHintsForSymbol(PropertySymbol identifier, object newValue)
        {
            // Resizing the legend yields only visual transaction hints.
            if (identifier.Name == VisualModel.HeightSymbol.Name || identifier.Name == VisualModel.WidthSymbol.Name)
            {
                return TransactionHints.Visual;
            }

            return base.TransactionHintsForSymbol(identifier, newValue);
        }

        #region Height

        /// <summary>
        ///     Updates the height if it doesn't adhere to the legend size constraints.
        /// </summary>
        /// <param name="newHeight">The new height.</param>
        /// <param name="itemHeight">The individual scale height.</param>
        /// <param name="axisCount">The number of axes / scales attached to the legend.</param>
        /// <returns>Returns the updated height.</returns>
        private float UpdateHeight(double newHeight, double itemHeight, int axisCount)
        {
            // The snap is taken from the current Height, not the requested one. Later steps move
            // in whole itemHeight steps from that snapped value.
            var height = (float)newHeight;
            var snappedHeight = GetSnappedHeight(Height, (float)itemHeight, (float)LegendBorderHeight, 0);
            // With a non-positive item height the requested value is returned unchanged, apart
            // from the float cast.
            if (itemHeight > 0)
            {
                // When shrinking, the result rounds up to the nearest step at or above the
                // request, never below one item. Example: snapped 84, item 20, request 50 gives 84
                // - 40 + 20 = 64. A request of 64 stays 64.
                if (height <= snappedHeight)
                {
                    height = Math.Max(snappedHeight -
                        (float)(Math.Ceiling((snappedHeight - height + 1) / (float)itemHeight) * itemHeight)
                        + (float)itemHeight, (float)itemHeight);
                }
                else
                {
                    // When growing, the result rounds up to the next step above the request.
                    // Example: snapped 84, item 20, request 90 gives 104.
                    var tempHeight = snappedHeight + (float)(Math.Ceiling((height - snappedHeight) / (float)itemHeight)*itemHeight);
                    var axisHeight = (float)(axisCount * itemHeight) + (float)LegendBorderHeight;
                    // The result is capped at one row per axis plus the border. Example: 3 axes,
                    // item 20, border 4 caps 104 at 64.
                    height = tempHeight > axisHeight ? axisHeight : tempHeight;
                }
            }

            return height;
        }
        #endregion

        protected override IDocumentation CreateDocumentation()
        {
            var documentation = new Documentation(base.CreateDocumentation())
            {
                Name = LocalizedStrings.ScaleLegendModel_Name,
            };
            return documentation;
        }

        /// <inheritdoc/>
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator => new ScaleLegendHtmlGenerator();

        /// <inheritdoc/>
        public override XamlGenerationHelper XamlGenerationHelper => new ScaleLegendXamlHelper(GetControlType(), GraphFollowerModel.GraphSymbol, null);

        /// <inheritdoc/>
        public override IEnumerable<PartInformation> ControlDesignParts => new PartInformation[]
        {
            new PartInformation(CommonRenderProperties.BackgroundImageProperty, LocalizedStrings.CommonRenderProperties_BackgroundImageName),
            new PartInformation(GraphRenderProperties.ScaleLegendAutoScaleImageProperty, LocalizedStrings.GraphRenderProperties_ScaleLegendAutoScaleImagName),
            new PartInformation(GraphRenderProperties.ScaleLegendLockAutoScaleImageProperty, LocalizedStrings.GraphRenderProperties_ScaleLegendLockAutoScaleImageName),
            new PartInformation(GraphRenderProperties.ScaleLegendUnlockAutoScaleImageProperty, LocalizedStrings.GraphRenderProperties_ScaleLegendUnlockAutoScaleImageName)
        };

        private static System.Type GetControlType()
        {
            return typeof(ScaleLegend);
        }

        /// <summary>
        /// Html generator for the scale legend.
        /// </summary>
        protected class ScaleLegendHtmlGenerator : GraphFollowerModel.GraphFollowerHtmlGenerator
        {
            /// <inheritdoc/>
            public override string JsonModelKind => "niScaleLegend";

            /// <inheritdoc/>
            public override string HtmlElementName => "ni-scale-legend";
        }

        /// <summary>
        /// Xaml helper for the scale legend.
        /// </summary>
        private sealed class ScaleLegendXamlHelper : GraphFollowerModel.GraphFollowerXamlHelper
        {
            public ScaleLegendXamlHelper(System.Type controlType, PropertySymbol graphProperty, string graphPropertyBindingPath)
                : base(controlType, graphProperty, graphPropertyBindingPath)
            {
            }

            /// <inheritdoc/>
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                base.GenerateAdditionalData(model, uiElement, context);
                // Attaches the scale legend context menu and turns off hit testing on labels in
                // the generated XAML.
                uiElement.AttributePropertyValues.Add(new NameWithNamespace("ScaleLegendCommandHost.AttachContextMenu", "http://schemas.ni.com/controls/2009/xaml/presentation"), true);
                var labelHitTestName = new NameWithNamespace("IsLabelHitTestVisible", string.Empty);
                uiElement.AttributePropertyValues.Add(labelHitTestName, false);
            }
        }
    }
}
