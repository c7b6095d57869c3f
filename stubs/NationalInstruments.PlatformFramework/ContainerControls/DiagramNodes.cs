// Stand-in for the host: the diagram nodes that call a method of a control through its reference
// (a control proxy method), their terminals, and the compiler (DFIR) nodes they build. A proxy
// method node has the basic terminals of every control method (reference in, error in, reference
// out, error out) followed by the method's own.
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.CommonModel;
using NationalInstruments.Compiler;
using NationalInstruments.DataTypes;
using NationalInstruments.Dfir;
using NationalInstruments.Dfir.Plugin;
using NationalInstruments.SourceModel;

namespace NationalInstruments.CommonModel
{
    /// <summary>What a terminal carries.</summary>
    public enum TerminalUsage
    {
        Data,
        ControlReference,
        Error
    }
}

namespace NationalInstruments.Dfir
{
    /// <summary>A node of the compiler's dataflow graph.</summary>
    public class Node
    {
    }
}

namespace NationalInstruments.Dfir.Plugin
{
    /// <summary>The terminals the diagram node hands to the compiler.</summary>
    public sealed class PluginNodeTerminalInfo
    {
    }

    public interface IPluginNodeDfirBuilderHelper
    {
    }

    /// <summary>A diagram node that builds its own compiler node.</summary>
    public interface IDfirBuilderNodeProvider
    {
        Node BuildDfirNode(PluginNodeTerminalInfo terminalInfo, IPluginNodeDfirBuilderHelper helper);
    }

    /// <summary>One terminal of a plug-in node: its name, data type, direction and use.</summary>
    public class CommonPluginNodeTerminalInfo
    {
        public string Name { get; set; }

        public NIType DataType { get; set; }

        public Direction Direction { get; set; }

        public TerminalUsage Usage { get; set; }
    }
}

namespace NationalInstruments.MocCommon.Dfir
{
    /// <summary>The compiler node that calls a method of a control proxy.</summary>
    public sealed class ControlMethodNode : Node
    {
        private ControlMethodNode(Node parent, Type proxyType, string methodName, IReadOnlyList<CommonPluginNodeTerminalInfo> terminals)
        {
            Parent = parent;
            ProxyType = proxyType;
            MethodName = methodName;
            Terminals = terminals;
        }

        public Node Parent { get; }

        public Type ProxyType { get; }

        public string MethodName { get; }

        public IReadOnlyList<CommonPluginNodeTerminalInfo> Terminals { get; }

        /// <summary>The error cluster: status, code and source.</summary>
        public static readonly NIType ErrorClusterType = CreateErrorClusterType();

        private static NIType CreateErrorClusterType()
        {
            var builder = NITypes.Factory.DefineCluster();
            builder.DefineField(NITypes.Boolean, "status");
            builder.DefineField(NITypes.Int32, "code");
            builder.DefineField(NITypes.String, "source");
            return builder.CreateType();
        }

        public static ControlMethodNode Create(Node parent, Type proxyType, string methodName, IReadOnlyList<CommonPluginNodeTerminalInfo> terminals) =>
            new ControlMethodNode(parent, proxyType, methodName, terminals);

        /// <summary>The terminals every control method has: reference in, error in, reference out, error out.</summary>
        public static List<CommonPluginNodeTerminalInfo> CreateBasicTerminalInfo(NIType controlReferenceType) =>
            new List<CommonPluginNodeTerminalInfo>
            {
                new CommonPluginNodeTerminalInfo { Name = "reference in", DataType = controlReferenceType, Direction = Direction.Input, Usage = TerminalUsage.ControlReference },
                new CommonPluginNodeTerminalInfo { Name = "error in", DataType = ErrorClusterType, Direction = Direction.Input, Usage = TerminalUsage.Error },
                new CommonPluginNodeTerminalInfo { Name = "reference out", DataType = controlReferenceType, Direction = Direction.Output, Usage = TerminalUsage.ControlReference },
                new CommonPluginNodeTerminalInfo { Name = "error out", DataType = ErrorClusterType, Direction = Direction.Output, Usage = TerminalUsage.Error },
            };
    }
}

namespace NationalInstruments.SourceModel
{
    /// <summary>A terminal of a diagram node.</summary>
    public sealed class NodeTerminal
    {
        public NodeTerminal(string name, NIType dataType, Direction direction)
        {
            Name = name;
            DataType = dataType;
            Direction = direction;
        }

        public string Name { get; }

        public NIType DataType { get; }

        public Direction Direction { get; }
    }
}

namespace NationalInstruments.MocCommon.SourceModel
{
    /// <summary>A diagram node that calls a method of a control through its reference; its terminals come from <see cref="GetTerminalInfo"/>.</summary>
    public abstract class ControlProxyMethod : Element
    {
        /// <summary>The XML namespace of the controls' diagram nodes.</summary>
        public const string XmlNamespace = NamespaceConstants.ControlsNamespace;

        /// <summary>The node's terminals, in order.</summary>
        public IEnumerable<NodeTerminal> NodeTerminals =>
            GetTerminalInfo().Select(info => new NodeTerminal(info.Name, info.DataType, info.Direction)).ToList();

        public abstract Node BuildDfirNode(PluginNodeTerminalInfo terminalInfo, IPluginNodeDfirBuilderHelper helper);

        protected abstract IReadOnlyList<CommonPluginNodeTerminalInfo> GetTerminalInfo();
    }
}

namespace NationalInstruments.Controls.Runtime
{
    public class StringControlProxy : NationalInstruments.PanelRuntime.ControlReferenceProxy
    {
    }

    public class ImageProxy : NationalInstruments.PanelRuntime.ControlReferenceProxy
    {
    }
}

namespace NationalInstruments.PanelRuntime
{
    public class HtmlContainerProxy : ControlReferenceProxy
    {
    }
}

namespace NationalInstruments.DataTypes
{
    /// <summary>The type of a reference to a JavaScript object of a web page.</summary>
    public static class JavaScriptReferenceTypeExtensions
    {
        public static readonly Lazy<NIType> JavaScriptReferenceType = new Lazy<NIType>(() => NITypes.Factory.DefineRefnum("JavaScriptReference"));
    }
}
