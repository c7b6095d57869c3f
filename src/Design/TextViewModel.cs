using System.Windows.Controls;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View model of a text on the panel (<see cref="TextModel"/>): its view is a WPF text block.
    /// </summary>
    public class TextViewModel : PanelControlViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextViewModel"/> class.
        /// </summary>
        /// <param name="model">The model this view model shows.</param>
        public TextViewModel(Element model)
            : base(model)
        {
        }

        /// <inheritdoc/>
        public override object CreateView()
        {
            var view = new TextBlock();
            InitializeView(view);
            return view;
        }
    }
}
