// Stand-in for the host: namespaces the plug-in imports but takes no type from (yet). Each holds one
// internal marker so that the namespace exists in this assembly.
namespace NationalInstruments.ControlModel
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.Design.ControlModel
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.DynamicProperties.MocAttributes
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.PanelCommon
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.PanelCommon.Common
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.PanelCommon.SourceModel.CommandLibrary
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.PanelCommon.SourceModel.Persistence
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.Design
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.Design.DataTypes
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.Editing
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.MocCommon
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.MocCommon.SourceModel
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.DataTypes.SourceModel
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.SourceModel.Utilities
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.Controls.Design.Editors.XamlSerialization
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.Controls.Design.Properties
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.Controls.Design.Properties.Serialization
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.Controls.Design.SupportFiles
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.Controls.Design.Utility.Html
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.Controls.Design.Utility.Html.Serialization
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.Controls.Design.Utility.Html.Serialization.PaletteMapperTypeSerializers
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.Controls.Design.Utility.Json.Serialization
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.Controls.Design.Utility.Serialization
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.DynamicProperties.ValueExpression
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.SourceModel.EmbeddedDocuments
{
    public static class NamespaceMarker
    {
    }
}
