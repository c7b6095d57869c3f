/*
 * Defines the linear progress bar control model, which adds an IsSegmented flag and its own
 * generators on top of the shared progress bar model. The XML factory builds instances from the
 * element name in the design namespace, and the static constructor sets minimum sizes for this
 * type only. The XAML helper names IsSegmented with the default attribute name and targets the
 * linear progress bar control. The HTML generator emits a jqx-progress-bar element, keeps
 * IsSegmented out of both HTML and JSON output, and marks vertical bars as inverted when the
 * appearance convention hint is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// A horizontal and vertical progress bar supporting border and fill. For supporting JQxWidgets
    /// </summary>
    public class LVLinearProgressBarModel 
        : LVProgressBarModel, IHtmlGeneratorProvider
    {
        /// <summary>
        /// Shared by XmlElementName and the parser factory attribute, so saving and parsing use the
        /// same element name.
        /// </summary>
        private const string LVLinearProgressBarName = "LVLinearProgressBar";
 
        /// <inheritdoc/>
        public override XName XmlElementName => XName.Get(LVLinearProgressBarName, ControlsLabViewNamespaces.DesignLangFrag);
        
        /// <summary>
        /// The symbol for the IsSegmented property.
        /// </summary>
        public static readonly PropertySymbol IsSegmentedSymbol = ExposePropertySymbol<LVLinearProgressBarModel>(IsSegmentedName, false);

        /// <summary>
        /// The name for the IsSegmented property.
        /// </summary>
        public const string IsSegmentedName = "IsSegmented";

        /// <summary>
        /// Factory method for <see cref="LVLinearProgressBarModel"/>
        /// </summary>
        [XmlParserFactoryMethod(LVLinearProgressBarName, ControlsLabViewNamespaces.DesignLangFrag)]
        public static LVLinearProgressBarModel Create(IElementCreateInfo info)
        {
            // The constructor is protected, so parsing creates bars through this factory;
            // Initialize applies the create info before the bar is returned.
            var bar = new LVLinearProgressBarModel();
            bar.Initialize(info);    
            return bar;
        }

        /// <summary>
        ///  Default constructor.
        /// </summary>
        protected LVLinearProgressBarModel() {}

        static LVLinearProgressBarModel()
        {
            // Only this type's metadata changes: the bar gets a minimum of 40 wide by 8 high,
            // while other controls keep their own minimums.
            MinWidthSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(40f), typeof(LVLinearProgressBarModel));
            MinHeightSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(8f), typeof(LVLinearProgressBarModel));
        }

        /// <summary>
        /// Gets or sets a value indicating whether the progress bar is segmented.
        /// </summary>
        public bool IsSegmented
        {
            set { SetOrReplaceImmediateValue(IsSegmentedSymbol, value); }
            get { return ImmediateValueOrDefault<bool>(IsSegmentedSymbol);}
        }

        /// <inheritdoc/>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // IsSegmented is typed as bool here; every other property, such as Orientation, is
            // typed by the base model.
            if (identifier.Name == IsSegmentedName)
            {
                return typeof(bool);
            }
            return base.GetPropertyType(identifier);
        }

        /// <inheritdoc />
        public override IEnumerable<PartInformation> ControlDesignParts => new[]
        {
            new PartInformation(BooleanRenderProperties.IndeterminateImageProperty, LocalizedStrings.BooleanRenderProperties_IndeterminateImageName),
            new PartInformation(NumericRenderProperties.LinearNumericFillImageProperty, LocalizedStrings.NumericRenderProperties_LinearNumericFillImageName),
            new PartInformation(NumericRenderProperties.TrackImageProperty, LocalizedStrings.NumericRenderProperties_TrackImageName)
        };        

        /// <inheritdoc />
        public override XamlGenerationHelper XamlGenerationHelper => new LVLinearProgressBarXamlGenerationHelper();

        /// <summary>
        /// The HTML generator is exposed only through the interface, and a new instance is returned
        /// on each access.
        /// </summary>
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator => new LVLinearProgressBarHtmlGenerator();
 
        /// <summary>
        /// Xaml generation helper for LVProgressBar.
        /// </summary>
        protected class LVLinearProgressBarXamlGenerationHelper : LVProgressBarXamlGenerationHelper
        {
            /// <inheritdoc />
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                // IsSegmented is handled here because the base helper's switch does not list it
                // and would pass it on to its own base.
                if (propertyName.Name == IsSegmentedName)
                {
                    return DefaultAttributeName(propertyName);
                }
                return base.AttributeName(model, propertyName);
            }

            /// <inheritdoc />
            public override Type ControlType => typeof(LVLinearProgressBar);
        }

        /// <summary>
        /// LVProgressBar HTML generator.
        /// </summary>
        protected class LVLinearProgressBarHtmlGenerator : LVProgressBarHtmlGenerator
        {
            /// <inheritdoc />
            public override string JsonModelKind
            {
                // Model kind written to generated JSON, distinct from the radial bar's kind.
                get { return "niLinearProgressBar"; }
            }

            /// <inheritdoc />
            public override string HtmlElementName
            {
                get { return "jqx-progress-bar"; }
            }

            /// <inheritdoc />
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                // inverted joins the reserved names since GenerateAdditionalData writes that
                // attribute itself.
                return base.GetReservedHtmlAttributeNames(model).Concat(new[] {"inverted"});
            }

            /// <inheritdoc />
            protected override bool TryGenerateHtmlProperty(string propertyName,
                PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
            {
                if (propertyName == IsSegmentedName)
                {
                    // Returning false before the base call keeps IsSegmented out of the HTML
                    // properties; the JSON override below does the same.
                    return false;
                }
                return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
            }

            /// <inheritdoc />
            protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression,
                JsonPropertyGenerationContext context)
            {
                if (propertyName == IsSegmentedName)
                {
                    return false;
                }
                return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
            }

            /// <inheritdoc />
            public override void GenerateAdditionalData(UIModel model, TypelessHtmlElement uiElement,
                IHtmlGenerationContext context)
            {
                // The base data is written first; the inverted attribute is then added on top of
                // it.
                base.GenerateAdditionalData(model, uiElement, context);

                // Both conditions are needed: a vertical bar without the appearance convention
                // hint, or a horizontal bar with it, gets no inverted attribute.
                if (context.Hints.AreFlagsSet(HtmlGenerationHints.AppearanceConventionFlag) &&
                    ((LVLinearProgressBarModel)model).Orientation == SMOrientation.Vertical)
                {
                    uiElement.AddHtmlAttribute("inverted", JsonModelDataTypeSerializer.SerializeBoolean(true));
                }
            }
        }
    }
}
