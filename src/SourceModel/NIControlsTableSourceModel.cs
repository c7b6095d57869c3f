using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Collections;
using NationalInstruments.Common;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.ExecutionFramework;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.RuntimeSerialization.SerializationTransforms;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.UIControls.Modeling;
using NationalInstruments.DataTypes;
using NationalInstruments.UIControls;
using NationalInstruments.PanelCommon.SourceModel.Properties;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Registered through MEF for TableModel. Value is the one property bound by default, and no
    /// property is excluded from binding.
    /// </summary>
    [ExportModelPropertyInfo(typeof(TableModel))]
    public class TableModelPropertyInfo : IModelPropertyInfo
    {
        /// <summary>
        /// Gets the default bindable property.
        /// </summary>
        public PropertySymbol DefaultBindableProperty
        {
            get { return TableModel.ValueSymbol; }
        }

        /// <summary>
        /// Gets the sequence of non-bindable properties.
        /// </summary>
        public IEnumerable<PropertySymbol> NonBindableProperties
        {
            get { return Enumerable.Empty<PropertySymbol>(); }
        }
    }

    /// <summary>
    /// Chooses a formatter from a bool. The value must be a bool: null or any other type makes the
    /// cast in Convert throw.
    /// </summary>
    public class BlankNumericValueFormatter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // When true, the formatter supplied as the converter parameter is used unchanged.
            if ((bool)value)
                return parameter;

            // Every false result returns this one shared static instance.
            return _blankFormatter;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only: converting back always yields null.
            return null;
        }

        static readonly GeneralValueFormatter _blankFormatter = new GeneralValueFormatter("\\");
    }

    /// <summary>
    /// Column information for TabularControls. Currently only deals with persisting information about
    /// columns defined at design time. This info is used to restore the columns in a table by default,
    /// before the project thinclient gets a chance to create/bind columns.
    /// </summary>
    public class TabularControlColumnModel : UIModel
    {
        /// <summary>
        /// Used both by the parser factory attribute and by XmlElementName, so saved elements load
        /// back into this type.
        /// </summary>
        private const string TabularControlColumnModelName = "TabularControlColumn";

        /// <summary>
        /// Creates an instance of <see cref="TabularControlColumnModel"/> from the provided element creation info.
        /// </summary>
        /// <param name="info">Info to initialize the element with.</param>
        /// <returns>Serialization information to create the element from</returns>
        [XmlParserFactoryMethod(TabularControlColumnModelName, "http://www.ni.com/Controls.LabVIEW.Design")]
        public static TabularControlColumnModel Create(
            IElementCreateInfo info)
        {
            var model = new TabularControlColumnModel();
            // Initialize must run before the model is returned so the element creation info is
            // applied.
            model.Initialize(info);
            return model;
        }

        /// <inheritdoc />
        public override XName XmlElementName
        {
            get
            {
                // This namespace must stay identical to the one in the factory attribute on
                // Create, or saved columns won't round-trip.
                return XName.Get(TabularControlColumnModelName, "http://www.ni.com/Controls.LabVIEW.Design");
            }
        }

        /// <summary>
        /// Gets or sets the type of the column.
        /// </summary>
        /// <value>
        /// The type of the column.
        /// </value>
        public NIType ColumnType
        {
            // With no stored value this reads the symbol default, NITypes.String.
            get { return ImmediateValueOrDefault<NIType>(ColumnTypeSymbol); }
            set { SetOrReplaceImmediateValue(ColumnTypeSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the header for the column.
        /// </summary>
        /// <value>
        /// The header.
        /// </value>
        public string Header
        {
            // With no stored value the header defaults to a single space, not an empty string.
            get { return ImmediateValueOrDefault<string>(HeaderSymbol); }
            set { SetOrReplaceImmediateValue(HeaderSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the width of the column.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public double Width
        {
            // With no stored width this defaults to 100.
            get { return ImmediateValueOrDefault<double>(WidthSymbol); }
            set { SetOrReplaceImmediateValue(WidthSymbol, value); }
        }

        /// <summary>
        /// Backing property symbol for <see cref="ColumnType"/>
        /// </summary>
        public static readonly PropertySymbol ColumnTypeSymbol =
            ExposePropertySymbol<TabularControlColumnModel>("ColumnType", NITypes.String);
        /// <summary>
        /// Backing property symbol for <see cref="Header"/>
        /// </summary>
        public static readonly PropertySymbol HeaderSymbol =
            ExposePropertySymbol<TabularControlColumnModel>("Header", " ");
        /// <summary>
        /// Backing property symbol for <see cref="Width"/>
        /// </summary>
        public static readonly PropertySymbol WidthSymbol =
            ExposePropertySymbol<TabularControlColumnModel>("Width", (double)100);
    }

    /// <summary>
    /// Treats a column collection as parallel lists, with one entry per column in collection order.
    /// </summary>
    internal static class TabularControlColumnsExtensions
    {
        public static void AddObserver(
            this OwnerComponentSubsetCollection<TabularControlColumnModel> columns,
            IModelObserver observer)
        {
            // First() throws on an empty collection, so at least one column is required. Every
            // column is registered with the first column's notification manager.
            var notificationManager = columns.First().GetModelNotificationManager();
            foreach (var column in columns)
            {
                notificationManager.AddObserver(column, observer);
            }
        }

        /// <summary>
        /// Deferred: the headers are read when enumerated, not when this is called.
        /// </summary>
        public static IEnumerable<string> GetHeaders(
            this OwnerComponentSubsetCollection<TabularControlColumnModel> columns)
        {
            return GetPropertyFromColumnsAsEnumerable<string>(columns, TabularControlColumnModel.HeaderSymbol);
        }

        public static void SetHeaders(
            this OwnerComponentSubsetCollection<TabularControlColumnModel> columns,
            IEnumerable<string> headers)
        {
            SetPropertyFromColumnsFromEnumerable<string>(
                columns, TabularControlColumnModel.HeaderSymbol, headers);
        }

        public static IEnumerable<double> GetWidths(
            this OwnerComponentSubsetCollection<TabularControlColumnModel> columns)
        {
            // Deferred like GetHeaders. Unset widths read as 100.
            return GetPropertyFromColumnsAsEnumerable<double>(columns, TabularControlColumnModel.WidthSymbol);
        }

        public static void SetWidths(
            this OwnerComponentSubsetCollection<TabularControlColumnModel> columns,
            IEnumerable<double> widths)
        {
            SetPropertyFromColumnsFromEnumerable<double>(
                columns, TabularControlColumnModel.WidthSymbol, widths);
        }

        private static IEnumerable<T> GetPropertyFromColumnsAsEnumerable<T>(
            OwnerComponentSubsetCollection<TabularControlColumnModel> columns, PropertySymbol symbol)
        {
            // Lazy Select, so later edits to the columns show up in an enumeration started
            // afterwards.
            return columns.Select(column => column.ImmediateValueOrDefault<T>(symbol));
        }

        private static void SetPropertyFromColumnsFromEnumerable<T>(
            OwnerComponentSubsetCollection<TabularControlColumnModel> columns, PropertySymbol symbol,
            IEnumerable<T> values)
        {
            // A null sequence counts as empty, which clears the property on every column.
            var valuesArray = values?.ToArray() ?? new T[] { };
            // The loop follows the column count, so values past the last column are ignored. With
            // 3 columns and headers ["A", "B"], columns 0 and 1 are set and column 2 is cleared
            // back to its default.
            for (int i = 0; i < columns.Count; i++)
            {
                if (i >= valuesArray.Length)
                {
                    // Clearing rather than writing a default value lets the symbol default apply
                    // again.
                    columns.ElementAt(i).ClearPropertyValue(symbol);
                    continue;
                }

                // Here i is always below valuesArray.Length, so this is the same as
                // valuesArray[i].
                T value = valuesArray.ElementAtOrDefault(i);
                columns.ElementAt(i).SetOrReplaceImmediateValue(symbol, value);
            }
        }
    }

    /// <summary>
    /// Base for table-like controls. Each *Name constant must equal the string passed to its
    /// ExposePropertySymbol, because the XAML helper switches on the symbol name.
    /// </summary>
    public abstract class TabularControlModel : PanelControlModel
    {
        /// <summary>
        /// Also used as the XAML attribute name in GenerateAdditionalData. The symbol is
        /// additionally written as alt-row-colors in HTML and altRowColors in JSON, with a default
        /// of true.
        /// </summary>
        public const string AlternatingRowBackgroundsName = "AlternatingRowBackgrounds";
        /// <summary>
        /// Backing property symbol for <see cref="AlternatingRowBackgrounds"/>
        /// </summary>
        public static readonly PropertySymbol AlternatingRowBackgroundsSymbol =
            ExposePropertySymbol<TabularControlModel>("AlternatingRowBackgrounds", true)
            .WithService(new HtmlPropertyGenerator("alt-row-colors", HtmlPropertySerializers.BooleanSerializer))
            .WithService(new JsonPropertyGenerator("altRowColors", JsonPropertySerializers.BooleanSerializer))
            .WithOverridableMetadata();

        /// <summary>
        /// Gets or sets a value indicating whether every alternate row has a different background color.
        /// </summary>
        /// <value>
        /// <see langword="true"/> if every alternate row has a different background color; otherwise, <see langword="false"/>.
        /// The default value is <see langword="true"/>.
        /// </value>
        public bool AlternatingRowBackgrounds
        {
            get { return ImmediateValueOrDefault<bool>(AlternatingRowBackgroundsSymbol); }
            set { SetOrReplaceImmediateValue(AlternatingRowBackgroundsSymbol, value); }
        }

        public const string HeaderForegroundName = "HeaderForeground";
        /// <summary>
        /// Theme brush key looked up in VisitProperty to find which brush names the header
        /// foreground color overrides.
        /// </summary>
        internal const string HeaderForegroundBrushKey = "text_dynamic";
        /// <summary>
        /// Backing property symbol for <see cref="HeaderForeground"/>.
        /// </summary>
        public static readonly PropertySymbol HeaderForegroundSymbol =
            UIModel.ExposePropertySymbol<TabularControlModel>("HeaderForeground", SMColors.NIBlack);

        /// <summary>
        /// Gets or sets the color of the header foreground.
        /// </summary>
        /// <value>The color of the header foreground.</value>
        public SMColor HeaderForeground
        {
            get { return ImmediateValueOrDefault<SMColor>(HeaderForegroundSymbol); }
            set { SetOrReplaceImmediateValue(HeaderForegroundSymbol, value); }
        }

        /// <summary>
        /// The symbol has no default-value callback and is serialized through
        /// SMBrushPropertyExpressionSerializer. GetPropertyType reports it as SMBrush.
        /// </summary>
        public const string HeaderBackgroundName = "HeaderBackground";
        /// <summary>
        /// Backing property symbol for <see cref="HeaderBackground"/>.
        /// </summary>
        public static readonly PropertySymbol HeaderBackgroundSymbol =
            UIModel.ExposePropertySymbol<TabularControlModel>("HeaderBackground", (GetDefaultValueCallback)null, SMBrushPropertyExpressionSerializer.StaticInstance)
                .WithOverridableMetadata()
                .WithBrushKeyMetadata("brush02");

        /// <summary>
        /// Gets or sets the color of the header background.
        /// </summary>
        /// <value>The color of the header background.</value>
        public SMBrush HeaderBackground
        {
            get { return ImmediateValueOrDefault<SMBrush>(HeaderBackgroundSymbol); }
            set { SetOrReplaceImmediateValue(HeaderBackgroundSymbol, value); }
        }


        public const string HorizontalGridLineVisibilityName = "HorizontalGridLineVisibility";
        /// <summary>
        /// Backing property symbol for <see cref="HorizontalGridLineVisibility"/>.
        /// </summary>
        public static readonly PropertySymbol HorizontalGridLineVisibilitySymbol =
            UIModel.ExposePropertySymbol<TabularControlModel>
            ("HorizontalGridLineVisibility", System.Windows.Visibility.Visible);

        /// <summary>
        /// Gets or sets the horizontal grid line visibility.
        /// </summary>
        /// <value>The which horizontal grid lines are visible in the control.</value>
        public System.Windows.Visibility HorizontalGridLineVisibility
        {
            get { return ImmediateValueOrDefault<System.Windows.Visibility>(HorizontalGridLineVisibilitySymbol); }
            set { SetOrReplaceImmediateValue(HorizontalGridLineVisibilitySymbol, value); }
        }


        public const string VerticalGridLineVisibilityName = "VerticalGridLineVisibility";
        /// <summary>
        /// Backing property symbol for <see cref="VerticalGridLineVisibility"/>.
        /// </summary>
        public static readonly PropertySymbol VerticalGridLineVisibilitySymbol =
            UIModel.ExposePropertySymbol<TabularControlModel>
            ("VerticalGridLineVisibility", System.Windows.Visibility.Visible);

        /// <summary>
        /// Gets or sets the vertical grid line visibility.
        /// </summary>
        /// <value>The which vertical grid lines are visible in the control.</value>
        public System.Windows.Visibility VerticalGridLineVisibility
        {
            get { return ImmediateValueOrDefault<System.Windows.Visibility>(VerticalGridLineVisibilitySymbol); }
            set { SetOrReplaceImmediateValue(VerticalGridLineVisibilitySymbol, value); }
        }

        /// <value>
        /// <para>The default value is <see cref="Visibility.Visible"/>.</para>
        /// </value>
        public const string ColumnHeaderVisibilityName = "ColumnHeaderVisibility";
        /// <summary>
        /// Backing property symbol for <see cref="ColumnHeaderVisibility"/>.
        /// </summary>
        public static readonly PropertySymbol ColumnHeaderVisibilitySymbol =
            UIModel.ExposePropertySymbol<TabularControlModel>
            ("ColumnHeaderVisibility", System.Windows.Visibility.Visible);

        /// <summary>
        /// Gets or sets the column header visibility.
        /// </summary>
        /// <value>The which column headers are visible in the control.</value>
        /// <remarks>Valid values for this property are <see cref="Visibility.Visible"/> and <see cref="Visibility.Collapsed"/>.</remarks>
        public System.Windows.Visibility ColumnHeaderVisibility
        {
            get { return ImmediateValueOrDefault<System.Windows.Visibility>(ColumnHeaderVisibilitySymbol); }
            set { SetOrReplaceImmediateValue(ColumnHeaderVisibilitySymbol, value); }
        }

        public const string RowHeaderVisibilityName = "RowHeaderVisibility";
        /// <summary>
        /// Backing property symbol for <see cref="RowHeaderVisibility"/>.
        /// </summary>
        public static readonly PropertySymbol RowHeaderVisibilitySymbol =
            UIModel.ExposePropertySymbol<TabularControlModel>
            ("RowHeaderVisibility", System.Windows.Visibility.Visible);

        /// <summary>
        /// Gets or sets the row header visibility.
        /// </summary>
        /// <value>The which row headers are visible in the control.</value>
        public System.Windows.Visibility RowHeaderVisibility
        {
            get { return ImmediateValueOrDefault<System.Windows.Visibility>(RowHeaderVisibilitySymbol); }
            set { SetOrReplaceImmediateValue(RowHeaderVisibilitySymbol, value); }
        }


        /// <summary>
        /// Written as allow-sorting in HTML and allowSorting in JSON. Defaults to false.
        /// </summary>
        public const string CanUserSortColumnsName = "CanUserSortColumns";
        /// <summary>
        /// Backing property symbol for <see cref="CanUserSortColumns"/>
        /// </summary>
        public static readonly PropertySymbol CanUserSortColumnsSymbol =
            ExposePropertySymbol<TabularControlModel>("CanUserSortColumns", false)
             .WithService(new HtmlPropertyGenerator("allow-sorting", HtmlPropertySerializers.BooleanSerializer))
            .WithService(new JsonPropertyGenerator("allowSorting", JsonPropertySerializers.BooleanSerializer));

        /// <summary>
        /// Gets or sets a value indicating whether the user is allowed to sort columns.
        /// </summary>
        /// <value>
        /// <see langword="true"/> if the user can sort columns; otherwise, <see langword="false"/>.
        /// The default value is <see langword="false"/>.
        /// </value>
        public bool CanUserSortColumns
        {
            get { return ImmediateValueOrDefault<bool>(CanUserSortColumnsSymbol); }
            set
            {
                // Runs before the value is stored, so an override can still read the old value
                // through the property and get the new one from the argument.
                CanUserSortColumnsChanging(value);
                SetOrReplaceImmediateValue(CanUserSortColumnsSymbol, value);
            }
        }

        /// <summary>
        /// No-op by default, so derived types override it only if they react to the change.
        /// </summary>
        protected virtual void CanUserSortColumnsChanging(bool newValue)
        {
        }

        /// <summary>
        /// Defaults to NaN. VisitProperty writes it with the invariant culture, so an unset width
        /// is emitted as the text "NaN".
        /// </summary>
        public const string RowHeaderWidthName = "RowHeaderWidth";
        /// <summary>
        /// Backing property symbol for <see cref="RowHeaderWidth"/>.
        /// </summary>
        public static readonly PropertySymbol RowHeaderWidthSymbol =
            UIModel.ExposePropertySymbol<TabularControlModel>("RowHeaderWidth", double.NaN);

        /// <summary>
        /// Gets or sets the width of the row header.
        /// </summary>
        /// <value>The width of the row header.</value>
        public double RowHeaderWidth
        {
            get { return ImmediateValueOrDefault<double>(RowHeaderWidthSymbol); }
            set { SetOrReplaceImmediateValue(RowHeaderWidthSymbol, value); }
        }

        /// <summary>
        /// Defaults to true, so new tables are read-only until changed.
        /// </summary>
        public const string IsReadOnlyName = "IsReadOnly";

        /// <summary>
        /// Backing property symbol for <see cref="IsReadOnly"/>.
        /// </summary>
        public static readonly PropertySymbol IsReadOnlySymbol =
            UIModel.ExposePropertySymbol<TabularControlModel>("IsReadOnly", true);

        /// <summary>
        /// Gets or sets a value indicating whether the table is read only.
        /// </summary>
        /// <value>The read only.</value>
        /// <value>
        /// <para>The default value is <see cref="true"/>.</para>
        /// </value>
        public bool IsReadOnly
        {
            get { return ImmediateValueOrDefault<bool>(IsReadOnlySymbol); }
            set { SetOrReplaceImmediateValue(IsReadOnlySymbol, value); }
        }

        /// <summary>
        /// Not backed by a property symbol. -1 means unset, and only values of 0 or more are
        /// emitted as the RowHeight attribute.
        /// </summary>
        public double DefaultRowHeight
        {
            get;
            set;
        } = -1;

        /// <summary>
        /// The header color properties report their CLR types here, and every other name falls
        /// through to the base.
        /// </summary>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            switch (identifier.Name)
            {
                case HeaderBackgroundName:
                    return typeof(SMBrush);
                case HeaderForegroundName:
                    return typeof(SMColor);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        protected abstract class TabularControlXamlGenerationHelperBase : PanelControlXamlGenerationHelper
        {
            public override bool HasSkins
            {
                // Tabular controls generate no skin parts.
                get { return false; }
            }

            /// <summary>
            /// Keep this list in step with the direct-attribute cases in VisitProperty. These names
            /// use the default attribute name instead of the base mapping.
            /// </summary>
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                switch (propertyName.Name)
                {
                    case RowHeaderWidthName:
                    case RowHeaderVisibilityName:
                    case IsReadOnlyName:
                    case HorizontalGridLineVisibilityName:
                    case VerticalGridLineVisibilityName:
                    case CanUserSortColumnsName:
                    case ColumnHeaderVisibilityName:
                        return DefaultAttributeName(propertyName);
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }

            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // Models that are not tabular get no output here at all, not even base handling.
                var tabularControl = model as TabularControlModel;
                if (tabularControl != null)
                {
                    switch (propertySymbol.Name)
                    {
                        case RowHeaderWidthName:
                            NameWithNamespace attributeName = AttributeName(model, propertySymbol);
                            // The cast requires a double. The invariant culture keeps '.' as the
                            // decimal separator, so 45.5 is written as "45.5" under every UI
                            // culture.
                            string value = ((double)propertyValue.CurrentValue).ToString(CultureInfo.InvariantCulture);
                            uiElement.AttributePropertyValues.Add(attributeName, value);
                            break;
                        case HeaderForegroundName:
                            // The header foreground is not written as an attribute. The color is
                            // wrapped in a solid brush and emitted as a theme color override for
                            // the brush names under "text_dynamic".
                            var brush = new SMSolidColorBrush((SMColor)propertyValue.CurrentValue);
                            var themeColorNames = ThemeColorOverrideHelper.GetBrushNamesForBrushKey(HeaderForegroundBrushKey);
                            context.GenerateXamlForThemeColorOverride(themeColorNames, brush, uiElement);
                            break;
                        case RowHeaderVisibilityName:
                        case IsReadOnlyName:
                        case HorizontalGridLineVisibilityName:
                        case VerticalGridLineVisibilityName:
                        case CanUserSortColumnsName:
                        case ColumnHeaderVisibilityName:
                            // The property value object is added as-is, and its formatting is left
                            // to the XAML element.
                            uiElement.AttributePropertyValues.Add(AttributeName(model, propertySymbol), propertyValue);
                            break;
                        default:
                            base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                            break;
                    }
                }
            }

            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // Base data is generated first, and the table-specific attributes are added after
                // it.
                base.GenerateAdditionalData(model, uiElement, context);
                var tableModel = (TabularControlModel)model;
                // A height of 0 is still emitted. Only the negative sentinel is skipped.
                if (tableModel.DefaultRowHeight >= 0)
                {
                    uiElement.AttributePropertyValues.Add(new NameWithNamespace("RowHeight", string.Empty),
                        tableModel.DefaultRowHeight);
                }
                // this is only generating attribute AlternatingRowBackgrounds="{x:Null}"
                // since the default value of the attribute is true.
                if (!tableModel.AlternatingRowBackgrounds)
                {
                    // The attribute namespace comes from the control type's XAML namespace and not
                    // from the empty default.
                    NameWithNamespace attributeName = new NameWithNamespace(AlternatingRowBackgroundsName,
                        ReflectionHelpers.GetXmlnsFromType(ControlType));
                    // This produces AlternatingRowBackgrounds="{x:Null}" as attribute property value.
                    uiElement.AttributePropertyValues.Add(attributeName, "{x:Null}");
                }
            }
        }
    }

    /// <summary>
    /// The type id in the attribute must match the string checked in ResolveType.
    /// </summary>
    [ExportDiagramTypeIdResolver("TableProxy_TopLeftVisibleCell")]
    public class TabularProxyTypeResolver : TableBaseProxyTypeResolver
    {
      public override NIType ResolveType(string typeId)
      {
        if (typeId == "TableProxy_TopLeftVisibleCell")
        {
          // Any other id falls through to the base resolver.
          return TopLeftVisibleCellType;
        }

        return base.ResolveType(typeId);
      }

      /// <summary>
      /// A new cluster type is built on every get. The field order, Row then Column, both UInt32,
      /// fixes the cluster layout.
      /// </summary>
      public static NIType TopLeftVisibleCellType
      {
        get
        {
          var clusterBuilder = NITypes.Factory.DefineCluster();
          clusterBuilder.DefineField(NITypes.Factory.UInt32, "Row");
          clusterBuilder.DefineField(NITypes.Factory.UInt32, "Column");
          return clusterBuilder.CreateType();
        }
      }
    }
}
