// Stands in for the host: what the boolean controls' editor view models (button, LED, switch,
// check box, radio button, image buttons) take from the editor: in-place text editing, sizes with
// minimums, resize adorner options, the view a view model shows, the helpers of run finish and of
// the selection tool, and the namespaces they import without taking a type from them. Plain:
// values are stored and passed on; the editor that calls these is not here.
using System;
using System.Collections.Generic;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Design
{
    /// <summary>Where the caret goes when in-place text editing starts.</summary>
    public enum TextEntryStartPosition
    {
        SelectAll,
        End,
        CaretAtEnd,
        ShowContent,
        Beginning,
    }

    /// <summary>How in-place text editing moves on from the edited text.</summary>
    public enum TextEditorNavigation
    {
        Initial,
        Navigate,
        Next,
        Previous,
        NextField,
        NextRow,
        NavigateToLabelForward,
        NavigateToLabelBackward,
        Here,
        Away,

        // Next and previous under the names the radio button group uses.
        NextElement = Next,
        PreviewElement = Previous,
    }

    /// <summary>How in-place text editing ended.</summary>
    public enum TextEntryEditResult
    {
        Commit,
        Cancel,

        // The same states under the names some callers use.
        Canceled = Cancel,
        Enter = Commit,
        Escape = Cancel,
    }

    /// <summary>A view model whose text can be edited in place on the panel.</summary>
    public interface ITextEditable
    {
        TextEntryStartPosition HighlightStartPosition { get; }

        bool CanEditText(PlatformVisual source);

        PlatformVisual EditText(PlatformVisual source);

        PlatformVisual EditText(PlatformVisual source, TextEditorNavigation navigate);

        void CustomizeTextBox(PlatformVisual box);

        string GetText(PlatformVisual source);

        void SetText(PlatformVisual source, string value);

        bool FinishEdit(PlatformVisual source, TextEntryEditResult result);
    }

    /// <summary>A size together with the smallest size allowed.</summary>
    public sealed class SizeWithMinimums
    {
        public SizeWithMinimums(double width, double height, double minWidth, double minHeight)
        {
            Width = width;
            Height = height;
            MinWidth = minWidth;
            MinHeight = minHeight;
        }

        public double Width { get; }

        public double Height { get; }

        public double MinWidth { get; }

        public double MinHeight { get; }
    }

    /// <summary>How the resize adorner of a selected control behaves.</summary>
    public class ResizeAdornerOptions
    {
        public ResizeAdornerOptions()
        {
        }

        public ResizeAdornerOptions(bool softSelect, ResizeDirections resizeDirections)
        {
            SoftSelect = softSelect;
            ResizeDirections = resizeDirections;
        }

        /// <summary>The handles the control can be resized by.</summary>
        public ResizeDirections ResizeDirections { get; set; } = ResizeDirections.All;

        /// <summary>Turns the dragged rectangle into the new bounds; null keeps the dragged rectangle.</summary>
        public ResizeAdornerHelper ResizeAdornerHelper { get; set; }

        /// <summary>Whether the control is only soft-selected.</summary>
        public bool SoftSelect { get; set; }
    }

    /// <summary>Helpers of view models of user interface elements.</summary>
    public static partial class UIViewModelHelpers
    {
        /// <summary>Makes the view of the view model when it is not made yet.</summary>
        public static void EnsureViewCreated(this IUIViewModel viewModel)
        {
            (viewModel as ElementViewModel)?.EnsureViewCreated();
        }
    }

    /// <summary>The editor's selection tool: what is selected on the panel.</summary>
    public class SelectionToolViewModel
    {
        /// <summary>The selection tool's padding around a view (an attached value).</summary>
        public static readonly System.Windows.DependencyProperty SelectionPaddingThicknessProperty =
            System.Windows.DependencyProperty.RegisterAttached("SelectionPaddingThickness", typeof(double), typeof(SelectionToolViewModel), new System.Windows.PropertyMetadata(0.0));

        public static void SetSelectionPaddingThickness(System.Windows.DependencyObject element, double value) =>
            element.SetValue(SelectionPaddingThicknessProperty, value);

        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<IViewModel, SelectionToolViewModel> _tools =
            new System.Runtime.CompilerServices.ConditionalWeakTable<IViewModel, SelectionToolViewModel>();

        private readonly List<object> _selectedItems = new List<object>();

        /// <summary>The items selected, in the order they were selected.</summary>
        public IReadOnlyList<object> SelectedItems => _selectedItems;

        /// <summary>The brush a soft selection is highlighted with (a WPF brush).</summary>
        public static System.Windows.Media.Brush DefaultSoftSelectionBrush { get; } = System.Windows.Media.Brushes.LightBlue;

        /// <summary>Removes the item from the selection.</summary>
        public void DeselectItem(object item) => _selectedItems.Remove(item);

        /// <summary>Redraws the selection adorners of a view; the stand-in draws none.</summary>
        public static void RefreshAdorners(object view)
        {
        }

        /// <summary>The selection tool of the editor the view model lives in; null outside an editor.</summary>
        public static SelectionToolViewModel GetSelectionTool(IViewModel viewModel) =>
            _tools.TryGetValue(viewModel, out var tool) ? tool : null;

        /// <summary>Makes <paramref name="tool"/> the selection tool of the view model's editor.</summary>
        public static void SetSelectionTool(IViewModel viewModel, SelectionToolViewModel tool) =>
            _tools.AddOrUpdate(viewModel, tool);

        /// <summary>Selects the item, added to the selection or in place of it.</summary>
        public void SelectItem(object item, bool addToSelection)
        {
            if (!addToSelection)
            {
                _selectedItems.Clear();
            }

            if (!_selectedItems.Contains(item))
            {
                _selectedItems.Add(item);
            }
        }
    }

    /// <summary>Helpers of view models that take values back from a panel that ran.</summary>
    public static class RunnableUIViewModelHelper
    {
        /// <summary>
        /// The value the model keeps after a run: the run's value when the run changed it from
        /// the model's, else the model's.
        /// </summary>
        public static object GetValueToRestoreToModelFromVisual(this PlatformVisual runtimeVisual, Element model, PropertySymbol property, object visualValue, object modelValue) =>
            Equals(visualValue, modelValue) ? modelValue : visualValue;
    }

    public abstract partial class ElementViewModel
    {
        /// <summary>The view model of a component was added to this one; the base does nothing.</summary>
        public virtual void AddComponent(IUIViewModel componentViewModel)
        {
        }
    }

    public abstract partial class VisualViewModel
    {
        /// <summary>Whether the control can be resized on the panel.</summary>
        public virtual bool Resizable => true;

        /// <summary>The options of the resize adorner shown when the control is selected.</summary>
        public virtual ResizeAdornerOptions GetResizeAdornerOptions(bool softSelect) => new ResizeAdornerOptions { SoftSelect = softSelect };

        /// <summary>The view was loaded on the panel; the base does nothing.</summary>
        protected virtual void OnViewLoaded()
        {
        }

        /// <summary>The font the model had before the change the item records (its old value when that is a font, else the current font).</summary>
        protected SMFont GetOldFontWhenFontChanged(TransactionItem transactionItem) =>
            transactionItem?.OldValue as SMFont ?? Model?.Font;
    }
}

