// Stands in for the host's shell commands: a command is described by its id, title and place,
// and runs the delegates it was given on the current selection.
using System;
using System.Collections.Generic;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.Shell;

namespace NationalInstruments.Controls.Shell
{
    public delegate void SelectionCommandHandler(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site);

    public delegate bool CanExecuteSelectionCommandHandler(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site);

    /// <summary>A command of the editor: a ribbon, menu or configuration pane entry.</summary>
    public interface ICommandEx
    {
        string UniqueId { get; }

        string LabelTitle { get; }

        bool CanExecute(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site);

        void Execute(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site);
    }

    /// <summary>A command that runs nothing by itself (a group or a popup parent), or runs the delegates it is given.</summary>
    public partial class ShellRelayCommand : ICommandEx
    {
        public ShellRelayCommand()
        {
        }

        public string UniqueId { get; set; }

        public string LabelTitle { get; set; }

        public string UIType { get; set; }

        public double Weight { get; set; }

        public ICommandEx PopupMenuParent { get; set; }

        public virtual bool CanExecute(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site) => true;

        public virtual void Execute(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            _handler?.Invoke(parameter, selection, host, site);
        }

        public override string ToString() => UniqueId ?? base.ToString();
    }

    /// <summary>A command that runs its delegates on the selection.</summary>
    public class ShellSelectionRelayCommand : ShellRelayCommand
    {
        private readonly SelectionCommandHandler _execute;
        private readonly CanExecuteSelectionCommandHandler _canExecute;

        public ShellSelectionRelayCommand()
        {
        }

        public ShellSelectionRelayCommand(SelectionCommandHandler execute = null, CanExecuteSelectionCommandHandler canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public override bool CanExecute(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site) =>
            _canExecute == null || _canExecute(parameter, selection, host, site);

        public override void Execute(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site) =>
            _execute?.Invoke(parameter, selection, host, site);
    }
}
