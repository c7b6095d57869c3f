// Stand-in for the host: the source-model types the graph models use (component subsets, grouped
// controls that follow a leader, generation options, attributes). Plain: values are stored, lists
// are the owner's children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.SourceModel
{
    /// <summary>An element that is shown in a view (placed, sized).</summary>
    public interface IViewElement
    {
    }

    /// <summary>The children of an owner that are of type <typeparamref name="T"/>, as a list: adding or removing changes the owner's children.</summary>
    public class OwnerComponentSubsetCollection<T> : IList<T>, IReadOnlyList<T> where T : Element
    {
        private readonly Element _owner;

        public OwnerComponentSubsetCollection(Element owner)
        {
            _owner = owner;
        }

        private List<T> Items => _owner.Children.OfType<T>().ToList();

        public T this[int index]
        {
            get => Items[index];
            set
            {
                var old = Items[index];
                _owner.RemoveChild(old);
                _owner.AddChild(value);
            }
        }

        public int Count => Items.Count;

        public bool IsReadOnly => false;

        public void Add(T item) => _owner.AddChild(item);

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
            {
                Add(item);
            }
        }

        public void Clear()
        {
            foreach (var item in Items)
            {
                _owner.RemoveChild(item);
            }
        }

        public bool Contains(T item) => Items.Contains(item);

        public void CopyTo(T[] array, int arrayIndex) => Items.CopyTo(array, arrayIndex);

        public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();

        public int IndexOf(T item) => Items.IndexOf(item);

        /// <summary>The stand-in's children keep their order of adding: an inserted item goes last.</summary>
        public void Insert(int index, T item) => _owner.AddChild(item);

        public bool Remove(T item)
        {
            if (!Contains(item))
            {
                return false;
            }
            _owner.RemoveChild(item);
            return true;
        }

        public void RemoveAt(int index) => _owner.RemoveChild(Items[index]);

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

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

    /// <summary>Marks a member that is part of the public programming surface.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PublicAPIAttribute : Attribute
    {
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

    /// <summary>What a generation of an element's properties is for (a checksum, a copy...), as services.</summary>
    public class ElementGenerationOptions
    {
        private readonly List<object> _services = new List<object>();

        public void AddService(object service) => _services.Add(service);

        public IEnumerable<T> QueryService<T>() => _services.OfType<T>();
    }

    /// <summary>Options given when a checksum of a typed control's definition is generated.</summary>
    public sealed class TypedControlDefinitionChecksumGenerationOptions
    {
    }

    /// <summary>A container of panel content that components can be moved to.</summary>
    public abstract class Content : PanelCommon.SourceModel.PanelControlModel
    {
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
    // The panel's drawing models (labels, text, images, shapes, guidelines, the canvas).
    public class LabelModel : UIModel
    {
        public override System.Xml.Linq.XName XmlElementName => System.Xml.Linq.XName.Get("Label", NamespaceConstants.ControlsNamespace);
    }

    public class TextModel : UIModel
    {
        public override System.Xml.Linq.XName XmlElementName => System.Xml.Linq.XName.Get("Text", NamespaceConstants.ControlsNamespace);
    }

    public class ImageModel : UIModel
    {
        public override System.Xml.Linq.XName XmlElementName => System.Xml.Linq.XName.Get("Image", NamespaceConstants.ControlsNamespace);
    }

    public class ShapeModel : UIModel
    {
        public override System.Xml.Linq.XName XmlElementName => System.Xml.Linq.XName.Get("Shape", NamespaceConstants.ControlsNamespace);
    }

    public class GuidelineModel : UIModel
    {
        public override System.Xml.Linq.XName XmlElementName => System.Xml.Linq.XName.Get("Guideline", NamespaceConstants.ControlsNamespace);
    }

    public class CanvasModel : UIModel
    {
        public override System.Xml.Linq.XName XmlElementName => System.Xml.Linq.XName.Get("Canvas", NamespaceConstants.ControlsNamespace);
    }
}

namespace NationalInstruments
{
    /// <summary>The runtime cartesian graph control (named by type in generated XAML).</summary>
    public class Graph
    {
    }
}