namespace NationalInstruments.SourceModel
{
    /// <summary>The change of a property as a transaction records it, with the property changed.</summary>
    public class PropertyTransactionItem : TransactionItem
    {
        public PropertyTransactionItem(Element targetElement, PropertySymbol property, object oldValue, object newValue, BatchRule initiatingRule)
            : base(targetElement, property?.Name, oldValue, newValue, initiatingRule)
        {
            Property = property;
        }

        public PropertyTransactionItem(Element targetElement, string propertyName, object oldValue, object newValue)
            : base(targetElement, propertyName, oldValue, newValue, null)
        {
        }

        public PropertySymbol Property { get; }
    }

    public static class TransactionItemExtensions
    {
        /// <summary>Whether the item replays a change backwards (an undo or a rolled back transaction).</summary>
        public static bool IsRollbackItem(this TransactionItem transactionItem) =>
            transactionItem != null && (transactionItem.State == TransactionState.Undone || transactionItem.State == TransactionState.Undo);
    }
}

namespace NationalInstruments.FuseWrapper
{
    public static class BooleanEditorNamespaceMarker
    {
    }
}

namespace NationalInstruments.MocCommon.ViewModel
{
    public static class BooleanEditorNamespaceMarker
    {
    }
}

namespace NationalInstruments.Linking.Markup
{
    public static class BooleanEditorNamespaceMarker
    {
    }
}

