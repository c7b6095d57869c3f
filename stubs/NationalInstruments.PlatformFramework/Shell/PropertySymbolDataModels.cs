// Stands in for the host's property-pane data models: a data model reads and writes one property
// symbol on every selected element; a creator makes the data model for a selection.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Shell
{
    /// <summary>The value of one property over the selected elements.</summary>
    public abstract partial class PropertySymbolDataModel : INotifyPropertyChanged, IModelObserver
    {
        private readonly HashSet<string> _observedProperties = new HashSet<string>();

        protected PropertySymbolDataModel(IEnumerable<Element> models, PropertySymbol property)
        {
            Models = models.ToList();
            Identifier = property;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IReadOnlyList<Element> Models { get; }

        public PropertySymbol Identifier { get; }

        /// <summary>The value every element has, or null when they differ.</summary>
        public object Value
        {
            get
            {
                var values = Models.Select(GetValueOnOneElement).Distinct().Take(2).ToList();
                return values.Count == 1 ? values[0] : null;
            }

            set
            {
                if (!CanSetValueOnElements(value) || Models.Count == 0)
                {
                    return;
                }

                using (var transaction = Models[0].TransactionManager.BeginTransaction("Set " + Identifier.Name, TransactionPurpose.User))
                {
                    foreach (var model in Models)
                    {
                        SetValueOnOneElement(model, value);
                    }

                    transaction.Commit();
                }

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
            }
        }

        /// <summary>The names of the other properties whose changes this data model observes.</summary>
        public IReadOnlyCollection<string> ObservedProperties => _observedProperties;

        /// <summary>Observes the changes of one more property (besides <see cref="Identifier"/>).</summary>
        protected void AddObservedProperty(string propertyName) => _observedProperties.Add(propertyName);

        protected virtual bool CanSetValueOnElements(object value) => true;

        protected virtual object GetValueOnOneElement(Element model) => model.ImmediateValueOrDefault<object>(Identifier);

        protected virtual void SetValueOnOneElement(Element model, object value) => model.SetOrReplaceImmediateValue(Identifier, value);
    }

    /// <summary>The data model of a property of UI models.</summary>
    public partial class UIModelPropertySymbolDataModel : PropertySymbolDataModel
    {
        private static readonly PropertySymbolDataModelCreator _creator = new UIModelPropertySymbolDataModelCreator();

        public UIModelPropertySymbolDataModel(IEnumerable<Element> models, PropertySymbol property)
            : base(models, property)
        {
        }

        public static PropertySymbolDataModelCreator GetCreator() => _creator;

        private sealed class UIModelPropertySymbolDataModelCreator : PropertySymbolDataModelCreator
        {
            protected override PropertySymbolDataModel ConstructDataModel(IEnumerable<Element> models, PropertySymbol property, Type propertyType, bool startTransaction) =>
                new UIModelPropertySymbolDataModel(models, property);
        }
    }

    /// <summary>Makes the data model of a property for a selection.</summary>
    public abstract class PropertySymbolDataModelCreator
    {
        public virtual PropertySymbolDataModel AttemptToCreate(IEnumerable<Element> models, PropertySymbol property, PropertyChangedEventHandler handler, bool startTransaction)
        {
            var list = models.ToList();
            var propertyType = list.Count > 0 ? list[0].GetPropertyType(property) : typeof(object);
            var dataModel = ConstructDataModel(list, property, propertyType, startTransaction);
            if (dataModel != null && handler != null)
            {
                dataModel.PropertyChanged += handler;
            }

            return dataModel;
        }

        protected abstract PropertySymbolDataModel ConstructDataModel(IEnumerable<Element> models, PropertySymbol property, Type propertyType, bool startTransaction);
    }
}
