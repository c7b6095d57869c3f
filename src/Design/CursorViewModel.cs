/*
 * Keeps a graph cursor's design-time view, an LVMultiPlotCursor, and its CursorModel in step in
 * both directions. Model changes arrive through SetProperty, which converts each model property
 * into the matching view property and turns the monitor off while it writes, so the change is not
 * echoed back. View changes are caught by the nested CursorViewMonitor, which maps
 * dependency-property changes back onto the model inside transactions. CreateView reuses a cursor
 * the graph view already holds at the same index, or makes a new one, and then InitializeView
 * builds the label template, swaps the placeholder monitor for a real one and resolves the watched
 * plots. A mouse press on the cursor opens an interactive transaction that the release closes, and
 * the class also fills the configuration pane with cursor commands.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Controls.Proxies;
using NationalInstruments.Controls.Converters;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Design;
using NationalInstruments.SourceModel;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.Compiler;
using NationalInstruments;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// This is the class used in Fuse to decide how to mock up the cursor
    /// </summary>
    public class CursorViewModel : UIComponentViewModel, IInteractiveTransactionOwner, IGraphViewModelComponent
    {
        #region GraphComponentSetup

        /// <summary>
        /// Assigned by the owning graph view model. CreateView and the monitor's Axis and
        /// VerticalScale cases dereference it, so it must be set before a view is created or a
        /// scale changes.
        /// </summary>
        GraphBaseViewModel IGraphViewModelComponent.GraphOwner { get; set; }

        #endregion

        /// <summary>
        /// Starts as a do-nothing placeholder so that SetProperty and Removed can toggle
        /// DisableViewNotifications before any view exists. InitializeView replaces it with a
        /// CursorViewMonitor bound to the new view.
        /// </summary>
        private IViewMonitor _cursorMonitor = new NullViewMonitor();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="model">the cursor model to mock up</param>
        public CursorViewModel(Element model) : base(model)
        {
        }
        /// <summary>
        /// The model for the view
        /// </summary>
        public NationalInstruments.Controls.SourceModel.CursorModel CursorModel
        {
            get
            {
                // Explicit cast: it throws InvalidCastException if the element given to the
                // constructor is not a CursorModel.
                return (NationalInstruments.Controls.SourceModel.CursorModel)Model;
            }
        }

        /// <summary>
        /// The attached view object
        /// </summary>
        public LVMultiPlotCursor CursorElement
        {
            get
            {
                // Hard cast of ProxiedElement. UpdateAllowablePlots and GetPlotFromModel still
                // test the result for null before using it.
                return (LVMultiPlotCursor)ProxiedElement;
            }
        }

        /// <summary>
        /// Should we prevent view changes from pushing back to the model
        /// </summary>
        public bool IsInitializing
        {
            get
            {
                // Read by the monitor's Value case, which skips writing the cursor position back
                // to the model while this is true.
                return _isInitializing;
            }
        }

        IViewMonitor IGraphViewModelComponent.ViewMonitor
        {
            get
            {
                return _cursorMonitor;
            }
        }

        /// <summary>
        /// Turns off value setting to model based on view changes. Call when programmaticlly changing the value of 
        /// properties to prevent the model from being changed.
        /// </summary>
        public void BeginInit()
        {
            // There is no nesting count: one EndInit clears the flag no matter how many BeginInit
            // calls came before it.
            _isInitializing = true;
        }

        /// <summary>
        /// Reset the flag that prevents view changes from pushing back to the model. Call after you are finished programmaticlly 
        /// changing the value of properties.
        /// </summary>
        public void EndInit()
        {
            _isInitializing = false;
        }
        /// <summary>
        /// Only BeginInit and EndInit change this flag; nothing else in the class resets it.
        /// </summary>
        private bool _isInitializing = false;


        /// <summary>
        /// This exposes cursor rendering data. It is shared with the actual native control chart
        /// </summary>
        /// <returns>the cursor's rendering data</returns>
        protected override IEnumerable<RenderData> RenderData
        {
            get
            {
                // A single entry is yielded: an icon item that points at the neutral cursor image
                // resource.
                yield return new ViewModelIconData(this)
                {
                    ImageUri = new ResourceUri(typeof(CursorViewModel), "Resources/FrontPanel/NeutralCursor")
                };
            }
        }

        /// <summary>
        /// Creates the cursor view. While the graph view is adding components, the cursor already
        /// present on the graph at the same index is reused.
        /// </summary>
        /// <returns>the initialized cursor view</returns>
        public override object CreateView()
        {
            LVMultiPlotCursor cursorView;
            // GraphOwner must already be assigned, otherwise this dereference fails before any
            // view exists.
            GraphBaseViewModel graphOwner = ((IGraphViewModelComponent)this).GraphOwner;
            // While the graph view is adding its components, the cursor may already exist as a
            // child of the graph's layered view, so it is reused rather than duplicated.
            if (((GraphBaseModel)graphOwner.Model).ViewIsAddingComponent.IsSet)
            {
                var cursorGraphModel = (ICursorGraphModel)CursorModel.Owner;
                // Example: with model cursors [A, B, C], B has index 1. If the layered graph holds
                // two LVMultiPlotCursor children, the second is reused. If it holds only one,
                // Count 1 is not greater than 1 and a new cursor is made.
                int cursorIndex = cursorGraphModel.Cursors.IndexOf(CursorModel);
                var graphViewModel = (GraphBaseViewModel)EditControl.FindOrCreateViewModelForModel(ParentViewModel, (Element)cursorGraphModel);
                // Only LVMultiPlotCursor children are kept, in child order, so the index match
                // relies on that order matching the model's cursor order.
                List<LVMultiPlotCursor> existingCursors = ((LayeredGraph)graphViewModel.ProxiedElement).Children.OfType<LVMultiPlotCursor>().ToList();
                if (existingCursors.Count > cursorIndex)
                    cursorView = existingCursors.ElementAt(cursorIndex);
                else
                    cursorView = new LVMultiPlotCursor();
            }
            else
            {
                cursorView = new LVMultiPlotCursor();
            }
            // The reused and the new view both pass through the same initialization, so template,
            // monitor and watched plots are rebuilt either way.
            InitializeView(cursorView);
            return cursorView;
        }

        /// <summary>
        /// Internal method to create and initialize a default view to mock up the plot
        /// </summary>
        /// <param name="view">the mockup model</param>
        protected override void InitializeView(object view)
        {
            LVMultiPlotCursor cursorView = (LVMultiPlotCursor)view;
            // The label template is built from the model's label font and foreground, filled into
            // the XAML format string declared below.
            cursorView.LabelTemplate = GetLabelTemplateForView(CursorModel.LabelFont, CursorModel.Foreground, _labelDataTemplateStringFormat);
            // The real monitor is created before base initialization and SetupNewView run, so any
            // SetProperty call made during them toggles this monitor rather than the placeholder.
            _cursorMonitor = CreateViewMonitor(cursorView);
            base.InitializeView(view);
            // Runs last, so the watched plots are resolved against a fully initialized view.
            SetupNewView(cursorView);
        }

        /// <summary>
        /// Composite format string. The doubled braces escape to a literal binding expression, and
        /// placeholders 0 to 4 take font family, size, style, weight and text decorations.
        /// </summary>
        private static readonly string _labelDataTemplateStringFormat =
            @"<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"">
                <TextBlock Text=""{{Binding Path=., Mode=TwoWay}}"" Cursor=""IBeam"" TextAlignment=""Center"" FontFamily=""{0}"" FontSize=""{1}"" FontStyle=""{2}"" FontWeight=""{3}"" TextDecorations=""{4}""/>
              </DataTemplate>";

        /// <summary>
        /// Create a monitor for the specifed cursor
        /// </summary>
        /// <param name="cursor">the cursor</param>
        protected virtual CursorViewMonitor CreateViewMonitor(LVMultiPlotCursor cursor)
        {
            // Virtual so a derived view model can supply a monitor subclass that watches more
            // properties.
            return new CursorViewMonitor(this, cursor);
        }

        /// <summary>
        /// Called when this section of the VI is removed from the BD
        /// </summary>
        public override void Removed()
        {
            // After removal, the monitor stays disabled so late changes on the detached cursor are
            // not written into the model.
            base.Removed();
            _cursorMonitor.DisableViewNotifications = true;
        }

        /// <summary>
        /// Internal method to update the view properties
        /// </summary>
        /// <param name="identifier">the name of the property</param>
        /// <param name="value">the new value for the property</param>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // Every view write below happens with notifications off, so the monitor does not push
            // the same value back into the model. The flag is turned back on after the switch.
            _cursorMonitor.DisableViewNotifications = true;
            switch (identifier.Name)
            {
                case "Label":
                    CursorElement.Label = value;
                    break;
                case "SnapToData":
                    CursorElement.SnapToData = (bool)value;
                    break;
                case "Visibility":
                    // Model visibility values are converted to WPF Visibility. The monitor's
                    // matching case converts the other way.
                    CursorElement.Visibility = SMVisibilityConverter.ToVisibility((SMVisibility)value);
                    break;
                case "LabelVisibility":
                    CursorElement.LabelVisibility = SMVisibilityConverter.ToVisibility((SMVisibility)value);
                    break;
                case "ValueVisibility":
                    CursorElement.ValueVisibility = SMVisibilityConverter.ToVisibility((SMVisibility)value);
                    break;
                case "HorizontalCrosshairLength":
                    CursorElement.HorizontalCrosshairLength = (double)value;
                    break;
                case "VerticalCrosshairLength":
                    CursorElement.VerticalCrosshairLength = (double)value;
                    break;
                case "AllowablePlots":
                    // The value itself is not copied; the watched plot list is rebuilt from the
                    // model's current AllowablePlots.
                    UpdateAllowablePlots();
                    break;
                case "TargetShape":
                    CursorElement.TargetShape = (PointShape)value;
                    break;
                case "SnapToWatchedPlotsOnly":
                    CursorElement.SnapToWatchedPlotsOnly = (bool)value;
                    break;
                case "HorizontalScale":
                    // A null axis leaves the view's current axis unchanged.
                    if (value == null)
                        break;

                    // The axis view model is looked up under the graph's view model, and its view
                    // is forced into existence so that ProxiedElement is a real scale object to
                    // assign.
                    IElementViewModel ownerViewModel = this.EditControl.FindOrCreateViewModelForModel(this.ParentViewModel, CursorModel.Owner);
                    CartesianAxisViewModel axisViewModel = (CartesianAxisViewModel)EditControl.FindOrCreateViewModelForModel(ownerViewModel, (Element)value);
                    axisViewModel.EnsureViewCreated();
                    // The as cast yields null if the proxied element is not an IScale, which
                    // clears the cursor's axis.
                    CursorElement.Axis = axisViewModel.ProxiedElement as IScale;
                    // Watched plots are rebuilt after the axis is assigned, so the lookup runs
                    // against the new axis.
                    UpdateAllowablePlots();
                    break;
                case "VerticalScale":
                    if (value == null)
                        break;

                    ownerViewModel = this.EditControl.FindOrCreateViewModelForModel(this.ParentViewModel, CursorModel.Owner);
                    axisViewModel = (CartesianAxisViewModel)EditControl.FindOrCreateViewModelForModel(ownerViewModel, (Element)value);
                    axisViewModel.EnsureViewCreated();
                    // Same lookup as the horizontal case, applied to the vertical scale.
                    IScale yAxis = axisViewModel.ProxiedElement as IScale;
                    CursorElement.VerticalScale = yAxis;
                    UpdateAllowablePlots();
                    break;
                case "Foreground":
                    // The null-conditional call means a null model brush sets a null foreground.
                    CursorElement.Foreground = ((SMSolidColorBrush)value)?.ToBrush();
                    break;
                case "CrosshairBrush":
                    SMSolidColorBrush incomingSolidColorBrush = ((SMSolidColorBrush)value);
                    SolidColorBrush originalSolidColorBrush = (SolidColorBrush)CursorElement.CrosshairBrush;
                    // If the incoming model color already equals the view's color, the view brush
                    // is kept rather than replaced. Example: incoming red while the view already
                    // shows red takes the break and no new brush is created.
                    if (originalSolidColorBrush != null && incomingSolidColorBrush.Color == SMColor.FromPlatformColor(originalSolidColorBrush.Color))
                        break;
                    CursorElement.CrosshairBrush = ((SMSolidColorBrush)value).ToBrush();
                    break;
                case "TargetBrush":
                    incomingSolidColorBrush = ((SMSolidColorBrush)value);
                    originalSolidColorBrush = (SolidColorBrush)CursorElement.TargetBrush;
                    if (originalSolidColorBrush != null && incomingSolidColorBrush.Color == SMColor.FromPlatformColor(originalSolidColorBrush.Color))
                        break;
                    // A transparent color is mapped to a null TargetBrush. The monitor's
                    // TargetBrush case reads null as Fill false, so no fill round-trips as
                    // transparent.
                    CursorElement.TargetBrush = incomingSolidColorBrush?.Color != SMColors.Transparent ? incomingSolidColorBrush?.ToBrush() : null;
                    break;
                case "Value":
                    // The stored model string is read rather than the incoming value, parsed into
                    // a cursor value and applied through the context menu manager. With no stored
                    // value and a parented cursor, the cursor is placed at relative position (0.5,
                    // 0.5), the middle of the plot area.
                    if (CursorModel.Value != null)
                    {
                        var cursorValue = CursorValueConverter.CursorValueFromString(CursorModel.Value);
                        GraphContextMenuManager.SetCursorRuntimeValue(CursorElement, cursorValue);
                    }
                    else if(CursorElement.IsParented)
                        this.CursorElement.SetRelativePosition(new Point(0.5, 0.5));

                    break;
                default:
                    // Any property not listed above is left to the base view model.
                    base.SetProperty(identifier, value);
                    break;
            }
            _cursorMonitor.DisableViewNotifications = false;
        }

        /// <summary>
        /// Cursors do not show the standard selection adorner
        /// </summary>
        public override bool ShowStandardSelectionAdorner
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Called to handle a change to the allowable plots property
        /// from user interaction with GU
        /// </summary>
        /// <param name="action">Add or remove</param>
        /// <param name="targetPlot">PlotBaseModel to  be added or removed</param>
        public void HandleChangeAllowablePlotsFromView(NotifyCollectionChangedAction action, object targetPlot)
        {
            // The whole add or remove runs inside one top-level transaction.
            CursorModel.TransactionManager.TransactTopLevel("Modifying watched plots", TransactionPurpose.None, () =>
            {
                var plot = (PlotBaseModel)targetPlot;
                switch (action)
                {
                    case NotifyCollectionChangedAction.Add:
                        // AllowablePlots is replaced by a new array rather than changed in place,
                        // so the model sees a property assignment. Example: [P0] plus P2 gives
                        // [P0, P2]. Add does not check for duplicates, so an already watched plot
                        // is appended again.
                        var allowablePlotsList = CursorModel.AllowablePlots.ToList();
                        allowablePlotsList.Add(plot);
                        CursorModel.AllowablePlots = allowablePlotsList.ToArray();
                        break;
                    // Every action other than Add, including Remove, Replace, Move and Reset, is
                    // treated as removing targetPlot. A null plot does nothing, and List.Remove
                    // drops only the first matching entry.
                    default:
                        if (plot != null)
                        {
                            var allowablePlotsListRemove = CursorModel.AllowablePlots.ToList();
                            allowablePlotsListRemove.Remove(plot);
                            CursorModel.AllowablePlots = allowablePlotsListRemove.ToArray();
                        }
                        break;
                }
            });
        }

        /// <summary>
        /// Called when a view has been initialized to set up the plots the cursor watches.
        /// </summary>
        /// <param name="newView">The newly initialized cursor view</param>
        protected void SetupNewView(LVMultiPlotCursor newView)
        {
            // Watched plots are rebuilt from the model against the view that CursorElement now
            // returns.
            UpdateAllowablePlots();
        }

        /// <summary>
        /// Turns the model's AllowablePlots into IPlot objects and hands the list to the view.
        /// Plots that resolve to null are dropped, and nothing happens while there is no view.
        /// </summary>
        private void UpdateAllowablePlots()
        {
            // get plot objects from model
            if (CursorElement != null)
            {

                var allowablePlots = new List<IPlot>();
                var cursorModel = Element as NationalInstruments.Controls.SourceModel.CursorModel;
                // Each entry is cast to PlotBaseModel by the foreach, so the list is expected to
                // hold only plot models.
                foreach (PlotBaseModel plotModel in cursorModel.AllowablePlots)
                {
                    var p = GetPlotFromModel(plotModel);
                    if (p != null)
                        allowablePlots.Add(p);
                }
                // The view receives the complete list each time rather than individual additions
                // or removals.
                CursorElement.RebuildAllowablePlots(allowablePlots);
            }
        }

        /// <summary>
        /// Returns the real plot view while the cursor sits in a graph. Otherwise it returns a
        /// MockPlot that carries only the plot's index in its owner's Plots.
        /// </summary>
        private IPlot GetPlotFromModel(PlotBaseModel plotModel)
        {
            if (CursorElement != null && CursorElement.IsParented)
            {
                // The plot's view model is found without a parent view model, and its view is
                // forced into existence so ProxiedElement is usable.
                var plotModelViewModel = (PlotBaseViewModel)EditControl.FindOrCreateViewModelForModel(null, plotModel);
                plotModelViewModel.EnsureViewCreated();
                return (IPlot)plotModelViewModel.ProxiedElement;
            }
            else // if the cursor is not parented, we can't make plot controls, so create a mock one to serve as our target 
            {
                // Example: the third plot of the graph becomes MockPlot(2). Any member of the mock
                // other than Index throws NotSupportedException.
                return (new MockPlot(((IGraphModel)plotModel.Owner).Plots.IndexOf(plotModel)));
            }
        }

        /// <summary>
        /// Internal method to set the label font on the current view
        /// </summary>
        public override void SetLabelFontToView()
        {
            // Unlike InitializeView, this call omits the foreground, so only the font is taken
            // from the model here.
            CursorElement.LabelTemplate = GetLabelTemplateForView(CursorModel.LabelFont, _labelDataTemplateStringFormat);
        }


        /// <summary>
        /// A frozen Freezable cannot be modified, so a frozen presenter is cloned and the clone is
        /// installed on the cursor before it is returned. Later reads get that unfrozen clone. The
        /// cast is a hard one, so a presenter of another type throws.
        /// </summary>
        private ValueFormatterGroup ValueFormatterGroupWithFont
        {
            get
            {
                if (CursorElement.ValuePresenter.IsFrozen)
                {
                    CursorElement.ValuePresenter = (ValuePresenter)CursorElement.ValuePresenter.Clone();
                }
                return (ValueFormatterGroup)CursorElement.ValuePresenter;
            }
        }
        /// <summary>
        /// method to set the content font on current view
        /// </summary>
        public override void SetContentFontToView()
        {
            // Each access to the property repeats the frozen check. After the first clone it
            // returns the same installed object, so all four assignments land on one presenter.
            if (ValueFormatterGroupWithFont != null)
            {
                // The model font is converted into WPF family, size, style and weight. Text
                // decorations are not applied to the value text.
                var font = CursorModel.ContentFont;
                ValueFormatterGroupWithFont.FontFamily = font.AsWpfFontFamily;
                ValueFormatterGroupWithFont.FontSize = font.AsWpfFontSize;
                ValueFormatterGroupWithFont.FontStyle = font.AsWpfFontStyle;
                ValueFormatterGroupWithFont.FontWeight = font.AsWpfFontWeight;
            }
        }

        /// <summary>Monitors changes to a <see cref="LVMultiPlotCursor"/> and changes
        /// in that control should update the underlying model and vice versa.</summary>
        protected class CursorViewMonitor : GraphComponentViewMonitor<LVMultiPlotCursor, NationalInstruments.Controls.SourceModel.CursorModel>
        {
            /// <summary>
            /// Kept so the mouse handlers and the transaction check can reach the owning view model
            /// directly.
            /// </summary>
            private CursorViewModel _cursorViewModel;
            /// <summary>
            /// The most recent deferred crosshair-length write. Both length cases share it, so a
            /// new change can flush one that is still pending.
            /// </summary>
            private Action _changeCrosshairAction;
            /// <summary>
            /// Dispatcher operation for the write above. Its status tells whether that write has
            /// run yet.
            /// </summary>
            private System.Windows.Threading.DispatcherOperation _changeCrosshairDispatcher;
            /// <summary>
            /// Each dependency property listed here is registered below with OnPropertyChanged. Its
            /// registered name is the key that SetProperty and GetModelValue switch on.
            /// </summary>
            public CursorViewMonitor(CursorViewModel owner, LVMultiPlotCursor cursor) : base(owner, cursor,
                LabelProperty,
                SnapToDataProperty,
                SnapToWatchedPlotsOnlyProperty,
                VisibilityProperty,
                ValueProperty,
                ValueVisibilityProperty,
                LabelVisibilityProperty,
                TargetColorProperty,
                HorizontalCrosshairLengthProperty,
                VerticalCrosshairLengthProperty,
                TargetShapeProperty,
                CursorColorProperty,
                AllowablePlotsProperty,
                AxisProperty,
                VerticalScaleProperty)
            {
                // Preview events are used so the transaction opens before the cursor itself
                // handles the press.
                cursor.PreviewMouseLeftButtonDown += CursorOnMouseLeftButtonDown;
                cursor.PreviewMouseLeftButtonUp += CursorOnMouseLeftButtonUp;
                _cursorViewModel = owner;
            }

            private void CursorOnMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
            {
                // Closing the transaction is queued on the dispatcher, together with a check that
                // the view model still has both a view and a model.
                PlatformDispatcher.Current.BeginInvoke(() => this._cursorViewModel.ProxiedElement != null && this._cursorViewModel.Model != null, this.EndInteractionTransaction, nameof(CursorOnMouseLeftButtonUp));
            }

            private void CursorOnMouseLeftButtonDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
            {
                // Opens an interactive transaction owned by this view model. CompleteTransaction
                // or EndInteractionTransaction closes it.
                Owner.TransactionManager.BeginInteractiveTransaction("cursor value change", (CursorViewModel)Owner);
            }


            private void EndInteractionTransaction()
            {
                // Ends the transaction only while this view model still owns it, so an interactive
                // transaction held by another owner is left alone.
                if (_cursorViewModel.TransactionManager.InteractiveTransactionOwner == _cursorViewModel)
                    _cursorViewModel.TransactionManager.EndInteractiveTransaction(_cursorViewModel, cancel: false);
            }
            /// <summary>
            /// Method to find the cursor model that we're monitoring
            /// </summary>
            /// <param name="owner">The view model that owns the intended cursor</param>
            /// <param name="view">The view we monitoring</param>
            /// <returns></returns>
            protected override NationalInstruments.Controls.SourceModel.CursorModel GetModel(ElementViewModel owner, LVMultiPlotCursor view)
            {
                // The model is taken from the owning view model, not from the view.
                return ((CursorViewModel)owner).Model as NationalInstruments.Controls.SourceModel.CursorModel;
            }

            /// <summary>
            /// Method to determine if we need to update the model based on a change to the view
            /// </summary>
            /// <param name="model">The model we want to update</param>
            /// <returns></returns>
            protected override bool ShouldUpdateModelProperty(NationalInstruments.Controls.SourceModel.CursorModel model)
            {
                // A cursor that is not in a graph never writes to the model.
                if (!_cursorViewModel.CursorElement.IsParented)
                    return false;

                // Also requires a transaction manager and enabled notifications. The view model's
                // SetProperty disables notifications while it writes.
                return ((Element)model).TransactionManager != null && !((IViewMonitor)this).DisableViewNotifications;
            }

            /// <summary>
            /// Method to set a model propeties
            /// </summary>
            /// <param name="model">Model to set</param>
            /// <param name="propertyName">Name of the property</param>
            /// <param name="value">Value to set for property</param>
            protected override void SetProperty(NationalInstruments.Controls.SourceModel.CursorModel model, string propertyName, object value)
            {
                switch (propertyName)
                {
                    case "Label":
                        model.Label = value as String;
                        break;
                    case "SnapToData":
                        model.SnapToData = (bool)value;
                        break;
                    case "Visibility":
                        model.Visibility = SMVisibilityConverter.FromVisibility((Visibility)value);
                        break;
                    case "LabelVisibility":
                        model.LabelVisibility = SMVisibilityConverter.FromVisibility((Visibility)value);
                        break;
                    case "ValueVisibility":
                        model.ValueVisibility = SMVisibilityConverter.FromVisibility((Visibility)value);
                        break;
                    case "HorizontalCrosshairLength":
                        // If an earlier deferred length write is still pending, it is aborted and
                        // run now, then the new value is set directly. Example: a horizontal
                        // change is queued and a vertical one arrives before dispatch, so the
                        // horizontal write runs at once and the vertical is set immediately.
                        if(_changeCrosshairDispatcher != null && _changeCrosshairDispatcher.Status  == System.Windows.Threading.DispatcherOperationStatus.Pending)
                        {
                            _changeCrosshairDispatcher.Abort();
                            _changeCrosshairAction();
                            model.HorizontalCrosshairLength = (double)value;
                        }
                        else
                        {
                            // Otherwise the write is wrapped in an action that picks how to use
                            // the transaction manager, and it is queued on the dispatcher.
                            _changeCrosshairAction = () =>
                            {
                                var state = model.TransactionManager.ShouldBeginTransaction();
                                // RequiresTransaction opens and commits a transaction of its own.
                                // TransactionExists writes into the transaction already open.
                                // Failed drops the value, and any other state throws.
                                switch (state)
                                {
                                    case BeginTransactionState.RequiresTransaction:
                                        using (var transaction = model.TransactionManager.BeginTransaction("Changing style of crosshair", TransactionPurpose.None))
                                        {
                                            model.HorizontalCrosshairLength = (double)value;
                                            transaction.Commit();
                                        }
                                        break;
                                    case BeginTransactionState.TransactionExists:
                                        model.HorizontalCrosshairLength = (double)value;
                                        break;
                                    default:
                                        throw new InvalidOperationException("Invalid transaction state setting HorizontalCrosshairLengthName in CursorViewModel");
                                    case BeginTransactionState.Failed:
                                        break;
                                }
                            };
                            this._changeCrosshairDispatcher = this.Dispatcher.BeginInvoke(_changeCrosshairAction);// need to asynchronously change the crosshair length, otherwise it will cause an exception
                        }
                        break;
                    case "VerticalCrosshairLength":
                        // Mirrors the horizontal case, sharing the same pending action and
                        // operation.
                        if (_changeCrosshairDispatcher != null && _changeCrosshairDispatcher.Status  == System.Windows.Threading.DispatcherOperationStatus.Pending)
                        {
                            _changeCrosshairDispatcher.Abort();
                            _changeCrosshairAction();
                            model.VerticalCrosshairLength = (double)value;
                        }
                        else
                        {
                            _changeCrosshairAction = () =>
                            {
                                var state = model.TransactionManager.ShouldBeginTransaction();
                                // Same transaction handling as the horizontal length.
                                switch (state)
                                {
                                    case BeginTransactionState.RequiresTransaction:
                                        using (var transaction = model.TransactionManager.BeginTransaction("Changing style of crosshair", TransactionPurpose.None))
                                        {
                                            model.VerticalCrosshairLength = (double)value;
                                            transaction.Commit();
                                        }
                                        break;
                                    case BeginTransactionState.TransactionExists:
                                        model.VerticalCrosshairLength = (double)value;
                                        break;
                                    default:
                                        throw new InvalidOperationException("Invalid transaction state setting VerticalCrosshairLengthName in CursorViewModel");
                                    case BeginTransactionState.Failed:
                                        break;
                                }
                            };
                            this._changeCrosshairDispatcher = this.Dispatcher.BeginInvoke(_changeCrosshairAction);// need to asynchronously change the crosshair length, otherwise it will cause an exception
                        }
                        break;
                    case "AllowablePlots":
                        // The as cast yields null for any value that is not a PlotsToSearch.
                        var plotsToSearch = value as PlotsToSearch;
                        var graphBase = this._cursorViewModel.CursorElement.GraphParent;
                        var graphBaseModel = ((Element)model).Owner as GraphBaseModel;
                        if (graphBase != null && graphBaseModel != null)
                        {
                            var plotModels = graphBaseModel.Plots.ToArray();
                            // Any, or no filter at all, means no restriction, and this is stored
                            // as an empty array.
                            if (plotsToSearch == PlotsToSearch.Any || plotsToSearch == null)
                            {
                                model.AllowablePlots = new PlotBaseModel[0];
                                break;
                            }
                            else
                            {
                                // Filter picks plot objects from the graph. Each one's Index
                                // selects the plot model at the same position in the owner's
                                // Plots. Example: a filter returning plots 0 and 2 stores
                                // [Plots[0], Plots[2]]. An index past the end of Plots throws.
                                var allowablePlotObservers = plotsToSearch.Filter(graphBase.AllPlots);
                                model.AllowablePlots = allowablePlotObservers.Select(plotObserver => plotModels[((IPlot)plotObserver).Index]).ToArray(); // find the plots whose indexes are the same as the ones in the returned enumerable and put them into an array
                                break;
                            }
                        }
                        else
                        {
                            // Without a graph parent, or when the owner is not a graph model, the
                            // watched plots are cleared.
                            model.AllowablePlots = new PlotBaseModel[0];
                        }
                        break;
                    case "TargetShape":
                        model.TargetShape = (PointShape)value;
                        break;
                    case "SnapToWatchedPlotsOnly":
                        model.SnapToWatchedPlotsOnly = (bool)value;
                        break;
                    case "Axis":
                        // Finds the axis view model whose view is this scale. First throws if no
                        // axis matches.
                        Scale horizontalScale = value.UnwrapTo<Scale>();
                        ScaleBaseViewModel horizontalAxisViewModel = ((IGraphViewModelComponent)this._cursorViewModel).GraphOwner.Axes.First(viewModel => viewModel.ProxiedElement == horizontalScale);
                        model.HorizontalScale = (CartesianAxisModel)horizontalAxisViewModel.Model;
                        break;
                    case "VerticalScale":
                        Scale verticalScale = null;
                        // TryUnwrapTo leaves the scale null when unwrapping fails.
                        value.TryUnwrapTo<Scale>(out verticalScale);
                        // Unlike the horizontal case, a missing match is tolerated: the method
                        // returns without touching the model.
                        ScaleBaseViewModel verticalAxisViewModel = ((IGraphViewModelComponent)this._cursorViewModel).GraphOwner.Axes.FirstOrDefault(viewModel => viewModel.ProxiedElement == verticalScale);
                        if (verticalAxisViewModel == null) // null if we're attempting to bind a graph parented cursor to a legend axis
                            return;
                        model.VerticalScale = (CartesianAxisModel)verticalAxisViewModel.Model;
                        break;
                    case "TargetBrush":
                        var targetBrush = (Brush)value;

                        // Fill depends only on whether the view has a target brush. When filled,
                        // the target color copies the crosshair color rather than the received
                        // brush; otherwise it is transparent.
                        model.Fill = targetBrush != null;
                        model.TargetColor = model.Fill ? model.CrosshairColor : new SMSolidColorBrush(SMColors.Transparent);
                        break;
                    case "CrosshairBrush":
                        // While Fill is on, the target color is kept equal to the new crosshair
                        // color.
                        model.CrosshairColor = (SMSolidColorBrush)SMBrush.FromBrush((Brush)value);
                        if (model.Fill)
                            model.TargetColor = (SMSolidColorBrush)SMBrush.FromBrush((Brush)value);
                        break;
                    case "Value":
                        // Nothing is written while the view model is initializing. An
                        // InvalidCastException from the list conversion is swallowed, which leaves
                        // model.Value unchanged.
                        if (!((CursorViewModel)Owner).IsInitializing && value != null)
                        {
                            try
                            {
                                model.Value = CursorValueConverter.ListToString((IList)value);
                            }
                            catch (InvalidCastException)
                            {
                            }
                        }
                        break;
                }
            }

            /// <summary>Gets the converted view value to the appropriate model format
            /// </summary>
            /// <param name="viewValue">The view value to convert to the model format
            /// </param>
            protected override object GetConvertedViewValue(object viewValue)
            {
                // View brushes are converted into the model's brush type. All other values go to
                // the base conversion.
                if (viewValue is System.Windows.Media.Brush)
                {
                    return SMBrush.FromBrush((Brush)viewValue);
                }
                return base.GetConvertedViewValue(viewValue);
            }

            /// <summary>
            /// Method to get a value from the cursor model. This class overrides this method to return
            /// overriden models under some circumstances
            /// </summary>
            /// <param name="model">The model to get the value from</param>
            /// <param name="propertyName">the name of the property to get</param>
            /// <returns></returns>
            protected override object GetModelValue(NationalInstruments.Controls.SourceModel.CursorModel model, string propertyName)
            {
                // The view's Axis property corresponds to the model's HorizontalScale, so the name
                // is mapped before the read.
                if (propertyName == "Axis")
                    return base.GetModelValue(model, "HorizontalScale");
                else
                    return base.GetModelValue(model, propertyName);
            }

            /// <summary>
            /// Label DependencyProperty
            /// </summary>
            public static readonly DependencyProperty LabelProperty =
                DependencyProperty.Register("Label", typeof(object), typeof(CursorViewMonitor),
                new PropertyMetadata(OnPropertyChanged));

            /// <summary>
            /// SnapToData DependencyProperty
            /// </summary>
            public static readonly DependencyProperty SnapToDataProperty =
                DependencyProperty.Register("SnapToData", typeof(bool), typeof(CursorViewMonitor),
                new PropertyMetadata(OnPropertyChanged));

            /// <summary>
            /// SnapToWatchedPlotsOnly DependencyProperty
            /// </summary>
            public static readonly DependencyProperty SnapToWatchedPlotsOnlyProperty =
                DependencyProperty.Register("SnapToWatchedPlotsOnly", typeof(bool), typeof(CursorViewMonitor),
                new PropertyMetadata(OnPropertyChanged));

            /// <summary>
            /// Visibility Dependency Prperty.  
            /// </summary>
            public static readonly DependencyProperty VisibilityProperty =
                DependencyProperty.Register("Visibility", typeof(Visibility), typeof(CursorViewMonitor),
                new PropertyMetadata(OnPropertyChanged));

            /// <summary>
            /// Value DependencyProperty
            /// </summary>
            public static readonly DependencyProperty ValueProperty =
                DependencyProperty.Register("Value", typeof(IList), typeof(CursorViewMonitor),
                new PropertyMetadata(OnPropertyChanged));

            /// <summary>
            /// ValueVisibility DependencyProperty
            /// </summary>
            public static readonly DependencyProperty ValueVisibilityProperty =
                DependencyProperty.Register("ValueVisibility", typeof(Visibility), typeof(CursorViewMonitor),
                new PropertyMetadata(OnPropertyChanged));

            /// <summary>
            /// LabelVisibility DependencyProperty
            /// </summary>
            public static readonly DependencyProperty LabelVisibilityProperty =
                DependencyProperty.Register("LabelVisibility", typeof(Visibility), typeof(CursorViewMonitor),
                new PropertyMetadata(OnPropertyChanged));

            /// <summary>
            /// TargetColor DependencyProperty
            /// </summary>
            public static readonly DependencyProperty TargetColorProperty =
                DependencyProperty.Register("TargetBrush", typeof(Brush), typeof(CursorViewMonitor),
                new PropertyMetadata(OnPropertyChanged));

            /// <summary>
            /// HorizontalCrosshairLength DependencyProperty
            /// </summary>
            public static readonly DependencyProperty HorizontalCrosshairLengthProperty =
                DependencyProperty.Register("HorizontalCrosshairLength", typeof(double), typeof(CursorViewMonitor),
                new PropertyMetadata(OnPropertyChanged));

            /// <summary>
            /// VerticalCrosshairLength DependencyProperty
            /// </summary>
            public static readonly DependencyProperty VerticalCrosshairLengthProperty =
                DependencyProperty.Register("VerticalCrosshairLength", typeof(double), typeof(CursorViewMonitor),
                new PropertyMetadata(OnPropertyChanged));

            /// <summary>
            /// TargetShape DependencyProperty
            /// </summary>
            public static readonly DependencyProperty TargetShapeProperty =
                DependencyProperty.Register("TargetShape", typeof(PointShape), typeof(CursorViewMonitor),
                new PropertyMetadata(OnPropertyChanged));

            /// <summary>
            /// CursorColor DependencyProperty
            /// </summary>
            public static readonly DependencyProperty CursorColorProperty =
                DependencyProperty.Register("CrosshairBrush", typeof(Brush), typeof(CursorViewMonitor),
                new PropertyMetadata(OnPropertyChanged));

            /// <summary>
            /// AllowablePlots dependency property
            /// </summary>
            public static readonly DependencyProperty AllowablePlotsProperty =
                DependencyProperty.Register("AllowablePlots", typeof(PlotsToSearch), typeof(CursorViewMonitor),
                    new PropertyMetadata(OnPropertyChanged));

            /// <summary>
            /// Vertical Scale DependencyProperty
            /// </summary>
            public static readonly DependencyProperty VerticalScaleProperty =
                DependencyProperty.Register("VerticalScale", typeof(IScale), typeof(CursorViewMonitor),
                new PropertyMetadata(OnPropertyChanged));

            /// <summary>
            /// Horizontal Axis DependencyProperty
            /// </summary>
            public static readonly DependencyProperty AxisProperty =
                DependencyProperty.Register("Axis", typeof(IScaleObserver), typeof(CursorViewMonitor),
                    new PropertyMetadata(OnPropertyChanged));
        }

        #region Mock Implementations

        /// <summary>
        /// Placeholder monitor. It only stores the notification flag, and IsFromView has no setter,
        /// so it is always false.
        /// </summary>
        private sealed class NullViewMonitor : IViewMonitor
        {
            public bool DisableViewNotifications { get; set; }
            public bool IsFromView { get; }
        }



        #endregion Mock Implementations

        #region IInteractiveTransactionOwner

        /// <summary>
        /// Ends the interactive transaction only while this view model owns it, inside an atomic
        /// action, passing the cancel flag through. Nothing happens when there is no transaction
        /// manager.
        /// </summary>
        public void CompleteTransaction(bool cancel)
        {
            var tm = this.TransactionManager;
            if (tm != null)
            {
                if (tm.InteractiveTransactionOwner == this)
                {
                    using (tm.BeginAtomicAction())
                    {
                        tm.EndInteractiveTransaction(this, cancel);
                    }
                }
            }
        }

        public TransactionTransferPolicy NewTransactionStarting(IInteractiveTransactionOwner newTransaction)
        {
            // Keep whatever transaction is open, and remain the interactive transaction owner.
            return TransactionTransferPolicy.KeepCurrentInteractiveTransactionAndOwner;
        }

        #endregion IInteractiveTransactionOwner

        #region Fuse Plotting Experience

        private sealed class MockPlot : IPlot
        {
            public MockPlot(int index)
            {
                Index = index;
            }

            public int Index { get; }

            bool IPlot.AdjustHorizontalScale
            {
                get
                {
                    throw new NotSupportedException();
                }
            }

            bool IPlot.AdjustVerticalScale
            {
                get
                {
                    throw new NotSupportedException();
                }
            }

            object IPlot.Label
            {
                get
                {
                    throw new NotSupportedException();
                }
                set
                {
                    throw new NotSupportedException();
                }
            }

            DataTemplate IPlot.LabelTemplate
            {
                get
                {
                    throw new NotSupportedException();
                }
                set
                {
                    throw new NotSupportedException();
                }
            }

            Visibility IPlot.Visibility
            {
                get
                {
                    throw new NotSupportedException();
                }
                set
                {
                    throw new NotSupportedException();
                }
            }
        }

        #endregion Fuse Plotting Experience

        /// <summary>
        /// Add Element Configuration panel content
        /// </summary>
        /// <param name="context"></param>
        public override void AddConfigurationPanelHeaderContent(ICommandPresentationContext context)
        {
            // The header shows the element icon, its instance name and its type name.
            ConfigurationHeaderHelpers.AddConfigurationHeaderContent(context, ElementViewModel.IconCommand, PanelCommonCommands.HeaderInstanceNameCommand, PanelCommonCommands.HeaderTypeNameCommand);
        }

        /// <summary>
        /// Add specialized command content for this element view model
        /// </summary>
        /// <param name="context">command presentation context</param>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            // Base content is added first, then the cursor's own configuration pane groups.
            base.CreateCommandContent(context);

            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
                {
                    context.Add(GraphCursorCommands.DisplayCursorNameCommand, CheckBoxFactory.ForConfigurationPane);
                    context.Add(GraphCursorCommands.DisplayCursorValueCommand, CheckBoxFactory.ForConfigurationPane);

                    context.Add(GraphCursorCommands.SetCursorFillCommand, CheckBoxFactory.ForConfigurationPane);
                    context.Add(GraphCursorCommands.SetCursorColorCommand, new ColorBoxFactory()
                    {
                        ColorOnly = true,
                        ShowMoreColors = false,
                    });

                    context.Add(GraphCursorCommands.TargetShapeCommand, ChoiceComboBoxFactory.ForConfigurationPane);

                    // Polar graphs get the polar crosshair-length choices; every other owner gets
                    // the standard ones.
                    var parameter = this.CursorModel.Owner is PolarGraphModel ? GraphCursorCommands.CursorPolarCrosshairLengthsCommandParameter : GraphCursorCommands.CursorCrosshairLengthsCommandParameter;
                    context.Add(GraphCursorCommands.CursorCrosshairStyleCommand.SetParameter(parameter), ChoiceComboBoxFactory.ForConfigurationPane);

                    using (context.AddGroup(GraphCommands.LabelFontSubgroupCommand))
                    {
                        FontEditorHelpers.AddFontEditor(context,
                            ContentFontSettingCommand.UIComponentModelLabelFontFamilyCommand,
                            ContentFontSettingCommand.UIComponentModelLabelFontSizeCommand,
                            ContentFontSettingCommand.UIComponentModelLabelFontStyleCommand);
                    }

                    using (context.AddGroup(ContentFontSettingCommand.ContentFontSubgroupCommand))
                    {
                        FontEditorHelpers.AddFontEditor(context,
                            ContentFontSettingCommand.UIComponentModelContentFontFamilyCommand,
                            ContentFontSettingCommand.UIComponentModelContentFontSizeCommand,
                            ContentFontSettingCommand.UIComponentModelContentFontStyleCommand);
                    }

                }

                using (context.AddGroup(ConfigurationPaneCommands.BehaviorGroupCommand))
                {
                    // Snap behavior and watched-plot choices are left out for digital graphs.
                    if(!(((Element)base.Model).Owner is DigitalGraphModel))
                    {
                        context.Add(GraphCursorCommands.CursorSnapBehaviorCommand, ChoiceComboBoxFactory.ForConfigurationPane);
                        context.Add(GraphCursorCommands.CursorAllowablePlotsCommand, CursorAllowablePlotsVisualFactory.ForConfigurationPane);
                    }

                    // The X and Y axis pickers are shown only for Cartesian graphs.
                    if (((Element)base.Model).Owner is CartesianGraphModel)
                    {
                        using (context.AddGroup(GraphCommands.CursorAxesGroupCommand))
                        {
                            context.Add(GraphCursorCommands.SetXAxisForCursorComboBoxCommand, ChoiceComboBoxFactory.ForConfigurationPane);
                            context.Add(GraphCursorCommands.SetYAxisForCursorComboBoxCommand, ChoiceComboBoxFactory.ForConfigurationPane);
                        }
                    }
                }
            }
        }
    }
}
