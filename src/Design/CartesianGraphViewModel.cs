/*
 * Keeps a Cartesian graph's source model and its design-time Graph control in step. Axes, plots,
 * cursors and default plot renderers are inserted into the Graph's collections at positions taken
 * from the model's child order, and removed by their view model type. Edits made in the view go
 * back into the model inside transactions: cursors added to or removed from the Graph's Children,
 * and axes added or deleted through the scale legend. After a run, the runtime axis settings, plot
 * scale assignments and active plot, cursor and scales are copied into the model. A left mouse
 * press on the plot area opens an interactive transaction, and the release closes it later through
 * the dispatcher. The Graph's desired plot area margin sets the view's minimum size.
 */
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Restricted;
using NationalInstruments.SourceModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NationalInstruments.Controls.Converters;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Internal;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Rendering;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties.ValueExpression;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.PanelCommon.Runtime;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel.Composition.Diff;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Maps CartesianGraphModel elements to this view model and hosts dynamic property expressions
    /// for it; the proxied view is always a new Graph built by CreateView.
    /// </summary>
    [ViewModelSourceModelMapping(typeof(CartesianGraphModel))]
    [ImplementsDynamicPropertyExpressionHost(typeof(CartesianGraphViewModel))]
    public class CartesianGraphViewModel : RenderableGraphViewModel, IGraphViewModelWithPlots, IGraphViewModelWithCursors, IGraphViewModelWithPlotAreaMargin
    {
        /// <summary>
        /// Null until the plot area margin listener first fires, after which it holds the desired
        /// margin plus 10 in each dimension; ViewMinimumSize uses the base size while it is null.
        /// </summary>
        private SMSize? _minimumSize;
        /// <summary>
        /// Created in InitializeView for Graph.DesiredPlotAreaMarginProperty; OnBoundViewChanged
        /// detaches its Changed handler when the view is replaced.
        /// </summary>
        private DependencyPropertyListener _plotAreaMarginListener;

        /// <summary>
        /// Initializes new instance of a <see cref="CartesianGraphViewModel"/> class.
        /// </summary>
        /// <param name="model">Source model for this view model.</param>
        public CartesianGraphViewModel(NationalInstruments.SourceModel.Element model)
            : base(model)
        {
        }

        /// <summary>
        /// Gets the <see cref="Graph"/> instance associated with this view model.
        /// </summary>
        public Graph GraphElement
        {
            // The as cast yields null when there is no Graph view yet; ClearComponents, Rebind,
            // the margin handler and the margin properties check for that, while most other
            // members dereference it directly.
            get { return this.ProxiedElement as Graph; }
        }

        /// <summary>
        /// Gets the <see cref="CartesianGraphModel"/> instance associated with this view model.
        /// </summary>
        public CartesianGraphModel GraphModel
        {
            // Null if the model is not a CartesianGraphModel; HandleChangeAxesFromView is the only
            // member that checks for that case.
            get { return this.Model as CartesianGraphModel; }
        }

        /// <summary>
        /// Gets a collection of plots.
        /// </summary>
        IEnumerable<PlotBaseViewModel> IGraphViewModelWithPlots.Plots
        {
            // Filters AllComponents again on each enumeration, so the result reflects the
            // components present when it is read; Removed uses it to unhook plots.
            get { return this.AllComponents.OfType<PlotBaseViewModel>(); }
        }

        /// <summary>
        /// Gets a collection of cursors.
        /// </summary>
        IEnumerable<CursorViewModel> IGraphViewModelWithCursors.Cursors
        {
            // Also evaluated on each enumeration; Removed uses it to unhook every cursor view
            // model.
            get { return this.AllComponents.OfType<CursorViewModel>(); }
        }

        /// <summary>
        /// Resource path used for the graph's neutral foreground.
        /// </summary>
        protected override ResourceUri ForegroundUri
        {
            get { return new ResourceUri(typeof(CartesianGraphViewModel), "Resources/FrontPanel/NeutralGraph"); }
        }

        /// <summary>
        /// Ors the result into handled, so a flag that is already true stays true whatever this
        /// call returns.
        /// </summary>
        private void SetPlatformSpecificProperty(PropertySymbol identifier, object value, ref bool handled)
        {
            handled |= this.SetPlatformSpecificProperty(identifier, value);
        }

        /// <summary>
        /// Undoes AddComponentToGraph, choosing the Graph collection by the view model's concrete
        /// type; a component that matches none of the four types is ignored.
        /// </summary>
        protected override void RemoveComponentFromGraph(IUIViewModel componentViewModel)
        {
            var axisViewModel = componentViewModel as CartesianAxisViewModel;
            var plotViewModel = componentViewModel as CartesianPlotViewModel;
            var cursorViewModel = componentViewModel as CursorViewModel;
            var rendererViewModel = componentViewModel as PlotRendererViewModel;
            if (axisViewModel != null)
            {
                GraphElement.Axes.Remove(axisViewModel.AxisElement);
            }
            else if (plotViewModel != null)
            {
                // A plot view model with no element was never inserted, so it has nothing to
                // remove.
                if (plotViewModel.PlotElement != null)
                {
                    GraphElement.Plots.Remove(plotViewModel.PlotElement);
                    // The scales are cleared only after the plot leaves Plots, so the detached
                    // plot keeps no references to this graph's axes, and the view model is then
                    // told that the plot is gone.
                    plotViewModel.PlotElement.HorizontalScale = null;
                    plotViewModel.PlotElement.VerticalScale = null;
                    plotViewModel.NotifyPlotRemoved();
                }
            }
            else if (cursorViewModel != null)
            {
                this.GraphElement.Children.Remove(cursorViewModel.CursorElement);
            }
            else if (rendererViewModel != null)
            {
                GraphElement.DefaultPlotRenderers.Remove(rendererViewModel.RendererElement);
            }
        }

        /// <summary>
        /// Empties all four component collections of the current Graph. Rebind calls it before
        /// rebinding so that elements of the old model do not stay in the view; with no Graph it
        /// does nothing.
        /// </summary>
        private void ClearComponents()
        {
            if (this.GraphElement != null)
            {
                this.GraphElement.Axes.Clear();
                this.GraphElement.Plots.Clear();
                this.GraphElement.Children.Clear();
                this.GraphElement.DefaultPlotRenderers.Clear();
            }
        }

        /// <summary>
        /// Dispatches on type in the order cursor, axis, plot, renderer; any other component is not
        /// added to the Graph.
        /// </summary>
        protected override void AddComponentToGraph(IUIViewModel componentViewModel)
        {
            var cursorViewModel = componentViewModel as CursorViewModel;
            if (cursorViewModel != null)
            {
                this.AddCursor(cursorViewModel);
            }
            else if (componentViewModel is CartesianAxisViewModel)
            {
                this.AddAxis(componentViewModel as CartesianAxisViewModel);
            }
            else if (componentViewModel is CartesianPlotViewModel)
            {
                this.AddPlot(componentViewModel as CartesianPlotViewModel);
            }
            else if (componentViewModel is PlotRendererViewModel)
            {
                this.AddRenderer(componentViewModel as PlotRendererViewModel);
            }
        }

        /// <summary>
        /// Makes sure the axis has an element, then puts it into this Graph's Axes at the model's
        /// child index and selects it when no axis is selected yet.
        /// </summary>
        private void AddAxis(CartesianAxisViewModel axisViewModel)
        {
            axisViewModel.EnsureViewCreated();

            // Calculate the index where the axis should live, based on the order of the model
            int index = GraphModel.GetChildModelIndex(axisViewModel.AxisModel);

            // The axis model's NI value type is turned into a runtime type so that
            // AxisViewHelper.CreateHelper is built for the element's value type; a rebuilt element
            // below reuses the same type.
            var axisValueType = PFTypes.NITypeToRuntimeType(axisViewModel.AxisModel.ValueType);
            AxisViewHelper axisViewHelper = AxisViewHelper.CreateHelper(axisValueType, axisViewModel.AxisElement);

            // Detect if the runtime graph parent of the axis is from an old view creation, recreate the axis if necessary.
            // This case happens when 1. the graph is removed from the BD and 2. the declaración of the graph is restored with undo/redo.
            // There is no other case when the axis can belong to another graph, the GraphParent chaining ensures that..
            if (axisViewHelper.GraphParent != null && axisViewHelper.GraphParent != this.GraphElement)
            {
                // Clearing Entry and creating the view again yields a new axis element, and the
                // helper is rebuilt so that GraphParent below refers to that element.
                axisViewModel.Entry = null;
                axisViewModel.EnsureViewCreated();
                axisViewHelper = AxisViewHelper.CreateHelper(axisValueType, axisViewModel.AxisElement);
            }

            // Null for an axis element that has not been placed in any graph yet.
            var oldGraph = axisViewHelper.GraphParent as Graph;

            // Inserts only when the element is not already in this Graph's Axes, so repeated calls
            // do not add it twice; removing it from its old graph first keeps it in a single Axes
            // collection.
            if (oldGraph != this.GraphElement || !GraphElement.Axes.Contains(axisViewModel.AxisElement))
            {
                // Remove axis from its graph, in case it has been previously added.
                oldGraph?.Axes.Remove(axisViewModel.AxisElement);
                GraphElement.Axes.Insert(index, axisViewModel.AxisElement);
            }

            // The first axis added while no axis is selected becomes the selected axis.
            if (GraphModel.SelectedAxis == null)
            {
                GraphModel.SelectedAxis = axisViewModel.Model as CartesianAxisModel;
            }
        }

        /// <summary>
        /// Example: a desired margin of 30, 10, 5 and 25 (left, right, top, bottom) gives a minimum
        /// size of 50 by 40.
        /// </summary>
        public override SMSize ViewMinimumSize => this._minimumSize ?? base.ViewMinimumSize;

        /// <summary>
        /// AddPlotCore does the insertion for Plot elements in a Graph's Plots collection; the
        /// first plot added while none is selected becomes the selected plot.
        /// </summary>
        private void AddPlot(CartesianPlotViewModel plotViewModel)
        {
            this.AddPlotCore<Plot, Graph>(plotViewModel, graph => graph.Plots);

            if (GraphModel.SelectedPlot == null)
            {
                GraphModel.SelectedPlot = plotViewModel.PlotModel;
            }
        }

        /// <summary>
        /// The BeginInit and EndInit calls bracket every change to the cursor element. When
        /// IsViewUpdate is set, the change came from the Graph's own Children (see
        /// OnGraphChildrenCollectionChanging), so the element is not re-inserted; a cursor already
        /// in this Graph is also left in place.
        /// </summary>
        private void AddCursor(CursorViewModel cursorViewModel)
        {
            cursorViewModel.EnsureViewCreated();
            cursorViewModel.BeginInit();
            var graph = cursorViewModel.CursorElement.GraphParent as Graph;
            if (!this.IsViewUpdate.IsSet && graph != this.GraphElement)
            {
                graph?.Children.Remove(cursorViewModel.CursorElement);
                var cursorModel = cursorViewModel.CursorModel;
                int index = this.GraphModel.GetChildModelIndex(cursorModel);
                // The model's stored value string is read first and applied after the insertion; a
                // null string leaves the element's data position unchanged.
                var stringValue = cursorModel.Value;
                this.GraphElement.Children.Insert(index, cursorViewModel.CursorElement);
                if (stringValue != null)
                {
                    // The string is parsed by CursorValueConverter, and the parsed List becomes
                    // the cursor's data position on the graph.
                    var cursorValue = CursorValueConverter.CursorValueFromString(stringValue);
                    cursorViewModel.CursorElement.SetDataPosition(cursorValue.List);
                }
                // Applies the content font to the view only for a cursor element that was just
                // inserted.
                cursorViewModel.SetContentFontToView();
            }
            if (this.GraphModel.SelectedCursor == null)
            {
                this.GraphModel.SelectedCursor = cursorViewModel.CursorModel;
            }
            cursorViewModel.EndInit();
        }

        /// <summary>
        /// The model's renderers are copied into the element before it is inserted, so it joins
        /// DefaultPlotRenderers already filled.
        /// </summary>
        private void AddRenderer(PlotRendererViewModel rendererViewModel)
        {
            var viewModel = rendererViewModel;
            viewModel.EnsureViewCreated();
            viewModel.RendererElement.PlotRenderers.ReplaceAll(viewModel.RendererModel.GetRenderers());
            int index = this.IndexOfPlotRenderer(rendererViewModel);
            GraphElement.DefaultPlotRenderers.Insert(index, viewModel.RendererElement);
        }

        /// <summary>
        /// Finds the insertion index by taking the renderer models in model order, keeping only
        /// those whose view model is already in DefaultPlotRenderers or is the one being added, and
        /// locating the child among them. Example: models R0, R1, R2, with R0 and R2 in the view,
        /// and R1 being added: the filtered list is R0, R1, R2, so R1 goes in at index 1. A child
        /// that is not found gives -1, which Math.Max turns into 0. FindOrCreateChildViewModel may
        /// create view models while this runs.
        /// </summary>
        private int IndexOfPlotRenderer(PlotRendererViewModel child)
        {
            IEnumerable<PlotRendererModel> viewModels = Model.Components.OfType<PlotRendererModel>().Where(c =>
            {
                var viewmodel = this.FindOrCreateChildViewModel(c) as PlotRendererViewModel;
                return viewmodel != null && (GraphElement.DefaultPlotRenderers.Contains(viewmodel.ProxiedElement) || viewmodel == child);
            });

            return Math.Max(0, ListHelper.IndexOf(viewModels, child.Element));
        }

        /// <summary>
        /// GraphElement depends on this returned object being a Graph.
        /// </summary>
        public override object CreateView()
        {
            return new Graph();
        }

        /// <summary>
        /// RenderMode is written directly to the Graph; other names go to
        /// SetPlatformSpecificProperty and reach the base class only when that does not handle
        /// them.
        /// </summary>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            if (identifier.Name == "RenderMode")
            {
                this.GraphElement.RenderMode = (RenderMode)value;
            }
            else
            {
                bool handled = false;
                this.SetPlatformSpecificProperty(identifier, value, ref handled);
                if (!handled)
                {
                    base.SetProperty(identifier, value);
                }
            }
        }

        /// <summary>
        /// After the base removal, every axis, plot and cursor view model is unhooked from the
        /// designer, in that order.
        /// </summary>
        public override void Removed()
        {
            base.Removed();

            foreach (var viewModel in this.Axes)
            {
                this.UnhookComponentFromDesigner(viewModel);
            }

            foreach (var viewModel in ((IGraphViewModelWithPlots)this).Plots)
            {
                this.UnhookComponentFromDesigner(viewModel);
            }

            foreach (var viewModel in ((IGraphViewModelWithCursors)this).Cursors)
            {
                this.UnhookComponentFromDesigner(viewModel);
            }
        }

        /// <summary>
        /// The Children handler is detached before ClearComponents. Otherwise the Children.Clear
        /// could reach OnGraphChildrenCollectionChanging and be copied into the model's cursor
        /// list.
        /// </summary>
        protected override void Rebind(NationalInstruments.SourceModel.Element oldElement, NationalInstruments.SourceModel.Element newElement)
        {
            if (this.GraphElement != null)
            {
                this.GraphElement.Children.CollectionChanging -= this.OnGraphChildrenCollectionChanging;
            }
            this.ClearComponents();
            base.Rebind(oldElement, newElement);
        }

        /// <summary>
        /// Copies cursor changes made in the Graph's Children into GraphModel.Cursors. It works out
        /// the cursor count after the change; when the model already has that many cursors, the
        /// change came from the model and nothing is done. Example: the Graph and the model both
        /// have 2 cursors and the view inserts one, so the count after is 3 against a model count
        /// of 2, and the callback is scheduled.
        /// </summary>
        private void OnGraphChildrenCollectionChanging(object sender, NotifyCollectionChangingEventArgs e)
        {
            int removedCursorCount = e.OldItems.OfType<LVMultiPlotCursor>().Count();
            int currentCursorsCount = GraphElement.Children.OfType<LVMultiPlotCursor>().Count();
            List<LVMultiPlotCursor> newCursors = e.NewItems.OfType<LVMultiPlotCursor>().ToList();
            int cursorCountAfterChange = currentCursorsCount + (newCursors.Count() - removedCursorCount);
            IEnumerable<CursorModel> cursorModels = GraphModel.Cursors;
            // This is enumerated lazily, so each Contains check in the callback maps the model's
            // cursors at that moment to their elements; new cursors that already have a model are
            // skipped.
            IEnumerable<LVMultiPlotCursor> currentCursorViews = cursorModels.Select(c => ((CursorViewModel)this.EditControl.FindOrCreateViewModelForModel(this.ParentViewModel, c)).CursorElement);

            if (GraphModel.Cursors.Count != cursorCountAfterChange)
            {
                // The callback runs after the collection has changed, so the Children read below
                // already include the change.
                e.AddChangeCompleteCallback(() =>
                {
                    // When the transaction is declined, the view change is not copied into the
                    // model.
                    if (Model.TransactionManager.ShouldBeginTransaction() == BeginTransactionState.DeclineTransaction)
                    {
                        return;
                    }
                    // IsViewUpdate makes AddCursor skip re-inserting elements that are already in
                    // Children while the model cursors change below.
                    using (IsViewUpdate.SetFlag())
                    using (GraphModel.ViewIsAddingComponent.SetFlag())
                    using (var txn = Model.TransactionManager.BeginTransaction("changing cursors"))
                    {
                        // StartingIndex counts all children, but the model holds only cursors, so
                        // each non-cursor child at or before that position lowers the index by
                        // one. Example: the children are A, C0, B, C1, where A and B are not
                        // cursors, and StartingIndex is 3. A and B lower it to 1, which is C1's
                        // position among the cursors.
                        int index = e.StartingIndex;
                        // we could be mutliplexing cursors so we need to ignore them.
                        for (int i = 0; index > 0 && i <= Math.Min(GraphElement.Children.Count - 1, e.StartingIndex); i++)
                        {
                            if (!(GraphElement.Children[i] is CursorBase))
                            {
                                index--;
                            }
                        }

                        // Each RemoveAt moves the later cursors down, so removing repeatedly at
                        // the same index drops a contiguous run of removedCursorCount cursors.
                        for (int i = 0; i < removedCursorCount; i++)
                        {
                            this.GraphModel.Cursors.RemoveAt(index);
                        }

                        // Cursors that are new to the model are inserted at index plus their
                        // offset in NewItems, which keeps their order from the view.
                        for (var iter = 0; iter < newCursors.Count; iter++)
                        {
                            var newCursor = newCursors[iter];
                            if (!currentCursorViews.Contains(newCursor))
                            {
                                var cursorModel = CursorModel.Create(ElementCreateInfo.ForNew);
                                cursorModel.InitializeFromView(
                                    newCursor.Label as string,
                                    newCursor.Value,
                                    newCursor.SnapToData,
                                    newCursor.SnapToWatchedPlotsOnly,
                                    SMVisibilityConverter.FromVisibility(newCursor.Visibility),
                                    SMVisibilityConverter.FromVisibility(newCursor.LabelVisibility),
                                    this.GraphModel);
                                // A cursor created in the view with no font setting takes the
                                // graph's font for both its content and its label.
                                if (cursorModel.ContentFontSetting == null)
                                {
                                    cursorModel.ContentFont = GraphModel.Font;
                                }
                                if (cursorModel.LabelFontSetting == null)
                                {
                                    cursorModel.LabelFont = GraphModel.Font;
                                }
                                this.GraphModel.Cursors.Insert(iter + index, cursorModel);
                            }
                        }
                        // All the model changes above land in a single transaction named "changing
                        // cursors".
                        txn.Commit();
                    }
                });
            }
        }

        /// <summary>
        /// Subscribes to the new Graph's Children changes, margin changes and plot area mouse
        /// events, and registers the scale legend callbacks; OnBoundViewChanged removes the event
        /// subscriptions when the view is replaced.
        /// </summary>
        protected override void InitializeView(GraphBase graph)
        {
            base.InitializeView(graph);
            ((Graph)graph).Children.CollectionChanging += this.OnGraphChildrenCollectionChanging;
            this._plotAreaMarginListener = new DependencyPropertyListener(graph, Graph.DesiredPlotAreaMarginProperty);
            this._plotAreaMarginListener.Changed += this.PlotAreaMarginListenerOnChanged;
            ((Graph)graph).PlotAreaMouseLeftButtonDown += this.GraphOnPlotAreaMouseLeftButtonDown;
            ((Graph)graph).PlotAreaMouseLeftButtonUp += this.GraphOnPlotAreaMouseLeftButtonUp;

            // Adding or deleting an axis in the scale legend goes through
            // HandleChangeAxesFromView, and deletion is allowed only when CanDeleteAxis returns
            // true.
            ScaleLegendCommandHost.SetChangeCartesianAxesHandler(graph, HandleChangeAxesFromView);
            ScaleLegendCommandHost.SetCanDeleteCartesianAxesHandler(graph, CanDeleteAxis);
            ScaleLegendCommandHost.SetCanChangeCartesianAxesLocations(graph, true);
            ScaleLegendCommandHost.SetCanShowContextMenu(graph, () => PanelContextMenuHelper.CanShowContextMenu(this));
        }

        /// <summary>
        /// Detaches the handlers from the previous Graph before the base switches views, so a
        /// replaced Graph no longer updates this view model.
        /// </summary>
        protected override void OnBoundViewChanged(PlatformVisual oldView)
        {
            var oldCartesianGraph = TryGetView<Graph>(oldView);
            if (oldCartesianGraph != null)
            {
                oldCartesianGraph.Children.CollectionChanging -= OnGraphChildrenCollectionChanging;
                oldCartesianGraph.PlotAreaMouseLeftButtonDown -= this.GraphOnPlotAreaMouseLeftButtonDown;
                oldCartesianGraph.PlotAreaMouseLeftButtonUp -= this.GraphOnPlotAreaMouseLeftButtonUp;
                this._plotAreaMarginListener.Changed -= this.PlotAreaMarginListenerOnChanged;
            }
            base.OnBoundViewChanged(oldView);
        }

        /// <inheritdoc />
        public override void OnRunFinished(PlatformVisual runtimeVisual)
        {
            // After the base handling, the active plot, cursor and X and Y scales are read from
            // the runtime visual's attached properties and stored on the model.
            base.OnRunFinished(runtimeVisual);

            var model = (CartesianGraphModel)this.Model;

            // Do mode settings of the cartesian graph control.
            model.ActivePlot = RuntimeAttachedProperties.GetActivePlot(runtimeVisual);
            model.ActiveCursor = RuntimeAttachedProperties.GetActiveCursor(runtimeVisual);
            model.ActiveXScale = RuntimeAttachedProperties.GetActiveXScale(runtimeVisual);
            model.ActiveYScale = RuntimeAttachedProperties.GetActiveYScale(runtimeVisual);
        }

        /// <summary>
        /// Runtime axis j is written into GraphModel.Axes[j], so the two lists are matched only by
        /// position, and each runtime axis is cast to AxisDouble. Range, visibilities, scale kind,
        /// adjuster, inversion, the mapping-change flag and the scale label are copied.
        /// </summary>
        protected override void UpdateAxesOnRunFinished(LayeredGraph runtimeGraph, bool needsAutoScale)
        {
            for (var j = 0; j < ((Graph)runtimeGraph).Axes.Count; j++)
            {
                var runtimeAxis = (AxisDouble)((Graph)runtimeGraph).Axes[j];
                var model = GraphModel.Axes[j];
                model.Range = runtimeAxis.Range;
                model.LabelVisibility = SMVisibilityConverter.FromVisibility(runtimeAxis.LabelVisibility);
                model.Visibility = SMVisibilityConverter.FromVisibility(runtimeAxis.Visibility);
                model.ScaleKind = runtimeAxis.ScaleKind;
                model.Adjuster = runtimeAxis.Adjuster;
                model.IsInverted = runtimeAxis.IsInverted;
                model.DisableMappingChanges = ScaleLegendCommandHost.GetDisableMappingChanges(runtimeAxis);

                this.UpdateScaleLabel(model, runtimeAxis);
            }
        }

        /// <summary>
        /// Each plot scale is mapped to a model axis by its index in the runtime graph's Axes; a
        /// scale that is not in that list (-1) leaves the model's assignment as it was. Example: a
        /// vertical scale at runtime Axes[2] becomes GraphModel.Axes[2].
        /// </summary>
        protected override void UpdatePlotModelOnRunFinished(PlotBaseModel plotBaseModel, IPlot runtimePlot)
        {
            base.UpdatePlotModelOnRunFinished(plotBaseModel, runtimePlot);
            var plot = (Plot)runtimePlot;
            var cartesianPlotModel = (CartesianPlotModel)plotBaseModel;
            int horizontalScaleIndex = ((Graph)plot.GraphParent).Axes.IndexOf(plot.HorizontalScale);
            if (horizontalScaleIndex != -1)
            {
                cartesianPlotModel.HorizontalScale = this.GraphModel.Axes[horizontalScaleIndex];
            }

            int verticalScaleIndex = ((Graph)plot.GraphParent).Axes.IndexOf(plot.VerticalScale);
            if (verticalScaleIndex != -1)
            {
                cartesianPlotModel.VerticalScale = this.GraphModel.Axes[verticalScaleIndex];
            }
        }

        /// <summary>
        /// Forwards to the virtual hook so that subclasses can change what a mouse release does.
        /// </summary>
        private void GraphOnPlotAreaMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.OnPlotAreaMouseLeftButtonUp();
        }

        /// <summary>
        /// Called when the mouse left button up event is called on the graph.
        /// </summary>
        protected virtual void OnPlotAreaMouseLeftButtonUp()
        {
            // Use BeginInvoke to ensure that all control operations are done before we end transaction.
            PlatformDispatcher.Current.BeginInvoke(() => this.ProxiedElement != null && Model != null, this.EndInteractionTransaction);
            // Once the interaction is over, every axis element gets the None adjuster, which
            // undoes the adjusters that the mouse press set on axes perpendicular to the pan
            // direction.
            foreach (ScaleBaseViewModel axisViewModel in this.Axes)
            {
                ((CartesianAxisViewModel)axisViewModel).AxisElement.Adjuster = RangeAdjuster.None;
            }
        }

        /// <summary>
        /// The transaction is ended only when this view model owns it, so a release without a
        /// matching press, or a transaction owned by another object, is left open.
        /// </summary>
        private void EndInteractionTransaction()
        {
            if (ReferenceEquals(TransactionManager.InteractiveTransactionOwner, this))
            {
                TransactionManager.EndInteractiveTransaction(this);
            }
        }

        /// <summary>
        /// Forwards to the virtual hook so that subclasses can change what a mouse press does.
        /// </summary>
        private void GraphOnPlotAreaMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.OnPlotAreaMouseLeftButtonDown();
        }

        /// <summary>
        /// Called when the mouse left button down event is called on the graph.
        /// </summary>
        protected virtual void OnPlotAreaMouseLeftButtonDown()
        {
            // Opens the interactive transaction, owned by this view model, that
            // EndInteractionTransaction closes after the mouse is released.
            this.TransactionManager.BeginInteractiveTransaction("graph interaction", this);
            foreach (var axisViewModel in this.Axes.Cast<CartesianAxisViewModel>())
            {
                var axisElement = axisViewModel.AxisElement;
                // if the interaction direction is horizontal or vertical, the axis not meant to be moved in this direction
                // should be frozen.
                if ((GraphElement.DefaultInteraction == GraphInteraction.PanHorizontal && axisElement.Orientation == Orientation.Vertical) ||
                        (GraphElement.DefaultInteraction == GraphInteraction.PanVertical && axisElement.Orientation == Orientation.Horizontal))
                {
                    axisElement.Adjuster = axisViewModel.AxisModel.Adjuster;
                }
            }
        }

        /// <summary>
        /// Builds a model for a plot that appeared only at runtime, with a unique name and the
        /// first horizontal and the first vertical model axis; a scale is null when no axis of that
        /// orientation exists.
        /// </summary>
        protected override PlotBaseModel CreateNewPlotModelOnRunFinished(IPlotObserver runtimePlot)
        {
            var plotModel = CartesianPlotModel.Create(ElementCreateInfo.ForNew);
            GraphModel.AssignPlotUniqueName(plotModel);
            plotModel.HorizontalScale = GraphModel.Axes.FirstOrDefault(axis => axis.Orientation == SMOrientation.Horizontal);
            plotModel.VerticalScale = GraphModel.Axes.FirstOrDefault(axis => axis.Orientation == SMOrientation.Vertical);
            return plotModel;
        }

        /// <summary>
        /// Adds 10 to the horizontal and vertical margin sums to get the minimum size, for example
        /// 20 + 20 + 10 = 50 in width; with no Graph, the last value is kept.
        /// </summary>
        private void PlotAreaMarginListenerOnChanged(object sender, DependencyPropertyListenerChangedEventArgs dependencyPropertyListenerChangedEventArgs)
        {
            if (this.GraphElement != null)
            {
                var margin = this.GraphElement.DesiredPlotAreaMargin;
                this._minimumSize = new SMSize((float)margin.Left + (float)margin.Right + 10, (float)margin.Top + (float)margin.Bottom + 10);
            }
        }

        /// <summary>
        /// Returns true only for PreferIndexData and PlotAreaMargin, which tells SetProperty not to
        /// pass those names to the base class.
        /// </summary>
        private bool SetPlatformSpecificProperty(PropertySymbol identifier, object value)
        {
            switch (identifier.Name)
            {
                // The opposite value goes to the timestamp formatters of horizontal range scales,
                // for example PreferIndexData true gives UseTimeStamp false. Frozen formatters are
                // skipped because they cannot be changed.
                case "PreferIndexData":
                    bool preferIndexDataValue = (bool)value;
                    this.GraphElement.PreferIndexData = preferIndexDataValue;
                    // Create time stamps that match the dateTime from the datetime waveform (true when not prefer index data)
                    bool useTimeStamp = !preferIndexDataValue;
                    this.GraphElement.Axes
                    .Where(axis => axis.Orientation == Orientation.Horizontal)
                    .OfType<RangeScale>()
                    .Select(axis => ((ScaleLabeledDivisions)axis.MajorDivisions).LabelPresenter)
                    .OfType<LVTimeStampFormatter>()
                    .Where(formatter => !formatter.IsFrozen)
                    .SafeForEach(formatter => formatter.UseTimeStamp = useTimeStamp);
                    break;

                case "PlotAreaMargin":
                    // The value arrives as an SMThickness and is converted to a WPF Thickness for
                    // the Graph.
                    this.GraphElement.PlotAreaMargin = (Thickness)(SMThickness)value;
                    break;
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Factory for axes added from the scale legend; subclasses can override it to supply
        /// another axis model.
        /// </summary>
        protected virtual CartesianAxisModel CreateAxis()
        {
            return CartesianAxisModel.Create(ElementCreateInfo.ForNew);
        }

        /// <summary>
        /// Gives the axis the graph's font for content and label when the axis has no font setting
        /// of its own; it is called after the axis has been added to the model.
        /// </summary>
        protected virtual void InitializeAxis(CartesianAxisModel axisModel)
        {
            if (axisModel.ContentFontSetting == null)
            {
                axisModel.ContentFont = GraphModel.Font;
            }
            if (axisModel.LabelFontSetting == null)
            {
                axisModel.LabelFont = GraphModel.Font;
            }
        }

        /// <summary>
        /// Adds the configuration pane groups; the use-timestamp checkbox appears only when the
        /// graph is bound to waveform data and the subclass supports ignoring timestamps.
        /// </summary>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);
            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.PlotsGroupCommand))
                {
                    context.Add(GraphPlotCommands.DefaultCartesianPlotStyleCommand, GalleryFactory.ForConfigurationPane);
                }
                if (this.IsConnectedToWaveform() && this.SupportsIgnoreTimestamp)
                {
                    using (context.AddGroup(ConfigurationPaneCommands.BehaviorGroupCommand))
                    {
                        context.Add(GraphCommands.UseTimeStampCommand, CheckBoxFactory.ForConfigurationPane);
                    }
                }
                GraphCommands.AddGraphPartCommandsContent(context, true, true, true, true);
                GraphCommands.AddPlotAreaMarginContent(context);
                GraphCommands.AddPlotAreaBackgroundContent(context, false);
                GraphCommands.AddPlotAreaBorderContent(context);
            }
        }

        /// <summary>
        /// True when the default bound data item is an analog waveform or an array of them; a graph
        /// with no such item returns false.
        /// </summary>
        private bool IsConnectedToWaveform()
        {
            var defaultPropertyDataItem = this.GraphModel.ToBindable().GetDefaultPropertyDataItem();
            if (defaultPropertyDataItem == null)
            {
                return false;
            }
            NIType dataType = defaultPropertyDataItem.DataType;
            return dataType.IsAnalogWaveform() || dataType.IsArrayOfType(t => t.IsAnalogWaveform());
        }

        /// <summary>
        /// Gets the desired plot area margin.
        /// </summary>
        public Thickness DesiredPlotAreaMargin => GraphElement?.DesiredPlotAreaMargin ?? new Thickness();

        /// <summary>
        /// Gets the plot area margin.
        /// </summary>
        public virtual Thickness PlotAreaMargin => GraphElement?.PlotAreaMargin ?? new Thickness();

        /// <summary>
        /// Gets the name of the view model, which is used to identify the data item in the user interface.
        /// </summary>
        public override string Name
        {
            // Uses the text of the panel control's label, or of the control itself when it is a
            // label, and falls back to the localized default name.
            get
            {
                var panelControl = ((UIModel)Model).ToPanelControl();
                if (panelControl != null)
                {
                    var labelModel = panelControl as LabelModel ?? (LabelModel)panelControl.Label;
                    if (labelModel != null)
                    {
                        return labelModel.Text;
                    }
                }
                return LocalizedStrings.CartesianGraphViewModel_DefaultGraphControlName;
            }
        }

        /// <summary>
        /// The adjuster is set through reflection on the model's AxisBaseType because the axis
        /// element type varies; the view is created first so that ProxiedElement exists.
        /// </summary>
        protected override void SetAxisAdjusterToModelSetting(UIComponentViewModel axisViewModel)
        {
            axisViewModel.EnsureViewCreated();
            ((CartesianAxisModel)axisViewModel.Model).AxisBaseType.GetProperty("Adjuster").SetValue(axisViewModel.ProxiedElement, ((CartesianAxisModel)axisViewModel.Model).Adjuster, null);
        }

        /// <summary>
        /// Writes the None adjuster through the same reflected Adjuster property of the axis
        /// model's AxisBaseType.
        /// </summary>
        protected override void SetAxisAdjusterToNone(UIComponentViewModel axisViewModel)
        {
            ((CartesianAxisViewModel)axisViewModel).AxisModel.AxisBaseType.GetProperty("Adjuster").SetValue(axisViewModel.ProxiedElement, RangeAdjuster.None, null);
        }

        /// <summary>
        /// Gets whether or not ignoring timestamp is supported for this graph.
        /// </summary>
        protected virtual bool SupportsIgnoreTimestamp => true;

        /// <summary>
        /// Called by the scale legend. For Add, target is an Orientation; otherwise it is the
        /// ICartesianAxis to delete. All changes run as a single top-level cosmetic transaction,
        /// and nothing happens without a model or a transaction manager.
        /// </summary>
        internal void HandleChangeAxesFromView(NotifyCollectionChangedAction action, object target)
        {
            var cartesianGraph = this.GraphModel;
            if (cartesianGraph == null)
            {
                return;
            }

            var transactionManager = cartesianGraph.TransactionManager;
            if (transactionManager == null)
            {
                return;
            }

            transactionManager.TransactTopLevel("Modifying axes", TransactionPurpose.Cosmetic, () =>
            {
                if (action == NotifyCollectionChangedAction.Add)
                {
                    // Only Vertical maps to a vertical axis; any other orientation value gives a
                    // horizontal one.
                    SMOrientation orientation = ((Orientation)target == Orientation.Vertical)
                        ? SMOrientation.Vertical
                        : SMOrientation.Horizontal;

                    // The axis is fully set up (divisions, formatter, orientation, unique name)
                    // before it joins the model, and then its fonts are filled and it is selected.
                    var axis = this.CreateAxis();
                    axis.EnsureMajorDivisions(null);
                    axis.MajorDivisions.LabelPresenter = GraphModel.GetDefaultHorizontalAxisFormatter();
                    axis.Orientation = orientation;
                    this.GraphModel.AssignAxisUniqueName(axis);
                    this.GraphModel.Axes.Add(axis);
                    this.InitializeAxis(axis);
                    this.GraphModel.SelectedAxis = axis;
                }
                else
                {
                    var axis = (ICartesianAxis)target;
                    // Finds the model axis whose view element is the target by resolving each
                    // model axis to its view model.
                    var removedAxisHashAndName = this.GraphModel.Axes.Select(this.FindOrCreateChildViewModel).IndexOf(a => ((CartesianAxisViewModel)a).AxisElement == axis);
                    var axisToRemove = this
                           .GraphModel
                           .Axes[removedAxisHashAndName];

                    // Plots that use the deleted axis are moved to another axis of the same
                    // orientation. CanDeleteAxis allows deletion only when more than one axis of
                    // that orientation exists, and First depends on that.
                    foreach (var cartesianPlotModel in this.GraphModel.Plots.Cast<CartesianPlotModel>())
                    {
                        // If axis is being deleted and it is assigned to a plot, assign it to the other axis of same orientation.
                        if (cartesianPlotModel.HorizontalScale == this.GraphModel.Axes[removedAxisHashAndName])
                        {
                            cartesianPlotModel.HorizontalScale = this.GraphModel.Axes.First((a) => a.Orientation == axisToRemove.Orientation && a != cartesianPlotModel.HorizontalScale);
                        }
                        if (cartesianPlotModel.VerticalScale == this.GraphModel.Axes[removedAxisHashAndName])
                        {
                            cartesianPlotModel.VerticalScale = this.GraphModel.Axes.First((a) => a.Orientation == axisToRemove.Orientation && a != cartesianPlotModel.VerticalScale);
                        }
                    }

                    // The axis is removed only after every plot has been moved off it.
                    this.GraphModel.Axes.RemoveAt(removedAxisHashAndName);
                }
                //Most of the time, Axes[0] will be the outer axis.  However,
                //this may not be true if only one outer/inner axis is visible
                //and the user selects the visible axis in the scale legend.
                //In this case when we delete this axis, it becomes Axes[0], but
                //is not what prior to be visible.  So, we also need to set SelectedAxis
                //here to whatever our ChangeCartesianAxesHandler says to set it to.
                this.GraphModel.SelectedAxis = this.GraphModel.Axes[0];
            });
        }

        /// <summary>
        /// Deletion is refused in a read-only editor or for the last axis of an orientation.
        /// Example: with two vertical axes and one horizontal, deleting the horizontal axis returns
        /// false.
        /// </summary>
        internal bool CanDeleteAxis(ICartesianAxis axis)
        {
            var orientation = (axis.Orientation == Orientation.Vertical) ? SMOrientation.Vertical : SMOrientation.Horizontal;
            return !DesignerEditControl.GetDesigner(this).EditControl.IsReadOnly && this.GraphModel.Axes.Count(x => x.Orientation == orientation) > 1;
        }
    }
}
