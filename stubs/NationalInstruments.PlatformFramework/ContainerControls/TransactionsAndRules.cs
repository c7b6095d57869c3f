// Stand-in for the host: transactions and the batch rules that run when they commit.
//
// How the host finds and runs the rules: a rule is a BatchRule; it is made by a BatchRuleFactory
// that the plug-in exports to MEF with [ExportBatchRuleFactory(document types...)] (contract
// IBatchRuleFactory). Every change to a model on a panel is made inside a transaction
// (element.TransactionManager.BeginTransaction(...)); each property set while it is open is recorded
// as a TransactionItem. When the outermost transaction commits, the transaction manager asks the
// composition host (the MEF container over the plug-in assemblies, CompositionHost) for every
// exported IBatchRuleFactory, creates each rule, asks it at which levels it runs for this
// transaction (InitializeForTransaction), and executes it over the recorded items, first at the
// intermediate level, then at the final level. Changes a rule makes are recorded too, marked with
// the rule as their initiator. A rule may cancel the transaction: then every recorded change is put
// back. There is no undo stack.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.SourceModel.Rules;

namespace NationalInstruments.SourceModel
{

    /// <summary>One property change recorded in a transaction.</summary>
    public class TransactionItem
    {
        public TransactionItem(Element targetElement, string propertyName, object oldValue, object newValue, BatchRule initiatingRule)
        {
            TargetElement = targetElement;
            PropertyName = propertyName;
            OldValue = oldValue;
            NewValue = newValue;
            InitiatingRule = initiatingRule;
        }

        public Element TargetElement { get; }

        public Element TargetModel => TargetElement;

        public string PropertyName { get; }

        /// <summary>The value before the change; null when the property had no value of its own.</summary>
        public object OldValue { get; }

        public object NewValue { get; }

        /// <summary>The rule that made the change; null for a change made by the user or the program.</summary>
        public BatchRule InitiatingRule { get; }

        /// <summary>True when the change is already made and the rule is only told of it (the pass of the rules that run once).</summary>
        public bool IsNotificationOnly { get; internal set; }

        /// <summary>Where the change stands: committed (there is no undo or redo here).</summary>
        public TransactionState State { get; set; }

        /// <summary>The transaction the change is part of (the outermost one once an inner one is committed).</summary>
        public Transaction ParentTransaction { get; internal set; }
    }

    /// <summary>All the changes a transaction made to one property of one element, as one change.</summary>
    public sealed class CollapsedPropertyExpressionTransactionItem : TransactionItem
    {
        public CollapsedPropertyExpressionTransactionItem(Element targetElement, string propertyName, object oldValue, object newValue, BatchRule initiatingRule)
            : base(targetElement, propertyName, oldValue, newValue, initiatingRule)
        {
        }
    }

    public sealed class TransactionItemCollection : IEnumerable<TransactionItem>
    {
        private readonly List<TransactionItem> _items;

        public TransactionItemCollection(IEnumerable<TransactionItem> items)
        {
            _items = items.ToList();
        }

        /// <summary>One item per changed property of each element: the first old value and the last new value (and the last initiator).</summary>
        public IEnumerable<CollapsedPropertyExpressionTransactionItem> CollapsedPropertyExpressionItems() =>
            _items.GroupBy(item => (item.TargetElement, item.PropertyName))
                .Select(group => new CollapsedPropertyExpressionTransactionItem(
                    group.Key.TargetElement, group.Key.PropertyName, group.First().OldValue, group.Last().NewValue, group.Last().InitiatingRule))
                .ToList();

        public IEnumerator<TransactionItem> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Tags a transaction made by the user resizing a container.</summary>
    public sealed class UserResizeTransactionTag
    {
    }

    /// <summary>Tags a transaction that only reorders a collection.</summary>
    public sealed class CollectionOrderingTag
    {
    }

    public sealed class Transaction : IActiveTransaction, ICompletedTransaction
    {
        [ThreadStatic]
        private static Transaction _current;

        private readonly List<TransactionItem> _items = new List<TransactionItem>();
        private readonly List<object> _tags = new List<object>();
        private readonly Transaction _outer;
        private readonly TransactionManager _manager;
        private bool _ended;

        internal Transaction(TransactionManager manager, string name, TransactionPurpose purpose)
        {
            _manager = manager;
            Name = name;
            Purpose = purpose;
            _outer = _current;
            _current = this;
        }

