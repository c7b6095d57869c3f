// Stand-in for the host: the source-model types the graph models use (component subsets, grouped
// controls that follow a leader, generation options, attributes). Plain: values are stored, lists
// are the owner's children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.SourceModel
{

    /// <summary>A control that follows another (its leader) on the panel.</summary>
    public interface IFollowerControl
    {
        UIModel Model { get; }

        Element Leader { get; }
    }

    /// <summary>A control that other controls follow.</summary>
    public interface ILeaderControl
    {
    }

    /// <summary>A control that moves with the control that owns its group.</summary>
    public interface IGroupedControl
    {
        IViewElement GroupedControlOwner { get; }

        bool IsLocked { get; set; }

        float OffsetX { get; set; }

        float OffsetY { get; set; }

        void Initialize(IViewElement element);

        void Reparent(IViewElement oldOwner, IViewElement newOwner);
    }

    /// <summary>A control that owns grouped controls.</summary>
    public interface IHasGroupedControls
    {
        IEnumerable<IViewElement> Controls { get; }

        void Initialize(IViewElement element);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExportGroupedControlAttribute : Attribute
    {
        public ExportGroupedControlAttribute(Type modelType)
        {
            ModelType = modelType;
        }

        public Type ModelType { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExportHasGroupedControlsAttribute : Attribute
    {
        public ExportHasGroupedControlsAttribute(Type modelType)
        {
            ModelType = modelType;
        }

        public Type ModelType { get; }
    }

}

namespace NationalInstruments.CommonModel
{
    /// <summary>Marks a member that only the common model uses.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class CommonModelInternalAttribute : Attribute
    {
    }
}

namespace NationalInstruments.PanelCommon.SourceModel
{
    /// <summary>Names the layout pattern of a control's components in a flexible layout.</summary>
    public interface IFlexibleLayoutComponentLayoutPattern
    {
        string LayoutPattern { get; }
    }
}

namespace NationalInstruments.SourceModel
{
    /// <summary>A property value that refers to another element of the document by its id (saved as "[UIModel]id").</summary>
    public sealed class ModelReference
    {
        public ModelReference(string id)
        {
            Id = id;
        }

        public string Id { get; }

        public override string ToString() => Id;
    }

    /// <summary>The services an element is given when a fixup runs after parsing.</summary>
    public interface IElementServices
    {
    }

    /// <summary>Runs the fixups elements register while a document is parsed, once it is all parsed.</summary>
    public sealed class FixupRegistrar : IElementServices
    {
        private readonly List<(Element Element, Action<Element, IElementServices> Fixup, string Name)> _fixups =
            new List<(Element, Action<Element, IElementServices>, string)>();

        public void RegisterPostParseFixup(Element element, Action<Element, IElementServices> fixup, string name)
        {
            _fixups.Add((element, fixup, name));
        }

        public void RegisterPostParseFixup(Element element, Action<Element, IElementServices> fixup) => RegisterPostParseFixup(element, fixup, null);

        /// <summary>A fixup for when the whole parse is complete; the stand-in runs it with the post-parse fixups, in order.</summary>
        public void RegisterParseCompleteFixup(Element element, Action<Element, IElementServices> fixup) => RegisterPostParseFixup(element, fixup, null);

        /// <summary>Orders the fixups named <paramref name="first"/> before those named <paramref name="then"/>; the stand-in runs fixups in the order registered, after every reference is already resolvable.</summary>
        public void AddPostParseFixupOrder(string first, string then)
        {
        }

        public void RunFixups()
        {
            var fixups = _fixups.ToList();
            _fixups.Clear();
            foreach (var (element, fixup, _) in fixups)
            {
                fixup(element, this);
            }
        }
    }

}

namespace NationalInstruments
{
    /// <summary>Digital data: samples of a number of signals.</summary>
    public sealed class DigitalWaveform
    {
        public DigitalWaveform(int sampleCount, int signalCount)
        {
            SampleCount = sampleCount;
            SignalCount = signalCount;
        }

        public int SampleCount { get; }

        public int SignalCount { get; }
    }
}

namespace NationalInstruments.SourceModel
{
    /// <summary>The base of the HTML generators of model parts that are not panel controls.</summary>
    public abstract class UIModelHtmlGenerator : HtmlGenerator
    {
    }
}

namespace NationalInstruments.SourceModel
{
    // The panel's drawing models (labels, text, images, shapes, guidelines, the canvas), saved in the
    // host's own namespace under their class names without "Model".
    public class TextModel : UIModel
    {
        public override System.Xml.Linq.XName XmlElementName => System.Xml.Linq.XName.Get("Text", NamespaceConstants.PlatformFrameworkNamespace);

        [XmlParserFactoryMethod("Text", NamespaceConstants.PlatformFrameworkNamespace)]
        public static TextModel Create(IElementCreateInfo info) => CreateInitialized<TextModel>(info);
    }

    public partial class ImageModel : UIModel
    {
        public override System.Xml.Linq.XName XmlElementName => System.Xml.Linq.XName.Get("Image", NamespaceConstants.PlatformFrameworkNamespace);

        [XmlParserFactoryMethod("Image", NamespaceConstants.PlatformFrameworkNamespace)]
        public static ImageModel Create(IElementCreateInfo info) => CreateInitialized<ImageModel>(info);
    }

    public class ShapeModel : UIModel
    {
        public override System.Xml.Linq.XName XmlElementName =>
            System.Xml.Linq.XName.Get(GetType().Name.Substring(0, GetType().Name.Length - "Model".Length), NamespaceConstants.PlatformFrameworkNamespace);
    }

    // The shapes, each drawn by its own view model.
    public class EllipseModel : ShapeModel
    {
        [XmlParserFactoryMethod("Ellipse", NamespaceConstants.PlatformFrameworkNamespace)]
        public static EllipseModel Create(IElementCreateInfo info) => CreateInitialized<EllipseModel>(info);
    }

    public class PathModel : ShapeModel
    {
        [XmlParserFactoryMethod("Path", NamespaceConstants.PlatformFrameworkNamespace)]
        public static PathModel Create(IElementCreateInfo info) => CreateInitialized<PathModel>(info);
    }

    public class LineModel : ShapeModel
    {
        [XmlParserFactoryMethod("Line", NamespaceConstants.PlatformFrameworkNamespace)]
        public static LineModel Create(IElementCreateInfo info) => CreateInitialized<LineModel>(info);
    }

    public class RoundedRectModel : ShapeModel
    {
        [XmlParserFactoryMethod("RoundedRect", NamespaceConstants.PlatformFrameworkNamespace)]
        public static RoundedRectModel Create(IElementCreateInfo info) => CreateInitialized<RoundedRectModel>(info);
    }

    public class LVArcModel : ShapeModel
    {
        [XmlParserFactoryMethod("LVArc", NamespaceConstants.PlatformFrameworkNamespace)]
        public static LVArcModel Create(IElementCreateInfo info) => CreateInitialized<LVArcModel>(info);
    }

    public class GuidelineModel : UIModel
    {
        public override System.Xml.Linq.XName XmlElementName => System.Xml.Linq.XName.Get("Guideline", NamespaceConstants.PlatformFrameworkNamespace);

        [XmlParserFactoryMethod("Guideline", NamespaceConstants.PlatformFrameworkNamespace)]
        public static GuidelineModel Create(IElementCreateInfo info) => CreateInitialized<GuidelineModel>(info);
    }

}

namespace NationalInstruments
{
    /// <summary>The runtime cartesian graph control (named by type in generated XAML).</summary>
    public partial class Graph
    {
    }
}
