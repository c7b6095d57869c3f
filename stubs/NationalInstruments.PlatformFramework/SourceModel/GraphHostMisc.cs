// Stand-in for the host: helpers, services, runtime attached-property owners and generation
// members that the graph models use. Plain: values stored, names written as given, no WPF behaviour
// beyond naming dependency properties.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Json;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using NationalInstruments.Controls;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;

namespace NationalInstruments
{
    /// <summary>Converts between the model's visibility and WPF's.</summary>
    public static class SMVisibilityConverter
    {
        public static Visibility ToVisibility(SMVisibility visibility) => visibility switch
        {
            SMVisibility.Hidden => Visibility.Hidden,
            SMVisibility.Collapsed => Visibility.Collapsed,
            _ => Visibility.Visible
        };

        public static SMVisibility FromVisibility(Visibility visibility) => visibility switch
        {
            Visibility.Hidden => SMVisibility.Hidden,
            Visibility.Collapsed => SMVisibility.Collapsed,
            _ => SMVisibility.Visible
        };
    }

    /// <summary>The values of an enum type.</summary>
    public static class EnumUtility
    {
        public static IEnumerable<T> GetValues<T>() where T : struct, Enum => Enum.GetValues(typeof(T)).Cast<T>();
    }

    /// <summary>Whether a value can be converted to another type.</summary>
    public static class DataConverter
    {
        public static bool CanConvert(object value, Type targetType)
        {
            if (value == null)
            {
                return !targetType.IsValueType;
            }
            if (targetType.IsInstanceOfType(value))
            {
                return true;
            }
            return value is IConvertible && (targetType.IsPrimitive || targetType == typeof(decimal));
        }
    }

    /// <summary>A serializer for a property whose value is not a plain value (data held by the control); it writes nothing.</summary>
    public sealed class NonValueExpressionSerializer : NationalInstruments.SourceModel.Persistence.BasePropertySerializer
    {
        public static readonly NonValueExpressionSerializer StaticInstance = new NonValueExpressionSerializer();

        public override void Generate(NationalInstruments.DynamicProperties.SerializablePropertySymbol symbol, NationalInstruments.SourceModel.Persistence.IElementPropertyGenerator generator, object value)
        {
        }

        public override bool TryParse(NationalInstruments.DynamicProperties.SerializablePropertySymbol symbol, NationalInstruments.SourceModel.Persistence.IElementPropertyParser parser, out object value)
        {
            value = null;
            return false;
        }
    }

    /// <summary>An analog waveform: evenly timed samples.</summary>
    public sealed class AnalogWaveform<T>
    {
        public AnalogWaveform(int sampleCount)
        {
            Samples = new T[sampleCount];
        }

        public T[] Samples { get; }

        public PrecisionWaveformTiming PrecisionTiming { get; set; }
    }

    /// <summary>The timing of a waveform: start and interval.</summary>
    public sealed class PrecisionWaveformTiming
    {
        private PrecisionWaveformTiming(PrecisionTimeSpan interval, PrecisionDateTime start)
        {
            Interval = interval;
            Start = start;
        }

        public PrecisionTimeSpan Interval { get; }

        public PrecisionDateTime Start { get; }

        public static PrecisionWaveformTiming CreateWithRegularInterval(PrecisionTimeSpan interval, PrecisionDateTime start) =>
            new PrecisionWaveformTiming(interval, start);
    }

    public static class WaveformHelpers
    {
        public static AnalogWaveform<T> CreateAnalogWaveform<T>(int sampleCount, int startIndex) => new AnalogWaveform<T>(sampleCount);
    }

    /// <summary>Collection, string and number helpers the plug-in uses.</summary>
    public static class GraphHostExtensions
    {
        /// <summary>The position of <paramref name="item"/> in the sequence (compared with Equals); -1 when it is not there.</summary>
        public static int IndexOf(this System.Collections.IEnumerable items, object item) =>
            NationalInstruments.Core.ListHelper.IndexOf(items, item);

        public static int IndexOf<T>(this IEnumerable<T> items, T item)
        {
            int index = 0;
            foreach (var candidate in items)
            {
                if (EqualityComparer<T>.Default.Equals(candidate, item))
                {
                    return index;
                }
                index++;
            }
            return -1;
        }

        public static ReadOnlyCollection<T> ToReadOnlyCollection<T>(this IEnumerable<T> items) => new ReadOnlyCollection<T>(items.ToList());

        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
            {
                collection.Add(item);
            }
        }

