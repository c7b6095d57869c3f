namespace NationalInstruments.Controls.Design
{
	using System;
	using System.Linq;
	using NationalInstruments.Core;
	using NationalInstruments.Shell;
	using NationalInstruments.Controls.Shell;
	using NationalInstruments.SourceModel;

	/// <summary>
	/// Visual factory for editing the tab items of a tab control.
	/// </summary>
	public class TabItemsEditorVisualFactory : VisualFactory
	{
		/// <summary>
		/// Gets the visual factory to use for a command which sets up items from a configuration pane command target.
		/// </summary>
		public static ICommandVisualFactory ForConfigurationPane => _forConfigurationPaneInstance.Value;

		/// <inheritdoc/>
		public TabItemsEditorVisualFactory()
		{
			CreateLabel = false;
		}

		/// <inheritdoc/>
		protected override PlatformVisual CreateVisual()
		{
			return new ShellContentControl { Content = new TabItemsEditControl() };
		}

		/// <inheritdoc/>
		public override void Attach(ICommandEx command, PlatformVisual visual, ICommandAttachContext context)
		{
			var control = (TabItemsEditControl)((ShellContentControl)visual.AsPlatformSpecificView).Content;
			var itemsParameter = (command as ShellCommandInstance)?.CommandParameter as IItemsEnumerableCommandParameter;
			if (itemsParameter != null)
			{
				// Layout systems come only from the parameter's Items, and entries that are not a
				// LayoutSystem are dropped.
				control.SupportedLayoutSystems = itemsParameter.Items.OfType<LayoutSystem>().ToList();
			}

			// A null or empty list would leave every layout combo box with nothing to choose, so
			// attaching fails instead. When no items parameter is passed, a list set earlier is
			// kept.
			if (control.SupportedLayoutSystems == null || control.SupportedLayoutSystems.Count == 0)
			{
				throw new InvalidOperationException("The TabItemsEditorVisualFactory should be used with a ShellCommandInstance and an IItemsEnumerableCommandParameter where the Items property contains at least one LayoutSystem instance.");
			}

			base.Attach(command, visual, context);
		}

		private static readonly Lazy<TabItemsEditorVisualFactory> _forConfigurationPaneInstance = new Lazy<TabItemsEditorVisualFactory>(() => new TabItemsEditorVisualFactory());
	}
}
