using System.Windows;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Base model of a boolean button models that have content
    /// </summary>
    public abstract class BooleanContentButtonModel : BooleanControlModel, ITextAlignmentModel
    {
        #region Public Fields

        /// <summary>
        /// Identifies the FalseContent property.
        /// </summary>
        public const string FalseContentName = "FalseContent";

        /// <summary>
        /// Identifies the FalseContent Property.
        /// </summary>
        public static readonly PropertySymbol FalseContentSymbol =
            ElementLocalizationHelpers.AsLocalizablePropertyExpression(ExposePropertySymbol<BooleanContentButtonModel>(FalseContentName, string.Empty), typeof(BooleanContentButtonModel))
                .WithService<BooleanContentButtonModel>(new HtmlPropertyGenerator("false-content", HtmlPropertySerializers.StringEncodedAsHtmlSerializer))
                .WithService<BooleanContentButtonModel>(new JsonPropertyGenerator("falseContent", JsonPropertySerializers.StringEncodedAsHtmlSerializer));

        /// <summary>
        /// Identifies the TrueContent property.
        /// </summary>
        public const string TrueContentName = "TrueContent";

        /// <summary>
        /// Identifies the TrueContent Property.
        /// </summary>
        public static readonly PropertySymbol TrueContentSymbol =
            ElementLocalizationHelpers.AsLocalizablePropertyExpression(ExposePropertySymbol<BooleanContentButtonModel>(TrueContentName, string.Empty), typeof(BooleanContentButtonModel))
            .WithService<BooleanContentButtonModel>(new HtmlPropertyGenerator("true-content", HtmlPropertySerializers.StringEncodedAsHtmlSerializer))
            .WithService<BooleanContentButtonModel>(new JsonPropertyGenerator("trueContent", JsonPropertySerializers.StringEncodedAsHtmlSerializer));

        /// <summary>
        /// Identifies the TextAlignment property.
        /// </summary>
        public const string TextAlignmentName = "TextAlignment";

        /// <summary>
        /// Identifies the TextAlignment Property.
        /// </summary>
        public static readonly PropertySymbol TextAlignmentSymbol =
            ExposePropertySymbol<BooleanContentButtonModel>(TextAlignmentName, SMTextAlignment.Center).WithOverridableMetadata()
            .WithService<BooleanContentButtonModel>(HtmlPropertyGenerators.TextAlignmentAsFlexboxAlignmentGenerator)
                .WithService<BooleanContentButtonModel>(HtmlPropertyGenerators.TextAlignmentGenerator)
                .WithService<BooleanContentButtonModel>(JsonPropertyGenerators.TextAlignmentGenerator);
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the value for the FalseContent property.
        /// </summary>
        public string FalseContent
        {
            get
            {
                return ImmediateValueOrDefault<string>(FalseContentSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(FalseContentSymbol, value);
            }
        }

        /// <summary>
        /// Gets or sets the value for the TrueContent property.
        /// </summary>
        public string TrueContent
        {
            get
            {
                return ImmediateValueOrDefault<string>(TrueContentSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(TrueContentSymbol, value);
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
        /// this current configuration of the Boolean Button model. 
        /// (Unsupported if TextAlignment should not affect content)
        /// </summary>
        public virtual bool SupportsTextAlignment => true;
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the type that a given persistable property should resolve to.
        /// While there are a few valid types, these types are then mapped down to
        /// either a String or Enumeration.
        /// </summary>
        /// <param name="identifier">The property identifier to resolve.</param>
        /// <returns>The type this property should be converted to.</returns>
        public override System.Type GetPropertyType(PropertySymbol identifier)
        {
            // Both content properties resolve to string. TextAlignment resolves to its enum type.
            switch (identifier.Name)
            {
                case FalseContentName:
                    return typeof(string);
                case TrueContentName:
                    return typeof(string);
                case TextAlignmentName:
                    return typeof(SMTextAlignment);
            }

            return base.GetPropertyType(identifier);
        }

        /// <summary>
        /// Registers property expression fixups that should occur in the current phase/context
        /// of the parsing for the given property symbol, which corresponds to a value that was
        /// parsed with the given parser. For example, you can add a fixup to throw away a value
        /// if it did not parse to an expected type, or if the value became redundant based on
        /// the most recently set value.
        /// </summary>
        /// <param name="parser">Parser context object.</param>
        /// <param name="symbol">Property symbol we are fixing up.</param>
        protected override void RegisterPropertyExpressionFixupForSymbol(IElementPropertyParser parser, PropertySymbol symbol)
        {
            //Register the base fixups
            base.RegisterPropertyExpressionFixupForSymbol(parser, symbol);

            //Register any custom fixups
            if (symbol == TrueContentSymbol || symbol == FalseContentSymbol)
            {
                // This runs after the whole element is parsed. It is registered once for each
                // content symbol encountered, and each run checks both properties.
                parser.FixupRegistrar.RegisterPostParseFixup(
                    this,
                    (Element element, IElementServices elementServices) =>
                        {
                            // The fixup is registered only on BooleanContentButtonModel instances,
                            // so this cast holds.
                            var model = (BooleanContentButtonModel)element;

                            //Clear the false content if it didn't parse properly
                            if (model.FalseContent == null)
                            {
                                // A null value means the stored value did not parse as a string.
                                // Clearing it restores the empty-string default. After that the
                                // property reads as empty, so a second run clears nothing.
                                model.ClearPropertyValue(FalseContentSymbol);
                            }

                            //Clear the true content if it didn't parse properly
                            if (model.TrueContent == null)
                            {
                                model.ClearPropertyValue(TrueContentSymbol);
                            }
                        }
                    );
            }
        }
        #endregion

        #region Constructor/Destructors

        /// <summary>
        /// Constructor.  
        /// </summary>
        protected BooleanContentButtonModel()
        {
        }
        #endregion

        #region BooleanContentButtonModelHtmlGenerator for BooleanContentButton

        protected abstract class BooleanContentButtonModelHtmlGenerator : BooleanControlModelHtmlGenerator
        {
            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
            {
                switch (propertyName)
                {
                    // Only content visibility is handled here. Other properties go to the base
                    // generator.
                    case ContentVisibilityName:
                        // This returns directly without falling back to the base generator. A
                        // visible state therefore emits nothing.
                        return TryGenerateContentVisibility(context, (Visibility)propertyExpression.CurrentValue, "--ni-content-display");
                }

                return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
            }
            protected static bool TryGenerateContentVisibility(HtmlPropertyGenerationContext context, Visibility visibility, string cssPropertyName)
            {
                // Hidden and Collapsed both become display:none. Unlike WPF's Hidden, this does
                // not keep the content's layout space.
                if (visibility == Visibility.Collapsed || visibility == Visibility.Hidden)
                {
                    context.AttributeLocation = HtmlAttributeLocation.Style;
                    context.AttributeName = cssPropertyName;
                    context.AttributeValue = "none";
                    return true;
                }
                return false;
            }
            
        }
        #endregion

        #region XAML Generation helper for BooleanContentButtonModel

        protected abstract class BooleanContentButtonXamlHelper : BooleanControlXamlHelper
        {
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                switch (propertyName.Name)
                {
                    // Both content properties use the default attribute name instead of the base
                    // mapping.
                    case FalseContentName:
                    case TrueContentName:
                        return DefaultAttributeName(propertyName);
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }

            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                switch (propertySymbol.Name)
                {
                    // TextAlignment is written as an attached property instead of a plain
                    // attribute.
                    case TextAlignmentName:
                        ((BooleanContentButtonModel)model).SetAttachedTextAlignmentPropertyOnXaml(uiElement);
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