        public static string ToInvariantString(this int value) => value.ToString(CultureInfo.InvariantCulture);

        public static string GetSubstringOrSpan(this string text, int startIndex, int length) => text.Substring(startIndex, length);
    }
}

namespace NationalInstruments.DataTypes
{
    /// <summary>Waveform, array and void queries on data types.</summary>
    public static class GraphNITypeExtensions
    {
        public static bool IsVoid(this NIType type) => type.Kind == NITypeKind.Void;

        public static bool IsAnalogWaveform(this NIType type) => type.Kind == NITypeKind.AnalogWaveform;

        public static bool IsComplexAnalogWaveform(this NIType type) =>
            type.IsAnalogWaveform() && (type.ElementType.IsComplexDouble() || type.ElementType.IsComplexSingle());

        public static bool IsDigitalWaveform(this NIType type) => type.Kind == NITypeKind.DigitalWaveform;

        public static bool IsDigitalTable(this NIType type) => type.Kind == NITypeKind.DigitalTable;

        public static bool IsWaveform(this NIType type) => type.IsAnalogWaveform() || type.IsDigitalWaveform();

        /// <summary>The sample type of an analog waveform; Unset for any other type.</summary>
        public static NIType GetAnalogWaveformSampleType(this NIType type) => type.IsAnalogWaveform() ? type.ElementType : NIType.Unset;

        /// <summary>The analog waveform whose samples are of this type.</summary>
        public static NIType GetAnalogWaveformFromSample(this NIType sampleType) => NITypes.Factory.AnalogWaveformOf(sampleType);

        public static NIType GetElementTypeUsingEphemeral(this NIType type) => PFTypes.GetElementTypeUsingEphemeral(type);

        public static int GetRank(this NIType type) => type.IsArray() ? type.Rank : 0;
    }
}

namespace NationalInstruments.SourceModel
{
    /// <summary>Options of a generation for a dynamic (run-time created) control.</summary>
    public sealed class DynamicControlGenerationOptions
    {
        public bool IsGeneratingForDynamicControl { get; set; }
    }

    /// <summary>A transaction in progress.</summary>
    public interface IActiveTransaction : IDisposable
    {
        /// <summary>Ends the transaction; gives it back as a committed one.</summary>
        ICompletedTransaction Commit();
    }

    /// <summary>A committed transaction, whose changes can be put back.</summary>
    public interface ICompletedTransaction
    {
        /// <summary>Puts back every change the transaction made.</summary>
        void RevertCommittedNestedTransaction();

        /// <summary>Whether the changes can still be put back (the transaction was committed and not reverted yet).</summary>
        bool CanRevertCommittedNestedTransaction { get; }
    }


    /// <summary>A control as the panel sees it, with its label.</summary>
    public interface PanelControl
    {
        Element Model { get; }

        /// <summary>The label element of the control.</summary>
        IViewElement Label { get; }
    }

    /// <summary>The stand-in's panel control: the element, without a label.</summary>
    internal sealed class ElementPanelControl : PanelControl
    {
        internal ElementPanelControl(Element model)
        {
            Model = model;
        }

        public Element Model { get; }

        /// <summary>The label element of the control; the stand-in's controls have none.</summary>
        public IViewElement Label => null;
    }

    public static class PanelControlExtensions
    {
        public static PanelControl ToPanelControl(this Element element) => new ElementPanelControl(element);

        /// <summary>True when the element belongs to a strict type definition; the stand-in has none.</summary>
        public static bool IsConnectedToStrictTypeDefinition(this Element element) => false;

        /// <summary>Moves the element under <paramref name="newOwner"/>.</summary>
        public static void ReparentUnder(this Element element, Element newOwner) => newOwner.AddChild(element);

        /// <summary>Generates the element's runtime XAML through its generation helper.</summary>
        public static TypelessXamlElement GenerateXamlForModel(this UIModel model, XamlGenerationContext context) =>
            XamlGenerationHelper.GenerateXamlForModel(model, context);

        /// <summary>Writes the expression's value as the attribute <paramref name="attribute"/> of <paramref name="element"/>.</summary>
        public static void GenerateXaml(this PropertyExpression expression, UIModel owner, PropertySymbol symbol, TypelessXamlElement element,
            NameWithNamespace attribute, XamlGenerationContext context)
        {
            element.AttributePropertyValues[attribute] = expression.CurrentValue;
        }

