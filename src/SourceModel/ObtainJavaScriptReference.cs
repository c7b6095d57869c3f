/*
 * Provides a control proxy method that is read from its own XML element and turned into a DFIR
 * control method node on HtmlContainerProxy. Create builds a control reference type for
 * HtmlContainerProxy from the host and then initializes the element. GetTerminalInfo uses that
 * type for the standard control reference terminals and adds one JavaScript reference output.
 * BuildDfirNode passes those terminals to the node, so Create must have run before a node is
 * built.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using NationalInstruments.CommonModel;
using NationalInstruments.Compiler;
using NationalInstruments.DataTypes;
using NationalInstruments.Dfir;
using NationalInstruments.Dfir.Plugin;
using NationalInstruments.DynamicProperties;
using NationalInstruments.MocCommon.Dfir;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.PanelRuntime;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// A control proxy method that provides a DFIR node for control method references in native VIs.
    /// </summary>
    public class ObtainJavaScriptReference : ControlProxyMethod, IDfirBuilderNodeProvider
    {
        private const string ElementName = "ObtainJavaScriptReference";
        /// <summary>
        /// Output terminal name; it must match between the terminal list and any consumer that
        /// looks the terminal up by name.
        /// </summary>
        protected internal const string JavaScriptReferenceOutTerminalName = "javascript reference out";

        /// <summary>
        /// Only Create assigns this; the protected constructor leaves it at its default value.
        /// </summary>
        private NIType ControlReferenceType { get; set; }

        public override XName XmlElementName => XName.Get(ElementName, XmlNamespace);

        [XmlParserFactoryMethod(ElementName, XmlNamespace)]
        public static new ObtainJavaScriptReference Create(IElementCreateInfo elementCreateInfo)
        {
            // The reference type is set before Initialize runs, so it is already in place during
            // initialization.
            var element = new ObtainJavaScriptReference
            {
                ControlReferenceType = DotNetNITypeHelper.CreateControlReferenceNITypeForDotNetType(typeof(HtmlContainerProxy), null, elementCreateInfo.Host),
            };
            element.Initialize(elementCreateInfo);
            return element;
        }

        /// <summary>
        /// Constructor for subclasses.
        /// </summary>
        protected ObtainJavaScriptReference()
        {
        }

        public override Node BuildDfirNode(PluginNodeTerminalInfo terminalInfo, IPluginNodeDfirBuilderHelper helper)
        {
            // The node's terminals come from GetTerminalInfo, not from the terminalInfo or helper
            // arguments.
            return ControlMethodNode.Create(null, typeof(HtmlContainerProxy), ElementName, GetTerminalInfo());
        }

        protected override IReadOnlyList<CommonPluginNodeTerminalInfo> GetTerminalInfo()
        {
            // Starts from the standard control reference terminals built from the stored reference
            // type; the JavaScript output is appended after them.
            var terminalInfos = ControlMethodNode.CreateBasicTerminalInfo(ControlReferenceType);
            terminalInfos.Add(new CommonPluginNodeTerminalInfo
            {
                DataType = JavaScriptReferenceTypeExtensions.JavaScriptReferenceType.Value,
                Direction = Direction.Output,
                Name = JavaScriptReferenceOutTerminalName,
            });
            return terminalInfos;
        }
    }
}
