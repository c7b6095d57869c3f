/*
 * Checks the masked-input control from its XML element to its password-box view. MaskedInput
 * parses one MaskedInput element with the given attributes, wraps the model in a view model and
 * creates the view, then returns the model, the view model and the LVPasswordBox behind the view.
 * Each test acts on the box or on the model through that tuple.
 */
using System.Xml.Linq;
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.Example;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using Xunit;

namespace NationalInstruments.Controls.Tests
{
    public class BooleanStringEditorTests
    {
        private static (MaskedInputControlModel Model, MaskedInputControlViewModel ViewModel, LVPasswordBox Box) MaskedInput(string attributes)
        {
            var C = FrontPanelNamespaceSchema.ParsableNamespaceName;
            var model = (MaskedInputControlModel)XmlPersistence.Parse(
                XElement.Parse($"<MaskedInput xmlns='{C}' Id='900' {attributes} />"),
                Program.CreateHost().GetSharedExportedValue<ParsedElementFactory>());
            var viewModel = new MaskedInputControlViewModel(model);
            viewModel.EnsureViewCreated();
            return (model, viewModel, (LVPasswordBox)viewModel.ProxiedElement);
        }

        [Fact]
        public void MaskedInput_TypingIntoTheBoxSetsTheModelValue()
        {
            // The "[string]" prefix gives the attribute's type in the saved form, and the box
            // shows the value without it.
            var (model, _, box) = MaskedInput("MaskedValue='[string]old'");
            Assert.Equal("old", box.Password);

            box.Password = "secret";

            Assert.Equal("secret", model.MaskedValue);
        }

        [Theory]
        [InlineData("True", true, Directionality.ReadOnlyMode)]
        [InlineData("False", false, Directionality.Control)]
        public void MaskedInput_ReadOnlyOnlyShowsTheIndicatorAndTheBoxStaysEditable(string isReadOnly, bool indicator, Directionality directionality)
        {
            var (model, _, box) = MaskedInput($"IsReadOnly='[bool]{isReadOnly}'");

            // IsReadOnly never reaches the box: it only turns on indicator rendering and sets the
            // model's Directionality.
            Assert.False(box.IsReadOnly);
            Assert.Equal(indicator, ViewAppearance.GetRenderIndicator(box));
            Assert.Equal(directionality, model.Directionality);
        }
    }
}
