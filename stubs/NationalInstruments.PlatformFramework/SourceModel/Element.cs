// Stand-in for the host's source model: an element holds the values of its property symbols (a
// value that was never set reads as the symbol's default) and knows its owner and children.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Controls;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.SourceModel
{
    [Flags]
    public enum PropertySymbolAttributes
    {
        None = 0,
        CommonlyUsedSerializableProperty = 1
    }

    public abstract class Element
    {
        private readonly Dictionary<PropertySymbol, object> _values = new Dictionary<PropertySymbol, object>();
        private readonly List<Element> _children = new List<Element>();

        /// <summary>The name this element is saved under.</summary>
        public abstract XName XmlElementName { get; }

        public Element Owner { get; private set; }

        /// <summary>The element's identity in its document: read from and saved as its Id attribute.</summary>
        public ElementIdentifier Identifier { get; set; } = ElementIdentifier.CreateNew();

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

        public virtual object DefaultValue(PropertySymbol symbol) => symbol.GetMetadata(GetType(), this.IsOnHtmlPanel()).GetDefaultValue(this);

        /// <summary>The type of the property's values: by default that of its default value.</summary>
        public virtual Type GetPropertyType(PropertySymbol symbol) => DefaultValue(symbol)?.GetType() ?? typeof(object);

        public bool IsPropertySet(PropertySymbol symbol) => _values.ContainsKey(symbol);

        /// <summary>True when the property holds a value of its own.</summary>
        public virtual bool IsSet(PropertySymbol symbol) => IsPropertySet(symbol);

        /// <summary>The services this element offers of type <typeparamref name="T"/>; none by default.</summary>
        public virtual QueryResult<T> QueryService<T>() where T : class => QueryResult<T>.Empty;

        /// <summary>What a change of the property touches, for the undo and redraw of a transaction.</summary>
        protected virtual TransactionHints TransactionHintsForSymbol(PropertySymbol identifier, object newValue) => TransactionHints.None;

        public virtual bool CanDelete => true;

        /// <summary>The help the editor shows for the element: by default its saved name.</summary>
        protected virtual IDocumentation CreateDocumentation() => new Documentation(null) { Name = XmlElementName.LocalName };

        public T ImmediateValueOrDefault<T>(PropertySymbol symbol) =>
            (T)(_values.TryGetValue(symbol, out var value) ? value : DefaultValue(symbol));

        /// <summary>Sets the property's own value. A component the property held (a child of this element) is dropped when another value replaces it.</summary>
        public void SetOrReplaceImmediateValue(PropertySymbol symbol, object value)
        {
            if (_values.TryGetValue(symbol, out var old) && old is Element component && component.Owner == this && !ReferenceEquals(old, value))
            {
                RemoveChild(component);
            }
            _values[symbol] = value;
        }

        /// <summary>The symbols that hold a value of their own, in the order they were set.</summary>
        public IEnumerable<KeyValuePair<PropertySymbol, object>> SetProperties => _values.ToList();

        /// <summary>Drops the property's own value, so it reads as its default again.</summary>
        public void ClearProperty(PropertySymbol symbol)
        {
            _values.Remove(symbol);
        }

        /// <summary>The property's own value as an expression; null when it has none.</summary>
        public PropertyExpression GetPropertyExpression(PropertySymbol symbol) =>
            _values.TryGetValue(symbol, out var value) ? new ValueExpression(value) : null;

        public TransactionRecruiter TransactionRecruiter => TransactionRecruiter.Instance;

        /// <summary>Makes the element's transactions.</summary>
        public TransactionManager TransactionManager => TransactionManager.Instance;

        /// <summary>The host the element was made in; the stand-in has none.</summary>
        public Composition.ICompositionHost Host => null;

        /// <summary>True when the element sits on a web (HTML) panel.</summary>
        public bool IsOnHtmlPanel() => ControlExtensions.IsOnHtmlPanel(this);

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

        /// <summary>Sets the property from an expression: the stand-in keeps the expression's current value.</summary>
        public virtual void SetPropertyExpression(PropertySymbol symbol, PropertyExpression expression)
        {
            SetOrReplaceImmediateValue(symbol, expression?.CurrentValue);
        }

        /// <summary>Called for each property read from the document; fixups to run once the document is parsed are registered here.</summary>
        protected virtual void RegisterPropertyExpressionFixupForSymbol(IElementPropertyParser parser, PropertySymbol symbol)
        {
        }

        internal void RegisterParsedPropertyFixups(IElementPropertyParser parser, PropertySymbol symbol) =>
            RegisterPropertyExpressionFixupForSymbol(parser, symbol);

        /// <summary>Adds a component read from the document; by default it becomes a child.</summary>
        protected internal virtual void AddParsedComponent(Element component)
        {
            AddChild(component);
        }

        /// <summary>The element the property refers to (saved as "[UIModel]id"; a reference read from a document is looked up by id in the element's tree); default when it refers to none.</summary>
        public T ModelValueOrDefault<T>(PropertySymbol symbol) where T : Element
        {
            var value = ImmediateValueOrDefault<object>(symbol);
            if (value is ModelReference reference)
            {
                return Root.DescendantsAndSelf().FirstOrDefault(e => e.Identifier.IdToString() == reference.Id) as T;
            }
            return value as T;
        }

        /// <summary>Makes the property refer to <paramref name="model"/> (null: to none).</summary>
        public void SetModelValue(PropertySymbol symbol, Element model)
        {
            SetOrReplaceImmediateValue(symbol, model);
        }

        /// <summary>The top of the tree the element is in.</summary>
        public Element Root => Owner == null ? this : Owner.Root;

        /// <summary>The element and every element below it.</summary>
        public IEnumerable<Element> DescendantsAndSelf() => new[] { this }.Concat(_children.SelectMany(child => child.DescendantsAndSelf()));

        /// <summary>The properties written when the element is generated: those set, with their values.</summary>
        public virtual IEnumerable<KeyValuePair<PropertySymbol, object>> PropertiesForGenerate(ElementGenerationOptions options) =>
            _values.Select(pair => new KeyValuePair<PropertySymbol, object>(pair.Key, pair.Value)).ToList();

        /// <summary>Fills a new element from what the parser hands over.</summary>
        protected virtual void Initialize(IElementCreateInfo info)
        {
        }

        public override string ToString() => XmlElementName.LocalName;
    }

    /// <summary>An element that is drawn: it has a place and a size.</summary>
    public abstract class VisualModel : Element, IViewElement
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
        public static readonly PropertySymbol BackgroundSymbol = ExposePropertySymbol<VisualModel>("Background", null, SMBrushPropertyExpressionSerializer.StaticInstance);
        public static readonly PropertySymbol BorderBrushSymbol = ExposePropertySymbol<VisualModel>("BorderBrush", null, SMBrushPropertyExpressionSerializer.StaticInstance);
        public static readonly PropertySymbol ForegroundSymbol = ExposePropertySymbol<VisualModel>("Foreground", null, SMBrushPropertyExpressionSerializer.StaticInstance);

        /// <summary>The helper that writes the element's runtime XAML; none by default.</summary>
        public virtual XamlGenerationHelper XamlGenerationHelper => null;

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

        public virtual float Height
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

        /// <summary>The smallest minimum size the element may be given.</summary>
        public virtual SMSize MinimumMinimumSize => new SMSize(MinWidth, MinHeight);
    }

    /// <summary>What the editor shows as an element's help: its name and description.</summary>
    public interface IDocumentation
    {
        string Name { get; }

        string Description { get; }
    }

    /// <summary>Documentation that takes what it does not set from the documentation it builds on.</summary>
    public class Documentation : IDocumentation
    {
        private readonly IDocumentation _baseDocumentation;
        private string _name;
        private string _description;

        public Documentation(IDocumentation baseDocumentation)
        {
            _baseDocumentation = baseDocumentation;
        }

        public string Name
        {
            get => _name ?? _baseDocumentation?.Name;
            set => _name = value;
        }

        public string Description
        {
            get => _description ?? _baseDocumentation?.Description;
            set => _description = value;
        }

        /// <summary>The name of this instance (a label), shown with the element's name.</summary>
        public string InstanceName { get; set; }
    }

    /// <summary>An element the user works with on a panel; its components (scales, divisions, ...) are its children.</summary>
    public abstract class UIModel : VisualModel
    {
        /// <summary>The XML namespace of the panel controls' documents.</summary>
        public const string ControlsDesignNamespace = NamespaceConstants.ControlsNamespace;

        public IEnumerable<UIModel> Components => Children.OfType<UIModel>();

        /// <summary>The components as a list whose changes add and remove children.</summary>
        public IList<UIModel> ComponentsForModify => new ComponentList(this);

        public void RemoveComponent(UIModel component) => RemoveChild(component);

        /// <summary>The kind of control proxy a control reference to this element has.</summary>
        public virtual string ControlProxyKind => null;

        /// <summary>The kind of the element that styles and parts are kept for.</summary>
        public virtual string SpecificKind => GetType().Name;

        protected virtual string ControlDesignSpecialization => string.Empty;

        public virtual IEnumerable<PartInformation> ControlDesignParts => Enumerable.Empty<PartInformation>();

        public virtual bool ShouldTransferProperty(PropertySymbol symbol, PropertyExpression valueToTransfer, UIModel fromControl) => true;

        protected virtual IList<IDiagramEvent> SetupDiagramEvents() => new List<IDiagramEvent>();

        /// <summary>The font of the element; null until one is set.</summary>
        public static readonly PropertySymbol FontSymbol = ExposePropertySymbol<UIModel>("Font", null);

        public SMFont Font
        {
            get => ImmediateValueOrDefault<SMFont>(FontSymbol);
            set => SetOrReplaceImmediateValue(FontSymbol, value);
        }

        /// <summary>True for a component the control keeps to itself (not shown among its parts).</summary>
        public virtual bool FilterComponent(Element component) => false;

        public virtual void SetFontSize(float fontSize)
        {
            var font = Font;
            Font = new SMFont(font?.Family ?? SMFont.SystemFamily, fontSize, font?.Style ?? SMFontStyles.None);
        }

        public virtual void SetFontFamily(string fontFamily)
        {
            var font = Font;
            Font = new SMFont(fontFamily, font?.Size ?? SMFont.SystemSize, font?.Style ?? SMFontStyles.None);
        }

        public virtual void SetFontStyle(SMFontStyles fontStyle, bool mergeUnderlineAndStrikeout)
        {
            var font = Font;
            var style = fontStyle;
            if (mergeUnderlineAndStrikeout && font != null)
            {
                style |= font.Style & (SMFontStyles.Underline | SMFontStyles.Strikeout);
            }
            Font = new SMFont(font?.Family ?? SMFont.SystemFamily, font?.Size ?? SMFont.SystemSize, style);
        }

        public virtual void SetContentFontSize(float chosenFontSize)
        {
        }

        public virtual void SetContentFontFamily(string fontFamily)
        {
        }

        public virtual void SetContentFontStyle(SMFontStyles newStyle, bool mergeUnderlineAndStrikeout)
        {
        }

        /// <summary>Moves the element's components to <paramref name="destination"/>.</summary>
        protected virtual void TransferComponents(Content destination)
        {
            foreach (var component in Components.ToList())
            {
                destination.AddChild(component);
            }
        }

        private sealed class ComponentList : Collection<UIModel>
        {
            private readonly UIModel _owner;

            public ComponentList(UIModel owner) : base(owner.Components.ToList())
            {
                _owner = owner;
            }

            protected override void InsertItem(int index, UIModel item)
            {
                base.InsertItem(index, item);
                _owner.AddChild(item);
            }

            protected override void RemoveItem(int index)
            {
                _owner.RemoveChild(this[index]);
                base.RemoveItem(index);
            }
        }
    }

    /// <summary>A part of a control that is modelled on its own, such as a scale.</summary>
    public abstract class UIComponentModel : UIModel
    {
        public static readonly PropertySymbol LabelSymbol = ExposePropertySymbol<UIComponentModel>("Label", string.Empty);
        public static readonly PropertySymbol LabelVisibilitySymbol = ExposePropertySymbol<UIComponentModel>("LabelVisibility", SMVisibility.Visible);
        public static readonly PropertySymbol ContentFontSymbol = ExposePropertySymbol<UIComponentModel>("ContentFont", null);

        /// <summary>The component's label (an axis's name, a plot's name, ...).</summary>
        public string Label
        {
            get => ImmediateValueOrDefault<string>(LabelSymbol);
            set => SetOrReplaceImmediateValue(LabelSymbol, value);
        }

        public SMVisibility LabelVisibility
        {
            get => ImmediateValueOrDefault<SMVisibility>(LabelVisibilitySymbol);
            set => SetOrReplaceImmediateValue(LabelVisibilitySymbol, value);
        }

        /// <summary>The font of the component's content (tick labels, values); null until one is set.</summary>
        public SMFont ContentFont
        {
            get => ImmediateValueOrDefault<SMFont>(ContentFontSymbol);
            set => SetOrReplaceImmediateValue(ContentFontSymbol, value);
        }

        public override void SetContentFontSize(float chosenFontSize)
        {
            var font = ContentFont;
            ContentFont = new SMFont(font?.Family ?? SMFont.SystemFamily, chosenFontSize, font?.Style ?? SMFontStyles.None);
        }

        public override void SetContentFontFamily(string fontFamily)
        {
            var font = ContentFont;
            ContentFont = new SMFont(fontFamily, font?.Size ?? SMFont.SystemSize, font?.Style ?? SMFontStyles.None);
        }

        public override void SetContentFontStyle(SMFontStyles newStyle, bool mergeUnderlineAndStrikeout)
        {
            var font = ContentFont;
            var style = newStyle;
            if (mergeUnderlineAndStrikeout && font != null)
            {
                style |= font.Style & (SMFontStyles.Underline | SMFontStyles.Strikeout);
            }
            ContentFont = new SMFont(font?.Family ?? SMFont.SystemFamily, font?.Size ?? SMFont.SystemSize, style);
        }
    }

    /// <summary>What a property change touches.</summary>
    [Flags]
    public enum TransactionHints
    {
        None = 0,
        Visual = 1,
        Semantic = 2
    }

    /// <summary>How a list changed.</summary>
    public enum ListChangeType
    {
        Add,
        Remove,
        Replace
    }

    /// <summary>Why a transaction calls an item back (undo or redo).</summary>
    public enum TransactionItemCallbackReason
    {
        Undo,
        Redo
    }

    /// <summary>Transactions run at once in the stand-in, so a property change has nothing to be enlisted in.</summary>
    public sealed class TransactionRecruiter
    {
        internal static readonly TransactionRecruiter Instance = new TransactionRecruiter();

        public void EnlistPropertyChanged(Element element, string propertyName)
        {
        }

        public void EnlistListItem<TItem>(Element element, string propertyName, Func<Element, IList<TItem>> getList, ListChangeType changeType,
            TItem oldItem, TItem newItem, int index, TransactionHints hints)
        {
        }

        public void EnlistNonPersistedElementChange<TValue>(Element element, string propertyName, TValue oldValue, TValue newValue,
            Action<TValue, TransactionItemCallbackReason> setValue, TransactionHints hints)
        {
        }
    }

    public static class ControlExtensions
    {
        /// <summary>True when the element sits on a web (HTML) panel. The stand-in's panels are desktop panels.</summary>
        public static bool IsOnHtmlPanel(this Element element) => false;
    }
}
