/*
 * Checks that a cursor's watched-plot entry adds and removes its plot in the cursor's
 * AllowablePlots, both directly and inside a committed transaction. CursorWithPlots places two
 * plots and a cursor in one TestGraph. Edit runs each change either plainly or within a
 * transaction from the cursor's TransactionManager.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.SourceModel;
using Xunit;

namespace NationalInstruments.Controls.Tests
{
    public class GraphDialogTests
    {
        /// <summary>
        /// The graph models need WPF at run time, so the cursor's plots sit in this graph; the
        /// cursor editor's entry edits the cursor alone.
        /// </summary>
        private sealed class TestGraph : UIModel, ICartesianGraphModel
        {
            public override XName XmlElementName => FrontPanelNamespaceSchema.ParsableNamespaceName + "TestGraph";

            /// <summary>
            /// A new OwnerComponentSubsetCollection over this graph is made on each read.
            /// </summary>
            public IList<PlotBaseModel> Plots => new OwnerComponentSubsetCollection<PlotBaseModel>(this);

            public IList<CartesianAxisModel> Axes => new OwnerComponentSubsetCollection<CartesianAxisModel>(this);

            /// <summary>
            /// Throws on any call, so a test path that asks for a unique name fails here.
            /// </summary>
            public void AssignAxisUniqueName(CartesianAxisModel axis) => throw new NotSupportedException();

            public void AssignCursorUniqueName(CursorModel cursor) => throw new NotSupportedException();
        }

        /// <summary>
        /// The plots and the cursor are added as children of the same graph.
        /// </summary>
        private static (CursorModel Cursor, PlotBaseModel[] Plots) CursorWithPlots()
        {
            var graph = new TestGraph();
            var plots = new PlotBaseModel[] { CartesianPlotModel.Create(ElementCreateInfo.ForNew), CartesianPlotModel.Create(ElementCreateInfo.ForNew) };
            foreach (var plot in plots)
            {
                graph.AddChild(plot);
            }
            var cursor = CursorModel.Create(ElementCreateInfo.ForNew);
            graph.AddChild(cursor);
            return (cursor, plots);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void WatchedPlotsEntry_WatchingAndUnwatchingEditsTheCursorsAllowablePlots(bool insideTransaction)
        {
            var (cursor, plots) = CursorWithPlots();
            cursor.AllowablePlots = new[] { plots[0] };
            // The entry is for the second plot, which is not yet in AllowablePlots.
            var entry = new WatchablePlotModelEntry(cursor, null, plots[1], false);

            Edit(cursor, insideTransaction, () => entry.IsWatched = true);
            Assert.True(entry.IsWatched);
            // Watching appends the second plot after the first, keeping that order.
            Assert.Equal(plots, cursor.AllowablePlots);

            Edit(cursor, insideTransaction, () => entry.IsWatched = false);
            Assert.False(entry.IsWatched);
            // Unwatching removes only that plot.
            Assert.Equal(new[] { plots[0] }, cursor.AllowablePlots);
        }

        private static void Edit(CursorModel cursor, bool insideTransaction, Action edit)
        {
            if (!insideTransaction)
            {
                edit();
                return;
            }
            // The change is committed before the transaction is disposed.
            using (var transaction = cursor.TransactionManager.BeginTransaction("Watch plots"))
            {
                edit();
                transaction.Commit();
            }
        }
    }
}
