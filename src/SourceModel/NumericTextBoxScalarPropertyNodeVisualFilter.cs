/*
 * Layers numeric-range names on top of the numeric text box filter. The non-complex filter appends
 * Maximum and Minimum for Vireo-keyword targets, and two exported subclasses reuse it unchanged
 * for the double and single text box proxies. The non-complex class itself carries no export
 * attribute. On a Vireo target the chain yields twelve names: the nine defaults, Interval, then
 * Maximum and Minimum.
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
    /// Class NonComplexTypeNumericTextBoxPropertyNodeFilter.
    /// </summary>
    /// <seealso cref="NumericTextBoxPropertyNodeFilter" />
	public class NonComplexTypeNumericTextBoxPropertyNodeFilter : NumericTextBoxPropertyNodeFilter
    {
        internal override IEnumerable<string> GetAllowedPropertiesForTarget(
            PropertyNodeSourceModelInfo sourceModelInfo)
        {
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword))
            {
                // The base call returns the numeric text box list including Interval, so the order
                // is defaults, Interval, Maximum, Minimum.
                return base.GetAllowedPropertiesForTarget(sourceModelInfo).Concat(
                    new string[]
                    {
					    "Maximum",
					    "Minimum"
                    });
            }

            // For other targets each level passes the empty default result up unchanged.
            return base.GetAllowedPropertiesForTarget(sourceModelInfo);
        }
    }

    /// <summary>
    /// Class NumericTextBoxDoublePropertyNodeFilter.
    /// </summary>
    /// <seealso cref="NonComplexTypeNumericTextBoxPropertyNodeFilter" />
	[ExportControlReferencePropertyNodeFilter(typeof(NumericTextBoxDoubleProxy))]
	public class NumericTextBoxDoublePropertyNodeFilter : NonComplexTypeNumericTextBoxPropertyNodeFilter
    {
    }

    /// <summary>
    /// Class NumericTextBoxSinglePropertyNodeFilter.
    /// </summary>
    /// <seealso cref="NonComplexTypeNumericTextBoxPropertyNodeFilter" />
	[ExportControlReferencePropertyNodeFilter(typeof(NumericTextBoxSingleProxy))]
	public class NumericTextBoxSinglePropertyNodeFilter : NonComplexTypeNumericTextBoxPropertyNodeFilter
    {
    }
}
