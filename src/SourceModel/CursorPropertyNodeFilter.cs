/*
 * Decides which cursor properties stay usable on a Vireo-keyword target. Two arrays, cursor-level
 * names and appearance names, are joined with Concat and appended to the default list, so the
 * inherited Contains check sees sixteen entries.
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
    /// Class CursorPropertyNodeFilter.
    /// </summary>
    /// <seealso cref="DefaultControlReferencePropertyNodeFilter" />
	[ExportControlReferencePropertyNodeFilter(typeof(CursorProxy))]
	public class CursorPropertyNodeFilter : DefaultControlReferencePropertyNodeFilter
    {
        internal override IEnumerable<string> GetAllowedPropertiesForTarget(
            PropertyNodeSourceModelInfo sourceModelInfo)
        {
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword))
            {
                // Visible also appears in the base defaults, so it is listed twice; the Contains
                // lookup gives the same answer despite the repeat.
                IEnumerable<string> cursorProperties = new string[] { "Name",
                                                                      "Visible",
                                                                      "XPosition",
                                                                      "YPosition"};
                // Color, TargetShape and CrosshairStyle are kept in the array named axisProperties
                // and merged into the cursor names before the base list is prepended.
                IEnumerable<string> axisProperties = new string[] { "Color",
                                                                    "TargetShape",
                                                                    "CrosshairStyle"};
                cursorProperties = cursorProperties.Concat(axisProperties);

                // The default names come first, followed by the seven cursor names.
                return base.GetAllowedPropertiesForTarget(sourceModelInfo).Concat(cursorProperties);
            }

            return base.GetAllowedPropertiesForTarget(sourceModelInfo);
        }
    }
}
