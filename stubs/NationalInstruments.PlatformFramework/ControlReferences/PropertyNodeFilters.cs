// Stand-in for the host: property nodes on control references. A property node lists the properties of
// the referenced control; filters, exported through MEF for one proxy type each, decide which of them the
// node offers for the target the diagram runs on (the plug-in's own export attribute names the proxy type).
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using NationalInstruments.DataTypes;

namespace NationalInstruments.Dfir
{
    /// <summary>What the source model tells a property node about where it runs.</summary>
    public sealed class PropertyNodeSourceModelInfo
    {
        /// <summary>No source model information: filters leave the properties as they are.</summary>
        public static readonly PropertyNodeSourceModelInfo None = new PropertyNodeSourceModelInfo(Enumerable.Empty<string>());

        public PropertyNodeSourceModelInfo(IEnumerable<string> targetBindingKeywords)
        {
            TargetBindingKeywords = targetBindingKeywords.ToList();
        }

        /// <summary>The binding keywords of the target (for example the browser target's).</summary>
        public IReadOnlyList<string> TargetBindingKeywords { get; }
    }

    /// <summary>One property node placed on a diagram.</summary>
    public sealed class PropertyNodeInstance
    {
        public PropertyNodeInstance(PropertyNodeSourceModelInfo sourceModelInfo)
        {
            SourceModelInfo = sourceModelInfo;
        }

        public PropertyNodeSourceModelInfo SourceModelInfo { get; }
    }

    /// <summary>How a property node offers a property.</summary>
    [Flags]
    public enum PropertyItemOptions
    {
        None = 0,
        Browsable = 1
    }

    /// <summary>One step of a property path: the member's name and the kind of its type.</summary>
    public sealed class PropertyPathSegment
    {
        public PropertyPathSegment(string memberName, NITypeKind memberKind)
        {
            MemberName = memberName;
            MemberKind = memberKind;
        }

        public string MemberName { get; }

        public NITypeKind MemberKind { get; }
    }

    /// <summary>A property a node can offer: its path from the control (XScale.Range) and its options.</summary>
    public sealed class PropertyItem
    {
        public PropertyItem(IEnumerable<PropertyPathSegment> path, PropertyItemOptions options)
        {
            Path = path.ToList();
            Options = options;
        }

        public IReadOnlyList<PropertyPathSegment> Path { get; }

        public PropertyItemOptions Options { get; set; }

        public override string ToString() => string.Join(".", Path.Select(segment => segment.MemberName));
    }

    /// <summary>Changes the options of the properties a node offers.</summary>
    public abstract class PropertyNodeFilter : IPropertyNodeFilter
    {
        protected PropertyNodeFilter(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public abstract void FilterProperties(PropertyNodeInstance instance, PropertyItem[] properties);
    }
}
