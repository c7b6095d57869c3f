// Stands in for the host: what the editor side of the table, variant and refnum controls uses
// from the editor. Selection commands that can be redirected, the data type picker's command and
// parameter, the literal (number format) commands, layout, text and choice factories of the
// configuration pane, the edit site and its editor, view model members (host, observers, components,
// services, view element), and a few helpers. Plain: values are stored and passed on, nothing more.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.SourceModel.Controllers
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.Controls.ViewModelProperties
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.Restricted.CommandStatusPointOfView
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.Design.Internal
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.ExecutionFramework.Design
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.Controls.Shell
{
    /// <summary>A command that acts on the selection, which can be redirected to other view models.</summary>
    public interface ISelectionCommand : ICommandEx
    {
        /// <summary>
        /// The same command acting on what <paramref name="transform"/> makes of the selection; with
        /// <paramref name="disableUnknownShellCommands"/> it is disabled when that makes nothing.
        /// </summary>
        ISelectionCommand TransformSelection(Func<IEnumerable<IViewModel>, IEnumerable<IViewModel>> transform, bool disableUnknownShellCommands = false);
    }

    /// <summary>A selection command that runs another command on a transformed selection.</summary>
    public sealed class TransformedSelectionCommand : ISelectionCommand
    {
        private readonly ICommandEx _command;
        private readonly Func<IEnumerable<IViewModel>, IEnumerable<IViewModel>> _transform;
        private readonly bool _disableWhenEmpty;

        public TransformedSelectionCommand(ICommandEx command, Func<IEnumerable<IViewModel>, IEnumerable<IViewModel>> transform, bool disableWhenEmpty = false)
        {
            _command = command;
            _transform = transform;
            _disableWhenEmpty = disableWhenEmpty;
        }

        public string UniqueId => _command.UniqueId;

        public string LabelTitle => _command.LabelTitle;

        public bool CanExecute(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var transformed = _transform(selection);
            return (!_disableWhenEmpty || transformed.Any()) && _command.CanExecute(parameter, transformed, host, site);
        }

        public void Execute(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site) =>
            _command.Execute(parameter, _transform(selection), host, site);

        public ISelectionCommand TransformSelection(Func<IEnumerable<IViewModel>, IEnumerable<IViewModel>> transform, bool disableUnknownShellCommands = false) =>
            new TransformedSelectionCommand(this, transform, disableUnknownShellCommands);
    }

    public partial class ShellRelayCommand : ISelectionCommand
    {
        public ISelectionCommand TransformSelection(Func<IEnumerable<IViewModel>, IEnumerable<IViewModel>> transform, bool disableUnknownShellCommands = false) =>
            new TransformedSelectionCommand(this, transform, disableUnknownShellCommands);
    }

    /// <summary>The data type picker's command: a selection command whose parameter says which types it offers.</summary>
    public class DataTypeCommand : ShellSelectionRelayCommand
    {
        public DataTypeCommand(CanExecuteSelectionCommandHandler canExecute)
            : base(null, canExecute)
        {
        }
    }

    /// <summary>The data types a type picker offers.</summary>
    public class DataTypeCommandParameter : CommandParameter
    {
        /// <summary>Which view models of the selection the picker acts on.</summary>
        public Func<IViewModel, bool> SelectionFilter { get; set; }

        public bool ShowAuto { get; set; }

        public bool ShowFixedPoint { get; set; }

        public bool ShowNumericTypes { get; set; }

        public bool ShowOtherTypes { get; set; }

        /// <summary>The types offered besides the numeric ones.</summary>
        public IEnumerable<NIType> CustomOtherTypes { get; set; } = Enumerable.Empty<NIType>();

        public bool AllowBrowseForTypeDefinition { get; set; }
    }
}

namespace NationalInstruments.Core
{
    /// <summary>Finds the parent or child visuals of a visual.</summary>
    public static partial class VisualTreeWalker
    {
        /// <summary>The first visual below <paramref name="parent"/> (depth first) that is a T; null when none.</summary>
        public static T FindVisualChild<T>(PlatformVisual parent)
            where T : class
        {
            var start = parent?.Visual as System.Windows.DependencyObject;
            if (start == null)
            {
                return null;
            }
            var pending = new Stack<System.Windows.DependencyObject>();
            pending.Push(start);
            while (pending.Count > 0)
            {
                var current = pending.Pop();
                int count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(current);
                for (int i = count - 1; i >= 0; i--)
                {
                    var child = System.Windows.Media.VisualTreeHelper.GetChild(current, i);
                    if (child is T found)
                    {
                        return found;
                    }
                    pending.Push(child);
                }
            }
            return null;
        }
    }

    /// <summary>The state of the keyboard's modifier keys.</summary>
    public static class KeyboardHelpers
    {
        public static bool IsCtrlKeyDown() =>
            (System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) != 0;
    }

    public static class QueryResultExtensions
    {
        /// <summary>The services of <paramref name="result"/> followed by those of <paramref name="other"/>.</summary>
        public static QueryResult<T> AppendedWith<T>(this QueryResult<T> result, QueryResult<T> other) =>
            new QueryResult<T>(result.Concat(other));
    }
}

