using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Xml.Linq;
using NationalInstruments;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.RuntimeSerialization;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.Compiler;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Model for a tab control for content on the front panel
    /// </summary>
    #pragma warning disable SA1204
    public class LVTabItemModel : PanelLayoutControlModel, IMakeSpace, IFollowerModel, ILayoutSystemOwner, IHtmlGeneratorProvider
    {
        // Delay initialization of this so that it is created on the UI thread.
        private Lazy<TabItemMinimumSizeBehavior> _minimumSizeBehavior;

        private const string ElementName = "TabItem";
        
        /// <summary>
        /// Property name for the text displayed on the tab item header.
        /// </summary>
        public const string HeaderName = "Header";
        public const string HeaderPropertyName = HeaderName;

        private SMFont _font;

        /// <inheritdoc />
        public override XName XmlElementName
        {
            get { return XName.Get(ElementName, "http://www.ni.com/Controls.LabVIEW.Design"); }
        }

        #region HTML

        /// <summary>
        /// A new generator is created on every access. It keeps no state between generations.
        /// </summary>
        NationalInstruments.SourceModel.HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator => new LVTabItemHtmlGenerator();
        #endregion

        #region Property symbol registration

        /// <summary>
        /// The header is localizable. It is emitted as the "header" attribute in HTML and the
        /// "header" property in JSON.
        /// </summary>
        internal static readonly PropertySymbol HeaderSymbol = UIModel.ExposePropertySymbol<LVTabItemModel>(HeaderName, null)
                                                                       .AsLocalizablePropertyExpression(typeof(LVTabItemModel))
                                                                       .WithService<LVTabItemModel>(new HtmlPropertyGenerator("header",
                                                                           HtmlPropertySerializers
                                                                               .StringSerializer))
                                                                       .WithService<LVTabItemModel>(new JsonPropertyGenerator("header",
                                                                           JsonPropertySerializers
                                                                               .StringSerializer));

        /// <summary>
        /// The property symbol for <see cref="LayoutSystem"/>.
        /// </summary>
        public static readonly PropertySymbol LayoutSystemSymbol = UIModel.ExposePropertySymbol<LVTabItemModel>("LayoutSystem", default(LayoutSystem));
        #endregion

        #region Factory Methods

        /// <summary>
        /// Creates a LVTabItemModel from the data in the given create info.
        /// </summary>
        /// <param name="createInfo">The CreateInfo to use to create the LVTabItemModel.</param>
        /// <returns>The LVTabItemModel with given properties and components set.</returns>
        [XmlParserFactoryMethod(LVTabItemModel.ElementName, "http://www.ni.com/Controls.LabVIEW.Design")]
        public static LVTabItemModel Create(IElementCreateInfo createInfo)
        {
            var newModel = new LVTabItemModel();
            newModel.Initialize(createInfo);
            return newModel;
        }

        /// <inheritdoc />
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Analyzer does not properly respect base virtual methods")]
        protected override void Initialize(IElementCreateInfo info)
        {
            base.Initialize(info);

            // Don't create a label!
            PanelLabel.SetShouldGetLabel(this, false);
        }
        #endregion

        #region Properties and Fields

        /// <inheritdoc />
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.LVTabItem";

        /// <summary>
        /// Initializes a new instance of the <see cref="LVTabItemModel"/> class.
        /// </summary>
        protected LVTabItemModel()
        {
            // The lambda captures this instance. The behavior is built on the first access to
            // Value.
            _minimumSizeBehavior = new Lazy<TabItemMinimumSizeBehavior>(() => new TabItemMinimumSizeBehavior(this));
        }

        /// <summary>
        /// Gets a value indicating whether this instance can be deleted.
        /// </summary>
        /// <value><c>true</c> if this instance can be deleted; otherwise, <c>false</c>.</value>
        /// <remarks>
        /// TabItems have a minimum of one tab. Enforcing this rule prevents crashes as well as an invalid state.
        /// It also provides the user with an easy way to clear a tab control without having to click
        /// on each individual tab to delete it.
        /// 
        /// This property only affects the UI. If the script is changed, TabItems can and will disappear.
        /// </remarks>
        public override bool CanDelete
        {
            get
            {
                var owner = this.Owner;
                // A tab item can be deleted only while its owner holds at least two tab items, so
                // the last tab always stays. With one tab, 1 - 1 > 0 is false. With two tabs it is
                // true. A tab item with no owner can never be deleted.
                return owner != null && owner.Components.OfType<LVTabItemModel>().Count() - 1 > 0;
            }
        }

        /// <summary>
        /// Generates XAML for the brush provided for exposed theme properties provided that they have been explicitly
        /// set.
        /// </summary>
        /// <param name="model">The model to look for theme values on.</param>
        /// <param name="propertySymbol">The property whose property value to check for.</param>
        /// <param name="xaml">The xaml element to add the brush XAML to.</param>
        /// <param name="context">The context for brush XAML generation.</param>
        private static void GenerateXamlForThemeColorOverrideIfSet(UIModel model, PropertySymbol propertySymbol, TypelessXamlElement xaml, XamlGenerationContext context)
        {
            // Only values explicitly set are written. An unset property emits no brush, so the
            // theme default applies.
            if (model.IsSet(propertySymbol))
            {
                context.GenerateThemeBrushOverrideXaml(model, propertySymbol, model.ImmediateValueOrDefault<SMBrush>(propertySymbol), xaml);
            }
        }

        /// <inheritdoc />
        public override XamlGenerationHelper XamlGenerationHelper => LVTabItemXamlHelper.Singleton;

        /// <summary>
        /// Gets or sets the text displayed on the tab item's header.
        /// </summary>
        public string Header
        {
            get { return ImmediateValueOrDefault<string>(HeaderSymbol); }
            set { SetOrReplaceImmediateValue(HeaderSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the layout system this tab item uses to lay out its contol.
        /// </summary>
        public LayoutSystem LayoutSystem
        {
            get { return ImmediateValueOrDefault<LayoutSystem>(LayoutSystemSymbol); }
            set { SetOrReplaceImmediateValue(LayoutSystemSymbol, value); }
        }

        #endregion

        #region LayoutPanel Factory method

        /// <inheritdoc />
        public new CanvasModel CreatePanel(IElementCreateInfo info)
        {
            // This hides the base CreatePanel rather than overriding it. Calls made through a
            // base-typed reference do not reach this method.
            return LayoutPanelModel.Create(info);
        }

        /// <inheritdoc />
        protected override void AddParsedComponent(Element component)
        {
            // Don't let the grandchildren get a label
            var canvas = component as CanvasModel;
            // A nested canvas gets no label and writes no bounds into XAML. Its placement comes
            // from the tab item instead.
            if (canvas != null)
            {
                PanelLabel.SetShouldGetLabel(canvas, false);
                canvas.WriteBoundsPropertiesInXaml = false;
            }
            base.AddParsedComponent(component);
        }

        /// <returns>
        /// Null if the layout system root does not exist.
        /// </returns>
        public LayoutControlModel LayoutSystemRoot
        {
            // The first CanvasModel child is taken as the layout root. Later canvases are ignored.
            get { return Children.OfType<CanvasModel>().FirstOrDefault(); }
        }

        #endregion

        /// <inheritdoc />
        public Element Leader
        {
            // A tab item follows its owning tab control.
            get { return Owner; }
        }

        /// <inheritdoc />
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Analyzer does not properly respect base virtual methods")]
        public override QueryResult<T> QueryService<T>()
        {
            if (typeof(T) == typeof(ILocalizableContentService))
            {
                // Every tab item shares the one static localizable-content service. The service
                // tells tabs apart through MakeDictionaryKeyName.
                return new QueryResult<T>(_localizableContentService as T);
            }

            if (typeof(T) == typeof(ISearchable))
            {
                var searchableService = base.QueryService<ISearchable>().FirstOrDefault();
                if (searchableService == null)
                {
                    searchableService = new DefaultSearchableService(this);
                }
                // Searchable is forced off on whichever service is returned. That includes one
                // obtained from the base, so tab items are never searchable.
                searchableService.Searchable = false;
                return new QueryResult<T>(searchableService as T);
            }

            if (typeof(T) == typeof(IControlContainerMinimumSizeBehavior))
            {
                // The same behavior instance is reused for every query of this tab item. It is
                // only constructed on the first query.
                return new QueryResult<T>(_minimumSizeBehavior.Value as T);
            }
            
            if (typeof(T) == typeof(ILayoutBehavior))
            {
                // The layout behavior is chosen again on every query from the current
                // LayoutSystem. Changing LayoutSystem therefore takes effect at the next query
                // with nothing to invalidate. Any value other than Flexible gets absolute layout.
                if (LayoutSystem == LayoutSystem.Flexible)
                {
                    return new QueryResult<T>(FlexibleLayoutBehavior.Instance as T);
                }
                return new QueryResult<T>(PanelAbsoluteLayoutBehavior.Instance as T);
            }

            return base.QueryService<T>();
        }

        /// <inheritdoc />
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Analyzer does not properly respect base virtual methods")]
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            if (identifier.Name == HeaderName)
            {
                return typeof(string);
            }

            return base.GetPropertyType(identifier);
        }

        /// <inheritdoc />
        public override SMFont Font
        {
            get
            {
                VisualModel owner = this.Owner as VisualModel;
                if (owner?.Font == null)
                {
                    return base.Font;
                }
                else
                {
                    // The owner must be a VisualModel with a non-null font for the owner's font to
                    // be used. Otherwise this falls back to the base font.
                    if (_font == null || !owner.Font.Equals(_font))
                    {
                        // The cache holds a clone rather than the owner's instance. It is
                        // re-cloned only when the owner's font no longer equals it, so the same
                        // clone is returned until the owner's font changes.
                        _font = (SMFont)owner.Font.Clone();
                    }

                    return _font;
                }
            }

            // The font always reflects the owner's font, so setting it has no effect.
            set
            {
            }
        }

        /// <inheritdoc />
        public override object DefaultValue(PropertySymbol identifier)
        {
            if (identifier.Name == HeaderName)
            {
                // The header has no default text. This matches the null registered with
                // HeaderSymbol.
                return null;
            }

            return base.DefaultValue(identifier);
        }

        #region IMakeSpace

        /// <inheritdoc />
        public MakeSpaceRegions GetMakeSpaceRegionsFromPoint(MakeSpaceHelper helper, SMPoint point)
        {
            // Make-space regions are split at the tab item's midpoint.
            return MakeSpaceHelper.GetRegionsFromElementMidpoint(this, point);
        }

        /// <inheritdoc />
        public void BeginMakeSpace(MakeSpaceHelper helper)
        {
        }

        /// <inheritdoc />
        public void MoveDelta(MakeSpaceHelper helper, float deltaX, float deltaY)
        {
            // Make-space only moves a tab item. BeginMakeSpace and SizeDelta do nothing, so
            // make-space never resizes a tab.
            Left = Left + deltaX;
            Top = Top + deltaY;
        }

        /// <inheritdoc />
        public void SizeDelta(MakeSpaceHelper helper, SMRect newBounds)
        {
        }

        #endregion

        /// <inheritdoc />
        protected override IDocumentation CreateDocumentation()
        {
            return new Documentation(base.CreateDocumentation())
            {
                Name = LocalizedStrings.LVTabItemModel_Name,
                InstanceName = Header
            };
        }

        /// <inheritdoc />
        protected override IList<IDiagramEvent> SetupDiagramEvents()
        {
            // A tab item raises no diagram events of its own. CanDescendantsProvideDiagramEvents
            // lets its contents still raise theirs.
            return new List<IDiagramEvent>();
        }

        /// <inheritdoc />
        protected override TransactionHints TransactionHintsForComponentSymbol(UIModel component, PropertySymbol identifier, object newValue)
        {
            switch (identifier.Name)
            {
                // Bounds changes on child components are hinted as visual only. Every other
                // property falls through to the base hints.
                case "Width":
                case "Height":
                case "Top":
                case "Left":
                    return TransactionHints.Visual;
                default:
                    return base.TransactionHintsForComponentSymbol(component, identifier, newValue);
            }
        }

        /// <inheritdoc />
        public override bool CanDescendantsProvideDiagramEvents
        {
            get { return true; }
        }

        /// <inheritdoc />
        public override bool IsDescendantEventSupported(IDiagramEvent diagramEvent)
        {
            // Every descendant event is accepted, with no filtering by event kind.
            return true;
        }

        /// <inheritdoc />
        public override void SetFontSize(float fontSize)
        {
            base.SetFontSize(fontSize);
            // A font change is pushed recursively into every visual child, so contents follow the
            // tab item's font.
            foreach (var child in Components.OfType<VisualModel>())
            {
                FontSettingHelpers.RecursiveSetFontSizeToVisualModel(child, fontSize);
            }
        }

        /// <inheritdoc />
        public override void SetFontFamily(string fontFamily)
        {
            base.SetFontFamily(fontFamily);
            foreach (var child in Components.OfType<VisualModel>())
            {
                FontSettingHelpers.RecursiveSetFontFamilyToVisualModel(child, fontFamily);
            }
        }

        /// <inheritdoc />
        public override void SetFontStyle(SMFontStyles fontStyle, bool mergeUnderlineAndStrikeout)
        {
            base.SetFontStyle(fontStyle, mergeUnderlineAndStrikeout);
            foreach (var child in Components.OfType<VisualModel>())
            {
                // Children always merge underline and strikeout, whatever value the caller passed
                // for this tab item itself.
                FontSettingHelpers.RecursiveSetFontStyleToVisualModel(child, fontStyle, true);
            }
        }

        private static string MakeDictionaryKeyName(Element element)
        {
            // The casts require the element to be a tab item owned by an LVTabControlModel; any
            // other owner throws here.
            var tabItem = (LVTabItemModel)element;
            var tabControl = (LVTabControlModel)tabItem.Owner;
            // The localization key is the tab's position in the owner's Tabs, for example "0" for
            // the first tab. Reordering tabs therefore changes which key a tab uses.
            return tabControl.Tabs.IndexOf(tabItem).ToString(CultureInfo.InvariantCulture);
        }

        private static readonly ElementLocalizableContentService _localizableContentService = new ElementLocalizableContentService(MakeDictionaryKeyName);

        private sealed class LVTabItemXamlHelper : PanelControlXamlGenerationHelper
        {
            public static readonly LVTabItemXamlHelper Singleton = new LVTabItemXamlHelper();

            public override Type ControlType
            {
                get
                {
                    return typeof(LVTabItem);
                }
            }

            public override bool HasSkins
            {
                get { return false; }
            }

            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                switch (propertyName.Name)
                {
                    case HeaderName:
                        return DefaultAttributeName(propertyName);
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }

            public override void VisitComponent(UIModel model, UIModel component, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // All components of a tab item are placed into one Canvas, which is the first
                // content object. The first component visited creates it.
                var xaml = XamlGenerationHelper.GenerateXamlForModel(component, context);
                var panelXaml = (TypelessXamlElement)uiElement.ContentObjects.FirstOrDefault();
                if (panelXaml == null)
                {
                    panelXaml = XamlGenerationHelper.CreateTypelessElementForType(typeof(Canvas));
                    uiElement.ContentObjects.Add(panelXaml);
                }
                else if (panelXaml.ParsedType.Name != nameof(Canvas))
                {
                    throw new InvalidOperationException("LVTabItem should only have a single Canvas child.");
                }
                panelXaml.ContentObjects.Add(xaml);
            }

            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                base.GenerateAdditionalData(model, uiElement, context);
                GenerateTabItemBrushesWithTabControlBrushValues(model, uiElement, context);
            }

            private static void GenerateTabItemBrushesWithTabControlBrushValues(UIModel model, TypelessXamlElement xaml, XamlGenerationContext context)
            {
                // Generate the background override value set by the user on the tab strip as well
                // (same value as per Explore tab of the tab strip's background property set by the user).
                var tabControl = model.Owner as LVTabControlModel;
                if (tabControl != null)
                {
                    // The tab control's background and inactive background are copied onto each
                    // tab item's XAML. Each item then renders with the values set on the tab
                    // strip.
                    GenerateXamlForThemeColorOverrideIfSet(tabControl, VisualModel.BackgroundSymbol, xaml, context);
                    GenerateXamlForThemeColorOverrideIfSet(tabControl, LVTabControlModel.InactiveBackgroundSymbol, xaml, context);
                }
            }
        }

        /// <summary>
        /// HTML, Runtime and generator for a tab item.
        /// </summary>
        protected class LVTabItemHtmlGenerator : PanelLayoutControlHtmlGenerator
        {
            /// <inheritdoc />
            public override string JsonModelKind => "niTabItem";

            /// <inheritdoc />
            public override string HtmlElementName => "ni-tab-item";

            /// <inheritdoc />
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                // tab-position is reserved so the generic attribute path never writes it alongside
                // the value added in GenerateAdditionalData.
                return base.GetReservedHtmlAttributeNames(model)
                    .Concat(new[]
                    {
                        "tab-position"
                    });
            }

            /// <inheritdoc />
            public override void GenerateAdditionalData(UIModel model, TypelessHtmlElement uiElement, IHtmlGenerationContext context)
            {
                base.GenerateAdditionalData(model, uiElement, context);

                // The position is the index among all of the owner's components, not only among
                // Tabs. The model must have an owner when this runs.
                var tabPositionValue = JsonModelDataTypeSerializer.SerializeInt(model.Owner.Components.IndexOf(model));
                // Low-fidelity HTML carries the position as the tab-position attribute. Otherwise
                // it goes into the JSON model as tabPosition.
                if (context.Hints.AreFlagsSet(HtmlGenerationHints.LowFiHtml))
                {
                    uiElement.AddHtmlAttribute("tab-position", tabPositionValue);
                }
                else
                {
                    uiElement.AddJsonProperty("tabPosition", tabPositionValue);
                }
            }
        }
    }
}
