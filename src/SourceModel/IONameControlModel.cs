using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Globalization;
using System.Xml.Linq;
using NationalInstruments.Core;
using NationalInstruments.Linking;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Envoys;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.DataTypes;
using NationalInstruments.DataValues;
using NationalInstruments.ExecutionFramework;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Restricted;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Controls.Design.Resources;

namespace NationalInstruments.Controls.SourceModel
{
    using FeatureToggles = NationalInstruments.Restricted.FeatureToggles;

    /// <summary>
    /// Provides a model representation of a name control.
    /// </summary>
    public class IONameControlModel : PanelControlModel,
        IProvidePropertyBindingBehavior, IDataTypeReferenceOwner, IAdaptToType, IConfigurationPaneControl,
        IDirectionalControl, INameElement
    {
        #region private members

        NIType _dataType;
        bool _allowUndefinedValues;
        MultipleSelectionModes _multipleSelectionMode;
        bool _isReadOnly;

        #endregion

        #region public constants

        /// <summary>
        /// The property name for <see cref="AllowUndefinedValues"/>.
        /// </summary>
        public const string AllowUndefinedValuesName = "AllowUndefinedValues";

        /// <summary>
        /// The property name for <see cref="MultipleSelectionMode"/>.
        /// </summary>
        public const string MultipleSelectionModeName = "MultipleSelectionMode";

        /// <summary>
        /// The property name for <see cref="ShowType"/>.
        /// </summary>
        public const string ShowTypeName = "ShowType";

        /// <summary>
        /// The property name for <see cref="ShowUserRefresh"/>.
        /// </summary>
        public const string ShowUserRefreshName = "ShowUserRefresh";

        /// <summary>
        /// The property name for <see cref="ShowUserBrowse"/>.
        /// </summary>
        public const string ShowUserBrowseName = "ShowUserBrowse";

        /// <summary>
        /// The property name for <see cref="ShowUserCreateResource"/>.
        /// </summary>
        public const string ShowUserCreateResourceName = "ShowUserCreateResource";

        /// <summary>
        /// The property name for <see cref="SelectedResource"/>.
        /// </summary>
        public const string SelectedResourceName = "SelectedResource";

        /// <summary>
        /// The property name for <see cref="DataType"/>.
        /// </summary>
        public const string DataTypeName = "DataType";

        /// <summary>
        /// The property name for <see cref="IsReadOnly"/>.
        /// </summary>
        public const string IsReadOnlyName = "IsReadOnly";

        /// <summary>
        /// The property name for <see cref="IsCaseSensitive"/>.
        /// </summary>
        public const string IsCaseSensitiveName = "IsCaseSensitive";

        #endregion

        #region public exposed properties

        /// <summary>
        /// Gets or sets whether null is an allowed value for <see cref="SelectedResource"/>.
        /// </summary>
        public static readonly PropertySymbol AllowUndefinedValuesSymbol =
            ExposeFieldPropertySymbol<IONameControlModel>(AllowUndefinedValuesName, false,
                    (m => ((IONameControlModel)m)._allowUndefinedValues), (m, v) => ((IONameControlModel)m)._allowUndefinedValues = (bool)v);

        /// <summary>
        /// Gets whether this model is editable. In a runtime panel, a non-editable name control is a constant.
        /// </summary>
        public static readonly PropertySymbol IsEditableSymbol = ExposePropertySymbol<IONameControlModel>("IsEditable", true).WithOverridableMetadata();

        /// <summary>
        /// Gets or sets how multiple selections are allowed by the name control.
        /// </summary>
        public static readonly PropertySymbol MultipleSelectionModeSymbol =
            ExposeFieldPropertySymbol<IONameControlModel>(MultipleSelectionModeName,
                MultipleSelectionModes.SelectionOff, (m => ((IONameControlModel)m)._multipleSelectionMode),
                (m, v) => ((IONameControlModel)m)._multipleSelectionMode = (MultipleSelectionModes)v);

        /// <summary>
        /// Gets or sets whether the 'type' is displayed in the dropdown list.
        /// </summary>
        public static readonly PropertySymbol ShowTypeSymbol = ExposePropertySymbol<IONameControlModel>(ShowTypeName, false);

        /// <summary>
        /// Gets or sets whether the refresh item in the right-click menu is available.
        /// </summary>
        public static readonly PropertySymbol ShowUserRefreshSymbol =
            ExposePropertySymbol<IONameControlModel>(ShowUserRefreshName, false);

        /// <summary>
        /// Gets or sets whether the browse item in the right-click menu is available.
	    /// </summary>
        public static readonly PropertySymbol ShowUserBrowseSymbol = ExposePropertySymbol<IONameControlModel>(ShowUserBrowseName, false);

        /// <summary>
        /// Gets or sets whether the create new item in the right-click menu is available.
        /// </summary>
        public static readonly PropertySymbol ShowUserCreateResourceSymbol =
            ExposePropertySymbol<IONameControlModel>(ShowUserCreateResourceName, false);

        /// <summary>
        /// Gets or sets the resource that is selected in the dropdown list.
        /// </summary>
        public static readonly PropertySymbol SelectedResourceSymbol = ExposePropertySymbol<IONameControlModel>(SelectedResourceName, null);

        /// <summary>
        /// Gets the kind of the runtime control this model stands for.
        /// </summary>
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.IONameControl";

        /// <summary>
        /// Gets the instance data of this name control.
        /// </summary>
        public InstanceDataDictionary InstanceData { get; } = new InstanceDataDictionary();

        /// <summary>
        /// The accessors given here return an empty string and ignore writes. The instance UdrClass
        /// property reads the real value from DataType.
        /// </summary>
        private static readonly PropertySymbol _udrClassPropertySymbol =
            Element.ExposeStaticProperty<IONameControlModel>("UdrClass", owner => string.Empty, (owner, value) => { },
                PropertySerializers.NullSerializer, defaultValue: string.Empty);

        /// <summary>
        /// Gets the defining class name of a stock user-defined refnum type (argument 'universalResourceClass' in Create Refnum).
        /// </summary>
        public string UdrClass
        {
            // An empty string is returned when DataType carries no UDR class attribute.
            get
            {
                AttributeValue attributeValue;
                return RefnumAttributes.TryGetRefnumUdrClass(DataType, out attributeValue)
                    ? (string)attributeValue.Value
                    : string.Empty;
            }
        }

        /// <summary>
        /// The accessors given here return an empty string and ignore writes. The instance
        /// UdrNamespace property reads the real value from DataType.
        /// </summary>
        private static readonly PropertySymbol _udrNamespacePropertySymbol =
            Element.ExposeStaticProperty<IONameControlModel>("UdrNamespace", owner => string.Empty, (owner, value) => { },
                PropertySerializers.NullSerializer, defaultValue: string.Empty);

        /// <summary>
        /// Gets the name of the namespace containing the definition of a stock user-defined refnum type (argument 'universalResourceClassNamespace' in Create Refnum).
        /// </summary>
        public string UdrNamespace
        {
            // An empty string is returned when DataType carries no UDR namespace attribute.
            get
            {
                AttributeValue? attributeValue;
                return RefnumAttributes.TryGetRefnumUdrNamespace(DataType, out attributeValue)
                    ? (string)attributeValue.Value.Value
                    : string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the data type for this control.
        /// </summary>
        public static readonly PropertySymbol DataTypeSymbol = ExposeFieldPropertySymbol<IONameControlModel>(DataTypeName,
                NIType.Unset, (m => ((IONameControlModel)m)._dataType), (m, v) => ((IONameControlModel)m)._dataType = (NIType)v)
            .WithService(new IONameControlModelTypeProvider(), typeof(IONameControlModel));

        /// <summary>
        /// Gets and sets the read only state of the control.
        /// </summary>
        public static readonly PropertySymbol IsReadOnlySymbol =
            ExposeFieldPropertySymbol<IONameControlModel>(IsReadOnlyName, false,
                    (m => ((IONameControlModel)m)._isReadOnly), (m, v) => ((IONameControlModel)m)._isReadOnly = (bool)v);

        /// <summary>
        /// Gets and sets the case sensitive state of the control.
        /// </summary>
        public static readonly PropertySymbol IsCaseSensitiveSymbol = ExposePropertySymbol<IONameControlModel>("IsCaseSensitive", false);

        #endregion public exposed properties

        private sealed class IONameControlModelTypeProvider : IControlModelTypeProvider
        {
            public NIType GetControlType(UIModel controlModel)
            {
                // The cast assumes the provider is only used with IONameControlModel instances,
                // which is how DataTypeSymbol and QueryService register it.
                var model = (IONameControlModel)controlModel;
                return model.DataType;
            }
        }

        /// <inheritdoc />
        public override object DefaultValue(PropertySymbol identifier)
        {
            // These cases must stay in step with GetPropertyType and with the field defaults
            // declared on the property symbols.
            switch (identifier.Name)
            {
                case AllowUndefinedValuesName:
                case ShowTypeName:
                case ShowUserBrowseName:
                case ShowUserCreateResourceName:
                case ShowUserRefreshName:
                case IsReadOnlyName:
                case IsCaseSensitiveName:
                    return false;
                case "IsEditable":
                    return IsEditableSymbol.GetDefaultValue(this);
                case SelectedResourceName:
                    // The default depends on DataType: an empty string for tag controls and an
                    // empty TagRefnum otherwise. It must stay in step with GetPropertyType.
                    if (IsTag)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return new TagRefnum(string.Empty);
                    }
                case DataTypeName:
                    return NIType.Unset;
                case MultipleSelectionModeName:
                    return MultipleSelectionModes.SelectionOff;
                default:
                    return base.DefaultValue(identifier);
            }
        }

        /// <inheritdoc />
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            switch (identifier.Name)
            {
                case AllowUndefinedValuesName:
                case ShowTypeName:
                case ShowUserBrowseName:
                case ShowUserCreateResourceName:
                case ShowUserRefreshName:
                case IsReadOnlyName:
                case IsCaseSensitiveName:
                case "IsEditable":
                    return typeof(bool);
                case SelectedResourceName:
                    if (IsTag)
                    {
                        return typeof(string);
                    }
                    else
                    {
                        return typeof(TagRefnum);
                    }
                case DataTypeName:
                    return typeof(NIType);
                case MultipleSelectionModeName:
                    return typeof(MultipleSelectionModes);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        /// <inheritdoc />
        public override IEnumerable<KeyValuePair<PropertySymbol, object>> PropertiesForGenerate(
            ElementGenerationOptions options)
        {
            // The typed-control checksum leaves out DataType, so two name controls that differ
            // only in data type give the same checksum input. Every other property is passed
            // through unchanged.
            bool calculatingChecksum = options.QueryService<TypedControlDefinitionChecksumGenerationOptions>().FirstOrDefault() != null;

            if (calculatingChecksum)
            {
                return base.PropertiesForGenerate(options).
                    Where(kvp => kvp.Key != DataTypeSymbol);
            }
            else
            {
                return base.PropertiesForGenerate(options);
            }
        }

        /// <summary>
        /// Gets and sets the 'allow undefined values' state of the control.
        /// </summary>
        public bool AllowUndefinedValues
        {
            get => ImmediateValueOrDefault<bool>(AllowUndefinedValuesSymbol);
            set => SetOrReplaceImmediateValue(AllowUndefinedValuesSymbol, value);
        }

        /// <summary>
        /// Gets and sets whether this model is editable. In a runtime panel, a non-editable name control is a constant.
        /// </summary>
        public bool IsEditable
        {
            get => ImmediateValueOrDefault<bool>(IsEditableSymbol);
            set => SetOrReplaceImmediateValue(IsEditableSymbol, value);
        }

        /// <summary>
        /// Gets or sets how multiple selections are allowed by the name control.
        /// </summary>
        public MultipleSelectionModes MultipleSelectionMode
        {
            get => ImmediateValueOrDefault<MultipleSelectionModes>(MultipleSelectionModeSymbol);
            set => SetOrReplaceImmediateValue(MultipleSelectionModeSymbol, value);
        }

        /// <summary>
        /// Gets or sets whether the 'type' is displayed in the dropdown list.
        /// </summary>
        public bool ShowType
        {
            get => ImmediateValueOrDefault<bool>(ShowTypeSymbol);
            set => SetOrReplaceImmediateValue(ShowTypeSymbol, value);
        }

        /// <summary>
        /// Gets or sets whether the refresh item in the right-click menu is available.
        /// </summary>
        public bool ShowUserRefresh
        {
            get => ImmediateValueOrDefault<bool>(ShowUserRefreshSymbol);
            set => SetOrReplaceImmediateValue(ShowUserRefreshSymbol, value);
        }

        /// <summary>
        /// Gets or sets whether the browse item in the right-click menu is available.
	    /// </summary>
        public bool ShowUserBrowse
        {
            get => ImmediateValueOrDefault<bool>(ShowUserBrowseSymbol);
            set => SetOrReplaceImmediateValue(ShowUserBrowseSymbol, value);
        }

        /// <summary>
        /// Gets or sets whether the create new item in the right-click menu is available.
        /// </summary>
        public bool ShowUserCreateResource
        {
            get => ImmediateValueOrDefault<bool>(ShowUserCreateResourceSymbol);
            set => SetOrReplaceImmediateValue(ShowUserCreateResourceSymbol, value);
        }

        /// <summary>
        /// Gets or sets the resource that is selected in the dropdown list.
        /// </summary>
        public object SelectedResource
        {
            get => ImmediateValueOrDefault<object>(SelectedResourceSymbol);
            set => SetOrReplaceImmediateValue(SelectedResourceSymbol, value);
        }

        /// <summary>
        /// Occurs when the value of <see cref="DataType"/> is changed.
        /// </summary>
        public event TypeChangeEventHandler TypeChanged;

        /// <summary>
        /// Gets or sets the data type for this control. This corresponds
        /// to the item in the drop down box.
        /// </summary>
        public NIType DataType
        {
            get => ImmediateValueOrDefault<NIType>(DataTypeSymbol);
            set
            {
                // The old type is read before the store so TypeChanged reports both values.
                // SelectedResource's bound data type is updated before handlers run, so they see a
                // consistent property. Nothing compares old and new, so assigning the same type
                // still rebinds and raises the event.
                NIType oldType = DataType;
                SetOrReplaceImmediateValue(DataTypeSymbol, value);
                this.ToBindable().UpdateDataTypeOfProperty(SelectedResourceSymbol, value);
                OnTypeChanged(oldType, value);
            }
        }

        /// <summary>
        /// Gets and sets the read only state of the control.
        /// </summary>
        public bool IsReadOnly
        {
            get => ImmediateValueOrDefault<bool>(IsReadOnlySymbol);
            set => SetOrReplaceImmediateValue(IsReadOnlySymbol, value);
        }

        /// <summary>
        /// Gets and sets the case sensitive state of the control.
        /// </summary>
        public bool IsCaseSensitive
        {
            get => ImmediateValueOrDefault<bool>(IsCaseSensitiveSymbol);
            set => SetOrReplaceImmediateValue(IsCaseSensitiveSymbol, value);
        }
        
        /// <inheritdoc />
        public override XName XmlElementName => XName.Get("IONameControl", "http://www.ni.com/Controls.LabVIEW.Design");

        /// <summary>
        /// Creates a new IONameControlModel instance.
        /// </summary>
        /// <param name="info">The creation info to initialize from</param>
        /// <returns>The created model</returns>
        [XmlParserFactoryMethod("IONameControl", "http://www.ni.com/Controls.LabVIEW.Design")]
        public static IONameControlModel Create(IElementCreateInfo info)
        {
            var model = new IONameControlModel();
            model.Initialize(info);
            return model;
        }

        /// <summary>
        /// Set the type on this control based on the provided data type.
        /// </summary>
        /// <param name="dataType">Data type to set on control.</param>
        /// <param name="symbol">symbol on which to set the data type</param>
        public void SetOwnedDataType(NIType dataType, PropertySymbol symbol)
        {
            // The symbol is ignored because DataType is the only owned type.
            this.DataType = dataType;
        }

        /// <summary>
        /// Gets the owned data type corresponding to this property symbol.
        /// </summary>
        /// <param name="symbol">property symbol whose associated owned type is returned</param>
        /// <returns>The data type</returns>
        public NIType GetOwnedDataType(PropertySymbol symbol)
        {
            return DataType;
        }

        /// <summary>
        /// Gets or sets the representation type for the control.
        /// </summary>
        /// <seealso cref="IDataTypeReferenceOwner.RepresentationType" />
        public NIType RepresentationType
        {
            get { return DataType; }
            set { DataType = value; }
        }

        #region IAdaptToType Members

        /// <summary>
        /// Creates a <see cref="PropertyTypeModerator"/> for this control.
        /// </summary>
        /// <seealso cref="IAdaptToType.CreateModerator"/>
        public PropertyTypeModerator CreateModerator()
        {
            return new IONameControlPropertyTypeModerator(this);
        }

        #endregion

        #region Model Behavior
        /// <summary>
        /// Creates an instance of <see cref="IONameControlModel"/>.
        /// </summary>
        public IONameControlModel()
        {
            // The weak event manager subscribes without the dictionary holding a strong reference
            // back to this model.
            CollectionChangedEventManager.AddHandler(InstanceData, InstanceData_CollectionChanged);
        }

        private void InstanceData_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.SynchronizeInstanceDataDictionaryChangesIfNecessary(e);
        }

        /// <inheritdoc />
        protected override void Initialize(IElementCreateInfo info)
        {
            base.Initialize(info);

            if (info.ForParse)
            {
                // Work that needs Definition is deferred until parsing finishes. The dependency
                // setup is then deferred again until the source file's background load completes.
                info.FixupRegistrar.RegisterParseCompleteFixup(this, (e, s) => OnParseComplete());
            }
        }

        private void OnParseComplete()
        {
            Log.AssertIsNotNull(4038394616, Definition, "not attached to definition");
            Definition.AddSourceFileBackgroundLoadCompleteCallback(OnLoadComplete);
        }

        /// <summary>
        /// Called after the XML is loaded and the opening transaction group generation is complete
        /// </summary>
        private void OnLoadComplete()
        {
            // We bind the instance data dictionary from the instance properties.
            NameControlProviderHelper.BindToType(InstanceData, DataType, this);

            // Doing initial update of the dependency in a transaction.
            if (IsEditable)
            {
                // Only editable controls get the initial dependency. A constant name control never
                // shows a chain dependency.
                TransactedUpdateDependency();
            }
        }

        /// <summary>
        /// Occurs when <see cref="DataType"/> is changed.
        /// </summary>
        /// <param name="oldType">The type of object before the change.</param>
        /// <param name="newType">The type of object after the change.</param>
        protected virtual void OnTypeChanged(NIType oldType, NIType newType)
        {
            TypeChanged?.Invoke(this, new TypeChangeEventArgs(oldType, newType));

            NameControlProviderHelper.BindToType(InstanceData, newType, this);
            // The InstanceData binding is not persisted. This enlistment replays BindToType with
            // the type being restored on undo and redo, so InstanceData follows DataType across
            // the transaction history.
            TransactionRecruiter.EnlistNonPersistedElementChange(this, DataTypeName, oldType, newType,
                (t, reason) =>
                {
                    NameControlProviderHelper.BindToType(InstanceData, t, this);
                },
                FlagsObject<TransactionHints>.None);
        }

        /// <inheritdoc />
        public override QueryResult<T> QueryService<T>()
        {
            if (typeof(T) == typeof(IControlModelTypeProvider))
            {
                // The provider holds no state, so a new instance is returned on each query.
                return new QueryResult<T>(new IONameControlModelTypeProvider() as T);
            }

            return base.QueryService<T>();
        }

        /// <inheritdoc />
        public override string SpecificKind
        {
            get
            {
                // With base kind "K", namespace "N" and class "C" this gives "K.N.C". Without UDR
                // attributes both parts are empty, giving "K..".
                return string.Format(
                    CultureInfo.InvariantCulture, 
                    "{0}.{1}.{2}", 
                    base.SpecificKind, 
                    this.UdrNamespace, 
                    this.UdrClass);
            }
        }
        
        /// <inheritdoc />
        public override string DomainName => StockTypeAssets.GetDomainName(DataType, Host, base.DomainName);

        /// <summary>
        /// Add or update an entry to the instance data of this name control model with the specified key.
        /// </summary>
        /// <param name="key">string that represents the key</param>
        /// <param name="value">value to be set on the instance data</param>
        public void AddInstanceDataEntryModel(string key, object value)
        {
            // Check if the entry already exists in the components collection
            InstanceDataEntryModel instanceDataEntry = Components.OfType<InstanceDataEntryModel>().FirstOrDefault(
                    comp =>
                    {
                        return comp.Key == key;
                    });

            // The key is matched against existing entries first, so each key appears at most once
            // among the InstanceDataEntryModel components. Adding an existing key overwrites its
            // value.
            if (instanceDataEntry != null)
            {
                instanceDataEntry.Value = value;
            }
            else
            {
                // Create an entry in the InstanceData
                instanceDataEntry = InstanceDataEntryModel.Create(ElementCreateInfo.ForNew);
                instanceDataEntry.Key = key;
                instanceDataEntry.Value = value;

                AddComponent(instanceDataEntry);
            }               

            // Any change to instance data can change the derived DataType, so it is recomputed
            // from the current default value.
            UpdateDataTypeFromProvider();
        }

        /// <summary>
        /// Remove the InstanceDataEntry with the specified key.
        /// </summary>
        /// <param name="key">string that represents the key of InstanceDataEntry to be removed</param>
        public void RemoveInstanceDataEntryModel(string key)
        {
            InstanceDataEntryModel instanceDataEntry = Components.OfType<InstanceDataEntryModel>().FirstOrDefault(
                    comp =>
                    {
                        return comp.Key == key;
                    });

            // Removing a key that is not present does nothing and leaves DataType as it is.
            if (instanceDataEntry != null)
            {
                this.RemoveComponent(instanceDataEntry);
                UpdateDataTypeFromProvider();
            }
        }
        #endregion

        #region Helper Methods and Properties

        /// <summary>
        /// Gets and sets the 'read only' state of the control.
        /// </summary>
        public Directionality Directionality
            {
            // Indicator maps to IsReadOnly true and Control to false. Setting any other
            // Directionality value clears IsReadOnly.
            get => IsReadOnly ? Directionality.Indicator : Directionality.Control;
            set => IsReadOnly = value == Directionality.Indicator;
        }

        /// <summary>
        /// Gets whether this control is a tag control
        /// (as opposed to a tag reference control).
        /// </summary>
        public bool IsTag
        {
            get => RefnumAttributes.IsTag(DataType);
        }

        /// <inheritdoc />
        Element INameElement.Element => this;

        /// <summary>
        /// Access the selected Text of IONameControl from the <see cref="SelectedResource"/>.
        /// </summary>
        private string SelectedResourceText
        {
            get
            {
                // Returns null when SelectedResource is neither a TagRefnum nor a string.
                return SelectedResource is TagRefnum ? ((TagRefnum)SelectedResource).Value : SelectedResource as string;
            }
            set
            {
                // Nothing is written when the text is unchanged. Otherwise the text is stored as a
                // plain string for tag controls and wrapped in a TagRefnum for all others.
                if (SelectedResourceText != value)
                {
                    if (IsTag)
                    {
                        SelectedResource = value;
                    }
                    else
                    {
                        SelectedResource = new TagRefnum(value);
                    }
                }
            }
        }

        #region Diagram Methods

        /// <inheritdoc />
        protected override IDocumentation CreateDocumentation() => new Documentation(base.CreateDocumentation())
        {
            Name = this.ControlBaseName()
        };

        /// <inheritdoc />
        protected override IList<IDiagramEvent> SetupDiagramEvents()
        {
            IList<IDiagramEvent> events = base.SetupDiagramEvents();
            // A value-changed diagram event is added on top of the events from the base control.
            events.Add(new ValueChangedDiagramEvent(this));

            return events;
        }

        #endregion

        private IEnumerable<NameControlResourceDependency> ResourceDependencies
        {
            get => Dependencies.OfType<NameControlResourceDependency>(this);
            set
            {
                // All name control resource dependencies of this model are removed first.
                // Assigning null leaves none.
                Dependencies.RemoveOfType<NameControlResourceDependency>(this);
                if (value != null)
                {
                    Dependencies.AddRange(this, value);
                }
            }
        }

        private IEnumerable<QualifiedName> ResourceTargets
        {
            get => ResourceDependencies.Select(d => d.Target);
            set
            {
                // Each existing dependency is retargeted in place by position. Surplus
                // dependencies or targets are ignored, which is why UpdateDependencyCore rebuilds
                // the set whenever the counts differ.
                foreach (var dependencyTarget in ResourceDependencies.Zip(value))
                {
                    dependencyTarget.Key.Target = dependencyTarget.Value;
                }
            }
        }

        void INameElement.OnResourceChanged(Envoy envoy, ExportsChangedData data)
        {
            INameControlResourceDependencyProvider dependencyProvider = this.FindNameControlResourceDependencyProvider();
            if (dependencyProvider == null)
            {
                return;
            }

            // The text is rebuilt only when at least one target exists and none is empty. A
            // partial or missing resolution leaves both DataType and the default value untouched.
            if (ResourceTargets.AllAndNotEmpty(t => !t.IsEmpty))
            {
                string text = dependencyProvider.GetTextFromResourceTargets(ResourceTargets);
                UpdateDataTypeFromProvider(text);

                IDefaultValueProvider defaultValueProvider = this.GetDefaultValueProvider();
                // The default value must match the SelectedResource property type: a plain string
                // for tag controls and a TagRefnum otherwise.
                object value = IsTag ? text : new TagRefnum(text);
                defaultValueProvider.DefaultValue = value;
            }
        }

        private void UpdateDataTypeFromProvider()
        {
            string text = GetDefaultValueAsString();
            UpdateDataTypeFromProvider(text);
        }

        private void UpdateDataTypeFromProvider(string text)
        {
            // With this toggle off, adding or removing instance data entries and resource changes
            // never alter DataType.
            if (!FeatureToggles.ControlsDesignFeatureToggles.IsNameControlModelDependencyCreationEnabled)
            {
                return;
            }

            INameControlResourceDependencyProvider dependencyProvider = this.FindNameControlResourceDependencyProvider();
            if (dependencyProvider != null)
            {
                NIType dataType = dependencyProvider.GetResourceDataType(text, ResourceDependencies);
                // An unset result from the provider falls back to the current DataType, so the
                // instance data adaptation always starts from a set type when one exists.
                if (dataType.IsUnset())
                {
                    dataType = DataType;
                }

                NIType adaptedType = dependencyProvider.AdaptTypeFromInstanceData(dataType, InstanceData);

                // This assignment always goes through the DataType setter. It rebinds InstanceData
                // and raises TypeChanged even when the derived type equals the current one.
                DataType = adaptedType;
            }
        }

        /// <inheritdoc />
        protected override void OnOwnerChangedFromNewTransaction(Element oldOwner)
        {
            base.OnOwnerChangedFromNewTransaction(oldOwner);

            // A new owner can change the host-provided data, so InstanceData is bound again to the
            // current type.
            NameControlProviderHelper.BindToType(InstanceData, DataType, this);
        }

        DefaultValueObserver _defaultValueObserver;

        private void StopDefaultValueObserver()
        {
            // This only runs in the default state. During transactions or unparenting the observer
            // is left exactly as it is.
            if (State != ElementState.Default)
            {
                // Bail during transactions or unparenting, since the logic below
                // depends on the name control being in a proper state.
                return;
            }

            // Note:
            //      We can call 'StopDefaultValueObserver' more than once in some cases,
            //      where we want to make sure it's been stopped.
            //      Since it can be stopped at this point, we need to be careful below.
            if (_defaultValueObserver != null)
            {
                // An observer that is still attached to the current provider is only paused and is
                // reused later. One whose provider has changed, or whose model is gone, is
                // dropped, so no observer is left behind after the provider disappears.
                if(_defaultValueObserver.IsAttached())
                {
                    // This pauses all notifications from changing 'DefaultValue' and 'DefaultElementValue'.
                    _defaultValueObserver.PauseUpdates();
                }
                else
                {
                    // Our logic in other places depends on 
                    // no defaultValueObserver existing when the optional channel is removed.
                    _defaultValueObserver.Detach();
                    _defaultValueObserver = null;
                }
            }
        }

        private void TryToStartDefaultValueObserver()
        {
            if (State != ElementState.Default)
            {
                // (See the note in 'StopDefaultValueObserver' for information on this logic.)
                return;
            }

            //  If 'PauseUpdates' occurred, then it did not actually guarantee that the same
            //  'DefaultValueProvider' hadn't been replaced with something that we didn't handle
            //  correctly. So, do a double check here.
            if(_defaultValueObserver == null || !_defaultValueObserver.IsAttached())
            {
                IDefaultValueProvider defaultValueProvider = this.GetDefaultValueProvider();
                if(State == ElementState.Default && defaultValueProvider != null)
                {
                    _defaultValueObserver = new DefaultValueObserver(this, defaultValueProvider);
                    defaultValueProvider.RegisterForDefaultValueChanges(_defaultValueObserver);
                }
                else if(defaultValueProvider == null && TransactionManager != null)
                {
                    _defaultValueObserver = new DefaultValueObserver(this, null);
                    this.AddObserver(_defaultValueObserver);
                }
            }
            else
            {
                _defaultValueObserver.UnpauseUpdates();
            }
        }

        private void TransactedUpdateDependency()
        {
            if(State == ElementState.Default
            && FeatureToggles.ControlsDesignFeatureToggles.IsNameControlModelDependencyCreationEnabled)
            {
                // The dependency update always runs in its own top-level user-change transaction,
                // and only when the model is in the default state and the feature toggle is on.
                TransactionManager.TransactTopLevel(
                    "update dependency",
                    TransactionPurpose.UserChange,
                    UpdateDependency);
            }
        }

        private void UpdateDependency()
        {
            if (!IsEditable)
            {
                return; // A constant name control should not display a chain dependency.
            }

            // The observer is paused first so that DefaultValue notifications raised while the
            // dependencies are rewritten do not schedule another top-level transaction. It is
            // restarted afterwards, and if the default value provider has been replaced in the
            // meantime, a new observer is attached instead.
            StopDefaultValueObserver();
            UpdateDependencyCore();
            TryToStartDefaultValueObserver();
        }

        private void UpdateDependencyCore()
        {
            // Dependencies are only created for a model that is rooted.
            if (!Rooted)
            {
                return;
            }

            var text = GetDefaultValueAsString();
            // An empty or missing default value returns early and keeps whatever dependencies
            // already exist rather than clearing them.
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            var dependencyProvider = this.FindNameControlResourceDependencyProvider();
            if (dependencyProvider == null)
            {
                return;
            }

            List<QualifiedName> resourceTargets = dependencyProvider.GetResourceTargetsFromText(text, InstanceData).ToList();
            // The targets are compared in order. If they already match, the dependencies are left
            // as they are, so an unchanged default value rewrites nothing.
            if (!ResourceTargets.SequenceEqual(resourceTargets))
            {
                // Zip in the ResourceTargets setter pairs dependencies with targets by position
                // and drops any surplus on either side. So when the counts differ, a fresh set of
                // dependencies is built first, one per target, and the targets are then assigned
                // in order.
                if (ResourceDependencies == null || ResourceTargets.Count() != resourceTargets.Count)
                {
                    ResourceDependencies = resourceTargets.Select(_ => dependencyProvider.CreateResourceDependency(this));
                }

                ResourceTargets = resourceTargets;
            }
        }

        private string GetDefaultValueAsString()
        {
            object o = this.GetDefaultValueProvider()?.DefaultValue;
            string text = o as string;
            // A non-empty string default wins. A TagRefnum yields its Value, and any other value,
            // or no provider at all, gives null.
            if (string.IsNullOrEmpty(text) && o is TagRefnum)
            {
                text = ((TagRefnum)o).Value;
            }
            return text;
        }
        #endregion Helper Methods and Properties

        /// <summary>
        /// Handles notifications of default value changes to keep the resource dependencies of the name control up to date.
        /// </summary>
        private sealed class DefaultValueObserver : IModelObserver
        {
            IONameControlModel _model;

            IDefaultValueProvider _attachedTo;

            // No need to call the expensive 'UpdateDependency()' when we don't need to.
            bool _shouldUpdate = true;

            public DefaultValueObserver(IONameControlModel model, IDefaultValueProvider attachedTo)
            {
                this._model = model;
                this._attachedTo = attachedTo;
            }

            void IModelObserver.ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
            {
                // Only DefaultValue and DefaultElementValue changes trigger the expensive
                // dependency update, and only while the observer is unpaused and the model still
                // has a transaction manager. The return keeps the same notification from also
                // reaching the reattach logic below.
                if (_shouldUpdate && _model != null && _model.TransactionManager != null)
                {
                    if (propertyName == "DefaultValue" ||
                        propertyName == "DefaultElementValue")
                    {
                        _model.TransactionManager.TransactTopLevel(
                            "Updating the dependencies for the default value",
                            TransactionPurpose.UserChange,
                            UpdateModelDependency);
                        return;
                    }
                }

                // SelectedResource or Owner changes can mean the default value provider has
                // appeared or been swapped. The observer stops watching the model and goes through
                // the stop and start cycle again to reattach to whatever provider is current.
                if (propertyName == IONameControlModel.SelectedResourceName ||
                    propertyName == "Owner")
                {
                    if (_model != null)
                    {
                        if (propertyName == IONameControlModel.SelectedResourceName)
                        {
                            // Stop observing the model itself for these changes.
                            _model.RemoveObserver(this);
                        }
                        IONameControlModel model = _model;
                        model.StopDefaultValueObserver();
                        model.TryToStartDefaultValueObserver();
                    }
                }
            }

            private void UpdateModelDependency()
            {
                if (_model != null)
                {
                    _model.UpdateDependency();
                }
            }

            void IModelObserver.ComponentAdded(Element owner, Element newComponent, int insertedAtIndex, TransactionItem transactionItem)
            {
            }

            void IModelObserver.ComponentRemoved(Element owner, Element oldComponent, TransactionItem transactionItem)
            {
            }

            bool IModelObserver.ModelDetached(Element modelElement)
            {
                // Clearing the model turns every later notification and UpdateModelDependency call
                // into a no-op.
                _model = null;
                return true;
            }

            public void Detach()
            {
                _model = null;
            }

            public bool IsAttached()
            {
                // The observer counts as attached only while its model is alive and in the default
                // state, and the model's current default value provider is the very one it
                // registered with. An observer created without a provider is therefore never
                // attached.
                return _model != null
                    && _model.State == ElementState.Default
                    && _attachedTo != null
                    && _model.GetDefaultValueProvider() == _attachedTo;
            }

            public void PauseUpdates()
            {
                _shouldUpdate = false;
            }

            public void UnpauseUpdates()
            {
                _shouldUpdate = true;
            }
        }

        #region IONameControlXamlGenerationHelper Class
        /// <summary>
        /// IONameControlXamlGenerationHelper is an implementation of the VisualModelXamlGenerationHelper to
        /// provide IONameControlXaml with control specific overrides.
        /// </summary>
        protected new class IONameControlXamlGenerationHelper : PanelControlXamlGenerationHelper
        {
            /// <summary>
            /// The single shared instance of the IONameControlXamlGenerationHelper class used for
            /// generating xaml.
            /// </summary>
            public static readonly IONameControlXamlGenerationHelper Singleton = new IONameControlXamlGenerationHelper();

            /// <summary>
            /// Creates an instance of <see cref="IONameControlXamlGenerationHelper"/>.
            /// </summary>
            public IONameControlXamlGenerationHelper()
            {
            }

            /// <inheritdoc />
            public override Type ControlType => typeof(IONameControl);

            /// <summary>
            /// Gets a value indicating whether the control represented by the source element has any associated skins.
            /// </summary>
            public override bool HasSkins => false;

            /// <inheritdoc />
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                switch (propertyName.Name)
                {
                    // These properties use the default attribute naming. All others are resolved
                    // by the base helper.
                    case IONameControlModel.AllowUndefinedValuesName:
                    case IONameControlModel.ShowTypeName:
                    case IONameControlModel.ShowUserBrowseName:
                    case IONameControlModel.ShowUserCreateResourceName:
                    case IONameControlModel.ShowUserRefreshName:
                    case IONameControlModel.MultipleSelectionModeName:
                    case IONameControlModel.SelectedResourceName:
                    case IONameControlModel.IsReadOnlyName:
                    case IONameControlModel.IsCaseSensitiveName:
                        return DefaultAttributeName(propertyName);
                    default:
                        break;
                }

                return base.AttributeName(model, propertyName);
            }

            /// <inheritdoc />
            // add some additional information to the xaml for the control which is not related to skins
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement,
                XamlGenerationContext context)
            {
                base.GenerateAdditionalData(model, uiElement, context);

                IONameControlModel nameControl = (IONameControlModel)model;

                // A constant is always emitted as read-only and allowing undefined values, with
                // the UDR class as both its text and its selected resource.
                if (!nameControl.IsEditable)
                {
                    // A constant name control displays the UDR class as its text.

                    uiElement.AttributePropertyValues.Add(AttributeName(model, IONameControlModel.AllowUndefinedValuesSymbol), true);
                    uiElement.AttributePropertyValues.Add(AttributeName(model, IONameControlModel.IsReadOnlySymbol), true);

                    uiElement.AttributePropertyValues.Add(new NameWithNamespace("SelectedText", string.Empty), nameControl.UdrClass);
                    uiElement.AttributePropertyValues.Add(AttributeName(model, IONameControlModel.SelectedResourceSymbol), nameControl.UdrClass);
                }

                var instanceDataXaml = GetOrCreateInstanceDataDictionaryXaml(uiElement);

                var instanceData = nameControl.InstanceData;

                // These attributes are placed in the namespace of the InstanceDataDictionary
                // element's own type.
                var namespaceForAttributes = new NameWithNamespace("ProviderIdentifier", instanceDataXaml.ParsedType.Namespace);
                instanceDataXaml.AttributePropertyValues.Add(namespaceForAttributes, instanceData.ProviderIdentifier);

                namespaceForAttributes = new NameWithNamespace("UdrClass", instanceDataXaml.ParsedType.Namespace);
                instanceDataXaml.AttributePropertyValues.Add(namespaceForAttributes, instanceData.UdrClass);

                namespaceForAttributes = new NameWithNamespace("UdrNamespace", instanceDataXaml.ParsedType.Namespace);
                instanceDataXaml.AttributePropertyValues.Add(namespaceForAttributes, instanceData.UdrNamespace);

                if (model.Components.OfType<InstanceDataEntryModel>().Any())
                {
                    foreach (var individualInstanceDataEntryModel in model.Components.OfType<InstanceDataEntryModel>())
                    {
                        TypelessXamlElement instanceDataEntryXaml;
                        // A null value is emitted as x:Null. Any other value becomes an element of
                        // its runtime type whose content is the value's ToString text. Either way
                        // the entry key goes into x:Key.
                        if (individualInstanceDataEntryModel.Value != null)
                        {
                            instanceDataEntryXaml =
                                CreateTypelessElementForType(individualInstanceDataEntryModel.Value.GetType());
                            instanceDataEntryXaml.ContentObjects.Add(individualInstanceDataEntryModel.Value.ToString());
                        }
                        else
                        {
                            instanceDataEntryXaml =
                                new TypelessXamlElement(new NameWithNamespace("Null",
                                        "http://schemas.microsoft.com/winfx/2006/xaml"));
                        }

                        instanceDataEntryXaml.AttributePropertyValues.Add(new NameWithNamespace("Key",
                                "http://schemas.microsoft.com/winfx/2006/xaml"),
                            individualInstanceDataEntryModel.Key);

                        // This adds it to the XAML for the Attribute
                        instanceDataXaml.ContentObjects.Add(instanceDataEntryXaml);
                    }
                }
            }

            /// <inheritdoc />
            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol,
                PropertyExpression propertyValue,
                TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // For constants these three properties come only from GenerateAdditionalData, so
                // their ordinary visit is skipped entirely.
                if(!(model as IONameControlModel).IsEditable)
                {
                    // For constant name controls, we don't care about any of these properties.
                    if (propertySymbol.Name == IONameControlModel.IsReadOnlyName || 
                        propertySymbol.Name == IONameControlModel.SelectedResourceName ||
                        propertySymbol.Name == IONameControlModel.AllowUndefinedValuesName)
                    {
                        return;
                    }
                }

                base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);

