using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// A selection command shown as a gallery: it runs its delegates on the selection and carries
    /// the choices the gallery shows (plot styles, graph styles).
    /// </summary>
    public class GalleryCommand : ShellSelectionRelayCommand
    {
        /// <summary>
        /// Initializes a gallery command from its enabling rule, its handler and its choices.
        /// </summary>
        public GalleryCommand(CanExecuteSelectionCommandHandler canExecute, SelectionCommandHandler execute, IEnumerable<ChoiceCommandParameterChoice> choices)
            : base(execute, canExecute)
        {
            Choices = choices.ToList();
        }

        /// <summary>
        /// Gets the choices the gallery shows.
        /// </summary>
        public IList<ChoiceCommandParameterChoice> Choices { get; }
    }
}
