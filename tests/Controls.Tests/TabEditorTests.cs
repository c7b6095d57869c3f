using System.Linq;
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.Example;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Restricted.Controls.Design;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using Xunit;

namespace NationalInstruments.Controls.Tests
{
    // The tab control's view models, commands and dialog need WPF, and so does the tab items data
    // model (LVTabControlDataModel: add, delete, rename and reorder tabs), which holds the tab
    // control model (its static initialiser touches Dock). What runs here is the data model of one
    // tab item (the layout system chosen for it in the dialog) and the array dimension data model.
    public class TabEditorTests
    {
        private static readonly LayoutSystem[] AbsoluteAndFlexible = { LayoutSystem.Absolute, LayoutSystem.Flexible };

        private static bool IsSet(LVTabItemModel tab) =>
            tab.SetProperties.Any(pair => pair.Key == LVTabItemModel.LayoutSystemSymbol);

        [Fact]
        public void TabItemDataModel_TheChosenLayoutSystemIsWrittenToTheTabItem()
        {
            Program.CreateHost();
            var tab = LVTabItemModel.Create(ElementCreateInfo.ForNew);
            var item = new LVTabItemDataModel(tab, AbsoluteAndFlexible);

            item.LayoutSystem = 1;
            Assert.Equal(LayoutSystem.Absolute, tab.LayoutSystem);
            item.SetLayoutSystem(item.LayoutSystem);

            Assert.Equal(LayoutSystem.Flexible, tab.LayoutSystem);
            Assert.True(tab.IsUsingFlexibleLayoutBehavior());
            Assert.Equal("[LayoutSystem]Flexible", (string)XmlPersistence.Generate(tab).Attribute("LayoutSystem"));
            Assert.Equal(1, new LVTabItemDataModel(tab, AbsoluteAndFlexible).LayoutSystem);
        }

        [Theory]
        [InlineData(2)]
        [InlineData(-1)]
        public void TabItemDataModel_AChoiceOutsideTheListFallsBackToTheFirstLayoutSystem(int index)
        {
            Program.CreateHost();
            var tab = LVTabItemModel.Create(ElementCreateInfo.ForNew);
            tab.LayoutSystem = LayoutSystem.Flexible;

            new LVTabItemDataModel(tab, AbsoluteAndFlexible).SetLayoutSystem(index);

            Assert.Equal(LayoutSystem.Absolute, tab.LayoutSystem);
        }

        [Theory]
        [InlineData(new[] { LayoutSystem.Absolute, LayoutSystem.Flexible }, 0)]
        [InlineData(new LayoutSystem[0], 1)]
        public void TabItemDataModel_TheSameChoiceOrNoLayoutSystemsLeavesTheTabItemUnwritten(LayoutSystem[] supported, int index)
        {
            Program.CreateHost();
            var tab = LVTabItemModel.Create(ElementCreateInfo.ForNew);

            new LVTabItemDataModel(tab, supported).SetLayoutSystem(index);

            Assert.False(IsSet(tab));
            Assert.Equal(LayoutSystem.Absolute, tab.LayoutSystem);
        }

        [Theory]
        // A vertical 1D array given 4 columns turns horizontal, with one row.
        [InlineData(1, SMOrientation.Vertical, SMOrientation.Horizontal, 4, 1, 4, SMOrientation.Horizontal)]
        // A horizontal 1D array given 6 rows turns vertical, with one column.
        [InlineData(1, SMOrientation.Horizontal, SMOrientation.Vertical, 6, 6, 1, SMOrientation.Vertical)]
        // A count of 1 never turns the array.
        [InlineData(1, SMOrientation.Vertical, SMOrientation.Horizontal, 1, 5, 1, SMOrientation.Vertical)]
        // An array of rank 2 never turns.
        [InlineData(2, SMOrientation.Vertical, SMOrientation.Horizontal, 4, 5, 4, SMOrientation.Vertical)]
        // An array already lying the edited way only takes the count.
        [InlineData(1, SMOrientation.Horizontal, SMOrientation.Horizontal, 4, 5, 4, SMOrientation.Horizontal)]
        public void ArrayDimensionDataModel_SetsTheCountAndTurnsAOneDimensionalArray(
            int dimensions, SMOrientation orientation, SMOrientation edited, int count, int rows, int columns, SMOrientation expectedOrientation)
        {
            Program.CreateHost();
            var array = new ArrayViewerModel { Dimensions = dimensions, Orientation = orientation, Rows = 5, Columns = 1 };

            new ArrayDimensionDataModel(new[] { array }, edited).Value = count;

            Assert.Equal(rows, array.Rows);
            Assert.Equal(columns, array.Columns);
            Assert.Equal(expectedOrientation, array.Orientation);
        }
    }
}
