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
        CommonlyUsedSerializableProperty = 1,
        NoDesignBindings = 2,
        Calculated = 4,
        NoTracking = 8
    }

    public abstract class Element
    {
        private readonly Dictionary<PropertySymbol, object> _values = new Dictionary<PropertySymbol, object>();
        private readonly List<Element> _children = new List<Element>();

        /// <summary>The name this element is saved under.</summary>
        public virtual XName XmlElementName => null;

        private Element _owner;

        /// <summary>The element this one is a child of; a change made inside a transaction is told to <see cref="OnOwnerChangedFromNewTransaction"/>.</summary>
        public Element Owner
        {
            get => _owner;
            private set
            {
                var oldOwner = _owner;
                _owner = value;
                if (oldOwner != value && Transaction.Current != null)
                {
                    OnOwnerChangedFromNewTransaction(oldOwner);
                }
            }
        }

        /// <summary>Called when a transaction gives the element another owner.</summary>
        protected virtual void OnOwnerChangedFromNewTransaction(Element oldOwner)
        {
        }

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

        public static PropertySymbol ExposePropertySymbol<TOwner>(string name, BasePropertySerializer persistenceInfo) =>
            ExposePropertySymbol<TOwner>(name, null, persistenceInfo);

        public static PropertySymbol ExposePropertySymbol<TOwner>(string name, GetDefaultValueCallback defaultValueCallback,
            BasePropertySerializer serializer = null) =>
            new SerializablePropertySymbol(name, typeof(TOwner), new SerializablePropertySymbolMetadata(defaultValueCallback, serializer));

        /// <summary>
        /// An attached property: one any element may carry, saved with the element that holds a value
        /// for it. Its owner is <see cref="Element"/>, so every element's symbols include it.
        /// </summary>
        public static PropertySymbol ExposeEnlistedAttachedProperty(XName name, BasePropertySerializer serializer, object defaultValue, Type valueType) =>
            new SerializablePropertySymbol(name.LocalName, typeof(Element), new SerializablePropertySymbolMetadata(defaultValue, serializer));

        /// <summary>A saved property that the owner also offers as a plain property; its value is stored like any other (the accessors are the owner's).</summary>
        public static PropertySymbol ExposeStaticProperty<TOwner>(string name, Func<TOwner, object> getter, Action<TOwner, object> setter,
            BasePropertySerializer serializer, object defaultValue, PropertySymbolAttributes symbolAttributes = PropertySymbolAttributes.None) =>
            ExposePropertySymbol<TOwner>(name, defaultValue, serializer, symbolAttributes);

        /// <summary>A saved property whose value the owner keeps in a field; the stand-in stores it like any other (the accessors are the owner's).</summary>
        public static PropertySymbol ExposeFieldPropertySymbol<TOwner>(string name, object defaultValue, Func<Element, object> getter, Action<Element, object> setter) =>
            ExposePropertySymbol<TOwner>(name, defaultValue);

        /// <summary>Where the element is in its life; the stand-in's elements have no unparenting or disposal phases, so it is always the default state.</summary>
        public ElementState State => ElementState.Default;

        /// <summary>Whether the element sits in a root panel (or is one).</summary>
        public bool Rooted => this is IRootPanel || this.GetAncestors(StopAtAncestor.Root).Any(owner => owner is IRootPanel);

        private Definition _definition;

        /// <summary>The document the element is in: each tree of elements is one document, kept by its root.</summary>
        public Definition Definition => Root._definition ??= new Definition();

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

        /// <summary>True when the element sits on a web (HTML) panel.</summary>
        public bool IsOnHtmlPanel() => ControlExtensions.IsOnHtmlPanel(this);

        /// <summary>The domain an element's search type is named in: the namespace it is saved under.</summary>
        public virtual string DomainName => XmlElementName?.NamespaceName ?? string.Empty;

        /// <summary>The properties saved with the element: by default each set property that is saved, with its value.</summary>
        public virtual IEnumerable<KeyValuePair<PropertySymbol, object>> PropertiesForGenerate(ElementGenerationOptions options) =>
            PropertySymbol.GetSymbols(GetType()).OfType<SerializablePropertySymbol>().Where(IsPropertySet)
                .Select(symbol => new KeyValuePair<PropertySymbol, object>(symbol, ImmediateValueOrDefault<object>(symbol))).ToList();

        /// <summary>Called by the parser for each property it read; an element may register fixups that run once the element is parsed.</summary>
        protected internal virtual void RegisterPropertyExpressionFixupForSymbol(IElementPropertyParser parser, PropertySymbol symbol)
        {
        }

        /// <summary>The help the editor shows for the element: by default its saved name.</summary>
        protected virtual IDocumentation CreateDocumentation() => new Documentation(null) { Name = XmlElementName.LocalName };

        public dynamic ImmediateValueOrDefault(PropertySymbol symbol) => ImmediateValueOrDefault<object>(symbol);

        public T ImmediateValueOrDefault<T>(PropertySymbol symbol)
        {
            var value = _values.TryGetValue(symbol, out var stored) ? stored : DefaultValue(symbol);
            // The host's data type is a value whose default is Unset; the stand-in's is a class, so
            // an absent type (default(NIType)) reads as Unset.
            if (value == null && typeof(T) == typeof(NationalInstruments.DataTypes.NIType))
            {
                value = NationalInstruments.DataTypes.NIType.Unset;
            }
            return (T)value;
        }

        /// <summary>Sets the property's own value. A component the property held (a child of this element) is dropped when another value replaces it.</summary>
        public void SetOrReplaceImmediateValue(PropertySymbol symbol, object value)
        {
            var oldValue = _values.TryGetValue(symbol, out var previous) ? previous : null;
            if (_values.TryGetValue(symbol, out var old) && old is Element component && component.Owner == this && !ReferenceEquals(old, value))
            {
                RemoveChild(component);
            }
            _values[symbol] = value;
            Transaction.Current?.Record(this, symbol.Name, oldValue, value);
        }

        /// <summary>The transactions of the element's document.</summary>
        public TransactionManager TransactionManager => TransactionManager.Instance;

        /// <summary>Called when a transaction that changed a property of this element commits.</summary>
        protected internal virtual void OnPropertyTransacted(TransactionItem item)
        {
        }

        /// <summary>Stores the value; the hints only matter to the host's undo, which is not rebuilt.</summary>
        public void SetOrReplaceImmediateValue(PropertySymbol symbol, TransactionHints hints, object value)
        {
            _values[symbol] = value;
        }

        /// <summary>The symbols that hold a value of their own, in the order they were set.</summary>
        public IEnumerable<KeyValuePair<PropertySymbol, object>> SetProperties => _values.ToList();

        /// <summary>Drops the property's own value, so it reads as its default again.</summary>
        public void ClearProperty(PropertySymbol symbol)
        {
            _values.Remove(symbol);
        }

        /// <summary>The same as <see cref="ClearProperty"/>.</summary>
        public void ClearPropertyValue(PropertySymbol symbol) => ClearProperty(symbol);

        /// <summary>
        /// The property's own value as an expression; null when it has none. An element, or a reference
        /// read from a document that names an element of the tree, gives a model expression.
        /// </summary>
        public PropertyExpression GetPropertyExpression(PropertySymbol symbol)
        {
            if (!_values.TryGetValue(symbol, out var value))
            {
                return null;
            }
            var model = value as Element ?? (value is ModelReference ? ModelValueOrDefault<Element>(symbol) : null);
            return model != null ? new ModelExpression(model) : new ValueExpression(value);
        }

        public TransactionRecruiter TransactionRecruiter => TransactionRecruiter.Instance;

        /// <summary>The host the element was made in; the stand-in has none.</summary>
        public NationalInstruments.Composition.ICompositionHost Host => null;

        public void AddChild(Element child)
        {
            var oldOwner = child.Owner;
            var oldIndex = oldOwner?._children.IndexOf(child) ?? -1;
            child.Owner?._children.Remove(child);
            child.Owner = this;
            _children.Add(child);
            Transaction.Current?.RecordOwnerChange(child, oldOwner, oldIndex, this, _children.Count - 1);
        }

        /// <summary>Adds the child before <paramref name="before"/> (at the end when that is null or not a child).</summary>
        public void InsertChildBefore(Element child, Element before)
        {
            child.Owner?._children.Remove(child);
            var index = before == null ? -1 : _children.IndexOf(before);
            InsertChild(index < 0 ? _children.Count : index, child);
        }

        /// <summary>Adds <paramref name="child"/> before the child now at <paramref name="index"/> (at the end when there is none).</summary>
        public void InsertChild(int index, Element child)
        {
            var oldOwner = child.Owner;
            var oldIndex = oldOwner?._children.IndexOf(child) ?? -1;
            child.Owner?._children.Remove(child);
            child.Owner = this;
            _children.Insert(Math.Min(Math.Max(index, 0), _children.Count), child);
            Transaction.Current?.RecordOwnerChange(child, oldOwner, oldIndex, this, _children.IndexOf(child));
        }

        public void RemoveChild(Element child)
        {
            var oldIndex = _children.IndexOf(child);
            if (_children.Remove(child))
            {
                child.Owner = null;
                Transaction.Current?.RecordOwnerChange(child, this, oldIndex, null, -1);
                OnChildRemoved(child);
            }
        }

        protected virtual void OnChildRemoved(Element child)
        {
        }

        /// <summary>Sets the property from an expression: the stand-in keeps the expression's current value.</summary>
        public virtual void SetPropertyExpression(PropertySymbol symbol, PropertyExpression expression)
        {
            SetOrReplaceImmediateValue(symbol, expression?.CurrentValue);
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

        /// <summary>Fills a new element from what the parser hands over.</summary>
        protected virtual void Initialize(IElementCreateInfo info)
        {
        }

        /// <summary>A new <typeparamref name="TElement"/> filled from <paramref name="info"/>: the factory of the host's own elements.</summary>
        protected static TElement CreateInitialized<TElement>(IElementCreateInfo info) where TElement : Element, new()
        {
            var element = new TElement();
            element.Initialize(info);
            return element;
        }

        public override string ToString() => XmlElementName.LocalName;
    }

    /// <summary>An element that is drawn: it has a place and a size.</summary>
    public abstract class VisualModel : Element, IXamlGeneratorProvider, IViewElement
    {
        /// <summary>
        /// The model's type. Its name is the one a change of a control's data type is reported under
        /// ("Type"); a System.Type, so that "Type.X" in the models still names System.Type's members.
        /// </summary>
        public System.Type Type => GetType();

        public static readonly PropertySymbol LeftSymbol = ExposePropertySymbol<VisualModel>("Left", 0f);
        public static readonly PropertySymbol TopSymbol = ExposePropertySymbol<VisualModel>("Top", 0f);
        public static readonly PropertySymbol WidthSymbol = ExposePropertySymbol<VisualModel>("Width", 0f);
        public static readonly PropertySymbol HeightSymbol = ExposePropertySymbol<VisualModel>("Height", 0f);
        public static readonly PropertySymbol MinWidthSymbol = ExposePropertySymbol<VisualModel>("MinWidth", 0f);
        public static readonly PropertySymbol MinHeightSymbol = ExposePropertySymbol<VisualModel>("MinHeight", 0f);
        public static readonly PropertySymbol MaxWidthSymbol = ExposePropertySymbol<VisualModel>("MaxWidth", float.PositiveInfinity);
        public static readonly PropertySymbol MaxHeightSymbol = ExposePropertySymbol<VisualModel>("MaxHeight", float.PositiveInfinity);
        public static readonly PropertySymbol VisibleSymbol = ExposePropertySymbol<VisualModel>("Visible", true);
        public static readonly PropertySymbol PaddingSymbol = ExposePropertySymbol<VisualModel>("Padding", default(SMThickness));
        public static readonly PropertySymbol ControlResizeModeSymbol = ExposePropertySymbol<VisualModel>("ControlResizeMode", ControlResizeMode.Both);
        public static readonly PropertySymbol BackgroundSymbol = ExposePropertySymbol<VisualModel>("Background", null, SMBrushPropertyExpressionSerializer.StaticInstance);
        public static readonly PropertySymbol BorderBrushSymbol = ExposePropertySymbol<VisualModel>("BorderBrush", null, SMBrushPropertyExpressionSerializer.StaticInstance);
        public static readonly PropertySymbol ForegroundSymbol = ExposePropertySymbol<VisualModel>("Foreground", null, SMBrushPropertyExpressionSerializer.StaticInstance);

        public const string BorderBrushName = "BorderBrush";
        public const string BackgroundPropertyName = "Background";
        public const string ControlDesignInfoPropertyName = "ControlDesignInfo";

        /// <summary>The background brush; null when none is set.</summary>
        public SMBrush Background
        {
            get => ImmediateValueOrDefault<SMBrush>(BackgroundSymbol);
            set => SetOrReplaceImmediateValue(BackgroundSymbol, value);
        }
        public const string WidthName = "Width";
        public const string HeightName = "Height";

        /// <summary>Whether the element is drawn when the panel is captured as an image.</summary>
        public static readonly PropertySymbol IncludeInCaptureSymbol = ExposePropertySymbol<VisualModel>("IncludeInCapture", true);

        public static readonly PropertySymbol FontSymbol = ExposePropertySymbol<VisualModel>("Font", null);

        /// <summary>The font of the text the element shows; null for the default font.</summary>
        public virtual SMFont Font
        {
            get => ImmediateValueOrDefault<SMFont>(FontSymbol);
            set => SetOrReplaceImmediateValue(FontSymbol, value);
        }

        /// <summary>The foreground colour; default(SMColor) when none is set.</summary>
        public SMColor Foreground
        {
            get => ImmediateValueOrDefault<object>(ForegroundSymbol) is SMColor color ? color : default;
            set => SetOrReplaceImmediateValue(ForegroundSymbol, value);
        }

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

        public bool Visible
        {
            get => ImmediateValueOrDefault<bool>(VisibleSymbol);
            set => SetOrReplaceImmediateValue(VisibleSymbol, value);
        }

        /// <summary>The element's place and size; setting it sets each of Left, Top, Width and Height.</summary>
        public SMRect Bounds
        {
            get => new SMRect(Left, Top, Width, Height);
            set
            {
                Left = value.X;
                Top = value.Y;
                Width = value.Width;
                Height = value.Height;
            }
        }

        /// <summary>Whether the element is drawn as a child of its container (labels and the like are not).</summary>
        public virtual bool IsVisualChild => true;

        public int TabIndex { get; set; }

        public bool IsTabStop { get; set; } = true;

        public virtual bool IncludeInCapture { get; set; } = true;

        /// <summary>Sets the font size given as a double (a font's size).</summary>
        public void SetFontSize(double fontSize) => SetFontSize((float)fontSize);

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


        /// <summary>The control design (style) the element uses; none by default.</summary>
        public virtual ControlDesign FindControlDesign() => null;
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

        public Documentation()
            : this(null)
        {
        }

        public string Name
        {
            get => _name ?? _baseDocumentation?.Name;
            set => _name = value;
        }

        /// <summary>The name of this instance (a tab's header, ...); none by default.</summary>
        public string InstanceName { get; set; }

        public string Description
        {
            get => _description ?? _baseDocumentation?.Description;
            set => _description = value;
        }

    }

    /// <summary>An element the user works with on a panel; its components (scales, divisions, ...) are its children.</summary>
    public abstract class UIModel : VisualModel
    {
        /// <summary>The XML namespace of the panel models' elements.</summary>
        public const string XmlNamespaceURI = NamespaceConstants.ControlsNamespace;
        /// <summary>The XML namespace of the panel controls' documents.</summary>
        public const string ControlsDesignNamespace = NamespaceConstants.ControlsNamespace;

        public IEnumerable<UIModel> Components => Children.OfType<UIModel>();

        /// <summary>The components as a list whose changes add and remove children.</summary>
        public IList<Element> ComponentsForModify => new ComponentList(this);

        public void RemoveComponent(Element component) => RemoveChild(component);

        public void AddComponent(UIModel component) => AddChild(component);

        public void AddComponent(VisualModel component) => AddChild(component);

        public void AddComponent(Element component) => AddChild(component);

        /// <summary>Moves the component to <paramref name="index"/> among the components.</summary>
        public void MoveComponent(int index, UIModel component)
        {
            RemoveChild(component);
            var components = Components.ToList();
            InsertChildBefore(component, index < components.Count ? components[index] : null);
        }

        /// <summary>The kind of control proxy a control reference to this element has.</summary>
        public virtual string ControlProxyKind => null;


        /// <summary>Moves the components that carry over to <paramref name="destination"/> when this element is replaced; none by default.</summary>
        protected virtual void TransferComponents(Content destination)
        {
        }

        /// <summary>Whether a component is shown in this element's tree view; all are by default.</summary>
        public virtual bool FilterComponent(Element component) => true;

        /// <summary>The kind of the element that styles and parts are kept for.</summary>
        public virtual string SpecificKind => GetType().Name;

        protected virtual string ControlDesignSpecialization => string.Empty;

        public virtual IEnumerable<PartInformation> ControlDesignParts => Enumerable.Empty<PartInformation>();

        public virtual bool ShouldTransferProperty(PropertySymbol symbol, PropertyExpression valueToTransfer, UIModel fromControl) => true;

        protected virtual IList<IDiagramEvent> SetupDiagramEvents() => new List<IDiagramEvent>();

        private IList<IDiagramEvent> _diagramEvents;

        /// <summary>The events the element offers to the diagram, as it sets them up (once).</summary>
        public IList<IDiagramEvent> DiagramEvents => _diagramEvents ??= SetupDiagramEvents();

        public virtual void SetContentFontSize(float chosenFontSize)
        {
        }

        public virtual void SetContentFontFamily(string fontFamily)
        {
        }

        public virtual void SetContentFontStyle(SMFontStyles newStyle, bool mergeUnderlineAndStrikeout)
        {
        }

        private sealed class ComponentList : Collection<Element>
        {
            private readonly UIModel _owner;

            public ComponentList(UIModel owner) : base(owner.Components.Cast<Element>().ToList())
            {
                _owner = owner;
            }

            /// <summary>Inserts the component among the owner's children, before the component now at <paramref name="index"/>.</summary>
            protected override void InsertItem(int index, Element item)
            {
                var childIndex = index < Count ? _owner.Children.ToList().IndexOf(this[index]) : _owner.Children.Count;
                base.InsertItem(index, item);
                _owner.InsertChild(childIndex, item);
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
        public static readonly PropertySymbol VisibilitySymbol = ExposePropertySymbol<UIComponentModel>("Visibility", SMVisibility.Visible);

        public static readonly PropertySymbol LabelVisibilitySymbol = ExposePropertySymbol<UIComponentModel>("LabelVisibility", SMVisibility.Visible);
        public static readonly PropertySymbol ContentFontSymbol = ExposePropertySymbol<UIComponentModel>("ContentFont", null);
        public static readonly PropertySymbol LabelFontSymbol = ExposePropertySymbol<UIComponentModel>("LabelFont", null);

        /// <summary>Whether the component is shown.</summary>
        public SMVisibility Visibility
        {
            get => ImmediateValueOrDefault<SMVisibility>(VisibilitySymbol);
            set => SetOrReplaceImmediateValue(VisibilitySymbol, value);
        }

        /// <summary>The font of the component's label; null until one is set.</summary>
        public SMFont LabelFont
        {
            get => ImmediateValueOrDefault<SMFont>(LabelFontSymbol);
            set => SetOrReplaceImmediateValue(LabelFontSymbol, value);
        }

        /// <summary>The label font set on the component itself; null when none is set.</summary>
        public SMFont LabelFontSetting => ImmediateValueOrDefault<SMFont>(LabelFontSymbol);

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

        /// <summary>The content font set on the component itself; null when none is set.</summary>
        public SMFont ContentFontSetting => ImmediateValueOrDefault<SMFont>(ContentFontSymbol);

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

        public void EnlistListItem<TItem>(Element element, string propertyName, Func<Element, IList<TItem>> getList, ListChangeType changeType,
            TItem oldItem, TItem newItem, int index, TransactionHints hints)
        {
        }

        public void EnlistNonPersistedElementChange<TValue>(Element element, string propertyName, TValue oldValue, TValue newValue,
            PropertySetter<TValue> setValue, TransactionHints hints)
        {
        }
    }

    /// <summary>Puts back (undo) or again (redo) a change that is not saved with the document.</summary>
    public delegate void PropertySetter<TValue>(TValue value, TransactionItemCallbackReason reason);

    public static class TransactionRecruiterExtensions
    {
        /// <summary>Enlists a computed property's change in the open transaction; nothing to do in the stand-in, where transactions run at once.</summary>
        public static void EnlistPropertyChanged(this TransactionRecruiter recruiter, Element element, string propertyName)
        {
        }
    }

    public static class ControlExtensions
    {
        /// <summary>True when the element sits on a web (HTML) panel. The stand-in's panels are desktop panels.</summary>
        public static bool IsOnHtmlPanel(this Element element) => false;

        /// <summary>The describer of the model's properties for the data type it owns, made by the model's describer provider; a describer of Value alone when it has none.</summary>
        public static NationalInstruments.DataTypes.IDescribePropertyType GetPropertyTypeDescriber(this UIModel model, string propertyName = null)
        {
            var boundType = (model as IDataTypeReferenceOwner)?.GetOwnedDataType(null) ?? NationalInstruments.DataTypes.NIType.Unset;
            var provider = model.QueryService<NationalInstruments.DataTypes.IDescribePropertyTypeProvider>().FirstOrDefault();
            return provider != null ? provider.CreateDescriber(boundType) : new NationalInstruments.DataTypes.BoundPropertyTypeDescriber("Value", boundType);
        }
    }
}
