using System.Collections.Generic;
using System.Windows.Controls;
using NationalInstruments.Common.Design;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.PanelCommon;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View model for a SubPanel.
    /// </summary>
    public class SubPanelViewModel : PanelControlViewModel, IClusterable
    {
        /// <inheritdoc/>
        public override object CreateView()
        {
            // A fresh view is built on every call, and no state is kept on this view model.
            return new SubPanel();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SubPanelViewModel"/> class.
        /// </summary>
        /// <param name="model">The model for this view model.</param>
        public SubPanelViewModel(SubPanelModel model)
            : base(model)
        {
        }

        /// <inheritdoc/>
        public override IEnumerable<RenderData> RenderData
        {
            get
            {
                // The sub-panel is drawn only as a single icon.
                yield return new ViewModelIconData(this)
                {
                    ImageUri = new ResourceUri(typeof(SubPanelViewModel), "Resources/FrontPanel/SubPanelControl")
                };
            }
        }

        /// <summary>
        /// Gets a value indicating whether an element can be included inside a cluster. Clusters cannot be nested within each other.
        /// </summary>
        public bool IsClusterable
        {
            // This is always false, so a sub-panel is never accepted inside a cluster.
            get { return false; }
        }
    }
}
