/*
 * Defines the radial progress bar control model on top of the shared progress bar model, with no
 * properties of its own. The XML factory creates instances from the element name in the design
 * namespace, the static constructor gives this type a 40 by 40 minimum size, and the XAML helper
 * only swaps in the radial control type. The HTML generator emits a jqx-circular-progress-bar
 * element under its own JSON model kind and drops Orientation from the properties it generates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Represents a radial progress bar supporting border and fill.
    /// For supporting JQxWidgets circular progress bar
    /// </summary>
    public class LVRadialProgressBarModel : LVProgressBarModel, IHtmlGeneratorProvider
    {
        /// <summary>
        /// Shared by XmlElementName and the parser factory attribute, so saving and parsing use the
        /// same element name.
        /// </summary>
        private const string LVRadialProgressBarName = "LVRadialProgressBar";

        /// <inheritdoc/>
        public override XName XmlElementName => XName.Get(LVRadialProgressBarName, ControlsLabViewNamespaces.DesignLangFrag);
        
        /// <summary>
        /// Factory method for <see cref="LVRadialProgressBarModel"/>.
        /// </summary>
        /// <param name="info">Element create info.</param>
        [XmlParserFactoryMethod(LVRadialProgressBarName, ControlsLabViewNamespaces.DesignLangFrag)]
        public static LVRadialProgressBarModel Create(IElementCreateInfo info)
        {
            // The constructor is protected, so parsing goes through this factory, which applies
            // the create info with Initialize.
            var bar = new LVRadialProgressBarModel();
            bar.Initialize(info);
            return bar;
        }

        /// <summary>
        ///  Default constructor.
        /// </summary>
        protected LVRadialProgressBarModel() {}

        static LVRadialProgressBarModel()
        {
            // Width and height share one minimum of 40, unlike the linear bar's 40 by 8.
            MinWidthSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(40f), typeof(LVRadialProgressBarModel));
            MinHeightSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(40f), typeof(LVRadialProgressBarModel)); 
        }

        /// <inheritdoc />
        public override IEnumerable<PartInformation> ControlDesignParts => new[]
        {
            new PartInformation(CommonRenderProperties.BackgroundImageProperty, LocalizedStrings.CommonRenderProperties_BackgroundImageName),
            new PartInformation(BooleanRenderProperties.IndeterminateImageProperty, LocalizedStrings.BooleanRenderProperties_IndeterminateImageName),
            new PartInformation(NumericRenderProperties.LinearNumericFillImageProperty, LocalizedStrings.NumericRenderProperties_LinearNumericFillImageName)
        };        

        /// <inheritdoc />
        public override XamlGenerationHelper XamlGenerationHelper => new LVRadialProgressBarXamlGenerationHelper();

        /// <summary>
        /// A new generator instance is returned on every access through the interface.
        /// </summary>
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator => new LVRadialProgressBarHtmlGenerator();

        /// <summary>
        /// Xaml generation helper for LVProgressBar.
        /// </summary>
        protected class LVRadialProgressBarXamlGenerationHelper : LVProgressBarXamlGenerationHelper
        {
            /// <inheritdoc />
            public override Type ControlType => typeof(LVRadialProgressBar);
        }

        /// <summary>
        /// LVRadialProgressBar HTML generator.
        /// </summary>
        protected class LVRadialProgressBarHtmlGenerator : LVProgressBarHtmlGenerator
        {
            /// <inheritdoc />
            public override string JsonModelKind
            {
                // Model kind written to generated JSON for this bar.
                get { return "niRadialProgressBar"; }
            }

            /// <inheritdoc />
            public override string HtmlElementName
            {
                get { return "jqx-circular-progress-bar"; }
            }

            /// <inheritdoc />
            public override IEnumerable<HtmlPropertyToGenerate> GetPropertiesToGenerate(UIModel model)
            {
                // Orientation is declared on the shared model, so it arrives in the base list and
                // is filtered out here; every other property passes through unchanged.
                return base.GetPropertiesToGenerate(model).Where(symbolToGenerate => symbolToGenerate.PropertySymbol != OrientationSymbol);
            }
        }
    }
}