namespace NationalInstruments.Linking.Serialization
{
    public static class BooleanEditorNamespaceMarker
    {
    }
}

namespace NationalInstruments.SourceModel.SupportModel
{
    public static class BooleanEditorNamespaceMarker
    {
    }
}

namespace NationalInstruments.Core.OperationContext
{
    public static class BooleanEditorNamespaceMarker
    {
    }
}

namespace NationalInstruments.Controls.Design.LiveVisual
{
    public static class BooleanEditorNamespaceMarker
    {
    }
}

namespace NationalInstruments.Controls.SourceModel.DesignModel
{
    public static class BooleanEditorNamespaceMarker
    {
    }
}

namespace NationalInstruments.Core
{
    using System.Linq;

    /// <summary>Number helpers of the platform.</summary>
    public static partial class PlatformSupport
    {
        public static bool IsNaN(double value) => double.IsNaN(value);
    }

    public static partial class BooleanEditorCoreExtensions
    {
        /// <summary>Whether the value is not a number (an automatic size).</summary>
        public static bool IsNaN(this double value) => double.IsNaN(value);

        /// <summary>The visual as a <typeparamref name="T"/>; null when it is none.</summary>
        public static T AsType<T>(this PlatformVisual visual)
            where T : class => visual?.Visual as T;
    }

    public static partial class DispatcherOperationExtensions
    {
        /// <summary>Lets the queued operation run without waiting for it.</summary>
        public static void IgnoreAwait(this System.Windows.Threading.DispatcherOperation operation)
        {
        }
    }

    /// <summary>Helpers of strings the shell shows.</summary>
    public static partial class StringUtilities
    {
        /// <summary>A file dialog filter entry: the label with its patterns, then the patterns ("Images (*.png;*.bmp)|*.png;*.bmp").</summary>
        public static string MakeFileNameFilter(string label, IEnumerable<string> extensions)
        {
            var patterns = string.Join(";", extensions.Select(extension => "*" + extension));
            return label + " (" + patterns + ")|" + patterns;
        }
    }

    /// <summary>Walks the WPF visual tree.</summary>
    public static partial class VisualTreeWalker
    {
        /// <summary>The nearest visual parent of <paramref name="visual"/> that is a <typeparamref name="T"/>; null when none is.</summary>
        public static T FindAncestorOfType<T>(this PlatformVisual visual)
            where T : System.Windows.DependencyObject => FindAncestorOfType<T>(visual, false, null, null);

        /// <summary>The visual parents of <paramref name="visual"/>, the nearest first.</summary>
        public static IEnumerable<PlatformVisual> GetVisualAncestors(PlatformVisual visual)
        {
            for (var parent = visual.GetParent(); parent != PlatformVisual.NullVisual; parent = parent.GetParent())
            {
                yield return parent;
            }
        }

        /// <summary>
        /// The first element (from <paramref name="start"/> itself when <paramref name="includeSelf"/>,
        /// then up its parents) that is a <typeparamref name="T"/> and matches <paramref name="match"/>;
        /// the walk stops without a result at an element that matches <paramref name="stopAt"/>.
        /// </summary>
        public static T FindAncestorOfType<T>(PlatformVisual start, bool includeSelf, Func<PlatformVisual, bool> match, Func<PlatformVisual, bool> stopAt)
            where T : System.Windows.DependencyObject
        {
            var current = start?.Visual as System.Windows.DependencyObject;
            if (!includeSelf && current != null)
            {
                current = System.Windows.Media.VisualTreeHelper.GetParent(current);
            }

            while (current != null)
            {
                PlatformVisual visual = current as System.Windows.UIElement;
                if (current is T found && (match == null || match(visual)))
                {
                    return found;
                }

                if (stopAt != null && stopAt(visual))
                {
                    return null;
                }

                current = System.Windows.Media.VisualTreeHelper.GetParent(current);
            }

            return null;
        }
    }