        /// <summary>The innermost open transaction of this thread; null when none is open.</summary>
        public static Transaction Current => _current;

        public string Name { get; }

        public TransactionPurpose Purpose { get; }

        public IEnumerable<object> Tags => _tags;

        public IReadOnlyList<TransactionItem> Items => _items;

        /// <summary>Why a rule cancelled the transaction; null while it is not cancelled.</summary>
        public string CancelReason { get; private set; }

        internal BatchRule RunningRule { get; set; }

        public void AddTag(object tag) => _tags.Add(tag);

        /// <summary>Records that <paramref name="component"/> left <paramref name="oldOwner"/> (at <paramref name="oldIndex"/>) for <paramref name="newOwner"/> (at <paramref name="newIndex"/>); either owner may be null.</summary>
        internal void RecordOwnerChange(Element component, Element oldOwner, int oldIndex, Element newOwner, int newIndex) =>
            _items.Add(new OwnerComponentTransactionItem(component,
                newOwner == null ? OwnerComponentChangeType.Remove : ReferenceEquals(oldOwner, newOwner) ? OwnerComponentChangeType.Reorder : OwnerComponentChangeType.Add,
                oldOwner, newOwner, oldIndex, newIndex) { ParentTransaction = this });

        internal void Record(Element element, string propertyName, object oldValue, object newValue) =>
            _items.Add(new PropertyExpressionTransactionItem(element, propertyName, oldValue, newValue, RunningRule ?? _outer?.RunningRule) { ParentTransaction = this });

        /// <summary>Whether the transaction carries a tag of type <paramref name="tagType"/>.</summary>
        public bool HasTag(System.Type tagType) => _tags.Any(tagType.IsInstanceOfType);

        internal void Cancel(string reason) => CancelReason = CancelReason ?? reason;

        /// <summary>Cancels the transaction (without a reason).</summary>
        public void Cancel() => Cancel("Canceled");

        /// <summary>Ends the transaction. The outermost one runs the batch rules over its changes, then tells each changed element.</summary>
        public ICompletedTransaction Commit()
        {
            if (_ended)
            {
                return this;
            }
            _committed = true;
            if (_outer != null)
            {
                End();
                _items.ForEach(item => item.ParentTransaction = _outer);
                _outer._items.AddRange(_items);
                _outer._tags.AddRange(_tags);
                return this;
            }
            try
            {
                _manager.RunRules(this);
                if (CancelReason != null)
                {
                    RollBack();
                    _reverted = true;
                    return this;
                }
                foreach (var item in _items.ToList())
                {
                    item.TargetElement.OnPropertyTransacted(item);
                }
            }
            finally
            {
                End();
            }
            return this;
        }

        /// <summary>Puts back every change the committed transaction made, the last first.</summary>
        public void RevertCommittedNestedTransaction()
        {
            RollBack();
            _reverted = true;
        }

        private bool _committed;
        private bool _reverted;

        /// <summary>Whether the transaction was committed and has not been reverted since.</summary>
        public bool CanRevertCommittedNestedTransaction => _committed && !_reverted;

        public void Dispose() => End();

        private void End()
        {
            if (!_ended)
            {
                _ended = true;
                _current = _outer;
            }
        }

        private void RollBack()
        {
            End();
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                var item = _items[i];
                var symbol = item.TargetElement.SetProperties.Select(pair => pair.Key).FirstOrDefault(s => s.Name == item.PropertyName);
                if (symbol == null)
                {
                    continue;
                }
                if (item.OldValue == null)
                {
                    item.TargetElement.ClearProperty(symbol);
                }
                else
                {
                    item.TargetElement.SetOrReplaceImmediateValue(symbol, item.OldValue);
                }
            }
        }
    }

    /// <summary>Begins transactions on a document.</summary>
    public interface ITransactionManager
    {
        Transaction BeginTransaction(string name, TransactionPurpose purpose = TransactionPurpose.User);

        Transaction BeginTransactionIfNecessary(string name, TransactionPurpose purpose = TransactionPurpose.User);

        /// <summary>Begins an interactive (drag) transaction owned by <paramref name="owner"/>.</summary>
        void BeginInteractiveTransaction(string name, InteractiveTransactionHelper owner);

        /// <summary>Ends the interactive transaction of <paramref name="owner"/>.</summary>
        void EndInteractiveTransaction(InteractiveTransactionHelper owner, bool cancel);

