using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.Compiler;
using NationalInstruments.CommonModel;
using NationalInstruments.Dfir;
using NationalInstruments.Dfir.Plugin;
using NationalInstruments.MocCommon.Dfir;
using NationalInstruments.MocCommon.SourceModel;
using TerminalUsage = NationalInstruments.CommonModel.TerminalUsage;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// ScrollToEnd control proxy method.
    /// </summary>
    public class ScrollToEnd : ControlProxyMethod, IDfirBuilderNodeProvider
    {
        /// <summary>
        /// This name is both the XML element name and the method name passed to ControlMethodNode.
        /// </summary>
        private const string ElementName = "ScrollToEnd";

        #region ControlProxyMethod implementation
        /// <inheritDoc/>
        public override XName XmlElementName => XName.Get(ElementName, NamespaceConstants.Controls_NamespaceURI);

        /// <summary>
        /// Creates a new instance from parsed XML.
        /// </summary>
        /// <returns>A new instance.</returns>
        [XmlParserFactoryMethod(ElementName, NamespaceConstants.Controls_NamespaceURI)]
        public static ScrollToEnd Create(IElementCreateInfo elementCreateInfo)
        {
            // The reference type targets StringControlProxy and comes from the creating host. It
            // is assigned before Initialize because GetTerminalInfo reads it.
            var methodProxy = new ScrollToEnd
            {
                ControlReferenceType = DotNetNITypeHelper.CreateControlReferenceNITypeForDotNetType(typeof(StringControlProxy), null, elementCreateInfo.Host)
            };
            methodProxy.Initialize(elementCreateInfo);
            return methodProxy;
        }
        #endregion

        private NIType ControlReferenceType { get; set; }

        /// <summary>
        /// Constructor for Xml parsing, scripting, and testing.
        /// </summary>
        protected ScrollToEnd()
        {
        }

        /// <summary>
        /// Creates a DFIR node based on this VI snippet model element.
        /// </summary>
        /// <param name="terminalInfo">Meta data for the ports on the node.</param>
        /// <param name="helper">Utility class to obtain DFIR objects based on this VI's diagram.</param>
        /// <returns>DFIR node with terminals that correspond to NodeTerminals.</returns>
        public override Node BuildDfirNode(
            PluginNodeTerminalInfo terminalInfo,
            IPluginNodeDfirBuilderHelper helper)
        {
            // The node's terminals come from GetTerminalInfo, so DFIR and the model share one
            // terminal layout. The terminalInfo and helper arguments are not used.
            return ControlMethodNode.Create(null,
                typeof(StringControlProxy),
                ElementName,
                GetTerminalInfo());
        }

        /// <summary>
        /// Gets the terminal info for the termiinals at this node.
        /// </summary>
        /// <returns>Terminal info.</returns>
        protected override IReadOnlyList<CommonPluginNodeTerminalInfo> GetTerminalInfo()
        {
            // Only the basic control-reference terminals are used; this method takes no data
            // inputs.
            return ControlMethodNode.CreateBasicTerminalInfo(ControlReferenceType);
        }
    }
}
