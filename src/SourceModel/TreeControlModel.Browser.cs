/*
 * Generates the browser representation of the tree control, as HTML attributes or JSON properties
 * depending on the generation hints, and adds native proxy data to the XAML proxy element. The
 * base generator handles most properties, and the overrides here step in for tree-specific ones.
 * GetPropertiesToGenerate drops two tabular-only symbols. TryGenerateHtmlProperty and
 * TryGenerateJsonProperty intercept DataSource, selection and selection-mode values before falling
 * back to the base. ShouldGenerateModel suppresses the child column models, so
 * GenerateAdditionalData writes all column headers and widths as two string arrays on the tree
 * element itself.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Json;
using System.Linq;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.FuseControlsImplementation;
using NationalInstruments.FuseControlsImplementation.XamlGeneration.CommonXml;

namespace NationalInstruments.Controls.SourceModel
{
    partial class TreeControlModel
    {
        /// <summary>
        /// Constructs an html element in the context of a TreeControl.
        /// </summary>
        protected class TreeHtmlGenerator : PanelControlHtmlGenerator
        {
            /// <inheritdoc/>
            public override string JsonModelKind => "niTreeGrid";

            /// <inheritdoc/>
            public override string HtmlElementName => "ni-tree-grid";

            /// <summary>
            /// Each attribute name is used twice: once when the attribute is written in
            /// TryGenerateHtmlProperty and once in GetReservedHtmlAttributeNames, so the two places
            /// stay consistent.
            /// </summary>
            private string DataSourceHtmlAttributeName => "ni-data-source";

            private string AllowSelectionHtmlAttributeName => "selection_enabled";

            private string SelectionHtmlAttributeName => "selected-paths";

            /// <inheritdoc />
            public override IEnumerable<HtmlPropertyToGenerate> GetPropertiesToGenerate(UIModel model)
            {
                // Starts from the base property set so that shared panel properties are still
                // emitted.
                var properties = base.GetPropertiesToGenerate(model);

                // Removes the alternating-row-background and column-sorting symbols inherited from
                // the tabular model, so neither is ever emitted for the tree element.
                return properties.Where(prop =>
                    prop.PropertySymbol != TabularControlModel.AlternatingRowBackgroundsSymbol &&
                    prop.PropertySymbol != TabularControlModel.CanUserSortColumnsSymbol
                );
            }

            /// <inheritdoc />
            public override void GenerateAdditionalNativeProxyData(
                VisualModel model,
                TypelessXamlElement proxyElement,
                XamlGenerationContext context)
            {
                // The base proxy data is added first, and the tree-specific attributes and
                // descriptors are appended to it.
                base.GenerateAdditionalNativeProxyData(model, proxyElement, context);
                var treeModel = (TreeControlModel)model;

                // Only ZeroOrMore and OneOrMore count as multi-select; One and ZeroOrOne give
                // false.
                var multiSelect = treeModel.SelectionMode == SMTreeSelectionMode.ZeroOrMore ||
                                  treeModel.SelectionMode == SMTreeSelectionMode.OneOrMore;
                var xmlns = ReflectionHelpers.GetXmlnsFromType(typeof(RuntimeAttachedProperties));
                proxyElement.AttributePropertyValues.Add(
                    new NameWithNamespace("RuntimeAttachedProperties.IsMultiSelect", xmlns), multiSelect);

                // The describer supplies the NI types of the tree's bound properties, which the
                // descriptors below are built from.
                var descriptor = ControlExtensions.GetPropertyTypeDescriber(treeModel, null);
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors(proxyElement, context, descriptor.GetNITypeOfProperty(null, "SelectedData"), typeof(RuntimeAttachedProperties), "SelectedData", "SelectedDataProxyTypeDescriptor");
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptorsOfValueProperty(proxyElement, context, descriptor.GetNITypeOfProperty(string.Empty, "DataSource")); // Generate a type descriptor for the DataSource since this element always has Name == string.Empty
                // Column headers, selection and disabled items are all described as
                // one-dimensional string arrays, independent of the data source type.
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors(
                    proxyElement,
                    context,
                    NITypes.StringArray1D,
                    typeof(RuntimeAttachedProperties),
                    "ColumnHeaders",
                    "ColumnHeadersProxyTypeDescriptor");
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors(
                    proxyElement,
                    context,
                    NITypes.StringArray1D,
                    typeof(RuntimeAttachedProperties),
                    "Selection",
                    "SelectionProxyTypeDescriptor");
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors(
                    proxyElement,
                    context,
                    NITypes.StringArray1D,
                    typeof(RuntimeAttachedProperties),
                    "DisabledItems",
                    "DisabledItemsProxyTypeDescriptor");
            }

            /// <inheritdoc />
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                // Lists every attribute this generator writes itself, including those from
                // GenerateAdditionalData and TryGenerateHtmlProperty, on top of the base list.
                return base.GetReservedHtmlAttributeNames(model).Concat(new[] {
                        "column-headers",
                        "column-widths",
                        DataSourceHtmlAttributeName,
                        "selection-mode",
                        AllowSelectionHtmlAttributeName,
                        SelectionHtmlAttributeName,
                    }
                );
            }

            /// <inheritdoc />
            public override void GenerateAdditionalData(UIModel model, TypelessHtmlElement uiElement, IHtmlGenerationContext context)
            {
                // The cast assumes this generator is only used for TreeControlModel instances.
                var treeModel = (TreeControlModel)model;
                // Headers are taken in column order and serialized as a JSON string array.
                JsonValue arrayJson = JsonDataTypeSerializer.SerializeArray(treeModel.Columns.GetHeaders().ToArray(), NITypes.StringArray1D);
                // A NaN width means the column has no fixed size and becomes "auto"; other widths
                // use the invariant culture, so 120.5 becomes "120.5" in any locale.
                var column_width_strings =
                    from w in treeModel.Columns.GetWidths()
                    select double.IsNaN(w) ? "auto" : w.ToString(CultureInfo.InvariantCulture);
                JsonValue arrayJson2 = JsonDataTypeSerializer.SerializeArray(column_width_strings.ToArray(), NITypes.StringArray1D);

                // Xml is checked first, so it wins if both flags are set; if neither flag is set,
                // no column data is added.
                if (context.Hints.HasFlag(HtmlGenerationHints.Xml))
                {
                    uiElement.AddHtmlAttribute("column-headers", arrayJson);
                    uiElement.AddHtmlAttribute("column-widths", arrayJson2);
                }
                else if (context.Hints.HasFlag(HtmlGenerationHints.Json))
                {
                    uiElement.AddJsonProperty("columnHeaders", arrayJson);
                    uiElement.AddJsonProperty("columnWidths", arrayJson2);
                }

                // The base runs after the column data has been added.
                base.GenerateAdditionalData(model, uiElement, context);
            }

            /// <inheritdoc />
            public override bool ShouldGenerateModel(UIModel model, IHtmlGenerationContext context)
            {
                // No TabularControlColumns should be generated in the Browser
                // Header, Width information for each column is stored as an array in the TabularControl
                return !(model is TabularControlColumnModel) && base.ShouldGenerateModel(model, context);
            }

            /// <inheritdoc />
            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
            {
                var treeModel = (TreeControlModel)context.ControlModel;
                switch (propertyName)
                {
                    // The data source is emitted as an array of clusters whose shape comes from
                    // DataSourceType.
                    case "DataSource":
                        return context.GenerateArray1DCluster(DataSourceHtmlAttributeName, propertyExpression.CurrentValue, treeModel.DataSourceType);
                    case "AllowSelection":
                        return context.GenerateBoolean(AllowSelectionHtmlAttributeName, (bool)propertyExpression.CurrentValue);
                    // The HTML form is the bare enum name, so ZeroOrMore is written as
                    // "ZeroOrMore".
                    case "SelectionMode":
                        context.AttributeName = "selection-mode";
                        context.AttributeValue = SerializeSelectionModeString((SMTreeSelectionMode)propertyExpression.CurrentValue);
                        return true;
                    // The selected paths are written as a JSON string array.
                    case "Selection":
                        context.AttributeName = SelectionHtmlAttributeName;
                        context.AttributeValue = SerializeSelection((IEnumerable<string>)propertyExpression.CurrentValue);
                        return true;
                }
                return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
            }

            /// <inheritdoc />
            protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
            {
                var treeModel = (TreeControlModel)context.ControlModel;
                switch (propertyName)
                {
                    // The JSON form uses camel-case property names; AllowSelection and Selection
                    // are not intercepted here and go to the base.
                    case "DataSource":
                        return context.GenerateArray1DCluster("dataSource", propertyExpression.CurrentValue, treeModel.DataSourceType);
                    case "SelectionMode":
                        context.AttributeName = "selectionMode";
                        context.AttributeValue = SerializeSelectionMode((SMTreeSelectionMode)propertyExpression.CurrentValue);
                        return true;
                }
                return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
            }

            /// <summary>
            /// Wraps the same enum-name string used for HTML in a JSON primitive, so both output
            /// forms carry identical text.
            /// </summary>
            private static JsonValue SerializeSelectionMode(SMTreeSelectionMode selectionMode)
            {
                return new JsonPrimitive(SerializeSelectionModeString(selectionMode));
            }

            private static string SerializeSelectionModeString(SMTreeSelectionMode selectionMode)
            {
                return selectionMode.ToString();
            }

            /// <summary>
            /// The selection enumerable is materialized into an array before it is serialized.
            /// </summary>
            private static JsonValue SerializeSelection(IEnumerable<string> selection)
            {
                return JsonDataTypeSerializer.SerializeArray(selection.ToArray<string>(), NITypes.StringArray1D);
            }
        }
    }
}