    /// <summary>The names of a framework element's size properties.</summary>
    public static partial class FrameworkElementExtensions
    {
        public const string WidthName = "Width";
        public const string HeightName = "Height";
    }

    /// <summary>An error whose message is meant for the user.</summary>
    public class UserVisibleException : Exception
    {
        public UserVisibleException(string userVisibleMessage, Exception innerException = null)
            : base(userVisibleMessage, innerException)
        {
            UserVisibleMessage = userVisibleMessage;
        }

        public string UserVisibleMessage { get; }
    }

    public static partial class CommandHelpers
    {
        /// <summary>A separator between commands.</summary>
        public static readonly NationalInstruments.Controls.Shell.ICommandEx SeparatorItem =
            new NationalInstruments.Controls.Shell.ShellRelayCommand { UniqueId = "CommandHelpers:Separator", UIType = "separator" };

        /// <summary>
        /// A separator placed next to <paramref name="command"/> (it takes the command's weight).
        /// Whether it also shows before short commands is a ribbon layout matter the stand-in does not lay out.
        /// </summary>
        public static NationalInstruments.Controls.Shell.ICommandEx CreateAdjacentSeparator(this NationalInstruments.Controls.Shell.ICommandEx command, bool showBeforeShortCommands) =>
            new NationalInstruments.Controls.Shell.ShellRelayCommand
            {
                UniqueId = command.UniqueId + ":AdjacentSeparator",
                UIType = "separator",
                Weight = (command as NationalInstruments.Controls.Shell.ShellRelayCommand)?.Weight ?? 0,
            };
    }

    public sealed partial class PlatformImage
    {
        private PlatformImage(string imageData)
        {
            ImageData = imageData;
        }

        /// <summary>The stored image data the image was made from (null for an image of text).</summary>
        public string ImageData { get; }

        /// <summary>The image of stored image data.</summary>
        public static PlatformImage CreateFromXml(string imageData) => new PlatformImage(imageData);
    }
}

namespace NationalInstruments.Design
{
    using System.Linq;
    using NationalInstruments.Controls.Shell;

    public static partial class BooleanEditorPresentationExtensions
    {
        /// <summary>Adds a group whose entries are presented by <paramref name="factory"/>; the group lasts until disposed.</summary>
        public static IDisposable AddGroup(this ICommandPresentationContext context, ICommandEx groupCommand, ICommandVisualFactory factory) =>
            context.AddGroup(groupCommand);
    }

    public static partial class ConfigurationPaneCommands
    {
        private static int _genericGroupCount;

        /// <summary>A new group with no title of its own (a row of entries).</summary>
        public static ICommandEx CreateGenericGroupCommand() =>
            new ShellRelayCommand { UniqueId = "ConfigurationPane:GenericGroup" + System.Threading.Interlocked.Increment(ref _genericGroupCount) };
    }

    /// <summary>Lays out a group as a combo box of its entries.</summary>
    public class ComboBoxLayoutFactory : VisualFactory
    {
        public static ComboBoxLayoutFactory ForConfigurationPane { get; } = new ComboBoxLayoutFactory();

        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.ComboBox();
    }

    /// <summary>Lays out a group's entries in columns.</summary>
    public class NColumnLayoutFactory : VisualFactory
    {
        /// <summary>The space between the columns.</summary>
        public double ColumnSpacing { get; set; }

        public IEnumerable<System.Windows.Controls.ColumnDefinition> ColumnDefinitions { get; set; } =
            Enumerable.Empty<System.Windows.Controls.ColumnDefinition>();

        protected override PlatformVisual CreateVisual()
        {
            var grid = new System.Windows.Controls.Grid();
            foreach (var column in ColumnDefinitions)
            {
                grid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition { Width = column.Width });
            }

