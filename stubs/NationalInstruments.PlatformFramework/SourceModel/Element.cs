// Stand-in for the host's source model: an element holds the values of its property symbols (a
// value that was never set reads as the symbol's default) and knows its owner and children.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.SourceModel
{
    public abstract class Element
    {
        private readonly Dictionary<PropertySymbol, object> _values = new Dictionary<PropertySymbol, object>();
        private readonly List<Element> _children = new List<Element>();

        /// <summary>The name this element is saved under.</summary>
        public abstract XName XmlElementName { get; }

        public Element Owner { get; private set; }

        public IReadOnlyList<Element> Children => _children;

        public virtual IEnumerable<ParsableNamespaceVersionCompatibility> ParsableNamespaceVersionCompatibility
        {
            get { yield break; }
        }

        protected static PropertySymbol ExposePropertySymbol<TOwner>(string name, object defaultValue) =>
            new PropertySymbol(name, typeof(TOwner), new PropertySymbolMetadata(defaultValue));

        protected static PropertySymbol ExposePropertySymbol<TOwner>(string name, GetDefaultValueCallback defaultValueCallback) =>
            new PropertySymbol(name, typeof(TOwner), new PropertySymbolMetadata(defaultValueCallback));

        public object DefaultValue(PropertySymbol symbol) => symbol.GetMetadata(GetType()).GetDefaultValue(this);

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

        /// <summary>The symbols that hold a value of their own, in no particular order.</summary>
        public IEnumerable<PropertySymbol> SetProperties => _values.Keys;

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
    }

    /// <summary>An element the user works with on a panel.</summary>
    public abstract class UIModel : VisualModel
    {
    }
}
