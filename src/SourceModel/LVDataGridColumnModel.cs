/*
 * Models one data grid column and the control used to show its cells. The column's settings are
 * dynamic property symbols. The column owns a child ColumnElement control, and that control's type
 * drives ValueType, which in turn asks the owning grid to regenerate its data type. Type-change
 * subscriptions on the element are made and dropped through the ColumnElement setter and a
 * parse-complete fixup, and each is enlisted in the transaction so undo and redo re-add or remove
 * it. A nested XAML generator emits the cell template and a default-value provider. A nested HTML
 * generator emits HTML and JSON, where width becomes pixels or "auto", aggregates become JSON and
 * a field name is taken from the owner's array element type.
 */
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel.Persistence;
using System.Linq;
using System.Xml.Linq;
using System.Json;

namespace NationalInstruments.Controls.SourceModel
{
	public class LVDataGridColumnModel : UIComponentModel, IXamlGeneratorProvider, IDataTypeReferenceOwner, IHtmlGeneratorProvider
	{
		/// <summary>
		/// Name of a synthetic property that GetPropertiesToGenerate appends; the JSON path also
		/// uses it as the attribute name, while HTML emits it as "field-name".
		/// </summary>
		public const string HtmlFieldName = "fieldName";
		private const string LVDataGridColumnName = "LVDataGridColumn";
		/// <summary>
		/// These names must match the strings passed to ExposePropertySymbol below, because the
		/// generators switch on propertySymbol.Name and propertyName.
		/// </summary>
		public const string HeaderName = "Header";
		public const string SortDirectionName = "SortDirection";
		public const string IndexName = "Index";
		public const string ValueTypeName = "ValueType";
		public const string WidthName = "Width";
		public const string IsReadOnlyName = "IsReadOnly";
		public const string PinnedName = "Pinned";
		public const string AggregatesEnabledName = "AggregatesEnabled";
		public const string AggregatesName = "Aggregates";
		public const string ColumnElementName = "ColumnElement";
		public string Header
		{
			get
			{
				return this.ImmediateValueOrDefault<string>(LVDataGridColumnModel.HeaderSymbol);
			}
			set
			{
				this.SetOrReplaceImmediateValue(LVDataGridColumnModel.HeaderSymbol, value);
			}
		}
		/// <summary>
		/// Null means no sort; VisitProperty emits no SortDirection attribute in that case.
		/// </summary>
		public ListSortDirection? SortDirection
		{
			get
			{
				return this.ImmediateValueOrDefault<ListSortDirection?>(LVDataGridColumnModel.SortDirectionSymbol);
			}
			set
			{
				this.SetOrReplaceImmediateValue(LVDataGridColumnModel.SortDirectionSymbol, value);
			}
		}
		/// <summary>
		/// Zero-based position in the fields of the owner's array element type, read by
		/// GetFieldName; XAML emits it as ItemValueIndex.
		/// </summary>
		public int Index
		{
			get
			{
				return this.ImmediateValueOrDefault<int>(LVDataGridColumnModel.IndexSymbol);
			}
			set
			{
				this.SetOrReplaceImmediateValue(LVDataGridColumnModel.IndexSymbol, value);
			}
		}
		public NIType ValueType
		{
			get
			{
				return this.ImmediateValueOrDefault<NIType>(LVDataGridColumnModel.ValueTypeSymbol);
			}
			set
			{
				this.SetOrReplaceImmediateValue(LVDataGridColumnModel.ValueTypeSymbol, value);
				// After storing, the owning grid is told to rebuild its data type so it follows
				// this column; a column with no owner only stores the value.
				if (base.Owner != null)
					this.DataGridOwner.RegenerateDataType();
			}
		}
		public DataViewerLength Width
		{
			get
			{
				return this.ImmediateValueOrDefault<DataViewerLength>(LVDataGridColumnModel.WidthSymbol);
			}
			set
			{
				this.SetOrReplaceImmediateValue(LVDataGridColumnModel.WidthSymbol, value);
			}
		}
		public bool IsReadOnly
		{
			get
			{
				return this.ImmediateValueOrDefault<bool>(LVDataGridColumnModel.IsReadOnlySymbol);
			}
			set
			{
				// The read-only flag is pushed to the element before it is stored: true disables
				// the element and false sets it to NotDisabled.
				if (this.ColumnElement is IDirectionalControl columnElement)
					columnElement.Directionality = value ? Directionality.Disabled : Directionality.NotDisabled;
				this.SetOrReplaceImmediateValue(LVDataGridColumnModel.IsReadOnlySymbol, value);
			}
		}
		public bool Pinned
		{
			get
			{
				return this.ImmediateValueOrDefault<bool>(LVDataGridColumnModel.PinnedSymbol);
			}
			set
			{
				this.SetOrReplaceImmediateValue(LVDataGridColumnModel.PinnedSymbol, value);
			}
		}
		public bool AggregatesEnabled
		{
			get
			{
				return this.ImmediateValueOrDefault<bool>(LVDataGridColumnModel.AggregatesEnabledSymbol);
			}
			set
			{
				this.SetOrReplaceImmediateValue(LVDataGridColumnModel.AggregatesEnabledSymbol, value);
			}
		}
		public LVDataGridColumnAggregatesModel Aggregates
		{
			get
			{
				// Aggregates is held as a child model value, not as an immediate value like the
				// other settings.
				return this.ModelValueOrDefault<LVDataGridColumnAggregatesModel>(LVDataGridColumnModel.AggregatesSymbol);
			}
			set
			{
				this.SetModelValue(LVDataGridColumnModel.AggregatesSymbol, value);
			}
		}
		public VisualModel ColumnElement
		{
			get
			{
				// Yields null when no expression is set or when the expression is not a
				// ModelExpression.
				return this.GetPropertyExpression(LVDataGridColumnModel.ColumnElementSymbol) is ModelExpression propertyExpression ? (VisualModel)propertyExpression.Model : null;
			}
			set
			{
				// Assigning an element of the same runtime type as the current one does nothing,
				// so the existing element and its settings are kept; this also covers assigning
				// the same instance again.
				if (this.ColumnElement != null && value != null && value.GetType() == this.ColumnElement.GetType())
					return;
				// The old element is unsubscribed before it is removed, because the unregister
				// helper finds it through ColumnElement; elements owned by something else are left
				// in place.
				if (this.ColumnElement is VisualModel oldColumnElement && oldColumnElement.Owner == this)
				{
					this.UnregisterForTypeChangeEventsIfPossible();
					this.RemoveComponent((Element)oldColumnElement);
				}
				if (value == null)
					return;
				// Read before the new expression is set, so this is the previous element's control
				// type if the expression still refers to it, or Void otherwise; the new element
				// then adapts to it, keeping the column's type across a swap.
				NIType controlType = this.ColumnElement == null ? NITypes.Void : ((UIModel)this.ColumnElement).GetControlType();
				this.AddComponent((Element)value);
				this.SetPropertyExpression(LVDataGridColumnModel.ColumnElementSymbol, new ModelExpression((UIModel)value));
				// Adapting and syncing ValueType happen only when the new element has a default
				// bindable property; the ValueType assignment also makes the owner regenerate its
				// data type.
				if (((PanelBindable)((UIModel)value).ToBindable()).DefaultBindableProperty is PropertySymbol defaultBindableProperty)
				{
					if (this.ColumnElement is IAdaptToType adaptToType)
					{
						adaptToType.TryAdaptToType(controlType, defaultBindableProperty);
					}
					this.ValueType = ((UIModel)this.ColumnElement).GetControlType();
				}

				// A new element takes on the column's current read-only state and is then
				// subscribed for type changes.
				if (this.ColumnElement is IDirectionalControl columnElement1)
					columnElement1.Directionality = this.IsReadOnly ? Directionality.Disabled : Directionality.NotDisabled;
				this.RegisterForTypeChangeEventsIfPossible();
			}
		}