        /// <summary>Ends the interactive transaction of <paramref name="owner"/> (an owner other than the helper).</summary>
        void EndInteractiveTransaction(IInteractiveTransactionOwner owner, bool cancel);

        /// <summary>Groups what is done until the result is disposed into one action.</summary>
        IDisposable BeginAtomicAction();

        /// <summary>Whether an atomic action is in progress.</summary>
        bool InAtomicAction { get; }

        /// <summary>The owner of the interactive transaction in progress; null when none is.</summary>
        object InteractiveTransactionOwner { get; }
    }

    /// <summary>The owner of an interactive transaction.</summary>
    public class InteractiveTransactionHelper
    {
    }

    public sealed partial class TransactionManager : ITransactionManager
    {
        private object _interactiveTransactionOwner;

        /// <summary>Marks the interactive transaction of <paramref name="owner"/> as in progress; transactions begun meanwhile run as usual.</summary>
        public void BeginInteractiveTransaction(string name, InteractiveTransactionHelper owner) => _interactiveTransactionOwner = owner;

        /// <summary>Ends the interactive transaction of <paramref name="owner"/> (when it is the one in progress).</summary>
        public void EndInteractiveTransaction(InteractiveTransactionHelper owner, bool cancel)
        {
            if (ReferenceEquals(_interactiveTransactionOwner, owner))
            {
                _interactiveTransactionOwner = null;
            }
        }

        private int _atomicActionDepth;

        /// <summary>An atomic action: transactions run at once here, so there is nothing to group; it only counts as in progress until disposed.</summary>
        public IDisposable BeginAtomicAction()
        {
            _atomicActionDepth++;
            return new AtomicAction(this);
        }

        /// <summary>Whether an atomic action is in progress.</summary>
        public bool InAtomicAction => _atomicActionDepth > 0;

        private sealed class AtomicAction : IDisposable
        {
            private TransactionManager _manager;

            public AtomicAction(TransactionManager manager)
            {
                _manager = manager;
            }

            public void Dispose()
            {
                if (_manager != null)
                {
                    _manager._atomicActionDepth--;
                    _manager = null;
                }
            }
        }

        public static readonly TransactionManager Instance = new TransactionManager();

        /// <summary>The composition host whose exported batch rule factories run when a transaction commits.</summary>
        public ICompositionHost Host { get; set; }

        /// <summary>The owner of the interactive (drag) transaction in progress; null when none is.</summary>
        public object InteractiveTransactionOwner => _interactiveTransactionOwner;

        /// <summary>Whether a transaction is open.</summary>
        public bool IsTransacting => Transaction.Current != null;

        /// <summary>Whether a redo is replaying a transaction; undo and redo are not rebuilt, so never.</summary>
        public bool IsInRecommit => false;

        /// <summary>Whether an undo is rolling a transaction back; undo and redo are not rebuilt, so never.</summary>
        public bool IsInRollback => false;

        public Transaction BeginTransaction(string name, TransactionPurpose purpose = TransactionPurpose.User) => new Transaction(this, name, purpose);

        /// <summary>Whether a transaction may begin now: yes when none is open; when one is, changes join it.</summary>
        public BeginTransactionState ShouldBeginTransaction() =>
            Transaction.Current == null ? BeginTransactionState.Allowed : BeginTransactionState.Disallowed;

        /// <summary>Runs <paramref name="action"/> in a transaction of its own, committed at once.</summary>
        /// <summary>Runs the action in a top-level transaction of the user.</summary>
        public void TransactTopLevel(string name, System.Action action) => TransactTopLevel(name, TransactionPurpose.User, action);

        public void TransactTopLevel(string name, TransactionPurpose purpose, System.Action action)
        {
            using (var transaction = BeginTransaction(name, purpose))
            {
                action();
                transaction.Commit();
            }
        }

        /// <summary>A new transaction when none is open; null when one is, as the change then joins it.</summary>
        public Transaction BeginTransactionIfNecessary(string name, TransactionPurpose purpose = TransactionPurpose.User) =>
            Transaction.Current == null ? BeginTransaction(name, purpose) : null;

        /// <summary>The rules the composition host exports, created fresh for one transaction.</summary>
        public IEnumerable<BatchRule> CreateRules()
        {
            var container = (Host as CompositionHost)?.Container;
            if (container == null)
            {
                return Enumerable.Empty<BatchRule>();
            }
            return container.GetExportedValues<IBatchRuleFactory>().Select(factory => factory.CreateRule()).ToList();
        }

