/*
 * Extends the default whitelist for intensity graph proxies with XScale, YScale and ColorScale
 * when the target's binding keywords include the Vireo keyword. Otherwise the base result is
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Controls.MocControls;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Dfir;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelRuntime;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Class IntensityGraphBasePropertyNodeFilter.
    /// </summary>
    /// <seealso cref="DefaultControlReferencePropertyNodeFilter" />
	[ExportControlReferencePropertyNodeFilter(typeof(IntensityGraphBaseProxy))]
	public class IntensityGraphBasePropertyNodeFilter : DefaultControlReferencePropertyNodeFilter
    {
        internal override IEnumerable<string> GetAllowedPropertiesForTarget(
            PropertyNodeSourceModelInfo sourceModelInfo)
        {
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword))
            {
                // Together with the nine defaults this gives twelve names; XScale and YScale are
                // listed separately in the Cartesian graph filter as well.
                return base.GetAllowedPropertiesForTarget(sourceModelInfo).Concat(new List<string>()
                {
                    "XScale",
                    "YScale",
                    "ColorScale"
		        });
            }

            // Non-Vireo targets get the default filter's empty sequence.
            return base.GetAllowedPropertiesForTarget(sourceModelInfo);
        }
    }
}
