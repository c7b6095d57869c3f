/*
 * Enables the reset-to-default command for typed numeric controls only when the whole selection
 * shares one numeric value type and at least one model has a default value provider.
 */
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using System.Collections.Generic;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// PropertySymbolCommand for resetting a property to the DefaultValueProvider value.
    /// </summary>
    public class DefaultValueTypedNumericPropertySymbolCommand : TypedNumericPropertySymbolCommand
    {
        public DefaultValueTypedNumericPropertySymbolCommand(PropertySymbol targetProperty, PropertySymbolDataModelCreator propertySymbolDataModelCreator)
            : base(targetProperty, propertySymbolDataModelCreator)
        {
        }

        public override bool CanExecute(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // The first selected item's value type is the reference for comparison. For example,
            // two items of one type and one of another make valueTypesMatch false.
            NationalInstruments.DataTypes.NIType firstModelType = ((NumericControlModel)((NumericControlViewModel)selection.First()).Model).ValueType;
            bool valueTypesMatch = selection.All(vM => ((NumericControlModel)vM.Model).ValueType == firstModelType);
            // Both conditions must hold: a provider on at least one model, and matching value
            // types across every selected item.
            return selection.Any(vm => (vm.Model as UIModel).GetDefaultValueProvider() != null) &&
                valueTypesMatch;
        }
    }
}
