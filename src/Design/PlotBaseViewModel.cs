/*
 * Base view model for graph plot components that links a PlotBase view to its PlotBaseModel in
 * both directions. Derived classes supply the concrete view through CreatePlotView. CreateView
 * then runs InitializeView, which creates a view monitor that copies Label and Visibility changes
 * made in the UI back to the model, and which also hooks a listener on the plot's legend selected
 * state. Writes from model to view in SetProperty turn off the monitor's notifications while they
 * run. Designer hard selection sets the legend selected state, and legend selection changes select
 * or deselect the model in the selection tool, with a flag that stops each side from re-triggering
 * the other.
 */
using System;
using System.Linq;
using System.Windows;
using NationalInstruments.Controls.Internal;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.RuntimeSerialization;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.Utility;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Create the ViewModel for a Graph's Plot Component.
    /// </summary>
    public abstract class PlotBaseViewModel : UIComponentViewModel
    {
        /// <summary>
        /// Listens for Legend.SelectedProperty changes on the plot; it is created in
        /// PlatformInitializeView and detached in Removed.
        /// </summary>
        private DependencyPropertyListener _selectedListener;
        /// <summary>
        /// True only while UpdateSelected writes the legend state, so OnSelectedPlotChanged ignores
        /// the change it caused itself.
        /// </summary>
        private bool _updatingSelected;

        /// <summary>
        /// Create the Plot Component view.
        /// </summary>
        protected abstract PlotBase CreatePlotView();

        /// <summary>
        /// Constructs a PlotBaseViewModel.
        /// </summary>
        /// <param name="model">Element for which to create ViewModel.</param>
        protected PlotBaseViewModel(Element model)
            : base(model)
        {
        }

        /// <summary>
        /// Throws if ProxiedElement is not a PlotBase; when no view exists this returns null.
        /// </summary>
        private PlotBase PlotBaseElement
        {
            get { return (PlotBase)ProxiedElement; }
        }

        /// <summary>
        /// Assigned in InitializeView and null before any view is created, which is why SetProperty
        /// and Removed check it first.
        /// </summary>
        internal IViewMonitor PlotMonitor { get; private set; }

        /// <inheritdoc />
        public override object CreateView()
        {
            var plot = CreatePlotView();
            InitializeView(plot);
            return plot;
        }

        /// <summary>
        /// Create a view monitor for the Plot view.
        /// </summary>
        /// <param name="plot">The target <see cref="PlotBase"/>.</param>
        /// <returns>An instance of <see cref="ViewMonitor{TView, TModel}"/> that implements <see cref="IViewMonitor"/>.</returns>
        protected virtual object CreatePlotMonitor(PlotBase plot)
        {
            // The default monitor passes no extra properties, so it watches only Label and
            // Visibility. InitializeView casts the result to IViewMonitor, so an override must
            // return an object that implements it or the cast throws.
            return new PlotBaseViewMonitor<PlotBase, PlotBaseModel>(this, plot);
        }

        /// <inheritdoc />
        protected override void InitializeView(object view)
        {
            var plot = (PlotBase)view;
            // The monitor and selection listener are set up before base.InitializeView runs.
            PlotMonitor = (IViewMonitor)CreatePlotMonitor(plot);
            PlatformInitializeView(plot);
            base.InitializeView(view);
        }

        private void PlatformInitializeView(PlotBase plot)
        {
            _selectedListener = new DependencyPropertyListener(plot, Legend.SelectedProperty);
            _selectedListener.Changed += OnSelectedPlotChanged;
        }

        /// <inheritdoc />
        protected override void SetProperty(DynamicProperties.PropertySymbol identifier, object value)
        {
            // Turning off view notifications while writing model values into the view keeps the
            // monitor from sending the same change back to the model as a new edit.
            if (PlotMonitor != null)
            {
                PlotMonitor.DisableViewNotifications = true;
            }

            switch (identifier.Name)
            {
                case "Label":
                    // A label that is not a string reaches the view as null.
                    var strValue = value as string;
                    PlotBaseElement.Label = strValue;
                    break;
                case "Visibility":
                    PlotBaseElement.Visibility = SMVisibilityConverter.ToVisibility((Core.SMVisibility)value);
                    break;
                default:
                    base.SetProperty(identifier, value);
                    break;
            }

            if (PlotMonitor != null)
            {
                // Notifications are turned back on only after the switch has finished writing to
                // the view.
                PlotMonitor.DisableViewNotifications = false;
            }
        }

        /// <inheritdoc/>
        public override void SetLabelFontToView() { }

        /// <inheritdoc/>
        public override void SetContentFontToView() { }

        /// <inheritdoc/>
        public override void AddConfigurationPanelHeaderContent(Core.ICommandPresentationContext context)
        {
            context.AddConfigurationHeaderContent(ElementViewModel.IconCommand,
                                                  PanelCommonCommands.HeaderInstanceNameCommand,
                                                  PanelCommonCommands.HeaderTypeNameCommand);
        }

        /// <inheritdoc />
        public override void Removed()
        {
            base.Removed();
            // After removal the monitor is left disabled, so later view changes no longer reach
            // the model.
            if (PlotMonitor != null)
            {
                PlotMonitor.DisableViewNotifications = true;
            }
            if (_selectedListener != null)
            {
                // Unhooks the handler and drops the listener so selection changes on the old view
                // no longer reach this view model.
                _selectedListener.Changed -= OnSelectedPlotChanged;
                _selectedListener = null;
            }
        }

        /// <inheritdoc />
        public override void CreateCommandContent(Core.ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);

            using (context.AddConfigurationPaneContent())
            using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
            {
                // Adds a check box to the visual style group for showing or hiding the plot.
                context.Add(GraphPlotCommands.SetPlotVisibilityCommand, factory: CheckBoxFactory.ForConfigurationPane);
            }
        }

        /// <inheritdoc/>
        public override bool Select(DesignerSelectionMode mode, PlatformVisual source, ElementSelection elementSelection, UIPosition position)
        {
            // Only hard selection marks the plot as selected in the legend; soft selection leaves
            // it unchanged, and the call always reports success.
            if (mode == DesignerSelectionMode.HardSelect)
            {
                UpdateSelected(true);
            }

            return true;
        }

        /// <inheritdoc/>
        public override void Deselect(bool wasHardSelected, bool deselectSoftSelectionOnly)
        {
            // Matches Select: the legend state is cleared only when the item had been hard
            // selected.
            if (wasHardSelected)
            {
                UpdateSelected(false);
            }
        }

        private void UpdateSelected(bool selected)
        {
            // The flag is set around the write so the resulting listener callback is skipped.
            _updatingSelected = true;
            Legend.SetSelected(PlotBaseElement, selected);
            _updatingSelected = false;
        }

        private void OnSelectedPlotChanged(object s, DependencyPropertyListenerChangedEventArgs e)
        {
            if (_updatingSelected)
            {
                return;
            }

            // With no selection tool found for this view model, the legend change is not
            // forwarded.
            var selectionTool = SelectionToolViewModel.GetSelectionTool(this);
            if (selectionTool == null)
                return;

            if ((bool)e.NewValue)
            {
                // A plot selected in the legend selects its model in the designer, and a cleared
                // legend selection deselects it.
                selectionTool.SelectItem(Model, false);
            }
            else
            {
                selectionTool.DeselectItem(Model);
            }
        }

        /// <summary>
        /// Observes the PlotBase view for changes and transmits the
        /// changes to the PlotBase model object.  This allows the
        /// view to be altered through the UI.
        /// </summary>
        /// <typeparam name="TView">The type of target view, derived from <see cref="PlotBase"/>.</typeparam>
        /// <typeparam name="TModel">The type of target model, derived from <see cref="PlotBaseModel"/>.</typeparam>
        protected class PlotBaseViewMonitor<TView, TModel> : GraphComponentViewMonitor<TView, TModel>
            where TView : PlotBase
            where TModel : PlotBaseModel
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="PlotBaseViewMonitor{TView, TModel}"/> class
            /// and performs bi-directional synchronization of view and model properties.
            /// </summary>
            /// <param name="owner">The owner <see cref="PlotBaseViewModel"/>.</param>
            /// <param name="plot">The target <typeparamref name="TView"/>.</param>
            /// <param name="properties">An array of all the <see cref="DependencyProperty">DependencyProperties</see> to observe
            /// for changes.</param>
            public PlotBaseViewMonitor(PlotBaseViewModel owner, TView plot,
                                       params DependencyProperty[] properties)
                : base(owner, plot, AddBaseProperties(properties, LabelProperty, VisibilityProperty))
            {
            }

            /// <summary>
            /// Appends the base properties after the derived ones. Example: derived [A, B] with
            /// base [Label, Visibility] is resized to length 4, and the base entries are copied
            /// into indexes 2 and 3, giving [A, B, Label, Visibility]. An empty derived array
            /// returns the base array itself. Array.Resize allocates a new array and rebinds only
            /// the parameter, so the caller's array is left unchanged.
            /// </summary>
            private static DependencyProperty[] AddBaseProperties(DependencyProperty[] derivedProperties, params DependencyProperty[] baseProperties)
            {
                var count = derivedProperties.Length;
                if (count == 0)
                {
                    return baseProperties;
                }

                Array.Resize(ref derivedProperties, count + baseProperties.Length);
                Array.Copy(baseProperties, 0, derivedProperties, count, baseProperties.Length);
                return derivedProperties;
            }

            /// <inheritdoc/>
            protected sealed override TModel GetModel(ElementViewModel owner, TView view)
            {
                // Returns null when the owner's model is not of type TModel.
                return ((PlotBaseViewModel)owner).Model as TModel;
            }

            /// <inheritdoc/>
            protected override void SetProperty(TModel model, string propertyName, object value)
            {
                // Handles only Label and Visibility; any other property name is ignored here.
                switch (propertyName)
                {
                    case "Label":
                        // A view label that is not a string is stored in the model as null.
                        model.Label = value as string;
                        break;
                    case "Visibility":
                        // Converts the WPF Visibility back into the source-model visibility enum.
                        model.Visibility = SMVisibilityConverter.FromVisibility((Visibility)value);
                        break;
                }
            }

            /// <summary>
            /// Identifies the Label DependencyProperty.
            /// </summary>
            public static readonly DependencyProperty LabelProperty =
                DependencyProperty.Register(
                    "Label",
                    typeof(object),
                    typeof(PlotBaseViewModel.PlotBaseViewMonitor<TView, TModel>),
                    new PropertyMetadata(OnPropertyChanged));

            /// <summary>
            /// Identifies the Visibility DependencyProperty.
            /// </summary>
            public static readonly DependencyProperty VisibilityProperty =
                DependencyProperty.Register(
                    "Visibility",
                    typeof(object),
                    typeof(PlotBaseViewModel.PlotBaseViewMonitor<TView, TModel>),
                    new PropertyMetadata(OnPropertyChanged));
        }
    }
}
