using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using Panel = System.Windows.Controls.Panel;
using DataValues = NationalInstruments.DataValues;
using DynamicProperties = NationalInstruments.DynamicProperties;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View model for <see cref="LVTabItem"/>
    /// </summary>
    public class LVTabItemViewModel : LayoutControlViewModel, ISearchablePresentation, ITextEditable, IRunnableUIViewModel
    {
        /// <summary>
        /// Creates a new instance of <see cref="LVTabItemViewModel"/>
        /// </summary>
        /// <param name="model">Underlining model of the view model</param>
        public LVTabItemViewModel(Element model) : base(model)
        {
        }
        /// <summary>
        /// Static Resource URI of the large Foreground Image
        /// </summary>
        protected override ResourceUri ForegroundUri => new ResourceUri(typeof(LVTabItemViewModel), @"Resources/FrontPanel/NeutralTabItem");

        /// <summary>
        /// Overrides the <see cref="P:IViewElementViewModel.Moveable"/> getter from
        /// <see cref="ViewElementViewModel"/> to disallow moving.
        /// </summary>
        public override bool Moveable => false;

        /// <summary>
        /// Overrides the <see cref="P:IViewElementViewModel.Resizable"/> getter from
        /// <see cref="ViewElementViewModel"/> to disallow resizing.
        /// </summary>
        public override bool Resizable => false;

        /// <summary>
        /// Tab Item can not be reparented.
        /// </summary>
        public override bool Reparentable => false;

        /// <summary>
        /// Cannot add children to <see cref="LVTabItem"/>
        /// </summary>
        /// <param name="infos">The reparenting information.</param>
        /// <returns>This method always returns <see langword="false"/></returns>
        public override bool CanAddChildren(IEnumerable<ReparentingInformation> infos) => false;

        /// <summary>
        /// Cannot Remove children from <see cref="LVTabItem"/>
        /// </summary>
        /// <param name="infos">The reparenting information.</param>
        /// <returns>This method always returns <see langword="false"/></returns>
        public override bool CanRemoveChildren(IEnumerable<ReparentingInformation> infos) => false;

        /// <summary>
        /// Gets the Skin Types are associated with a Tab Item Control
        /// </summary>
        public override IEnumerable<Type> SkinTypes => Enumerable.Empty<Type>(); 
        
        /// <summary>
        /// Sets various properties on the <see cref="LVTabItem"/>.
        /// Called by <see cref="ElementViewModel.OnModelPropertyChanged"/> when a model
        /// property changes.
        /// </summary>
        /// <param name="identifier">Property being set.</param>
        /// <param name="value">Value to set the property to.</param>
        protected override void SetProperty(DynamicProperties.PropertySymbol identifier, object value)
        {
            // TabItemView is set only in CreateView. Property changes are written straight to that
            // view.
            var item = TabItemView;
            switch (identifier.Name)
            {
                // Inline editing compares against this view header in CanEditText, so the view
                // header has to follow the model header.
                case LVTabItemModel.HeaderName:
                    item.Header = (string)value;
                    break;
                case VisualModel.ControlDesignInfoPropertyName:
                    // The palette is applied without awaiting it, so this returns before the tab
                    // item's colors change.
                    ControlColorTable.SetThemeColorPaletteAsync(item,
                                                  (DataValues.ControlDesignPair)value,
                                                  (Element)Model, Host)
                                                  .IgnoreAwait();
                    break;
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        /// <summary>
        /// Determines if this <see cref="LVTabItemViewModel"/> edits the given <see cref="Element"/>.
        /// </summary>
        /// <param name="modelElement">Model whose ownership determines edit rights.</param>
        /// <returns>True if this view model edits the model element; otherwise, false.</returns>
        public virtual bool EditsModelElement(Element modelElement) => Model.IsAncestorOf(modelElement);

        /// <summary>
        /// Finds model element owned by the this <see cref="LVTabItemViewModel"/>.
        /// </summary>
        /// <param name="modelElement">Model to find the view model for.</param>
        /// <param name="options">Find view model options.</param>
        /// <param name="findComplete">The callback to invoke when the selection is completed.</param>
        public virtual void FindViewModelForModelElement(Element modelElement, FindViewModelOptions options, Action<IViewModel> findComplete)
        {
            // Finding an element inside this tab brings the tab to the front by setting the owning
            // tab control's SelectedIndex to this tab's index.
            var tabControlModel = Model.Owner as LVTabControlModel;
            var tabItemModel = Model as LVTabItemModel;
            if (tabItemModel != null)
            {
                int modelIndex = tabControlModel.Tabs.IndexOf(tabItemModel);
                // A transaction is opened only when the selection actually changes, so finding an
                // element in the tab that is already selected adds no undo entry.
                if (tabControlModel.SelectedIndex != modelIndex)
                {
                    //Switch selected tab item
                    using (var transaction = TransactionManager.BeginTransaction(
                        "Switch to tab",
                        TransactionPurpose.User))
                    {
                        tabControlModel.SelectedIndex = modelIndex;
                        transaction.Commit();
                    }
                }
            }
            findComplete(this);
        }
        
        protected override void OnAddedToVisualTree()
        {
            base.OnAddedToVisualTree();
            // This runs after the base call so that ParentViewModel and the tab item view are both
            // available when the brushes are copied from the tab control.
            InitializeTabItemBrushesWithTabControlBrushValues();
        }
        
        // Sets the theme brush overrides on the tab item's view to match the corresponding
        // backgrounds of the parent tab control. The tab item should match the tab control in those
        // cases.
        // There are no theme brush overrides for the foreground brushes on the tab item and
        // so for that reason, set the view's foreground brush values directly from the tab control model foreground brushes.
        private void InitializeTabItemBrushesWithTabControlBrushValues()
        {
            // Brushes can only be applied once CreateView has built the view.
            if (TabItemView == null)
            {
                return;
            }
            var tabControlModel = (LVTabControlModel)Model.Owner;
            var tabControlVM = (IUIViewModel)ParentViewModel;
            tabControlVM.SetThemeBrushOverrideOnView(TabItemView, VisualModel.BackgroundSymbol, tabControlModel.Background);
            tabControlVM.SetThemeBrushOverrideOnView(TabItemView, LVTabControlModel.InactiveBackgroundSymbol, tabControlModel.InactiveBackground);
            
            // These foreground values are copied once, when the tab is added to the visual tree.
            // ModelPropertyChanged keeps only the two background brushes in sync after that.
            SMBrush foreground = new SMSolidColorBrush(tabControlModel.Foreground);
            TabItemView.Foreground = foreground.ToBrush();
            
            SMBrush inactiveForeground = new SMSolidColorBrush(tabControlModel.InactiveForeground);
            TabItemView.HeaderForeground = inactiveForeground.ToBrush();
        }

        /// <summary>
        /// Called just after a model property has been processed.
        /// Allows the derived class to track a property that was changed in the model
        /// that may be needed for deserialization.
        /// </summary>
        /// <param name="modelElement">The element that has changed.</param>
        /// <param name="propertyName">The name of the property that has changed.</param>
        /// <param name="transactionItem"><see cref="TransactionItem"/> associated with the transaction.</param>
        public override void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
        {
            base.ModelPropertyChanged(modelElement, propertyName, transactionItem);
            // Change notifications also arrive for the owning tab control model. They are mirrored
            // only when this tab already has a view to update.
            if (modelElement is LVTabControlModel tabControlModel && TabItemView != null)
            {
                UpdateTabItemBackgroundBrushesWhenTabControlBrushesChanged(propertyName, tabControlModel);
            }
        }

        /// <summary>
        /// Only Background and InactiveBackground are mirrored. Any other tab control property name
        /// is ignored here.
        /// </summary>
        private void UpdateTabItemBackgroundBrushesWhenTabControlBrushesChanged(string propertyName, LVTabControlModel tabControlModel)
        {
            var tabControlVM = (IUIViewModel)ParentViewModel;
            if (propertyName == VisualModel.BackgroundPropertyName)
            {
                tabControlVM.SetThemeBrushOverrideOnView(TabItemView, VisualModel.BackgroundSymbol, tabControlModel.Background);
            }
            else if (propertyName == LVTabControlModel.InactiveBackgroundName)
            {
                tabControlVM.SetThemeBrushOverrideOnView(TabItemView, LVTabControlModel.InactiveBackgroundSymbol, tabControlModel.InactiveBackground);
            }
        }
        
        /// <summary>
        /// Strong typed <see cref="LVTabItemModel"/> from <see cref="LayoutControlViewModel.Model"/> property
        /// </summary>
        private LVTabItemModel TabItemModel => Model as LVTabItemModel;
        /// <summary>
        /// Gets the CanvasChild of <see cref="TabItemModel"/>
        /// </summary>
        private CanvasModel CanvasChild => TabItemModel.Components.OfType<CanvasModel>().First();
        
        /// <summary>
        /// Strong typed <see cref="LVTabItem"/> from <see cref="ElementViewModel.View"/> property
        /// </summary>
        public LVTabItem TabItemView { get; private set; }
        
        /// <summary>
        /// Casted content of the <see cref="LVTabItem"/> to <see cref="Grid"/>.
        /// </summary>
        private Grid ContentContainer => TabItemView?.Content as Grid;

        /// <summary>
        /// Create Call-back for <see cref="LVTabItem"/>.
        /// </summary>
        /// <returns>Created <see cref="LVTabItem"/></returns>
        public override object CreateView()
        {
            var item = new LVTabItem();
            // TabItemView is stored before handlers are attached. LazyCreateContent and the brush
            // code read it later.
            TabItemView = item;
            // Selecting the tab is what builds its content, so unselected tabs stay empty.
            item.AddHandler(Selector.SelectedEvent, new RoutedEventHandler(HandleSelectionChanged));
            DesignerNodeProperties.SetModelElement(item, Model);
            // Both context menu handlers move the menu target from the tab item to the owning tab
            // control.
            ContextMenuSupport.AddPreviewCreateContextMenuHandler(item, HandlePreviewCreateContextMenu);
            ContextMenuSupport.AddCreateContextMenuHandler(item, HandleCreateContextMenu);
            return item;
        }

        /// <summary>
        /// Add configuration panel header.
        /// </summary>
        /// <param name="context">The command presentation context to use when adding content.</param>
        public override void AddConfigurationPanelHeaderContent(ICommandPresentationContext context)
        {
            ConfigurationHeaderHelpers.AddConfigurationHeaderContent(context,
                    IconCommand,
                    TabControlCommands.HeaderInstanceNameCommand,
                    PanelCommonCommands.HeaderTypeNameCommand);
        }

        /// <summary>
        /// Create Configuration panel.
        /// </summary>
        /// <param name="context">The command presentation context to use when adding content.</param>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);
            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.LayoutGroupCommand))
                {
                    // First throws if the tab item has no CanvasModel. The tab order editor works
                    // on this tab's canvas.
                    CanvasModel canvasModel = Model.Components.OfType<CanvasModel>().First();

                    context.Add(TabOrderCommands.TabOrderChangeCommand.SetParameter(new TabOrderSetCommandParameter { Owner = canvasModel }), new TabOrderItemsEditorVisualFactory());
                }
            }
        }

        private void HandlePreviewCreateContextMenu(object sender, RoutedEventArgs routedEventArgs)
        {
            var eventArgs = (CreateContextMenuRoutedEventArgs)routedEventArgs;
            // In the preview phase, a menu raised on the tab item is attributed to the parent tab
            // control view model.
            if (ReferenceEquals(eventArgs.ViewModelSource, this))
            {
                eventArgs.ViewModelSource = ParentViewModel;
            }
        }
        
        private void HandleCreateContextMenu(object sender, RoutedEventArgs routedEventArgs)
        {
            var eventArgs = (CreateContextMenuRoutedEventArgs)routedEventArgs;
            if (ReferenceEquals(eventArgs.ViewModelSource, this))
            {
                eventArgs.ViewModelSource = ParentViewModel;
            }

            // The tab item and its direct children (its canvas) are replaced by the tab control.
            // If several of them are selected, the parent appears once for each.
            var selection = new List<IViewModel>();
            foreach (var viewModel in eventArgs.Selection)
            {
                if (ReferenceEquals(viewModel, this) || ReferenceEquals(viewModel.ParentViewModel, this))
                {
                    selection.Add(ParentViewModel);
                }
                else
                {
                    selection.Add(viewModel);
                }
            }
            eventArgs.Selection = selection;
        }
        
        /// <summary>
        /// The content grid's size changes whenever the tab control resizes. Every tab's canvas is
        /// then given the same size and, for left or top drags, the same shifted origin.
        /// </summary>
        private void OnContentContainerSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            var isLeft = false;
            var isTop = false;
            if (!(ParentViewModel is LVTabControlViewModel tabControlViewModel)) return;

            // When a left or top edge is dragged, the grid grows toward that edge. The canvas
            // origin moves by the opposite amount so its content stays put. Example: dragging the
            // left edge so the width goes from 200 to 250 changes X by 200 - 250 = -50.
            ResizeDirections direction = tabControlViewModel.ResizeDirection;
            if (direction != ResizeDirections.None)
            {
                isLeft = direction == ResizeDirections.Left
                         || direction == ResizeDirections.BottomLeft
                         || direction == ResizeDirections.TopLeft;

                isTop = direction == ResizeDirections.Top
                        || direction == ResizeDirections.TopRight
                        || direction == ResizeDirections.TopLeft;
            }

            // Position and size changes go into one transaction, so they are undone together.
            Model.TransactionManager.TransactViewControlsSizeBehavior(
                "Update Canvas size",
                () =>
                {
                    if (isLeft | isTop)
                    {
                        var canvasPoint = new SMPoint(CanvasChild.Left, CanvasChild.Top);
                        var newSize = (SMSize)sizeChangedEventArgs.NewSize;
                        var prevSize = (SMSize)sizeChangedEventArgs.PreviousSize;

                        if (isLeft)
                        {
                            canvasPoint.X += (prevSize.Width - newSize.Width);
                        }

                        if (isTop)
                        {
                            canvasPoint.Y += (prevSize.Height - newSize.Height);
                        }

                        tabControlViewModel.UpdatePositionsOnAllTabItems(canvasPoint);
                    }

                    // The size is sent on every change, including right and bottom drags, where
                    // the origin stays as it is.
                    tabControlViewModel.UpdateSizesOnAllTabItems((SMSize)sizeChangedEventArgs.NewSize);
                });
        }

        private void HandleSelectionChanged(object sender, RoutedEventArgs routedEventArgs)
        {
            LazyCreateContent();
        }

        /// <inheritdoc />
        public override IViewElement ActiveSubContainer => CanvasChild;

        /// <inheritdoc />
        public override void AddChild(IViewElementViewModel child)
        {
            // The view must exist before content is built, because LazyCreateContent checks
            // TabItemView.IsSelected.
            this.EnsureViewCreated();

            if (child is CanvasViewModel canvasViewModel)
            {
                // The canvas cannot be selected by itself, and its bounds are not written to XAML.
                // Its size and origin come from the tab control through UpdateCanvasSize and
                // UpdateCanvasPosition.
                canvasViewModel.SetSelectable(false);
                canvasViewModel.Model.WriteBoundsPropertiesInXaml = false;

                LazyCreateContent();
            }
        }

        private void LazyCreateContent()
        {
            // Only the first child is used as the tab's canvas.
            var canvasViewModel = ChildViewModels.FirstOrDefault() as CanvasViewModel;

            // A non-null ContentContainer means the content was already built. Selecting the tab
            // again does not rebuild it.
            if (canvasViewModel != null && ContentContainer == null)
            {
                if (TabItemView?.IsSelected ?? false)
                {
                    var container = new Grid();
                    TabItemView.Content = container;
                    // The handler is attached here, so every later layout of the grid, including
                    // the first one, reaches all tabs.
                    container.SizeChanged += OnContentContainerSizeChanged;

                    canvasViewModel.EnsureViewCreated();

                    var child = canvasViewModel.View.AsType<Canvas>();
                    // Once loaded, the canvas reports its offset inside the tab control, and all
                    // tabs take that offset as their origin.
                    child.Loaded += CanvasLoaded;
                    // A transparent background, unlike a null one, makes the whole canvas area
                    // hit-testable in WPF.
                    child.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
                    container.Children.Add(child);

                    // This is called only after the canvas view is in the grid.
                    canvasViewModel.PostAddedToVisualTree();
                }
            }
        }

        /// <inheritdoc />
        public override void RemoveChild(IViewElementViewModel child)
        {
            // Content exists only after LazyCreateContent has run. The grid holds just the canvas,
            // so all of its children are cleared.
            if (child is IUIViewModel && ContentContainer != null)
            {
                child.PreRemovedFromVisualTree();

                ContentContainer.Children.Clear();
            }
        }

        private void CanvasLoaded(object sender, RoutedEventArgs args)
        {
            var tabControlViewModel = ParentViewModel as LVTabControlViewModel;
            var textContainer = tabControlViewModel.ProxiedElement as FrameworkElement;

            var canvas = (Canvas)sender;
            // TransformToAncestor throws when the element is not a descendant. This check skips a
            // canvas that is not under the tab control's element.
            if (textContainer.IsAncestorOf(canvas))
            {
                // The canvas's top-left corner is mapped into the tab control's coordinates and
                // applied to all tabs.
                var contentPosition = (SMPoint)canvas.TransformToAncestor(textContainer).Transform(default);
                Model.TransactionManager.TransactViewControlsSizeBehavior(
                    "Update Canvas position",
                    () => tabControlViewModel.UpdatePositionsOnAllTabItems(contentPosition));
            }
        }

        /// <summary>
        /// Updates the position of <see cref="CanvasChild" />
        /// </summary>
        /// <remarks>
        /// Used by the <see cref="LVTabControlViewModel"/> to ensure all <see cref="LVTabItemViewModel.CanvasChild"/>
        /// instances have the same origin.
        /// </remarks>
        /// <param name="point">The new point for the <see cref="CanvasChild" />.</param>
        internal void UpdateCanvasPosition(SMPoint point)
        {
            CanvasChild.Left = point.X;
            CanvasChild.Top = point.Y;
        }

        /// <summary>
        /// Validates that the position of <see cref="CanvasChild" /> is equal to the
        /// provided point.
        /// </summary>
        /// <param name="point">The point to check.</param>
        internal bool CheckCanvasPosition(SMPoint point)
        {
            // The stored coordinates are compared with the point rounded up. A point X of 10.2
            // matches a Left of 11, not 10.2.
            return CanvasChild.Left == Math.Ceiling(point.X)
                && CanvasChild.Top == Math.Ceiling(point.Y);
        }

        /// <summary>
        /// Updates the size of <see cref="CanvasChild" />
        /// </summary>
        /// <remarks>
        /// Used by the <see cref="LVTabControlViewModel"/> to ensure all <see cref="LVTabItemViewModel.CanvasChild"/>
        /// instances are the same size.
        /// </remarks>
        /// <param name="size">The new size for the <see cref="CanvasChild" />.</param>
        public void UpdateCanvasSize(SMSize size)
        {
            if (CanvasChild != null)
            {
                CanvasChild.Width = size.Width;
                CanvasChild.Height = size.Height;
            }
        }

        /// <summary>
        /// Called after the run is finished or stopped in runtime to copy properties from the runtime ui view back
        /// to the original design ui view.
        /// </summary>
        public void OnRunFinished(PlatformVisual runtimeVisual)
        {
            // A header changed while running is written back to the model, so it persists in the
            // design document.
            var runtimeTabItem = (LVTabItem)(FrameworkElement)runtimeVisual;
            ((LVTabItemModel)Model).Header = (string)runtimeTabItem.Header;
        }

        /// <inheritdoc/>
        public bool CanEditText(PlatformVisual source) => 
            source.AsPlatformSpecificView is TextBlock textBlock &&
            TabItemView != null &&
            (string)TabItemView.Header == textBlock.Text;

        /// <inheritdoc/>
        public PlatformVisual EditText(PlatformVisual source)
        {
            // Starting an edit brings this tab to the front. The same TextBlock is returned as the
            // visual to edit.
            TabItemView.IsSelected = true;
            return source;
        }

        /// <inheritdoc/>
        public void CustomizeTextBox(PlatformVisual box)
        {
        }

        /// <inheritdoc/>
        public string GetText(PlatformVisual source) => TabItemModel.Header;

        /// <inheritdoc/>
        public void SetText(PlatformVisual source, string value)
        {
            // The source is ignored. Only the view header changes here, and the model is left as
            // it is.
            TabItemView.Header = value;
        }

        /// <inheritdoc/>
        public PlatformVisual EditText(
            PlatformVisual source, TextEditorNavigation navigate)
        {
            // Only Away and Here start an edit. Other navigation returns NullVisual, so editing
            // does not move on to another tab.
            if(navigate == TextEditorNavigation.Away || navigate == TextEditorNavigation.Here)
            {
                return EditText(source);
            }
            return PlatformVisual.NullVisual;
        }

        /// <inheritdoc/>
        public bool FinishEdit(
            PlatformVisual source, TextEntryEditResult result)
        {
            var text = (TextBlock)(FrameworkElement)source;
            string editText = text.Text;
            bool isToBeAccepted = result != TextEntryEditResult.Escape;

            // If the text is unchanged, nothing is written and no model change happens.
            if (GetText(source) != editText)
            {
                // The view first goes back to the model header. Accepting then sets the model
                // header, which reaches the view again through SetProperty. Escape therefore
                // leaves the old header showing.
                SetText(text, GetText(source));
                if (isToBeAccepted)
                {
                    TabItemModel.Header = editText;
                }
            }
            // Every result except Escape counts as accepted.
            return isToBeAccepted;
        }
        
        /// <summary>
        /// Gets the position of the cursor specified when entering/exiting inline edit box
        /// </summary>
        public TextEntryStartPosition HighlightStartPosition => TextEntryStartPosition.ShowContent;
    }
}
