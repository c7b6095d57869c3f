using System;
using System.Collections.Generic;
using System.Json;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JetBrains.Annotations;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties.Serialization;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Model behind a boolean control that is either a switch or a toggle button.
    /// </summary>
    public abstract class BooleanControlModel : PanelControlModel, IConfigurationPaneControl, IDirectionalControl, IBooleanModel
    {
        /// <summary>
        /// Symbol for the <see cref="Value"/> property.
        /// </summary>
        [PublicAPI]
        public static readonly PropertySymbol ValueSymbol;

        /// <summary>
        /// Symbol for the <see cref="ClickMode"/> property.
        /// </summary>
        [PublicAPI, Obsolete("This property is deprecated and will be removed in a future release. Use Momentary mode only when necessary, since it is not used enough to justify its presence in the GObject API.")]
        public static readonly PropertySymbol ClickModeSymbol;

        /// <summary>
        /// Symbol for the <see cref="IsMomentary"/> property.
        /// </summary>
        [PublicAPI]
        public static readonly PropertySymbol IsMomentarySymbol;

        /// <summary>
        /// Symbol for the <see cref="Content"/> property.
        /// </summary>
        [PublicAPI]
        public static readonly PropertySymbol ContentSymbol;

        /// <summary>
        /// Symbol for the <see cref="ContentVisibility"/> property.
        /// </summary>
        [PublicAPI]
        public static readonly PropertySymbol ContentVisibilitySymbol;

        /// <summary>
        /// Symbol for the <see cref="IsReadOnly"/> property.
        /// </summary>
        [PublicAPI]
        public static readonly PropertySymbol IsReadOnlySymbol;

        /// <summary>
        /// Symbol for the <see cref="TrueBackground"/> property.
        /// </summary>
        [PublicAPI]
        public static readonly PropertySymbol TrueBackgroundSymbol;

        /// <summary>
        /// Symbol for the <see cref="FalseBackground"/> property.
        /// </summary>
        [PublicAPI]
        public static readonly PropertySymbol FalseBackgroundSymbol;

        /// <summary>
        /// Symbol for the <see cref="TrueForeground"/> property.
        /// </summary>
        [PublicAPI]
        public static readonly PropertySymbol TrueForegroundSymbol;

        /// <summary>
        /// Symbol for the <see cref="FalseForeground"/> property.
        /// </summary>
        [PublicAPI]
        public static readonly PropertySymbol FalseForegroundSymbol;

        /// <summary>
        /// Name of the <see cref="Value"/> property.
        /// </summary>
        [PublicAPI]
        public const string ValueName = "Value";

        /// <summary>
        /// Name of the <see cref="ClickMode"/> property.
        /// </summary>
        [PublicAPI]
        public const string ClickModeName = "ClickMode";

        /// <summary>
        /// Name of the <see cref="IsMomentary"/> property.
        /// </summary>
        [PublicAPI]
        public const string IsMomentaryName = "IsMomentary";

        /// <summary>
        /// Name of the <see cref="Content"/> property.
        /// </summary>
        [PublicAPI]
        public const string ContentName = "Content";

        /// <summary>
        /// Name of the <see cref="ContentVisibility"/> property.
        /// </summary>
        [PublicAPI]
        public const string ContentVisibilityName = "ContentVisibility";

        /// <summary>
        /// Name of the <see cref="IsReadOnly"/> property.
        /// </summary>
        [PublicAPI]
        public const string IsReadOnlyName = "IsReadOnly";

        /// <summary>
        /// Name of the <see cref="TrueBackground"/> property.
        /// </summary>
        [PublicAPI]
        public const string TrueBackgroundName = "TrueBackground";

        /// <summary>
        /// Name of the <see cref="FalseBackground"/> property.
        /// </summary>
        [PublicAPI]
        public const string FalseBackgroundName = "FalseBackground";

        /// <summary>
        /// Name of the <see cref="TrueForeground"/> property.
        /// </summary>
        [PublicAPI]
        public const string TrueForegroundName = "TrueForeground";

        /// <summary>
        /// Name of the <see cref="FalseForeground"/> property.
        /// </summary>
        [PublicAPI]
        public const string FalseForegroundName = "FalseForeground";

        /// <summary>
        /// Registers every property symbol with its default value. The getters below return these
        /// defaults when nothing is stored: Value, IsMomentary and IsReadOnly give false, ClickMode
        /// gives Release, ContentVisibility gives Visible, and Content gives null. Changing a
        /// default here changes what every model without a stored value reports.
        /// </summary>
        static BooleanControlModel()
        {
            ValueSymbol = ExposePropertySymbol<BooleanControlModel>(ValueName, false);
            ClickModeSymbol = ExposePropertySymbol<BooleanControlModel>(ClickModeName, ClickMode.Release);
            // IsMomentary gets its own JSON generator under the key "momentary".
            // TryGenerateJsonProperty below has no case for IsMomentaryName, so it is not written
            // there.
            IsMomentarySymbol = ExposePropertySymbol<BooleanControlModel>(IsMomentaryName, false).WithService(new JsonPropertyGenerator("momentary", JsonPropertySerializers.BooleanSerializer));
            // Content is localizable. Its default is null, so a button with no stored content
            // shows nothing.
            ContentSymbol = ExposePropertySymbol<BooleanControlModel>(ContentName, (object)null).AsLocalizablePropertyExpression(typeof(BooleanControlModel));
            ContentVisibilitySymbol = ExposePropertySymbol<BooleanControlModel>(ContentVisibilityName, Visibility.Visible);
            IsReadOnlySymbol = ExposePropertySymbol<BooleanControlModel>(IsReadOnlyName, false);

            // The JSON keys "trueBackground" and "falseBackground" are the names used in the
            // generated JSON, so renaming them changes the output format. TrueBackground gets four
            // brush keys and FalseBackground gets one.
            TrueBackgroundSymbol =
                ExposePropertySymbol<BooleanControlModel>(TrueBackgroundName,
                    serializer: SMBrushPropertyExpressionSerializer.StaticInstance)
                    .WithOverridableMetadata()
                    .WithBrushKeyMetadata("true_dynamic", "true_pressed", "true_mouseOver", "true_indicator")
                    .WithService(new JsonPropertyGenerator("trueBackground", JsonPropertySerializers.BrushSerializer));

            FalseBackgroundSymbol =
                ExposePropertySymbol<BooleanControlModel>(FalseBackgroundName,
                    serializer: SMBrushPropertyExpressionSerializer.StaticInstance)
                    .WithOverridableMetadata()
                    .WithBrushKeyMetadata("brush08")
                    .WithService(new JsonPropertyGenerator("falseBackground", JsonPropertySerializers.BrushSerializer));

            // The foreground colours default to SMColors.NIBlack. They have no brush keys and no
            // JSON generator, and the HTML and JSON switches below have no case for them.
            TrueForegroundSymbol = ExposePropertySymbol<BooleanControlModel>(TrueForegroundName, SMColors.NIBlack)
                .WithOverridableMetadata();

            FalseForegroundSymbol = ExposePropertySymbol<BooleanControlModel>(FalseForegroundName, SMColors.NIBlack)
                .WithOverridableMetadata();
            // This changes the border brush keys for this type only. The shared BorderBrushSymbol
            // keeps its metadata for other control types.
            BorderBrushSymbol.OverrideBrushKeyMetadata<BooleanControlModel>("border_dynamic", "border_indicator");
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        protected BooleanControlModel()
        {
        }

        /// <summary>
        /// Get or set a Boolean that determines whether the boolean button is pressed.
        /// </summary>
        [Bindable(typeof(bool), BindingDirection.OneWayToSource, IsDefault = true)]
        [PublicAPI]
        public bool Value
        {
            get
            {
                return ImmediateValueOrDefault<bool>(ValueSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(ValueSymbol, value);
            }
        }

        /// <summary>
        /// Get or set whether the boolean button is momentary.
        /// </summary>
        [PublicAPI]
        public bool IsMomentary
        {
            get
            {
                return ImmediateValueOrDefault<bool>(IsMomentarySymbol);
            }
            set
            {
                // Unlike the other setters in this class, this one passes TransactionHints.Visual
                // with the change.
                SetOrReplaceImmediateValue(IsMomentarySymbol, TransactionHints.Visual, value);
            }
        }

        /// <summary>
        /// Get or set a value indicating how a boolean is changed in response to user click.
        /// </summary>
        [PublicAPI]
        [Obsolete("This property is deprecated and will be removed in a future release. Use Momentary mode only when necessary, since it is not used enough to justify its presence in the GObject API.")]
        public ClickMode ClickMode
        {
            get
            {
                return ImmediateValueOrDefault<ClickMode>(ClickModeSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(ClickModeSymbol, value);
            }
        }

        /// <summary>
        /// Get or set the visibility of this BooleanButton's content <see cref="Content"/>.
        /// </summary>
        /// <remarks>
        /// For very small buttons it might be desirable to hide the text of a boolean button.
        /// </remarks>
        [PublicAPI]
        public Visibility ContentVisibility
        {
            get
            {
                return ImmediateValueOrDefault<Visibility>(ContentVisibilitySymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(ContentVisibilitySymbol, value);
            }
        }

        /// <summary>
        /// Get or set the brush to render the background when the button is "true".
        /// </summary>
        /// <remarks>
        /// The value set on this property is independent of <see cref="VisualModel.Background" />.
        /// To set both true and false background and indicator, use <see cref="VisualModel.Background" />.
        /// </remarks>
        [PublicAPI]
        [Bindable(typeof(SMBrush), BindingDirection.TwoWay)]
        public SMBrush TrueBackground
        {
            get
            {
                return ImmediateValueOrDefault<SMBrush>(TrueBackgroundSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(TrueBackgroundSymbol, value);
            }
        }

        /// <summary>
        /// Get or set the brush to render the background when the button is "false".
        /// </summary>
        /// <remarks>
        /// The value set on this property is independent of <see cref="VisualModel.Background" />.
        /// To set both true and false background and indicator, use <see cref="VisualModel.Background" />.
        /// </remarks>
        [PublicAPI]
        [Bindable(typeof(SMBrush), BindingDirection.TwoWay)]
        public SMBrush FalseBackground
        {
            get
            {
                return ImmediateValueOrDefault<SMBrush>(FalseBackgroundSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(FalseBackgroundSymbol, value);
            }
        }

        /// <summary>
        /// Gets or sets a brush to render the foreground when the LED is true.
        /// </summary>
        [PublicAPI]
        [Bindable(typeof(SMColor), BindingDirection.TwoWay)]
        public SMColor TrueForeground
        {
            get
            {
                return ImmediateValueOrDefault<SMColor>(TrueForegroundSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(TrueForegroundSymbol, value);
            }
        }

        /// <summary>
        /// Gets or sets a brush to render the foreground when the LED is false.
        /// </summary>
        [PublicAPI]
        [Bindable(typeof(SMColor), BindingDirection.TwoWay)]
        public SMColor FalseForeground
        {
            get
            {
                return ImmediateValueOrDefault<SMColor>(FalseForegroundSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(FalseForegroundSymbol, value);
            }
        }

        /// <summary>
        ///Gets or sets the content of the boolean button.
        /// </summary>
        /// <remarks>
        /// This property is the model of the native property <see cref="System.Windows.Controls.ContentControl.Content"/>.
        /// </remarks>
        [PublicAPI, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [Bindable(typeof(string), BindingDirection.OneWay)]
        public object Content
        {
            get
            {
                // With no stored expression the getter returns null. For a UIModel it returns the
                // model held by the ModelExpression, not a copy.
                var expression = GetPropertyExpression(ContentSymbol);
                return expression == null ? null : expression.CurrentValue;
            }
            set
            {
                // Assigning null clears the property instead of storing null, so the symbol's null
                // default applies again.
                if (value != null)
                {
                    var modelValue = value as UIModel;
                    if (modelValue != null)
                    {
                        // UIModel content is stored as a ModelExpression.
                        // BooleanControlXamlHelper.VisitProperty skips this form, so such content
                        // never appears as a XAML attribute.
                        SetPropertyExpression(ContentSymbol, new ModelExpression(modelValue));
                    }
                    else
                    {
                        // All other non-null values, such as strings, are stored as plain values.
                        SetPropertyExpression(ContentSymbol, new ValueExpression(value));
                    }
                }
                else
                {
                    ClearProperty(ContentSymbol);
                }
            }
        }

        /// <inheritdoc/>
        public override string ControlProxyKind => this.ToBindable().GetBooleanMechanicalActionProvider().Latch
            ? "NationalInstruments.Controls.BooleanButton:BooleanControlBaseProxy"
            : "NationalInstruments.Controls.BooleanButton:BooleanControlProxy";

        /// <summary>
        /// Gets or sets whether the model is read-only.
        /// </summary>
        /// <remarks>
        /// Model is not editable when this property is true.
        /// </remarks>
        [PublicAPI]
        [Bindable(typeof(bool), BindingDirection.TwoWay, DefaultMemberName = ValueName)]
        public bool IsReadOnly
        {
            get
            {
                return ImmediateValueOrDefault<bool>(IsReadOnlySymbol);
            }
            set
            {
                // Directionality has no storage of its own and is derived from IsReadOnly. The old
                // value must be captured before the write so a flip can be detected.
                var oldDirectionality = Directionality;
                SetOrReplaceImmediateValue(IsReadOnlySymbol, value);
                // The Directionality change is only announced when it actually flips. Setting
                // IsReadOnly to its current value enlists nothing.
                if (oldDirectionality != Directionality)
                {
                    TransactionRecruiter.EnlistPropertyChanged(this, IDirectionalControlConstants.DirectionalityName);
                }
            }
        }

        /// <inheritdoc/>
        public virtual Directionality Directionality
        {
            // Read-only maps to Output and editable maps to Input. No other value is ever
            // returned.
            get { return IsReadOnly ? Directionality.Output : Directionality.Input; }
            set
            {
                // Only Input and Output can be set, and any other value throws
                // NotSupportedException. Both go through IsReadOnly, so the change notification
                // above is raised here too.
                switch (value)
                {
                    case Directionality.Input:
                        IsReadOnly = false;
                        break;
                    case Directionality.Output:
                        IsReadOnly = true;
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }
        }

        /// <inheritdoc />
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Types for this class's own properties. Names not listed here are resolved by the
            // base class.
            switch (identifier.Name)
            {
                case ValueName:
                case IsMomentaryName:
                case IsReadOnlyName:
                    return typeof(bool);
                case ClickModeName:
                    return typeof(ClickMode);
                case ContentVisibilityName:
                    return typeof(Visibility);
                case ContentName:
                    // Reported as string to match the Bindable attribute on Content, although the
                    // property itself accepts any object.
                    return typeof(string);
                case TrueBackgroundName:
                case FalseBackgroundName:
                    return typeof(SMBrush);
                case TrueForegroundName:
                case FalseForegroundName:
                    return typeof(SMColor);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        /// <inheritdoc />
        protected override IList<IDiagramEvent> SetupDiagramEvents()
        {
            // Keeps the base events and adds a value-changed event, so the diagram can react when
            // Value changes.
            var events = base.SetupDiagramEvents();
            events.Add(new ValueChangedDiagramEvent(this));
            return events;
        }

        /// <inheritdoc />
        public override IEnumerable<ParsableNamespaceVersionCompatibility> ParsableNamespaceVersionCompatibility
        {
            get
            {
                // Also accepts files written in this namespace at schema version zero, on top of
                // whatever the base class already accepts.
                return base.ParsableNamespaceVersionCompatibility.Concat(
                    new ParsableNamespaceVersionCompatibility("http://www.ni.com/Controls.LabVIEW.Design", NamespaceSchema.VersionZero).ToEnumerable());
            }
        }

        /// <summary>
        /// A class that generates HTML for this model.
        /// </summary>
        protected abstract class BooleanControlModelHtmlGenerator : PanelControlHtmlGenerator
        {
            /// <inheritdoc />
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                // These two attributes are written by this generator itself, so they are reserved
                // in addition to the base names.
                return base.GetReservedHtmlAttributeNames(model).Concat(new[] { "click-mode", "content-visible" });
            }

            /// <inheritdoc/>
            protected override bool TryGenerateHtmlProperty(string propertyName,
                PropertyExpression propertyExpression,
                HtmlPropertyGenerationContext context)
            {
                switch (propertyName)
                {
                    case ClickModeName:
                        // HTML output combines ClickMode with the model's IsMomentary flag. The
                        // JSON path below uses ClickMode alone.
                        return TryGenerateClickMode(context, (ClickMode)propertyExpression.CurrentValue, ((BooleanControlModel)context.ControlModel).IsMomentary);
                    case TrueBackgroundName:
                        return TryGenerateBrush(context, (SMBrush)propertyExpression.CurrentValue, "--ni-true-background");
                    case FalseBackgroundName:
                        return TryGenerateBrush(context, (SMBrush)propertyExpression.CurrentValue, "--ni-false-background");
                    case ValueName:
                        {
                            // A null current value falls back to the symbol default of false, so
                            // "checked" is always written as a boolean.
                            var value = propertyExpression.CurrentValue == null ? (bool)BooleanControlModel.ValueSymbol.GetDefaultValue(context.ControlModel) : (bool)propertyExpression.CurrentValue;
                            return context.GenerateBoolean("checked", value);
                        }
                    case ContentVisibilityName:
                        return TryGenerateContentVisible("content-visible", propertyExpression, context);
                    default:
                        return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
                }
            }

            /// <inheritdoc/>
            protected override bool TryGenerateJsonProperty(string propertyName,
                PropertyExpression propertyExpression,
                JsonPropertyGenerationContext context)
            {
                switch (propertyName)
                {
                    case ClickModeName:
                        return TryGenerateClickMode(context, (ClickMode)propertyExpression.CurrentValue);
                    case ContentVisibilityName:
                        return TryGenerateContentVisible("contentVisible", propertyExpression, context);
                    case ValueName:
                        return context.GenerateBoolean("value", (bool)propertyExpression.CurrentValue);
                }
                return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
            }

            /// <inheritdoc/>
            public override void GenerateAdditionalNativeProxyData(VisualModel model, TypelessXamlElement proxyElement,
                XamlGenerationContext context)
            {
                base.GenerateAdditionalNativeProxyData(model, proxyElement, context);
                // Adds the text proxy type descriptor, a one-dimensional string array.
                // GenerateAdditionalData does the same for the non-proxy element.
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors(proxyElement, context, NITypes.StringArray1D, typeof(RuntimeAttachedProperties), "Text", "TextProxyTypeDescriptor");
            }

            /// <summary>
            /// Generates the brush on the context.
            /// </summary>
            /// <param name="context">The context.</param>
            /// <param name="background">The background brush.</param>
            /// <param name="cssPropertyName">The CSS dynamic property name.</param>
            /// <returns><see langword="true" /> if the brush is valid for HTML; otherwise, <see langword="false" />.</returns>
            protected static bool TryGenerateBrush(HtmlPropertyGenerationContext context, SMBrush background, string cssPropertyName)
            {
                // A null brush writes nothing and returns false, so the caller treats the property
                // as not handled here.
                if (background == null)
                    return false;

                // The brush is written as a CSS custom property, for example
                // "--ni-true-background", not as a plain attribute.
                context.AttributeLocation = HtmlAttributeLocation.CssVariable;
                return context.GenerateBrush(cssPropertyName, background);
            }

            /// <summary>
            /// Generates the brush on the context.
            /// </summary>
            /// <param name="context">The context.</param>
            /// <param name="brush">The brush.</param>
            /// <param name="jsonPropertyName">The json property name.</param>
            /// <returns><see langword="true" /> if the brush is valid for json; otherwise, <see langword="false" />.</returns>
            protected static bool TryGenerateBrush(JsonPropertyGenerationContext context, SMBrush brush, string jsonPropertyName)
            {
                if (brush == null)
                    return false;

                context.GenerateBrush(jsonPropertyName, brush);
                return true;
            }

            /// <summary>
            /// Generates the color on the context.
            /// </summary>
            /// <param name="context">The context.</param>
            /// <param name="color">The color.</param>
            /// <param name="cssPropertyName">The CSS dynamic property name.</param>
            /// <returns><see langword="true" /> if the color is valid for HTML; otherwise, <see langword="false" />.</returns>
            protected static bool TryGenerateColor(HtmlPropertyGenerationContext context, SMColor color, string cssPropertyName)
            {
                // A colour equal to default(SMColor) counts as unset and is never written, even if
                // that colour was chosen on purpose.
                if (color == default(SMColor))
                    return false;

                context.AttributeLocation = HtmlAttributeLocation.CssVariable;
                context.AttributeName = cssPropertyName;
                // Written as an rgba string in the CSS variable named by the caller.
                context.AttributeValue = JsonDataTypeSerializer.SerializeColorAsRgbaString(color);
                return true;
            }

            /// <summary>
            /// Generates the color on the context.
            /// </summary>
            /// <param name="context">The context.</param>
            /// <param name="color">The color.</param>
            /// <param name="jsonPropertyName">The json property name.</param>
            /// <returns><see langword="true" /> if the color is valid for json; otherwise, <see langword="false" />.</returns>
            protected static bool TryGenerateColor(JsonPropertyGenerationContext context, SMColor color, string jsonPropertyName)
            {
                if (color == default(SMColor))
                    return false;

                context.AttributeName = jsonPropertyName;
                context.AttributeValue = JsonDataTypeSerializer.SerializeColorAsRgbaString(color);
                return true;
            }

            private static bool TryGenerateClickMode(HtmlPropertyGenerationContext context, ClickMode clickMode, bool isMomentary)
            {
                const string attributeName = "click-mode";

                // Mapping: Press with momentary off gives "press", and Release with momentary off
                // gives "release". Momentary on gives "pressAndRelease" whatever the click mode.
                // Hover with momentary off writes nothing and returns false.
                if (clickMode == ClickMode.Press && !isMomentary)
                {
                    return context.GenerateString(attributeName, "press");
                }

                if (clickMode == ClickMode.Release && !isMomentary)
                {
                    return context.GenerateString(attributeName, "release");
                }

                // When not momentary, the && stops GenerateString from being called, so nothing is
                // written.
                return isMomentary && context.GenerateString(attributeName, "pressAndRelease");
            }

            private static bool TryGenerateClickMode(JsonPropertyGenerationContext context, ClickMode clickMode)
            {
                context.AttributeName = "clickMode";
                // The enum name is lowercased as is: Release gives "release", Press gives "press"
                // and Hover gives "hover". IsMomentary is not considered here.
                context.AttributeValue = clickMode.ToString().ToLowerInvariant();
                return true;
            }

            private static bool TryGenerateContentVisible(string attributeName, PropertyExpression propertyExpression,
                IHtmlPropertyGenerationContext context)
            {
                // Only Visible gives true. Hidden and Collapsed both give false.
                return context.GenerateBoolean(attributeName, (Visibility)propertyExpression.CurrentValue == Visibility.Visible);
            }
        }

        /// <summary>
        /// Helper for generating <see cref="BooleanControlModel"/>.
        /// </summary>
        protected abstract class BooleanControlXamlHelper : PanelControlXamlGenerationHelper
        {
            /// <inheritdoc />
            public override bool HasSkins
            {
                get { return false; }
            }

            /// <inheritdoc />
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                switch (propertyName.Name)
                {
                    case ValueName:
                    case IsMomentaryName:
                    case ClickModeName:
                    case ContentName:
                    case ContentVisibilityName:
                    case IsReadOnlyName:
                        // These properties are written under their default names. Everything else
                        // uses the base class mapping.
                        return DefaultAttributeName(propertyName);
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }

            /// <inheritdoc />
            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol,
                PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // In the proxy element, IsReadOnly is always written as false, whatever the model
                // holds, so the proxy is never read-only.
                if (propertySymbol.Name == IsReadOnlyName && context.Hints == XamlGeneratingHints.ProxyElement)
                {
                    base.VisitProperty(model, propertySymbol, new ValueExpression(false), uiElement, context);
                }
                else if(propertySymbol.Name == ContentName && propertyValue is ModelExpression)
                {
                    //model expressions for the content are not serialized here.
                }
                else
                {
                    base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                }
            }

            /// <inheritdoc />
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement,
                XamlGenerationContext context)
            {
                base.GenerateAdditionalData(model, uiElement, context);
                // Adds the same text proxy type descriptor as GenerateAdditionalNativeProxyData,
                // here on the regular element.
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors(uiElement, context, NITypes.StringArray1D, typeof(RuntimeAttachedProperties), "Text", "TextProxyTypeDescriptor");
            }
        }
    }
}
