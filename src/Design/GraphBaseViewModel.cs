using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NationalInstruments.Core;
using NationalInstruments.Controls.Converters;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Rendering;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Restricted;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.Shell.Commands;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Abstract base class for HTML and WPF graph viewmodels.
    /// </summary>
    public abstract class GraphBaseViewModel : PanelControlViewModel, IGraphViewModelWithAxes, IInteractiveTransactionOwner, IConstrainToBento, IPanelLabelOwnerViewModel, IClusterable
    {
        /// <summary>
        /// The 'Parts' command.
        /// </summary>
        public static readonly ICommandEx PartsCommand = new ShellSelectionRelayCommand(null)
        {
            LabelTitle = LocalizedStrings.GraphBaseViewModel_PartsCommandName,
            UniqueId = "NI.ControlCommands:PartsCommand"
        };

        /// <summary>
        /// True while the graph is changed from the model side, for example when components are
        /// added or removed.
        /// </summary>
        internal ScopedFlag IsModelUpdate { get; } = new ScopedFlag("Indicates that a particular update being dealt with was initiated by the model");

        /// <summary>
        /// Gets the flag that indicates the view model is processing an update from the view.
        /// </summary>
        protected ScopedFlag IsViewUpdate { get; } = new ScopedFlag("Indicates the view model is processing an update from the view");

        /// <summary>
        /// Gets an IEnumerable that will iterate all the components (scales, plots, and cursors)
        /// that the graph contains. This list will be filled with any existing components when
        /// BindChildViewsToViewModels is called.
        /// </summary>
        protected IList<UIComponentViewModel> AllComponents { get; } = new List<UIComponentViewModel>();

        // variables related to componentizing plots
        private int? _firstPlotAddIndex;
        /// <summary>
        /// _firstPlotAddIndex is null when nothing is queued. _lastPlotAddIndex is the model index
        /// of the last queued plot, so the next plot can be tested for adjacency.
        /// </summary>
        private int _lastPlotAddIndex;
        private bool _singleAdd;
        private readonly List<IPlot> _plotsToAdd = new List<IPlot>();

        /// <summary>
        /// The deferred insertion is replayed by UserModificationComplete.
        /// </summary>
        private Action _capturedAddPlotsBatch;
        private bool _userModificationCompleteInProgress;
        /// <summary>
        /// This is set when a rescale could not run yet, so the next load or visibility change
        /// retries it.
        /// </summary>
        private bool _needsAutoScale;

        protected GraphBaseViewModel(Element model)
            : base(model)
        {
        }

        public override IEnumerable<Type> SkinTypes => Enumerable.Empty<Type>();

        /// <summary>
        /// The sequence is empty unless the runtime element is a LayeredGraph. Its order must match
        /// the model's scale view models.
        /// </summary>
        private IEnumerable<object> Scales
        {
            get
            {
                var layeredGraph = GraphBaseElement as LayeredGraph;
                if (layeredGraph != null)
                {
                    foreach (var scale in layeredGraph.AllScales)
                    {
                        yield return scale.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the plots of the runtime graph.
        /// </summary>
        protected virtual IEnumerable<object> Plots
        {
            get
            {
                var layeredGraph = GraphBaseElement as LayeredGraph;
                if (layeredGraph != null)
                {
                    foreach (var plot in layeredGraph.AllPlots)
                    {
                        yield return plot.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the default PlotRenderers of this ViewModel's runtime graph.
        /// </summary>
        /// <value>The PlotRenderers.</value>
        private IList<PlotRenderer> PlotRenderers
        {
            // This is null when the runtime graph does not expose default renderers.
            get { return (this.GraphBaseElement as IRenderableGraph<PlotRenderer>)?.DefaultPlotRenderers; }
        }

        /// <summary>
        /// Gets the cursors list from the runtime graph
        /// </summary>
        private IEnumerable<CursorBase> Cursors
        {
            get
            {
                var layeredGraph = GraphBaseElement as LayeredGraph;
                if (layeredGraph != null)
                {
                    foreach (var cursor in layeredGraph.Children.OfType<CursorBase>())
                    {
                        yield return cursor;
                    }
                }
            }
        }

        /// <summary>
        /// Matches up each child's existing view to the corresponding child's newly-created
        /// view model.
        /// </summary>
        /// <remarks>
        /// This method must check each child's existing view for EXISTING bindings before
        /// overwriting them with determined bindings.
        /// </remarks>
        public override void BindChildViewsToViewModels()
        {
            var runtimeGraph = ProxiedElement as LayeredGraph;

            if (runtimeGraph != null && Model != null)
            {
                // change how we initially add scale, plots, and cursors.
                bool initialAdd = (AllComponents.Count == 0);
                IEnumerable<NonVisualUIViewModel> scaleViewModels, plotViewModels, cursorViewModels;
                if (initialAdd)
                {
                    scaleViewModels = this.GetChildViewModels<ScaleBaseModel>();
                    plotViewModels = this.GetChildViewModels<PlotBaseModel>();
                    cursorViewModels = this.GetChildViewModels<CursorModel>();
                }
                else
                {
                    scaleViewModels = AllComponents.OfType<ScaleBaseViewModel>();
                    plotViewModels = AllComponents.OfType<PlotBaseViewModel>();
                    cursorViewModels = AllComponents.OfType<CursorViewModel>();
                }
                HookUpChildViews(scaleViewModels, Scales, initialAdd);
                HookUpChildViews(plotViewModels, Plots, initialAdd);
                HookUpChildViews(cursorViewModels, Cursors, initialAdd);

                HookupPlotRendererView();
            }
        }

        /// <summary>
        /// Hooks up the viewmodels for the rendering elements of a graph.
        /// </summary>
        private void HookupPlotRendererView()
        {
            var rendererViewModels = (GetChildViewModels<PlotRendererModel>());

            // Runtime default renderers are replaced only when the model has renderer view models.
            // Otherwise the runtime defaults stay.
            if (this.PlotRenderers != null && rendererViewModels.Any())
            {
                this.PlotRenderers.Clear();
                foreach (NonVisualUIViewModel rendererViewModel in rendererViewModels)
                {
                    var rendererView = rendererViewModel.CreateView();
                    rendererViewModel.RebindView(rendererView);
                    this.AddComponent(rendererViewModel);
                }
            }
        }

        /// <summary>
        /// Hooks up child view models to child views.
        /// </summary>
        /// <param name="childViewModels">The child view models.</param>
        /// <param name="childViews">The child views.</param>
        /// <param name="needAddComponent">if this need add component.</param>
        private void HookUpChildViews(IEnumerable<NonVisualUIViewModel> childViewModels, IEnumerable<object> childViews, bool needAddComponent)
        {
            // Both lists should have the exact same number of items.
            if (childViewModels.Count() != childViews.Count())
            {
                // Child view models and views are paired by position, so both sequences must have
                // the same count and order. Count() enumerates each sequence once here, and Zip
                // enumerates it again.
                throw new InvalidOperationException("Mismatch between child view and view model lists.");
            }
            foreach (var pair in EnumerableHelper.Zip(childViewModels, childViews))
            {
                NonVisualUIViewModel viewModel = pair.Key;

                // Make sure the view model has an entry already. The IsExternallyManaged flag is false
                // if the designer has already created the entry through its extension points and we do
                // not want to create a detached one that is never initialized.
                if (viewModel.Entry == null || !viewModel.Entry.IsExternallyManaged)
                {
                    var child = new ViewEntry(true);
                    viewModel.Entry = child;
                }
                viewModel.RebindView(pair.Value);

                viewModel.BindChildViewsToViewModels();

                if (needAddComponent)
                {
                    this.AddComponent(viewModel);
                }
            }
        }

        /// <summary>
        /// Finds or creates the view models for the child components of the given model type.
        /// </summary>
        /// <typeparam name="TComponent">The component model type to find view models for.</typeparam>
        /// <returns>The generated list of view models.</returns>
        private IList<NonVisualUIViewModel> GetChildViewModels<TComponent>()
            where TComponent : Element
        {
            // An empty list is returned when the model is not a GraphBaseModel. Results that are
            // not NonVisualUIViewModel are skipped, which changes the count compared against the
            // views.
            var scaleControlModel = this.Model as GraphBaseModel;
            var result = new List<NonVisualUIViewModel>();

            if (scaleControlModel != null)
            {
                var childModels = scaleControlModel.Components.OfType<TComponent>();
                foreach (var childModel in childModels)
                {
                    var childViewModel = EditControl.FindOrCreateViewModelForModel(this, childModel) as NonVisualUIViewModel;
                    if (childViewModel != null)
                    {
                        result.Add(childViewModel);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="t:NationalInstruments.Design.IAutoFillViewModel"/> should have its
        /// <see cref="P:NationalInstruments.Design.IAutoFillViewModel.IsAutoFilled"/> set to <c>true</c> by the containing view.
        /// </summary>
        public bool WantsAutoFill
        {
            get { return true; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is auto filled.
        /// </summary>
        /// <value><c>true</c> if this instance is auto filled; otherwise, <c>false</c>.</value>
        public bool IsAutoFilled
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is resizable.
        /// </summary>
        /// <value><c>true</c> if this instance is resizable; otherwise, <c>false</c>.</value>
        public override bool Resizable
        {
            get
            {
                // An auto-filled graph takes its size from the container and is never resizable.
                return !IsAutoFilled && base.Resizable;
            }
        }

        /// <summary>
        /// Gets the minimum size.
        /// </summary>
        /// <value>The minimum size.</value>
        public override SMSize ViewMinimumSize
        {
            get
            {
                // The base minimum size is combined with a fixed 100 by 75 floor.
                return SMSize.Union(new SMSize(100, 75), base.ViewMinimumSize);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this is a runtime update.
        /// </summary>
        /// <value><c>True</c> if runtime update; otherwise, <c>false</c>.</value>
        internal bool IsRunTimeUpdate { get; private set; }

        /// <summary>
        /// Adds a component to the graph, and if the component depends on the graph, sets
        /// this graph as its owner.
        /// </summary>
        public sealed override void AddComponent(IUIViewModel componentViewModel)
        {
            // Everything done while adding runs under IsModelUpdate, so handlers can tell it apart
            // from view-driven changes.
            using (IsModelUpdate.SetFlag("AddComponent"))
            {
                var graphDependentViewModel = componentViewModel as IGraphViewModelComponent;

                if (graphDependentViewModel != null)
                {
                    graphDependentViewModel.GraphOwner = this;
                }

                AddComponentToGraph(componentViewModel);

                var viewModel = componentViewModel as UIComponentViewModel;
                // A component is registered once, even if AddComponent is called again for it.
                if (viewModel != null && !AllComponents.Contains(viewModel))
                {
                    AllComponents.Add(viewModel);
                }
            }
        }

        /// <inheritdoc />
        public override void ComponentAdded(Element owner, Element newComponent, int insertedAtIndex, TransactionItem transactionItem)
        {
            // During a single component add, _singleAdd makes AddPlotCore flush its batch
            // immediately instead of waiting for the last model plot.
            _singleAdd = true;

            base.ComponentAdded(owner, newComponent, insertedAtIndex, transactionItem);

            _singleAdd = false;
        }

        /// <summary>
        /// Removes a component from the graph.
        /// </summary>
        public sealed override void RemoveComponent(IUIViewModel componentViewModel)
        {
            // Removing a scale, plot or cursor unhooks the views of all components of that kind,
            // not just the one being removed.
            bool isRemovingModel = componentViewModel is ScaleBaseViewModel;
            using (IsModelUpdate.SetFlag("RemoveComponent"))
            {
                if (isRemovingModel)
                {
                    foreach (ScaleBaseViewModel scale in Axes)
                    {
                        SetViewModel(scale.View, null);
                    }
                }

                // After probe has succeeded removing tracer views, viewmodels will try to remove the views by itself.
                // So we need to directly unhook the references between tracer viewmodels and tracer views.
                var graphViewModelWithPlots = this as IGraphViewModelWithPlots;
                if (componentViewModel is PlotBaseViewModel && graphViewModelWithPlots != null)
                {
                    // unhook all the plot view models.
                    foreach (var plotViewModel in graphViewModelWithPlots.Plots)
                    {
                        SetViewModel(plotViewModel.View, null);
                    }
                }

                var probeGraphViewModel = this as IGraphViewModelWithCursors;
                if (componentViewModel is CursorViewModel && probeGraphViewModel != null)
                {
                    // Unhook all the cursor view models.
                    foreach (var cursorViewModel in ((IGraphViewModelWithCursors)this).Cursors)
                    {
                        SetViewModel(cursorViewModel.View, null);
                    }
                }

                // Removes the component from the graph.
                RemoveComponentFromGraph(componentViewModel);

                AllComponents.Remove(componentViewModel as UIComponentViewModel);
            }
        }

        /// <summary>
        /// Gets the axis from the given graph.
        /// </summary>
        public IEnumerable<ScaleBaseViewModel> Axes => AllComponents.OfType<ScaleBaseViewModel>();

        /// <summary>
        /// Adds a component to the graph.
        /// </summary>
        protected abstract void AddComponentToGraph(IUIViewModel componentViewModel);

        /// <summary>
        /// Removes a component from the graph.
        /// </summary>
        protected abstract void RemoveComponentFromGraph(IUIViewModel componentViewModel);

        /// <summary>
        /// Rebinds the specified old element.
        /// </summary>
        /// <param name="oldElement">The old element.</param>
        /// <param name="newElement">The new element.</param>
        protected override void Rebind(Element oldElement, Element newElement)
        {
            base.Rebind(oldElement, newElement);

            AllComponents.Clear();
        }

        /// <summary>
        /// Finds the view model's corresponding view. Then remove the view from the visual
        /// tree.
        /// </summary>
        /// <typeparam name="TComponentType">Type type of the component.</typeparam>
        /// <param name="component">The component.</param>
        protected void UnhookComponentFromDesigner<TComponentType>(TComponentType component)
            where TComponentType : NonVisualUIViewModel
        {
            this.EditControl.RegisterDesignerItem(null, component.Model);
            SetViewModel(component.View, null);
        }

        /// <summary>
        /// Gets the runtime graph element as a <see cref="GraphBase"/>.
        /// </summary>
        private GraphBase GraphBaseElement => this.ProxiedElement as GraphBase;

        /// <summary>
        /// Adds a plot to the graph using the provided functions to return the correct plot
        /// collection given a plot and the graph.
        /// </summary>
        protected void AddPlotCore<TPlot, TGraph>(PlotBaseViewModel plotViewModel, Func<TGraph, NotifyingCollection<TPlot>> getPlots)
            where TPlot : IRenderablePlot
            where TGraph : GraphBase
        {
            plotViewModel.EnsureViewCreated();
            var plot = (TPlot)plotViewModel.ProxiedElement;
            var graph = (TGraph)this.ProxiedElement;
            var oldGraph = (TGraph)plot.GraphParent;

            // A plot already in this graph only has its runtime state reinitialized from the
            // model, and nothing is queued.
            if (oldGraph != graph)
            {
                if (oldGraph != null)
                {
                    // When moving a plot from one graph to another, the old view is
                    // invalidated and should not be reused.
                    getPlots(oldGraph).Remove(plot);
                    // Clearing the entry makes EnsureViewCreated build a fresh view instead of
                    // reusing the one from the old graph.
                    plotViewModel.Entry = null;
                    plotViewModel.EnsureViewCreated();
                }

                var targetPlots = getPlots(graph);
                int modelInsertIndex = GraphModelHelpers.GetChildModelIndex(this.GraphBaseModel, (PlotBaseModel)plotViewModel.Model);
                // A new batch starts when this plot's model index does not directly follow the
                // last queued one, or when nothing is queued. Any pending run is flushed first so
                // each InsertRange covers one contiguous block. For example, plots at model
                // indices 3, 4 and 5 queue together; a plot at index 8 then flushes 3..5 at
                // position 3 and starts a new run at 8.
                if (_lastPlotAddIndex + 1 != modelInsertIndex || !_firstPlotAddIndex.HasValue)
                {
                    if (_firstPlotAddIndex.HasValue)
                    {
                        AddPlotsBatch(targetPlots);
                    }
                    _firstPlotAddIndex = modelInsertIndex;
                }
                _lastPlotAddIndex = modelInsertIndex;

                // The persistable description is created before the plot is queued, ahead of its
                // insertion into the runtime collection.
                plotViewModel.CreatePersistableDescriptionAndSetRuntimeOnlyPropertyCount();
                _plotsToAdd.Add(plot);

                this.ExecuteWhenProxiedElementPlotsDefaultStateIsFinished(
                    plotViewModel, () =>
                    {
                        // The queue is flushed once the default state is finished, but only for a
                        // single component add or when this plot is the last in the model. For
                        // example, with 6 model plots the plot at index 5 flushes. Plots from a
                        // bulk load otherwise keep accumulating so they go in with one
                        // InsertRange.
                        if (_singleAdd || modelInsertIndex + 1 == this.GraphBaseModel.Plots.Count)
                        {
                            AddPlotsBatch(targetPlots);
                        }
                    });
            }
            else
            {
                plotViewModel.InitializeRuntimeWithModel();
            }
        }

        /// <summary>
        /// Adds plots that reside directly adjacent to on another in the model hierarchy as a batch
        /// in order to use the much faster "InsertRange" instead of individual "Add" calls which is
        /// especially crucial when many unlinked plots are being loaded in a project.
        /// </summary>
        private void AddPlotsBatch<TPlot>(NotifyingCollection<TPlot> plots)
        {
            if (_plotsToAdd.Count == 0)
            {
                return;
            }

            // We should not initialize any data associated with plots when IsNeedUserModificationCompletePending is true,
            // because when the user initiate a drag operation currently, setting the data will trigger update for the whole
            // view, which will unexpectedly clear the persisted SelectionMap and EditTimePlotsDefaultState. And at this time, IsModifiedExternally
            // is false, so related UserModificationComplete event will not be fired correctly.
            if (IsNeedUserModificationCompletePending && !_userModificationCompleteInProgress)
            {
                // While a user modification is pending, insertion is deferred and the queued plots
                // stay in _plotsToAdd. Only the first deferred call is captured, and the ??= keeps
                // it. When it is replayed, it inserts everything queued by then in one range.
                _capturedAddPlotsBatch ??= () => this.AddPlotsBatch(plots);

                return;
            }

            // Any deferred replay is dropped once a batch actually runs, so the same plots are not
            // inserted twice.
            _capturedAddPlotsBatch = null;

            // This is necessary as the last plot added could have been the last in the model (which is prematurely added)
            int startInsertIndex = Math.Min(_firstPlotAddIndex.GetValueOrDefault(), plots.Count);
            plots.InsertRange(startInsertIndex, _plotsToAdd.Cast<TPlot>());
            _plotsToAdd.Clear();
            _firstPlotAddIndex = null;
        }

        protected override void UserModificationComplete()
        {
            // The flag must be set before the deferred batch is replayed, so that AddPlotsBatch
            // does not defer it again. The base call runs first and the replay after it.
            _userModificationCompleteInProgress = true;
            base.UserModificationComplete();

            _capturedAddPlotsBatch?.Invoke();

            _userModificationCompleteInProgress = false;
        }

        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            switch (identifier.Name)
            {
                case nameof(Graph.IsAntiAliased):
                    GraphConfiguration.SetIsAntiAliased((LayeredGraph)GraphBaseElement, (bool)value);
                    break;
                case nameof(Graph.MetadataAlwaysOverridesPlotNames):
                    GraphConfiguration.SetMetadataAlwaysOverridesPlotLabels((LayeredGraph)GraphBaseElement, (bool)value);
                    break;

                case nameof(Graph.DataSource):
                    Array data = value as Array;
                    GraphBase graphBase = GraphBaseElement;
                    var cartesianModel = Model as ICartesianGraphModel;

                    // An empty first data source is not applied while the visible axes still hold integer ranges,
                    // so that the default axis ranges are kept.
                    bool keepDefaultRanges = graphBase.DataSource == null &&
                        data?.Length == 0 &&
                        HasIntegerExtremes(model: cartesianModel, orientation: SMOrientation.Horizontal, isInteger: true) &&
                        HasIntegerExtremes(model: cartesianModel, orientation: SMOrientation.Vertical, isInteger: data.Rank > 1 || data.GetNIType().GetElementType().IsInteger());

                    if (!keepDefaultRanges)
                    {
                        graphBase.DataSource = value;

                        // Once the graph is hidden, we cannot do TZoomToFit on it. We set the _needsAutoScale to force TZoomToFit after its GetLoaded or become visible again.
                        if (LVRuntimeGraphManager.GetGraph(graphBase) == null)
                        {
                            _needsAutoScale = true;
                            TryAutoScale(graphBase);
                        }
                    }

                    break;

                case nameof(Graph.PlotAreaBackground):
                    ((LayeredGraph)GraphBaseElement).PlotAreaBackground = ((SMBrush)value).ToBrush();
                    break;

                case nameof(Graph.PlotAreaBorderBrush):
                    ((LayeredGraph)GraphBaseElement).PlotAreaBorderBrush = ((SMBrush)value).ToBrush();
                    break;

                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        /// <summary>
        /// Determines if the values of this range are integer(eg: 1.0or 2.0).
        /// </summary>
        /// <returns><c>True</c> if the max and min of the model is an integer; otherwise <c>False</c> as a default.</returns>
        private static bool HasIntegerExtremes(Range<double> range)
        {
            // Both ends must equal their rounded value. For example, 0.0..10.0 passes while
            // 0.0..10.5 fails.
            return range.Minimum == Math.Round(range.Minimum) && range.Maximum == Math.Round(range.Maximum);
        }

        /// <summary>
        /// Returns whether all visible axes with the given orientation have integer extremes. Returns <c>true</c> when there is no model
        /// or the datasource values are not integer values.
        /// </summary>
        /// <param name="model">The model to search for axes.</param>
        /// <param name="orientation">The orientation of the axes to check.</param>
        /// <param name="isInteger">A boolean value determining if the datasource values are integer values.</param>
        private static bool HasIntegerExtremes(ICartesianGraphModel model, SMOrientation orientation, bool isInteger)
        {
            // A missing model or non-integer data never blocks applying the data source, so true
            // is returned.
            if (model == null)
            {
                return true;
            }

            if (!isInteger)
            {
                return true;
            }

            // True when no visible axis of this orientation has a fractional end. It is also true
            // when there are no such axes.
            return model.Axes.Where(axis => axis.Visibility == SMVisibility.Visible && axis.Orientation == orientation)
                .Where(axis => !HasIntegerExtremes((Range<double>)axis.Range)).IsEmpty();
        }

        /// <summary>
        /// Gets the graph model.
        /// </summary>
        public GraphBaseModel GraphBaseModel => (GraphBaseModel)this.Model;

        /// <summary>
        /// Completes the transaction.
        /// </summary>
        /// <param name="cancel">if set to <c>true</c> [cancel].</param>
        public void CompleteTransaction(bool cancel)
        {
            var transactionManager = TransactionManager;
            // Only an interactive transaction owned by this graph is ended. It is ended inside an
            // atomic action.
            if (transactionManager != null && transactionManager.InteractiveTransactionOwner == this)
            {
                using (transactionManager.BeginAtomicAction())
                {
                    transactionManager.EndInteractiveTransaction(this, cancel);
                }
            }
        }

        /// <summary>
        /// Initializes the view of the graph.
        /// </summary>
        /// <param name="graph">The graph.</param>
        protected virtual void InitializeView(GraphBase graph)
        {
            // Attach event handler for graph.
            graph.Loaded += GraphOnLoaded;

            graph.IsVisibleChanged += GraphOnIsVisibleChanged;

            GraphContextMenuManager.SetAttachContextMenu(graph, true);

            // We show additional context menu items in designer mode.
            GraphContextMenuManager.SetCanShowContextMenu(graph, () => PanelContextMenuHelper.CanShowContextMenu(this));

            // Add the skins that graph will use.
            GetSelfAndAncestors().OfType<ISkinUpdater>().FirstOrDefault()?.AddRequiredSkin(typeof(ColorPicker));
        }

        /// <summary>
        /// Ask to start a new transaction for the owner of the transaction.
        /// </summary>
        /// <param name="newTransaction">The pending transaction, which will either be a newly created transaction if there is not already an existing transaction in-place, or the
        /// existing transaction that this transaction owner is most likely interested in joining with.</param>
        /// <returns>A valid <see cref="T:NationalInstruments.SourceModel.TransactionTransferPolicy"/> which will dictate how to combine the new transaction and the existing transaction, if any.</returns>
        public TransactionTransferPolicy NewTransactionStarting(IInteractiveTransactionOwner newTransaction)
        {
            // Always finish the existing transaction if it is for this control since the system put us a state that is accepted by intensity chart, eg: snap cursor to positon/rect zoom...
            return TransactionTransferPolicy.HandleOnConflict;
        }

        /// <summary>
        /// Creates content for a command that may invoke a context menu.
        /// </summary>
        /// <param name="context">Context to which content will be added.</param>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);
            // Intensity graphs do not get the anti-aliasing and plot-label entries in the
            // configuration pane.
            if (!(this is IntensityGraphViewModel))
            {
                using (context.AddConfigurationPaneContent())
                {
                    using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
                    {
                        context.Add(GraphCommands.IsAntiAliasedCommand, CheckBoxFactory.ForConfigurationPane);
                    }

                    using (context.AddGroup(ConfigurationPaneCommands.PlotsGroupCommand))
                    {
                        context.Add(GraphCommands.MetadataAlwaysOverridesPlotLabelsCommand, CheckBoxFactory.ForConfigurationPane);
                    }
                }
            }
        }

        /// <summary>
        /// See comment in base class. Should be otherwise private to this class.
        /// </summary>
        public override void Removed()
        {
            base.Removed();

            // There is a circular link created when the Plot or Cursor is created.
            // We need to unprepare the BoundView so that we will not create additional
            // model (and thus datasource) every time the element is loaded.
            this.BoundView = PlatformVisual.NullVisual;
        }

        /// <summary>
        /// GraphDisplay element (Intensitychart or Graph) of this class.
        /// </summary>
        /// <typeparam name="TGraph">Type of graph element.</typeparam>
        /// <param name="boundView">BoundView.</param>
        /// <returns>Graph display element.</returns>
        protected static TGraph TryGetView<TGraph>(PlatformVisual boundView)
            where TGraph : GraphBase
        {
            // A view model that was removed has a NullVisual as its bound view, so no graph is
            // returned.
            if (boundView == PlatformVisual.NullVisual)
            {
                return null;
            }

            return boundView.Children.OfType<TGraph>().FirstOrDefault();
        }

        /// <summary>
        /// Called when <see cref="P:NationalInstruments.Design.IUIViewModel.BoundView"/> changes.
        /// </summary>
        /// <param name="oldView">The view that this view model was bound to before.</param>
        protected override void OnBoundViewChanged(PlatformVisual oldView)
        {
            // Detach the event handler for old graph.
            var oldGraph = oldView == null ? null : TryGetView<GraphBase>(oldView);
            // Handlers are detached from the old graph before the new one is initialized, so a
            // graph bound twice does not receive events twice. The base call comes last.
            if (oldGraph != null)
            {
                oldGraph.Loaded -= GraphOnLoaded;

                oldGraph.IsVisibleChanged -= GraphOnIsVisibleChanged;

                // The scale detection handler is stored so it can be detached here from the graph
                // it was attached to.
                if (_scaleDetectionHandler != null)
                {
                    oldGraph.MouseMove -= _scaleDetectionHandler;
                }
            }

            // Attach the event handler and others for new graph.
            var graph = TryGetView<GraphBase>(BoundView);
            if (graph != null)
            {
                // Set up the view.
                InitializeView(graph);
            }

            base.OnBoundViewChanged(oldView);
        }

        /// <summary>
        /// Only adjusters other than None, GrowExactly and GrowLoosely lead to a ZoomToFit. The
        /// Grow adjusters and None leave the range as it is.
        /// </summary>
        protected static bool AllowAutoScaleOnRunFinished(RangeAdjuster adjuster)
        {
            return (adjuster != RangeAdjuster.None && adjuster != RangeAdjuster.GrowExactly && adjuster != RangeAdjuster.GrowLoosely);
        }

        /// <summary>
        /// Plot legend will be exposed and toggled in handling graphs context menu after
        /// this.
        /// </summary>
        /// <param name="legend">The plot legend.</param>
        internal void HookUpPlotLegendToContextMenu(Legend legend)
        {
            // This method call should happen before DesignerImpl constructs and also before any user actions.
            this.EnsureViewCreated();
            GraphContextMenuManager.SetPlotLegend(GraphBaseElement, legend);
        }

        /// <summary>
        /// Scale legend will be exposed and toggled in handling graphs context menu after this.
        /// </summary>
        /// <param name="scaleLegend">The scale legend.</param>
        internal void HookUpScaleLegendToContextMenu(ScaleLegend scaleLegend)
        {
            this.EnsureViewCreated();
            GraphContextMenuManager.SetScaleLegend(GraphBaseElement, scaleLegend);
        }

        /// <summary>
        /// ScaleDetector will be exposed and toggled in handling graphs context menu after
        /// this.
        /// </summary>
        internal void HookUpGraphMouseMoveForScaleDetection(MouseEventHandler scaleDetector)
        {
            this.EnsureViewCreated();
            // The handler is kept in a field so OnBoundViewChanged can detach it from the old
            // graph.
            _scaleDetectionHandler = scaleDetector;
            GraphBaseElement.MouseMove += _scaleDetectionHandler;
        }

        /// <summary>
        /// Cursor legend will be exposed and toggled in handling graphs context menu after
        /// this.
        /// </summary>
        internal void HookUpCursorLegendToContextMenu(CursorLegend cursorLegend)
        {
            this.EnsureViewCreated();
            GraphContextMenuManager.SetCursorLegend(GraphBaseElement, cursorLegend);
        }

        /// <summary>
        /// Graph tools will be exposed and toggled in handling graphs context menu after
        /// this.
        /// </summary>
        /// <param name="toolsPalette">The palette.</param>
        internal void HookUpGraphToolsToContextMenu(LVGraphInteractionPalette toolsPalette)
        {
            this.EnsureViewCreated();
            GraphContextMenuManager.SetGraphTools(GraphBaseElement, toolsPalette);
        }

        private IDisposable _movePartsAction;
        private MouseEventHandler _scaleDetectionHandler;

        /// <inheritdoc />
        public override void BeginInteractiveOperation(InteractiveOperationKind kind)
        {
            base.BeginInteractiveOperation(kind);

            // Only move or resize operations that are not annotations raise follower controls. The
            // same test in EndInteractiveOperation restores them.
            if (kind.HasFlag(InteractiveOperationKind.MoveResize) && !kind.HasFlag(InteractiveOperationKind.Annotation))
            {
                var cartesianGraphModel = this.GraphBaseModel;
                var componentPanelElementModels = cartesianGraphModel.FollowerControls;

                // Adjust ZIndex of elements to ensure they will be visually on higher level when doing embedding panel in graph legend drag operation.
                var parentVisuals = new List<UIElement>();
                foreach (var componentPanelElementModel in componentPanelElementModels)
                {
                    if (this.EditControl.TryGetViewModelForModel(componentPanelElementModel.Model) is
                        VisualViewModel elementViewModel &&
                        elementViewModel.ProxiedElement != null)
                    {
                        var parentVisual = ((PlatformVisual)(DependencyObject)elementViewModel.ProxiedElement).GetParent()
                            .AsUIElement;
                        if (parentVisual != null)
                        {
                            parentVisuals.Add(parentVisual);
                            // Each parent is raised by 2 and lowered by exactly 2 on restore, so
                            // any other z-index changes made in between are kept.
                            Panel.SetZIndex(parentVisual, Panel.GetZIndex(parentVisual) + 2);
                        }
                    }
                }

                // A user modification is opened for the move, and plot insertion is held back
                // while it is pending.
                this.NeedUserModificationComplete();

                // The restore action from a previous operation must have been disposed before a
                // new one is stored.
                Log.Assert(57063696, _movePartsAction == null, "_movePartsAction should be null before new assignment");
                _movePartsAction = new DisposeAction(() =>
                {
                    foreach (var parentVisual in parentVisuals)
                    {
                        Panel.SetZIndex(parentVisual, Panel.GetZIndex(parentVisual) - 2);
                    }
                });
            }
        }

        /// <inheritdoc />
        public override void EndInteractiveOperation(InteractiveOperationKind kind)
        {
            base.EndInteractiveOperation(kind);

            if (kind.HasFlag(InteractiveOperationKind.MoveResize) && !kind.HasFlag(InteractiveOperationKind.Annotation) && _movePartsAction != null)
            {
                _movePartsAction.Dispose();
                _movePartsAction = null;
            }
        }

        private void GraphOnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            TryAutoScale((GraphBase)sender);
        }

        private void GraphOnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // Rescaling on a visibility change is deferred to the dispatcher and runs only if the
            // view model is still bound to a runtime element and a model.
            PlatformDispatcher.Current.BeginInvoke(
                () => ProxiedElement != null && Model != null,
                () => this.TryAutoScale((GraphBase)sender), "GraphOnIsVisibleChanged");
        }

        /// <summary>
        /// Updates the axes of the model from the runtime graph when the run finishes.
        /// </summary>
        /// <param name="runtimeGraph">The runtime graph.</param>
        /// <param name="needsAutoScale">Whether the axes need to be auto scaled.</param>
        protected abstract void UpdateAxesOnRunFinished(LayeredGraph runtimeGraph, bool needsAutoScale);

        /// <summary>
        /// Creates a new plot model for a plot that was added at runtime.
        /// </summary>
        /// <param name="runtimePlot">The runtime plot.</param>
        /// <returns>The new plot model, or <c>null</c>.</returns>
        protected abstract PlotBaseModel CreateNewPlotModelOnRunFinished(IPlotObserver runtimePlot);

        /// <summary>
        /// Updates a plot model from the runtime plot when the run finishes.
        /// </summary>
        /// <param name="plotBaseModel">The plot model.</param>
        /// <param name="runtimePlot">The runtime plot.</param>
        protected abstract void UpdatePlotModelOnRunFinished(PlotBaseModel plotBaseModel, IPlot runtimePlot);

        /// <summary>
        /// Updates the axes of graph on run finished.
        /// </summary>
        public override void OnRunFinished(PlatformVisual runtimeVisual)
        {
            base.OnRunFinished(runtimeVisual);
            var runtimeGraph = (LayeredGraph)(FrameworkElement)runtimeVisual;
            // Auto-scale is requested only when the runtime reports exactly false for a manual
            // scale update. Any other result leaves the axes as the user set them during the run.
            this._needsAutoScale = LVRuntimeGraphManager.GetHadManualScaleUpdate(runtimeGraph) == false;

            UpdateAxesOnRunFinished(runtimeGraph, _needsAutoScale);
            UpdatePlotsOnRunFinished(runtimeGraph);

            // The edit-time graph is marked as coming from a run, and the manual-scale flag is
            // copied onto it. This lets TryAutoScale decide on later Loaded or visibility events,
            // after the runtime graph is gone.
            LVRuntimeGraphManager.SetGraph(this.GraphBaseElement, this.GraphBaseElement);
            LVRuntimeGraphManager.SetHadManualScaleUpdate(this.GraphBaseElement, LVRuntimeGraphManager.GetHadManualScaleUpdate(runtimeGraph));

            var cursorModel = Model as ICursorGraphModel;
            if (cursorModel != null)
            {
                UpdateCursorsOnRunFinished(runtimeGraph, cursorModel.Cursors);
            }

            //Check auto scale after all updates are complete
            TryAutoScale(this.GraphBaseElement);
        }

        /// <summary>
        /// Updates the label of the scale.
        /// </summary>
        protected void UpdateScaleLabel(ScaleBaseModel editTimeScaleModel, Scale runtimeScale)
        {
            // The label is restored from the runtime scale only as the helper decides. Otherwise
            // the edit-time label is kept.
            var labelValueToRestore = RunnableUIViewModelHelper.GetValueToRestoreToModelFromVisual((PlatformVisual)runtimeScale, editTimeScaleModel, UIComponentModel.LabelSymbol, runtimeScale.Label, editTimeScaleModel.Label);
            editTimeScaleModel.Label = labelValueToRestore as string;
        }

        /// <summary>
        /// Updates the plots of graph on run finished.
        /// </summary>
        private void UpdatePlotsOnRunFinished(LayeredGraph runtimeGraph)
        {
            // Write-back happens inside a user modification, which also holds back plot insertion
            // until UserModificationComplete.
            this.NeedUserModificationComplete();

            // Model plots are created for runtime plots beyond the model's count, but only when
            // the runtime holds more than one plot. For example, 2 model plots and 4 runtime plots
            // add models for indices 2 and 3. A null from CreateNewPlotModelOnRunFinished leaves
            // the model shorter.
            if (runtimeGraph.AllPlots.Count > 1)
            {
                for (int index = GraphBaseModel.Plots.Count; index < runtimeGraph.AllPlots.Count; index++)
                {
                    var newPlot = CreateNewPlotModelOnRunFinished(runtimeGraph.AllPlots[index]);
                    if (newPlot != null)
                    {
                        GraphBaseModel.Plots.Add(newPlot);
                    }
                }
            }

            // Plots are paired by index up to the shorter list, so extra model plots keep their
            // edit-time values.
            int count = Math.Min(runtimeGraph.AllPlots.Count, GraphBaseModel.Plots.Count);
            for (int i = 0; i < count; i++)
            {
                var plot = Proxy.UnwrapTo<IPlot>(runtimeGraph.AllPlots[i]);

                var newPlot = GraphBaseModel.Plots[i];
                var labelValueToRestore = RunnableUIViewModelHelper.GetValueToRestoreToModelFromVisual(PlatformVisual.CastToVisual(plot), newPlot, UIComponentModel.LabelSymbol, plot.Label, newPlot.Label);
                // The runtime label replaces the model label only when the helper returns it, and
                // a null result clears the label.
                newPlot.Label = labelValueToRestore?.ToString();
                newPlot.Visibility = SMVisibilityConverter.FromVisibility(plot.Visibility);
                UpdatePlotModelOnRunFinished(newPlot, plot);
            }
        }

        /// <summary>
        /// Updates the given list of cursor models when the run finishes.
        /// </summary>
        /// <param name="runtimeGraph">The graph with the live cursors.</param>
        /// <param name="cursors">The cursors that need update.</param>
        private void UpdateCursorsOnRunFinished(ISupportChildren runtimeGraph, IList<CursorModel> cursors)
        {
            // The foreground is read before the cursor count is synced, so cursors added for
            // runtime cursors copy the first existing cursor. With no cursors, the metadata
            // default is used.
            SMSolidColorBrush cursorForeground = cursors.Count > 0 ?
                cursors[0].Foreground :
                CursorModel.ForegroundSymbol.DefaultMetadata.DefaultValue as SMSolidColorBrush;

            var liveCursors = runtimeGraph.Children.OfType<LVMultiPlotCursor>().ToList();

            // The user may have added some cursors at runtime, so we must bring the number of cursors in the model back in sync with the number of cursors which exist at runtime
            if (cursors.Count < liveCursors.Count)
            {
                for (int index = cursors.Count; index < liveCursors.Count; index++)
                {
                    var newCursor = CreateNewCursorModelOnRunFinished();
                    if (newCursor != null)
                    {
                        cursors.Add(newCursor);
                    }
                }
            }
            // The user may have deleted some cursors at runtime, so we must bring the number of cursors in the model back in sync with the number of cursors which exist at runtime
            else if (liveCursors.Count < cursors.Count)
            {
                // Surplus model cursors are removed from the end, keeping the remaining ones
                // paired with live cursors by index.
                for (int i = cursors.Count - 1; i >= liveCursors.Count; i--)
                {
                    cursors.RemoveAt(i);
                }
            }

            int count = Math.Min(liveCursors.Count, cursors.Count);
            for (int i = 0; i < count; i++)
            {
                var cursor = liveCursors[i];

                var editTimeCursor = cursors[i];
                UpdateCursorModelOnRunFinished(editTimeCursor, cursor, cursorForeground);
            }
        }

        /// <summary>
        /// Creates a new instance of a <see cref="T:NationalInstruments.Controls.SourceModel.CursorModel"/>.
        /// </summary>
        /// <returns>A newly created instance of the <see cref="T:NationalInstruments.Controls.SourceModel.CursorModel"/>.</returns>
        private CursorModel CreateNewCursorModelOnRunFinished()
        {
            var graph = GraphBaseModel;

            // Based on implementation, calling IChild.Host will return non-null always
            var result = CursorModel.Create(new ElementCreateInfo(graph.Host));
            // New cursors take both their content and label fonts from the graph.
            result.ContentFont = graph.Font;
            result.LabelFont = graph.Font;
            return result;
        }

        /// <summary>
        /// Updates a new cursor using data from the run time cursor.
        /// </summary>
        /// <remarks>
        /// The newly-created cursor's persist configuration should be explicit since this
        /// method is expected to fully initialize the cursor.
        /// </remarks>
        /// <param name="newCursor">The new cursor.</param>
        /// <param name="cursor">The runtime cursor.</param>
        /// <param name="cursorForeground">The brush used for cursor's foreground.</param>
        private void UpdateCursorModelOnRunFinished(CursorModel newCursor, LVMultiPlotCursor cursor, SMSolidColorBrush cursorForeground)
        {
            if (cursorForeground != null)
            {
                newCursor.Foreground = cursorForeground;
            }

            if (cursor.CrosshairBrush != null)
            {
                // A null crosshair brush on the runtime cursor keeps the model's existing
                // crosshair color.
                newCursor.CrosshairColor = SMBrush.FromBrush(cursor.CrosshairBrush) as SMSolidColorBrush;
            }

            // The target is filled only when the runtime cursor has a target brush.
            newCursor.Fill = cursor.TargetBrush != null;
            // A filled target takes the crosshair color. An unfilled one gets a transparent target
            // color.
            newCursor.TargetColor = newCursor.Fill ? newCursor.CrosshairColor : new SMSolidColorBrush(SMColors.Transparent);

            var labelValueToRestore = RunnableUIViewModelHelper.GetValueToRestoreToModelFromVisual(PlatformVisual.CastToVisual(cursor), newCursor, UIComponentModel.LabelSymbol, cursor.Label, newCursor.Label);
            newCursor.Label = labelValueToRestore as string;

            newCursor.SnapToData = cursor.SnapToData;
            newCursor.SnapToWatchedPlotsOnly = cursor.SnapToWatchedPlotsOnly;

            // The runtime value list is stored in the model as a string.
            newCursor.Value = CursorValueConverter.ListToString(cursor.Value);

            newCursor.Visibility = SMVisibilityConverter.FromVisibility(cursor.Visibility);
            newCursor.LabelVisibility = SMVisibilityConverter.FromVisibility(cursor.LabelVisibility);
            newCursor.ValueVisibility = SMVisibilityConverter.FromVisibility(cursor.ValueVisibility);

            newCursor.HorizontalCrosshairLength = cursor.HorizontalCrosshairLength;
            newCursor.VerticalCrosshairLength = cursor.VerticalCrosshairLength;

            newCursor.TargetShape = cursor.TargetShape;

            var graphModel = GraphBaseModel;
            var editTimePlots = new List<PlotBaseModel>();
            if (cursor.WatchedPlots != null)
            {
                foreach (var plot in cursor.WatchedPlots)
                {
                    // Watched runtime plots are mapped to model plots by their Index. An index at
                    // or beyond the model plot count makes ElementAt throw.
                    var index = plot.Index;
                    var plotModel = graphModel.Plots.ElementAt(index);
                    editTimePlots.Add(plotModel);
                }
            }
            newCursor.AllowablePlots = editTimePlots.ToArray();

            newCursor.HorizontalScale = this.FindMatchingAxisModel(cursor.Axis);
            newCursor.VerticalScale = this.FindMatchingAxisModel(cursor.VerticalScale);
        }

        private CartesianAxisModel FindMatchingAxisModel(IScale scale)
        {
            if (scale == null)
            {
                return null;
            }

            // Axes are matched by label equality and the first match wins, so two axes sharing a
            // label resolve to the first. No match yields null.
            var axisViewModel = Axes.FirstOrDefault(viewModel => ((Scale)viewModel.ProxiedElement).Label.Equals(scale.Label));
            return axisViewModel?.Model as CartesianAxisModel;
        }

        /// <summary>
        /// This property must be set without checking for IsModifiedExterrnally. In such case the runtime visuals
        /// are replaced with editime visuals in the Designer again and the adjuster plot may not get updated in such case.
        /// This is not ideal but this is not an unexpected scenario either. User triggered the autoscaling but left it without
        /// explicitly closing the menu.
        /// </summary>
        /// <param name="axisViewModel">The axis view model.</param>
        protected virtual void SetAxisAdjusterToNone(UIComponentViewModel axisViewModel)
        {
        }

        /// <summary>
        /// Sets the adjuster for model settings.
        /// </summary>
        protected virtual void SetAxisAdjusterToModelSetting(UIComponentViewModel axisViewModel)
        {
        }

        /// <summary>
        /// Adjusts an axis within a graph.
        /// </summary>
        /// <param name="axisViewModel">Contains information about the axis to adjust.</param>
        protected void AutoAdjustAxis(UIComponentViewModel axisViewModel)
        {
            _dispatchCalls++;
            _axesToRefresh.Add(axisViewModel);

            // Queue up run time axes refresh operations to be performed when we are sure that all the model and view and
            // all other bindings are completely loaded.
            PlatformDispatcher.Current.BeginInvoke(() => ProxiedElement != null && Model != null, AdjustAxes, "AutoAdjustAxis");
        }

        /// <summary>
        /// This counts queued AdjustAxes dispatches that have not run yet. _axesToRefresh holds the
        /// axes they cover.
        /// </summary>
        private int _dispatchCalls;
        private readonly IList<UIComponentViewModel> _axesToRefresh = new List<UIComponentViewModel>();

        private void TryAutoScale(GraphBase graph)
        {
            // Auto scale when it was requested, or when the graph comes from a run whose scales were not changed manually.
            if (_needsAutoScale || (LVRuntimeGraphManager.GetGraph(graph) != null && LVRuntimeGraphManager.GetHadManualScaleUpdate(graph) != true))
            {
                // ZoomToFit needs a measured graph and at least one axis. Otherwise the request
                // stays pending in _needsAutoScale, and the next Loaded or visibility change tries
                // again.
                if (graph.IsMeasureValid && Axes.Any())
                {
                    // SafeForEach queues one AutoAdjustAxis per axis. The dispatched AdjustAxes
                    // then handles them all together.
                    Axes.SafeForEach(AutoAdjustAxis);
                    _needsAutoScale = false;
                    // The run marker is cleared after scaling, so later loads of the same graph do
                    // not rescale again unless a new request is made.
                    LVRuntimeGraphManager.SetGraph(graph, null);
                }
                else
                {
                    _needsAutoScale = true;
                }
            }
        }

        /// <summary>
        /// Rescales axes upon user request.
        /// </summary>
        private void AdjustAxes()
        {
            // Each AutoAdjustAxis call queues its own dispatch and increments the counter. Only
            // the dispatch that brings the counter to zero does the work, covering every axis
            // queued so far. For example, three calls queue three dispatches: the first two return
            // at 2 and 1, and the third refreshes all three axes.
            _dispatchCalls--;

            if (_dispatchCalls != 0)
            {
                return;
            }

            try
            {
                foreach (var axisViewModel in _axesToRefresh)
                {
                    // The model's adjuster is applied to the queued axes only for the duration of
                    // this refresh. ZoomToFit below reads it through the runtime axis.
                    SetAxisAdjusterToModelSetting(axisViewModel);
                }

                // This stays true while the zooms below change axis ranges, so code reading
                // IsRunTimeUpdate can tell these changes apart from edits.
                IsRunTimeUpdate = true;
                var interactiveGraph = (IInteractiveGraph)GraphBaseElement;
                var horizontalAxes = interactiveGraph.AllScales.Where(s => s is CartesianScaleObserver && ((CartesianScaleObserver)s).ActualOrientation == Orientation.Horizontal).ToList();

                if (interactiveGraph != null)
                {
                    // Vertical axes are zoomed only when at least one horizontal Cartesian axis
                    // exists.
                    if (horizontalAxes.Any())
                    {
                        var verticalAxes = interactiveGraph.AllScales
                            .Where(s => s is CartesianScaleObserver && ((CartesianScaleObserver)s).ActualOrientation == Orientation.Vertical);
                        foreach (var horizontalAxis in horizontalAxes)
                        {
                            RangeAdjuster adjuster = ((ICartesianAxis)horizontalAxis.Value).Adjuster;
                            if (AllowAutoScaleOnRunFinished(adjuster))
                            {
                                interactiveGraph.ZoomToFit(horizontalAxis, adjuster);
                            }
                        }

                        foreach (var verticalAxis in verticalAxes)
                        {
                            RangeAdjuster adjuster = ((ICartesianAxis)verticalAxis.Value).Adjuster;
                            if (AllowAutoScaleOnRunFinished(adjuster))
                            {
                                interactiveGraph.ZoomToFit(verticalAxis, adjuster);
                            }
                        }
                    }

                    // Polar radius axes and intensity color scales have their own adjuster types
                    // and are handled separately from Cartesian axes.
                    if (GraphBaseElement is PolarGraph)
                    {
                        foreach (var radialAxis in interactiveGraph.AllScales.Where(s => s.Value is PolarRadiusAxis))
                        {
                            RangeAdjuster adjuster = ((PolarRadiusAxis)radialAxis.Value).Adjuster;
                            if (AllowAutoScaleOnRunFinished(adjuster))
                            {
                                interactiveGraph.ZoomToFit(radialAxis, adjuster);
                            }
                        }
                    }
                    else if (GraphBaseElement is IntensityGraph)
                    {
                        foreach (var colorScale in interactiveGraph.AllScales.Where(s => s.Value is ColorScaleBase))
                        {
                            RangeAdjuster adjuster = ((ColorScaleBase)colorScale.Value).Adjuster;
                            if (AllowAutoScaleOnRunFinished(adjuster))
                            {
                                interactiveGraph.ZoomToFit(colorScale, adjuster);
                            }
                        }
                    }
                }
            }
            finally
            {
                // The cleanup runs even if a zoom throws. The queue is emptied, every axis, not
                // just the queued ones, is set back to the None adjuster, and IsRunTimeUpdate is
                // cleared so later property changes are not treated as run-time updates.
                _axesToRefresh.Clear();
                foreach (var axisViewModel in Axes)
                {
                    SetAxisAdjusterToNone(axisViewModel);
                }

                IsRunTimeUpdate = false;
            }
        }

        /// <inheritdoc />
        public void ConnectLabelToOwnerViewModel(UIElement label)
        {
            if (GraphBaseElement != null)
            {
                GraphContextMenuManager.SetLabel(GraphBaseElement, label);
            }
        }

        #region IClusterable members

        /// <inheritdoc/>
        public bool IsClusterable => false;

        #endregion
    }
}
