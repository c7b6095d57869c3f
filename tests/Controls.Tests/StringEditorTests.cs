/*
 * Tests the string-family editor commands for hyperlink and path-selector controls. Each test
 * wraps models in a minimal view model and passes them as the selection to a command. CanExecute
 * fills the command parameter with the selection's common state (check mark, text or color), and
 * Execute writes the parameter's value back to every selected model. Several tests therefore call
 * CanExecute before Execute and check both the parameter and the models.
 */
using System.Linq;
using NationalInstruments.Controls.Shell;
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
        /// <summary>
        /// Hyperlink model that also provides a default value, so the default-URL pane has
        /// something to edit. The default starts at the same URL the tests set. Reset writes
        /// DefaultValue into TargetUrl, and RegisterForDefaultValueChanges registers nothing.
        /// </summary>
        private sealed class HyperlinkWithDefaultValue : HyperlinkControlModel, IDefaultValueProvider
        {
            public object DefaultValue { get; set; } = "http://old";

            public bool CanResetToDefault => true;

            public void ResetToDefault() => TargetUrl = (string)DefaultValue;

            public void RegisterForDefaultValueChanges(IModelObserver observer)
            {
            }
        }

        /// <summary>
        /// Smallest possible selected item: it only exposes the wrapped model, so commands see a
        /// selection without any view behind it.
        /// </summary>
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
            // Content differs from the URL on purpose. Only when IsUrlSameAsContent is true should
            // the pane carry the new URL into Content; otherwise "Click here" must survive.
            var hyperlink = new HyperlinkWithDefaultValue { TargetUrl = "http://old", Content = "Click here", IsUrlSameAsContent = urlIsText };

            var pane = new DefaultValueHyperlinkPropertySymbolCommand().CreateDataModel(new[] { new SelectedModel(hyperlink) });
            pane.Value = "http://new";

            // All three values are compared as one array, so a failure shows the default, URL and
            // text together.
            Assert.Equal(new object[] { "http://new", "http://new", content }, new object[] { hyperlink.DefaultValue, hyperlink.TargetUrl, hyperlink.Content });
        }

        [Theory]
        [InlineData(0, false)]
        [InlineData(1, true)] // one hyperlink with a default value is enough
        public void HyperlinkUrlDefaultCommand_IsEnabledWhenASelectedHyperlinkHasADefaultValue(int withDefault, bool enabled)
        {
            // Two selected hyperlinks, the first withDefault of which provide a default value.
            // With 0, both are plain models from Create, which have no default to edit, so the
            // command stays disabled.
            var selection = Enumerable.Range(0, 2)
                .Select(i => i < withDefault ? new HyperlinkWithDefaultValue() : HyperlinkControlModel.Create(ElementCreateInfo.ForNew))
                .Select(model => new SelectedModel(model))
                .ToList();
            var parameter = new CommandParameter();

            Assert.Equal(enabled, new DefaultValueHyperlinkPropertySymbolCommand().CanExecute(parameter, selection, null, null));
            // The label title is written by CanExecute whether or not the command ends up enabled.
            Assert.Equal(LocalizedStrings.StringControlCommands_HyperlinkURLCommandName, parameter.LabelTitle);
        }


        private static PathSelectorModel[] PathSelectors(int count) =>
            Enumerable.Range(0, count).Select(_ => PathSelectorModel.Create(ElementCreateInfo.ForNew)).ToArray();

        /// <summary>
        /// Each call builds fresh view models over the same models, so every command call below
        /// sees a new selection object.
        /// </summary>
        private static IViewModel[] Select(params Element[] models) => models.Select(model => (IViewModel)new SelectedModel(model)).ToArray();

        [Theory]
        [InlineData(false, false, false, true)] // none wraps: all wrap
        [InlineData(true, false, null, true)] // mixed: all wrap
        [InlineData(true, true, true, false)] // all wrap: none wraps
        public void PathWrappingCommand_ShowsTheCommonState_AndSetsTheOppositeOfAllOnOnEveryPath(bool first, bool second, bool? shown, bool result)
        {
            var paths = PathSelectors(2);
            paths[0].WrapText = first;
            paths[1].WrapText = second;
            var parameter = new CheckableCommandParameter();

            // CanExecute must run first: it sets IsChecked to the common WrapText, or null when
            // the paths differ. Execute then turns wrapping on unless every path already wraps.
            // For example, (true, false) shows null and both paths end up true.
            StringCommands.PathTextWrappingCommand.CanExecute(parameter, Select(paths), null, null);
            StringCommands.PathTextWrappingCommand.Execute(parameter, Select(paths), null, null);

            Assert.Equal(shown, parameter.IsChecked);
            Assert.All(paths, path => Assert.Equal(result, path.WrapText));
        }

        [Fact]
        public void DialogTypeCommands_CheckTheSelectionsOption_AndSetTheirOwnWithTheLabelAsTitle()
        {
            var paths = PathSelectors(2);
            paths.ToList().ForEach(path => path.BrowseOptions = BrowseOption.SaveAs);
            var commands = new[] { StringCommands.SetDialogTypeOpenFileCommand, StringCommands.SetDialogTypeSelectFolderCommand, StringCommands.SetDialogTypeSaveAsCommand };

            // Each dialog-type command is queried with a null parameter, so its check state is
            // read from the parameter held by the command instance itself. Only SaveAs matches the
            // paths' option, giving false, false, true.
            var checkedStates = commands.Select(command =>
            {
                command.CanExecute(null, Select(paths), null, null);
                return ((CheckableCommandParameter)((NationalInstruments.Core.ShellCommandInstance)command).Parameter).IsChecked;
            }).ToArray();
            // Execute takes both the browse option and the label title from this parameter; the
            // title becomes each path's dialog title.
            var parameter = new CheckableCommandParameter { Parameter = BrowseOption.SelectFolder, LabelTitle = "Choose a folder" };
            StringCommands.SetDialogTypeSelectFolderCommand.Execute(parameter, Select(paths), null, null);

            Assert.Equal(new bool?[] { false, false, true }, checkedStates);
            Assert.All(paths, path => Assert.Equal((BrowseOption.SelectFolder, "Choose a folder"), (path.BrowseOptions, path.BrowseDialogTitle)));
        }

        [Theory]
        [InlineData("Label")]
        [InlineData("Extension")]
        [InlineData("Patterns")]
        public void PathFilterCommands_ShowTheCommonTextOrNoneWhenTheyDiffer_AndSetItOnEveryPathSelector(string filter)
        {
            // Picks the command and a getter/setter for the property it edits. The explicit
            // delegate types give the lambdas a type, so the three arms form one tuple type.
            var (command, get, set) = filter switch
            {
                "Label" => (StringCommands.PathFilterLabelCommand, (System.Func<PathSelectorModel, string>)(m => m.FilterLabel), (System.Action<PathSelectorModel, string>)((m, v) => m.FilterLabel = v)),
                "Extension" => (StringCommands.PathFilterExtensionCommand, m => m.Filter, (m, v) => m.Filter = v),
                _ => (StringCommands.PathFilterPatternsCommand, (System.Func<PathSelectorModel, string>)(m => m.FilterPatterns), (System.Action<PathSelectorModel, string>)((m, v) => m.FilterPatterns = v)),
            };
            var paths = PathSelectors(2);
            // These commands get PathSelectorViewModel instances rather than SelectedModel.
            var viewModels = paths.Select(path => (IViewModel)new PathSelectorViewModel(path)).ToArray();
            set(paths[0], "*.txt");
            set(paths[1], "*.csv");
            // mixed starts at "old", so the null check proves CanExecute cleared it because
            // "*.txt" and "*.csv" differ. same is read after Execute, when both paths hold "*.vi".
            var mixed = new ValueCommandParameter { Value = "old" };
            var same = new ValueCommandParameter();

            command.CanExecute(mixed, viewModels, null, null);
            command.Execute(new ValueCommandParameter { Value = "*.vi" }, viewModels, null, null);
            command.CanExecute(same, viewModels, null, null);

            Assert.Null(mixed.Value);
            Assert.Equal("*.vi", same.Value);
            Assert.All(paths, path => Assert.Equal("*.vi", get(path)));
        }

        [Theory]
        [InlineData(0xFF0000, 0xFF0000, 0xFF0000)] // one foreground: shown
        [InlineData(0xFF0000, 0x0000FF, 0x000000)] // they differ: black
        public void ForegroundCommand_ShowsTheCommonForegroundOrBlack_AndSetsTheChosenColorOnEveryControl(int first, int second, int shown)
        {
            // Unpacks 0xRRGGBB into an opaque color. For example, 0xFF0000 gives alpha 255, red
            // 255, green 0, blue 0; the byte casts keep only the low 8 bits after each shift.
            static SMColor Rgb(int rgb) => new SMColor(255, (byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb);
            var paths = PathSelectors(2);
            paths[0].Foreground = Rgb(first);
            paths[1].Foreground = Rgb(second);
            var parameter = new ColorCommandParameter();

            StringCommands.StringForegroundCommand.CanExecute(parameter, Select(paths), null, null);
            // CanExecute fills Value with a solid brush. It is read here before Value is replaced
            // by the color Execute will apply.
            var shownColor = ((SMSolidColorBrush)parameter.Value).Color;
            parameter.Value = new SMSolidColorBrush(Rgb(0x00FF00));
            StringCommands.StringForegroundCommand.Execute(parameter, Select(paths), null, null);

            Assert.Equal(Rgb(shown), shownColor);
            Assert.All(paths, path => Assert.Equal(Rgb(0x00FF00), path.Foreground));
        }
    }
}
