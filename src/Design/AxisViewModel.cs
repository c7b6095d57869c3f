/*
 * Abstract base view model for graph axes that keeps the model's scale color applied to the
 * RangeScale view. When a major-divisions component is added, its view is created and its tick and
 * label brushes are seeded from the current ScaleColor before the base registers it. Later
 * ScaleColor changes become a SolidColorBrush, which an overridable hook applies to labels, ticks
 * and the baseline. Minor grid-line color changes are read from the model and passed to an
 * abstract method that each subclass implements for its own graph or chart. The configuration pane
 * gets color pickers for both major and minor grid lines.
 */
using System.Windows.Media;

using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Restricted;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// ViewModel for AxisModel.
    /// </summary>
    public abstract class AxisViewModel : ScaleBaseViewModel
    {
        /// <summary>
        /// Initializes a new instance of the AxisViewModel class.
        /// </summary>
        /// <param name="model"> Model associated with the view </param>
        protected AxisViewModel(SourceModel.AxisModel model) : base(model)
        {
        }

        /// <inheritdoc/>
        public override void AddComponent(IUIViewModel componentViewModel)
        {
            // The component's view must exist before the cast below, because the divisions model
            // is taken from its ProxiedElement.
            UIViewModelHelpers.EnsureViewCreated(componentViewModel);
            RangeLabeledDivisionsViewModel majorDivisionsViewModel = componentViewModel as RangeLabeledDivisionsViewModel;
            if (majorDivisionsViewModel != null)
            {
                var model = (RangeLabeledDivisions)majorDivisionsViewModel.ProxiedElement;
                // The brushes are seeded from the model's current ScaleColor because SetProperty
                // only reacts when ScaleColor later changes.
                InitializeMajorDivisionsBrushProperties(model);
            }
            base.AddComponent(componentViewModel);
        }

        /// <inheritdoc/>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);

            using (context.AddConfigurationPaneContent())
            using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))           
            {
                // Both grid-line pickers are added to the Visual Style group of the configuration
                // pane with ColorOnly set to true.
                context.Add(GraphScaleCommands.MajorGridLinesColorCommand, new ColorBoxFactory() { ColorOnly = true });             
                context.Add(GraphScaleCommands.MinorGridLinesColorCommand, new ColorBoxFactory() { ColorOnly = true });
            }            
        }

        /// <inheritdoc/>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            switch (identifier.Name)
            {
                case "ScaleColor":
                    SMColor newScaleColor = (SMColor)value;
                    // The color is applied only when this view model proxies a RangeScale.
                    // Otherwise the cast value above is dropped.
                    if (ProxiedElement is RangeScale)
                    {
                        SolidColorBrush scaleBrush = new SolidColorBrush(newScaleColor.ToPlatformColor());
                        ApplyScaleColorChangeToView(scaleBrush);
                    }
                    break;

                case "MinorGridLinesColor":
                    // The color is read back from the model rather than from the value argument,
                    // then converted to a platform Color for the subclass.
                    SetMinorGridLinesColor((Color)((AxisModel)Model).MinorGridLinesColor);
                    break;
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        /// <summary>
        /// Sets the minor grid lines color on the platform-specific graph or chart.
        /// </summary>
        /// <param name="gridLinesColor">The minor grid lines color to set.</param>
        protected abstract void SetMinorGridLinesColor(Color gridLinesColor);

        /// <summary>
        /// Changes to the backing model's ScaleColor should be applied to the RangeScale view.
        /// </summary>
        /// <param name="scaleBrush">Brush to apply to the RangeScale view for ScaleColor changes.</param>
        protected virtual void ApplyScaleColorChangeToView(SolidColorBrush scaleBrush)
        {
            // This runs only after SetProperty has checked that ProxiedElement is a RangeScale.
            // The single brush is shared by labels, both tick sets and the baseline.
            RangeScale scaleView = ProxiedElement as RangeScale;
            scaleView.MajorDivisions.LabelBrush = scaleBrush;
            scaleView.MajorDivisions.TickBrush = scaleBrush;
            scaleView.MinorDivisions.TickBrush = scaleBrush;
            scaleView.BaselineStroke = scaleBrush;              
        }
        private void InitializeMajorDivisionsBrushProperties(RangeLabeledDivisions majorDivisions)
        {
            // Only ticks and labels are seeded here; minor ticks and the baseline receive the
            // color only through ApplyScaleColorChangeToView.
            SolidColorBrush scaleBrush = new SolidColorBrush((Color)((ScaleBaseModel)Model).ScaleColor);
            majorDivisions.TickBrush = scaleBrush;
            majorDivisions.LabelBrush = scaleBrush;
        }
  
    }
}
