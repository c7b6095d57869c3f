using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Foundation;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using LocalizedStrings = NationalInstruments.Controls.Design.Resources.LocalizedStrings;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// An editable string control
    /// </summary>
    [Preserve(AllMembers = true)]
    public class StringControlModel : PanelControlModel, IDirectionalControl, IConfigurationPaneControl, ITextAlignmentModel, IHtmlGeneratorProvider
    {
        private const string StringControlName = "StringControl";

        /// <summary>
        /// Name of the Text property.
        /// </summary>
        public const string TextName = "Text";
        /// <summary>
        /// Name of the AcceptsReturn property.
        /// </summary>
        public const string AcceptsReturnName = "AcceptsReturn";
        /// <summary>
        /// Name of the IsReadOnly property.
        /// </summary>
        public const string IsReadOnlyName = "IsReadOnly";
        /// <summary>
        /// Name of the SelectionBrush property.
        /// </summary>
        public const string SelectionBrushName = "SelectionBrush";
        /// <summary>
        /// Name of the WordWrap property.
        /// </summary>
        public const string WordWrapName = "WordWrap";
        /// <summary>
        /// Name of the TypeToReplace property.
        /// </summary>
        public const string TypeToReplaceName = "TypeToReplace";
        /// <summary>
        /// Name of the TextAlignment property.
        /// </summary>
        public const string TextAlignmentName = "TextAlignment";
        /// <summary>
        /// Name of the TextDisplayMode property.
        /// </summary>
        public const string TextDisplayModeName = "TextDisplayMode";

        /// <summary>
        /// Backing store for property defined by TextProperty
        /// </summary>
        public static readonly PropertySymbol TextSymbol = ExposePropertySymbol<StringControlModel>(TextName, string.Empty);

        /// <summary>
        /// Backing store for property defined by AcceptsReturnProperty
        /// </summary>
        public static readonly PropertySymbol AcceptsReturnSymbol = ExposePropertySymbol<StringControlModel>(AcceptsReturnName, false)
           .WithService<StringControlModel>(new HtmlPropertyGenerator("accepts-return", HtmlPropertySerializers.BooleanSerializer))
           .WithService<StringControlModel>(new JsonPropertyGenerator("acceptsReturn", JsonPropertySerializers.BooleanSerializer));

        /// <summary>
        /// Backing store for property defined by IsReadOnlyProperty
        /// </summary>
        public static readonly PropertySymbol IsReadOnlySymbol = ExposePropertySymbol<StringControlModel>(IsReadOnlyName, false);

        /// <summary>
        /// Backing store for property defined by SelectionBrushProperty
        /// </summary>
        public static readonly PropertySymbol SelectionBrushSymbol = ExposePropertySymbol<StringControlModel>(SelectionBrushName, null, SMBrushPropertyExpressionSerializer.StaticInstance);

        /// <summary>
        /// Backing store for property defined by WordWrapProperty
        /// </summary>
        public static readonly PropertySymbol WordWrapSymbol = ExposePropertySymbol<StringControlModel>(WordWrapName, false)
            .WithService<StringControlModel>(new HtmlPropertyGenerator("word-wrap", HtmlPropertySerializers.BooleanSerializer))
            .WithService<StringControlModel>(new JsonPropertyGenerator("wordWrap", JsonPropertySerializers.BooleanSerializer));

        /// <summary>
        /// Backing store for property defined by TypeToReplaceProperty
        /// </summary>
        public static readonly PropertySymbol TypeToReplaceSymbol = ExposePropertySymbol<StringControlModel>(TypeToReplaceName, false)
            .WithService<StringControlModel>(new HtmlPropertyGenerator("type-to-replace", HtmlPropertySerializers.BooleanSerializer))
            .WithService<StringControlModel>(new JsonPropertyGenerator("typeToReplace", JsonPropertySerializers.BooleanSerializer));

        /// <summary>
        /// Backing store for <see cref="TextDisplayMode"/>.
        /// </summary>
        public static readonly PropertySymbol TextDisplayModeSymbol = ExposePropertySymbol<StringControlModel>(TextDisplayModeName, SMTextDisplayMode.NormalDisplay);

        /// <summary>
        /// Backing store for property defined by TextAlignmentProperty
        /// </summary>
        public static readonly PropertySymbol TextAlignmentSymbol = ExposePropertySymbol<StringControlModel>(TextAlignmentName, SMTextAlignment.Left)
            .WithService<StringControlModel>(HtmlPropertyGenerators.TextAlignmentAsFlexboxAlignmentGenerator)
            .WithService<StringControlModel>(HtmlPropertyGenerators.TextAlignmentGenerator)
            .WithService<StringControlModel>(JsonPropertyGenerators.TextAlignmentGenerator);

        /// <summary>
        /// Name of the VerticalScrollbarVisibilitySymbol property.
        /// </summary>
        public const string VerticalScrollBarVisibilityName = "VerticalScrollBarVisibility";

        /// <summary>
        /// Name of the HorizontalScrollbarVisibilitySymbol property.
        /// </summary>
        public const string HorizontalScrollBarVisibilityName = "HorizontalScrollBarVisibility";

        /// <summary>
        /// Backing store for VerticalScrollbarVisibility
        /// </summary>
        public static readonly PropertySymbol VerticalScrollBarVisibilitySymbol = ExposePropertySymbol<StringControlModel>(VerticalScrollBarVisibilityName,
            SMScrollBarVisibility.Auto);

        /// <summary>
        /// Backing store for HorizontalScrollbarVisibility
        /// </summary>
        public static readonly PropertySymbol HorizontalScrollBarVisibilitySymbol = ExposePropertySymbol<StringControlModel>(HorizontalScrollBarVisibilityName,
            SMScrollBarVisibility.Hidden);

        /// <summary>
        /// The control proxy kind.
        /// </summary>
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.StringControl";

        /// <summary>
        /// Protected constructor. Use <see cref="Create(IElementCreateInfo)"/>.
        /// </summary>
        protected StringControlModel()
        {
        }

        static StringControlModel()
        {
            // The generic argument limits these default overrides to this model type. They take
            // effect before any instance is created, because a static constructor runs before
            // first use of the type.
            PanelCommon.SourceModel.PropertySymbolExtensions.OverrideDefaultValue<StringControlModel>(VisualModel.MinWidthSymbol, 20f);
            PanelCommon.SourceModel.PropertySymbolExtensions.OverrideDefaultValue<StringControlModel>(VisualModel.MinHeightSymbol, 20f);

            // The control fills its own background.
            PanelCommon.SourceModel.PropertySymbolExtensions.OverrideDefaultValue<StringControlModel>(VisualModel.BackgroundSymbol, null);
            // Both defaults are null, so the background and border come from the brush keys
            // registered below rather than from stored brushes.
            PanelCommon.SourceModel.PropertySymbolExtensions.OverrideDefaultValue<StringControlModel>(VisualModel.BorderBrushSymbol, null);
            // The key list includes an indicator variant, because the same model also serves as a
            // read-only indicator.
            BrushKeyMetadataExtensions.OverrideBrushKeyMetadata<StringControlModel>(VisualModel.BackgroundSymbol, "fill_dynamic",
               new[] { "fill_pressed", "fill_mouseOver", "fill_indicator" });
            BrushKeyMetadataExtensions.OverrideBrushKeyMetadata<StringControlModel>(VisualModel.BorderBrushSymbol, "border_dynamic",
               new[] { "border_indicator" });
        }

        /// <summary>
        /// Gets the XML element name for this model.
        /// </summary>
        public override XName XmlElementName => XName.Get(StringControlName, "http://www.ni.com/Controls.LabVIEW.Design");

        /// <inheritdoc/>
        public override IEnumerable<ParsableNamespaceVersionCompatibility> ParsableNamespaceVersionCompatibility
        {
            get
            {
                // The design namespace is appended at VersionZero to whatever the base already
                // accepts, so elements in that namespace can be parsed alongside the base
                // namespaces.
                return base.ParsableNamespaceVersionCompatibility.Concat(
                    new ParsableNamespaceVersionCompatibility("http://www.ni.com/Controls.LabVIEW.Design", NamespaceSchema.VersionZero).ToEnumerable());
            }
        }

        /// <summary>
        /// Queries the specified services.
        /// </summary>
        /// <typeparam name="T">The type of service to retrieve.</typeparam>
        /// <returns>The service requested if it exists on this instance.</returns>
        public override Core.QueryResult<T> QueryService<T>()
        {
            if (typeof(T) == typeof(ISearchable))
            {
                // An ISearchable from the base is reused if there is one; otherwise a new
                // DefaultSearchableService is created on each query.
                var searchableService = base.QueryService<ISearchable>().FirstOrDefault() ?? new
                    DefaultSearchableService(this);

                // A SearchType already set on a reused service is kept. ElementType, on the other
                // hand, is rewritten on every query so that it follows the current Directionality.
                searchableService.SearchType = searchableService.SearchType ?? SpecificKind;
                searchableService.ElementType = GetElementType();
                // T is ISearchable in this branch, so the as-cast always yields the service.
                return new Core.QueryResult<T>(searchableService as T);
            }
            else
            {
                return base.QueryService<T>();
            }
        }

        /// <summary>
        /// This produces the same strings as SpecificKind: "StringControl" when editable and
        /// "StringIndicator" when read-only, each prefixed with DomainName.
        /// </summary>
        private string GetElementType()
        {
            switch (Directionality)
            {
                case Directionality.Control:
                    return DomainName + ":StringControl";
                case Directionality.Indicator:
                    return DomainName + ":StringIndicator";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Factory method to create a StringControlModel from an XmlElement
        /// </summary>
        /// <param name="info">XmlElement to create model from</param>
        /// <returns>StringControl model defined by the XmlElement</returns>
        [XmlParserFactoryMethod(StringControlName, "http://www.ni.com/Controls.LabVIEW.Design")]
        public static StringControlModel Create(IElementCreateInfo info)
        {
            // The XML parser reaches this through the factory attribute. Initialize must run
            // before the model is returned, because the constructor does no setup.
            var controlModel = new StringControlModel();
            controlModel.Initialize(info);
            return controlModel;
        }

        /// <summary>
        /// Gets or sets the text value to display in the text box.
        /// </summary>
        public string Text
        {
            // When no value has been set, the getter returns the symbol default, which is an empty
            // string rather than null.
            get { return ImmediateValueOrDefault<string>(TextSymbol); }
            set { SetOrReplaceImmediateValue(TextSymbol, value); }
        }

        /// <summary>
        /// Gets or sets a value to determine whether a user can change the text of the text box.
        /// </summary>
        public bool IsReadOnly
        {
            // The value is stored under IsReadOnlySymbol, and Directionality reads it back through
            // this getter.
            get { return ImmediateValueOrDefault<bool>(IsReadOnlySymbol); }
            set
            {
                // This has to be captured before the value is stored, because Directionality is
                // computed from IsReadOnly. Read afterwards, it would always equal the new state
                // and the change would never be detected. Setting the same value again leaves
                // Directionality as it was, so nothing is enlisted.
                var originalDirectionality = Directionality;
                SetOrReplaceImmediateValue(IsReadOnlySymbol, value);
                if (originalDirectionality != Directionality)
                {
                    // Directionality depends on IsReadOnly, so enlist to make sure if Directionality needs to update,
                    // it happens.
                    TransactionRecruiter.EnlistPropertyChanged(this, IDirectionalControlConstants.DirectionalityName);
                }
            }
        }

        /// <summary>
        /// Control if the user can use the "enter" key to create a new line.
        /// </summary>
        public bool AcceptsReturn
        {
            get => ImmediateValueOrDefault<bool>(AcceptsReturnSymbol);
            set => SetOrReplaceImmediateValue(AcceptsReturnSymbol, value);
        }

        /// <summary>
        /// Brush used to apply to the highlight selection within the string.
        /// </summary>
        public Core.SMBrush SelectionBrush
        {
            get { return ImmediateValueOrDefault<Core.SMBrush>(SelectionBrushSymbol); }
            set { SetOrReplaceImmediateValue(SelectionBrushSymbol, value); }
        }

        /// <summary>
        /// Gets or sets if this instance should wrap long strings.
        /// </summary>
        public bool WordWrap
        {
            get { return ImmediateValueOrDefault<bool>(WordWrapSymbol); }
            set { SetOrReplaceImmediateValue(WordWrapSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the mode to display the string.
        /// </summary>
        /// <value>The text display mode.</value>
        public SMTextDisplayMode TextDisplayMode
        {
            get { return ImmediateValueOrDefault<SMTextDisplayMode>(TextDisplayModeSymbol); }
            set { SetOrReplaceImmediateValue(TextDisplayModeSymbol, value); }
        }

        /// <summary>
        /// Gets or sets if this instance should select all its text when it gains focus and enters type to replace
        /// editing mode.
        /// </summary>
        public bool TypeToReplace
        {
            get { return ImmediateValueOrDefault<bool>(TypeToReplaceSymbol); }
            set { SetOrReplaceImmediateValue(TypeToReplaceSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the text alignment within the cell for this instance of the control.
        /// </summary>
        public SMTextAlignment TextAlignment
        {
            get { return ImmediateValueOrDefault<SMTextAlignment>(TextAlignmentSymbol); }
            set { SetOrReplaceImmediateValue(TextAlignmentSymbol, value); }
        }

        /// <summary>
        /// Gets a value indicating whether this control supports text alignment.
        /// </summary>
        public bool SupportsTextAlignment => true;

        /// <summary>
        /// Gets or sets how and when the vertical scroll bar should appear on the Control.
        /// </summary>
        public SMScrollBarVisibility VerticalScrollBarVisibility
        {
            get { return ImmediateValueOrDefault<SMScrollBarVisibility>(VerticalScrollBarVisibilitySymbol); }
            set { SetOrReplaceImmediateValue(VerticalScrollBarVisibilitySymbol, value); }
        }

        /// <summary>
        /// Gets or sets how and when the horizontal scroll bar should appear on the StringControl.
        /// </summary>
        public SMScrollBarVisibility HorizontalScrollBarVisibility
        {
            get { return ImmediateValueOrDefault<SMScrollBarVisibility>(HorizontalScrollBarVisibilitySymbol); }
            set { SetOrReplaceImmediateValue(HorizontalScrollBarVisibilitySymbol, value); }
        }

        /// <summary>
        /// Gets the type associated with the property of the given identifier.
        /// Identifiers can be defined in terms of static <see cref="PropertySymbol"/> field objects or <see cref="NamespacedPropertySymbol"/>
        /// field objects, doesn't matter which.
        /// </summary>
        /// <exception cref="ArgumentException">Thrown when no property is associated with the given identifier.</exception>
        /// <param name="identifier">The identifier of the property for which to get the type.</param>
        /// <returns>The type of the object.</returns>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Each name declared by this class must appear here with the CLR type of its value.
            // Names that are not listed go to the base, which documents an ArgumentException for
            // unknown identifiers.
            switch (identifier.Name)
            {
                case VerticalScrollBarVisibilityName:
                case HorizontalScrollBarVisibilityName:
                    return typeof(SMScrollBarVisibility);
                case TextName:
                    return typeof(string);
                case IsReadOnlyName:
                case AcceptsReturnName:
                case WordWrapName:
                case TypeToReplaceName:
                    return typeof(bool);
                case SelectionBrushName:
                    return typeof(Core.SMBrush);
                case TextAlignmentName:
                    return typeof(SMTextAlignment);
                case TextDisplayModeName:
                    return typeof(SMTextDisplayMode);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        /// <summary>
        /// Gets the default value for the given property
        /// </summary>
        /// <param name="identifier">The identifier of the property for which to get the type.</param>
        public override object DefaultValue(PropertySymbol identifier)
        {
            // These defaults must stay equal to the ones passed to ExposePropertySymbol: Auto for
            // vertical and Hidden for horizontal, an empty string for Text, false for the four
            // flags, null for the brush, Left alignment and NormalDisplay.
            switch (identifier.Name)
            {
                case VerticalScrollBarVisibilityName:
                    return SMScrollBarVisibility.Auto;
                case HorizontalScrollBarVisibilityName:
                    return SMScrollBarVisibility.Hidden;
                case TextName:
                    return string.Empty;
                case IsReadOnlyName:
                case AcceptsReturnName:
                case WordWrapName:
                case TypeToReplaceName:
                    return false;
                case SelectionBrushName:
                    return null;
                case TextAlignmentName:
                    return SMTextAlignment.Left;
                case TextDisplayModeName:
                    return Core.SMTextDisplayMode.NormalDisplay;
                default:
                    return base.DefaultValue(identifier);
            }
        }

        /// <summary>
        /// Returns an enumeration of all the parts of this control that users can
        /// use to define the appearance of the control
        /// </summary>
        public override IEnumerable<PartInformation> ControlDesignParts =>
            new[]
            {
                new PartInformation(CommonRenderProperties.BackgroundImageProperty,
                    LocalizedStrings.CommonRenderProperties_BackgroundImageName),
                new PartInformation(CommonRenderProperties.ContentPlaceholderImageProperty,
                    LocalizedStrings.CommonRenderProperties_ContentPlaceholderImageName,
                    PartBehaviors.RenderChildProperties | PartBehaviors.UseContentPlaceholder)
            };

        /// <summary>
        /// Gets the XAML generation helper for this model.
        /// </summary>
        public override XamlGenerationHelper XamlGenerationHelper => StringControlXamlHelper.Singleton;

        /// <summary>
        /// XAML generation helper to generate string control.
        /// </summary>
        protected class StringControlXamlHelper : PanelControlXamlGenerationHelper
        {
            /// <summary>
            /// One instance serves every StringControlModel, so the helper must not keep per-model
            /// state.
            /// </summary>
            public static readonly StringControlXamlHelper Singleton = new StringControlXamlHelper();

            /// <summary>
            /// The ICDTI for the platform control
            /// </summary>
            public override Type ControlType => GetControlType();

            /// <summary>
            /// String controls generate no skin XAML.
            /// </summary>
            public override bool HasSkins => false;

            /// <summary>
            /// These attached property names are resolved once per AppDomain from
            /// StringControlBehavior. They are shared by every generation, so renaming a behavior
            /// property changes the generated XAML without any edit here.
            /// </summary>
            private static readonly string StringControlBehaviorName = typeof(StringControlBehavior).Name;
            private static readonly string UnformattedStringPropertyName = StringControlBehavior.UnformattedStringProperty.Name;
            private static readonly string TextDisplayModePropertyName = StringControlBehavior.TextDisplayModeProperty.Name;
            private static readonly string UseStringControlExtensionsPropertyName =
                StringControlBehavior.UseStringControlExtensionsProperty.Name;
            private static readonly string UseNewLineForLineEndingsPropertyName =
                        StringControlBehavior.UseNewLineForLineEndingsProperty.Name;

            /// <summary>
            /// Gets the attribute name that should be used for the given property
            /// </summary>
            /// <param name="model">The model being generated</param>
            /// <param name="propertyName">The property to get the attribute name for</param>
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName) =>
                propertyName.Name switch
                {
                    TextName => new NameWithNamespace($"{StringControlBehaviorName}." + UnformattedStringPropertyName,
                        typeof(StringControlBehavior).GetXmlnsFromType()),
                    VerticalScrollBarVisibilityName or HorizontalScrollBarVisibilityName or AcceptsReturnName
                        or SelectionBrushName or WordWrapName or IsReadOnlyName or TextAlignmentName => DefaultAttributeName(propertyName),
                    TypeToReplaceName => new NameWithNamespace("SelectOnFocus", string.Empty),
                    TextDisplayModeName => new NameWithNamespace($"{StringControlBehaviorName}." + TextDisplayModePropertyName,
                        typeof(StringControlBehavior).GetXmlnsFromType()),
                    _ => base.AttributeName(model, propertyName)
                };

            /// <summary>
            /// Generates additional elements, related to the given model, into the uiElement
            /// </summary>
            /// <param name="model">The model for which to generate the additional data</param>
            /// <param name="uiElement">The XAML element to which to add data for the model</param>
            /// <param name="context">The context of the XAML generation</param>
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                base.GenerateAdditionalData(model, uiElement, context);
                // The discarded cast is only a type check. It throws InvalidCastException if the
                // helper is ever handed a model that is not a StringControlModel.
                _ = (StringControlModel)model;
                // Both behavior flags are always emitted as true for every string control,
                // whatever the model's properties are.
                uiElement.AttributePropertyValues.Add(
                    new NameWithNamespace($"{StringControlBehaviorName}." + UseStringControlExtensionsPropertyName,
                        typeof(StringControlBehavior).GetXmlnsFromType()), true);
                uiElement.AttributePropertyValues.Add(
                    new NameWithNamespace($"{StringControlBehaviorName}." + UseNewLineForLineEndingsPropertyName,
                        typeof(StringControlBehavior).GetXmlnsFromType()), true);
            }

            /// <summary>
            /// Visits properties, allowing the model helper to handle special cases
            /// </summary>
            /// <param name="model">The model being generated</param>
            /// <param name="propertySymbol">The symbol for the model property</param>
            /// <param name="propertyValue">The value of the model property</param>
            /// <param name="uiElement">The XAML element, which will be populated with generation information</param>
            /// <param name="context">The XAML generation context</param>
            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue,
                TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                if (model is StringControlModel stringModel)
                {
                    switch (propertySymbol.Name)
                    {
                        case WordWrapName:
                            // The bool property is translated into the WPF TextWrapping enum, so
                            // true becomes Wrap and false becomes NoWrap. The value is read from
                            // the model rather than from propertyValue. The attribute is placed in
                            // the parsed element type's namespace, not the default attribute name.
                            var textWrapping = stringModel.WordWrap ? TextWrapping.Wrap : TextWrapping.NoWrap;
                            uiElement.AttributePropertyValues.Add(new NameWithNamespace("TextWrapping", uiElement.ParsedType.Namespace), textWrapping);
                            break;
                        case IsReadOnlyName:
                            // In typeless generation a read-only control is written as
                            // IsReadOnly="False" plus ViewAppearance.RenderIndicator="True". The
                            // indicator look comes from the view appearance rather than from the
                            // TextBox read-only flag. The editable case and every other hint go
                            // through the base visitor unchanged.
                            if (context.Hints == XamlGeneratingHints.TypelessMode &&
                                (bool)propertyValue.CurrentValue)
                            {
                                uiElement.AttributePropertyValues.Add(DefaultAttributeName(propertySymbol),
                                    false);
                                uiElement.AttributePropertyValues.Add(new NameWithNamespace("ViewAppearance.RenderIndicator",
                                    typeof(ViewAppearance).GetXmlnsFromType()), true);
                            }
                            else
                            {
                                base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                            }
                            break;
                        default:
                            base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// HTML generator to generate string control strings.
        /// </summary>
        protected class StringControlHtmlGenerator : PanelControlHtmlGenerator
        {
            /// <summary>
            /// Gets the JSON model kind for this UI model.
            /// </summary>
            public override string JsonModelKind => "niStringControl";

            /// <summary>
            /// Gets the name of the HTML element for this UI model.
            /// </summary>
            public override string HtmlElementName => "ni-string-control";

            /// <summary>
            /// Gets the attribute names reserved for use by the concrete UI model representation in the client application.
            /// These names cannot be used for exposed properties.
            /// </summary>
            /// <param name="model">The model for which reserved attribute names are obtained.</param>
            /// <returns>The names of attributes that are already used.</returns>
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                // These two names are the attributes this generator writes itself, for Text and
                // TextDisplayMode. Reserving them keeps an exposed property from producing a
                // second attribute with the same name.
                return base.GetReservedHtmlAttributeNames(model)
                    .Concat(new[] { "text", "escaped-display-mode" });
            }

            /// <summary>
            /// Attempts to provide an HTML representation of an exposed model property.
            /// </summary>
            /// <param name="propertyName">The name of the property to be generated.</param>
            /// <param name="propertyExpression">The property expression of the property to be generated.</param>
            /// <param name="context">The context to the HTML generation.</param>
            /// <returns>True if the property visitor resulted in changes on <paramref name="context"/>; otherwise false.</returns>
            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
            {
                switch (propertyName)
                {
                    // The model property is TextDisplayMode, but the client attribute is
                    // escaped-display-mode. Its value is the string from
                    // SMTextDisplayModeToString, not the enum name.
                    case TextDisplayModeName:
                        context.AttributeName = "escaped-display-mode";
                        // The cast requires the current value to be an SMTextDisplayMode; a value
                        // of any other type throws InvalidCastException.
                        context.AttributeValue = SMTextDisplayModeToString((Core.SMTextDisplayMode)propertyExpression.CurrentValue);
                        return true;

                    // In HTML, scroll bar settings become the CSS variables --ni-overflow-x and
                    // --ni-overflow-y instead of attributes. For example, Visible gives "scroll",
                    // Hidden gives "hidden", and Auto gives "auto".
                    case HorizontalScrollBarVisibilityName:
                        context.AttributeLocation = HtmlAttributeLocation.PassAsCompiledCssVariable;
                        context.AttributeName = "--ni-overflow-x";
                        context.AttributeValue = SerializeScrollBarVisibilityToOverflow((SMScrollBarVisibility)propertyExpression.CurrentValue);
                        return true;

                    case VerticalScrollBarVisibilityName:
                        context.AttributeLocation = HtmlAttributeLocation.PassAsCompiledCssVariable;
                        context.AttributeName = "--ni-overflow-y";
                        context.AttributeValue = SerializeScrollBarVisibilityToOverflow((SMScrollBarVisibility)propertyExpression.CurrentValue);
                        return true;

                    // Read-only state reaches the client through the control or indicator kind, so
                    // returning false leaves no read-only attribute in the HTML.
                    case IsReadOnlyName:
                        // Suppress this as it's handled by the directionality
                        return false;

                    case TextName:
                        // The result reports whether the context was changed, so it is returned
                        // directly rather than forcing true.
                        return context.GenerateString("text", (string)propertyExpression.CurrentValue);

                    default:
                        return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
                }
            }

            /// <summary>
            /// Attempts to provide an JSON representation of an exposed model property.
            /// </summary>
            /// <param name="propertyName">The name of the property to be generated.</param>
            /// <param name="propertyExpression">The property expression of the property to be generated.</param>
            /// <param name="context">The context to the JSON generation.</param>
            /// <returns>True if the property visitor resulted in changes on <paramref name="context"/>; otherwise false.</returns>
            protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
            {
                switch (propertyName)
                {
                    // The JSON names are the camel-case forms of the HTML attribute names, and the
                    // values are the same "default"/"escaped" strings.
                    case TextDisplayModeName:
                        context.AttributeName = "escapedDisplayMode";
                        context.AttributeValue = SMTextDisplayModeToString((Core.SMTextDisplayMode)propertyExpression.CurrentValue);
                        return true;

                    // JSON only carries a boolean, so Auto and Visible both become true while
                    // Hidden and Collapsed both become false. The HTML output keeps Auto and
                    // Visible apart; this output does not.
                    case HorizontalScrollBarVisibilityName:
                        context.AttributeName = "allowHorizontalScrollbar";
                        context.AttributeValue = ScrollBarVisibilityToBoolean((SMScrollBarVisibility)propertyExpression.CurrentValue);
                        return true;

                    case VerticalScrollBarVisibilityName:
                        context.AttributeName = "allowVerticalScrollbar";
                        context.AttributeValue = ScrollBarVisibilityToBoolean((SMScrollBarVisibility)propertyExpression.CurrentValue);
                        return true;

                    case IsReadOnlyName:
                        // Suppress this as it's handled by the directionality
                        return false;

                    case TextName:
                        return context.GenerateString("text", (string)propertyExpression.CurrentValue);

                    default:
                        return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
                }
            }

            /// <summary>
            /// Hidden and Collapsed both map to "hidden", because CSS overflow has no collapsed
            /// state. Auto and any value not listed fall back to "auto".
            /// </summary>
            private static string SerializeScrollBarVisibilityToOverflow(SMScrollBarVisibility visibility)
            {
                switch (visibility)
                {
                    case SMScrollBarVisibility.Visible:
                        return "scroll";
                    case SMScrollBarVisibility.Hidden:
                    case SMScrollBarVisibility.Collapsed:
                        return "hidden";
                    default:
                        return "auto";
                }
            }

            /// <summary>
            /// This is true only for Auto and Visible. Every other value, including one added to
            /// the enum later, gives false.
            /// </summary>
            private static bool ScrollBarVisibilityToBoolean(SMScrollBarVisibility visibility) =>
                visibility == SMScrollBarVisibility.Auto ||
                visibility == SMScrollBarVisibility.Visible;

            /// <summary>
            /// Any mode other than EscapedSequenceDisplay, including an unlisted enum value, is
            /// written as "default".
            /// </summary>
            private static string SMTextDisplayModeToString(Core.SMTextDisplayMode textDisplayMode)
            {
                switch (textDisplayMode)
                {
                    case Core.SMTextDisplayMode.NormalDisplay:
                        return "default";
                    case Core.SMTextDisplayMode.EscapedSequenceDisplay:
                        return "escaped";
                }

                return "default";
            }
        }

        /// <summary>
        /// Gets or sets whether this control acts as a control or as an indicator.
        /// </summary>
        public Directionality Directionality
        {
            // Directionality is not stored separately; it is derived from IsReadOnly each time it
            // is read. Read-only gives Indicator, editable gives Control, and no other value can
            // come out of this getter.
            get => IsReadOnly ? Directionality.Indicator : Directionality.Control;

            // Writes go through the IsReadOnly setter, so that setter's Directionality change
            // notification also fires when the value is set here. Any value other than Control or
            // Indicator throws NotSupportedException, and IsReadOnly is left unchanged.
            set
            {
                switch (value)
                {
                    case Directionality.Control:
                        IsReadOnly = false;
                        break;
                    case Directionality.Indicator:
                        IsReadOnly = true;
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }
        }

        /// <inheritdoc/>
        public override string SpecificKind
        {
            get
            {
                // The kind follows IsReadOnly through Directionality. Toggling read-only therefore
                // switches between the StringControl and StringIndicator kinds.
                switch (Directionality)
                {
                    case Directionality.Control:
                        return DomainName + ":StringControl";
                    case Directionality.Indicator:
                        return DomainName + ":StringIndicator";
                    default:
                        return base.SpecificKind;
                }
            }
        }

        /// <inheritdoc/>
        protected override IList<IDiagramEvent> SetupDiagramEvents()
        {
            // The value-changed event is added after the base events, so the list keeps the base
            // entries first.
            IList<IDiagramEvent> diagramEvents = base.SetupDiagramEvents();
            // The ValueChanged diagram event requires that our model be a value-change producer.
            // The ValueChangedDiagramEvent will assume that we meet that requirement and shouldn't be
            // instantiated on any other model.
            diagramEvents.Add(new ValueChangedDiagramEvent(this));
            return diagramEvents;
        }

        /// <summary>
        /// StringControl is the platform control type that the XAML helper instantiates.
        /// </summary>
        private static Type GetControlType()
        {
            return typeof(StringControl);
        }

        /// <summary>
        /// Each access builds a new generator, so the generator holds no state from one generation
        /// to the next.
        /// </summary>
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator => new StringControlHtmlGenerator();
    }

    /// <summary>
    /// Exported for use with editable string control.
    /// </summary>
    [ExportModelPropertyInfo(typeof(StringControlModel))]
    public class StringControlPropertyInfo : IModelPropertyInfo
    {
        /// <summary>
        /// The default bindable property.
        /// </summary>
        public PropertySymbol DefaultBindableProperty => StringControlModel.TextSymbol;

        /// <summary>
        /// The set of non bindable properties, in alphabetical order.
        /// </summary>
        public IEnumerable<PropertySymbol> NonBindableProperties => Enumerable.Empty<PropertySymbol>();
    }
}
