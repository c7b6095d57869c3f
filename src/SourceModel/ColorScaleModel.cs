/*
 * Holds the settings of a color scale control (adjuster, scale kind, inversion, low and high
 * colors and color markers) and writes them out as HTML/JSON or XAML. Each property is an
 * immediate value stored under a PropertySymbol, which falls back to the default given when the
 * symbol was exposed. Instances are built from XML by Create. The nested ColorScaleHtmlGenerator
 * writes the web element, and ColorScaleXamlHelper writes the desktop control. Both read the
 * marker gradient stops and turn each stop into a color/value pair.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.SourceModel.Envoys;
using NationalInstruments.Controls.SourceModel.Internal;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Represents a ColorScale properties source model.
    /// </summary>
    public class ColorScaleModel : ScaleModel, IScaleInvertible, IHtmlGeneratorProvider, IXamlGeneratorProvider
    {
        #region Constant

        /// <summary>
        /// ColorScale Xml element name.
        /// </summary>
        public const string ColorScaleName = "ColorScale";
        /// <summary>
        /// ScaleKind Xml attribute name.
        /// </summary>
        public const string ScaleKindName = "ScaleKind";
        /// <summary>
        /// IsInverted Xml attribute name.
        /// </summary>
        public const string IsInvertedName = "IsInverted";
        /// <summary>
        /// HighColor Xml attribute name.
        /// </summary>
        public const string HighColorName = "HighColor";
        /// <summary>
        /// LowColor Xml attribute name.
        /// </summary>
        public const string LowColorName = "LowColor";
        /// <summary>
        /// Markers Xml attribute name.
        /// </summary>
        public const string MarkersName = "Markers";
        #endregion

        #region Properties

        #region Adjuster
        /// <summary>
        /// Identifier for the <see cref="Adjuster" /> property.
        /// </summary>
        public static readonly PropertySymbol AdjusterSymbol = ExposePropertySymbol<ColorScaleModel>(
            "Adjuster",
            RangeAdjuster.None,
            EnumObjectPropertySerializer.StaticInstance);

        /// <summary>
        /// Gets or sets the value associated with the <see cref="AdjusterSymbol" />.
        /// </summary>
        /// <value>
        /// The range adjuster of the scale.  If this is not explicitly set, the
        /// default value is RangeAdjuster.None.
        /// </value>
        public RangeAdjuster Adjuster
        {
            // The getter returns the stored value, or RangeAdjuster.None when nothing has been
            // set. The setter overwrites any earlier value. For XAML, this value is not written
            // through VisitProperty; GenerateAdditionalData turns it into a binding instead.
            get { return ImmediateValueOrDefault<RangeAdjuster>(AdjusterSymbol); }
            set { SetOrReplaceImmediateValue(AdjusterSymbol, value); }
        }
        #endregion
        #region ScaleKind

        /// <summary>
        /// Identifier for the <see cref="ScaleKind" /> property.
        /// </summary>
        public static readonly PropertySymbol ScaleKindSymbol = ExposePropertySymbol<ColorScaleModel>(ScaleKindName, RangeScaleKind.Linear);

        /// <summary>
        /// Gets or sets the value associated with the <see cref="ScaleKindSymbol" />.
        /// </summary>
        /// <value>
        /// The kind of the scale.  If this is not explicitly set, the
        /// default value is RangeScaleKind.Linear.
        /// </value>
        public RangeScaleKind ScaleKind
        {
            get { return ImmediateValueOrDefault<RangeScaleKind>(ScaleKindSymbol); }
            set { SetOrReplaceImmediateValue(ScaleKindSymbol, value); }
        }
        #endregion

        #region IsInverted

        /// <summary>
        /// Identifier for the <see cref="IsInverted" /> property.
        /// </summary>
        public static readonly PropertySymbol IsInvertedSymbol = ExposePropertySymbol<ColorScaleModel>(IsInvertedName, false);

        /// <summary>
        /// Gets or sets the value associated with the <see cref="IsInvertedSymbol" />.
        /// </summary>
        /// <value>
        /// Whether the scale is inverted.  If this is not explicitly set, the
        /// default value is false.
        /// </value>
        public bool IsInverted
        {
            get { return ImmediateValueOrDefault<bool>(IsInvertedSymbol); }
            set { SetOrReplaceImmediateValue(IsInvertedSymbol, value); }
        }

        /// <summary>
        /// Inversion is offered only when the model is not placed on an HTML panel. Subclasses may
        /// override this rule.
        /// </summary>
        public virtual bool CanInvert => !this.IsOnHtmlPanel();

        #endregion

        #region HighColor

        /// <summary>
        /// Identifier for the <see cref="HighColor" /> property.
        /// </summary>
        public static readonly PropertySymbol HighColorSymbol =
            ExposePropertySymbol<ColorScaleModel>(HighColorName, SMColors.White)
            .WithService<ColorScaleModel>(new HtmlPropertyGenerator(
                "high-color",
                HtmlPropertySerializers.ColorToRgbaSerializer))
            .WithService<ColorScaleModel>(new JsonPropertyGenerator(
                "highColor",
                JsonPropertySerializers.ColorSerializer));

        /// <summary>
        /// Gets or sets the high color in the color scale.
        /// </summary>
        /// <value>
        /// The high color.
        /// </value>
        public SMColor HighColor
        {
            // Besides the stored value, HighColorSymbol carries its own HTML generator (attribute
            // "high-color", rgba text) and JSON generator ("highColor"). So changing this value
            // changes both web outputs.
            get { return ImmediateValueOrDefault<SMColor>(HighColorSymbol); }
            set { SetOrReplaceImmediateValue(HighColorSymbol, value); }
        }
        #endregion

        #region LowColor

        /// <summary>
        /// Identifier for the <see cref="LowColor" /> property.
        /// </summary>
        public static readonly PropertySymbol LowColorSymbol =
            ExposePropertySymbol<ColorScaleModel>(LowColorName, SMColors.Black)
            .WithService<ColorScaleModel>(new HtmlPropertyGenerator(
                "low-color",
                HtmlPropertySerializers.ColorToRgbaSerializer))
            .WithService<ColorScaleModel>(new JsonPropertyGenerator(
                "lowColor",
                JsonPropertySerializers.ColorSerializer));

        /// <summary>
        /// Gets or sets the low color in the color scale.
        /// </summary>
        /// <value>
        /// The low color.
        /// </value>
        public SMColor LowColor
        {
            // Stored like HighColor. Without a set value it reads back as black, while HighColor
            // reads back as white.
            get { return ImmediateValueOrDefault<SMColor>(LowColorSymbol); }
            set { SetOrReplaceImmediateValue(LowColorSymbol, value); }
        }
        #endregion

        #region ColorMarkers

        /// <summary>
        /// Identifier for the <see cref="Markers" /> property.
        /// </summary>
        public static readonly PropertySymbol MarkersSymbol = ExposePropertySymbol<ColorScaleModel>(
            MarkersName,
            new SMLinearGradientBrush(new SMGradientStop[0]),
            SMBrushPropertyExpressionSerializer.StaticInstance);

        /// <summary>
        /// Gets or sets the Markers color in the color scale.
        /// </summary>
        /// <value>
        /// The Markers color.
        /// </value>
        public SMLinearGradientBrush Markers
        {
            // The default brush has zero gradient stops. In that case the HTML/JSON markers value
            // is an empty array text, and XAML gets an empty marker collection.
            get { return ImmediateValueOrDefault<SMLinearGradientBrush>(MarkersSymbol); }
            set { SetOrReplaceImmediateValue(MarkersSymbol, value); }
        }

        #endregion

        /// <summary>
        /// Gets the kind of the runtime control proxy.
        /// </summary>
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.ColorScaleDouble";

        #endregion // Properties

        #region Xml

        /// <summary>
        /// Gets the XML serialization name of this element.
        /// </summary>
        /// <value>
        /// The XML serialization name of this element.
        /// </value>
        public override XName XmlElementName => XName.Get(ColorScaleName, SourceModelExtensions.LVDesignNamespace);

        /// <summary>
        /// Creates a new instance of the ColorScale class using the specified element create info.
        /// </summary>
        /// <param name="info">The element create info.</param>
        /// <returns>
        /// A new instance of the <see cref="ColorScaleModel" /> class.
        /// </returns>
        [XmlParserFactoryMethod(ColorScaleName, SourceModelExtensions.LVDesignNamespace)]
        public static ColorScaleModel Create(IElementCreateInfo info)
        {
            // The instance must be initialized from the element create info before it is returned.
            // This is the factory the XML parser uses for ColorScale elements in the LV design
            // namespace.
            var model = new ColorScaleModel();
            model.Initialize(info);
            return model;
        }
        #endregion

        /// <summary>
        /// The default for Label is the localized color scale display name. Every other symbol uses
        /// the base default. GenerateAdditionalData relies on this to write a label when none is
        /// set.
        /// </summary>
        public override object DefaultValue(PropertySymbol identifier)
        {
            // The match is on the symbol name string, so any symbol named "Label" gets this
            // default.
            if (identifier.Name == "Label")
            {
                return LocalizedStrings.ColorScale_DisplayName;
            }
            return base.DefaultValue(identifier);
        }

        /// <summary>Gets the type of the property.</summary>
        /// <param name="identifier">The identifier.</param>
        /// <returns>
        /// The <see cref="System.Type" /> for the specified property.
        /// </returns>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Properties are matched by name. Adjuster is not listed here, so its type comes from
            // the base class.
            switch (identifier.Name)
            {
                case ScaleKindName:
                    return typeof(RangeScaleKind);
                case IsInvertedName:
                    return typeof(bool);
                case HighColorName:
                case LowColorName:
                    return typeof(SMColor);
                case MarkersName:
                    return typeof(SMLinearGradientBrush);
            }
            return base.GetPropertyType(identifier);
        }

        protected override void SetMajorDivisionsLabelPresenter()
        {
            // A GeneralValueFormatter is built from the two format strings "0.#####" and "0.00E0".
            // It is turned into its invariant string form, and that string is parsed back into the
            // label presenter for the major divisions.
            MajorDivisions.LabelPresenter = SMValueFormatter.GetFormatterFromInvariantString(
                new GeneralValueFormatter("0.#####", "0.00E0").ToString());
        }

        #region HTML generation

        /// <summary>
        /// Each access creates a new generator, so the generator keeps no state between uses.
        /// </summary>
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator => new ColorScaleHtmlGenerator();

        protected class ColorScaleHtmlGenerator : ScaleHtmlGenerator
        {
            /// <summary>
            /// The JSON model kind and the HTML element name below are used together to identify
            /// this control in web output.
            /// </summary>
            public override string JsonModelKind => "niColorScale";

            public override string HtmlElementName => "ni-color-scale";

            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                // "markers" is added to the base reserved names because TryGenerateHtmlProperty
                // below writes that attribute itself.
                return base.GetReservedHtmlAttributeNames(model)
                    .Concat(new[]
                    {
                    "markers"
                    });
            }
            protected override bool TryGenerateHtmlProperty(
                string propertyName,
                PropertyExpression propertyExpression,
                HtmlPropertyGenerationContext context)
            {
                // The context's control model is cast to ColorScaleModel. A control model of any
                // other type raises InvalidCastException here.
                var model = (ColorScaleModel)context.ControlModel;
                // Markers are read from model.Markers instead of the passed property expression,
                // and the result is written under the fixed name "markers". Every other property
                // goes to the base generator.
                if (propertyName == MarkersName)
                {
                    context.AttributeName = "markers";
                    // The HTML attribute and the JSON property below are filled by the same
                    // SerializeMarkers call, so both carry identical text.
                    context.AttributeValue = SerializeMarkers(model.Markers);
                    return true;
                }
                return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
            }

            protected override bool TryGenerateJsonProperty(
                string propertyName,
                PropertyExpression propertyExpression,
                JsonPropertyGenerationContext context)
            {
                var model = (ColorScaleModel)context.ControlModel;
                if (propertyName == MarkersName)
                {
                    context.AttributeName = "markers";
                    context.AttributeValue = SerializeMarkers(model.Markers);
                    return true;
                }

                // Every property other than Markers, including the colors, is handled by the base
                // generator and by the generators attached to each symbol.
                return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
            }

            /// <summary>
            /// Each gradient stop becomes one object holding "color" (the CSS text of the stop
            /// color) and "value" (the stop offset), kept in stop order. The array is then turned
            /// into its text, so the returned JsonValue is a string that holds the array. For
            /// example, stops at offsets 0 and 10 produce the text of a two-element array whose
            /// values are 0 and 10. With no stops the result is "[]".
            /// </summary>
            private static System.Json.JsonValue SerializeMarkers(SMLinearGradientBrush markers)
            {
                return new System.Json.JsonArray(markers.GradientStops.Select(marker =>
                {
                    var markerJson = new System.Json.JsonObject();
                    markerJson["color"] = marker.Color.ToCssColor();
                    markerJson["value"] = marker.Offset;
                    return markerJson;
                })).ToString();
            }
        }

        #endregion

        #region XAML generation

        /// <summary>
        /// Each access creates a new helper.
        /// </summary>
        public override XamlGenerationHelper XamlGenerationHelper
          => new ColorScaleXamlHelper();

        private sealed class ColorScaleXamlHelper : ScaleXamlHelper
        {
            /// <summary>
            /// These are the XML namespaces of the control library and of WPF presentation. They
            /// are used to qualify the attached ActualAdjuster name and the binding markup
            /// extension.
            /// </summary>
            private const string ControlsPresentationXmlns = "http://schemas.ni.com/controls/2009/xaml/presentation";
            private const string WpfPresentationXmlns = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
            /// <summary>
            /// This is the attached property name that GenerateAdditionalData both checks for and
            /// binds to.
            /// </summary>
            private const string ActualAdjusterAttachedName = "ScaleLegendCommandHost.ActualAdjuster";

            /// <summary>
            /// The marker element name takes its namespace from the ColorScaleMarker type. Its
            /// Color and Value attributes use an empty namespace, so they are written unqualified.
            /// </summary>
            private static readonly string _colorScaleNamespace = ReflectionHelpers.GetXmlnsFromType(typeof(ColorScaleMarker));
            private static readonly NameWithNamespace _colorScaleMarkerName = new NameWithNamespace(
                typeof(ColorScaleMarker).Name,
                _colorScaleNamespace);
            private static readonly NameWithNamespace _colorName = new NameWithNamespace("Color", string.Empty);
            private static readonly NameWithNamespace _valueName = new NameWithNamespace("Value", string.Empty);

            /// <summary>
            /// The XAML is generated for a ColorScaleDouble control.
            /// </summary>
            public override Type ControlType => typeof(ColorScaleDouble);

            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // The base data is written first. The additions below then check what is already
                // on the element before adding more.
                base.GenerateAdditionalData(model, uiElement, context);

                var colorScaleModel = (ColorScaleModel)model;
                // If no label was set explicitly, the default from DefaultValue (the localized
                // display name) is written, so the XAML always carries a label.
                if (!colorScaleModel.IsSet(UIComponentModel.LabelSymbol))
                {
                    var name = AttributeName(model, UIComponentModel.LabelSymbol);
                    uiElement.AttributePropertyValues.Add(
                        name,
                        model.DefaultValue(UIComponentModel.LabelSymbol));
                }

                // These steps run only when the element does not yet have the attached
                // ActualAdjuster attribute. They add that attached property with the model's
                // adjuster value. They then set the Adjuster attribute to a Binding whose path is
                // that attached property, whose source is the element itself (RelativeSource
                // Self), and whose fallback is the adjuster's enum name.
                if (!uiElement.AttributePropertyValues.ContainsKey(new NameWithNamespace(ActualAdjusterAttachedName,
                                ControlsPresentationXmlns)))
                {
                    var attributeNameWithNamespace = ScaleLegendCommandHost.ActualAdjusterProperty.GetAttachedPropertyNameWithNamespace(ControlsPresentationXmlns);
                    uiElement.AttributePropertyValues.Add(attributeNameWithNamespace, ((ColorScaleModel)model).Adjuster);
                    var markupExtension
                        = new MarkupExtension { Name = new NameWithNamespace("Binding", WpfPresentationXmlns) };
                    // The binding path is written as a property with a null value, so only the
                    // attached property name appears in the markup.
                    markupExtension.Properties.Add(new NameWithNamespace(ActualAdjusterAttachedName, ControlsPresentationXmlns), null);
                    var relativeSourceMarkupExtension
                        = new MarkupExtension { Name = new NameWithNamespace("RelativeSource", WpfPresentationXmlns) };
                    relativeSourceMarkupExtension.Properties.Add(new NameWithNamespace("Self", string.Empty), null);
                    markupExtension.Properties.Add(new NameWithNamespace("RelativeSource", WpfPresentationXmlns), relativeSourceMarkupExtension);
                    // The fallback is the enum name as text. For example, with no adjuster set it
                    // comes from RangeAdjuster.None.
                    markupExtension.Properties.Add(new NameWithNamespace("FallbackValue", WpfPresentationXmlns), ((ColorScaleModel)model).Adjuster.ToString());
                    uiElement.AttributePropertyValues.Add(AttributeName(model, ColorScaleModel.AdjusterSymbol), markupExtension);
                }

                // These calls add proxy type descriptors. One serves the Range attached property,
                // resolved with CartesianAxisProxyTypeResolver. The other serves ColorMarkers,
                // resolved with ColorScaleDoubleProxyTypeResolver.
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors<CartesianAxisProxyTypeResolver>(
                    uiElement, context,
                    "ScaleProxy_Range", typeof(RuntimeAttachedProperties), "Range",
                    "RangeProxyTypeDescriptor");

                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors<ColorScaleDoubleProxyTypeResolver>(
                    uiElement, context,
                    "ColorScaleProxy_ColorMarkers", typeof(RuntimeAttachedProperties), "ColorMarkers",
                    "ColorMarkersProxyTypeDescriptor");
            }

            /// <summary>
            /// The color scale's own scalar properties get the default attribute names. Markers is
            /// qualified with the ColorScaleMarker namespace because it is written as a child
            /// element. Everything else uses the base naming.
            /// </summary>
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                switch (propertyName.Name)
                {
                    case ScaleKindName:
                    case HighColorName:
                    case LowColorName:
                    case IsInvertedName:
                    case "Adjuster":
                        return DefaultAttributeName(propertyName);
                    case MarkersName:
                        return new NameWithNamespace(MarkersName, _colorScaleNamespace);
                }
                return base.AttributeName(model, propertyName);
            }

            public override void VisitProperty(
                UIModel model,
                PropertySymbol propertySymbol,
                PropertyExpression propertyValue,
                TypelessXamlElement uiElement,
                XamlGenerationContext context)
            {
                switch (propertySymbol.Name)
                {
                    // Both colors are converted explicitly from SMColor to a WPF Color before
                    // being stored as attributes.
                    case HighColorName:
                    case LowColorName:
                        var color = (SMColor)propertyValue.CurrentValue;
                        var mediaName = AttributeName(model, propertySymbol);
                        uiElement.AttributePropertyValues.Add(mediaName, (System.Windows.Media.Color)color);
                        break;
                    // Markers cannot be a single attribute value. They are added as an element
                    // property that holds a collection of marker elements.
                    case MarkersName:
                        var markers = BrushToMarkers((SMLinearGradientBrush)propertyValue.CurrentValue);
                        uiElement.ElementPropertyValues.Add(AttributeName(model, propertySymbol), markers);
                        break;
                    // Nothing is written for Adjuster here. GenerateAdditionalData writes its
                    // attribute as a binding.
                    case "Adjuster":
                        break;
                    default:
                        base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                        break;
                }
            }

            /// <summary>
            /// Each gradient stop becomes one ColorScaleMarker element, in stop order, with its
            /// Color converted to a WPF Color and its Value set to the stop offset. For example,
            /// two stops at offsets 0 and 100 give two marker elements whose Value is 0 and 100.
            /// </summary>
            private static Collection<TypelessXamlElement> BrushToMarkers(SMLinearGradientBrush brush)
            {
                var result = new Collection<TypelessXamlElement>();
                foreach (var marker in brush.GradientStops)
                {
                    var markerElement = new TypelessXamlElement(_colorScaleMarkerName);
                    markerElement.AttributePropertyValues.Add(_colorName, (System.Windows.Media.Color)marker.Color);
                    markerElement.AttributePropertyValues.Add(_valueName, marker.Offset);
                    result.Add(markerElement);
                }
                return result;
            }
        }
        #endregion
    }
}
