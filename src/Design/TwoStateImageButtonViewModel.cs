using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.Restricted;
using NationalInstruments.Controls.SourceModel;
using System.Windows.Controls;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Viewmodel for the TwoStateImageButtonModel.
    /// </summary>
    public class TwoStateImageButtonViewModel : BooleanImageButtonBaseViewModel
    {
        /// <summary>
        /// Created once and shared by all instances, because the skin path does not depend on the
        /// model.
        /// </summary>
        private static readonly ResourceUri _foregroundUri = new ResourceUri(typeof(TwoStateImageButtonViewModel), "Resources/FrontPanel/TwoStateImageButton");

        /// <summary>
        /// Overrides the skin type for this image button
        /// </summary>
        protected override ResourceUri ForegroundUri { get { return _foregroundUri; } }

        /// <summary>
        /// Creates TwoStateImageButtonViewModel and associates with the given TwoStateImageButtonModel.
        /// </summary>
        /// <param name="model">A TwoStateImageButtonModel instance the view model will edit.</param>
        public TwoStateImageButtonViewModel(TwoStateImageButtonModel model) : base(model)
        {
        }
    }
}
