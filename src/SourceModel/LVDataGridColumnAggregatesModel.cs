using System.Collections;
using System.Collections.Generic;
using System.Json;
using System.Linq;
using System.Xml.Linq;
using Foundation;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.RuntimeSerialization;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;


namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// A source model representing an LVDataGridColumn.
    /// </summary>
    public class LVDataGridColumnAggregatesModel : UIModel, IHtmlGeneratorProvider
    {
        /// <summary>
        /// Name of the element when written to XML.
        /// </summary>
        public const string ModelName = "LVDataGridColumnAggregates";

        /// <summary>
        /// The symbol that represents the HorizontalAlignment property.
        /// </summary>
        public static readonly PropertySymbol HorizontalAlignmentSymbol =
            ExposePropertySymbol<LVDataGridColumnAggregatesModel>(HorizontalAlignmentName, SMHorizontalAlignment.Right)
                .WithService<LVDataGridColumnAggregatesModel>(new JsonPropertyGenerator("horizontalAlignment", JsonPropertySerializers.LowercaseStringSerializer));

        /// <summary>
        /// Name of the HorizontalAlignment property.
        /// </summary>
        public const string HorizontalAlignmentName = "HorizontalAlignment";
        /// <summary>
        /// This name is used both when the property is added and when it is matched at JSON
        /// generation, so the two always agree.
        /// </summary>
        const string GeneratedAggregatesCollectionName = "items";

        /// <inheritdoc />
        public override XName XmlElementName => XName.Get(ModelName, Constants.Namespace);

        /// <summary>
        /// Gets or sets the alignment of the column's content.
        /// </summary>
        public SMHorizontalAlignment HorizontalAlignment
        {
            // This returns Right when no value has been set. It is written to JSON as a lowercase
            // string under "horizontalAlignment".
            get { return ImmediateValueOrDefault<SMHorizontalAlignment>(HorizontalAlignmentSymbol); }
            set { SetOrReplaceImmediateValue(HorizontalAlignmentSymbol, value); }
        }

        /// <summary>
        /// Creates a the LVDataGridColumn model from an XML node.
        /// </summary>
        /// <param name="info">The model creation information.</param>
        /// <returns>A new <see cref="LVDataGridColumnAggregatesModel"/> initialized from the XML.</returns>

        [XmlParserFactoryMethod(ModelName, Constants.Namespace)]
        public static LVDataGridColumnAggregatesModel Create(IElementCreateInfo info)
        {
            var model = new LVDataGridColumnAggregatesModel();
            model.Initialize(info);
            return model;
        }

        /// <summary>
        /// Instances are made only through Create, which initializes them from the element info.
        /// </summary>
        LVDataGridColumnAggregatesModel()
        {
            // default constructor
        }

        /// <summary>
        /// The aggregate data.
        /// </summary>
        public IEnumerable<LVDataGridColumnAggregateModel> Aggregates => Components.OfType<LVDataGridColumnAggregateModel>();

        /// <summary>
        /// Adds an aggregate to this model (as a child)
        /// </summary>
        /// <param name="aggregate">The aggregate to add</param>
        public void AddAggregate(LVDataGridColumnAggregateModel aggregate)
        {
            // Aggregates are stored as components. Aggregates reads them back by type, so other
            // component kinds are ignored there.
            AddComponent(aggregate);
        }

        /// <summary>
        /// Removes an aggregate from this model
        /// </summary>
        /// <param name="aggregate">The aggregate to remove</param>
        public void RemoveAggregate(LVDataGridColumnAggregateModel aggregate)
        {
            RemoveComponent(aggregate);
        }

        /// <summary>
        /// Overrides the old column display index with the new one provided.
        /// </summary>
        /// <param name="newIndex">New index to store in the model.</param>
        /// <param name="aggregate">The aggregate to move</param>
        public void MoveAggregate(int newIndex, LVDataGridColumnAggregateModel aggregate)
        {
            MoveComponent(newIndex, aggregate);
        }

        sealed class LVDataGridColumnAggregatesModelHtmlGenerator : HtmlGenerator
        {
            public override string JsonModelKind => string.Empty;

            public override string HtmlElementName => string.Empty;

            public override IEnumerable<HtmlPropertyToGenerate> GetPropertiesToGenerate(UIModel model)
            {
                // The <column-options> tag seems to support aggregates:
                //   <column-options>
                //	    <aggregates>
                //	    	<sum></sum>
                //	    </aggregates>
                //   </column-options>>

                // However, those tags correspond to ag-Grid column API at the time of this writing.
                //   https://www.ag-grid.com/vue-data-grid/column-calcs/#available-aggregation-functions
                //
                //  We will advance a generator object in the HTML that aligns more closely with our current ag-Grid integration. This
                //  generator object will allow us more flexibility in common properties between aggregates
                //  (i.e. Horizontal Alignment in the future).

                var aggregatesProperty = new ValueExpression();
                // The "items" property starts as an empty expression. Its real value is supplied
                // in TryGenerateJsonProperty, which matches on the same constant.
                return base.GetPropertiesToGenerate(model)
                    .Append(new HtmlPropertyToGenerate(GeneratedAggregatesCollectionName, aggregatesProperty));
            }

            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
            {
                // We currently don't have any special HTML representations
                return true;
            }

            protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
            {
                // This cast assumes the generator only ever serves this model type. Any other
                // control model throws InvalidCastException.
                var dataGridAggregatesModel = (LVDataGridColumnAggregatesModel)context.ControlModel;

                // Only the "items" property gets a custom value. Other property names return true
                // and leave the context unchanged.
                if (propertyName == GeneratedAggregatesCollectionName)
                {
                    context.AttributeName = GeneratedAggregatesCollectionName;
                    context.AttributeValue = GenerateAggregatesJson(dataGridAggregatesModel, context);
                }

                return true;
            }

            static JsonObject GenerateAggregatesJson(LVDataGridColumnAggregatesModel model, IHtmlGenerationContext context)
            {
                // The aggregates are generated as parts of this property's value, so they use a
                // context flagged IsPartOfParentPropertyValue.
                var componentGenerationContext = new ComponentHtmlGenerationContext(context, HtmlGenerationHints.IsPartOfParentPropertyValue);
                var obj = new JsonObject();

                // Aggregates of type None are skipped, so a column with no aggregates, or only
                // None ones, writes an empty JSON object. Each entry is keyed by its type's HTML
                // name, so a later aggregate of the same type replaces an earlier one.
                foreach (var aggregate in model.Aggregates.Where(a => a.AggregateType != LVDataGridColumnAggregateType.None))
                {
                    IControlBuilderProvider builderProvider = HtmlGenerator.GenerateHtmlForModel(aggregate, componentGenerationContext);
                    obj[aggregate.AggregateType.GetHtmlName()] = builderProvider.ControlBuilder.AsJSModelJson;
                }

                return obj;
            }
        }

        /// <summary>
        /// Each access returns a new generator instance.
        /// </summary>
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator => new LVDataGridColumnAggregatesModelHtmlGenerator();
    }
}
