/*
 * Editor view model for a digital plot on a digital graph, managing the DigitalPlot view and a
 * list of child signal plot view models that must stay aligned by position with the plot's
 * SignalPlots collection. AddComponent wires renderer children to this plot and inserts signal
 * children into SignalPlots at the index their model holds under the plot model, while
 * ComponentRemoved undoes both. BindChildViewsToViewModels pairs signal view models with existing
 * signal plot views by position, building the view model list from the model on the first pass. A
 * nested view monitor writes view-side changes of IsExpanded and the group and signal renderers
 * back into the DigitalPlotModel, comparing renderers through compare keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// A view model for a DigitalPlot on a DigitalGraph.
    /// </summary>
    public class DigitalPlotViewModel : PlotBaseViewModel, IGraphViewModelComponent
    {
        /// <summary>
        /// Child signal plot view models; BindChildViewsToViewModels expects this list to match
        /// PlotElement.SignalPlots one to one.
        /// </summary>
        private readonly IList<DigitalSignalPlotViewModel> _signalComponents = new List<DigitalSignalPlotViewModel>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalPlotViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public DigitalPlotViewModel(NationalInstruments.SourceModel.Element model)
            : base(model)
        {
        }

        #region Properties

        /// <summary>
        /// Gets a strongly typed DigitalPlotModel
        /// </summary>
        public DigitalPlotModel PlotModel => (DigitalPlotModel)Model;

        #endregion

        #region Runtime View Properties

        /// <summary>
        /// Gets the plot.
        /// </summary>
        /// <value>The plot.</value>
        public DigitalPlot PlotElement
        {
            // Null until the view exists; AddComponent, ComponentRemoved and
            // BindChildViewsToViewModels check for null before using it.
            get { return (DigitalPlot)ProxiedElement; }
        }

        /// <summary>
        /// Gets the signal components
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "We want callers to be able to change this collection directly")]
        public IList<DigitalSignalPlotViewModel> SignalComponents => _signalComponents;

        /// <summary>
        /// Control currently uses "demand" adorners, thus needs to avoid default adorner set by the standard infrastructure.
        /// </summary>
        public override bool ShowStandardSelectionAdorner => false;

        #endregion

        #region PlotBaseViewModel

        /// <inheritdoc/>
        protected override PlotBase CreatePlotView()
        {
            return new DigitalPlot();
        }

        /// <inheritdoc/>
        protected override object CreatePlotMonitor(PlotBase plot)
        {
            // The monitor watches IsExpanded and both renderer properties on the view and writes
            // their changes back to the model.
            return new DigitalPlotViewMonitor(this, (DigitalPlot)plot);
        }

#endregion PlotBaseViewModel

        #region ViewModel<T> overriden methods

        /// <inheritdoc/>
        public override void AddComponent(IUIViewModel componentViewModel)
        {
            base.AddComponent(componentViewModel);

            if (componentViewModel is DigitalPlotRendererViewModel digitalPlotRendererViewModel)
            {
                // Owner must be set before Plot is assigned below, because the renderer's Plot
                // setter reads Owner.PlotMonitor.
                digitalPlotRendererViewModel.Owner = this;
                // The renderer view has to exist before Plot is assigned, since UpdateRenderer
                // reads the proxied renderer.
                digitalPlotRendererViewModel.EnsureViewCreated();

                // Make sure the view is bootstrapped
                if (PlotElement != null)
                {
                    // Plot is assigned first, as it may replace the plot's group renderer, so that
                    // the content font reaches the presenter of the renderer the plot then holds.
                    digitalPlotRendererViewModel.Plot = PlotElement;
                    // Applies PlotModel.ContentFont to the value presenter of the group renderer
                    // the plot now holds.
                    SetContentFontToView();
                }
            }

            if (componentViewModel is DigitalSignalPlotViewModel digitalSignalPlotViewModel)
            {
                // The signal plot gets this plot's graph owner; the cast requires that owner to be
                // a DigitalGraphViewModel.
                var graphOwner = (DigitalGraphViewModel)((IGraphViewModelComponent)this).GraphOwner;
                ((IGraphViewModelComponent)digitalSignalPlotViewModel).GraphOwner = graphOwner;
                // The owner's IsModelUpdate flag is held while the view collection changes and
                // released when the using block ends.
                using (graphOwner.IsModelUpdate.TrySetFlag("AddComponent", 87))
                {
                    // Adding is idempotent, so a repeated call for the same child does not
                    // duplicate the list entry.
                    if (!SignalComponents.Contains(digitalSignalPlotViewModel))
                    {
                        _signalComponents.Add(digitalSignalPlotViewModel);
                    }

                    digitalSignalPlotViewModel.EnsureViewCreated();

                    IChildPlot plotElement = digitalSignalPlotViewModel.PlotElement;
                    // A signal plot is inserted only if the DigitalPlot does not already contain
                    // it, so plots that are already present are not added twice.
                    if (!PlotElement.SignalPlots.Contains(plotElement))
                    {
                        // The insertion index comes from the signal model's position among the
                        // plot model's children, keeping view order in step with model order.
                        int index = GraphModelHelpers.GetChildModelIndex(PlotModel, digitalSignalPlotViewModel.PlotModel);
                        // If the signal plot already has a graph parent, the entry is cleared and
                        // the view created again; the insert below reads PlotElement afresh
                        // instead of using the earlier local, so it inserts the recreated view.
                        if (plotElement.GraphParent != null)
                        {
                            digitalSignalPlotViewModel.Entry = null;
                            digitalSignalPlotViewModel.EnsureViewCreated();
                        }

                        PlotElement.SignalPlots.Insert(index, digitalSignalPlotViewModel.PlotElement);
                    }
                }
            }
        }

        /// <inheritdoc/>
        public override void ComponentRemoved(Element owner, Element oldComponent, TransactionItem transactionItem)
        {
            base.ComponentRemoved(owner, oldComponent, transactionItem);

            // Removing a renderer model clears the matching group or signal renderer property on
            // the view, returning it to its default value.
            if (oldComponent is DigitalPlotRendererModel rendererViewModel && PlotElement != null)
            {
                var dp = rendererViewModel.IsGroup ? DigitalPlot.GroupRendererProperty : DigitalPlot.SignalRendererProperty;
                PlotElement.ClearValue(dp);
            }

            // Only signal models removed directly from this plot's own element are handled here.
            if (oldComponent is DigitalSignalPlotModel && owner == Element)
            {
                var viewElementParentViewModel = ParentViewModel as ViewElementParentViewModel;
                // The view model is looked up through the edit control; if none is found, nothing
                // is removed.
                DigitalSignalPlotViewModel componentViewModel = EditControl.FindOrCreateViewModelForModel(viewElementParentViewModel, oldComponent) as DigitalSignalPlotViewModel;

                if (componentViewModel != null)
                {
                    _signalComponents.Remove(componentViewModel);

                    // The view collection is only changed when the signal view model actually has
                    // a view.
                    if (componentViewModel.PlotElement != null)
                    {
                        PlotElement.SignalPlots.Remove(componentViewModel.PlotElement);
                    }
                }
            }
        }

        /// <inheritdoc/>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // DisplayMode and IsExpanded are written straight onto the plot view; all other
            // properties go to the base class.
            switch (identifier.Name)
            {
                case "DisplayMode":
                    PlotElement.DisplayMode = ((DigitalPlotDisplayMode)value);
                    break;
                case "IsExpanded":
                    PlotElement.IsExpanded = ((bool)value);
                    break;
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        /// <inheritdoc />
        public override void BindChildViewsToViewModels()
        {
            base.BindChildViewsToViewModels();

            // Holds the signal view models to pair with the view plots: built from the model on
            // the first pass, or else the existing SignalComponents.
            IList<DigitalSignalPlotViewModel> viewModelCollection = new List<DigitalSignalPlotViewModel>();
            bool needsToBeAdded = false;
            if (SignalComponents.Count == 0)
            {
                // If the plot view model doesn't already have signal plot view models then instantiate them from the model
                if (PlotModel != null)
                {
                    // Marks that the view models found here must also be registered through
                    // AddComponent once they are bound.
                    needsToBeAdded = true;
                    foreach (DigitalSignalPlotModel signalPlotModel in PlotModel.Signals)
                    {
                        ViewElementParentViewModel viewElementParentViewModel = ParentViewModel as ViewElementParentViewModel;
                        var editStateViewModel = EditControl.FindOrCreateViewModelForModel(viewElementParentViewModel, signalPlotModel) as DigitalSignalPlotViewModel;
                        // Duplicates are skipped so that each view model is paired with only one
                        // view plot.
                        if (editStateViewModel != null && !viewModelCollection.Contains(editStateViewModel))
                        {
                            viewModelCollection.Add(editStateViewModel);
                        }
                    }
                }
            }
            else
            {
                // Reuses the live list, so the pairing below walks the instances already
                // registered.
                viewModelCollection = SignalComponents;
            }

            // The view models and the plot must be lined up.
            if (PlotElement == null)
            {
                return;
            }

            var collection = PlotElement.SignalPlots;
            // Pairing is purely by position, so unequal counts throw; for example, three signal
            // view models against two view plots throw instead of binding the first two.
            if (viewModelCollection.Count != collection.Count)
            {
                throw new InvalidOperationException("Mismatch between child view and view model lists.");
            }

            // Each view model is paired with the signal plot at the same position.
            foreach (KeyValuePair<DigitalSignalPlotViewModel, DigitalSignalPlot> pair in viewModelCollection.Zip(collection))
            {
                UIComponentViewModel plotViewModel = pair.Key;

                // Signal plots may already have an entry that shares them with children graphs, if not, then create one.
                if (plotViewModel.Entry == null || !plotViewModel.Entry.IsExternallyManaged)
                {
                    // A new entry is created only when none exists or the existing one is not
                    // externally managed.
                    ViewEntry componentEntry = new ViewEntry(true);
                    plotViewModel.Entry = componentEntry;
                }

                // The view model is bound to the existing view plot instead of creating a new one,
                // and then its own children are bound.
                plotViewModel.RebindView(pair.Value);
                plotViewModel.BindChildViewsToViewModels();

                if (needsToBeAdded)
                {
                    // On the first pass this registers each view model; AddComponent's SignalPlots
                    // check then decides whether its view still needs to be inserted.
                    AddComponent(plotViewModel);
                }
            }
        }
        #endregion ViewModel<T> overriden methods

        #region Render/Command Support
        /// <inheritdoc />
        protected override System.Collections.Generic.IEnumerable<RenderData> RenderData
        {
            get
            {
                // The plot is shown in the editor by a single icon resource.
                yield return new ViewModelIconData(this) { ImageUri = new ResourceUri(typeof(DigitalPlotViewModel), "Resources/FrontPanel/NeutralDigitalPlot") };
            }
        }

        /// <summary>
        /// Set by the owning graph view model; AddComponent passes it on to each signal plot child.
        /// </summary>
        GraphBaseViewModel IGraphViewModelComponent.GraphOwner { get; set; }

        /// <summary>
        /// Exposes the plot monitor to graph code through the component interface.
        /// </summary>
        IViewMonitor IGraphViewModelComponent.ViewMonitor => PlotMonitor;

        /// <summary>
        /// Creates the command presentation content.
        /// </summary>
        /// <param name="context">The context containing all the commands.</param>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);
            // All entries go into the configuration pane, grouped into visual style, layout and
            // format sections.
            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
                {
                    //Edit line styling commands
                    GraphPlotCommands.AddLineOptionsContent(context, true);

                    //Edit the Font of the plot
                    using (context.AddGroup(ContentFontSettingCommand.ContentFontSubgroupCommand))
                    {
                        // Edits the content font, which SetContentFontToView applies to the group
                        // renderer's value presenter.
                        FontEditorHelpers.AddFontEditor(
                            context,
                            ContentFontSettingCommand.UIComponentModelContentFontFamilyCommand,
                            ContentFontSettingCommand.UIComponentModelContentFontSizeCommand,
                            ContentFontSettingCommand.UIComponentModelContentFontStyleCommand);
                    }
                }

                using (context.AddGroup(ConfigurationPaneCommands.LayoutGroupCommand))
                {
                    // Edit DigitalPlot specific commands.
                    context.Add(GraphPlotCommands.SetDigitalPlotDisplayModeCommandInstance,
                        ChoiceRadioGroupFactory.ForConfigurationPane);
                    // Display mode and transition location each appear as a radio group.
                    context.Add(GraphPlotCommands.SetDigitalTransitionLocationCommandInstance,
                        ChoiceRadioGroupFactory.ForConfigurationPane);
                }

                // Set up the Formattring group of commands
                using (context.AddGroup(ConfigurationPaneCommands.FormatGroupCommand))
                {
                    // Edit Radix Base commands
                    using (context.AddGroup(GraphPlotCommands.SetDigitalRadixBaseCommand,
                            ComboBoxLayoutFactory.ForConfigurationPane))
                    {
                        // Radix Base commands
                        context.Add(GraphPlotCommands.SetDigitalRadixBaseNoneCommand);
                        // The radix choices are the entries of the single combo box opened by
                        // SetDigitalRadixBaseCommand.
                        context.Add(GraphPlotCommands.SetDigitalRadixBaseDecimalCommand);
                        context.Add(GraphPlotCommands.SetDigitalRadixBaseHexadecimalCommand);
                        context.Add(GraphPlotCommands.SetDigitalRadixBaseOctalCommand);
                        context.Add(GraphPlotCommands.SetDigitalRadixBaseBinaryCommand);
                    }
                }
            }
        }
        #endregion Render/Command Support

        #region IGraphModelComponent Members
        /// <inheritdoc />
        public override void SetLabelFontToView()
        {
            //Don't handle labels.
        }

        /// <summary>
        /// Value presenter of the group renderer, or null when the group renderer is not a
        /// DigitalPlotRenderer; otherwise the presenter is cast to ValueFormatter.
        /// </summary>
        private ValueFormatter ValuePresenterWithFont
        {
            get
            {
                var plotRenderer = PlotElement.GroupRenderer as DigitalPlotRenderer;
                return plotRenderer == null ? null :  (ValueFormatter) plotRenderer.ValuePresenter;
            }
        }
        /// <inheritdoc />
        public override void SetContentFontToView()
        {
            // Pushes the plot model's content font onto that presenter; AddComponent calls this
            // after wiring in a renderer.
            SetFontToValueFormatter(ValuePresenterWithFont, PlotModel.ContentFont);
        }
        #endregion IGraphModelComponent Members

        #region DigitalPlotViewMonitor

        /// <summary>
        /// Mirrors three DigitalPlot view properties through its own dependency properties and,
        /// when one changes, converts the value and writes it into the DigitalPlotModel.
        /// </summary>
        private sealed class DigitalPlotViewMonitor : PlotBaseViewMonitor<DigitalPlot, DigitalPlotModel>
        {
            /// <summary>
            /// These names serve both for the dependency property registrations and for the switch
            /// cases below, so each name is used the same way in both places.
            /// </summary>
            private const string GroupRendererName = "GroupRenderer";
            private const string SignalRendererName = "SignalRenderer";

            /// <summary>
            /// Registered with type object so they can hold whatever value the view supplies; all
            /// three share the same change callback.
            /// </summary>
            public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded",
                typeof(object), typeof(DigitalPlotViewMonitor),
                new PropertyMetadata(OnPropertyChanged));
            public static readonly DependencyProperty GroupRendererProperty = DependencyProperty.Register(GroupRendererName,
                typeof(object), typeof(DigitalPlotViewMonitor),
                new PropertyMetadata(OnPropertyChanged));
            public static readonly DependencyProperty SignalRendererProperty = DependencyProperty.Register(SignalRendererName,
                typeof(object), typeof(DigitalPlotViewMonitor),
                new PropertyMetadata(OnPropertyChanged));

            /// <summary>
            /// Initializes a new instance of the <see cref="DigitalPlotViewMonitor"/> class.
            /// </summary>
            /// <param name="owner">The view model that owns this monitor</param>
            /// <param name="plot">The view object that this monitor monitors</param>
            public DigitalPlotViewMonitor(DigitalPlotViewModel owner, DigitalPlot plot)
                : base(owner, plot, IsExpandedProperty, GroupRendererProperty, SignalRendererProperty)
            {
            }

            /// <inheritdoc/>
            protected override object GetModelValue(DigitalPlotModel model, string propertyName)
            {
                switch (propertyName)
                {
                    case GroupRendererName:
                        // Renderers are compared by key instead of by reference, so renderers with
                        // the same settings count as equal.
                        return model.GroupRenderer.GetKeyForCompare();
                    case SignalRendererName:
                        return model.SignalRenderer.GetKeyForCompare();
                    default:
                        return base.GetModelValue(model, propertyName);
                }
            }
            /// <summary>
            /// Converts a DigitalPlotRenderer view value into the compare key of an equivalent renderer model.
            /// </summary>
            /// <param name="viewValue">PlotRenderer object for the view.</param>
            /// <returns>The converted value.</returns>
            protected override object GetConvertedViewValue(object viewValue)
            {
                if (viewValue is DigitalPlotRenderer renderer)
                {
                    // A temporary renderer model built from the view renderer yields a key
                    // comparable with the one GetModelValue returns, so a view renderer whose
                    // settings match the model's produces the same key.
                    DigitalPlotRendererModel model = new DigitalPlotRendererModel(false);
                    model.UpdateFromRenderer(renderer);
                    return model.GetKeyForCompare();
                }

                return base.GetConvertedViewValue(viewValue);
            }

            /// <inheritdoc/>
            protected override void SetProperty(DigitalPlotModel model, string propertyName, object value)
            {
                switch (propertyName)
                {
                    case "IsExpanded":
                        // IsExpanded arrives from the view as a boolean and is stored directly.
                        model.IsExpanded = (bool)value;
                        break;
                    case GroupRendererName:
                        // Renderer changes update the model's existing renderer models in place
                        // instead of replacing them.
                        model.GroupRenderer.UpdateFromRenderer((DigitalPlotRenderer)value);
                        break;
                    case SignalRendererName:
                        model.SignalRenderer.UpdateFromRenderer((DigitalPlotRenderer)value);
                        break;
                    default:
                        base.SetProperty(model, propertyName, value);
                        break;
                }
            }
        }
        #endregion
    }
}
