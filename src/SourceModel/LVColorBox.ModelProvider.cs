/*
 * Describes the design-time model of a color box control and how it is written out as XAML for the
 * desktop and as HTML/JSON for web panels. LVColorBoxModel keeps two stored values, a packed uint
 * Brush and IsReadOnly, and derives Directionality from IsReadOnly. The nested XAML helper writes
 * recent brushes, width and height, and adds a brush converter to bound Brush values. The HTML
 * generator maps IsReadOnly to a drop-down button position and adds fixed picker attributes. On
 * HTML panels, a type provider reports the control's data type as a color.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Media;

using NationalInstruments;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

using NationalInstruments.Controls;
using static NationalInstruments.Controls.Design.Resources.LocalizedStrings;

namespace NationalInstruments.Controls.SourceModel
{
	/// <summary>
	/// The source model for LVColorBox.
	/// </summary>
	public class LVColorBoxModel : 
		PanelControlModel,
		IConfigurationPaneControl,
		IDirectionalControl,
		IHtmlGeneratorProvider
	{
		/// <summary>
		/// Gets the name of the Brush dependency property.
		/// </summary>
		public static readonly string BrushName = "Brush";

		/// <summary>
		/// Gets the name of the IsReadOnly dependency property.
		/// </summary>
		public static readonly string IsReadOnlyName = "IsReadOnly";

		/// <summary>
		/// Gets the property symbol of the Brush dependency property.
		/// </summary>
	    public static new readonly PropertySymbol BrushSymbol = UIModel.ExposePropertySymbol<LVColorBoxModel>(BrushName, NationalInstruments.Core.SMColors.NIBlack)
	            .WithService(new HtmlPropertyGenerator("value", HtmlPropertySerializers.ColorUInt32ToRgbaSerializer))
	            .WithService(new JsonPropertyGenerator("value", JsonPropertySerializers.UInt32Serializer));

		/// <summary>
		/// Gets the property symbol of the IsReadOnly dependency property.
		/// </summary>
		public static readonly PropertySymbol IsReadOnlySymbol = UIModel.ExposePropertySymbol<LVColorBoxModel>(IsReadOnlyName, false);

		/// <summary>
		/// Gets or sets the brush of the LVColorBox.
		/// </summary>
		/// <value>The brush.</value>
		public uint Brush
		{
			// Reads the stored value, falling back to the default for BrushSymbol when no value
			// has been set.
			get { return ImmediateValueOrDefault<uint>(BrushSymbol); }
			set { this.SetOrReplaceImmediateValue(BrushSymbol, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is read only.
		/// </summary>
		/// <value><see langword="true"/> if this instance is read only; otherwise, <see langword="false"/>.</value>
		public bool IsReadOnly
		{
			get { return ImmediateValueOrDefault<bool>(IsReadOnlySymbol); }
			set
			{
				// Directionality is computed from IsReadOnly, so it must be captured before the
				// write to tell whether it actually changed.
				var origDir = Directionality;
				this.SetOrReplaceImmediateValue(IsReadOnlySymbol, value);
				// Listeners get a Directionality change only on a real flip: setting true when it
				// was false turns Control into Indicator and enlists a notice, while setting true
				// again enlists nothing.
				if (origDir != Directionality)
				{
					TransactionRecruiter.EnlistPropertyChanged(this, IDirectionalControlConstants.DirectionalityName);
				}
			}
		}

        /// <inheritdoc/>
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.LVColorBox";

		/// <summary>
        /// Used in deserialization and internally to construct an instance of this class.
        /// </summary>
        protected LVColorBoxModel()
		{
		}

		/// <inheritdoc/>
		public override XName XmlElementName
		{
			get
			{
				// The name and namespace match the XmlParserFactoryMethod attribute on Create, so
				// a saved element is parsed back through Create.
				return XName.Get("LVColorBox", "http://www.ni.com/Controls.LabVIEW.Design");
			}
		}

		/// <summary>
		/// A method to create an instance of this class.
		/// </summary>
		/// <param name="info">Create information.</param>
		/// <returns>An instance of this class.</returns>
		[XmlParserFactoryMethod("LVColorBox", "http://www.ni.com/Controls.LabVIEW.Design")]
		public static LVColorBoxModel Create(IElementCreateInfo info)
		{
			// Goes through the protected constructor and then Initialize, which applies the create
			// info.
			LVColorBoxModel value = new LVColorBoxModel();
			value.Initialize(info);
			return value;
		}

		/// <inheritdoc/>
		public override object DefaultValue(PropertySymbol identifier)
		{
		    if (identifier.Name == BrushName)
		    {
		        // This literal is returned directly rather than read from the default registered
		        // on BrushSymbol.
		        return 4278190080u;
		    }
		    if (identifier.Name == IsReadOnlyName)
		    {
		        return false;
		    }
		    return base.DefaultValue(identifier);
		}

		/// <inheritdoc/>
		public override IEnumerable<PartInformation> ControlDesignParts 
		{
            get
			{
			    // A new array is built on each read; only the content placeholder part passes
			    // explicit behavior bits.
			    return new[]
				{
			        new PartInformation(CommonRenderProperties.BackgroundImageProperty, CommonRenderProperties_BackgroundImageName),
			        new PartInformation(LVColorBoxRenderProperties.DropDownButtonBackgroundImageProperty, LVColorBoxRenderProperties_DropDownButtonBackgroundImageName),
			        new PartInformation(LVColorBoxRenderProperties.DropDownPopupBackgroundImageProperty, LVColorBoxRenderProperties_DropDownPopupBackgroundImageName),
			        new PartInformation(CommonRenderProperties.ContentPlaceholderImageProperty, CommonRenderProperties_ContentPlaceholderImageName, PartBehaviors.VisibleBit | PartBehaviors.StateBit)
			    };
			}
		}

		/// <summary>
		/// Gets or sets the directionality of the control.
		/// </summary>
		public Directionality Directionality
		{
			get
			{
				// No separate value is stored; read-only means Indicator and anything else means
				// Control.
				if (IsReadOnly)
				{
					return Directionality.Indicator;
				}
				else
				{
					return Directionality.Control;
				}
			}
			set
			{
				// Switch case over input
				switch (value)
				{
					case Directionality.Control:
						IsReadOnly = false;
						break;
					case Directionality.Indicator:
						IsReadOnly = true;
						break;
					default:
						// Any value other than Control or Indicator is rejected.
						throw new NotSupportedException();
				}

			}
		}

		/// <inheritdoc/>
		public override XamlGenerationHelper XamlGenerationHelper
		{
			get
			{
				return new LVColorBoxXamlHelper();
			}
		}

		/// <inheritdoc/>
		public override System.Type GetPropertyType(PropertySymbol identifier)
		{
			// Symbols are compared by reference here, while DefaultValue compares by name.
			if (identifier == BrushSymbol)
			{
				return typeof(uint);
			}
			if (identifier == IsReadOnlySymbol)
			{
				return typeof(bool);
			}
			return base.GetPropertyType(identifier);
		}

		/// <inheritdoc/>
		protected override IList<IDiagramEvent> SetupDiagramEvents()
		{
			IList<IDiagramEvent> events = base.SetupDiagramEvents();
			// Adds a value-changed event on top of the events the base class provides.
			events.Add(new ValueChangedDiagramEvent(this));
			return events;
		}

		/// <inheritdoc/>
		public override QueryResult<T> QueryService<T>()
		{
			// Only models on an HTML panel get the color type provider; other cases go to the base
			// lookup.
			if (typeof(T) == typeof(IControlModelTypeProvider) &&
				this.IsOnHtmlPanel())
			{
				return new QueryResult<T>(new LVColorBoxModelTypeProvider() as T);
			}
			return base.QueryService<T>();
		}

		/// <inheritdoc/>
		HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator
		{
			get
			{
				// Each read creates a new generator.
				return new LVColorBoxHtmlGenerator();
			}
		}

		/// <summary>
		/// Gets or sets the recent brushes.
		/// </summary>
		public IEnumerable<NationalInstruments.Core.SMBrush> RecentBrushes { get; set; }

        private sealed class LVColorBoxXamlHelper : PanelControlXamlGenerationHelper
		{
			/// <inheritdoc/>
			public override Type ControlType
			{
				get { return typeof(LVColorBox); }
			}

			/// <inheritdoc/>
			public override bool HasSkins
			{
				get { return false; }
			}

			/// <inheritdoc/>
			public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
			{
				// Both stored properties use the default attribute name rather than the base
				// mapping.
				if (propertyName.Name == LVColorBoxModel.BrushName || propertyName.Name == LVColorBoxModel.IsReadOnlyName)
				{
					return DefaultAttributeName(propertyName);
				}

				return base.AttributeName(model, propertyName);
			}

			/// <inheritdoc/>
			public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
			{
				// The helper assumes it is only given LVColorBoxModel instances; any other model
				// makes the cast throw.
				LVColorBoxModel lvColorBoxModel = (LVColorBoxModel)model;

                // Append the recent colors if they are not empty
                IEnumerable<NationalInstruments.Core.SMBrush> recentColors = lvColorBoxModel.RecentBrushes;
				// A null or empty history writes no element at all.
				if (recentColors != null && recentColors.Any())
				{
					NameWithNamespace name = new NameWithNamespace(BrushHistoryHelper.RecentBrushesName, typeof(BrushHistoryHelper).GetXmlnsFromType());
					// Recent brushes go into a XAML Array whose Type attribute declares the
					// element type.
					TypelessXamlElement recentColorsArray = new TypelessXamlElement(new NameWithNamespace("Array", "http://schemas.microsoft.com/winfx/2006/xaml"));
					recentColorsArray.AttributePropertyValues.Add(new NameWithNamespace("Type", string.Empty), "wpf:Brush");

					recentColors.ForEach(item =>
					{
					    // Brushes that convert to a solid brush are written as a SolidColorBrush
					    // carrying only its Color.
					    if (item.ToBrush() is SolidColorBrush solidBrush)
					    {
					        var recentColor = XamlGenerationHelper.CreateTypelessElementForType(typeof(SolidColorBrush));
					        recentColor.AttributePropertyValues.Add(new NameWithNamespace("Color", recentColor.ParsedType.Namespace), solidBrush.Color);

					        recentColorsArray.ContentObjects.Add(recentColor);
					    }

					    // This check is separate from the solid-brush check, so an item matching
					    // neither adds nothing to the array.
					    if (item is NationalInstruments.Core.ISMGradientBrush ismGradientBrush)
					    {
					        var gradientBrush = ValueExpression.GenerateISMGradientBrush(ismGradientBrush);
					        recentColorsArray.ContentObjects.Add(gradientBrush);
					    }
					});

					// If no XML namespace could be found for the helper type, the element's own
					// namespace is used.
					if (string.IsNullOrEmpty(name.Namespace))
					{
						name.Namespace = uiElement.ParsedType.Namespace;
					}
					uiElement.ElementPropertyValues.Add(name, recentColorsArray);
				}

				// Set the width and height to their current values
				VisitUnsetProperty(lvColorBoxModel, VisualModel.WidthSymbol, lvColorBoxModel.Width, uiElement, context);
				// Width and height are passed in even when unset, so the generated control gets
				// explicit sizes.
				VisitUnsetProperty(lvColorBoxModel, VisualModel.HeightSymbol, lvColorBoxModel.Height, uiElement, context);

				// The base class runs after this control's additions.
				base.GenerateAdditionalData(model, uiElement, context);
			}

			/// <inheritdoc/>
			public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue,
				TypelessXamlElement uiElement, XamlGenerationContext context)
			{
				// Runs after the base writes the attribute, so the Brush value is already on the
				// element when it is checked.
				base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
				if (propertySymbol.Name == LVColorBoxModel.BrushName)
				{
					// Only the Brush property needs the converter; other properties pass through
					// unchanged.
					TryAddConverterToBindingExpression(model, uiElement, context);
				}
			}

			/// <inheritdoc/>
			public override void OnAddingToDataTemplate(UIModel model, TypelessXamlElement xaml, XamlGenerationContext context)
			{
				base.OnAddingToDataTemplate(model, xaml, context);
				// Templates go through the same converter step as ordinary properties.
				TryAddConverterToBindingExpression(model, xaml, context);
			}

			/// <summary>
			/// Adds a converter to a binding expression if the given value is one
			/// </summary>
			/// <param name="xaml">XamlElement for the LVColorBox</param>
			/// <param name="context">Generation context</param>
			private void TryAddConverterToBindingExpression(NationalInstruments.SourceModel.UIModel model, TypelessXamlElement xaml, XamlGenerationContext context)
			{
				// A plain color value is not a MarkupExtension, so only bound values such as
				// bindings are changed.
				var expression = xaml.AttributePropertyValues[AttributeName(model, BrushSymbol)] as MarkupExtension;
				if (expression != null)
				{
					// Registers the converter as a keyed resource and gets back its key.
					string converterName = context.ResourceHelper.AddKeyedResource(typeof(BrushToUInt32Converter));
					var staticResource = new MarkupExtension()
					{
						Name = new NationalInstruments.SourceModel.NameWithNamespace("StaticResource", "http://schemas.microsoft.com/winfx/2006/xaml/presentation")
					};
					// The key becomes the StaticResource's positional argument, so it is stored as
					// a name with no value.
					staticResource.Properties.Add(new NationalInstruments.SourceModel.NameWithNamespace(converterName, string.Empty), null);
					// Assigning by key replaces any converter already on the expression.
					expression.Properties["Converter"] = staticResource;
                }
			}
		}

		/// <summary>
        /// Class provides the control model type of LVColorBox model.
        /// </summary>
		private sealed class LVColorBoxModelTypeProvider : IControlModelTypeProvider
		{
			/// <inheritdoc />
			public NIType GetControlType(UIModel controlModel)
			{
			    // Reports a color type for every model, whatever its settings.
			    return PFTypes.Color;
			}
		}

		/// <summary>
		/// The LVColorBox's implementation of the <see cref="HtmlGenerator"/>.
		/// </summary>
		protected class LVColorBoxHtmlGenerator : PanelControlHtmlGenerator
		{
			/// <summary>
			/// Attribute names written by this generator; they are reserved in
			/// GetReservedHtmlAttributeNames.
			/// </summary>
			private const string DropDownOpenModeName = "drop-down-open-mode";
			private const string EnableCustomColorsName = "enable-custom-colors";
			private const string EditAlphaChannelName = "edit-alpha-channel";
			private const string ValueDisplayModeName = "value-display-mode";
			private const string DisplayModeName = "display-mode";
			private const string PaletteName = "palette";
			/// <summary>
			/// Written by TryGenerateHtmlProperty from IsReadOnly, not by GenerateAdditionalData.
			/// </summary>
			private const string DropDownButtonPositionName = "drop-down-button-position";
			private const string ValueFormatName = "value-format";

			/// <inheritdoc />
			public override string JsonModelKind
			{
				get
				{
					return "niColorBox";
				}
			}

			/// <inheritdoc />
			public override string HtmlElementName
			{
				get
				{
					return "jqx-color-picker";
				}
			}

			/// <inheritdoc />
			public override string HtmlReadOnlyName
			{
				get { return "readonly"; }
			}

			/// <inheritdoc />
			public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
			{
				// Adds this control's attribute names to the names the base already reserves.
				return base.GetReservedHtmlAttributeNames(model).Concat(new string[]
				{
					DropDownOpenModeName,
					EnableCustomColorsName,
					EditAlphaChannelName,
					ValueDisplayModeName,
					DisplayModeName,
					PaletteName,
					DropDownButtonPositionName,
					ValueFormatName
				});
			}

			/// <inheritdoc />
			public override void GenerateAdditionalData(UIModel model, TypelessHtmlElement uiElement, IHtmlGenerationContext context)
			{
				// Base data is written first, then the control-specific attributes.
				base.GenerateAdditionalData(model, uiElement, context);
				//On the nuget asset, everything needs to be serialized as quoted string type.
				if (context.Hints.AreFlagsSet(HtmlGenerationHints.NugetAsset))
				{
					// Fixed picker settings are serialized as quoted JSON values instead of being
					// read from the model.
					uiElement.AddHtmlAttribute(DropDownOpenModeName, JsonDataTypeSerializer.SerializeString("default"));
					uiElement.AddHtmlAttribute(EnableCustomColorsName, JsonDataTypeSerializer.SerializeBoolean(true));
					uiElement.AddHtmlAttribute(EditAlphaChannelName, JsonDataTypeSerializer.SerializeBoolean(true));
					uiElement.AddHtmlAttribute(ValueDisplayModeName, JsonDataTypeSerializer.SerializeString("colorBox"));
					uiElement.AddHtmlAttribute(DisplayModeName, JsonDataTypeSerializer.SerializeString("grid"));
					uiElement.AddHtmlAttribute(PaletteName, JsonDataTypeSerializer.SerializeString("custom"));
					uiElement.AddHtmlAttribute(ValueFormatName, JsonDataTypeSerializer.SerializeString("rgba"));
				}
				else
				{
					// Outside that case only the popup setting is sent, as a JSON property.
					uiElement.AddJsonProperty("popupEnabled", true);
				}
			}

			/// <inheritdoc />
			protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
			{
				if (propertyName == LVColorBoxModel.IsReadOnlyName)
				{
					// The position comes from the model's current IsReadOnly rather than from
					// propertyExpression.
					var model = (LVColorBoxModel)context.ControlModel;
					// Read-only hides the drop-down button (none); editable puts it on the right.
					return context.GenerateString("dropDownButtonPosition", model.IsReadOnly ? "none" : "right");
				}

				return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
			}

			/// <inheritdoc />
			protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
			{
				if (propertyName == LVColorBoxModel.IsReadOnlyName)
				{
					var model = (LVColorBoxModel)context.ControlModel;
					// Same mapping as the JSON path, but written as the HTML attribute.
					return context.GenerateString(DropDownButtonPositionName, model.IsReadOnly ? "none" : "right");
				}

				return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
			}
		}
	}
}
