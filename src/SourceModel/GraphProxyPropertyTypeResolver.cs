/*
 * Maps each of the ten string type IDs registered by the export attributes to an NI type that
 * describes a control reference to one graph sub-element proxy class; an ID it does not know is
 * handed to the base resolver. Every branch builds its type with the same helper call, passing the
 * default property type describer and the composition host, so the host must be set, by import or
 * through IUseComposition, before ResolveType is called. Only the digital plot signals ID gives an
 * array type; every other ID gives a single reference.
 */
using System.ComponentModel.Composition;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.DataTypes;
using NationalInstruments.PanelRuntime.DataTypes.NITypes.Proxies;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Proxy NI type resolver for the <see cref="AxisProxy" />, <see cref="PlotProxy" />,<see cref="CursorProxy" />, <see cref="PolarPlotProxy"/>,
    /// <see cref="PolarAngularAxisProxy" />, <see cref="PolarRadiusAxisProxy" />, <see cref="DigitalPlotProxy" />, <see cref="DigitalAxisProxy" />,
    /// <see cref="DigitalSignalPlotProxy"/>, and <see cref="ColorScaleProxy" />.
    /// </summary>
    [ExportDiagramTypeIdResolver(_idCartesianGraphProxyScale)]
    [ExportDiagramTypeIdResolver(_idCartesianGraphProxyPlot)]
    [ExportDiagramTypeIdResolver(_idGraphProxyCursor)]
    [ExportDiagramTypeIdResolver(_idPolarGraphProxyPlot)]
    [ExportDiagramTypeIdResolver(_idPolarGraphProxyAngularScale)]
    [ExportDiagramTypeIdResolver(_idPolarGraphProxyRadiusScale)]
    [ExportDiagramTypeIdResolver(_idDigitalGraphProxyBus)]
    [ExportDiagramTypeIdResolver(_idDigitalGraphProxyYScale)]
    [ExportDiagramTypeIdResolver(_idDigitalPlotProxySignals)]
    [ExportDiagramTypeIdResolver(_idIntensityGraphProxyColorScale)]
    public class GraphProxyPropertyTypeResolver : ControlProxyPropertyTypeResolver, IUseComposition
    {
        // These are IDs that must remain stable once released--they may be serialized in files on disk.
        const string _idCartesianGraphProxyScale = "CartesianGraphProxy_Scale";
        const string _idCartesianGraphProxyPlot = "CartesianGraphProxy_Plot";
        const string _idGraphProxyCursor = "GraphProxy_Cursor";
        const string _idPolarGraphProxyPlot = "PolarGraphProxy_Plot";
        const string _idPolarGraphProxyAngularScale = "PolarGraphProxy_AngularScale";
        const string _idPolarGraphProxyRadiusScale = "PolarGraphProxy_RadiusScale";
        const string _idDigitalGraphProxyBus = "DigitalGraphProxy_Bus";
        const string _idDigitalGraphProxyYScale = "DigitalGraphProxy_YScale";
        const string _idDigitalPlotProxySignals = "DigitalPlotProxy_Signals";
        const string _idIntensityGraphProxyColorScale = "IntensityGraphProxy_ColorScale";

        #region IUseComposition Members

        /// <summary>
        /// Filled by the composition import or through the IUseComposition.Host property, and
        /// passed unchanged to the type helper for every ID that ResolveType recognizes.
        /// </summary>
        [Import]
        ICompositionHost _host;

        /// <summary>
        /// The explicit interface implementation lets the composition framework read or replace the
        /// host without adding it to the resolver's public members.
        /// </summary>
        ICompositionHost IUseComposition.Host
        {
            get => _host;
            set => _host = value;
        }

        #endregion

        /// <inheritdoc />
        public override NIType ResolveType(string typeId)
        {
            // IDs are compared with ordinary string equality, so an ID that differs in case or
            // spelling matches none of these branches and reaches the base call at the end.
            if (typeId == _idCartesianGraphProxyScale)
            {
                return DotNetNITypeHelper.CreateControlReferenceNITypeForDotNetType(
                    typeof(AxisProxy), DefaultPropertyTypeDescriber.Instance, _host);
            }
            if (typeId == _idCartesianGraphProxyPlot)
            {
                return DotNetNITypeHelper.CreateControlReferenceNITypeForDotNetType(
                    typeof(PlotProxy), DefaultPropertyTypeDescriber.Instance, _host);
            }
            if (typeId == _idGraphProxyCursor)
            {
                return DotNetNITypeHelper.CreateControlReferenceNITypeForDotNetType(
                    typeof(CursorProxy), DefaultPropertyTypeDescriber.Instance, _host);
            }
            if (typeId == _idPolarGraphProxyPlot)
            {
                return DotNetNITypeHelper.CreateControlReferenceNITypeForDotNetType(
                    typeof(PolarPlotProxy), DefaultPropertyTypeDescriber.Instance, _host);
            }
            if (typeId == _idPolarGraphProxyAngularScale)
            {
                return DotNetNITypeHelper.CreateControlReferenceNITypeForDotNetType(
                    typeof(PolarAngularAxisProxy), DefaultPropertyTypeDescriber.Instance, _host);
            }
            if(typeId == _idPolarGraphProxyRadiusScale)
            {
                return DotNetNITypeHelper.CreateControlReferenceNITypeForDotNetType(
                    typeof(PolarRadiusAxisProxy), DefaultPropertyTypeDescriber.Instance, _host);
            }
            // The ID is what gets matched, and its name differs from the type it yields: the "Bus"
            // ID resolves to the digital plot proxy.
            if (typeId == _idDigitalGraphProxyBus)
            {
                return DotNetNITypeHelper.CreateControlReferenceNITypeForDotNetType(
                    typeof(DigitalPlotProxy), DefaultPropertyTypeDescriber.Instance, _host);
            }
            // The digital Y scale ID resolves to the digital axis proxy, not to the cartesian axis
            // proxy that the cartesian scale ID uses.
            if (typeId == _idDigitalGraphProxyYScale)
            {
                return DotNetNITypeHelper.CreateControlReferenceNITypeForDotNetType(
                    typeof(DigitalAxisProxy), DefaultPropertyTypeDescriber.Instance, _host);
            }
            if (typeId == _idDigitalPlotProxySignals)
            {
                // MakeArray(1) wraps the reference type in a one-dimensional array, so this ID
                // resolves to a list of signal plot references rather than to one reference.
                return DotNetNITypeHelper.CreateControlReferenceNITypeForDotNetType(
                    typeof(DigitalSignalPlotProxy), DefaultPropertyTypeDescriber.Instance, _host).MakeArray(1);
            }
            if (typeId == _idIntensityGraphProxyColorScale)
            {
                return DotNetNITypeHelper.CreateControlReferenceNITypeForDotNetType(
                    typeof(ColorScaleProxy), DefaultPropertyTypeDescriber.Instance, _host);
            }

            // Any ID outside the ten constants above, for example one from another control, is
            // resolved by the control proxy resolver base class.
            return base.ResolveType(typeId);
        }
    }
}
