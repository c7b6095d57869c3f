// Stands in for the host: command and editor helpers the graph editor names (font and time
// format editors, attached properties of the runtime graph parts, interactive transactions of
// view models, dispatching). Plain: attached values are stored on the element, helpers add the
// commands they are given.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;
using NationalInstruments.Controls.Shell;

namespace NationalInstruments.SourceModel
{
    public sealed partial class TransactionManager
    {
        /// <summary>Ends (commits) the interactive transaction of <paramref name="owner"/>.</summary>
        public void EndInteractiveTransaction(IInteractiveTransactionOwner owner) => EndInteractiveTransaction(owner, false);

        /// <summary>Where observers of models register.</summary>
        public ModelNotificationManager NotificationManager => ModelNotificationManager.Instance;
    }
}

namespace NationalInstruments.Design
{
    public static partial class ContentFontSettingCommand
    {
        public static readonly ICommandEx UIComponentModelContentFontFamilyCommand =
            new ShellRelayCommand { UniqueId = "ContentFontSetting:UIComponentModelContentFontFamily", LabelTitle = "ContentFontFamily" };

        public static readonly ICommandEx UIComponentModelContentFontSizeCommand =
            new ShellRelayCommand { UniqueId = "ContentFontSetting:UIComponentModelContentFontSize", LabelTitle = "ContentFontSize" };

        public static readonly ICommandEx UIComponentModelContentFontStyleCommand =
            new ShellRelayCommand { UniqueId = "ContentFontSetting:UIComponentModelContentFontStyle", LabelTitle = "ContentFontStyle" };

        public static readonly ICommandEx UIComponentModelLabelFontFamilyCommand =
            new ShellRelayCommand { UniqueId = "ContentFontSetting:UIComponentModelLabelFontFamily", LabelTitle = "LabelFontFamily" };

        public static readonly ICommandEx UIComponentModelLabelFontSizeCommand =
            new ShellRelayCommand { UniqueId = "ContentFontSetting:UIComponentModelLabelFontSize", LabelTitle = "LabelFontSize" };

        public static readonly ICommandEx UIComponentModelLabelFontStyleCommand =
            new ShellRelayCommand { UniqueId = "ContentFontSetting:UIComponentModelLabelFontStyle", LabelTitle = "LabelFontStyle" };
    }

    /// <summary>Adds a font editor (family, size, style commands) to a command context.</summary>
    public static class FontEditorHelpers
    {
        public static void AddFontEditor(ICommandPresentationContext context, params ICommandEx[] commands)
        {
            foreach (var command in commands)
            {
                context.Add(command);
            }
        }
    }

    /// <summary>Adds a time format editor for a command to a command context.</summary>
    public static class TimeValueFormatterEditorHelpers
    {
        public static void AddTimeValueFormatEditor(ICommandPresentationContext context, ICommandEx command) => context.Add(command);
    }

    public static class GraphCommandPresentationExtensions
    {
        /// <summary>Adds a font editor for the commands.</summary>
        public static void AddFontEditor(this ICommandPresentationContext context, params ICommandEx[] commands) =>
            FontEditorHelpers.AddFontEditor(context, commands);

        /// <summary>Opens the header of the configuration pane; what is added until disposal goes in it.</summary>
        public static IDisposable AddConfigurationPaneHeaderContent(this ICommandPresentationContext context) => new EmptyScope();

        private sealed class EmptyScope : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }

    /// <summary>Runs work later on the user interface thread (here: at once, when its condition holds).</summary>
    public sealed class PlatformDispatcher
    {
        public static PlatformDispatcher Current { get; } = new PlatformDispatcher();

        /// <summary>Runs <paramref name="action"/> when <paramref name="condition"/> holds.</summary>
        public void BeginInvoke(Func<bool> condition, Action action, string name = null)
        {
            if (condition == null || condition())
            {
                action();
            }
        }

        public void BeginInvoke(Action action) => action();
    }
}

namespace NationalInstruments.Controls
{
    /// <summary>The visibility the parts attached to a graph (legends, tools) show with.</summary>
    public static class AttachedPartsManager
    {
        public static readonly DependencyProperty CurrentVisibilityProperty =
            DependencyProperty.RegisterAttached("CurrentVisibility", typeof(Visibility), typeof(AttachedPartsManager));

        public static void SetCurrentVisibility(DependencyObject element, Visibility visibility) => element.SetValue(CurrentVisibilityProperty, visibility);

        public static Visibility GetCurrentVisibility(DependencyObject element) => (Visibility)element.GetValue(CurrentVisibilityProperty);
    }

    public static partial class GraphContextMenuManager
    {
        private static readonly ConditionalWeakTable<object, object> _values = new ConditionalWeakTable<object, object>();

        public static void SetCursorRuntimeValue(object cursor, object value) => _values.AddOrUpdate(cursor, value);

        public static void SetLabel(DependencyObject graph, object label) => graph.SetValue(LabelProperty, label);

        public static void SetPlotLegend(DependencyObject graph, object legend) => graph.SetValue(PlotLegendProperty, legend);

        public static void SetScaleLegend(DependencyObject graph, object legend) => graph.SetValue(ScaleLegendProperty, legend);

        public static void SetCursorLegend(DependencyObject graph, object legend) => graph.SetValue(CursorLegendProperty, legend);

        public static void SetGraphTools(DependencyObject graph, object tools) => graph.SetValue(GraphToolsProperty, tools);

        public static void SetAttachContextMenu(DependencyObject graph, bool attach) => graph.SetValue(AttachContextMenuProperty, attach);

