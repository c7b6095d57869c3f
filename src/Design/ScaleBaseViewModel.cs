/*
 * Creates a Scale view for a scale model and attaches a monitor that writes Label, LabelVisibility
 * and Visibility edits made on the view back to the model. Model-side property sets go the other
 * way, with the monitor's notifications turned off meanwhile. Designer selection and the scale's
 * Legend selected flag are kept in step in both directions, and a guard flag stops each side from
 * echoing the other. Removed turns the monitor's notifications off and detaches the selection
 * listener.
 */
using System.Windows;
using NationalInstruments.Controls;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.Internal;
using NationalInstruments.PropertiesPanel;
using NationalInstruments.Design;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
	/// <summary>
	/// The view model for a <see cref="SourceModel.ScaleBaseModel"/>.
	/// </summary>
	public abstract partial class ScaleBaseViewModel : UIComponentViewModel
	{
		/// <summary>
		/// Typed as object so derived classes can return their own monitor from CreateScaleMonitor.
		/// The casts in SetProperty and Removed expect it to implement IViewMonitor.
		/// </summary>
		private object _scaleMonitor;
		private DependencyPropertyListener _selectedListener;
		/// <summary>
		/// True only while UpdateSelected writes the Legend flag, so OnSelectedScaleChanged ignores
		/// the change this object caused itself.
		/// </summary>
		private bool _updatingSelected;

		/// <summary>
		/// Initializes a new instance of the <see cref="ScaleBaseViewModel"/>.
		/// </summary>
		/// <param name="model">The model.</param>
		protected ScaleBaseViewModel(SourceModel.ScaleBaseModel model) : base(model)
		{
		}

		/// <summary>
		/// Creates the scale view.
		/// </summary>
		protected abstract Scale CreateScaleView();

		/// <inheritdoc/>
		public override object CreateView()
		{
			var view = CreateScaleView();
			InitializeView(view);
			return view;
		}

		/// <inheritdoc/>
		protected override void InitializeView(object view)
		{
			base.InitializeView(view);
			var frameworkElement = (Scale)view;
			// The monitor must exist before SetProperty runs, because SetProperty casts it without
			// a null check.
			_scaleMonitor = CreateScaleMonitor(frameworkElement);
			PlatformInitializeView(frameworkElement);
		}

		/// <inheritdoc/>
		public override void CreateCommandContent(ICommandPresentationContext context)
		{
			base.CreateCommandContent(context);
			using (context.AddConfigurationPaneContent())
			{
				using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
				{
					context.Add(GraphScaleCommands.ScaleColorCommand, new ColorBoxFactory { ColorOnly = true });
				}
			}
		}

		/// <summary>
		/// Gets the view of this view model cast as the base scale.
		/// </summary>
		public Scale ScaleElement
		{
			get { return (Scale)ProxiedElement; }
		}

		private void PlatformInitializeView(Scale scale)
		{
			// Watches Legend.SelectedProperty on the scale, so a selection change made on the view
			// reaches the designer through OnSelectedScaleChanged.
			_selectedListener = new DependencyPropertyListener(scale, Legend.SelectedProperty);
			_selectedListener.Changed += OnSelectedScaleChanged;
		}

		/// <summary>
		/// Creates the scale monitor.
		/// </summary>
		/// <param name="scale"></param>
		/// <returns></returns>
		protected virtual object CreateScaleMonitor(Scale scale)
		{
			// No derived properties are passed, so AddBaseProperties returns just the three base
			// properties: Label, LabelVisibility and Visibility.
			return new ScaleViewMonitor<Scale, SourceModel.ScaleBaseModel>(this, scale);
		}

		/// <inheritdoc/>
		public override void Removed()
		{
			base.Removed();
			// The monitor is not disposed here. Its notifications are only switched off, so later
			// view changes are no longer written to the model.
			if (_scaleMonitor is IViewMonitor disposable)
				disposable.DisableViewNotifications = true;
			PlatformRemoved();
		}

		private void PlatformRemoved()
		{
			if (_selectedListener != null)
			{
				// Unsubscribing stops the scale's listener from calling into this removed view
				// model.
				_selectedListener.Changed -= OnSelectedScaleChanged;
				_selectedListener = null;
			}
		}
		
		internal object ScaleMonitor
		{
			get { return _scaleMonitor; }
		}

		/// <summary>
		/// Sets the specified property.
		/// </summary>
		/// <param name="identifier">The identifier for the property.</param>
		/// <param name="value">The value of the property.</param>
		protected override void SetProperty(PropertySymbol identifier, object value)
		{
			((IViewMonitor)_scaleMonitor).DisableViewNotifications = true;
			// Notifications stay off during this switch so the monitor does not copy these view
			// changes back into the model. They are switched on again afterwards.
			switch (identifier.Name)
			{
				case "Label":
					ScaleElement.Label = value;
					break;
				case "LabelVisibility":
					// SMVisibility becomes a WPF Visibility here. The monitor converts it back
					// with FromVisibility when the view changes.
					ScaleElement.LabelVisibility = Runtime.SMVisibilityConverter.ToVisibility((NationalInstruments.Core.SMVisibility)value);
					break;
				case "Visibility":
					ScaleElement.Visibility = Runtime.SMVisibilityConverter.ToVisibility((NationalInstruments.Core.SMVisibility)value);
					break;

				default:
					base.SetProperty(identifier, value);
					break;
			}
			((IViewMonitor)_scaleMonitor).DisableViewNotifications = false;
		}

		/// <inheritdoc/>
		public override bool ShowStandardSelectionAdorner
		{
			get { return false; }
		}

		/// <inheritdoc/>
		public override void AddConfigurationPanelHeaderContent(ICommandPresentationContext context)
		{
			ConfigurationHeaderHelpers.AddConfigurationHeaderContent(context,
				ElementViewModel.IconCommand,
				PanelCommonCommands.HeaderInstanceNameCommand,
				PanelCommonCommands.HeaderTypeNameCommand);
		}

		/// <inheritdoc/>
		public override bool Select(DesignerSelectionMode mode, PlatformVisual source, NationalInstruments.SourceModel.ElementSelection elementSelection, UIPosition position)
		{
			// Only a hard select sets the Legend flag. Other modes still return true and leave the
			// flag alone.
			if (mode == DesignerSelectionMode.HardSelect)
				UpdateSelected(true);
			return true;
		}

		/// <inheritdoc/>
		public override void Deselect(bool wasHardSelected, bool deselectSoftSelectionOnly)
		{
			// Mirrors Select: only deselecting a hard-selected scale clears the flag.
			if (wasHardSelected)
				UpdateSelected(false);
		}

		private void UpdateSelected(bool selected)
		{
			// Without this flag, the listener would see the write below and call back into the
			// selection tool for a selection it already holds.
			_updatingSelected = true;
			Legend.SetSelected(ScaleElement, selected);
			_updatingSelected = false;
		}

		private void OnSelectedScaleChanged(object s, DependencyPropertyListenerChangedEventArgs e)
		{
			if (_updatingSelected)
				return;
			var selectionTool = SelectionToolViewModel.GetSelectionTool(this);
			// A true value selects Model in the designer's selection tool; false deselects it.
			if ((bool)e.NewValue)
				selectionTool.SelectItem(Model, false);
			else
				selectionTool.DeselectItem(Model);
		}
	}
}
