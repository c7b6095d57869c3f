/*
 * Registered by its export attribute for BooleanControlModel, it names Value as the default
 * bindable property and lists the click mode, content visibility, momentary and read-only settings
 * as not bindable.
 */
using System.Collections.Generic;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Property info for <see cref="BooleanControlModel"/>.
    /// </summary>
    [ExportModelPropertyInfo(typeof(BooleanControlModel))]
    public class BooleanControlPropertyInfo : IModelPropertyInfo
    {
        /// <inheritdoc />
        public PropertySymbol DefaultBindableProperty
        {
            get { return BooleanControlModel.ValueSymbol; }
        }

        /// <inheritdoc />
        public IEnumerable<PropertySymbol> NonBindableProperties { get { return _nonBindableProperties; } }

        /// <summary>
        /// Reading these symbols runs the BooleanControlModel static constructor first, so the
        /// array never holds unassigned symbols.
        /// </summary>
        private static readonly PropertySymbol[] _nonBindableProperties = new[]
        {
            BooleanControlModel.ClickModeSymbol,
            BooleanControlModel.ContentVisibilitySymbol,
            BooleanControlModel.IsMomentarySymbol,
            BooleanControlModel.IsReadOnlySymbol
        };
    }
}
