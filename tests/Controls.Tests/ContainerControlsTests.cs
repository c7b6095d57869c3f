/*
 * Tests container controls and data-grid parts against a composition host made by
 * Program.CreateHost. Most tests build a model by parsing an XML element with that host's
 * ParsedElementFactory, change it, write it back with XmlPersistence.Generate, and parse the
 * output again to prove the round trip. Other tests drive model rules inside committed
 * transactions, look up exported services and type-id resolvers, and check the tree's columns,
 * selection event data and data-source rules against cluster types built by ClusterOf. Several
 * tests that build models directly still call CreateHost first and never use the host it returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.CommonModel;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Example;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using Xunit;

namespace NationalInstruments.Controls.Tests
{
    // The tab control itself and the table cannot be run here: their static initialisers touch WPF
    // (Dock; the table's cell template). The data grid model derives from the table's model
    // (TabularControlModel), so it cannot be run here either. The tree is run here.
    public class ContainerControlsTests
    {
        /// <summary>
        /// C is the namespace of the control elements (TabItem, LayoutPanel, NumericText,
        /// TreeControl); PF is the namespace of the document wrapper (SourceFile, FrontPanel) and
        /// of the old Canvas page.
        /// </summary>
        private const string C = "http://www.ni.com/Controls.LabVIEW.Design";
        private const string PF = "http://www.ni.com/PlatformFramework";

        /// <summary>
        /// Parsing and reparsing in a test pass the same host, so both use that host's shared
        /// factory.
        /// </summary>
        private static ParsedElementFactory Factory(CompositionHost host) => host.GetSharedExportedValue<ParsedElementFactory>();

        [Fact]
        public void TabPage_OldCanvasPageIsMigratedLoadedWithItsControlsEditedAndSaved()
        {
            var host = Program.CreateHost();
            var root = XElement.Parse($@"<SourceFile xmlns='{PF}' xmlns:c='{C}'><FrontPanel>
                <c:TabItem Id='1' Header='[string]Settings'>
                  <Canvas Id='2'><c:NumericText Id='3' Left='[float]10' Top='[float]12' /></Canvas>
                </c:TabItem></FrontPanel></SourceFile>");
            // Migration runs on the whole SourceFile before anything is parsed, and its log goes
            // to a StringWriter that is thrown away; the TabItem is then found in the migrated
            // tree.
            root = Program.Migrate(root, host, new StringWriter());

            var tab = (LVTabItemModel)XmlPersistence.Parse(root.Descendants(XName.Get("TabItem", C)).Single(), Factory(host));
            // After migration the old Canvas page must be a LayoutPanelModel under the tab, and
            // the numeric inside it must keep its Left of 10.
            var page = Assert.IsType<LayoutPanelModel>(tab.LayoutSystemRoot);
            var numeric = Assert.IsType<NumericTextBoxModel>(page.Children.Single());
            Assert.Equal(10f, numeric.Left);

            tab.Header = "Levels";
            var saved = XmlPersistence.Generate(tab);

            // The saved tab must keep its element name and write the new header with its
            // "[string]" type prefix, and its only child must be a LayoutPanel that still holds
            // the numeric with Id 3.
            Assert.Equal(XName.Get("TabItem", C), saved.Name);
            Assert.Equal("[string]Levels", (string)saved.Attribute("Header"));
            var savedPage = saved.Elements().Single();
            Assert.Equal(XName.Get("LayoutPanel", C), savedPage.Name);
            Assert.Equal("3", (string)savedPage.Elements().Single().Attribute("Id"));
            // Reparsing the saved element shows that the new header and the page's content survive
            // a round trip.
            var reloaded = (LVTabItemModel)XmlPersistence.Parse(saved, Factory(host));
            Assert.Equal("Levels", reloaded.Header);
            Assert.IsType<NumericTextBoxModel>(reloaded.LayoutSystemRoot.Children.Single());
        }

        [Fact]
        public void MinimumSizeRule_GrowsTheClusterToHoldItsChild_AndCancelsAShrinkBelowIt()
        {
            Program.CreateHost();
            // Before the rule runs, the cluster is 50 by 50 at (100,100) and the child sits at
            // (10,10) with height 20.
            var cluster = new ClusterModel { Left = 100, Top = 100, Width = 50, Height = 50 };
            var child = NumericTextBoxModel.Create(ElementCreateInfo.ForNew);
            child.Left = 10;
            child.Top = 10;
            child.Height = 20;
            cluster.AddChild(child);

            // Only the committed widening of the child to 80 makes the cluster grow.
            using (var transaction = child.TransactionManager.BeginTransaction("Widen the control"))
            {
                child.Width = 80;
                transaction.Commit();
            }

            // The child's right edge (10 + 80) plus the cluster's padding of 8.
            Assert.Equal(new Core.SMRect(100, 100, 98, 50), cluster.Bounds);

            using (var transaction = cluster.TransactionManager.BeginTransaction("Shrink the cluster"))
            {
                // The UserResizeTransactionTag marks the change as a user resize. Shrinking to
                // width 60 would cut off the child, so the rule cancels the commit and sets
                // CancelReason, which is read before the transaction is disposed.
                transaction.AddTag(new UserResizeTransactionTag());
                cluster.Width = 60;
                transaction.Commit();
                Assert.NotNull(transaction.CancelReason);
            }

            // A cancelled shrink leaves the cluster at 98 and does not move the child to make
            // room.
            Assert.Equal(98f, cluster.Width);
            Assert.Equal(10f, child.Left);
        }

        [Fact]
        public void TabItemMinimumSize_FollowsThePageOfTheTab()
        {
            var host = Program.CreateHost();
            // This tab has two LayoutPanel pages, while the bare tab is created new and has no
            // page.
            var tab = (LVTabItemModel)XmlPersistence.Parse(
                XElement.Parse($"<c:TabItem xmlns:c='{C}'><c:LayoutPanel /><c:LayoutPanel /></c:TabItem>"), Factory(host));
            var bare = LVTabItemModel.Create(ElementCreateInfo.ForNew);

            // Single() requires exactly one minimum-size behaviour. It must follow the tab's first
            // page, and for a tab with no page its ContainerModel is null.
            var behavior = tab.QueryService<IControlContainerMinimumSizeBehavior>().Single();

            Assert.IsType<TabItemMinimumSizeBehavior>(behavior);
            Assert.Same(tab.Children.First(), behavior.ContainerModel);
            Assert.Null(bare.QueryService<IControlContainerMinimumSizeBehavior>().Single().ContainerModel);
        }

        [Theory]
        [InlineData("TabControlProxy_Tab", "NationalInstruments.Controls.Runtime.TabItemProxy")]
        [InlineData("TreeControlProxy_Selection", "String[]")]
        [InlineData("TableBaseProxy_Headers", "String[]")]
        [InlineData("ArrayViewerBaseProxy_IndexValues", "Int32[]")]
        public void ProxyTypeIds_AreResolvedByTheResolverExportedForThem(string typeId, string expectedType)
        {
            var host = Program.CreateHost();
            // The resolver is the first export whose DiagramTypeId metadata lists this id.
            // Contains is used instead of Equal so the resolved type's text may hold more than the
            // expected name, such as a leading namespace.
            var resolver = host.Container.GetExports<IDiagramTypeIdResolver, IDictionary<string, object>>()
                .First(export => ((IEnumerable<string>)export.Metadata["DiagramTypeId"]).Contains(typeId)).Value;

            Assert.Contains(expectedType, resolver.ResolveType(typeId).ToString());
        }

        [Theory]
        [InlineData(LVDataGridColumnAggregateType.Average, "Avg", "avg")]
        [InlineData(LVDataGridColumnAggregateType.SampleStandardDeviation, "StDev", "stdev")]
        [InlineData(LVDataGridColumnAggregateType.PopulationVariance, "VarP", "varp")]
        public void ColumnAggregate_LabelAndHtmlNameFollowTheType(LVDataGridColumnAggregateType type, string label, string htmlName)
        {
            Assert.Equal(label, type.GetDefaultLabel());
            Assert.Equal(htmlName, type.GetHtmlName());
        }

        [Fact]
        public void ColumnAggregate_NoneHasNoLabelAndNoHtmlName()
        {
            // None has an empty label, GetHtmlName rejects it with NotSupportedException, and it
            // is left out of AllAggregateTypes.
            Assert.Equal(string.Empty, LVDataGridColumnAggregateType.None.GetDefaultLabel());
            Assert.Throws<NotSupportedException>(() => LVDataGridColumnAggregateType.None.GetHtmlName());
            Assert.DoesNotContain(LVDataGridColumnAggregateType.None, LVDataGridColumnAggregateTypes.AllAggregateTypes);
        }

        [Fact]
        public void ColumnAggregate_NewAggregateTakesTheFirstUnusedType_OrNoneWhenAllAreUsed()
        {
            var aggregates = LVDataGridColumnAggregatesModel.Create(ElementCreateInfo.ForNew);
            foreach (var used in new[] { LVDataGridColumnAggregateType.Average, LVDataGridColumnAggregateType.Minimum })
            {
                var aggregate = LVDataGridColumnAggregateModel.Create(ElementCreateInfo.ForNew);
                aggregate.AggregateType = used;
                aggregates.AddAggregate(aggregate);
            }

            var next = LVDataGridColumnAggregateModel.Create(ElementCreateInfo.ForNew);
            // With Average and Minimum taken, the first unused type is Count, and the label
            // follows that type's default label.
            next.InitializeToFirstUnusedAggregateType(aggregates);
            Assert.Equal(LVDataGridColumnAggregateType.Count, next.AggregateType);
            Assert.Equal("Count", next.Label);

            // The unused types are worked out from what the collection holds, so Count is added
            // here too, since next was never added. After this loop every type is used, and a new
            // aggregate falls back to None with an empty label.
            foreach (var type in LVDataGridColumnAggregateTypes.AllAggregateTypes.Except(aggregates.Aggregates.Select(a => a.AggregateType)))
            {
                var aggregate = LVDataGridColumnAggregateModel.Create(ElementCreateInfo.ForNew);
                aggregate.AggregateType = type;
                aggregates.AddAggregate(aggregate);
            }
            var last = LVDataGridColumnAggregateModel.Create(ElementCreateInfo.ForNew);
            last.InitializeToFirstUnusedAggregateType(aggregates);
            Assert.Equal(LVDataGridColumnAggregateType.None, last.AggregateType);
            Assert.Equal(string.Empty, last.Label);
        }

        [Fact]
        public void Tree_LoadedWithItsColumns_TakesAColumnThroughItsDataSourceType_AndSavesThem()
        {
            var host = Program.CreateHost();
            // The tree starts with the two columns saved in its XML and with AllowSelection on.
            var tree = (TreeControlModel)XmlPersistence.Parse(XElement.Parse($@"<c:TreeControl xmlns:c='{C}' Id='350' AllowSelection='[bool]True'>
                <c:TabularControlColumn Id='351' /><c:TabularControlColumn Id='352' /></c:TreeControl>"), Factory(host));
            Assert.Equal(2, tree.Columns.Count);

            tree.DataSourceType = ClusterOf("Path", "Data").MakeArray();
            // Setting the data source to an array of a two-field cluster and then asking for three
            // columns gives the two field names in order, followed by a third name that differs
            // from both.
            tree.SetColumnCount(3);

            Assert.Equal(3, tree.Columns.Count);
            var names = tree.GetTreeElementFieldNames().ToList();
            Assert.Equal(new[] { "Path", "Data" }, names.Take(2));
            Assert.Equal(3, names.Distinct().Count());
            // The save must write all three columns, and the reload must keep the three columns
            // and AllowSelection.
            var saved = XmlPersistence.Generate(tree);
            Assert.Equal(3, saved.Elements(XName.Get("TabularControlColumn", C)).Count());
            var reloaded = (TreeControlModel)XmlPersistence.Parse(saved, Factory(host));
            Assert.Equal(3, reloaded.Columns.Count);
            Assert.True(reloaded.AllowSelection);
        }

        [Fact]
        public void Tree_Loaded_OffersItsDiagramEventsWithTheirEventData()
        {
            var tree = (TreeControlModel)XmlPersistence.Parse(XElement.Parse($"<c:TreeControl xmlns:c='{C}' Id='350' />"), Factory(Program.CreateHost()));

            // DescribeDiagramEvents joins the events with "; " and puts each event's data field
            // names in parentheses; the value-changed event has no data fields in this text.
            Assert.Equal("ValueChangedDiagramEvent; TreeItemClosedDiagramEvent_TreeItemClosedEventName (Location, Data); " +
                "TreeItemOpenedDiagramEvent_TreeItemOpenedEventName (Location, Data); " +
                "TreeSelectionChangedDiagramEvent_TreeSelectionChangedEventName (OldSelection, NewSelection, SelectedData)",
                Program.DescribeDiagramEvents(tree));
        }

        [Fact]
        public void Tree_ShrinkingTheColumnCount_KeepsTheFirstFieldsAndDropsTheLastColumns()
        {
            Program.CreateHost();
            var tree = TreeControlModel.Create(ElementCreateInfo.ForNew);
            // A new tree takes one column per cluster field, so three fields give three columns.
            tree.DataSourceType = ClusterOf("Path", "Size", "Owner").MakeArray();
            Assert.Equal(3, tree.Columns.Count);

            // Shrinking to one column keeps only the first field, Path.
            tree.SetColumnCount(1);

            Assert.Equal(new[] { "Path" }, tree.GetTreeElementFieldNames());
            Assert.Single(tree.Columns);
        }

        [Theory]
        [InlineData(SMTreeSelectionMode.One, false)]
        [InlineData(SMTreeSelectionMode.ZeroOrOne, false)]
        [InlineData(SMTreeSelectionMode.ZeroOrMore, true)]
        [InlineData(SMTreeSelectionMode.OneOrMore, true)]
        public void TreeSelectionEvent_DataIsOldAndNewSelectionAndSelectedData_ScalarOrArrayByMode(SMTreeSelectionMode mode, bool multiple)
        {
            Program.CreateHost();
            var tree = TreeControlModel.Create(ElementCreateInfo.ForNew);
            tree.SelectionMode = mode;
            var rowType = ClusterOf("Path", "Data");
            var selectionEvent = new TreeSelectionChangedDiagramEvent(tree);

            // The event data type is built from the binding of an array of row clusters. In
            // ZeroOrMore and OneOrMore modes, OldSelection and NewSelection become string arrays
            // and SelectedData becomes the row array; in One and ZeroOrOne modes they are strings
            // and SelectedData is one row cluster.
            var data = selectionEvent.GetEventDataFactory(null).CreateEventDataType(new PropertyBindingBehavior(rowType.MakeArray()));

            var selectionType = multiple ? NITypes.StringArray1D : NITypes.String;
            Assert.Equal(new[] { "OldSelection", "NewSelection", "SelectedData" }, data.Fields.Select(field => field.Name));
            Assert.Equal(new[] { selectionType, selectionType, multiple ? rowType.MakeArray() : rowType },
                data.Fields.Select(field => field.GetDataType()));
            // Of the three fields, only the two selections are shown on the event data node by
            // default.
            Assert.Equal(new[] { "OldSelection", "NewSelection" }, selectionEvent.DefaultEventDataNodeProperties);
        }

        [Theory]
        [InlineData(false, PropertyTypeCompatibility.Compatible)]
        [InlineData(true, PropertyTypeCompatibility.Incompatible)]
        public void TreeModerator_DataSourceTakesOnlyA1DArrayOfClusters(bool twoDimensions, PropertyTypeCompatibility expected)
        {
            Program.CreateHost();
            var tree = TreeControlModel.Create(ElementCreateInfo.ForNew);
            var array = ClusterOf("Path", "Data").MakeArray();
            var type = twoDimensions ? array.MakeArray() : array;

            // Binding the DataSource property to a 1D array of clusters is Compatible; wrapping
            // that array in another array makes it Incompatible.
            var result = tree.CreateModerator().IsCompatibleBehavior("DataSource", new PropertyBindingBehavior(type));

            Assert.Equal(expected, result.Compatibility);
        }

        [Fact]
        public void Table_IsRegisteredUnderTheControlsNamespace()
        {
            // The table's model cannot be created here (its base touches WPF), but its factory must
            // be found under the name the sample and saved documents use.
            Assert.Equal(typeof(TableModel), Factory(Program.CreateHost()).GetElementType(XName.Get("Table", C)));
        }

        /// <summary>
        /// Each field is a String named in the given order, so a tree bound to an array of this
        /// cluster names its columns in that order.
        /// </summary>
        private static NIType ClusterOf(params string[] fieldNames)
        {
            var builder = NITypes.Factory.DefineCluster();
            foreach (var name in fieldNames)
            {
                builder.DefineField(NITypes.String, name);
            }
            return builder.CreateType();
        }

        [Fact]
        public void DataGridColumn_LoadedWithItsEditor_IsSavedWithIt()
        {
            var host = Program.CreateHost();
            // The ColumnElement attribute refers by Id to the nested NumericText ("[UIModel]334"),
            // and parsing resolves that reference to the child element.
            var xml = XElement.Parse($@"<c:LVDataGridColumn xmlns:c='{C}' Id='331' Header='[string]Name' Index='[int]1' IsReadOnly='[bool]True' ColumnElement='[UIModel]334'>
                <c:NumericText Id='334' /></c:LVDataGridColumn>");

            var column = (LVDataGridColumnModel)XmlPersistence.Parse(xml, Factory(host));
            Assert.Equal(("Name", 1, true), (column.Header, column.Index, column.IsReadOnly));
            Assert.Equal("334", Assert.IsType<NumericTextBoxModel>(column.ColumnElement).Identifier.IdToString());

            var saved = XmlPersistence.Generate(column);
            // Saving writes the editor back as the same Id reference, and reloading resolves it to
            // a numeric again.
            Assert.Equal("[UIModel]334", (string)saved.Attribute("ColumnElement"));
            var reloaded = (LVDataGridColumnModel)XmlPersistence.Parse(saved, Factory(host));
            Assert.Equal(("Name", 1, true), (reloaded.Header, reloaded.Index, reloaded.IsReadOnly));
            Assert.IsType<NumericTextBoxModel>(reloaded.ColumnElement);
        }

        [Fact]
        public void DataGridRule_PushesAColumnsContentFontToItsEditor_AndNothingForOtherChanges()
        {
            Program.CreateHost();
            var column = LVDataGridColumnModel.Create(ElementCreateInfo.ForNew);
            // Any visual model can edit a column's cells; the numeric text box cannot be set here, as
            // it refuses the Disabled/NotDisabled direction the column gives its editor.
            var editor = new ClusterModel();
            column.ColumnElement = editor;

            // A change to the header alone must not touch the editor, so its Font stays null.
            using (var transaction = column.TransactionManager.BeginTransaction("Column header"))
            {
                column.Header = "Other";
                transaction.Commit();
            }
            Assert.Null(editor.Font);

            using (var transaction = column.TransactionManager.BeginTransaction("Column font"))
            {
                column.ContentFont = new Core.SMFont("Arial", 20, Core.SMFontStyles.Bold);
                transaction.Commit();
            }
            // The font pushed to the editor is compared by value (family, size and style), not by
            // reference.
            Assert.Equal(new Core.SMFont("Arial", 20, Core.SMFontStyles.Bold), editor.Font);
        }
    }
}
