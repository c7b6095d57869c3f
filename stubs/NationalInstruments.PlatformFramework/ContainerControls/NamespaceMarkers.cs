// Stand-in for the host: namespaces the tables, trees, tabs and data grid import. Each holds one
// marker so that the namespace exists in this assembly.
namespace NationalInstruments.Collections
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.RuntimeSerialization.SerializationTransforms
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.UIControls
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.UIControls.Modeling
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.PanelCommon.SourceModel.Properties
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.FuseControlsImplementation
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.FuseControlsImplementation.XamlGeneration
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.FuseControlsImplementation.XamlGeneration.CommonXml
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.Linking
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.Controls.Primitives.Tables
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.Framework
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.PlatformFramework
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.DataTypes.PropertyTypeBinding
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.PanelCommon.DataBinding
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.Panels.Core
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.SourceModel.Codegen
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.SourceModel.SourceTemplate
{
    public static class NamespaceMarker
    {
    }
}