        /// <summary>Adds the component's XAML as the property element <paramref name="componentName"/> of the parent.</summary>
        public static void AddSimpleComponent(this TypelessXamlElement parentXaml, TypelessXamlElement componentXaml, string componentName)
        {
            parentXaml.ElementPropertyValues[new NameWithNamespace(componentName, parentXaml.ParsedType.Namespace)] = componentXaml;
        }

        /// <summary>Describes the types of the element's bound properties, for the data type the element owns (Unset if none).</summary>
        public static IDescribePropertyType GetPropertyTypeDescriber(this Element element, string ignored = null) =>
            element.QueryService<IDescribePropertyTypeProvider>().FirstOrDefault()?.CreateDescriber(
                (element as IDataTypeReferenceOwner)?.GetOwnedDataType(null) ?? NIType.Unset);
    }
}

namespace NationalInstruments.Controls
{
    // Axes of each value type, and the other runtime graph parts named by type.
    public partial class Axis<T> : Primitives.RangeScale { }
    public class AxisInt8 : Axis<sbyte> { }
    public class AxisUInt8 : Axis<byte> { }
    public class AxisInt16 : Axis<short> { }
    public class AxisUInt16 : Axis<ushort> { }
    public class AxisInt32 : Axis<int> { }
    public class AxisUInt32 : Axis<uint> { }
    public class AxisInt64 : Axis<long> { }
    public class AxisUInt64 : Axis<ulong> { }
    public class AxisSingle : Axis<float> { }
    public class AxisDouble : Axis<double> { }
    public class AxisDateTime : Axis<PrecisionDateTime> { }
    public partial class GridLines { }
    public partial class ColorScaleMarker { }
    public partial class ColorScaleDouble : Primitives.ColorScaleBase { }
    public partial class DigitalSignalPlot : Primitives.PlotBase { }
    public class AngularValueFormatter : ValueFormatter { }

    public class RadialAxis
    {
        public object MajorDivisions { get; set; }
    }

    /// <summary>Converts a range to and from its text.</summary>
    public class RangeConverter : System.ComponentModel.TypeConverter
    {
        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType) =>
            destinationType == typeof(string) || base.CanConvertTo(context, destinationType);

        /// <summary>A range as "minimum, maximum" in the culture given.</summary>
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is IFormattable formattable)
            {
                return formattable.ToString(null, culture ?? CultureInfo.InvariantCulture);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    // Attached-property owners named in the generated XAML.
    public static partial class GraphContextMenuManager
    {
        public static readonly DependencyProperty AttachContextMenuProperty = Attached("AttachContextMenu", typeof(bool));
        public static readonly DependencyProperty CursorLegendProperty = Attached("CursorLegend", typeof(object));
        public static readonly DependencyProperty PlotLegendProperty = Attached("PlotLegend", typeof(object));
        public static readonly DependencyProperty ScaleLegendProperty = Attached("ScaleLegend", typeof(object));
        public static readonly DependencyProperty GraphToolsProperty = Attached("GraphTools", typeof(object));
        public static readonly DependencyProperty LabelProperty = Attached("Label", typeof(object));

        private static DependencyProperty Attached(string name, Type type) =>
            DependencyProperty.RegisterAttached(name, type, typeof(GraphContextMenuManager));
    }

    public static partial class LVRuntimeGraphManager
    {
        public static readonly DependencyProperty GraphProperty =
            DependencyProperty.RegisterAttached("Graph", typeof(object), typeof(LVRuntimeGraphManager));
    }

    public static partial class ScaleLegendCommandHost
    {
        public static readonly DependencyProperty ActualAdjusterProperty =
            DependencyProperty.RegisterAttached("ActualAdjuster", typeof(object), typeof(ScaleLegendCommandHost));

        public static readonly DependencyProperty DisableMappingChangesProperty =
            DependencyProperty.RegisterAttached("DisableMappingChanges", typeof(bool), typeof(ScaleLegendCommandHost));
    }

    public static partial class AxisHelpers
    {
        public static readonly DependencyProperty OwnerIsChartProperty =
            DependencyProperty.RegisterAttached("OwnerIsChart", typeof(bool), typeof(AxisHelpers));
    }

    public static partial class GraphConfiguration
    {
        public static readonly DependencyProperty IsAntiAliasedProperty =
            DependencyProperty.RegisterAttached("IsAntiAliased", typeof(bool), typeof(GraphConfiguration), new PropertyMetadata(true));

        public static readonly DependencyProperty MetadataAlwaysOverridesPlotLabelsProperty =
            DependencyProperty.RegisterAttached("MetadataAlwaysOverridesPlotLabels", typeof(bool), typeof(GraphConfiguration), new PropertyMetadata(false));
    }

    public static class GraphRenderProperties
    {
        public static readonly RenderProperty ScaleLegendAutoScaleImageProperty = new RenderProperty("ScaleLegendAutoScaleImage", typeof(GraphRenderProperties));
        public static readonly RenderProperty ScaleLegendLockAutoScaleImageProperty = new RenderProperty("ScaleLegendLockAutoScaleImage", typeof(GraphRenderProperties));
        public static readonly RenderProperty ScaleLegendUnlockAutoScaleImageProperty = new RenderProperty("ScaleLegendUnlockAutoScaleImage", typeof(GraphRenderProperties));
    }

    /// <summary>The JSON forms of graph values for the web.</summary>
    public static class ControlsJsonDataTypeSerializer
    {
        public static JsonValue SerializeValueFormatter(object formatter) => formatter?.ToString();

        public static JsonValue SerializePlotAreaMargin(SMThickness margin) =>
            string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}", margin.Left, margin.Top, margin.Right, margin.Bottom);

        public static JsonValue SerializeRangeAdjuster(RangeAdjuster adjuster) => adjuster?.ToString();

        public static JsonValue SerializeGraphValue(UIModel model, PropertySymbol symbol, object value) =>
            value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);

        public static JsonValue SerializeGraphValue(UIModel model, PropertySymbol symbol, NIType type, IHtmlGenerationContext context) =>
            type?.ToString();
    }
}

