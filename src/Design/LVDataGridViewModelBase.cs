using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;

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

        /// <summary>
        /// Gets or sets the column selected in the grid (the editor sets it as the user selects a
        /// column); null when none is.
        /// </summary>
        public LVDataGridColumnModel SelectedColumn { get; set; }

        /// <summary>
        /// Gets the view model of the selected column; null when no column is selected or the editor
        /// has no view model for it.
        /// </summary>
        public LVDataGridColumnViewModel SelectedColumnViewModel =>
            SelectedColumn == null ? null : EditControl?.TryGetViewModelForModel(SelectedColumn) as LVDataGridColumnViewModel;

        /// <inheritdoc/>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            // The tabular commands come first; a derived grid then adds its own configuration pane
            // commands after them, and the selected column adds its commands last (they act on the
            // grid's selection, rebound to the column).
            base.CreateCommandContent(context);
            using (context.AddConfigurationPaneContent())
            {
                CreateAdditionalConfigurationPaneCommandContent(context);
            }
            SelectedColumnViewModel?.CreateCommandContent(context);
        }

        /// <inheritdoc/>
        public override QueryResult<T> QueryService<T>()
        {
            var result = base.QueryService<T>();
            // The type picker edits the data type of the selected column when its cell control is a
            // numeric control or a selector.
            var columnElement = SelectedColumn?.ColumnElement;
            if (typeof(T) == typeof(IDataTypeGalleryEditor) && result.IsEmpty && SelectedColumnViewModel != null &&
                (columnElement is NumericControlModel || columnElement is LVSelectorModel))
            {
                result = new QueryResult<T>(new NumericColumnDataTypeGalleryEditor(this) as T);
            }
            return result;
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
