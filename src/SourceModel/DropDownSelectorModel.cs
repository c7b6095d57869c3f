/*
 * Defines the design-time model of a drop-down selector whose value is an Int32 index, and renders
 * it as a jqx-drop-down-list element for the HTML panel. The XML parser builds instances through
 * Create. After that, the designer queries the model through DefaultValue and QueryService, and
 * its moderator decides which data types may bind to the Value property. During HTML generation,
 * GetPropertiesToGenerate picks the properties, TryGenerateHtmlProperty or TryGenerateJsonProperty
 * maps each one to an attribute, and GenerateAdditionalData appends preview-only attributes after
 * the base output.
 */
using System.Collections.Generic;
using System.Linq;
using System.Json;
using MoccommonLib;
using NationalInstruments.CommonModel;
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.Design.Html;
using NationalInstruments.CompilerServices;
using NationalInstruments.Controls;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelRuntime.SourceModel;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.PlatformFramework;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.DataTypes;
using NationalInstruments.SourceModel;
using NationalInstruments.Controls.SourceModel.Persistence;
using NationalInstruments.MocCommon.SourceModel;
using System;
using System.Xml.Linq;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Model for the DropDown control
    /// </summary>
    public class DropDownSelectorModel : LVSelectorModel, IDropDownSelectorModel, IHtmlGeneratorProvider
    {
        /// <summary>
        /// Type-specific metadata overrides run once, before the first instance is used. They give
        /// a drop-down a default minimum size of 50 by 16 instead of the inherited values.
        /// </summary>
        static DropDownSelectorModel()
        {
            MinWidthSymbol.OverrideMetadata(
                new SerializablePropertySymbolMetadata(50.0f),
                typeof(DropDownSelectorModel));
            MinHeightSymbol.OverrideMetadata(
                new SerializablePropertySymbolMetadata(16.0f),
                typeof(DropDownSelectorModel));
        }

        /// <summary>
        /// The same name is used by the parser factory attribute and by XmlElementName, so saved
        /// elements and their parser stay matched.
        /// </summary>
        private const string ModelName = "DropDown";

        /// <summary>
        /// This is the only value type the control offers. GetValidValueTypes returns this same
        /// array instance on every call.
        /// </summary>
        private readonly NIType[] _validValueTypes = new NIType[] {NITypes.Int32};

        /// <summary>
        /// Creates an instance of the <see cref="DropDownSelectorModel"/>.
        /// </summary>
        [XmlParserFactoryMethod(ModelName, Mocxml.LVLanguageDesignNamespaceName)]
        public static DropDownSelectorModel Create(IElementCreateInfo info)
        {
            // Initialize applies the create info, whether it comes from a parsed XML element or a
            // new placement, before the model is handed out.
            var control = new DropDownSelectorModel();
            control.Initialize(info);
            return control;
        }

        /// <inheritdoc cref="Element.DefaultValue(PropertySymbol)"/>
        public override object DefaultValue(PropertySymbol identifier)
        {
            // ValueType defaults to Int32 to match the single entry in _validValueTypes. Any other
            // property falls back to the selector defaults.
            if (identifier.Name == ValueTypeName)
            {
                return NITypes.Int32;
            }

            return base.DefaultValue(identifier);
        }

        /// <inheritdoc cref="UIModel.QueryService{T}"/>
        public override QueryResult<T> QueryService<T>()
        {
            // Each recognised service type gets a new provider on every query. The "as T" cast
            // always succeeds here because typeof(T) was just matched.
            if (typeof(T) == typeof(IControlModelTypeProvider))
            {
                return new QueryResult<T>(new DropDownSelectorModelTypeProvider() as T);
            }
            if (typeof(T) == typeof(IDescribePropertyTypeProvider))
            {
                // The describer is built lazily for each data type and ties that type to the Value
                // property.
                return new QueryResult<T>(new PropertyTypeDescriberProvider(this, dataType => new BoundPropertyTypeDescriber(ValueName, dataType)) as T);
            }

            return base.QueryService<T>();
        }

        /// <inheritdoc />
        public override XName XmlElementName => XName.Get(ModelName, Mocxml.LVLanguageDesignNamespaceName);

        /// <inheritdoc />
        public override XamlGenerationHelper XamlGenerationHelper => null;

        /// <inheritdoc />
        public override IEnumerable<PartInformation> ControlDesignParts => Enumerable.Empty<PartInformation>();

        #region IControlModel members

        /// <inheritdoc />
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.LVSelector";

        /// <inheritdoc cref="LVSelectorModel.GetValidValueTypes()" />
        public override IList<NIType> GetValidValueTypes()
        {
            // Bound value types outside Int32 are handled by the moderator, which rates them as
            // exact, coercible or errors.
            return _validValueTypes;
        }

        /// <inheritdoc cref="LVSelectorModel.CreateModeratorCore()" />
        protected override PropertyTypeModerator CreateModeratorCore()
        {
            // Installs the drop-down moderator in place of the selector default, so binding checks
            // use the rules in IsCompatibleBehaviorCore.
            return new DropDownSelectorModel.DropDownSelectorPropertyTypeModerator(this);
        }

        #endregion

        #region ISelectorModel members

        /// <inheritdoc />
        public ISelectorInfoModel CreateInfoModel()
        {
            // New items are ring selector infos created for a fresh element rather than parsed
            // from XML.
            return RingSelectorInfoModel.Create(ElementCreateInfo.ForNew);
        }

        #endregion

        #region HTML Generation

        /// <summary>
        /// Implements <see cref="LVSelectorModel.LVSelectorPropertyTypeModerator" /> API.
        /// </summary>
        protected class DropDownSelectorPropertyTypeModerator : LVSelectorModel.LVSelectorPropertyTypeModerator
        {
            public DropDownSelectorPropertyTypeModerator(LVSelectorModel model) : base(model)
            {
            }

            /// <param name="propertyName">The name of the property that may bind the data type.</param>
            /// <param name="newBehavior">The proposed property binding behavior being considered for binding.</param>
            /// <returns>A type compatibility result indicating the type compatibility.</returns>
            protected override PropertyTypeCompatibilityResult IsCompatibleBehaviorCore(string propertyName, PropertyBindingBehavior newBehavior)
            {
                // Only the Value property can be bound. A binding on any other property name is
                // rejected outright.
                if (propertyName != LVSelectorModel.ValueName)
                {
                    return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Error);
                }

                // Enumerations match exactly. For example, a UInt16 enum bound to Value yields
                // ExactMatch, while a plain Double yields CoercionNeeded and a Double array yields
                // Error.
                if (newBehavior.DataType.IsEnumeration())
                {
                    return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.ExactMatch);
                }

                // Discrete and text types are not compatible.
                return new PropertyTypeCompatibilityResult(
                    newBehavior.DataType.IsNumeric() && !newBehavior.DataType.IsArray()
                        ? PropertyTypeCompatibility.CoercionNeeded
                        : PropertyTypeCompatibility.Error);
            }
        }

        /// <summary>
        /// Reports the model's current ValueType as the control's type. The cast throws if this is
        /// passed a model of another class.
        /// </summary>
        private sealed class DropDownSelectorModelTypeProvider : IControlModelTypeProvider
        {
            public NIType GetControlType(UIModel controlModel)
            {
                return ((DropDownSelectorModel)controlModel).ValueType;
            }
        }

        /// <summary>
        /// Each access creates a new generator. The generator keeps no per-model state and reads
        /// everything it needs from the model or context it is given.
        /// </summary>
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator => new DropDownSelectorHtmlGenerator();
        #endregion

        #region LabVIEW HTML Generation

        /// <summary>
        /// Implements <see cref="LVSelectorModel.LVSelectorHtmlGenerator" />
        /// </summary>
        protected class DropDownSelectorHtmlGenerator : LVSelectorModel.LVSelectorHtmlGenerator
        {
            /// <inheritdoc />
            public override string JsonModelKind => "niDropDown";

            /// <inheritdoc />
            public override string HtmlElementName => "jqx-drop-down-list";

            /// <inheritdoc cref="LVSelectorHtmlGenerator.GetPropertiesToGenerate(UIModel)" />
            public override IEnumerable<HtmlPropertyToGenerate> GetPropertiesToGenerate(UIModel model)
            {
                // AllowUndefinedValueEntry is removed from the inherited list, so it never reaches
                // the HTML or JSON output for this control.
                return base.GetPropertiesToGenerate(model).Where(property => property.PropertySymbol != AllowUndefinedValueEntrySymbol);
            }

            /// <inheritdoc cref="LVSelectorHtmlGenerator.GetReservedHtmlAttributeNames(UIModel)" />
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                // These are the attribute names this generator writes itself, either in
                // TryGenerateHtmlProperty or in the transient preview branch. They are added to
                // the inherited reserved names.
                return base.GetReservedHtmlAttributeNames(model)
                    .Concat(new[]
                        {
                            "data-source", "drop-down-height",
                            "selected-indexes",
                            "selection-mode"
                        });

            }

            /// <inheritdoc cref="LVSelectorHtmlGenerator.TryGenerateHtmlProperty(string, PropertyExpression, HtmlPropertyGenerationContext)" />
            protected override bool TryGenerateHtmlProperty(
                string propertyName,
                PropertyExpression propertyExpression,
                HtmlPropertyGenerationContext context)
            {
                // The cast assumes the context's control is a drop-down model. It is needed to
                // reach SelectorInfos and ValueType, which the switch cases read.
                var dropDownSelectorModel = (DropDownSelectorModel)context.ControlModel;

                switch (propertyName)
                {
                    case "items":
                        // The item list is serialized from SelectorInfos, not from the property
                        // expression, so the current item collection on the model is what gets
                        // written.
                        context.AttributeName = "data-source";
                        context.AttributeValue = JsonModelDataTypeSerializer.SerializeSelectorInfos(dropDownSelectorModel.SelectorInfos);
                        return true;
                    case ValueName:
                        context.AttributeName = "selected-indexes";
                        // In HTML the value goes out as a selection array under selected-indexes,
                        // serialized according to the model's ValueType.
                        context.AttributeValue = LVSelectorHtmlGenerator.SerializeSelectionArray(
                            propertyExpression.CurrentValue,
                            dropDownSelectorModel.ValueType);
                        return true;
                    default:
                        return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
                }
            }

            /// <inheritdoc cref="LVSelectorHtmlGenerator.TryGenerateJsonProperty(string, PropertyExpression, JsonPropertyGenerationContext)" />
            protected override bool TryGenerateJsonProperty(
                string propertyName,
                PropertyExpression propertyExpression,
                JsonPropertyGenerationContext context)
            {
                var dropDownSelectorModel = (DropDownSelectorModel)context.ControlModel;

                switch (propertyName)
                {
                    case "items":
                        // The JSON model uses different names from the HTML attributes for the
                        // same data: source instead of data-source, and selectedIndex instead of
                        // selected-indexes.
                        context.AttributeName = "source";
                        context.AttributeValue = JsonModelDataTypeSerializer.SerializeSelectorInfos(dropDownSelectorModel.SelectorInfos);
                        return true;
                    case ValueName:
                        context.AttributeName = "selectedIndex";
                        // In JSON the value is a single selector value rather than the selection
                        // array used in the HTML branch.
                        var jsonValue = JsonModelDataTypeSerializer.SerializeSelectorValue(
                            propertyExpression.CurrentValue,
                            dropDownSelectorModel.ValueType);
                        context.AttributeValue = jsonValue;
                        return true;
                    default:
                        return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
                }
            }

            /// <inheritdoc cref="LVSelectorHtmlGenerator.GenerateAdditionalData(UIModel, TypelessHtmlElement, IHtmlGenerationContext)" />
            public override void GenerateAdditionalData(UIModel model, TypelessHtmlElement uiElement, IHtmlGenerationContext context)
            {
                base.GenerateAdditionalData(model, uiElement, context);

                // These two attributes are written only for transient previews. Normal generation
                // leaves them to the base output.
                if (context.Hints.AreFlagsSet(HtmlGenerationHints.TransientPreview))
                {
                    uiElement.AddHtmlAttribute("drop-down-height", JsonModelDataTypeSerializer.SerializeString("auto"));
                    uiElement.AddHtmlAttribute("selection-mode", JsonModelDataTypeSerializer.SerializeString("one"));
                }
            }
        }
        #endregion
    }
}
