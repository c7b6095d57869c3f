// Stands in for the host: what the tab control's editor side takes from the designer and the
// shell (inline text editing, context menu routing, the model attached to a view, the
// configuration pane header, the tab order editor, layout factories of command groups, the theme
// palette of a control, command parameters carrying items, text or a value, and the usage log of
// layout system changes). Plain: values are stored and passed on, visuals are plain WPF elements.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Design
{
    /// <summary>The routed events by which a view's context menu is made, and their handlers.</summary>
    public static class ContextMenuSupport
    {
        public static readonly System.Windows.RoutedEvent PreviewCreateContextMenuEvent = System.Windows.EventManager.RegisterRoutedEvent(
            "PreviewCreateContextMenu", System.Windows.RoutingStrategy.Tunnel, typeof(System.Windows.RoutedEventHandler), typeof(ContextMenuSupport));

        public static readonly System.Windows.RoutedEvent CreateContextMenuEvent = System.Windows.EventManager.RegisterRoutedEvent(
            "CreateContextMenu", System.Windows.RoutingStrategy.Bubble, typeof(System.Windows.RoutedEventHandler), typeof(ContextMenuSupport));

        public static void AddPreviewCreateContextMenuHandler(System.Windows.UIElement element, System.Windows.RoutedEventHandler handler) =>
            element.AddHandler(PreviewCreateContextMenuEvent, handler);

        public static void AddCreateContextMenuHandler(System.Windows.UIElement element, System.Windows.RoutedEventHandler handler) =>
            element.AddHandler(CreateContextMenuEvent, handler);
    }

    /// <summary>The model element a designer view shows (an attached value).</summary>
    public static class DesignerNodeProperties
    {
        public static readonly System.Windows.DependencyProperty ModelElementProperty =
            System.Windows.DependencyProperty.RegisterAttached("ModelElement", typeof(Element), typeof(DesignerNodeProperties), new System.Windows.PropertyMetadata(null));

        public static void SetModelElement(System.Windows.DependencyObject element, Element value) => element.SetValue(ModelElementProperty, value);
    }

    /// <summary>The header of the configuration pane: the commands it shows, in order.</summary>
    public static class ConfigurationHeaderHelpers
    {
        public static void AddConfigurationHeaderContent(ICommandPresentationContext context, params ICommandEx[] commands)
        {
            foreach (var command in commands)
            {
                context.Add(command);
            }
        }
    }

    /// <summary>The tab order (keyboard order) editor of a container's controls.</summary>
    public static class TabOrderCommands
    {
        public static readonly ICommandEx TabOrderChangeCommand = new ShellRelayCommand { UniqueId = "NI.TabOrderCommands:TabOrderChange", LabelTitle = "TabOrder" };
    }

    /// <summary>The parameter of the tab order editor: the container whose controls are ordered.</summary>
    public class TabOrderSetCommandParameter
    {
        public Element Owner { get; set; }
    }

    /// <summary>Makes the tab order editor's visual (a content control the editor goes into).</summary>
    public class TabOrderItemsEditorVisualFactory : VisualFactory
    {
        public TabOrderItemsEditorVisualFactory()
        {
            CreateLabel = false;
        }

        protected override PlatformVisual CreateVisual() => new ShellContentControl();
    }

    /// <summary>The colors of a control's theme palette.</summary>
    public static class ControlColorTable
    {
        /// <summary>Applies the palette of the design pair to the view; the stand-in keeps no palettes, so there is nothing to apply.</summary>
        public static Task SetThemeColorPaletteAsync(object view, NationalInstruments.DataValues.ControlDesignPair designPair, Element model, ICompositionHost host) =>
            Task.CompletedTask;
    }

    public static class ThemeBrushOverrideExtensions
    {
        /// <summary>Overrides the theme's brush of the property on the view: the view's brush property of that name takes the brush.</summary>
        public static void SetThemeBrushOverrideOnView(this IUIViewModel viewModel, object view, PropertySymbol symbol, SMBrush brush)
        {
            var property = view?.GetType().GetProperty(symbol.Name);
            if (property != null && property.CanWrite && property.PropertyType.IsAssignableFrom(typeof(System.Windows.Media.Brush)))
            {
                property.SetValue(view, brush?.ToBrush());
            }
        }
    }
}

