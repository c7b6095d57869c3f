using NationalInstruments.DynamicProperties;
using NationalInstruments.ExecutionFramework;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Rules;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Property level metadata definition
    /// </summary>
    [ExportModelPropertyInfo(typeof(HyperlinkControlModel))]
    public class HyperlinkControlPropertyInfo : IModelPropertyInfo
    {
        /// <inheritDoc cref="IModelPropertyInfo.DefaultBindableProperty"/>
        public PropertySymbol DefaultBindableProperty
        {
            get
            {
                // Binding the control with no property chosen binds its link address.
                return HyperlinkControlModel.TargetUrlSymbol;
            }
        }

        /// <inheritDoc cref="IModelPropertyInfo.NonBindableProperties"/>
        public IEnumerable<PropertySymbol> NonBindableProperties
        {
            get
            {
                // Every property of this control may be bound.
                return Enumerable.Empty<PropertySymbol>();
            }
        }
    }

    /// <summary>
    /// A factory to create visitors for transaction items in the workspace file.
    /// </summary>
    [ExportBatchRuleFactory(typeof(Definition))]
    public sealed class HyperlinkControlModelBatchRuleFactory : BatchRuleFactory<HyperlinkControlModelBatchRule>
    {
    }

    /// <summary>
    /// A rule for making sure any target Url or Content change is valid.
    /// </summary>
    public class HyperlinkControlModelBatchRule : BatchRule
    {
        /// <summary>
        /// Called when the rules are inited for a transaction.
        /// </summary>
        /// <param name="context">The object that provides information needed to inialize the rule.</param>
        /// <returns>A bit flag indicating context the rule wants to be called back for later</returns>
        public override ModelBatchRuleExecuteLevels InitializeForTransaction(IRuleInitializeContext context)
        {
            // Returning None for any other root means Execute is never called for this
            // transaction.
            if (context.IsRootElementUnsetOrMatches<IRootPanel>())
            {
                // We only need to run on the panel context and not for HTML diagram files.
                return ModelBatchRuleExecuteLevels.RootElement;
            }
            return ModelBatchRuleExecuteLevels.None;
        }

        /// <summary>
        /// Executes the rule.
        /// </summary>
        /// <param name="item">The transaction item processed.</param>
        /// <param name="context">The object that provides information needed to execute the rule.</param>
        protected override void Execute(TransactionItem item, IRuleExecuteContext context)
        {
            HandlePropertyChanged(item);
        }

        /// <summary>
        /// Update the target Url if the Content is modified based on the IsUrlSameAsContent property or
        /// Update the Content based on the target Url change.
        /// </summary>
        /// <param name="item">The transaction item.</param>
        private static void HandlePropertyChanged(TransactionItem item)
        {
            var hyperlink = item.TargetElement as HyperlinkControlModel;
            if (hyperlink == null)
            {
                return;
            }

            // Nothing happens while the flag is off, so edits to URL and text stay independent.
            // The inequality check stops the loop: the assignment below raises a new change, which
            // finds the values equal and returns.
            if (hyperlink.IsUrlSameAsContent && hyperlink.TargetUrl != hyperlink.Content)
            {
                // Turning the flag on makes the URL win. For example, URL "a" with text "b" leaves
                // the text as "a".
                if (item.PropertyName == HyperlinkControlModel.IsUrlSameAsContentName)
                {
                    hyperlink.Content = hyperlink.TargetUrl;
                }
                else if (item.PropertyName == HyperlinkControlModel.TargetUrlName)
                {
                    // The default value provider is kept in step with the URL when one exists.
                    // When it is null, only Content is updated.
                    var defaultValueProvider = hyperlink.GetDefaultValueProvider();
                    if(defaultValueProvider != null)
                    {
                        defaultValueProvider.DefaultValue = hyperlink.TargetUrl;
                    }
                    hyperlink.Content = hyperlink.TargetUrl;
                }
                else if (item.PropertyName == HyperlinkControlModel.ContentName)
                {
                    // Editing the text while linked copies it back to the URL, so the link follows
                    // the displayed text in both directions.
                    var defaultValueProvider = hyperlink.GetDefaultValueProvider();
                    if (defaultValueProvider != null)
                    {
                        defaultValueProvider.DefaultValue = hyperlink.Content;
                    }
                    hyperlink.TargetUrl = hyperlink.Content;
                }
            }
        }
    }
}
