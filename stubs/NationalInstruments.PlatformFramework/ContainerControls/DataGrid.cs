// Stand-in for the host: the types the data grid models take from the host and its runtime
// data grid. A namespace the plug-in only imports, with no type of it in use, holds one empty
// marker class so that the using directive resolves.
using NationalInstruments.DataTypes;

namespace NationalInstruments.SourceModel
{
    /// <summary>A control whose data type can be set from outside (e.g. through a control reference).</summary>
    public interface IConfigurableAdaptToType
    {
        NIType RepresentationType { get; set; }
    }
}

namespace NationalInstruments.Collaboration
{
    /// <summary>Marker: the plug-in uses no type of this namespace.</summary>
    public static class CollaborationNamespaceMarker { }
}

namespace NationalInstruments.ThemeStyles
{
    /// <summary>Marker: the plug-in uses no type of this namespace.</summary>
    public static class ThemeStylesNamespaceMarker { }
}

namespace NationalInstruments.SourceModel.Implementation
{
    /// <summary>Marker: the plug-in uses no type of this namespace.</summary>
    public static class SourceModelImplementationNamespaceMarker { }
}

namespace NationalInstruments.Controls.DataGrid
{
    /// <summary>Marker: the plug-in uses no type of this namespace.</summary>
    public static class DataGridNamespaceMarker { }
}

namespace NationalInstruments.Controls.DataGrid.SourceModel
{
    /// <summary>Marker: the plug-in uses no type of this namespace.</summary>
    public static class DataGridSourceModelNamespaceMarker { }
}

namespace NationalInstruments.SourceModel
{
    /// <summary>Makes the XAML of a model: the element's XAML and the helper that wrote it.</summary>
    public delegate void XamlCreatedForElement(TypelessXamlElement elementXaml, XamlGenerationHelper elementHelper);

    public static class DataTemplateXamlExtensions
    {
        /// <summary>A DataTemplate holding the XAML of <paramref name="model"/>, after <paramref name="created"/> has adjusted that XAML.</summary>
        public static TypelessXamlElement CreateDataTemplate(this VisualModel model, XamlGenerationContext context, XamlCreatedForElement created) =>
            DataTemplateXamlHelpers.CreateDataTemplate(model, context, (xaml, helper) => created(xaml, helper));
    }

    /// <summary>Names the runtime elements of a generated page.</summary>
    public interface IRuntimeIdentifierProvider
    {
        string GetRuntimeIdentifier(Element element);
    }

    public static class RuntimeIdentifierProviderExtensions
    {
        /// <summary>The provider that names the element's runtime counterpart: its identifier.</summary>
        public static IRuntimeIdentifierProvider GetRuntimeIdentifierProvider(this Element element) => new ElementIdentifierProvider();

        private sealed class ElementIdentifierProvider : IRuntimeIdentifierProvider
        {
            public string GetRuntimeIdentifier(Element element) => element.Identifier.IdToString();
        }
    }

    /// <summary>Gives the CSS selector of a control's parts.</summary>
    public interface IDefaultCssSelectorProvider
    {
        string GetDefaultCssSelector(Element element);
    }

    /// <summary>Selects a control that is a template element (a data grid): by its element name.</summary>
    public sealed class TemplateElementCssSelectorProvider : IDefaultCssSelectorProvider
    {
        public static readonly TemplateElementCssSelectorProvider Instance = new TemplateElementCssSelectorProvider();

        public string GetDefaultCssSelector(Element element) => element.XmlElementName.LocalName;
    }

    public static class IViewElementHelper
    {
        /// <summary>The element's owner.</summary>
        public static Element GetParent(Element element) => element?.Owner;
    }

    public static class ListRemoveWhereExtensions
    {
        /// <summary>Removes every item that passes <paramref name="match"/>; returns how many were removed.</summary>
        public static int RemoveWhere<T>(this System.Collections.Generic.IList<T> list, System.Func<T, bool> match)
        {
            int removed = 0;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (match(list[i]))
                {
                    list.RemoveAt(i);
                    removed++;
                }
            }
            return removed;
        }
    }
}

namespace NationalInstruments.MocCommon.SourceModel
{
    public static class DataItemDirectionalityExtensions
    {
        /// <summary>The direction a diagram item gives its control; the stand-in's items carry none, so Default.</summary>
        public static NationalInstruments.Controls.Directionality GetDirectionalityFromDataItem(this DataItem dataItem) =>
            NationalInstruments.Controls.Directionality.Default;
    }
}

namespace NationalInstruments.Controls
{
    /// <summary>The runtime data grid (named by its type in the generated XAML).</summary>
    public partial class LVDataGrid
    {
    }

    /// <summary>The runtime data grid column (named by its type in the generated XAML).</summary>
    public partial class LVDataGridColumn
    {
    }

    /// <summary>Gives new values of an element type (a data grid column's cells).</summary>
    public class DefaultValueProvider
    {
        public DefaultValueProvider()
        {
        }

        public DefaultValueProvider(System.Type elementType)
        {
            ElementType = elementType;
        }

        public System.Type ElementType { get; set; }

        /// <summary>A new value of the element type: the empty string for text, the zero value for a value type, null otherwise.</summary>
        public object GetValueInstance()
        {
            if (ElementType == null)
            {
                return null;
            }
            if (ElementType == typeof(string))
            {
                return string.Empty;
            }
            return ElementType.IsValueType ? System.Activator.CreateInstance(ElementType) : null;
        }
    }

    /// <summary>Attached-property owner named in the generated XAML of the data grid.</summary>
    public static class LVDataGridContextMenuManager
    {
        public static readonly System.Windows.DependencyProperty AttachContextMenuProperty =
            System.Windows.DependencyProperty.RegisterAttached("AttachContextMenu", typeof(bool), typeof(LVDataGridContextMenuManager));

        public static readonly System.Windows.DependencyProperty LabelProperty =
            System.Windows.DependencyProperty.RegisterAttached("Label", typeof(object), typeof(LVDataGridContextMenuManager));
    }
}
