/*
 * Defines five editor commands that act on whichever TreeControlModel instances are in the current
 * selection: allow selection, selection mode, column header visibility, columns adapting to type,
 * and column count. Each command pairs a "can" handler with an execute handler. The "can" handler
 * reports whether the command is enabled and copies the selected models' current state into the
 * command parameter as a checked state, chosen item or value. The execute handler reads the
 * parameter back and writes it to every selected model inside one named transaction. Selection
 * mode is enabled only while selection is allowed, and column count is disabled while any selected
 * model adapts to diagram type.
 */
using NationalInstruments.Composition;
using NationalInstruments.Compiler.Options;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.ExecutionFramework.SourceModel;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Shell;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
	/// <summary>
	/// The commands for the tree control application
	/// </summary>
	public static class TreeControlCommands
	{
		/// <summary>
		/// The command used to control if the control displays nodes as selected.
		/// </summary>
		public static readonly ICommandEx AllowSelectionCommand = new ShellSelectionRelayCommand(HandleAllowSelection, HandleCanAllowSelection)
		{
			LabelTitle = LocalizedStrings.TreeControlCommands_AllowSelectionCommandName,
			UIType = "checkBox",
			UniqueId = "TELRAVIK.TreeControlCommands:AllowSelectionCommand",
			Weight = 0.1,
		};

		/// <summary>
		/// Offers the two selection modes, One and ZeroOrMore, as choices. SelectionModeCommand
		/// shares this parameter: CanSetSelectionMode sets its chosen item and
		/// HandleSetSelectionMode reads it back.
		/// </summary>
		private static readonly ICommandParameter _selectionModeCommandParameter = new ChoiceCommandParameter
		{
			Choices = new ChoiceCommandParameterChoice[]
			{
				new ChoiceCommandParameterChoice(SMTreeSelectionMode.One, null, LocalizedStrings.NationalInstruments_Controls_SourceModel_SMTreeSelectionMode_One) ,
				new ChoiceCommandParameterChoice(SMTreeSelectionMode.ZeroOrMore, null, LocalizedStrings.NationalInstruments_Controls_SourceModel_SMTreeSelectionMode_ZeroOrMore) ,
			}
		};
		/// <summary>
		/// The command used to toggle the selection mode of the tree control.
		/// </summary>
		public static readonly ICommandEx SelectionModeCommand = new ShellCommandInstance(new ShellSelectionRelayCommand(HandleSetSelectionMode, CanSetSelectionMode)
		{
			LabelTitle = LocalizedStrings.TreeControlCommands_SelectionModeCommandName,
			UIType = "radioGroup",
			UniqueId = "TELRAVIK.TreeControlCommands:SelectionModeCommand",
		}, _selectionModeCommandParameter);

		/// <summary>
		/// Always returns true, so the check box is never disabled. When the parameter is
		/// checkable, its checked state mirrors the selected models' AllowSelection as combined by
		/// GetCheckedState.
		/// </summary>
		private static bool HandleCanAllowSelection(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			var checkableCommandParameter = parameter as ICheckableCommandParameter;
			if (checkableCommandParameter != null)
			{
				var selectedModels = selection.GetSelectedModels<TreeControlModel>();
				checkableCommandParameter.IsChecked = selectedModels.GetCheckedState(model => model.AllowSelection);
			}
			return true;
		}

		/// <summary>
		/// Expects a CheckableCommandParameter; the direct cast throws for any other parameter
		/// type. The Any() guard skips opening a transaction when no tree models are selected.
		/// </summary>
		private static void HandleAllowSelection(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			var checkableCommandParameter = (CheckableCommandParameter)parameter;
			var selectedModels = selection.GetSelectedModels<TreeControlModel>();
			if (selectedModels.Any())
			{
				// IsChecked is a nullable bool, so both unchecked and indeterminate (null) set
				// AllowSelection to false.
				selectedModels.TransactOnElements("Set AllowSelection", model => (model.AllowSelection = (checkableCommandParameter.IsChecked == true)));
			}
		}

		/// <summary>
		/// Unboxes the chosen value as SMTreeSelectionMode and applies it to every selected model
		/// in one transaction. Unlike the other execute handlers, this one has no Any() check
		/// before transacting.
		/// </summary>
		private static void HandleSetSelectionMode(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			var selectionMode = (SMTreeSelectionMode) ((ChoiceCommandParameter) parameter).Chosen;
			selection.GetSelectedModels<TreeControlModel>().Cast<TreeControlModel>().TransactOnElements("Toggle selection mode", model => model.SelectionMode = selectionMode);
		}

		/// <summary>
		/// Besides deciding enablement, this handler keeps the radio group in step with the
		/// selection by setting the parameter's chosen item. With no tree model selected, it
		/// returns false and leaves the parameter unchanged.
		/// </summary>
		private static bool CanSetSelectionMode(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			var selectionAllowed = false;
			var selectedModels = selection.GetSelectedModels<TreeControlModel>();
			if (selectedModels.Any())
			{
				var allowSelection = selectedModels.GetSelectedValue(null, x => x.AllowSelection);
				// A null result from GetSelectedValue counts as not allowed, so the radio group is
				// enabled only when the value read back is exactly true.
				selectionAllowed = allowSelection.HasValue && allowSelection.Value;
				var selectionMode = selectedModels.GetSelectedValue(null, x => x.SelectionMode);
				ChoiceCommandParameter.SetChosen(parameter, selectionMode);
			}
			return selectionAllowed;
		}

		/// <summary>
		/// The command used to control the visibility of the column headers in the tree control.
		/// </summary>
		public static readonly ICommandEx ShowColumnHeadersCommand = new ShellSelectionRelayCommand(HandleShowColumnHeaders, HandleCanShowColumnHeaders)
		{
			LabelTitle = LocalizedStrings.TreeControlCommands_ShowColumnHeadersCommandName,
			UIType = "checkBox",
			UniqueId = "TELRAVIK.TreeControlCommands:ShowColumnHeadersCommand",
			Weight = 0.51,
		};

		/// <summary>
		/// Always enabled. The box is checked only for ColumnHeaderVisibility equal to Visible; any
		/// other visibility value shows as unchecked.
		/// </summary>
		private static bool HandleCanShowColumnHeaders(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			var checkableCommandParameter = parameter as ICheckableCommandParameter;

			if (checkableCommandParameter != null)
			{
				var selectedModels = selection.GetSelectedModels<TreeControlModel>();
				checkableCommandParameter.IsChecked = selectedModels.GetCheckedState(model => model.ColumnHeaderVisibility == SMVisibility.Visible);
			}

			return true;
		}

		/// <summary>
		/// Like HandleAllowSelection, this handler casts directly to the concrete
		/// CheckableCommandParameter and skips the transaction when nothing is selected.
		/// </summary>
		private static void HandleShowColumnHeaders(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			var checkableCommandParameter = (CheckableCommandParameter)parameter;
			var selectedModels = selection.GetSelectedModels<TreeControlModel>();
			if (selectedModels.Any())
			{
				// A checked box maps to Visible. Unchecked or indeterminate (null) maps to
				// Collapsed.
				var visibility = ConvertBooleanToVisibility(checkableCommandParameter.IsChecked == true);
				selectedModels.TransactOnElements("Set ColumnHeaderVisibility", model => model.ColumnHeaderVisibility = visibility);
			}
		}

		/// <summary>
		/// Turning headers off collapses them rather than merely hiding them: true becomes Visible
		/// and false becomes Collapsed.
		/// </summary>
		private static SMVisibility ConvertBooleanToVisibility(bool isChecked)
		{
			return isChecked ? SMVisibility.Visible : SMVisibility.Collapsed;
		}

		/// <summary>
		/// The command used to toggle whether columns will adapt to the type of the columns they are bound to.
		/// </summary>
		public static readonly ICommandEx ColumnsAdaptToTypeCommand = new ShellSelectionRelayCommand(HandleSetColumnsAdaptToType, HandleCanSetColumnsAdaptToType)
		{
			LabelTitle = LocalizedStrings.TreeControlCommands_ColumnsAdaptToTypeCommandName,
			UIType = "checkBox",
			UniqueId = "TELRAVIK.TreeControlCommands:ColumnsAdaptToTypeCommand",
			Weight = 0.49,
		};

		/// <summary>
		/// The checked state comes from the model's bindable view, read for the DataSourceSymbol
		/// property. This is the same flag that HandleCanSetColumnCount uses to disable column
		/// editing.
		/// </summary>
		private static bool HandleCanSetColumnsAdaptToType(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			var checkableCommandParameter = parameter as ICheckableCommandParameter;

			if (checkableCommandParameter != null)
			{
				var selectedModels = selection.GetSelectedModels<TreeControlModel>();
				checkableCommandParameter.IsChecked = selectedModels.GetCheckedState(model => model.ToBindable().GetAdaptToDiagramType(TreeControlModel.DataSourceSymbol));
			}

			return true;
		}

		/// <summary>
		/// Because this handler uses an "as" cast with "?.", a null or non-checkable parameter
		/// writes false. In that case adapt-to-type is turned off on every selected model.
		/// </summary>
		private static void HandleSetColumnsAdaptToType(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			var selectedModels = selection.GetSelectedModels<TreeControlModel>();
			ICheckableCommandParameter checkableParameter = parameter as ICheckableCommandParameter;
			selectedModels.TransactOnElements("Changing adapt to diagram type", m => m.ToBindable().SetAdaptToDiagramTypeOnRoot(checkableParameter?.IsChecked == true));
		}

		/// <summary>
		/// The command used to set the number of fields in each row of the tree control.
		/// </summary>
		public static readonly ICommandEx SetColumnCountCommand = new ShellSelectionRelayCommand(HandleSetColumnCount, HandleCanSetColumnCount)
		{
			LabelTitle = LocalizedStrings.TreeControlCommands_SetColumnCountCommandName,
			UniqueId = "TELRAVIK.TreeControlCommands:SetColumnCountCommand",
			Weight = 0.5,
		};

		/// <summary>
		/// Shows the field count shared by the selected models and enables editing only when no
		/// selected model adapts to diagram type. An empty selection enables the command.
		/// </summary>
		private static bool HandleCanSetColumnCount(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			var selectedModels = selection.GetSelectedModels<TreeControlModel>();
			var valueParameter = parameter as IValueCommandParameter;
			if (valueParameter != null)
			{
				int commonValue;
				// The result of TryGetCommonValue is ignored. When the selected models have
				// different counts, the parameter receives whatever out value the call leaves in
				// commonValue.
				selectedModels.Select(model => model.GetTreeElementFieldCount()).TryGetCommonValue(out commonValue);

				valueParameter.Value = commonValue;
			}
			return !selectedModels.Any(model => model.ToBindable().GetAdaptToDiagramType(TreeControlModel.DataSourceSymbol));
		}

		private static void HandleSetColumnCount(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			var selectedModels = selection.GetSelectedModels<TreeControlModel>();
			var valueParameter = parameter as IValueCommandParameter;
			if (valueParameter != null)
			{
				// The cast unboxes Value and needs it to hold an int; the Int32 numeric box in
				// TreeControlCommonViewModel supplies one. This handler does no range check of its
				// own; the range 1 to int.MaxValue is enforced by that editor.
				var newColumnCount = (int)valueParameter.Value;
				selectedModels.TransactOnElements("Setting column count", model => model.SetColumnCount(newColumnCount));
			}
		}
	}
}
