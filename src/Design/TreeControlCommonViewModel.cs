/*
 * Adds the tree control's commands to the configuration pane after the base view model's content.
 * Allow selection and selection mode go in the Behavior group. Column headers, adapt-to-type and
 * column count go in the Layout group.
 */
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
	/// <summary>
	/// The common design time viewmodel for the tree control and property tree.
	/// </summary>
	public class TreeControlCommonViewModel : SecondaryElementViewModel
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public TreeControlCommonViewModel(TreeControlModel controlModel, IElementViewModel primaryViewModel) : base(controlModel, primaryViewModel)
		{
		}

		/// <summary>
		/// Template method to create command content.
		/// </summary>
		/// <param name="context">The command presentation context.</param>
		public override void CreateCommandContent(ICommandPresentationContext context)
		{
			// Calling the base first means the inherited command content is laid out ahead of the
			// tree-specific groups.
			base.CreateCommandContent(context);
			using (context.AddConfigurationPaneContent())
			{
				using (context.AddGroup(ConfigurationPaneCommands.BehaviorGroupCommand))
				{
					context.Add(TreeControlCommands.AllowSelectionCommand, CheckBoxFactory.ForConfigurationPane);
					context.Add(TreeControlCommands.SelectionModeCommand);
				}
				using (context.AddGroup(ConfigurationPaneCommands.LayoutGroupCommand))
				{
					context.Add(TreeControlCommands.ShowColumnHeadersCommand, CheckBoxFactory.ForConfigurationPane);
					context.Add(TreeControlCommands.ColumnsAdaptToTypeCommand, CheckBoxFactory.ForConfigurationPane);
					// The column count editor is an Int32 box limited to 1 through int.MaxValue.
					// For example, a user cannot enter 0 columns here, and HandleSetColumnCount
					// receives a boxed int it can cast directly.
					context.Add(TreeControlCommands.SetColumnCountCommand, 
						new NumericTextBoxFactory(
							NITypes.Int32,
							new Range<int>(1, int.MaxValue)
							));
				}
			}
		}
	}
}