		/// <summary>
		/// Subscribes the element's TypeChanged and enlists a non-persisted change whose callback
		/// removes the handler on undo and adds it back on redo. Elements that are not IAdaptToType
		/// are skipped.
		/// </summary>
		private void RegisterForTypeChangeEventsIfPossible()
		{
			if (!(this.ColumnElement is IAdaptToType columnElement))
				return;
			columnElement.TypeChanged += new TypeChangeEventHandler(this.AdaptTypeColumnElementOnTypeChanged);
			this.TransactionRecruiter.EnlistNonPersistedElementChange<IAdaptToType>(this, "ElementTypeChanged", columnElement, columnElement, new PropertySetter<IAdaptToType>(this.RegisterUndoRedoCallback), TransactionHints.Semantic);
		}

		/// <summary>
		/// Undo and redo callback for a subscription; any other reason is ignored.
		/// </summary>
		private void RegisterUndoRedoCallback(IAdaptToType adaptToType, TransactionItemCallbackReason reason)
		{
			switch (reason)
			{
				case TransactionItemCallbackReason.Redo:
					adaptToType.TypeChanged += new TypeChangeEventHandler(this.AdaptTypeColumnElementOnTypeChanged);
					break;
				case TransactionItemCallbackReason.Undo:
					adaptToType.TypeChanged -= new TypeChangeEventHandler(this.AdaptTypeColumnElementOnTypeChanged);
					break;
			}
		}

