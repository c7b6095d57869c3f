/*
 * Tells the panel framework how AttitudeModel takes part in binding, through the
 * ExportModelPropertyInfo attribute: ValueSymbol, the Roll/Pitch cluster, is the property a
 * binding attaches to by default, and the empty sequence means no property is marked non-bindable.
 */
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace NationalInstruments.Controls.SourceModel
{
    [ExportModelPropertyInfo(typeof(AttitudeModel))]
    public class AttitudeIndicatorPropertyInfo : IModelPropertyInfo
    {
        public PropertySymbol DefaultBindableProperty
        {
            get { return AttitudeModel.ValueSymbol; }
        }

        public IEnumerable<PropertySymbol> NonBindableProperties
        {
            get { return Enumerable.Empty<PropertySymbol>(); }
        }
    }
}
