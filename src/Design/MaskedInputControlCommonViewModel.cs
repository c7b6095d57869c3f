using NationalInstruments.Compiler;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Represents masked input control common properties
    /// </summary>
    public class MaskedInputControlCommonViewModel : SecondaryElementViewModel
    {
        /// <summary>
        /// Creates a new instance of <see cref="MaskedInputControlCommonViewModel"/>
        /// </summary>
        public MaskedInputControlCommonViewModel(MaskedInputControlModel controlModel, IElementViewModel primaryViewModel) : base(controlModel, primaryViewModel)
        {
        }
        
        /// <summary>
        /// Static Resource URI of the large Foreground Image
        /// </summary>
        public static ResourceUri ForegroundUri => new ResourceUri(typeof(MaskedInputControlViewModel), @"Resources/FrontPanel/NeutralMaskedInputControl");
    }
}
