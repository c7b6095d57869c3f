/*
 * Defines the combo box selector's source model, a selector whose values are strings; it
 * specializes the persisted element, property defaults and types, binding checks and HTML/JSON
 * output inherited from LVSelectorModel. Parsing goes through Create, which builds an empty
 * instance and then fills it with Initialize. A type provider attached to the value type symbol in
 * the static constructor, and the one QueryService returns, both report the model's ValueType as
 * the control type. AllowDifferentText is an immediate value whose default and type come from the
 * DefaultValue and GetPropertyType overrides. Nested classes shape the web output and decide which
 * bindings are accepted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.DataTypes;
using NationalInstruments.PanelCommon.SourceModel.ControlProxy;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.CommonModel;
using NationalInstruments.Controls.Design.Resources;
using System.Linq.Expressions;
using NationalInstruments.Controls.Booleans;
using NationalInstruments.Controls.NativeTarget;
using System.Windows;
using System.Xml.Linq;
using System.Collections.Concurrent;
using NationalInstruments.Core;
using NationalInstruments.SourceModel.Html;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Represents the combo box model
    /// </summary>
    public class ComboBoxSelectorModel : LVSelectorModel, IAdaptToType, IComboBoxSelectorModel, IHtmlGeneratorProvider
    {
        /// <summary>
        /// Symbol for AllowDifferentText
        /// </summary>
        public static readonly PropertySymbol AllowDifferentTextSymbol = UIModel.ExposePropertySymbol<ComboBoxSelectorModel>(AllowDifferentTextName, false);

        /// <summary>
        /// XmlElementName and the parser factory attribute both use this name, so a saved element
        /// is read back through Create.
        /// </summary>
        private const string ComboboxModelName = "ComboboxSelector";

        /// <summary>
        /// Name of the AllowDifferentText property
        /// </summary>
        public const string AllowDifferentTextName = "AllowDifferentText";

        /// <inheritdoc/>
        public override XName XmlElementName => XName.Get(ComboboxModelName, SourceModelConstants.ControlsNamespace);

        /// <inheritdoc/>
        public override IEnumerable<PartInformation> ControlDesignParts => new[]
        {
            new PartInformation(CommonRenderProperties.BackgroundImageProperty, LocalizedStrings.CommonRenderProperties_BackgroundImageName),
            new PartInformation(LVSelectorRenderProperties.DropDownButtonBackgroundImageProperty, LocalizedStrings.LVSelectorRenderProperties_DropDownButtonBackgroundImageName),
            new PartInformation(LVSelectorRenderProperties.DropDownPopupBackgroundImageProperty, LocalizedStrings.LVSelectorRenderProperties_DropDownPopupBackgroundImageName),
            new PartInformation(CommonRenderProperties.ContentPlaceholderImageProperty, LocalizedStrings.CommonRenderProperties_ContentPlaceholderImageName, PartBehaviors.RoundnessAffectsImageOnly | PartBehaviors.UseBackgroundImageOnError)
        };

        /// <summary>
        /// Parser factory method. This method is called to create the appropriate element based on an element being parsed.
        /// </summary>
        /// <param name="info">The information associated with the element being parsed.</param>
        /// <returns>A new element associated with the element's serialization info.</returns>
        [XmlParserFactoryMethod(ComboboxModelName, NationalInstruments.Controls.SourceModel.SourceModelConstants.ControlsNamespace)]
        public static ComboBoxSelectorModel Create(IElementCreateInfo info)
        {
            // The protected constructor does nothing, so all state of the new model comes from
            // Initialize with the parse info.
            var toReturn = new ComboBoxSelectorModel();
            toReturn.Initialize(info);
            return toReturn;
        }

        /// <inheritdoc/>
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.ComboBoxSelector";

        /// <summary>
        /// GetValidValueTypes hands back this one-element array, so string is the only value type
        /// offered for the combo box.
        /// </summary>
        private NIType[] _validValueTypes = new[] { NITypes.String };

        /// <summary>
        /// Constructor
        /// </summary>
        protected ComboBoxSelectorModel()
        {
        }

        /// <summary>
        /// Runs once for the type, before its first use, so the type provider and the HTML size
        /// defaults are in place before any instance is parsed or generated.
        /// </summary>
        static ComboBoxSelectorModel()
        {
            ValueTypeSymbol.AttachService(new ComboBoxSelectorModelTypeProvider(), typeof(ComboBoxSelectorModel));
            // In HTML output the combo box defaults to a minimum of 24 by 24 instead of the
            // inherited minimum size.
            VisualModel.MinHeightSymbol.OverrideHtmlDefaultValue<ComboBoxSelectorModel>(24f);
            VisualModel.MinWidthSymbol.OverrideHtmlDefaultValue<ComboBoxSelectorModel>(24f);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control allows text that does not belong to a ring item
        /// </summary>
        public bool AllowDifferentText
        {
            // When no immediate value is stored, the value comes from the default, which
            // DefaultValue sets to false.
            get => ImmediateValueOrDefault<bool>(AllowDifferentTextSymbol);
            set => SetOrReplaceImmediateValue(AllowDifferentTextSymbol, value);
        }

        /// <inheritdoc/>
        public override NationalInstruments.SourceModel.XamlGenerationHelper XamlGenerationHelper => new ComboBoxSelectorXamlHelper();

        /// <inheritdoc/>
        public override QueryResult<T> QueryService<T>()
        {
            // A request for IControlModelTypeProvider gets a new provider, which casts the model
            // back and returns its ValueType; every other service type is resolved by the base
            // class.
            if (typeof(T) == typeof(IControlModelTypeProvider))
            {
                return new QueryResult<T>(new ComboBoxSelectorModelTypeProvider() as T);
            }
            else
            {
                return base.QueryService<T>();
            }
        }

        /// <inheritdoc/>
        public override object DefaultValue(PropertySymbol identifier)
        {
            // The switch keys on the symbol name, so it also overrides two inherited properties:
            // the visual mode defaults to PuckedSplit and entry of undefined values is allowed by
            // default.
            switch (identifier.Name)
            {
                case VisualModeName:
                    return SelectorVisualMode.PuckedSplit;
                case AllowUndefinedValueEntryName:
                    return true;
                case AllowDifferentTextName:
                    return false;
                default:
                    return base.DefaultValue(identifier);
            }
        }

        /// <inheritdoc/>
        public override System.Type GetPropertyType(PropertySymbol identifier)
        {
            // Only AllowDifferentText is added here; every other property keeps the base type.
            if (identifier.Name == AllowDifferentTextName)
            {
                return typeof(bool);
            }

            return base.GetPropertyType(identifier);
        }

        /// <inheritdoc/>
        public override IList<NIType> GetValidValueTypes()
        {
            return _validValueTypes;
        }

        /// <inheritdoc/>
        protected override PropertyTypeModerator CreateModeratorCore()
        {
            // The moderator returned here limits which data types can be bound to the combo box's
            // properties.
            return new ComboBoxSelectorPropertyTypeModerator(this);
        }

        /// <summary>
        /// Gets or sets the representation type for proxy
        /// </summary>
        public NIType RepresentationType { get => ValueType; set => ValueType = value; }

        /// <summary>
        /// Creates a model that represents the info model for the selector.
        /// </summary>
        public ISelectorInfoModel CreateInfoModel()
        {
            return ComboBoxSelectorInfoModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc/>
        public override string SpecificKind => DomainName + ":ComboboxControl";

        /// <inheritdoc/>
        public HtmlGenerator HtmlGenerator => new ComboBoxHtmlGenerator();

        /// <summary>
        ///  An html generator for ComboBoxSelectorModel
        /// </summary>
        private sealed class ComboBoxHtmlGenerator : LVSelectorHtmlGenerator
        {
            /// <summary>
            /// This is the persisted property name that both generators below rename, to
            /// allow-unlabeled in HTML and allowUnlabeled in JSON.
            /// </summary>
            private const string AllowUndefinedValueEntryName = "AllowUndefinedValueEntry";

            /// <inheritdoc/>
            public override string JsonModelKind => "niComboBox";

            /// <inheritdoc/>
            public override string HtmlElementName => "ni-combo-box-selector";

            /// <inheritdoc/>
            public override string HtmlReadOnlyName => "read-only";

            /// <inheritdoc/>
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                // allow-unlabeled is added to the base reserved names because
                // TryGenerateHtmlProperty below writes that attribute itself.
                return base.GetReservedHtmlAttributeNames(model).Concat(new string[] { "allow-unlabeled" });
            }

            /// <inheritdoc/>
            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
            {
                // The cast throws if the context holds a model that is not an LVSelectorModel; the
                // selector's ValueType drives how Value is serialized.
                var selector = (LVSelectorModel)context.ControlModel;

                switch (propertyName)
                {
                    case "Value":
                        context.AttributeName = "value";
                        // The current value is serialized as JSON using the selector's value type,
                        // which for this model is a string.
                        context.AttributeValue = JsonModelDataTypeSerializer.SerializeValue(propertyExpression.CurrentValue, selector.ValueType);
                        return true;
                    case AllowUndefinedValueEntryName:
                        // The stored boolean becomes the allow-unlabeled attribute; returning true
                        // marks the property as handled, while any other name falls through to the
                        // base generator.
                        context.AttributeName = "allow-unlabeled";
                        context.AttributeValue = JsonModelDataTypeSerializer.SerializeBoolean((bool)propertyExpression.CurrentValue);
                        return true;
                    default:
                        return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
                }
            }

            /// <inheritdoc/>
            protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
            {
                var contentProviderControl = (LVSelectorModel)context.ControlModel;

                if (propertyName == AllowUndefinedValueEntryName)
                {
                    // JSON output uses the camel-case name allowUnlabeled for the same boolean
                    // that HTML writes as allow-unlabeled.
                    context.AttributeName = "allowUnlabeled";
                    context.AttributeValue = JsonModelDataTypeSerializer.SerializeBoolean((bool)propertyExpression.CurrentValue);
                    return true;
                }

                return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
            }
        }

        /// <inheritdoc/>
        protected class ComboBoxSelectorPropertyTypeModerator : LVSelectorPropertyTypeModerator
        {
            public ComboBoxSelectorPropertyTypeModerator(LVSelectorModel model)
                : base(model)
            {
            }

            /// <summary>
            /// Only the default property can be bound: a scalar string is Compatible, while a
            /// string array or any non-string type is Incompatible, and every other property name
            /// is Incompatible whatever its type.
            /// </summary>
            protected override PropertyTypeCompatibilityResult IsCompatibleBehaviorCore(string propertyName, PropertyBindingBehavior newBehavior)
            {
                if (propertyName == DefaultProperty)
                {
                    // Default only accepts a scalar string.
                    return new PropertyTypeCompatibilityResult(newBehavior.DataType.IsString() && !newBehavior.DataType.IsArray() ? PropertyTypeCompatibility.Compatible : PropertyTypeCompatibility.Incompatible);
                }

                return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Incompatible);
            }
        }

        /// <inheritdoc/>
        private sealed class ComboBoxSelectorModelTypeProvider : IControlModelTypeProvider
        {
            /// <inheritdoc/>
            public NIType GetControlType(UIModel controlModel) => ((ComboBoxSelectorModel)controlModel).ValueType;
        }
    }
}
