/*
 * Holds the settings of one limit on a Cartesian axis: on/off state, fill and stroke brushes, fill
 * opacity, dash style, line width and the limit value. It turns these into XAML for a
 * RangeAnnotation. Each setting is an immediate value keyed by a static PropertySymbol, so a value
 * that was never set reads back as the default registered on that symbol. During XAML generation
 * the nested helper renames each setting to a RangeAnnotation attribute, multiplies Opacity into
 * both brushes instead of writing it, and uses the owning axis to pick the range direction and to
 * link the annotation to that axis. The owner must be a CartesianAxisModel, since the helper casts
 * to it without a check in three places.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;
using NationalInstruments.Controls;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Restricted;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Source model of the <see cref="RangeLimit"/> Control.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This class represents core functionality but does not have code coupling because of the static constructor.")]
    public class RangeLimitModel : UIModel, IXamlGeneratorProvider
    {
        #region Properties, Delegates, and Fields

        /// <summary>
        /// Name of the RangeLimit element.
        /// </summary>
        public const string RangeLimitName = "RangeLimit";

        /// <summary>
        /// Name of the enabled property.
        /// </summary>
        public const string EnabledName = "Enabled";

        /// <summary>
        /// Name of the fill property.
        /// </summary>
        public const string FillName = "Fill";

        /// <summary>
        /// Name of the opacity property.
        /// </summary>
        public const string OpacityName = "Opacity";

        /// <summary>
        /// Name of the stroke property.
        /// </summary>
        public const string StrokeName = "Stroke";

        /// <summary>
        /// Name of the stroke style property.
        /// </summary>
        public const string StrokeStyleName = "StrokeStyle";

        /// <summary>
        /// Name of the stroke width property.
        /// </summary>
        public const string StrokeWidthName = "StrokeWidth";

        /// <summary>
        /// Name of the value property.
        /// </summary>
        public const string ValueName = "Value";

        /// <summary>
        /// Symbol of the enabled property.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "A static constructor is needed because of how the property symbol is initialized.")]
        public static readonly PropertySymbol EnabledSymbol = ExposePropertySymbol<RangeLimitModel>(
                EnabledName,
                false);

        /// <summary>
        /// Symbol of the fill property.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "A static constructor is needed because of how the property symbol is initialized.")]
        public static readonly PropertySymbol FillSymbol = ExposePropertySymbol<RangeLimitModel>(
                FillName,
                null,
                SMBrushPropertyExpressionSerializer.StaticInstance);

        /// <summary>
        /// Symbol of the opacity property.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "A static constructor is needed because of how the property symbol is initialized.")]
        public static readonly PropertySymbol OpacitySymbol = ExposePropertySymbol<RangeLimitModel>(
                OpacityName,
                0.4);

        /// <summary>
        /// Symbol of the stroke property.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "A static constructor is needed because of how the property symbol is initialized.")]
        public static readonly PropertySymbol StrokeSymbol = ExposePropertySymbol<RangeLimitModel>(
                StrokeName,
                null,
                SMBrushPropertyExpressionSerializer.StaticInstance);

        /// <summary>
        /// Symbol of the stroke style property.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "A static constructor is needed because of how the property symbol is initialized.")]
        public static readonly PropertySymbol StrokeStyleSymbol = ExposePropertySymbol<RangeLimitModel>(
                StrokeStyleName,
                LineStyle.Solid);

        /// <summary>
        /// Symbol of the stroke width property.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "A static constructor is needed because of how the property symbol is initialized.")]
        public static readonly PropertySymbol StrokeWidthSymbol = ExposePropertySymbol<RangeLimitModel>(
                StrokeWidthName,
                1.0);

        /// <summary>
        /// Symbol of the value property.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "A static constructor is needed because of how the property symbol is initialized.")]
        public static readonly PropertySymbol ValueSymbol = ExposePropertySymbol<RangeLimitModel>(
                ValueName,
                Double.PositiveInfinity);

        /// <summary>
        /// Whether or not the range limit has been enabled.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "This is the representation name.")]
        public bool Enabled
        {
            // Reads false until set, because false is the default registered on EnabledSymbol; the
            // XAML helper turns this flag into a Visibility value.
            get { return ImmediateValueOrDefault<bool>(EnabledSymbol); }
            set { SetOrReplaceImmediateValue(EnabledSymbol, value); }
        }

        /// <summary>
        /// Value of the brush used to fill the region between the limits.
        /// </summary>
        public SMBrush Fill
        {
            // The symbol default is null, but Initialize replaces it with a solid brush, so a
            // model built through Create starts with a fill.
            get { return ImmediateValueOrDefault<SMBrush>(FillSymbol); }
            set { SetOrReplaceImmediateValue(FillSymbol, value); }
        }

        /// <summary>
        /// Value of the opacity of the fill.
        /// </summary>
        public double Opacity
        {
            // Defaults to 0.4; it is never written as its own attribute and is instead multiplied
            // into the alpha of the Fill and Stroke colors.
            get { return ImmediateValueOrDefault<double>(OpacitySymbol); }
            set { SetOrReplaceImmediateValue(OpacitySymbol, value); }
        }

        /// <summary>
        /// Value of the brush used to draw the boundaries.
        /// </summary>
        public SMBrush Stroke
        {
            // Same default handling as Fill: null on the symbol, replaced with a solid brush by
            // Initialize.
            get { return ImmediateValueOrDefault<SMBrush>(StrokeSymbol); }
            set { SetOrReplaceImmediateValue(StrokeSymbol, value); }
        }

        /// <summary>
        /// Value of the dash style used for drawing the boundaries.
        /// </summary>
        public LineStyle StrokeStyle
        {
            // Defaults to Solid; the helper translates it into a StrokeDashArray.
            get { return ImmediateValueOrDefault<LineStyle>(StrokeStyleSymbol); }
            set { SetOrReplaceImmediateValue(StrokeStyleSymbol, value); }
        }

        /// <summary>
        /// Weight of the boundry lines.
        /// </summary>
        public double StrokeWidth
        {
            // Defaults to 1.0 and is written out as StrokeThickness.
            get { return ImmediateValueOrDefault<double>(StrokeWidthSymbol); }
            set { SetOrReplaceImmediateValue(StrokeWidthSymbol, value); }
        }

        /// <summary>
        /// The limit.
        /// </summary>
        public double Value
        {
            // Defaults to positive infinity, so an unset limit lies beyond every finite axis
            // value.
            get { return ImmediateValueOrDefault<double>(ValueSymbol); }
            set { SetOrReplaceImmediateValue(ValueSymbol, value); }
        }

        /// <summary>
        /// Gets the name of the XML element used when exporting this model.
        /// </summary>
        public override XName XmlElementName
        {
            get
            {
                // The element is named RangeLimit in the panel design namespace, the same name the
                // Create factory method is registered for.
                return XName.Get(RangeLimitName, PanelDataModel.DesignNamespace.NamespaceName);
            }
        }

        /// <summary>
        /// Deserialize a RangeLimit Source Model from IElementCreateInfo.
        /// </summary>
        /// <param name="info">The given IElementCreateInfo.</param>
        /// <returns>The RangeLimit source model.</returns>
        [XmlParserFactoryMethod(RangeLimitName, PanelDataModel.DesignNamespaceName)]
        public static RangeLimitModel Create(IElementCreateInfo info)
        {
            // Registered through XmlParserFactoryMethod, so the parser builds the model here, and
            // Initialize then applies the starting brushes.
            var proxy = new RangeLimitModel();
            proxy.Initialize(info);
            return proxy;
        }

        #endregion

        #region Public Member Functions

        /// <summary>
        /// Initialize the source model.
        /// </summary>
        /// <param name="info">Element create info.</param>
        protected override void Initialize(IElementCreateInfo info)
        {
            // Both brushes get the same solid color; Opacity later scales its alpha when XAML is
            // produced.
            Fill = new SMSolidColorBrush(0xFF, 0xEE, 0x1C, 0x24);
            Stroke = new SMSolidColorBrush(0xFF, 0xEE, 0x1C, 0x24);
        }

        /// <summary>
        /// Return a copy of the given SMBrush with the opacity multiplied into the colors.
        /// </summary>
        /// <param name="modelBrush">Given SMBrush.</param>
        /// <param name="opacity">The multiplier.</param>
        /// <returns>WPF Brush.</returns>
        public static System.Windows.Media.Brush ConvertBrushWithOpacity(SMBrush modelBrush, double opacity)
        {
            // Stays null for any brush kind not handled below, including a null modelBrush and
            // gradient brushes that are neither linear nor radial.
            System.Windows.Media.Brush wpfBrush = null;

            if (modelBrush is SMSolidColorBrush)
            {
                // Only alpha is scaled; red, green and blue pass through. Example: alpha 255 with
                // opacity 0.4 gives 102. Convert.ToByte rounds the product and throws
                // OverflowException when it falls outside 0 to 255, as with an opacity above 1 on
                // a fully opaque color.
                SMSolidColorBrush tempBrush = (SMSolidColorBrush)modelBrush;

                // The color component's opacity, on a sliding scale (value between 0 and 1)
                wpfBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Convert.ToByte(tempBrush.Color.Alpha * opacity), tempBrush.Color.Red, tempBrush.Color.Green, tempBrush.Color.Blue));
            }
            else if (modelBrush is ISMGradientBrush)
            {
                ISMGradientBrush gradientBrush = (ISMGradientBrush)modelBrush;
                var stops = new List<System.Windows.Media.GradientStop>();

                // Every stop is rebuilt with its original offset and an alpha scaled by opacity,
                // so the same stop list serves both linear and radial brushes.
                foreach (SMGradientStop stop in gradientBrush.GradientStops)
                {
                    // The color component's opacity, on a sliding scale (value between 0 and 1)
                    SMColor color = stop.Color;
                    System.Windows.Media.Color buildColor = System.Windows.Media.Color.FromArgb(Convert.ToByte(color.Alpha * opacity), color.Red, color.Green, color.Blue);
                    stops.Add(new System.Windows.Media.GradientStop(buildColor, stop.Offset));
                }

                // Only the geometry differs between the two gradient kinds: a linear brush takes
                // start and end points, a radial one takes center, radii and origin.
                var linearGradientSmBrush = modelBrush as SMLinearGradientBrush;
                if (linearGradientSmBrush != null)
                {
                    System.Windows.Media.GradientStopCollection stopCollection = new System.Windows.Media.GradientStopCollection(stops);
                    // Coordinates are cast to double because WPF points take doubles.
                    wpfBrush = new System.Windows.Media.LinearGradientBrush(stopCollection, new System.Windows.Point((double)linearGradientSmBrush.StartPoint.X, (double)linearGradientSmBrush.StartPoint.Y), new System.Windows.Point((double)linearGradientSmBrush.EndPoint.X, (double)linearGradientSmBrush.EndPoint.Y));
                }
                else if (modelBrush is SMRadialGradientBrush)
                {
                    SMRadialGradientBrush tempBrush = (SMRadialGradientBrush)modelBrush;
                    System.Windows.Media.Brush tempGradientBrush = new System.Windows.Media.RadialGradientBrush(new System.Windows.Media.GradientStopCollection(stops));
                    ((System.Windows.Media.RadialGradientBrush)tempGradientBrush).Center = new System.Windows.Point((double)tempBrush.Center.X, (double)tempBrush.Center.Y);
                    ((System.Windows.Media.RadialGradientBrush)tempGradientBrush).RadiusX = (double)tempBrush.RadiusX;
                    ((System.Windows.Media.RadialGradientBrush)tempGradientBrush).RadiusY = (double)tempBrush.RadiusY;
                    ((System.Windows.Media.RadialGradientBrush)tempGradientBrush).GradientOrigin = new System.Windows.Point((double)tempBrush.GradientOrigin.X, (double)tempBrush.GradientOrigin.Y);
                    wpfBrush = tempGradientBrush;
                }
            }

            return wpfBrush;
        }
        #endregion

        #region XAML Generation

        /// <summary>
        /// Describes how a RangeLimitModel becomes a RangeAnnotation element. AttributeName chooses
        /// the XAML name for each property, and VisitProperty writes the value under that name.
        /// </summary>
        private sealed class RangeLimitXamlGenerationHelper : XamlGenerationHelper
        {
            public override Type ControlType
            {
                get
                {
                    return typeof(RangeAnnotation);
                }
            }

            /// <summary>
            /// No skins are generated for this element.
            /// </summary>
            public override bool HasSkins
            {
                get { return false; }
            }

            /// <summary>
            /// Renames model properties to their RangeAnnotation counterparts. Fill and Stroke keep
            /// their default names, and any property not listed falls back to the base class.
            /// </summary>
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                NameWithNamespace attributeName;

                switch (propertyName.Name)
                {
                    case RangeLimitModel.EnabledName:
                        attributeName = new NameWithNamespace("Visibility", String.Empty);
                        break;
                    case RangeLimitModel.FillName:
                    case RangeLimitModel.StrokeName:
                        attributeName = DefaultAttributeName(propertyName);
                        break;
                    case RangeLimitModel.StrokeWidthName:
                        attributeName = new NameWithNamespace("StrokeThickness", String.Empty);
                        break;
                    case RangeLimitModel.StrokeStyleName:
                        attributeName = new NameWithNamespace("StrokeDashArray", String.Empty);
                        break;
                    // The limit value is written as the range along the axis's own direction: a
                    // vertical axis yields VerticalRange, and any other orientation yields
                    // HorizontalRange.
                    case RangeLimitModel.ValueName:
                        // The cast throws if the owner is not a CartesianAxisModel.
                        var propertyOwner = (CartesianAxisModel)((RangeLimitModel)model).Owner;
                        var verticalOrientation = propertyOwner.Orientation == Core.SMOrientation.Vertical;
                        var propertyName2 = verticalOrientation
                            ? "VerticalRange"
                            : "HorizontalRange";

                        attributeName = new NameWithNamespace(propertyName2, string.Empty);
                        break;
                    default:
                        attributeName = base.AttributeName(model, propertyName);
                        break;
                }

                return attributeName;
            }

            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // The name is resolved once before the switch, so cases that write plain
                // attributes share it; the gradient case swaps it for an element-property name.
                var attributeName = AttributeName(model, propertySymbol);
                switch (propertySymbol.Name)
                {
                    case RangeLimitModel.EnabledName:
                        // WPF's BooleanToVisibilityConverter maps true to Visible and false to
                        // Collapsed, so a disabled limit is emitted as a hidden annotation rather
                        // than omitted.
                        var converter = new BooleanToVisibilityConverter();
                        var value = converter.Convert(propertyValue.CurrentValue, null, null, null);
                        uiElement.AttributePropertyValues.Add(attributeName, (System.Windows.Visibility)value);
                        break;
                    case RangeLimitModel.FillName:
                    case RangeLimitModel.StrokeName:
                        SMBrush smBrush = (SMBrush)propertyValue.CurrentValue;
                        // Opacity comes from the model, not from this property's expression, so
                        // both brushes are scaled by the same factor.
                        System.Windows.Media.Brush modelBrush = ConvertBrushWithOpacity(smBrush, ((RangeLimitModel)model).Opacity);
                        bool isGradient = smBrush is ISMGradientBrush;
                        // Gradients cannot be written as a simple attribute. They go in as an
                        // element property named RangeAnnotation.Fill or RangeAnnotation.Stroke in
                        // the element's namespace.
                        if (isGradient)
                        {
                            attributeName = new NameWithNamespace(propertySymbol.Name == RangeLimitModel.FillName ? "RangeAnnotation.Fill" : "RangeAnnotation.Stroke", uiElement.ParsedType.Namespace);
                            // The WPF brush, already carrying the scaled alphas, is turned back
                            // into an SMBrush so the shared gradient generator can emit it.
                            TypelessXamlElement brushElement = ValueExpression.GenerateISMGradientBrush((ISMGradientBrush)SMBrush.FromBrush(modelBrush));
                            uiElement.ElementPropertyValues.Add(attributeName, brushElement);
                        }
                        else
                        {
                            // A solid brush, or the null returned for unhandled brush kinds, goes
                            // in as a plain attribute.
                            uiElement.AttributePropertyValues.Add(attributeName, modelBrush);
                        }

                        break;
                    case RangeLimitModel.StrokeWidthName:
                        uiElement.AttributePropertyValues.Add(attributeName, propertyValue.CurrentValue);
                        break;
                    case RangeLimitModel.StrokeStyleName:
                        // When the translator returns null for a style, no StrokeDashArray
                        // attribute is written at all.
                        var dashCollection = LineStyleValueTranslator.GetDoubleCollection((LineStyle)propertyValue.CurrentValue);
                        if (dashCollection != null)
                        {
                            uiElement.AttributePropertyValues.Add(attributeName, dashCollection);
                        }

                        break;
                    // Writes two ranges: a half-open range along the axis direction and an
                    // unbounded range across it. Example: a high limit of 5 on a vertical axis
                    // gives VerticalRange 5 to +∞ and HorizontalRange −∞ to +∞. As a low limit,
                    // the vertical range would be −∞ to 5.
                    case RangeLimitModel.ValueName:
                        var verticalAxis = (CartesianAxisModel)((RangeLimitModel)model).Owner;
                        // This is the opposite of the name AttributeName chose for the limit, so
                        // the two attributes never collide.
                        var propertyName = verticalAxis.Orientation == Core.SMOrientation.Vertical
                            ? "HorizontalRange"
                            : "VerticalRange";

                        var otherAttributeName = new NameWithNamespace(
                                propertyName,
                                string.Empty);
                        // The model counts as the high limit only if it is the very object the
                        // axis holds as HighLimit. Anything else, including the low limit, is
                        // treated as an upper bound on the shaded range, running from −∞ to the
                        // value.
                        var isHighLimit = ReferenceEquals(verticalAxis.HighLimit, model);
                        var doubleValue = (double)propertyValue.CurrentValue;
                        var fullRange = new Range<double>(
                                                    Double.NegativeInfinity,
                                                    Double.PositiveInfinity);

                        var value2 = isHighLimit
                                         ? new Range<double>(doubleValue, Double.PositiveInfinity)
                                         : new Range<double>(Double.NegativeInfinity, doubleValue);

                        uiElement.AttributePropertyValues.Add(attributeName, value2);
                        uiElement.AttributePropertyValues.Add(otherAttributeName, fullRange);
                        break;
                    // Nothing is written here, because the value is already folded into the Fill
                    // and Stroke brushes.
                    case RangeLimitModel.OpacityName:
                        // Handled in the ISMBrush branch.
                        break;
                    default:
                        base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                        break;
                }
            }

            /// <summary>
            /// Runs after the base data is added and attaches three attributes no model property
            /// covers: the axis link, a collapsed arrow and a collapsed label.
            /// </summary>
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                base.GenerateAdditionalData(model, uiElement, context);

                // Link to the axis with a StaticResource.  The linkage with be completed in the domain.
                var owner = (CartesianAxisModel)((RangeLimitModel)model).Owner;
                // The resource key is "axis" followed by the owner's identifier, so it has to
                // match the key under which the axis itself is emitted for the domain to complete
                // the link.
                var axisId = "axis" + owner.Identifier.ToString();
                var staticResource = new MarkupExtension();
                staticResource.Name = new NameWithNamespace("StaticResource", "http://schemas.microsoft.com/winfx/2006/xaml/presentation");
                // The key is stored as a property name with a null value on the StaticResource
                // markup extension.
                staticResource.Properties.Add(new NameWithNamespace(axisId, String.Empty), null);
                // A vertical owner is linked through VerticalAxis and any other through
                // HorizontalAxis, matching the range direction chosen for the value.
                var propertyName = owner.Orientation == Core.SMOrientation.Vertical
                                       ? "VerticalAxis"
                                       : "HorizontalAxis";

                var attributeName = new NameWithNamespace(propertyName, string.Empty);
                uiElement.AttributePropertyValues.Add(attributeName, staticResource);

                // Arrow and label are set to Collapsed unconditionally; no model property can turn
                // them on.
                uiElement.AttributePropertyValues.Add(
                    new NameWithNamespace("ArrowVisibility", String.Empty),
                    System.Windows.Visibility.Collapsed);

                uiElement.AttributePropertyValues.Add(
                    new NameWithNamespace("LabelVisibility", String.Empty),
                    System.Windows.Visibility.Collapsed);
            }
        }

        /// <summary>
        /// The implementation of IXamlGeneratorProvider used by this element.
        /// </summary>
        public XamlGenerationHelper XamlGenerationHelper
        {
            // A new helper is built on every read; it holds no state, so instances are
            // interchangeable.
            get
            {
                return new RangeLimitXamlGenerationHelper();
            }
        }

        #endregion
    }
}
