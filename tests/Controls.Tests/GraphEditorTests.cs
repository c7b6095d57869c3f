using System.Linq;
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using Xunit;

namespace NationalInstruments.Controls.Tests
{
    public class GraphEditorTests
    {
        /// <summary>An element that is no UI model (the buffer size data model leaves it out).</summary>
        private sealed class PlainElement : Element
        {
        }

        /// <summary>A selected view model: just its model.</summary>
        private sealed class SelectedModel : IViewModel
        {
            public SelectedModel(Element model)
            {
                Model = model;
            }

            public Element Model { get; }
        }

        /// <summary>
        /// The buffer size pane entry edits the UI models alone; a model that keeps no bound buffer
        /// shows a buffer size of 0 and takes no write (the edited property keeps its value).
        /// </summary>
        [Fact]
        public void BufferSizeDataModel_TakesTheUIModelsAndReadsZeroAndIgnoresWritesWithoutABufferProvider()
        {
            var axis = CartesianAxisModel.Create(ElementCreateInfo.ForNew);
            var rangeBefore = axis.Range;

            var dataModel = BufferSizePropertySymbolDataModel.GetCreator()
                .AttemptToCreate(new Element[] { new PlainElement(), axis }, CartesianAxisModel.RangeSymbol, null, false);

            Assert.IsType<BufferSizePropertySymbolDataModel>(dataModel);
            Assert.Equal(new Element[] { axis }, dataModel.Models);
            Assert.Equal(0, dataModel.Value);

            dataModel.Value = 512;

            Assert.Equal(0, dataModel.Value);
            Assert.Equal(rangeBefore, axis.Range);
        }
    
        /// <summary>
        /// The axis visibility command shows checked only when every selected axis is visible, and
        /// sets the state it is given on every selected axis (an indeterminate state hides them).
        /// </summary>
        [Theory]
        [InlineData(SMVisibility.Visible, SMVisibility.Visible, true, false, SMVisibility.Hidden)]
        [InlineData(SMVisibility.Visible, SMVisibility.Hidden, false, true, SMVisibility.Visible)]
        public void AxisVisibilityCommand_IsCheckedWhenAllAxesShow_AndSetsTheGivenStateOnEveryAxis(
            SMVisibility first, SMVisibility second, bool shown, bool chosen, SMVisibility result)
        {
            var axes = new[] { CartesianAxisModel.Create(ElementCreateInfo.ForNew), CartesianAxisModel.Create(ElementCreateInfo.ForNew) };
            axes[0].Visibility = first;
            axes[1].Visibility = second;
            var selection = axes.Select(axis => (IViewModel)new SelectedModel(axis)).ToArray();
            var parameter = new CheckableCommandParameter();

            Assert.True(GraphScaleCommands.SetAxisVisibilityCommand.CanExecute(parameter, selection, null, null));
            Assert.Equal(shown, parameter.IsChecked);

            parameter.IsChecked = chosen;
            GraphScaleCommands.SetAxisVisibilityCommand.Execute(parameter, selection, null, null);

            Assert.All(axes, axis => Assert.Equal(result, axis.Visibility));
        }

        [Fact]
        public void MajorGridLinesColorCommand_LeavesNoColourWhenTheSelectedAxesDisagree()
        {
            var axes = new[] { CartesianAxisModel.Create(ElementCreateInfo.ForNew), CartesianAxisModel.Create(ElementCreateInfo.ForNew) };
            axes[0].EnsureMajorGridLines(null).Color = new SMColor(0xFF, 1, 2, 3);
            var parameter = new ColorCommandParameter();

            Assert.True(GraphScaleCommands.MajorGridLinesColorCommand.CanExecute(parameter, axes.Select(axis => (IViewModel)new SelectedModel(axis)), null, null));
            Assert.Null(parameter.Value);
        }

        [Fact]
        public void InvertPolarAngularScaleCommand_InvertsThePolarAxesOfAMixedSelection()
        {
            var polarAxis = PolarAngularAxisModel.Create(ElementCreateInfo.ForNew);
            var selection = new IViewModel[] { new SelectedModel(polarAxis), new SelectedModel(CartesianAxisModel.Create(ElementCreateInfo.ForNew)) };

            GraphScaleCommands.InvertPolarAngularScaleCommand.Execute(new CheckableCommandParameter { IsChecked = true }, selection, null, null);

            Assert.True(polarAxis.ScaleKind.IsInverted);
        }
    }
}
