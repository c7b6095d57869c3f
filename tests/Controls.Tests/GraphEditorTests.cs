using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.SourceModel;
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
    }
}
