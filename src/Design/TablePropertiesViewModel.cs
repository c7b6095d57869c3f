namespace NationalInstruments.Controls.Design
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.Linq;
	using System.Windows;
	using NationalInstruments.Composition;
	using NationalInstruments.Controls.Shell;
	using NationalInstruments.Controls.SourceModel;
	using NationalInstruments.Core;
	using NationalInstruments.DataTypes;
	using NationalInstruments.Design;
	using NationalInstruments.MocCommon.Design;
	using NationalInstruments.PanelCommon.SourceModel;
	using NationalInstruments.Shell;
	using NationalInstruments.SourceModel;

	/// <summary>
	/// Contains the commands for tables and methods for executing them.
	/// </summary>
	public static class TableCommands
	{
		#region Commands

		/// <summary>
		/// A <see cref="DataTypeCommandParameter"/> for the table.
		/// </summary>
		public static readonly DataTypeCommandParameter TableTypeCommandParameter = new DataTypeCommandParameter
		{
			SelectionFilter = (vm) => vm is TableViewModel,
			ShowFixedPoint = true,
			ShowNumericTypes = true,
			ShowOtherTypes = true,
			CustomOtherTypes = NITypes.String.ToEnumerable(),
			AllowBrowseForTypeDefinition = false
		};

		/// <summary>
		/// A <see cref="DataTypeCommand"/> for the table.
		/// </summary>
		public static readonly DataTypeCommand TableDataTypeCommand = new DataTypeCommand(CanSetDataType);

		/// <summary>
		/// A <see cref="ShellSelectionRelayCommand"/> for whether the table header is editable.
		/// </summary>
		public static readonly ICommandEx IsHeaderEditableCommand = new ShellSelectionRelayCommand(SetIsHeaderEditable, CanSetIsHeaderEditable)
		{
			LabelTitle = Controls.Design.Resources.LocalizedStrings.TableCommands_IsHeaderEditableCommandName,
			UIType = "checkBox",
			UniqueId = "NI.TableCommands:HeaderIsEditableCommand"
		};

		#endregion

		#region Command Execution

		private static bool CanSetDataType(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			if (parameter is DataTypeCommandParameter dParam)
			{
				// Auto is offered only when every selected table is an output with a default
				// property binding. A single table that fails this hides Auto for all of them.
				// With no tables selected, Any is false, so Auto is shown.
				dParam.ShowAuto = !selection
					.OfType<TableViewModel>()
					.Select(vm => (TableModel)vm.Model)
					.Any(m => m.Directionality != Directionality.Out || !m.ToBindable().HasDefaultPropertyBinding());
			}

			// This always enables the command and only adjusts the parameter's ShowAuto.
			return true;
		}

		private static bool CanSetIsHeaderEditable(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			var checkableParameter = ((ICheckableCommandParameter)parameter);
			if (checkableParameter != null)
			{
				var models = ShellCommandHelpers.GetSelectedModels<TableModel>(selection);
				// The IsHeaderEditable values of all selected tables are combined into the one
				// check state that is shown.
				checkableParameter.IsChecked = models.GetCheckedState(model => model.IsHeaderEditable);
				return true;
			}

			return false;
		}

		private static void SetIsHeaderEditable(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			var checkableParameter = parameter as ICheckableCommandParameter;
			var newState = checkableParameter.IsChecked.Value;
			var tableModels = ShellCommandHelpers.GetSelectedModels<TableModel>(selection);
			// The same new state is written to every selected table through one TransactOnElements
			// call.
			tableModels.TransactOnElements("change header editability", model => model.IsHeaderEditable = newState);
		}

		#endregion

		#region Shared Table Commands

		/// <summary>
		/// Apply Display Format group commands to the given command presentation context.
		/// </summary>
		/// <param name="context">Command presentation context to add to.</param>
		public static void AddDisplayFormatContent(ICommandPresentationContext context)
		{
			// Each display format command is rerouted from the selected table to that table's
			// element.
			AddTableElementCommand(context, LiteralCommands.SetDisplayFormatCommand, new ChoiceComboBoxFactory { CreateLabel = false });
			// The minimum field width is limited to the range 0 through Int32.MaxValue.
			AddTableElementCommand(context, LiteralCommands.MinimumFieldWidthCommand, new NumericTextBoxFactory(NITypes.Int32, new Range<int>(0, Int32.MaxValue)));
			AddTableElementCommand(context, LiteralCommands.AlwaysShowSignCommand, CheckBoxFactory.ForConfigurationPane);
			AddTableElementCommand(context, LiteralCommands.ThousandsSeparatorCommand, CheckBoxFactory.ForConfigurationPane);
		}

		/// <summary>
		/// Apply Display Digits group commands to the given command presentation context.
		/// </summary>
		/// <param name="context">Command presentation context to add to.</param>
		public static void AddDisplayDigitsContent(ICommandPresentationContext context)
		{
			// Set Display Digits control layout
			using (context.AddGroup(
				GetCommandForTableElement(LiteralCommands.SetDisplayDigitsCommand),
				new TwoProportionalWidthControlsLayoutFactory { CreateLabel = false }))
			{
				// Digit count and digit type sit side by side in the two-column group layout. The
				// 5-unit left margin on the type box separates the two controls.
				AddTableElementCommand(context, LiteralCommands.SetDigitCountCommand,
					new NumericTextBoxFactory(NITypes.Int32) { CreateLabel = false, UseDynamicRange = true });
				AddTableElementCommand(context, LiteralCommands.SetDigitTypeCommand,
					new ChoiceComboBoxFactory
					{
						CreateLabel = false,
						Margin = new SMThickness(5, 0, 0, 0)
					});
			}
		}

		/// <summary>
		/// Gets the equivalent table element command for a selection command on a table.
		/// </summary>
		/// <param name="command">The selection command to transform.</param>
		public static ISelectionCommand GetCommandForTableElement(ShellCommandInstance command)
		{
			// A command that is not a selection command gives null.
			if (command.Command is ISelectionCommand selectionCommand)
			{
				return GetCommandForTableElement(selectionCommand);
			}

			return null;
		}

		/// <summary>
		/// Gets the equivalent table element command for a selection command on a table.
		/// </summary>
		/// <param name="command">The selection command to transform.</param>
		public static ISelectionCommand GetCommandForTableElement(ISelectionCommand command)
		{
			// The returned command works on the table element instead of the table. When no
			// element view model is found, its selection becomes empty.
			return command.TransformSelection(selection =>
			{
				var render = GetTableElementViewModelFromSelection(selection);
				if (render == null)
				{
					return System.Linq.Enumerable.Empty<IViewModel>();
				}

				return render.ToEnumerable();
			});
		}

		/// <summary>
		/// Gets the view model of the table element of the first table in the selection.
		/// </summary>
		/// <param name="selection">List of ViewModels to try to find the correct target.</param>
		public static IViewModel GetTableElementViewModelFromSelection(IEnumerable<IViewModel> selection)
		{
			// Only the first table is used, so selecting several tables targets just the first
			// table's element.
			var tableVM = selection.OfType<TableViewModel>().FirstOrDefault();
			if (tableVM == null)
			{
				return null;
			}

			var renderModel = ((TableModel)tableVM.Model).TableElement;
			// This can be null when the edit control has no view model for the element. Callers
			// treat that the same as having no table.
			return tableVM.EditControl.TryGetViewModelForModel(renderModel);
		}

		/// <summary>
		/// Adds the table element equivalent of the given command to the context.
		/// </summary>
		/// <param name="context">The target context.</param>
		/// <param name="command">The command to present on the context.</param>
		/// <param name="visualFactory">The visual factory to use when presenting the command.</param>
		public static void AddTableElementCommand(ICommandPresentationContext context, ISelectionCommand command,
			ICommandVisualFactory visualFactory = null)
		{
			context.Add(GetCommandForTableElement(command), visualFactory);
		}

		/// <summary>
		/// Adds the table element equivalent of the given command to the context.
		/// </summary>
		/// <param name="context">The target context.</param>
		/// <param name="command">The command to present on the context.</param>
		/// <param name="visualFactory">The visual factory to use when presenting the command.</param>
		public static void AddTableElementCommand(ICommandPresentationContext context, ShellCommandInstance command,
			ICommandVisualFactory visualFactory = null)
		{
			// The command parameter is carried over unchanged, so only the selection target
			// changes. Unlike GetCommandForTableElement, this cast throws if the inner command is
			// not an ISelectionCommand.
			context.Add(new ShellCommandInstance(
				GetCommandForTableElement((ISelectionCommand)command.Command),
				command.CommandParameter),
				visualFactory);
		}

		#endregion

	}

	/// <summary>
	/// Holds properties on a <see cref="System.Windows.Controls.DataGridRow"/>.
	/// </summary>
	public static class DataGridRowProperties
	{
		/// <summary>
		/// The index of the row.
		/// </summary>
		public static readonly DependencyProperty RowIndexProperty = DependencyProperty.RegisterAttached("RowIndex", typeof(int), typeof(DataGridRowProperties), new PropertyMetadata(default(int)));

		/// <summary>
		/// Gets the index of the row.
		/// </summary>
		/// <param name="element">The element to get the value from.</param>
		public static int GetRowIndex(DependencyObject element)
		{
			// The value is 0 until SetRowIndex has been called on the element.
			return (int)element.GetValue(RowIndexProperty);
		}

		/// <summary>
		/// Sets the index of the row.
		/// </summary>
		/// <param name="element">The element to set the value on.</param>
		/// <param name="value">The index of the row.</param>
		public static void SetRowIndex(DependencyObject element, int value)
		{
			element.SetValue(RowIndexProperty, value);
		}
	}
}
