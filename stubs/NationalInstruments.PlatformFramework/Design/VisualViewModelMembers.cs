// Stands in for the host's visual view model: the members the panel controls' view models
// override (what the editor draws for them when no live view is drawn).
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.Design
{
    public abstract partial class VisualViewModel
    {
        /// <summary>What the editor draws for this view model; nothing by default (the live view is drawn).</summary>
        public virtual IEnumerable<RenderData> RenderData => Enumerable.Empty<RenderData>();
    }
}
