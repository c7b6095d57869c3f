/*
 * Keeps data grid columns in step with their model when a transaction touches a data grid: for
 * each transaction item the rule checks four patterns and, on a match, copies a column's content
 * font onto that column's visual element. A column added to a grid, a visual element placed under
 * a column, a grid Font change and a column ContentFont change all end in the same font push. A
 * grid Font change first overwrites every column's ContentFont. Placing an element in a column
 * also raises the grid's row height to fit that element.
 */
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Rules;
using System;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary> 
    /// Batch rule which synchronizes the ViewModel data grid shape to model data grid shape
    /// </summary>
    [ExportBatchRuleFactory(typeof(Definition))]
    public sealed class LVDataGridModelBatchRuleFactory : BatchRuleFactory<LVDataGridModelBatchRule>
    {
    }

    /// <summary>
    /// Rule that handles adding in the correct columns and removing columns.
    /// </summary>
    public class LVDataGridModelBatchRule : BatchRule
    {
        /// <inheritdoc/>
        public override ModelBatchRuleExecuteLevels InitializeForTransaction(IRuleInitializeContext context)
        {
            // Run once per transaction when no root element is set or the root is a panel; any
            // other root skips the rule.
            if (context.IsRootElementUnsetOrMatches<IRootPanel>())
            {
                return ModelBatchRuleExecuteLevels.ExecuteOnce;
            }
            return ModelBatchRuleExecuteLevels.NeverExecute;
        }

        /// <inheritdoc />
        protected override void Execute(TransactionItem item, IRuleExecuteContext context)
        {
            // Each handler tests the item against its own pattern and does nothing when it does
            // not match.
            HandlePossibleColumnInsertion(item);
            HandlePossibleColumnElementChange(item);
            HandlePossibleDataGridContentFontChange(item);
            HandlePossibleDataGridColumnContentFontChange(item);
        }

        private void HandlePossibleDataGridColumnContentFontChange(TransactionItem item)
        {
            if (item.IsNotificationOnly && item.TargetElement is LVDataGridColumnModel &&
                item.PropertyName == "ContentFont")
            {
                var column = (LVDataGridColumnModel) item.TargetElement;
                PushContentFontToColumnElement(column);
            }
        }

        private void HandlePossibleDataGridContentFontChange(TransactionItem item)
        {
            if (item.IsNotificationOnly && item.TargetElement is LVDataGridModel &&
                item.PropertyName == "Font")
            {
                var dataGrid = (LVDataGridModel) item.TargetElement;
                PushContentFontToColumns(dataGrid);
            }
        }

        private void HandlePossibleColumnElementChange(TransactionItem item)
        {
            // Matches an ownership item whose target is a visual element newly owned by a column,
            // so the element's owner is that column.
            if (item is OwnerComponentTransactionItem &&
                item.TargetElement is VisualModel &&
                ((OwnerComponentTransactionItem) item).NewOwner is LVDataGridColumnModel)
            {
                var column = (LVDataGridColumnModel) item.TargetElement.Owner;
                PushContentFontToColumnElement(column);

                var dataGrid = (LVDataGridModel) column.Owner;
                var columnElement = (VisualModel) item.TargetElement;
                // Row height only grows: with RowHeight 20 and MinHeight 24 it becomes 24, while
                // MinHeight 16 leaves it at 20.
                dataGrid.RowHeight = Math.Max(dataGrid.RowHeight, (double)columnElement.MinHeight);
            }
        }

        private void HandlePossibleColumnInsertion(TransactionItem item)
        {
            if (item is OwnerComponentTransactionItem &&
                item.TargetElement is LVDataGridColumnModel &&
                ((OwnerComponentTransactionItem)item).NewOwner is LVDataGridModel)
            {
                var column = (LVDataGridColumnModel)item.TargetElement;
                PushContentFontToColumnElement(column);
            }
        }

        private void PushContentFontToColumnElement(LVDataGridColumnModel column)
        {
            var columnElement = column.ColumnElement;
            // A column with no element yet has nothing to style; the font is pushed when an
            // element is later placed under the column.
            if (columnElement == null)
            {
                return;
            }
            columnElement.SetFontSize(column.ContentFont.Size);
            columnElement.SetFontFamily(column.ContentFont.Family);
            columnElement.SetFontStyle(column.ContentFont.Style, false);
        }

        private void PushContentFontToColumns(LVDataGridModel dataGrid)
        {
            foreach (var column in dataGrid.Columns)
            {
                // The grid font becomes each column's ContentFont before it is copied to that
                // column's element.
                column.ContentFont = dataGrid.Font;
                PushContentFontToColumnElement(column);
            }
        }
    }
}
