/*
 * Binds the designer's polar graph model to a PolarGraph view and keeps the two in step.
 * AddComponentToGraph sorts component view models by type into the graph's angular axis, radius
 * axis, plots, children (cursors) or default plot renderers, and the first axis, plot or cursor
 * added becomes the model's selection if none is set. Removal, Rebind and Removed undo this
 * wiring, and Rebind and OnBoundViewChanged unhook the children-changing handler that
 * InitializeView attaches. That handler mirrors cursor changes made in the view back into the
 * model's Cursors inside a transaction. After a run, the active plot and cursor, the axis settings
 * and any new plots are copied from the runtime graph into the model.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using NationalInstruments.Core;
using NationalInstruments.Restricted;
using NationalInstruments.SourceModel;
using NationalInstruments.Design;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Converters;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Controls.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// This class wraps the PolarGraph class for use in the designer.
    /// </summary>
    public class PolarGraphViewModel : RenderableGraphViewModel, IGraphViewModelWithCursors, IGraphViewModelWithPlots
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="model">The model to pass to our Base Graph constructor.</param>
        public PolarGraphViewModel(Element model)
            : base(model)
        {
        }

        /// <inheritdoc/>
        public override ResizeDirections ResizeDirections => ResizeDirections.SideHandles;

        /// <inheritdoc/>
        public override AspectRatioBehavior AspectRatioBehavior => AspectRatioBehavior.MaintainAspectRatio;

        /// <inheritdoc/>
        public override SMSize ViewMinimumSize => SMSize.Union(new SMSize(100, 100), base.ViewMinimumSize);

        /// <inheritdoc/>
        protected override ResourceUri ForegroundUri
        {
            get
            {
                // Icon shown for this graph in the designer.
                return new ResourceUri(typeof(PolarGraphViewModel), @"Resources/FrontPanel/NeutralPolarGraph");
            }
        }

        /// <inheritdoc cref="IGraphViewModelWithCursors.Cursors"/>
        IEnumerable<CursorViewModel> IGraphViewModelWithCursors.Cursors => this.AllComponents.OfType<CursorViewModel>();

        /// <inheritdoc cref="IGraphViewModelWithPlots.Plots"/>
        IEnumerable<PlotBaseViewModel> IGraphViewModelWithPlots.Plots => this.AllComponents.OfType<PlotBaseViewModel>();

        /// <inheritdoc cref="ElementViewModel.Removed" />
        public override void Removed()
        {
            // After the base class runs, each plot and cursor model is registered with a null
            // designer item, and then the view's axes, plots and children are detached.
            base.Removed();

            ((IGraphViewModelWithPlots)this).Plots.SafeForEach(plot => this.EditControl.RegisterDesignerItem(null, plot.Model));
            ((IGraphViewModelWithCursors)this).Cursors.SafeForEach(cursor => this.EditControl.RegisterDesignerItem(null, cursor.Model));

            // The view may never have been created, so the detach steps run only when it exists.
            if (this.GraphElement != null)
            {
                this.GraphElement.AngularAxis = null;
                this.GraphElement.RadiusAxis = null;
                this.GraphElement.Plots.Clear();
                this.GraphElement.Children.Clear();
            }
        }

        /// <inheritdoc/>
        public override object CreateView()
        {
            return new PolarGraph();
        }

        /// <inheritdoc/>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            // Plot style gallery first, then the shared graph-part and plot-area commands; the
            // boolean flags select which of those shared commands appear.
            base.CreateCommandContent(context);

            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.PlotsGroupCommand))
                {
                    context.Add(GraphPlotCommands.DefaultPolarPlotStyleCommand, GalleryFactory.ForConfigurationPane);
                }

                GraphCommands.AddGraphPartCommandsContent(context, true, true, true, false);
                GraphCommands.AddPlotAreaBackgroundContent(context, true);
            }
        }

        /// <inheritdoc/>
        protected override void InitializeView(GraphBase graph)
        {
            // Subscribes the cursor-sync handler; OnBoundViewChanged and Rebind unsubscribe it.
            base.InitializeView(graph);
            ((PolarGraph)graph).Children.CollectionChanging += OnGraphChildrenCollectionChanging;
        }

        /// <inheritdoc/>
        protected override void OnBoundViewChanged(PlatformVisual oldView)
        {
            // TryGetView yields the old view as a PolarGraph or null, so the handler is detached
            // only from a previous polar graph view, before the base class rebinds.
            PolarGraph graph = TryGetView<PolarGraph>(oldView);
            if (graph != null)
            {
                graph.Children.CollectionChanging -= OnGraphChildrenCollectionChanging;
            }

            base.OnBoundViewChanged(oldView);
        }

        /// <summary>
        /// Cast of ProxiedElement; it can be null before the view exists, which several methods
        /// below check for.
        /// </summary>
        internal PolarGraph GraphElement => (PolarGraph)ProxiedElement;

        private PolarGraphModel GraphModel => (PolarGraphModel)Model;

        /// <inheritdoc/>
        protected override void AddComponentToGraph(IUIViewModel componentViewModel)
        {
            // Dispatch by runtime type; a component of any other type is ignored.
            if (componentViewModel is CursorViewModel)
            {
                this.AddCursor(componentViewModel as CursorViewModel);
            }
            else if (componentViewModel is PolarAngularAxisViewModel)
            {
                this.AddAngularAxis(componentViewModel as PolarAngularAxisViewModel);
            }
            else if (componentViewModel is PolarRadiusAxisViewModel)
            {
                this.AddRadiusAxis(componentViewModel as PolarRadiusAxisViewModel);
            }
            else if (componentViewModel is PolarPlotViewModel)
            {
                this.AddPlot(componentViewModel as PolarPlotViewModel);
            }
            else if (componentViewModel is PlotRendererViewModel)
            {
                this.AddRenderer(componentViewModel as PlotRendererViewModel);
            }
        }

        private void AddAngularAxis(PolarAngularAxisViewModel axisViewModel)
        {
            axisViewModel.EnsureViewCreated();
            // GraphParent tells which graph, if any, currently holds this axis element.
            var axisGraph = axisViewModel.PolarAngularAxisElement.GraphParent as IQueryableGraph;
            // Only an axis not already on this graph is attached. If another graph holds it, Entry
            // is reset and the view is ensured again before the assignment, instead of the element
            // still parented elsewhere being moved.
            if (axisGraph != GraphElement)
            {
                if (axisGraph != null)
                {
                    axisViewModel.Entry = null;
                    axisViewModel.EnsureViewCreated();
                }
                GraphElement.AngularAxis = axisViewModel.PolarAngularAxisElement;
            }

            // Both axis kinds compete for SelectedAxis, so whichever axis is added first becomes
            // the selection.
            if (this.GraphModel.SelectedAxis == null)
            {
                this.GraphModel.SelectedAxis = (PolarAngularAxisModel)axisViewModel.Model;
            }
        }

        private void AddRadiusAxis(PolarRadiusAxisViewModel axisViewModel)
        {
            axisViewModel.EnsureViewCreated();
            var axisGraph = axisViewModel.PolarRadiusAxisElement.GraphParent as IQueryableGraph;
            if (axisGraph != GraphElement)
            {
                if (axisGraph != null)
                {
                    axisViewModel.Entry = null;
                    axisViewModel.EnsureViewCreated();
                }
                // Same steps as AddAngularAxis, applied to the radius slot.
                GraphElement.RadiusAxis = axisViewModel.PolarRadiusAxisElement;
            }

            if (this.GraphModel.SelectedAxis == null)
            {
                this.GraphModel.SelectedAxis = (PolarRadiusAxisModel)axisViewModel.Model;
            }
        }

        private void AddPlot(PolarPlotViewModel plotViewModel)
        {
            // AddPlotCore receives a selector for the graph's Plots collection, where the plot
            // element is placed.
            this.AddPlotCore<PolarPlot, PolarGraph>(plotViewModel, graph => graph.Plots);

            // Only the first plot added becomes selected; later plots leave the selection as it
            // is.
            if (this.GraphModel.SelectedPlot == null)
            {
                this.GraphModel.SelectedPlot = (PolarPlotModel)plotViewModel.Model;
            }
        }

        private void AddCursor(CursorViewModel cursorViewModel)
        {
            cursorViewModel.EnsureViewCreated();
            LayeredGraph cursorGraph = cursorViewModel.CursorElement.GraphParent as LayeredGraph;

            // Skipped while IsViewUpdate is set, which happens when the children-changing handler
            // is copying a view-side change into the model; also skipped when the cursor is
            // already on this graph.
            if (!this.IsViewUpdate.IsSet && cursorGraph != this.GraphElement)
            {
                if (cursorGraph != null)
                {
                    // The element is removed from the other graph before being inserted here.
                    cursorGraph.Children.Remove(cursorViewModel.CursorElement);
                }

                // Inserting at the model's child index keeps the view's child order the same as
                // the model's.
                int index = GraphModelHelpers.GetChildModelIndex(this.GraphModel, cursorViewModel.CursorModel);
                string value = cursorViewModel.CursorModel.Value;
                this.GraphElement.Children.Insert(index, cursorViewModel.CursorElement);

                // A null Value means no stored position; otherwise the string is parsed and the
                // cursor is placed at that data position.
                if (value != null)
                {
                    CursorValue cursorValue = CursorValueConverter.CursorValueFromString(value);
                    cursorViewModel.CursorElement.SetDataPosition(cursorValue.List);
                }

                cursorViewModel.SetContentFontToView();
            }

            if (this.GraphModel.SelectedCursor == null)
            {
                this.GraphModel.SelectedCursor = cursorViewModel.CursorModel;
            }
        }

        private void AddRenderer(PlotRendererViewModel rendererViewModel)
        {
            PlotRendererViewModel viewModel = rendererViewModel;
            viewModel.EnsureViewCreated();
            // The renderer element's list is replaced with all of the model's renderers on every
            // add.
            viewModel.RendererElement.PlotRenderers.ReplaceAll(viewModel.RendererModel.GetRenderers());

            // Normally this shouldn't happen since the modelToViewMap will return the same renderer for the root renderer
            // But if the root renderer cannot be created for some reason, we will wind up creating a new one and need to insert it here.
            if (!this.GraphElement.DefaultPlotRenderers.Contains(viewModel.RendererElement))
            {
                // The model index decides where the renderer is inserted among the default
                // renderers.
                int index = GraphModelHelpers.GetChildModelIndex(this.GraphModel, rendererViewModel.RendererModel);
                this.GraphElement.DefaultPlotRenderers.Insert(index, viewModel.RendererElement);
            }
        }

        /// <inheritdoc/>
        protected override void RemoveComponentFromGraph(IUIViewModel componentViewModel)
        {
            // At most one of these casts succeeds; axis view models match none of them, so their
            // elements stay on the graph.
            var plotViewModel = componentViewModel as PolarPlotViewModel;
            var cursorViewModel = componentViewModel as CursorViewModel;
            var rendererViewModel = componentViewModel as PlotRendererViewModel;

            if (plotViewModel != null)
            {
                // The plot's element may not exist, so the graph's Plots are only touched when it
                // does.
                if (plotViewModel.PlotElement != null)
                {
                    this.GraphElement.Plots.Remove(plotViewModel.PlotElement);
                }
            }
            else if (cursorViewModel != null)
            {
                this.GraphElement.Children.Remove(cursorViewModel.CursorElement);
            }
            else if (rendererViewModel != null)
            {
                this.GraphElement.DefaultPlotRenderers.Remove(rendererViewModel.RendererElement);
            }
        }

        /// <inheritdoc/>
        protected override void Rebind(Element oldElement, Element newElement)
        {
            // The handler is unhooked first; otherwise the Children.Clear in ClearComponents would
            // reach OnGraphChildrenCollectionChanging and could be copied into the model's
            // cursors.
            if (this.GraphElement != null)
            {
                this.GraphElement.Children.CollectionChanging -= OnGraphChildrenCollectionChanging;
            }
            ClearComponents();

            base.Rebind(oldElement, newElement);
        }

        private void ClearComponents()
        {
            // HACK - This is needed due to the order that ElementViewModel.Rebind() calls things
            // It ends up calling InitializeView sometime after OnBoundViewChanged
            // For this class the InitializeView has the code to register for collection changed
            // This check will crash if the element is created then rebound immediately
            // For any legit scenario the GraphElement should be set.
            if (this.GraphElement != null)
            {
                this.GraphElement.AngularAxis = null;
                this.GraphElement.RadiusAxis = null;
                this.GraphElement.Plots.Clear();
                this.GraphElement.Children.Clear();
                // Unlike Removed, this also empties the default plot renderers.
                this.GraphElement.DefaultPlotRenderers.Clear();
            }
        }

        /// <inheritdoc/>
        public override void OnRunFinished(PlatformVisual runtimeVisual)
        {
            base.OnRunFinished(runtimeVisual);
            PolarGraphModel model = (PolarGraphModel)this.Model;

            // The active plot and cursor from the run are stored on the model through runtime
            // attached properties.
            model.ActivePlot = RuntimeAttachedProperties.GetActivePlot(runtimeVisual);
            model.ActiveCursor = RuntimeAttachedProperties.GetActiveCursor(runtimeVisual);
        }

        /// <inheritdoc/>
        protected override void UpdateAxesOnRunFinished(LayeredGraph runtimeGraph, bool needsAutoScale)
        {
            var runtimePolarGraph = (PolarGraph)runtimeGraph;
            PolarRadiusAxis runtimeRadiusAxis = runtimePolarGraph.RadiusAxis;
            var radiusAxis = this.GraphModel.RadiusAxis;
            PolarAngularAxis runtimeAngularAxis = runtimePolarGraph.AngularAxis;
            var angularAxis = this.GraphModel.AngularAxis;

            // The radius from the run is kept only when no autoscale is pending; the other axis
            // settings below are copied in every case.
            if (!needsAutoScale)
            {
                radiusAxis.Radius = runtimeRadiusAxis.Radius;
            }

            radiusAxis.EnsureMajorDivisions(null);
            angularAxis.ScaleKind = runtimeAngularAxis.ScaleKind;
            UpdateScaleLabel(angularAxis, runtimeAngularAxis);
            radiusAxis.Adjuster = runtimeRadiusAxis.Adjuster;
            UpdateScaleLabel(radiusAxis, runtimeRadiusAxis);
        }

        /// <inheritdoc/>
        protected override PlotBaseModel CreateNewPlotModelOnRunFinished(IPlotObserver runtimePlot)
        {
            // Each plot created after a run gets a unique name from the graph model before it is
            // returned.
            var model = PolarPlotModel.Create(ElementCreateInfo.ForNew);
            this.GraphModel.AssignPlotUniqueName(model);
            return model;
        }

        /// <inheritdoc/>
        protected override void SetAxisAdjusterToModelSetting(UIComponentViewModel axisViewModel)
        {
            // The Adjuster is set by reflection on PolarRadiusAxis; only radius axes are affected,
            // and a model of any other type fails the cast and leaves the view unchanged.
            var adjusterPropertyInfo = typeof(PolarRadiusAxis).GetProperty("Adjuster");
            var axisModel = axisViewModel.Model as PolarRadiusAxisModel;
            if (axisModel != null)
            {
                adjusterPropertyInfo.SetValue(axisViewModel.ProxiedElement, axisModel.Adjuster, null);
            }
        }

        /// <inheritdoc/>
        protected override void SetAxisAdjusterToNone(UIComponentViewModel axisViewModel)
        {
            var adjusterPropertyInfo = typeof(PolarRadiusAxis).GetProperty("Adjuster");
            if (axisViewModel.Model is PolarRadiusAxisModel)
            {
                // Same reflection path, forcing RangeAdjuster.None on radius axes only.
                adjusterPropertyInfo.SetValue(axisViewModel.ProxiedElement, RangeAdjuster.None, null);
            }
        }

        private void OnGraphChildrenCollectionChanging(object sender, NotifyCollectionChangingEventArgs e)
        {
            // Counts are taken before the change applies: 3 children with 1 removed and 2 added
            // gives 3 + 2 - 1 = 4.
            int removeCount = e.OldItems.Count;
            int newGraphChildrenCount = this.GraphElement.Children.Count + e.NewItems.Count - removeCount;

            IEnumerable<CursorModel> cursorModels = ((PolarGraphModel)Model).Cursors;
            // ToList takes a snapshot of the current cursor elements before the change, so the
            // later Contains checks compare against the state before the change; FindOrCreate may
            // create missing view models.
            IEnumerable<LVMultiPlotCursor> currentCursorViews = cursorModels.Select(c => this.EditControl.FindOrCreateViewModelForModel(this.ParentViewModel, c)).Select(vm => ((CursorViewModel)vm).CursorElement).ToList();

            // Nothing is queued when the model's cursor count already equals the coming child
            // count.
            if (this.GraphModel.Cursors.Count != newGraphChildrenCount)
            {
                // The sync runs in a callback after the view's collection has finished changing.
                e.AddChangeCompleteCallback(
                    () =>
                    {
                        // We also call TransactionManager.ShouldBeginTransaction() to determine whether a transaction is currently in progress.
                        if (this.GraphModel.TransactionManager.ShouldBeginTransaction() == BeginTransactionState.NoGroupDefined)
                        {
                            return;
                        }

                        // IsViewUpdate makes AddCursor skip reinserting elements already in the
                        // view, and ViewIsAddingComponent marks the model changes as coming from
                        // the view.
                        using (this.IsViewUpdate.SetFlag("OnGraphChildrenCollectionChanging", 329))
                        using (this.GraphModel.ViewIsAddingComponent.SetFlag("OnGraphChildrenCollectionChanging", 330))
                        using (IActiveTransaction transaction = this.GraphModel.TransactionManager.BeginTransaction("changing cursors", TransactionPurpose.UserOperation))
                        {
                            // Every RemoveAt uses the same StartingIndex because later items shift
                            // down after each removal: removing 2 from index 1 takes out the items
                            // first at 1 and 2.
                            for (int i = 0; i < removeCount; i++)
                            {
                                this.GraphModel.Cursors.RemoveAt(e.StartingIndex);
                            }

                            for (int newItemsCounter = 0; newItemsCounter < e.NewItems.Count; newItemsCounter++)
                            {
                                LVMultiPlotCursor newCursor = (LVMultiPlotCursor)e.NewItems[newItemsCounter];
                                // Only elements without an existing cursor in the snapshot get a
                                // new CursorModel.
                                if (!currentCursorViews.Contains(newCursor))
                                {
                                    CursorModel cursorModel = CursorModel.Create(ElementCreateInfo.ForNew);

                                    // The new model copies label, value, snapping and visibility
                                    // settings from the view's cursor.
                                    cursorModel.InitializeFromView(
                                        newCursor.Label as string,
                                        newCursor.Value,
                                        newCursor.SnapToData,
                                        newCursor.SnapToWatchedPlotsOnly,
                                        SMVisibilityConverter.FromVisibility(newCursor.Visibility),
                                        SMVisibilityConverter.FromVisibility(newCursor.LabelVisibility),
                                        this.GraphModel);

                                    // Cursors without their own font settings fall back to the
                                    // graph model's font.
                                    if (cursorModel.ContentFontSetting == null)
                                    {
                                        cursorModel.ContentFont = this.GraphModel.Font;
                                    }

                                    if (cursorModel.LabelFontSetting == null)
                                    {
                                        cursorModel.LabelFont = this.GraphModel.Font;
                                    }

                                    // This is true when we are adding the cursors to the model for the first time via a cut/paste.
                                    // Otherwise, the current cursors are zero, so all cursors go to the else clause.
                                    // Since we remove all of the current cursors, we need the added ones to replace the removed ones in the right order.
                                    int insertIndex = newItemsCounter + e.StartingIndex;
                                    // Clamped so Insert never passes the end: StartingIndex 3,
                                    // counter 1 and 2 model cursors gives insertIndex 4, clamped
                                    // to 2.
                                    this.GraphModel.Cursors.Insert(insertIndex <= this.GraphModel.Cursors.Count ? insertIndex : this.GraphModel.Cursors.Count, cursorModel);
                                }
                            }

                            // Commit ends the transaction that holds the removals and inserts made
                            // above.
                            transaction.Commit();
                        }
                    });
            }
        }
    }
}
