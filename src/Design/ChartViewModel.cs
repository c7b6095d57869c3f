/*
 * Adapts the Cartesian graph view-model for charts. It supplies a neutral chart foreground image
 * and adds a chart history setting to the configuration pane's Behavior group. It turns off
 * background processing on the view the base class creates and reports no support for ignoring
 * timestamps.
 */
using System.ComponentModel.Composition;
using System.Windows;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.MocCommon.ViewModels;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The view-model for the ChartModel.
    /// </summary>
    [SharedResourcePolicy(typeof(GraphViewModel), SharedResourcePolicy.Always)]
    [ExportViewModel(typeof(ChartModel), typeof(LabVIEWProvider))]
    public class ChartViewModel : CartesianGraphViewModel
    {
        /// <summary>
        /// Initializes the class.
        /// </summary>
        /// <param name="model">The chart model.</param>
        public ChartViewModel(Element model)
            : base(model)
        {
        }

        /// <summary>
        /// The foreground image url.
        /// </summary>
        protected override ResourceUri ForegroundUri
        {
            // Returns a new ResourceUri each time the property is read.
            get { return new ResourceUri(typeof(ChartViewModel), "Resources/FrontPanel/NeutralChart"); }
        }

        /// <inheritdoc />
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);

            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.BehaviorGroupCommand))
                {
                    // History is edited as an Int32 limited to the range 0 to int.MaxValue, so
                    // negative lengths are outside the factory's range; a separator follows it.
                    context.Add(GraphCommands.BindChartHistoryCommand,
                        new NumericTextBoxFactory(NITypes.Int32, Range.Create<int>(0, int.MaxValue)));
                    context.Add(CommandHelpers.SeparatorItem);
                }
            }
        }

        /// <inheritdoc />
        public override object CreateView()
        {
            // The cast below requires the base class's view to be a LayeredGraph.
            object result = base.CreateView();
            
            // For now disabling background processing for charts since this 
            // introduces tearing
            GraphConfiguration.SetUseBackgroundProcessing((LayeredGraph)result, false);

            return result;
        }

        /// <inheritdoc />
        protected override bool SupportsIgnoreTimestamp
        {
            // Charts report no support for ignoring timestamps.
            get { return false; }
        }
    }
}
