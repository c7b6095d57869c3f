using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.CommonModel;
using NationalInstruments.Compiler;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.DataTypes;
using NationalInstruments.Dfir;
using NationalInstruments.Dfir.Plugin;
using NationalInstruments.DynamicProperties;
using NationalInstruments.MocCommon.Dfir;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using TerminalUsage = NationalInstruments.CommonModel.TerminalUsage;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// SetImage control proxy method.
    /// </summary>
    public class SetImage : ControlProxyMethod, IDfirBuilderNodeProvider
    {
        private const string ElementName = "SetImage";
        /// <summary>
        /// This is the name given to the path input terminal added in GetTerminalInfo.
        /// </summary>
        private const string ImagePathTerminalIdentifier = "image path in";

        #region ControlProxyMethod implementation
        /// <inheritDoc/>
        public override XName XmlElementName => XName.Get(ElementName, NamespaceConstants.Controls_NamespaceURI);

        /// <summary>
        /// Image path input terminal
        /// </summary>
        public NodeTerminal PathInTermianl => NodeTerminals.ElementAt(4);

        /// <summary>
        /// Creates a new instance from parsed XML.
        /// </summary>
        /// <returns>A new instance.</returns>
        [XmlParserFactoryMethod(ElementName, NamespaceConstants.Controls_NamespaceURI)]
        public static SetImage Create(IElementCreateInfo elementCreateInfo)
        {
            // The reference type targets ImageProxy and comes from the creating host. It is
            // assigned before Initialize because GetTerminalInfo reads it.
            var methodProxy = new SetImage
            {
                ControlReferenceType = DotNetNITypeHelper.CreateControlReferenceNITypeForDotNetType(typeof(ImageProxy), null, elementCreateInfo.Host)
            };
            methodProxy.Initialize(elementCreateInfo);
            return methodProxy;
        }
        #endregion

        private NIType ControlReferenceType { get; set; }

        /// <summary>
        /// Constructor for Xml parsing, scripting, and testing.
        /// </summary>
        protected SetImage()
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
            // The node uses the ImageProxy method named by ElementName, with the same terminal
            // list that GetTerminalInfo gives the model.
            return ControlMethodNode.Create(null,
                typeof(ImageProxy),
                ElementName,
                GetTerminalInfo());
        }

        /// <summary>
        /// Gets the terminal info for the termiinals at this node.
        /// </summary>
        /// <returns>Terminal info.</returns>
        protected override IReadOnlyList<CommonPluginNodeTerminalInfo> GetTerminalInfo()
        {
            var result = ControlMethodNode.CreateBasicTerminalInfo(ControlReferenceType);
            // The image path input is appended after the basic terminals. PathInTermianl finds it
            // by position, so the number and order of terminals here must stay in step with that
            // index.
            result.Add(new CommonPluginNodeTerminalInfo()
            {
                DataType = NITypes.Path,
                Direction = Direction.Input,
                Name = ImagePathTerminalIdentifier,
                Usage = TerminalUsage.Data
            });
            return result;
        }
    }
}
