using NationalInstruments.Controls.Primitives;
using NationalInstruments.SourceModel;
using NationalInstruments.Core;
using System.Windows;
using NationalInstruments.Controls.Internal;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Compiler;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.Composition;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View model for ComboBoxSelectors.
    /// </summary>
    public class ComboBoxSelectorViewModel : LVSelectorViewModel
    {
        /// <summary>
        /// Create a ComboBoxSelectorViewModel
        /// </summary>
        /// <param name="model">The ComboBoxSelectorModel backing this LVSelectorViewModel</param>
        public ComboBoxSelectorViewModel(ComboBoxSelectorModel model) 
            : base(model)
        {
            // The attached common view model supplies the items commands for this selector.
            AttachService(new ComboBoxSelectorCommonViewModel(model, this));
        }

        /// <summary>
        /// Gets the uri for the selector foregound image.
        /// </summary>
        protected override ResourceUri ForegroundUri => ComboBoxSelectorCommonViewModel.ForegroundUri;

        /// <summary>
        /// Creates the visual representation based on the specified type of control
        /// </summary>
        /// <param name="selectorType">The type of the selector. For input selectors, it represents the type of terminal. For output selectors, it represents the value type</param>
        /// <returns>The visual representation of the selector corresponding to the selected type </returns>
        protected override FrameworkElement CreateViewForType(System.Type selectorType)
        {
            // selectorType is not used, so every selector type gets a ComboBoxSelector.
            var control = new ComboBoxSelector();
            SetupNewView(control);
            return control;
        }
        
        /// <summary>
        /// Gets image content that should go into boundsInfo field of primitive created by this component.
        /// </summary>
        /// <param name="name">The name of the place holder.</param>
        /// <param name="bounds">Bounds rectangle.</param>
        public override PlatformImage GetContentPlaceholderImage(string name, SMRect bounds)
        {
            // The placeholder image renders the current value as text, which requires
            // SelectorModel.Value to be a string.
            return ControlEditInitializeHelpers.CreateImageFromContent(Model, bounds, (string)SelectorModel.Value, Model.Font, new SMSolidColorBrush(Model.Foreground));
        }

        /// <summary>
        /// This method will get invoked after the runtime module has finished executing.
        /// </summary>
        /// <param name="runtimeVisual">The runtime visual.</param>
        public override void OnRunFinished(PlatformVisual runtimeVisual)
        {
            base.OnRunFinished(runtimeVisual);
            var dataRetrievableElement = (LVSelector)runtimeVisual;
            // Items are copied back from the runtime only when the runtime marks items and values
            // as refreshed.
            if (RuntimeAttachedProperties.GetLVSelectorsItemsAndValuesRefresh(dataRetrievableElement))
            {
                //supporting streaming
                SelectorModel.ClearSelectorInfos();
                // AllowDifferentText becomes true only if some item's value differs from its
                // display text. For example, ("a","a") and ("b","B") give true. An empty list
                // gives false. Comparison stops after the first mismatch.
                var sameAsDisplayText = true;
                foreach (SelectorInfo item in dataRetrievableElement.SelectorInfoItemsSource)
                {
                    var selectorInfoModel = ComboBoxSelectorInfoModel.Create(ElementCreateInfo.ForNew);
                    selectorInfoModel.Value = item.Value;
                    selectorInfoModel.DisplayValue = item.DisplayValue;
                    selectorInfoModel.ValueType = NITypes.String;
                    selectorInfoModel.IsEnabled = true;
                    SelectorModel.AddSelectorInfo(selectorInfoModel);
                    if (sameAsDisplayText)
                    {
                        sameAsDisplayText = item.Value.Equals(item.DisplayValue);
                    }
                }
                (SelectorModel as ComboBoxSelectorModel).AllowDifferentText = !sameAsDisplayText;
            }
        }
    }
}
