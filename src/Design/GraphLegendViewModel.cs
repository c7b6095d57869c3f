#pragma warning disable 1591

using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using NationalInstruments.Controls.Internal;
using NationalInstruments.MocCommon;
using NationalInstruments.Restricted;
using NationalInstruments.SourceModel;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.PanelCommon.Design;
using PanelCommonCommands = NationalInstruments.PanelCommon.Design.PanelCommonCommands;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View model for the all graph legends.
    /// </summary>
    public abstract class GraphLegendViewModel : PanelCommon.Design.PanelControlViewModel, IRunnableUIViewModel
    {
        /// <summary>
        /// View model of the graph this legend belongs to
        /// </summary>
        private GraphBaseViewModel _graphModel;

        /// <summary>
        /// Listener for the legend visibility
        /// </summary>
        private DependencyPropertyListener _visibilityListener;

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphLegendViewModel" /> class.
        /// </summary>
        /// <param name="model"><see cref="GraphLegendModel" />.</param>
        protected GraphLegendViewModel(Element model)
            : base(model)
        {
        }
        #region Overrides of ElementViewModel

        /// <summary>
        /// Returns whether or not this element is moveable.
        /// </summary>
        public override bool Moveable => !((GraphFollowerModel)Model).Locked;

        /// <summary>
        /// Creates the view to use for this model.
        /// </summary>
        /// <remarks>
        /// The view should already be bound to this model when returned from this method.
        /// </remarks>
        /// <returns>A new instance of the view for this model.</returns>
        public override object CreateView()
        {
            // The view is fully wired for visibility, enabled state and loading before it is
            // returned, as the contract requires.
            var legend = CreateLegendView();
            InitializeLegend(legend);
            return legend;
        }

        /// <summary>
        /// Returns whether or not we allow the control state, position/size, and behavior categories to be shown in the
        /// UI for this element.
        /// </summary>
        public override bool CanCustomize => false;

        /// <summary>
        /// Gets the palette type for injected commands.
        /// </summary>
        public override ContextPaletteType PaletteType => ContextPaletteType.LabVIEW;
        #endregion

        /// <summary>
        /// Called when the view model is told to set a property
        /// </summary>
        /// <param name="identifier">Property to set</param>
        /// <param name="value">Value to set</param>
        protected override void SetProperty(DynamicProperties.PropertySymbol identifier, object value)
        {
            switch (identifier.Name)
            {
                // Visible is applied to CurrentVisibility rather than to the model. The visibility
                // listener then writes the model inside a transaction.
                case "Visible":
                    var visibility = (bool)value ? Visibility.Visible : Visibility.Collapsed;
                    AttachedPartsManager.SetCurrentVisibility((FrameworkElement)ProxiedElement, visibility);
                    break;
                // Enabled is ignored here because IsEnabled is bound one way to the graph's
                // IsEnabled.
                case "Enabled":
                    break;
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        /// <summary>
        /// Initializes the legend based on its controlled visibility
        /// </summary>
        /// <param name="legend">The legend control</param>
        private void InitializeLegend(object legend)
        {
            // CreateLegendView must return a Control, or the dereference below throws.
            var legendControl = legend as Control;

            // Entry containers only exist once the legend is in the visual tree, so the
            // item-height tracking is hooked on Loaded.
            legendControl.Loaded += LegendOnLoaded;
            // The legend's own visibility is seeded from the saved model before the aggregate
            // binding reads it.
            AttachedPartsManager.SetCurrentVisibility(legendControl, Model.Visible ? Visibility.Visible : Visibility.Collapsed);

            // The displayed Visibility is derived from both the graph's Visibility and the
            // legend's own CurrentVisibility. The legend's own setting is therefore kept apart
            // from what is shown.
            var binding = new MultiBinding();
            var parentVisibilityBinding = new Binding("Visibility") { Source = GraphModel.ProxiedElement };
            var legendVisibilityBinding = new Binding
            {
                Path = new PropertyPath(AttachedPartsManager.CurrentVisibilityProperty),
                RelativeSource = RelativeSource.Self
            };

            binding.Bindings.Add(parentVisibilityBinding);
            binding.Bindings.Add(legendVisibilityBinding);
            binding.Converter = new AggregateVisibilityConverter();

            // This binding replaces any local Visibility value on the legend. Later visibility
            // changes must go through CurrentVisibility.
            legendControl.SetBinding(UIElement.VisibilityProperty, binding);

            // Every change to CurrentVisibility is pushed back to the model by
            // VisibilityListenerOnChanged.
            _visibilityListener = new DependencyPropertyListener(legendControl, AttachedPartsManager.CurrentVisibilityProperty);
            _visibilityListener.Changed += VisibilityListenerOnChanged;

            // This is OneWay, so the legend follows the graph's enabled state and never writes
            // back to it.
            var isEnabledBinding = new Binding
            {
                Mode = BindingMode.OneWay,
                Path = new PropertyPath(UIElement.IsEnabledProperty),
                Source = GraphModel.ProxiedElement
            };
            legendControl.SetBinding(UIElement.IsEnabledProperty, isEnabledBinding);
        }

        /// <summary>
        /// A representation of the graph being attached to the legend
        /// </summary>
        protected GraphBaseViewModel GraphModel
        {
            get
            {
                // Only a found view model is cached. While the graph or EditControl is null, each
                // access tries the lookup again and may return null.
                if (_graphModel is not null)
                    return _graphModel;
                
                // Get the model and see if we can find a view model for it
                var graph = ((GraphFollowerModel)Model).Graph;

                if (graph is not null && EditControl is not null)
                    _graphModel = (GraphBaseViewModel)EditControl.FindOrCreateViewModelForModel(ParentViewModel, graph);
                
                return _graphModel;
            }

            // A value set here replaces the lookup until it is set again.
            set { _graphModel = value; }
        }

        #region IRunnableUIViewModel Members

        /// <summary>
        /// Indicates if this object can be deleted directly.
        /// </summary>
        /// <value><c>true</c> if the object can be deleted; otherwise, <c>false</c>.</value>
        public override bool CanDelete => false;

        /// <summary>
        /// Indicates if the element can be copied.
        /// </summary>
        public override bool CanCopy => false;

        /// <summary>
        /// Indicates whether a model can have its parent changed.
        /// </summary>
        public override bool Reparentable => false;

        /// <summary>
        /// Returns what resize directions the graph legend supports
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.NamingRules", 
            "SA1313:ParameterNamesMustBeginWithLowerCaseLetter", 
            Justification = "public override api that must be the same as base")] 
        public override ResizeDirections ResizeDirections => ResizeDirections.Bottom | ResizeDirections.Right;

        /// <summary>
        /// Called after the UI has finished running to retrieve any settings that have changed
        /// while the UI was running.
        /// </summary>
        /// <param name="runtimeVisual">The runtime visual.</param>
        public override void OnRunFinished(PlatformVisual runtimeVisual)
        {
            base.OnRunFinished(runtimeVisual);
            // Hidden and Collapsed both count as not visible when the runtime state is saved to
            // the model.
            var legendControl = (Control)(FrameworkElement)runtimeVisual;
            Model.Visible = legendControl.Visibility == Visibility.Visible;
        }

        #endregion

        #region Overrides of ElementViewModel

        /// <summary>
        /// Creates and adds commands for the configuration panel's header content
        /// </summary>
        public override void AddConfigurationPanelHeaderContent(ICommandPresentationContext context)
        {
            ConfigurationHeaderHelpers.AddConfigurationHeaderContent(context, ElementViewModel.IconCommand, null, PanelCommonCommands.HeaderTypeNameCommand);
        }

        /// <summary>
        /// Defines what size mode to show the element in when it is being browsed.
        /// Legends are shown in <see cref="NationalInstruments.Design.ViewSizeMode.MinimumSize"/>.
        /// </summary>
        public override ViewSizeMode ViewSizeMode => ViewSizeMode.MinimumSize;

        #endregion

        /// <summary>
        /// Called when legend is attached to the main host/panel visual tree. We access the
        /// ItemsControl which is the actually thing that is made up of the entries and uses that
        /// StatusChanged event to know when it has finished generating its <see cref="ItemContainerGenerator"/>.
        /// </summary>
        /// <param name="sender">FrameworkElement that initiated event</param>
        /// <param name="routedEventArgs">Event data associated with this event</param>
        private void LegendOnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Go through the element tree looking for the items control that is the actual content of the entries
            var itemsPresenter = VisualTreeWalker.FindVisualChild<ItemsControl>(sender as Control);

            // A template without an ItemsControl gets no item-height tracking.
            if (itemsPresenter is null)
                return;

            itemsPresenter.ItemContainerGenerator.StatusChanged += ItemContainerGeneratorOnStatusChanged;
        }

        /// <summary>
        /// Calculates the new ItemHeight, Height, and Width of the legend and adjusts its height from
        /// 100 percent font changes. ItemsHeight is needed too because the ItemsControl
        /// will automatically update its height to include a partial legend item, if that
        /// partial item becomes completely visible after a legend height change the state
        /// will become inconsistent - the number of items spilled should have changed since
        /// there is now an extra partial legend item.
        /// </summary>
        /// <param name="numberOfItems">
        /// This is needed because the non-iterated way of dealing with custom legend items
        /// for plots used by the <see cref="GraphLegendModel"/> can perform a bad calculation
        /// if the legendItems list is empty or contains a single nullable type (no plots).
        /// When making changes the height of <see cref="GraphLegendModel"/> the number of
        /// items is calculated from a potentially bad calculation.
        /// </param>
        internal void CalculateAndSetLegendHeightFromFontChange(int numberOfItems)
        {
            var legendModel = (GraphLegendModel)Model;
            // A zero ItemHeight would make the spilled-item division below meaningless, so nothing
            // is resized until an item height has been recorded.
            if (!(ProxiedElement is Control legendControl) ||
                legendModel.ItemHeight == 0d)
                return;

            // The legends item height (public API LineHeight) is made to be a multiple of
            // whats actually being spilled so that no partial items are made
            var actualNumberOfItemsSpilled = (int)Math.Floor((legendModel.Height - legendModel.LegendBorderHeight) / legendModel.ItemHeight);

            // Clearing the minimums and setting Height and Width to NaN (Auto) makes Measure
            // report the content's natural size instead of the current fixed size.
            legendControl.MinHeight = 0;
            legendControl.MinWidth = 0;
            legendControl.Height = Double.NaN;
            legendControl.Width = Double.NaN;

            // We want to measure the control without using its current width and height, meaning its
            // current visibility must not be collapsed.

            var currentVisibility = AttachedPartsManager.GetCurrentVisibility(legendControl);
            // WPF measures a Collapsed element as zero size, so it is made Hidden just long enough
            // to measure. Hidden still takes part in layout.
            if (currentVisibility == Visibility.Collapsed)
            {
                AttachedPartsManager.SetCurrentVisibility(legendControl, Visibility.Hidden);
            }
            // An infinite available size lets DesiredSize reflect the unconstrained content size.
            legendControl.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            var newSize = legendControl.DesiredSize;
            // Revert it back to being collapsed if it was previously.
            if (currentVisibility == Visibility.Collapsed)
            {
                // This restores Collapsed so the temporary Hidden state never outlives the
                // measurement.
                AttachedPartsManager.SetCurrentVisibility(legendControl, currentVisibility);
            }
            
            // Both sides are doubles, so a numberOfItems of zero gives infinity or NaN rather than
            // throwing. The count must be at least one. For example, a desired height of 130, a
            // border of 10 and 4 items give an item height of 30.
            var newItemHeight = (newSize.Height - legendModel.LegendBorderHeight) / numberOfItems;

            // This keeps the number of whole items that were visible before the font change. For
            // example, an old height of 100, a border of 10 and an item height of 20 spill
            // floor(90 / 20) = 4 items. With the new item height of 30, that gives 4 * 30 + 10 =
            // 130.
            var actualNewHeight = newItemHeight * actualNumberOfItemsSpilled + legendModel.LegendBorderHeight;
            // The item height, height and width change in one transaction, so they undo as a
            // single step.
            TransactionManager.TransactViewControlsSizeBehavior("Change itemHeight, height and width", () =>
            {
                legendModel.UpdateLegendHeightFromFontChange(actualNewHeight, newItemHeight);
                legendModel.Width = (float)newSize.Width;
                // MinWidth is pinned to the measured width, so the legend cannot be narrowed below
                // its content.
                legendModel.MinWidth = (float)newSize.Width;
            });
        }

        /// <summary>
        /// Event handler for the legend ItemsControl status change. Sets the ItemHeight of the model
        /// to be the height of the first container generated by the ItemsControl's *ItemContainerGenerator*,
        /// once the ItemContainerStatus is ContainersGenerated.
        /// </summary>
        /// <param name="sender">The ItemContainerGenerator</param>
        /// <param name="eventArgs">The event data associated with this event.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "eventArgs", Justification = "EventArgs parameter is not used in this event")]
        private void ItemContainerGeneratorOnStatusChanged(object sender, EventArgs eventArgs)
        {
            var generator = (ItemContainerGenerator)sender;
            // StatusChanged fires for every generator status. Only a completed generation has
            // containers to measure.
            if (generator.Status != GeneratorStatus.ContainersGenerated)
                return;

            // An empty legend has no first container, so ItemHeight keeps its previous value.
            if (generator.ContainerFromIndex(0) is not FrameworkElement firstLegendEntry)
                return;
            
            // Set height of the Model from the measurements of the entries, if this is not done then
            // the legend will not correctly spill the whole legend panel (legend size will not match what is
            // shown)
            var transactionManager = Model.TransactionManager;
            // Without a transaction manager the model cannot be changed, so the measurement is
            // dropped.
            if(transactionManager is null)
                return;
            // The handler stays subscribed, so ItemHeight is refreshed every time the containers
            // are regenerated.
            transactionManager.TransactTopLevel("Set legend model ItemHeight property", TransactionPurpose.SavePreservingClosing, () =>
            {
                ((GraphLegendModel)Model).ItemHeight = firstLegendEntry.ActualHeight;
            });
        }

        /// <summary>
        /// Event handler for the visibilityListener, updates the LegendModel's visibility
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">The <see cref="DependencyPropertyListenerChangedEventArgs"/> instance
        /// containing the event data.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "e", Justification = "EventArgs parameter is not used in this event")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "sender", Justification = "sender parameter is not used in this event")]
        private void VisibilityListenerOnChanged(object sender, DependencyPropertyListenerChangedEventArgs e)
        {
            // Visibility changes that happen before the model has a transaction manager are not
            // recorded.
            if (Model?.TransactionManager is null)
                return;

            var control = (Control)ProxiedElement;
            // This reads the legend's own CurrentVisibility, so the graph's visibility does not
            // affect what is saved.
            bool visible = AttachedPartsManager.GetCurrentVisibility(control) == Visibility.Visible;

            // Skipping when the value is unchanged avoids an empty undoable transaction.
            if (Model.Visible == visible)
                return;

            Model.TransactionManager.TransactTopLevel("toggling legend visibility", () => Model.Visible = visible);
        }

        /// <summary>
        /// When an item is found with visuals under the given mouse location a attempt is made to set the item's binding to the found visual
        /// </summary>
        /// <typeparam name="TItemModelType">The type of the item model being *set* on the visuals</typeparam>
        /// <typeparam name="TItemType">The type of the item viewModel being tied to the first arugment</typeparam>
        /// <typeparam name="TContainerType">The type of the container holding the items</typeparam>
        /// <param name="mouseEventArgs">The <see cref="MouseEventArgs"/> instance containing the event data (specifies a mouse location)</param>
        /// <param name="target">Optional element to use for the legend visual (defaults to <see cref="GraphLegendViewModel.ProxiedElement"/>)</param>
        /// <param name="getItem">Optional <see cref="Func{T,TResult}"/> to use for getting an item from a container instead of the items DataContext - <span class="keyword">null</span> to ignore</param>
        /// <returns>True if the hooking up was successful</returns>
        protected bool TryHookUpItemViewModelToViewOnMouseMove<TItemModelType, TItemType, TContainerType>(MouseEventArgs mouseEventArgs, Control target = null, Func<TContainerType, TItemType> getItem = null)
            where TItemType : DependencyObject
            where TContainerType : FrameworkElement
        {
            // An explicit target takes precedence over the proxied element.
            var ourTarget = target ?? ProxiedElement as Control;

            if (ourTarget is null)
                return false;

            var hitTest = EditControl.GetCurrentHitTest(new UIPosition(ourTarget, mouseEventArgs));
            // When the editor's hit test already resolves to TItemModelType, no rebinding is
            // needed. This still counts as success.
            if (hitTest.OverSelectableViewModel.Is<TItemModelType>())
                return true;

            FrameworkElement hit = null;
            var hitTestResult = new HitTestResultCallback(
                hitTestResult =>
                {
                    // Hits that are not FrameworkElements are passed over. The first
                    // FrameworkElement hit ends the search.
                    hit = hitTestResult.VisualHit as FrameworkElement;
                    if (hit is null)
                        return HitTestResultBehavior.Continue;
                    return HitTestResultBehavior.Stop;
                });

            var pos = mouseEventArgs.MouseDevice.GetPosition(ourTarget);
            // A null filter lets every visual under the point be tested.
            VisualTreeHelper.HitTest(ourTarget, null, hitTestResult, new PointHitTestParameters(pos));

            // Try to find container visual and get its datacontext
            var container = GetItemVisualInLegend<TContainerType>(hit);
            // getItem takes precedence. The container's DataContext is used when getItem is null
            // or returns null.
            var item = getItem?.Invoke(container) ?? container?.DataContext as TItemType;
            if (item is not null)
            {
                HookUpItemViewModelToView(item, container);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Finds the parent visual that visually represents a legend item
        /// </summary>
        /// <typeparam name="TContainerType">The type of the item to return</typeparam>
        /// <param name="child">The visual in the visual tree whose parent will be found</param>
        /// <returns>Parent visual</returns>
        private static TContainerType GetItemVisualInLegend<TContainerType>(FrameworkElement child) where TContainerType : FrameworkElement
        {
            if (child is null)
                return null;

            // The visual parent is cast to FrameworkElement, so the walk throws if it reaches a
            // parent of any other type.
            var parentObject = (FrameworkElement)VisualTreeHelper.GetParent(child);

            // Same type as template type and type is direct child of item (controlTemplate)
            var parent = child as TContainerType;
            // The walk continues upward until it finds a TContainerType whose parent is not an
            // ItemsPresenter. It returns null if no such ancestor exists.
            if (parent is null || parentObject is ItemsPresenter)
                return GetItemVisualInLegend<TContainerType>(parentObject);

            return parent;
        }

        /// <summary>
        /// Hooks up a <see cref="UIComponentViewModel"/> to its view creating it if needed
        /// </summary>
        /// <typeparam name="TItemType">The type the item to use for finding the viewModel</typeparam>
        /// <param name="item">The item to find a viewModel for using <see cref="UIComponentViewModel.ProxiedElement"/></param>
        /// <param name="itemVisual">The itemVisual to bind the view model</param>
        private void HookUpItemViewModelToView<TItemType>(TItemType item, FrameworkElement itemVisual)
        {
            // The matching item view model is detached from its previous view first, so it is
            // never bound to two visuals.
            var element = LegendItems.FirstOrDefault(p => p.ProxiedElement == (object)item);
            if (element is not null && element.View is not null)
                ViewModelBase.SetViewModel(element.View, null);

            // The view model may be null if it has not been created, it just means we dont need to set anything
            element?.BindToView(itemVisual);
        }

        #region Overrides of UIComponentViewModel

        /// <summary>
        /// Returns the valid groups that should appear in command UI presentations and the valid items in those groups.
        /// </summary>
        /// <param name="context">The current command presentation context.</param>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            // hide behavior options
            base.CreateCommandContent(context);
            
            using (context.AddConfigurationPaneContent())
            using (context.AddGroup(ConfigurationPaneCommands.BehaviorGroupCommand))
            {
                // This removes the control state option from the behaviour group, so legends offer
                // no behaviour settings.
                context.Remove(VisualViewModel.ControlStateCommand);
            }
        }

        #endregion

        /// <summary>
        /// Overridden, notifies when the view has changed for the object
        /// </summary>
        /// <param name="oldView">The old view</param>
        protected override void OnBoundViewChanged(PlatformVisual oldView)
        {
            base.OnBoundViewChanged(oldView);

            // The focus behaviour is attached only once the legend has a view and sits in an edit
            // control.
            if (View is not null && EditControl is not null)
                ControlFocusBehavior.SetIsAttachedControlFocusBehavior((Control)ProxiedElement, EditControl.EditPanel);
        }

        /// <summary>
        /// Create the legend's view model.
        /// </summary>
        protected abstract object CreateLegendView();

        /// <summary>
        /// Gets the view model business objects for the items in the legend view.
        /// </summary>
        protected abstract IEnumerable<UIComponentViewModel> LegendItems { get; }
    }
}
