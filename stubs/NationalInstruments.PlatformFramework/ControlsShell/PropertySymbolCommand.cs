// Stands in for the host's property command: a configuration pane entry that edits one property
// symbol of the selection through the data model its creator makes.
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Shell;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;

namespace NationalInstruments.Controls.Shell
{
    public class PropertySymbolCommand : ShellRelayCommand
    {
        // Held as object: the converter is a WPF value converter, and this type must load without WPF.
        private readonly object _converter;

        public PropertySymbolCommand(PropertySymbol targetProperty, PropertySymbolDataModelCreator propertySymbolDataModelCreator)
        {
            TargetProperty = targetProperty;
            DataModelCreator = propertySymbolDataModelCreator;
        }

        public PropertySymbolCommand(PropertySymbol targetProperty, PropertySymbolDataModelCreator propertySymbolDataModelCreator, System.Windows.Data.IValueConverter converter)
            : this(targetProperty, propertySymbolDataModelCreator)
        {
            _converter = converter;
        }

        public PropertySymbol TargetProperty { get; }

        public PropertySymbolDataModelCreator DataModelCreator { get; }

        public System.Windows.Data.IValueConverter Converter => (System.Windows.Data.IValueConverter)_converter;

        /// <summary>Applies to a selection whose models all have the target property.</summary>
        public override bool CanExecute(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site) =>
            selection.Any() && selection.All(viewModel => viewModel.Model != null && TargetProperty.OwnerType.IsInstanceOfType(viewModel.Model));

        /// <summary>The data model that edits the target property of the selection.</summary>
        public PropertySymbolDataModel CreateDataModel(IEnumerable<IViewModel> selection) =>
            DataModelCreator?.AttemptToCreate(selection.Select(viewModel => viewModel.Model), TargetProperty, null, true);
    }
}
