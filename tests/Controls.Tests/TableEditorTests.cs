/*
 * Tests the asset providers for reference (refnum) types. OpaqueRefnumTypeAssetProvider is built
 * directly from an optional owning type, an icon path, a name and an optional palette resource,
 * and its palette and diagram glyphs are checked. ControlProxyTypeServiceProvider is taken from
 * the host's container and checked for which refnum types it answers with assets.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.Example;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.DataTypes;
using NationalInstruments.SourceModel;
using Xunit;

namespace NationalInstruments.Controls.Tests
{
    /// <summary>
    /// The editor side of the table family that runs without WPF: the type assets of reference
    /// (refnum) types, which the refnum view model takes its palette and icon from.
    /// </summary>
    public class TableEditorTests
    {
        /// <summary>
        /// Relative icon resource; the provider's glyph sources end with ";component/" followed by
        /// this path.
        /// </summary>
        private const string QueueIcon = "Resources/FrontPanel/OpaqueRefnumIcon_Queue_40x40.xml";

        /// <summary>
        /// A null and an empty palette name both leave PalettePath null, while a real name is
        /// passed through unchanged.
        /// </summary>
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
            // With a null owning type, the palette comes from the provider's own type.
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

            // With its own type, the glyph at scale 1.0 uses PackUri, and at 2.0 it still points
            // at the queue icon. Without one, PackUri is null and the glyph falls back to a stock
            // resource under Resources/Reference. All three dimensionalities behave the same.
            Assert.Equal(own.PackUri, own.GetDiagramGlyph(dimensionality, 1.0).Source);
            Assert.EndsWith(";component/" + QueueIcon, own.GetDiagramGlyph(dimensionality, 2.0).Source.OriginalString);
            Assert.Null(stock.PackUri);
            Assert.Contains(";component/Resources/Reference", stock.GetDiagramGlyph(dimensionality, 1.0).Source.OriginalString);
        }
    
        /// <summary>
        /// Five cases, of which only the first two are served. A Refnum naming class "Graph" in the
        /// assembly holding FrontPanelNamespaceSchema is served, and so is a typedef of it. An
        /// unknown assembly name, a bare Refnum, and a Double carrying the same attributes are not.
        /// </summary>
        public static IEnumerable<object[]> ProxyTypes()
        {
            var plugIn = typeof(FrontPanelNamespaceSchema).Assembly.GetName().Name;
            var proxy = NIType.Parse("Refnum").AddAttribute("DotNetClassId", "Graph").AddAttribute("DotNetAssemblyName", plugIn);
            yield return new object[] { proxy, true };
            yield return new object[] { proxy.MakeTypedef("GraphReference"), true };
            yield return new object[] { NIType.Parse("Refnum").AddAttribute("DotNetClassId", "Graph").AddAttribute("DotNetAssemblyName", "NoSuchAssembly"), false };
            yield return new object[] { NIType.Parse("Refnum"), false };
            yield return new object[] { NIType.Parse("Double").AddAttribute("DotNetClassId", "Graph").AddAttribute("DotNetAssemblyName", plugIn), false };
        }

        [Theory]
        [MemberData(nameof(ProxyTypes))]
        public void ControlProxyTypeService_GivesAssetsOnlyForReferencesToALoadableProxyClass(NIType type, bool served)
        {
            // Takes the single ControlProxyTypeServiceProvider among all exported type service
            // providers; Single throws if there is none or more than one.
            var service = Program.CreateHost().Container.GetExportedValues<ITypeServiceProvider>().OfType<ControlProxyTypeServiceProvider>().Single();

            // SingleOrDefault yields null for an unserved type, which makes the following is-check
            // false.
            var assets = service.QueryService<ITypeAssetProvider>(type).SingleOrDefault();

            Assert.Equal(served, assets is ControlProxyTypeAssetProvider);
            // The provider answers no string query for any of these types.
            Assert.Empty(service.QueryService<string>(type));
        }
    }
}
