// Stands in for the host: more runtime and editor types the graph editor names (converters,
// layout panels of the runtime graph, sustained transactions, skins). Plain.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using NationalInstruments.Core;
using NationalInstruments.Controls.Rendering;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls
{
    /// <summary>Converts a model color to a model brush of that color.</summary>
    public class SMColorToSMBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is SMColor color ? new SMSolidColorBrush(color) : null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is SMSolidColorBrush brush ? (object)brush.Color : null;
    }

    /// <summary>Visible only when every value is Visible.</summary>
    public class AggregateVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) =>
            Array.TrueForAll(values, value => value is Visibility visibility && visibility == Visibility.Visible) ? Visibility.Visible : Visibility.Collapsed;

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }

    /// <summary>The color picker control (its skin is loaded when a graph needs it).</summary>
    public class ColorPicker : Control
    {
    }
}

namespace NationalInstruments.Controls.Primitives
{
    /// <summary>The panel that lays out a cartesian graph's scales around its plot area.</summary>
    public class RelativeCartesianScalePanel : System.Windows.Controls.Panel
    {
        /// <summary>Where the panel's scales sit relative to the plot area.</summary>
        public RelativePosition Position { get; set; }
    }

    /// <summary>A graph the user can zoom and pan.</summary>
    public interface IInteractiveGraph
    {
        IList<IScaleObserver> AllScales { get; }

        /// <summary>Fits the scale to the data, as the adjuster says.</summary>
        void ZoomToFit(IScaleObserver scale, RangeAdjuster adjuster);
    }

    /// <summary>A graph that renders its plots with renderers.</summary>
    public interface IRenderableGraph<TRenderer>
    {
        IList<TRenderer> DefaultPlotRenderers { get; }
    }

    /// <summary>A plot that belongs to another plot (a signal of a digital plot).</summary>
    public interface IChildPlot
    {
        IQueryableGraph GraphParent { get; }

        object Label { get; }
    }

    /// <summary>The pointer of a color scale marker in the color scale editor.</summary>
    public static class ColorScaleMarkerPointer
    {
        private static double _maximumHeight = 12;

        /// <summary>The largest height a marker pointer takes; setting it raises <see cref="MaximumHeightChanged"/>.</summary>
        public static double MaximumHeight
        {
            get => _maximumHeight;
            set
            {
                _maximumHeight = value;
                MaximumHeightChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        public static event EventHandler MaximumHeightChanged;
    }

    public partial class LayeredGraph : IInteractiveGraph, IRenderableGraph<PlotRenderer>
    {
        IList<PlotRenderer> IRenderableGraph<PlotRenderer>.DefaultPlotRenderers => _defaultPlotRenderers;

        private readonly List<PlotRenderer> _defaultPlotRenderers = new List<PlotRenderer>();

        /// <summary>Fits the scale to the data; the stand-in has no data to fit to.</summary>
        public void ZoomToFit(IScaleObserver scale, RangeAdjuster adjuster)
        {
        }
    }
}

namespace NationalInstruments.Design
{
    /// <summary>A view model whose element is a parent of other view elements.</summary>
    public abstract class ViewElementParentViewModel : ViewElementViewModel
    {
        protected ViewElementParentViewModel(Element model)
            : base(model)
        {
        }
    }

    /// <summary>Adds the skins the runtime controls of a document need.</summary>
    public interface ISkinUpdater
    {
        void AddRequiredSkin(Type controlType);
    }

    /// <summary>Lays out the parts of a control (legends, palettes) in the configuration pane.</summary>
    public class ControlPartsManagerLayoutFactory : Controls.Shell.VisualFactory
    {
        public static ControlPartsManagerLayoutFactory ForConfigurationPane { get; } = new ControlPartsManagerLayoutFactory();

        protected override PlatformVisual CreateVisual() => new StackPanel();
    }
}

namespace NationalInstruments.Shell
{
    /// <summary>Something that gives services of a type.</summary>
    public interface IQueryService
    {
        IEnumerable<T> QueryService<T>();
    }

    /// <summary>
    /// A transaction kept open over several edits of the same command (typing in a box): the first
    /// edit begins it, later ones sustain it.
    /// </summary>
    public class SimpleSustainedTransaction
    {
        private readonly TransactionManager _transactionManager;
        private readonly string _description;

        public SimpleSustainedTransaction(object owner, TransactionManager transactionManager, string description)
        {
            Owner = owner;
            _transactionManager = transactionManager;
            _description = description;
        }

        public object Owner { get; }

        /// <summary>Whether the transaction was begun.</summary>
        public bool IsBegun { get; private set; }

        public void BeginOrSustain() => IsBegun = true;
    }
}

namespace NationalInstruments.Core
{
    public static class BaseWindowExtensions
    {
        /// <summary>Shows the window as a dialog of <paramref name="owner"/>.</summary>
        public static bool? ShowModal(this BaseWindow window, Window owner)
        {
            window.Owner = owner;
            return window.ShowDialog();
        }
    }