        public static void SetCanShowContextMenu(DependencyObject graph, Func<bool> canShow) => GraphHandlers.Set(graph, "CanShowContextMenu", canShow);
    }

    public static partial class LVRuntimeGraphManager
    {
        public static readonly DependencyProperty HadManualScaleUpdateProperty =
            DependencyProperty.RegisterAttached("HadManualScaleUpdate", typeof(bool?), typeof(LVRuntimeGraphManager));

        public static void SetGraph(DependencyObject element, object graph) => element.SetValue(GraphProperty, graph);

        public static object GetGraph(DependencyObject element) => element.GetValue(GraphProperty);

        public static void SetHadManualScaleUpdate(DependencyObject element, bool? value) => element.SetValue(HadManualScaleUpdateProperty, value);

        public static bool? GetHadManualScaleUpdate(DependencyObject element) => (bool?)element.GetValue(HadManualScaleUpdateProperty);
    }

    public static partial class ScaleLegendCommandHost
    {
        public static readonly DependencyProperty PreviousAdjusterProperty =
            DependencyProperty.RegisterAttached("PreviousAdjuster", typeof(object), typeof(ScaleLegendCommandHost));

        public static void SetActualAdjuster(object scale, RangeAdjuster adjuster) => ((DependencyObject)scale).SetValue(ActualAdjusterProperty, adjuster);

        public static void SetPreviousAdjuster(DependencyObject scale, RangeAdjuster adjuster) => scale.SetValue(PreviousAdjusterProperty, adjuster);

        /// <summary>Whether the adjuster keeps the axis fixed (no automatic scaling).</summary>
        public static bool IsAxisLocked(RangeAdjuster adjuster) => adjuster == null || adjuster == RangeAdjuster.None;

        public static bool GetDisableMappingChanges(DependencyObject axis) => (bool)axis.GetValue(DisableMappingChangesProperty);

        public static void SetChangeCartesianAxesHandler(DependencyObject graph, Delegate handler) => GraphHandlers.Set(graph, "ChangeCartesianAxes", handler);

        public static void SetCanDeleteCartesianAxesHandler(DependencyObject graph, Delegate handler) => GraphHandlers.Set(graph, "CanDeleteCartesianAxes", handler);

        public static void SetCanChangeCartesianAxesLocations(DependencyObject graph, bool canChange) => GraphHandlers.Set(graph, "CanChangeCartesianAxesLocations", canChange);

        public static void SetCanShowContextMenu(DependencyObject graph, Func<bool> canShow) => GraphHandlers.Set(graph, "CanShowContextMenu", canShow);
    }

    public static partial class AxisHelpers
    {
        public static void SetOwnerIsChart(DependencyObject axis, bool value) => axis.SetValue(OwnerIsChartProperty, value);
    }

    public static partial class GraphConfiguration
    {
        public static readonly DependencyProperty UseBackgroundProcessingProperty =
            DependencyProperty.RegisterAttached("UseBackgroundProcessing", typeof(bool), typeof(GraphConfiguration), new PropertyMetadata(true));

        public static void SetUseBackgroundProcessing(DependencyObject graph, bool value) => graph.SetValue(UseBackgroundProcessingProperty, value);

        public static void SetIsAntiAliased(DependencyObject graph, bool value) => graph.SetValue(IsAntiAliasedProperty, value);

        public static void SetMetadataAlwaysOverridesPlotLabels(DependencyObject graph, bool value) => graph.SetValue(MetadataAlwaysOverridesPlotLabelsProperty, value);
    }

    /// <summary>The handlers the editor hands to the runtime graph parts, by element and name.</summary>
    internal static class GraphHandlers
    {
        private static readonly ConditionalWeakTable<object, Dictionary<string, object>> _handlers = new ConditionalWeakTable<object, Dictionary<string, object>>();

        public static void Set(object element, string name, object handler) => _handlers.GetOrCreateValue(element)[name] = handler;
    }
}

namespace NationalInstruments.Controls.Primitives
{
    /// <summary>The handlers a plot legend calls when the user changes the plots.</summary>
    public static class PlotLegendCommandHost
    {
        public static void SetChangeDigitalPlotsHandler(DependencyObject legend, Delegate handler) => GraphHandlers.Set(legend, "ChangeDigitalPlots", handler);

        public static void SetChangePlotsHandler(DependencyObject legend, Delegate handler) => GraphHandlers.Set(legend, "ChangePlots", handler);

        public static void SetCanDeletePlotsHandler(DependencyObject legend, Delegate handler) => GraphHandlers.Set(legend, "CanDeletePlots", handler);

        public static void SetAttachContextMenu(DependencyObject legend, bool attach) => GraphHandlers.Set(legend, "AttachContextMenu", attach);
    }
}

namespace NationalInstruments.Core
{
    public static class CommandParameterServices
    {
        private static readonly ConditionalWeakTable<ICommandParameter, List<object>> _services = new ConditionalWeakTable<ICommandParameter, List<object>>();

        /// <summary>Adds a service the command's handler can ask the parameter for.</summary>
        public static void AttachService(this ICommandParameter parameter, object service) => _services.GetOrCreateValue(parameter).Add(service);

        /// <summary>The services of type <typeparamref name="T"/> the parameter offers: those of any parameter (itself, the value it carries), then those it was given.</summary>
        public static IEnumerable<T> QueryService<T>(this ICommandParameter parameter) where T : class =>
            NationalInstruments.Shell.CommandParameterServiceExtensions.QueryService<T>((object)parameter)
                .Concat(_services.TryGetValue(parameter, out var services) ? services.OfType<T>() : Enumerable.Empty<T>());
    }
}
