// Stand-in for the host: the control reference proxies of the array viewer and data grid, and the
// panel's grouped-control information service the plug-in exports.
using NationalInstruments.PanelRuntime;
using NationalInstruments.Utility.ExceptionHandling;

namespace NationalInstruments.Controls
{
    /// <summary>The proxy members shared by the array viewers.</summary>
    public class ArrayViewerBaseProxy : ControlReferenceProxy
    {
        /// <summary>The diagram type id of the IndexValues member.</summary>
        public const string IndexValuesMemberId = "ArrayViewerBaseProxy_IndexValues";
    }
}

namespace NationalInstruments.Controls.Runtime
{
    public class ArrayViewerProxy : ArrayViewerBaseProxy
    {
        public int VisibleRows { get; set; }

        public int VisibleColumns { get; set; }
    }

    public class DataGridProxy : ControlReferenceProxy
    {
    }
}

namespace NationalInstruments.PanelCommon.SourceModel
{
    /// <summary>The panel's answer to which controls are grouped (a graph and its followers move together).</summary>
    public class PanelGroupedControlInfoService : IGroupedControlInfoService
    {
    }
}
