// Stands in for the host: the runtime graph types, rendering interfaces, skin providers, warm-up
// and table types the graph family's editor side names. Plain: members store what they are given
// and raise their events; the rendering and styling of the runtime are not here. Types the models
// name when they load stay plain classes; the ones made WPF elements here are made by the editor
// side (the digital waveform viewer's model names it in its XAML, which then needs WPF).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NationalInstruments.Core;

namespace NationalInstruments.Controls.Rendering
{
    /// <summary>How a renderable can be rendered.</summary>
    [Flags]
    public enum SupportedRenderModes
    {
        None = 0,
        Direct = 1,
        Retained = 2
    }

    /// <summary>A renderable asks to be rendered again.</summary>
    public class RenderInvalidatedEventArgs : EventArgs
    {
    }

    /// <summary>What a render pass hands each renderable.</summary>
    public class RenderArgs : EventArgs
    {
    }

    /// <summary>Something a graph renders in its plot area.</summary>
    public interface IRenderable
    {
        SupportedRenderModes SupportedRenderModes { get; }

        event EventHandler<RenderInvalidatedEventArgs> Invalidated;

        void Render(RenderArgs renderArgs);
    }
}

namespace NationalInstruments.Controls.Primitives
{
    /// <summary>A graph its axes can be asked about (the parent of an axis).</summary>
    public partial interface IQueryableGraph
    {
    }

    /// <summary>An axis of a cartesian graph.</summary>
    public partial interface ICartesianAxis
    {
        object Label { get; }

        IQueryableGraph GraphParent { get; }
    }
}

namespace NationalInstruments.Controls.Primitives.Tables
{
}

namespace NationalInstruments.Controls.SkinProviders
{
    /// <summary>Finds the skin (resource dictionary) of a runtime control type.</summary>
    public interface ISkinProvider
    {
        /// <summary>The relative path of the skin of <paramref name="controlType"/>.</summary>
        string SkinPathFromType(Type controlType);
    }

    /// <summary>The metadata a skin provider is exported with.</summary>
    public interface ISkinProviderInfo
    {
        string SkinName { get; }
    }
}

namespace NationalInstruments.Controls
{
    public partial class Axis<T> : Primitives.ICartesianAxis
    {
        private Range<T> _range;

        /// <summary>The dependency property of the axis's major grid lines.</summary>
        public static PlatformDependencyProperty MajorGridLinesProperty { get; } = new PlatformDependencyProperty("MajorGridLines", typeof(Axis<T>));

        /// <summary>The range shown; setting it raises <see cref="RangeChanged"/>.</summary>
        public Range<T> Range
        {
            get => _range;
            set
            {
                var oldRange = _range;
                _range = value;
                RangeChanged?.Invoke(this, new ValueChangedEventArgs<Range<T>>(oldRange, value));
            }
        }

        public event EventHandler<ValueChangedEventArgs<Range<T>>> RangeChanged;

        public object Label { get; set; }

        public Primitives.IQueryableGraph GraphParent { get; set; }
    }

    /// <summary>The runtime digital table: shows a digital waveform's samples (a WPF control).</summary>
    public class DigitalTable : Control
    {
        private DigitalWaveform _digitalData;

        /// <summary>The waveform shown; setting it raises <see cref="DigitalDataChanged"/> as a change from the model.</summary>
        public DigitalWaveform DigitalData
        {
            get => _digitalData;
            set => SetDigitalData(value, PropertyChangeSource.Model);
        }

        public bool IsReadOnly { get; set; }

        public event EventHandler<ValueChangedEventArgs<object>> DigitalDataChanged;

        /// <summary>Sets the waveform as a change from <paramref name="source"/> (the view when the user edits it).</summary>
        public void SetDigitalData(DigitalWaveform value, PropertyChangeSource source)
        {
            var oldValue = _digitalData;
            _digitalData = value;
            DigitalDataChanged?.Invoke(this, new ValueChangedEventArgs<object>(oldValue, value) { Source = source });
        }
    }

    /// <summary>The runtime digital waveform viewer: a digital table (a WPF control, as the editor shows it).</summary>
    public class DigitalWaveformViewer : DigitalTable
    {
    }
}

namespace NationalInstruments
{
    /// <summary>The runtime cartesian graph: a WPF element holding its axes and the renderables drawn in it.</summary>
    public partial class Graph : NationalInstruments.Controls.Primitives.LayeredGraph
    {
        private readonly Dictionary<Orientation, object> _defaultAxes = new Dictionary<Orientation, object>();

        /// <summary>The default axis of <paramref name="orientation"/>, made the first time it is asked for.</summary>
        public object GetDefaultAxis(Orientation orientation)
        {
            if (!_defaultAxes.TryGetValue(orientation, out var axis))
            {
                axis = new NationalInstruments.Controls.AxisDouble();
                _defaultAxes.Add(orientation, axis);
                Children.Add(axis);
            }
            return axis;
        }
    }
}

namespace NationalInstruments.Shell
{
    /// <summary>Work the application runs while it starts (exported by plug-ins).</summary>
    public interface IApplicationWarmUp
    {
        IEnumerable<ScheduledActivity> CreateWarmUpActivities(NationalInstruments.Composition.ICompositionHost host);
    }
}

namespace NationalInstruments.Composition
{
    public static class CompositionHostExportExtensions
    {
        /// <summary>The exports of <typeparamref name="T"/> with their metadata; none for a host that is not a MEF container.</summary>
        public static IEnumerable<Lazy<T, TMetadata>> GetExports<T, TMetadata>(this ICompositionHost host) =>
            host is CompositionHost compositionHost
                ? compositionHost.Container.GetExports<T, TMetadata>()
                : Enumerable.Empty<Lazy<T, TMetadata>>();
    }
}

namespace NationalInstruments.Design
{
}
