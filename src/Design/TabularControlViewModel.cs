/*
 * Bridges a tabular control's design-time model and its WPF view. Model property changes arrive
 * through SetProperty and ModelPropertyChanged and are pushed onto the proxied ITabularControl;
 * header color changes go through local theme overrides, and the virtualization cache is cleared
 * so cached cells redraw. Row height is auto-sized whenever a view is bound or the font changes,
 * in two stages: once the view is loaded, the row height is reset; then, after a render that
 * yields a TabularView, the measured default row height is written to both the control and the
 * model. CreateCommandContent lays out the configuration pane, and OnRunFinished copies run-time
 * header width and scroll position back.
 */
using NationalInstruments.Controls.Primitives.Tables;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Controls.SourceModel.Controllers;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.PanelCommon.Properties;
using NationalInstruments.Restricted.CommandStatusPointOfView;
using NationalInstruments.SourceModel;
using NationalInstruments.Controls.ViewModelProperties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace NationalInstruments.Controls.Design
{
    /// <summary>ViewModel for tabular controls.</summary>
    public abstract class TabularControlViewModel : PanelControlViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TabularControlViewModel" /> class.
        /// </summary>
        /// <param name="model">The Model element.</param>
        protected TabularControlViewModel(TabularControlModel model)
            : base(model)
        {
        }

        /// <inheritdoc/>
        public override IEnumerable<Type> SkinTypes
        {
            // No skins are offered for tabular controls, so this sequence is always empty.
            get { return Enumerable.Empty<Type>(); }
        }

        /// <summary>
        /// Null when the proxied view doesn't implement ITabularControl; SetProperty then hands
        /// every property to the base class.
        /// </summary>
        private ITabularControl TabularControlProxiedElement
        {
            get { return ProxiedElement as ITabularControl; }
        }

        /// <summary>
        /// Direct cast, so it throws if Model is not a TabularControlModel; the constructor only
        /// accepts that type.
        /// </summary>
        private TabularControlModel TabularControlModel
        {
            get { return (TabularControlModel)Model; }
        }

        /// <inheritdoc />
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // Read once so every case below uses the same element; with no tabular view there is
            // nothing to update locally.
            var element = TabularControlProxiedElement;
            if (element == null)
            {
                base.SetProperty(identifier, value);
                return;
            }

            switch (identifier.Name)
            {
                // Delegated to the subclass, since each kind of tabular control applies
                // alternating backgrounds its own way.
                case "AlternatingRowBackgrounds":
                    SetAlternatingRowBackgrounds((bool)value);
                    break;
                case "CanUserSortColumns":
                    element.CanUserSortColumns = (bool)value;
                    break;
                case "ColumnHeaderVisibility":
                    element.ColumnHeaderVisibility = (System.Windows.Visibility)value;
                    break;
                // The base class applies the value first; cached cell visuals would keep the old
                // design info, so the cache is cleared afterwards.
                case "ControlDesignInfo":
                    base.SetProperty(identifier, value);
                    element.ClearVirtualizationCache();
                    break;
                case "HorizontalGridLineVisibility":
                    element.HorizontalGridLineVisibility = (System.Windows.Visibility)value;
                    break;
                case "RowHeaderWidth":
                    element.RowHeaderWidth = (double)value;
                    break;
                case "RowHeaderVisibility":
                    element.RowHeaderVisibility = (System.Windows.Visibility)value;
                    break;
                case "VerticalGridLineVisibility":
                    element.VerticalGridLineVisibility = (System.Windows.Visibility)value;
                    break;
                // Read-only is shown only as a render indicator on the design view; the control
                // itself is not made read-only here.
                case "IsReadOnly":
                    ViewAppearance.SetRenderIndicator((System.Windows.FrameworkElement)element, (bool)value);
                    break;
                // Same pattern as ControlDesignInfo: the base applies the brush, then cached cells
                // are dropped so the headers redraw with it.
                case "HeaderBackground":
                    base.SetProperty(identifier, value);
                    element.ClearVirtualizationCache();
                    break;
                case "HeaderForeground":
                    // A brush is built only when the model has HeaderForeground set locally,
                    // otherwise null is passed; the incoming value is an SMColor that is converted
                    // to a WPF Color for the brush.
                    SolidColorBrush valueColor = TabularControlModel.IsSet(TabularControlModel.HeaderForegroundSymbol) ? new SolidColorBrush((Color)(SMColor)value) : null;
                    // The override targets every brush name tied to the text_dynamic key, and the
                    // cache is cleared afterwards so the headers redraw.
                    IEnumerable<string> textColorNames = ThemeColorOverrideHelper.GetBrushNamesForBrushKey("text_dynamic");
                    ThemeColorOverrideHelper.UpdateLocalThemeColors((System.Windows.UIElement)element, textColorNames, valueColor);
                    element.ClearVirtualizationCache();
                    break;

                // Returns rather than breaks; both end the method, but any property not listed
                // above reaches the base class untouched.
                default:
                    base.SetProperty(identifier, value);
                    return;
            }
        }
        /// <inheritdoc/>
        public override void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
        {
            // Base handling runs for every property; only Font and IsTypeDefinitionTargetChange
            // get extra work here.
            base.ModelPropertyChanged(modelElement, propertyName, transactionItem);
            if (propertyName == "Font")
            {
                // Auto-set the height to try to show all the visible rows
                AutoSizeVisibleRowsWhenPossible(Entry, (defaultRowHeight) =>
                { TabularControlModel.DefaultRowHeight = defaultRowHeight; });
            }
            else if (propertyName == "IsTypeDefinitionTargetChange")
            {
                // Only a Table view reacts to this property; other tabular views ignore it.
                var table = ProxiedElement as Table;
                if (table != null)
                {
                    var boolItem = (PropertyTransactionItem)transactionItem;
                    // For Apply and RevertAndApply the old value is used, otherwise the new one;
                    // for example, an Apply whose item changes false to true yields false, so
                    // IsHeaderEditable becomes true.
                    var revert = transactionItem.State == TransactionState.RevertAndApply || transactionItem.State == TransactionState.Apply ? (bool)boolItem.OldValue : (bool)boolItem.NewValue;
                    table.IsHeaderEditable = !revert;
                    // Headers already rendered from the cache would keep the old editability,
                    // hence the clear.
                    table.ClearVirtualizationCache();
                }
            }
        }

        /// <inheritdoc />
        protected override void OnBoundViewChanged(PlatformVisual oldView)
        {
            // Each newly bound view gets its rows sized again, and the measured height is stored
            // as the model's DefaultRowHeight.
            base.OnBoundViewChanged(oldView);

            // Auto-set the height to try to show all the visible rows
            AutoSizeVisibleRowsWhenPossible(Entry, (defaultRowHeight) =>
            { TabularControlModel.DefaultRowHeight = defaultRowHeight; });
        }

        /// <summary>
        /// Auto sizes the visible rows when possible.
        /// </summary>
        /// <param name="viewEntry">The view entry.</param>
        /// <param name="updateModelCallback">The update model callback.</param>
        public static void AutoSizeVisibleRowsWhenPossible(NationalInstruments.Design.ViewEntry viewEntry, Action<double> updateModelCallback)
        {
            // Nothing is sized for a missing entry or for one whose view is managed externally.
            if (viewEntry == null || viewEntry.IsExternallyManaged)
            {
                return;
            }

            var view = viewEntry.ProxiedElement as System.Windows.FrameworkElement;
            // Sizing needs a loaded view; otherwise it is deferred to the Loaded event.
            if (view.IsLoaded)
            {
                AutoSizeVisibleRows(view, updateModelCallback);
            }
            else
            {
                // Declared as null first so the lambda can refer to itself and unsubscribe after
                // the first Loaded, making the deferred sizing run once.
                System.Windows.RoutedEventHandler autoSizeWhenLoaded = null;
                autoSizeWhenLoaded = (sender, args) =>
                {
                    AutoSizeVisibleRows(view, updateModelCallback);
                    view.Loaded -= autoSizeWhenLoaded;
                };

                view.Loaded -= autoSizeWhenLoaded;
                view.Loaded += autoSizeWhenLoaded;
            }
        }

        private static void AutoSizeVisibleRows(System.Windows.FrameworkElement view, Action<double> updateModelCallback)
        {
            // The view may itself be the tabular control or may contain one deeper in its visual
            // tree; if neither holds, nothing is sized.
            var tabularControl = view as ITabularControl ?? VisualTreeWalker.FindVisualChild<ITabularControl>((PlatformVisual)view);
            if (tabularControl == null)
            {
                return;
            }
            // Cached rows are discarded so they are regenerated at the new height.
            tabularControl.ClearVirtualizationCache();
            tabularControl.RowHeight = double.NaN; // Recompute the right height when the font size changes

            // The row height estimate is only available once there's a TabularView.
            EventHandler renderCompletedHandler = null;
            // The handler stays subscribed across renders until one produces a TabularView; it
            // then copies that view's default cell length into RowHeight, reports it through the
            // callback, and removes itself.
            renderCompletedHandler = (sender, e) =>
            {
                var tabularView = VisualTreeWalker.FindVisualChild<TabularView>((PlatformVisual)(tabularControl as System.Windows.FrameworkElement));
                if (tabularView != null)
                {
                    double rowHeight = tabularView.RowHeightManager.DefaultCellLength.Value;
                    tabularControl.RowHeight = rowHeight;
                    updateModelCallback(rowHeight);
                    tabularControl.RenderCompleted -= renderCompletedHandler;
                }
            };
            tabularControl.RenderCompleted -= renderCompletedHandler;
            tabularControl.RenderCompleted += renderCompletedHandler;
        }

        /// <inheritdoc/>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            // Base content is added first; the tabular groups below only extend the configuration
            // pane.
            base.CreateCommandContent(context);

            using (context.AddConfigurationPaneContent())
            using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
            {
                // A separator tied to the header style group is placed ahead of the header color
                // rows.
                context.Add(CommandHelpers.CreateAdjacentSeparator(TabularControlCommands.HeaderStyleGroupCommand, showBeforeShortCommands: false));
                AddHeaderColorCommandContent(context);

                // Grid lines are chosen from a single-choice toggle set, while alternating rows
                // use a checkbox.
                context.Add(TabularControlCommands.ShowGridLinesCommand, new ChoiceToggleButtonFactory() { MultipleChoice = false });
                context.Add(TabularControlCommands.AlternatingRowBackgroundsCommand, CheckBoxFactory.ForConfigurationPane);
            }

            using (context.AddGroup(ConfigurationPaneCommands.LayoutGroupCommand))
            {
                // Column header visibility sits under Layout, and column sorting under Behavior.
                context.Add(TabularControlCommands.ShowColumnHeadersCommand, CheckBoxFactory.ForConfigurationPane);
            }

            using (context.AddGroup(ConfigurationPaneCommands.BehaviorGroupCommand))
            {
                context.Add(TabularControlCommands.CanUserSortColumnsCommand, CheckBoxFactory.ForConfigurationPane);
            }
        }

        private void AddHeaderColorCommandContent(ICommandPresentationContext context)
        {
            // Two star columns, the label column 1.2 times as wide as the color box column.
            var columns = new List<ColumnDefinition>
            {
                new ColumnDefinition { Width = new System.Windows.GridLength(1.2, System.Windows.GridUnitType.Star) },
                new ColumnDefinition { Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star) }
            };
            // Adding the list to itself doubles it to four definitions, 1.2*, 1*, 1.2*, 1*, so the
            // layout repeats the label and color box widths.
            columns.AddRange(columns);

            using (context.AddGroup(TabularControlCommands.HeaderStyleGroupCommand, new NColumnLayoutFactory { ColumnDefinitions = columns }))
            {
                // Each row pairs a static text showing the command's label title with a color box
                // that has no label of its own, since the text serves as its label.
                context.Add(TabularControlCommands.HeaderBackgroundTextCommand, new NationalInstruments.Shell.StaticTextFactory { Text = TabularControlCommands.HeaderBackgroundCommand.LabelTitle, CreateLabel = false });
                context.Add(TabularControlCommands.HeaderBackgroundCommand, new ColorBoxFactory() { CreateLabel = false });

                context.Add(TabularControlCommands.HeaderForegroundTextCommand, new NationalInstruments.Shell.StaticTextFactory { Text = TabularControlCommands.HeaderForegroundCommand.LabelTitle, CreateLabel = false });
                // The foreground box is limited to colors, while the background box keeps the
                // ColorBoxFactory defaults.
                context.Add(TabularControlCommands.HeaderForegroundCommand, new ColorBoxFactory() { CreateLabel = false, ColorOnly = true });
            }
        }

        /// <inheritdoc/>
        public override void OnRunFinished(PlatformVisual runtimeVisual)
        {
            // Both must be tabular controls; otherwise nothing is copied back.
            var runtimeElement = runtimeVisual.AsFrameworkElement as ITabularControl;
            var model = TabularControlProxiedElement;
            if (runtimeElement != null && model != null)
            {
                // The run's header width is written to the model, while the scroll position goes
                // onto the element held in model, which is the proxied design ITabularControl, all
                // before base handling runs.
                TabularControlModel.RowHeaderWidth = runtimeElement.RowHeaderWidth;
                model.ViewportIndex = runtimeElement.ViewportIndex;
            }
            base.OnRunFinished(runtimeVisual);
        }

        /// <summary>
        /// Alternate the row backgrounds.
        /// </summary>
        /// <param name="shouldAlternateRowBackground">
        /// True if the Alternate row backgrounds should be on, false otherwise.
        /// </param>
        protected abstract void SetAlternatingRowBackgrounds(bool shouldAlternateRowBackground);
    }
}