            return grid;
        }
    }

    /// <summary>Makes a button for a command, with its image.</summary>
    public class ButtonFactory : VisualFactory
    {
        public static ButtonFactory ForConfigurationPane { get; } = new ButtonFactory();

        // Held as objects: the size and stretch are WPF value types, and this type must load without WPF.
        private object _imageSize;
        private object _imageStretch;

        public bool Large { get; set; }

        public System.Windows.Size ImageSize
        {
            get => _imageSize is System.Windows.Size size ? size : System.Windows.Size.Empty;
            set => _imageSize = value;
        }

        public System.Windows.Media.Stretch ImageStretch
        {
            get => _imageStretch is System.Windows.Media.Stretch stretch ? stretch : System.Windows.Media.Stretch.None;
            set => _imageStretch = value;
        }

        public bool RenderImageAsMask { get; set; }

        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.Button();
    }

    /// <summary>Makes a radio group for a choice command.</summary>
    public class ChoiceRadioGroupFactory : VisualFactory
    {
        public static ChoiceRadioGroupFactory ForConfigurationPane { get; } = new ChoiceRadioGroupFactory();

        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.StackPanel();
    }

    /// <summary>The commands of every visual model.</summary>
    public static partial class VisualModelCommands
    {
        public static readonly ICommandEx ForegroundCommand =
            new PropertySymbolCommand(VisualModel.ForegroundSymbol, NationalInstruments.Shell.UIModelPropertySymbolDataModel.GetCreator())
            {
                UniqueId = "VisualModelCommands:ForegroundCommand",
                LabelTitle = "Foreground",
            };
    }

    /// <summary>The font commands of labels and contents: the names of the font properties.</summary>
    public static partial class LabelFontCommands
    {
        public const string PropertyFontName = "Font";
        public const string PropertyFontFamilyName = "FontFamily";
        public const string PropertyFontSizeName = "FontSize";
        public const string PropertyFontStyleName = "FontStyle";
    }

    /// <summary>Switches a control between its interactive template and its light one.</summary>
    public sealed class InteractiveTemplateManager
    {
        public bool IsInInteractiveMode { get; set; }
    }

    public static partial class InteractiveTemplateBehavior
    {
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, InteractiveTemplateManager> _managers =
            new System.Runtime.CompilerServices.ConditionalWeakTable<object, InteractiveTemplateManager>();

        /// <summary>The template manager of the element; null when it has none.</summary>
        public static InteractiveTemplateManager GetInteractiveTemplateManager(object element) =>
            element != null && _managers.TryGetValue(element, out var manager) ? manager : null;

        public static void SetInteractiveTemplateManager(object element, InteractiveTemplateManager manager) =>
            _managers.AddOrUpdate(element, manager);
    }

    /// <summary>The commands of pictures.</summary>
    public static partial class ImageCommands
    {
        /// <summary>Reads the file and stores its data as the embedded image of each model.</summary>
        /// <exception cref="UserVisibleException">The file cannot be read.</exception>
        public static void SetEmbeddedImageDataOnModels(IEnumerable<ImageModel> models, string file)
        {
            string imageData;
            try
            {
                imageData = Convert.ToBase64String(System.IO.File.ReadAllBytes(file));
            }
            catch (Exception ex) when (ex is System.IO.IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
            {
                throw new UserVisibleException(ex.Message, ex);
            }

            foreach (var model in models)
            {
                model.ImageSource = new EmbeddedImageSource(imageData);
            }
        }
    }
}

namespace NationalInstruments.PanelCommon.Design
{
    using NationalInstruments.Controls.Shell;

    /// <summary>The color commands whose colors override the theme's.</summary>
    public static partial class OverridableColorCommands
    {
        public static readonly ICommandEx BorderThemeBrushCommand = new ThemeBrushOverrideCommand(NationalInstruments.SourceModel.VisualModel.BorderBrushSymbol)
        {
            UniqueId = "OverridableColorCommands:BorderThemeBrushCommand",
            LabelTitle = "Border",
        };
    }
}

namespace NationalInstruments.SourceModel
{
    using NationalInstruments.Core;