		/// <summary>
		/// Mirror of the register helper: unsubscribes now, re-subscribes on undo and unsubscribes
		/// again on redo.
		/// </summary>
		private void UnregisterForTypeChangeEventsIfPossible()
		{
			if (!(this.ColumnElement is IAdaptToType columnElement))
				return;
			columnElement.TypeChanged -= new TypeChangeEventHandler(this.AdaptTypeColumnElementOnTypeChanged);
			this.TransactionRecruiter.EnlistNonPersistedElementChange<IAdaptToType>(this, "ElementTypeChanged", columnElement, columnElement, new PropertySetter<IAdaptToType>(this.UnregisterUndoRedoCallback), TransactionHints.Semantic);
		}

		private void UnregisterUndoRedoCallback(IAdaptToType adaptToType, TransactionItemCallbackReason reason)
		{
			switch (reason)
			{
				case TransactionItemCallbackReason.Redo:
					adaptToType.TypeChanged -= new TypeChangeEventHandler(this.AdaptTypeColumnElementOnTypeChanged);
					break;
				case TransactionItemCallbackReason.Undo:
					adaptToType.TypeChanged += new TypeChangeEventHandler(this.AdaptTypeColumnElementOnTypeChanged);
					break;
			}
		}

		/// <summary>
		/// Copies the element's new control type into ValueType; the equality check skips a
		/// redundant set that would make the owner regenerate its data type.
		/// </summary>
		private void AdaptTypeColumnElementOnTypeChanged(object sender, TypeChangeEventArgs typeChangeEventArgs)
		{
			NIType controlType = ((UIModel)this.ColumnElement).GetControlType();
			if (object.Equals(controlType, this.ValueType))
				return;
			this.ValueType = controlType;
		}

		/// <summary>
		/// Builds the cell data template XAML from the column element, or returns null when there
		/// is none. A given context contributes only its hints and runtime id generator to a fresh
		/// context; a null context gets Clean hints.
		/// </summary>
		private TypelessXamlElement GetColumnElementXaml(XamlGenerationContext context)
		{
			if (this.ColumnElement != null)
			{
				VisualModel columnElement = this.ColumnElement;
				context = context != null ? new XamlGenerationContext(context.Hints, context.IdGeneratorForRuntime) : new XamlGenerationContext(XamlGeneratingHints.Clean);
				return columnElement.CreateDataTemplate(context, (XamlCreatedForElement)((elementXaml, elementHelper) =>
				{
					// The element's own Width and Height are dropped from the template.
					elementXaml.AttributePropertyValues.Remove(new NameWithNamespace(LVDataGridColumnModel.WidthName, string.Empty));
					elementXaml.AttributePropertyValues.Remove(new NameWithNamespace("Height", string.Empty));
					// Column font attributes are added only when the element XAML has no FontSize
					// of its own and the column has a ContentFontSetting; text decorations are
					// added only for string controls.
					if (elementXaml.HasNamedAttribute("FontSize") || this.ContentFontSetting == null)
						return;
					XamlGenerationHelper.AddFontAttributesToXaml(elementXaml, this.ContentFont);
					if (!(this.ColumnElement is StringControlModel))
						return;
					XamlGenerationHelper.GenerateTextDecorationsToXaml(elementXaml, this.ContentFont);
				}));
			}
			return null;
		}

