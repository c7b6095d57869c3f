using NationalInstruments.Controls.Design;
using Xunit;

namespace NationalInstruments.Controls.Tests
{
    /// <summary>
    /// The editor side of the table family that runs without WPF: the type assets of reference
    /// (refnum) types, which the refnum view model takes its palette and icon from.
    /// </summary>
    public class TableEditorTests
    {
        private const string QueueIcon = "Resources/FrontPanel/OpaqueRefnumIcon_Queue_40x40.xml";

        [Theory]
        [InlineData(null, null)]
        [InlineData("", null)]
        [InlineData("Resources/FrontPanel/OpaqueRefnumPalette_Queue", "Resources/FrontPanel/OpaqueRefnumPalette_Queue")]
        public void RefnumTypeAssets_NameAPaletteOnlyWhenOneIsGiven(string paletteResourceName, string expectedPalettePath)
        {
            var provider = new OpaqueRefnumTypeAssetProvider(typeof(TableEditorTests), QueueIcon, "Queue Reference", paletteResourceName);

            Assert.Equal(expectedPalettePath, provider.PalettePath);
            Assert.Equal(typeof(TableEditorTests), provider.PaletteAssembly);
        }

        [Fact]
        public void RefnumTypeAssets_WithoutAnAssemblyOfTheirOwn_TakeThePaletteFromTheirOwnAssembly()
        {
            var provider = new OpaqueRefnumTypeAssetProvider(null, QueueIcon, "Queue Reference", "Resources/FrontPanel/OpaqueRefnumPalette_Queue");

            Assert.Equal(typeof(OpaqueRefnumTypeAssetProvider), provider.PaletteAssembly);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        public void RefnumTypeAssets_GiveTheirOwnIconAtEveryDimensionality_AndTheStockReferenceIconWithoutOne(int dimensionality)
        {
            var own = new OpaqueRefnumTypeAssetProvider(typeof(TableEditorTests), QueueIcon, "Queue Reference");
            var stock = new OpaqueRefnumTypeAssetProvider(null, QueueIcon, "Queue Reference");

            Assert.Equal(own.PackUri, own.GetDiagramGlyph(dimensionality, 1.0).Source);
            Assert.EndsWith(";component/" + QueueIcon, own.GetDiagramGlyph(dimensionality, 2.0).Source.OriginalString);
            Assert.Null(stock.PackUri);
            Assert.Contains(";component/Resources/Reference", stock.GetDiagramGlyph(dimensionality, 1.0).Source.OriginalString);
        }
    }
}
