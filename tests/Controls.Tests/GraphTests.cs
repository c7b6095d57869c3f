/*
 * Checks how graph parts load, save and behave. It covers migrating and loading the sample panel,
 * saving and reloading axes, cursors and other parts, cursor snapping and graph ownership, axis
 * range types, renderer counts, the digital viewer's data-type check and a tab-index migration.
 * Parse reads XML through one ParsedElementFactory taken from a host that is built once and shared
 * by every test in the class. RoundTrip saves an element with XmlPersistence.Generate and parses
 * the result back. GraphWithCursor builds a TestGraph whose children are two plots, two axes and a
 * cursor, so cursors have plots and axes of their own graph to refer to.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Controls.Example;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.CommonModel;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using Xunit;

namespace NationalInstruments.Controls.Tests
{
    public class GraphTests
    {
        private static readonly XNamespace C = FrontPanelNamespaceSchema.ParsableNamespaceName;

        /// <summary>
        /// Static, so the host is created once and all tests here parse through the same factory.
        /// </summary>
        private static readonly ParsedElementFactory Factory = Program.CreateHost().GetSharedExportedValue<ParsedElementFactory>();

        private static Element Parse(XElement xml) => XmlPersistence.Parse(xml, Factory);

        /// <summary>
        /// Saves the element to XML and parses it back; the cast assumes parsing returns the same
        /// type.
        /// </summary>
        private static T RoundTrip<T>(T element) where T : Element => (T)Parse(XmlPersistence.Generate(element));

        /// <summary>
        /// A graph stand-in of the tests: the graph models themselves need WPF at run time (their
        /// static initialiser reads a WPF property default), so cursors are placed in this one.
        /// </summary>
        private sealed class TestGraph : UIModel, ICartesianGraphModel
        {
            public override XName XmlElementName => C + "TestGraph";

            /// <summary>
            /// A new collection over this graph's plot children is made on each read; the axes
            /// below work the same way.
            /// </summary>
            public IList<PlotBaseModel> Plots => new OwnerComponentSubsetCollection<PlotBaseModel>(this);

            public IList<CartesianAxisModel> Axes => new OwnerComponentSubsetCollection<CartesianAxisModel>(this);

            /// <summary>
            /// Throws on any call, so a test that leads to naming an axis or cursor fails here.
            /// </summary>
            public void AssignAxisUniqueName(CartesianAxisModel axis) => throw new NotSupportedException();

            public void AssignCursorUniqueName(CursorModel cursor) => throw new NotSupportedException();
        }

        private static (TestGraph Graph, CursorModel Cursor, PlotBaseModel[] Plots) GraphWithCursor()
        {
            var graph = new TestGraph();
            var plots = new PlotBaseModel[] { CartesianPlotModel.Create(ElementCreateInfo.ForNew), CartesianPlotModel.Create(ElementCreateInfo.ForNew) };
            foreach (var plot in plots)
            {
                graph.AddChild(plot);
            }
            // Two axes, so a cursor can be pointed at the second one and tests can check that the
            // same position is kept.
            graph.AddChild(CartesianAxisModel.Create(ElementCreateInfo.ForNew));
            graph.AddChild(CartesianAxisModel.Create(ElementCreateInfo.ForNew));
            var cursor = CursorModel.Create(ElementCreateInfo.ForNew);
            graph.AddChild(cursor);
            return (graph, cursor, plots);
        }

        [Fact]
        public void Sample_GraphPartsLoadAndSaveWithTheirChildren_GraphsNeedWpf()
        {
            // Migrates the sample panel before loading it; the migration log goes to a
            // StringWriter that is not read.
            var root = Program.Migrate(XDocument.Load("panel.xml").Root, Program.CreateHost(), new StringWriter());
            var loaded = Program.Load(root, Program.CreateHost());

            var graph = loaded.Single(l => (string)l.Xml.Attribute("Id") == "200");
            // Graph 200 loads without a model, and its entry names WindowsBase as the assembly it
            // is missing.
            Assert.Null(graph.Model);
            Assert.Equal("WindowsBase", graph.MissingAssembly);
            var legend = (PlotLegendModel)loaded.Single(l => (string)l.Xml.Attribute("Id") == "207").Model;
            // The legend still saves its reference to graph 200 even though that graph did not
            // load.
            Assert.Equal("[UIModel]200", (string)XmlPersistence.Generate(legend).Attribute("Graph"));
            Assert.IsType<DigitalWaveformViewerModel>(loaded.Single(l => (string)l.Xml.Attribute("Id") == "250").Model);
        }

        [Fact]
        public void Axis_LoadsAndSavesWithItsDivisionsAndRange()
        {
            // The range is given as text with its generic type name in brackets.
            var xml = new XElement(C + "Axis", new XAttribute("Id", "201"), new XAttribute("Label", "[string]Time"),
                new XAttribute("Orientation", "[SMOrientation]Horizontal"), new XAttribute("Range", "[Range`1]0, 100"));

            var axis = (CartesianAxisModel)Parse(xml);
            var saved = XmlPersistence.Generate(axis);
            var again = (CartesianAxisModel)Parse(saved);

            Assert.Equal(new Range<double>(0, 100), again.Range);
            Assert.Equal("Time", again.Label);
            Assert.Equal(SMOrientation.Horizontal, again.Orientation);
            // Saving writes exactly one divisions child even though the source XML had none.
            Assert.Single(saved.Elements(C + "RangeLabeledDivisions"));
            // After reloading, MajorDivisions is that same child object.
            Assert.Same(again.Children.OfType<RangeLabeledDivisionsModel>().Single(), again.MajorDivisions);
        }

        [Theory]
        [InlineData("GridLines")]
        [InlineData("PlotRenderer")]
        [InlineData("DigitalPlotRenderer")]
        [InlineData("DigitalPlot")]
        [InlineData("RangeLabeledDivisions")]
        public void GraphPart_KeepsAnInheritedPropertyWhenSavedAndLoaded(string element)
        {
            // Visible is inherited from VisualModel. Each listed part must keep False through a
            // save and reload.
            var part = (VisualModel)Parse(new XElement(C + element, new XAttribute("Id", "202"), new XAttribute("Visible", "[bool]False")));

            Assert.False(((VisualModel)RoundTrip(part)).Visible);
        }

        [Fact]
        public void ScaleLegend_WithNoGraphYet_TakesItsMinimumHeightFromAFontChange()
        {
            var legend = ScaleLegendModel.Create(ElementCreateInfo.ForNew);

            // With no graph yet, this call is expected to set MinHeight to the legend's
            // MinimumMinimumSize height.
            legend.UpdateLegendHeightFromFontChange(60, 20);

            Assert.Equal(legend.MinimumMinimumSize.Height, legend.MinHeight);
        }

        [Fact]
        public void Cursor_EditThroughTheModel_IsKeptWhenSavedAndLoaded()
        {
            var (graph, cursor, plots) = GraphWithCursor();
            cursor.SnapToData = true;
            cursor.SnapToWatchedPlotsOnly = true;
            cursor.AllowablePlots = new[] { plots[1] };
            // Points the cursor at the second axis, so the reload has to keep the position rather
            // than the first axis.
            cursor.VerticalScale = graph.Axes[1];

            var saved = XmlPersistence.Generate(cursor);
            // The saved cursor is parsed on its own and only then added to a new graph built with
            // the same child order.
            var again = (CursorModel)Parse(saved);
            var graph2 = new TestGraph();
            graph2.AddChild(CartesianPlotModel.Create(ElementCreateInfo.ForNew));
            var secondPlot = CartesianPlotModel.Create(ElementCreateInfo.ForNew);
            graph2.AddChild(secondPlot);
            graph2.AddChild(CartesianAxisModel.Create(ElementCreateInfo.ForNew));
            var secondAxis = CartesianAxisModel.Create(ElementCreateInfo.ForNew);
            graph2.AddChild(secondAxis);
            graph2.AddChild(again);

            // The references resolve to the plot and the axis at the same positions in the new
            // graph.
            Assert.Equal(new PlotBaseModel[] { secondPlot }, again.AllowablePlots);
            Assert.Same(secondAxis, again.VerticalScale);
            // The horizontal scale was never set and stays null.
            Assert.Null(again.HorizontalScale);
            Assert.True(again.SnapToData && again.SnapToWatchedPlotsOnly);
        }

        /// <summary>
        /// Each row gives SnapToData, SnapToWatchedPlotsOnly and the indices of the plots expected
        /// in SnapPlots, with plot 1 the only allowed plot. Trace: snapping off gives no plots,
        /// snapping on gives plots 0 and 1, and watched-only narrows that to plot 1.
        /// </summary>
        [Theory]
        [InlineData(false, false, new int[0])]
        [InlineData(false, true, new int[0])]
        [InlineData(true, false, new[] { 0, 1 })]
        [InlineData(true, true, new[] { 1 })]
        public void Cursor_SnapsToNoPlotAnyPlotOrTheWatchedPlots(bool snapToData, bool watchedOnly, int[] expected)
        {
            var (_, cursor, plots) = GraphWithCursor();
            cursor.AllowablePlots = new[] { plots[1] };
            cursor.SnapToData = snapToData;
            cursor.SnapToWatchedPlotsOnly = watchedOnly;

            // Maps the indices to plots and compares them in order.
            Assert.Equal(expected.Select(i => plots[i]), cursor.SnapPlots);
        }

        [Fact]
        public void Cursor_WatchesOnlyPlotsAndAxesOfItsOwnGraph()
        {
            var (_, cursor, _) = GraphWithCursor();
            var (otherGraph, _, otherPlots) = GraphWithCursor();

            // A plot of another graph is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => cursor.AllowablePlots = new[] { otherPlots[0] });
            // An axis of another graph is refused the same way.
            Assert.Throws<ArgumentException>(() => cursor.HorizontalScale = otherGraph.Axes[0]);
            // The refused assignment leaves AllowablePlots empty.
            Assert.Empty(cursor.AllowablePlots);
        }

        /// <summary>
        /// Each row gives a value type by name and the Range type the axis must report for it.
        /// </summary>
        [Theory]
        [InlineData("Int32", typeof(Range<int>))]
        [InlineData("Double", typeof(Range<double>))]
        [InlineData("UInt8", typeof(Range<byte>))]
        public void Axis_RangeTypeFollowsTheValueType_AlsoAfterSaving(string valueType, Type rangeType)
        {
            var axis = CartesianAxisModel.Create(ElementCreateInfo.ForNew);
            axis.ValueType = NIType.Parse(valueType);

            // The range type has to follow the value type after a save and reload as well.
            var again = RoundTrip(axis);

            Assert.Equal(NIType.Parse(valueType), again.ValueType);
            Assert.Equal(rangeType, again.GetPropertyType(CartesianAxisModel.RangeSymbol));
        }

        [Fact]
        public void Axis_RangeOfANonNumericValueTypeIsRejected()
        {
            var axis = CartesianAxisModel.Create(ElementCreateInfo.ForNew);
            axis.ValueType = NITypes.String;

            // A string value type has no range type, so asking for one throws.
            Assert.Throws<ArgumentException>(() => axis.GetPropertyType(CartesianAxisModel.RangeSymbol));
        }

        /// <summary>
        /// Each row turns the point, line, area and bar brushes on or off and gives the expected
        /// count. For example, point and line only give 2.
        /// </summary>
        [Theory]
        [InlineData(false, false, false, false, 0)]
        [InlineData(true, true, false, false, 2)]
        [InlineData(true, true, true, true, 4)]
        public void PlotRenderer_CountsTheRenderersItDraws(bool point, bool line, bool area, bool bar, int expected)
        {
            var renderer = PlotRendererModel.Create(ElementCreateInfo.ForNew);
            // One solid brush is shared by every renderer that is on; null turns a renderer off.
            var brush = new SMSolidColorBrush(255, 0, 0, 0);
            renderer.PointFill = point ? brush : null;
            renderer.LineStroke = line ? brush : null;
            renderer.AreaFill = area ? brush : null;
            renderer.BarFill = bar ? brush : null;

            Assert.Equal(expected, renderer.GetRendererCount());
        }

        [Fact]
        public void DigitalWaveformViewer_DataTypeChangeThroughItsModerator_TakesDigitalWaveformsOnly()
        {
            var viewer = (DigitalWaveformViewerModel)Parse(new XElement(C + "DigitalWaveform", new XAttribute("Id", "250")));
            // The data type is checked through the viewer's moderator.
            var moderator = viewer.CreateModerator();

            Assert.Equal(PropertyTypeCompatibility.Compatible,
                moderator.IsCompatibleBehavior(DigitalViewerModelBase.DigitalDataName, new PropertyBindingBehavior(NITypes.DigitalWaveform, true)).Compatibility);
            // A 1-D double array is rejected as the wrong wired type, while a digital waveform is
            // accepted.
            Assert.Equal(PropertyTypeCompatibility.WrongWiringValueType,
                moderator.IsCompatibleBehavior(DigitalViewerModelBase.DigitalDataName, new PropertyBindingBehavior(NITypes.DoubleArray1D, true)).Compatibility);
        }

        [Fact]
        public void RemoveTabIndexMutation_RemovesTabIndexFromGraphPartsAndDrawingsOnly()
        {
            XNamespace platform = "http://www.ni.com/PlatformFramework";
            // A source file holding two legends, a numeric from the controls namespace and a Label
            // and Canvas from the platform namespace, each with a TabIndex.
            var root = XElement.Parse(
                "<SourceFile xmlns='" + platform + "' xmlns:c='" + C + "'><c:PlotLegend Id='1' TabIndex='[int]4' /><c:CursorLegend Id='2' TabIndex='[int]5' />" +
                "<c:NumericText Id='3' TabIndex='[int]6' /><Label Id='5' TabIndex='[int]3' /><Canvas Id='7' TabIndex='[int]2' /></SourceFile>");
            var log = new StringWriter();

            root = Program.Migrate(root, Program.CreateHost(), log);

            // The migration log records that RemoveTabIndexPropertyMutation changed the file.
            Assert.Contains("RemoveTabIndexPropertyMutation 6.2.0.0 2018-09-01: changed", log.ToString());
            Assert.Null(root.Element(C + "PlotLegend").Attribute("TabIndex"));
            Assert.Null(root.Element(C + "CursorLegend").Attribute("TabIndex"));
            // The numeric keeps its TabIndex, while every other element here loses it.
            Assert.Equal("[int]6", (string)root.Element(C + "NumericText").Attribute("TabIndex"));
            Assert.Null(root.Element(platform + "Label").Attribute("TabIndex"));
            Assert.Null(root.Element(platform + "Canvas").Attribute("TabIndex"));
        }
    }
}
