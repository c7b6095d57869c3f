/*
 * Tells the property system that bindings on a PictureControlModel target its Data symbol by
 * default. The list of non-bindable properties is always empty, so every property of the control
 * may be bound.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
	/// <summary>
	/// Exports model property info for the PictureControl.
	/// </summary>
	[ExportModelPropertyInfo(typeof(PictureControlModel))]
	public class PictureControlModelInfo : IModelPropertyInfo
	{
        /// <inheritdoc />
        public PropertySymbol DefaultBindableProperty
        {
            get { return PictureControlModel.DataSymbol; }
        }

        /// <inheritdoc />
        public IEnumerable<PropertySymbol> NonBindableProperties
        {
            get { return Enumerable.Empty<PropertySymbol>(); }
        }
    }
}