namespace NationalInstruments.Controls.Runtime
{
}

namespace NationalInstruments.SourceModel
{
    /// <summary>Further ways to write a property for the web, as the graph generators use them.</summary>
    public static class GraphPropertyGenerationExtensions
    {
        /// <summary>Writes whether the visibility (or, when it is null, the default) is Visible.</summary>
        public static bool GenerateVisibility(this HtmlPropertyGenerationContext context, string attributeName, Enum visibility, Enum defaultVisibility) =>
            context.GenerateVisibility(attributeName, visibility ?? defaultVisibility);

        public static bool GenerateVisibility(this JsonPropertyGenerationContext context, string attributeName, Enum visibility, Enum defaultVisibility) =>
            context.GenerateVisibility(attributeName, visibility ?? defaultVisibility);

        public static bool GenerateDouble(this HtmlPropertyGenerationContext context, string attributeName, double value) =>
            Set(context, attributeName, value);

        public static bool GenerateDouble(this JsonPropertyGenerationContext context, string attributeName, double value) =>
            Set(context, attributeName, value);

        public static bool GenerateLowerString(this HtmlPropertyGenerationContext context, string attributeName, object value) =>
            Set(context, attributeName, Lower(value));

        public static bool GenerateLowerString(this JsonPropertyGenerationContext context, string attributeName, object value) =>
            Set(context, attributeName, Lower(value));

        public static bool GenerateBrush(this HtmlPropertyGenerationContext context, string attributeName, SMBrush brush) =>
            Set(context, attributeName, brush?.ToString());

        public static bool GenerateBrush(this JsonPropertyGenerationContext context, string attributeName, SMBrush brush) =>
            Set(context, attributeName, brush?.ToString());

        /// <summary>Writes the id of the element the property refers to.</summary>
        public static bool GenerateContentIdentifier(this HtmlPropertyGenerationContext context, string attributeName, PropertyExpression expression) =>
            Set(context, attributeName, ReferencedId(expression));

        public static bool GenerateContentIdentifier(this JsonPropertyGenerationContext context, string attributeName, PropertyExpression expression) =>
            Set(context, attributeName, ReferencedId(expression));

        private static string Lower(object value) => value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture).ToLowerInvariant();

        private static string ReferencedId(PropertyExpression expression) => expression?.CurrentValue switch
        {
            null => null,
            Element element => element.Identifier.IdToString(),
            var other => Convert.ToString(other, CultureInfo.InvariantCulture)
        };

        private static bool Set(IHtmlPropertyGenerationContext context, string attributeName, JsonValue value)
        {
            context.AttributeName = attributeName;
            context.AttributeValue = value;
            return true;
        }
    }
}
