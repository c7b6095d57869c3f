/*
 * Defines a shared checkbox command that shows or hides the thumb tooltip on selected sliders. The
 * static constructor wires a selection relay command to two handlers. The can-execute handler
 * enables it only when every selected item is a slider, and it reports a tri-state check value.
 * The execute handler writes the chosen value to each selected slider model inside one user
 * transaction.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
	/// <summary>
	/// Shared slider type specific commands.
	/// </summary>
	public static class SliderCommands
	{
		/// <summary>
		/// Command that shows or hides tooltip for slider thumb.
		/// </summary>
		public static readonly ICommandEx ShowTooltipCommand;

		static SliderCommands()
		{
			ShowTooltipCommand = new ShellSelectionRelayCommand(HandleShowTooltipCommand, HandleCanShowTooltipCommand)
			{
				LabelTitle = LocalizedStrings.SliderCommands_ShowThumbTooltip,
				UniqueId = "NI.SliderCommands:ShowThumbTooltip",
				UIType = "checkBox"
			};
		}

		static private bool HandleCanShowTooltipCommand(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			// An empty selection is not applicable, so the command is disabled.
			bool isApplicable = selection.Any() && selection.All(vm => vm is SliderViewModel);
			if (isApplicable)
			{
				bool allTrue = selection.OfType<SliderViewModel>().All(vm => ((SliderModel)vm.Model).ShowThumbTooltip);
				bool allFalse = selection.OfType<SliderViewModel>().All(vm => !((SliderModel)vm.Model).ShowThumbTooltip);
				// A mixed selection gives null. For example, one slider showing its tooltip and
				// one hiding it makes both allTrue and allFalse false, so the checkbox shows
				// indeterminate.
				bool? state = allTrue ? true : allFalse ? false : null;
				if (parameter is CheckableCommandParameter)
				{
					CheckableCommandParameter.SetChecked(parameter, state);
				}
			}
			return isApplicable;
		}

		static private void HandleShowTooltipCommand(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			// The transaction comes from the first selected model, so every slider edit is grouped
			// in it, and nothing is kept unless Commit runs.
			using (var transaction = ((VisualModel)selection.First().Model).TransactionManager.BeginTransaction("Set property", TransactionPurpose.User))
			{
				CheckableCommandParameter commandParameter = (CheckableCommandParameter)parameter;
				foreach (var group in selection.OfType<SliderViewModel>().Select(vm => vm.Model as SliderModel))
				{
					// A null IsChecked is treated as false, which hides the tooltip.
					group.ShowThumbTooltip = commandParameter.IsChecked ?? false;
				}
				transaction.Commit();
			}
		}
	}
}
