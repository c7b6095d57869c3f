// Stand-in for the host: namespaces the graph models import but take no type from (yet). Each holds one
// marker class so that the namespace exists in this assembly.

namespace NationalInstruments.Collections
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.Common.Design.SourceModel
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.Controls.Annotations
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.Controls.Graphs
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.Controls.Industry
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.Controls.Internal.Source
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.Controls.Numerics
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.Controls.PropertyCategories
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.DataConnections
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.Editing.Internal
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.Editor
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.Editors
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.Editors.Container
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.Editors.TunnelEditor
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.Events.SourceModel
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.ExecutionFramework.Communications
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.ExecutionFramework.Communications.Types
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.ExecutionFramework.SourceModel
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.Expressions.SourceModel
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.Internal.Source
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.Internal.Source.Constants
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.ModelIntegration
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.Models
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.NativeTarget
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.Net
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.Net.Internal
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.Net.SourceModel
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.NetworkPublishing
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.PanelCommon.CommonModeling
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.PanelCommon.Properties
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.PanelCommon.SourceModel.Constraints
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.PanelRuntime.DataTypes.NITypes.Proxies
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.Reflection
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.RuntimeSerialization
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.ServiceModel
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.Shared.LabVIEW
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.Shared.LabVIEW.ExecutionFramework.SourceModel
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.Shared.MocCommon
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.SourceModel.Envoys
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.SourceModel.InformationServices
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.SourceModel.Persistence.Internal
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.Utility
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.VI.Compiler
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.VI.SourceModel
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.Variant
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace NationalInstruments.Verification
{
    public static class GraphNamespaceMarker
    {
    }
}

namespace OMCodeGenerator
{
    public static class GraphNamespaceMarker
    {
    }
}