		/// <summary>
		/// Parses the generated template XAML into a live DataTemplate with XamlReader; returns
		/// null when there is no column element.
		/// </summary>
		public DataTemplate RegenerateDataTemplate()
		{
			TypelessXamlElement elementXaml = this.GetColumnElementXaml(null);
			return elementXaml != null ? (DataTemplate)System.Windows.Markup.XamlReader.Parse(elementXaml.ToString()) : null;
		}

		public virtual XamlGenerationHelper XamlGenerationHelper
		{
			get
			{
				// A new generator instance is returned on each access.
				return new LVDataGridColumnModel.LVDataGridColumnXamlGenerator();
			}
		}

		/// <summary>
		/// The symbol argument is ignored: the column owns a single data type, ValueType, so
		/// setting it here also triggers the owner's regeneration.
		/// </summary>
		public void SetOwnedDataType(NIType dataType, PropertySymbol symbol)
		{
			this.ValueType = dataType;
		}

		public NIType GetOwnedDataType(PropertySymbol symbol)
		{
			return this.ValueType;
		}

		public override XName XmlElementName
		{
			get
			{
				return XName.Get(LVDataGridColumnName, "http://www.ni.com/Controls.LabVIEW.Design");
			}
		}


		/// <summary>
		/// Parser entry point for the same element name and namespace that XmlElementName reports.
		/// </summary>
		[XmlParserFactoryMethod("LVDataGridColumn", "http://www.ni.com/Controls.LabVIEW.Design")]
		public static LVDataGridColumnModel Create(IElementCreateInfo info)
		{
			LVDataGridColumnModel dataGridColumnModel = new LVDataGridColumnModel();
			dataGridColumnModel.Initialize(info);
			return dataGridColumnModel;
		}

		protected override void Initialize(IElementCreateInfo info)
		{
			base.Initialize(info);
			// Parsed columns get the type-change subscription from a fixup that runs after parsing
			// completes; columns created otherwise subscribe through the ColumnElement setter.
			if (!info.ForParse)
				return;
			info.FixupRegistrar.RegisterParseCompleteFixup((Element)this, new Action<Element, IElementServices>((element, services) => ((LVDataGridColumnModel)element).RegisterForTypeChangeEventsIfPossible()));
		}
		public override NationalInstruments.Core.QueryResult<T> QueryService<T>()
		{
			// INumericModel requests are answered by the column element; the result holds null
			// when the element is absent or does not implement it. All other services go to the
			// base class.
			if (typeof(T) == typeof(INumericModel))
				return new NationalInstruments.Core.QueryResult<T>(this.ColumnElement as T);
			else return base.QueryService<T>();
		}

