/*
 * Generates XAML for a graph by extending the panel-control helper at several points. Graph
 * properties are mapped to attached-property names, and the two plot-area brushes are written as
 * element values. Cursor and plot-renderer components are routed into their own collections
 * instead of the base handling. GenerateAdditionalData adds bindings from the graph to its runtime
 * manager, followers and panel label, plus fixed configuration attributes. It then calls an
 * overridable hook for scales and plots, adds value-type proxy descriptors and calls the base
 * last.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Core;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Editor;
using NationalInstruments.PanelCommon.Common;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.Restricted.Controls.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.Controls.SourceModel.Internal;

namespace NationalInstruments.Controls.SourceModel
{
    public abstract partial class GraphBaseModel
    {
        /// <summary>
        /// This helper is used for Generating XAML.
        /// </summary>
        protected abstract class GraphBaseXamlHelper : PanelControlXamlGenerationHelper
        {
            /// <summary>
            /// Gets the sub-items of this element.
            /// </summary>
            /// <value>The children.</value>
            protected ICollection<TypelessXamlElement> Children { get; } = new List<TypelessXamlElement>();

            /// <summary>
            /// Collects the XAML generated for PlotRendererModel components, kept apart from
            /// Children so that renderers land under "DefaultPlotRenderers" rather than "Children".
            /// </summary>
            private readonly ICollection<TypelessXamlElement> _renderers = new List<TypelessXamlElement>();

            ///<inheritdoc/>
            public override bool HasSkins => false;

            /// <inheritdoc />
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                // DataSource keeps the default attribute name. IsAntiAliased and
                // MetadataAlwaysOverridesPlotNames map to GraphConfiguration attached properties
                // in the primitives namespace. Every other symbol goes to the base helper.
                switch (propertyName.Name)
                {
                    case GraphBaseModel.DataSourceName:
                        return DefaultAttributeName(propertyName);
                    case GraphBaseModel.IsAntiAliasedName:
                        return GraphConfiguration.IsAntiAliasedProperty.GetAttachedPropertyNameWithNamespace(
                            "http://schemas.ni.com/controls/2009/xaml/presentation/primitives");
                    case GraphBaseModel.MetadataAlwaysOverridesPlotNamesName:
                        return GraphConfiguration.MetadataAlwaysOverridesPlotLabelsProperty.GetAttachedPropertyNameWithNamespace(
                            "http://schemas.ni.com/controls/2009/xaml/presentation/primitives");
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }

            /// <inheritdoc />
            public override void VisitComponent(UIModel model, UIModel component, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // Cursor components get their own generated XAML, added under "Children".
                // Components that are neither cursors nor renderers fall through to the base
                // visit.
                if (component is CursorModel)
                {
                    var child = XamlGenerationHelper.GenerateXamlForModel(component, context);
                    uiElement.AddSimpleComponent(child, "Children", Children);
                }
                else if (component is PlotRendererModel)
                {
                    // Each renderer is generated on its own and added through _renderers under
                    // "DefaultPlotRenderers".
                    var child = XamlGenerationHelper.GenerateXamlForModel(component, context);
                    uiElement.AddSimpleComponent(child, "DefaultPlotRenderers", _renderers);
                }
                else
                {
                    base.VisitComponent(model, component, uiElement, context);
                }
            }

            /// <inheritdoc />
            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol,
                PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                var graphModel = (GraphBaseModel)model;
                // This name uses the element's own namespace and is only consumed by the two brush
                // cases below.
                var attributeName = new NameWithNamespace(propertySymbol.Name, uiElement.ParsedType.Namespace);

                switch (propertySymbol.Name)
                {
                    // Brush values are read from the model's typed properties rather than from
                    // propertyValue. They become element values instead of attributes because a
                    // brush may be a gradient element.
                    case "PlotAreaBackground":
                        GenerateBrushXaml(uiElement, attributeName, graphModel.PlotAreaBackground);
                        break;
                    case "PlotAreaBorderBrush":
                        GenerateBrushXaml(uiElement, attributeName, graphModel.PlotAreaBorderBrush);
                        break;
                    default:
                        base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                        break;
                }
            }

            /// <seealso cref="PanelControlXamlGenerationHelper.GenerateAdditionalData"/>
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // When we generate XAML for a design model for control authoring or
                //  for dynamic UI, we always want to bind the graph so that the PlotRenderer
                //  can generate dummy data for us.
                var dynamicBinding = new MarkupExtension
                {
                    Name = new NameWithNamespace("Binding", "http://schemas.microsoft.com/winfx/2006/xaml/presentation")
                };
                // The Binding's ElementName is the graph's own computed element name. Assigning it
                // to the runtime manager's Graph attached property makes the element refer to
                // itself.
                dynamicBinding.Properties.Add(new NameWithNamespace("ElementName", string.Empty), context.ComputeElementName(model));
                uiElement.AttributePropertyValues.Add(LVRuntimeGraphManager.GraphProperty.GetAttachedPropertyNameWithNamespace(
                    "http://schemas.ni.com/controls/2009/xaml/presentation"), dynamicBinding);

                // We want the context menu to always appear
                uiElement.AttributePropertyValues.Add(GraphContextMenuManager.AttachContextMenuProperty.GetAttachedPropertyNameWithNamespace(
                    "http://schemas.ni.com/controls/2009/xaml/presentation"), true);
                // Later steps require the model to be a GraphBaseModel; any other type throws
                // InvalidCastException.
                var graphModel = (GraphBaseModel)model;
                
                // Attach some followers to the graph control. This sounds odd, but this is the only way to enable some follower handling
                AttachSlaveControl<CursorLegendModel>(GraphContextMenuManager.CursorLegendProperty, graphModel, uiElement, context);
                // Each follower type is bound only if FollowerControls holds one, so graphs
                // without a legend or tools get no attribute for it.
                AttachSlaveControl<PlotLegendModel>(GraphContextMenuManager.PlotLegendProperty, graphModel, uiElement, context);
                AttachSlaveControl<ScaleLegendModel>(GraphContextMenuManager.ScaleLegendProperty, graphModel, uiElement, context);
                AttachSlaveControl<GraphToolsModel>(GraphContextMenuManager.GraphToolsProperty, graphModel, uiElement, context);
                // The panel label is bound the same way, and only when it is a UIModel.
                AttachPanelLabel(GraphContextMenuManager.LabelProperty, graphModel, uiElement, context);

                //This is fairly setting in Design since it only effects simple data type runtime.
                //Update callbacks live in Design.
                uiElement.AttributePropertyValues.Add(new NameWithNamespace("GraphConfiguration.ProcessAllAsynchronousUpdates",
                    "http://schemas.ni.com/controls/2009/xaml/presentation/primitives"), false);

                //This is currently relevant in dynamic UI applications where the backend
                //update callback should not be setting the auto scale state.
                uiElement.AttributePropertyValues.Add(new NameWithNamespace("GraphConfiguration.SuppressAutoScalingOnLoad",
                    "http://schemas.ni.com/controls/2009/xaml/presentation/primitives"), true);

                // Only for Harness generation, and only if the element has no Name yet, it
                // receives the same computed name used by the self-binding above.
                if (!uiElement.HasNamedAttribute("Name") && context.Hints == XamlGeneratingHints.Harness)
                    uiElement.AttributePropertyValues.Add(new NameWithNamespace("Name", "http://schemas.microsoft.com/winfx/2006/xaml"),
                        context.ComputeElementName(model));

                // A hook for derived graphs, empty by default. It runs after the fixed attributes
                // and before the proxy descriptors and the base call.
                GenerateActiveGraphElementProperties(graphModel, uiElement);

                // The DataSource type comes from the model's property type describer, with an
                // empty string as the first argument. It drives the proxy descriptors for the
                // value property.
                var dataType = graphModel.GetPropertyTypeDescriber().GetNITypeOfProperty(string.Empty,
                    GraphBaseModel.DataSourceName);

                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptorsOfValueProperty(
                    uiElement, context, dataType);

                // The part-visibility menu items are hidden only when the options service exists
                // and IsGeneratingForDynamicControl is true. A missing service fails the pattern
                // and leaves the items shown.
                var dynamicOptions = context.QueryService<DynamicControlGenerationOptions>().FirstOrDefault();
                if (dynamicOptions is { IsGeneratingForDynamicControl: true })
                {
                    uiElement.AttributePropertyValues.Add(
                        new NameWithNamespace("GraphContextMenuManager.ShowPartVisibilityContextMenuItems",
                            "http://schemas.ni.com/controls/2009/xaml/presentation"),
                        false);
                }

                // The base helper runs last, after every graph-specific attribute has been added.
                base.GenerateAdditionalData(model, uiElement, context);
            }
            
            /// <summary>
            /// Generate properties for active elements (scales and plots).
            /// </summary>
            protected virtual void GenerateActiveGraphElementProperties(GraphBaseModel model, TypelessXamlElement xaml)
            { }
            #region Helper Methods

            private static void AttachSlaveControl<T>(DependencyProperty attachedProperty, GraphBaseModel graphModel, TypelessXamlElement xaml,
                XamlGenerationContext context)
                where T : GraphFollowerModel
            {
                // Only the first follower of type T is bound. With none present, nothing is added.
                var legendModel = graphModel.FollowerControls.OfType<T>().FirstOrDefault();
                if (legendModel != null)
                {
                    var legendBinding = new MarkupExtension
                    {
                        Name = new NameWithNamespace("Binding", "http://schemas.microsoft.com/winfx/2006/xaml/presentation")
                    };
                    legendBinding.Properties.Add(new NameWithNamespace("ElementName", string.Empty),
                        context.ComputeElementName(legendModel));
                    // The binding targets the follower by its computed element name, so the
                    // follower must be named with that same name in the generated XAML.
                    xaml.AttributePropertyValues.Add(attachedProperty.GetAttachedPropertyNameWithNamespace(
                        "http://schemas.ni.com/controls/2009/xaml/presentation"), legendBinding);
                }
            }

            private static void AttachPanelLabel(DependencyProperty attachedProperty, GraphBaseModel graphModel, TypelessXamlElement xaml,
                XamlGenerationContext context)
            {
                // The "as" cast turns a label that is not a UIModel into null, which skips the
                // binding.
                var label = graphModel.ToPanelControl().Label as UIModel;
                if (label != null)
                {
                    var labelBinding = new MarkupExtension
                    {
                        Name = new NameWithNamespace("Binding", "http://schemas.microsoft.com/winfx/2006/xaml/presentation")
                    };
                    labelBinding.Properties.Add(new NameWithNamespace("ElementName", string.Empty), context.ComputeElementName(label));
                    xaml.AttributePropertyValues.Add(attachedProperty
                            .GetAttachedPropertyNameWithNamespace("http://schemas.ni.com/controls/2009/xaml/presentation"), labelBinding);
                }
            }

            private static bool DoesTypeRequireMarshaling(NIType typeToCheck)
            {
                return typeToCheck.DoesSingleTypeRequireMarshaling() ||
                       (typeToCheck.IsArray() && typeToCheck.GetElementTypeUsingEphemeral().DoesSingleTypeRequireMarshaling());
            }

            private void GenerateBrushXaml(TypelessXamlElement uiElement, NameWithNamespace attributeName, SMBrush brushValue)
            {
                // Gradient brushes become a generated gradient element. Solid brushes become a
                // SolidColorBrush element with a Color attribute. Any other brush kind, or null,
                // adds nothing, so that property is simply absent from the XAML.
                if (brushValue is ISMGradientBrush gradientBrush)
                {
                    var gradient = ValueExpression.GenerateISMGradientBrush(gradientBrush);

                    uiElement.ElementPropertyValues.Add(attributeName, gradient);
                }
                else if (brushValue is SMSolidColorBrush colorBrush)
                {
                    var solidBrush = XamlGenerationHelper.CreateTypelessElementForType(typeof(SolidColorBrush));
                    // The model color is converted explicitly to a media Color before it is stored
                    // as the attribute value.
                    solidBrush.AttributePropertyValues.Add(new NameWithNamespace("Color", solidBrush.ParsedType.Namespace),
                        (Color)colorBrush.Color);
                    uiElement.ElementPropertyValues.Add(attributeName, solidBrush);
                }
            }

            #endregion
        }
    }
}
