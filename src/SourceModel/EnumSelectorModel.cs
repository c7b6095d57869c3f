/*
 * Defines the design-time model of an enum selector control and its HTML generator. The XML parser
 * builds instances through Create. When a control is replaced by this model,
 * ShouldTransferComponents decides whether its child components carry over. The generator renders
 * an ni-enum-selector element, omits AllowUndefinedValueEntry, and adds a runtime selector
 * sub-type, derived from the model's ValueType, to the native proxy XAML.
 */
using System.Collections.Generic;
using System.Linq;
using MoccommonLib;
using NationalInstruments.CommonModel;
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.Design.Html;
using NationalInstruments.Controls.Design.Xaml;
using NationalInstruments.Controls;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.PanelRuntime.SourceModel;
using NationalInstruments.PlatformFramework;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.DataTypes;
using NationalInstruments.SourceModel;
using NationalInstruments.Controls.SourceModel.Persistence;
using NationalInstruments.MocCommon.SourceModel;
using System.Xml.Linq;
using NationalInstruments.Controls.Runtime;
using System;
using NationalInstruments.Core.ManagedMefHostingFramework;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Model for the Enum Selector control
    /// </summary>
    public class EnumSelectorModel : EnumSelectorModelBase, IHtmlGeneratorProvider
    {
        /// <summary>
        /// The same name is used by the parser factory attribute and by XmlElementName, so saved
        /// controls resolve back to this class.
        /// </summary>
        private const string EnumModelName = "EnumSelector";


        #region EnumSelectorModelBase API

        /// <inheritdoc />
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.LVSelector";

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        protected EnumSelectorModel()
        {
        }
        #endregion


        /// <summary>
        /// Only the HTML default minimum size is overridden, to 24 by 24. This static constructor
        /// sets no other metadata.
        /// </summary>
        static EnumSelectorModel()
        {
            MinHeightSymbol
                .OverrideHtmlDefaultValue<EnumSelectorModel>(24.0f);
            MinWidthSymbol
                .OverrideHtmlDefaultValue<EnumSelectorModel>(24.0f);
        }

        /// <summary>
        /// Creates an instance of the <see cref="EnumSelectorModel"/>.
        /// </summary>
        [XmlParserFactoryMethod(EnumModelName, Mocxml.LVLanguageDesignNamespaceName)]
        public static EnumSelectorModel Create(IElementCreateInfo info)
        {
            // The constructor is protected, so parsing or placing a control goes through this
            // factory, which initializes the control before returning it.
            var control = new EnumSelectorModel();
            control.Initialize(info);
            return control;
        }

        /// <inheritdoc />
        public override XName XmlElementName => XName.Get(EnumModelName, Mocxml.LVLanguageDesignNamespaceName);

        #region Transfer Components
        /// <inheritdoc cref="UIModel.ShouldTransferComponents(UIModel, UIModel)" />
        public override bool ShouldTransferComponents(UIModel replaced, UIModel replacement)
        {
            // Components move across only when a ring selector is replaced and neither side
            // depends on a type definition. For example, a ring selector with no typedef swapped
            // for this control keeps its components, but a typedef-linked ring does not. Any other
            // replaced model returns false.
            if (!replaced.HasTypeDefinitionDependency() &&
                !replacement.HasTypeDefinitionDependency() &&
                replaced is RingSelectorModel)
            {
                return true;
            }

            return false;
        }
        #endregion

        #region HTML Generation

        /// <summary>
        /// Each access creates a new generator, so no state is shared between generations.
        /// </summary>
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator => new EnumSelectorHtmlGenerator();

        #endregion

        #region LabVIEW HTML Generation

        /// <summary>
        /// Implements <see cref="LVSelectorHtmlGenerator" />
        /// </summary>
        protected class EnumSelectorHtmlGenerator : LVSelectorModel.LVSelectorHtmlGenerator
        {
            /// <inheritdoc />
            public override string JsonModelKind => "niEnumSelector";

            /// <inheritdoc />
            public override string HtmlElementName => "ni-enum-selector";

            /// <inheritdoc />
            public override string HtmlReadOnlyName => "read-only";

            /// <inheritdoc cref="LVSelectorHtmlGenerator.GetPropertiesToGenerate(UIModel)" />
            public override IEnumerable<HtmlPropertyToGenerate> GetPropertiesToGenerate(UIModel model)
            {
                // AllowUndefinedValueEntry is removed from the inherited list, so it never reaches
                // the generated output for this control.
                return base.GetPropertiesToGenerate(model).Where(property => property.PropertySymbol != AllowUndefinedValueEntrySymbol);
            }

            /// <inheritdoc cref="LVSelectorHtmlGenerator.GenerateAdditionalNativeProxyData(VisualModel, TypelessXamlElement, XamlGenerationContext)" />
            public override void GenerateAdditionalNativeProxyData(
                VisualModel model,
                TypelessXamlElement proxyElement,
                XamlGenerationContext context)
            {
                // The base proxy data is written first, and the sub-type attribute is then added
                // to the same proxy element.
                base.GenerateAdditionalNativeProxyData(model, proxyElement, context);

                var enumControl = model as EnumSelectorModel;
                // The attached property name is qualified with the XML namespace of
                // RuntimeAttachedProperties, so the proxy attribute resolves to that class.
                var editorNamespace = ReflectionHelpers.GetXmlnsFromType(typeof (RuntimeAttachedProperties));
                var runtimeAttachedNameWithNamespaceDecl = new NameWithNamespace("RuntimeAttachedProperties.SelectorSubType",
                                                                        editorNamespace);
                // The sub-type kind is computed from the model's current ValueType, so it follows
                // whatever enum type the control holds at generation time.
                var runtimeSubTypeKind = RuntimeAttachedProperties.GetSelectorSubTypeKind(enumControl.ValueType);
                proxyElement.AttributePropertyValues.Add(runtimeAttachedNameWithNamespaceDecl, runtimeSubTypeKind);
            }
        }
        #endregion
    }
}
