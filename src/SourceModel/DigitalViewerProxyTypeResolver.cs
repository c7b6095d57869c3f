using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.DataTypes;
using System.ComponentModel.Composition;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Provides diagram types based on Control proxy type IDs.
    /// </summary>
    [ExportDiagramTypeIdResolver("DigitalTableProxy_Value")]
    [ExportDiagramTypeIdResolver("DigitalWaveformViewerProxy_Value")]
    public class DigitalViewerProxyTypeResolver : ControlProxyPropertyTypeResolver
    {
        /// <summary>
        /// Diagram type for the specified type ID.
        /// </summary>
        public override NIType ResolveType(string typeId)
        {
            // Each ID must also appear in an ExportDiagramTypeIdResolver attribute on this class,
            // or the resolver is never asked for it. Unknown IDs go to the base resolver.
            switch (typeId)
            {
                case "DigitalTableProxy_Value":
                    return NITypes.DigitalTable;
                case "DigitalWaveformViewerProxy_Value":
                    return NITypes.DigitalWaveform;
                default:
                    return base.ResolveType(typeId);
            }
        }
    }
}
