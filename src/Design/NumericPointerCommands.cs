using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.Controls.Design.Resources;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Commands for numeric pointers
    /// </summary>
    public static class NumericPointerCommands
    {
        /// <summary>
        /// Allows a tooltip to be shown when hovering over the handle for all selected numeric pointers.
        /// </summary>
        public static readonly ICommandEx ShowTooltipCommand = new ShellSelectionRelayCommand(HandleShowTooltipCommand, HandleCanShowTooltipCommand)
        {
            LabelTitle = LocalizedStrings.NumericPointerCommands_ShowTooltipName,
            UniqueId = "NI.NumericPointer:ShowTooltip",
            UIType = "checkBox",
        };

        /// <summary>
        /// Enabled only when something is selected and every selected view model is a numeric
        /// pointer. The check mark reflects the pointers' ShowThumbTooltip value, and a null
        /// result leaves it unchecked.
        /// </summary>
        private static bool HandleCanShowTooltipCommand(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var enabled = selection.Any() && selection.All(vm => vm is NumericPointerViewModel);
            var isChecked = selection.GetSelectedValue<NumericPointerModel, bool>(m => m.ShowThumbTooltip);
            bool showThumbTooltip = isChecked.GetValueOrDefault();

            if (parameter is CheckableCommandParameter)
            {
                // Only a checkable parameter can carry the checked state, so other parameter types
                // just get the enabled result.
                CheckableCommandParameter.SetChecked(parameter, showThumbTooltip);
            }

            return enabled;
        }

        /// <summary>
        /// Expects a non-empty selection and a CheckableCommandParameter. First() throws on an
        /// empty selection, and the cast throws for any other parameter type.
        /// </summary>
        private static void HandleShowTooltipCommand(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // Every pointer is changed inside one transaction, opened on the first selected
            // model's transaction manager.
            using (var activeTransaction = ((VisualModel)selection.First().Model).TransactionManager.BeginTransaction("Set property"))
            {
                var toggle = (CheckableCommandParameter)parameter;
                foreach (var model in selection.GetSelectedModels<NumericPointerModel>())
                {
                    // All selected pointers get the same value. A null IsChecked sets false.
                    model.ShowThumbTooltip = toggle.IsChecked.GetValueOrDefault();
                }

                activeTransaction.Commit();
            }
        }
    }
}
