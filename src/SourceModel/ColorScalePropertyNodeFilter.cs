/*
 * Builds the Vireo-target whitelist for color scale proxies by filling a local list with Name,
 * FitType, HighColor and LowColor and appending it to the default names. Targets without the Vireo
 * keyword get the base result unchanged.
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
    /// Class ColorScalePropertyNodeFilter.
    /// </summary>
    /// <seealso cref="DefaultControlReferencePropertyNodeFilter" />
	[ExportControlReferencePropertyNodeFilter(typeof(ColorScaleProxy))]
	public class ColorScalePropertyNodeFilter : DefaultControlReferencePropertyNodeFilter
    {
        internal override IEnumerable<string> GetAllowedPropertiesForTarget(
            PropertyNodeSourceModelInfo sourceModelInfo)
        {
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword))
            {
                // The list is local to this call, so each lookup starts from a fresh set of four
                // names.
                var colorScaleProperties = new List<string>();
                colorScaleProperties.Add("Name");
                colorScaleProperties.Add("FitType");
                colorScaleProperties.Add("HighColor");
                colorScaleProperties.Add("LowColor");

                // ToArray copies the four names before Concat, giving thirteen names in the Vireo
                // case.
                return base.GetAllowedPropertiesForTarget(sourceModelInfo).Concat(colorScaleProperties.ToArray());
            }

            return base.GetAllowedPropertiesForTarget(sourceModelInfo);
        }
    }
}
