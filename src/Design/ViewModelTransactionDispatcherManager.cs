/*
 * Batches view model writes to model properties into one deferred transaction. Each
 * DispatchSetModelProperty call stores its value by property name, drops any dispatcher operation
 * still pending, and queues SetModelProperties on the dispatcher of the calling thread. When that
 * callback runs, it applies every stored value through the supplied action inside one top-level
 * transaction. The transaction uses the most important purpose requested since the last flush, and
 * then all state is reset.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using NationalInstruments.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    internal sealed class ViewModelTransactionDispatcherManager
    {
        private readonly Dictionary<string, object> _pendingProperties = new Dictionary<string, object>();
        private DispatcherOperation _transactionDispatcher;
        private readonly Action<string, object> _setModelPropertyAction;
        private TransactionPurpose _transactionPurpose;
        private readonly ElementViewModel _viewModel;

        public ViewModelTransactionDispatcherManager(ElementViewModel viewModel,
            Action<string, object> setModelPropertyAction)
        {
            _viewModel = viewModel;
            _setModelPropertyAction = setModelPropertyAction;
            _transactionPurpose = TransactionPurpose.RuntimeFeedback;
        }

        public void DispatchSetModelProperty(string propertyName, object value, TransactionPurpose purpose)
        {
            // Aborting loses no data, because the values stay in _pendingProperties and the
            // operation queued below flushes all of them.
            if (_transactionDispatcher != null && _transactionDispatcher.Status == DispatcherOperationStatus.Pending)
            {
                // abort is called since we are clobbering the previous pending operation with a new one
                _transactionDispatcher.Abort();
            }

            UpdateTransactionPurpose(purpose);
            // The indexer overwrites: if "Value" is set twice before the flush, only the second
            // value reaches the model.
            _pendingProperties[propertyName] = value;

            _transactionDispatcher = Dispatcher.CurrentDispatcher.BeginInvoke(new Action(SetModelProperties));
        }

        /// <summary>
        /// Updates the Transaction Purpose to the lowest level required.
        /// </summary>
        /// <remarks>
        /// The lower the number, the more important the purpose.
        /// </remarks>
        /// <param name="purpose">The purpose requested by the caller.</param>
        private void UpdateTransactionPurpose(TransactionPurpose purpose)
        {
            // The purpose can only move toward lower numbers between flushes, so one important
            // request outranks later feedback-level ones.
            _transactionPurpose = (int) purpose < (int) _transactionPurpose ? purpose : _transactionPurpose;
        }

        private void SetModelProperties()
        {
             _viewModel.TransactionManager.TransactTopLevel("Pending Update Model properties", _transactionPurpose, () =>
                 {
                     _pendingProperties.ForEach(kvp => { _setModelPropertyAction(kvp.Key, kvp.Value); });
                 });

            // Clearing and resetting happen after the transaction, so the next batch starts empty
            // and from RuntimeFeedback.
            _pendingProperties.Clear();
            _transactionPurpose = TransactionPurpose.RuntimeFeedback;
            _transactionDispatcher = null;
        }
    }
}
