using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.DataTypes;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using System.Diagnostics.CodeAnalysis;
using NationalInstruments.DynamicProperties;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Plot model for cartesian plots
    /// </summary>
    public class CartesianPlotModel : RenderablePlotModel, IHtmlGeneratorProvider, IXamlGeneratorProvider
    {
        #region Dynamic properties

        /// <summary>
        /// Holds the property symbol for the <see cref="EnableHover"/> property.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "This is the pattern for DynamicPropertySymbol fields and properties")]
        public static readonly PropertySymbol EnableHoverSymbol =
            ExposePropertySymbol<CartesianPlotModel>(
                EnableHoverName, false)
            .WithService(new HtmlPropertyGenerator("enable-hover",
                HtmlPropertySerializers.BooleanSerializer))
            .WithService(new JsonPropertyGenerator("enableHover",
                JsonPropertySerializers.BooleanSerializer));

        /// <summary>
        /// Holds the property symbol for the <see cref="HoverFormat"/> property.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "This is the pattern for DynamicPropertySymbol fields and properties")]
        public static readonly PropertySymbol HoverFormatSymbol =
            ExposePropertySymbol<CartesianPlotModel>(
                HoverFormatName, "{0}, {1}")
            .WithService(new HtmlPropertyGenerator("hover-format",
                HtmlPropertySerializers.StringSerializer))
            .WithService(new JsonPropertyGenerator("hoverFormat",
                JsonPropertySerializers.StringSerializer));

        /// <summary>
        /// Holds the property symbol for the <see cref="HorizontalScale"/> property.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "This is the pattern for DynamicPropertySymbol fields and properties")]
        public static readonly PropertySymbol HorizontalScaleSymbol =
            ExposePropertySymbol<CartesianPlotModel>(
                HorizontalScaleName, null);

        /// <summary>
        /// Holds the property symbol for the <see cref="VerticalScale"/> property.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "This is the pattern for DynamicPropertySymbol fields and properties")]
        public static readonly PropertySymbol VerticalScaleSymbol =
            ExposePropertySymbol<CartesianPlotModel>(
                VerticalScaleName, null);

        #endregion

        #region Dynamic properties named constants
        /// <summary>
        /// Name of XML element for a cartesian plot
        /// </summary>
        public const string PlotName = "Plot";
        /// <summary>
        /// Name of the <see cref="HorizontalScale"/> property.
        /// </summary>
        public const string HorizontalScaleName = "HorizontalScale";
        /// <summary>
        /// Name of the <see cref="VerticalScale"/> property.
        /// </summary>
        public const string VerticalScaleName = "VerticalScale";
        /// <summary>
        /// Name of the <see cref="EnableHover"/> property.
        /// </summary>
        public const string EnableHoverName = "EnableHover";
        /// <summary>
        /// Name of the <see cref="HoverFormat"/> property.
        /// </summary>
        public const string HoverFormatName = "HoverFormat";
        #endregion

        #region Dynamic property accessors

        /// <summary>
        /// Gets or sets a value indicating whether the hover is enabled.
        /// </summary>
        public bool EnableHover
        {
            // When no immediate value is set, this returns the symbol default, which is false.
            get { return ImmediateValueOrDefault<bool>(EnableHoverSymbol); }
            set { SetOrReplaceImmediateValue(EnableHoverSymbol, value); }
        }

        /// <summary>
        /// Gets or sets a value of the hover format.
        /// </summary>
        public string HoverFormat
        {
            // When no immediate value is set, this returns the symbol default "{0}, {1}", a format
            // string with two placeholders.
            get { return ImmediateValueOrDefault<string>(HoverFormatSymbol); }
            set { SetOrReplaceImmediateValue(HoverFormatSymbol, value); }
        }

        /// <summary>
        /// Gets or sets a model that defines the horizontal scale of the plot.
        /// </summary>
        public CartesianAxisModel HorizontalScale
        {
            get { return GetScale(SMOrientation.Horizontal); }

            set
            {
                // Assigning the value the getter already returns does not call SetScale, so the
                // stored model value is not written again.
                if (HorizontalScale != value)
                {
                    SetScale(SMOrientation.Horizontal, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets a model that defines the vertical scale of the plot.
        /// </summary>
        public CartesianAxisModel VerticalScale
        {
            get { return GetScale(SMOrientation.Vertical); }

            set
            {
                if (VerticalScale != value)
                {
                    SetScale(SMOrientation.Vertical, value);
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="CartesianAxisModel"/> for this orientation.
        /// </summary>
        /// <param name="orientation">The HorizontalScale or VerticalScale</param>
        /// <returns>The current orientation for that scale or null if not set yet.</returns>
        public CartesianAxisModel GetScale(SMOrientation orientation)
        {
            // Only Horizontal selects the horizontal symbol; every other orientation value maps to
            // VerticalScaleSymbol.
            var symbol = (orientation == SMOrientation.Horizontal) ? HorizontalScaleSymbol : VerticalScaleSymbol;
            // Returns null until a scale is set, because both scale symbols are exposed with a
            // null default.
            return ModelValueOrDefault<CartesianAxisModel>(symbol);
        }

        /// <summary>
        /// Sets the <see cref="CartesianAxisModel"/> for this orientation.
        /// </summary>
        /// <param name="orientation">The HorizontalScale or VerticalScale</param>
        /// <param name="scaleModel">The new orientation for that scale.</param>
        public void SetScale(SMOrientation orientation, CartesianAxisModel scaleModel)
        {
            // Any orientation other than Horizontal writes the vertical scale, the same mapping
            // GetScale uses.
            var symbol = (orientation == SMOrientation.Horizontal) ? HorizontalScaleSymbol : VerticalScaleSymbol;
            SetModelValue(symbol, scaleModel);
        }

        /// <summary>
		/// Gets the type of the value used to present the given property.
        /// </summary>
		/// <param name="identifier">The PropertySymbol identifying the property to get the type of.</param>
        /// <returns>Type of the value used to present the given property.</returns>
		public override Type GetPropertyType(PropertySymbol identifier)
        {
            // The match is on the symbol's Name string, so it depends on the name constants
            // staying unchanged. Both scale properties report CartesianAxisModel, and every other
            // property is left to the base class.
            switch (identifier.Name)
            {
                case HorizontalScaleName:
                case VerticalScaleName:
                    return typeof (CartesianAxisModel);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        #endregion

        /// <summary>
        /// Gets the XML name of the <see cref="CartesianPlotModel"/>
        /// </summary>
        public override XName XmlElementName
        {
            // This name and namespace must match the XmlParserFactoryMethod attribute on Create,
            // so that a saved Plot element is parsed back through Create.
            get { return XName.Get(PlotName, "http://www.ni.com/Controls.LabVIEW.Design"); }
        }

        /// <summary>
        /// Constructs an instance of <see cref="CartesianPlotModel"/>
        /// </summary>
        /// <param name="info">The element create info</param>
        /// <returns>The new instance of CartesianPlotModel</returns>
        [XmlParserFactoryMethod("Plot", "http://www.ni.com/Controls.LabVIEW.Design")]
        public static CartesianPlotModel Create(IElementCreateInfo info)
        {
            var plot = new CartesianPlotModel();
            // Initialize applies the create info. Unlike a chart, a plot made here is given no
            // default axes or renderers.
            plot.Initialize(info);
            return plot;
        }

        private const string ProxyKind = "NationalInstruments.Controls.Plot";

        /// <summary>
        /// Kind of the control model, used by IControlModel.ControlProxyKind.
        /// </summary>
        public override string ControlProxyKind { get; } = ProxyKind;

        #region XAML generation

        /// <summary>
        /// The <see cref="XamlGenerationHelper"/> for a CartesianPlotModel since the Cartesian plot model needs to manage static resources.
        /// </summary>
        protected class CartesianPlotXamlHelper : RenderablePlotXamlHelper
        {
            /// <copybrief>XamlGenerationHelper.ControlType</copybrief>
            /// <remarks>
            /// <copydoc cref="XamlGenerationHelper.ControlType" />
            /// </remarks>
            public override Type ControlType { get { return typeof(Plot); } }

            /// <copybrief>XamlGenerationHelper.AttributeName</copybrief>
            /// <remarks>
            /// <copydoc cref="XamlGenerationHelper.AttributeName"/>
            /// </remarks>
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                NameWithNamespace attributeName;
                switch (propertyName.Name)
                {
                    case CartesianPlotModel.HorizontalScaleName:
                    case CartesianPlotModel.VerticalScaleName:
                        // Scale properties take the default attribute name and skip the base
                        // mapping, because VisitProperty writes their value itself as a resource
                        // reference.
                        attributeName = this.DefaultAttributeName(propertyName);
                        return attributeName;
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }

            /// <copybrief>XamlGenerationHelper.VisitProperty</copybrief>
            /// <remarks>
            /// <copydoc cref="XamlGenerationHelper.VisitProperty"/>
            /// </remarks>
            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue,
                TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                switch (propertySymbol.Name)
                {
                    case CartesianPlotModel.HorizontalScaleName:
                    case CartesianPlotModel.VerticalScaleName:
                        var attributeName = this.AttributeName(model, propertySymbol);
                        var axis = (CartesianAxisModel)propertyValue.CurrentValue;
                        // The current value must be a non-null CartesianAxisModel: a null scale
                        // throws at axis.Identifier, and another type fails the cast. The axis is
                        // referenced by a static resource key built from its Identifier, so an
                        // axis with Identifier 7 gives "{wpf:StaticResource axis7}". A resource
                        // with that exact key must be defined where this XAML is loaded.
                        uiElement.AttributePropertyValues.Add(attributeName, "{wpf:StaticResource axis" + axis.Identifier.ToString() + "}");
                        break;
                    default:
                        base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                        break;
                }
            }

        }

        /// <summary>
        /// Creates a parlette <see cref="XamlGenerationHelper"/> for the <see cref="CartesianPlotModel"/>
        /// </summary>
        /// <returns>The parlette <see cref="XamlGenerationHelper"/> for the <see cref="CartesianPlotModel"/></returns>
        public override XamlGenerationHelper XamlGenerationHelper
            => new CartesianPlotXamlHelper();
        
        /// <copydoc cref="UIComponentHtmlGenerator"/>
        protected class CartesianPlotHtmlGenerator : UIComponentHtmlGenerator
        {
            /// <inheritDoc/>
            public override string JsonModelKind
            {
                get
                {
                    // Web panels use this kind together with HtmlElementName to identify a
                    // cartesian plot.
                    return "niCartesianPlot";
                }
            }

            /// <inheritDoc/>
            public override string HtmlElementName
            {
                get
                {
                    return "ni-cartesian-plot";
                }
            }

            /// <inheritDoc/>
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                // These names match the ones TryGenerateHtmlProperty and TryGenerateJsonProperty
                // write for the two scales, so keep both lists in step.
                return base.GetReservedHtmlAttributeNames(model).Concat(
                    new[]
                    {
                        "xaxis",
                        "yaxis"
                    });
            }

            /// <inheritDoc/>
            [SuppressMessage("Microsoft.Maintainability", "CA1502:Avoid excessive complexity", Justification = "ND")]
            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
            {
                switch (propertyName)
                {
                    case HorizontalScaleName:
                        // The horizontal scale is always emitted as "xaxis" and the vertical as
                        // "yaxis". The HTML and JSON paths must use the same names.
                        return context.GenerateContentIdentifier("xaxis", propertyExpression);
                    case VerticalScaleName:
                        return context.GenerateContentIdentifier("yaxis", propertyExpression);
                    default:
                        return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
                }
            }

            /// <inheritDoc/>
            protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
            {
                switch (propertyName)
                {
                    case HorizontalScaleName:
                        return context.GenerateContentIdentifier("xaxis", propertyExpression);
                    case VerticalScaleName:
                        return context.GenerateContentIdentifier("yaxis", propertyExpression);
                    default:
                        return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
                }
            }
        }

        /// <inheritDoc/>
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator { get { return new CartesianPlotHtmlGenerator(); } }

        #endregion
    }
}
