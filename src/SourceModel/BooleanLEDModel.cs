/*
 * Models an LED-style boolean control that is saved as an "LED" XML element and rebuilt from it.
 * The model stores one extra setting of its own, its shape, and that shape chooses a round or a
 * square control when XAML is generated. The static constructor replaces the inherited defaults
 * for foreground colors, text alignment and false background for this type only. The nested HTML
 * generator and the XAML helper each handle the true and false foreground colors themselves. All
 * other properties are passed on to the base button generators.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// This class represents the model for an LED control.
    /// </summary>
    [Foundation.Preserve(AllMembers = true)]
    public class BooleanLEDModel : BooleanContentButtonModel, IDirectionalControl, IHtmlGeneratorProvider
    {
        #region Property Symbols

        /// <summary>
        /// The same name serves as the XmlElementName and as the key on the parser factory
        /// attribute. Keeping one constant means a saved element and the factory that reads it back
        /// cannot drift apart.
        /// </summary>
        private const string LEDName = "LED";

        /// <summary>
        /// XML attribute name for <see cref="Shape"/> property.
        /// </summary>
        public const string ShapeName = @"Shape";

        /// <summary>
        /// XML attribute name for <see cref="OnColor"/> property.
        /// </summary>
        public const string OnColorName = @"OnColor";

        /// <summary>
        /// XML attribute name for <see cref="OffColor"/> property.
        /// </summary>
        public const string OffColorName = @"OffColor";

        /// <summary>
        /// Property symbol for a LED shape.
        /// </summary>
        public static readonly PropertySymbol ShapeSymbol =
            UIModel.ExposePropertySymbol<BooleanLEDModel>(ShapeName, LEDShape.Square)
                .WithService(new HtmlPropertyGenerator(@"shape", HtmlPropertySerializers.LowercaseStringSerializer))
                .WithService(new JsonPropertyGenerator(@"shape", JsonPropertySerializers.LowercaseStringSerializer));

        /// <summary>
        /// On Color property symbol.
        /// </summary>
        [Obsolete("Should use TrueBackground property instead")]
        public static readonly PropertySymbol OnColorSymbol =
            UIModel.ExposePropertySymbol<BooleanLEDModel>(OnColorName, null);

        /// <summary>
        /// Off Color property symbol.
        /// </summary>
        [Obsolete("Should use FalseBackground property instead")]
        public static readonly PropertySymbol OffColorSymbol = UIModel.ExposePropertySymbol<BooleanLEDModel>(OffColorName, null);

        #endregion

        #region Constructors

        /// <summary>
        /// Each override is registered against typeof(BooleanLEDModel), so the base button types
        /// keep their own defaults. A new LED therefore starts with a White true foreground, an
        /// NIBlack false foreground, centered text and the "brush_false" brush key for its false
        /// background.
        /// </summary>
        static BooleanLEDModel()
        {
            BooleanControlModel.TrueForegroundSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(SMColors.White),
                typeof(BooleanLEDModel));
            BooleanControlModel.FalseForegroundSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(SMColors.NIBlack),
                typeof(BooleanLEDModel));
            BooleanContentButtonModel.TextAlignmentSymbol.OverrideMetadata(
                new SerializablePropertySymbolMetadata(SMTextAlignment.Center), typeof(BooleanLEDModel));
            BooleanControlModel.FalseBackgroundSymbol.OverrideBrushKeyMetadata<BooleanLEDModel>("brush_false");
        }
        /// <summary>
        /// Creates a white LED.
        /// </summary>
        protected BooleanLEDModel()
        {
        }

        #endregion

        #region Public Properties

        /// <inheritdoc/>
        public override string SpecificKind => base.SpecificKind + Shape.ToString();

        /// <summary>
        /// Gets or sets a value indicating the circular or square shape of the LED control.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
        public LEDShape Shape
        {
            // When no immediate value has been set, the getter returns the symbol default, Square,
            // and not the first enum member.
            get => ImmediateValueOrDefault<LEDShape>(ShapeSymbol);
            set => SetOrReplaceImmediateValue(ShapeSymbol, value);
        }

        #endregion

        #region Overrides of Element

        /// <inheritdoc/>
        public override XName XmlElementName => XName.Get(LEDName, UIModel.XmlNamespaceURI);

        /// <inheritdoc/>
        public override object DefaultValue(PropertySymbol identifier)
        {
            // Content starts Collapsed on an LED, because this override runs before the base
            // default. Every other symbol still gets the default from the base class.
            if (identifier.Name == ContentVisibilityName)
            {
                return Visibility.Collapsed;
            }

            return base.DefaultValue(identifier);
        }
        #endregion

        #region Xml Parser Factory
        /// <summary>
        /// The constructor is protected, so this registered factory is how the parser builds an
        /// LED. Initialize(info) must run before the model is returned, so that the model is filled
        /// from the element it was parsed from.
        /// </summary>
        [XmlParserFactoryMethod(LEDName, UIModel.XmlNamespaceURI)]
        public static BooleanLEDModel Create(IElementCreateInfo info)
        {
            var model = new BooleanLEDModel();
            model.Initialize(info);
            return model;
        }
        #endregion

        #region Xaml Helper

        /// <inheritdoc/>
        public static Type GetControlType(LEDShape shape)
        {
            // Only Square yields SquareLED. Circle and any value that is not a named member, such
            // as (LEDShape)99, fall to the default case and yield RoundLED.
            switch (shape)
            {
                case LEDShape.Circle:
                default:
                    return typeof(RoundLED);
                case LEDShape.Square:
                    return typeof(SquareLED);
            }
        }

        /// <inheritdoc/>
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator => new BooleanLEDModelHtmlGenerator();

        #endregion

        #region Design Instance

        /// <inheritdoc/>
        protected override string ControlDesignSpecialization
        {
            get
            {
                // A Square LED gets the "Square" design specialization. Any other shape keeps the
                // base specialization.
                if (Shape == LEDShape.Square)
                    return @"Square";
                return base.ControlDesignSpecialization;
            }
        }

        /// <inheritdoc/>
        public override IEnumerable<PartInformation> ControlDesignParts
        {
            get
            {
                // A new list is built on every read, so callers may change it without touching
                // other callers. The four parts are background, true image, false image and
                // content placeholder.
                return new List<PartInformation>
                {
                    new PartInformation(CommonRenderProperties.BackgroundImageProperty,
                        LocalizedStrings.CommonRenderProperties_BackgroundImageName),
                    new PartInformation(BooleanRenderProperties.TrueImageProperty,
                        LocalizedStrings.BooleanRenderProperties_TrueImageName),
                    new PartInformation(BooleanRenderProperties.FalseImageProperty,
                        LocalizedStrings.BooleanRenderProperties_FalseImageName),
                    new PartInformation(CommonRenderProperties.ContentPlaceholderImageProperty,
                        LocalizedStrings.CommonRenderProperties_ContentPlaceholderImageName)
                };
            }
        }

        #endregion

        /// <inheritdoc/>
        public override XamlGenerationHelper XamlGenerationHelper => new BooleanLedXamlHelper(Shape);

        /// <summary>
        /// HTML generator for the LED control.
        /// </summary>
        protected class BooleanLEDModelHtmlGenerator : BooleanContentButtonModelHtmlGenerator
        {
            /// <inheritdoc/>
            public override string JsonModelKind => @"niBooleanLED";

            /// <inheritdoc/>
            public override string HtmlElementName => @"jqx-led";

            /// <inheritdoc/>
            public override string HtmlReadOnlyName => @"readonly";

            /// <inheritdoc />
            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
            {
                // The true and false foreground colors become CSS custom properties, and each
                // value is cast to SMColor first. TextAlignment returns false here and never
                // reaches the base generator, so the LED emits no HTML for it even though its
                // default is Center.
                switch (propertyName)
                {
                    case TrueForegroundName:
                        return BooleanControlModelHtmlGenerator.TryGenerateColor(context, (SMColor)propertyExpression.CurrentValue, @"--ni-true-foreground-color");
                    case FalseForegroundName:
                        return BooleanControlModelHtmlGenerator.TryGenerateColor(context, (SMColor)propertyExpression.CurrentValue, @"--ni-false-foreground-color");
                    case @"TextAlignment":
                        return false;
                    default:
                        return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
                }
            }

            /// <inheritdoc />
            protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
            {
                // This mirrors the HTML override, but the colors go to the JSON keys
                // trueForeground and falseForeground. TextAlignment is again stopped before the
                // base generator.
                switch (propertyName)
                {
                    case TrueForegroundName:
                        return BooleanControlModelHtmlGenerator.TryGenerateColor(context, (SMColor)propertyExpression.CurrentValue, @"trueForeground");
                    case FalseForegroundName:
                        return BooleanControlModelHtmlGenerator.TryGenerateColor(context, (SMColor)propertyExpression.CurrentValue, @"falseForeground");
                    case @"TextAlignment":
                        return false;
                    default:
                        return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
                }
            }
        }

        /// <summary>
        /// XAML helper for <see cref="RoundLED"/> and <see cref="SquareLED"/> controls.
        /// </summary>
        protected class BooleanLedXamlHelper : BooleanContentButtonXamlHelper
        {
            /// <summary>
            /// The shape is copied when XamlGenerationHelper is read, and that property builds a
            /// new helper on each access. A helper kept after Shape changes still reports the old
            /// control type.
            /// </summary>
            private readonly LEDShape _shape;

            /// <summary>
            /// Initializes a new instance of <see cref="BooleanLedXamlHelper"/> class.
            /// </summary>
            /// <param name="shape">Shape of the LED.</param>
            public BooleanLedXamlHelper(LEDShape shape)
            {
                _shape = shape;
            }

            /// <inheritdoc/>
            public override Type ControlType => GetControlType(_shape);

            /// <inheritdoc/>
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                // The foreground colors take the default attribute name and bypass the base
                // lookup. This pairs with VisitProperty, which writes them under plain names with
                // no namespace.
                switch (propertyName.Name)
                {
                    case TrueForegroundName:
                    case FalseForegroundName:
                        return DefaultAttributeName(propertyName);
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }

            /// <inheritdoc/>
            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // The cast throws if the model is not a BooleanLEDModel. Each foreground SMColor
                // is converted to a WPF Color and wrapped in a SolidColorBrush, so the XAML
                // attribute holds a brush rather than a raw color.
                BooleanLEDModel ledModel = (BooleanLEDModel)model;
                switch (propertySymbol.Name)
                {
                    case TrueForegroundName:
                        uiElement.AttributePropertyValues.Add(new NameWithNamespace(TrueForegroundName, string.Empty), new SolidColorBrush((Color)(SMColor)propertyValue.CurrentValue));
                        break;
                    case FalseForegroundName:
                        uiElement.AttributePropertyValues.Add(new NameWithNamespace(FalseForegroundName, string.Empty), new SolidColorBrush((Color)(SMColor)propertyValue.CurrentValue));
                        break;
                    default:
                        base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                        break;
                }
            }

            /// <inheritdoc/>
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // The base data is written first. Width and Height are then passed through
                // VisitUnsetProperty with the model's current values, so size data is produced for
                // the LED even when no value was set on those symbols.
                base.GenerateAdditionalData(model, uiElement, context);
                var typedModel = (BooleanLEDModel)model;

                VisitUnsetProperty(typedModel, VisualModel.WidthSymbol, typedModel.Width, uiElement, context);
                VisitUnsetProperty(typedModel, VisualModel.HeightSymbol, typedModel.Height, uiElement, context);
            }
        }
    }
}