                // Once the SelectedResource binding has been generated, a refnum-to-string
                // converter may need to be attached to it.
                if (propertySymbol.Name == IONameControlModel.SelectedResourceName)
                {
                    TryAddConverterToBindingExpression(model, uiElement, context);
                }
            }

            private static TypelessXamlElement GetOrCreateInstanceDataDictionaryXaml(
                    TypelessXamlElement uiElement)
            {
                object value;
                // We need something to act as our parent for the individual InstanceDataEntry models.
                var instanceDataName = new NameWithNamespace("InstanceData", uiElement.ParsedType.Namespace);
                // All InstanceData entries share a single InstanceData child element, created the
                // first time it is needed.
                if (!uiElement.ElementPropertyValues.TryGetValue(instanceDataName, out value))
                {
                    value = CreateTypelessElementForType(typeof(InstanceDataDictionary));
                    uiElement.ElementPropertyValues.Add(instanceDataName, value);
                }

                return (TypelessXamlElement)value;
            }

            /// <inheritdoc />
            public override void OnAddingToDataTemplate(UIModel model, TypelessXamlElement xaml,
                XamlGenerationContext context)
            {
                base.OnAddingToDataTemplate(model, xaml, context);

                var nameControl = model as IONameControlModel;

                if (!nameControl.IsEditable)
                {
                    // Outside of designer layout, a constant name control always
                    // shows its UDR class as the selected resource.
                    if (xaml.AttributePropertyValues.ContainsKey(
                            DefaultAttributeName(IONameControlModel.SelectedResourceSymbol))
                        && context.Hints != XamlGeneratingHints.DesignerTimeLayout)
                    {
                        // First, remove whatever value we have in the selected type...
                        xaml.AttributePropertyValues.Remove(AttributeName(model, IONameControlModel.SelectedResourceSymbol));

                        // ...and then replace it with the UDR class.
                        xaml.AttributePropertyValues.Add(
                            AttributeName(model, IONameControlModel.SelectedResourceSymbol),
                            nameControl.UdrClass);
                    }
                    return;
                }

                // Editable controls in a data template need the same converter on their
                // SelectedResource binding.
                TryAddConverterToBindingExpression(model, xaml, context);
            }

            private void TryAddConverterToBindingExpression(UIModel model, TypelessXamlElement xaml,
                XamlGenerationContext context)
            {
                // The binding markup extension should already be generated for the selected resource.
                MarkupExtension resourceTwoWayBinding =
                    xaml.AttributePropertyValues[AttributeName(model, IONameControlModel.SelectedResourceSymbol)]
                        as MarkupExtension;

                // The converter is only attached when the attribute is a binding and the data type
                // is a tag refnum, since only then does the bound value need converting to text.
                if (resourceTwoWayBinding != null && RefnumAttributes.IsTagRefnum(((IONameControlModel)model).DataType))
                {
                    // Add the converter as a static resource.
                    string converterResourceKey = context.ResourceHelper.AddKeyedResource(
                        typeof(Controls.Converters.RefnumToStringConverter));

                    // Manually adding a converter into a two-way binding.
                    MarkupExtension converterStaticResource = new MarkupExtension
                    {
                        Name = new NameWithNamespace("StaticResource",
                            "http://schemas.microsoft.com/winfx/2006/xaml/presentation")
                    };
                    // The resource key is added as a property with no value, so the extension has
                    // the form {StaticResource key}.
                    converterStaticResource.Properties.Add(new NameWithNamespace(converterResourceKey, string.Empty), null);

                    // Assigning through the indexer replaces any Converter already on the binding.
                    resourceTwoWayBinding.Properties[(NameWithNamespace)"Converter"] = converterStaticResource;
                }
            }
        }

        #endregion IONameControlXamlGenerationHelper
    
        #region Priviate Members

        /// <inheritdoc />
        public override XamlGenerationHelper XamlGenerationHelper => IONameControlXamlGenerationHelper.Singleton;

        #region StockArt

        /// <inheritdoc />
        public override IEnumerable<PartInformation> ControlDesignParts => new[]
        {
            new PartInformation(CommonRenderProperties.BackgroundImageProperty, LocalizedStrings.CommonRenderProperties_BackgroundImageName),
            new PartInformation(CommonRenderProperties.ContentPlaceholderImageProperty, LocalizedStrings.CommonRenderProperties_ContentPlaceholderImageName,
                                            PartBehaviors.Cosmetic | PartBehaviors.ArtOnly),
            new PartInformation(IONameRenderProperties.DefaultGlyphImageProperty, LocalizedStrings.IONameRenderProperties_DefaultGlyphImage, PartBehaviors.Cosmetic),
            new PartInformation(IONameRenderProperties.TextBoxBackgroundImageProperty, LocalizedStrings.IONameRenderProperties_TextBoxBackgroundImageName),
            new PartInformation(IONameRenderProperties.DropDownButtonBackgroundImageProperty, LocalizedStrings.IONameRenderProperties_DropDownButtonBackgroundImageName),
            new PartInformation(IONameRenderProperties.DropDownButtonImageProperty, LocalizedStrings.IONameRenderProperties_DropDownButtonImageName),
            new PartInformation(LVSelectorRenderProperties.DropDownPopupBackgroundImageProperty, LocalizedStrings.LVSelectorRenderProperties_DropDownPopupBackgroundImageName),
        };
        #endregion StockArt

        #endregion
    }
}
