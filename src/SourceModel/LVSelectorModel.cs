using System;
using System.Collections.Generic;
using System.Json;
using System.Linq;
using Enumerable = System.Linq.Enumerable;
using Expression = System.Linq.Expressions.Expression;
using NationalInstruments.Common;
using NationalInstruments.ComponentModel;
using NationalInstruments.ComponentModel.Design;
using NationalInstruments.Core;
using NationalInstruments.Common.Internal.RunTimeResource;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.DataTypes;
using NationalInstruments.DataTypes.Display;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Compatibility;
using NationalInstruments.CommonModel;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.PlatformFramework;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.Core.AnalysisModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Base model for selector controls
    /// </summary>
    public abstract class LVSelectorModel : PanelControlModel,
        IProvidePropertyBindingBehavior,
        IDataTypeReferenceOwner,
        ISelectorModel,
        IControlModel,
        IDirectionalControl,
        IConfigurationPaneControl,
        IUIModelReplacementService,
        ITextAlignmentModel
    {
        /// <summary>
        /// Allow undefined value entry
        /// </summary>
        public static readonly PropertySymbol AllowUndefinedValueEntrySymbol = ExposePropertySymbol<LVSelectorModel>(
            AllowUndefinedValueEntryName,
            false)
            .WithService(new HtmlPropertyGenerator("allow-undefined", HtmlPropertySerializers.BooleanSerializer))
            .WithService(new JsonPropertyGenerator("allowUndefined", JsonPropertySerializers.BooleanSerializer));
        
        /// <summary>
        /// IsTypeAheadEnabled
        /// </summary>
        public static readonly PropertySymbol IsTypeAheadEnabledSymbol = ExposePropertySymbol<LVSelectorModel>(IsTypeAheadEnabledName, true);

        /// <summary>
        /// VisualMode
        /// </summary>
        public static readonly PropertySymbol VisualModeSymbol = ExposePropertySymbol<LVSelectorModel>(
            VisualModeName, SelectorVisualMode.Combobox);

        /// <summary>
        /// Interaction Mode
        /// </summary>
        public static readonly PropertySymbol InteractionModeSymbol = ExposePropertySymbol<LVSelectorModel>(
            InteractionModeName, AllInteractionModes);

        /// <summary>
        /// ValueType 
        /// </summary>
        public static readonly PropertySymbol ValueTypeSymbol = ExposePropertySymbol<LVSelectorModel>(
            ValueTypeName,
            NITypes.String)
            .WithOverridableMetadata()
            .WithDifferenceNotSupportedMetadata("This value is displayed via the DataItem.DataType property");

        /// <summary>
        /// Value 
        /// </summary>
        public static readonly PropertySymbol ValueSymbol = ExposePropertySymbol<LVSelectorModel>(
            ValueName,
            string.Empty)
            .WithOverridableMetadata();

        /// <summary>
        /// TextAlignment
        /// </summary>
        public static readonly PropertySymbol TextAlignmentSymbol = ExposePropertySymbol<LVSelectorModel>(
            TextAlignmentName,
            SMTextAlignment.Left)
            .WithService(HtmlPropertyGenerators.TextAlignmentAsFlexboxAlignmentGenerator)
            .WithService(HtmlPropertyGenerators.TextAlignmentGenerator)
            .WithService(JsonPropertyGenerators.TextAlignmentGenerator);

        /// <summary>
        /// True only for the duration of SetOwnedDataType.
        /// </summary>
        private bool _settingOwnedDataType;

        /// <summary>
        /// AllInteractionModes constant
        /// </summary>
        public const SelectorInteractionModes AllInteractionModes = (SelectorInteractionModes)31;

        /// <summary>
        /// AllowUndefinedValueEntry
        /// </summary>
        public const string AllowUndefinedValueEntryName = nameof(AllowUndefinedValueEntry);

        /// <summary>
        /// IsTypeAheadEnabled
        /// </summary>
        public const string IsTypeAheadEnabledName = nameof(IsTypeAheadEnabled);

        /// <summary>
        /// VisualMode
        /// </summary>
        public const string VisualModeName = nameof(VisualMode);

        /// <summary>
        /// Interaction Mode
        /// </summary>
        public const string InteractionModeName = nameof(InteractionMode);

        /// <summary>
        /// ValueType
        /// </summary>
        public const string ValueTypeName = "ValueType";

        /// <summary>
        /// Value
        /// </summary>
        public const string ValueName = "Value";

        /// <summary>
        /// Text Alignment
        /// </summary>
        public const string TextAlignmentName = "TextAlignment";

        /// <summary>
        /// Items
        /// </summary>
        public const string GeneratedItemsName = "items";

        /// <summary>
        /// Popup Enabled
        /// </summary>
        public const string GeneratedPopupEnabledName = "popup-enabled";
        /// <summary>
        /// Value is the only entangled property unless a derived class overrides
        /// EntangledProperties.
        /// </summary>
        private readonly string[] _entangledProperties = new string[] { ValueName };

        /// <summary>
        /// Get valid value types for this selector
        /// </summary>
        public abstract IList<NIType> GetValidValueTypes();

        /// <summary>
        /// Create concrete equivalent of <see cref="LVSelectorPropertyTypeModerator"/>.
        /// </summary>
        /// <returns>The concrete <see cref="PropertyTypeModerator"/> for this model.</returns>
        protected abstract PropertyTypeModerator CreateModeratorCore();

        /// <summary>
        /// Bindable value which can be set in BreakPoints and can cause events.
        /// </summary>
        [System.ComponentModel.DisplayName(DesignResourceId.BreakPointOnValueChangedDisplayName)]
        [System.ComponentModel.Description(DesignResourceId.BreakPointOnValueChangedDescription)]
        [NIDisplayCategory(DesignResourceId.BreakpointsCategory)]
        public object Value
        {
            get { return ImmediateValueOrDefault<object>(ValueSymbol); }
            set { SetOrReplaceImmediateValue(ValueSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the interaction mode.
        /// </summary>
        /// <value>The interaction mode.</value>
        [DisplayName(DesignResourceId.SelectorInteractionModeDisplayName)]
        [Description(DesignResourceId.SelectorInteractionModeDescription)]
        [NIDisplayCategory(DesignResourceId.BehaviorCategory)]
        public SelectorInteractionModes InteractionMode
        {
            get { return ImmediateValueOrDefault<SelectorInteractionModes>(InteractionModeSymbol); }
            set
            {
                // Directionality is derived from InteractionMode, so it has to be read before the
                // new mode is stored. A notification goes out only when the control flips between
                // None and any other mode. Going from AllInteractionModes to CursorVisible |
                // RunTime, for example, stays Input and raises nothing.
                var originalDirectionality = this.Directionality;
                this.SetOrReplaceImmediateValue(InteractionModeSymbol, value);
                if (originalDirectionality != this.Directionality)
                {
                    this.TransactionRecruiter.EnlistPropertyChanged(this, IDirectionalControlConstants.DirectionalityName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the visual mode.
        /// </summary>
        /// <value>The visual mode.</value>
        [DisplayName(DesignResourceId.SelectorVisualStyleDisplayName)]
        [Description(DesignResourceId.SelectorVisualStyleDescription)]
        [NIDisplayCategory(DesignResourceId.AppearanceCategory)]
        public SelectorVisualMode VisualMode
        {
            get { return ImmediateValueOrDefault<SelectorVisualMode>(VisualModeSymbol); }
            set { this.SetOrReplaceImmediateValue(VisualModeSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the allow undefined value entry.
        /// </summary>
        /// <value>The allow undefined value entry.</value>
        [DisplayName(DesignResourceId.AllowUndefinedValueEntryDisplayName)]
        [Description(DesignResourceId.AllowUndefinedValueEntryDescription)]
        [NIDisplayCategory(DesignResourceId.BehaviorCategory)]
        public bool AllowUndefinedValueEntry
        {
            get { return ImmediateValueOrDefault<bool>(AllowUndefinedValueEntrySymbol); }
            set { SetOrReplaceImmediateValue(AllowUndefinedValueEntrySymbol, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user can type the path of an item in the list to find the item quickly.
        /// </summary>
        [DisplayName(DesignResourceId.KeyboardShortcuts)]
        [Description(DesignResourceId.KeyboardShortcutsDescription)]
        [NIDisplayCategory(DesignResourceId.BehaviorCategory)]
        public bool IsTypeAheadEnabled
        {
            get { return ImmediateValueOrDefault<bool>(IsTypeAheadEnabledSymbol); }
            set { SetOrReplaceImmediateValue(IsTypeAheadEnabledSymbol, value); }
        }

        /// <summary>
        /// Text Alignment
        /// </summary>
        [DisplayName(DesignResourceId.TextAlignmentDisplayName)]
        [Description(DesignResourceId.ListBoxTextAlignmentDescription)]
        [NIDisplayCategory(DesignResourceId.TextCategory)]
        public SMTextAlignment TextAlignment
        {
            get { return ImmediateValueOrDefault<SMTextAlignment>(TextAlignmentSymbol); }
            set { SetOrReplaceImmediateValue(TextAlignmentSymbol, value); }
        }

        /// <summary>
        /// Gets whether this model supports text alignment
        /// </summary>
        public bool SupportsTextAlignment => true;

        /// <summary>
        /// Returns the default value for a dynamic property
        /// </summary>
        public override object DefaultValue(PropertySymbol identifier)
        {
            // These defaults mirror those given to the property symbols above. Both places must be
            // changed together, or reset and serialization will disagree.
            switch (identifier.Name)
            {
                case IsTypeAheadEnabledName:
                    return true;
                case InteractionModeName:
                    return AllInteractionModes;
                case VisualModeName:
                    return SelectorVisualMode.Combobox;
                case AllowUndefinedValueEntryName:
                    return false;
                case ValueTypeName:
                    return NITypes.String;
                case ValueName:
                    return string.Empty;
                default:
                    return base.DefaultValue(identifier);
            }
        }

        /// <summary>
        /// Get the type associated with this identifier.
        /// </summary>
        /// <param name="identifier">Identifier</param>
        /// <returns>Type associated with the identifier.</returns>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            switch (identifier.Name)
            {
                case AllowUndefinedValueEntryName:
                case IsTypeAheadEnabledName:
                    return typeof(bool);
                case VisualModeName:
                    return typeof(SelectorVisualMode);
                case InteractionModeName:
                    return typeof(SelectorInteractionModes);
                case ValueTypeName:
                    return typeof(NIType);
                case ValueName:
                    // The runtime type of Value follows ValueType, so it changes whenever
                    // ValueType changes.
                    return PFTypes.NITypeToRuntimeType(this.ValueType);
                case TextAlignmentName:
                    return typeof(SMTextAlignment);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        /// <summary>
        /// Occurs when the type changes.
        /// </summary>
        public event TypeChangeEventHandler TypeChanged;

        /// <summary>
        /// Called when the type changes.
        /// </summary>
        /// <param name="oldType">Old type.</param>
        /// <param name="newType">New type.</param>
        protected virtual void OnTypeChanged(NIType oldType, NIType newType)
        {
            // Raised after the new type has been stored, so handlers read the new ValueType.
            TypeChanged?.Invoke(this, new TypeChangeEventArgs(oldType, newType));
        }

        /// <summary>
        /// Initialize the model.
        /// </summary>
        /// <param name="info">Information about how to create elements.</param>
        /// <remarks>This method modifies the specified info by registering things that will be done after the model is parsed in.</remarks>
        protected override void Initialize(IElementCreateInfo info)
        {
            base.Initialize(info);

            if (info.ForParse)
            {
                // The fixup is ordered after the data type serializer's post-parse fixup, so the
                // ValueType it reads is the parsed type rather than the default String.
                info.FixupRegistrar.AddPostParseFixupOrder(DataTypeSerializer.DataTypeSerializerPostParseFixupName, "UpdateSelectorInfoDataTypeFixup");
                info.FixupRegistrar.RegisterPostParseFixup(this, UpdateSelectorInfoDataTypeFixup, "UpdateSelectorInfoDataTypeFixup");
            }
        }

        /// <summary>
        /// Elements that are not LVSelectorModel are ignored. Infos are typed from the
        /// already-parsed ValueType.
        /// </summary>
        static private void UpdateSelectorInfoDataTypeFixup(Element element, IElementServices services)
        {
            LVSelectorModel lvSelectorModel = element as LVSelectorModel;
            if (lvSelectorModel != null)
            {
                SelectorHelpers.UpdateSelectorInfosDataType(lvSelectorModel, lvSelectorModel.ValueType);
            }
        }

        /// <summary>
        /// Help finding generators for an object.
        /// </summary>
        public override XamlGenerationHelper XamlGenerationHelper
        {
            // A new helper is returned on every access. The helper keeps the SelectorInfo array in
            // a field, so each generation pass starts with no array left over from an earlier one.
            get { return new LVSelectorXamlHelper(); }
        }

        /// <summary>
        /// Gets the entangled properties.
        /// </summary>
        /// <value>The entangled properties.</value>
        public virtual IList<string> EntangledProperties
        {
            get { return _entangledProperties; }
        }

        /// <summary>
        /// Sets the owned data type for an ownee.
        /// </summary>
        /// <param name="dataType">New data type.</param>
        /// <param name="symbol">The Property that is setting the datatype.</param>
        public virtual void SetOwnedDataType(NIType dataType, PropertySymbol symbol)
        {
            // While this flag is set, SetValueType stores the type and raises TypeChanged but
            // leaves the selector infos' data types alone. It is cleared right after the
            // assignment, so only this path skips the info update.
            _settingOwnedDataType = true;
            this.ValueType = dataType;
            _settingOwnedDataType = false;
        }

        /// <summary>
        /// Gets the owned data type for an ownee.
        /// </summary>
        public virtual NIType GetOwnedDataType(PropertySymbol symbol)
        {
            return this.ValueType;
        }

        /// <summary>
        /// IProvidePropertyBindingBehavior method.
        /// </summary>
        /// <returns>The 'LVSelectorPropertyTypeModerator'</returns>
        public PropertyTypeModerator CreateModerator()
        {
            return CreateModeratorCore();
        }

        /// <summary>
        /// Data type of items in the list box
        /// </summary>
        public NIType ValueType
        {
            get { return ImmediateValueOrDefault<NIType>(ValueTypeSymbol); }
            set
            {
                // The old type is read before the set, since SetValueType compares it with the new
                // type and passes both to TypeChanged.
                NIType originalValueType = ValueType;
                SetValueType(originalValueType, value);
            }
        }


        /// <summary>
        /// Replaces the value type.
        /// </summary>
        /// <param name="oldValueType">Old type.</param>
        /// <param name="newValueType">New type.</param>
        protected virtual void SetValueType(NIType oldValueType, NIType newValueType)
        {
            SetOrReplaceImmediateValue(ValueTypeSymbol, newValueType);
            // Infos are re-typed only when the type actually changes and the change did not come
            // through SetOwnedDataType. TypeChanged is raised in every case, even when the old and
            // new types are equal.
            if (oldValueType != newValueType && !_settingOwnedDataType)
            {
                // Set any all selectorinfo's data type to the same value as the selector.
                SelectorHelpers.UpdateSelectorInfosDataType(this, newValueType);
            }

            OnTypeChanged(oldValueType, newValueType);
        }

        /// <summary>
        /// Gets target selector infos.
        /// </summary>
        public IEnumerable<ISelectorInfoModel> SelectorInfos
        {
            // A live filter over Components, re-evaluated on each enumeration; it has to be copied
            // before the components are changed while iterating.
            get { return this.Components.OfType<ISelectorInfoModel>(); }
        }

        /// <summary>
        /// Removes all selector infos.
        /// </summary>
        public void ClearSelectorInfos()
        {
            // Only selector-info components are removed; any other components stay in place.
            this.ComponentsForModify.RemoveFromEndWhere((Element t) => t is ISelectorInfoModel);
        }

        /// <summary>
        /// Removes specified target information.
        /// </summary>
        public void RemoveSelectorInfos(IEnumerable<ISelectorInfoModel> infosToRemove)
        {
            infosToRemove.ForEach((info) =>
            {
                this.RemoveComponent(info as Element);
            });
        }

        /// <summary>
        /// Adds specified target information.
        /// </summary>
        public void AddSelectorInfo(ISelectorInfoModel info)
        {
            this.ComponentsForModify.Add(info as Element);
        }

        /// <summary>
        /// Inserts specified target information.
        /// </summary>
        public void InsertSelectorInfo(int index, ISelectorInfoModel info)
        {
            this.ComponentsForModify.InsertTyped(index, info);
        }

        /// <summary>
        /// Removes specified target information.
        /// </summary>
        public void RemoveSelectorInfo(ISelectorInfoModel info)
        {
            this.ComponentsForModify.Remove(info as Element);
        }

        /// <summary>
        /// Updates the data item type to the new datatype
        /// </summary>
        /// <param name="type">New data type.</param>
        public virtual void UpdateDataItemType(NIType type)
        {
            #pragma warning disable CS0618 // Type or member is obsolete - UpdateSelectorType
            // This retypes the bound Value to the given type.
            this.ToBindable().UpdateSelectorType(ValueSymbol, type);
            #pragma warning restore CS0618 // Type or member is obsolete
        }

        /// <summary>
        /// Creating info models is not supported by this selector.
        /// </summary>
        public ISelectorInfoModel CreateInfoModel()
        {
            // This always throws; callers must create info models themselves.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Transfer all component data and relationships from this model to the specified destination.
        /// </summary>
        /// <param name="destination">Content model to which components should be transferred.</param>
        protected override void TransferComponents(Content destination)
        {
            SelectorHelpers.TransferSelectorInfoComponents(this, destination as ISelectorModel);
        }

        /// <summary>
        /// Setup diagram events.
        /// </summary>
        /// <returns>List of diagram events.</returns>
        protected override IList<IDiagramEvent> SetupDiagramEvents()
        {
            IList<IDiagramEvent> events = base.SetupDiagramEvents();
            // The value-changed event is appended after the base events.
            events.Add(new ValueChangedDiagramEvent(this));
            return events;
        }

        /// <summary>
        /// Gets direction associated with an enum value representing that direction.
        /// </summary>
        /// <value>The directionality.</value>
        public Directionality Directionality
        {
            get
            {
                // Indicator only when no interaction flag at all is set; any non-zero combination
                // counts as Input.
                return this.InteractionMode == SelectorInteractionModes.None ? Directionality.Indicator : Directionality.Input;
            }

            set
            {
                // Setting a direction overwrites any custom mode combination. Input always becomes
                // AllInteractionModes and Indicator becomes None. Any other Directionality value
                // throws.
                switch (value)
                {
                    case Directionality.Input:
                        this.InteractionMode = AllInteractionModes;
                        break;
                    case Directionality.Indicator:
                        this.InteractionMode = SelectorInteractionModes.None;
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Gets all Parsable Namespace / Version Compatibilities.
        /// </summary>
        public override IEnumerable<ParsableNamespaceVersionCompatibility> ParsableNamespaceVersionCompatibility
        {
            get
            {
                // This adds the older design namespace at version zero to the base list, so
                // documents written with that namespace still parse.
                return base.ParsableNamespaceVersionCompatibility.Concat(new ParsableNamespaceVersionCompatibility("http://www.ni.com/Controls.LabVIEW.Design", NamespaceSchema.VersionZero).ToEnumerable());
            }
        }

        /// <summary>
        /// Answers whether or not UI Components should be either transfered or disposed for replaced scenarios
        /// </summary>
        /// <param name="replaced">The instance that is being replaced</param>
        /// <param name="replacement">The instance being used as the replacement</param>
        /// <returns>Whether or not UI Components should be transferred from the replaced to the replacement.</returns>
        public virtual bool ShouldTransferComponents(UIModel replaced, UIModel replacement)
        {
            // Components are never carried over when this model is replaced.
            return false;
        }

        /// <summary>
        /// Called after determining ShouldTransferComponents, allows for transferring named, diagram correlating properties to preserve user state across lifestylings
        /// </summary>
        /// <param name="replaced">The instance that is being replaced</param>
        /// <param name="replacement">The instance being used as the replacement</param>
        /// <param name="options">An object containing the options that affect replacement behavioral characteristics</param>
        public void TransferProperties(UIModel replaced, UIModel replacement, IUIModelReplacementOptions options)
        {
            #pragma warning disable CS0618 // Type or member is obsolete - TransferPropertiesForReplace
            replaced.TransferPropertiesForReplace(replacement, options);
            #pragma warning restore CS0618 // Type or member is obsolete
        }

        /// <summary>
        /// Called after TransferProperties but before disposing of replace instance.  Allows a final chance to do any extra work for values that were not cloned if they were determined not to transfer.  This is also the primary hook for performing transfer of data from a suboptimal instance.
        /// </summary>
        /// <param name="replaced">The instance that is being replaced</param>
        /// <param name="replacement">The instance being used as the replacement</param>
        public void OnComponentsTransferred(UIModel replaced, UIModel replacement)
        {
            #pragma warning disable CS0618 // Type or member is obsolete - OnComponentsTransferredForReplace
            replaced.OnComponentsTransferredForReplace(replacement);
            #pragma warning restore CS0618 // Type or member is obsolete
        }

        /// <summary>
        /// Implementor is asked to provide a service that the queryer finds interesting.
        /// </summary>
        /// <typeparam name="T">Service type being queried.</typeparam>
        /// <returns>The query result, where IsHandled indicates whether or not the service request was handled.</returns>
        public override QueryResult<T> QueryService<T>()
        {
            if (typeof(T) == typeof(IDescribePropertyTypeProvider))
            {
                // Type descriptions for bindings are made against the Value property, using
                // whatever data type the provider passes in.
                return new QueryResult<T>(new PropertyTypeDescriberProvider(this, (dataType) => new BoundPropertyTypeDescriber(ValueName, dataType)) as T);
            }

            return base.QueryService<T>();
        }

        private static Type GetControlType()
        {
            // The runtime control that the XAML helper reports as its ControlType.
            return typeof(LVSelector);
        }

        /// <summary>
        /// Xaml generator helper for selector models.
        /// </summary>
        public class LVSelectorXamlHelper : PanelControlXamlGenerationHelper
        {
            private TypelessXamlElement _selectorInfoCollection;
            /// <summary>
            /// The name of the property element that receives the SelectorInfo array.
            /// </summary>
            private const string SelectorInfoName = "SelectorInfoItemsSource";

            /// <summary>
            /// Gets whether or not this generator forms Xaml generation code that uses the visual control skins
            /// </summary>
            public override bool HasSkins
            {
                get { return false; }
            }

            /// <summary>
            /// Returns the specified attribute name
            /// </summary>
            /// <param name="model">UIModel that owns the property</param>
            /// <param name="propertyName">name of the property to get the name for</param>
            /// <returns>Name with Namespace for the specified property's attribute name</returns>
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                var name = propertyName.Name;
                // These five properties use the default attribute name; all others, including
                // TextAlignment, go through base.
                if (name == AllowUndefinedValueEntryName ||
                    name == IsTypeAheadEnabledName ||
                    name == InteractionModeName ||
                    name == VisualModeName ||
                    name == ValueName)
                {
                    return this.DefaultAttributeName(propertyName);
                }

                return base.AttributeName(model, propertyName);
            }

            /// <summary>
            /// This method handles the creation of a component.
            /// </summary>
            /// <param name="model">Parent model for the component we are about to generate.</param>
            /// <param name="component">Component model we are generating.</param>
            /// <param name="uiElement">Parent element we are generating into.</param>
            /// <param name="context">Xaml generator context.</param>
            public override void VisitComponent(UIModel model, UIModel component, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // Only SelectorInfoModel components produce XAML here; components of other types
                // generate nothing and base is not called.
                if (component is SelectorInfoModel)
                {
                    var selectorInfo = GenerateXamlForModel(component, context);

                    // The x:Array is built once per helper, on the first SelectorInfoModel. All
                    // later infos are appended to it. Its Type attribute is resolved through the
                    // namespace dictionary when the XAML is written, giving "prefix:SelectorInfo".
                    if (_selectorInfoCollection == null)
                    {
                        // The array is an x:Array in the standard XAML language namespace.
                        _selectorInfoCollection = new TypelessXamlElement(new NameWithNamespace("Array", "http://schemas.microsoft.com/winfx/2006/xaml"));

                        var typeAttributeNameWithNamespace = new NameWithNamespace("Type", string.Empty);

                        var nameSpaceUI = ReflectionHelpers.GetXmlnsFromType(typeof(SelectorInfo));

                        var nameSpacedSelectorInfo = NamespaceQualifiedValue.Create(
                            dict => dict[ReflectionHelpers.GetXmlnsFromType(typeof(SelectorInfo))] + ":" + nameof(SelectorInfo),
                            nameSpaceUI);

                        _selectorInfoCollection.AttributePropertyValues.Add(typeAttributeNameWithNamespace, nameSpacedSelectorInfo);
                    }

                    var nameWithNameSpace = new NameWithNamespace(SelectorInfoName, uiElement.ParsedType.Namespace);
                    // The property element is added only once, so several infos end up in a single
                    // SelectorInfoItemsSource array rather than raising a duplicate key.
                    if (!uiElement.ElementPropertyValues.ContainsKey(nameWithNameSpace))
                    {
                        var name = nameWithNameSpace;
                        uiElement.ElementPropertyValues.Add(name, _selectorInfoCollection);
                    }

                    // Add the component as a target info to the collection.
                    ((TypelessUIElement)_selectorInfoCollection).ContentObjects.Add(selectorInfo);
                }
            }

            /// <summary>
            /// Visits a property during Xaml generation.  If the PropertyAction returned by the implementing method's base call is other than Handled, this method will continue with its default implementation after the call returns.
            /// </summary>
            /// <param name="model">UIModel owner of the property we are visiting.</param>
            /// <param name="propertySymbol">propertySymbol whose value/setting must be determined.</param>
            /// <param name="propertyValue">Property expression containing the value of the property.</param>
            /// <param name="uiElement">uiElement we should use for setting the LiteralValue on</param>
            /// <param name="context">context of the current Xaml generation</param>
            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // The hint set must equal exactly SkipDataItems plus
                // RetainBlankReactiveAttributes; a context that has other hints as well takes the
                // normal path. When that hint set holds and the mode is None, the attribute is
                // written as CursorVisible | RunTime rather than None, and RenderIndicator is set
                // to true. The control then shows as an indicator, while the interaction mode
                // still appears runtime-changeable in the DDC cluster interface. Base is not
                // called in this case, so None itself is never written.
                if (propertySymbol.Name == InteractionModeName && 
                    context.Hints == (XamlGeneratingHints.SkipDataItems | XamlGeneratingHints.RetainBlankReactiveAttributes) && 
                    (SelectorInteractionModes)propertyValue.CurrentValue == SelectorInteractionModes.None)
                {
                    // DDC picks up this property as runtime-settable in the cluster interface
                    // We want it to always appear changeable. This is already handled for us 
                    // in LabVIEW's CCF but not for DDC, so do it here.
                    uiElement.AttributePropertyValues.Add(DefaultAttributeName(propertySymbol), SelectorInteractionModes.CursorVisible | SelectorInteractionModes.RunTime);
                    // Paired with the changeable mode above, so the control still draws as an
                    // indicator.
                    uiElement.AttributePropertyValues.Add(new NameWithNamespace("ViewAppearance.RenderIndicator", ReflectionHelpers.GetXmlnsFromType(typeof(ViewAppearance))), true);
                }
                else if (propertySymbol.Name == TextAlignmentName)
                {
                    ((LVSelectorModel)model).SetAttachedTextAlignmentPropertyOnXaml(uiElement);
                }
                else
                {
                    // Every other property, and InteractionMode outside the special case, takes
                    // the default path.
                    base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                }
            }

            /// <summary>
            /// Control Type associated with the helper.
            /// </summary>
            public override System.Type ControlType
            {
                get { return GetControlType(); }
            }

            /// <summary>
            /// Generates additional data to the XAML.  This is the place to generate a runtime proxy
            /// </summary>
            /// <param name="model">UIModel instance to which additional data will be generated</param>
            /// <param name="uiElement">UI Element to have additional data generated on</param>
            /// <param name="context">XamlGenerationContext for the specific UIModel instance</param>
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                base.GenerateAdditionalData(model, uiElement, context);

                // This adds a proxy descriptor so DisabledIndexes, an Int32 1D array attached
                // property, can be set at run time.
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors(
                    uiElement,
                    context,
                    NITypes.Int32Array1D,
                    typeof(RuntimeAttachedProperties),
                    nameof(RuntimeAttachedProperties.DisabledIndexes),
                    nameof(RuntimeAttachedProperties.DisabledIndexesProxyTypeDescriptor));
            }
        }

        /// <summary>
        /// Describes how to bind to a PropertySymbol in terms of LabVIEW native binding rules
        /// </summary>
        protected abstract class LVSelectorPropertyTypeModerator : PropertyTypeModerator
        {
            private NIType _valueType;

            /// <summary>
            /// Constructs an instance of the LVSelectorPropertyTypeModerator
            /// </summary>
            public LVSelectorPropertyTypeModerator(LVSelectorModel model)
                : base(model)
            {
                // The value type is captured once at construction. A later change to the model's
                // ValueType is not seen by this moderator, so a new one has to be created.
                _valueType = model.ValueType;
            }

            /// <summary>
            /// DefaultProperty name
            /// </summary>
            public override string DefaultProperty
            {
                get { return ValueSymbol.Name; }
            }

            /// <summary>
            /// the default property's binding rules
            /// </summary>
            protected override PropertyBindingBehavior DefaultPropertyBindingBehavior
            {
                get
                {
                    // An unknown value type yields no default binding behavior.
                    if (_valueType.IsUnknown())
                    {
                        return null;
                    }

                    return new PropertyBindingBehavior(_valueType, true);
                }
            }
        }

        /// <summary>
        /// Abstract generator for selector controls
        /// </summary>
        protected abstract class LVSelectorHtmlGenerator : PanelControlHtmlGenerator
        {
            /// <summary>
            /// Name of the html "read only" attribute
            /// </summary>
            public override string HtmlReadOnlyName => "readonly";

            /// <summary>
            /// Popup enabled in the edit-time html
            /// </summary>
            protected virtual bool PopupEnabledAtEditTime => true;

            /// <summary>
            /// Gets the properties that need to be parsed in order to generate this model's html
            /// </summary>
            public override IEnumerable<HtmlPropertyToGenerate> GetPropertiesToGenerate(UIModel model)
            {
                // Both generated properties share one empty expression as a marker; their values
                // come from TryGenerateHtmlProperty and TryGenerateJsonProperty, not from parsing.
                var doNotParseExpression = new ValueExpression();

                return base.GetPropertiesToGenerate(model)
                    .Concat(new[]
                    {
                        // "items" does not need to be parsed because it is pulled from the child elements
                        new HtmlPropertyToGenerate(GeneratedItemsName, doNotParseExpression),

                        // "popup-enabled" does not need to be parsed because it is a constant
                        new HtmlPropertyToGenerate(GeneratedPopupEnabledName, doNotParseExpression)
                    });
            }

            /// <summary>
            /// Gets the names of the html attributes that are generated implicitly by this generator and
            /// should not be overridden via DataValueInfo. Note that this does not include "Compile-time data
            /// value references". Those might be attached to any property in our LVClass, but we
            /// expect the default interface to override 'value'. This function should ensure that no
            /// attribute original to Xaml is returned by fetching base.GetReservedHtmlAttributeNames first.
            /// </summary>
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                // "value" is reserved together with the generated names, so DataValueInfo cannot
                // override the value attribute that this generator writes.
                return base.GetReservedHtmlAttributeNames(model).Concat(new[]
                {
                    GeneratedItemsName,
                    GeneratedPopupEnabledName,
                    "value"
                });
            }

            /// <summary>
            /// Try to generate the specified property to the HTML property collection.
            /// </summary>
            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
            {
                var model = (LVSelectorModel)context.ControlModel;
                var lvSelectorModel = (LVSelectorModel)context.ControlModel;

                switch (propertyName)
                {
                    case GeneratedItemsName:
                        context.AttributeName = GeneratedItemsName;
                        context.AttributeValue = GenerateItemsJson(model, context);
                        return true;
                    case GeneratedPopupEnabledName:
                        context.AttributeName = GeneratedPopupEnabledName;
                        // HTML output always enables the popup. JSON output uses
                        // PopupEnabledAtEditTime, which derived generators can override.
                        context.AttributeValue = true;
                        return true;
                    case ValueName:
                        context.AttributeName = "value";
                        // HTML takes the numeric serializer with HTML settings, while JSON uses
                        // the general SerializeValue. Both are serialized against the model's
                        // current ValueType.
                        context.AttributeValue = JsonModelDataTypeSerializer.SerializeNumericValue(propertyExpression.CurrentValue, lvSelectorModel.ValueType, JsonModelSerializerSettings.HtmlSettings);
                        return true;
                    default:
                        return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
                }
            }

            /// <summary>
            /// Try to generate the specified property to the JSON property collection.
            /// </summary>
            protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
            {
                var model = (LVSelectorModel)context.ControlModel;
                var lvSelectorModel = (LVSelectorModel)context.ControlModel;

                switch (propertyName)
                {
                    case GeneratedItemsName:
                        context.AttributeName = GeneratedItemsName;
                        context.AttributeValue = GenerateItemsJson(model, context);
                        return true;
                    case GeneratedPopupEnabledName:
                        context.AttributeName = "popupEnabled";
                        context.AttributeValue = PopupEnabledAtEditTime;
                        return true;
                    case ValueName:
                        context.AttributeName = "value";
                        context.AttributeValue = JsonModelDataTypeSerializer.SerializeValue(propertyExpression.CurrentValue, lvSelectorModel.ValueType);
                        return true;
                    default:
                        return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
                }
            }

            /// <summary>
            /// Determines whether [should generate model] [the specified model].
            /// </summary>
            /// <param name="model">The model.</param>
            /// <param name="context">Html generation context.</param>
            /// <returns>
            ///   <c>true</c> if [should generate model] [the specified model]; otherwise, <c>false</c>.
            /// </returns>
            public override bool ShouldGenerateModel(UIModel model, IHtmlGenerationContext context)
            {
                // Selector infos are not emitted as standalone elements; their content appears
                // only inside the parent's "items" array.
                return !(model is ISelectorInfoModel) && base.ShouldGenerateModel(model, context);
            }

            /// <summary>
            /// Serializes a selection. A numeric index is wrapped in an array, and an index of -1 gives an empty array.
            /// </summary>
            protected static JsonValue SerializeSelectionArray(object value, NIType valueType)
            {
                var jsonValue = JsonModelDataTypeSerializer.SerializeSelectorValue(value, valueType);
                if (jsonValue.JsonType != JsonType.Number)
                {
                    return jsonValue;
                }

                // Example: an index of 3 becomes [3], and -1 (no selection) becomes [].
                // Non-numeric results are returned unchanged.
                return ((int)jsonValue != -1)
                    // singleton arrays make our JavaScript processing easier
                    ? new JsonArray(jsonValue)
                    // empty arrays make our JavaScript processing easier
                    : new JsonArray();                
            }
            
            /// <summary>
            ///     Gives generators the ability to generate additional runtime types.
            /// </summary>
            /// <param name="model">UIModel instance being parsed.</param>
            /// <param name="proxyElement">The proxy element to which member properties are being parsed and to which additional data should be added if you need to.</param>
            /// <param name="context">The current generation context.</param>
            public override void GenerateAdditionalNativeProxyData(VisualModel model, TypelessXamlElement proxyElement, XamlGenerationContext context)
            {
                base.GenerateAdditionalNativeProxyData(model, proxyElement, context);

                // This is the same DisabledIndexes descriptor as in the XAML helper, applied to
                // the native proxy element.
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors(
                    proxyElement,
                    context,
                    NITypes.Int32Array1D,
                    typeof(RuntimeAttachedProperties),
                    nameof(RuntimeAttachedProperties.DisabledIndexes),
                    nameof(RuntimeAttachedProperties.DisabledIndexesProxyTypeDescriptor));
            }

            /// <summary>
            /// Each info is generated with the Components hint and must yield an
            /// IControlBuilderProvider; otherwise the cast throws. Items keep the order of
            /// SelectorInfos.
            /// </summary>
            private static JsonArray GenerateItemsJson(LVSelectorModel model, IHtmlGenerationContext context)
            {
                var componentContext = new ComponentHtmlGenerationContext(context, HtmlGenerationHints.Components);

                return new JsonArray(
                    model.SelectorInfos
                    .Select(info => ((IControlBuilderProvider)HtmlGenerator
                        .GenerateHtmlForModel((UIModel)info, componentContext))
                        .ControlBuilder
                        .AsJSModelJson));
            }
        }
    }
}
