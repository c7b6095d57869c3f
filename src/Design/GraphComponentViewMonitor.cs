using System.Windows;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Helper class for ViewMonitors that are rendered within Graph ViewModels.
    /// </summary>
    /// <typeparam name="TView">(in)The component view being monitored.</typeparam>
    /// <typeparam name="TModel">(in)The component model corresponding to the component view.</typeparam>
    public abstract class GraphComponentViewMonitor<TView, TModel> : ViewMonitor<TView, TModel>
        where TView : DependencyObject
        where TModel : Element
    {
        /// <summary>
        /// Initializes a new instance of the ViewMonitor class.
        /// </summary>
        /// <param name="owner">(in)The owner of the View being monitored.</param>
        /// <param name="view">(in)The view being monitored.</param>
        /// <param name="properties">(in)The properties to monitor.</param>
        protected GraphComponentViewMonitor(ElementViewModel owner, TView view, params DependencyProperty[] properties)
            : base(owner, view, properties)
        {
        }

        /// <summary>
        /// Test if the view property should cause a update to the model.
        /// Return false if updating view is ScopedVariable IsModelUpdate set to true.
        /// ScopedVariable IsModelUpdate set to true indicates updating from View.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns> Return false if the owner is missing or ScopedVariable IsModelUpdate is set to true. </returns>
        protected override bool ShouldUpdateModelProperty(TModel model)
        {
            bool shouldUpdateModelProperty = true;
            // The cast fails for an owner of another type, so only a null owner reaches the null
            // check below.
            var graphComponent = (IGraphViewModelComponent)Owner;
            // Prevent updating the components
            if (graphComponent == null || (graphComponent.GraphOwner != null && graphComponent.GraphOwner.IsModelUpdate.IsSet))
            {
                // While the graph is pushing a model update, the view change came from the model,
                // so copying it back is skipped.
                shouldUpdateModelProperty = false;
            }
            // The base check runs only when this check has not already refused.
            return shouldUpdateModelProperty && base.ShouldUpdateModelProperty(model);
        }

        /// <summary>
        /// Determines the purpose of a transaction based on the model and property.
        /// </summary>
        /// <param name="model">(in)The model.</param>
        /// <param name="propertyName">(in)The property name.</param>
        /// <returns>
        /// TransactionPurpose.
        /// </returns>
        protected override TransactionPurpose GetTransactionPurpose(TModel model, string propertyName)
        {
            var graphComponent = (IGraphViewModelComponent)Owner;
            var parentGraph = graphComponent.GraphOwner != null ? graphComponent.GraphOwner.ProxiedElement as LayeredGraph : null;

            // Don't create a transaction if component is being loaded into graph, but still allow explicit user transactions.
            if (parentGraph != null
                && parentGraph.IsLoaded
                && model.TransactionManager.InteractiveTransactionOwner == null)
            {
                // While the graph is loaded and no interactive transaction is open, the edit is
                // non-user and creates no undo step.
                return TransactionPurpose.NonUser;
            }

            // This is also the result when there is no graph owner or its element is not a
            // LayeredGraph.
            return TransactionPurpose.User;
        }
    }
}
