/*
 * Defines the design-time model of a radio button group, an enum-backed selector built on
 * EnumSelectorModelBase. The static constructor registers six property symbols with their
 * defaults, and most of them get HTML and JSON generators; the typed property accessors then read
 * and write immediate values through those symbols. The model answers type, default and service
 * queries for its own property names and hands every other name to the base class. The nested
 * helpers turn the model into XAML, HTML and native proxy data, and each is created fresh whenever
 * its property is read.
 */
using System;
using System.Json;
using System.Linq;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Runtime;
using System.ComponentModel;
using System.Xml.Linq;
using System.Collections.Generic;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Represents a UI defintiion for the radio button group.
    /// </summary>
    public class RadioButtonGroupModel : EnumSelectorModelBase, IRadioButtonSelectorModel, IHtmlGeneratorProvider
    {
        #region Constants
        /// <summary>
        /// Property symbol for the show background property
        /// </summary>
        public static readonly PropertySymbol ShowBackgroundSymbol;

        /// <summary>
        /// Name of the show background property
        /// </summary>
        public const string ShowBackgroundName = "ShowBackground";

        /// <summary>
        /// Property symbol for the wrap radio button text property
        /// </summary>
        public static readonly PropertySymbol WrapRadioButtonTextSymbol;

        /// <summary>
        /// Name of the wrap radio button text property
        /// </summary>
        public const string WrapRadioButtonTextName = "WrapRadioButtonText";

        /// <summary>
        /// Property symbol for the orientation property.
        /// </summary>
        public static readonly PropertySymbol OrientationSymbol;

        /// <summary>
        /// Name for the orientation property.
        /// </summary>
        public const string OrientationName = "Orientation";

        /// <summary>
        /// Property symbol for the allow different text property
        /// </summary>
        public static readonly PropertySymbol AllowDifferentTextSymbol;

        /// <summary>
        /// Name of the allow different text property
        /// </summary>
        public const string AllowDifferentTextName = "AllowDifferentText";

        /// <summary>
        /// Property symbol for the selected button background
        /// </summary>
        public static readonly PropertySymbol SelectedButtonBackgroundSymbol;

        /// <summary>
        /// Name of the selected button background property
        /// </summary>
        public const string SelectedButtonBackgroundName = "SelectedButtonBackground";

        /// <summary>
        /// Property symbol for the unselected button background
        /// </summary>
        public static readonly PropertySymbol UnselectedButtonBackgroundSymbol;

        /// <summary>
        /// Name of the unselected button background property
        /// </summary>
        public const string UnselectedButtonBackgroundName = "UnselectedButtonBackground";

        /// <summary>
        /// Element name shared by the XML parser factory attribute on Create and by XmlElementName,
        /// so a parsed element and a written element use the same name in the LV control design
        /// namespace.
        /// </summary>
        private const string RadioButtonGroupName = "RadioButtonGroup";

        #endregion

        #region IUIModel
        /// <inheritdoc />
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.RadioButtonGroup";
        #endregion

        #region Constructors / CloneHelpers

        /// <summary>
        /// Constructor
        /// </summary>
        protected RadioButtonGroupModel()
        {
        }

        /// <summary>
        /// Runs once, before the first use of the type, so every symbol field is assigned before
        /// any instance or accessor reads it. The defaults given here (false, Vertical and null)
        /// are the values ImmediateValueOrDefault falls back to when nothing has been set.
        /// </summary>
        static RadioButtonGroupModel()
        {
            ShowBackgroundSymbol = ExposePropertySymbol<RadioButtonGroupModel>(ShowBackgroundName, false);
            WrapRadioButtonTextSymbol = ExposePropertySymbol<RadioButtonGroupModel>(WrapRadioButtonTextName, false);

            // Orientation defaults to Vertical and is written under the same key, "orientation",
            // both as an HTML attribute and as a JSON property, each through its own orientation
            // serializer.
            OrientationSymbol = ExposePropertySymbol<RadioButtonGroupModel>(OrientationName, SMOrientation.Vertical)
                            .WithService<RadioButtonGroupModel>(new HtmlPropertyGenerator(
                                "orientation",
                                HtmlPropertySerializers.OrientationSerializer))
                            .WithService<RadioButtonGroupModel>(new JsonPropertyGenerator(
                                "orientation",
                                JsonPropertySerializers.OrientationSerializer));      
            
            // This flag decides how HandleDisplayValueOverride treats the text of each button; it
            // has no HTML or JSON generator attached.
            AllowDifferentTextSymbol = ExposePropertySymbol<RadioButtonGroupModel>(AllowDifferentTextName, false);



            // The default brush is null. The four brush keys are attached as metadata to this one
            // symbol, and the value is emitted as the CSS custom property --ni-selected-background
            // and as the JSON key selectedButtonBackground.
            SelectedButtonBackgroundSymbol = ExposePropertySymbol<RadioButtonGroupModel>(SelectedButtonBackgroundName, null, SMBrushPropertyExpressionSerializer.StaticInstance)
                                                .WithBrushKeyMetadata("true_dynamic", "true_pressed", "true_mouseOver", "true_indicator")
                                                .WithService<RadioButtonGroupModel>(new HtmlPropertyGenerator(
                                                "--ni-selected-background",
                                                HtmlPropertySerializers.BrushSerializer,
                                                HtmlAttributeLocation.CSSProperty))
                                                .WithService<RadioButtonGroupModel>(new JsonPropertyGenerator(
                                                "selectedButtonBackground",
                                                JsonPropertySerializers.BrushSerializer));
                
            
            // Mirrors the selected background, but with a single brush key, the CSS custom
            // property --ni-unselected-background and the JSON key unselectedButtonBackground.
            UnselectedButtonBackgroundSymbol = ExposePropertySymbol<RadioButtonGroupModel>(UnselectedButtonBackgroundName, null, SMBrushPropertyExpressionSerializer.StaticInstance)
                                                .WithBrushKeyMetadata("brush_false")
                                        .WithService<RadioButtonGroupModel>(new HtmlPropertyGenerator(
                                                "--ni-unselected-background",
                                                HtmlPropertySerializers.BrushSerializer,
                                                HtmlAttributeLocation.CSSProperty))
                                                .WithService<RadioButtonGroupModel>(new JsonPropertyGenerator(
                                                "unselectedButtonBackground",
                                                JsonPropertySerializers.BrushSerializer));

            // Both calls are scoped to this type, so for radio button groups only, the foreground
            // defaults to NIBlack and is serialized to JSON as "textColor".
            VisualModel.ForegroundSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(SMColors.NIBlack), typeof(RadioButtonGroupModel));
            VisualModel.ForegroundSymbol.AttachService(new JsonPropertyGenerator("textColor", JsonPropertySerializers.ColorSerializer), typeof(RadioButtonGroupModel));

        }

        /// <summary>
        /// RadioButtonModel create overload
        /// </summary>
        [XmlParserFactoryMethod(RadioButtonGroupName, LVDesignSchema.LVControlDesignUri)]
        public static RadioButtonGroupModel Create(IElementCreateInfo info)
        {
            // The protected constructor leaves the model empty; Initialize must apply the create
            // info before the model is handed back to the XML parser or to any other caller.
            var model = new RadioButtonGroupModel();
            model.Initialize(info);
            return model;
        }
        #endregion
        #region Model Implementation
        /// <inheritdoc />
        public override XName XmlElementName { get { return XName.Get(RadioButtonGroupName, LVDesignSchema.LVControlDesignUri); } }
        #endregion

        #region Model Properties

        /// <inheritdoc />
        public override IEnumerable<PartInformation> ControlDesignParts
        {
            get
            {
                // Exposes two design parts: the background image, and the content placeholder
                // image. Only the placeholder is also flagged to target both work and application.
                return new[]
                {
                    new PartInformation(CommonRenderProperties.BackgroundImageProperty,
                    LocalizedStrings.CommonRenderProperties_BackgroundImageName),
                    new PartInformation(CommonRenderProperties.ContentPlaceholderImageProperty,
                    LocalizedStrings.CommonRenderProperties_ContentPlaceholderImageName, PartBehaviors.TargetsWork |
                    PartBehaviors.TargetsApplication),
                };
            }
        }

        /// <inheritdoc />
        protected override TransactionHints TransactionHintsForSymbol(PropertySymbol identifier, object newValue)
        {
            if (!WrapRadioButtonText && identifier.Name.Equals(VisualModel.WidthName) ||
                identifier.Name.Equals(VisualModel.HeightName))
            {
                return TransactionHints.Visual;
            }
            // Any symbol that the condition above does not select receives the base class
            // transaction hints.
            return base.TransactionHintsForSymbol(identifier, newValue);
        }
        /// <inheritdoc />
        public override bool IsSet(PropertySymbol symbol)
        {
            // On an HTML panel, width and height always count as set, and this early return
            // happens before the second check can report them as unset.
            if (this.IsOnHtmlPanel())
            {
                if (symbol.Name.Equals(VisualModel.WidthName) ||
                    symbol.Name.Equals(VisualModel.HeightName))
                {
                    return true;
                }
            }
            if (!this.IsOnHtmlPanel() && !WrapRadioButtonText && symbol.Name.Equals(VisualModel.WidthName) ||
                symbol.Name.Equals(VisualModel.HeightName))
            {
                return false;
            }
            // All other symbols, and the size symbols in any case the checks above do not catch,
            // defer to the base implementation.
            return base.IsSet(symbol);
        }

        /// <summary>
        /// Property accessor for the show background property
        /// </summary>
        public bool ShowBackground
        {
            get
            {
                // Returns the immediate value when one exists, otherwise the false registered in
                // the static constructor.
                return ImmediateValueOrDefault<bool>(ShowBackgroundSymbol);
            }
            set
            {
                // Sets the value, or replaces an existing immediate value, for this symbol on the
                // model.
                SetOrReplaceImmediateValue(ShowBackgroundSymbol, value);
            }
        }

        /// <summary>
        /// Property accessor for the wrap radio button text property
        /// </summary>
        public bool WrapRadioButtonText
        {
            get
            {
                return ImmediateValueOrDefault<bool>(WrapRadioButtonTextSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(WrapRadioButtonTextSymbol, value);
            }
        }

        /// <summary>
        /// Property accessor for the orientation property.
        /// </summary>
        public SMOrientation Orientation
        {
            // With nothing stored, the getter yields the registered default,
            // SMOrientation.Vertical.
            get { return ImmediateValueOrDefault<SMOrientation>(OrientationSymbol); }
            set { SetOrReplaceImmediateValue(OrientationSymbol, value); }
        }

        /// <summary>
        /// Property accessor for the allow different text property
        /// </summary>
        public bool AllowDifferentText
        {
            get
            {
                return ImmediateValueOrDefault<bool>(AllowDifferentTextSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(AllowDifferentTextSymbol, value);
            }
        }

        /// <summary>
        /// Property accessor for the selected button background
        /// </summary>
        public SMBrush SelectedButtonBackground
        {
            // Yields null until a brush is assigned, because the symbol was registered with a null
            // default.
            get { return ImmediateValueOrDefault<SMBrush>(SelectedButtonBackgroundSymbol); }
            set { SetOrReplaceImmediateValue(SelectedButtonBackgroundSymbol, value); }
        }

        /// <summary>
        /// Property accessor for the unselected button background
        /// </summary>
        public SMBrush UnselectedButtonBackground
        {
            // Same pattern as SelectedButtonBackground: null until set.
            get { return ImmediateValueOrDefault<SMBrush>(UnselectedButtonBackgroundSymbol); }
            set { SetOrReplaceImmediateValue(UnselectedButtonBackgroundSymbol, value); }
        }

        #endregion

        #region IUIModel Members

        /// <inheritdoc />
        public override QueryResult<T> QueryService<T>()
        {
            // Services are matched on the exact requested type, and each query builds a new
            // provider instead of reusing a cached one.
            if (typeof(T) == typeof(IControlModelTypeProvider))
            {
                return new QueryResult<T>(new RadioButtonGroupModelTypeProvider() as T);
            }

            if (typeof(T) == typeof(IDescribePropertyTypeProvider))
            {
                // The describer factory receives a data type and binds it to ValueName, so the
                // bound value's described type follows whatever data type the provider passes in.
                return new QueryResult<T>(new PropertyTypeDescriberProvider(this, dataType =>
                        new BoundPropertyTypeDescriber(ValueName, dataType)) as T);
            }

            // Every service type not matched above is resolved by the base class.
            return base.QueryService<T>();
        }

        #endregion // IUIModel Members

        /// <inheritdoc />
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Maps each of this class's property names to its CLR type; any name it does not own
            // falls to the base class.
            switch (identifier.Name)
            {
                case ShowBackgroundName:
                case WrapRadioButtonTextName:
                case AllowDifferentTextName:
                    return typeof(bool);
                case OrientationName:
                    return typeof(SMOrientation);
                case SelectedButtonBackgroundName:
                case UnselectedButtonBackgroundName:
                    return typeof(SMBrush);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        /// <inheritdoc />
        public override Object DefaultValue(PropertySymbol identifier)
        {
            // The values here match the defaults registered in the static constructor. The two
            // brush names have no case and therefore go to the base class.
            switch (identifier.Name)
            {
                case ShowBackgroundName:
                    return false;
                case WrapRadioButtonTextName:
                    return false;
                case OrientationName:
                    return SMOrientation.Vertical;
                case AllowDifferentTextName:
                    return false;
                default:
                    return base.DefaultValue(identifier);
            }
        }

        /// <summary>
        /// Creates a ISelectorInfoModel that can be used to add new enumerations to the definitions list
        /// </summary>
        public ISelectorInfoModel CreateInfoModel()
        {
            // Builds a new info model with ElementCreateInfo.ForNew; the caller adds it to the
            // definitions list, because this method does not.
            return RadioButtonGroupInfoModel.Create(ElementCreateInfo.ForNew);
        }
        #region Help methods

        /// <summary>
        /// Supplies the enum NIType that backs the control, queried through QueryService.
        /// </summary>
        private sealed class RadioButtonGroupModelTypeProvider : IControlModelTypeProvider
        {
            public NIType GetControlType(UIModel controlModel)
            {
                // The cast assumes the model passed in is a RadioButtonGroupModel; any other
                // UIModel throws InvalidCastException.
                return ((RadioButtonGroupModel)controlModel).EnumType;
            }
        }

        /// <summary>
        /// Single source of the runtime control type, used by the XAML helper's ControlType.
        /// </summary>
        static Type GetControlType()
        {
            return typeof(RadioButtonGroup);
        }

        #endregion // Help methods

        /// <summary>
        /// XamlGenerationHelper for RadioButtonGroupModel
        /// </summary>
        protected class RadioButtonGroupXamlHelper : LVSelectorXamlHelper
        {
            /// <summary>
            /// Holds the owning model so that VisitProperty writes the model's current typed values
            /// rather than the raw property expressions.
            /// </summary>
            private readonly RadioButtonGroupModel _radioButtonGroupModel;

            /// <inheritdoc />
            public RadioButtonGroupXamlHelper(RadioButtonGroupModel model)
            {
                _radioButtonGroupModel = model;
            }

            /// <inheritdoc />
            public override bool HasSkins { get { return false; } }

            /// <inheritdoc />
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                string name = propertyName.Name;

                // These three properties use the default attribute name; every other property
                // takes the naming chosen by the LV selector helper.
                if (name == RadioButtonGroupModel.ShowBackgroundName ||
                    name == RadioButtonGroupModel.WrapRadioButtonTextName ||
                    name == RadioButtonGroupModel.OrientationName)
                {
                    return DefaultAttributeName(propertyName);
                }

                return base.AttributeName(model, propertyName);
            }

            /// <inheritdoc />
            public override void VisitProperty(
                UIModel model,
                PropertySymbol propertySymbol,
                PropertyExpression propertyValue,
                TypelessXamlElement uiElement,
                XamlGenerationContext context)
            {
                // Each of the three own properties is written as an attribute with an empty
                // namespace, and its value is read from the model, not from propertyValue.
                switch (propertySymbol.Name)
                {
                    case ShowBackgroundName:
                        uiElement.AttributePropertyValues
                            .Add(new NameWithNamespace(ShowBackgroundName, string.Empty), _radioButtonGroupModel.ShowBackground);
                        break;
                    case WrapRadioButtonTextName:
                        uiElement.AttributePropertyValues
                            .Add(new NameWithNamespace(WrapRadioButtonTextName, string.Empty), _radioButtonGroupModel.WrapRadioButtonText);
                        break;
                    case OrientationName:
                        uiElement.AttributePropertyValues
                            .Add(new NameWithNamespace(OrientationName, string.Empty), _radioButtonGroupModel.Orientation);
                        break;
                    case SelectorHelpers.InteractionModeName:
                        {
                            // Interaction mode is left out when generating for a definition. In
                            // every other case CurrentValue is cast to SelectorInteractionModes,
                            // so a value of a different type throws.
                            if (context.Hints == XamlGeneratingHints.GenerateForDefinition)
                            {
                                break;
                            }
                            uiElement.AttributePropertyValues
                            .Add(new NameWithNamespace(SelectorHelpers.InteractionModeName, string.Empty),
                                (SelectorInteractionModes)(propertyValue.CurrentValue));
                            break;
                        }
                    default:
                        // All remaining properties, including the two background brushes, go
                        // through the LV selector helper.
                        base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                        break;
                }
            }

            /// <inheritdoc />
            public override Type ControlType
            {
                get { return GetControlType(); }
            }
        }

        /// <summary>
        /// Provides direct access to this element's ControlType even when the content
        /// is inside of a skin.
        /// </summary>
        public override XamlGenerationHelper XamlGenerationHelper
        {
            // Each read returns a new helper bound to this model, so no XAML state carries over
            // from one generation to the next.
            get { return new RadioButtonGroupXamlHelper(this); }
        }

        /// <inheritdoc />
        protected override void HandleDisplayValueOverride(ISelectorInfoModel infoModel)
        {
            // The as cast yields null when the override is missing or is not a string, which the
            // IsNullOrEmpty check below treats the same as an empty override.
            string uniqueValue = infoModel.DisplayValueOverride as string;

            // When DisplayValue is null or empty the method changes nothing. For example,
            // DisplayValue "Red" with AllowDifferentText off sets the override to "Red".
            if (!string.IsNullOrEmpty(infoModel.DisplayValue))
            {
                // With AllowDifferentText on, a non-empty existing override is kept as it is; only
                // a missing one is filled from SelectorHelpers, which gets the current
                // SelectorInfos and the display value.
                if (!AllowDifferentText)
                {
                    //Don't need to take into account previous errors because we are going to replace with displayvalue
                    infoModel.DisplayValueOverride = infoModel.DisplayValue;
                }
                else if (string.IsNullOrEmpty(uniqueValue))
                {
                    // Set the overridden value to a unique string based on the original
                    infoModel.DisplayValueOverride = SelectorHelpers.GetNextUniqueDisplayValue(SelectorInfos, infoModel.DisplayValue.ToString(), true);
                }
            }
        }

        /// <inheritdoc />
        protected override PropertyTypeModerator CreateModeratorCore()
        {
            // Supplies the type moderator that governs this model's property types.
            return new RadioButtonGroupPropertyTypeModerator(this);
        }

        /// <summary>
        /// Adds no members, so it behaves exactly like EnumSelectorPropertyTypeModerator for this
        /// model.
        /// </summary>
        private sealed class RadioButtonGroupPropertyTypeModerator : EnumSelectorPropertyTypeModerator
        {
            public RadioButtonGroupPropertyTypeModerator(EnumSelectorModelBase model)
                : base(model)
            { }
        }

        #region IHtmlGeneratorProvider Members

        /// <inheritdoc />
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator
        {
            // The interface is implemented explicitly, and each read constructs a new generator.
            get { return new RadioButtonGroupHtmlGenerator(); }
        }

        private sealed class RadioButtonGroupHtmlGenerator : LVSelectorHtmlGenerator
        {
            /// <inheritdoc />
            public override string JsonModelKind
            {
                // Identifies the JSON model kind that is emitted for this control.
                get { return NIJsonModelKinds.RadioButtonGroup; }
            }

            /// <inheritdoc />
            public override string HtmlElementName
            {
                get { return HtmlElementVerifier.ExpectedHtmlElement.RadioButtonGroup; }
            }

            /// <inheritdoc />
            public override string HtmlReadOnlyName
            {
                // Attribute name the generator uses for the read-only state of the HTML element.
                get { return "read-only"; }
            }

            /// <inheritdoc />
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                // Adds the tab index attribute name to the names the base class reserves.
                return base.GetReservedHtmlAttributeNames(model).Concat(new[] { HTMLModel.TabIndexAttributeName });
            }

            /// <inheritdoc />
            public override void GenerateAdditionalData(UIModel model, TypelessHtmlElement uiElement, IHtmlGenerationContext context)
            {
                // The base data is generated first. The tab index of 0 is added only when the hint
                // is ViewOnPanel, so other generation hints never receive it.
                base.GenerateAdditionalData(model, uiElement, context);
                // Only used when viewing the control on a panel
                // This is how ListBoxes are made tabbable
                if (context.Hints == HtmlGenerationHints.ViewOnPanel)
                {
                    uiElement.AddHtmlAttribute(HTMLModel.TabIndexAttributeName,
                        JsonDataTypeSerializer.SerializeInt(0));
                }
            }

            /// <inheritdoc />
            public override IEnumerable<HtmlPropertyToGenerate> GetPropertiesToGenerate(UIModel model)
            {
                // Generates every property the base class would, except AllowUndefinedValueEntry,
                // which is never written for this control.
                return base.GetPropertiesToGenerate(model).Where(property =>
                    property.PropertySymbol != LVSelectorModel.AllowUndefinedValueEntrySymbol);
            }

            /// <inheritdoc />
            public override void GenerateAdditionalNativeProxyData(
                VisualModel model,
                TypelessXamlElement proxyElement,
                XamlGenerationContext context)
            {
                // Runs the base proxy data first and then adds one attribute. The attached
                // property is named "RuntimeAttachedPropertiesDesignTimeName.SelectorSubTypeName"
                // in the XML namespace that reflection reads from RuntimeAttachedProperties, and
                // its value is the selector sub-type kind derived from the model's ValueType.
                base.GenerateAdditionalNativeProxyData(model, proxyElement, context);
                RadioButtonGroupModel pt = model as RadioButtonGroupModel;
                var xmlns = ReflectionHelpers.GetXmlnsFromType(typeof(RuntimeAttachedProperties));
                var runtimeAttachedPropertiesAttribute =
                    new NameWithNamespace($"{RuntimeAttachedProperties.RuntimeAttachedPropertiesDesignTimeName}.{RuntimeAttachedProperties.SelectorSubTypeName}", xmlns);
                var selectorSubType = RuntimeAttachedProperties.GetSelectorSubTypeKind(pt.ValueType);
                proxyElement.AttributePropertyValues.Add(runtimeAttachedPropertiesAttribute, selectorSubType);
            }
        }

        #endregion
    }
}
