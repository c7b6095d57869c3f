using System.Linq;
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using Xunit;

namespace NationalInstruments.Controls.Tests
{
    public class StringEditorTests
    {
        private sealed class HyperlinkWithDefaultValue : HyperlinkControlModel, IDefaultValueProvider
        {
            public object DefaultValue { get; set; } = "http://old";

            public bool CanResetToDefault => true;

            public void ResetToDefault() => TargetUrl = (string)DefaultValue;

            public void RegisterForDefaultValueChanges(IModelObserver observer)
            {
            }
        }

        private sealed class SelectedModel : IViewModel
        {
            public SelectedModel(Element model)
            {
                Model = model;
            }

            public Element Model { get; }
        }

        [Theory]
        [InlineData(true, "http://new")] // the text shown is the URL, so it follows the new one
        [InlineData(false, "Click here")] // text the user wrote stays
        public void HyperlinkUrlDefaultPane_SetsTheDefaultAndTheUrl_TheTextFollowsOnlyWhenItIsTheUrl(bool urlIsText, string content)
        {
            var hyperlink = new HyperlinkWithDefaultValue { TargetUrl = "http://old", Content = "Click here", IsUrlSameAsContent = urlIsText };

            var pane = new DefaultValueHyperlinkPropertySymbolCommand().CreateDataModel(new[] { new SelectedModel(hyperlink) });
            pane.Value = "http://new";

            Assert.Equal(new object[] { "http://new", "http://new", content }, new object[] { hyperlink.DefaultValue, hyperlink.TargetUrl, hyperlink.Content });
        }

        [Theory]
        [InlineData(0, false)]
        [InlineData(1, true)] // one hyperlink with a default value is enough
        public void HyperlinkUrlDefaultCommand_IsEnabledWhenASelectedHyperlinkHasADefaultValue(int withDefault, bool enabled)
        {
            var selection = Enumerable.Range(0, 2)
                .Select(i => i < withDefault ? new HyperlinkWithDefaultValue() : HyperlinkControlModel.Create(ElementCreateInfo.ForNew))
                .Select(model => new SelectedModel(model))
                .ToList();
            var parameter = new CommandParameter();

            Assert.Equal(enabled, new DefaultValueHyperlinkPropertySymbolCommand().CanExecute(parameter, selection, null, null));
            Assert.Equal(LocalizedStrings.StringControlCommands_HyperlinkURLCommandName, parameter.LabelTitle);
        }
    }
}