    public static class GraphPlatformVisualExtensions
    {
        /// <summary>The descendants of the visual that are <typeparamref name="T"/>s.</summary>
        public static IEnumerable<T> FindVisualChildren<T>(this PlatformVisual visual) where T : DependencyObject
        {
            if (!(visual?.Visual is DependencyObject root))
            {
                yield break;
            }
            var pending = new Queue<DependencyObject>();
            pending.Enqueue(root);
            while (pending.Count > 0)
            {
                var current = pending.Dequeue();
                for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(current); i++)
                {
                    var child = System.Windows.Media.VisualTreeHelper.GetChild(current, i);
                    if (child is T match)
                    {
                        yield return match;
                    }
                    pending.Enqueue(child);
                }
            }
        }

        /// <summary>The visual parent of the visual (the null visual at the root).</summary>
        public static PlatformVisual GetParent(this PlatformVisual visual) =>
            visual?.Visual is DependencyObject element
                ? PlatformVisual.CastToVisual(System.Windows.Media.VisualTreeHelper.GetParent(element))
                : PlatformVisual.NullVisual;
    }
}

namespace NationalInstruments.Core
{
    public static partial class VisualTreeWalker
    {
        /// <summary>The element itself or its nearest visual ancestor that is a <typeparamref name="T"/>; null when none is.</summary>
        public static T FindSelfOrAncestorOfType<T>(PlatformVisual visual) where T : DependencyObject
        {
            for (var current = visual?.Visual as DependencyObject; current != null; current = System.Windows.Media.VisualTreeHelper.GetParent(current))
            {
                if (current is T match)
                {
                    return match;
                }
            }
            return null;
        }
    }
}

namespace NationalInstruments.Core
{
    public sealed partial class PlatformImage
    {
        /// <summary>The image that stands for "no image".</summary>
        public static PlatformImage NullImage { get; } = new PlatformImage(default, null, null, null);
    }

    public static class GraphObjectExtensions
    {
        /// <summary>The object as a <typeparamref name="T"/> (a cast that throws when it is none).</summary>
        public static T Cast<T>(this object value) => (T)value;
    }
}

namespace NationalInstruments.Design
{
    public abstract partial class VisualViewModel
    {
        /// <summary>Shows the state (enabled, disabled) of the control in the configuration pane.</summary>
        public static readonly Controls.Shell.ICommandEx ControlStateCommand = new Controls.Shell.ShellRelayCommand { UniqueId = "NI.VisualViewModel.ControlStateCommand", LabelTitle = "ControlState" };
    }

    public abstract partial class ElementViewModel
    {
        /// <summary>The view model and the view models of its parents, nearest first.</summary>
        public IEnumerable<object> GetSelfAndAncestors()
        {
            for (object current = this; current != null; current = (current as ElementViewModel)?.ParentViewModel)
            {
                yield return current;
            }
        }
    }
}

namespace NationalInstruments.PanelCommon.Design
{
    public abstract partial class PanelControlViewModel
    {
        /// <summary>Whether a user modification was announced and <see cref="UserModificationComplete"/> has not run for it yet.</summary>
        protected bool IsNeedUserModificationCompletePending { get; private set; }

        /// <summary>Announces a user modification: the editor calls <see cref="UserModificationComplete"/> when it is done.</summary>
        public void NeedUserModificationComplete() => IsNeedUserModificationCompletePending = true;

        /// <summary>The editor finished the announced user modification.</summary>
        public void CompleteUserModification()
        {
            IsNeedUserModificationCompletePending = false;
            UserModificationComplete();
        }

        /// <summary>Runs the action once the plot's runtime element has its default state (here at once).</summary>
        protected void ExecuteWhenProxiedElementPlotsDefaultStateIsFinished(object plotViewModel, Action action) => action();
    }
}

namespace NationalInstruments.Design
{
    public static class GraphCommandContextExtensions
    {
        /// <summary>Adds the configuration pane header's commands.</summary>
        public static void AddConfigurationHeaderContent(this ICommandPresentationContext context, params Controls.Shell.ICommandEx[] commands) =>
            ConfigurationHeaderHelpers.AddConfigurationHeaderContent(context, commands);
    }

