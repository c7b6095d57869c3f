// Stands in for the host: a view model observes the model elements it shows (its own, and others
// it registers for).
using NationalInstruments.SourceModel;

namespace NationalInstruments.Design
{
    public abstract partial class ElementViewModel : IModelObserver
    {
        /// <summary>The observed element left the model; the view model stays registered (false).</summary>
        public virtual bool ModelDetached(Element modelElement) => false;
    }
}