        internal void RunRules(Transaction transaction)
        {
            var rules = CreateRules()
                .Select(rule => (Rule: rule, Levels: rule.InitializeForTransaction(new RuleContext(transaction, ModelBatchRuleExecuteLevels.None))))
                .Where(entry => entry.Levels != ModelBatchRuleExecuteLevels.None)
                .ToList();
            foreach (var level in new[] { ModelBatchRuleExecuteLevels.Intermediate, ModelBatchRuleExecuteLevels.Final, ModelBatchRuleExecuteLevels.RootElement, ModelBatchRuleExecuteLevels.ModelsInDefinition })
            {
                foreach (var entry in rules.Where(entry => (entry.Levels & level) != 0))
                {
                    transaction.RunningRule = entry.Rule;
                    try
                    {
                        entry.Rule.Execute(new TransactionItemCollection(transaction.Items.ToList()), new RuleContext(transaction, level));
                    }
                    finally
                    {
                        transaction.RunningRule = null;
                    }
                }
            }
            var onceRules = rules.Where(entry => (entry.Levels & ModelBatchRuleExecuteLevels.ExecuteOnce) != 0).ToList();
            if (onceRules.Count == 0)
            {
                return;
            }
            var notifications = transaction.Items.ToList();
            notifications.ForEach(item => item.IsNotificationOnly = true);
            foreach (var entry in onceRules)
            {
                transaction.RunningRule = entry.Rule;
                try
                {
                    entry.Rule.Execute(new TransactionItemCollection(notifications), new RuleContext(transaction, ModelBatchRuleExecuteLevels.ExecuteOnce));
                }
                finally
                {
                    transaction.RunningRule = null;
                }
            }
        }

        private sealed class RuleContext : IRuleInitializeContext, IRuleExecuteContext
        {
            private readonly Transaction _transaction;
            private readonly ModelBatchRuleExecuteLevels _level;

            public RuleContext(Transaction transaction, ModelBatchRuleExecuteLevels level)
            {
                _transaction = transaction;
                _level = level;
            }

            public Element RootElement => null;

            public bool ShouldRunFinalRules => (_level & ModelBatchRuleExecuteLevels.Final) != 0;

            public bool ShouldRunIntermediateRules => (_level & ModelBatchRuleExecuteLevels.Intermediate) != 0;

            public bool HasTag(Type tagType) => _transaction.Tags.Any(tag => tagType.IsInstanceOfType(tag));

            public void CancelTransaction(string reason) => _transaction.Cancel(reason);
        }
    }

    [Flags]
    public enum ModelBatchRuleExecuteLevels
    {
        None = 0,
        Intermediate = 1,
        Final = 2,
        FinalAndIntermediate = Intermediate | Final,
        /// <summary>Once more after the final level, over the changes of the whole transaction at its root.</summary>
        RootElement = 4,
        /// <summary>Once per transaction, after the other levels, told of the changes made (notification only).</summary>
        ExecuteOnce = 8,
        /// <summary>Once more after the root element level, over the changes to the models anywhere in the document.</summary>
        ModelsInDefinition = 16,
        /// <summary>Not at all for this transaction.</summary>
        NeverExecute = None
    }

    /// <summary>What a rule is told when it is asked whether it runs for a transaction.</summary>
    public interface IRuleInitializeContext
    {
        /// <summary>The root element being edited (a panel); null when none is set.</summary>
        Element RootElement { get; }
    }

    /// <summary>What a rule is told when it runs.</summary>
    public interface IRuleExecuteContext
    {
        bool ShouldRunFinalRules { get; }

        bool ShouldRunIntermediateRules { get; }

        bool HasTag(Type tagType);

        /// <summary>Cancels the transaction: its changes are put back when it commits.</summary>
        void CancelTransaction(string reason);
    }

    /// <summary>A rule run over the changes of a transaction.</summary>
    public abstract class BatchRule
    {
        /// <summary>The levels the rule runs at for this transaction; all levels by default.</summary>
        public virtual ModelBatchRuleExecuteLevels InitializeForTransaction(IRuleInitializeContext context) => ModelBatchRuleExecuteLevels.FinalAndIntermediate;

