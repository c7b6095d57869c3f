/*
 * Maps the diagram type ID "TabControlProxy_Tab" to a control reference type built for
 * TabItemProxy. It uses the composition host that the container imports into _host or that is
 * assigned through IUseComposition.Host.
 */
using System.ComponentModel.Composition;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.DataTypes;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Resolves LabVIEW control types with the diagram type ID "TabControlProxy_Tab".
    /// </summary>
    [ExportDiagramTypeIdResolver("TabControlProxy_Tab")]
    public class TabControlProxyPropertyTypeResolver : ControlProxyPropertyTypeResolver, IUseComposition
    {
        /// <summary>
        /// The CompositionHost injected by the container.
        /// </summary>
        [Import]
        private ICompositionHost _host;

        /// <inheritdoc/>
        ICompositionHost IUseComposition.Host
        {
            get
            {
                return _host;
            }
            set
            {
                // Assigning replaces the imported host, so later ResolveType calls build types
                // with the new one.
                _host = value;
            }
        }

        /// <inheritdoc/>
        public override NIType ResolveType(string typeId)
        {
            if (typeId == "TabControlProxy_Tab")
            {
                return DotNetNITypeHelper.CreateControlReferenceNITypeForDotNetType(typeof(TabItemProxy),DefaultPropertyTypeDescriber.Instance, _host);
            }
            // Any other ID, including null, goes to the base resolver unchanged.
            return base.ResolveType(typeId);
        }
    }
}
