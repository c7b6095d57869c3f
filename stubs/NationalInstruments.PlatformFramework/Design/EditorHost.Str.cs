// Stand-in for the host: editor-side types that the string, path, list box and tree view models
// and commands use.
namespace NationalInstruments.SourceModel.Serialization
{
    // A namespace the tree view model imports but takes no type from (yet).
    public static class StringNamespaceMarker
    {
    }
}

namespace NationalInstruments.Design
{
    public abstract partial class VisualViewModel
    {
        /// <summary>The resize handles shown over the control's view when it is selected.</summary>
        public virtual ResizeAdorner CreateResizeAdorner(bool softSelect)
        {
            var options = GetResizeAdornerOptions(softSelect);
            return new ResizeAdorner(View, EditControl, options, new ResizeControl(options));
        }
    }
}

namespace NationalInstruments.Shell
{
    using System.Collections.Generic;
    using NationalInstruments.Core;

    public partial class DocumentEditSite
    {
        /// <summary>Raised when the commands of the selection are to be shown again.</summary>
        public event System.EventHandler CommandContentRefreshRequested;

        /// <summary>Shows the commands of the selection again (after what they offer changed).</summary>
        public void RefreshCommandContent() => CommandContentRefreshRequested?.Invoke(this, System.EventArgs.Empty);
    }

    /// <summary>The kinds of visual a shell command is shown with.</summary>
    public static class ShellCommandUITypes
    {
        public const string CheckBox = "checkBox";
        public const string RadioGroup = "radioGroup";
    }

    /// <summary>Helpers on any command parameter.</summary>
    public static class BaseCommandParameter
    {
        /// <summary>Shows or hides the command the parameter belongs to.</summary>
        public static void SetVisibility(ICommandParameter parameter, bool visible)
        {
            if (parameter != null)
            {
                parameter.Visible = visible;
            }
        }
    }

    /// <summary>The parameter of a color command: the color (a brush) shown or chosen.</summary>
    public class ColorCommandParameter : CommandParameter, IValueCommandParameter
    {
        public object Value { get; set; }

        /// <summary>Whether the command is running with this parameter (not only being queried).</summary>
        public bool Executing { get; set; }
    }

    public static class CommandParameterServiceExtensions
    {
        /// <summary>The services of type T a command parameter offers: itself when it is a T, and the value it carries when that is a T.</summary>
        public static IEnumerable<T> QueryService<T>(this object parameter)
            where T : class
        {
            if (parameter is T self)
            {
                yield return self;
            }

            if (parameter is IValueCommandParameter valueParameter && valueParameter.Value is T value)
            {
                yield return value;
            }
        }
    }
}

namespace NationalInstruments.SourceModel
{
    using NationalInstruments.Core;

    public static partial class FontSettingHelpers
    {
        /// <summary>The height of one line of text in the font (none without a font).</summary>
        public static double CalculateMinHeight(SMFont font) =>
            font == null ? 0 : font.AsWpfFontFamily.LineSpacing * font.AsWpfFontSize;

        /// <summary>The font the model had before the change the item records (its old value when that is a font, else the current font).</summary>
        public static SMFont GetOldFontWhenFontChanged(TransactionItem transactionItem, VisualModel model) =>
            transactionItem?.OldValue as SMFont ?? model?.Font;
    }

    public static class ElementAncestorExtensions
    {
        /// <summary>The nearest owner of the element (up to the first root panel) that is a T; null when none.</summary>
        public static T GetFirstAncestorOfType<T>(this Element element) where T : class =>
            element.GetFirstAncestorOfType<T>(StopAtAncestor.FirstAncestor);
    }
}

namespace NationalInstruments.Design
{
    using System.Windows;
    using NationalInstruments.Core;

    /// <summary>Presents a value command as a text box.</summary>
    public class TextBoxFactory : NationalInstruments.Controls.Shell.VisualFactory
    {
        public double Height { get; set; } = double.NaN;

        /// <summary>Where the label sits against the box: beside it (horizontal) or above it (vertical).</summary>
        public System.Windows.Controls.Orientation LabelOrientation { get; set; } = System.Windows.Controls.Orientation.Horizontal;

        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.TextBox { Height = Height };
    }