namespace NationalInstruments.DataValues
{
    /// <summary>The design (and theme palette) chosen for a control.</summary>
    public class ControlDesignPair
    {
    }
}

namespace NationalInstruments.PanelCommon.Design
{
    /// <summary>Commands the panel controls share.</summary>
    public static partial class PanelCommonCommands
    {
        /// <summary>Shows the type name of the selected element in the configuration pane header.</summary>
        public static readonly ICommandEx HeaderTypeNameCommand = new ShellRelayCommand { UniqueId = "NI.PanelCommonCommands.HeaderTypeNameCommand", LabelTitle = "TypeName" };
    }
}

namespace NationalInstruments.Controls.Shell
{
    /// <summary>The kinds of visual a command is shown as.</summary>
    public static class UICommandTypes
    {
        public const string CheckBox = "CheckBox";
    }

    public static class VisualTreeSearchExtensions
    {
        /// <summary>The first descendant of the element (depth first) that is a <typeparamref name="T"/>; null when there is none.</summary>
        public static T FindVisualChild<T>(this System.Windows.DependencyObject element) where T : System.Windows.DependencyObject
        {
            if (element == null)
            {
                return null;
            }
            for (int index = 0; index < System.Windows.Media.VisualTreeHelper.GetChildrenCount(element); index++)
            {
                var child = System.Windows.Media.VisualTreeHelper.GetChild(element, index);
                var found = child as T ?? child.FindVisualChild<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}

namespace NationalInstruments.Core
{
    public static class CommandSetupExtensions
    {
        /// <summary>The command shown with a parameter that carries <paramref name="parameter"/> (and a checked state).</summary>
        public static ICommandEx SetParameter(this ICommandEx command, object parameter) =>
            new NationalInstruments.Controls.ShellCommandInstance(command, new CheckableCommandParameter { Parameter = parameter });

        /// <summary>The command shown under <paramref name="labelTitle"/>; the command itself (often a shared group command) keeps its title.</summary>
        public static ICommandEx SetLabelTitle(this ICommandEx command, string labelTitle) => new RelabeledCommand(command, labelTitle);
    }
}

namespace NationalInstruments.SourceModel
{
    public static class ElementAncestryExtensions
    {
        /// <summary>Whether <paramref name="element"/> is <paramref name="descendant"/> or one of its owners.</summary>
        public static bool IsAncestorOf(this Element element, Element descendant)
        {
            for (var current = descendant; current != null; current = current.Owner)
            {
                if (current == element)
                {
                    return true;
                }
            }
            return false;
        }
    }
}

namespace NationalInstruments
{
    public static class SequenceEmptinessExtensions
    {
        /// <summary>Whether the sequence has no items.</summary>
        public static bool IsEmpty<T>(this IEnumerable<T> items) => !items.Any();
    }
}

namespace NationalInstruments.Shell
{
    /// <summary>A parameter that carries the items its visual offers.</summary>
    public class ItemsEnumerableCommandParameter : CommandParameter, IItemsEnumerableCommandParameter
    {
        public System.Collections.IEnumerable Items { get; set; } = Enumerable.Empty<object>();

        IEnumerable<object> IItemsEnumerableCommandParameter.Items => Items.Cast<object>();
    }

    /// <summary>A parameter that carries the text of a text box command.</summary>
    public class TextCommandParameter : CommandParameter
    {
        public string Text { get; set; }
    }
}

namespace NationalInstruments.Restricted
{
    /// <summary>Usage log of layout system changes; the stand-in sends no usage data.</summary>
    public static class LayoutSystemChangedCeipLogger
    {
        public static void Log(ILayoutSystemOwner owner, int layoutSystemIndex)
        {
        }
    }
}

namespace NationalInstruments.Controls.Runtime
{
    public static partial class RuntimeAttachedProperties
    {
        private static readonly ConditionalWeakTable<object, object> _activeTabs = new ConditionalWeakTable<object, object>();

        /// <summary>The tab left active in a running tab control; 0 when none was recorded.</summary>
        public static int GetActiveTab(PlatformVisual runtimeVisual) =>
            runtimeVisual?.Visual != null && _activeTabs.TryGetValue(runtimeVisual.Visual, out var value) ? (int)value : 0;

        public static void SetActiveTab(PlatformVisual runtimeVisual, int activeTab) =>
            _activeTabs.AddOrUpdate(runtimeVisual.Visual, activeTab);
    }
}
