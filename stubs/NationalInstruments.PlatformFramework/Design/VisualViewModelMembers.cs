// Stands in for the host's visual view model: the members the panel controls' view models
// override or call (the model as a visual model, its minimum size, what is drawn for it, its entry
// in the editor, the end of a run, its placeholder image), and the services attached to any
// element view model.
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Design
{
    public abstract partial class ElementViewModel : IElementViewModel
    {
        private readonly List<object> _services = new List<object>();

        /// <summary>The services attached to this view model, in the order they were attached.</summary>
        public IReadOnlyList<object> Services => _services;

        /// <summary>Attaches a service (for instance a secondary view model) to this view model.</summary>
        public void AttachService(object service) => _services.Add(service);
    }

    public abstract partial class VisualViewModel
    {
        /// <summary>The model, as the visual model it is (null when it is none).</summary>
        public new VisualModel Model => base.Model as VisualModel;

        /// <summary>What the editor draws for this view model; nothing by default (the live view is drawn).</summary>
        public virtual IEnumerable<RenderData> RenderData => Enumerable.Empty<RenderData>();

        /// <summary>The smallest size the view may take: the model's minimum width and height.</summary>
        public virtual SMSize ViewMinimumSize =>
            Model != null ? new SMSize(Model.MinWidth, Model.MinHeight) : new SMSize(0, 0);

        /// <summary>The transaction manager of the model.</summary>
        public TransactionManager TransactionManager => base.Model.TransactionManager;

        /// <summary>This view model's entry in the editor.</summary>
        public ViewModelEntry Entry { get; } = new ViewModelEntry();
    }

    /// <summary>The entry of a view model in the editor.</summary>
    public sealed class ViewModelEntry : ViewEntry
    {
    }

    /// <summary>A service that hands on to the next service of its kind (attached to a view model).</summary>
    public interface IChainedService
    {
    }

    /// <summary>A service that weighs against other services of its kind (attached to a view model).</summary>
    public interface IWeightedService
    {
    }

    /// <summary>A view model that shows an image in place of its control's content while the control is placed.</summary>
    public interface IControlEditInitialize
    {
        PlatformImage GetContentPlaceholderImage(string name, SMRect bounds);
    }
}
