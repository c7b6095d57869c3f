// Stands in for the host: a view model observes the model elements it shows (its own, and others
// it registers for), and an element can be given an observer directly.
using NationalInstruments.SourceModel;

namespace NationalInstruments.Design
{
    public abstract partial class ElementViewModel : IModelObserver
    {
        /// <summary>The observed element left the model; the view model stays registered (false).</summary>
        public virtual bool ModelDetached(Element modelElement) => false;
    }
}

namespace NationalInstruments.SourceModel
{
    public static class ElementObserverExtensions
    {
        /// <summary>Tells <paramref name="observer"/> of the element's later changes.</summary>
        public static void AddObserver(this Element element, IModelObserver observer) =>
            element.GetModelNotificationManager().AddObserver(element, observer);

        /// <summary>Stops telling <paramref name="observer"/> of the element's changes.</summary>
        public static void RemoveObserver(this Element element, IModelObserver observer) =>
            element.GetModelNotificationManager().RemoveObserver(element, observer);
    }
}
