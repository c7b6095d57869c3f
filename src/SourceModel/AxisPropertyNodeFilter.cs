/*
 * Extends the inherited whitelist for axis proxies with Range, Mapping, FitType and Name, but only
 * for targets whose binding keywords contain the Vireo keyword. The result is what
 * IsPropertyItemSupportedUnderTarget matches against the last member name of each property path.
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
    /// Class AxisPropertyNodeFilter.
    /// </summary>
    /// <seealso cref="DefaultControlReferencePropertyNodeFilter" />
	[ExportControlReferencePropertyNodeFilter(typeof(AxisProxy))]
	public class AxisPropertyNodeFilter : DefaultControlReferencePropertyNodeFilter
    {
        internal override IEnumerable<string> GetAllowedPropertiesForTarget(
            PropertyNodeSourceModelInfo sourceModelInfo)
        {
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword))
            {
                // Concat is lazy and the base builds a new list on each call, so the Vireo case
                // yields thirteen names: the nine defaults followed by these four.
                return base.GetAllowedPropertiesForTarget(sourceModelInfo).Concat(new List<string>()
                {
                    "Range",
                    "Mapping",
                    "FitType",
                    "Name"
		        });
            }

            return base.GetAllowedPropertiesForTarget(sourceModelInfo);
        }
    }
}
