/*
 * Lets property nodes bound to Boolean control proxies use Text, TrueColor and FalseColor in
 * addition to the default names when the target carries the Vireo binding keyword. Other targets
 * fall through to the base result.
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
    /// Class BooleanControlPropertyNodeFilter.
    /// </summary>
    /// <seealso cref="DefaultControlReferencePropertyNodeFilter" />
	[ExportControlReferencePropertyNodeFilter(typeof(BooleanControlBaseProxy))]
	public class BooleanControlPropertyNodeFilter : DefaultControlReferencePropertyNodeFilter
    {
        internal override IEnumerable<string> GetAllowedPropertiesForTarget(
            PropertyNodeSourceModelInfo sourceModelInfo)
        {
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword))
            {
                // Example: while Vireo runtime readiness is not allowed, an item whose path ends
                // in TrueColor passes the inherited check. An item ending in an unlisted name has
                // its options reset to Browsable by FilterProperties.
                return base.GetAllowedPropertiesForTarget(sourceModelInfo).Concat(new List<string>()
                {
                    "Text",
                    "TrueColor",
                    "FalseColor"
		        });
            }

            return base.GetAllowedPropertiesForTarget(sourceModelInfo);
        }
    }
}
