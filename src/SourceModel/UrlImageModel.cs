/*
 * Panel model for an image loaded from a URL. Its source, alternate text, hyperlink URL and
 * target, and stretch mode are kept as immediate values keyed by PropertySymbols. Each symbol
 * declares a default. All but Source also carry HTML and JSON generators that write the value
 * under a fixed attribute name, while the nested generator writes Source itself. The static
 * constructor sets the minimum size of this type to 24 by 24, QueryService marks the control as
 * indicator-only, and the HTML output uses the ni-url-image element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows;

using NationalInstruments.Controls;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.CommonModel;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    public class UrlImageModel : PanelControlModel, IStretchableImage, IHtmlGeneratorProvider
    {
        private const string ModelName = "UrlImage";

        #region Public Methods
        /// <inheritdoc/>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Source, Alternate and HyperlinkUrl report string and Stretch reports SMStretch;
            // every other name is answered by the base class.
            switch (identifier.Name)
            {
                case AlternateName:
                case SourceName:
                case HyperlinkUrlName:
                    return typeof(string);
                case StretchName:
                    return typeof(SMStretch);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        /// <inheritdoc />
        public override object DefaultValue(PropertySymbol identifier)
        {
            // Source and Alternate report null and Stretch reports Scale; other names fall through
            // to the base class.
            switch (identifier.Name)
            {
                case SourceName:
                    return null;
                case AlternateName:
                    return null;
                case StretchName:
                    return SMStretch.Scale;
                default:
                    return base.DefaultValue(identifier);
            }
        }
        #endregion

        #region Public Properties
        /// <inheritdoc />
        public override XName XmlElementName
        {
            get { return XName.Get(ModelName, "http://schemas.example/Controls.LabVIEW.Design"); }
        }

        /// <inheritdoc />
        public override XamlGenerationHelper XamlGenerationHelper { get; } = null;

        public string Source
        {
            // The getter and setter both go through SourceSymbol, so the value is stored as a
            // dynamic property rather than in a field.
            get { return ImmediateValueOrDefault<string>(SourceSymbol); }
            set { SetOrReplaceImmediateValue(SourceSymbol, value); }
        }

        public const string SourceName = "Source";
        /// <summary>
        /// This symbol has no HTML or JSON generator services attached; the nested
        /// UrlImageHtmlGenerator writes the "source" attribute explicitly. UrlImagePropertyInfo
        /// names it as the default bindable property.
        /// </summary>
        public static readonly PropertySymbol SourceSymbol = ExposePropertySymbol<UrlImageModel>(SourceName, string.Empty);

        public string Alternate
        {
            get { return ImmediateValueOrDefault<string>(AlternateSymbol); }
            set { SetOrReplaceImmediateValue(AlternateSymbol, value); }
        }

        public const string AlternateName = "Alternate";
        /// <summary>
        /// Written as "alternate" in both HTML and JSON output through the string serializer.
        /// </summary>
        public static readonly PropertySymbol AlternateSymbol =
            ExposePropertySymbol<UrlImageModel>(AlternateName, string.Empty)
                .WithService<UrlImageModel>(new HtmlPropertyGenerator("alternate", HtmlPropertySerializers.StringSerializer))
                .WithService<UrlImageModel>(new JsonPropertyGenerator("alternate", JsonPropertySerializers.StringSerializer));

        public string HyperlinkUrl
        {
            get { return ImmediateValueOrDefault<string>(HyperlinkUrlSymbol); }
            set { SetOrReplaceImmediateValue(HyperlinkUrlSymbol, value); }
        }

        public const string HyperlinkUrlName = "HyperlinkUrl";
        /// <summary>
        /// Written as the "href" attribute in HTML and as "href" in JSON.
        /// </summary>
        public static readonly PropertySymbol HyperlinkUrlSymbol =
            ExposePropertySymbol<UrlImageModel>(HyperlinkUrlName, string.Empty)
                .WithService<UrlImageModel>(new HtmlPropertyGenerator("href", HtmlPropertySerializers.StringSerializer))
                .WithService<UrlImageModel>(new JsonPropertyGenerator("href", JsonPropertySerializers.StringSerializer));

        public string HyperlinkTarget
        {
            get { return ImmediateValueOrDefault<string>(HyperlinkTargetSymbol); }
            set { SetOrReplaceImmediateValue(HyperlinkTargetSymbol, value); }
        }

        public const string HyperlinkTargetName = "HyperlinkTarget";

        /// <summary>
        /// Defaults to "_self", so a link opens in the same browsing context unless another target
        /// is set. It is written under "target".
        /// </summary>
        public static readonly PropertySymbol HyperlinkTargetSymbol =
            ExposePropertySymbol<UrlImageModel>(HyperlinkTargetName, "_self")
                .WithService<UrlImageModel>(new HtmlPropertyGenerator("target", HtmlPropertySerializers.StringSerializer))
                .WithService<UrlImageModel>(new JsonPropertyGenerator("target", JsonPropertySerializers.StringSerializer));

        public SMStretch Stretch
        {
            get
            {
                return ImmediateValueOrDefault<SMStretch>(StretchSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(StretchSymbol, value);
            }
        }

        /// <summary>
        /// StretchName is a const, so it is a compile-time value and can be used here even though
        /// it is declared below; a static readonly field used this way would still be null.
        /// </summary>
        public static readonly PropertySymbol StretchSymbol =
            ExposePropertySymbol<UrlImageModel>(StretchName, SMStretch.Scale)
                .WithService<UrlImageModel>(new HtmlPropertyGenerator("stretch", HtmlPropertySerializers.StretchSerializer))
                .WithService<UrlImageModel>(new JsonPropertyGenerator("stretch", JsonPropertySerializers.StretchSerializer));

        public const string StretchName = "Stretch";

        /// <inheritdoc/>
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.UrlImageControl";

        #endregion

        #region Creation Support
        /// <summary>
        /// Create should be preferred, because it also calls Initialize with the creation info.
        /// </summary>
        public UrlImageModel() { }

        [XmlParserFactoryMethod(ModelName, "http://schemas.example/Controls.LabVIEW.Design")]
        public static UrlImageModel Create(IElementCreateInfo info)
        {
            UrlImageModel result = new UrlImageModel();
            result.Initialize(info);
            return result;
        }
        #endregion

        #region GetService override
        /// <inheritdoc/>
        public override QueryResult<T> QueryService<T>()
        {
            // IDirectionalityBehavior is the only service answered here, with IndicatorOnly; every
            // other query goes to the base model.
            if (typeof(T) == typeof(IDirectionalityBehavior))
            {
                return new QueryResult<T>(DirectionalityBehavior.IndicatorOnly as T);
            }
            return base.QueryService<T>();
        }
        #endregion

        /// <summary>
        /// Overrides the MinWidth and MinHeight metadata only for UrlImageModel, so other model
        /// types keep their own minimums.
        /// </summary>
        static UrlImageModel()
        {
            VisualModel.MinWidthSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(24f), typeof(UrlImageModel));
            VisualModel.MinHeightSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(24f), typeof(UrlImageModel));
        }

        #region IHtmlGeneratorProvider
        /// <inheritdoc/>
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator
        {
            // A new generator instance is returned on every read.
            get { return new UrlImageHtmlGenerator(); }
        }

        private sealed class UrlImageHtmlGenerator : PanelControlHtmlGenerator
        {
            #region HtmlGenerator Members

            public override string JsonModelKind
            {
                get { return "niUrlImage"; }
            }

            public override string HtmlElementName
            {
                get { return "ni-url-image"; }
            }

            /// <summary>
            /// Adds "source" to the base class's reserved attribute names, because this generator
            /// writes that attribute itself.
            /// </summary>
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                return base.GetReservedHtmlAttributeNames(model).Concat(new[] {"source"});
            }

            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
            {
                // Source is handled here because its symbol has no HTML generator. The value is
                // read from the model's current Source, not from the property expression.
                if (propertyName == SourceName)
                {
                    return context.GenerateString("source", ((UrlImageModel) context.ControlModel).Source);
                }
                return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
            }

            protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
            {
                // Mirrors the HTML path so the JSON model also gets "source".
                if (propertyName == SourceName)
                {
                    return context.GenerateString("source", ((UrlImageModel) context.ControlModel).Source);
                }
                return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
            }
            #endregion
        }
        #endregion
    }
}
