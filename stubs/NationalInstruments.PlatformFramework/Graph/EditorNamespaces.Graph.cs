// Stands in for the host: namespaces the graph editor files import without taking a type from
// them; each holds one marker.
namespace NationalInstruments.PanelCommon.Runtime { public static class GraphEditorNamespaceMarker { } }
namespace NationalInstruments.SourceModel.Composition.Diff { public static class GraphEditorNamespaceMarker { } }
namespace NationalInstruments.Controls.MocControls.Palettes.InputsOutputsGroup { public static class GraphEditorNamespaceMarker { } }
namespace NationalInstruments.Controls.Proxies { public static class GraphEditorNamespaceMarker { } }
namespace NationalInstruments.Shell.Commands { public static class GraphEditorNamespaceMarker { } }
namespace NationalInstruments.Interactions { public static class GraphEditorNamespaceMarker { } }
namespace NationalInstruments.Controls.Design.PlatformInterfaces.Commands { public static class GraphEditorNamespaceMarker { } }
namespace NationalInstruments.VI.DesignModel.Properties { public static class GraphEditorNamespaceMarker { } }
namespace NationalInstruments.Controls.Properties { public static class GraphEditorNamespaceMarker { } }
namespace NationalInstruments.Controls.Header { public static class GraphEditorNamespaceMarker { } }
namespace NationalInstruments.Controls.Custom { public static class GraphEditorNamespaceMarker { } }
namespace NationalInstruments.Controls.Design.Common { public static class GraphEditorNamespaceMarker { } }
namespace NationalInstruments.PropertiesPanel { public static class GraphEditorNamespaceMarker { } }
