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

        /// <summary>The property whose value changed (null when the element has no property of that name).</summary>
        public NationalInstruments.DynamicProperties.PropertySymbol Property =>
            TargetElement == null ? null : System.Linq.Enumerable.FirstOrDefault(
                NationalInstruments.DynamicProperties.PropertySymbol.GetSymbols(TargetElement.GetType()), symbol => symbol.Name == PropertyName);
    }
}
