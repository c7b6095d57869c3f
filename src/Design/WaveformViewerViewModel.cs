using NationalInstruments.Controls.SourceModel;
using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The editor view model for the waveform viewer. It also writes the data template the runtime
    /// viewer shows each element of its waveform's samples with.
    /// </summary>
    public class WaveformViewerViewModel : PanelControlViewModel
    {
        // The WPF namespace, written by its URI so that the template is written where WPF is absent.
        private const string PresentationNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        /// <summary>
        /// Initializes a new instance of the <see cref="WaveformViewerViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public WaveformViewerViewModel(Element model)
            : base(model)
        {
        }

        /// <summary>
        /// Creates the XAML of the data template that shows one sample of the viewer's waveform: a
        /// text block bound to the sample. On the design surface the sample does not take the
        /// mouse, so the surface keeps selecting and moving the control.
        /// </summary>
        /// <param name="model">The waveform viewer.</param>
        /// <param name="sampleType">The data type of a sample (the model's WaveformDataType).</param>
        /// <param name="asControlDesign">Whether the XAML is generated for the design surface.</param>
        /// <returns>The DataTemplate element.</returns>
        public static TypelessXamlElement GetDataTemplateXaml(WaveformViewerModel model, NIType sampleType, bool asControlDesign)
        {
            var dataTemplate = new TypelessXamlElement(new NameWithNamespace("DataTemplate", PresentationNamespace));
            var sample = new TypelessXamlElement(new NameWithNamespace("TextBlock", PresentationNamespace));
            sample.AttributePropertyValues.Add(
                new NameWithNamespace("Text", string.Empty),
                new MarkupExtension { Name = new NameWithNamespace("Binding", PresentationNamespace) });
            if (asControlDesign)
            {
                sample.AttributePropertyValues.Add(new NameWithNamespace("IsHitTestVisible", string.Empty), false);
            }

            dataTemplate.ContentObjects.Add(sample);
            return dataTemplate;
        }
    }
}
