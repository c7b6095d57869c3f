/*
 * Lets property nodes on front panel canvas proxies use BackgroundColor alongside the default
 * names when the target has the Vireo binding keyword. The inherited check compares each item's
 * last path member name against the resulting ten-name sequence.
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
    /// Class FrontPanelCanvasPropertyNodeFilter.
    /// </summary>
    /// <seealso cref="DefaultControlReferencePropertyNodeFilter" />
	[ExportControlReferencePropertyNodeFilter(typeof(FrontPanelCanvasProxy))]
	public class FrontPanelCanvasPropertyNodeFilter : DefaultControlReferencePropertyNodeFilter
    {
        internal override IEnumerable<string> GetAllowedPropertiesForTarget(
            PropertyNodeSourceModelInfo sourceModelInfo)
        {
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword))
            {
                // The single nameof result goes through EnumerableHelper.ToEnumerable so it can be
                // concatenated after the nine defaults; nameof keeps the string in step with the
                // proxy member.
                return base.GetAllowedPropertiesForTarget(sourceModelInfo).Concat(
                    EnumerableHelper.ToEnumerable(
                        nameof(FrontPanelCanvasProxy.BackgroundColor)));
            }
            return base.GetAllowedPropertiesForTarget(sourceModelInfo);
        }
    }
}
