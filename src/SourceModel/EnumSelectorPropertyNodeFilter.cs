/*
 * Adds DisabledIndexes to the allowed names for enum selector proxies on targets whose binding
 * keywords include the Vireo keyword, giving ten names in that case. Other targets get the base
 * result.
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
    /// Class EnumSelectorPropertyNodeFilter.
    /// </summary>
    /// <seealso cref="DefaultControlReferencePropertyNodeFilter" />
	[ExportControlReferencePropertyNodeFilter(typeof(EnumSelectorProxy))]
	public class EnumSelectorPropertyNodeFilter : DefaultControlReferencePropertyNodeFilter
    {
        internal override IEnumerable<string> GetAllowedPropertiesForTarget(
            PropertyNodeSourceModelInfo sourceModelInfo)
        {
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword))
            {
                // nameof ties the string to the proxy member, so renaming
                // EnumSelectorProxy.DisabledIndexes changes the allowed name and the last path
                // member it must match.
                return base.GetAllowedPropertiesForTarget(sourceModelInfo).Concat(
                    EnumerableHelper.ToEnumerable(nameof(EnumSelectorProxy.DisabledIndexes)));
            }
            return base.GetAllowedPropertiesForTarget(sourceModelInfo);
        }
    }
}
