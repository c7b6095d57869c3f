/*
 * Enables a reset-to-default property command only when some selected item's model has a default
 * value provider. The target property and data model creator pass through unchanged to the base
 * command.
 */
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using System.Collections.Generic;

namespace NationalInstruments.Controls.Design
{
    // PropertySymbolCommand for resetting a property to the DefaultValueProvider value.
    public class DefaultValuePropertySymbolCommand : NationalInstruments.Controls.Shell.PropertySymbolCommand
    {
        public DefaultValuePropertySymbolCommand(PropertySymbol targetProperty, PropertySymbolDataModelCreator propertySymbolDataModelCreator)
            : base(targetProperty, propertySymbolDataModelCreator)
        {
        }

        public override bool CanExecute(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // One item with a provider is enough to enable the command for the whole selection.
            return selection.Any(vm => (vm.Model as UIModel).GetDefaultValueProvider() != null);
        }
    }
}
