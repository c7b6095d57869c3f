// Stands in for the host: the transaction item that records a change to a property's value.
namespace NationalInstruments.SourceModel
{
    /// <summary>One change of a property's value, as a transaction records it.</summary>
    public class PropertyExpressionTransactionItem : TransactionItem
    {
        public PropertyExpressionTransactionItem(Element targetElement, string propertyName, object oldValue, object newValue, BatchRule initiatingRule)
            : base(targetElement, propertyName, oldValue, newValue, initiatingRule)
        {
        }
    }
}
