// Stands in for the host: the transaction in which a control's size follows what its view needs,
// and the host's transaction names.
using System;

namespace NationalInstruments.SourceModel
{
    public static class ViewControlsSizeBehaviorExtensions
    {
        /// <summary>Runs an action that changes a control's size in one transaction, committed at its end.</summary>
        public static void TransactViewControlsSizeBehavior(this TransactionManager transactionManager, string transactionName, Action action)
        {
            using (var transaction = transactionManager.BeginTransaction(transactionName, TransactionPurpose.User))
            {
                action();
                transaction.Commit();
            }
        }
    }

    /// <summary>The host's transaction names.</summary>
    public static class Strings
    {
        public const string UpdateValueTransaction = "Update value";
    }
}
