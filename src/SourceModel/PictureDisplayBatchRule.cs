/*
 * Keeps picture displays' picture dependencies current across model transactions, and the factory
 * attaches the rule only to definitions that have a root panel. Each transaction item that
 * retargets a picture, or moves a picture between displays, queues the affected displays in a set.
 * Once all items are processed, each queued display is updated once and the set is cleared.
 */
using NationalInstruments.Dfir;
using NationalInstruments.Dfir.ReferenceExpressions;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Rules;
using NationalInstruments.Core;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.PanelCommon.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Exports the PictureDisplayBatchRuleFactory.
    /// </summary>
    [ExportBatchRuleFactory(typeof(Definition))]
    public sealed class PictureDisplayBatchRuleFactory : BatchRuleFactory<PictureDisplayBatchRule>
    {
        /// <inheritdoc/>
        protected override bool CanBind(Definition definition)
        {
            return definition.HasRootPanel();
        }
    }

    /// <summary>
    /// PictureDisplay batch rule. This rule updates the picture
    /// dependencies of picture displays when one of their pictures
    /// is re-targeted or moved from one picture display to another.
    /// </summary>
    public class PictureDisplayBatchRule : BatchRule
    {
        /// <summary>
        /// Created lazily and null while nothing is pending; being a set, a display touched by
        /// several items in one transaction is updated only once.
        /// </summary>
        private HashSet<PictureDisplayModel> _pictureDisplayModelsNeedingDependencyUpdate;

        /// <inheritdoc/>
        public override ModelBatchRuleExecuteLevels InitializeForTransaction(IRuleInitializeContext context)
        {
            // The rule runs over models in the definition only when the transaction's root element
            // is unset or is a root panel; otherwise it asks for no execution.
            if (context.IsRootElementUnsetOrMatches<IRootPanel>())
            {
                return ModelBatchRuleExecuteLevels.ModelsInDefinition;
            }
            else
            {
                return ModelBatchRuleExecuteLevels.None;
            }
        }

        /// <inheritdoc/>
        protected override void Execute(TransactionItem item, IRuleExecuteContext context)
        {
            // A picture's Target change matters only when that picture is owned by a picture
            // display; pictures with other owners are ignored.
            var change = item.AsPropertyChange<PictureModel, QualifiedName>(PictureModel.TargetPropertyName);
            if (change.IsValid)
            {
                var pictureDisplay = change.TargetElement.Owner as PictureDisplayModel;
                if (pictureDisplay != null)
                {
                    ImageDependencyUpdateNeeded(pictureDisplay);
                }
            }

            var created = item.AsOwnerChange<PictureModel, PictureDisplayModel>();
            if (created.IsValid)
            {
                // The display losing the picture and the display gaining it both need an update; a
                // null owner is filtered out by ImageDependencyUpdateNeeded.
                ImageDependencyUpdateNeeded(created.OldOwner);
                ImageDependencyUpdateNeeded(created.NewOwner);
            }
        }

        /// <inheritdoc/>
        protected override void OnEndExecuteTransactionItems(IRuleExecuteContext context)
        {
            if (_pictureDisplayModelsNeedingDependencyUpdate != null)
            {
                foreach (var pictureDisplayModel in _pictureDisplayModelsNeedingDependencyUpdate)
                {
                    pictureDisplayModel.UpdatePictureDependencies();
                }

                // Resetting to null discards the processed displays, so the next transaction
                // starts with nothing pending.
                _pictureDisplayModelsNeedingDependencyUpdate = null;
            }
        }

        private void ImageDependencyUpdateNeeded(PictureDisplayModel pictureDisplayModel)
        {
            // Displays that are not rooted are never queued.
            if (pictureDisplayModel != null && pictureDisplayModel.Rooted)
            {
                _pictureDisplayModelsNeedingDependencyUpdate = _pictureDisplayModelsNeedingDependencyUpdate ?? new HashSet<PictureDisplayModel>();
                _pictureDisplayModelsNeedingDependencyUpdate.Add(pictureDisplayModel);
            }
        }
    }
}
