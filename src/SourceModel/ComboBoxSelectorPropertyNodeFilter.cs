/*
 * For combo box selector proxies on a target whose binding keywords include the Vireo keyword,
 * appends DisabledIndexes, Items and ItemsAndValues to the nine default names.
 * IsPropertyItemSupportedUnderTarget in the base then keeps items whose path ends in any of the
 * twelve.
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
    /// Class ComboBoxSelectorPropertyNodeFilter.
    /// </summary>
    /// <seealso cref="DefaultControlReferencePropertyNodeFilter" />
	[ExportControlReferencePropertyNodeFilter(typeof(ComboBoxSelectorProxy))]
	public class ComboBoxSelectorPropertyNodeFilter : DefaultControlReferencePropertyNodeFilter
    {
        internal override IEnumerable<string> GetAllowedPropertiesForTarget(
            PropertyNodeSourceModelInfo sourceModelInfo)
        {
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword))
            {
                return base.GetAllowedPropertiesForTarget(sourceModelInfo).Concat(new List<string>()
                {
                    "DisabledIndexes",
                    "Items",
                    "ItemsAndValues"
		        });
            }

            // The other path returns the base sequence, which the default filter leaves empty for
            // non-Vireo targets.
            return base.GetAllowedPropertiesForTarget(sourceModelInfo);
        }
    }
}
