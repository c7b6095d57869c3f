using System.ComponentModel.Composition;
using NationalInstruments.CommonModel;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.Utility.ExceptionHandling;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// LabVIEW panel implementation of IGroupedControlInfoService.
    /// </summary>
    [Export(typeof(IGroupedControlInfoService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LabVIEWGroupedControlInfoService : PanelGroupedControlInfoService
    {
    }
}
