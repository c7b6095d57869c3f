/*
 * Defines the editor-side model of a Boolean button. It covers the extra persisted properties
 * (arrow direction, glyph, shape and text alignment), how the button is named, searched and
 * documented, and how it becomes XAML for the desktop control and HTML and JSON for the web
 * control. Property values live in registered property symbols, so each getter and setter goes
 * through the base class's immediate-value store rather than a field. The shape picks the desktop
 * control type and the design specialization string, while the nested HTML generator and XAML
 * helper translate individual properties by name. Content that is an ImageModel switches the
 * button to image-button behavior in search, documentation and text-alignment support.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using Foundation;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// The Source Model for the BooleanButton.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class BooleanButtonModel : BooleanControlModel,
        ITextAlignmentModel,
        IHtmlGeneratorProvider,
        IProvidePropertyBindingBehavior
    {
        #region Private Constants

        /// <summary>
        /// Shared by XmlElementName and the parser factory attribute on Create, so writing and
        /// reading the element always use the same name.
        /// </summary>
        private const string ButtonName = "Button";

        #endregion

        #region Public Fields

        /// <summary>
        /// Identifies the Direction property.
        /// </summary>
        public const string DirectionName = "Direction";

        /// <summary>
        /// Identifies the Direction Property.
        /// </summary>
        public static readonly PropertySymbol DirectionSymbol;

        /// <summary>
        /// Identifies the Glyph property.
        /// </summary>
        public const string GlyphName = "Glyph";

        /// <summary>
        /// Identifies the Glyph property.
        /// </summary>
        public static readonly PropertySymbol GlyphSymbol;

        /// <summary>
        /// Identifies the Shape property.
        /// </summary>
        public const string ShapeName = "Shape";

        /// <summary>
        /// Identifies the Shape property.
        /// </summary>
        public static readonly PropertySymbol ShapeSymbol;

        /// <summary>
        /// Identifies the TextAlignment property.
        /// </summary>
        public const string TextAlignmentName = "TextAlignment";

        /// <summary>
        /// Identifies the TextAlignment symbol.
        /// </summary>
        public static readonly PropertySymbol TextAlignmentSymbol;
        #endregion

        #region Constructor

        /// <summary>
        /// Registers the four properties with their defaults: Up, 0, RoundedRectangle and Center.
        /// It then overrides three inherited defaults for this type only: a white true foreground,
        /// a black false foreground and no border brush. That null border is what lets the HTML and
        /// JSON generators substitute their fixed default border brush.
        /// </summary>
        static BooleanButtonModel()
        {
            DirectionSymbol = ExposePropertySymbol<BooleanButtonModel>(DirectionName, ArrowDirection.Up);
            GlyphSymbol = ExposePropertySymbol<BooleanButtonModel>(GlyphName, default(int));
            ShapeSymbol = ExposePropertySymbol<BooleanButtonModel>(ShapeName, ButtonShape.RoundedRectangle);
            TextAlignmentSymbol = ExposePropertySymbol<BooleanButtonModel>(TextAlignmentName, SMTextAlignment.Center);

            TrueForegroundSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(SMColors.White), typeof(BooleanButtonModel));
            FalseForegroundSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(SMColors.NIBlack), typeof(BooleanButtonModel));
            BorderBrushSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(null), typeof(BooleanButtonModel));
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        protected BooleanButtonModel()
        {
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the value for the Direction property.
        /// </summary>
        public ArrowDirection Direction
        {
            get
            {
                // Returns the stored value, or the default registered in the static constructor
                // (Up) when none has been set.
                return ImmediateValueOrDefault<ArrowDirection>(DirectionSymbol);
            }
            set
            {
                // Stores the value against DirectionSymbol; there is no backing field, so the
                // symbol is the only place the value lives.
                SetOrReplaceImmediateValue(DirectionSymbol, value);
            }
        }

        /// <summary>
        /// Gets or sets the value for the Glyph property.
        /// </summary>
        public int Glyph
        {
            get
            {
                // Zero, the registered default, means no glyph; the HTML and JSON generators then
                // emit an empty string for it.
                return ImmediateValueOrDefault<int>(GlyphSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(GlyphSymbol, value);
            }
        }

        /// <summary>
        /// Gets or sets the value for the Shape property.
        /// </summary>
        public ButtonShape Shape
        {
            get
            {
                // Shape drives GetControlType, ControlDesignSpecialization and the XAML helper, so
                // changing it switches the generated desktop control.
                return ImmediateValueOrDefault<ButtonShape>(ShapeSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(ShapeSymbol, value);
            }
        }

        /// <summary>
        /// Gets or sets the value for the TextAlignment property.
        /// </summary>
        public SMTextAlignment TextAlignment
        {
            get
            {
                return ImmediateValueOrDefault<SMTextAlignment>(TextAlignmentSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(TextAlignmentSymbol, value);
            }
        }

        /// <summary>
        /// Denotes whether the text alignment property is supported for
        /// this current configuration of the Boolean Button model. (It is not
        /// supported if an image is used as the content of the button)
        /// </summary>
        public bool SupportsTextAlignment => Content is not ImageModel;

        /// <summary>
        /// Gets the ElementName for the control.
        /// </summary>
        public override XName XmlElementName
        {
            get
            {
                // Must match the name and namespace in Create's XmlParserFactoryMethod attribute,
                // or saved buttons would not be parsed back into this class.
                return XName.Get(ButtonName, SourceModelConstants.ControlsLabVIEWDesignXmlNamespace);
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns a service of the specified type, if possible.
        /// </summary>
        /// <typeparam name="T">The type of service being queried.</typeparam>
        /// <returns>A QueryResult object encapsulating the service.</returns>
        public override QueryResult<T> QueryService<T>()
        {
            // Only ISearchable is customized; every other service request falls through to the
            // base unchanged.
            if (typeof(T) == typeof(ISearchable))
            {
                // Reuses the first searchable service the base provides and falls back to a
                // default one wrapping this model. The adjustments below therefore apply to
                // whichever instance is returned.
                var serviceInstance = base.QueryService<ISearchable>().FirstOrDefault() ??
                                      new DefaultSearchableService(this);

                var searchable = serviceInstance;
                // An image button is reported with its own element type, built as DomainName
                // followed by ":ImageButton". It also has an empty child list, so no children are
                // listed under it.
                if (Content is ImageModel)
                {
                    searchable.ElementType = DomainName + ":ImageButton";
                    searchable.ChildElements = Enumerable.Empty<Element>();
                }

                // Because T is ISearchable on this path, the as-cast yields the service rather
                // than null.
                return new QueryResult<T>(searchable as T);
            }

            return base.QueryService<T>();
        }

        /// <summary>
        /// Invoked by the parser to create an instance of this class from xml.
        /// </summary>
        /// <param name="info">An object that encapsulates information about the XML element.</param>
        /// <returns>a BooleanButtonModel object.</returns>
        [XmlParserFactoryMethod(ButtonName, SourceModelConstants.ControlsLabVIEWDesignXmlNamespace)]
        public static BooleanButtonModel Create(IElementCreateInfo info)
        {
            // Initialize runs after construction so the parsed element info populates the new
            // model before the parser receives it.
            var model = new BooleanButtonModel();
            model.Initialize(info);
            return model;
        }

        public static Type GetControlType(ButtonShape shape)
        {
            // RoundedRectangle and any unrecognized shape map to BooleanButton; only Circular and
            // DirectionalArrow pick other control types.
            switch (shape)
            {
                case ButtonShape.RoundedRectangle:
                default:
                    return typeof(BooleanButton);
                case ButtonShape.Circular:
                    return typeof(RoundButton);
                case ButtonShape.DirectionalArrow:
                    return typeof(ArrowButton);
            }
        }

        /// <summary>
        /// Overridden to return a specialized name in the case an image is
        /// used as the content.  In this case, the name becomes Image Button.
        /// </summary>
        /// <returns>An IDocumentation implementation.</returns>
        protected override IDocumentation CreateDocumentation()
        {
            // Wraps the base documentation so that only the name is replaced. It uses the same
            // ImageModel test as SupportsTextAlignment and QueryService.
            var documentation = new Documentation(base.CreateDocumentation());

            if (Content is ImageModel)
            {
                documentation.Name = LocalizedStrings.ImageButton_DocumentationName;
            }
            
            return documentation;
        }
        
        /// <summary>
        /// Indicates whether a particular component element should be included in the element's tree view.
        /// </summary>
        /// <param name="component">A component element.</param>
        /// <returns><see langword="true"/> if the component should be included in this element's tree view, <see langword="false"/> if not.</returns>
        public override bool FilterComponent(Element component)
        {
            // Every component is kept in the tree view, with no filtering by kind.
            return true;
        }
        
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Matched by name, so a symbol named TextAlignment resolves to SMTextAlignment; all
            // other properties use the base mapping.
            if (identifier.Name == TextAlignmentName)
            {
                return typeof(SMTextAlignment);
            }

            return base.GetPropertyType(identifier);
        }
        #endregion

        #region IHTMLGeneratorProvider members

        /// <summary>
        /// A new generator is created on each access; it reads the model from the generation
        /// context rather than holding this instance.
        /// </summary>
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator => new BooleanButtonModelHtmlGenerator();

        #endregion

        protected override string ControlDesignSpecialization
        {
            get
            {
                var controlDesignSpecialization = string.Empty;
                // RoundedRectangle, Circular and any other non-arrow shape all give "Round". For
                // DirectionalArrow the direction is appended: Down gives "ArrowDown", Up gives
                // "ArrowUp" and Left gives "ArrowLeft". Any other direction leaves plain "Arrow".
                switch (Shape)
                {
                    default:
                        controlDesignSpecialization = "Round";
                        break;
                    case ButtonShape.DirectionalArrow:
                        controlDesignSpecialization = "Arrow";
                        switch (Direction)
                        {
                            case ArrowDirection.Down:
                                controlDesignSpecialization += "Down";
                                break;
                            case ArrowDirection.Up:
                                controlDesignSpecialization += "Up";
                                break;
                            case ArrowDirection.Left:
                                controlDesignSpecialization += "Left";
                                break;
                        }
                        break;
                }
                return controlDesignSpecialization;
            }
        }
        /// <summary>
        /// Lists the images a design can supply for this control. Of the four, only the content
        /// placeholder can be imported by the user and is cleared when its component is deleted.
        /// </summary>
        public override IEnumerable<PartInformation> ControlDesignParts => new[]
        {
            new PartInformation(
                CommonRenderProperties.BackgroundImageProperty,
                LocalizedStrings.CommonRenderProperties_BackgroundImageName),
            new PartInformation(BooleanRenderProperties.TrueImageProperty,
                LocalizedStrings.BooleanRenderProperties_TrueImageName),
            new PartInformation(
                BooleanRenderProperties.FalseImageProperty,
                LocalizedStrings.BooleanRenderProperties_FalseImageName),
            new PartInformation(
                CommonRenderProperties.ContentPlaceholderImageProperty,
                LocalizedStrings.CommonRenderProperties_ContentPlaceholderImageName,
                PartBehaviors.UserImportable | PartBehaviors.ClearedWhenComponentIsDeleted)
        };

        /// <summary>
        /// Creates a moderator which allows binding properties to source files
        /// </summary>
        public PropertyTypeModerator CreateModerator() => new ContentControlPropertyTypeModerator(this, true);

        /// <summary>
        /// The helper captures Shape at the moment it is created, so a helper obtained before a
        /// shape change still generates the old control type.
        /// </summary>
        public override XamlGenerationHelper XamlGenerationHelper =>
            new BooleanButtonXamlHelper(Shape);

        #region Html Generator for BooleanButtonModel

        /// <summary>
        /// Maps model properties to attributes and CSS variables of the web toggle-button element
        /// for HTML, and to camel-case keys for JSON. Properties it does not handle go to the base
        /// generator.
        /// </summary>
        protected class BooleanButtonModelHtmlGenerator : BooleanControlModelHtmlGenerator
        {
            /// <summary>
            /// Used in both the HTML and JSON paths whenever the border brush is null, which is
            /// this type's default after the static constructor override.
            /// </summary>
            private static readonly SMBrush _defaultBorderBrush = new SMSolidColorBrush(255, 168, 171, 174);

            public override string JsonModelKind { get; } = @"niBooleanButton";

            public override string HtmlElementName { get; } = @"jqx-toggle-button";

            public override string HtmlReadOnlyName { get; } = @"readonly";

            /// <summary>
            /// This generator writes these two attributes itself from Glyph and Content, so they
            /// are reserved on top of the base names.
            /// </summary>
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model) =>
                base.GetReservedHtmlAttributeNames(model)
                    .Concat(new[]
                        {
                            "glyph-content",
                            "text-content"
                        }
                    );

            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
            {
                var booleanButtonModel = (BooleanButtonModel)context.ControlModel;
                // Foreground colors become CSS custom properties, and the border brush falls back
                // to the default brush. Glyph and Content are read from the model itself rather
                // than from the property expression.
                switch (propertyName)
                {
                    case TrueForegroundName:
                        return TryGenerateColor(context, (SMColor)propertyExpression.CurrentValue, "--ni-true-foreground-color");
                    case FalseForegroundName:
                        return TryGenerateColor(context, (SMColor)propertyExpression.CurrentValue, "--ni-false-foreground-color");
                    case BorderBrushName:
                        var borderBrush = (SMBrush)propertyExpression.CurrentValue ?? _defaultBorderBrush;
                        return TryGenerateBorderBrush(borderBrush, context);
                    case GlyphName:
                        return TryGenerateGlyphContent(context, booleanButtonModel, "glyph-content");
                    case ContentName:
                        return TryGenerateTextContent(context, booleanButtonModel, "text-content");
                }
                return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
            }

            protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
            {
                var booleanButtonModel = (BooleanButtonModel)context.ControlModel;
                // Handles the same property set as the HTML path, written as JSON keys instead.
                // The border goes through the base TryGenerateBrush under borderColor rather than
                // through the CSS-variable path.
                switch (propertyName)
                {
                    case TrueForegroundName:
                        return TryGenerateColor(context, (SMColor)propertyExpression.CurrentValue, "trueForeground");
                    case FalseForegroundName:
                        return TryGenerateColor(context, (SMColor)propertyExpression.CurrentValue, "falseForeground");
                    case BorderBrushName:
                        var borderBrush = (SMBrush)propertyExpression.CurrentValue ?? _defaultBorderBrush;
                        return TryGenerateBrush(context, borderBrush, "borderColor");
                    case GlyphName:
                        return TryGenerateGlyphContent(context, booleanButtonModel, "glyphContent");
                    case ContentName:
                        return TryGenerateTextContent(context, booleanButtonModel, "textContent");                 
                }

                return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
            }

            private static bool TryGenerateGlyphContent(IHtmlPropertyGenerationContext context, BooleanButtonModel booleanButtonModel, string attributeName)
            {
                // Glyph is treated as a UTF-32 code point: its four bytes, in machine byte order,
                // are decoded as one character. For example, 0x41 on a little-endian machine gives
                // bytes 41 00 00 00 and the string "A". Zero gives an empty string instead of a
                // NUL character.
                string glyphValue = booleanButtonModel.Glyph == default(int) ? string.Empty : System.Text.Encoding.UTF32.GetString(BitConverter.GetBytes(booleanButtonModel.Glyph));
                return context.GenerateString(attributeName, glyphValue);
            }

            private static bool TryGenerateTextContent(IHtmlPropertyGenerationContext context, BooleanButtonModel booleanButtonModel, string attributeName)
            {
                // Content is passed through when it is a string; other content yields null.
                return context.GenerateString(attributeName, booleanButtonModel.Content as string);
            }

            private static bool TryGenerateBorderBrush(SMBrush brush, HtmlPropertyGenerationContext context)
            {
                // A null brush emits nothing and reports false.
                if (brush == null)
                {
                    return false;
                }

                // The border is written into the style attribute as CSS variables rather than as
                // an element attribute.
                context.AttributeLocation = HtmlAttributeLocation.Style;

                // Gradient brushes and solid brushes are written under different variable
                // prefixes.
                string cssVarPrefix = brush is ISMGradientBrush 
                    ? "--ni-border-gradient" 
                    : "--ni-border-color";

                return context.GenerateBrush(cssVarPrefix, brush);
            }
        }

        #endregion

        #region XAML Generation helper for BooleanButtonModel

        /// <summary>
        /// Translates model properties into XAML attributes for the desktop control type chosen
        /// from the shape captured at construction.
        /// </summary>
        protected class BooleanButtonXamlHelper : BooleanControlXamlHelper
        {
            private readonly ButtonShape _shape;

            public BooleanButtonXamlHelper(ButtonShape shape)
            {
                _shape = shape;
            }

            public override Type ControlType => GetControlType(_shape);

            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                // Direction gets its default attribute name only for arrow buttons; for every
                // other shape it takes the base naming.
                if ((_shape == ButtonShape.DirectionalArrow) && (propertyName.Name == DirectionName))
                {
                    return DefaultAttributeName(propertyName);
                }

                return base.AttributeName(model, propertyName);
            }

            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                var booleanButtonModel = (BooleanButtonModel)model;
                // TextAlignment is written as an attached property, and the two foreground colors
                // become solid-color brushes under unqualified attribute names. Everything else is
                // handled by the base helper.
                switch (propertySymbol.Name)
                {
                    case TextAlignmentName:
                        booleanButtonModel.SetAttachedTextAlignmentPropertyOnXaml(uiElement);
                        break;
                    case TrueForegroundName:
                        var trueForegroundBrushName = new NameWithNamespace(TrueForegroundName, string.Empty);
                        uiElement.AttributePropertyValues.Add(trueForegroundBrushName, new SMSolidColorBrush((SMColor)propertyValue.CurrentValue).ToBrush());
                        break;
                    case FalseForegroundName:
                        var falseForegroundBrushName = new NameWithNamespace(FalseForegroundName, string.Empty);
                        uiElement.AttributePropertyValues.Add(falseForegroundBrushName, new SMSolidColorBrush((SMColor)propertyValue.CurrentValue).ToBrush());
                        break;
                    default:
                        base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                        break;
                }
            }
        }
        #endregion
    }
}
