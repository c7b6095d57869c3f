// Stand-in for the host: further names under which host families keep the XML namespaces of the
// panel controls' documents (the graph models use these).
namespace NationalInstruments
{

    public static class CommonXmlNamespaces
    {
        public const string LabVIEWDesignXmlns = NationalInstruments.SourceModel.NamespaceConstants.ControlsNamespace;

        public const string OldPresentationXmlns = "http://schemas.ni.com/controls/2009/xaml/presentation";
    }
}

namespace NationalInstruments.SourceModel.Persistence
{
}
