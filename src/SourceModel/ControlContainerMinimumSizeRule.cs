using NationalInstruments;
using NationalInstruments.Controls;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Re-sizes the ControlContainers, e.g. Clusters and Tab Controls.
    /// </summary>
    public class ControlContainerMinimumSizeRule : BatchRule
    {
        #region Overrides of BatchRule

        /// <summary>
        /// Determine if we should register this batch rule for this model type.
        /// This allows us to override the base class's default behavior of being
        /// always registered for a model of that type.
        /// </summary>
        /// <param name="context">The context for this initialization.</param>
        /// <returns>True if we should register this rule, false otherwise.</returns>
        public override ModelBatchRuleExecuteLevels InitializeForTransaction(IRuleInitializeContext context)
        {
            // Runs at both the final and intermediate levels for panel roots or when no root
            // element is set; for any other root it is never registered.
            if (RootEditElementTagHelpers.IsRootElementUnsetOrMatches<IRootPanel>(context))
            {
                return ModelBatchRuleExecuteLevels.FinalAndIntermediate;
            }
            else
            {
                return ModelBatchRuleExecuteLevels.None;
            }
        }

        /// <summary>
        /// Executes the rule.
        /// </summary>
        /// <param name="transactions">The transactions being handled by the rule.</param>
        /// <param name="context">Context for this rule execution.</param>
        protected override void ExecuteCore(TransactionItemCollection transactions, IRuleExecuteContext context)
        {
            var propertyItems = transactions.CollapsedPropertyExpressionItems();

            // Containers are only grown at the final level. The intermediate level only shifts
            // children and checks shrinking.
            if (context.ShouldRunFinalRules)
            {
                this.HandleChildElementSizeAndPositionChanges(propertyItems);
            }
            
            // Changes made by this rule or by any IClusterModelRule are ignored here, so the child
            // shifts written by the rule are not read back as new container resizes.
            if (context.ShouldRunIntermediateRules)
            {
                // if a cluster or tab updates, we handle updating the origins of its children.
                this.HandleContainerSizeChanges(propertyItems.Where(t => (t.InitiatingRule != this) && !(t.InitiatingRule is IClusterModelRule)), context);
            }
        }

        private void HandleChildElementSizeAndPositionChanges(IEnumerable<CollapsedPropertyExpressionTransactionItem> propertyItems)
        {
            // This resizing rule keeps track of the newly computed bounds of each container that needs
            // to be resized and uses the set of modified child models to determine whether we need
            // to resize the width and/or height of the container.
            var containersNeedingChecks = new Dictionary<IViewElementParent, Core.SMRect>();

            // Grab the distinct list of visual models that had a size or position change.
            var visualModelsToProcess = propertyItems
                .Where(IsResizeTransactionItem)
                .Select(item => item.TargetModel as VisualModel)
                .Distinct()
                .ToList();

            var sizeChangedModels = new Dictionary<IViewElement, SizeChangeMode>();

            foreach (var item in propertyItems.Where(IsResizeTransactionItem))
            {
                VisualModel model = (VisualModel) item.TargetModel;
                string propertyName = item.PropertyName;

                switch (propertyName)
                {
                    case "Left":
                        AddSizeChangedMode(sizeChangedModels, model, SizeChangeMode.Left);
                        break;
                    case "Top":
                        AddSizeChangedMode(sizeChangedModels, model, SizeChangeMode.Top);
                        break;
                    case "Width":
                        AddSizeChangedMode(sizeChangedModels, model, SizeChangeMode.Width);
                        break;
                    case "Height":
                        AddSizeChangedMode(sizeChangedModels, model, SizeChangeMode.Height);
                        break;
                }
            }

            // A child counts only when both its Left and its Width changed in these transactions.
            // Only such children flag their container for the rounding correction below.
            var widthChangedModels = sizeChangedModels.Where(keyValue => (keyValue.Value & SizeChangeMode.Left) != 0 && (keyValue.Value & SizeChangeMode.Width) != 0)
                                                      .Select(keyValue => keyValue.Key)
                                                      .ToList();

            // Same rule as for width: a child needs both a Top and a Height change.
            var heightChangedModels = sizeChangedModels.Where(keyValue => (keyValue.Value & SizeChangeMode.Top) != 0 && (keyValue.Value & SizeChangeMode.Height) != 0)
                                                       .Select(keyValue => keyValue.Key)
                                                       .ToList();

            var sizeChangeMode = new Dictionary<IViewElement, SizeChangeMode>();
            // Look for places where the contents may have pushed the container beyond its expected size as a result of some transaction.
            foreach (VisualModel child in visualModelsToProcess)
            {
                // Skip the job of redundantly checking children of the control container that will have their bounds checked by the parent control container.
                if (child.GetAncestors(StopAtAncestor.FirstAncestor).Any(ancestor => TypeDefinitionHelpers.IsConnectedToTypeDefinition(ancestor)))
                {
                    // Children with an ancestor connected to a type definition never grow a
                    // container here.
                    continue;
                }

                var containerModel = child.Owner as IViewElementParent;
                var layoutContainerModel = containerModel as ClusterModel;
                var canvasModel = containerModel as CanvasModel;
                // The dictionary carries the grown rectangle from child to child, so several
                // children of one container union into one result instead of each starting from
                // the container's bounds.
                if (layoutContainerModel != null)
                {
                    // Get the latest computed bounds of the container, or initialize it to the
                    // container's current bounds for this transaction.
                    Core.SMRect newBounds = containersNeedingChecks.GetValueOrDefault(containerModel, layoutContainerModel.Bounds);
                    // Update the newBounds to encapsulate the childBounds.
                    newBounds = ControlContainerMinimumSizeRule.CalculateContainerNewBounds(newBounds, child.Bounds, layoutContainerModel.Bounds, true);
                    if (layoutContainerModel.Bounds != newBounds)
                    {
                        containersNeedingChecks[containerModel] = newBounds;
                        if (widthChangedModels.Contains(child))
                        {
                            AddSizeChangedMode(sizeChangeMode, layoutContainerModel, SizeChangeMode.Width);
                        }

                        if (heightChangedModels.Contains(child))
                        {
                           AddSizeChangedMode(sizeChangeMode, layoutContainerModel, SizeChangeMode.Height);
                        }
                    }
                }
                else if (canvasModel != null)
                {
                    // Check if the container has been updated already.
                    var tabControlModel = canvasModel.Owner.Owner as LVTabControlModel;
                    // Entries are keyed by the tab control, so children of every page accumulate
                    // into one rectangle, measured in canvas bounds and without the padding of 8.
                    Core.SMRect newBounds = canvasModel.Bounds;
                    if (containersNeedingChecks.ContainsKey(tabControlModel))
                    {
                        newBounds = containersNeedingChecks[tabControlModel];
                    }

                    newBounds = ControlContainerMinimumSizeRule.CalculateContainerNewBounds(newBounds, child.Bounds, canvasModel.Bounds, false);
                    if (canvasModel.Bounds != newBounds)
                    {
                        containersNeedingChecks[tabControlModel] = newBounds;
                        if (widthChangedModels.Contains(child))
                        {
                           AddSizeChangedMode(sizeChangeMode, tabControlModel, SizeChangeMode.Width);
                        }

                        if(heightChangedModels.Contains(child))
                        {
                           AddSizeChangedMode(sizeChangeMode, tabControlModel, SizeChangeMode.Height);
                        }
                    }
                }
            }

            // Update containers in order of depth.
            foreach (KeyValuePair<IViewElementParent, Core.SMRect> container in this.OrderContainersByDepth(containersNeedingChecks))
            {
                IViewElement viewElement = container.Key as IViewElement;
                Core.SMRect expectedBounds = viewElement.Bounds;
                LVTabControlModel tabControlModel = viewElement as LVTabControlModel;
                // For a tab control the stored rectangle was built from canvas bounds, so it is
                // compared against the first tab's canvas rather than the tab control itself.
                // First() throws unless there is at least one tab holding a CanvasModel.
                if (tabControlModel != null)
                {
                    var firstTabItemModel = tabControlModel.Tabs.First();
                    var firstCanvasModelBackgroundTab = firstTabItemModel.Components.OfType<CanvasModel>().First();
                    expectedBounds = firstCanvasModelBackgroundTab.Bounds;
                }

                if (expectedBounds != container.Value)
                {
                    // Figure out how much they've changed
                    float xDiff = expectedBounds.X - container.Value.X;
                    float yDiff = expectedBounds.Y - container.Value.Y;
                    float wDiff = expectedBounds.Width - container.Value.Width;
                    float hDiff = expectedBounds.Height - container.Value.Height;

                    Core.SMRect newBounds = new SMRect(viewElement.Left - xDiff, viewElement.Top - yDiff, viewElement.Width - wDiff, viewElement.Height - hDiff);
                    // Each component is rounded up on its own, so the rounded right or bottom edge
                    // can land more than a pixel past the unrounded one.
                    SMRect roundedBounds = new SMRect(Math.Ceiling(newBounds.Left), Math.Ceiling(newBounds.Top), Math.Ceiling(newBounds.Width), Math.Ceiling(newBounds.Height));
                    viewElement.Bounds = roundedBounds;

                    SizeChangeMode changeMode;
                    if (sizeChangeMode.TryGetValue(viewElement, out changeMode))
                    {
                        // Example: Left 10.4 and Width 20.3 give a right edge of 30.7. Rounded to
                        // 11 and 21, the right edge is 32, so roundedWidthDiff is ceil(1.3) = 2
                        // and the width becomes 19. This correction only applies to containers
                        // flagged because a child changed both position and size.
                        var newBoundsRight = newBounds.Left + newBounds.Width;
                        var newBoundsBottom = newBounds.Top + newBounds.Height;
                        var roundedBoundsRight = roundedBounds.Left + roundedBounds.Width;
                        var roundedBoundsBottom = roundedBounds.Top + roundedBounds.Height;

                        var roundedWidthDiff = (float)Math.Ceiling(roundedBoundsRight - newBoundsRight);
                        var roundedHeightDiff = (float)Math.Ceiling(roundedBoundsBottom - newBoundsBottom);

                        if ((changeMode & SizeChangeMode.Width) != 0)
                        {
                            viewElement.Width -= roundedWidthDiff;
                        }

                        if ((changeMode & SizeChangeMode.Height) != 0)
                        {
                            viewElement.Height -= roundedHeightDiff;
                        }
                    }
                    
                    // Moving the container's origin left or up would carry its children with it,
                    // so they are shifted back by the same amount to keep their place on the
                    // panel. A change to width or height alone needs no shift, but a tab
                    // control's page canvases are resized in any case.
                    if (xDiff != 0 || yDiff != 0 || tabControlModel != null)
                    {
                        if (tabControlModel != null)
                        {
                            //Update all tab canvas backgrounds and children.
                            IEnumerable<CanvasModel> tabCanvases = tabControlModel.Tabs.Select(tab => tab.Components.OfType<CanvasModel>().First());
                            // Tab pages share one size, so every tab's canvas is resized and every
                            // page's children are shifted, not only the first page whose bounds
                            // were compared.
                            foreach (CanvasModel tabCanvas in tabCanvases)
                            {
                                tabCanvas.Width = tabCanvas.Width - wDiff;
                                tabCanvas.Height = tabCanvas.Height - hDiff;
                                foreach (IViewElement tabChild in tabCanvas.Children)
                                {
                                    tabChild.Bounds = new Core.SMRect(tabChild.Left + xDiff, tabChild.Top + yDiff, tabChild.Width, tabChild.Height);
                                }
                            }
                        }
                        else
                        {
                            foreach (IViewElement child in container.Key.Children)
                            {
                                child.Bounds = new Core.SMRect(child.Left + xDiff, child.Top + yDiff, child.Width, child.Height);
                            }
                        }
                    }
                }
            }
        }

        private bool IsResizeTransactionItem(CollapsedPropertyExpressionTransactionItem item)
        {
            string propertyName = item.PropertyName;
            VisualModel model = item.TargetModel as VisualModel;
            // Hidden or non-visual children never grow a container.
            if (model == null || !model.IsVisualChild || !model.Visible)
            {
                return false;
            }
            // Visible passes this filter, so a child becoming visible triggers a bounds check,
            // although it sets no SizeChangeMode flag.
            if (propertyName != "Left" && propertyName != "Top" && propertyName != "Width" && propertyName != "Height" && propertyName != "Visible")
            {
                return false;
            }

            // The owner must be a LayoutControlModel whose own resize behavior allows growing to
            // fit contents.
            return this.ContainerSupportsMinimumSizeRule(model.Owner as LayoutControlModel);
        }

        private bool ContainerSupportsMinimumSizeRule(LayoutControlModel container)
        {
            if (container == null)
            {
                return false;
            }

            IControlContainerMinimumSizeBehavior containerResizeBehavior = null;
            foreach (var containerInHierarchy in container.GetSelfAndAncestors(StopAtAncestor.FirstAncestor))
            {
                var resizeBehavior = containerInHierarchy.QueryService<IControlContainerMinimumSizeBehavior>().FirstOrDefault();
                if (resizeBehavior != null)
                {
                    // The nearest resize behavior up the chain decides. If it belongs to an outer
                    // container rather than this one, the rule does not apply to this container.
                    if (resizeBehavior.ContainerModel != container)
                    {
                        break;
                    }
                    else
                    {
                        containerResizeBehavior = resizeBehavior;
                        break;
                    }
                }
            }

            if (containerResizeBehavior == null)
            {
                return false;
            }

            return containerResizeBehavior.ShouldAdjustMinimumSizeToAccommodateContents();
        }

        /// <summary>
        /// Child bounds are relative to the container, so they are offset by the container's
        /// original top-left before the union. Example: a container at (100, 50, 200, 100) and a
        /// child at (190, 20, 30, 20) give (290, 70, 30, 20). With the cluster padding of 8 this
        /// becomes (290, 70, 38, 28), whose right edge of 328 widens the union to (100, 50, 228,
        /// 100).
        /// </summary>
        internal static SMRect CalculateContainerNewBounds(SMRect currentlyComputedBounds, SMRect childBounds, SMRect originalBounds, bool isCluster)
        {
            // Transform from view coordinates to model coordinates.
            var childBoundsInModelCoords = childBounds.OffsetBy(originalBounds.TopLeft());
            // Our transform is inaccurate. Add an extra padding of 8 to offset it.
            if (isCluster)
            {
                childBoundsInModelCoords.Width += 8;
                childBoundsInModelCoords.Height += 8;
            }
            
            currentlyComputedBounds.Union(childBoundsInModelCoords);
            return currentlyComputedBounds;
        }

        private static void AddSizeChangedMode(Dictionary<IViewElement, SizeChangeMode> sizeChangedModels, IViewElement model, SizeChangeMode mode)
        {
            // The first change inserts an entry and later ones are OR-ed in.
            if (sizeChangedModels.ContainsKey(model))
            {
                sizeChangedModels[model] |= mode;
            }
            else
            {
                sizeChangedModels[model] = mode;
            }
        }

        /// <summary>
        /// Powers of two, so one dictionary entry can record any mix of changes.
        /// </summary>
        [Flags]
        private enum SizeChangeMode
        {
            Width = 1,
            Height = 2,
            Left = 4,
            Top = 8
        }

        /// <summary>
        /// Order the containers that need to be checked for final bounds change by depth. We order by depth since any parent containers whose children are containers
        /// will need to add the appropriate offset when changing their bounds to accommodate the expected change in the changing container's bounds.
        /// </summary>
        /// <param name="containersNeedingChecks">The containers needing checks.</param>
        private IEnumerable<KeyValuePair<IViewElementParent, SMRect>> OrderContainersByDepth(Dictionary<IViewElementParent, SMRect> containersNeedingChecks)
        {
            // Preprocessing the the depths ensures we aren't repeatedly traversing the model tree to count depths.
            IDictionary<IViewElementParent, int> depths = new Dictionary<IViewElementParent, int>(containersNeedingChecks.Count);
            Stack<IViewElementParent> depthStack = new Stack<IViewElementParent>();
            foreach (KeyValuePair<IViewElementParent, SMRect> container in containersNeedingChecks)
            {
                // Containers already given a depth by an earlier walk are skipped.
                if (!depths.ContainsKey(container.Key))
                {
                    // Preprocess the container, caching depths along the way.
                    int depth = 1;
                    IViewElementParent cachedContainer = container.Key;
                    IViewElementParent ancestor = cachedContainer;

                    int ancestorDepth;
                    do
                    {
                        depthStack.Push(cachedContainer);
                        cachedContainer = ancestor;
                        ancestor = (cachedContainer as IViewElement).GetParent() as IViewElementParent;

                        var ancestorCanvas = ancestor as CanvasModel;
                        if (ancestorCanvas != null)
                        {
                            // A canvas parent is replaced by its tab control, because tab controls
                            // are the keys of this dictionary.
                            ancestor = ancestorCanvas.GetFirstAncestorOfType<LVTabControlModel>(StopAtAncestor.FirstAncestor);
                        }

                        // An ancestor whose depth is already cached ends the walk, and counting
                        // continues from its depth.
                        if (ancestor != null && depths.TryGetValue(ancestor, out ancestorDepth))
                        {
                            depth = ancestorDepth + 1;
                            break;
                        }
                    }
                    while (ancestor != null && containersNeedingChecks.ContainsKey(ancestor));

                    // Popping assigns increasing depths, with the outer entries taking the smaller
                    // values.
                    while (depthStack.Count > 0)
                    {
                        IViewElementParent depthCachedContainer = depthStack.Pop();
                        depths[depthCachedContainer] = depth;
                        depth += 1;
                    }
                }
            }

            // Highest depth first, so nested containers are updated before the containers holding
            // them.
            return containersNeedingChecks.OrderByDescending(container => depths[container.Key]);
        }

        private void HandleContainerSizeChanges(IEnumerable<CollapsedPropertyExpressionTransactionItem> propertyItems, IRuleExecuteContext context)
        {
            // Collapses the information we're given from the transactions into a list of containers that have changed size, along with their old and new bounds.
            IEnumerable<BoundsChange<IViewElementParent>> containerBoundsChanges = CollapseContainerBoundsChanges(propertyItems);

            // If the change was made by resizing a tab or cluster, automatically move all child elements appropriately.
            if (context.HasTag(typeof(UserResizeTransactionTag)))
            {
                // Only transactions tagged as a user resize move children here. Other bounds
                // changes leave the children where they are.
                foreach (BoundsChange<IViewElementParent> change in containerBoundsChanges)
                {
                    if (change.IsResize)
                    {
                        // Shifts due to width/height.
                        float xDiff = change.Difference.X;
                        float yDiff = change.Difference.Y;

                        // Lvtabcontrols will handle this diff in batch rule.
                        if (!(change.TargetElement is LVTabControlModel))
                        {
                            // Tab controls are skipped. Their page canvases appear as CanvasModel
                            // entries of their own and are shifted through that path.
                            foreach (IViewElement child in change.TargetElement.Children)
                            {
                                SMRect bounds = child.Bounds;
                                bounds.X += xDiff;
                                bounds.Y += yDiff;
                                child.Bounds = bounds;
                            }
                        }
                    }
                }
            }

            foreach (BoundsChange<IViewElementParent> change in containerBoundsChanges)
            {
                float width = change.NewBounds.Width;
                float oldWidth = change.OldBounds.Width;
                float height = change.NewBounds.Height;
                float oldHeight = change.OldBounds.Height;

                //Detect resize transaction...
                if (width < oldWidth || height < oldHeight)
                {
                    // Only shrinking is checked, since growth cannot hide contents. Containers
                    // whose behavior does not opt in may shrink freely.
                    if (!this.ContainerSupportsMinimumSizeRule(change.TargetElement as LayoutControlModel))
                    {
                        continue;
                    }
                    else
                    {
                        if (change.TargetElement is ClusterModel)
                        {
                            foreach (IViewElement child in change.TargetElement.Children)
                            {
                                var childVisual = child as VisualModel;

                                if (childVisual.IsVisualChild && childVisual.Visible)
                                {
                                    //Check for resized w/h < container minimum w/h, and then kill the transaction.
                                    SMRect bounds = change.NewBounds;
                                    // Subtracting 8 mirrors the padding added in
                                    // CalculateContainerNewBounds, so shrinking and growing agree
                                    // on how much room a child needs.
                                    bounds.Width = width - 8;
                                    bounds.Height = height - 8;

                                    CoreBatchRule.CheckForResizeTooSmall(context, bounds, width < oldWidth, height < oldHeight, child);
                                }
                            }
                        }
                        else if (change.TargetElement is CanvasModel)
                        {
                            //Check for resized w/h < container minimum w/h, and then kill the transaction.
                            CanvasModel tabCanvasModel = change.TargetElement as CanvasModel;
                            // Only canvases owned by a tab item are checked. Unlike the cluster
                            // case, the canvas's current bounds are passed with no padding
                            // removed.
                            IEnumerable<IViewElement> tabCanvasChildren = tabCanvasModel.Children;

                            // It's a tab, so iterate and check each child in the tab
                            if (tabCanvasModel.Owner is LVTabItemModel)
                            {
                                foreach (IViewElement child in tabCanvasChildren)
                                {
                                    var childVisual = child as VisualModel;

                                    if (childVisual.IsVisualChild && childVisual.Visible)
                                    {
                                        CoreBatchRule.CheckForResizeTooSmall(context, tabCanvasModel.Bounds, change.Difference.Width != 0, change.Difference.Height != 0, child);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Examines all the property changes to determine which containers (clusters and tab controls) have changed size and what their old and new bounds were.
        /// </summary>
        /// <param name="transactions">the transactions to examine</param>
        /// <returns>for each container whose size has changed, a BoundsChange describing its old and new bounds.</returns>
        private IEnumerable<BoundsChange<IViewElementParent>> CollapseContainerBoundsChanges(IEnumerable<CollapsedPropertyExpressionTransactionItem> transactions)
        {
            // We are interested in the models that are either tab controls, clusters, or canvases and have changes to
            // Left, Top, Width, and Height.
            IEnumerable<CollapsedPropertyExpressionTransactionItem> containerPositionOrSizeChanges = transactions.Where(t =>
                                                                                                                    {
                                                                                                                        // Only clusters, tab controls and canvases are
                                                                                                                        // considered, and only for the four geometry
                                                                                                                        // properties.
                                                                                                                        return (t.TargetElement is ClusterModel || t.TargetElement is LVTabControlModel || t.TargetElement is CanvasModel)
                                                                                                                            && (t.PropertyName == "Left" || t.PropertyName == "Top" || t.PropertyName == "Height" || t.PropertyName == "Width");
                                                                                                                    });

            Dictionary<IViewElementParent, BoundsChange<IViewElementParent>> updatedBounds = new Dictionary<IViewElementParent, BoundsChange<IViewElementParent>>();

            // For each item, we update the one property that was changed in the old bounds, via replacing the BoundsChange.
            foreach (CollapsedPropertyExpressionTransactionItem item in containerPositionOrSizeChanges)
            {
                IViewElementParent viewElementParent = item.TargetElement as IViewElementParent;
                // Old and new bounds both start as the current bounds. Each item then restores one
                // component of OldBounds to the item's old value, and NewBounds is always the
                // current bounds. Example: a width change from 200 to 150 and a top change from 40
                // to 30 give old (x, 40, 200, h) and new (x, 30, 150, h).
                BoundsChange<IViewElementParent> currentChange = updatedBounds.GetValueOrCreateDefault(viewElementParent, () => new BoundsChange<IViewElementParent>(viewElementParent, ((VisualModel)viewElementParent).Bounds, ((VisualModel)viewElementParent).Bounds));
                switch (item.PropertyName)
                {
                    case "Left":
                        SMRect newBoundsForX = currentChange.OldBounds;
                        // A null old value keeps the current component, so that property counts as
                        // unchanged.
                        newBoundsForX.X = (float)(item.OldValue ?? newBoundsForX.X);
                        currentChange = new BoundsChange<IViewElementParent>(viewElementParent, newBoundsForX, ((VisualModel)viewElementParent).Bounds);
                        updatedBounds[viewElementParent] = currentChange;
                        break;
                    case "Top":
                        SMRect newBoundsForY = currentChange.OldBounds;
                        newBoundsForY.Y = (float)(item.OldValue ?? newBoundsForY.Y);
                        currentChange = new BoundsChange<IViewElementParent>(viewElementParent, newBoundsForY, ((VisualModel)viewElementParent).Bounds);
                        updatedBounds[viewElementParent] = currentChange;
                        break;
                    case "Width":
                        SMRect newBoundsForWidth = currentChange.OldBounds;
                        if (item.OldValue != null)
                        {
                            newBoundsForWidth = new SMRect(newBoundsForWidth.X, newBoundsForWidth.Y, (float)item.OldValue, newBoundsForWidth.Height);
                        }
                        
                        currentChange = new BoundsChange<IViewElementParent>(viewElementParent, newBoundsForWidth, ((VisualModel)viewElementParent).Bounds);
                        updatedBounds[viewElementParent] = currentChange;
                        break;
                    case "Height":
                        SMRect newBoundsForHeight = currentChange.OldBounds;
                        if (item.OldValue != null)
                        {
                            newBoundsForHeight = new SMRect(newBoundsForHeight.X, newBoundsForHeight.Y, newBoundsForHeight.Width, (float)item.OldValue);
                        }

                        currentChange = new BoundsChange<IViewElementParent>(viewElementParent, newBoundsForHeight, ((VisualModel)viewElementParent).Bounds);
                        updatedBounds[viewElementParent] = currentChange;
                        break;
                    default:
                        break;
                }
            }

            return updatedBounds.Values;
        }
        #endregion
    }
}
