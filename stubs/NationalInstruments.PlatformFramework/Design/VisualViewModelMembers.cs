// Stands in for the host's visual view model: the members the panel controls' view models
// override or call (what the editor draws for them, their minimum size, their commands).
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Design
{
    public abstract partial class VisualViewModel
    {
        /// <summary>What the editor draws for this view model; nothing by default (the live view is drawn).</summary>
        public virtual IEnumerable<RenderData> RenderData => Enumerable.Empty<RenderData>();

        /// <summary>The smallest size the view may take: the model's minimum width and height when it is a visual model.</summary>
        public virtual SMSize ViewMinimumSize =>
            Model is VisualModel visual ? new SMSize(visual.MinWidth, visual.MinHeight) : new SMSize(0, 0);

        /// <summary>Whether the user may resize the control.</summary>
        public virtual bool Resizable => true;

        /// <summary>The transaction manager of the model.</summary>
        public TransactionManager TransactionManager => Model.TransactionManager;

        /// <summary>Adds this view model's commands to the context; the base adds none.</summary>
        public virtual void CreateCommandContent(ICommandPresentationContext context)
        {
        }
    }
}
