/*
 * Widens the default control-reference property whitelist for array viewer proxies. When the
 * target's binding keywords include the Vireo keyword, VisibleRows and VisibleColumns are appended
 * to the base list of nine names. The inherited IsPropertyItemSupportedUnderTarget then accepts
 * items whose last path member has either name.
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
    /// Class ArrayViewerPropertyNodeFilter.
    /// </summary>
    /// <seealso cref="DefaultControlReferencePropertyNodeFilter" />
	[ExportControlReferencePropertyNodeFilter(typeof(ArrayViewerProxy))]
	public class ArrayViewerPropertyNodeFilter : DefaultControlReferencePropertyNodeFilter
    {
        /// <summary>
        /// The base calls this from IsPropertyItemSupportedUnderTarget and tests membership of each
        /// item's last path member name.
        /// </summary>
        internal override IEnumerable<string> GetAllowedPropertiesForTarget(
            PropertyNodeSourceModelInfo sourceModelInfo)
        {
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword))
            {
                return base.GetAllowedPropertiesForTarget(sourceModelInfo).Concat(new List<string>()
                {
                    "VisibleRows",
                    "VisibleColumns"
                });
            }

            // Without the Vireo keyword this yields the default filter's empty sequence, so
            // nothing extra applies.
            return base.GetAllowedPropertiesForTarget(sourceModelInfo);
        }
    }
}
