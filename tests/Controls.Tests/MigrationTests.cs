/*
 * Runs the control document migrations and checks what they produce. Program.Migrate applies the
 * host's mutations to a whole panel document and writes a line per mutation to a log. The tests
 * first check the migrated sample panel.xml attribute by attribute. They then check that a second
 * migration, or one over a document in another namespace, changes nothing. Finally they drive
 * single mutations on small hand-written documents, including their edge cases: missing flags, a
 * repeated key, a control outside a front panel, an already replaced tag and a null filter.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Controls.Example;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Controls.SourceModel.Mutation;
using NationalInstruments.SourceModel.Mutation;
using Xunit;

namespace NationalInstruments.Controls.Tests
{
    public class MigrationTests
    {
        /// <summary>
        /// Bound to the 'c' prefix in the hand-written documents, and used to find migrated
        /// elements by name.
        /// </summary>
        private static readonly XNamespace C = FrontPanelNamespaceSchema.ParsableNamespaceName;

        /// <summary>
        /// Builds a fresh host for each migration; when no log is asked for, output goes to a
        /// throwaway writer.
        /// </summary>
        private static XElement Migrate(XElement root, StringWriter log = null) =>
            Program.Migrate(root, Program.CreateHost(), log ?? new StringWriter());

        /// <summary>
        /// Loads the sample from the working directory anew on each call, so one test's in-place
        /// edits never reach another.
        /// </summary>
        private static XElement Sample() => XDocument.Load("panel.xml").Root;

        [Fact]
        public void Migration_UpgradesTheSampleDocumentAsTheMutationsSay()
        {
            var log = new StringWriter();
            var root = Migrate(Sample(), log);

            // The feature set name comes back as this literal text.
            Assert.Equal("FrontPanelNamespaceSchema_FeatureSetName", new FrontPanelNamespaceSchema().FeatureSetName);
            // Each log line names the mutation and its version, and ends in ": changed" when the
            // document was altered; the other tests search for that suffix.
            Assert.Contains("RemoveLatchPropertyMutation 4.9.0.0 2016-11-05: changed", log.ToString());
            Assert.Null(root.Descendants(C + "BooleanControl").Single().Attribute("Latch"));
            var listBox = root.Descendants(C + "ListBoxSelector").Single();
            // The third display value holds a comma and must stay one entry, not be split in two.
            Assert.Equal(new[] { "[string]Red", "[string]Green", "[string]Blue, Navy" },
                listBox.Elements(C + "ListBoxSelectorInfo").Select(e => (string)e.Attribute("DisplayValue")));
            Assert.Equal("[SMListBoxSelectionMode]OneOrMore", (string)listBox.Attribute("SelectionMode"));
            Assert.Equal("[SelectorInteractionModes]ReadOnly", (string)listBox.Attribute("InteractionMode"));
            // Numeric controls are keyed by Id, so Ids in the sample must be unique.
            var numerics = root.Descendants(C + "NumericText").ToDictionary(e => (string)e.Attribute("Id"));
            Assert.Equal("LV:0.000", (string)numerics["4"].Attribute("ValueFormatter"));
            Assert.Equal("[string]Decimal, Uppercase, Signed", (string)numerics["5"].Attribute("ValueFormatter"));
            Assert.Null(numerics["6"].Attribute("RadixBase"));
            Assert.Equal("[string]Decimal, Uppercase", (string)numerics["11"].Attribute("ValueFormatter"));
            Assert.Equal("[bool]True", (string)numerics["12"].Attribute("IsReadOnly"));
            Assert.Null(numerics["12"].Attribute("InteractionMode"));
            Assert.Equal("[MultipleSelectionModes]List, Range", (string)root.Descendants(C + "IONameControl").Single().Attribute("MultipleSelectionMode"));
            // The sample holds more than one legend, so the test picks the one bound to graph 8
            // and checks where it was placed.
            var legend = root.Descendants(C + "ScaleLegend").First(l => (string)l.Attribute("Graph") == "[UIModel]8");
            Assert.Equal(new[] { "[UIModel]8", "[float]400", "[float]170" },
                new[] { "Graph", "Left", "Top" }.Select(name => (string)legend.Attribute(name)));
            // Every tab item must end up with exactly one layout panel.
            Assert.All(root.Descendants(C + "TabItem"), tabItem => Assert.Single(tabItem.Elements(C + "LayoutPanel")));
            Assert.Equal("big,red", (string)root.Descendants(C + "HtmlButton").Single().Elements().Single().Attribute("ClassAttributes"));
            Assert.Equal("[float]40", (string)root.Descendants(C + "HtmlTabControl").Single().Attribute("MinHeight"));
            Assert.Single(root.Descendants(C + "HtmlNumericText").Single().Descendants(XName.Get("Attribute", "http://www.ni.com/PlatformFramework")));
        }

        [Fact]
        public void Migration_LeavesAnUpToDateDocumentUntouched()
        {
            // The sample is migrated once to get an up-to-date document; only the second run is
            // measured.
            var migrated = Migrate(Sample());
            var before = migrated.ToString();
            var log = new StringWriter();

            var again = Migrate(migrated, log);

            // Comparing the serialized text catches any change at all, including attribute order.
            Assert.Equal(before, again.ToString());
            Assert.DoesNotContain(": changed", log.ToString());
        }

        [Fact]
        public void Migration_MatchesOnlyTheControlsNamespace()
        {
            // Replacing the namespace text moves every control into a foreign namespace, so no
            // mutation should match any of them.
            var foreign = XElement.Parse(Sample().ToString().Replace(FrontPanelNamespaceSchema.ParsableNamespaceName, "http://example.com/Other"));
            var before = foreign.ToString();
            var log = new StringWriter();

            var root = Migrate(foreign, log);

            Assert.Equal(before, root.ToString());
            Assert.DoesNotContain(": changed", log.ToString());
        }

        /// <summary>
        /// Each row gives AllowEmptySelection, AllowMultipleSelection (null meaning absent) and the
        /// expected mode; "[bool]FALSE" shows that the flag value is read regardless of case.
        /// </summary>
        [Theory]
        [InlineData(null, null, "ZeroOrOne")]
        [InlineData(null, "[bool]true", "ZeroOrMore")]
        [InlineData("[bool]FALSE", null, "One")]
        [InlineData("[bool]False", "[bool]True", "OneOrMore")]
        public void ListBoxMutation_TurnsTheSelectionFlagsIntoOneMode(string allowEmpty, string allowMultiple, string mode)
        {
            // Both flags are always created and then removed when the row gives null, so the
            // absent case is also tested; the expected modes treat a missing AllowEmptySelection
            // as true and a missing AllowMultipleSelection as false.
            var root = new XElement("Root", new XElement(C + "NIListBox",
                new XAttribute("AllowEmptySelection", allowEmpty ?? "[bool]True"), new XAttribute("AllowMultipleSelection", allowMultiple ?? "[bool]False")));
            if (allowEmpty == null) root.Elements().Single().Attribute("AllowEmptySelection").Remove();
            if (allowMultiple == null) root.Elements().Single().Attribute("AllowMultipleSelection").Remove();

            Assert.True(new ReplaceNIListBoxWithListBoxSelectorMutation("1.0.0d0", DateTime.Today).MutateForward(ref root, out _));

            var listBox = root.Elements().Single();
            Assert.Equal("[SMListBoxSelectionMode]" + mode, (string)listBox.Attribute("SelectionMode"));
            // Both flags are gone and SelectionMode is the only attribute left.
            Assert.Equal(new[] { "SelectionMode" }, listBox.Attributes().Select(a => a.Name.LocalName));
        }

        [Fact]
        public void NameControlMutation_DropsTheOldFlagsAndKeepsStoredTypes()
        {
            // Three name controls, one of them in the FPGA namespace, are used to show which of
            // the old flags are turned into a mode.
            var root = XElement.Parse($@"<Root xmlns:c='{C}' xmlns:f='http://www.ni.com/LabVIEW.FPGA'>
                <c:IONameControl AllowMultipleSelection='[bool]False' MultipleSelectionTypesEnabled='[MultipleSelectionModes]List' />
                <f:FpgaNameControl AllowMultipleSelection='[bool]True' MultipleSelectionTypesEnabled='[MultipleSelectionModes]Range' />
                <c:IONameControl MultipleSelectionTypesEnabled='[MultipleSelectionModes]List' /></Root>");

            Assert.True(new NameControlMultipleSelectionMutation(new Version(1, 0)).MutateForward(ref root, out _));

            var controls = root.Elements().ToList();
            // With AllowMultipleSelection false, both old attributes are dropped and no mode is
            // written.
            Assert.Empty(controls[0].Attributes());
            // With the flag true, the stored types become MultipleSelectionMode and nothing else
            // is left on the element.
            Assert.Equal("[MultipleSelectionModes]Range", (string)controls[1].Attribute("MultipleSelectionMode"));
            Assert.Single(controls[1].Attributes());
            // Without an AllowMultipleSelection flag, the control is left untouched.
            Assert.NotNull(controls[2].Attribute("MultipleSelectionTypesEnabled"));
        }

        [Fact]
        public void ScaleLegendMutation_AddsALegendBesideAMergedGraphAndTrimsAnExistingOne()
        {
            XNamespace pf = "http://www.ni.com/PlatformFramework";
            // A chart inside a merge item with Left 5 and Width 10, plus an intensity graph that
            // already has a legend.
            var root = XElement.Parse($@"<Root xmlns='{pf}' xmlns:c='{C}'>
                <MergeItem Source='a'><c:Chart Id='1' Left='[float]5' Width='[float]10' Top='[float]0' Height='[float]80' /></MergeItem>
                <c:IntensityGraph Id='2' /><c:ScaleLegend Graph='[UIModel]2' Width='[float]9' Left='[float]1' /></Root>");

            Assert.True(new AddScaleLegendToGraphMutation(new Version(1, 0), DateTime.Today).MutateForward(ref root, out _));

            var merged = root.Elements(pf + "MergeItem").ToList();
            // The new legend goes into a second merge item with the same Source, not into the
            // chart's own merge item.
            Assert.Equal(2, merged.Count);
            Assert.Equal("a", (string)merged[1].Attribute("Source"));
            var added = merged[1].Element(C + "ScaleLegend");
            // Left is the chart's right edge: 5 + 10 = 15.
            Assert.Equal("[float]15", (string)added.Attribute("Left"));
            Assert.Equal("[float]30", (string)added.Attribute("Top"));
            var existing = root.Elements(C + "ScaleLegend").Single();
            // The existing legend loses its Width but keeps its Left.
            Assert.Null(existing.Attribute("Width"));
            Assert.Equal("[float]1", (string)existing.Attribute("Left"));
            // The mutation only runs forward; going backward throws.
            Assert.Throws<InvalidOperationException>(() => new AddScaleLegendToGraphMutation(new Version(1, 0), DateTime.Today).MutateBackward(ref root, out _));
        }

        [Fact]
        public void ExtrasMutation_FailsOnARepeatedKeyAndSkipsAControlOutsideAFrontPanel()
        {
            var web = "http://www.ni.com/NationalInstruments.LabVIEW.HtmlVI";
            // The key 'a' appears twice in Extras, inside a front panel.
            var repeated = XElement.Parse($@"<Root xmlns:w='{web}' xmlns:c='{C}'><w:HtmlFrontPanel>
                <c:HtmlText Extras=""[string]'a'='1','a'='2'"" /></w:HtmlFrontPanel></Root>");
            var outside = XElement.Parse($@"<Root xmlns:c='{C}'><c:HtmlText Extras=""[string]'a'='1'"" /></Root>");
            var mutation = new MoveExtrasToHtmlBehaviorMutation("1.0.0d0", DateTime.Today);

            // The repeated key makes the mutation throw instead of picking one of the values.
            Assert.Throws<ArgumentException>(() => mutation.MutateForward(ref repeated, out _));
            // A control that is not inside an HtmlFrontPanel is skipped: no change is reported and
            // its Extras attribute stays.
            Assert.False(mutation.MutateForward(ref outside, out _));
            Assert.NotNull(outside.Elements().Single().Attribute("Extras"));
        }

        [Fact]
        public void TypeTagMutation_ReplacesOnlyTheOldTag()
        {
            // Three rings: one with the old tag, one already tagged Text, and one with no Value
            // attribute.
            var root = XElement.Parse($@"<Root xmlns:c='{C}'><c:Ring Value='[string]abc' /><c:Ring Value='[Text]x' /><c:Ring /></Root>");
            // The arguments are the element name, the attribute, the old tag with its brackets,
            // and the new tag name without them.
            var mutation = new ReplaceAttributeValueTypeTagMutation(C + "Ring", "Value", "[string]", "Text", "1.0.0d0", DateTime.Today);

            Assert.True(mutation.MutateForward(ref root, out _));
            // Only the old tag is rewritten, and the value after it is kept; the ring without a
            // Value attribute adds nothing.
            Assert.Equal(new[] { "[Text]abc", "[Text]x" }, root.Elements().Attributes("Value").Select(a => a.Value));
            // Once no old tag is left, a second pass reports no change.
            Assert.False(mutation.MutateForward(ref root, out _));
        }

        [Fact]
        public void PathFilter_BecomesPatterns()
        {
            // A bare extension gets "*." put in front, spaces are trimmed, and the parts are
            // joined with ';'.
            Assert.Equal("*.txt;*.csv", PathSelectorFilterToPatternsMutation.FormatFilterAsPatterns("txt; *.csv"));
            // An empty filter still yields the pattern "*.".
            Assert.Equal("*.", PathSelectorFilterToPatternsMutation.FormatFilterAsPatterns(""));
            Assert.Null(PathSelectorFilterToPatternsMutation.FormatFilterAsPatterns(null));
        }
    }
}
