/*
 * Adds Interval to the allowed names for numeric text box proxies on targets that carry the Vireo
 * binding keyword. It also serves as the base for the scalar numeric text box filters, which
 * append further names to this result.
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
    /// Base class NumericTextBoxPropertyNodeFilter.
    /// </summary>
    /// <seealso cref="DefaultControlReferencePropertyNodeFilter" />
    [ExportControlReferencePropertyNodeFilter(typeof(NumericTextBoxProxy))]
	public class NumericTextBoxPropertyNodeFilter : DefaultControlReferencePropertyNodeFilter
    {
        internal override IEnumerable<string> GetAllowedPropertiesForTarget(
            PropertyNodeSourceModelInfo sourceModelInfo)
        {
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword))
            {
                // Vireo result: the nine defaults plus Interval; derived filters receive this
                // sequence from their base call.
                return base.GetAllowedPropertiesForTarget(sourceModelInfo).Concat(
                    EnumerableHelper.ToEnumerable(
                        nameof(NumericTextBoxProxy.Interval)));
            }
            // Non-Vireo targets receive the default filter's empty sequence.
            return base.GetAllowedPropertiesForTarget(sourceModelInfo);
        }
    }
}
