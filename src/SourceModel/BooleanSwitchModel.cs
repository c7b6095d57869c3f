/*
 * Models a boolean switch that is saved as a "Switch" XML element and comes in three shapes:
 * Rectangle, Circle and Power. Shape and Orientation together decide the control type, the design
 * specialization, the design parts, the specific kind and the HTML element and JSON kind names.
 * The HTML generator keeps a reference to the model and reads Shape each time it needs it. The
 * XAML helper copies the shape once when it is created. FalseContentVisibility is written to HTML
 * as a CSS property and to JSON as a boolean. The generators also leave out the true and false
 * background in JSON and add a click switch mode at design time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// This class represents the model for a Switch control.
    /// </summary>
    [Foundation.Preserve(AllMembers = true)]
    public partial class BooleanSwitchModel : BooleanContentButtonModel, IHtmlGeneratorProvider
    {
        #region Symbols

        /// <summary>
        /// This constant is both the XmlElementName and the key on the parser factory attribute.
        /// Keep them identical so saved switches load through Create.
        /// </summary>
        private const string SwitchName = @"Switch";

        /// <summary>
        /// XML attribute name for the Shape property.
        /// </summary>
        public const string ShapeName = @"Shape";

        /// <summary>
        /// XML attribute name for the Orientation property.
        /// </summary>
        public const string OrientationName = @"Orientation";

        /// <summary>
        /// XML attribute name for the FalseContentVisibility property.
        /// </summary>
        public const string FalseContentVisibilityName = @"FalseContentVisibility";

        internal const double HorizontalSliderSwitchMinimumThickness = 8.0;
        internal const double VerticalSliderSwitchMinimumThickness = 12.0;
        internal const double SliderSwitchMinimumLength = 24.0;

        internal const int VerticalSliderSwitchContentLeftMargin = 5;

        /// <summary>
        /// Initializes a new instance of BooleanSwitchModel.
        /// </summary>
        protected BooleanSwitchModel()
        {
        }

        /// <summary>
        /// Property symbol for a Switch shape.
        /// </summary>
        public static readonly PropertySymbol ShapeSymbol = UIModel.ExposePropertySymbol<BooleanSwitchModel>(ShapeName, SwitchShape.Rectangle);

        /// <summary>
        /// Property symbol for a Switch Orientation.
        /// </summary>
        public static readonly PropertySymbol OrientationSymbol =
            UIModel.ExposePropertySymbol<BooleanSwitchModel>(OrientationName, SMOrientation.Horizontal)
                .WithService(new HtmlPropertyGenerator(@"orientation", HtmlPropertySerializers.OrientationSerializer))
                .WithService(new JsonPropertyGenerator(@"orientation", JsonPropertySerializers.OrientationSerializer));

        /// <summary>
        /// Property symbol for FalseContentVisibilityName property.
        /// </summary>
        public static readonly PropertySymbol FalseContentVisibilitySymbol = UIModel.ExposePropertySymbol<BooleanSwitchModel>(FalseContentVisibilityName, Visibility.Visible);
        #endregion

        #region Public Properties

        /// <summary>
        /// The generator holds the model itself rather than a copy of its shape. So JsonModelKind
        /// and HtmlElementName follow the current Shape each time they are read. Rectangle maps to
        /// the switch names; Circle and Power both map to the power button names.
        /// </summary>
        protected class BooleanSwitchModelHtmlGenerator : BooleanContentButtonModelHtmlGenerator
        {
            private BooleanSwitchModel _model;

            public BooleanSwitchModelHtmlGenerator(BooleanSwitchModel model)
            {
                _model = model;
            }

            #region HTML Codegen Overrides

            /// <inheritdoc/>
            public override string JsonModelKind => _model.Shape == SwitchShape.Rectangle ? @"niBooleanSwitch" : @"niBooleanPowerButton";

            /// <inheritdoc/>
            public override string HtmlElementName => _model.Shape == SwitchShape.Rectangle ? @"jqx-switch-button" : @"jqx-power-button";

            /// <inheritdoc/>
            public override string HtmlReadOnlyName => @"readonly";

            /// <summary>
            /// "switch-mode" is added to the base reserved names. This matches the attribute that
            /// GenerateAdditionalData writes at design time.
            /// </summary>
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                return base.GetReservedHtmlAttributeNames(model).Concat(new[]
                    {
                        "switch-mode"
                    });
            }

            /// <inheritdoc />
            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
            {
                // FalseContentVisibility is passed to TryGenerateContentVisibility as the CSS
                // custom property --ni-false-content-display. Every other name goes to the base
                // generator.
                switch (propertyName)
                {
                    case FalseContentVisibilityName:
                        return TryGenerateContentVisibility(context, (Visibility)propertyExpression.CurrentValue, @"--ni-false-content-display");
                    default:
                        return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
                }
            }

            /// <inheritdoc />
            protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
            {
                switch (propertyName)
                {
                    case FalseContentVisibilityName:
                        // Only Visible gives true, so Hidden and Collapsed both serialize as
                        // false. The JSON therefore cannot tell those two apart.
                        return context.GenerateBoolean(@"falseContentVisibility", ((Visibility)propertyExpression.CurrentValue) == Visibility.Visible);

                    // Skip False/True background properties
                    case BooleanControlModel.TrueBackgroundName:
                    // Returning false for both background names stops them before the base
                    // generator, so no JSON is written for them.
                    case BooleanControlModel.FalseBackgroundName:
                        return false;
                    default:
                        return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
                }
            }

            public override void GenerateAdditionalData(UIModel model, TypelessHtmlElement uiElement, IHtmlGenerationContext context)
            {
                base.GenerateAdditionalData(model, uiElement, context);

                // The click switch mode is added only when the DesignTime hint flag is set. Other
                // generation runs leave the attribute out.
                if (context.Hints.AreFlagsSet(HtmlGenerationHints.DesignTime))
                {
                    uiElement.AddHtmlAttribute("switch-mode", @"click");
                }
            }

            #endregion
        }

        /// <inheritdoc/>
        public override string SpecificKind => base.SpecificKind + Shape + (Shape == SwitchShape.Rectangle ? Orientation.ToString() : string.Empty);

        /// <summary>
        /// Gets or sets the Visibility for false content.
        /// </summary>
        public Visibility FalseContentVisibility
        {
            // If nothing has been set, the getter returns the symbol default, Visible.
            get => ImmediateValueOrDefault<Visibility>(FalseContentVisibilitySymbol);
            set => SetOrReplaceImmediateValue(FalseContentVisibilitySymbol, value);
        }

        /// <summary>
        /// Gets or sets the shape of the power button.
        /// </summary>
        public SwitchShape Shape
        {
            // If nothing has been set, the shape is Rectangle, which maps to SliderSwitch.
            get => ImmediateValueOrDefault<SwitchShape>(ShapeSymbol);
            set => SetOrReplaceImmediateValue(ShapeSymbol, value);
        }

        /// <summary>
        /// Gets or sets the orientation of the switch.
        /// </summary>
        public SMOrientation Orientation
        {
            // If nothing has been set, the orientation is Horizontal. Only a Rectangle adds
            // orientation to SpecificKind; for example, Rectangle with Vertical appends
            // "RectangleVertical", while Power appends just "Power".
            get => ImmediateValueOrDefault<SMOrientation>(OrientationSymbol);
            set => SetOrReplaceImmediateValue(OrientationSymbol, value);
        }

        #endregion

        #region Overrides of Element

        /// <inheritdoc/>
        public override XName XmlElementName => XName.Get(SwitchName, UIModel.XmlNamespaceURI);

        #endregion

        #region Xml Parser Factory
        /// <summary>
        /// The constructor is protected, so the parser creates switches here. Initialize(info) must
        /// run before the model is handed back.
        /// </summary>
        [XmlParserFactoryMethod(SwitchName, UIModel.XmlNamespaceURI)]
        public static BooleanSwitchModel Create(IElementCreateInfo info)
        {
            var model = new BooleanSwitchModel();
            model.Initialize(info);
            return model;
        }

        /// <inheritdoc/>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Shape and Orientation report their enum types. FalseContentVisibility is not listed,
            // so its type comes from the base class.
            switch (identifier.Name)
            {
                case ShapeName:
                    return typeof(SwitchShape);
                case OrientationName:
                    return typeof(SMOrientation);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        #endregion

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validated")]
        public static Type GetControlType(SwitchShape shape)
        {
            // Rectangle and any unnamed enum value fall to SliderSwitch. Circle gives RoundSwitch
            // and Power gives PowerButton.
            switch (shape)
            {
                case SwitchShape.Rectangle:
                default:
                    return typeof(SliderSwitch);
                case SwitchShape.Circle:
                    return typeof(RoundSwitch);
                case SwitchShape.Power:
                    return typeof(PowerButton);
            }
        }

        /// <summary>
        /// Every shape except Power reports support for text alignment.
        /// </summary>
        public override bool SupportsTextAlignment => Shape != SwitchShape.Power;

        /// <summary>
        /// A new generator is built on each access and bound to this model. The JSON kind and
        /// element name it reports therefore follow later Shape changes.
        /// </summary>
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator => new BooleanSwitchModelHtmlGenerator(this);

        #region Design Instance

        /// <inheritdoc/>
        protected override string ControlDesignSpecialization
        {
            get
            {
                // Circle matches no case and leaves the string empty. Vertical is appended for
                // every shape. For example, Rectangle with Vertical gives "SliderVertical", Circle
                // with Vertical gives "Vertical", and Power with Horizontal gives "Power".
                string switchType = string.Empty;

                switch (Shape)
                {
                    case SwitchShape.Power:
                        switchType = @"Power";
                        break;
                    case SwitchShape.Rectangle:
                        switchType = @"Slider";
                        break;

                }

                if (Orientation == SMOrientation.Vertical)
                    switchType += @"Vertical";

                return switchType;
            }
        }

        /// <inheritdoc/>
        public override IEnumerable<PartInformation> ControlDesignParts
        {
            get
            {
                // Only the Rectangle shape uses per-orientation track, thumb and content parts.
                // Circle and Power fall through to the two image parts further down.
                if (Shape == SwitchShape.Rectangle)
                {
                    // The vertical slider lists six parts. Its two content placeholders also get
                    // hover animation and a keyboard focus border.
                    if (Orientation == SMOrientation.Vertical)
                    {
                        return new List<PartInformation>
                        {
                            new PartInformation(BooleanRenderProperties.VerticalTrueTrackImageProperty,
                                LocalizedStrings
                                    .BooleanRenderProperties_VerticalTrueTrackImageName),
                            new PartInformation(BooleanRenderProperties.VerticalFalseTrackImageProperty,
                                LocalizedStrings
                                    .BooleanRenderProperties_VerticalFalseTrackImageName),
                            new PartInformation(BooleanRenderProperties.VerticalFalseThumbImageProperty,
                                LocalizedStrings
                                    .BooleanRenderProperties_VerticalFalseThumbImageName),
                            new PartInformation(BooleanRenderProperties.VerticalTrueThumbImageProperty,
                                LocalizedStrings
                                    .BooleanRenderProperties_VerticalTrueThumbImageName),
                            new PartInformation(
                                BooleanRenderProperties.VerticalTrueContentPlaceholderImageProperty,
                                LocalizedStrings
                                    .BooleanRenderProperties_VerticalTrueContentImageName,
                                PartBehaviors.HoverAnimation |
                                PartBehaviors.KeyboardFocusBorder),
                            new PartInformation(
                                BooleanRenderProperties.VerticalFalseContentPlaceholderImageProperty,
                                LocalizedStrings
                                    .BooleanRenderProperties_VerticalFalseContentImageName,
                                PartBehaviors.HoverAnimation |
                                PartBehaviors.KeyboardFocusBorder)
                        };
                    }
                    else // horizontal
                    {
                        // The horizontal set has the same six roles as the vertical one, read from
                        // the Horizontal render properties.
                        return new List<PartInformation>
                        {
                            new PartInformation(BooleanRenderProperties.HorizontalTrueTrackImageProperty,
                                LocalizedStrings.BooleanRenderProperties_HorizontalTrueTrackImageName),
                            new PartInformation(BooleanRenderProperties.HorizontalFalseTrackImageProperty,
                                LocalizedStrings.BooleanRenderProperties_HorizontalFalseTrackImageName),
                            new PartInformation(BooleanRenderProperties.HorizontalTrueThumbImageProperty,
                                LocalizedStrings.BooleanRenderProperties_HorizontalTrueThumbImageNamE),
                            new PartInformation(BooleanRenderProperties.HorizontalFalseThumbImageProperty,
                                LocalizedStrings.BooleanRenderProperties_HorizontalFalseThumbImageName),
                            new PartInformation(
                                BooleanRenderProperties.HorizontalTrueContentPlaceholderImageProperty,
                                LocalizedStrings
                                    .BooleanRenderProperties_HorizontalTrueContentImageName,
                                PartBehaviors.HoverAnimation |
                                PartBehaviors.KeyboardFocusBorder),
                            new PartInformation(
                                BooleanRenderProperties.HorizontalFalseContentPlaceholderImageProperty,
                                LocalizedStrings
                                    .BooleanRenderProperties_HorizontalFalseContentImageName,
                                PartBehaviors.HoverAnimation |
                                PartBehaviors.KeyboardFocusBorder)
                        };
                    }
                }
                else
                {
                    // Circle and Power share just the true and false images, with no track, thumb
                    // or content parts.
                    return new List<PartInformation>
                    {
                        new PartInformation(BooleanRenderProperties.TrueImageProperty,
                            LocalizedStrings.BooleanRenderProperties_TrueImageName),
                        new PartInformation(BooleanRenderProperties.FalseImageProperty,
                            LocalizedStrings.BooleanRenderProperties_FalseImageName)
                    };
                }
            }
        }


        #endregion

        /// <inheritdoc/>
        public override XamlGenerationHelper XamlGenerationHelper => new BooleanSwitchXamlHelper(Shape);

        /// <summary>
        /// The shape is copied when XamlGenerationHelper is read, and each read builds a new
        /// helper. A helper kept after Shape changes still uses the old shape.
        /// </summary>
        private sealed class BooleanSwitchXamlHelper : BooleanContentButtonXamlHelper
        {
            private readonly SwitchShape _shape;

            public BooleanSwitchXamlHelper(SwitchShape shape)
            {
                _shape = shape;
            }

            public override Type ControlType => GetControlType(_shape);

            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                // Orientation takes the default attribute name for Rectangle and Circle. For Power
                // it goes to the base lookup. FalseContentVisibility takes the default name for
                // every shape.
                if (_shape != SwitchShape.Power && propertyName.Name == OrientationName)
                {
                    return DefaultAttributeName(propertyName);
                }
                if (propertyName.Name == FalseContentVisibilityName)
                {
                    return DefaultAttributeName(propertyName);
                }
                return base.AttributeName(model, propertyName);
            }
        }
    }
}
