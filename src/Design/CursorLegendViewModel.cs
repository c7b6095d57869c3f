/*
 * Connects a cursor legend element in the designer to its CursorLegendModel: model property
 * changes are pushed into the CursorLegend view, and changes made in the view are carried back
 * into the model. A nested monitor watches the legend's three column widths. It also opens an
 * interactive transaction on a left-button press and closes it on release, so cursor edits made in
 * the legend belong to one transaction owned by this view model. SetProperty silences that monitor
 * while it writes, so model-to-view updates are not echoed back. When a graph is assigned, the
 * legend takes the graph's children as its cursor source and follows its plot area background.
 * Static shell commands read and write header text and visibility for the selected legends, and
 * run-time column widths and view resizes are copied back into the model.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.MocControls.Palettes.InputsOutputsGroup;
using NationalInstruments.Controls.NativeTarget;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.ExecutionFramework;
using NationalInstruments.Restricted;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using Element = NationalInstruments.SourceModel.Element;


namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Cursor legend view model implementation.
    /// </summary>
    public class CursorLegendViewModel : GraphLegendViewModel, IInteractiveTransactionOwner
    {
        /// <summary>
        /// Cursor legend view model constructor.
        /// </summary>
        /// <param name="model">Model for this view model.</param>
        public CursorLegendViewModel(Element model) : base(model)
        {
        }

        /// <summary>
        /// Watches the legend view and writes its column widths back to the model; it is created in
        /// CreateView for that view instance. It also ties a left-button press and release on the
        /// legend to the start and end of an interactive transaction owned by the view model.
        /// </summary>
        private sealed class CursorLegendViewMonitor : ViewMonitor<CursorLegend, CursorLegendModel>
        {
            /// <summary>
            /// Each property is registered with OnPropertyChanged as its change callback and handed
            /// to the base constructor; the registered names must match the cases in SetProperty
            /// below, or a width change reaches no model property.
            /// </summary>
            public static readonly DependencyProperty NameColumnWidthProperty = DependencyProperty.Register("NameColumnWidth", typeof (Object), typeof (CursorLegendViewMonitor), new PropertyMetadata(OnPropertyChanged));
            public static readonly DependencyProperty XColumnWidthProperty = DependencyProperty.Register("XColumnWidth", typeof (Object), typeof (CursorLegendViewMonitor), new PropertyMetadata(OnPropertyChanged));
            public static readonly DependencyProperty YColumnWidthProperty = DependencyProperty.Register("YColumnWidth", typeof (Object), typeof (CursorLegendViewMonitor), new PropertyMetadata(OnPropertyChanged));

            /// <summary>
            /// Kept as the typed owner so the handlers can reach the transaction manager, the
            /// proxied element and the model without casting Owner each time.
            /// </summary>
            private readonly CursorLegendViewModel _legendViewModel;

            public CursorLegendViewMonitor(CursorLegendViewModel owner, CursorLegend legend)
                : base(owner, legend, NameColumnWidthProperty, XColumnWidthProperty, YColumnWidthProperty)
            {
                // Preview (tunnelling) events are used so the transaction begins before the
                // legend's own handlers for the same press run.
                legend.PreviewMouseLeftButtonDown += CursorLegendOnMouseLeftButtonDown;
                legend.PreviewMouseLeftButtonUp += CursorLegendOnMouseLeftButtonUp;
                _legendViewModel = owner;
            }

            private void CursorLegendOnMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
            {
                // Ending is queued on the dispatcher rather than run here, with a condition
                // requiring that the view model still has a proxied element and a model;
                // EndInteractionTransaction then checks ownership itself, so a release without a
                // matching press changes nothing.
                PlatformDispatcher.Current.BeginInvoke(
                    () => _legendViewModel.ProxiedElement != null && _legendViewModel.Model != null,
                    EndInteractionTransaction, "CursorLegendOnMouseLeftButtonUp");
            }

            private void CursorLegendOnMouseLeftButtonDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
            {
                // Only presses whose original source is the legend or lies inside it open the
                // transaction; the owner is passed so GetTransactionPurpose and
                // EndInteractionTransaction can later recognise it.
                if (VisualTreeWalker.FindSelfOrAncestorOfType<CursorLegend>(
                    (PlatformVisual) (UIElement) mouseButtonEventArgs.OriginalSource) != null)
                    Owner.TransactionManager.BeginInteractiveTransaction("cursor value change",
                        (CursorLegendViewModel) Owner);
            }

            private void EndInteractionTransaction()
            {
                // Ends with cancel set to false, keeping the changes; if another owner holds the
                // interactive transaction, it is left alone.
                if (_legendViewModel.TransactionManager.InteractiveTransactionOwner == _legendViewModel)
                    _legendViewModel.TransactionManager.EndInteractiveTransaction(_legendViewModel, false);
            }

            protected override CursorLegendModel GetModel(ElementViewModel owner, CursorLegend view)
            {
                // Uses 'as', so a model of another type yields null instead of throwing.
                return ((CursorLegendViewModel) owner).Model as CursorLegendModel;
            }

            protected override void SetProperty(CursorLegendModel model, string propertyName, Object value)
            {
                // Maps a watched property name to the matching model width; the value is unboxed
                // as a double, so it must hold a boxed double, and any other name is ignored.
                switch (propertyName)
                {
                    case "NameColumnWidth":
                        model.NameColumnWidth = (double) value;
                        break;
                    case "XColumnWidth":
                        model.XColumnWidth = (double) value;
                        break;
                    case "YColumnWidth":
                        model.YColumnWidth = (double) value;
                        break;
                }
            }

            protected override TransactionPurpose GetTransactionPurpose(CursorLegendModel model, string propertyName)
            {
                // While this view model owns the interactive transaction opened on mouse down,
                // width changes are marked NonUser; at any other time they count as User changes.
                return Owner.TransactionManager.InteractiveTransactionOwner == Owner ? TransactionPurpose.NonUser : TransactionPurpose.User;
            }

            private bool IsValidOperation()
            {
                return _legendViewModel.ProxiedElement != null && _legendViewModel.Model != null;
            }
        }
        /// <summary>
        /// Null until CreateView runs, which is why SetProperty and Removed test it before touching
        /// its notification flag.
        /// </summary>
        private CursorLegendViewMonitor _cursorLegendMonitor;

        private CursorLegendModel CursorLegendModel
        {
            // Direct cast, so it throws if Model is not a CursorLegendModel.
            get { return (CursorLegendModel) Model; }
        }

        /// <inheritdoc />
        protected override ResourceUri ForegroundUri
        {
            // A new ResourceUri is built on each read, resolved relative to this type.
            get { return new ResourceUri(typeof(CursorLegendViewModel), "Resources/FrontPanel/NeutralCursorLegend"); }
        }

        /// <inheritdoc />
        public override bool SnapTo
        {
            get { return false; }
        }

        /// <inheritdoc />
        public override ResizeDirections ResizeDirections
        {
            // The legend can be resized from every side, while ViewSizeMode below reports that
            // size modes are not supported.
            get { return ResizeDirections.All; }
        }

        /// <inheritdoc />
        public override NationalInstruments.Design.ViewSizeMode ViewSizeMode
        {
            get { return NationalInstruments.Design.ViewSizeMode.NotSupported; }
        }

        /// <inheritdoc />
        public override object CreateView()
        {
            // The monitor must be attached to the same instance the base created; the cast assumes
            // base.CreateView returns a CursorLegend.
            var view = base.CreateView();
            _cursorLegendMonitor = new CursorLegendViewMonitor(this, (CursorLegend) view);
            return view;
        }

        private void TryHookUpCursorLegendToGraphContextMenu(CursorLegend legend)
        {
            // Skips hooking when there is no graph yet or no legend; it is called both when the
            // Graph property arrives and when a new view is bound, since either may happen first.
            if (GraphModel != null && legend != null)
                GraphModel.HookUpCursorLegendToContextMenu(legend);
        }

        /// <inheritdoc />
        protected override System.Collections.Generic.IEnumerable<UIComponentViewModel> LegendItems
        {
            // The graph's cursors are the legend rows; the cast throws if the graph view model
            // does not implement IGraphViewModelWithCursors.
            get { return ((IGraphViewModelWithCursors) GraphModel).Cursors; }
        }

        /// <inheritdoc />
        public override void Removed()
        {
            base.Removed();

            // After removal the monitor stops forwarding view changes, so a removed legend cannot
            // write widths into its model; nothing here turns them back on.
            if (_cursorLegendMonitor != null)
                ((IViewMonitor)_cursorLegendMonitor).DisableViewNotifications = true;
        }

        /// <inheritdoc />
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // Notifications are switched off while model values are written into the view, so the
            // monitor does not treat these writes as edits and send them back to the model; they
            // are switched on again after the switch.
            if (_cursorLegendMonitor != null)
                ((IViewMonitor)_cursorLegendMonitor).DisableViewNotifications = true;
            switch (identifier.Name)
            {
                case "Graph":
                    // A null graph leaves the legend's current cursor source and background
                    // binding in place.
                    if (value != null)
                    {
                        // The graph's view must exist before its ProxiedElement is read as a
                        // LayeredGraph on the following lines.
                        UIViewModelHelpers.EnsureViewCreated(GraphModel);
                        TryHookUpCursorLegendToGraphContextMenu(ProxiedElement as CursorLegend);
                        // The legend takes the LayeredGraph's Children collection itself as its
                        // cursor source rather than a separate list.
                        CursorLegendElement.CursorsSource = ((LayeredGraph) GraphModel.ProxiedElement).Children;
                        // Binding ItemBackground to the graph's PlotAreaBackground makes legend
                        // rows follow later changes to the plot area background without another
                        // SetProperty call.
                        var cursorLegendBinding = new System.Windows.Data.Binding
                        {
                            Path = new PropertyPath(LayeredGraph.PlotAreaBackgroundProperty),
                            Source = GraphModel.ProxiedElement,
                        };
                        CursorLegendElement.SetBinding(CursorLegend.ItemBackgroundProperty, cursorLegendBinding);
                    }
                    break;
                case "DefaultCursorForeground":
                    if (value != null)
                        CursorLegendElement.DefaultCursorForeground = CursorLegendModel.DefaultCursorForeground.ToBrush();
                    break;
                case "DefaultCursorValuePresenter":
                    // A new converter turns the model value into a ValuePresenter on each change;
                    // the cast throws if ConvertFrom returns another type.
                    var converter = new NationalInstruments.Controls.Converters.ValuePresenterConverter();
                    CursorLegendElement.DefaultCursorValuePresenter = (ValuePresenter) converter.ConvertFrom(value);
                    break;
                case "LegendHeaderVisibility":
                    // SMVisibility is mapped to WPF Visibility by the runtime converter.
                    CursorLegendElement.LegendHeaderVisibility =
                        NationalInstruments.Controls.Runtime.SMVisibilityConverter.ToVisibility((SMVisibility) value);
                    break;
                case "NameHeaderName":
                    // Header texts are cast directly, so a null value passes through to the legend
                    // unchanged.
                    CursorLegendElement.NameHeaderName = (string) value;
                    break;
                case "XHeaderName":
                    CursorLegendElement.XHeaderName = (string) value;
                    break;
                case "YHeaderName":
                    CursorLegendElement.YHeaderName = (string) value;
                    break;
                case "NameColumnWidth":
                    // Width values must be boxed doubles; these are the writes the monitor would
                    // otherwise echo back into the model.
                    CursorLegendElement.NameColumnWidth = (double)value;
                    break;
                case "XColumnWidth":
                    CursorLegendElement.XColumnWidth = (double)value;
                    break;
                case "YColumnWidth":
                    CursorLegendElement.YColumnWidth = (double)value;
                    break;
                default:
                    // Properties not handled here go to the base legend view model.
                    base.SetProperty(identifier, value);
                    break;
            }
            if (_cursorLegendMonitor != null)
                ((IViewMonitor)_cursorLegendMonitor).DisableViewNotifications = false;
        }
        #region IIntractiveTransactionOwner

        /// <inheritdoc />
        public void CompleteTransaction(bool cancel)
        {
            ITransactionManager manager = TransactionManager;
            // Only ends the interactive transaction when this view model is its owner, inside an
            // atomic action so the end is applied as one step; cancel is passed through unchanged.
            if (manager != null && manager.InteractiveTransactionOwner == this)
            {
                using (manager.BeginAtomicAction())
                {
                    manager.EndInteractiveTransaction(this, cancel);
                }
            }
        }

        /// <inheritdoc />
        public TransactionTransferPolicy NewTransactionStarting(IInteractiveTransactionOwner newTransaction)
        {
            // While this legend owns an interactive transaction, a request from any other owner to
            // start one is refused.
            return TransactionTransferPolicy.RejectNewTransaction;
        }

        #endregion
        #region Commands

        /// <summary>
        /// Command to allow the user to show or hide the header in the <see cref="CursorLegend"/>.
        /// </summary>
        public static readonly ShellSelectionRelayCommand HeaderVisibilityCommand = new ShellSelectionRelayCommand(SetHeaderVisibility, CanSetHeaderVisibility)
        {
            LabelTitle = LocalizedStrings.CursorLegendCommands_HeaderVisibilityCommandName,
            UIType = "checkBox",
            UniqueId = "NI.CursorLegendCommands:HeaderVisibilityCommand"
        };

        /// <summary>
        /// Command to allow the user to change the name header in the <see cref="CursorLegend"/>.
        /// </summary>
        public static readonly ShellSelectionRelayCommand NameHeaderCommand = new ShellSelectionRelayCommand(SetNameHeader, CanSetNameHeader)
        {
            LabelTitle = LocalizedStrings.CursorLegendCommands_NameHeaderContentCommandName,
            UIType = "textBox",
            UniqueId = "NI.CursorLegendCommands:NameHeaderCommand"
        };

        /// <summary>
        /// Command to allow the user to change the x header in the <see cref="CursorLegend"/>.
        /// </summary>
        public static readonly ShellSelectionRelayCommand XHeaderCommand = new ShellSelectionRelayCommand(SetXHeader, CanSetXHeader)
        {
            LabelTitle = LocalizedStrings.CursorLegendCommands_XHeaderContentCommandName,
            UIType = "textBox",
            UniqueId = "NI.CursorLegendCommands:XHeaderCommand"
        };

        /// <summary>
        /// Command to allow the user to change the y header in the <see cref="CursorLegend"/>.
        /// </summary>
        public static readonly ShellSelectionRelayCommand YHeaderCommand = new ShellSelectionRelayCommand(SetYHeader, CanSetYHeader)
        {
            LabelTitle = LocalizedStrings.CursorLegendCommands_YHeaderContentCommandName,
            UIType = "textBox",
            UniqueId = "NI.CursorLegendCommands:YHeaderCommand"
        };

        /// <inheritdoc />
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            // Base content is added first; the X and Y header commands are then placed in the
            // layout group of the configuration pane.
            base.CreateCommandContent(context);
            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.LayoutGroupCommand))
                {
                    context.Add(XHeaderCommand);
                    context.Add(YHeaderCommand);
                }
            }

        }

        /// <inheritdoc />
        public override void OnRunFinished(PlatformVisual runtimeVisual)
        {
            base.OnRunFinished(runtimeVisual);

            // Update the model's column resize properties
            CursorLegend legend = (CursorLegend) runtimeVisual;
            // Column widths changed during the run live only on the runtime visual, so they are
            // copied into the model when the run ends; the cast throws if runtimeVisual is not a
            // CursorLegend.
            CursorLegendModel.XColumnWidth = legend.XColumnWidth;
            CursorLegendModel.YColumnWidth = legend.YColumnWidth;
            CursorLegendModel.NameColumnWidth = legend.NameColumnWidth;
        }

        private static bool CanSetHeaderVisibility(ICommandParameter parameter, System.Collections.Generic.IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // For a checkable parameter, the check state is computed from the header visibility of
            // every selected CursorLegendModel; the command always reports that it can run.
            var command = parameter as ICheckableCommandParameter;
            if (command != null)
            {
                var selectedModels = selection.GetSelectedModels<CursorLegendModel>();
                command.IsChecked = selectedModels.GetCheckedState(
                    model => model.LegendHeaderVisibility == SMVisibility.Visible);
            }
            return true;
        }

        private static void SetHeaderVisibility(ICommandParameter parameter, System.Collections.Generic.IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var selectedModels = selection.GetSelectedModels<CursorLegendModel>();
            //If the selected Models have the same Visibility, the command should work in the opposite direction. (ie. first click should show the header)
            if (selectedModels.Any())
            {
                bool? isAlreadyVisible = selectedModels.GetCheckedState(
                    model => model.LegendHeaderVisibility == SMVisibility.Visible);
                // Only a state of false turns headers on; true and any other result collapse them.
                // Example: if GetCheckedState returns null for one visible and one hidden legend,
                // both become Collapsed.
                SMVisibility nextVisibilityState = isAlreadyVisible == false ? SMVisibility.Visible : SMVisibility.Collapsed;
                // One transaction from the first model's manager covers every selected model and
                // is committed once; an empty selection never reaches this point because of the
                // Any check.
                using (var transaction = selectedModels.First().TransactionManager.BeginTransaction("Set LegendHeaderVisibility"))
                {
                    selectedModels.SafeForEach(model =>
                    {
                        model.LegendHeaderVisibility = nextVisibilityState;
                    });
                    transaction.Commit();
                }
            }
        }

        private static void SetNameHeader(ICommandParameter parameter, System.Collections.Generic.IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // Parameters other than TextCommandParameter are ignored.
            var nameHeaderCommand = parameter as TextCommandParameter;
            if (nameHeaderCommand != null)
            {
                string header = nameHeaderCommand.Text;
                // Null or empty text is ignored, so a header cannot be cleared through this
                // command.
                if (string.IsNullOrEmpty(header))
                    return;
                // Only CursorLegendViewModel entries of the selection are used, and
                // TransactOnElements applies the text to each of their models.
                selection
                    .OfType<CursorLegendViewModel>()
                    .WhereNotNull()
                    .GetSelectedModels<CursorLegendModel>()
                    .TransactOnElements("Set name header content", model => model.NameHeaderName = header);
            }
        }

        private static bool CanSetNameHeader(ICommandParameter parameter, System.Collections.Generic.IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // Fills the text box from the NameHeaderName of the selected legends through
            // GetSelectedValueClass; when that gives null the text box keeps its current text.
            string nameHeaderContent = selection.OfType<CursorLegendViewModel>()
                .WhereNotNull()
                .GetSelectedValueClass((CursorLegendModel model) => model.NameHeaderName);
            if (nameHeaderContent != null)
            {
                var nameHeaderCommand = parameter as TextCommandParameter;
                if (nameHeaderCommand != null)
                    nameHeaderCommand.Text = nameHeaderContent;
            }
            return true;
        }

        private static void SetXHeader(ICommandParameter parameter, System.Collections.Generic.IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var xHeaderCommand = parameter as TextCommandParameter;
            if (xHeaderCommand != null)
            {
                string header = xHeaderCommand.Text;
                // Same rule as SetNameHeader: null or empty text leaves every X header unchanged.
                if (string.IsNullOrEmpty(header))
                    return;
                selection
                    .OfType<CursorLegendViewModel>()
                    .WhereNotNull()
                    .GetSelectedModels<CursorLegendModel>()
                    .TransactOnElements("Set X header content", model => model.XHeaderName = header);
            }
        }

        private static bool CanSetXHeader(ICommandParameter parameter, System.Collections.Generic.IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // Follows CanSetNameHeader, but reads XHeaderName.
            string xHeaderContent = selection.OfType<CursorLegendViewModel>()
                .WhereNotNull()
                .GetSelectedValueClass((CursorLegendModel model) => model.XHeaderName);
            if (xHeaderContent != null)
            {
                var xHeaderCommand = parameter as TextCommandParameter;
                if (xHeaderCommand != null)
                    xHeaderCommand.Text = xHeaderContent;
            }
            return true;
        }

        private static void SetYHeader(ICommandParameter parameter, System.Collections.Generic.IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var yHeaderCommand = parameter as TextCommandParameter;
            if (yHeaderCommand != null)
            {
                string header = yHeaderCommand.Text;
                // Same rule as SetNameHeader: null or empty text leaves every Y header unchanged.
                if (string.IsNullOrEmpty(header))
                    return;
                selection
                    .OfType<CursorLegendViewModel>()
                    .WhereNotNull()
                    .GetSelectedModels<CursorLegendModel>()
                    .TransactOnElements("Set Y header content", model => model.YHeaderName = header);
            }
        }

        private static bool CanSetYHeader(ICommandParameter parameter, System.Collections.Generic.IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // Follows CanSetNameHeader, but reads YHeaderName.
            string yHeaderContent = selection.OfType<CursorLegendViewModel>()
                .WhereNotNull()
                .GetSelectedValueClass((CursorLegendModel model) => model.YHeaderName);
            if (yHeaderContent != null)
            {
                var yHeaderCommand = parameter as TextCommandParameter;
                if (yHeaderCommand != null)
                    yHeaderCommand.Text = yHeaderContent;
            }
            return true;
        }
        #endregion

        #region IDiagramItemViewModel Methods
        /// <summary>
        /// Determines whether the current DiagramItem is selectable from the
        /// perspective of the diagram's views.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>
        /// true if selectable, otherwise false.
        /// </returns>
        public override bool IsSelectable(PlatformVisual source)
        {
            CursorLegend legend = CursorLegendElement;
            // Hidden and Collapsed legends, and a view model with no legend element, cannot be
            // selected.
            return !(legend == null) && legend.Visibility == Visibility.Visible;
        }
        #endregion


        #region LegendViewModel Overrides
        private CursorLegend CursorLegendElement
        {
            // Direct cast of ProxiedElement: null stays null, any other type throws.
            get { return (CursorLegend) ProxiedElement; }
        }

        /// <inheritdoc />
        protected override object CreateLegendView()
        {
            // Each call returns a new, unconfigured CursorLegend; its graph link, headers and
            // widths are filled in later through SetProperty.
            return new CursorLegend();
        }

        private void InitializeView(CursorLegend legend)
        {
            // OnBoundViewChanged removes this mouse handler from the previous view's legend, so
            // handlers do not pile up across rebinds.
            legend.MouseMove += LegendOnMouseMove;
            CursorLegendCommandHost.SetAttachContextMenu(legend, true);
        }

        private bool CanDeleteCursor()
        {
            return false;
        }

        private void LegendHandleChangeCursorColor(CursorBase cursor, Brush brush)
        {
            var target = ProxiedElement as CursorLegend;
            var cartesianGraph = ((CursorLegendModel) Model).Graph as CartesianGraphModel;
            int index = target.CursorsSource.IndexOf(cursor);
            if (cartesianGraph != null && index != -1)
            {
                using (var tran = cartesianGraph.Cursors[index].TransactionManager.BeginTransaction("Changing style of crosshair"))
                {
                    cartesianGraph.Cursors[index].CrosshairColor = (SMSolidColorBrush) SMBrush.FromBrush(brush);
                    if (cartesianGraph.Cursors[index].Fill)
                        cartesianGraph.Cursors[index].TargetColor = (SMSolidColorBrush) SMBrush.FromBrush(brush);
                    tran.Commit();
                }
            }
        }

        private void LegendOnMouseMove(object sender, MouseEventArgs mouseEventArgs)
        {
            // Delegates to the base helper, typed with CursorModel as the item model and
            // DataGridRow as the row container.
            TryHookUpItemViewModelToViewOnMouseMove<CursorModel, LVMultiPlotCursor, System.Windows.Controls.DataGridRow>(mouseEventArgs);
        }

        /// <inheritdoc />
        protected override void OnBoundViewChanged(PlatformVisual oldView)
        {
            base.OnBoundViewChanged(oldView);

            if (oldView != null)
            {
                // Handlers are detached from the old view first, so an unbound view no longer
                // feeds its size or mouse moves into this view model.
                oldView.AsFrameworkElement.SizeChanged -= OnSizeChanged;
                CursorLegend legend = oldView.Children.OfType<CursorLegend>().FirstOrDefault();
                if (legend != null)
                {
                    legend.MouseMove -= LegendOnMouseMove;
                }
            }

            // The new view gets the size handler; the legend hookups run only when a proxied
            // legend exists.
            if (View != null)
            {
                View.AsFrameworkElement.SizeChanged += OnSizeChanged;
                if (CursorLegendElement != null)
                {
                    TryHookUpCursorLegendToGraphContextMenu(CursorLegendElement);
                    InitializeView(CursorLegendElement);
                }
            }
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Only the width is stored, converted to float, inside a top-level transaction marked
            // NonUser so the resize is not recorded as a user change.
            TransactionManager.TransactTopLevel("Update cursor legend model size", TransactionPurpose.NonUser, () =>
            {
                Model.Width = (float) e.NewSize.Width;
            });
        }
        #endregion

    }
}
