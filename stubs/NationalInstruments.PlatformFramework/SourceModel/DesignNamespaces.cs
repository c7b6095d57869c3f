// Stand-in for the host: the names under which the host's model families keep the XML namespace of
// the panel controls' documents, and the service that names an element's localizable content.
using System;
using System.Xml.Linq;

namespace NationalInstruments.SourceModel
{
    public static class NamespaceConstants
    {
        public const string ControlsNamespace = "http://www.ni.com/Controls.LabVIEW.Design";
        public const string Controls_NamespaceURI = ControlsNamespace;

        public const string Controls = ControlsNamespace;

        /// <summary>The namespace of the host's own panel elements (labels, text, images, shapes, guidelines, the canvas).</summary>
        public const string PlatformFrameworkNamespace = "http://www.ni.com/PlatformFramework";
    }

    public static class PanelDataModel
    {
        public const string DesignNamespaceName = NamespaceConstants.ControlsNamespace;

        public static readonly XNamespace DesignNamespace = DesignNamespaceName;
    }

    public static class GraphModelsDesign
    {
        public const string XmlNamespaceName = NamespaceConstants.ControlsNamespace;
    }

    /// <summary>Names the dictionary entry that holds an element's localizable content.</summary>
    public sealed class ElementLocalizableContentService : ILocalizableContentService
    {
        private readonly Func<Element, string> _makeKeyName;

        public ElementLocalizableContentService(Func<Element, string> makeKeyName)
        {
            _makeKeyName = makeKeyName;
        }

        public string GetKeyName(Element element) => _makeKeyName(element);
    }
}
