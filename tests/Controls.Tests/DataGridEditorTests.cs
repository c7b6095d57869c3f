using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.Example;
using NationalInstruments.Controls.Primitives.Validation;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using Xunit;

namespace NationalInstruments.Controls.Tests
{
    /// <summary>
    /// The control view model every panel control gets next to its own: which controls may be
    /// replaced by an array of them, and the palette keywords their place gives. (The data grid,
    /// column widths and picture editors, and the models a control may not be clustered as, need
    /// WPF to run.)
    /// </summary>
    public class DataGridEditorTests
    {
        private sealed class PrimaryViewModel : PanelControlViewModel
        {
            public PrimaryViewModel(Element model)
                : base(model)
            {
            }
        }

        private sealed class Cluster : Element, IClusterModel
        {
        }

        private sealed class Array : Element, IArrayModel
        {
        }

        private sealed class Group : Element
        {
        }

        private static readonly Dictionary<string, Func<UIModel>> _controls = new Dictionary<string, Func<UIModel>>
        {
            ["numeric text box"] = () => NumericTextBoxModel.Create(ElementCreateInfo.ForNew),
            ["odometer"] = () => OdometerModel.Create(ElementCreateInfo.ForNew),
            ["picture display"] = () => PictureDisplayModel.Create(ElementCreateInfo.ForNew),
        };

        private static ControlViewModel ControlViewModelOf(Element model) => new ControlViewModel(new PrimaryViewModel(model));

        [Theory]
        [InlineData("numeric text box", true)]
        [InlineData("odometer", false)] // a numeric, but a locked double one
        [InlineData("picture display", true)]
        public void ControlViewModel_SaysWhetherTheControlMayBecomeAnArray(string control, bool arrayable)
        {
            Program.CreateHost();

            Assert.Equal(arrayable, ControlViewModelOf(_controls[control]()).IsArrayable);
        }

        [Theory]
        [InlineData("", "")]
        [InlineData("cluster", "ReplaceInCluster ReplaceInClusterHierarchy")]
        [InlineData("group cluster", "ReplaceInClusterHierarchy")] // a cluster further up
        [InlineData("array", "ReplaceInArray ReplaceInArrayHierarchy")]
        [InlineData("array cluster", "ReplaceInClusterHierarchy ReplaceInArray ReplaceInArrayHierarchy")]
        public void ControlViewModel_KeywordsFollowTheClustersAndArraysTheControlSitsIn(string owners, string keywords)
        {
            Program.CreateHost();
            Element model = NumericTextBoxModel.Create(ElementCreateInfo.ForNew);
            var viewModel = ControlViewModelOf(model);
            foreach (var owner in owners.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                Element container = owner == "cluster" ? new Cluster() : owner == "array" ? new Array() : new Group();
                container.AddChild(model);
                model = container;
            }

            Assert.Equal(keywords, string.Join(" ", viewModel.Keywords));
        }
    }

    /// <summary>
    /// The data grid column commands as they act on the selected columns (the selection the grid's
    /// commands are rebound to): whether the columns are read-only and whether their status
    /// indicators show text; and the display formats a numeric column offers. (The grid itself,
    /// the column's view, its header, type and data type pickers need WPF to run.)
    /// </summary>
    public class DataGridColumnEditorTests
    {
        private static LVDataGridColumnModel Column(bool isReadOnly = false)
        {
            var column = LVDataGridColumnModel.Create(ElementCreateInfo.ForNew);
            column.IsReadOnly = isReadOnly;
            return column;
        }

        /// <summary>
        /// The column with <paramref name="cellControl"/> as its cell control, held as the column's
        /// ColumnElement expression. (The ColumnElement setter also makes the control read-only or
        /// not through directionality names the stand-in keeps apart, so it can't run here.)
        /// </summary>
        private static LVDataGridColumnModel WithCellControl(LVDataGridColumnModel column, VisualModel cellControl)
        {
            column.SetPropertyExpression(LVDataGridColumnModel.ColumnElementSymbol, new ModelExpression(cellControl));
            return column;
        }

        private static StatusIndicatorModel StatusIndicator(SMVisibility textVisibility)
        {
            var statusIndicator = StatusIndicatorModel.Create(ElementCreateInfo.ForNew);
            statusIndicator.TextVisibility = textVisibility;
            return statusIndicator;
        }

