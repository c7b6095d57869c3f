// Stand-in for the host: namespaces the string, path and list box view models and commands
// import but take no type from. Each holds one marker class so that the namespace exists here.

namespace NationalInstruments.Controls.Runtime.PlatformHelpers
{
    public static class StringNamespaceMarker
    {
    }
}

namespace NationalInstruments.Controls.ObjectModel
{
    public static class StringNamespaceMarker
    {
    }
}

namespace NationalInstruments.ControlSupport.Internal
{
    public static class StringNamespaceMarker
    {
    }
}

namespace NationalInstruments.Controls.ModelInterfaces
{
    public static class StringNamespaceMarker
    {
    }
}

namespace NationalInstruments.ReflectionServices
{
    public static class StringNamespaceMarker
    {
    }
}