        public void Execute(TransactionItemCollection transactions, IRuleExecuteContext context)
        {
            ExecuteCore(transactions, context);
            OnEndExecuteTransactionItems(context);
        }

        /// <summary>Called once the rule has run over all the items of one pass; does nothing by default.</summary>
        protected virtual void OnEndExecuteTransactionItems(IRuleExecuteContext context)
        {
        }

        /// <summary>Runs the rule over the recorded changes; by default once per change, through Execute(item, context).</summary>
        protected virtual void ExecuteCore(TransactionItemCollection transactions, IRuleExecuteContext context)
        {
            foreach (TransactionItem item in transactions.ToList())
            {
                Execute(item, context);
            }
        }

        /// <summary>Runs the rule over one recorded change; does nothing by default.</summary>
        protected virtual void Execute(TransactionItem item, IRuleExecuteContext context)
        {
        }
    }

    /// <summary>Marks the rules of clusters, whose changes the container rules leave alone.</summary>
    public interface IClusterModelRule
    {
    }

    public static class RootEditElementTagHelpers
    {
        public static bool IsRootElementUnsetOrMatches<T>(this IRuleInitializeContext context) => context.RootElement == null || context.RootElement is T;
    }

    public static class CoreBatchRule
    {
        /// <summary>Cancels the transaction when the child no longer fits in the bounds along a dimension that shrank.</summary>
        public static void CheckForResizeTooSmall(IRuleExecuteContext context, SMRect bounds, bool widthShrunk, bool heightShrunk, IViewElement child)
        {
            if ((widthShrunk && child.Left + child.Width > bounds.Width) || (heightShrunk && child.Top + child.Height > bounds.Height))
            {
                context.CancelTransaction("The container would no longer hold " + child);
            }
        }
    }

    /// <summary>An element's old and new bounds in one transaction.</summary>
    public sealed class BoundsChange<T>
    {
        public BoundsChange(T targetElement, SMRect oldBounds, SMRect newBounds)
        {
            TargetElement = targetElement;
            OldBounds = oldBounds;
            NewBounds = newBounds;
        }

        public T TargetElement { get; }

        public SMRect OldBounds { get; }

        public SMRect NewBounds { get; }

        public bool IsResize => OldBounds.Width != NewBounds.Width || OldBounds.Height != NewBounds.Height;

        /// <summary>New minus old, component by component.</summary>
        public SMRect Difference => new SMRect(NewBounds.X - OldBounds.X, NewBounds.Y - OldBounds.Y, NewBounds.Width - OldBounds.Width, NewBounds.Height - OldBounds.Height);
    }

    /// <summary>A document (the root that batch rule factories are exported for).</summary>
    public class Definition
    {
    }

    public static class TypeDefinitionHelpers
    {
        /// <summary>Whether the element is an instance of a type definition; the stand-in's documents have no type definitions.</summary>
        public static bool IsConnectedToTypeDefinition(Element element) => false;
    }

    public static class DictionaryExtensions
    {
        public static TValue GetValueOrCreateDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TValue> create) =>
            dictionary.TryGetValue(key, out var value) ? value : create();
    }
}

namespace NationalInstruments.SourceModel.Rules
{
    /// <summary>The MEF contract of batch rule factories.</summary>
    public interface IBatchRuleFactory
    {
        BatchRule CreateRule();
    }

    public class BatchRuleFactory<T> : IBatchRuleFactory where T : BatchRule, new()
    {
        public BatchRule CreateRule() => new T();

        /// <summary>Whether the rule is made for <paramref name="definition"/>; for every document by default.</summary>
        protected virtual bool CanBind(Definition definition) => true;
    }

    /// <summary>Exports a batch rule factory to MEF for the document types named (the rule's roots).</summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExportBatchRuleFactoryAttribute : ExportAttribute
    {
        public ExportBatchRuleFactoryAttribute(params Type[] rootTypes)
            : base(typeof(IBatchRuleFactory))
        {
            RootTypes = rootTypes;
        }

        public Type[] RootTypes { get; }
    }
}

namespace NationalInstruments.MocCommon.SourceModel
{
    /// <summary>The document of a function (a VI): its panel and diagram.</summary>
    public class FunctionDefinition : NationalInstruments.SourceModel.Definition
    {
    }

    /// <summary>The document of a control type definition.</summary>
    public class GTypeControlDefinition : NationalInstruments.SourceModel.Definition
    {
    }
}
