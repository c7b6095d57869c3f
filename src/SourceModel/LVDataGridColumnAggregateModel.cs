using System;
using System.Xml.Linq;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
	/// <summary>
	/// An LVDataGridColumnAggregateModel which has the settings for a column aggregate
	/// </summary>
	public class LVDataGridColumnAggregateModel : UIModel, INumericModel, IControlModel, IHtmlGeneratorProvider
	{
		/// <summary>
		/// Gets the property symbol for the aggregate type dependency property.
		/// </summary>
		public static readonly PropertySymbol AggregateTypeSymbol = UIModel.ExposePropertySymbol<LVDataGridColumnAggregateModel>(AggregateTypeName, LVDataGridColumnAggregateType.None);

		/// <summary>
		/// Gets the property symbol for the label dependency property.
		/// </summary>
		public static readonly PropertySymbol LabelSymbol = UIModel.ExposePropertySymbol<LVDataGridColumnAggregateModel>(LabelName, string.Empty)
			.WithService(new JsonPropertyGenerator("label", JsonPropertySerializers.StringSerializer));

		/// <summary>
		/// Gets the property symbol for the value formatter dependency property.
		/// </summary>
		public static readonly PropertySymbol ValueFormatterSymbol = UIModel.ExposePropertySymbol<LVDataGridColumnAggregateModel>(ValueFormatterName, string.Empty);

		/// <summary>
		/// The default value format in the LV:G6 format.
		/// </summary>
		public const string DefaultValueFormatter = "LV:G6";

		/// <summary>
		/// Gets the name of the AggregateType dependency property.
		/// </summary>
		public const string AggregateTypeName = "AggregateType";

		/// <summary>
		/// Gets the name of the Label dependency property.
		/// </summary>
		public const string LabelName = "Label";

		/// <summary>
		/// Gets the name of the LVDataGridColumnAggregate dependency property.
		/// </summary>
		public const string ModelName = "LVDataGridColumnAggregate";

		/// <summary>
		/// Gets the name of the ValueFormatter dependency property.
		/// </summary>
		public const string ValueFormatterName = "ValueFormatter";

		/// <summary>
		/// Gets or sets the aggregate type of the aggregate.
		/// </summary>
		/// <value>The aggregate type.</value>
		public LVDataGridColumnAggregateType AggregateType
		{
			get { return ImmediateValueOrDefault<LVDataGridColumnAggregateType>(AggregateTypeSymbol); }
			set { this.SetOrReplaceImmediateValue(AggregateTypeSymbol, value); }
		}

		/// <summary>
		/// Gets or sets the label.
		/// </summary>
		/// <value>The label.</value>
		public string Label
		{
			get { return ImmediateValueOrDefault<string>(LabelSymbol); }
			set { this.SetOrReplaceImmediateValue(LabelSymbol, value); }
		}

		/// <inheritdoc/>
		public override XName XmlElementName
		{
			get { return XName.Get(ModelName, "http://www.ni.com/Controls.LabVIEW.Design"); }
		}

		/// <summary>
		/// A method to create an instance of the LVDataGridColumnAggregateModel.
		/// </summary>
		/// <param name="info">Create information.</param>
		/// <returns>An instance of LVDataGridColumnAggregateModel.</returns>
		[XmlParserFactoryMethod(LVDataGridColumnAggregateModel.ModelName, "http://www.ni.com/Controls.LabVIEW.Design")]
		public static LVDataGridColumnAggregateModel Create(IElementCreateInfo info)
		{
			// The constructor is private, so outside this class Create is the only way to obtain
			// an instance.
			LVDataGridColumnAggregateModel value = new LVDataGridColumnAggregateModel();
			value.Initialize(info);
			return value;
		}

		/// <summary>
		/// Initializes a new instance of the LVDataGridColumnAggregateModel class
		/// </summary>
		private LVDataGridColumnAggregateModel() : base()
		{
			// Every aggregate starts with the default numeric formatter string. Create applies the
			// create info only after this constructor has run.
			ValueFormatter = NumericValueFormatterModelGenerator.Generate(NumericValueFormatterModel.DefaultNumericValueFormatterModel);
		}

		/// <inheritdoc/>
		public NIType ModelType
		{
			// Aggregate values are always typed as double.
			get { return NITypes.Double; }
		}

		/// <inheritdoc/>
		public SMVisibility RadixVisibility
		{
			// Radix and unit annotation are fixed for aggregates. Their setters ignore the value,
			// which matches CanShowRadix and CanShowUnitAnnotation both being false.
			get { return Core.SMVisibility.Hidden; }
			set { /* no-op */ }
		}

		/// <inheritdoc/>
		public RadixBase Radix
		{
			get { return INumericModelExtensions.DefaultRadixBase; }
			set { /* no-op */ }
		}

		/// <inheritdoc/>
		public string UnitAnnotation
		{
			get { return string.Empty; }
			set { /* no-op */ }
		}

		/// <inheritdoc/>
		public string ValueFormatter
		{
			get { return ImmediateValueOrDefault<string>(ValueFormatterSymbol); }
			set { this.SetOrReplaceImmediateValue(ValueFormatterSymbol, value); }
		}

		/// <inheritdoc/>
		public NumericValueFormatterModel NumericValueFormatter
		{
			get
			{
				NumericValueFormatterModel returnFormatter;
				// An empty or unparseable ValueFormatter falls back to the default formatter
				// instead of failing.
				if (!NumericValueFormatterParser.TryParse(ValueFormatter, out returnFormatter))
				{
					returnFormatter = this.GetDefaultValueFormatter();
				}
				return returnFormatter;
			}
		}

		/// <inheritdoc/>
		public bool CanShowRadix
		{
			get
			{
				return false;
			}
		}

		/// <inheritdoc/>
		public bool CanShowUnitAnnotation
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Aggregates produce no element of their own: the element name and model kind are empty.
		/// </summary>
		private sealed class LVDataGridColumnAggregateModelHtmlGenerator : HtmlGenerator
		{
			public override string JsonModelKind
			{
				get { return string.Empty; }
			}

			public override string HtmlElementName
			{
				get { return string.Empty; }
			}

			protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
			{
				// Every property is reported as handled without any attribute being written.
				return true;
			}

			protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
			{
				var model = (LVDataGridColumnAggregateModel)context.ControlModel;
				if (propertyName == LVDataGridColumnAggregateModel.ValueFormatterName)
				{
					// The formatter is emitted from the parsed model, so an unparseable string
					// still yields the default formatter, typed as double.
					context.GenerateValueFormatter(model.NumericValueFormatter, NationalInstruments.DataTypes.NITypes.Double);
				}
				// Every property name is reported as handled, whether or not anything was written
				// for it.
				return true;
			}
		}

		HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator
		{
			get
			{
				return new LVDataGridColumnAggregateModelHtmlGenerator();
			}
		}
	}
}