    /// <summary>The size editor of the configuration pane.</summary>
    public static class SizeEditorHelpers
    {
        /// <summary>Takes the size editor out of the pane; the stand-in's pane has none to take out.</summary>
        public static void RemoveSizeEditor(ICommandPresentationContext context)
        {
        }
    }
}

namespace NationalInstruments.Controls
{
    public static class PointShapeExtensions
    {
        /// <summary>Adds the shape's outline in <paramref name="bounds"/> to a geometry (a polygon through its corners; an ellipse as its bounding diamond).</summary>
        public static void DrawShape(this PointShape shape, System.Windows.Media.StreamGeometryContext context, Rect bounds)
        {
            double left = bounds.Left, top = bounds.Top, right = bounds.Right, bottom = bounds.Bottom;
            double centerX = (left + right) / 2, centerY = (top + bottom) / 2;
            Point[] points;
            if (shape == PointShape.Rectangle)
            {
                points = new[] { new Point(left, top), new Point(right, top), new Point(right, bottom), new Point(left, bottom) };
            }
            else if (shape == PointShape.Triangle)
            {
                points = new[] { new Point(centerX, top), new Point(right, bottom), new Point(left, bottom) };
            }
            else
            {
                points = new[] { new Point(centerX, top), new Point(right, centerY), new Point(centerX, bottom), new Point(left, centerY) };
            }
            context.BeginFigure(points[0], true, true);
            for (int i = 1; i < points.Length; i++)
            {
                context.LineTo(points[i], true, false);
            }
        }
    }
}

namespace NationalInstruments.Design
{
    public static partial class UIViewModelHelpers
    {
        /// <summary>Shows every property of <paramref name="model"/> on the view model's view again.</summary>
        public static void InitializeProxiedObject(ElementViewModel viewModel, Element model)
        {
            foreach (var symbol in NationalInstruments.DynamicProperties.PropertySymbol.GetSymbols(model.GetType()))
            {
                viewModel.ModelPropertyChanged(model, symbol.Name, null);
            }
        }
    }

    public static partial class VisualModelCommands
    {
        /// <summary>The percentage a label such as "50%" or "50" stands for.</summary>
        public static double ConvertFromLabelToPercentValue(string label) =>
            double.Parse(label.Trim().TrimEnd('%').Trim(), NumberStyles.Float, CultureInfo.CurrentCulture);

        /// <summary>The label of a percentage ("50%").</summary>
        public static string ConvertFromPercentValueToLabel(double percent) =>
            Math.Round(percent).ToString(CultureInfo.CurrentCulture) + "%";
    }

    public static partial class ContentFontSettingCommand
    {
        private static SMFont GetFont(UIComponentModel model, bool contentFont) => contentFont ? model.ContentFont : model.LabelFont;

        private static bool CanSetFontPart<T>(ICommandParameter parameter, IEnumerable<UIComponentModel> models, bool contentFont, Func<SMFont, T> getPart)
        {
            var list = new List<UIComponentModel>(models);
            var parts = new HashSet<T>();
            foreach (var model in list)
            {
                var font = GetFont(model, contentFont);
                parts.Add(getPart(font ?? new SMFont(SMFont.SystemFamily, SMFont.SystemSize, SMFontStyles.None)));
            }
            if (parameter is NationalInstruments.Shell.ValueCommandParameter valueParameter)
            {
                valueParameter.Value = parts.Count == 1 ? (object)System.Linq.Enumerable.First(parts) : null;
            }
            return list.Count > 0;
        }

        private static void SetFontPart(ICommandParameter parameter, IEnumerable<UIComponentModel> models, bool contentFont, string description, Func<SMFont, object, SMFont> withPart)
        {
            var value = (parameter as NationalInstruments.Shell.ValueCommandParameter)?.Value;
            if (value == null)
            {
                return;
            }
            NationalInstruments.Shell.ShellCommandHelpers.TransactOnElements(models, description, model =>
            {
                var font = GetFont(model, contentFont) ?? new SMFont(SMFont.SystemFamily, SMFont.SystemSize, SMFontStyles.None);
                if (contentFont)
                {
                    model.ContentFont = withPart(font, value);
                }
                else
                {
                    model.LabelFont = withPart(font, value);
                }
            });
        }

        /// <summary>Shows the font size the components share (content font when <paramref name="contentFont"/>, else label font); enabled when there are components.</summary>
        public static bool CanSetFontSizeOnUIComponentModels(ICommandParameter parameter, IEnumerable<UIComponentModel> models, bool contentFont) =>
            CanSetFontPart(parameter, models, contentFont, font => font.Size);

        public static void SetFontSizeOnUIComponentModels(ICommandParameter parameter, IEnumerable<UIComponentModel> models, bool contentFont) =>
            SetFontPart(parameter, models, contentFont, "Set font size", (font, value) => new SMFont(font.Family, Convert.ToSingle(value, CultureInfo.InvariantCulture), font.Style));

        public static bool CanSetFontFamilyOnUIComponentModels(ICommandParameter parameter, IEnumerable<UIComponentModel> models, bool contentFont) =>
            CanSetFontPart(parameter, models, contentFont, font => font.Family);

        public static void SetFontFamilyOnUIComponentModels(ICommandParameter parameter, IEnumerable<UIComponentModel> models, bool contentFont) =>
            SetFontPart(parameter, models, contentFont, "Set font family", (font, value) => new SMFont(value.ToString(), font.Size, font.Style));

        public static bool CanSetFontStyleOnUIComponentModels(ICommandParameter parameter, IEnumerable<UIComponentModel> models, bool contentFont) =>
            CanSetFontPart(parameter, models, contentFont, font => font.Style);

        public static void SetFontStyleOnUIComponentModels(ICommandParameter parameter, IEnumerable<UIComponentModel> models, bool contentFont) =>
            SetFontPart(parameter, models, contentFont, "Set font style", (font, value) => new SMFont(font.Family, font.Size, (SMFontStyles)value));
    }
}
