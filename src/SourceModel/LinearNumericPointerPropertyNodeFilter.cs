/*
 * Adds the Scale property, named through nameof on the proxy, to the default names for linear
 * numeric pointer proxies when the target has the Vireo binding keyword. Other targets fall
 * through to the base.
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
    /// Class LinearNumericPointerPropertyNodeFilter.
    /// </summary>
    /// <seealso cref="DefaultControlReferencePropertyNodeFilter" />
	[ExportControlReferencePropertyNodeFilter(typeof(LinearNumericPointerProxy))]
	public class LinearNumericPointerPropertyNodeFilter : DefaultControlReferencePropertyNodeFilter
    {
        internal override IEnumerable<string> GetAllowedPropertiesForTarget(
            PropertyNodeSourceModelInfo sourceModelInfo)
        {
            // The keyword is checked on every call, so one filter instance can answer differently
            // for Vireo and non-Vireo source model infos.
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword))
            {
                return base.GetAllowedPropertiesForTarget(sourceModelInfo).Concat(
                    EnumerableHelper.ToEnumerable(nameof(LinearNumericPointerProxy.Scale)));
            }
            // Non-Vireo: the default filter's empty sequence.
            return base.GetAllowedPropertiesForTarget(sourceModelInfo);
        }
    }
}
