// Stands in for the host's transactions: changes are made at once, so a transaction only records
// its name, purpose and whether it was committed; undo is not rebuilt.
using System;

namespace NationalInstruments.SourceModel
{
    /// <summary>Why a transaction is made: by the user (undoable) or not.</summary>
    public enum TransactionPurpose
    {
        User,
        NonUser,
    }

    /// <summary>An open transaction; its changes are already made.</summary>
    public interface IActiveTransaction : IDisposable
    {
        string Name { get; }

        bool IsCommitted { get; }

        void Commit();
    }

    /// <summary>Opens transactions on the elements of a document.</summary>
    public sealed class TransactionManager
    {
        internal static readonly TransactionManager Instance = new TransactionManager();

        public IActiveTransaction BeginTransaction(string name, TransactionPurpose purpose = TransactionPurpose.User) =>
            new ActiveTransaction(name, purpose);

        private sealed class ActiveTransaction : IActiveTransaction
        {
            public ActiveTransaction(string name, TransactionPurpose purpose)
            {
                Name = name;
                Purpose = purpose;
            }

            public string Name { get; }

            public TransactionPurpose Purpose { get; }

            public bool IsCommitted { get; private set; }

            public void Commit() => IsCommitted = true;

            public void Dispose()
            {
            }
        }
    }

    /// <summary>One recorded change of a transaction, handed to view models with a property change.</summary>
    public class TransactionItem
    {
        public TransactionItem(Element element, string propertyName)
        {
            Element = element;
            PropertyName = propertyName;
        }

        public Element Element { get; }

        public string PropertyName { get; }
    }
}
