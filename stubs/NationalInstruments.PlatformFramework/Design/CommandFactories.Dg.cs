// Stands in for the host's image stretch commands (the picture display's layout group), and a
// command shown under another label (a shared group command titled for one control).
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Design
{
    /// <summary>The stretch commands of image controls: each sets the Stretch property of the selected models that have one.</summary>
    public static partial class ImageCommands
    {
        private const string StretchPropertyName = "Stretch";

        public static readonly ICommandEx StretchModeCommand = new ShellRelayCommand { UniqueId = "NI.ImageCommands:StretchMode", LabelTitle = "Stretch" };

        public static readonly ICommandEx StretchModeNoneCommand = StretchCommand(SMStretch.None);

        public static readonly ICommandEx StretchModeUniformCommand = StretchCommand(SMStretch.Uniform);

        public static readonly ICommandEx StretchModeUniformToFillCommand = StretchCommand(SMStretch.UniformToFill);

        public static readonly ICommandEx StretchModeFillCommand = StretchCommand(SMStretch.Fill);

        private static ICommandEx StretchCommand(SMStretch stretch) =>
            new ShellSelectionRelayCommand(
                (parameter, selection, host, site) => StretchModels(selection).TransactOnElements(
                    "Set Stretch", model => model.SetOrReplaceImmediateValue(StretchSymbol(model), stretch)),
                (parameter, selection, host, site) =>
                {
                    var models = StretchModels(selection);
                    CheckableCommandParameter.SetChecked(parameter, models.GetCheckedState(model => Equals(model.ImmediateValueOrDefault<object>(StretchSymbol(model)), stretch)));
                    return models.Any();
                })
            {
                UniqueId = "NI.ImageCommands:StretchMode" + stretch,
                LabelTitle = stretch.ToString(),
            };

        private static DynamicProperties.PropertySymbol StretchSymbol(Element model) =>
            DynamicProperties.PropertySymbol.GetSymbols(model.GetType()).FirstOrDefault(symbol => symbol.Name == StretchPropertyName);

        private static List<Element> StretchModels(IEnumerable<IViewModel> selection) =>
            selection.Select(viewModel => viewModel.Model).Where(model => model != null && StretchSymbol(model) != null).ToList();
    }
}

namespace NationalInstruments.Controls.Shell
{
    /// <summary>A command shown under another label; it runs as the command it wraps.</summary>
    public sealed class RelabeledCommand : ICommandEx
    {
        public RelabeledCommand(ICommandEx command, string labelTitle)
        {
            Command = command;
            LabelTitle = labelTitle;
        }

        public ICommandEx Command { get; }

        public string UniqueId => Command.UniqueId;

        public string LabelTitle { get; }

        public bool CanExecute(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site) =>
            Command.CanExecute(parameter, selection, host, site);

        public void Execute(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site) =>
            Command.Execute(parameter, selection, host, site);
    }
}