        private static IViewModel[] Selection(params LVDataGridColumnModel[] columns) =>
            columns.Select(column => (IViewModel)new LVDataGridColumnViewModel(column)).ToArray();

        [Theory]
        [InlineData(true, "on on")]
        [InlineData(false, "off off")]
        [InlineData(null, "off on")] // no new state (mixed): nothing changes
        public void ColumnIsReadOnlyCommand_SetsTheSelectedColumnsReadOnly(bool? isChecked, string readOnly)
        {
            Program.CreateHost();
            var columns = new[] { Column(), Column(isReadOnly: true) };

            DataGridCommands.ColumnIsReadOnlyCommand.Execute(new CheckableCommandParameter { IsChecked = isChecked }, Selection(columns), null, null);

            Assert.Equal(readOnly, string.Join(" ", columns.Select(column => column.IsReadOnly ? "on" : "off")));
        }

        [Theory]
        [InlineData("", false, null)] // no column selected: disabled
        [InlineData("on on", true, true)]
        [InlineData("off off", true, false)]
        [InlineData("on off", true, null)] // mixed
        public void ColumnIsReadOnlyCommand_ShowsTheSelectedColumnsState(string readOnly, bool enabled, bool? isChecked)
        {
            Program.CreateHost();
            var columns = readOnly.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(state => Column(isReadOnly: state == "on")).ToArray();
            var parameter = new CheckableCommandParameter { IsChecked = false };

            Assert.Equal(enabled, DataGridCommands.ColumnIsReadOnlyCommand.CanExecute(parameter, Selection(columns), null, null));
            Assert.Equal(isChecked, parameter.IsChecked);
        }
        [Theory]
        [InlineData("string", false, "")] // only numeric cell controls restrict the formats
        [InlineData("numeric", false, "Engineering FloatingPoint Scientific Binary StandardDotNetType ComplexCartesian")]
        [InlineData("numeric", true, "ComplexCartesian StandardDotNetType")]
        public void ColumnViewModel_OffersTheDisplayFormatsOfANumericColumn(string control, bool complex, string formats)
        {
            Program.CreateHost();
            var column = WithCellControl(Column(), control == "numeric"
                ? NumericTextBoxModel.Create(ElementCreateInfo.ForNew)
                : StringControlModel.Create(ElementCreateInfo.ForNew));

            var formatsSupported = new LVDataGridColumnViewModel(column).QueryService<IFormatsSupported>().FirstOrDefault();

            Assert.Equal(formats.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(System.Enum.Parse<NumericDisplayFormat>),
                formatsSupported?.GetFormatsSupported(complex ? NITypes.ComplexDouble : NITypes.Double) ?? Enumerable.Empty<NumericDisplayFormat>());
        }
        [Theory]
        [InlineData(false, SMVisibility.Collapsed)]
        [InlineData(true, SMVisibility.Visible)]
        public void DisplayStatusIndicatorTextCommand_ShowsOrCollapsesTheText(bool display, SMVisibility textVisibility)
        {
            Program.CreateHost();
            var statusIndicator = StatusIndicator(display ? SMVisibility.Collapsed : SMVisibility.Visible);

            DataGridCommands.DisplayStatusIndicatorTextCommand.Execute(
                new CheckableCommandParameter { IsChecked = display }, Selection(WithCellControl(Column(), statusIndicator)), null, null);

            Assert.Equal(textVisibility, statusIndicator.TextVisibility);
        }

        [Fact]
        public void DisplayStatusIndicatorTextCommand_IsOnlyForColumnsOfStatusIndicators()
        {
            Program.CreateHost();
            var parameter = new CheckableCommandParameter();
            var stringColumn = WithCellControl(Column(), StringControlModel.Create(ElementCreateInfo.ForNew));

            Assert.False(DataGridCommands.DisplayStatusIndicatorTextCommand.CanExecute(parameter, Selection(stringColumn), null, null));
            Assert.True(DataGridCommands.DisplayStatusIndicatorTextCommand.CanExecute(
                parameter, Selection(WithCellControl(Column(), StatusIndicator(SMVisibility.Hidden))), null, null));
            Assert.False(parameter.IsChecked); // hidden text is not shown
        }
    }
}
