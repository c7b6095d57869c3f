// Stand-in for the host: namespaces the tables, trees, tabs and data grid import. Each holds one
// marker so that the namespace exists in this assembly.
namespace NationalInstruments.Collections
{
    public static class ContainerControlsNamespaceMarker0
    {
    }
}

namespace NationalInstruments.RuntimeSerialization.SerializationTransforms
{
    public static class ContainerControlsNamespaceMarker1
    {
    }
}

namespace NationalInstruments.UIControls
{
    public static class ContainerControlsNamespaceMarker2
    {
    }
}

namespace NationalInstruments.UIControls.Modeling
{
    public static class ContainerControlsNamespaceMarker3
    {
    }
}

namespace NationalInstruments.PanelCommon.SourceModel.Properties
{
    public static class ContainerControlsNamespaceMarker4
    {
    }
}

namespace NationalInstruments.FuseControlsImplementation
{
    public static class ContainerControlsNamespaceMarker5
    {
    }
}

namespace NationalInstruments.FuseControlsImplementation.XamlGeneration
{
    public static class ContainerControlsNamespaceMarker6
    {
    }
}

namespace NationalInstruments.FuseControlsImplementation.XamlGeneration.CommonXml
{
    public static class ContainerControlsNamespaceMarker7
    {
    }
}

namespace NationalInstruments.Linking
{
    public static class ContainerControlsNamespaceMarker8
    {
    }
}

namespace NationalInstruments.Controls.Primitives.Tables
{
    public static class ContainerControlsNamespaceMarker9
    {
    }
}

namespace NationalInstruments.Framework
{
    public static class ContainerControlsNamespaceMarker10
    {
    }
}

namespace NationalInstruments.PlatformFramework
{
    public static class ContainerControlsNamespaceMarker11
    {
    }
}

namespace NationalInstruments.DataTypes.PropertyTypeBinding
{
    public static class ContainerControlsNamespaceMarker12
    {
    }
}

namespace NationalInstruments.PanelCommon.DataBinding
{
    public static class ContainerControlsNamespaceMarker20
    {
    }
}

namespace NationalInstruments.Panels.Core
{
    public static class ContainerControlsNamespaceMarker21
    {
    }
}

namespace NationalInstruments.SourceModel.Codegen
{
    public static class ContainerControlsNamespaceMarker22
    {
    }
}

namespace NationalInstruments.SourceModel.SourceTemplate
{
    public static class ContainerControlsNamespaceMarker23
    {
    }
}
