/*
 * Chooses, for each control proxy type, which property names a property node bound to a control
 * reference may offer. Each class names one proxy type in its export attribute. The numeric text
 * box classes add nothing to NonComplexTypeNumericTextBoxPropertyNodeFilter, while the other
 * classes override GetAllowedPropertiesForTarget. Every override starts from the base class list
 * and, only when TargetBindingKeywords contains VireoTargetBindingKeyword, appends a fixed set of
 * extra names; otherwise it returns the base list unchanged. The results are lazy LINQ sequences,
 * so nothing is enumerated until the caller reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Core;
using NationalInstruments.Dfir;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.PanelRuntime;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Each of the eight integer widths, signed and unsigned, gets an empty subclass. Its only job
    /// is to pair its proxy type, through the attribute, with the shared numeric text box
    /// filtering. A new numeric proxy needs its own subclass and attribute in the same way.
    /// </summary>
    [ExportControlReferencePropertyNodeFilter(typeof(NumericTextBoxInt64Proxy))]
    public class NumericTextBoxInt64PropertyNodeFilter : NonComplexTypeNumericTextBoxPropertyNodeFilter
    {
    }

    [ExportControlReferencePropertyNodeFilter(typeof(NumericTextBoxInt32Proxy))]
    public class NumericTextBoxInt32PropertyNodeFilter : NonComplexTypeNumericTextBoxPropertyNodeFilter
    {
    }

    [ExportControlReferencePropertyNodeFilter(typeof(NumericTextBoxInt16Proxy))]
    public class NumericTextBoxInt16PropertyNodeFilter : NonComplexTypeNumericTextBoxPropertyNodeFilter
    {
    }

    [ExportControlReferencePropertyNodeFilter(typeof(NumericTextBoxInt8Proxy))]
    public class NumericTextBoxInt8PropertyNodeFilter : NonComplexTypeNumericTextBoxPropertyNodeFilter
    {
    }

    [ExportControlReferencePropertyNodeFilter(typeof(NumericTextBoxUInt64Proxy))]
    public class NumericTextBoxUInt64PropertyNodeFilter : NonComplexTypeNumericTextBoxPropertyNodeFilter
    {
    }

    [ExportControlReferencePropertyNodeFilter(typeof(NumericTextBoxUInt32Proxy))]
    public class NumericTextBoxUInt32PropertyNodeFilter : NonComplexTypeNumericTextBoxPropertyNodeFilter
    {
    }

    [ExportControlReferencePropertyNodeFilter(typeof(NumericTextBoxUInt16Proxy))]
    public class NumericTextBoxUInt16PropertyNodeFilter : NonComplexTypeNumericTextBoxPropertyNodeFilter
    {
    }

    [ExportControlReferencePropertyNodeFilter(typeof(NumericTextBoxUInt8Proxy))]
    public class NumericTextBoxUInt8PropertyNodeFilter : NonComplexTypeNumericTextBoxPropertyNodeFilter
    {
    }

    /// <summary>
    /// The Number proxy follows the same pattern; all of its filtering comes from
    /// NonComplexTypeNumericTextBoxPropertyNodeFilter.
    /// </summary>
    [ExportControlReferencePropertyNodeFilter(typeof(NumericTextBoxNumberProxy))]
    public class NumericTextBoxNumberPropertyNodeFilter : NonComplexTypeNumericTextBoxPropertyNodeFilter
    {
    }

    /// <summary>
    /// Unlike the numeric filters, this class and the ones after it derive from
    /// DefaultControlReferencePropertyNodeFilter and widen its list for one target.
    /// </summary>
    [ExportControlReferencePropertyNodeFilter(typeof(PlotProxy))]
    public class PlotPropertyNodeFilter : DefaultControlReferencePropertyNodeFilter
    {
        internal override IEnumerable<string> GetAllowedPropertiesForTarget(PropertyNodeSourceModelInfo sourceModelInfo)
        {
            // The check is a plain Contains on TargetBindingKeywords, so the extra names depend
            // only on that one keyword being present. Any other target sees just the base names.
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword))
            {
                // Concat appends the nine plot names after the base names and does not remove
                // duplicates, so a name the base already returns would be listed twice. A Vireo
                // target gets the base list followed by BarWidth through YAxisIndex, in the order
                // written here.
                return base.GetAllowedPropertiesForTarget(sourceModelInfo)
                    .Concat(new[]
                    {
                    "BarWidth",
                    "Color",
                    "FillStyle",
                    "LineStyle",
                    "LineWidth",
                    "Name",
                    "PointShape",
                    "XAxisIndex",
                    "YAxisIndex"
                    });
            }

            return base.GetAllowedPropertiesForTarget(sourceModelInfo);
        }
    }

    [ExportControlReferencePropertyNodeFilter(typeof(RadialNumericPointerProxy))]
    public class RadialNumericPointerPropertyNodeFilter : DefaultControlReferencePropertyNodeFilter
    {
        internal override IEnumerable<string> GetAllowedPropertiesForTarget(PropertyNodeSourceModelInfo sourceModelInfo)
        {
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword))
            {
                // EnumerableHelper.ToEnumerable wraps the single name so it can be concatenated;
                // for a Vireo target the radial pointer gains only Scale.
                return base.GetAllowedPropertiesForTarget(sourceModelInfo)
                    .Concat(EnumerableHelper.ToEnumerable("Scale"));
            }

            return base.GetAllowedPropertiesForTarget(sourceModelInfo);
        }
    }

    [ExportControlReferencePropertyNodeFilter(typeof(RadioButtonGroupProxy))]
    public class RadioButtonGroupPropertyNodeFilter : DefaultControlReferencePropertyNodeFilter
    {
        internal override IEnumerable<string> GetAllowedPropertiesForTarget(PropertyNodeSourceModelInfo sourceModelInfo)
        {
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword))
            {
                // Only the selected and unselected color names are added; every other radio button
                // group name comes from the base filter.
                return base.GetAllowedPropertiesForTarget(sourceModelInfo)
                    .Concat(new[]
                    {
                    "SelectedColor",
                    "UnselectedColor"
                    });
            }

            return base.GetAllowedPropertiesForTarget(sourceModelInfo);
        }
    }

    [ExportControlReferencePropertyNodeFilter(typeof(RingSelectorProxy))]
    public class RingSelectorPropertyNodeFilter : DefaultControlReferencePropertyNodeFilter
    {
        internal override IEnumerable<string> GetAllowedPropertiesForTarget(PropertyNodeSourceModelInfo sourceModelInfo)
        {
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword))
            {
                // The three ring selector names follow the base names in the order listed.
                return base.GetAllowedPropertiesForTarget(sourceModelInfo)
                    .Concat(new[]
                    {
                        "Items",
                        "ItemsAndValues",
                        "DisabledIndexes"
                    });
            }

            return base.GetAllowedPropertiesForTarget(sourceModelInfo);
        }
    }

    [ExportControlReferencePropertyNodeFilter(typeof(StringControlProxy))]
    public class StringControlPropertyNodeFilter : DefaultControlReferencePropertyNodeFilter
    {
        internal override IEnumerable<string> GetAllowedPropertiesForTarget(PropertyNodeSourceModelInfo sourceModelInfo)
        {
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword))
            {
                // Five string control names are appended, covering wrapping, both scroll bar
                // visibilities, select-on-focus and escape sequence display.
                return base.GetAllowedPropertiesForTarget(sourceModelInfo)
                    .Concat(new[]
                    {
                    "EnableWrap",
                    "HorizontalScrollBarVisibility",
                    "VerticalScrollBarVisibility",
                    "SelectAllOnFocus",
                    "ShowEscapeSequences"
                    });
            }

            return base.GetAllowedPropertiesForTarget(sourceModelInfo);
        }
    }

    [ExportControlReferencePropertyNodeFilter(typeof(TabControlProxy))]
    public class TabControlPropertyNodeFilter : DefaultControlReferencePropertyNodeFilter
    {
        internal override IEnumerable<string> GetAllowedPropertiesForTarget(PropertyNodeSourceModelInfo sourceModelInfo)
        {
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword))
            {
                // ActiveTab and Tab are offered on the tab control's own reference. The names for
                // a single tab item come from TabItemPropertyNodeFilter below.
                return base.GetAllowedPropertiesForTarget(sourceModelInfo)
                    .Concat(new[]
                    {
                    "ActiveTab",
                    "Tab"
                    });
            }

            return base.GetAllowedPropertiesForTarget(sourceModelInfo);
        }
    }

    [ExportControlReferencePropertyNodeFilter(typeof(TabItemProxy))]
    public class TabItemPropertyNodeFilter : DefaultControlReferencePropertyNodeFilter
    {
        internal override IEnumerable<string> GetAllowedPropertiesForTarget(PropertyNodeSourceModelInfo sourceModelInfo)
        {
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword))
            {
                return base.GetAllowedPropertiesForTarget(sourceModelInfo)
                    .Concat(new[]
                    {
                    "Visible",
                    "Enabled",
                    "Name"
                    });
            }

            return base.GetAllowedPropertiesForTarget(sourceModelInfo);
        }
    }

    [ExportControlReferencePropertyNodeFilter(typeof(TextProxy))]
    public class TextControlPropertyNodeFilter : DefaultControlReferencePropertyNodeFilter
    {
        internal override IEnumerable<string> GetAllowedPropertiesForTarget(PropertyNodeSourceModelInfo sourceModelInfo)
        {
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword))
            {
                return base.GetAllowedPropertiesForTarget(sourceModelInfo)
                    .Concat(EnumerableHelper.ToEnumerable("Text"));
            }

            return base.GetAllowedPropertiesForTarget(sourceModelInfo);
        }
    }

    [ExportControlReferencePropertyNodeFilter(typeof(TreeControlProxy))]
    public class TreeControlPropertyNodeFilter : DefaultControlReferencePropertyNodeFilter
    {
        internal override IEnumerable<string> GetAllowedPropertiesForTarget(PropertyNodeSourceModelInfo sourceModelInfo)
        {
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword))
            {
                // EnumerableHelper.Append adds DisabledItems after the three-name array. A Vireo
                // target therefore gets the base names followed by ColumnHeaders, SelectedData,
                // Selection and DisabledItems, four extra names in all.
                return base.GetAllowedPropertiesForTarget(sourceModelInfo)
                    .Concat(EnumerableHelper.Append(
                    new[]
                    {
                    "ColumnHeaders",
                    "SelectedData",
                    "Selection"
                    },
                    "DisabledItems"));
            }

            return base.GetAllowedPropertiesForTarget(sourceModelInfo);
        }
    }

    [ExportControlReferencePropertyNodeFilter(typeof(UrlImageProxy))]
    public class UrlImagePropertyNodeFilter : DefaultControlReferencePropertyNodeFilter
    {
        internal override IEnumerable<string> GetAllowedPropertiesForTarget(PropertyNodeSourceModelInfo sourceModelInfo)
        {
            if (sourceModelInfo.TargetBindingKeywords.Contains(VireoTargetBindingKeyword))
            {
                // URL images gain only HyperlinkUrl, again wrapped as a one-element sequence.
                return base.GetAllowedPropertiesForTarget(sourceModelInfo)
                    .Concat(EnumerableHelper.ToEnumerable("HyperlinkUrl"));
            }

            return base.GetAllowedPropertiesForTarget(sourceModelInfo);
        }
    }
}