		/// <summary>
		/// Default header text is "DataGridColumn"; the value is also exported as "header" to HTML
		/// and JSON.
		/// </summary>
		public static readonly DynamicProperties.PropertySymbol HeaderSymbol = UIModel.ExposePropertySymbol<LVDataGridColumnModel>("Header", (object)"DataGridColumn").WithService<LVDataGridColumnModel>((object)new HtmlPropertyGenerator("header", HtmlPropertySerializers.StringSerializer)).WithService<LVDataGridColumnModel>((object)new JsonPropertyGenerator("header", JsonPropertySerializers.StringSerializer));
		public static readonly DynamicProperties.PropertySymbol SortDirectionSymbol = UIModel.ExposePropertySymbol<LVDataGridColumnModel>("SortDirection", (object)null);
		/// <summary>
		/// Index, like Pinned below, is exported to HTML and JSON under a lower-case name; Width
		/// and Aggregates are emitted instead by the HTML generator's overrides.
		/// </summary>
		public static readonly DynamicProperties.PropertySymbol IndexSymbol = UIModel.ExposePropertySymbol<LVDataGridColumnModel>("Index", (object)0).WithService<LVDataGridColumnModel>((object)new HtmlPropertyGenerator("index", HtmlPropertySerializers.Int32Serializer)).WithService<LVDataGridColumnModel>((object)new JsonPropertyGenerator("index", JsonPropertySerializers.Int32Serializer));
		public static readonly DynamicProperties.PropertySymbol ValueTypeSymbol = UIModel.ExposePropertySymbol<LVDataGridColumnModel>("ValueType", (object)NITypes.String);
		/// <summary>
		/// Defaults to DataViewerLength(20.0); the metadata for this symbol is overridable.
		/// </summary>
		public static readonly DynamicProperties.PropertySymbol WidthSymbol = UIModel.ExposePropertySymbol<LVDataGridColumnModel>("Width", (object)new DataViewerLength(20.0)).WithOverridableMetadata();
		public static readonly DynamicProperties.PropertySymbol IsReadOnlySymbol = UIModel.ExposePropertySymbol<LVDataGridColumnModel>("IsReadOnly", (object)false);
		public static readonly DynamicProperties.PropertySymbol PinnedSymbol = UIModel.ExposePropertySymbol<LVDataGridColumnModel>("Pinned", (object)false).WithService<LVDataGridColumnModel>((object)new HtmlPropertyGenerator("pinned", HtmlPropertySerializers.BooleanSerializer)).WithService<LVDataGridColumnModel>((object)new JsonPropertyGenerator("pinned", JsonPropertySerializers.BooleanSerializer));
		public static readonly DynamicProperties.PropertySymbol AggregatesEnabledSymbol = UIModel.ExposePropertySymbol<LVDataGridColumnModel>("AggregatesEnabled", (object)false);
		public static readonly DynamicProperties.PropertySymbol AggregatesSymbol = UIModel.ExposePropertySymbol<LVDataGridColumnModel>("Aggregates", (object)null);
		public static readonly DynamicProperties.PropertySymbol ColumnElementSymbol = UIModel.ExposePropertySymbol<LVDataGridColumnModel>("ColumnElement", (object)null);

		/// <summary>
		/// XAML generator for the column. It renames and filters properties, and it emits the
		/// column element only inside the cell template.
		/// </summary>
		private sealed class LVDataGridColumnXamlGenerator : PanelControlXamlGenerationHelper
		{
			public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
			{
				// Index is written as ItemValueIndex; IsReadOnly, Header and SortDirection use
				// their default attribute names, and every other property uses the base naming.
				switch (propertyName.Name)
				{
					case IndexName:
						return new NameWithNamespace("ItemValueIndex", string.Empty);
					case IsReadOnlyName:
					case HeaderName:
					case SortDirectionName:
						return this.DefaultAttributeName(propertyName);
					default:
						return base.AttributeName(model, propertyName);
				}
			}
			/// <summary>
			/// Adds the CellTemplate property element built from the column element, then a
			/// DefaultValueProvider whose ElementType is an x:Type extension. That extension names
			/// the runtime type of ValueType, qualified by that type's xmlns.
			/// </summary>
			public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
			{
				base.GenerateAdditionalData(model, uiElement, context);
				LVDataGridColumnModel columnModel = (LVDataGridColumnModel)model;
				TypelessXamlElement elementXaml = columnModel.GetColumnElementXaml(context);
				NameWithNamespace key = new NameWithNamespace("LVDataGridColumn.CellTemplate", uiElement.ParsedType.Namespace);
				uiElement.ElementPropertyValues.Add(key, (object)elementXaml);
				MarkupExtension markupExtension = new MarkupExtension() { Name = new NameWithNamespace("Type", "http://schemas.microsoft.com/winfx/2006/xaml") };
				Type Target = PFTypes.NITypeToRuntimeType(columnModel.ValueType);
				markupExtension.Properties.Add(new NameWithNamespace(Target.Name, ReflectionHelpers.GetXmlnsFromType(Target)), (object)null);
				TypelessXamlElement typelessXamlElement = XamlGenerationHelper.CreateTypelessElementForType(typeof(DefaultValueProvider));
				typelessXamlElement.AttributePropertyValues.Add(new NameWithNamespace("ElementType", ReflectionHelpers.GetXmlnsFromType(typeof(DefaultValueProvider))), (object)markupExtension);
				uiElement.ElementPropertyValues.Add(new NameWithNamespace("DefaultColumnTypeValueProvider", uiElement.ParsedType.Namespace), (object)typelessXamlElement);
			}
			public override void VisitComponent(UIModel model, UIModel component, TypelessXamlElement uiElement, XamlGenerationContext context)
			{
				// The column element is skipped as a component because it is already emitted in
				// the cell template.
				if (component == ((LVDataGridColumnModel)model).ColumnElement)
					return;
				base.VisitComponent(model, component, uiElement, context);
			}
			public override Type ControlType
			{
				get
				{
					return typeof(LVDataGridColumn);
				}
			}
			/// <summary>
			/// Width is written directly as the DataViewerLength value, ColumnElement is skipped,
			/// and SortDirection is written only when it has a value. Models that are not columns
			/// produce nothing here.
			/// </summary>
			public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
			{
				if (model is LVDataGridColumnModel columnModel)
				{
					switch (propertySymbol.Name)
					{
						case WidthName:
							uiElement.AttributePropertyValues.Add(new NameWithNamespace(WidthName, string.Empty), (object)columnModel.Width);
							return;
						case ColumnElementName:
							return;
						case SortDirectionName:
							if (columnModel.SortDirection.HasValue)
								uiElement.AttributePropertyValues.Add(this.DefaultAttributeName(propertySymbol), (object)columnModel.SortDirection);
							return;
					}

					base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
				}
			}
			public override bool HasSkins
			{
				get
				{
					return false;
				}
			}
		}

