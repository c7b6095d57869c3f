// Stand-in for the host: a live view over the components of one kind that an element owns (the
// columns of a table, the tabs of a tab control), observers of model changes, and the string-list
// property serializer.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.SourceModel
{
    /// <summary>The owner's child elements of type <typeparamref name="T"/>, in child order; changes add and remove children.</summary>
    public class OwnerComponentSubsetCollection<T> : IList<T>, IReadOnlyList<T> where T : Element
    {
        private readonly Element _owner;

        public OwnerComponentSubsetCollection(Element owner)
        {
            _owner = owner;
        }

        private List<T> Items => _owner.Children.OfType<T>().ToList();

        public int Count => Items.Count;

        public bool IsReadOnly => false;

        public T this[int index]
        {
            get => Items[index];
            set
            {
                RemoveAt(index);
                Insert(index, value);
            }
        }

        public void Add(T item) => _owner.AddChild(item);

        /// <summary>Inserts before the item now at <paramref name="index"/> (or at the end).</summary>
        public void Insert(int index, T item)
        {
            var items = Items;
            var before = index < items.Count ? items[index] : null;
            _owner.InsertChildBefore(item, before);
        }

        public bool Remove(T item)
        {
            if (!Contains(item))
            {
                return false;
            }
            _owner.RemoveChild(item);
            return true;
        }

        public void RemoveAt(int index) => _owner.RemoveChild(Items[index]);

        public void Clear()
        {
            foreach (var item in Items)
            {
                _owner.RemoveChild(item);
            }
        }

        public bool Contains(T item) => Items.Contains(item);

        public int IndexOf(T item) => Items.IndexOf(item);

        public void CopyTo(T[] array, int arrayIndex) => Items.CopyTo(array, arrayIndex);

        public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Something told of the changes of the models it observes.</summary>
    public interface IModelObserver
    {
        void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem);

        void ComponentAdded(Element owner, Element newComponent, int insertedAtIndex, TransactionItem transactionItem);

        void ComponentRemoved(Element owner, Element oldComponent, TransactionItem transactionItem);

        bool ModelDetached(Element modelElement);
    }

    /// <summary>Keeps, for each model, the observers registered for it.</summary>
    public sealed partial class ModelNotificationManager
    {
        private static readonly ConditionalWeakTable<Element, List<IModelObserver>> _observers = new ConditionalWeakTable<Element, List<IModelObserver>>();

        internal static readonly ModelNotificationManager Instance = new ModelNotificationManager();

        public void AddObserver(Element model, IModelObserver observer) => _observers.GetOrCreateValue(model).Add(observer);

        public void RemoveObserver(Element model, IModelObserver observer) => _observers.GetOrCreateValue(model).Remove(observer);

        public IEnumerable<IModelObserver> GetObservers(Element model) => _observers.GetOrCreateValue(model);
    }

    public static class ModelNotificationExtensions
    {
        public static ModelNotificationManager GetModelNotificationManager(this Element element) => ModelNotificationManager.Instance;
    }
}

namespace NationalInstruments.SourceModel.Persistence
{
    /// <summary>Saves a list of strings as one attribute, the items separated by ';' (a ';' or '\' in an item is escaped with '\').</summary>
    public class StringEnumerableSerializer : BasePropertySerializer
    {
        public override void Generate(SerializablePropertySymbol symbol, IElementPropertyGenerator generator, object value)
        {
            if (value is IEnumerable<string> items)
            {
                generator.WriteValue(string.Join(";", items.Select(item => item.Replace("\\", "\\\\").Replace(";", "\\;"))));
            }
        }

        public override bool TryParse(SerializablePropertySymbol symbol, IElementPropertyParser parser, out object value)
        {
            var text = parser.PropertyValue ?? string.Empty;
            var items = new List<string>();
            var current = new System.Text.StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\\' && i + 1 < text.Length)
                {
                    current.Append(text[++i]);
                }
                else if (text[i] == ';')
                {
                    items.Add(current.ToString());
                    current.Clear();
                }
                else
                {
                    current.Append(text[i]);
                }
            }
            if (text.Length > 0)
            {
                items.Add(current.ToString());
            }
            value = items;
            return true;
        }
    }
}
