/*
 * Relays design-time changes from the data grid model to its proxied element. SetProperty sends
 * Value and RowHeaderVisibility straight to the element and hands every other property to the base
 * class. Alternating row backgrounds are switched on by clearing the element's local value and
 * switched off by setting it to null. A show-row-headers checkbox is added to the configuration
 * pane's layout group.
 */
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Controls.DataGrid;
using NationalInstruments.Controls.SourceModel.DataGrid;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using System.Collections;
using System.Windows;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The View Model for the LVDataGrid. 
    /// </summary>
    public class LVDataGridViewModel : LVDataGridViewModelBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LVDataGridViewModel"/> class. 
        /// </summary>
        /// <param name="model">The model that this view model associates with.</param>
        public LVDataGridViewModel(LVDataGridModel model)
            : base(model)
        {            
        }

        /// <summary>
        /// Gets the LVDataGridModel that is being wrapped by this view model. 
        /// </summary>
        protected LVDataGridModel LVDataGridModel
        {
            get
            {
                return (LVDataGridModel)Model;
            }
        }

        /// <inheritdoc/>
        protected override void SetAlternatingRowBackgrounds(bool shouldAlternateRowBackground)
        {
            var proxiedElement = LVDataGridProxiedElement;

            if (shouldAlternateRowBackground)
            {
                // ClearValue removes the local value, so the property's default or style-supplied
                // value applies again.
                proxiedElement.ClearValue(LVDataGrid.AlternatingRowBackgroundsProperty);
            }
            else
            {
                // A local null overrides whatever default or style value would otherwise apply.
                proxiedElement.AlternatingRowBackgrounds = null;
            }
        }

        /// <inheritdoc/>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            var proxiedElement = LVDataGridProxiedElement;

            // Until a proxied element exists, every property, including Value and
            // RowHeaderVisibility, goes to the base handling.
            if (proxiedElement == null)
            {
                base.SetProperty(identifier, value);
            }
            else
            {
                switch (identifier.Name)
                {
                    case nameof(DataViewerModelBase.Value):
                        // The value must be an IList or null; any other type throws
                        // InvalidCastException here.
                        proxiedElement.ItemsSource = (IList)value;
                        break;
                    case nameof(LVDataGridModel.RowHeaderVisibility):
                        // Unboxing requires a boxed Visibility; any other type throws.
                        proxiedElement.RowHeaderVisibility = (Visibility)value;
                        break;
                    default:
                        base.SetProperty(identifier, value);
                        break;
                }
            }
        }

        /// <inheritdoc/>
        public override void CreateAdditionalConfigurationPaneCommandContent(Core.ICommandPresentationContext context)
        {
            // The checkbox is added inside the layout group until the using block disposes the
            // group scope.
            using (context.AddGroup(ConfigurationPaneCommands.LayoutGroupCommand))
            {
                context.Add(TabularControlCommands.ShowRowHeadersCommand, CheckBoxFactory.ForConfigurationPane);
            }
        }
    }
}
