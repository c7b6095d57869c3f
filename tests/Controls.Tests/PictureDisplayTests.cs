/*
 * Loads picture display models from XML through the host's element factory and checks that a saved
 * display parses back with the same value and pictures. It also checks the batch rule: once a
 * picture edit inside a transaction is committed, the displays under a root panel have image
 * dependency targets that follow the retargeted or moved picture. A display that was never added
 * to a root panel gets no targets.
 */
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Example;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using Xunit;

namespace NationalInstruments.Controls.Tests
{
    public class PictureDisplayTests
    {
        /// <summary>
        /// The display XML is built as text, so the namespace is kept as a plain string.
        /// </summary>
        private const string C = "http://www.ni.com/Controls.LabVIEW.Design";

        private static ParsedElementFactory Factory(CompositionHost host) => host.GetSharedExportedValue<ParsedElementFactory>();

        /// <summary>The root panel the displays sit on; the batch rule only updates rooted displays.</summary>
        private sealed class RootPanel : Element, IRootPanel
        {
        }

        /// <summary>
        /// One Picture child is added per target, in order; with no targets the display starts
        /// empty. Every display gets Value 1.
        /// </summary>
        private static PictureDisplayModel Load(CompositionHost host, params string[] targets) =>
            (PictureDisplayModel)XmlPersistence.Parse(XElement.Parse(
                $"<c:PictureDisplay xmlns:c='{C}' Value='[int]1'>" +
                string.Concat(targets.Select(target => $"<c:Picture Target='{target}' />")) +
                "</c:PictureDisplay>"), Factory(host));

        /// <summary>
        /// The change runs inside a transaction that is then committed, and the tests check the
        /// dependency targets only after that commit.
        /// </summary>
        private static void Transact(Element element, System.Action change)
        {
            using (var transaction = element.TransactionManager.BeginTransaction("Edit pictures"))
            {
                change();
                transaction.Commit();
            }
        }

        /// <summary>
        /// Turns the qualified names into "Folder::File" text so they can be compared with string
        /// arrays.
        /// </summary>
        private static string[] Dependencies(PictureDisplayModel display) => display.ImageDependencyTargets.Select(name => name.ToString()).ToArray();

        [Fact]
        public void PictureDisplay_LoadsAndSavesWithItsPictures()
        {
            var host = Program.CreateHost();
            var display = Load(host, "Images::Logo.png", "Images::Banner.png");

            Assert.Equal(1, display.Value);
            Assert.Equal(new[] { "Images::Logo.png", "Images::Banner.png" }, display.Pictures.Select(picture => picture.Target.ToString()));

            // Saves the display and parses it back through the same factory, so what is checked is
            // the round trip.
            var reloaded = (PictureDisplayModel)XmlPersistence.Parse(XmlPersistence.Generate(display), Factory(host));
            Assert.Equal(1, reloaded.Value);
            Assert.Equal(display.Pictures.Select(picture => picture.Target), reloaded.Pictures.Select(picture => picture.Target));
        }

        [Fact]
        public void BatchRule_UpdatesRootedDisplaysWhenAPictureIsRetargetedOrMoved()
        {
            var host = Program.CreateHost();
            // Only first and second are added under the panel; unrooted never is.
            var panel = new RootPanel();
            var first = Load(host, "Images::A.png", "Images::B.png");
            var second = Load(host);
            var unrooted = Load(host, "Images::A.png");
            panel.AddChild(first);
            panel.AddChild(second);

            // Retargeting a picture updates its display.
            Transact(first, () => first.Pictures[0].Target = new QualifiedName("Images", "C.png"));
            // The retargeted picture keeps its place: C comes before B.
            Assert.Equal(new[] { "Images::C.png", "Images::B.png" }, Dependencies(first));
            Assert.Empty(Dependencies(second));

            // Moving a picture updates the display it left and the one it joined.
            var moved = first.Pictures[1];
            // Adding the picture to second's list also takes it out of first, and both displays'
            // targets are updated.
            Transact(first, () => second.Pictures.Add(moved));
            Assert.Equal(new[] { "Images::C.png" }, Dependencies(first));
            Assert.Equal(new[] { "Images::B.png" }, Dependencies(second));

            // A display outside any root panel is left alone.
            Transact(unrooted, () => unrooted.Pictures[0].Target = new QualifiedName("Images", "D.png"));
            // The unrooted display was loaded with a picture, yet it still has no targets after
            // the edit.
            Assert.Empty(Dependencies(unrooted));
        }
    }
}
