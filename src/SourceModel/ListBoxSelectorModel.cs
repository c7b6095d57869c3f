/*
 * Holds the design-time model of a list box selector: its selection mode, row appearance, list
 * items and selected value, and turns them into HTML, JSON and XAML output. The selection mode and
 * the value type are kept in step in both directions. Switching to a multi-selection mode turns a
 * scalar Int32 value type into a 1-D Int32 array. Setting a scalar value type forces a
 * single-selection mode, and each value type change resets the value to its empty default. The
 * static constructor registers the value type's default, services and size defaults. The nested
 * generators and the XAML helper map the selection mode and value onto the attribute names each
 * output format expects.
 */
using System;
using System.Collections.Generic;
using System.Json;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using NationalInstruments.CommonModel;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// ListBox Selector model.
    /// </summary>
    public class ListBoxSelectorModel : LVSelectorModel, IAdaptToType, IListBoxSelectorModel, IHtmlGeneratorProvider
    {
        #region Constants

        /// <summary>
        /// Scalar default value, meaning no item is selected; DefaultValue and UpdateDataItemType
        /// use it whenever the value type is not an array.
        /// </summary>
        internal const int EmptySelection = -1;

        /// <summary>
        /// The default SelectedIndices when selection mode allows empty selection
        /// </summary>
        internal static readonly int[] EmptyArraySelection = new int[0];

        #endregion

        #region Model Properties

        /// <summary>
        /// Gets a value indicating whether rows with odd index values are displayed with a different background than rows with even index values.
        /// </summary>
        public bool AlternatingRowBackgrounds
        {
            // Falls back to the symbol's registered default of false when no immediate value is
            // set.
            get { return ImmediateValueOrDefault<bool>(AlternatingRowBackgroundsSymbol); }
            set { SetOrReplaceImmediateValue(AlternatingRowBackgroundsSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the height (in pixels) for all rows in the list. Missing values are indicated by the value -1.
        /// </summary>
        public double DefaultRowHeight { get; set; } = -1;

        /// <summary>
        /// Determines whether horizontal lines are drawn to visually separate the rows of the list box.
        /// </summary>
        public Visibility HorizontalGridLineVisibility
        {
            // Falls back to Visibility.Visible, the default given when
            // HorizontalGridLineVisibilitySymbol is exposed below.
            get { return ImmediateValueOrDefault<Visibility>(HorizontalGridLineVisibilitySymbol); }
            set { SetOrReplaceImmediateValue(HorizontalGridLineVisibilitySymbol, value); }
        }

        /// <summary>
        /// Gets or sets the selection mode of the list box.
        /// </summary>
        public SMListBoxSelectionMode SelectionMode
        {
            // Defaults to SMListBoxSelectionMode.One, so a new list box allows exactly one
            // selected item.
            get { return ImmediateValueOrDefault<SMListBoxSelectionMode>(SelectionModeSymbol); }
            // Goes through SetSelectionMode rather than storing directly, so a move into multiple
            // selection can also change the value type.
            set { SetSelectionMode(value); }
        }

        /// <summary>
        /// Stores the new mode and then, if the mode changed into a multi-selection mode, widens a
        /// scalar value type to an Int32 array so it can hold several indices.
        /// </summary>
        private void SetSelectionMode(SMListBoxSelectionMode newSelectionMode)
        {
            // The old mode must be read before it is overwritten; otherwise the change check below
            // would compare the new mode with itself.
            var oldSelectionMode = SelectionMode;
            SetOrReplaceImmediateValue(SelectionModeSymbol, newSelectionMode);

            // For example, One to ZeroOrMore gives true, ZeroOrOne to One gives false, and
            // OneOrMore to ZeroOrMore gives true because the mode changed and the new mode is a
            // multi-selection one.
            bool clearSelection = (oldSelectionMode != newSelectionMode)
                && SupportsMultipleSelection(newSelectionMode);

            if (clearSelection)
            {
                // Only a primitive (scalar) type is replaced; a value type that is already an
                // array is left as it is.
                if (ValueType.IsPrimitive)
                {
                    ValueType = NITypes.Int32Array1D;
                }
            }
        }

        /// <summary>
        /// Runs when the value type changes. It refreshes the bound value's type and default, and
        /// keeps the selection mode consistent with the new type.
        /// </summary>
        protected override void SetValueType(
            NIType oldValueType,
            NIType newValueType)
        {
            base.SetValueType(oldValueType, newValueType);

            // Resets the value to the empty default that matches the new type, so any earlier
            // selection is discarded.
            UpdateDataItemType(newValueType);

            // This is the reverse of SetSelectionMode. SetMultipleSelection(false) picks One or
            // ZeroOrOne, which are not multi-selection modes, so SetSelectionMode does not touch
            // ValueType again and the two methods do not call each other in a loop.
            if (newValueType.IsPrimitive && AllowMultipleSelection)
            {
                // need to set it back to single selection, since a scalar value type cannot represent multiple
                SetMultipleSelection(false);
            }
        }

        /// <summary>
        /// Determines whether the list box allows empty selection.
        /// </summary>
        internal bool AllowEmptySelection
        {
            // True only for ZeroOrOne and ZeroOrMore.
            get { return SupportsEmptySelection(SelectionMode); }
        }

        /// <summary>
        /// Determines whether the list box supports multiple range or discontiguous selection.
        /// </summary>
        internal bool AllowMultipleSelection
        {
            // True only for OneOrMore and ZeroOrMore.
            get { return SupportsMultipleSelection(SelectionMode); }
        }

        /// <summary>
        /// Toggles whether an empty selection is allowed and keeps the current single/multiple
        /// setting. For example, OneOrMore with true becomes ZeroOrMore, and ZeroOrOne with false
        /// becomes One.
        /// </summary>
        internal void SetEmptySelection(bool allowEmptySelection)
        {
            if (AllowMultipleSelection)
            {
                SelectionMode = allowEmptySelection ?
                    SMListBoxSelectionMode.ZeroOrMore : SMListBoxSelectionMode.OneOrMore;
            }
            else
            {
                SelectionMode = allowEmptySelection ?
                    SMListBoxSelectionMode.ZeroOrOne : SMListBoxSelectionMode.One;
            }
        }

        /// <summary>
        /// Toggles multiple selection and keeps the current empty-selection setting. For example,
        /// ZeroOrOne with true becomes ZeroOrMore, which through SetSelectionMode also widens a
        /// scalar value type to an Int32 array.
        /// </summary>
        internal void SetMultipleSelection(bool allowMultipleSelection)
        {
            if (AllowEmptySelection)
            {
                SelectionMode = allowMultipleSelection ?
                    SMListBoxSelectionMode.ZeroOrMore : SMListBoxSelectionMode.ZeroOrOne;
            }
            else
            {
                SelectionMode = allowMultipleSelection ?
                    SMListBoxSelectionMode.OneOrMore : SMListBoxSelectionMode.One;
            }
        }

        /// <summary>
        /// Together with SupportsMultipleSelection this splits the four modes into two flags: One
        /// has neither, ZeroOrOne only empty, OneOrMore only multiple, and ZeroOrMore both.
        /// </summary>
        internal static bool SupportsEmptySelection(SMListBoxSelectionMode selectionMode)
        {
            return selectionMode == SMListBoxSelectionMode.ZeroOrOne
                || selectionMode == SMListBoxSelectionMode.ZeroOrMore;
        }

        /// <summary>
        /// Used by SetSelectionMode to decide whether the value type must become an array.
        /// </summary>
        internal static bool SupportsMultipleSelection(SMListBoxSelectionMode selectionMode)
        {
            return selectionMode == SMListBoxSelectionMode.ZeroOrMore
                || selectionMode == SMListBoxSelectionMode.OneOrMore;
        }
        #endregion

        #region Symbols

        /// <summary>
        /// Runs once per type before first use and attaches the list box's value-type metadata and
        /// services to the shared LVSelectorModel.ValueTypeSymbol for this type only.
        /// </summary>
        static ListBoxSelectorModel()
        {
            // A new list box starts with a scalar Int32 value, which matches the single-item
            // default selection mode One.
            LVSelectorModel.ValueTypeSymbol.OverrideMetadata<ListBoxSelectorModel>(
                new SerializablePropertySymbolMetadata(NITypes.Int32));
            // Registers the provider that reports the control type as the model's current
            // ValueType.
            LVSelectorModel.ValueTypeSymbol.AttachService(new ListBoxSelectorModelTypeProvider(), typeof(ListBoxSelectorModel));
            // The value type is written as the "ni-type" HTML attribute through the data type
            // serializer.
            LVSelectorModel.ValueTypeSymbol.AttachService(
                new HtmlPropertyGenerator("ni-type", HtmlPropertySerializers.DataTypeSerializer),
                typeof(ListBoxSelectorModel));
            // In JSON output the value type is written under "niType".
            LVSelectorModel.ValueTypeSymbol.AttachService(
                new JsonPropertyGenerator("niType", JsonPropertySerializers.DataTypeSerializer),
                typeof(ListBoxSelectorModel));

            // Overrides the minimum width and height defaults with one value for HTML and one for
            // WPF, as the method name orders them: 50/50 for width and 40/50 for height.
            VisualModel.MinWidthSymbol.OverrideHtmlAndWpfDefaultValues<ListBoxSelectorModel>(50f, 50f);
            VisualModel.MinHeightSymbol.OverrideHtmlAndWpfDefaultValues<ListBoxSelectorModel>(40f, 50f);
        }

        /// <summary>
        /// Identifies the <see cref="AlternatingRowBackgrounds"/> property.
        /// </summary>         
        public static readonly PropertySymbol AlternatingRowBackgroundsSymbol
            = UIModel.ExposePropertySymbol<ListBoxSelectorModel>("AlternatingRowBackgrounds", false);

        /// <summary>
        /// Identifies the <see cref="HorizontalGridLineVisibility"/> property.
        /// </summary>
        public static readonly PropertySymbol HorizontalGridLineVisibilitySymbol
            = UIModel.ExposePropertySymbol<ListBoxSelectorModel>("HorizontalGridLineVisibility", Visibility.Visible);

        /// <summary>
        /// The name of the SelectionMode property (used by XamlSerialized)
        /// </summary>
        public const string SelectionModeName = "SelectionMode";

        /// <summary>
        /// Identifies the <see cref="SelectionMode"/> property.
        /// </summary>
        public static readonly PropertySymbol SelectionModeSymbol
            = UIModel.ExposePropertySymbol<ListBoxSelectorModel>(SelectionModeName, SMListBoxSelectionMode.One);

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ListBoxSelectorModel"/> class.
        /// </summary>
        protected ListBoxSelectorModel()
        {
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Gets the control proxy kind.
        /// </summary>
        public override string ControlProxyKind { get; } =
            "NationalInstruments.Controls.NIListBox";

        /// <summary>
        /// The name of the XML element for ListBoxSelectorModel objects.
        /// </summary>
        private const string ListBoxModelName = "ListBoxSelector";

        /// <summary>
        /// Gets the XML element name for this instance.
        /// </summary>
        public override XName XmlElementName 
            => XName.Get(ListBoxModelName, @"http://www.ni.com/Controls.LabVIEW.Design");

        /// <summary>
        /// Create a new <see cref="ListBoxSelectorModel"/>.
        /// </summary>
        [XmlParserFactoryMethod(ListBoxModelName, @"http://www.ni.com/Controls.LabVIEW.Design")]
        public static ListBoxSelectorModel Create(IElementCreateInfo info)
        {
            // Factory registered for the ListBoxSelector XML element, so the parser uses it to
            // build instances.
            var model = new ListBoxSelectorModel();
            // Initialize must run before the model is used; it applies the element create info
            // passed by the caller.
            model.Initialize(info);
            return model;
        }

        /// <summary>
        /// The valid data types for this model.
        /// </summary>
        private NIType[] _validValueTypes = new[] { NITypes.Int32, NITypes.Int32Array1D };

        /// <summary>
        /// Override to return specific controls instead of items controls
        /// </summary>
        /// <typeparam name="T">The type of the query service.</typeparam>
        public override QueryResult<T> QueryService<T>()
        {
            // Answers two service types itself and passes all other requests to the base class.
            if (typeof(T) == typeof(IControlModelTypeProvider))
            {
                // A new provider is created on each query; it keeps no state of its own.
                return new QueryResult<T>(new ListBoxSelectorModelTypeProvider() as T);
            }
            if (typeof(T) == typeof(IDescribePropertyTypeProvider))
            {
                // The describer is bound to the Value property by name, with the data type
                // supplied by the provider.
                return new QueryResult<T>(
                    new PropertyTypeDescriberProvider(this, (dataType) =>
                        new BoundPropertyTypeDescriber(ValueName, dataType)) as T);
            }
            return base.QueryService<T>();
        }

        /// <summary>
        /// Gets the default value of the specified property.
        /// </summary>
        public override object DefaultValue(PropertySymbol identifier)
        {
            // Only the Value property's default depends on the current value type; all other
            // properties use the base defaults.
            if (identifier.Name == ValueName)
            {
                // Missing Value is -1 for listbox (for either single or multiple selection mode)
                return ValueType.IsArray()
                    ? EmptyArraySelection
                    : (object)EmptySelection;
            }

            // Reached for every property other than Value.
            return base.DefaultValue(identifier);
        }

        /// <summary>
        /// Gets the type of the specified property.
        /// </summary>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // The SelectionMode property is reported as the ListBoxSelectionMode type, while the
            // stored value is an SMListBoxSelectionMode.
            if (identifier.Name == SelectionModeName)
            {
                return typeof(ListBoxSelectionMode);
            }
            return base.GetPropertyType(identifier);
        }

        /// <summary>
        /// Updates the data item type of the list box model.
        /// </summary>
        public override void UpdateDataItemType(NIType type)
        {
            // Works on the bindable form of this model so that the Value property's data type and
            // default value provider are updated together.
            var panelModel = this.ToBindable();

            // Changes the bound Value property's data type to the new type before its default is
            // replaced.
            panelModel.UpdateDataTypeOfProperty(LVSelectorModel.ValueSymbol, type);

            var valueProvider = panelModel.GetDefaultValueProvider();
            // Without a default value provider, only the property type is updated and the current
            // value stays as it was.
            if (valueProvider != null)
            {
                // An array type gets the empty index array and a scalar gets -1, matching
                // DefaultValue.
                valueProvider.DefaultValue = type.IsArray() 
                    ? EmptyArraySelection : (object)EmptySelection;
                // Applies the new default at once, so after a type change the value is always the
                // empty selection.
                valueProvider.ResetToDefault();
            }
        }

        /// <summary>
        /// Gets a list of valid data types for this model.
        /// </summary>
        public override IList<NIType> GetValidValueTypes()
        {
            // Returns the same array instance on every call; it holds Int32 and Int32Array1D.
            return _validValueTypes;
        }

        /// <inheritdoc />
        public NIType RepresentationType
        {
            // Another name for ValueType; setting it goes through the same value-type path as
            // ValueType.
            get { return ValueType; }
            set { ValueType = value; }
        }

        protected override PropertyTypeModerator CreateModeratorCore()
        {
            // Supplies the moderator that limits which data types the value may be bound to.
            return new ListBoxSelectorPropertyTypeModerator(this);
        }

        /// <summary>
        /// Creates a new item model for this list box.
        /// </summary>
        public ISelectorInfoModel CreateInfoModel()
        {
            // The new item is created with ForNew info and is not added to this list box; the
            // caller must add it.
            return ListBoxSelectorInfoModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc />
        public override string SpecificKind
        {
            get { return DomainName + ":ListBoxControl"; }
        }

        /// <summary>
        /// Inserts an item with empty display text at the given position among SelectorInfos.
        /// </summary>
        internal void InsertItem(int index)
        {
            var item = ListBoxSelectorInfoModel.Create(ElementCreateInfo.ForNew);
            item.DisplayValue = string.Empty;
            InsertSelectorInfo(index, item);
        }

        internal void DeleteItem(int index)
        {
            // Enumerable.ElementAt throws ArgumentOutOfRangeException when index is negative or
            // past the last item.
            var item = SelectorInfos.ElementAt(index);
            RemoveSelectorInfo(item);
        }

        /// <summary>
        /// Appends a new item with the given display text to the end of the list.
        /// </summary>
        internal void AddItem(string newItem)
        {
            var item = ListBoxSelectorInfoModel.Create(ElementCreateInfo.ForNew);
            item.DisplayValue = newItem;
            AddSelectorInfo(item);
        }

        /// <summary>
        /// Changes only the display text of the existing item and keeps its object and position.
        /// </summary>
        internal void ReplaceItem(int index, string newItem)
        {
            SelectorInfos.ElementAt(index).DisplayValue = newItem;
        }

        /// <summary>
        /// Removes every item through the base class.
        /// </summary>
        internal void ClearItems()
        {
            ClearSelectorInfos();
        }

        private static Type GetControlType()
        {
            return typeof(NIListBox);
        }

        /// <summary>
        /// A new generator is returned on each access.
        /// </summary>
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator
        {
            get { return new ListBoxSelectorHtmlGenerator(); }
        }

        /// <inheritdoc />
        public override XamlGenerationHelper XamlGenerationHelper
        {
            // A new XAML helper is returned on each access.
            get { return new ListBoxSelectorModelXamlHelper(); }
        }

        /// <summary>
        /// Restricts bindings on the default property to Int32 or an Int32 array, the two types the
        /// selection value can take.
        /// </summary>
        protected class ListBoxSelectorPropertyTypeModerator : LVSelectorPropertyTypeModerator
        {
            public ListBoxSelectorPropertyTypeModerator(LVSelectorModel model)
                : base(model)
            {
            }

            protected override PropertyTypeCompatibilityResult IsCompatibleBehaviorCore(
                string propertyName,
                PropertyBindingBehavior newBehavior)
            {
                // For example, an Int32 binding is compatible, while a string or double binding is
                // incompatible.
                if (propertyName == DefaultProperty)
                {
                    var dataType = newBehavior.DataType;
                    return new PropertyTypeCompatibilityResult(
                        (dataType.IsInt32() || dataType.IsArrayOfType(x => x.IsInt32(), 1))
                        ? PropertyTypeCompatibility.Compatible
                        : PropertyTypeCompatibility.Incompatible);
                }
                // Every other property name is reported incompatible, whatever the data type.
                return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Incompatible);
            }
        }
#endregion

        /// <summary>
        /// The cast assumes the caller passes a ListBoxSelectorModel; any other UIModel raises
        /// InvalidCastException.
        /// </summary>
        private sealed class ListBoxSelectorModelTypeProvider : IControlModelTypeProvider
        {
            public NIType GetControlType(UIModel controlModel)
            {
                return ((ListBoxSelectorModel) controlModel).ValueType;
            }
        }

        /// <summary>
        /// Creates the web output for the list box. It maps items, selection mode and value onto
        /// the attribute names of the list box web element.
        /// </summary>
        protected class ListBoxSelectorHtmlGenerator : LVSelectorHtmlGenerator
        {
            /// <summary>
            /// Properties named here are dropped from the generated output, including
            /// "popup-enabled", which is listed in attribute form.
            /// </summary>
            private static readonly HashSet<string> _unsupportedPropertyNames = new HashSet<string>
            {
                "AllowUndefinedValueEntry",
                "TextAlignment",
                "popup-enabled",
            };

            public override string JsonModelKind
            {
                get { return "niListBox"; }
            }

            public override string HtmlElementName
            {
                get { return "jqx-list-box"; }
            }

            public override IEnumerable<HtmlPropertyToGenerate> GetPropertiesToGenerate(UIModel model)
            {
                // Filters the base class's list, so a name that appears in the set above is never
                // generated.
                return base.GetPropertiesToGenerate(model).Where(property =>
                           !_unsupportedPropertyNames.Contains(property.PropertyName));
            }

            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                // Reserves the three attribute names that TryGenerateHtmlProperty writes itself,
                // so they are added to the base class's reserved names.
                return base.GetReservedHtmlAttributeNames(model).Concat(new []
                {
                    "data-source",
                    "selected-indexes",
                    "selection-mode",
                });
            }

            protected override bool TryGenerateHtmlProperty(
                string propertyName,
                PropertyExpression propertyExpression,
                HtmlPropertyGenerationContext context)
            {
                // The cast assumes the context's control model is a list box model.
                var lbSelectorModel = (ListBoxSelectorModel)context.ControlModel;

                switch (propertyName)
                {
                    // The whole item list is serialized as JSON into the single data-source
                    // attribute.
                    case "items":
                        context.AttributeName = "data-source";
                        context.AttributeValue =
                            JsonModelDataTypeSerializer.SerializeSelectorInfos(
                                lbSelectorModel.SelectorInfos);
                        return true;
                    // Converts the mode to the web names through
                    // SerializeListBoxSelectionModeForHtml.
                    case ListBoxSelectorModel.SelectionModeName:
                        context.AttributeName = "selection-mode";
                        context.AttributeValue = SerializeListBoxSelectionModeForHtml(lbSelectorModel.SelectionMode);
                        return true;
                    // A scalar value or an array of indices is serialized according to the model's
                    // ValueType.
                    case "Value":
                        context.AttributeName = "selected-indexes";
                        context.AttributeValue = SerializeSelectionArray(
                            propertyExpression.CurrentValue, lbSelectorModel.ValueType);
                        return true;
                    default:
                        return base.TryGenerateHtmlProperty(
                            propertyName,
                            propertyExpression,
                            context);
                }
            }

            /// <summary>
            /// Creates the JSON form of the model, where the selection value and the mode are
            /// always written together.
            /// </summary>
            protected override bool TryGenerateJsonProperty(
                string propertyName,
                PropertyExpression propertyExpression,
                JsonPropertyGenerationContext context)
            {
                var lbSelectorModel = (ListBoxSelectorModel)context.ControlModel;

                switch (propertyName)
                {
                    // JSON uses "source" for the item list where HTML uses "data-source".
                    case "items":
                        context.AttributeName = "source";
                        context.AttributeValue =
                            JsonModelDataTypeSerializer.SerializeSelectorInfos(
                                lbSelectorModel.SelectorInfos);
                        return true;
                    // Both property names fall through to the same code, so visiting either one
                    // writes selectedIndexes and also a selectionMode entry.
                    case ListBoxSelectorModel.SelectionModeName:
                    case "Value":
                        context.AttributeName = "selectedIndexes";
                        // When the visited property is SelectionMode, the expression holds the
                        // mode, not the value, so the model's stored Value is used instead.
                        var value = (propertyName == ListBoxSelectorModel.SelectionModeName)
                            ? lbSelectorModel.Value
                            : propertyExpression.CurrentValue;
                        context.AttributeValue = JsonModelDataTypeSerializer.SerializeSelectorValue(value, lbSelectorModel.ValueType);

                        // Adds a second attribute from the same visit; in JSON the mode is written
                        // as the enum name, not the HTML names.
                        var selectionModeContext = context.CreatePropertyContext();
                        selectionModeContext.AttributeName = "selectionMode";
                        selectionModeContext.AttributeValue
                            = SerializeListBoxSelectionModeForJson(lbSelectorModel.SelectionMode);
                        return true;
                    default:
                        return base.TryGenerateJsonProperty(
                            propertyName,
                            propertyExpression,
                            context);
                }
            }

            /// <summary>
            /// Adds native proxy data on top of the base output: the array flag and type
            /// descriptors for the selection value and the items.
            /// </summary>
            public override void GenerateAdditionalNativeProxyData(VisualModel model, TypelessXamlElement proxyElement, XamlGenerationContext context)
            {
                base.GenerateAdditionalNativeProxyData(model, proxyElement, context);
                var lbSelectorModel = (ListBoxSelectorModel) model;

                var xmlns = ReflectionHelpers.GetXmlnsFromType(typeof(NationalInstruments.Controls.Runtime.RuntimeAttachedProperties));
                var isArrayNameWithNamespace = new NameWithNamespace("RuntimeAttachedProperties.IsArrayListValue", xmlns);
                // Tells the runtime whether the value is an index array or a single index.
                proxyElement.AttributePropertyValues.Add(isArrayNameWithNamespace, lbSelectorModel.ValueType.IsArray());

                // The selection descriptor always uses an Int32 array, even when the model's value
                // is a scalar Int32.
                var selectionArrayDataType = NITypes.Int32Array1D;
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptorsOfValueProperty(
                    proxyElement, context, selectionArrayDataType);
                // Describes the items as a string array under the runtime's Items attached
                // property.
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors(
                    proxyElement, context, NITypes.StringArray1D, typeof(NationalInstruments.Controls.Runtime.RuntimeAttachedProperties),
                    "Items", "ItemsProxyTypeDescriptor");

            }

            /// <summary>
            /// Maps the three named modes to the web element's names; any other value, including
            /// One, gives "one".
            /// </summary>
            private static JsonValue SerializeListBoxSelectionModeForHtml(SMListBoxSelectionMode selectionMode)
            {
                switch (selectionMode)
                {
                    case SMListBoxSelectionMode.ZeroOrMore:
                        return "zeroOrMany";
                    case SMListBoxSelectionMode.OneOrMore:
                        return "oneOrMany";
                    case SMListBoxSelectionMode.ZeroOrOne:
                        return "zeroOrOne";
                    default:
                        return "one";
                }
            }

            private static JsonValue SerializeListBoxSelectionModeForJson(SMListBoxSelectionMode selectionMode)
            {
                // Writes the enum member name as it is, for example "ZeroOrMore".
                return selectionMode.ToString();
            }
        }

        /// <summary>
        /// Creates the WPF XAML for the list box, writing each item as a string element and the
        /// selection mode as two attributes.
        /// </summary>
        private sealed class ListBoxSelectorModelXamlHelper : PanelControlXamlGenerationHelper
        {
            /// <summary>
            /// Element name used for each generated item, so items appear in the XAML as string
            /// objects.
            /// </summary>
            private static readonly NameWithNamespace _stringResourceNamespace
                = new NameWithNamespace(typeof(string).Name, ReflectionHelpers.GetXmlnsFromType(typeof(string)));

            public override Type ControlType
            {
                get { return typeof(NIListBox); }
            }

            /// <summary>
            /// Reports that the list box has no skins.
            /// </summary>
            public override bool HasSkins
            {
                get { return false; }
            }

            /// <summary>
            /// Chooses the XAML attribute name for a model property. Value depends on the value
            /// type, and the grid line property uses its own name.
            /// </summary>
            public override NameWithNamespace AttributeName(
                UIModel model,
                PropertySymbol propertyName)
            {
                switch (propertyName.Name)
                {
                    // An array value type writes SelectedIndices and a scalar writes
                    // SelectedIndex, so the attribute always matches the shape of the value.
                    case "Value":
                        return new NameWithNamespace(
                            ((ListBoxSelectorModel)model).ValueType.IsArray()
                                ? NIListBox.SelectedIndicesProperty.Name
                                : NIListBox.SelectedIndexProperty.Name,
                            String.Empty);//namespace is not used when a string is directly generated to the xaml
                    // Uses the plain property name instead of any name mapping from the base
                    // class.
                    case "HorizontalGridLineVisibility":
                        return DefaultAttributeName(propertyName);
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }

            /// <summary>
            /// Adds the interaction mode, right-to-left settings, items, row settings and proxy
            /// type descriptors after the base attributes.
            /// </summary>
            public override void GenerateAdditionalData(
                UIModel model,
                TypelessXamlElement uiElement,
                XamlGenerationContext context)
            {
                base.GenerateAdditionalData(model, uiElement, context);

                if (model is ListBoxSelectorModel lbModel)
                {
                    // For a native proxy, InteractionMode is set to Web only when the layout is
                    // right-to-left; outside a proxy it is always Native.
                    if (context.Hints.HasFlag(XamlGeneratingHints.IsNativeProxy))
                    {
                        if (lbModel.Directionality == Directionality.RightToLeft)
                        {
                            uiElement.AttributePropertyValues.Add("InteractionMode", ListSelectorInteractionMode.Web);
                        }
                    }
                    else
                    {
                        uiElement.AttributePropertyValues.Add("InteractionMode", ListSelectorInteractionMode.Native);
                    }

                    // Right-to-left list boxes also set the RenderIndicator attached property to
                    // true.
                    if (lbModel.Directionality == Directionality.RightToLeft)
                    {
                        uiElement.AttributePropertyValues.Add(
                            new NameWithNamespace(
                                "ViewAppearance.RenderIndicator",
                                ReflectionHelpers.GetXmlnsFromType(typeof(ViewAppearance))),
                                true);
                    }

                    // Generate the items
                    GenerateItems(lbModel.SelectorInfos, uiElement);

                    // When alternating backgrounds are off, or the layout is right-to-left, the
                    // attribute is set to {x:Null} explicitly.
                    if ((lbModel.AlternatingRowBackgrounds == false) ||
                        (lbModel.Directionality == Directionality.RightToLeft))
                    {
                        // force to default value null, as the default will reset it
                        var alternatingRowBackgroundsName
                            = new NameWithNamespace("AlternatingRowBackgrounds", string.Empty);
                        uiElement.AttributePropertyValues.Add(alternatingRowBackgroundsName, "{x:Null}");
                    }

                    // add this if different than the control's default value
                    if (lbModel.DefaultRowHeight >= 0)
                    {
                        // The -1 default is never written; 0 and any larger height are written as
                        // RowHeight.
                        uiElement.AttributePropertyValues.Add(
                            new NameWithNamespace(
                                "RowHeight", String.Empty),
                                lbModel.DefaultRowHeight);
                    }

                    // As in the proxy generator, the value descriptor always uses an Int32 array.
                    var type = NITypes.Int32Array1D;
                    ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptorsOfValueProperty(uiElement, context, type);
                    // Writes the IsArrayListValue flag, but only when the context has a type
                    // serializer.
                    GenerateProxyPropertyTypeDescriptors(uiElement, context, lbModel);
                    ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors(uiElement, context, NITypes.StringArray1D, typeof(NationalInstruments.Controls.Runtime.RuntimeAttachedProperties),
                        "Items", "ItemsProxyTypeDescriptor");
                    // Adds a descriptor for the runtime's DisabledIndexes property as an Int32
                    // array.
                    ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors(uiElement, context, NITypes.Int32Array1D, typeof(NationalInstruments.Controls.Runtime.RuntimeAttachedProperties),
                        "DisabledIndexes", "DisabledIndexesProxyTypeDescriptor");
                }
            }

            /// <summary>
            /// Item models are already written as string elements by GenerateItems, so they are not
            /// generated again as separate elements.
            /// </summary>
            public override bool ShouldGenerateModel(UIModel model, XamlGenerationContext context)
            {
                if (model is ISelectorInfoModel)
                {
                    return false;
                }

                return base.ShouldGenerateModel(model, context);
            }

            /// <summary>
            /// Visits the property.
            /// </summary>
            /// <param name="model">The control being generated.</param>
            /// <param name="propertySymbol">The property symbol.</param>
            /// <param name="propertyValue">The property expression.</param>
            /// <param name="uiElement">The generated XAML element.</param>
            /// <param name="context">The xaml generation context.</param>
            public override void VisitProperty(
                UIModel model,
                PropertySymbol propertySymbol,
                PropertyExpression propertyValue,
                TypelessXamlElement uiElement,
                XamlGenerationContext context)
            {
                // The cast assumes this helper only receives list box models.
                var lbModel = (ListBoxSelectorModel)model;

                // The stored mode is split into two WPF attributes. For example, ZeroOrOne gives
                // SingleSelection with AllowEmptySelection true, and OneOrMore gives
                // MultipleSelection with false.
                if (propertySymbol.Name == ListBoxSelectorModel.SelectionModeName)
                {
                    var mode = lbModel.AllowMultipleSelection
                        ? DataViewerSelectionMode.MultipleSelection
                        : DataViewerSelectionMode.SingleSelection;

                    uiElement.AttributePropertyValues.Add(
                        new NameWithNamespace(NIListBox.SelectionModeProperty.Name, String.Empty),
                        mode);

                    uiElement.AttributePropertyValues.Add(
                        new NameWithNamespace(NIListBox.AllowEmptySelectionProperty.Name, String.Empty),
                        lbModel.AllowEmptySelection);

                    // Returns early so the base class does not also write a SelectionMode
                    // attribute.
                    return;
                }

                base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
            }

            /// <summary>
            /// Generates the items.
            /// </summary>
            /// <param name="items">The items.</param>
            /// <param name="xaml">The XAML.</param>
            private static void GenerateItems(
                IEnumerable<ISelectorInfoModel> items,
                TypelessXamlElement xaml)
            {
                // A null or empty list adds no content.
                if (items != null && items.Any())
                {
                    foreach (var item in items)
                    {
                        var listBoxItem = new TypelessXamlElement(_stringResourceNamespace);
                        // A null display text is written as an empty string, so every item still
                        // produces an element.
                        listBoxItem.ContentObjects.Add(item.DisplayValue ?? string.Empty);

                        xaml.ContentObjects.Add(listBoxItem);
                    }
                }
            }

            private void GenerateProxyPropertyTypeDescriptors(
                TypelessXamlElement xaml,
                XamlGenerationContext context,
                ListBoxSelectorModel model)
            {
                var typeSerializer = context.TypeSerializer;
                // With no type serializer in the context, the IsArrayListValue flag is not
                // written.
                if (typeSerializer != null)
                {
                    var xmlns = ReflectionHelpers.GetXmlnsFromType(typeof(NationalInstruments.Controls.Runtime.RuntimeAttachedProperties));
                    var isArrayNameWithNamespace = new NameWithNamespace("RuntimeAttachedProperties.IsArrayListValue", xmlns);
                    xaml.AttributePropertyValues.Add(isArrayNameWithNamespace, model.ValueType.IsArray());
                }
            }
        }
    }
}