namespace NationalInstruments.Design
{
    public abstract partial class VisualViewModel
    {
        private readonly List<IUIViewModel> _components = new List<IUIViewModel>();

        /// <summary>The view models of the components (plots, cells, ...) shown in this view model's view, in the order added.</summary>
        public IReadOnlyList<IUIViewModel> ComponentViewModels => _components;

        /// <summary>A component's view model joins this one.</summary>
        public virtual void AddComponent(IUIViewModel componentViewModel)
        {
            if (componentViewModel != null && !_components.Contains(componentViewModel))
            {
                _components.Add(componentViewModel);
            }
        }

        /// <summary>A component's view model leaves this one.</summary>
        public virtual void RemoveComponent(IUIViewModel componentViewModel)
        {
            _components.Remove(componentViewModel);
        }

        /// <summary>The services of type T attached to this view model.</summary>
        public virtual QueryResult<T> QueryService<T>()
            where T : class => new QueryResult<T>(Services.OfType<T>());
    }
}

namespace NationalInstruments.Controls.Shell
{
    public partial class ShellRelayCommand
    {
        private readonly SelectionCommandHandler _handler;

        /// <summary>A command that runs <paramref name="handler"/> on the selection.</summary>
        public ShellRelayCommand(SelectionCommandHandler handler)
        {
            _handler = handler;
        }
    }
}

namespace NationalInstruments.Shell
{
    using NationalInstruments.Controls.Shell;

    /// <summary>Handlers shared by the document commands.</summary>
    public static class ShellDocumentCommandHelpers
    {
        /// <summary>Does nothing (the handler of a command that only shows something).</summary>
        public static void HandleNoop(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
        }
    }

    /// <summary>Shows a static text (a label) for a command.</summary>
    public partial class StaticTextFactory : VisualFactory
    {
        public string Text { get; set; }

        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.TextBlock { Text = Text };
    }

    /// <summary>What the document's editor shows and what it edits.</summary>
    public class DocumentEditControl
    {
        public DocumentEditControlViewModel ViewModel { get; set; }
    }

    /// <summary>The view model of a document's editor: the information on what it edits.</summary>
    public class DocumentEditControlViewModel
    {
        public object Info { get; set; }
    }

    public partial class DocumentEditSite
    {
        /// <summary>The editor of the document; null when none shows it.</summary>
        public DocumentEditControl EditControl { get; set; }
    }

    /// <summary>Helpers of the shell's commands.</summary>
    public static class ShellCommands
    {
        /// <summary>The edit site the commands of <paramref name="context"/> are shown for.</summary>
        public static DocumentEditSite GetEditSite(ICommandPresentationContext context) => context?.EditSite;
    }
}

namespace NationalInstruments.Design
{
    using NationalInstruments.Controls.Shell;
    using NationalInstruments.Shell;

    /// <summary>The information of an editor that shows a type definition of a control (its static view).</summary>
    public class GTypeControlDefinitionDocumentEditControlInfo
    {
    }

    /// <summary>A view model of a view element (a control) of a panel.</summary>
    public abstract class ViewElementViewModel : VisualViewModel
    {
        protected ViewElementViewModel(Element model)
            : base(model)
        {
        }
    }

    public abstract partial class ElementViewModel : IModelObserver
    {
        /// <summary>Where the view model registers as an observer of models.</summary>
        public ModelNotificationManager NotificationManager => ModelNotificationManager.Instance;

        /// <summary>An observed model left its document; the view model goes on observing (false).</summary>
        public virtual bool ModelDetached(Element modelElement) => false;
    }

    public abstract partial class VisualViewModel
    {
        /// <summary>The element the view model shows.</summary>
        public VisualModel ViewElement => Model;

        /// <summary>The editor of the document (what the view's bindings to the editor's zoom read).</summary>
        public IEditControl DocumentEditor => EditControl;
    }

    /// <summary>Lays out the two visuals of a group side by side, in proportion.</summary>
    public class TwoProportionalWidthControlsLayoutFactory : VisualFactory
    {
        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.Grid();
    }

    /// <summary>Shows a choice command as a combo box.</summary>
    public class ChoiceComboBoxFactory : VisualFactory
    {
        /// <summary>Whether the user may type a value that is no choice.</summary>
        public bool IsEditable { get; set; }

        public static ChoiceComboBoxFactory ForConfigurationPane { get; } = new ChoiceComboBoxFactory();

        public SMThickness Margin { get; set; }

        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.ComboBox();
    }

