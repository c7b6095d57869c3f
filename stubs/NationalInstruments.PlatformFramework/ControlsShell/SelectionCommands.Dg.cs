// Stands in for the host's selection commands: a command that runs on the selection can be turned
// into one that runs on another selection made from it (for instance the column selected in a
// selected data grid).
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.Shell;

namespace NationalInstruments.Controls.Shell
{
    /// <summary>A command that runs on the editor's selection.</summary>
    public interface ISelectionCommand : ICommandEx
    {
        /// <summary>
        /// The command running on the selection <paramref name="transform"/> makes from the editor's
        /// selection; with <paramref name="disableUnknownShellCommands"/> it is disabled when that
        /// selection is empty.
        /// </summary>
        ISelectionCommand TransformSelection(Func<IEnumerable<IViewModel>, IEnumerable<IViewModel>> transform, bool disableUnknownShellCommands = false);
    }

    public partial class ShellRelayCommand : ISelectionCommand
    {
        public ISelectionCommand TransformSelection(Func<IEnumerable<IViewModel>, IEnumerable<IViewModel>> transform, bool disableUnknownShellCommands = false) =>
            new TransformedSelectionCommand(this, transform, disableUnknownShellCommands);
    }

    /// <summary>A command run on the selection made from the editor's selection.</summary>
    public sealed class TransformedSelectionCommand : ISelectionCommand
    {
        private readonly ICommandEx _command;
        private readonly Func<IEnumerable<IViewModel>, IEnumerable<IViewModel>> _transform;
        private readonly bool _disableWhenEmpty;

        public TransformedSelectionCommand(ICommandEx command, Func<IEnumerable<IViewModel>, IEnumerable<IViewModel>> transform, bool disableWhenEmpty = false)
        {
            _command = command;
            _transform = transform;
            _disableWhenEmpty = disableWhenEmpty;
        }

        public string UniqueId => _command.UniqueId;

        public string LabelTitle => _command.LabelTitle;

        public bool CanExecute(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var transformed = _transform(selection).ToList();
            return (transformed.Count > 0 || !_disableWhenEmpty) && _command.CanExecute(parameter, transformed, host, site);
        }

        public void Execute(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site) =>
            _command.Execute(parameter, _transform(selection).ToList(), host, site);

        public ISelectionCommand TransformSelection(Func<IEnumerable<IViewModel>, IEnumerable<IViewModel>> transform, bool disableUnknownShellCommands = false) =>
            new TransformedSelectionCommand(this, transform, disableUnknownShellCommands);
    }
}
