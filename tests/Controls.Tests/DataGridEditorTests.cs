using System;
using System.Collections.Generic;
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.Example;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.PanelCommon.SourceModel;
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
}
