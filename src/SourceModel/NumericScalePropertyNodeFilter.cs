/*
 * Returns the default names plus Visible for numeric scale proxies on Vireo-keyword targets, and
 * the base result elsewhere.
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
    /// Class NumericScalePropertyNodeFilter.
    /// </summary>
    /// <seealso cref="DefaultControlReferencePropertyNodeFilter" />
	[ExportControlReferencePropertyNodeFilter(typeof(NumericScaleProxy))]
	public class NumericScalePropertyNodeFilter : DefaultControlReferencePropertyNodeFilter
    {
        /// <summary>
        /// The base calls this from IsPropertyItemSupportedUnderTarget when Vireo runtime readiness
        /// is not allowed.
        /// </summary>
        internal override IEnumerable<string> GetAllowedPropertiesForTarget(
            PropertyNodeSourceModelInfo sourceModelInfo)
        {
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword))
            {
                // Visible is already in the default list, so the Vireo sequence holds it twice;
                // Contains gives the same answer either way, and the allowed set equals the nine
                // defaults.
                return base.GetAllowedPropertiesForTarget(sourceModelInfo).Concat(
                    EnumerableHelper.ToEnumerable(
                        "Visible"));
            }
            return base.GetAllowedPropertiesForTarget(sourceModelInfo);
        }
    }
}
