// Stand-in for the host: the small helpers the tree, table and data grid models call (unique names,
// a control's direction, array type questions, the mark of an unmanaged data source, the panel
// runtime's attached properties).
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Controls;
using NationalInstruments.DataTypes;

namespace NationalInstruments.SourceModel
{
    /// <summary>Marks a property whose value the runtime binds to unmanaged data (a service on the symbol).</summary>
    public sealed class BindsToUnmanagedMark
    {
    }

    public static class UniqueNameHelpers
    {
        /// <summary><paramref name="baseName"/> when no name in <paramref name="names"/> equals it; else the base name followed by the first free number from 1.</summary>
        public static string CreateUniqueName(this IEnumerable<string> names, string baseName)
        {
            var taken = new HashSet<string>(names.Where(name => name != null));
            if (!taken.Contains(baseName))
            {
                return baseName;
            }
            for (int i = 1; ; i++)
            {
                var candidate = baseName + " " + i;
                if (!taken.Contains(candidate))
                {
                    return candidate;
                }
            }
        }
    }
}

namespace NationalInstruments.SourceModel
{
    public static partial class ThemeColorOverrideHelper
    {
        /// <summary>The theme brush names a brush key stands for; the stand-in's theme names each key by itself.</summary>
        public static IEnumerable<string> GetBrushNamesForBrushKey(string brushKey) => new[] { brushKey };
    }

    public static class ThemeColorOverrideXamlExtensions
    {
        /// <summary>Writes a theme color override: the brush as the value of an attribute per theme brush name.</summary>
        public static void GenerateXamlForThemeColorOverride(this XamlGenerationContext context, IEnumerable<string> brushNames, NationalInstruments.Core.SMBrush brush, TypelessXamlElement xaml)
        {
            foreach (var name in brushNames)
            {
                xaml.AttributePropertyValues[new NameWithNamespace(name, string.Empty)] = brush;
            }
        }
    }
}

namespace NationalInstruments.MocCommon.SourceModel
{
    public static class DirectionalityHelper
    {
        /// <summary>The direction of a control that has one; Default for any other element.</summary>
        public static Directionality GetDirection(this NationalInstruments.SourceModel.Element element) =>
            (element as IDirectionalControl)?.Directionality ?? Directionality.Default;
    }
}

namespace NationalInstruments.DataTypes
{
    public static class NITypeArrayExtensions
    {
        /// <summary>The element type of an array; any other type itself.</summary>
        public static NIType GetElementTypeIfArray(this NIType type) => type.IsArray() ? type.GetElementType() : type;

        /// <summary>The number of dimensions of an array; 0 for any other type.</summary>
        public static int GetRankIfArray(this NIType type) => type.IsArray() ? type.Rank : 0;


        public static IEnumerable<NIType> GetFields(this NIType type) => type.Fields;


    }

    public static class EnumerableAllExtensions
    {
        /// <summary>True when the sequence has at least one item and every item passes the test.</summary>
        public static bool AllAndNotEmpty<T>(this IEnumerable<T> items, System.Func<T, bool> test) => items.Any() && items.All(test);
    }
}

namespace NationalInstruments.PanelRuntime
{
    /// <summary>The attached properties the panel runtime reads from generated XAML, named by the generator.</summary>
    public static class PanelRuntimeAttachedProperties
    {
    }
}

namespace NationalInstruments.SourceModel
{
    /// <summary>Marks the label of a control (parsed among its components).</summary>
    public interface IPanelLabel
    {
    }

    public static class TableElementExtensions
    {
        /// <summary>Gives the element the direction when it has one.</summary>
        public static void SetDirectionality(this VisualModel model, Directionality directionality)
        {
            if (model is IDirectionalControl directional)
            {
                directional.Directionality = directionality;
            }
        }

        /// <summary>The data type of a control that adapts to types; Unset for any other element.</summary>
        public static NIType GetControlType(this VisualModel model) =>
            (model as NationalInstruments.PanelCommon.SourceModel.IAdaptToType)?.RepresentationType ?? NIType.Unset;

