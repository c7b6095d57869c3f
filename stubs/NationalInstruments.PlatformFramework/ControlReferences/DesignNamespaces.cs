// Stand-in for the host: the XML namespace the controls' design documents are saved under.
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.SourceModel.Persistence
{
    public static class ModelResolver
    {
        public const string DesignNamespace = "http://www.ni.com/Controls.LabVIEW.Design";
    }
}

namespace NationalInstruments.Controls
{
    public static class ControlConstants
    {
        public const string ControlDesignNamespace = ModelResolver.DesignNamespace;
    }
}
