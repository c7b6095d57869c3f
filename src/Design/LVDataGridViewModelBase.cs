using NationalInstruments.Controls.SourceModel;
using NationalInstruments.PanelCommon.Design;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Base view model of the data grids: the columns editor finds the grid it edits through it.
    /// </summary>
    public abstract class LVDataGridViewModelBase : PanelControlViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LVDataGridViewModelBase"/> class.
        /// </summary>
        /// <param name="model">The data grid model.</param>
        protected LVDataGridViewModelBase(LVDataGridModelBase model)
            : base(model)
        {
        }

        /// <summary>
        /// Gets the data grid model.
        /// </summary>
        public new LVDataGridModelBase Model => (LVDataGridModelBase)base.Model;
    }
}
