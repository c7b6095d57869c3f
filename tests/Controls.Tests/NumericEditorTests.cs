using System.Xml.Linq;
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.Example;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Restricted.Controls.Design;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel.Persistence;
using Xunit;

namespace NationalInstruments.Controls.Tests
{
    public class NumericEditorTests
    {
        // A control that loads here and is no slider: the old attitude indicator.
        private static AttitudeModelOld LoadAttitude() =>
            (AttitudeModelOld)XmlPersistence.Parse(
                XElement.Parse($"<AttitudeIndicator xmlns='{FrontPanelNamespaceSchema.ParsableNamespaceName}' Id='7' />"),
                Program.CreateHost().GetSharedExportedValue<ParsedElementFactory>());

        [Theory]
        [InlineData(false, false, null)] // no selection: it does not apply, and the check is left alone
        [InlineData(true, false, null)] // a control that is no slider: it does not apply, and the check is left alone
        public void SliderShowTooltip_AppliesOnlyWhenEverySelectedItemIsASlider(bool selectOther, bool enabled, bool? isChecked)
        {
            var selection = selectOther ? new IViewModel[] { new AttitudeViewModelOld(LoadAttitude()) } : new IViewModel[0];
            var parameter = new CheckableCommandParameter();

            Assert.Equal(enabled, SliderCommands.ShowTooltipCommand.CanExecute(parameter, selection, null, null));
            Assert.Equal(isChecked, parameter.IsChecked);
        }

        // The editor's attitude view can be dragged whatever the model's own interaction mode: even
        // an indicator (None) gets all the model's interaction modes.
        [Fact]
        public void AttitudeView_StartsWithAllInteractionModes_WhateverTheModelsInteractionMode()
        {
            const string mode = "None";
            var model = (AttitudeModel)XmlPersistence.Parse(
                XElement.Parse($"<AttitudeIndicatorNew xmlns='{FrontPanelNamespaceSchema.ParsableNamespaceName}' Id='8' InteractionMode='[NumericPointerInteractionModes]{mode}' />"),
                Program.CreateHost().GetSharedExportedValue<ParsedElementFactory>());

            Assert.Equal(mode, model.InteractionMode.ToString());

            var view = (AttitudeIndicator)new AttitudeViewModel(model).CreateView();

            Assert.Equal(AttitudeModel.AllInteractionModes, view.InteractionMode);
        }
    }
}
