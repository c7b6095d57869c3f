using System.ComponentModel.Composition;

namespace NationalInstruments.Controls.Design
{
    using NationalInstruments.Core;
    using NationalInstruments.Composition;
    using NationalInstruments.Design;
    using NationalInstruments.DynamicProperties;
    using NationalInstruments.SourceModel;
    using NationalInstruments.Controls.SourceModel;

    /// <summary>
    /// A view model built from a EnumSelectorInfoModel instance.
    /// </summary>
    [Export]
    public class EnumSelectorInfoViewModel : SelectorInfoViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EnumSelectorInfoViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public EnumSelectorInfoViewModel(Element model)
            : base(model)
        {
        }
    }
}