    /// <summary>Presents a path value command as a path control.</summary>
    public class PathSelectorFactory : NationalInstruments.Controls.Shell.VisualFactory
    {
        /// <summary>How the path control reads the text typed into it.</summary>
        public IPathParser PathParser { get; set; }

        protected override PlatformVisual CreateVisual() => new NationalInstruments.Controls.PathSelector { PathParser = PathParser };
    }

    public static partial class ConfigurationPaneCommands
    {
        public static readonly NationalInstruments.Controls.Shell.ICommandEx AdaptToSourceGroupCommand = Group("AdaptToSource");
    }

    public static partial class InteractiveTemplateBehavior
    {
        public static readonly DependencyProperty ForceInteractiveTemplateProperty =
            DependencyProperty.RegisterAttached("ForceInteractiveTemplate", typeof(bool), typeof(InteractiveTemplateBehavior), new PropertyMetadata(false));

        public static bool GetForceInteractiveTemplate(DependencyObject element) => (bool)element.GetValue(ForceInteractiveTemplateProperty);

        /// <summary>Keeps the element on its interactive template (while it is resized, for instance).</summary>
        public static void SetForceInteractiveTemplate(DependencyObject element, bool value) => element.SetValue(ForceInteractiveTemplateProperty, value);
    }
}

namespace NationalInstruments.MocCommon.Design
{
    using NationalInstruments.Controls.Shell;
    using NationalInstruments.Core;
    using NationalInstruments.SourceModel;

    /// <summary>The commands that let a control take its type from the diagram source it is wired to.</summary>
    public static class AdaptToTypeCommands
    {
        public static readonly ICommandEx AdaptToTypeCommand = new ShellRelayCommand { UniqueId = "NI.AdaptToTypeCommands:AdaptToType", LabelTitle = "AdaptToType" };

        /// <summary>The message shown under a single property that adapts to its source.</summary>
        public static readonly ICommandEx SinglePropertyAdaptToSourceMessageCommand = new ShellRelayCommand { UniqueId = "NI.AdaptToTypeCommands:SinglePropertyAdaptToSourceMessage", LabelTitle = "SinglePropertyAdaptToSourceMessage" };
    }

    public static class AdaptToTypeCommandsHelper
    {
        /// <summary>Whether the adapt-to-source commands show for the view model: its model can be bound to a diagram.</summary>
        public static bool ShouldAdaptToDiagramTypeBeVisible(IViewModel viewModel) => viewModel?.Model is BindableElement;
    }
}

namespace NationalInstruments.DataValues
{
    using NationalInstruments.Core;

    public static class NIPathFormatExtensions
    {
        /// <summary>The path's text in Windows form (backslash separators).</summary>
        public static string ToWindowsPath(this NIPath path) =>
            path?.PathString.Replace('/', NIPathDisplayFormatter.WindowsPath.Separator);
    }
}

namespace NationalInstruments.Core
{
    public sealed partial class PlatformImage
    {
        /// <summary>How the content text is aligned in the image (a boxed System.Windows.TextAlignment; null when not given), boxed so that the image loads without WPF.</summary>
        public object TextAlignment { get; set; }
    }
}

namespace NationalInstruments.Restricted
{
    using System.Collections.Generic;
    using System.Linq;

    public static class UnorderedEnumerableExtensions
    {
        /// <summary>Whether both hold the same items the same number of times, in any order (a null sequence equals only null).</summary>
        public static bool UnorderedEquals<T>(this IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null || second == null)
            {
                return first == null && second == null;
            }

            var counts = new Dictionary<T, int>();
            int nulls = 0;
            foreach (var item in first)
            {
                if (item == null)
                {
                    nulls++;
                }
                else
                {
                    counts[item] = counts.TryGetValue(item, out var n) ? n + 1 : 1;
                }
            }

            foreach (var item in second)
            {
                if (item == null)
                {
                    nulls--;
                }
                else if (counts.TryGetValue(item, out var n) && n > 0)
                {
                    counts[item] = n - 1;
                }
                else
                {
                    return false;
                }
            }

            return nulls == 0 && counts.Values.All(n => n == 0);
        }
    }
}
