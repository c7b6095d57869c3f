/*
 * Supplies the property names that property nodes on Cartesian graph proxies may use under a
 * Vireo-keyword target. Eight cursor, plot and scale names are appended to the base's nine
 * defaults, giving seventeen.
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
    /// Class CartesianGraphBasePropertyNodeFilter.
    /// </summary>
    /// <seealso cref="DefaultControlReferencePropertyNodeFilter" />
	[ExportControlReferencePropertyNodeFilter(typeof(CartesianGraphBaseProxy))]
	public class CartesianGraphBasePropertyNodeFilter : DefaultControlReferencePropertyNodeFilter
    {
        /// <summary>
        /// Overrides the base list builder; IsPropertyItemSupportedUnderTarget compares each item's
        /// last path member name against the sequence returned here.
        /// </summary>
        internal override IEnumerable<string> GetAllowedPropertiesForTarget(
            PropertyNodeSourceModelInfo sourceModelInfo)
        {
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword))
            {
                return base.GetAllowedPropertiesForTarget(sourceModelInfo).Concat(new List<string>()
                {
                    "ActiveCursor",
                    "ActivePlot",
                    "ActiveXScale",
                    "ActiveYScale",
                    "Cursor",
                    "Plot",
                    "XScale",
                    "YScale"
		        });
            }
            // Non-Vireo targets get the base result, which the default filter leaves empty.
            return base.GetAllowedPropertiesForTarget(sourceModelInfo);
        }
    }
}
