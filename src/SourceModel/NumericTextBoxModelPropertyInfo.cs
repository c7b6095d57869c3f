/*
 * Registers extra property info for numeric text box models and works out which input modes the
 * text box allows. The property info adds five text-box symbols to the non-bindable properties it
 * inherits. The extension method builds a flag set from the read-only state and button visibility.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Defines information about the numeric textbox model.
    /// </summary>
    [ExportModelPropertyInfo(typeof(NumericTextBoxModel))]
    public class NumericTextBoxPropertyInfo : NumericControlModelPropertyInfo
    {
        /// <summary>
        /// These symbols are added after the inherited non-bindable set; they are not removed from
        /// it.
        /// </summary>
        private static readonly PropertySymbol[] _nonBindableProperties = new[]
        {
            NumericTextBoxModel.ButtonsLocationSymbol,
            NumericTextBoxModel.ValueFormatterSymbol,
            NumericTextBoxModel.RadixVisibilitySymbol,
            NumericTextBoxModel.UnitAnnotationSymbol,
            NumericTextBoxModel.IsReadOnlySymbol,
        };

        /// <summary>
        /// The inherited entries come first and the five local symbols follow. Concat does not
        /// remove a symbol that appears in both lists.
        /// </summary>
        public override IEnumerable<PropertySymbol> NonBindableProperties => base.NonBindableProperties.Concat(_nonBindableProperties);
    }

    /// <summary>
    /// NumericTextBoxModel extensions
    /// </summary>
    public static class NumericTextBoxModelExtensions
    {
        /// <summary>
        /// Calculates InteractionMode for the NumericTextBox
        /// </summary>
        /// <param name="model">The model</param>
        /// <returns>The InteractionMode</returns>
        public static NumericTextBoxInteractionModes CalculateInteractionMode(this NumericTextBoxModel model)
        {
            // A read-only model keeps this value, so it allows no interaction even when its
            // buttons are visible.
            NumericTextBoxInteractionModes mode = NumericTextBoxInteractionModes.None;

            if (!model.IsReadOnly)
            {
                // Any visibility other than Visible gives text-box modes only.
                if (model.ButtonsVisibility != SMVisibility.Visible)
                {
                    mode |= NumericTextBoxInteractionModes.AllTextBoxModes;
                }
                else
                {
                    // Example: an editable model with visible buttons gets AllTextBoxModes
                    // combined with UseButtons.
                    mode |= NumericTextBoxInteractionModes.AllTextBoxModes | NumericTextBoxInteractionModes.UseButtons;
                }
            }

            return mode;
        }
    }
}
