// Stands in for the host's command presentation: a view model adds its commands (in groups) to a
// context, each with the factory of its visual. The context lives in the host's Core namespace
// (the plug-in names it Core.ICommandPresentationContext).
using System;
using NationalInstruments.Controls.Shell;

namespace NationalInstruments.Core
{
    /// <summary>Where a view model adds the commands it shows; a group lasts until disposed.</summary>
    public interface ICommandPresentationContext
    {
        void Add(ICommandEx command);

        void Add(ICommandEx command, ICommandVisualFactory visualFactory);

        IDisposable AddGroup(ICommandEx groupCommand);

        /// <summary>Opens a group whose commands are laid out by <paramref name="factory"/> (a combo box, a grid).</summary>
        IDisposable AddGroup(ICommandEx groupCommand, ICommandVisualFactory factory);

        IDisposable AddConfigurationPaneContent();

        /// <summary>The view models the commands are shown for.</summary>
        System.Collections.Generic.IEnumerable<IViewModel> Selection { get; }
    }
}
