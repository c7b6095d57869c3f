/*
 * Models a table control whose Value is a two-dimensional array of string or numeric elements,
 * with one child visual model (TableElement) that serves as the cell editor. ElementType drives
 * the rest: setting it retypes the Value binding to a 2D array of that type, clears Value when the
 * type crosses between numeric and non-numeric, and swaps or adapts the child element.
 * RepresentationType exposes the same type as the 2D array, and the nested moderator validates it
 * on the way in. For XAML output, the nested helper maps properties to attributes and turns
 * index-keyed dictionaries into strings. It leaves the child out of the component list and instead
 * emits it as a CellTemplate, in which the element's value formatter is replaced by a binding on
 * [IsAllocated]. Directionality is computed from IsReadOnly and is pushed down to the child
 * element.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Xml.Linq;
using NationalInstruments.Controls.Converters;
using NationalInstruments.Controls.Primitives.Tables;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DataTypes.PropertyTypeBinding;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Linking;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Core.SourceModel;
using NationalInstruments.CommonModel;
using NationalInstruments.MocCommon.SourceModel;
using MarkupExtension = NationalInstruments.SourceModel.MarkupExtension;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Model for the Table.
    /// </summary>
    /// <include file="DocFiles\TableModel.xml" path="docs/class[@name='TableModel']/category/*" />
    public class TableModel : TabularControlModel, IDataTypeReferenceOwner, IProvidePropertyBindingBehavior, IDirectionalControl, IConfigurationPaneControl, IUIModelContext, IAdaptToType
    {
        #region Names
        /// <summary>
        /// TableName and DesignNamespace make up both XmlElementName and the XmlParserFactoryMethod
        /// key on Create, so the parser sends that XML element to this model's factory.
        /// </summary>
        private const string TableName = "Table";
        private const string DesignNamespace = "http://www.ni.com/Controls.LabVIEW.Design";
        /// <summary>
        /// Value
        /// </summary>
        public const string ValueName = "Value";
        /// <summary>
        /// Element Type
        /// </summary>
        public const string ElementTypeName = "ElementType";
        /// <summary>
        /// Table Element
        /// </summary>
        public const string TableElementName = "TableElement";
        /// <summary>
        /// Is Header Editable
        /// </summary>
        public const string IsHeaderEditableName = "IsHeaderEditable";
        /// <summary>
        /// ColumnHeaders
        /// </summary>
        public const string ColumnHeadersName = "ColumnHeaders";
        /// <summary>
        /// RowHeaders
        /// </summary>
        public const string RowHeadersName = "RowHeaders";
        /// <summary>
        /// Column widths
        /// </summary>
        public const string ColumnWidthsName = "ColumnWidths";
        /// <summary>
        /// Row Heights
        /// </summary>
        public const string RowHeightsName = "RowHeights";
        /// <summary>
        /// Sorted Columns
        /// </summary>
        public const string SortedColumnsName = "SortedColumns";
        #endregion

        #region Symbols
        /// <summary>
        /// Value
        /// </summary>
        /// <include file='DocFiles\TableModel.xml' path='docs/symbol[@name="Value"]/*' />
        public static readonly PropertySymbol ValueSymbol = ExposePropertySymbol<TableModel>(ValueName);

        /// <summary>
        /// Element Type
        /// </summary>
        public static readonly PropertySymbol ElementTypeSymbol = ExposePropertySymbol<TableModel>(
            ElementTypeName,
            NITypes.String);

        /// <summary>
        /// Table Element
        /// </summary>
        /// <include file='DocFiles\TableModel.xml' path='docs/symbol[@name="TableElement"]/*' />
        public static readonly PropertySymbol TableElementSymbol = ExposePropertySymbol<TableModel>(
            TableElementName);

        /// <summary>
        /// Is Header Editable
        /// </summary>
        /// <include file='DocFiles\TableModel.xml' path='docs/symbol[@name="IsHeaderEditable"]/*' />
        public static readonly PropertySymbol IsHeaderEditableSymbol = ExposePropertySymbol<TableModel>(
            IsHeaderEditableName, true);

        /// <summary>
        /// Column Headers
        /// </summary>
        /// <include file='DocFiles\TableModel.xml' path='docs/symbol[@name="ColumnHeaders"]/*' />
        public static readonly PropertySymbol ColumnHeadersSymbol =
            ExposePropertySymbol<TableModel>(
                name: ColumnHeadersName,
                persistenceInfo: new IndexedDictionarySerializer<string>());

        /// <summary>
        /// Row Headers
        /// </summary>
        /// <include file='DocFiles\TableModel.xml' path='docs/symbol[@name="RowHeaders"]/*' />
        public static readonly PropertySymbol RowHeadersSymbol =
            ExposePropertySymbol<TableModel>(
                name: RowHeadersName,
                persistenceInfo: new IndexedDictionarySerializer<string>());

        /// <summary>
        /// Column Widths
        /// </summary>
        /// <include file='DocFiles\TableModel.xml' path='docs/symbol[@name="ColumnWidths"]/*' />
        public static readonly PropertySymbol ColumnWidthsSymbol = ExposePropertySymbol<TableModel>(
            name: ColumnWidthsName,
            persistenceInfo: new IndexedDictionarySerializer<DataViewerLength>());

        /// <summary>
        /// Row Heights
        /// </summary>
        /// <include file='DocFiles\TableModel.xml' path='docs/symbol[@name="RowHeights"]/*' />
        public static readonly PropertySymbol RowHeightsSymbol = ExposePropertySymbol<TableModel>(
            name: RowHeightsName,
            persistenceInfo: new IndexedDictionarySerializer<CellLength>());

        /// <summary>
        /// Columns Sorted
        /// </summary>
        /// <include file='DocFiles\TableModel.xml' path='docs/symbol[@name="SortedColumns"]/*' />
        public static readonly PropertySymbol SortedColumnsSymbol = ExposePropertySymbol<TableModel>(
            name: SortedColumnsName,
            persistenceInfo: new IndexedDictionarySerializer<ListSortDirection>());
        #endregion

        /// <summary>
        /// Builds the equivalent of {Binding Path=[IsAllocated], Converter={StaticResource
        /// BlankNumericValueFormatter}, ConverterParameter={StaticResource ValueFormatter}}.
        /// GetTableElementXaml puts it in place of the cell element's ValueFormatter element and
        /// registers both resource keys on the template. This one static object is assigned into
        /// every generated template, so it is shared across all tables.
        /// </summary>
        private static readonly MarkupExtension _valueFormatterBinding = new MarkupExtension()
        {
            Name = new NameWithNamespace("Binding", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"),
            Properties =
            {
                {(NameWithNamespace)"Path", "[IsAllocated]"},
                {(NameWithNamespace)"Converter",
                new MarkupExtension()
                {
                                Name = new NameWithNamespace("StaticResource", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"),
                                Properties =
                                {
                                    {new NameWithNamespace("BlankNumericValueFormatter", string.Empty), null}
                                }
                            }},
                {(NameWithNamespace)"ConverterParameter",
                    new MarkupExtension()
                    {
                                Name = new NameWithNamespace("StaticResource", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"),
                                Properties =
                                {
                                    {new NameWithNamespace("ValueFormatter", string.Empty), null}
                                }
                            }}
            }
        };

        /// <inheritdoc/>
        public override string ControlProxyKind { get; } = @"NationalInstruments.Controls.Table";

        /// <summary>
        /// Outside code gets instances through Create, which runs Initialize(info) after
        /// construction.
        /// </summary>
        private TableModel()
        {
        }

        #region Properties

        /// <summary>
        /// Gets or sets the value of the ValueName property.
        /// </summary>
        /// <include file='DocFiles\TableModel.xml' path='docs/property[@name="Value"]/*' />
        public Object Value
        {
            // Stored as an immediate value. HandleElementTypeChanged sets it to null when the
            // element type switches between numeric and non-numeric.
            get { return ImmediateValueOrDefault<Object>(ValueSymbol); }
            set { SetOrReplaceImmediateValue(ValueSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the value of the ElementTypeName property.
        /// </summary>
        /// <include file='DocFiles\TableModel.xml' path='docs/property[@name="ElementType"]/*' />
        public NIType ElementType
        {
            get { return ImmediateValueOrDefault<NIType>(ElementTypeSymbol); }
            set
            {
                // The old type is read before the store so HandleElementTypeChanged can compare
                // numeric-ness. The store comes first, so RepresentationType already reflects the
                // new type during the follow-up updates. These run even when the type is
                // unchanged, and then only the Value data type is refreshed.
                var oldElementType = ElementType;
                var newElementType = value;

                SetOrReplaceImmediateValue(ElementTypeSymbol, newElementType);

                HandleElementTypeChanged(oldElementType, newElementType);
            }
        }

        /// <summary>
        /// Gets or sets the value of the TableElementName property.
        /// </summary>
        /// <include file='DocFiles\TableModel.xml' path='docs/property[@name="TableElement"]/*' />
        public VisualModel TableElement
        {
            // Resolves to null when no expression is set, when the expression is not a
            // ModelExpression, or when its model is not a VisualModel.
            get { return (GetPropertyExpression(TableElementSymbol) as ModelExpression)?.Model as VisualModel; }
            set
            {
                // Assigning an element of the same runtime class as the current one does nothing,
                // so the existing instance and its settings are kept. Switching string to numeric
                // therefore does replace the element, but Int32 to Double does not.
                if (TableElement != null && value.GetType() == TableElement.GetType())
                {
                    return;
                }
                if (TableElement != null)
                {
                    // The old element is detached only if this table owns it as a component.
                    var component = TableElement;
                    if (component.Owner == this)
                    {
                        this.RemoveComponent(component);
                    }
                }

                if (value != null)
                {
                    // The new child takes the table's control or indicator mode before it is
                    // added, so its editability matches IsReadOnly from the start.
                    value.SetDirectionality(Directionality);
                    this.AddComponent(value);
                    SetPropertyExpression(TableElementSymbol, new ModelExpression(value));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the IsHeaderEditableName property.
        /// </summary>
        /// <include file='DocFiles\TableModel.xml' path='docs/property[@name="IsHeaderEditable"]/*' />
        public bool IsHeaderEditable
        {
            // When the table is, or is part of, a typedef, VisitProperty writes false to XAML
            // regardless of this stored value.
            get { return ImmediateValueOrDefault<bool>(IsHeaderEditableSymbol); }
            set { SetOrReplaceImmediateValue(IsHeaderEditableSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the value of the ColumnHeadersName property.
        /// </summary>
        /// <include file='DocFiles\TableModel.xml' path='docs/property[@name="ColumnHeaders"]/*' />
        public IDictionary<int, string> ColumnHeaders
        {
            // Sparse map from column index to header text, persisted by
            // IndexedDictionarySerializer and written to XAML as a string by
            // IndexedDictionaryConverter in VisitProperty. The row, width, height and sort maps
            // below follow the same pattern.
            get { return ImmediateValueOrDefault<IDictionary<int, string>>(ColumnHeadersSymbol); }
            set { SetOrReplaceImmediateValue(ColumnHeadersSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the value of the RowHeadersName property.
        /// </summary>
        /// <include file='DocFiles\TableModel.xml' path='docs/property[@name="RowHeaders"]/*' />
        public IDictionary<int, string> RowHeaders
        {
            get { return ImmediateValueOrDefault<IDictionary<int, string>>(RowHeadersSymbol); }
            set { SetOrReplaceImmediateValue(RowHeadersSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the value of the ColumnWidthsName property.
        /// </summary>
        /// <include file='DocFiles\TableModel.xml' path='docs/property[@name="ColumnWidths"]/*' />
        public IDictionary<int, DataViewerLength> ColumnWidths
        {
            get { return ImmediateValueOrDefault<IDictionary<int, DataViewerLength>>(ColumnWidthsSymbol); }
            set { SetOrReplaceImmediateValue(ColumnWidthsSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the value of the RowHeightsName property.
        /// </summary>
        /// <include file='DocFiles\TableModel.xml' path='docs/property[@name="RowHeights"]/*' />
        public IDictionary<int, CellLength> RowHeights
        {
            get { return ImmediateValueOrDefault<IDictionary<int, CellLength>>(RowHeightsSymbol); }
            set { SetOrReplaceImmediateValue(RowHeightsSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the value of the SortedColumnsName property.
        /// </summary>
        /// <include file='DocFiles\TableModel.xml' path='docs/property[@name="SortedColumns"]/*' />
        public Dictionary<int, ListSortDirection> SortedColumns
        {
            // Unlike the other index maps this is a concrete Dictionary.
            // CanUserSortColumnsChanging seeds it when sorting is turned on.
            get { return ImmediateValueOrDefault<Dictionary<int, ListSortDirection>>(SortedColumnsSymbol); }
            set { SetOrReplaceImmediateValue(SortedColumnsSymbol, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates a new <see cref="TableModel"/>
        /// </summary>
        /// <param name="info"></param>
        [XmlParserFactoryMethod(TableName, DesignNamespace)]
        public static TableModel Create(IElementCreateInfo info)
        {
            // Used both by the XML parser, through the attribute, and for new tables. Initialize
            // must run before the model is used.
            var tableModel = new TableModel();
            tableModel.Initialize(info);
            return tableModel;
        }

        /// <summary>
        /// Creates and generates a new DataTemplate for the configured <see cref="TableElement"/>.
        /// This method exposes the <see cref="_valueFormatterBinding"/> to the
        /// context as a resource, provided by the <see cref="TableModel"/>.
        /// </summary>
        /// <returns>A Table cell DataTemplate</returns>
        public DataTemplate GetCellTemplate()
        {
            // A null context makes GetTableElementXaml build a fresh save and projected-source
            // context. The generated XAML text is then parsed back into a live DataTemplate, and
            // the result is null when no TableElement is set.
            var tableElementXaml = GetTableElementXaml(null);
            return tableElementXaml != null ? (DataTemplate)XamlReader.Parse(tableElementXaml.ToString()) : null;
        }

        void HandleElementTypeChanged(NIType oldType, NIType newType)
        {
            // For example, an element type of Double becomes a 2D Double array, and that is set as
            // the data type of the Value property. Value is then reconciled, and finally the child
            // element.
            var representationType = NITypeExtensions.MakeArray(newType, 2);

            this.ToBindable().UpdateDataTypeOfProperty(ValueSymbol, representationType);

            UpdateTableValueForTypeChange(oldType, newType);
            UpdateTableElementForTypeChange(oldType, newType);
        }

        void UpdateTableValueForTypeChange(NIType oldType, NIType newType)
        {
            // The XOR is true only when exactly one side is numeric. String to Double clears
            // Value, while Int32 to Double keeps it.
            if (newType.IsNumeric() ^ oldType.IsNumeric())
            {
                // Clear Value if we go between an LVTable of strings and an LVTable of string-Numeric,
                // since float Value data cannot be used by string-Numeric Table element (does not include Numeric Type Definition Source).
                Value = null;
            }
        }

        void UpdateTableElementForTypeChange(NIType oldType, NIType newType)
        {
            // The same XOR decides whether to replace the child with a freshly created element of
            // the other kind.
            if (newType.IsNumeric() ^ oldType.IsNumeric())
            {
                //Missing compatibility between main control and child elements can result in suppressed LabVIEW code.
                //Switch between StringControlModel and NumericTextBoxModel as TableElement based on the newly configured type.
                TableElement = TryGetVisualModelForNIType(newType);
            }

            // This covers changes within one kind, for example Int32 to Double: the existing
            // numeric element is kept and, if it implements IAdaptToType, adapted through its
            // default bindable property. Elements that do not implement it are left as they are.
            if (TableElement.GetControlType() != newType)
            {
                (TableElement as IAdaptToType)?.TryAdaptToType(newType, TableElement.ToBindable().DefaultBindableProperty);
            }
        }

        /// <summary>
        /// Numeric types get a NumericTextBoxModel adapted to that exact type on its Value symbol.
        /// Every other type falls through to a plain StringControlModel.
        /// </summary>
        private static VisualModel TryGetVisualModelForNIType(NIType type)
        {
            if (type.IsNumeric())
            {
                var numericText = NumericTextBoxModel.Create(ElementCreateInfo.ForNew);
                numericText.TryAdaptToType(type, NumericControlModel.ValueSymbol);
                numericText.ButtonsVisibility = NationalInstruments.Core.SMVisibility.Collapsed; // Buttons are not part of LVTable Element numerics.
                return numericText;
            }
            // Note: Booleans are not supported as Table elements.

            return StringControlModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc/>
        protected override void CanUserSortColumnsChanging(bool newValue)
        {
            // Only enabling sorting does anything. An existing non-empty map is kept, and
            // disabling sorting leaves the map untouched.
            if (newValue)
            {
                if (SortedColumns == null || SortedColumns.Count == 0)
                {
                    // Initialize with a value in the Dictionary to make LabVIEW use the DataViewerConfiguration.
                    // When you have sortable columns, but nothing sorted, LabVIEW uses the value of the 0 column to sort the column.
                    SortedColumns = new Dictionary<int, ListSortDirection>()
                    {
                        [0] = ListSortDirection.Ascending,
                    };
                }
            }
        }

        #endregion

        #region Information

        /// <inheritdoc/>
        public override XName XmlElementName
        {
            // Must match the XmlParserFactoryMethod on Create so that saved and reloaded tables
            // round-trip through the same element name.
            get { return XName.Get(TableName, DesignNamespace); }
        }

        /// <inheritdoc/>
        public override XamlGenerationHelper XamlGenerationHelper
        {
            // The helper holds no state, so a new one per call is enough.
            get { return new TableXamlGenerationHelper(); }
        }

        /// <inheritdoc />
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Value's runtime type is not stored. It is derived from RepresentationType, the 2D
            // array of ElementType, converted by PFTypes.
            if (identifier.Name == ValueName)
            {
                return PFTypes.NITypeToRuntimeType(RepresentationType);
            }

            return base.GetPropertyType(identifier);
        }

        /// <inheritdoc />
        protected override void AddParsedComponent(Element component)
        {
            // The base adds the component first. Then any parsed visual child that is not a panel
            // label goes through the TableElement setter, which ignores a child of the same class
            // as the current element.
            base.AddParsedComponent(component);
            var visualModel = component as VisualModel;
            if (visualModel != null && !(component is IPanelLabel))
            {
                TableElement = visualModel;
            }
        }

        /// <inheritdoc />
        protected override IList<IDiagramEvent> SetupDiagramEvents()
        {
            var diagramEvents = base.SetupDiagramEvents();
            // Adds a value-changed event on top of the base class's diagram events.
            diagramEvents.Add(new ValueChangedDiagramEvent(this));
            return diagramEvents;
        }

        /// <inheritdoc />
        public override QueryResult<T> QueryService<T>()
        {
            // Answers a request for a property type provider with one that describes the Value
            // property for a given data type. Every other service request goes to the base.
            if (typeof(T) == typeof(IDescribePropertyTypeProvider))
            {
                return new QueryResult<T>(new PropertyTypeDescriberProvider(
                    this,
                    dataType => new BoundPropertyTypeDescriber(ValueName, dataType)) as T);
            }

            return base.QueryService<T>();
        }

        #endregion

        #region Xaml Serialization

        /// <summary>
        /// Generates the Xaml for the current <see cref="TableElement"/>.
        /// </summary>
        /// <param name="context">Xaml generation context to use when generating the UIModel.</param>
        /// <returns></returns>
        TypelessXamlElement GetTableElementXaml(XamlGenerationContext context)
        {
            // Without a child there is nothing to template, so both GetCellTemplate and
            // GenerateAdditionalData receive null.
            if (TableElement == null)
            {
                return null;
            }

            if (context == null)
            {
                // This default context is used when GetCellTemplate builds a template outside a
                // larger XAML generation pass.
                context = new XamlGenerationContext(XamlGeneratingHints.IsUsedForProjectedSourceGeneration | XamlGeneratingHints.Save);
            }
            else
            {
                // make sure that we get our own local resource helper, otherwise all local resources will be added to the root DataTemplate
                context = new XamlGenerationContext(
                    context.Hints,
                    context.IdGeneratorForRuntime);
            }

            TypelessXamlElement valueFormatter = null;

            // The callback edits the child's XAML before it is wrapped in a DataTemplate. Height
            // and Width are stripped so the cell's size comes from the table's column widths and
            // row heights rather than the child's own layout size.
            TypelessXamlElement dataTemplate = DataTemplateXamlHelpers.CreateDataTemplate(
                TableElement,
                context,
                (xaml, helper) =>
                {
                    // Remove height, width attributes
                    xaml.AttributePropertyValues.Remove(helper.AttributeName(TableElement, VisualModel.HeightSymbol));
                    xaml.AttributePropertyValues.Remove(helper.AttributeName(TableElement, VisualModel.WidthSymbol));

                    // FirstOrDefault on a dictionary yields a default KeyValuePair with a null Key
                    // when nothing matches, which is why the check below is on Key.
                    var valueFormatterXamlElement = xaml.ElementPropertyValues.FirstOrDefault(e => e.Key.Name == "ValueFormatter");
                    if (valueFormatterXamlElement.Key != null)
                    {
                        xaml.ElementPropertyValues.Remove(valueFormatterXamlElement.Key);
                        // The formatter is moved from a nested element to an attribute holding the
                        // shared binding. Its original XAML is captured in valueFormatter, which
                        // is read only after CreateDataTemplate returns.
                        xaml.AttributePropertyValues[valueFormatterXamlElement.Key] = _valueFormatterBinding;
                        valueFormatter = valueFormatterXamlElement.Value as TypelessXamlElement;
                    }
                });

            if (valueFormatter != null)
            {
                // Add both the ValueFormatter and the BlankNumericValueFormatter (which is used to bind the [IsAllocated] property to)
                using (context.CreateLocalResourceHelper(dataTemplate, false))
                {
                    // These keys must match the StaticResource names inside
                    // _valueFormatterBinding, or the cell binding will not resolve. The helper is
                    // scoped to dataTemplate, so the resources land on the template itself.
                    context.LocalResourceHelper.AddKeyedResource("ValueFormatter", valueFormatter);
                    context.LocalResourceHelper.AddKeyedResource(
                        "BlankNumericValueFormatter",
                        new TypelessXamlElement(new NameWithNamespace(
                            "BlankNumericValueFormatter",
                            ReflectionHelpers.GetXmlnsFromType(typeof(BlankNumericValueFormatter)))));
                }
            }

            return dataTemplate;
        }

        #endregion

        private static Type GetControlType()
        {
            // The runtime control type that TableXamlGenerationHelper reports as ControlType.
            return typeof(Controls.Table);
        }

        #region Nested Helper Classes

        /// <summary>
        /// Drives XAML output for TableModel. The base visits properties and components, and this
        /// class redirects table-specific ones, skips the child element and adds the cell template
        /// and runtime attributes at the end.
        /// </summary>
        private sealed class TableXamlGenerationHelper : TabularControlXamlGenerationHelperBase
        {
            /// <inheritdoc />
            public override Type ControlType
            {
                get { return GetControlType(); }
            }

            /// <inheritdoc/>
            public override bool HasSkins { get { return false; } }

            /// <inheritdoc/>
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                switch (propertyName.Name)
                {
                    // Value is emitted as the runtime control's ItemsSource.
                    // GenerateAdditionalData later looks up that attribute to attach a converter.
                    case ValueName:
                        return new NameWithNamespace("ItemsSource", string.Empty);
                    case ColumnHeadersName:
                    case ColumnWidthsName:
                    case RowHeadersName:
                    case RowHeightsName:
                    case SortedColumnsName:
                    case IsHeaderEditableName:
                        // Table-specific properties use their own names as attribute names instead
                        // of the base mapping.
                        return DefaultAttributeName(propertyName);
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }

            /// <inheritdoc/>
            public override void VisitComponent(UIModel model, UIModel component, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // The cell element is emitted only as the CellTemplate in GenerateAdditionalData,
                // so it is kept out of the normal component output.
                if (!ReferenceEquals(component, (model as TableModel).TableElement))
                {
                    base.VisitComponent(model, component, uiElement, context);
                }
            }

            /// <inheritdoc />
            public override void VisitProperty(
                UIModel model,
                PropertySymbol propertySymbol,
                PropertyExpression propertyValue,
                TypelessXamlElement uiElement,
                XamlGenerationContext context)
            {
                // For a model that is not a TableModel, this method emits nothing for any
                // property.
                var tableModel = model as TableModel;
                if (tableModel != null)
                {
                    switch (propertySymbol.Name)
                    {
                        // Skipped here because GenerateAdditionalData writes IsReadOnly itself, so
                        // it is not emitted twice.
                        case "IsReadOnly":
                            break;
                        case ColumnHeadersName:
                            // Each index map is written as a single attribute string by
                            // IndexedDictionaryConverter of the matching element type, mirroring
                            // the serializers registered on the symbols.
                            var columnConverter = new IndexedDictionaryConverter<string>();
                            uiElement.AttributePropertyValues.Add(
                                AttributeName(model, propertySymbol),
                                columnConverter.ConvertToString(tableModel.ColumnHeaders));
                            break;
                        case RowHeadersName:
                            var rowConverter = new IndexedDictionaryConverter<string>();
                            uiElement.AttributePropertyValues.Add(
                                AttributeName(model, propertySymbol),
                                rowConverter.ConvertToString(tableModel.RowHeaders));
                            break;
                        case ColumnWidthsName:
                            var columnWidthConverter = new IndexedDictionaryConverter<DataViewerLength>();
                            uiElement.AttributePropertyValues.Add(
                                AttributeName(model, propertySymbol),
                                columnWidthConverter.ConvertToString(tableModel.ColumnWidths));
                            break;
                        case RowHeightsName:
                            var rowHeightConverter = new IndexedDictionaryConverter<CellLength>();
                            uiElement.AttributePropertyValues.Add(
                                AttributeName(model, propertySymbol),
                                rowHeightConverter.ConvertToString(tableModel.RowHeights));
                            break;
                        case SortedColumnsName:
                            var sortedColHeaderConverter = new IndexedDictionaryConverter<ListSortDirection>();
                            uiElement.AttributePropertyValues.Add(
                                AttributeName(model, propertySymbol),
                                sortedColHeaderConverter.ConvertToString(tableModel.SortedColumns));
                            break;
                        case IsHeaderEditableName:
                            // Header editing is turned off in the output whenever the table is, or
                            // belongs to, a typedef.
                            var isHeaderEditable = tableModel.IsHeaderEditable && !tableModel.IsOrPartOfTypedef();
                            uiElement.AttributePropertyValues.Add(AttributeName(model, propertySymbol), isHeaderEditable);
                            break;
                        default:
                            base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                            break;
                    }
                }
            }

            /// <inheritdoc/>
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // Runs after the properties and components have been visited, so the ItemsSource
                // attribute produced for Value is already present on uiElement.
                var tableModel = (TableModel)model;

                var dataTemplate = tableModel.GetTableElementXaml(context);
                // The template is placed in the same XML namespace as the table element's own
                // type.
                uiElement.ElementPropertyValues.Add(new NameWithNamespace("CellTemplate", uiElement.ParsedType.Namespace), dataTemplate);

                uiElement.AttributePropertyValues.Add((NameWithNamespace)"IsReadOnly", tableModel.IsReadOnly);

                // Attaches the table context menu through an attached property whose namespace is
                // taken from TableContextMenuManager's type.
                var contextMenuProperty = new NameWithNamespace(TableContextMenuManager.AttachContextMenuPropertyName, ReflectionHelpers.GetXmlnsFromType(typeof(TableContextMenuManager)));
                uiElement.AttributePropertyValues.Add(contextMenuProperty, true);

                var elementType = PFTypes.NITypeToRuntimeType(tableModel.ElementType);

                // Builds an x:Type extension naming the runtime element type. It is passed as the
                // converter parameter so the items-source converter knows the cell type.
                var typeExtension = new MarkupExtension()
                {
                    Name = new NameWithNamespace("Type", "http://schemas.microsoft.com/winfx/2006/xaml"),
                };

                typeExtension.Properties.Add(new NameWithNamespace(elementType.Name, ReflectionHelpers.GetXmlnsFromType(elementType)), elementType);

                var itemsSourceMarkup = new MarkupExtension()
                {
                    Name = new NameWithNamespace("StaticResource", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"),
                };

                // AddKeyedResource returns the key under which the converter type is registered,
                // and the StaticResource then refers to that key.
                var converterName = context.ResourceHelper.AddKeyedResource(typeof(DataViewerItemsSourceConverter));
                itemsSourceMarkup.Properties.Add(new NameWithNamespace(converterName, string.Empty), null);

                var itemsSourceValue =
                    uiElement.AttributePropertyValues.FirstOrDefault(
                        a => a.Key.Name == DataViewer.ItemsSourceProperty.Name);
                var itemsSourceXaml = itemsSourceValue.Value as MarkupExtension;

                // Converter and parameter are attached only when ItemsSource is a markup extension
                // such as a binding. A literal value or a missing attribute is left as it is.
                if (itemsSourceXaml != null)
                {
                    itemsSourceXaml.Properties.Add(new NameWithNamespace("ConverterParameter", string.Empty), typeExtension);
                    itemsSourceXaml.Properties.Add(new NameWithNamespace("Converter", string.Empty), itemsSourceMarkup);
                }

                // Proxy type descriptors are generated for Value using the 2D representation type,
                // for the top-left visible cell through the tabular resolver, and for Headers as a
                // 1D string array.
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptorsOfValueProperty(uiElement, context, tableModel.RepresentationType);

                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors<TabularProxyTypeResolver>(
                    uiElement,
                    context,
                    "TableProxy_TopLeftVisibleCell",
                    typeof(RuntimeAttachedProperties),
                    "TopLeftVisibleCell",
                    "TopLeftVisibleCellProxyTypeDescriptor");

                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors(
                    uiElement,
                    context,
                    NITypes.StringArray1D,
                    typeof(RuntimeAttachedProperties),
                    "Headers",
                    "HeadersProxyTypeDescriptor");

                // The base runs last, after all table-specific attributes have been added.
                base.GenerateAdditionalData(model, uiElement, context);
            }
        }

        #endregion

        #region IDataTypeOwner

        /// <summary>
        /// <see cref="IDataTypeReferenceOwner.SetOwnedDataType(NIType, PropertySymbol)"/>
        /// </summary>
        void IDataTypeReferenceOwner.SetOwnedDataType(
            NIType dataType,
            PropertySymbol symbol)
        {
            // The symbol is ignored. The type goes through the RepresentationType setter, which
            // validates it and may throw.
            RepresentationType = dataType;
        }

        /// <summary>
        /// <see cref="IDataTypeReferenceOwner.GetOwnedDataType(PropertySymbol)"/>
        /// </summary>
        NIType IDataTypeReferenceOwner.GetOwnedDataType(
            PropertySymbol symbol)
        {
            return RepresentationType;
        }

        /// <summary>
        /// Gets or sets the 2D array type of the table values.
        /// </summary>
        public NIType RepresentationType
        {
            // For example, an ElementType of String yields a 2D String array, wrapped as a typedef
            // by MakeTypedefIfNeeded when required.
            get { return this.MakeTypedefIfNeeded(ElementType.MakeArray(2)); }
            set
            {
                // A 2D Int32 array passes and sets ElementType to Int32, which triggers
                // HandleElementTypeChanged. A 1D string array or a 2D Boolean array throws
                // instead.
                if (!LVTablePropertyTypeModerator.IsCompatibleType(value))
                {
                    throw new InvalidOperationException($"{value} is an invalid type for Table.");
                }

                ElementType = value.GetElementType();
            }
        }

        #endregion

        #region PropertyTypeModerator

        /// <summary>
        /// Returns a new PropertyTypeModerator for this Panel Control.
        /// </summary>
        /// <returns>PropertyTypeModerator</returns>
        public PropertyTypeModerator CreateModerator()
        {
            // A new moderator is created per call, and each one holds this table for reading
            // RepresentationType.
            return new LVTablePropertyTypeModerator(this);
        }

        private sealed class LVTablePropertyTypeModerator : PropertyTypeModerator
        {
            private readonly TableModel _tableModel;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="tableModel"></param>
            public LVTablePropertyTypeModerator(TableModel tableModel)
                : base(tableModel)
            {
                _tableModel = tableModel;
            }

            /// <summary>
            /// Value is the only property the moderator treats as bindable.
            /// </summary>
            public override string DefaultProperty
            {
                get { return TableModel.ValueName; }
            }

            protected override PropertyBindingBehavior DefaultPropertyBindingBehavior
            {
                // The default binding behavior is read live from the table's current 2D
                // representation type.
                get { return new PropertyBindingBehavior(_tableModel.RepresentationType, true); }
            }

            protected override PropertyTypeCompatibilityResult IsCompatibleBehaviorCore(
                string propertyName,
                PropertyBindingBehavior newBehavior)
            {
                // Any property other than Value reports IncompatibleBehavior, whatever its type.
                if (propertyName != TableModel.ValueName)
                {
                    return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.IncompatibleBehavior);
                }

                // For Value the result depends only on the type check: a match is FullyCompatible,
                // and anything else is IncompatibleProperty.
                return new PropertyTypeCompatibilityResult(IsCompatibleType(newBehavior.DataType)
                    ? PropertyTypeCompatibility.FullyCompatible
                    : PropertyTypeCompatibility.IncompatibleProperty);
            }

            /// <summary>
            /// Returns true is element type is compatible.
            /// </summary>
            /// <param name="type"></param>
            /// <returns></returns>
            private static bool IsCompatibleElementType(NIType type)
            {
                // No Enum, Time, Path, TDMS file refnum, Time, Variant
                return type.IsString() || type.IsNumeric();
            }

            /// <summary>
            /// Returns true if the DataType is array of 2D and element type is compatible.
            /// </summary>
            /// <param name="type"></param>
            /// <returns></returns>
            public static bool IsCompatibleType(NIType type)
            {
                // Both conditions must hold. A 2D Double array passes, while a 3D string array
                // fails on rank and a 2D Boolean array fails on element type.
                bool isRankCompatible = type.GetRankIfArray() == 2;
                bool isElementTypeCompatible = IsCompatibleElementType(type.GetElementTypeIfArray());
                return isRankCompatible && isElementTypeCompatible;
            }
        }

        #endregion

        #region TypeChange

        /// <inheritdoc/>
        /// <include file='DocFiles\TableModel.xml' path='docs/event[@name="TypeChanged"]/*' />
        public event TypeChangeEventHandler TypeChanged;

        /// <inheritdoc />
        protected virtual void OnTypeChanged(NIType oldType, NIType newType)
        {
            // Raises TypeChanged with the old and new types, and does nothing when there are no
            // subscribers.
            TypeChanged?.Invoke(this, new TypeChangeEventArgs(oldType, newType));
        }

        #endregion

        #region IUIModelContext
        /// <summary>
        /// The IUIModelContext members take no action. CreateUniqueName returns the requested name
        /// unchanged, so duplicate names are not adjusted.
        /// </summary>
        public void AddToContext(IEnumerable<UIModel> addedModels)
        {
        }

        public void RemoveFromContext(IEnumerable<Tuple<UIModel, IUIModelContext>> removedContent)
        {
        }

        public string CreateUniqueName(string desiredName, UIModel modelToAdd)
        {
            return desiredName;
        }
        #endregion

        #region IDirectionalControl
        public Directionality Directionality {
            get
            {
                // Directionality is not stored. A read-only table is an Indicator and an editable
                // one is a Control.
                return IsReadOnly ? Directionality.Indicator : Directionality.Control;
            }
            set {
                // The child element is updated first, even when the table's own value is
                // unchanged. The old value is then read from IsReadOnly, which the child update
                // does not change.
                var directional = TableElement as IDirectionalControl;
                if (directional != null)
                {
                    directional.Directionality = value;
                }

                var oldValue = Directionality;
                if (value != oldValue)
                {
                    // The change is enlisted before IsReadOnly is written, so the transaction also
                    // reports a Directionality change.
                    TransactionRecruiter.EnlistPropertyChanged(this, IDirectionalControlConstants.DirectionalityName);
                    this.IsReadOnly = (value == Directionality.Indicator);
                }

                if (value == Directionality.Control)
                {
                    // Becoming a Control turns off user column sorting, even when the table was
                    // already a Control. Becoming an Indicator does not turn it back on.
                    this.CanUserSortColumns = false;
                }
            }
        }
        #endregion
    }
}
