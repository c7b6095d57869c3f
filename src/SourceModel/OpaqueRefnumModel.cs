/*
 * Models a panel control that holds an opaque reference value whose data type is stored in
 * RefnumType. The static constructor registers the RefnumType and Value symbols, attaches a type
 * provider to RefnumType, and overrides the capture metadata for this type. Changing RefnumType
 * stores the new type, updates the bindable data type of Value, and then raises TypeChanged.
 * GetPropertyType reads RefnumType to type Value, and the binding moderator is created with the
 * current RefnumType. QueryService, PropertiesForGenerate, SetupDiagramEvents and the nested XAML
 * and HTML helpers each adjust the base control behaviour for this control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.CommonModel;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// An OpaqueRefnumModel represents an OpaqueRefnum control model
    /// </summary>
    public class OpaqueRefnumModel : PanelControlModel, IDataTypeReferenceOwner, IProvidePropertyBindingBehavior, IAdaptToType, IConfigurationPaneControl, IHtmlGeneratorProvider
    {
        #region Symbol Declarations

        /// <summary>
        /// Used as the XML element name both for serializing and for the parser factory method.
        /// </summary>
        private const string OpaqueRefnumName = "OpaqueRefnum";

        /// <summary> DynamicProperties symbol for the runtime RefnumType property </summary>
        public static readonly PropertySymbol RefnumTypeSymbol;

        /// <summary> DynamicProperties symbol for the runtime value property </summary>
        public static readonly PropertySymbol ValueSymbol;

        /// <summary> Name for the RefnumType property </summary>
        public const string RefnumTypeName = "RefnumType";

        /// <summary> Name for the value property </summary>
        public const string ValueName = "Value";

        /// <summary>
        /// The symbols are created here rather than in field initializers so that a service can be
        /// attached and the metadata override registered in one place.
        /// </summary>
        static OpaqueRefnumModel()
        {
            // Void is the starting type; the attached provider reads RefnumType back from the
            // model.
            RefnumTypeSymbol = UIModel.ExposePropertySymbol<OpaqueRefnumModel>(RefnumTypeName, NITypes.Void)
                .WithService(new OpaqueRefnumModelTypeProvider(), typeof(OpaqueRefnumModel));
            ValueSymbol = UIModel.ExposePropertySymbol<OpaqueRefnumModel>(ValueName, null);
            // Registers a metadata override that applies only to OpaqueRefnumModel; the shared
            // symbol keeps its other registrations.
            VisualModel.IncludeInCaptureSymbol.OverrideMetadata(
                new SerializablePropertySymbolMetadata(false),
                typeof(OpaqueRefnumModel));
        }
        #endregion

        /// <inheritdoc />
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.OpaqueRefnum";

        /// <summary>
        /// Default constructor to programatically instantiate the class.
        /// </summary>
        protected OpaqueRefnumModel()
        {
        }

        /// <inheritdoc />
        public override XName XmlElementName => XName.Get(OpaqueRefnumName, XmlNamespace);

        /// <inheritdoc/>
        public override IEnumerable<PartInformation> ControlDesignParts => new PartInformation[]
        {
            new(CommonRenderProperties.BackgroundImageProperty, LocalizedStrings.CommonRenderProperties_BackgroundImageName)
        };

        /// <summary>
        /// Parses the state and behavior of this class from XML. It is meant to be called by the Parse method of the associated element parser, and should not be called directly.
        /// </summary>
        /// <param name="info">Contains information necessary to create the type used in parsing.</param>
        /// <returns>OpaqueRefnumModel that was parsed.</returns>
        [XmlParserFactoryMethod(OpaqueRefnumName, XmlNamespace)]
        public new static OpaqueRefnumModel Create(IElementCreateInfo info)
        {
            var newElement = new OpaqueRefnumModel();
            // The model is initialized from the parse information before it is returned to the
            // parser.
            newElement.Initialize(info);
            return newElement;
        }

        /// <summary>
        /// The NITypeExtended of this control
        /// </summary>
        public NIType RefnumType
        {
            get
            {
                return ImmediateValueOrDefault<NIType>(RefnumTypeSymbol);
            }
            set
            {
                // Reads the current type so the change can be detected and passed to TypeChanged.
                NIType oldType = RefnumType;
                // Assigning the type already stored does nothing, so no event is raised and the
                // Value type is not updated again.
                if (oldType != value)
                {
                    SetOrReplaceImmediateValue(RefnumTypeSymbol, value);
                    // Runs after the new type is stored, so the bound Value property is updated to
                    // the same type.
                    this.ToBindable().UpdateDataTypeOfProperty(ValueSymbol, value);
                    // Raised last, so handlers already see the new RefnumType and the updated
                    // Value type.
                    OnTypeChanged(oldType, value);
                }
            }
        }

        /// <summary>
        /// This value is used for the Value property at runtime
        /// </summary>
        public object Value
        {
            get
            {
                // Returns the registered default, null, when no value has been set.
                return ImmediateValueOrDefault<object>(ValueSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(ValueSymbol, value);
            }
        }

        /// <inheritdoc/>
        public override QueryResult<T> QueryService<T>()
        {
            // Matches only the exact requested type and creates a new provider on each query.
            if (typeof(T) == typeof(IControlModelTypeProvider))
            {
                return new(new OpaqueRefnumModelTypeProvider() as T);
            }
            if (typeof(T) == typeof(ISearchable))
            {
                // Reuses the first searchable service from the base, if there is one, instead of
                // creating a new one.
                var searchableService = base.QueryService<ISearchable>().FirstOrDefault();
                if (searchableService == null)
                {
                    searchableService = new DefaultSearchableService(this);
                }

                // The shared service is changed on every query. Example: a SpecificKind of
                // "Refnum" gives "RefnumControl".
                searchableService.ElementType = this.SpecificKind + "Control";

                return new(searchableService as T);
            }
            return base.QueryService<T>();
        }

        /// <inheritdoc />
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // The runtime type of Value follows the current RefnumType, so it changes whenever the
            // refnum type changes.
            return identifier.Name switch
            {
                RefnumTypeName => typeof(NIType),
                ValueName => PFTypes.NITypeToRuntimeType(RefnumType),
                _ => base.GetPropertyType(identifier),
            };
        }

        /// <inheritdoc />
        public override object? DefaultValue(PropertySymbol identifier)
        {
            // These defaults match the values given when the symbols were registered in the static
            // constructor.
            return identifier.Name switch
            {
                RefnumTypeName => NITypes.Void,
                ValueName => null,
                _ => base.DefaultValue(identifier),
            };
        }

        /// <inheritdoc />
        public override XamlGenerationHelper XamlGenerationHelper =>
            OpaqueRefnumXamlGenerationHelper.Singleton;

        /// <inheritdoc />
        public override IEnumerable<KeyValuePair<PropertySymbol, object>> PropertiesForGenerate(ElementGenerationOptions options)
        {
            // The filter below only removes RefnumType; all other base properties pass through
            // unchanged.
            var properties = base.PropertiesForGenerate(options);

            // We don't want to persist RefnumType if we're persisting checksum information for the ControlDefinition
            if (options.QueryService<TypedControlDefinitionChecksumGenerationOptions>().FirstOrDefault() != null)
            {
                properties = properties.Where(kvp => kvp.Key != RefnumTypeSymbol);
            }

            return properties;
        }

        /// <inheritdoc />
        public void SetOwnedDataType(NIType dataType, PropertySymbol symbol)
        {
            // The symbol argument is ignored; the model has one owned type, and this goes through
            // the RefnumType setter and its change handling.
            RefnumType = dataType;
        }

        /// <inheritdoc />
        public NIType GetOwnedDataType(PropertySymbol symbol)
        {
            // Returns RefnumType whatever symbol is passed.
            return RefnumType;
        }

        #region IProvidePropertyBindingBehavior Impl
        /// <inheritDoc/>
        public PropertyTypeModerator CreateModerator()
        {
            // The moderator gets a behaviour made from RefnumType at creation time, with Value as
            // its default property.
            return new OpaqueRefnumPropertyTypeModerator(this, ValueName, new PropertyBindingBehavior(RefnumType));
        }
        #endregion

        #region IAdaptToType Impl

        /// <inheritdoc />
        public NIType RepresentationType { get => RefnumType; set => RefnumType = value; }

        /// <inheritdoc />
        public event TypeChangeEventHandler TypeChanged;

        /// <summary>
        /// Event that is raised when the data type of the control is changed.
        /// </summary>
        /// <param name="oldType">Old type.</param>
        /// <param name="newType">New type.</param>
        protected virtual void OnTypeChanged(NIType oldType, NIType newType)
        {
            // Does nothing when there are no subscribers.
            TypeChanged?.Invoke(this, new TypeChangeEventArgs(oldType, newType));
        }
        #endregion

        /// <inheritdoc/>
        protected override IList<IDiagramEvent> SetupDiagramEvents()
        {
            var diagramEvents = base.SetupDiagramEvents();

            // Adds a value-changed event after the events the base sets up.
            diagramEvents.Add(new ValueChangedDiagramEvent(this));
            return diagramEvents;
        }

        /// <summary>
        /// Sets the control type for XAML and reports that the control has no skins.
        /// </summary>
        private sealed class OpaqueRefnumXamlGenerationHelper : PanelControlXamlGenerationHelper
        {
            /// <summary>
            /// A single instance is shared by every model.
            /// </summary>
            public static readonly OpaqueRefnumXamlGenerationHelper Singleton = new OpaqueRefnumXamlGenerationHelper();

            public override Type ControlType => GetControlType();

            public override bool HasSkins => false;

            /// <summary>
            /// Passes straight to the base implementation without changing it.
            /// </summary>
            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression? propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
            }
        }

        /// <summary>
        /// Returns the runtime control type used for XAML generation.
        /// </summary>
        private static Type GetControlType()
        {
            return typeof(OpaqueRefnum);
        }

        /// <summary>
        /// Widens binding compatibility for the control's default property.
        /// </summary>
        private sealed class OpaqueRefnumPropertyTypeModerator : SimpleControlPropertyTypeModerator
        {
            public OpaqueRefnumPropertyTypeModerator(OpaqueRefnumModel opaqueRefnumModel, string defaultProperty, PropertyBindingBehavior defaultBehavior)
            : base(opaqueRefnumModel, defaultProperty, defaultBehavior)
            { }

            protected override PropertyTypeCompatibilityResult IsCompatibleBehaviorCore(string propertyName, PropertyBindingBehavior newBehavior)
            {
                // Any reference data type on the default property is accepted at once; every other
                // case goes to the base check.
                if (propertyName == DefaultProperty && newBehavior.DataType.IsReferenceType())
                {
                    return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Compatible);
                }
                return base.IsCompatibleBehaviorCore(propertyName, newBehavior);
            }
        }

        /// <summary>
        /// Attached to RefnumTypeSymbol and also returned from QueryService; it reports the model's
        /// RefnumType as the control type.
        /// </summary>
        private sealed class OpaqueRefnumModelTypeProvider : IControlModelTypeProvider
        {
            public NIType GetControlType(UIModel controlModel)
            {
                // The cast throws InvalidCastException if the model is not an OpaqueRefnumModel.
                return ((OpaqueRefnumModel)controlModel).RefnumType;
            }
        }

        /// <summary>
        /// A custom HtmlGenerator that filters out the Value property from the components of the resulting JSON Element
        /// </summary>
        protected class OpaqueRefnumHtmlGenerator : PanelControlHtmlGenerator
        {
            /// <inheritdoc/>
            public override string JsonModelKind => "niOpaqueRefnum";

            /// <inheritdoc/>
            public override string HtmlElementName => "ni-opaque-refnum";

            /// <inheritdoc/>
            public override IEnumerable<HtmlPropertyToGenerate> GetPropertiesToGenerate(UIModel model) => base.GetPropertiesToGenerate(model).Where(property => property.PropertySymbol != OpaqueRefnumModel.ValueSymbol);
        }

        /// <inheritdoc/>
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator => new OpaqueRefnumHtmlGenerator();
    }
}
