// Stands in for the host's secondary view models: a view model that adds to what the primary view
// model of an element shows (for instance the commands of a control kind that several primary
// view models share).
using NationalInstruments.Core;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Design
{
    /// <summary>A view model made for one element.</summary>
    public interface IElementViewModel : IUIViewModel
    {
        /// <summary>Attaches a service (for instance a secondary view model) to this view model.</summary>
        void AttachService(object service);
    }

    /// <summary>Adds to the primary view model of the same element.</summary>
    public abstract partial class SecondaryElementViewModel : IElementViewModel
    {
        protected SecondaryElementViewModel(Element model, IUIViewModel primaryViewModel)
        {
            Model = model;
            PrimaryViewModel = primaryViewModel;
        }

        public Element Model { get; }

        public Element Element => Model;

        /// <summary>The transaction manager of the model.</summary>
        public TransactionManager TransactionManager => Model.TransactionManager;

        /// <summary>The view of the primary view model (a secondary view model has none of its own).</summary>
        public NationalInstruments.Core.PlatformVisual View => PrimaryViewModel.View;

        /// <summary>The view model this one adds to.</summary>
        public IUIViewModel PrimaryViewModel { get; }

        /// <summary>A secondary view model has no services of its own: the service goes to the primary view model.</summary>
        public void AttachService(object service) => ((IElementViewModel)PrimaryViewModel).AttachService(service);

        /// <summary>Adds this view model's commands to the context; the base adds none.</summary>
        public virtual void CreateCommandContent(ICommandPresentationContext context)
        {
        }

        /// <summary>A property of the element changed; the base does nothing.</summary>
        public virtual void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
        {
        }
    }
}

namespace NationalInstruments.Compiler.Options
{
    /// <summary>Stand-in for the host: a namespace the plug-in imports but takes no type from (yet).</summary>
    internal static class NamespaceMarker
    {
    }
}
