// Stand-in for the host: what the selectors' editor view models and commands (enum, ring,
// combo box) use from the host, and the namespaces they import without taking a type from them.

namespace NationalInstruments.Core.IO
{
    public static class SelectorViewModelsNamespaceMarker
    {
    }
}

namespace NationalInstruments.Compiler.SemanticAnalysis
{
    public static class SelectorViewModelsNamespaceMarker
    {
    }
}

namespace NationalInstruments
{
    using NationalInstruments.SourceModel;

    /// <summary>Finds the images shipped as resources of an assembly.</summary>
    public static partial class ResourceHelpers
    {
        /// <summary>The image at <paramref name="path"/> among the resources of <paramref name="assemblyType"/>'s assembly, as its resource location.</summary>
        public static ResourceUri LoadImage(System.Type assemblyType, string path) => new ResourceUri(assemblyType, path);
    }
}

namespace NationalInstruments.Controls.Shell
{
    public partial class ShellRelayCommand
    {
        /// <summary>The large image of the command (the ribbon's).</summary>
        public object LargeImageSource { get; set; }

        /// <summary>The small image of the command (menus').</summary>
        public object SmallImageSource { get; set; }
    }
}

namespace NationalInstruments.DataTypes
{
    public static class SelectorNITypeExtensions
    {
        /// <summary>Whether <paramref name="type"/> is an unsigned integer of any width.</summary>
        public static bool IsUnsignedInteger(this NIType type) =>
            type.IsUInt8() || type.IsUInt16() || type.IsUInt32() || type.IsUInt64();
    }
}

namespace NationalInstruments.PanelCommon.Design
{
    using NationalInstruments.Controls.Shell;

    public static partial class LVSelectorCommands
    {
        public static readonly ICommandEx EnumSelectorDataTypeCommand = new ShellRelayCommand { UniqueId = "LVSelector:EnumSelectorDataType", LabelTitle = "DataType" };
    }

    public partial class SelectorItemsEditorVisualFactory
    {
        /// <summary>Whether the editor shows the items' values; when not, only their texts are edited.</summary>
        public bool ShowValueColumn { get; set; } = true;

        /// <summary>Whether the items' values are strings (entered as text, not as numbers).</summary>
        public bool ValueIsString { get; set; }
    }
}
