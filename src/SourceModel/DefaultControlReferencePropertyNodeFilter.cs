using NationalInstruments.Controls.MocControls;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Dfir;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelRuntime;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Default Property filter for a control reference
    /// By default it filters out every property that was usable in the old clusterified architecture
    /// </summary>
    [ExportControlReferencePropertyNodeFilter(typeof(ControlReferenceProxy))]
    public class DefaultControlReferencePropertyNodeFilter : PropertyNodeFilter
    {
        /// <summary>
        /// The binding keyword for a vireo interop target
        /// </summary>
        protected const string VireoTargetBindingKeyword = "VireoBrowserTarget";

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultControlReferencePropertyNodeFilter" /> class.
        /// </summary>
        public DefaultControlReferencePropertyNodeFilter() : base(string.Empty)
        {

        }

        /// <summary>
        /// Filters the properties.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="properties">The properties.</param>
        public override void FilterProperties(PropertyNodeInstance instance, PropertyItem[] properties)
        {
            // Without source model info the items are left as they are, with no target check at
            // all.
            if (PropertyNodeSourceModelInfo.None == instance.SourceModelInfo)
            {
                return;
            }

            for (var i = 0; i < properties.Length; ++i)
            {
                if (!IsPropertyItemSupportedUnderTarget(instance.SourceModelInfo, properties[i]))
                {
                    // This assigns rather than adds, so any other options an unsupported item had
                    // are replaced by Browsable alone.
                    properties[i].Options = PropertyItemOptions.Browsable;
                }
            }
        }

        /// <summary>
        /// Determines whether [is property item supported under target] [the specified source model information].
        /// </summary>
        /// <param name="sourceModelInfo">The source model information.</param>
        /// <param name="propertyItem">The property item.</param>
        /// <returns><c>true</c> if [is property item supported under target] [the specified source model information]; otherwise, <c>false</c>.</returns>
        protected virtual bool IsPropertyItemSupportedUnderTarget(PropertyNodeSourceModelInfo sourceModelInfo, PropertyItem propertyItem)
        {
            // The name list is consulted only for browser targets while VireoRuntimeSupport
            // readiness is not allowed. Once it is allowed, browser targets fall through to the
            // reference-cluster check below.
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword)
                && !CodeReadinessSupport.AllowReadiness(CodeReadiness.VireoRuntimeSupport))
            {
                // Only the last path segment is compared. For a path XScale.Range, "Range" is
                // looked up, not "XScale". The path must not be empty, since Last throws on an
                // empty sequence.
                return GetAllowedPropertiesForTarget(sourceModelInfo).Contains(propertyItem.Path.Last().MemberName);
            }
            else
            {
                // Outside that case, an item passes unless its first path segment is an untyped
                // reference cluster. First also requires a non-empty path.
                return propertyItem.Path.First().MemberKind != NITypeKind.UntypedReferenceCluster;
            }
        }

        /// <summary>
        /// Subclasses extend this list per proxy type. The shown overrides all add names only when
        /// the Vireo keyword is present.
        /// </summary>
        internal virtual IEnumerable<string> GetAllowedPropertiesForTarget(PropertyNodeSourceModelInfo sourceModelInfo)
        {
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword))
            {
                // These nine names are allowed for every control on browser targets. Subclass
                // lists are appended to them.
                return new List<string>()
                {
                     "Disabled",
                     "KeyFocus",
                     "Label",
                     "Position",
                     "Size",
                     nameof(NumericPointerProxy.Value),
                     "ValueSignaling",
                     "Visible",
                     "TotalBounds"
                };
            }
            // Non-browser targets get an empty list, and so do all the subclasses, since they
            // return the base result.
            return Enumerable.Empty<string>();
        }
    }
}
