// Stands in for the host: the command presenters and commands the graph editor adds to the
// ribbon and the configuration pane (galleries, grids of parts, toggle buttons, time stamp boxes),
// header commands and the view model bases it names. Plain: each factory makes its plain WPF
// element; commands carry their delegates and choices.
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Shell
{


    /// <summary>Lays a group's entries out in a grid of <typeparamref name="TContent"/> items.</summary>
    public class GridLayoutFactory<TContent> : VisualFactory
    {
        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.Grid();
    }

    /// <summary>The content of one part entry (a legend, a palette) in the graph's parts group.</summary>
    public class PartItemContent
    {
    }

    /// <summary>Presents a command as a toggle button.</summary>
    public class ToggleButtonFactory : VisualFactory
    {
        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.Primitives.ToggleButton();
    }

}

namespace NationalInstruments.PanelCommon.Design
{
    /// <summary>Presents a value command as a time stamp box (showing fractional seconds or not).</summary>
    public class TimeStampTextBoxFactory : VisualFactory
    {
        public TimeStampTextBoxFactory(bool supportsFractionalSeconds = true)
        {
            SupportsFractionalSeconds = supportsFractionalSeconds;
        }

        public bool SupportsFractionalSeconds { get; }

        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.TextBox();
    }

    /// <summary>Presents a value command as a time span box with bounds.</summary>
    public class TimeStampTimeSpanTextBoxFactory : TimeStampTextBoxFactory
    {
        public TimeStampTimeSpanTextBoxFactory(bool supportsFractionalSeconds = true)
            : base(supportsFractionalSeconds)
        {
        }

        public PrecisionTimeSpan Minimum { get; set; }

        public PrecisionTimeSpan Maximum { get; set; }
    }

    public static partial class PanelCommonCommands
    {
        /// <summary>Shows the instance name of the selected element in the configuration pane header.</summary>
        public static readonly ICommandEx HeaderInstanceNameCommand = new ShellRelayCommand { UniqueId = "NI.PanelCommonCommands.HeaderInstanceNameCommand", LabelTitle = "InstanceName" };
    }
}

namespace NationalInstruments.Design
{
    /// <summary>Presents a choice command of percentages.</summary>
    public class PercentageComboBoxFactory : VisualFactory
    {
        public static PercentageComboBoxFactory ForConfigurationPane { get; } = new PercentageComboBoxFactory();

        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.ComboBox();
    }

    /// <summary>Presents a gallery command.</summary>
    public class GalleryFactory : VisualFactory
    {
        public static GalleryFactory ForConfigurationPane { get; } = new GalleryFactory();

        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.ListBox();
    }

    public abstract partial class ElementViewModel
    {
        /// <summary>Shows the icon of the selected element in the configuration pane header.</summary>
        public static readonly ICommandEx IconCommand = new ShellRelayCommand { UniqueId = "NI.ElementViewModel.IconCommand", LabelTitle = "Icon" };
    }

    /// <summary>The view model of a shape on the panel.</summary>
    public abstract class ShapeViewModel : VisualViewModel
    {
        protected ShapeViewModel(Element model)
            : base(model)
        {
        }
    }
}

namespace NationalInstruments.Controls.Converters
{
    /// <summary>A cursor's position: one value per axis.</summary>
    public class CursorValue
    {
        public CursorValue(System.Collections.IList list)
        {
            List = list;
        }

        public System.Collections.IList List { get; }
    }

    /// <summary>Converts a cursor's position to and from its text (the values, invariant, separated by ';').</summary>
    public static class CursorValueConverter
    {
        public static string ListToString(System.Collections.IList values) =>
            values == null ? null : string.Join(";", values.Cast<object>().Select(value => Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)));

        /// <summary>The position the text stands for; a value that is no number stays text. Null for no text.</summary>
        public static CursorValue CursorValueFromString(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            var values = text.Split(';')
                .Select(part => double.TryParse(part, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var number) ? (object)number : part)
                .ToList();
            return new CursorValue(values);
        }
    }
}

namespace NationalInstruments.Core
{
    /// <summary>Unwraps the runtime object an observer or proxy holds.</summary>
    public static class Proxy
    {
        /// <summary>The object <paramref name="value"/> stands for (an observer's value), as a <typeparamref name="T"/>.</summary>
        public static T UnwrapTo<T>(object value) => (T)Unwrap(value);

        internal static object Unwrap(object value) =>
            value switch
            {
                Controls.Primitives.IPlotObserver plotObserver => plotObserver.Value,
                Controls.Primitives.IScaleObserver scaleObserver => scaleObserver.Value,
                _ => value
            };
    }

