using System.Windows.Controls;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View model of an image on the panel (<see cref="ImageModel"/>): its view is a WPF image.
    /// </summary>
    public class ImageViewModel : PanelControlViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageViewModel"/> class.
        /// </summary>
        /// <param name="model">The model this view model shows.</param>
        public ImageViewModel(Element model)
            : base(model)
        {
        }

        /// <inheritdoc/>
        public override object CreateView()
        {
            var view = new Image();
            InitializeView(view);
            return view;
        }
    }
}
