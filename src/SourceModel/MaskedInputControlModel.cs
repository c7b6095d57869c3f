/*
 * Models a masked text input on a panel through two exposed properties, a masked string value and
 * a read-only flag, both stored as immediate values with registered defaults. Directionality is
 * not stored: it is computed from the read-only flag, and the flag's setter raises a
 * directionality change notice only when that computed value flips. XAML generation maps the model
 * to LVPasswordBox and writes the masked value under a Password attribute. HTML and JSON
 * generation write the masked value under the name "value". A companion info class makes the
 * masked value the default bindable property and marks no property as non-bindable.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.RuntimeSerialization;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Model for a masked input control.
    /// </summary>
    public class MaskedInputControlModel : PanelControlModel, IConfigurationPaneControl, IDirectionalControl, IHtmlGeneratorProvider
    {
        #region Properties and Fields

        /// <summary>
        /// Shared by XmlElementName and the parser factory attribute, so a saved element and the
        /// factory that rebuilds it agree on the same name and namespace.
        /// </summary>
        private const string MaskedInputControlName = "MaskedInput";

        /// <summary>
        /// The MaskedValue properties name
        /// </summary>
        public const string MaskedValueName = "MaskedValue";

        /// <summary>
        /// The IsReadOnly properties name
        /// </summary>
        public const string IsReadOnlyName = "IsReadOnly";

        /// <inheritdoc />
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.LVPasswordBox";

        #endregion

        #region Other methods and constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MaskedInputControlModel"/> class
        /// </summary>
        protected MaskedInputControlModel()
        {
        }

        /// <summary>
        /// The static constructor runs once before the type is first used, and the overrides apply
        /// only to this model type, so other VisualModel types keep their own minimum sizes.
        /// </summary>
        static MaskedInputControlModel()
        {
            // Add a default minimum dimension for nice runtime rendering.
            VisualModel.MinWidthSymbol.OverrideMetadata(
                new SerializablePropertySymbolMetadata(
                    20f), typeof(MaskedInputControlModel));
            // Height gets the same 20-unit floor as width, keeping the control from collapsing in
            // either direction.
            VisualModel.MinHeightSymbol.OverrideMetadata(
                new SerializablePropertySymbolMetadata(20f),
                typeof(MaskedInputControlModel));
        }

        #endregion

        /// <inheritdoc />
        public override XName XmlElementName
        {
            get { return XName.Get(MaskedInputControlName, "http://www.ni.com/Controls.LabVIEW.Design"); }
        }

        /// <inheritdoc />
        public override IEnumerable<PartInformation> ControlDesignParts
        {
            get
            {
                // Two design parts: the background image, and a content placeholder image that can
                // be removed and whose brush may be null.
                return new[]
                {
                    new PartInformation(CommonRenderProperties.BackgroundImageProperty,
                        LocalizedStrings.CommonRenderProperties_BackgroundImageName),
                    new PartInformation(
                        CommonRenderProperties.ContentPlaceholderImageProperty,
                        LocalizedStrings.CommonRenderProperties_ContentPlaceholderImageName,
                        PartBehaviors.CanRemove | PartBehaviors.HasNullableBrush),
                };
            }
        }

        #region PropertySymbol Registrations
        /// <summary>
        /// The property symbol for <see cref="MaskedValue"/>
        /// </summary>
        public static readonly PropertySymbol MaskedValueSymbol = UIModel.ExposePropertySymbol<MaskedInputControlModel>(MaskedValueName, string.Empty);

        /// <summary>
        /// The property symbol for <see cref="IsReadOnly"/>
        /// </summary>
        public static readonly PropertySymbol IsReadOnlySymbol = UIModel.ExposePropertySymbol<MaskedInputControlModel>(IsReadOnlyName, false);
        #endregion

        #region Factory Methods
        /// <summary>
        /// Creates a MaskedInputControlModel from the data in the given create info.
        /// </summary>
        /// <param name="info">The CreateInfo to use to create the MaskedInputControlModel.</param>
        /// <returns>The MaskedInputControlModel with given properties and components set.</returns>
        [XmlParserFactoryMethod(MaskedInputControlName, "http://www.ni.com/Controls.LabVIEW.Design")]
        public static MaskedInputControlModel Create(IElementCreateInfo info)
        {
            // The constructor is protected, so parsing goes through this method; Initialize then
            // applies the create info to the new instance before it is returned.
            MaskedInputControlModel newModel = new MaskedInputControlModel();
            newModel.Initialize(info);
            return newModel;
        }
        #endregion

        #region Properties and Fields

        /// <summary>
        /// Gets and sets the value of <see cref="MaskedValue"/>.
        /// </summary>
        public string MaskedValue
        {
            // Falls back to the registered default, an empty string, when no immediate value is
            // set.
            get { return ImmediateValueOrDefault<string>(MaskedValueSymbol); }
            set { SetOrReplaceImmediateValue(MaskedValueSymbol, value); }
        }

        /// <summary>
        /// Gets and sets the value of <see cref="IsReadOnly"/>.
        /// </summary>
        public bool IsReadOnly
        {
            // Falls back to the registered default of false, so a new control starts out editable.
            get { return ImmediateValueOrDefault<bool>(IsReadOnlySymbol); }
            set
            {
                // Directionality is read before the write because it is derived from IsReadOnly;
                // comparing it afterwards detects a flip, e.g. false to true moves Control to
                // ReadOnlyMode and enlists a change, while setting true again enlists nothing.
                var oldDirectionality = Directionality;
                SetOrReplaceImmediateValue(IsReadOnlySymbol, value);
                if (oldDirectionality != Directionality)
                {
                    // If the directionality changed, then make the panels
                    // use the correct text strings even in nested containers.
                    TransactionRecruiter.EnlistPropertyChanged(this, IDirectionalControlConstants.DirectionalityName);
                }
            }
        }

        /// <inheritdoc />
        public Directionality Directionality
        {
            get
            {
                // Directionality is derived only from IsReadOnly: read-only gives ReadOnlyMode and
                // anything else gives Control.
                return IsReadOnly ? Directionality.ReadOnlyMode : Directionality.Control;
            }

            // Any value other than ReadOnlyMode clears IsReadOnly. Reading back then yields
            // Control, whatever value was assigned.
            set { IsReadOnly = (value == Directionality.ReadOnlyMode); }
        }
        #endregion

        /// <inheritdoc />
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification="RunAnalysis doesn't properly work with base virtual methods.")]
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Matched by name, so any symbol named MaskedValue or IsReadOnly reports these types;
            // every other name goes to the base model.
            switch (identifier.Name)
            {
                case MaskedValueName:
                    return typeof(string);
                case IsReadOnlyName:
                    return typeof(bool);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        /// <inheritdoc />
        public override XamlGenerationHelper XamlGenerationHelper => MaskedInputControlXamlGenerationHelper.Singleton;

        /// <summary>
        /// Drives XAML output for this model; one shared instance, the Singleton field, serves
        /// every model of this type.
        /// </summary>
        private sealed class MaskedInputControlXamlGenerationHelper : PanelControlXamlGenerationHelper
        {
            public static readonly MaskedInputControlXamlGenerationHelper Singleton = new MaskedInputControlXamlGenerationHelper();

            public override Type ControlType
            {
                get
                {
                    // The generated XAML element is an LVPasswordBox, which is also why
                    // ControlProxyKind names that control.
                    return typeof(LVPasswordBox);
                }
            }

            /// <summary>
            /// Reporting no skins makes the helper use the control type directly.
            /// </summary>
            public override bool HasSkins
            {
                get { return false; }
            }

            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                switch (propertyName.Name)
                {
                    case MaskedValueName:
                        // MaskedValue is written as a Password attribute with an empty namespace,
                        // whereas IsReadOnly keeps its default attribute name and everything else
                        // is left to the base helper.
                        return new NameWithNamespace("Password", string.Empty);
                    case IsReadOnlyName:
                        return DefaultAttributeName(propertyName);
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }
        }

        /// <inheritdoc />
        protected override IList<IDiagramEvent> SetupDiagramEvents()
        {
            // Keeps every diagram event from the base model and appends a value-changed event, so
            // diagrams can react when the masked value changes.
            var events = base.SetupDiagramEvents();
            events.Add(new ValueChangedDiagramEvent(this));
            return events;
        }

        #region HTML
        /// <summary>
        /// Each access creates a new generator instance.
        /// </summary>
        NationalInstruments.SourceModel.HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator => new MaskedInputControlHtmlGenerator();

        /// <summary>
        /// Generator for masked input control.
        /// </summary>
        protected class MaskedInputControlHtmlGenerator : PanelControlHtmlGenerator
        {
            /// <inheritdoc />
            public override string JsonModelKind => "niMaskedInput";

            /// <inheritdoc />
            public override string HtmlElementName => "jqx-password-text-box";

            /// <inheritdoc />
            public override string HtmlReadOnlyName => "readonly";

            /// <inheritdoc />
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                // "value" is reserved because TryGenerateHtmlProperty and TryGenerateJsonProperty
                // emit the masked value under that name, so the base list gains exactly one entry.
                return base.GetReservedHtmlAttributeNames(model)
                    .Concat(new[]
                    {
                        "value",
                    });
            }

            /// <inheritdoc />
            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
            {
                // The masked value is emitted as a string attribute named "value" instead of the
                // generic property path; the cast expects CurrentValue to be a string or null.
                if (propertyName == MaskedValueName)
                {
                    return context.GenerateString("value", (string)propertyExpression.CurrentValue);
                }

                // Any other property, IsReadOnly included, goes through the base generator, which
                // uses HtmlReadOnlyName for the read-only attribute.
                return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
            }

            /// <inheritdoc />
            protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
            {
                // The JSON output mirrors the HTML path, so both forms carry the masked value
                // under the same "value" key.
                if (propertyName == MaskedValueName)
                {
                    return context.GenerateString("value", (string)propertyExpression.CurrentValue);
                }

                return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
            }
        }
        #endregion
    }

    /// <summary>
    /// Provides property describing information about a given model type.
    /// </summary>
    [ExportModelPropertyInfo(typeof(MaskedInputControlModel))]
    public class PasswordControlPropertyInfo : IModelPropertyInfo
    {
        /// <inheritdoc />
        public PropertySymbol DefaultBindableProperty
        {
            // Bindings that name no property attach to the masked value.
            get { return MaskedInputControlModel.MaskedValueSymbol; }
        }

        /// <inheritdoc />
        public IEnumerable<PropertySymbol> NonBindableProperties
        {
            // An empty sequence leaves every exposed property of the model available for binding.
            get { return Enumerable.Empty<PropertySymbol>(); }
        }
    }
}