		/// <summary>
		/// HTML and JSON generator for the column element "ni-data-grid-column", with JSON model
		/// kind "niDataGridColumn".
		/// </summary>
		protected class LVDataGridColumnModelHtmlGenerator : UIComponentHtmlGenerator
		{
			public override string JsonModelKind
			{
				get
				{
					return "niDataGridColumn";
				}
			}

			public override string HtmlElementName
			{
				get
				{
					return "ni-data-grid-column";
				}
			}

			/// <summary>
			/// Drops the visibility, label-visibility, label and ContentFont properties, then
			/// appends the fieldName property with an empty ValueExpression; its value is computed
			/// in the TryGenerate overrides.
			/// </summary>
			public override IEnumerable<HtmlPropertyToGenerate> GetPropertiesToGenerate(UIModel model)
			{
				IEnumerable<HtmlPropertyToGenerate> propertiesToGenerate = base.GetPropertiesToGenerate(model).Where<HtmlPropertyToGenerate>((Func<HtmlPropertyToGenerate, bool>)(prop => prop.PropertySymbol != UIComponentModel.VisibilitySymbol && prop.PropertySymbol != UIComponentModel.LabelVisibilitySymbol && prop.PropertySymbol != UIComponentModel.LabelSymbol && prop.PropertyName != "ContentFont"));
				ValueExpression propertyExpression = new ValueExpression();
				HtmlPropertyToGenerate propertyToGenerate = new HtmlPropertyToGenerate(HtmlFieldName, (PropertyExpression)propertyExpression);
				return propertiesToGenerate.Append<HtmlPropertyToGenerate>(propertyToGenerate);
			}

			/// <summary>
			/// Reserves the attribute names that the custom branches below emit.
			/// </summary>
			public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
			{
				return base.GetReservedHtmlAttributeNames(model).Concat(new[] { "width", "aggregates", "field-name" });
			}

			/// <summary>
			/// Aggregates are emitted as a JSON attribute only when CanGenerateAggregates is true;
			/// otherwise the method returns false and nothing is written. The field name and width
			/// are always handled here.
			/// </summary>
			protected override bool TryGenerateHtmlProperty(
				string propertyName,
				PropertyExpression propertyExpression,
				HtmlPropertyGenerationContext context)
			{
				LVDataGridColumnModel controlModel = (LVDataGridColumnModel)context.ControlModel;
				string str;
				switch (propertyName)
				{
					case AggregatesName:
						if (controlModel.CanGenerateAggregates)
						{
							str = "aggregates";

							JsonObject aggregatesJson =
								GenerateAggregatesJson(controlModel.Aggregates, (IHtmlGenerationContext)context);
							context.AttributeName = str;
							context.AttributeValue = (JsonValue)aggregatesJson;
							return true;
						}
						break;
					case HtmlFieldName:
						context.AttributeName = "field-name";
						context.AttributeValue = (JsonValue)GetFieldName(controlModel);
						return true;
					case WidthName:
						GeneratePixelLength((IHtmlPropertyGenerationContext)context, (DataViewerLength)propertyExpression.CurrentValue);
						return true;
					default:
						return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
				}

				return false;
			}

