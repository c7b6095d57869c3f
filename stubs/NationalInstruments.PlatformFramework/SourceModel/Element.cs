// Stand-in for the host's source model: an element holds the values of its property symbols (a
// value that was never set reads as the symbol's default) and knows its owner and children.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.SourceModel
{
    [Flags]
    public enum PropertySymbolAttributes
    {
        None = 0
    }

    public abstract class Element
    {
        private readonly Dictionary<PropertySymbol, object> _values = new Dictionary<PropertySymbol, object>();
        private readonly List<Element> _children = new List<Element>();

        /// <summary>The name this element is saved under.</summary>
        public abstract XName XmlElementName { get; }

        public Element Owner { get; private set; }

        public bool HasOwner => Owner != null;

        public IReadOnlyList<Element> Children => _children;

        public virtual IEnumerable<ParsableNamespaceVersionCompatibility> ParsableNamespaceVersionCompatibility
        {
            get { yield break; }
        }

        public static PropertySymbol ExposePropertySymbol<TOwner>(string name, object defaultValue = null, BasePropertySerializer serializer = null,
            PropertySymbolAttributes symbolAttributes = PropertySymbolAttributes.None) =>
            new SerializablePropertySymbol(name, typeof(TOwner), new SerializablePropertySymbolMetadata(defaultValue, serializer));

        public static PropertySymbol ExposePropertySymbol<TOwner>(string name, GetDefaultValueCallback defaultValueCallback,
            BasePropertySerializer serializer = null) =>
            new SerializablePropertySymbol(name, typeof(TOwner), new SerializablePropertySymbolMetadata(defaultValueCallback, serializer));

        /// <summary>A property that is not saved with the element.</summary>
        public static PropertySymbol ExposeNonPersistedPropertySymbol<TOwner>(string name, object defaultValue = null) =>
            new PropertySymbol(name, typeof(TOwner), new PropertySymbolMetadata(defaultValue));

        /// <summary>True when the element sits on a web (HTML) panel; its HTML defaults then apply.</summary>
        public virtual bool IsOnHtmlPanel => Owner?.IsOnHtmlPanel ?? false;

        public virtual object DefaultValue(PropertySymbol symbol) => symbol.GetMetadata(GetType(), IsOnHtmlPanel).GetDefaultValue(this);

        /// <summary>The type of the property's values: by default that of its default value.</summary>
        public virtual Type GetPropertyType(PropertySymbol symbol) => DefaultValue(symbol)?.GetType() ?? typeof(object);

        public bool IsPropertySet(PropertySymbol symbol) => _values.ContainsKey(symbol);

        public T ImmediateValueOrDefault<T>(PropertySymbol symbol) =>
            (T)(_values.TryGetValue(symbol, out var value) ? value : DefaultValue(symbol));

        public void SetOrReplaceImmediateValue(PropertySymbol symbol, object value)
        {
            _values[symbol] = value;
        }

        public void ClearImmediateValue(PropertySymbol symbol)
        {
            _values.Remove(symbol);
        }

        public void AddChild(Element child)
        {
            child.Owner?._children.Remove(child);
            child.Owner = this;
            _children.Add(child);
        }

        public void RemoveChild(Element child)
        {
            if (_children.Remove(child))
            {
                child.Owner = null;
            }
        }

        /// <summary>Fills a new element from what the parser hands over.</summary>
        protected virtual void Initialize(IElementCreateInfo info)
        {
        }

        public override string ToString() => XmlElementName.LocalName;
    }

    /// <summary>An element that is drawn: it has a place and a size.</summary>
    public abstract class VisualModel : Element
    {
        public static readonly PropertySymbol LeftSymbol = ExposePropertySymbol<VisualModel>("Left", 0f);
        public static readonly PropertySymbol TopSymbol = ExposePropertySymbol<VisualModel>("Top", 0f);
        public static readonly PropertySymbol WidthSymbol = ExposePropertySymbol<VisualModel>("Width", 0f);
        public static readonly PropertySymbol HeightSymbol = ExposePropertySymbol<VisualModel>("Height", 0f);
        public static readonly PropertySymbol MinWidthSymbol = ExposePropertySymbol<VisualModel>("MinWidth", 0f);
        public static readonly PropertySymbol MinHeightSymbol = ExposePropertySymbol<VisualModel>("MinHeight", 0f);
        public static readonly PropertySymbol MaxWidthSymbol = ExposePropertySymbol<VisualModel>("MaxWidth", float.PositiveInfinity);
        public static readonly PropertySymbol MaxHeightSymbol = ExposePropertySymbol<VisualModel>("MaxHeight", float.PositiveInfinity);
        public static readonly PropertySymbol VisibleSymbol = ExposePropertySymbol<VisualModel>("Visible", true);

        public float Left
        {
            get => ImmediateValueOrDefault<float>(LeftSymbol);
            set => SetOrReplaceImmediateValue(LeftSymbol, value);
        }

        public float Top
        {
            get => ImmediateValueOrDefault<float>(TopSymbol);
            set => SetOrReplaceImmediateValue(TopSymbol, value);
        }

        public float Width
        {
            get => ImmediateValueOrDefault<float>(WidthSymbol);
            set => SetOrReplaceImmediateValue(WidthSymbol, value);
        }

        public float Height
        {
            get => ImmediateValueOrDefault<float>(HeightSymbol);
            set => SetOrReplaceImmediateValue(HeightSymbol, value);
        }

        public float MinWidth
        {
            get => ImmediateValueOrDefault<float>(MinWidthSymbol);
            set => SetOrReplaceImmediateValue(MinWidthSymbol, value);
        }

        public float MinHeight
        {
            get => ImmediateValueOrDefault<float>(MinHeightSymbol);
            set => SetOrReplaceImmediateValue(MinHeightSymbol, value);
        }
    }

    /// <summary>An element the user works with on a panel.</summary>
    public abstract class UIModel : VisualModel
    {
    }
}
