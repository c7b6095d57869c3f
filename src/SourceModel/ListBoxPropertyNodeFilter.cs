/*
 * Supplies the list box proxy's allowed property names on Vireo-keyword targets: Items and
 * TopVisibleRow, then DisabledIndexes through nameof, appended after the nine defaults for twelve
 * in total. Other targets get the base result.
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
    /// Class ListBoxPropertyNodeFilter.
    /// </summary>
    /// <seealso cref="DefaultControlReferencePropertyNodeFilter" />
	[ExportControlReferencePropertyNodeFilter(typeof(ListboxProxy))]
	public class ListBoxPropertyNodeFilter : DefaultControlReferencePropertyNodeFilter
    {
        internal override IEnumerable<string> GetAllowedPropertiesForTarget(
            PropertyNodeSourceModelInfo sourceModelInfo)
        {
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword))
            {
                // The two plain strings and the nameof entry sit in separate arrays that are
                // joined lazily; only membership matters to the base's Contains check.
                IEnumerable<string> listBoxProperties = new string[]
                {
                    "Items",
                    "TopVisibleRow"
                };
                listBoxProperties = listBoxProperties.Concat(new string[]
                {
                    nameof(ListboxProxy.DisabledIndexes)
		        });

                // Base names come first; nothing is enumerated until the caller runs Contains.
                return base.GetAllowedPropertiesForTarget(sourceModelInfo).Concat(listBoxProperties);
            }
            return base.GetAllowedPropertiesForTarget(sourceModelInfo);
        }
    }
}
