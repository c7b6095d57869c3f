using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Base view model of the data grids: the columns editor finds the grid it edits through it.
    /// </summary>
    public abstract class LVDataGridViewModelBase : TabularControlViewModel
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

        /// <summary>
        /// Gets the runtime data grid the view shows; null before the view is made or when it is
        /// not a data grid.
        /// </summary>
        protected LVDataGrid LVDataGridProxiedElement => ProxiedElement as LVDataGrid;

        /// <inheritdoc/>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            // The tabular commands come first; a derived grid then adds its own configuration pane
            // commands after them.
            base.CreateCommandContent(context);
            using (context.AddConfigurationPaneContent())
            {
                CreateAdditionalConfigurationPaneCommandContent(context);
            }
        }

        /// <summary>
        /// Adds the configuration pane commands of a particular grid, inside the configuration pane
        /// content; the base adds none.
        /// </summary>
        /// <param name="context">The command presentation context.</param>
        public virtual void CreateAdditionalConfigurationPaneCommandContent(ICommandPresentationContext context)
        {
        }
    }
}