    /// <summary>Shows a choice command as toggle buttons, one a choice.</summary>
    public class ChoiceToggleButtonFactory : VisualFactory
    {
        /// <summary>Whether several choices may be on at once.</summary>
        public bool MultipleChoice { get; set; }

        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal };
    }

    public static class CommandPresentationContextExtensions
    {
        /// <summary>A group laid out by <paramref name="layoutFactory"/>: its commands are added until the result is disposed.</summary>
        public static IDisposable AddGroup(this ICommandPresentationContext context, ICommandEx groupCommand, ICommandVisualFactory layoutFactory) =>
            context.AddGroup(groupCommand);

        /// <summary>Adds the commands that show or hide a value's data and its type.</summary>
        public static void AddShowDataAndTypeContent(this ICommandPresentationContext context)
        {
            context.Add(ShowDataAndTypeCommands.ShowDataCommand);
            context.Add(ShowDataAndTypeCommands.ShowTypeCommand);
        }
    }

    /// <summary>The commands that show or hide a value's data and its type.</summary>
    public static class ShowDataAndTypeCommands
    {
        public static readonly ICommandEx ShowDataCommand = new ShellRelayCommand { UniqueId = "ShowDataAndType:ShowData", LabelTitle = "ShowData", UIType = "checkBox" };

        public static readonly ICommandEx ShowTypeCommand = new ShellRelayCommand { UniqueId = "ShowDataAndType:ShowType", LabelTitle = "ShowType", UIType = "checkBox" };
    }
}

namespace NationalInstruments.Core
{
    using NationalInstruments.Controls.Shell;

    public static class ObjectValueExtensions
    {
        /// <summary>What <paramref name="selector"/> gives for <paramref name="source"/>; the default when the source is null.</summary>
        public static TResult GetValueOrDefault<T, TResult>(this T source, Func<T, TResult> selector)
            where T : class => source == null ? default(TResult) : selector(source);
    }

    public static class CommandParameterExtensions
    {
        /// <summary>The command presented with <paramref name="parameter"/>.</summary>
        public static ShellCommandInstance SetParameter(this ICommandEx command, ICommandParameter parameter) =>
            new ShellCommandInstance(command, parameter);
    }

    /// <summary>The type of the elements of lists and arrays.</summary>
    public static class ListHelper
    {
        /// <summary>The position of <paramref name="item"/> in the list (compared with Equals); -1 when it is not there.</summary>
        public static int IndexOf(System.Collections.IEnumerable list, object item)
        {
            int index = 0;
            foreach (var candidate in list)
            {
                if (Equals(candidate, item))
                {
                    return index;
                }
                index++;
            }
            return -1;
        }

        /// <summary>The element type of an array or typed list; null when it has none.</summary>
        public static Type GetElementType(System.Collections.IEnumerable list)
        {
            if (list == null)
            {
                return null;
            }
            var type = list.GetType();
            if (type.IsArray)
            {
                return type.GetElementType();
            }
            return type.GetInterfaces().Concat(new[] { type })
                .Where(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                .Select(t => t.GetGenericArguments()[0])
                .FirstOrDefault();
        }
    }
}

namespace NationalInstruments.MocCommon.Design
{
    using NationalInstruments.Controls.Shell;

    /// <summary>The commands of a numeric literal's format (display format, digits, field width, sign, separators).</summary>
    public static class LiteralCommands
    {
        public static readonly ISelectionCommand SetDisplayFormatCommand = Command("SetDisplayFormat");
        public static readonly ISelectionCommand MinimumFieldWidthCommand = Command("MinimumFieldWidth");
        public static readonly ISelectionCommand AlwaysShowSignCommand = Command("AlwaysShowSign");
        public static readonly ISelectionCommand ThousandsSeparatorCommand = Command("ThousandsSeparator");
        public static readonly ISelectionCommand SetDisplayDigitsCommand = Command("SetDisplayDigits");
        public static readonly ISelectionCommand SetDigitCountCommand = Command("SetDigitCount");
        public static readonly ISelectionCommand SetDigitTypeCommand = Command("SetDigitType");
        public static readonly ISelectionCommand ShowRadixCommand = Command("ShowRadix");

        private static ISelectionCommand Command(string name) =>
            new ShellSelectionRelayCommand { UniqueId = "NI.LiteralCommands:" + name, LabelTitle = name };
    }

    /// <summary>The text a numeric literal shows.</summary>
    public static class NumericLiteralHelpers
    {
        /// <summary>The value as text in the current culture (the stand-in applies no formatter).</summary>
        public static string GetFormattedText(NationalInstruments.Controls.ValueFormatter formatter, object value, NationalInstruments.DataTypes.NIType valueType, object view) =>
            System.Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture);
    }
}

namespace NationalInstruments.SourceModel
{
    /// <summary>Type definitions of controls; the stand-in's documents have none.</summary>
    public static partial class TypeDefinitionSupport
    {
        public static bool HasTypeDefinitionDependency(Element element) => false;
    }

    public static partial class ThemeColorOverrideHelper
    {
        /// <summary>Overrides the named theme brushes on <paramref name="element"/> only (a null brush removes the override).</summary>
        public static void UpdateLocalThemeColors(System.Windows.UIElement element, IEnumerable<string> brushNames, System.Windows.Media.SolidColorBrush brush)
        {
            if (!(element is System.Windows.FrameworkElement frameworkElement))
            {
                return;
            }
            foreach (var name in brushNames)
            {
                if (brush == null)
                {
                    frameworkElement.Resources.Remove(name);
                }
                else
                {
                    frameworkElement.Resources[name] = brush;
                }
            }
        }
    }
}
