using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Shell;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Sets the value on a property symbol.
    /// </summary>
    internal sealed class ProgressBarPropertySymbolCommand : PropertySymbolCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressBarPropertySymbolCommand"/> class.
        /// </summary>
        /// <param name="targetProperty">the target property symbol to command</param>
        /// <param name="propertySymbolDataModelCreator">Creator of PropertySymbolDataModel</param>
        public ProgressBarPropertySymbolCommand(PropertySymbol targetProperty, PropertySymbolDataModelCreator propertySymbolDataModelCreator)
            : base(targetProperty, propertySymbolDataModelCreator)
        {
        }

        /// <summary>
        /// Determines whether this instance can be executed given the parameter, selected view models, and the command host.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <param name="selection">The selected view models.</param>
        /// <param name="host">The host.</param>
        /// <param name="site">The doc site.</param>
        /// <returns>
        /// <c>true</c> if the command can be executed; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanExecute(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // The limits cannot be edited while any selected bar is indeterminate. Every selected
            // view model's Model must be an LVProgressBarModel. An empty selection is allowed.
            return !selection.Any(vM => ((LVProgressBarModel)vM.Model).IsIndeterminate);
        }
    }
}
