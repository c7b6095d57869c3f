// Stands in for the host: the data model members that derived data models use to tell of derived
// properties (mixed values, notification of named properties and of model changes, setting a value
// on all elements).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Shell
{
    public abstract partial class PropertySymbolDataModel
    {
        /// <summary>Whether the elements hold more than one distinct value.</summary>
        public bool IsMixed => DistinctValues.Skip(1).Any();

        /// <summary>The distinct values the elements hold, in element order.</summary>
        public IEnumerable<object> DistinctValues => Models.Select(GetValueOnOneElement).Distinct();

        /// <summary>Tells the listeners that every property of this data model may have changed.</summary>
        public void RaisePropertiesChanged() => RaisePropertiesChangedCore();

        /// <summary>Raises the change of <see cref="Value"/>; derived data models add their own properties.</summary>
        protected virtual void RaisePropertiesChangedCore() => RaisePropertyChanged(nameof(Value));

        /// <summary>Called when a property of one of the elements changed; tells the listeners.</summary>
        public virtual void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem) => RaisePropertiesChanged();

        protected void RaisePropertyChanged(string propertyName) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>Sets the value on every element in one transaction, then raises the change of <paramref name="propertyName"/>.</summary>
        protected void SetValueOnAllElementsAndNotify(string propertyName, object value)
        {
            if (Models.Count == 0)
            {
                return;
            }

            using (var transaction = Models[0].TransactionManager.BeginTransaction("Set " + propertyName, TransactionPurpose.User))
            {
                foreach (var model in Models)
                {
                    SetValueOnOneElement(model, value);
                }

                transaction.Commit();
            }

            RaisePropertyChanged(propertyName);
        }
    }

    public partial class UIModelPropertySymbolDataModel
    {
        /// <summary>
        /// A data model whose changes go to <paramref name="handler"/> when one is given. Transactions
        /// run at once here, so the two transaction flags change nothing.
        /// </summary>
        public UIModelPropertySymbolDataModel(IEnumerable<Element> models, PropertySymbol property, Type propertyType, PropertyChangedEventHandler handler, bool startTransaction, bool startTransactionPerElement)
            : base(models, property)
        {
            if (handler != null)
            {
                PropertyChanged += handler;
            }
        }
    }
}
