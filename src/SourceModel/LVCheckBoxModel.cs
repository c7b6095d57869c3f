/*
 * Provides the source model for a LabVIEW-style check box built on the boolean control model. It
 * registers two extra properties, text alignment and check mark brush, and repoints the brush keys
 * of the inherited true and false backgrounds for this type. It is parsed from the XML element it
 * names and emits XAML and HTML/JSON through two nested generators. The XAML helper consults
 * LVCheckBoxThemeHelper and switches to an error-status look when that attached flag is set. The
 * HTML generator maps the check mark brush, content and foreground to CSS variables, attributes or
 * JSON keys. The momentary property is kept out of IsSet and out of property transfer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Json;
using System.Linq;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.MocCommon;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Model for LVCheckBox control.
    /// </summary>
    public class LVCheckBoxModel : BooleanControlModel, ITextAlignmentModel, IHtmlGeneratorProvider
    {
        #region Public

        /// <inheritdoc/>
        public override string ControlProxyKind
        {
            get;
        } = "NationalInstruments.Controls.LVCheckBox";

        /// <summary>
        /// Gets or sets the text alignment for the swatch.
        /// </summary>
        public SMTextAlignment TextAlignment
        {
            // Stored as an immediate value under TextAlignmentSymbol; when nothing is stored, the
            // getter falls back to the symbol default of Left registered in the static
            // constructor.
            get { return ImmediateValueOrDefault<SMTextAlignment>(TextAlignmentSymbol); }
            set { SetOrReplaceImmediateValue(TextAlignmentSymbol, value); }
        }

        /// <summary>
        /// Gets or sets <see cref="CheckMarkBrush"/> of LVCheckBox.
        /// </summary>
        public SMBrush CheckMarkBrush
        {
            // The symbol is registered with no explicit default value; its theme brush key is set
            // in the static constructor.
            get { return ImmediateValueOrDefault<SMBrush>(CheckMarkBrushSymbol); }
            set { SetOrReplaceImmediateValue(CheckMarkBrushSymbol, value); }
        }

        /// <inheritdoc />
        public bool SupportsTextAlignment
        {
            // Constant true, so text alignment applies to every instance of this model.
            get { return true; }
        }
        #endregion

        #region Protected
        /// <summary>
        /// Constructor
        /// </summary>
        protected LVCheckBoxModel()
        {
        }
        #endregion

        #region Private Fields
        /// <summary>
        /// Local part of XmlElementName; the parser attribute on Create repeats the same literal
        /// and namespace, so the two must change together.
        /// </summary>
        private const string LVCheckBoxName = "LVCheckBox";
        /// <summary>
        /// Name for TextAlignment.
        /// </summary>
        public const string TextAlignmentName = "TextAlignment";
        /// <summary>
        /// Name for CheckMarkBrush.
        /// </summary>
        public const string CheckMarkBrushName = "CheckMarkBrush";
        #endregion

        #region Symbol Definitions
        /// <summary>
        /// Symbol for <see cref="TextAlignment"/> property.
        /// </summary>
        public static readonly PropertySymbol TextAlignmentSymbol;

        /// <summary>
        /// Symbol for <see cref="CheckMarkBrush"/> property.
        /// </summary>
        public static readonly PropertySymbol CheckMarkBrushSymbol;
        #endregion

        #region Initialization

        /// <summary>
        /// Runs once before the type is first used, so both symbols exist before any instance reads
        /// or writes them. TextAlignment carries two HTML generators and one JSON generator.
        /// CheckMarkBrush uses the brush expression serializer, allows metadata overrides, takes
        /// brush key "brush04", and writes its JSON under "checkMarkColor".
        /// </summary>
        static LVCheckBoxModel()
        {
            TextAlignmentSymbol = UIModel.ExposePropertySymbol<LVCheckBoxModel>(TextAlignmentName, SMTextAlignment.Left)
                .WithService(HtmlPropertyGenerators.TextAlignmentAsFlexboxAlignmentGenerator)
                .WithService(HtmlPropertyGenerators.TextAlignmentGenerator)
                .WithService(JsonPropertyGenerators.TextAlignmentGenerator);

            CheckMarkBrushSymbol = UIModel.ExposePropertySymbol<LVCheckBoxModel>(
                    CheckMarkBrushName,
                    serializer: SMBrushPropertyExpressionSerializer.StaticInstance)
                .WithOverridableMetadata()
                .WithBrushKeyMetadata("brush04")
                .WithService(new JsonPropertyGenerator("checkMarkColor", JsonPropertySerializers.BrushSerializer));

            // These overrides are scoped to LVCheckBoxModel, so the base boolean model keeps its
            // own background brush keys.
            FalseBackgroundSymbol
                .OverrideBrushKeyMetadata<LVCheckBoxModel>("brush_false");

            TrueBackgroundSymbol
                .OverrideBrushKeyMetadata<LVCheckBoxModel>("brush01");
        }
        #endregion

        #region Xml Names

        /// <summary>
        /// Gets the xml element name of this model.
        /// </summary>
        public override XName XmlElementName
        {
            // Same name and namespace as the XmlParserFactoryMethod attribute on Create, so an
            // element written under this name parses back through Create.
            get { return XName.Get(LVCheckBoxName, "http://www.ni.com/Controls.LabVIEW.Design"); }
        }
        #endregion

        #region Xml Parsing

        /// <summary>
        /// Method to create a LVCheckBoxModel element.
        /// </summary>
        [XmlParserFactoryMethod("LVCheckBox", "http://www.ni.com/Controls.LabVIEW.Design")]
        public static LVCheckBoxModel Create(IElementCreateInfo info)
        {
            // The constructor is protected, so the parser reaches instances through this factory;
            // Initialize applies the element info after construction.
            LVCheckBoxModel model = new LVCheckBoxModel();
            model.Initialize(info);
            return model;
        }

        /// <inheritdoc />
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Matches by symbol name rather than by symbol identity, so any symbol named
            // "TextAlignment" reports SMTextAlignment; every other name defers to the base.
            if (identifier.Name == TextAlignmentName)
            {
                return typeof(SMTextAlignment);
            }
            return base.GetPropertyType(identifier);
        }

        /// <inheritdoc />
        public override IEnumerable<PartInformation> ControlDesignParts
        {
            get
            {
                // A new array is built on every get. Of the five design parts, only the content
                // placeholder image supports custom image fill and stroke transparency.
                return new[]
                {
                    new PartInformation(CommonRenderProperties.BackgroundImageProperty, LocalizedStrings.CommonRenderProperties_BackgroundImageName),
                    new PartInformation(BooleanRenderProperties.TrueImageProperty, LocalizedStrings.BooleanRenderProperties_TrueImageName),
                    new PartInformation(BooleanRenderProperties.FalseImageProperty, LocalizedStrings.BooleanRenderProperties_FalseImageName),
                    new PartInformation(BooleanRenderProperties.IndeterminateImageProperty, LocalizedStrings.BooleanRenderProperties_IndeterminateImageName),
                    new PartInformation(CommonRenderProperties.ContentPlaceholderImageProperty, LocalizedStrings.CommonRenderProperties_ContentPlaceholderImageName, PartBehaviors.SupportsCustomImageFill | PartBehaviors.SupportsStrokeTransparency),
                };
            }
        }

        /// <inheritdoc />
        public override bool IsSet(PropertySymbol symbol)
        {
            // IsMomentary always reports unset here, even if a value is stored; every other symbol
            // gets the base answer.
            return symbol.Name != IsMomentaryName && base.IsSet(symbol);
        }
        #endregion

        #region Xaml Generation Helper

        /// <inheritdoc />
        public override XamlGenerationHelper XamlGenerationHelper
        {
            // A fresh helper is created on each access; the helper declares no fields of its own.
            get { return new LVCheckBoxXamlHelper(); }
        }

        /// <inheritdoc />
        public override bool ShouldTransferProperty(PropertySymbol symbol,
            PropertyExpression valueToTransfer,
            UIModel fromControl)
        {
            // Both conditions must hold, so IsMomentary is never copied from another control,
            // whatever the base decides.
            return base.ShouldTransferProperty(symbol, valueToTransfer, fromControl) && symbol != IsMomentarySymbol;
        }

        /// <inheritdoc />
        protected override TransactionHints TransactionHintsForSymbol(PropertySymbol identifier, object newValue)
        {
            // While the view auto-sizes, which means it is not on an HTML panel, width or height
            // changes get only the Visual hint. On an HTML panel they fall through to the base
            // hints.
            if ((identifier == HeightSymbol ||
                identifier == WidthSymbol) && ViewAutoSize)
            {
                return TransactionHints.Visual;
            }
            return base.TransactionHintsForSymbol(identifier, newValue);
        }

        /// <summary>
        /// Gets a value indicating whether the model requires optimizing for global scaling.
        /// </summary>
        protected internal bool ViewAutoSize
        {
            get
            {
                // True for any placement other than an HTML panel.
                return !IsOnHtmlPanel();
            }
        }

        /// <summary>
        /// Returns the <see cref="Type"/> of the <see cref="LVCheckBox"/> control.
        /// </summary>
        private static Type GetControlType()
        {
            // Static, so the nested XAML helper can reach it without a model instance.
            return typeof(LVCheckBox);
        }

        /// <summary>
        /// Xaml helper for LVCheckBox.
        /// </summary>
        protected class LVCheckBoxXamlHelper : BooleanControlXamlHelper
        {
            /// <inheritdoc/>
            public override Type ControlType
            {
                get { return GetControlType(); }
            }

            /// <inheritdoc/>
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                // Width and Height get a null attribute name; every other property uses the base
                // mapping.
                switch (propertyName.Name)
                {
                    case "Width":
                    case "Height":
                        return null;
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }

            /// <inheritdoc/>
            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol,
                PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // The cast requires an LVCheckBoxModel; any other model type throws
                // InvalidCastException.
                LVCheckBoxModel lvCheckBoxModel = (LVCheckBoxModel)model;
                switch (propertySymbol.Name)
                {
                    case "IsReadOnly":
                        {
                            // Under the random-preview-with-invalid-value hint, no read-only
                            // attribute is emitted at all.
                            if (context.Hints == XamlGeneratingHints.RandomPreviewWithInvalidValue)
                            {
                                break;
                            }
                            // In error-status mode, read-only is written as the inverse
                            // IsHitTestVisible: a read-only value of true yields IsHitTestVisible
                            // false. Otherwise IsReadOnly is written directly. Both paths require
                            // CurrentValue to be a bool.
                            if (LVCheckBoxThemeHelper.GetDisplayAsErrorStatus(model))
                            {
                                uiElement.AttributePropertyValues.Add(new NameWithNamespace("IsHitTestVisible", string.Empty), !(bool)propertyValue.CurrentValue);
                        }
                            else
                            {
                                uiElement.AttributePropertyValues.Add(new NameWithNamespace("IsReadOnly", string.Empty), (bool)propertyValue.CurrentValue);
                            }
                            break;
                        }
                    case TextAlignmentName:
                        {
                            // Text alignment is written through the model as an attached property
                            // instead of the base attribute path.
                            lvCheckBoxModel.SetAttachedTextAlignmentPropertyOnXaml(uiElement);
                            break;
                        }
                    default:
                        {
                            base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                            break;
                        }
                }
            }

            /// <inheritdoc />
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // The base data is added first; the error-status design attributes are appended
                // after it only when the attached flag is true.
                base.GenerateAdditionalData(model, uiElement, context);
                if (LVCheckBoxThemeHelper.GetDisplayAsErrorStatus(model))
                {
                    LVCheckBoxThemeHelper.GenerateXamlForErrorStatusDisplay(uiElement);
                }
            }
        }
        #endregion

        #region Html Generation
        /// <inheritdoc />
        NationalInstruments.SourceModel.HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator => new LVCheckBoxModelHtmlGenerator();

        /// <summary>
        /// Custom implementation for HTML generation
        /// </summary>
        protected class LVCheckBoxModelHtmlGenerator : BooleanControlModel.BooleanControlModelHtmlGenerator
        {
            /// <inheritdoc />
            public override string JsonModelKind => "niCheckBox";

            /// <inheritdoc />
            public override string HtmlElementName => "jqx-check-box";

            /// <inheritdoc />
            public override string HtmlReadOnlyName => "readonly";

            /// <inheritdoc />
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                // check-mode and text-content are reserved on top of the base names because this
                // generator writes them itself: check-mode in GenerateAdditionalData and
                // text-content for Content.
                return base.GetReservedHtmlAttributeNames(model).Concat(new[]
                {
                    "check-mode",
                    "text-content"
                });
            }

            /// <inheritdoc />
            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
            {
                var checkBoxModel = (LVCheckBoxModel)context.ControlModel;

                switch (propertyName)
                {
                    // Casts assume the expression holds an SMBrush or SMColor for these names. The
                    // brush and foreground become CSS custom properties, and Content becomes the
                    // text-content attribute.
                    case CheckMarkBrushName:
                        return TryGenerateBrush(context, (SMBrush)propertyExpression.CurrentValue, "--ni-check-mark-color");
                    case nameof(Content):
                        return TryGenerateTextContent(context, checkBoxModel, "text-content");
                    case nameof(Foreground):
                        return TryGenerateColor(context, (SMColor)propertyExpression.CurrentValue, "--ni-foreground-color");
                    default:
                        return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
                }
            }

            /// <inheritdoc />
            protected override bool TryGenerateJsonProperty(String propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
            {
                var checkBoxModel = (LVCheckBoxModel)context.ControlModel;

                // JSON uses the keys textContent and textColor. CheckMarkBrush has no case here
                // and falls to the base; its symbol already carries its own "checkMarkColor" JSON
                // generator.
                switch (propertyName)
                {
                    case nameof(Content):
                        return TryGenerateTextContent(context, checkBoxModel, "textContent");
                    case nameof(Foreground):
                        return TryGenerateColor(context, (SMColor)propertyExpression.CurrentValue, "textColor");
                    default:
                        return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
                }
            }

            /// <inheritdoc />
            public override void GenerateAdditionalData(UIModel model, TypelessHtmlElement uiElement, IHtmlGenerationContext context)
            {
                var checkBoxModel = (LVCheckBoxModel)model;

                // Only under ForcePreview is check-mode set to "both", and it is added before the
                // base data.
                if (context.Hints.AreFlagsSet(HtmlGenerationHints.ForcePreview))
                {
                    uiElement.AddHtmlAttribute("check-mode", "both");
                }

                base.GenerateAdditionalData(model, uiElement, context);
            }

            private static bool TryGenerateTextContent(IHtmlPropertyGenerationContext context, LVCheckBoxModel checkBoxModel, string attributeName)
            {
                // Content is cast to string; non-string content throws InvalidCastException, while
                // null passes through as null.
                return context.GenerateString(attributeName, (string)checkBoxModel.Content);
            }
        }
        #endregion
    }
}