        /// <summary>Makes the control take <paramref name="type"/> as its data type; false (nothing changed) when there is no type to take (Void or Unset).</summary>
        public static bool TryAdaptToType(this NationalInstruments.PanelCommon.SourceModel.IAdaptToType model, NIType type, NationalInstruments.DynamicProperties.PropertySymbol property)
        {
            if (type == null || type.IsUnknown() || type.GetKind() == NITypeKind.Void)
            {
                return false;
            }
            model.RepresentationType = type;
            return true;
        }

        /// <summary>Whether the element is, or sits in, a type definition; the stand-in's documents have none.</summary>
        public static bool IsOrPartOfTypedef(this Element element) => false;

        /// <summary>The type wrapped in the element's type definition when it is one; the stand-in's documents have none, so the type itself.</summary>
        public static NIType MakeTypedefIfNeeded(this Element element, NIType type) => type;
    }

    public static class DataTemplateXamlHelpers
    {
        /// <summary>A DataTemplate holding the XAML of <paramref name="model"/>, after <paramref name="adjust"/> has been given that XAML and its helper.</summary>
        public static TypelessXamlElement CreateDataTemplate(VisualModel model, XamlGenerationContext context, System.Action<TypelessXamlElement, XamlGenerationHelper> adjust)
        {
            var template = new TypelessXamlElement(new NameWithNamespace("DataTemplate", XamlGenerationHelper.PresentationNamespace));
            var uiModel = model as UIModel;
            var xaml = uiModel == null ? null : XamlGenerationHelper.GenerateXamlForModel(uiModel, context);
            if (xaml != null)
            {
                adjust(xaml, ((IXamlGeneratorProvider)uiModel).XamlGenerationHelper);
                template.ContentObjects.Add(xaml);
            }
            return template;
        }
    }

    /// <summary>Adds keyed resources to the Resources of one element.</summary>
    public sealed class XamlLocalResourceHelper
    {
        private readonly TypelessXamlElement _owner;

        public XamlLocalResourceHelper(TypelessXamlElement owner)
        {
            _owner = owner;
        }

        /// <summary>Adds the element under the key to the owner's resources.</summary>
        public void AddKeyedResource(string key, TypelessXamlElement resource)
        {
            var resourcesName = new NameWithNamespace("Resources", _owner.ParsedType.Namespace);
            if (!_owner.ElementPropertyValues.TryGetValue(resourcesName, out var resources) || !(resources is List<object>))
            {
                resources = new List<object>();
                _owner.ElementPropertyValues[resourcesName] = resources;
            }
            resource.AttributePropertyValues[new NameWithNamespace("Key", "http://schemas.microsoft.com/winfx/2006/xaml")] = key;
            ((List<object>)resources).Add(resource);
        }
    }

    /// <summary>The resources a XAML generation run shares: one keyed instance per type.</summary>
    public sealed class XamlResourceHelper
    {
        private readonly Dictionary<System.Type, string> _keys = new Dictionary<System.Type, string>();

        /// <summary>The resource keys and the types they stand for, in the order they were added.</summary>
        public IEnumerable<KeyValuePair<System.Type, string>> Resources => _keys;

        /// <summary>The key of the resource made of <paramref name="type"/>; the type's name, added once.</summary>
        public string AddKeyedResource(System.Type type)
        {
            if (!_keys.TryGetValue(type, out var key))
            {
                key = type.Name;
                _keys.Add(type, key);
            }
            return key;
        }
    }
}

namespace NationalInstruments.Controls.Primitives.Tables
{
    /// <summary>The runtime table's base: its dependency properties (a WPF control: nothing that runs without WPF loads it).</summary>
    public partial class DataViewer : System.Windows.Controls.Control
    {
        public static readonly System.Windows.DependencyProperty ItemsSourceProperty = System.Windows.DependencyProperty.Register("ItemsSource", typeof(System.Collections.IList), typeof(DataViewer));
    }

    /// <summary>Attaches the runtime table's context menu.</summary>
    public static partial class TableContextMenuManager
    {
        public const string AttachContextMenuPropertyName = "TableContextMenuManager.AttachContextMenu";
    }

    /// <summary>The runtime converter of a table's items source (named by type in generated XAML).</summary>
    public sealed partial class DataViewerItemsSourceConverter
    {
    }
}

namespace NationalInstruments.Controls
{
    /// <summary>The runtime table (named by type when XAML is generated).</summary>
    public partial class Table
    {
    }
}
