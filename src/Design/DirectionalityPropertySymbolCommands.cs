using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Property symbol command that disables a panel based on the directionality and execute action.
    /// </summary>
    public class DisableByDirectionalityPropertySymbolCommand : PropertySymbolCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DisableByDirectionalityPropertySymbolCommand"/> class.
        /// </summary>
        /// <param name="targetProperty">The model id of the property this command should operate against.</param>
        /// <param name="propertySymbolDataModelCreator">The <see cref="PropertySymbolDataModelCreator"/> which creates the data model for a given property symbol.</param>
        public DisableByDirectionalityPropertySymbolCommand(PropertySymbol targetProperty, PropertySymbolDataModelCreator propertySymbolDataModelCreator) : base(targetProperty, propertySymbolDataModelCreator)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DisableByDirectionalityPropertySymbolCommand"/> class, configuring a converter.
        /// </summary>
        /// <param name="targetProperty">The model id of the property this command should operate against.</param>
        /// <param name="propertySymbolDataModelCreator">The <see cref="PropertySymbolDataModelCreator"/> which creates the data model for a given property symbol.</param>
        /// <param name="converter">The <see cref="IValueConverter" /> that converts between the data model and the current state of the target property.</param>
        public DisableByDirectionalityPropertySymbolCommand(PropertySymbol targetProperty, PropertySymbolDataModelCreator propertySymbolDataModelCreator, System.Windows.Data.IValueConverter converter)
            : base(targetProperty, propertySymbolDataModelCreator, converter)
        {
        }

        /// <inheritdoc />
        public override bool CanExecute(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            //disable for directionality = 'both'
            return !selection.OfType<NumericControlViewModel>().Any(vm => vm.Model is IDirectionalControl && (vm.Model as IDirectionalControl).Directionality == Directionality.Both);
        }
    }

    /// <summary>
    /// Property symbol command that sets the default value according to directionality.
    /// </summary>
    public class DefaultValueDirectionalityPropertySymbolCommand : DefaultValuePropertySymbolCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultValueDirectionalityPropertySymbolCommand"/> class.
        /// </summary>
        /// <param name="targetProperty">The model id of the property this command should operate against.</param>
        /// <param name="propertySymbolDataModelCreator">The <see cref="PropertySymbolDataModelCreator"/> which creates the data model for a given property symbol.</param>
        public DefaultValueDirectionalityPropertySymbolCommand(PropertySymbol targetProperty, PropertySymbolDataModelCreator propertySymbolDataModelCreator) : base(targetProperty, propertySymbolDataModelCreator)
        {
            
        }
        
        /// <inheritdoc />
        public override bool CanExecute(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // The base check runs first; the directionality rule can only further disable. Only
            // numeric controls whose model implements IDirectionalControl count. For example, two
            // selected numerics with one set to Both disables the command. Other selected items
            // never disable it, and with an empty selection the base result decides.
            if (base.CanExecute(parameter, selection, host, site))
            {
                //disable for directionality = 'both'
                return !selection.OfType<NumericControlViewModel>().Any(vm => vm.Model is IDirectionalControl && (vm.Model as IDirectionalControl).Directionality == Directionality.Both);
            }
            // Whenever the base CanExecute refuses, the command stays disabled regardless of
            // directionality.
            return false;
        }
    }
}
