/*
 * Writes a graph's data source and its type into the HTML and JSON property generators, and hands
 * every other property to the base generator. In HTML the two properties become separate
 * attributes, each written from its own current value. In JSON a change to either property writes
 * both the serialized value and its type. The changed property's new value is paired with the
 * model's current value for the other one, so value and type are always emitted together.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    public abstract partial class GraphBaseModel
    {
        /// <summary>
        /// Base implementation for XHTML generation for the simple Graph control.
        /// </summary>
        protected abstract class GraphBaseHtmlGenerator : PanelControlHtmlGenerator
        {
            /// <inheritdoc />
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                // "ni-type" and "value" are added to the base reserved names because this
                // generator writes those two attributes itself.
                return base.GetReservedHtmlAttributeNames(model)
                    .Concat(new string[] { "ni-type", "value" });
            }

            /// <inheritdoc />
            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression,
                HtmlPropertyGenerationContext context)
            {
                // The cast requires the context's control model to be a GraphBaseModel. Any other
                // model type throws InvalidCastException.
                var graphModel = (GraphBaseModel)context.ControlModel;
                switch (propertyName)
                {
                    case GraphBaseModel.DataSourceName:
                        context.AttributeName = "value";
                        // The graph-specific serializer receives the model and symbol as well as
                        // the raw value, not just the value.
                        context.AttributeValue = ControlsJsonDataTypeSerializer.SerializeGraphValue(
                            graphModel, context.PropertySymbol, propertyExpression.CurrentValue);
                        return true;
                    case GraphBaseModel.DataSourceTypeName:
                        context.AttributeName = "ni-type";
                        // The current value is cast to NIType, so a DataSourceType expression
                        // whose value is not an NIType throws here.
                        context.AttributeValue = JsonDataTypeSerializer.SerializeNIType((NIType) propertyExpression.CurrentValue);
                        return true;
                }
                return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
            }
            
            /// <inheritdoc />
            protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
            {
                var graphModel = (GraphBaseModel)context.ControlModel;
                switch (propertyName)
                {
                    case GraphBaseModel.DataSourceName:
                        // When DataSource changes, its new value is paired with the model's
                        // existing DataSourceType.
                        UpdateDataSourceAndDataSourceType(graphModel, propertyExpression.CurrentValue,
                            context.PropertySymbol, graphModel.DataSourceType, context);
                        return true;
                    case GraphBaseModel.DataSourceTypeName:
                        // When DataSourceType changes, the new type is paired with the model's
                        // current DataSource under DataSourceSymbol, so the value is re-serialized
                        // against the new type.
                        UpdateDataSourceAndDataSourceType(graphModel, graphModel.DataSource,
                            GraphBaseModel.DataSourceSymbol, (NIType)propertyExpression.CurrentValue, context);
                        return true;
                    default:
                        return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
                }
            }
            
            private static void UpdateDataSourceAndDataSourceType(GraphBaseModel model, object dataSourceValue,
                PropertySymbol dataSourceSymbol, NIType dataSourceType, JsonPropertyGenerationContext context)
            {
                context.AttributeName = "value";
                context.AttributeValue = ControlsJsonDataTypeSerializer.SerializeGraphValue(model, dataSourceSymbol,
                    dataSourceValue);

                // The type goes into a second property context created from the same context. Its
                // name "niType" is camel-cased, unlike the HTML attribute "ni-type".
                var niTypeContext = context.CreatePropertyContext();
                niTypeContext.AttributeName = "niType";
                niTypeContext.AttributeValue = JsonDataTypeSerializer.SerializeNIType(dataSourceType);
            }

            ///<inheritdoc/>
            public override void GenerateAdditionalNativeProxyData(VisualModel model,
                TypelessXamlElement proxyElement, XamlGenerationContext context)
            {
                base.GenerateAdditionalNativeProxyData(model, proxyElement, context);
                // After the base proxy data, proxy type descriptors are added for the Range
                // attached property so that axis ranges can be described through the proxy.
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors<CartesianAxisProxyTypeResolver>(
                    proxyElement,
                    context,
                    "ScaleProxy_Range",
                    typeof(RuntimeAttachedProperties),
                    "Range",
                    "RangeProxyTypeDescriptor");
            }
        }
    }
}
