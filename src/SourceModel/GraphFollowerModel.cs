/*
 * Base model for panel controls that attach to a graph and follow it. Graph holds a model
 * reference to a GraphBaseModel. Setting its expression adds this control to that graph's
 * FollowerControls. After parsing, a fixup that runs after model references are resolved
 * recomputes OffsetX and OffsetY from this control's position relative to the graph. The nested
 * HTML/JSON generator writes the graph as a content identifier. The XAML helper binds the graph
 * property and IsEnabled to the graph element and keeps the control out of tab navigation.
 * Followers hide themselves from search and report no directionality behaviour.
 */
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using MarkupExtension = NationalInstruments.SourceModel.MarkupExtension;
using System.Windows.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.Controls.SourceModel
{
    public abstract class GraphFollowerModel : PanelControlModel, IGraphFollowerModel
    {
        /// <summary>
        /// These names serve both as symbol names and as the case labels in GetPropertyType,
        /// DefaultValue and SetPropertyExpression, so renaming one means updating those switches
        /// too.
        /// </summary>
        public const string GraphName = "Graph";
        public const string OffsetXName = "OffsetX";
        public const string OffsetYName = "OffsetY";
        public const string LockedName = "Locked";
        
        //Public Symbols
        public static readonly PropertySymbol GraphSymbol = ExposePropertySymbol<GraphFollowerModel>(GraphName, null);
        /// <summary>
        /// OffsetX defaults to 0f and is stored as an immediate value; FixupOffsetValue overwrites
        /// it after parsing whenever a graph is set.
        /// </summary>
        public static readonly PropertySymbol OffsetXSymbol = ExposePropertySymbol<GraphFollowerModel>(OffsetXName, 0f, serializer: PropertyExpressionSerializer.StaticInstance, symbolAttributes: (PropertySymbolAttributes)16);
        public static readonly PropertySymbol OffsetYSymbol = ExposePropertySymbol<GraphFollowerModel>(OffsetYName, 0f, serializer: PropertyExpressionSerializer.StaticInstance, symbolAttributes: (PropertySymbolAttributes)16);
        public static readonly PropertySymbol LockedSymbol = ExposePropertySymbol<GraphFollowerModel>(LockedName, false);

        // Expose Members
        public GraphBaseModel Graph
        {
            // Graph is read and written as a model reference, unlike the offsets and Locked, which
            // are immediate values.
            get { return ModelValueOrDefault<GraphBaseModel>(GraphSymbol); }
            set { SetModelValue(GraphSymbol, value); }
        }

        public float OffsetX
        {
            get { return ImmediateValueOrDefault<float>(OffsetXSymbol); }
            set { SetOrReplaceImmediateValue(OffsetXSymbol, value); }
        }

        public float OffsetY
        {
            get { return ImmediateValueOrDefault<float>(OffsetYSymbol); }
            set { SetOrReplaceImmediateValue(OffsetYSymbol, value); }
        }

        public bool Locked
        {
            get { return ImmediateValueOrDefault<bool>(LockedSymbol); }
            set { SetOrReplaceImmediateValue(LockedSymbol, value); }
        }

        protected override void Initialize(IElementCreateInfo info)
        {
            base.Initialize(info);
            // Runs after base initialization and marks this control as not getting a panel label.
            PanelLabel.SetShouldGetLabel(this, false);
        }

        public override string ControlProxyKind => "String.Object";

        /// <summary>
        /// Leader is the element this control follows; it is null while Graph is unset.
        /// </summary>
        public Element Leader => Graph;

        /// <summary>
        /// Explicit interface member that hands back the model itself as the follower's model.
        /// </summary>
        UIModel IFollowerControl.Model { get { return this; } }

        protected override IList<IDiagramEvent> SetupDiagramEvents()
        {
            // An empty list, so followers set up no diagram events of their own.
            return new List<IDiagramEvent>();
        }

        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Matches on symbol names rather than references; any name not listed falls through to
            // the base type lookup.
            switch (identifier.Name)
            {
                case OffsetXName:
                case OffsetYName:
                    return typeof(float);
                case LockedName:
                    return typeof(bool);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        public override object DefaultValue(PropertySymbol identifier)
        {
            switch (identifier.Name)
            {
                case OffsetXName:
                case OffsetYName:
                    // Agrees with the 0f and false defaults passed to ExposePropertySymbol for
                    // these symbols.
                    return 0f;
                case LockedName:
                    return false;
                default:
                    return base.DefaultValue(identifier);
            }
        }

        public override void SetPropertyExpression(PropertySymbol identifier, PropertyExpression expression)
        {
            // Base stores the expression first, so the Graph getter in the case below already
            // returns the new graph.
            base.SetPropertyExpression(identifier, expression);

            switch (identifier.Name)
            {
                case GraphName:
                    {
                        // Adds this follower to the newly referenced graph's FollowerControls;
                        // when the graph is null, nothing is added.
                        Graph?.FollowerControls.Add(this);
                        break;
                    }
            }
        }

        protected override void RegisterPropertyExpressionFixupForSymbol(IElementPropertyParser parser, PropertySymbol symbol)
        {
            base.RegisterPropertyExpressionFixupForSymbol(parser, symbol);

            // Only the graph symbol registers the "ComputeOffsets" fixup; other symbols get just
            // the base registration.
            if (symbol == GraphSymbol)
            {
                parser.FixupRegistrar.RegisterPostParseFixup(this, FixupOffsetValue, "ComputeOffsets");
                // Orders "ComputeOffsets" after the model-expression resolution fixup, so Graph
                // already refers to a resolved graph model when FixupOffsetValue reads its Left
                // and Top.
                parser.FixupRegistrar.AddPostParseFixupOrder(PropertyExpressionSerializer.ResolveModelExpressionFixupName, "ComputeOffsets");
            }
        }

        private static void FixupOffsetValue(Element element, IElementServices services)
        {
            GraphFollowerModel model = (GraphFollowerModel)element;
            if (model.Graph != null)
            {
                // Example: a follower at Left 120, Top 40 on a graph at Left 100, Top 30 gets
                // OffsetX 20 and OffsetY 10.
                model.OffsetX = model.Left - model.Graph.Left;
                model.OffsetY = model.Top - model.Graph.Top;
            }
        }

        public override QueryResult<T> QueryService<T>()
        {
            // For ISearchable, the first service from base is reused, or a
            // DefaultSearchableService is created when there is none; either way Searchable is
            // forced to false.
            if (typeof(T) == typeof(ISearchable))
            {
                var serviceInstance = base.QueryService<ISearchable>().FirstOrDefault();
                if (serviceInstance == null)
                {
                    serviceInstance = new DefaultSearchableService(this);
                }
                // This sets the flag on the instance base returned as well as on a newly created
                // one.
                serviceInstance.Searchable = false;

                return new QueryResult<T>(serviceInstance as T);
            }
            else if (typeof(T) == typeof(IDirectionalityBehavior))
            {
                // Followers always answer directionality queries with DirectionalityBehavior.None.
                return new QueryResult<T>(DirectionalityBehavior.None as T);
            }
            else
            {
                return base.QueryService<T>();
            }
        }

        /// <summary>
        /// Appends one compatibility entry for another design namespace at schema version zero to
        /// the entries the base type accepts when parsing.
        /// </summary>
        public override IEnumerable<ParsableNamespaceVersionCompatibility> ParsableNamespaceVersionCompatibility =>
            base.ParsableNamespaceVersionCompatibility.Concat(
                new ParsableNamespaceVersionCompatibility("http://www.ni.com/Controls.LabVIEW.Design", NamespaceSchema.VersionZero).ToEnumerable());

        protected abstract class GraphFollowerHtmlGenerator : PanelControlHtmlGenerator
        {
            /// <summary>
            /// A null read-only name is returned for followers.
            /// </summary>
            public override string HtmlReadOnlyName => null;

            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                // Adds "graph-ref" to the reserved attribute names, because
                // TryGenerateHtmlProperty writes the Graph property under that name.
                return base.GetReservedHtmlAttributeNames(model).Concat(new[] { "graph-ref" });
            }

            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
            {
                if (propertyName == GraphName)
                {
                    // The graph is emitted as a content identifier: "graph-ref" in HTML and
                    // "graphRef" in the JSON branch below.
                    return context.GenerateContentIdentifier("graph-ref", propertyExpression);
                }
                else
                {
                    return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
                }
            }

            protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
            {
                if (propertyName == GraphName)
                {
                    return context.GenerateContentIdentifier("graphRef", propertyExpression);
                }
                else
                {
                    return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
                }
            }
        }

        protected class GraphFollowerXamlHelper : PanelControlXamlGenerationHelper
        {
            private readonly PropertySymbol _graphProperty;
            private readonly string _graphPropertyBindingPath;

            /// <summary>
            /// graphProperty chooses which XAML attribute receives the graph binding, and
            /// graphPropertyBindingPath is the path that binding uses; null means no Path is
            /// written.
            /// </summary>
            public GraphFollowerXamlHelper(Type controlType, PropertySymbol graphProperty, string graphPropertyBindingPath)
            {
                ControlType = controlType;
                _graphProperty = graphProperty;
                _graphPropertyBindingPath = graphPropertyBindingPath;
            }

            public override Type ControlType { get; }

            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                // The graph property keeps its default attribute name instead of the base mapping.
                if (propertyName.Name == _graphProperty.Name)
                {
                    return DefaultAttributeName(propertyName);
                }

                return base.AttributeName(model, propertyName);
            }

            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                if (propertySymbol.Name == GraphFollowerModel.GraphName)
                {
                    // CurrentValue is cast directly, so a value that is not a GraphBaseModel
                    // throws InvalidCastException.
                    var graphModel = (GraphBaseModel)propertyValue.CurrentValue;

                    // Set the Graph property
                    var graphAttribute = AttributeName(model, _graphProperty);
                    // Adds a Binding on the graph element, using _graphPropertyBindingPath as its
                    // path.
                    uiElement.AttributePropertyValues.Add(graphAttribute, GetGraphPropertyBinding(graphModel, _graphPropertyBindingPath, context));

                    // Bind IsEnabled with graph.IsEnabled because we aren't a subclass of FrameworkElement and don't have an Enabled property
                    var isEnabledName = new NameWithNamespace("IsEnabled", string.Empty);
                    // Adds a second binding so the follower's IsEnabled tracks the graph's
                    // IsEnabled.
                    uiElement.AttributePropertyValues.Add(isEnabledName, GetGraphPropertyBinding(graphModel, "IsEnabled", context));
                }
                else
                {
                    base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                }
            }

            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // Base data is added first; then the two keyboard-navigation attributes are
                // written in the WPF presentation namespace.
                base.GenerateAdditionalData(model, uiElement, context);

                // We are a Control. Don't want TAB to enter us.
                uiElement.AttributePropertyValues.Add(new NameWithNamespace("KeyboardNavigation.TabNavigation", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"), KeyboardNavigationMode.None);
                // IsTabStop is set to false together with TabNavigation None, so neither the
                // control nor its contents take TAB focus.
                uiElement.AttributePropertyValues.Add(new NameWithNamespace("KeyboardNavigation.IsTabStop", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"), false);
            }

            protected MarkupExtension GetGraphPropertyBinding(GraphBaseModel graphModel, string bindingPath, XamlGenerationContext context)
            {
                // Example: with path "IsEnabled" this yields a Binding with ElementName set to the
                // graph's computed element name and Path set to IsEnabled.
                var graphPropertyBinding = new MarkupExtension { Name = new NameWithNamespace("Binding", "http://schemas.microsoft.com/winfx/2006/xaml/presentation") };
                graphPropertyBinding.Properties["ElementName"] = context.ComputeElementName(graphModel);
                if (bindingPath != null)
                {
                    graphPropertyBinding.Properties["Path"] = bindingPath;
                }

                // The converter hook runs last, so overrides see ElementName and Path already set.
                ApplyConverterToPropertyBinding(graphModel, graphPropertyBinding, context);

                return graphPropertyBinding;
            }

            protected virtual void ApplyConverterToPropertyBinding(GraphBaseModel graphModel, MarkupExtension bindingExtension, XamlGenerationContext context)
            {
                // Virtual method to be accessed and overwritten by individual Follower models. Their respective XamlHelper can then override the method to apply the property converter for that Follower model.
            }
        }
    }
}