    public static class ProxyExtensions
    {
        public static T UnwrapTo<T>(this object value) => Proxy.UnwrapTo<T>(value);

        /// <summary>Whether the object <paramref name="value"/> stands for is a <typeparamref name="T"/>; if so it is returned.</summary>
        public static bool TryUnwrapTo<T>(this object value, out T result)
        {
            if (Proxy.Unwrap(value) is T unwrapped)
            {
                result = unwrapped;
                return true;
            }
            result = default;
            return false;
        }
    }
}

namespace NationalInstruments.Design
{
    /// <summary>Highlights an element (a soft selection) with a brush.</summary>
    public class HighlightAdorner : System.Windows.Documents.Adorner
    {
        public HighlightAdorner(System.Windows.UIElement adornedElement)
            : base(adornedElement)
        {
        }

        public HighlightAdorner(object adornedElement)
            : base((System.Windows.UIElement)adornedElement)
        {
        }

        public System.Windows.Media.Brush HighlightBrush { get; set; }
    }

    /// <summary>Says whether a view model's context menu may show.</summary>
    public static class PanelContextMenuHelper
    {
        /// <summary>The menu shows while the editor is not read-only (always outside an editor).</summary>
        public static bool CanShowContextMenu(ElementViewModel viewModel) => viewModel?.EditControl?.IsReadOnly != true;
    }

    public abstract partial class ElementViewModel
    {
        /// <summary>The view model of the element's parent (set by the editor); null outside an editor.</summary>
        public IViewModel ParentViewModel { get; set; }
    }

    public abstract partial class NonVisualUIViewModel
    {
        /// <summary>Binds the view model to a view: the view shows the model from now on.</summary>
        public void BindToView(PlatformVisual view) => InitializeView(view?.Visual);

        /// <summary>Binds the view model to another view (a view the runtime made).</summary>
        public void RebindView(object view) => InitializeView(view);
    }

    public abstract partial class ViewModelBase
    {
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, IViewModel> _viewModels =
            new System.Runtime.CompilerServices.ConditionalWeakTable<object, IViewModel>();

        /// <summary>Records <paramref name="viewModel"/> as the view model of <paramref name="view"/> (none for null).</summary>
        public static void SetViewModel(object view, IViewModel viewModel)
        {
            if (view == null)
            {
                return;
            }
            _viewModels.Remove(view);
            if (viewModel != null)
            {
                _viewModels.Add(view, viewModel);
            }
        }
    }
}

namespace NationalInstruments.Controls.Runtime
{
    public static partial class RuntimeAttachedProperties
    {
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, Dictionary<string, int>> _graphActives =
            new System.Runtime.CompilerServices.ConditionalWeakTable<object, Dictionary<string, int>>();

        private static int GetActive(PlatformVisual visual, string name) =>
            visual?.Visual != null && _graphActives.TryGetValue(visual.Visual, out var actives) && actives.TryGetValue(name, out var index) ? index : 0;

        /// <summary>Records which plot, cursor or scale of a running graph is active.</summary>
        public static void SetActive(object runtimeGraph, string name, int index) => _graphActives.GetOrCreateValue(runtimeGraph)[name] = index;

        public static int GetActivePlot(PlatformVisual visual) => GetActive(visual, "ActivePlot");

        public static int GetActiveCursor(PlatformVisual visual) => GetActive(visual, "ActiveCursor");

        public static int GetActiveXScale(PlatformVisual visual) => GetActive(visual, "ActiveXScale");

        public static int GetActiveYScale(PlatformVisual visual) => GetActive(visual, "ActiveYScale");
    }
}

namespace NationalInstruments.Core
{
    public static class GraphListExtensions
    {
        /// <summary>Replaces the list's items by <paramref name="items"/>.</summary>
        public static void ReplaceAll<T>(this IList<T> list, IEnumerable<T> items)
        {
            var newItems = items.ToList();
            list.Clear();
            foreach (var item in newItems)
            {
                list.Add(item);
            }
        }
    }
}

namespace NationalInstruments.Design
{
    public abstract partial class DesignerEditControlViewModel
    {
        /// <summary>Whether the editor only shows the document (no edits); an editor edits by default.</summary>
        public virtual bool IsReadOnly => false;

        /// <summary>Whether the user is dragging or typing in the editor right now; not by default.</summary>
        public virtual bool IsTrackingUser => false;

        /// <summary>The visual of the edited root model: the panel's.</summary>
        public PlatformVisual RootModeledVisual => EditPanel;
    }
}