    public static partial class BooleanEditorTransactionExtensions
    {
        /// <summary>Runs the action in one transaction of the purpose, committed at its end (transactions may always begin here).</summary>
        public static void TransactWhenPossible(this TransactionManager transactionManager, string transactionName, TransactionPurpose purpose, Action action)
        {
            using (var transaction = transactionManager.BeginTransaction(transactionName, purpose))
            {
                action();
                transaction.Commit();
            }
        }
    }

    /// <summary>Whether elements depend on type (control) definitions.</summary>
    public static partial class TypeDefinitionSupport
    {
        /// <summary>Whether the element's control comes from a control definition; there are none here.</summary>
        public static bool HasControlDefinitionDependency(Element element) => false;
    }

    /// <summary>The data of a picture embedded in the document.</summary>
    public sealed class EmbeddedImageSource
    {
        public EmbeddedImageSource(string imageData)
        {
            ImageData = imageData;
        }

        /// <summary>The picture's data (base64 of the file's bytes).</summary>
        public string ImageData { get; }
    }

    public partial class ImageModel : NationalInstruments.Controls.IStretchableImage
    {
        public static readonly PropertySymbol ImageSourceSymbol = ExposePropertySymbol<ImageModel>("ImageSource", (object)null);

        public static readonly PropertySymbol StretchSymbol = ExposePropertySymbol<ImageModel>("Stretch", SMStretch.Uniform);

        /// <summary>The picture shown; null for none.</summary>
        public EmbeddedImageSource ImageSource
        {
            get => ImmediateValueOrDefault<EmbeddedImageSource>(ImageSourceSymbol);
            set => SetOrReplaceImmediateValue(ImageSourceSymbol, value);
        }

        /// <summary>How the picture fills its bounds.</summary>
        public SMStretch Stretch
        {
            get => ImmediateValueOrDefault<SMStretch>(StretchSymbol);
            set => SetOrReplaceImmediateValue(StretchSymbol, value);
        }
    }
}

namespace NationalInstruments.Shell
{
    /// <summary>The user interface of the editor (exported when the editor runs with one).</summary>
    public interface IUserInterface
    {
    }

    /// <summary>Shows messages to the user.</summary>
    public static partial class NIMessageBox
    {
        public static void Show(System.Windows.Window owner, string message, string title)
        {
            if (owner != null)
            {
                System.Windows.MessageBox.Show(owner, message, title);
            }
            else
            {
                System.Windows.MessageBox.Show(message, title);
            }
        }
    }

    public partial class DocumentEditSite
    {
        /// <summary>The root visual of the editor window; none by default.</summary>
        public PlatformVisual RootVisual { get; set; } = PlatformVisual.NullVisual;
    }
}

namespace NationalInstruments.PlatformFramework.Resources
{
    public static partial class LocalizedStrings
    {
        public static string ImageCommands_ErrorMessageFormat => "ImageCommands_ErrorMessageFormat";

        public static string ImageCommands_ErrorMessageDialogTitle => "ImageCommands_ErrorMessageDialogTitle";
    }
}

namespace NationalInstruments.SourceModel
{
    public static partial class FontSettingHelpers
    {
        /// <summary>The size the text takes in the font (no text, or no font, takes none).</summary>
        public static System.Windows.Size CalculateMinSize(string text, NationalInstruments.Core.SMFont font)
        {
            if (string.IsNullOrEmpty(text) || font == null)
            {
                return new System.Windows.Size(0, 0);
            }

            var formattedText = new System.Windows.Media.FormattedText(
                text,
                System.Globalization.CultureInfo.CurrentCulture,
                System.Windows.FlowDirection.LeftToRight,
                new System.Windows.Media.Typeface(font.AsWpfFontFamily, font.AsWpfFontStyle, font.AsWpfFontWeight, System.Windows.FontStretches.Normal),
                font.AsWpfFontSize,
                System.Windows.Media.Brushes.Black,
                1.0);
            return new System.Windows.Size(formattedText.WidthIncludingTrailingWhitespace, formattedText.Height);
        }
    }
}
