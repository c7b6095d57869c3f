/*
 * Defines the source model for an HTML container panel control with three image properties:
 * source, stretch and visible. The static constructor registers each property as a symbol and
 * attaches HTML and/or JSON generator services to it. Instances come from the XML parser factory
 * method and persist under the same element name and namespace. The model also exposes an HTML
 * generator whose nested class changes how these properties reach markup. ImageSource becomes a
 * CSS custom property in the element's style, ImageVisible is written as a JSON boolean, and an
 * extra CSS rule shows that custom property as the background of an empty element that has the
 * image-visible attribute.
 */
using System;
using System.Json;
using System.Xml.Linq;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// HtmlContainer specific UI model class
    /// </summary>
    public class HtmlContainerModel : PanelControlModel, IStretchableImage, IHtmlGeneratorProvider
    {
        /// <summary>
        /// Shared by the XML factory attribute and XmlElementName, so the parser and persistence
        /// agree on the element name.
        /// </summary>
        private const string HtmlContainerModelName = "HtmlContainer";
        /// <summary>
        /// These names act as the switch labels in GetPropertyType and as the names the nested
        /// generator compares against, so renaming one changes type lookup and generation together.
        /// </summary>
        private const string ImageSourceName = "ImageSource";
        private const string ImageStretchName = "ImageStretch";
        private const string ImageVisibleName = "ImageVisible";

        /// <summary>
        /// Property symbol for <see cref="ImageSource"/>
        /// </summary>
        public static readonly PropertySymbol ImageSourceSymbol;

        /// <summary>
        /// Property symbol for <see cref="ImageStretch"/>
        /// </summary>
        public static readonly PropertySymbol ImageStretchSymbol;

        /// <summary>
        /// Property symbol for <see cref="ImageVisible"/>
        /// </summary>
        public static readonly PropertySymbol ImageVisibleSymbol;

        /// <summary>
        /// Creates a new HtmlContainerModel
        /// </summary>
        /// <param name="info">Creation Info</param>
        /// <returns>The new HtmlContainerModel</returns>
        [XmlParserFactoryMethod(HtmlContainerModelName, "http://www.ni.com/Controls.LabVIEW.Design")]
        public static HtmlContainerModel Create(IElementCreateInfo info)
        {
            // Initialize runs right after construction so the base model is set up from the
            // creation info before the parser receives the instance.
            var htmlContainerModel = new HtmlContainerModel();
            htmlContainerModel.Initialize(info);
            return htmlContainerModel;
        }

        /// <summary>Gets the control proxy kind to make this a control definition.</summary>
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.HtmlContainer";

        /// <summary>
        /// Create instance of Html container model
        /// </summary>
        protected HtmlContainerModel()
        {
        }

        /// <summary>
        /// Runs once before the type is first used, so the public symbol fields are assigned before
        /// any instance reads or writes them.
        /// </summary>
        static HtmlContainerModel()
        {
            // ImageSource defaults to the empty string and has only a JSON generator attached; its
            // HTML output comes from TryGenerateHtmlProperty instead.
            ImageSourceSymbol = ExposePropertySymbol<HtmlContainerModel>
                    (ImageSourceName, string.Empty)
                .WithService(new JsonPropertyGenerator("imageSource", JsonPropertySerializers.StringSerializer));
            // ImageStretch defaults to Uniform and is written both as the image-stretch attribute
            // and as the imageStretch JSON value.
            ImageStretchSymbol = ExposePropertySymbol<HtmlContainerModel>
                    (ImageStretchName, SMStretch.Uniform)
                .WithService(new HtmlPropertyGenerator("image-stretch", HtmlPropertySerializers.StretchSerializer))
                .WithService(new JsonPropertyGenerator("imageStretch", JsonPropertySerializers.StretchSerializer));
            // ImageVisible defaults to false; the image-visible attribute it produces is what the
            // CSS rule added in GenerateAdditionalData selects on.
            ImageVisibleSymbol = ExposePropertySymbol<HtmlContainerModel>
                    (ImageVisibleName, false)
                .WithService(new HtmlPropertyGenerator("image-visible", HtmlPropertySerializers.BooleanSerializer));

            // Raises the minimum width and height to 24 for this control type only; other
            // VisualModel types keep their own metadata.
            VisualModel.MinWidthSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(24f), typeof(HtmlContainerModel));
            VisualModel.MinHeightSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(24f), typeof(HtmlContainerModel));
        }

        /// <summary>The element name to be used for Xml persistence.</summary>
        public override XName XmlElementName
        {
            get { return XName.Get(HtmlContainerModelName, "http://www.ni.com/Controls.LabVIEW.Design"); }
        }

        /// <summary>
        /// Gets or sets the image source.
        /// </summary>
        public string ImageSource
        {
            get => ImmediateValueOrDefault<string>(ImageSourceSymbol);
            set => SetOrReplaceImmediateValue(ImageSourceSymbol, value);
        }

        /// <summary>
        /// Gets or sets whether the image stretches, fills, or scales to fit the placeholder.
        /// </summary>
        public SMStretch ImageStretch
        {
            get => ImmediateValueOrDefault<SMStretch>(ImageStretchSymbol);
            set => SetOrReplaceImmediateValue(ImageStretchSymbol, value);
        }

        /// <summary>
        /// Gets or sets whether the image is visible or showing placeholder content.
        /// </summary>
        public bool ImageVisible
        {
            get => ImmediateValueOrDefault<bool>(ImageVisibleSymbol);
            set => SetOrReplaceImmediateValue(ImageVisibleSymbol, value);
        }

        /// <inheritdoc />
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Matches on the symbol's name, so the three image names map to their declared types
            // and every other name defers to the base.
            switch (identifier.Name)
            {
                case ImageSourceName:
                    return typeof(string);
                case ImageStretchName:
                    return typeof(SMStretch);
                case ImageVisibleName:
                    return typeof(bool);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        /// <summary>
        /// The explicit implementation routes IStretchableImage.Stretch through ImageStretch, so
        /// both read and write the same stored value.
        /// </summary>
        SMStretch IStretchableImage.Stretch
        {
            get => ImageStretch;
            set => ImageStretch = value;
        }

        /// <inheritdoc/>
        public override QueryResult<T> QueryService<T>()
        {
            // Only the control-definition behavior query is answered here, with the behavior
            // supported in HTML control definitions; every other service query goes to the base.
            if (typeof(T) == typeof(IControlDefinitionBehavior))
            {
                return new QueryResult<T>(ControlDefinitionBehavior.SupportedInHtmlControlDefinitions as T);
            }

            return base.QueryService<T>();
        }

        /// <inheritdoc />
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator => new HtmlContainerHtmlGenerator();

        /// <inheritdoc />
        public override XamlGenerationHelper XamlGenerationHelper => null;

        /// <summary>
        /// Class for generating the html container in html.
        /// </summary>
        protected class HtmlContainerHtmlGenerator : PanelControlHtmlGenerator
        {
            /// <summary>
            /// Generates the ni-html-container model
            /// </summary>
            public override string JsonModelKind => "niHtmlContainer";

            /// <summary>
            /// Returns the tag name for Html Container
            /// </summary>
            public override string HtmlElementName => "ni-html-container";

            /// <inheritdoc />
            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
            {
                // Returns true even when the source is null or empty, leaving AttributeName and
                // AttributeValue unset, so the base method never handles this property.
                if (propertyName == ImageSourceName)
                {
                    context.AttributeLocation = HtmlAttributeLocation.Style;
                    if (!string.IsNullOrEmpty((string)propertyExpression.CurrentValue))
                    {
                        context.AttributeName = "--ni-placeholder-background";
                        // For example, a source of images/a.png yields the value
                        // url('images/a.png') under that custom property name.
                        context.AttributeValue = $"url('{propertyExpression.CurrentValue}')";
                    }

                    return true;
                }

                return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
            }

            /// <inheritdoc />
            protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
            {
                if (propertyName == ImageVisibleName)
                {
                    // The cast expects CurrentValue to be a boxed bool, the type GetPropertyType
                    // declares for this name.
                    return context.GenerateBoolean("imageVisible", (bool)propertyExpression.CurrentValue);
                }

                return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
            }

            /// <inheritdoc />
            public override void GenerateAdditionalData(UIModel model, TypelessHtmlElement uiElement, IHtmlGenerationContext context)
            {
                // Base data is added first, then a rule scoped to this element's default CSS
                // selector.
                base.GenerateAdditionalData(model, uiElement, context);

                var cssSelector = context.GetDefaultCssSelector(model);
                // The rule applies only to an element with the image-visible attribute and no
                // children, and uses the custom property as its background image; when no source
                // was set the variable is undefined, so no image is shown.
                uiElement.AddCssStyleAttribute(cssSelector + "[image-visible]:empty", "background-image", "var(--ni-placeholder-background)");
            }
        }
    }
}
