/*
 * Design-time view model that connects a DigitalGraphModel to a DigitalGraph view. As component
 * view models arrive, it places cursors, the digital axis, the horizontal axis and plots into the
 * view. It keeps the model's cursor list in step when the view's children collection changes. When
 * a run finishes, it copies runtime plot, signal, renderer and axis state back into the model.
 * Pressing the left mouse button in the plot area begins an interactive transaction, and releasing
 * it ends that transaction. View event handlers are attached in InitializeView and detached in
 * OnBoundViewChanged, and the children handler is also detached in Rebind.
 */
using NationalInstruments.Controls.Primitives;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Restricted;
using NationalInstruments.SourceModel;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Controls.Rendering;
using NationalInstruments.Controls.Converters;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The DigitalGraphViewModel class.
    /// </summary>
    public class DigitalGraphViewModel : GraphBaseViewModel, IGraphViewModelWithCursors, IGraphViewModelWithPlots, IGraphViewModelWithPlotAreaMargin
    {
        /// <summary>
        /// Creates a new instance of DigitalGraphViewModel, binding to the specified element.
        /// </summary>
        /// <param name="model">The model that this GraphViewModel will reference.</param>
        public DigitalGraphViewModel(NationalInstruments.SourceModel.Element model)
            : base(model)
        {
        }

        /// <inheritdoc/>
        protected override ResourceUri ForegroundUri
        {
            get { return new ResourceUri(typeof(DigitalGraphViewModel), "Resources/FrontPanel/NeutralDigitalGraph"); }
        }

        /// <summary>
        /// Filters AllComponents down to cursor view models. The query is lazy, so it is evaluated
        /// again each time it is enumerated.
        /// </summary>
        IEnumerable<CursorViewModel> IGraphViewModelWithCursors.Cursors
        {
            get
            {
                return this.AllComponents.OfType<CursorViewModel>();
            }
        }

        IEnumerable<PlotBaseViewModel> IGraphViewModelWithPlots.Plots
        {
            get
            {
                // Flattens each digital plot into the plot followed by its signal components. For
                // example, two plots with three signals each yield eight items: P1, S1, S2, S3,
                // P2, S1, S2, S3.
                return this.AllComponents.OfType<DigitalPlotViewModel>().SelectMany(
                    plot => plot.ToEnumerable<PlotBaseViewModel>().Concat(plot.SignalComponents));
            }
        }

        /// <inheritdoc />
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // Only PreferIndexData and PlotAreaMargin are handled here, and every other property
            // name falls through to the base class.
            switch (identifier.Name)
            {
                case "PreferIndexData":
                    // The cast throws InvalidCastException if the value is not a bool.
                    var preferIndexData = (bool)value;
                    this.GraphElement.PreferIndexData = preferIndexData;

                    // Set the ViewModel's UseTimeStamp to reflect the Timestamp settings on the scale.
                    bool useTimestamp = !preferIndexData;
                    
                    // The element has already received PreferIndexData at this point, so a
                    // horizontal axis that is not a RangeScale leaves the formatter untouched.
                    // Returning instead of breaking skips nothing else, because the switch is the
                    // method's last statement.
                    var scale = this.GraphElement.HorizontalAxis as NationalInstruments.Controls.Primitives.RangeScale;
                    if (scale == null)
                    {
                        return;
                    }

                    // The as-cast yields null when the label presenter is some other type, and
                    // then no timestamp update happens.
                    var formatter = scale.MajorDivisions.LabelPresenter as LVTimeStampFormatter;

                    // If the presenter exists and is not frozen, update the timestamp to whatever indexdata is set to.
                    if (formatter != null && !formatter.IsFrozen)
                    {
                        // The result is inverted: PreferIndexData true sets UseTimeStamp false,
                        // and PreferIndexData false sets UseTimeStamp true.
                        formatter.UseTimeStamp = useTimestamp;
                    }
                    break;
                case "PlotAreaMargin":
                    // The cast requires the value to be an SMThickness and throws for any other
                    // type.
                    this.GraphElement.PlotAreaMargin = ((SMThickness)value);
                    break;
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        /// <inheritdoc />
        public override void Removed()
        {
            // Base cleanup runs first, and the designer items are unregistered before the element
            // is cleared. The Plots and Cursors enumerations still see the components at that
            // point.
            base.Removed();

            // Remove any runtime-created viewmodels from the mirror.  This way the PlotModels and CursorModels can still have their label
            // properties serialized.
            ((IGraphViewModelWithPlots)this).Plots.SafeForEach(plot => this.EditControl.RegisterDesignerItem(null, (Element)plot.Model));
            ((IGraphViewModelWithCursors)this).Cursors.SafeForEach(cursor => this.EditControl.RegisterDesignerItem(null, (Element)cursor.Model));

            // GraphElement is a cast of ProxiedElement and is null when no element is proxied,
            // which is why it is checked here.
            if (this.GraphElement != null)
            {
                this.GraphElement.DigitalAxis = null;
                this.GraphElement.HorizontalAxis = null;
                this.GraphElement.Plots.Clear();
                this.GraphElement.Children.Clear();
            }
        }

        /// <summary>
        /// Any non-null ProxiedElement that is not a DigitalGraph makes this cast throw. Null
        /// passes through as null.
        /// </summary>
        internal DigitalGraph GraphElement
        {
            get { return (DigitalGraph)this.ProxiedElement; }
        }

        private DigitalGraphModel GraphModel
        {
            get { return (DigitalGraphModel)this.Model; }
        }

        /// <inheritdoc />
        public override object CreateView()
        {
            // Each call returns a fresh, unconfigured graph. InitializeView then attaches this
            // view model's handlers to it.
            return new DigitalGraph();
        }

        /// <inheritdoc />
        protected override void InitializeView(GraphBase graph)
        {
            // These three subscriptions must stay paired with the three removals in
            // OnBoundViewChanged. Otherwise a replaced view would keep calling into this view
            // model.
            base.InitializeView(graph);
            ((DigitalGraph)graph).Children.CollectionChanging += this.OnGraphChildrenCollectionChanging;
            ((DigitalGraph)graph).PlotAreaMouseLeftButtonDown += this.GraphOnPlotAreaMouseLeftButtonDown;
            ((DigitalGraph)graph).PlotAreaMouseLeftButtonUp += this.GraphOnPlotAreaMouseLeftButtonUp;
        }

        /// <inheritdoc />
        protected override void OnBoundViewChanged(PlatformVisual oldView)
        {
            // Handlers are detached from the previous view before the base class switches views.
            // TryGetView gives null when there is no previous DigitalGraph, and then nothing is
            // detached.
            var view = TryGetView<DigitalGraph>(oldView);
            if (view != null)
            {
                view.Children.CollectionChanging -= this.OnGraphChildrenCollectionChanging;
                view.PlotAreaMouseLeftButtonDown -= this.GraphOnPlotAreaMouseLeftButtonDown;
                view.PlotAreaMouseLeftButtonUp -= this.GraphOnPlotAreaMouseLeftButtonUp;
            }
            base.OnBoundViewChanged(oldView);
        }

        private void GraphOnPlotAreaMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Forwards to the virtual hook so subclasses can change the behavior without touching
            // the event wiring.
            this.OnPlotAreaMouseLeftButtonUp();
        }

        /// <summary>
        /// Invoked when the left mouse button is clicked in the plot area.
        /// </summary>
        protected virtual void OnPlotAreaMouseLeftButtonUp()
        {
            // Ending the transaction is queued on the dispatcher rather than run inline. The
            // lambda passed with EndInteractionTransaction checks that both the proxied element
            // and the model still exist.
            PlatformDispatcher.Current.BeginInvoke(//this should cover all cases where one might destroy the runtime object. 
                () => this.ProxiedElement != null && this.Model != null,
                EndInteractionTransaction,
                "OnPlotAreaMouseLeftButtonUp");
        }

        private void EndInteractionTransaction()
        {
            // Only the transaction this view model owns is ended. A release with no matching
            // press, or after another owner took over, does nothing.
            if (this.TransactionManager.InteractiveTransactionOwner == this)
            {
                this.TransactionManager.EndInteractiveTransaction(this, false);
            }
        }

        private void GraphOnPlotAreaMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.OnPlotAreaMouseLeftButtonDown();
        }

        /// <summary>
        /// Invoked when the left mouse button is pressed on the plot area.
        /// </summary>
        protected virtual void OnPlotAreaMouseLeftButtonDown()
        {
            // Opened on press and closed on the deferred release handler, so edits made during one
            // drag fall into a single interactive transaction.
            this.TransactionManager.BeginInteractiveTransaction("graph interaction", this);
        }

        /// <inheritdoc />
        public override void CreateCommandContent(NationalInstruments.Core.ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);
            using (context.AddConfigurationPaneContent())
            {
                // The timestamp command is offered only when the graph's default data is a digital
                // waveform or an array of them, as decided by IsConnectedToWaveform.
                if (IsConnectedToWaveform())
                {
                    using (context.AddGroup(ConfigurationPaneCommands.BehaviorGroupCommand))
                    {
                        context.Add(GraphCommands.UseTimeStampCommand);
                    }
                }

                // The graph-part, margin, background and border groups are added in every case,
                // inside the same configuration pane scope.
                GraphCommands.AddGraphPartCommandsContent(context, true, true, true, true);
                GraphCommands.AddPlotAreaMarginContent(context);
                GraphCommands.AddPlotAreaBackgroundContent(context, false);
                GraphCommands.AddPlotAreaBorderContent(context);
            }
        }

        private bool IsConnectedToWaveform()
        {
            // Reads the data item behind the model's default property. A graph with no such item
            // is treated as not connected to a waveform.
            DataItem plotData = GraphModel.ToBindable().GetDefaultPropertyDataItem();
            if (plotData == null)
            {
                return false;
            }

            NIType nIType = plotData.DataType;
            // Returns true for a digital waveform type, or for an array type whose elements
            // satisfy the same digital waveform test.
            return nIType.IsDigitalWaveform()
                || nIType.IsArrayOfType(type => type.IsDigitalWaveform(), 1);
        }

        /// <inheritdoc />
        protected override void AddComponentToGraph(IUIViewModel componentViewModel)
        {
            // DigitalAxisViewModel is tested before CartesianAxisViewModel, so a digital axis
            // never reaches AddHorizontalAxis even if it also matches the later test. View models
            // of any other type are ignored.
            if (componentViewModel is CursorViewModel)
            {
                AddCursor(componentViewModel as CursorViewModel);
            }
            else if (componentViewModel is DigitalAxisViewModel)
            {
                AddDigitalAxis(componentViewModel as DigitalAxisViewModel);
            }
            else if (componentViewModel is CartesianAxisViewModel)
            {
                AddHorizontalAxis(componentViewModel as CartesianAxisViewModel);
            }
            else if (componentViewModel is DigitalPlotViewModel)
            {
                AddPlot(componentViewModel as DigitalPlotViewModel);
            }
        }

        private void AddDigitalAxis(DigitalAxisViewModel axisViewModel)
        {
            // The view is created first so that DigitalAxisElement exists before it is compared
            // and assigned.
            axisViewModel.EnsureViewCreated();
            if (this.GraphElement.DigitalAxis != axisViewModel.DigitalAxisElement)
            {
                // If the element already has a graph parent, Entry is cleared and
                // EnsureViewCreated runs again. The element read on the next line after that is
                // the one assigned to this graph.
                if (axisViewModel.DigitalAxisElement.GraphParent != null)
                {
                    axisViewModel.Entry = null;
                    axisViewModel.EnsureViewCreated();
                }
                this.GraphElement.DigitalAxis = axisViewModel.DigitalAxisElement;
            }

            // The first axis added becomes the selected axis, and later axes do not replace it.
            // Digital and horizontal axes share this one SelectedAxis slot.
            if (this.GraphModel.SelectedAxis == null)
            {
                this.GraphModel.SelectedAxis = (DigitalAxisModel)axisViewModel.Model;
            }
        }

        private void AddHorizontalAxis(CartesianAxisViewModel axisViewModel)
        {
            axisViewModel.EnsureViewCreated();
            // The axis is assigned only when it differs from the current horizontal axis, so
            // adding the same axis twice does not reassign it.
            if (this.GraphElement.HorizontalAxis != axisViewModel.AxisElement)
            {
                //axis is in the view
                if (axisViewModel.AxisElement.GraphParent != null)
                {
                    axisViewModel.Entry = null;
                    axisViewModel.EnsureViewCreated();
                }
                //there already an axis
                this.GraphElement.HorizontalAxis = axisViewModel.AxisElement;
            }
            // Same rule as the digital axis: the axis is selected only when nothing is selected
            // yet.
            if (this.GraphModel.SelectedAxis == null)
            {
                this.GraphModel.SelectedAxis = (CartesianAxisModel)axisViewModel.Model;
            }
        }

        private void AddPlot(DigitalPlotViewModel plotViewModel)
        {
            // The selector tells the shared helper which collection of the DigitalGraph receives
            // the plot element.
            this.AddPlotCore<DigitalPlot, DigitalGraph>(plotViewModel, graph => graph.Plots);

            // Only the first plot added becomes the selected plot.
            if (this.GraphModel.SelectedPlot == null)
            {
                this.GraphModel.SelectedPlot = plotViewModel.PlotModel;
            }
        }

        private void AddCursor(CursorViewModel cursorViewModel)
        {
            cursorViewModel.EnsureViewCreated();

            // Reads the cursor's current parent so the cursor can be moved rather than shared
            // between two graphs.
            LayeredGraph oldParentGraph = cursorViewModel.CursorElement.GraphParent as LayeredGraph;
            // Skipped while IsViewUpdate is set, which OnGraphChildrenCollectionChanging does when
            // the view itself inserted the cursor. Also skipped when the cursor is already a child
            // of this graph.
            if (!this.IsViewUpdate.IsSet && oldParentGraph != this.GraphElement)
            {
                if (oldParentGraph != null)
                {
                    oldParentGraph.Children.Remove(cursorViewModel.CursorElement);
                }

                // Add the designer control to the graph first. This will create the runtime cursor. Then it will create the
                // tools for the cursor and add the wire aliases to the cursor design control. Then we will switch the value if
                // there is a default value.
                var index = this.GraphModel.GetChildModelIndex(cursorViewModel.CursorModel);
                var value = cursorViewModel.CursorModel.Value;
                // The insert position comes from the model's child index, so the order of cursors
                // in the view follows their order in the model.
                this.GraphElement.Children.Insert(index, cursorViewModel.CursorElement);
                if (value != null)
                {
                    // The stored value is a string, and it is parsed into a cursor value whose
                    // List gives the data position.
                    var cursorValue = CursorValueConverter.CursorValueFromString(value);
                    cursorViewModel.CursorElement.SetDataPosition(cursorValue.List);
                }
                cursorViewModel.SetContentFontToView();
            }

            // The first cursor added becomes the selected cursor.
            if (this.GraphModel.SelectedCursor == null)
            {
                this.GraphModel.SelectedCursor = cursorViewModel.CursorModel;
            }
        }

        /// <inheritdoc />
        protected override void RemoveComponentFromGraph(IUIViewModel componentViewModel)
        {
            // Only plots and cursors are removed here. Axes and other component types are left in
            // the view.
            var plotViewModel = componentViewModel as DigitalPlotViewModel;
            var cursorViewModel = componentViewModel as CursorViewModel;

            if (plotViewModel != null)
            {
                // A plot whose element was never created has nothing to remove from the graph.
                if (plotViewModel.PlotElement != null)
                {
                    this.GraphElement.Plots.Remove(plotViewModel.PlotElement);
                }
            }
            else if (cursorViewModel != null)
            {
                this.GraphElement.Children.Remove(cursorViewModel.CursorElement);
            }
        }

        /// <inheritdoc />
        protected override void Rebind(Element oldElement, Element newElement)
        {
            //Remove the event handlers on the children before clearing the graph. Otherwise we will create
            //a lot of new cursors and change the values back to what the mirror has
            if (this.GraphElement != null)
            {
                this.GraphElement.Children.CollectionChanging -= this.OnGraphChildrenCollectionChanging;
            }
            this.ClearComponents();

            // Clearing happens before base.Rebind, so the new element starts from an empty graph.
            base.Rebind(oldElement, newElement);
        }

        private void ClearComponents()
        {
            if (this.GraphElement != null)
            {
                this.GraphElement.DigitalAxis = null;
                this.GraphElement.HorizontalAxis = null;
                this.GraphElement.Plots.Clear();
                this.GraphElement.Children.Clear();
                // Unlike Removed, this also clears the default plot renderers.
                this.GraphElement.DefaultPlotRenderers.Clear();
            }
        }

        /// <inheritdoc />
        public override void OnRunFinished(NationalInstruments.Core.PlatformVisual runtimeVisual)
        {
            base.OnRunFinished(runtimeVisual);
            // The model's ActiveBus is taken from the active-plot attached property of the runtime
            // visual.
            this.GraphModel.ActiveBus = RuntimeAttachedProperties.GetActivePlot(runtimeVisual);
        }

        /// <inheritdoc />
        protected override PlotBaseModel CreateNewPlotModelOnRunFinished(IPlotObserver runtimePlot)
        {
            var result = DigitalPlotModel.Create(ElementCreateInfo.ForNew);
            // The new model carries only the runtime plot's label. Its signals and other settings
            // are filled in later by UpdatePlotModelOnRunFinished.
            result.Label = runtimePlot.Label.ToString();
            return result;
        }

        /// <inheritdoc />
        protected override void UpdatePlotModelOnRunFinished(PlotBaseModel plotBaseModel, IPlot runtimePlot)
        {
            var digitalPlotBaseModel = (DigitalPlotModel)plotBaseModel;
            var digitalRuntimePlotBase = (DigitalPlot)runtimePlot;

            // Appends one signal model for each runtime signal beyond the model's count. For
            // example, 2 model signals and 5 runtime signals add 3 models for indexes 2, 3 and 4.
            // Extra model signals are never removed.
            for (int index = digitalPlotBaseModel.Signals.Count; index < digitalRuntimePlotBase.AllSignalPlots.Count; index++)
            {
                var signalModel = DigitalSignalPlotModel.Create(ElementCreateInfo.ForNew);
                signalModel.Label = digitalRuntimePlotBase.AllSignalPlots[index].Label.ToString();
                digitalPlotBaseModel.Signals.Add(signalModel);
            }

            // After the loop above, the model has at least as many signals as the runtime plot, so
            // count equals the runtime count. For example, with 6 model signals and 4 runtime
            // signals, only the first 4 models are updated.
            var count = Math.Min(digitalRuntimePlotBase.AllSignalPlots.Count, digitalPlotBaseModel.Signals.Count);
            for (int i = 0; i < count; i++)
            {
                var analogRuntimeSignal = Proxy.UnwrapTo<DigitalSignalPlot>(digitalRuntimePlotBase.AllSignalPlots[i]);
                DigitalSignalPlotModel analogSignalModel = digitalPlotBaseModel.Signals[i];
                // The restored label is computed from the runtime visual and the model's label for
                // the label symbol. A null result clears the model label.
                object valueToRestore = RunnableUIViewModelHelper.GetValueToRestoreToModelFromVisual(
                    PlatformVisual.CastToVisual(analogRuntimeSignal),
                    analogSignalModel,
                    PlotBaseModel.LabelSymbol,
                    analogRuntimeSignal.Label,
                    analogSignalModel.Label);
                analogSignalModel.Label = valueToRestore != null ? valueToRestore.ToString() : null;
                analogSignalModel.Visibility = analogRuntimeSignal.Visibility.FromVisibility();
            }

            // Expansion state and display mode are copied directly from the runtime plot.
            digitalPlotBaseModel.IsExpanded = digitalRuntimePlotBase.IsExpanded;
            digitalPlotBaseModel.DisplayMode = digitalRuntimePlotBase.DisplayMode;

            // A runtime renderer that is not a DigitalPlotRenderer arrives as null and leaves that
            // renderer model untouched.
            UpdatePlotRendererOnRunFinished(digitalPlotBaseModel.GroupRenderer, digitalRuntimePlotBase.GroupRenderer as DigitalPlotRenderer);
            UpdatePlotRendererOnRunFinished(digitalPlotBaseModel.SignalRenderer, digitalRuntimePlotBase.SignalRenderer as DigitalPlotRenderer);
        }

        private static void UpdatePlotRendererOnRunFinished(DigitalPlotRendererModel rendererModel, DigitalPlotRenderer renderer)
        {
            if (renderer == null)
            {
                return;
            }

            // Any of these five properties that UpdateFromRenderer leaves unset stays cleared,
            // instead of keeping the value it had before the run.
            rendererModel.ClearProperty(DigitalPlotRendererModel.StrokeSymbol);
            rendererModel.ClearProperty(DigitalPlotRendererModel.StrokeThicknessSymbol);
            rendererModel.ClearProperty(DigitalPlotRendererModel.ValuePresenterSymbol);
            rendererModel.ClearProperty(DigitalPlotRendererModel.RenderModeSymbol);
            rendererModel.ClearProperty(DigitalPlotRendererModel.TransitionLocationSymbol);

            rendererModel.UpdateFromRenderer(renderer);
        }

        /// <inheritdoc />
        protected override void UpdateAxesOnRunFinished(LayeredGraph runtimeGraph, bool needsAutoScale)
        {
            // Both casts throw if the runtime graph or its horizontal axis is not of the expected
            // type.
            DigitalGraph runtimeDigitalGraph = (DigitalGraph)runtimeGraph;
            AxisDouble runtimeHorizontalAxis = (AxisDouble)runtimeDigitalGraph.HorizontalAxis;
            var horizontalAxisModel = this.GraphModel.HorizontalAxis;
            horizontalAxisModel.IsInverted = runtimeHorizontalAxis.IsInverted;
            horizontalAxisModel.ScaleKind = runtimeHorizontalAxis.ScaleKind;
            horizontalAxisModel.Adjuster = runtimeHorizontalAxis.Adjuster;
            this.UpdateScaleLabel(horizontalAxisModel, runtimeHorizontalAxis);
            // When autoscaling is needed, this returns before the horizontal range is copied. It
            // also skips the digital axis ScreenOffset and label.
            if (needsAutoScale)
            {
                return;
            }
            horizontalAxisModel.Range = runtimeHorizontalAxis.Range;

            DigitalAxis runtimeDigitalAxis = runtimeDigitalGraph.DigitalAxis;
            var digitalAxisModel = this.GraphModel.DigitalAxis;
            digitalAxisModel.ScreenOffset = runtimeDigitalAxis.ScreenOffset;
            this.UpdateScaleLabel(digitalAxisModel, runtimeDigitalAxis);
        }

        /// <inheritdoc />
        protected override void SetAxisAdjusterToModelSetting(UIComponentViewModel axisViewModel)
        {
            // The Adjuster is set by reflection on the proxied element. Only view models whose
            // model is a CartesianAxisModel are affected.
            PropertyInfo adjusterProperty = typeof(AxisDouble).GetProperty("Adjuster");
            var axisModel = axisViewModel.Model as CartesianAxisModel;
            if (axisModel != null)
            {
                adjusterProperty.SetValue(axisViewModel.ProxiedElement, axisModel.Adjuster, null);
            }
        }

        /// <inheritdoc />
        protected override void SetAxisAdjusterToNone(UIComponentViewModel axisViewModel)
        {
            PropertyInfo adjusterProperty = typeof(AxisDouble).GetProperty("Adjuster");
            if (axisViewModel.Model is CartesianAxisModel)
            {
                // Sets RangeAdjuster.None on the proxied element, again only for Cartesian axis
                // models.
                adjusterProperty.SetValue(axisViewModel.ProxiedElement, RangeAdjuster.None, null);
            }
        }

        private void OnGraphChildrenCollectionChanging(object sender, NotifyCollectionChangingEventArgs e)
        {
            var removeCount = e.OldItems.Count;
            // This is the child count projected for after the change. For example, 3 children plus
            // 1 new and 0 removed gives 4. If the model already has 4 cursors, nothing is
            // scheduled, because model and view already agree.
            var newCursorCount = this.GraphElement.Children.Count + e.NewItems.Count - removeCount;
            var cursorModels = this.GraphModel.Cursors;
            // These are the cursor elements already backed by a model, collected before the
            // change. They let new items that are existing cursors be skipped.
            var currentCursorViews = cursorModels.Select(
                c => this.EditControl.FindOrCreateViewModelForModel(this.ParentViewModel, c))
                .Select(vm => ((CursorViewModel)vm).CursorElement)
                .ToList();
            if (this.GraphModel.Cursors.Count != newCursorCount)
            {
                // The model update is deferred until the collection change completes.
                e.AddChangeCompleteCallback(() =>
                {
                    var transactionManager = this.GraphModel.TransactionManager;
                    // The model is left untouched when ShouldBeginTransaction reports
                    // NoActiveTransaction.
                    if (transactionManager.ShouldBeginTransaction() == BeginTransactionState.NoActiveTransaction)
                    {
                        return;
                    }

                    // IsViewUpdate makes AddCursor skip reinserting the view's own cursors while
                    // the model changes below.
                    using (this.IsViewUpdate.SetFlag("OnGraphChildrenCollectionChanging"))
                    {
                        using (this.GraphModel.ViewIsAddingComponent.SetFlag("OnGraphChildrenCollectionChanging"))
                        {
                            using (IActiveTransaction transaction = transactionManager.BeginTransaction("changing cursors"))
                            {
                                // Removing repeatedly at StartingIndex works because each removal
                                // shifts the next item into that slot. With StartingIndex 1 and 2
                                // removals, original indexes 1 and 2 go.
                                for (var i = 0; i < removeCount; i++)
                                {
                                    this.GraphModel.Cursors.RemoveAt(e.StartingIndex);
                                }

                                for (var i = 0; i < e.NewItems.Count; i++)
                                {
                                    var newCursor = (LVMultiPlotCursor)e.NewItems[i];

                                    //if the cursor already had a model associated with it, don't add this cursor newly.
                                    if (!currentCursorViews.Contains(newCursor))
                                    {
                                        var cursorModel = CursorModel.Create(ElementCreateInfo.ForNew);
                                        cursorModel.InitializeFromView(newCursor.Label as string, newCursor.Value, newCursor.SnapToData, newCursor.SnapToWatchedPlotsOnly,
                                                newCursor.Visibility.FromVisibility(), newCursor.LabelVisibility.FromVisibility(), this.GraphModel);

                                        // These properties have defaults on CursorViewModel
                                        if (cursorModel.ContentFontSetting == null)
                                            cursorModel.ContentFont = GraphModel.Font;
                                        if (cursorModel.LabelFontSetting == null)
                                            cursorModel.LabelFont = GraphModel.Font;
                                        // Each new model goes at StartingIndex plus its position
                                        // among the new items, matching the view order. Items
                                        // skipped above leave their slot unfilled, which shifts
                                        // the following inserts down.
                                        this.GraphModel.Cursors.Insert(i + e.StartingIndex, cursorModel);
                                    }
                                }

                                // All removals and insertions are committed together as the single
                                // "changing cursors" transaction.
                                transaction.Commit();
                            }
                        }
                    }
                });
            }
        }

        /// <inheritdoc />
        public Thickness DesiredPlotAreaMargin
        {
            get
            {
                // Reads straight from the view element and throws if no DigitalGraph is proxied.
                return this.GraphElement.DesiredPlotAreaMargin;
            }
        }

        /// <inheritdoc />
        public Thickness PlotAreaMargin
        {
            get
            {
                // Returns the view's current margin, which can differ from DesiredPlotAreaMargin.
                return this.GraphElement.PlotAreaMargin;
            }
        }
    }
}
