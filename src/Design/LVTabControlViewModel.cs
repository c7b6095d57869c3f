/*
 * Design-time view model that connects an LVTabControlModel to its LVTabControl view and keeps the
 * two in step. The selected tab flows from model to view through SetProperty and after each atomic
 * action, and from view to model through the SelectionChanged handler inside a transaction. A size
 * behavior, started when the visual is created, derives the model bounds from the rendered view
 * and moves the origin when the tab strip sits on top or on the left. A change of tab strip
 * placement measures the new content origin and pushes it to every tab item view model. The class
 * also builds the configuration pane commands and records the resize direction during a drag. Two
 * small data-model classes at the end hold a tab's header and layout-system index for editing, and
 * raise change notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;
using NationalInstruments.DataValues;
using NationalInstruments.Design;
using NationalInstruments.PanelCommon;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.DynamicProperties;

namespace NationalInstruments.Controls.Design
{
  /// <summary>
  /// Provides design time functionality for a tab control (<see cref="LVTabControlModel"/>)
  /// </summary>
  public class LVTabControlViewModel : PanelLayoutControlViewModel, IViewElementParentView, IControlEditInitialize, IConstrainToBento
  {
    /// <summary>
    /// Created in CreateVisualControl; stays null until then, which is why SetProperty checks it
    /// before use.
    /// </summary>
    private ViewControlsSizeBehavior _sizeBehavior;
    /// <summary>
    /// Holds the direction of the drag in progress; it is set when a drag starts, reset to None
    /// when it completes, and read through ResizeDirection.
    /// </summary>
    private ResizeDirections _resizeDirection;

    /// <summary>
    /// Initializes a new instance of the <see cref="LVTabControlViewModel"/> class.
    /// </summary>
    /// <param name="model">An LVTabControlModel Element.</param>
    public LVTabControlViewModel(Element model)
      : base(model)
    {
    }

    #region SkinProvidableViewModelBase overrides

    /// <inheritdoc/>
    public override IEnumerable<Type> SkinTypes
    {
      get
      {
        // No skin types are offered, so this control has nothing skinnable.
        return Enumerable.Empty<Type>();
      }
    }
    #endregion

    #region ViewModelBase overrides

    /// <inheritdoc/>
    protected override void HandleAtomicActionComplete(object sender, AtomicActionCompleteEventArgs args)
    {
      // After any model action finishes, copy the model's SelectedIndex to the view if they
      // differ. That write raises SelectionChanged, but OnTabControlSelectionChanged then sees
      // equal indices and does nothing, so no loop forms.
      base.HandleAtomicActionComplete(sender, args);

      LVTabControl view = ProxiedElement as LVTabControl;
      LVTabControlModel tabControlModel = (LVTabControlModel)Model;

      // Returns early if the proxied element is not an LVTabControl or there is no model.
      if (view == null || tabControlModel == null)
      {
        return;
      }

      int viewSelectedIndex = view.SelectedIndex;
      int modelSelectedIndex = tabControlModel.SelectedIndex;

      if (viewSelectedIndex != modelSelectedIndex)
      {
        view.SelectedIndex = tabControlModel.SelectedIndex;
      }
    }

    /// <inheritdoc/>
    protected override PlatformVisual CreateVisualControl(PlatformVisual parent)
    {
      PlatformVisual visual = base.CreateVisualControl(parent);

      // The custom calculator lets UpdateModelBoundsFromView decide the model bounds, rather than
      // the default sizing rules.
      _sizeBehavior = new ViewControlsSizeBehavior(visual)
      {
        CustomBoundsCalculator = UpdateModelBoundsFromView,
        ViewSizeMode = ViewSizeMode.Custom
      };
      _sizeBehavior.Start();

      return visual;
    }
    #endregion

    /// <inheritdoc/>
    protected override ResourceUri ForegroundUri
    {
      get
      {
        return new ResourceUri(typeof(LVTabControlViewModel), "Resources/FrontPanel/NeutralTabControl");
      }
    }

    /// <summary>
    /// Returns the model bounds resized to the rendered view. With the strip on top the view grows
    /// upward, so Y moves up by the growth; for example, Top 100 and model Height 200 with view
    /// Height 230 give Y = 100 - 30 = 70. The left placement does the same on X. Bottom and right
    /// keep the origin and grow down or right.
    /// </summary>
    private SMRect UpdateModelBoundsFromView(IViewElementViewModel viewModel)
    {
      Verifier.VerifyArgumentIsNotNull(viewModel, "viewModel");
      PlatformVisual view = viewModel.View;

      if (view == null)
      {
        throw new InvalidOperationException("view");
      }

      IViewElement viewElement = viewModel.Element as IViewElement;
      Verifier.VerifyValueIsNotNull(viewElement, "viewElement");

      SMRect bounds = viewElement.Bounds;

      // If the proxied element is not a tab control, the model bounds are returned unchanged.
      LVTabControl tabControl = this.ProxiedElement as LVTabControl;

      if (tabControl != null)
      {
        if (tabControl.TabStripPlacement == Dock.Top)
        {
          bounds.Y = viewElement.Top - (view.Height - viewElement.Height);
        }
        else if (tabControl.TabStripPlacement == Dock.Left)
        {
          bounds.X = viewElement.Left - (view.Width - viewElement.Width);
        }

        bounds.Width = view.Width;
        bounds.Height = view.Height;
      }

      return bounds;
    }

    #region ViewModelBase overrides

    /// <inheritdoc/>
    public override bool CanAddChildren(IEnumerable<ReparentingInformation> infos)
    {
      // Reparenting into or out of the tab control is refused whatever the infos contain.
      return false;
    }

    /// <inheritdoc/>
    public override bool CanRemoveChildren(IEnumerable<ReparentingInformation> infos)
    {
      return false;
    }
    #endregion

    #region DynamicPropertyHost overrides

    /// <inheritdoc/>
    protected override void SetProperty(PropertySymbol identifier, Object value)
    {
      // The view is cast without a null check, so every case below assumes an LVTabControl proxy.
      // The mode is reset to Custom on every call, so the Update mode chosen for
      // TabSelectorVisibility lasts only until the next property set.
      LVTabControl view = ProxiedElement as LVTabControl;

      if (_sizeBehavior != null)
      {
        _sizeBehavior.ViewSizeMode = ViewSizeMode.Custom;
      }
      
      switch (identifier.Name)
      {
        case "TabStripPlacement":
          view.TabStripPlacement = (Dock)value;
          // Forces layout now so that the NotifyPropertyChanged override can measure the content's
          // new position under the new placement.
          view.UpdateLayout();
          NotifyPropertyChanged("TabStripPlacement");
          break;
        case "SelectedIndex":
          // A null value becomes 0 and negatives are clamped to 0, so -1 selects the first tab;
          // there is no upper clamp.
          var tabIndex = value == null ? 0 : (int)value;
          tabIndex = tabIndex < 0 ? 0 : tabIndex;
          view.SelectedIndex = tabIndex;
          break;
        case "Foreground":
          // Any value that is not an SMColor clears the foreground brush.
          var smForegroundColor = value is SMColor ? new SMSolidColorBrush((SMColor)value) : null;
          view.Foreground = smForegroundColor != null ? smForegroundColor.ToBrush() : null;
          break;
        case "InactiveForeground":
        // InactiveForeground and HeaderForeground both drive the view's HeaderForeground.
        case "HeaderForeground":
          var smHeaderForegroundColor = value is SMColor ? new SMSolidColorBrush((SMColor)value) : null;
          view.HeaderForeground = smHeaderForegroundColor != null ? smHeaderForegroundColor.ToBrush() : null;
          break;
        case "Opacity":
          // The boxed value must be a float for this unboxing cast to succeed.
          view.Opacity = (float)value;
          break;
        case "TabSelectorVisibility":
          if (_sizeBehavior != null)
          {
            // Switches sizing to Update with X and Y location, so hiding or showing the selector
            // resizes and repositions the model from the view.
            _sizeBehavior.ViewSizeMode = ViewSizeMode.Update | ViewSizeMode.LocationX | ViewSizeMode.LocationY;
            //We need to clear the width/height appropriately once the tabselector is invisible.
            var model = (LVTabControlModel)Model;
            if (model.TabStripPlacement == Dock.Bottom || model.TabStripPlacement == Dock.Top)
            {
              // NaN lets WPF size the element to its content along the axis the strip occupies:
              // height for top or bottom, width for left or right.
              View.AsFrameworkElement.Height = double.NaN;
            }
            else
            {
              View.AsFrameworkElement.Width = double.NaN;
            }

            view.TabSelectorVisibility = SMVisibilityConverter.ToVisibility((SMVisibility)value);
          }
          else
          {
            view.TabSelectorVisibility = SMVisibilityConverter.ToVisibility((SMVisibility)value);
          }
          break;
        case "ControlDesignInfo":
          // Applies the theme palette without awaiting the result.
          AsyncHelpers.IgnoreAwait(ControlColorTable.SetThemeColorPaletteAsync(view, (ControlDesignPair)value, this.Model, Host));
          break;
        default:
          // Every other property is handled by the base class.
          base.SetProperty(identifier, value);
          break;
      }
    }
    #endregion

    /// <summary>
    /// Specifies if child selection is favored over the selection of the parent container.
    /// </summary>
    public override bool FavorChildSelection
    {
      get
      {
        return false;
      }
    }

    /// <inheritdoc/>
    protected override bool HasVisualChild(PlatformVisual visualChild)
    {
      LVTabItem tabItem = visualChild.AsType<LVTabItem>();
      bool value = false;
      LVTabControl tabControl = ProxiedElement as LVTabControl;

      // A visual child belongs here only if it is an LVTabItem contained in the tab control's
      // Items collection.
      value = tabItem != null && tabControl != null && ((CollectionView)tabControl.Items).Contains(tabItem);

      return value;
    }

    /// <inheritdoc/>
    IEnumerable<IViewElementViewModel> IViewElementParentView.Children
    {
      get
      {
        // Exposes the same view models that the base class tracks as children.
        return base.ChildViewModels;
      }
    }

    /// <inheritdoc/>
    void IViewElementParentView.EnsureVisual(IViewElementViewModel child)
    { }

    /// <inheritdoc/>
    void IViewElementParentView.ChildBoundsUpdated(IViewElementViewModel child)
    { }

    #region ElementViewModelBase overrides

    /// <inheritdoc/>
    public override void AddChild(IViewElementViewModel child)
    {
      base.AddChild(child);

      LVTabItemViewModel tabItemViewModel = child as LVTabItemViewModel;

      if (tabItemViewModel != null)
      {
        // Registers the tab item view model as an observer of this tab control's model, so it
        // receives that model's notifications.
        tabItemViewModel.NotificationManager.AddObserver(Model, tabItemViewModel);
      }
    }

    /// <inheritdoc/>
    public override object CreateView()
    {
      LVTabControl tabControl = new LVTabControl();
      // Adds 15 units of selection padding around the tab control.
      SelectionToolViewModel.SetSelectionPaddingThickness(tabControl, 15.0);

      // User tab clicks reach the model through this handler.
      tabControl.SelectionChanged += OnTabControlSelectionChanged;

      return tabControl;
    }
    #endregion

    #region Event Handlers

    private void OnTabControlSelectionChanged(object sender, SelectionChangedEventArgs selectionChangedEventArgs)
    {
      // Acts only when the view and model indices differ, so model-driven updates do not write
      // back. The sender is used without a null check.
      var tabControl = sender as LVTabControl;
      var model = Model as LVTabControlModel;
      if (null != model && tabControl.SelectedIndex != model.SelectedIndex)
      {
        if (model.TransactionManager.ShouldBeginTransaction() == BeginTransactionState.NoTransaction)
        {
          // The model is in a state where it does not wish to start the current transaction.  So, bail out.
          return;
        }

        // Based on the various things we look through in TransactionManager.GetActiveTransaction, this should
        // be a user transaction.  But we can't really be sure, so we'll make the appropriate check here.
        var user = TransactionManager.InteractiveTransactionOwner != null ? TransactionPurpose.User : TransactionPurpose.System;

        // When no new transaction is returned, the value is still written but nothing is committed
        // here.
        using (var transaction = model.TransactionManager.BeginTransactionIfNecessary("Update value", user))
        {
          model.SelectedIndex = tabControl.SelectedIndex;

          if (transaction != null)
          {
            transaction.Commit();
          }
        }
      }
    }
    #endregion

    /// <inheritdoc/>
    protected override System.Collections.IList VisualChildrenList
    {
      get
      {
        // Returns null before the view exists; otherwise the tab control's item collection serves
        // as the visual children list.
        if (ProxiedElement == null)
          return null;
        return ((LVTabControl)ProxiedElement).Items;
      }
    }

    /// <inheritdoc/>
    public override IViewElement ActiveSubContainer
    {
      get
      {
        var model = ((LVTabControlModel)Model);
        // Picks the LVTabItemModel at SelectedIndex among the model's tab item components and
        // returns its first child. For example, SelectedIndex 2 gives the third tab item.
        // ElementAt throws if the index is out of range.
        return ((LayoutControlModel)model.Components.OfType<LVTabItemModel>().ElementAt(model.SelectedIndex)).Children.FirstOrDefault();
      }
    }

    /// <inheritdoc/>
    protected override void NotifyPropertyChanged(String name)
    {
      base.NotifyPropertyChanged(name);

      // Only a placement change triggers this; the content origin is measured relative to the tab
      // control, and only once the control is loaded and the selected content is a
      // FrameworkElement.
      if (name == "TabStripPlacement")
      {
        LVTabControl tabControl = ProxiedElement as LVTabControl;

        FrameworkElement child = tabControl.SelectedContent as FrameworkElement;

        if (child != null && tabControl.IsLoaded)
        {
          SMPoint contentPosition = (SMPoint)child.TransformToAncestor(tabControl).Transform(new Point(0, 0));

          // Opens a transaction only when at least one tab item is out of place, so placement
          // changes that move nothing record nothing.
          if (CheckPositionsOnAllTabItems(contentPosition))
          {
            Model.TransactionManager.TransactViewControlsSizeBehavior("Update Canvas position", () =>
            {
              UpdatePositionsOnAllTabItems(contentPosition);
            });
          }
        }
      }
    }

    /// <summary>
    /// Checks the canvas positions on all tab items.  Pass the new controls SMPoint for comparison. 
    /// If any of the items are not the same position, this will return true.
    /// </summary>
    /// <param name="newPosition"></param>
    /// <returns></returns>
    internal bool CheckPositionsOnAllTabItems(SMPoint newPosition)
    {
      // Returns true at the first tab item whose canvas position does not match; with no tab items
      // it returns false.
      foreach (var item in this.ChildViewModels.OfType<LVTabItemViewModel>())
      {
        if (!item.CheckCanvasPosition(newPosition))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Updates the canvas positions on all tab items.  Sets all their Tops/Left properties to the new SMPoint position.
    /// </summary>
    /// <param name="newPosition"></param>
    internal void UpdatePositionsOnAllTabItems(SMPoint newPosition)
    {
      foreach (var item in this.ChildViewModels.OfType<LVTabItemViewModel>())
      {
        // Each tab item view model moves its own canvas to the shared position.
        item.UpdateCanvasPosition(newPosition);
      }
    }

    /// <summary>
    /// Updates the canvas sizes on all tab items.  Set all their sizes to the new SMSize.
    /// </summary>
    /// <param name="newSize"></param>
    public void UpdateSizesOnAllTabItems(SMSize newSize)
    {
      foreach (var item in this.ChildViewModels.OfType<LVTabItemViewModel>())
      {
        // Each tab item view model resizes its own canvas to the same size.
        item.UpdateCanvasSize(newSize);
      }
    }
    
    #region IViewElementTarget Members

    /// <inheritdoc/>
    public override void OnRunFinished(PlatformVisual runtimeVisual)
    {
      base.OnRunFinished(runtimeVisual);
      LVTabControlModel tabControlModel = ((LVTabControlModel)Model);
      // After a run, the tab that was active in the runtime visual is written back to the model.
      tabControlModel.ActiveTab = RuntimeAttachedProperties.GetActiveTab(runtimeVisual);
    }
    #endregion

    #region ICommandHandler Members

    public override void CreateCommandContent(ICommandPresentationContext context)
    {
      // Builds the configuration pane in this order: a visual style group with colors, a tab items
      // editor only when exactly one element is selected, and a layout group with the selector
      // toggle and a combo box of the four placements.
      base.CreateCommandContent(context);

      using (context.AddConfigurationPaneContent())
      {
        using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
        {
          AddTabControlColorCommands(context);
        }

        if (context.Selection.HasExactly(1))
        {
          using (context.AddGroup(ConfigurationPaneCommands.DataItemsGroupCommand.SetLabelTitle(LocalizedStrings.TabItemsGroupName)))
          {
            context.Add(TabControlCommands.EditTabItemsCommand, TabItemsEditorVisualFactory.ForConfigurationPane);
          }
        }

        using (context.AddGroup(ConfigurationPaneCommands.LayoutGroupCommand))
        {
          context.Add(TabControlCommands.ShowTabSelectorCommand);
          using (context.AddGroup(TabControlCommands.SelectTabPlacementCommand, ComboBoxLayoutFactory.ForConfigurationPane))
          {
            context.Add(TabControlCommands.SetTabPlacementTopCommand);
            context.Add(TabControlCommands.SetTabPlacementLeftCommand);
            context.Add(TabControlCommands.SetTabPlacementBottomCommand);
            context.Add(TabControlCommands.SetTabPlacementRightCommand);
          }
        }
      }
    }

    private static void AddTabControlColorCommands(ICommandPresentationContext context)
    {
      // Two auto-width columns; one layout instance is shared by both the active and the inactive
      // color groups.
      NColumnLayoutFactory activeColorGroupLayout = new NColumnLayoutFactory()
      {
        CreateLabel = true,
        ColumnDefinitions = new[]
          {
            new ColumnDefinition() {Width = GridLength.Auto},
            new ColumnDefinition() {Width = GridLength.Auto}
          }
      };

      // Places a separator next to the active color group.
      context.Add(CommandHelpers.CreateAdjacentSeparator(TabControlCommands.ActiveColorCommandsGroup, false));
      using (context.AddGroup(TabControlCommands.ActiveColorCommandsGroup, activeColorGroupLayout))
      {
        context.Add(TabControlCommands.ActiveFillCommand, ColorBoxFactory.ForConfigurationPane);
        context.Add(TabControlCommands.ActiveForegroundCommand, ColorBoxFactory.ForColorOnlyConfigurationPane);
      }

      using (context.AddGroup(TabControlCommands.InactiveColorCommandsGroup, activeColorGroupLayout))
      {
        context.Add(TabControlCommands.InactiveFillCommand, ColorBoxFactory.ForConfigurationPane);
        context.Add(TabControlCommands.InactiveForegroundCommand, ColorBoxFactory.ForColorOnlyConfigurationPane);
      }
    }

    /// <inheritdoc/>
    public bool WantsAutoFill
    {
      get
      {
        // Always asks to be auto-filled.
        return true;
      }
    }

    /// <inheritdoc/>
    public bool IsAutoFilled { get; set; }

    /// <inheritdoc/>
    public override bool Resizable
    {
      get
      {
        // An auto-filled control cannot be resized; otherwise the base rule applies.
        if (IsAutoFilled)
        {
          return false;
        }
        return base.Resizable;
      }
    }

    /// <inheritdoc/>
    public ResizeDirections ResizeDirection
    {
      get
      {
        return _resizeDirection;
      }
    }

    /// <inheritdoc/>
    public override ResizeAdorner CreateResizeAdorner(bool softSelect)
    {
      ResizeAdornerOptions options = GetResizeAdornerOptions(softSelect);
      ResizeControl resizeControl = new ResizeControl(options);
      // Hooks the drag events so that ResizeDirection reflects the drag in progress.
      resizeControl.DragStarted += ResizeControlDragStarted;
      resizeControl.DragCompleted += ResizeControlDragCompleted;
      return new ResizeAdorner(View, EditControl, options, resizeControl);
    }

    private void ResizeControlDragCompleted(object sender, DragCompletedEventArgs e)
    {
      _resizeDirection = ResizeDirections.None;
    }

    private void ResizeControlDragStarted(object sender, DragStartedEventArgs e)
    {
      // Assumes the sender is the ResizeControl created in CreateResizeAdorner.
      _resizeDirection = ((ResizeControl) sender).ResizeDirection;
    }
    #endregion
  }

  /// <summary>
  /// Base class for tab data models that raise property change notifications
  /// </summary>
  public abstract class LVTabDataModelBase : System.ComponentModel.INotifyPropertyChanged
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="LVTabDataModelBase"/> class.
    /// </summary>
    /// <param name="supportedLayoutSystems"></param>
    protected LVTabDataModelBase(IReadOnlyList<LayoutSystem> supportedLayoutSystems)
    {
      // The list is stored as given and can only be set here.
      SupportedLayoutSystems = supportedLayoutSystems;
    }

    /// <summary>
    /// Gets all supported layout systems.
    /// </summary>
    public IReadOnlyList<LayoutSystem> SupportedLayoutSystems { get; private set; }

    /// <inheritdoc/>
    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raises PropertyChanged for given <paramref name="propertyName"/>
    /// </summary>
    /// <param name="propertyName"></param>
    protected void RaisePropertyChanged(string propertyName)
    {
      // Raises the event only when there are subscribers.
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
      }
    }
  }

  /// <summary>
  /// Data model for a single tab item
  /// </summary>
  public class LVTabItemDataModel : LVTabDataModelBase
  {
    private string _header;
    private int _layoutSystem;

    /// <summary>
    /// Initializes a new instance of the <see cref="LVTabItemDataModel"/> class.
    /// </summary>
    /// <param name="element"></param>
    /// <param name="supportedLayoutSystems"></param>
    public LVTabItemDataModel(LVTabItemModel element, IReadOnlyList<LayoutSystem> supportedLayoutSystems)
      : base(supportedLayoutSystems)
    {
      TabItemModel = element;
      // Header starts from the element's header; the Header setter does not write back to the
      // element.
      _header = element.Header;
      // Stores the position of the element's layout system within the supported list.
      _layoutSystem = supportedLayoutSystems.IndexOf(element.LayoutSystem);
    }

    internal LVTabItemModel TabItemModel { get; }

    /// <summary>
    /// Gets or sets the Header.
    /// </summary>
    public string Header
    {
      get
      {
        return _header;
      }
      set
      {
        _header = value;
        RaisePropertyChanged("Header");
      }
    }

    /// <summary>
    /// Gets or sets the index of the LayoutSystem.
    /// </summary>
    public int LayoutSystem
    {
      get
      {
        return _layoutSystem;
      }
      set
      {
        // Only stores the index and notifies; SetLayoutSystem is what applies an index to the tab
        // item model.
        _layoutSystem = value;
        RaisePropertyChanged("LayoutSystem");
      }
    }

    /// <summary>
    /// Does nothing if there are no supported systems. An out-of-range index falls back to 0; for
    /// example, 5 or -1 with three systems selects the first. The model is written only when the
    /// system actually changes.
    /// </summary>
    internal void SetLayoutSystem(int value)
    {
      if (!SupportedLayoutSystems.Any())
      {
        return;
      }

      var previousLayoutSystem = TabItemModel.LayoutSystem;

      if (value < 0 || value >= SupportedLayoutSystems.Count)
      {
        value = 0;
      }

      var newLayoutSystem = SupportedLayoutSystems[value];

      if (newLayoutSystem != previousLayoutSystem)
      {
        TabItemModel.LayoutSystem = newLayoutSystem;
      }
    }
  }
}
