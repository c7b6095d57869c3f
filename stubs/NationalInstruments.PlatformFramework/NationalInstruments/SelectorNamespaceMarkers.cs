// Stand-in for the host: namespaces the selectors' (and the numeric text box's) view models import
// but take no type from (yet).
// Each holds one marker class so that the namespace exists in this assembly.

namespace NationalInstruments.DesignResources
{
    public static class SelectorNamespaceMarker
    {
    }
}

namespace NationalInstruments.Common.SourceModel.Enums
{
    public static class SelectorNamespaceMarker
    {
    }
}

namespace NationalInstruments.DataTypes.Adapters
{
    public static class SelectorNamespaceMarker
    {
    }
}

namespace NationalInstruments.MocCommon.Design
{
    public static class SelectorNamespaceMarker
    {
    }
}

namespace NationalInstruments.Output
{
    public static class SelectorNamespaceMarker
    {
    }
}

namespace NationalInstruments.Properties
{
    public static class SelectorNamespaceMarker
    {
    }
}

namespace NationalInstruments.Controls.NativeTarget.SourceModel
{
    public static class SelectorNamespaceMarker
    {
    }
}

namespace NationalInstruments.MocCommon.Controls.Design
{
    public static class SelectorNamespaceMarker
    {
    }
}
