// Stands in for the host: the rest of the property data models' model-observer members.
using NationalInstruments.SourceModel;

namespace NationalInstruments.Shell
{
    public abstract partial class PropertySymbolDataModel
    {
        /// <summary>A child added to an observed model leaves the property values as they are.</summary>
        public virtual void ComponentAdded(Element owner, Element newComponent, int insertedAtIndex, TransactionItem transactionItem)
        {
        }

        /// <summary>A child removed from an observed model leaves the property values as they are.</summary>
        public virtual void ComponentRemoved(Element owner, Element oldComponent, TransactionItem transactionItem)
        {
        }

        /// <summary>A detached model stops being observed.</summary>
        public virtual bool ModelDetached(Element modelElement) => true;
    }
}