			/// <summary>
			/// Same as the HTML path, except the field name attribute is "fieldName" instead of
			/// "field-name".
			/// </summary>
			protected override bool TryGenerateJsonProperty(
				string propertyName,
				PropertyExpression propertyExpression,
				JsonPropertyGenerationContext context)
			{
				LVDataGridColumnModel controlModel = (LVDataGridColumnModel)context.ControlModel;
				switch (propertyName)
				{
					case AggregatesName:
						if (controlModel.CanGenerateAggregates)
						{
							string str = "aggregates";
							JsonObject aggregatesJson =
								GenerateAggregatesJson(controlModel.Aggregates, (IHtmlGenerationContext)context);
							context.AttributeName = str;
							context.AttributeValue = (JsonValue)aggregatesJson;
							return true;
						}
						break;
					case HtmlFieldName:
						context.AttributeName = LVDataGridColumnModel.HtmlFieldName;
						context.AttributeValue = (JsonValue)GetFieldName(controlModel);
						return true;
					case WidthName:
						GeneratePixelLength((IHtmlPropertyGenerationContext)context, (DataViewerLength)propertyExpression.CurrentValue);
						return true;
					default:
						return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
				}

				return false;
			}

			/// <summary>
			/// Auto and Star widths both become "auto", and Pixel widths become a pixel value; a
			/// Pixel width of 20 emits width 20 px. Any other unit type emits no width.
			/// </summary>
			private static void GeneratePixelLength(
				IHtmlPropertyGenerationContext context,
				DataViewerLength length)
			{
				if (length.UnitType == DataViewerLengthUnitType.Auto ||
				    length.UnitType == DataViewerLengthUnitType.Star)
					context.GenerateString("width", "auto");
				if (length.UnitType == DataViewerLengthUnitType.Pixel)
					context.GeneratePixelValue("width", (object)length.Value);
			}

			/// <summary>
			/// Runs the HTML generator on the aggregates model with the JsModel hint and returns
			/// the builder's JS model JSON.
			/// </summary>
			private static JsonObject GenerateAggregatesJson(LVDataGridColumnAggregatesModel model, IHtmlGenerationContext context)
			{
				return ((IControlBuilderProvider)HtmlGenerator.GenerateHtmlForModel((UIModel)model, (IHtmlGenerationContext)new ComponentHtmlGenerationContext(context, HtmlGenerationHints.JsModel))).ControlBuilder.AsJSModelJson;
			}

			/// <summary>
			/// Returns the name of the Index-th field of the owner's array element type; with
			/// fields A and B and Index 1 it gives "B". It returns an empty string when the owner
			/// is not an LVDataGridModel or its type is not an array. ElementAt needs Index to be
			/// below the field count.
			/// </summary>
			private static string GetFieldName(LVDataGridColumnModel columnModel)
			{
				string name = string.Empty;
				if (columnModel.Owner is LVDataGridModel owner && owner.DataGridType.IsArray())
					name = owner.DataGridType.GetElementType().GetFields().ElementAt<NIType>(columnModel.Index).GetName();
				return name;
			}

			public override bool ShouldGenerateModel(
				UIModel model,
				IHtmlGenerationContext context)
			{
				// The aggregates model is not generated as a child, because it is emitted as the
				// aggregates attribute instead.
				return !(model is LVDataGridColumnAggregatesModel) && base.ShouldGenerateModel(model, context);
			}
		}

		HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator
		{
			get
			{
				return new LVDataGridColumnModel.LVDataGridColumnModelHtmlGenerator();
			}
		}
		private bool CanGenerateAggregates
		{
			get
			{
				// All three must hold: aggregates are enabled, an aggregates model exists and
				// CanShowAggregates returns true.
				return this.AggregatesEnabled && this.Aggregates != null && this.CanShowAggregates();
			}
		}

		internal LVDataGridModelBase DataGridOwner
		{
			get
			{
				// Cast of Owner, used by the ValueType setter once an owner exists.
				return (LVDataGridModelBase)this.Owner;
			}
		}


	}
}
