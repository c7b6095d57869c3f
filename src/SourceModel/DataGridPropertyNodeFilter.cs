/*
 * Allows the ColumnHeaders property on data grid proxies in addition to the default names when the
 * target has the Vireo binding keyword; otherwise returns the base result.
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
    /// Class DataGridPropertyNodeFilter.
    /// </summary>
    /// <seealso cref="DefaultControlReferencePropertyNodeFilter" />
	[ExportControlReferencePropertyNodeFilter(typeof(DataGridProxy))]
	public class DataGridPropertyNodeFilter : DefaultControlReferencePropertyNodeFilter
    {
        /// <summary>
        /// Called by the base's IsPropertyItemSupportedUnderTarget with the node's source model
        /// info.
        /// </summary>
        internal override IEnumerable<string> GetAllowedPropertiesForTarget(
            PropertyNodeSourceModelInfo sourceModelInfo)
        {
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword))
            {
                // Starting from an empty sequence and concatenating one array yields exactly
                // ColumnHeaders, so the Vireo result is the nine defaults plus this name, ten in
                // all.
                IEnumerable<string> gridProperties = Enumerable.Empty<string>();
                IEnumerable<string> additionalProperties = new string[] {
                    "ColumnHeaders"};

                gridProperties = gridProperties.Concat(additionalProperties);

                return base.GetAllowedPropertiesForTarget(sourceModelInfo).Concat(gridProperties);
            }
            // Non-Vireo targets reach the default filter's empty sequence.
            return base.GetAllowedPropertiesForTarget(sourceModelInfo);
        }
    }
}
