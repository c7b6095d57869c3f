// Stand-in for the host: the types the plug-in uses from the runtime's smaller namespaces
// (proxies of the numeric controls, XML namespace names, cluster values, and a few enums and
// attributes). A namespace the plug-in only imports, with no type of it in use, holds one
// empty marker class so that the using directive resolves.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NationalInstruments.Controls
{
    /// <summary>XML namespace of the plug-in's panel document elements (used by the knob).</summary>
    public static class ModelResolver
    {
        public const string DesignNamespace = "http://www.ni.com/Controls.LabVIEW.Design";
    }

    /// <summary>Attached-property owner named in XAML as ViewAppearance.RenderIndicator.</summary>
    public static partial class ViewAppearance
    {
    }

    /// <summary>How a scale adjusts its range to the data: one shared instance per way, known by name.</summary>
    public sealed class RangeAdjuster : IEquatable<RangeAdjuster>
    {
        private RangeAdjuster(string name)
        {
            Name = name;
        }

        public static RangeAdjuster None { get; } = new RangeAdjuster(nameof(None));
        public static RangeAdjuster FitExactly { get; } = new RangeAdjuster(nameof(FitExactly));
        public static RangeAdjuster FitLoosely { get; } = new RangeAdjuster(nameof(FitLoosely));
        public static RangeAdjuster FitVisibleExactly { get; } = new RangeAdjuster(nameof(FitVisibleExactly));
        public static RangeAdjuster FitVisibleLoosely { get; } = new RangeAdjuster(nameof(FitVisibleLoosely));
        public static RangeAdjuster GrowExactly { get; } = new RangeAdjuster(nameof(GrowExactly));
        public static RangeAdjuster GrowLoosely { get; } = new RangeAdjuster(nameof(GrowLoosely));
        public static RangeAdjuster ContinuousChart { get; } = new RangeAdjuster(nameof(ContinuousChart));

        private static readonly RangeAdjuster[] _all =
            { None, FitExactly, FitLoosely, FitVisibleExactly, FitVisibleLoosely, GrowExactly, GrowLoosely, ContinuousChart };

        public string Name { get; }

        public bool Equals(RangeAdjuster other) => other is not null && other.Name == Name;
        public override bool Equals(object obj) => obj is RangeAdjuster other && Equals(other);
        public override int GetHashCode() => Name.GetHashCode(StringComparison.Ordinal);
        public override string ToString() => Name;

        public static RangeAdjuster Parse(string name) =>
            _all.FirstOrDefault(a => a.Name == name) ?? throw new FormatException("Not a range adjuster: " + name);
    }
}

namespace NationalInstruments.Controls.MocControls
{
    /// <summary>Marks the namespace; the plug-in imports it but takes no type from it.</summary>
    public static class MocControlsNamespaceMarker { }
}

namespace NationalInstruments.Controls.Implementation
{
    /// <summary>XML namespaces of the controls' documents.</summary>
    public static class ControlsXmlNamespaces
    {
        public const string ControlsDesignNamespace = "http://www.ni.com/Controls.LabVIEW.Design";
    }
}

namespace NationalInstruments.Controls.ImplementationPrimitives
{
    /// <summary>XML namespaces of the runtime's XAML.</summary>
    public static class PrimitiveXmlNamespaces
    {
        public const string Presentation = "http://schemas.ni.com/controls/2009/xaml/presentation";
    }
}

namespace NationalInstruments.Controls.Editor
{
    /// <summary>The XML namespace the numeric text box's document element is read from.</summary>
    public static class XmlNameSpaceResolver
    {
        public const string SupportedNamespace = "http://www.ni.com/Controls.LabVIEW.Design";
    }
}

namespace NationalInstruments.Utilities
{
    /// <summary>Constants of the controls' documents.</summary>
    public static class ControlConstants
    {
        public const string ControlDesignNamespace = "http://www.ni.com/Controls.LabVIEW.Design";
    }
}

namespace Foundation
{
    /// <summary>Asks a linker to keep the marked type (and, with AllMembers, all its members). Marker only.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
        public bool Conditional { get; set; }
    }
}

namespace NationalInstruments.DataValues
{
    /// <summary>A cluster value: named fields in order.</summary>
    public interface ICluster
    {
        IReadOnlyList<string> FieldNames { get; }
        IReadOnlyList<object> FieldValues { get; }
        int Count { get; }
        object this[string fieldName] { get; }

        /// <summary>The value of the field at <paramref name="index"/>; a field's value can be replaced.</summary>
        object this[int index] { get; set; }
    }

    /// <summary>A cluster built at run time: fixed field names, replaceable field values; value equality (field names and values).</summary>
    public sealed class DynamicCluster : ICluster, IEquatable<DynamicCluster>, IDeepCopyData
    {
        private readonly object[] _values;

        public DynamicCluster(IEnumerable<string> fieldNames, IEnumerable<object> fieldValues)
        {
            FieldNames = fieldNames.ToArray();
            _values = fieldValues.ToArray();
            FieldValues = _values;
            if (FieldNames.Count != FieldValues.Count)
                throw new ArgumentException("Each field needs one value.", nameof(fieldValues));
        }

