/*
 * Source model for the tree control. It declares property symbols with their defaults and
 * HTML/JSON generator services, wraps them in typed properties and exposes behaviors through
 * QueryService. Changing DataSourceType is the central state change: the setter stores the type,
 * retypes the bound DataSource, rebuilds the columns and then raises TypeChanged, while
 * RepresentationType and the owned-data-type methods all route through that setter. Columns are
 * owned child models that neither generator emits individually. The nested TreeXamlGenerator
 * writes the desktop XAML, including child-element lists for the string and number collections and
 * runtime type descriptors.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;
using NationalInstruments.Controls.DataTypes;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.FuseControlsImplementation;
using NationalInstruments.FuseControlsImplementation.XamlGeneration;
using NationalInstruments.FuseControlsImplementation.XamlGeneration.CommonXml;
using NationalInstruments.PanelRuntime;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using SMVisibility = NationalInstruments.Core.SMVisibility;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Represents a model for an tree control.
    /// </summary>
    public partial class TreeControlModel : PanelControlModel, IAdaptToType, IDataTypeReferenceOwner,
        IProvidePropertyBindingBehavior, IConfigurationPaneControl, IHtmlGeneratorProvider
    {
        /// <summary>
        /// Used both as the XML element name and in the parser factory attribute on Create, so the
        /// two must stay identical for saved files to load.
        /// </summary>
        private const string TreeControlName = "TreeControl";

        /// <summary>
        /// Gets or sets a value indicating whether the user can select items in the control.
        /// </summary>
        public static readonly PropertySymbol AllowSelectionSymbol = ExposePropertySymbol<TreeControlModel>("AllowSelection", false)
            .WithService(new JsonPropertyGenerator("allowSelection", JsonPropertySerializers.BooleanSerializer));

        /// <summary>
        /// Gets or sets the selection mode of the tree.
        /// </summary>
        public static readonly PropertySymbol SelectionModeSymbol = ExposePropertySymbol<TreeControlModel>("SelectionMode", SMTreeSelectionMode.One);

        /// <summary>
        /// Gets or sets a value indicating if the column headers are visible on the table.
        /// </summary>
        public static readonly PropertySymbol ColumnHeaderVisibilitySymbol = ExposePropertySymbol<TreeControlModel>(
            "ColumnHeaderVisibility", SMVisibility.Visible)
            .WithService(new HtmlPropertyGenerator("column-header-visible", HtmlPropertySerializers.VisibilitySerializer))
            .WithService(new JsonPropertyGenerator("columnHeaderVisible", JsonPropertySerializers.VisibilitySerializer));

        /// <summary>
        /// Gets or sets the data source bound to the tree model.
        /// </summary>
        public static readonly PropertySymbol DataSourceSymbol = ExposePropertySymbol<TreeControlModel>("DataSource", null)
            .WithService(new BindsToUnmanagedMark()); // The data source to be displayed in the ui rows

        /// <summary>
        /// The data source type.
        /// </summary>
        public static readonly PropertySymbol DataSourceTypeSymbol = ExposePropertySymbol<TreeControlModel>("DataSourceType", default(NIType))
            .WithService(new HtmlPropertyGenerator("ni-type", HtmlPropertySerializers.DataTypeSerializer))
            .WithService(new JsonPropertyGenerator("niType", JsonPropertySerializers.DataTypeSerializer));

        /// <summary>
        /// The set of expanded paths.
        /// </summary>
        public static readonly PropertySymbol FoldingSymbol = ExposeStaticProperty<TreeControlModel>(
            "Folding",
            obj => obj.Folding,
            (obj, value) => { obj.Folding = (IEnumerable<string>)value; },
            StringEnumerablePropertyExpressionSerializer.Instance,
            Enumerable.Empty<string>(),
            PropertySymbolAttributes.NoTracking);

        /// <summary>
        /// Gets or sets the list of the node fully qualified paths that are selected in the tree model.
        /// </summary>
        public static readonly PropertySymbol SelectionSymbol = ExposeStaticProperty<TreeControlModel>(
            "Selection",
            obj => obj.Selection,
            (obj, value) => { obj.Selection = (IEnumerable<string>)value; },
            StringEnumerablePropertyExpressionSerializer.Instance,
            Enumerable.Empty<string>(),
            PropertySymbolAttributes.NoTracking).WithService(new JsonPropertyGenerator("selection", JsonPropertySerializers.StringEnumerableSerializer));

        /// <summary>
        /// Raises the inherited minimum size for this type only, to 125 wide and 100 high.
        /// </summary>
        static TreeControlModel()
        {
            VisualModel.MinWidthSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(125.0F), typeof(TreeControlModel));
            VisualModel.MinHeightSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(100.0F), typeof(TreeControlModel));
        }
        /// <summary>
        /// Constructor
        /// </summary>
        protected TreeControlModel()
        {
            // Created in the constructor, so Columns is never null; the collection is bound to
            // this model as its owner.
            Columns = new OwnerComponentSubsetCollection<TabularControlColumnModel>(this);
        }

        /// <inheritdoc />
        public override XName XmlElementName => XName.Get(TreeControlName, "http://www.ni.com/Controls.LabVIEW.Design");

        /// <summary>
        /// Returns a new instance of a TreeControlModel.
        /// </summary>
        /// <param name="info">Information describing the element being created.</param>
        /// <returns>A new instance of a TreeControlModel.</returns>
        [XmlParserFactoryMethod(TreeControlName, "http://www.ni.com/Controls.LabVIEW.Design")]
        public static TreeControlModel Create(IElementCreateInfo info)
        {
            // Parser entry point: the instance is constructed first and then initialized from the
            // element info before it is returned.
            var ret = new TreeControlModel();
            ret.Initialize(info);
            return ret;
        }

        /// <inheritdoc />
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.TreeControl";

        /// <summary>
        /// Gets or sets a value indicating whether the user can select items in the control.
        /// </summary>
        public bool AllowSelection
        {
            // Returns the stored value, or the symbol's registered default (false) when none is
            // set.
            get { return ImmediateValueOrDefault<bool>(AllowSelectionSymbol); }
            set { SetOrReplaceImmediateValue(AllowSelectionSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the selection mode of the tree.
        /// </summary>
        public SMTreeSelectionMode SelectionMode
        {
            // Falls back to One when no value has been stored.
            get { return ImmediateValueOrDefault<SMTreeSelectionMode>(SelectionModeSymbol); }
            set { SetOrReplaceImmediateValue(SelectionModeSymbol, value); }
        }

        /// <summary>
        /// Gets whether the control is set up for single selection.
        /// In this state, the Selection property must contain zero or one items.
        /// </summary>
        internal bool IsSingleSelection
        {
            get
            {
                // The generators test the opposite case, treating only ZeroOrMore and OneOrMore as
                // multi-select.
                return SelectionMode == SMTreeSelectionMode.One ||
                       SelectionMode == SMTreeSelectionMode.ZeroOrOne;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if the column headers are visible on the table.
        /// </summary>
        public SMVisibility ColumnHeaderVisibility
        {
            get { return ImmediateValueOrDefault<SMVisibility>(ColumnHeaderVisibilitySymbol); }
            set { SetOrReplaceImmediateValue(ColumnHeaderVisibilitySymbol, value); }
        }

        /// <summary>
        /// Gets or sets the data source bound to the tree model.
        /// </summary>
        public object DataSource
        {
            // Holds the data as an untyped object; its NI type is tracked separately in
            // DataSourceType.
            get { return ImmediateValueOrDefault<object>(DataSourceSymbol); }
            set { SetOrReplaceImmediateValue(DataSourceSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the data source type.
        /// </summary>
        public NIType DataSourceType
        {
            get { return ImmediateValueOrDefault<NIType>(DataSourceTypeSymbol); }
            set
            {
                // An unchanged type returns early, so the columns are not rebuilt and TypeChanged
                // does not fire.
                if (DataSourceType.Equals(value))
                {
                    return;
                }
                // The old type is captured before it is overwritten so the event can report both
                // values.
                var oldType = DataSourceType;
                var newType = value;

                // The order matters: the type is stored first, then the bound DataSource is
                // retyped and the columns are rebuilt from the new type, and the event is raised
                // last, so handlers see a consistent model.
                SetOrReplaceImmediateValue(DataSourceTypeSymbol, newType);
                this.ToBindable().UpdateDataTypeOfProperty(DataSourceSymbol, newType);
                this.UpdateColumnsForDataSourceType();
                OnTypeChanged(oldType, newType);
            }
        }

        /// <summary>
        /// The set of expanded paths.
        /// </summary>
        public IEnumerable<string> Folding
        {
            // The paths of expanded nodes; the default is an empty enumerable, and changes are not
            // tracked.
            get { return ImmediateValueOrDefault<IEnumerable<string>>(FoldingSymbol); }
            set { SetOrReplaceImmediateValue(FoldingSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the list of the node fully qualified paths that are selected in the tree model.
        /// </summary>
        public IEnumerable<string> Selection
        {
            // Stored as given; single-selection modes expect zero or one path here, but this
            // setter does not enforce it.
            get { return ImmediateValueOrDefault<IEnumerable<string>>(SelectionSymbol); }
            set { SetOrReplaceImmediateValue(SelectionSymbol, value); }
        }

        /// <summary>
        /// Gets the propertyType for the property defined by the identifier
        /// </summary>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Matches by name, and derives the runtime type of DataSource from RepresentationType,
            // that is, from DataSourceType.
            if (identifier.Name == DataSourceSymbol.Name)
            {
                return PFTypes.NITypeToRuntimeType(RepresentationType);
            }
            // All other symbols use the base type lookup.
            return base.GetPropertyType(identifier);
        }

        /// <summary>
        /// Gets the collection of columns in the TabularControl
        /// </summary>
        public OwnerComponentSubsetCollection<TabularControlColumnModel> Columns { get; }

        /// <inheritdoc />
        public void SetOwnedDataType(NIType dataType, PropertySymbol symbol)
        {
            // The symbol is ignored because DataSourceType is the only owned type, and assigning
            // it runs the full type-change sequence.
            DataSourceType = dataType;
        }

        /// <inheritdoc />
        public NIType GetOwnedDataType(PropertySymbol symbol)
        {
            return DataSourceType;
        }

        /// <inheritdoc />
        public PropertyTypeModerator CreateModerator()
        {
            // Each call returns a new moderator bound to this model.
            return new TreeControlPropertyTypeModerator(this);
        }

        /// <inheritdoc />
        public NIType RepresentationType
        {
            get { return DataSourceType; }
            set
            {
                // Skips the assignment when the type is unchanged; the DataSourceType setter also
                // checks for this.
                if (!Equals(DataSourceType, value))
                {
                    DataSourceType = value;
                }
            }
        }

        /// <summary>
        /// Event that fires whenever the type of DataSource changes.
        /// </summary>
        public event TypeChangeEventHandler TypeChanged;

        /// <summary>
        /// Invoked when the type of DataSource changes.
        /// </summary>
        protected virtual void OnTypeChanged(NIType oldType, NIType newType)
        {
            // With no subscribers, nothing is invoked.
            TypeChanged?.Invoke(this, new TypeChangeEventArgs(oldType, newType));
        }

        /// <inheritdoc />
        protected override IList<IDiagramEvent> SetupDiagramEvents()
        {
            // The tree's own diagram events are appended after the inherited ones.
            var list = base.SetupDiagramEvents();
            list.Add(new ValueChangedDiagramEvent(this));
            list.Add(new TreeItemClosedDiagramEvent(this));
            list.Add(new TreeItemOpenedDiagramEvent(this));
            list.Add(new TreeSelectionChangedDiagramEvent(this));
            return list;
        }

        /// <inheritdoc />
        public override QueryResult<T> QueryService<T>()
        {
            // behaviors
            if (typeof(T) == typeof(IDirectionalityBehavior))
            {
                // The tree is offered only as an indicator.
                return new QueryResult<T>(DirectionalityBehavior.IndicatorOnly as T);
            }
            if (typeof(T) == typeof(ITypeDefinitionControlBehavior))
            {
                // Type definitions are not allowed for this control.
                return new QueryResult<T>(DisallowedTypeDefinitionControlBehavior.Instance as T);
            }
            // describers / providers
            if (typeof(T) == typeof(IDescribePropertyTypeProvider))
            {
                // The factory reads IsSingleSelection each time it runs, so the describer reflects
                // the selection mode current at that moment.
                return new QueryResult<T>(new PropertyTypeDescriberProvider(this, dataType => new TreeBoundPropertyTypeDescriber(dataType, IsSingleSelection)) as T);
            }
            // Any other service request goes to the base.
            return base.QueryService<T>();
        }

        private static Type GetControlType()
        {
            // The runtime control type that the XAML generator reports as ControlType.
            return typeof(TreeControl);
        }

        /// <summary>
        /// Gets the BrowserRepresentation for this UIModel.
        /// </summary>
        public HtmlGenerator HtmlGenerator => new TreeHtmlGenerator();

        /// <inheritdoc />
        public override XamlGenerationHelper XamlGenerationHelper => new TreeXamlGenerator();

        /// <summary>
        /// Lets the static Folding and Selection symbols serialize either a raw string enumerable
        /// or a PropertyExpression wrapping one.
        /// </summary>
        private sealed class StringEnumerablePropertyExpressionSerializer : StringEnumerableSerializer
        {
            public static readonly StringEnumerableSerializer Instance = new StringEnumerablePropertyExpressionSerializer();

            public override void Generate(SerializablePropertySymbol symbol, IElementPropertyGenerator generator, object value)
            {
                // A PropertyExpression is unwrapped to its current value; any other value is
                // passed through unchanged.
                base.Generate(symbol, generator, (value as PropertyExpression)?.CurrentValue ?? value);
            }
        }

        /// <summary>
        /// Writes the tree control's XAML: it renames some attributes, turns collection properties
        /// into child-element lists and adds type descriptors.
        /// </summary>
        private sealed class TreeXamlGenerator : PanelControlXamlGenerationHelper
        {
            public override Type ControlType
            {
                get
                {
                    return GetControlType();
                }
            }

            /// <summary>
            /// No skins are generated for the tree.
            /// </summary>
            public override bool HasSkins => false;

            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertySymbol, XamlGenerationContext context)
            {
                // The DataSource attribute is renamed only for export; otherwise it keeps the
                // symbol name. Neither form has a namespace.
                if (propertySymbol.Name == DataSourceSymbol.Name)
                {
                    if (context.Hints.HasFlag(XamlGeneratingHints.Export))
                    {
                        return new NameWithNamespace("UnmanagedDataSource", string.Empty);
                    }
                    return new NameWithNamespace(propertySymbol.Name, string.Empty);
                }

                return base.AttributeName(model, propertySymbol, context);
            }

            /// <summary>
            /// This overload takes no context: DataSourceType is written as DataSourceTypeJson, and
            /// the four listed properties use the default attribute naming instead of the base
            /// lookup.
            /// </summary>
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                switch (propertyName.Name)
                {
                    case "DataSourceType":
                        return new NameWithNamespace("DataSourceTypeJson", string.Empty);
                    case "AllowSelection":
                    case "SelectionMode":
                    case "ColumnHeaderVisibility":
                    case "Selection":
                        return DefaultAttributeName(propertyName);
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }

            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                var treeModel = (TreeControlModel)model;
                switch (propertySymbol.Name)
                {
                    case "DataSourceType":
                        // The type is written as a serialized, encoded string rather than as an
                        // NIType object.
                        var serializedDataTypeString = treeModel.GetSerializedAndEncodedDataSourceType();
                        uiElement.AttributePropertyValues.Add(AttributeName(model, propertySymbol, context), serializedDataTypeString);
                        break;
                    case "Folding":
                    case "Selection":
                        // These become lists of child elements rather than attributes, and a null
                        // or empty enumerable produces nothing at all.
                        GenerateElementPropertyForEnumerable(propertySymbol.Name, propertyValue.CurrentValue as IEnumerable<string>, uiElement);
                        break;
                    case "SelectionMode":
                        var sourceModelSelectionMode = (SMTreeSelectionMode)propertyValue.CurrentValue;
                        // The source-model enum is converted to the runtime control's
                        // selection-mode type before it is written.
                        var selectionMode = SMTreeSelectionModeConverter.ToTreeSelectionMode(sourceModelSelectionMode);
                        uiElement.AttributePropertyValues.Add(AttributeName(model, propertySymbol, context), selectionMode);
                        break;
                    default:
                        base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                        break;
                }
            }

            /// <summary>
            /// Column models are skipped because their headers and widths are written as arrays by
            /// GenerateAdditionalData.
            /// </summary>
            public override bool ShouldGenerateModel(UIModel model, XamlGenerationContext context)
            {
                // No TabularControlColumns should be generated for XAML
                // Header, Width information for each column is stored as an array in the TabularControl
                return !(model is TabularControlColumnModel) && base.ShouldGenerateModel(model, context);
            }

            private void GenerateElementPropertyForEnumerable<T>(string propertyName, IEnumerable<T> propertyValue, TypelessXamlElement uiElement)
            {
                // A null or empty sequence adds no property element, so the runtime keeps its own
                // default.
                if (propertyValue == null || !propertyValue.Any())
                {
                    return;
                }

                // Each child element is named after the type of T, so for ColumnWidths (doubles)
                // each child is a Double element holding one width.
                var nameWithNamespace = new NameWithNamespace(typeof(T).Name, ReflectionHelpers.GetXmlnsFromType(typeof(T)));
                var typelessXamlElements = new Collection<TypelessXamlElement>();
                foreach (var val in propertyValue)
                {
                    var typelessXamlElement = new TypelessXamlElement(nameWithNamespace);
                    // Each value becomes the content of its own child element, and the source
                    // order is preserved.
                    typelessXamlElement.ContentObjects.Add(val);
                    typelessXamlElements.Add(typelessXamlElement);
                }
                // The property element uses the control element's own namespace.
                var name = new NameWithNamespace(propertyName, uiElement.ParsedType.Namespace);
                uiElement.ElementPropertyValues.Add(name, typelessXamlElements);
            }

            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // The base data is generated first, so the keyboard settings below can override or
                // remove what it produced.
                base.GenerateAdditionalData(model, uiElement, context);
                var treeModel = (TreeControlModel)model;

                // For terminal-direction controls, Tab enters the tree only once, and the
                // inherited IsTabStop setting is removed.
                if (DirectionalityHelper.GetDirection(model) == Directionality.Terminal)
                {
                    uiElement.AttributePropertyValues[new NameWithNamespace("KeyboardNavigation.TabNavigation", "http://schemas.microsoft.com/winfx/2006/xaml/presentation")] = KeyboardNavigationMode.Once;
                    uiElement.AttributePropertyValues.Remove(new NameWithNamespace("KeyboardNavigation.IsTabStop", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
                }

                GenerateElementPropertyForEnumerable("ColumnHeaders", treeModel.Columns.GetHeaders(), uiElement);
                // Widths are written as raw doubles here, unlike the browser generator, which
                // writes "auto" for NaN.
                GenerateElementPropertyForEnumerable("ColumnWidths", treeModel.Columns.GetWidths(), uiElement);
                var xmlns = ReflectionHelpers.GetXmlnsFromType(typeof(RuntimeAttachedProperties));
                // The same multi-select test as the browser proxy data: only ZeroOrMore and
                // OneOrMore.
                var multiSelect = treeModel.SelectionMode == SMTreeSelectionMode.ZeroOrMore || treeModel.SelectionMode == SMTreeSelectionMode.OneOrMore;

                uiElement.AttributePropertyValues.Add(
                    new NameWithNamespace("RuntimeAttachedProperties.IsMultiSelect", xmlns),
                    multiSelect);
                var descriptor = ControlExtensions.GetPropertyTypeDescriber(treeModel, null);
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors(uiElement, context, descriptor.GetNITypeOfProperty(null, "SelectedData"), typeof(RuntimeAttachedProperties), "SelectedData", "SelectedDataProxyTypeDescriptor");
                // The descriptor for a single tree element uses the element type of the
                // DataSourceType array.
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors(uiElement, context, treeModel.DataSourceType.GetElementType(), typeof(RuntimeAttachedProperties), "TreeElement", "TreeElementProxyTypeDescriptor");
                // The data source's type is also described as the panel's generic Value property.
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors(uiElement, context, descriptor.GetNITypeOfProperty(null, "DataSource"), typeof(PanelRuntimeAttachedProperties), "Value", "ValueProxyTypeDescriptor");
                // Selection, column headers and disabled items are described as one-dimensional
                // string arrays.
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors(uiElement, context, NITypes.StringArray1D, typeof(RuntimeAttachedProperties), "Selection", "SelectionProxyTypeDescriptor");
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors(uiElement, context, NITypes.StringArray1D, typeof(RuntimeAttachedProperties), "ColumnHeaders", "ColumnHeadersProxyTypeDescriptor");
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors(uiElement, context, NITypes.StringArray1D, typeof(RuntimeAttachedProperties), "DisabledItems", "DisabledItemsProxyTypeDescriptor");
            }
        }
    }
}
