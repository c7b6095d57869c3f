using NationalInstruments.Controls.Runtime;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View model for ComboBoxSelectorInfos.
    /// </summary>
    public class ComboBoxSelectorInfoViewModel : SelectorInfoViewModel
    {
        /// <summary>
        /// Create a ComboBoxSelectorInfoViewModel
        /// </summary>
        /// <param name="model">The ComboBoxSelectorInfoModel backing this SelectorInfoViewModel</param>
        public ComboBoxSelectorInfoViewModel(Element model) : base(model) { }

        /// <summary>
        /// Sets a property given a property identifier and a value instance
        /// </summary>
        /// <param name="identifier">PropertySymbol identifier</param>
        /// <param name="value">Value instance</param>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // Value and DisplayValue are cast to string, so a non-string value throws
            // InvalidCastException.
            var selectorInfo = ProxiedElement as SelectorInfo;
            switch (identifier.Name)
            {
                case nameof(ComboBoxSelectorInfoModel.Value):
                    selectorInfo.Value = (string)value;
                    break;
                case nameof(ComboBoxSelectorInfoModel.DisplayValue):
                    selectorInfo.DisplayValue = (string)value;
                    break;
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }
    }
}