        public IReadOnlyList<string> FieldNames { get; }
        public IReadOnlyList<object> FieldValues { get; }

        public int Count => FieldNames.Count;

        public object this[string fieldName]
        {
            get
            {
                var index = FieldNames.ToList().IndexOf(fieldName);
                if (index < 0)
                    throw new KeyNotFoundException(fieldName);
                return FieldValues[index];
            }
        }

        public object this[int index]
        {
            get => _values[index];
            set => _values[index] = value;
        }

        /// <summary>A new cluster with the same names and values (values that are data are copied deeply too).</summary>
        public object DeepCopy() =>
            new DynamicCluster(FieldNames, _values.Select(value => value is IDeepCopyData data ? data.DeepCopy() : value));

        public bool Equals(DynamicCluster other) =>
            other is not null && FieldNames.SequenceEqual(other.FieldNames) && FieldValues.SequenceEqual(other.FieldValues);

        public override bool Equals(object obj) => obj is DynamicCluster other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(FieldNames.Count, FieldNames.FirstOrDefault());

        public override string ToString() =>
            "{" + string.Join(", ", FieldNames.Select((name, i) => name + "=" + Convert.ToString(FieldValues[i], System.Globalization.CultureInfo.InvariantCulture))) + "}";
    }
}

namespace NationalInstruments.Controls.Rendering
{
    /// <summary>
    /// Where a plot's fill starts: an enumeration object (one shared instance per baseline, null for
    /// none), written and read by its name.
    /// </summary>
    public sealed class FillBaseline
    {
        public static readonly FillBaseline Zero = new FillBaseline(nameof(Zero));
        public static readonly FillBaseline NegativeInfinity = new FillBaseline(nameof(NegativeInfinity));
        public static readonly FillBaseline PositiveInfinity = new FillBaseline(nameof(PositiveInfinity));

        private readonly string _name;

        private FillBaseline(string name)
        {
            _name = name;
        }

        /// <summary>The baseline of that name.</summary>
        public static FillBaseline Parse(string name)
        {
            switch (name)
            {
                case nameof(Zero):
                    return Zero;
                case nameof(NegativeInfinity):
                    return NegativeInfinity;
                case nameof(PositiveInfinity):
                    return PositiveInfinity;
                default:
                    throw new System.FormatException("No fill baseline is named '" + name + "'.");
            }
        }

        public override string ToString() => _name;
    }
}

namespace NationalInstruments.Controls.Gauges
{
    /// <summary>The runtime status indicator control.</summary>
    public class StatusIndicator { }
}

namespace NationalInstruments.Controls.NativeTarget
{
    /// <summary>Whether a cursor legend gets the cursor context menu.</summary>
    public static class CursorLegendCommandHost
    {
        private static readonly ConditionalWeakTable<object, object> _attached = new ConditionalWeakTable<object, object>();

        public static void SetAttachContextMenu(object legend, bool attach)
        {
            _attached.AddOrUpdate(legend, attach);
        }

        public static bool GetAttachContextMenu(object legend) =>
            _attached.TryGetValue(legend, out var value) && (bool)value;
    }
}

namespace NationalInstruments.Utility.ExceptionHandling
{
    /// <summary>Service that tells which controls of a panel are grouped.</summary>
    public interface IGroupedControlInfoService
    {
    }
}

namespace NationalInstruments.ExecutionFramework
{
    /// <summary>How many items a selector lets the user select.</summary>
    public enum MultipleSelectionModes
    {
        SelectionOff
    }
}

namespace NationalInstruments.Compiler
{
    /// <summary>Whether a terminal takes data in or gives it out.</summary>
    public enum Direction
    {
        Input,
        Output
    }
}

// Namespaces the plug-in imports without using a type from them.
namespace NationalInstruments.Controls.Legacy
{
    /// <summary>Marker: the plug-in uses no type of this namespace.</summary>
    public static class LegacyNamespaceMarker { }
}

namespace NationalInstruments.Controls.Legacy.DataAdapters
{
    /// <summary>Marker: the plug-in uses no type of this namespace.</summary>
    public static class DataAdaptersNamespaceMarker { }
}

namespace NationalInstruments.Controls.Booleans
{
    /// <summary>Marker: the plug-in uses no type of this namespace.</summary>
    public static class BooleansNamespaceMarker { }
}

namespace NationalInstruments.Controls.TypeGeneration
{
    /// <summary>Marker: the plug-in uses no type of this namespace.</summary>
    public static class TypeGenerationNamespaceMarker { }
}

namespace NationalInstruments.Controls.TypeGeneration.Html
{
    /// <summary>Marker: the plug-in uses no type of this namespace.</summary>
    public static class HtmlTypeGenerationNamespaceMarker { }
}

namespace NationalInstruments.Compiler.Libraries
{
    /// <summary>Marker: the plug-in uses no type of this namespace.</summary>
    public static class LibrariesNamespaceMarker { }
}

namespace NationalInstruments.SourceModel.Highlight
{
    /// <summary>Marker: the plug-in uses no type of this namespace.</summary>
    public static class HighlightNamespaceMarker { }
}
