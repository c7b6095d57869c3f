// Stand-in for the host: the runtime string, path and tree controls as the editor's view models
// use them (their views), each a WPF control holding the values the view models set on it.
using System;
using System.Collections.Generic;
using System.Windows;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Core;
using NationalInstruments.DataValues;

namespace NationalInstruments.Controls
{
    /// <summary>One filter of a file dialog: its label and the patterns or extensions it shows.</summary>
    public class FileDialogFilter
    {
        public string Label { get; set; }

        public IEnumerable<string> Patterns { get; set; }

        public IEnumerable<string> Extensions { get; set; }
    }

    public partial class PathSelector
    {
        private NIPath _path;

        /// <summary>Raised when <see cref="Path"/> takes a different value.</summary>
        public event EventHandler PathChanged;

        public NIPath Path
        {
            get => _path;
            set
            {
                if (!Equals(_path, value))
                {
                    _path = value;
                    PathChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public IPathParser PathParser { get; set; }

        /// <summary>The filters of the browse dialog, in the order it shows them.</summary>
        public IList<FileDialogFilter> Filters { get; } = new List<FileDialogFilter>();

        public string InitialDirectory { get; set; }

        /// <summary>The title of the browse dialog.</summary>
        public string Prompt { get; set; }

        public PathSelectorInteractionModes InteractionMode { get; set; }

        public BrowseOption BrowseOption { get; set; }

        public TextAlignment TextAlignment { get; set; }

        public TextWrapping TextWrapping { get; set; }
    }

    /// <summary>The selection of a tree changed: the paths of the items now selected.</summary>
    public class TreeSelectionChangedEventArgs : EventArgs
    {
        public TreeSelectionChangedEventArgs(string[] oldValue, string[] newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public string[] OldValue { get; }

        public string[] NewValue { get; }
    }

    public partial class TreeControl
    {
        public static readonly DependencyProperty ColumnWidthsProperty =
            DependencyProperty.Register("ColumnWidths", typeof(double[]), typeof(TreeControl));

        public static readonly DependencyProperty FoldingProperty =
            DependencyProperty.Register("Folding", typeof(string[]), typeof(TreeControl));

        private string[] _selection;

        public TreeControl(ICompositionHost host)
        {
            Host = host;
        }

        public ICompositionHost Host { get; }

        /// <summary>Raised when <see cref="Selection"/> takes a different value.</summary>
        public event EventHandler<TreeSelectionChangedEventArgs> SelectionChanged;

        public string[] ColumnHeaders { get; set; }

        public double[] ColumnWidths
        {
            get => (double[])GetValue(ColumnWidthsProperty);
            set => SetValue(ColumnWidthsProperty, value);
        }

        /// <summary>The paths of the folded items.</summary>
        public string[] Folding
        {
            get => (string[])GetValue(FoldingProperty);
            set => SetValue(FoldingProperty, value);
        }

        /// <summary>The paths of the selected items.</summary>
        public string[] Selection
        {
            get => _selection;
            set
            {
                if (!ReferenceEquals(_selection, value))
                {
                    var old = _selection;
                    _selection = value;
                    SelectionChanged?.Invoke(this, new TreeSelectionChangedEventArgs(old, value));
                }
            }
        }

        public bool AllowSelection { get; set; }

        public Visibility ColumnHeaderVisibility { get; set; }

        public object DataSource { get; set; }

        /// <summary>The data source type, serialized and encoded.</summary>
        public string DataSourceTypeJson { get; set; }

        public TreeSelectionMode SelectionMode { get; set; }
    }
}

namespace NationalInstruments.Controls
{
    using System.Windows.Controls;

    /// <summary>How a string control shows its text: as it is, or with special characters escaped.</summary>
    public enum TextDisplayMode
    {
        Default,
        Escaped
    }

    public partial class StringControl
    {
        /// <summary>Whether the whole text is selected when the control takes the focus.</summary>
        public bool SelectOnFocus { get; set; }
    }

    /// <summary>The runtime's attached behaviour of string controls.</summary>
    public static class StringControlBehavior
    {
        public static readonly DependencyProperty UnformattedStringProperty =
            DependencyProperty.RegisterAttached("UnformattedString", typeof(string), typeof(StringControlBehavior), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty TextDisplayModeProperty =
            DependencyProperty.RegisterAttached("TextDisplayMode", typeof(TextDisplayMode), typeof(StringControlBehavior), new PropertyMetadata(TextDisplayMode.Default));

        public static readonly DependencyProperty UseStringControlExtensionsProperty =
            DependencyProperty.RegisterAttached("UseStringControlExtensions", typeof(bool), typeof(StringControlBehavior), new PropertyMetadata(false));

        public static readonly DependencyProperty UseNewLineForLineEndingsProperty =
            DependencyProperty.RegisterAttached("UseNewLineForLineEndings", typeof(bool), typeof(StringControlBehavior), new PropertyMetadata(false));

        /// <summary>The text of the control as the user wrote it (before escaping for display).</summary>
        public static string GetUnformattedString(DependencyObject element) => (string)element.GetValue(UnformattedStringProperty);

        public static void SetUnformattedString(DependencyObject element, string value) => element.SetValue(UnformattedStringProperty, value);

        public static TextDisplayMode GetTextDisplayMode(DependencyObject element) => (TextDisplayMode)element.GetValue(TextDisplayModeProperty);

        public static void SetTextDisplayMode(DependencyObject element, TextDisplayMode value) => element.SetValue(TextDisplayModeProperty, value);

        public static bool GetUseStringControlExtensions(DependencyObject element) => (bool)element.GetValue(UseStringControlExtensionsProperty);

        public static void SetUseStringControlExtensions(DependencyObject element, bool value) => element.SetValue(UseStringControlExtensionsProperty, value);

        public static bool GetUseNewLineForLineEndings(DependencyObject element) => (bool)element.GetValue(UseNewLineForLineEndingsProperty);

        public static void SetUseNewLineForLineEndings(DependencyObject element, bool value) => element.SetValue(UseNewLineForLineEndingsProperty, value);
    }
}

namespace NationalInstruments.PanelCommon.Design
{
    using System.Windows.Controls;
    using NationalInstruments.Controls;

    /// <summary>Converts the model's scroll bar visibility to the view's and back.</summary>
    public static class ScrollBarVisibilityHelper
    {
        public static ScrollBarVisibility GetScrollBarVisibility(SMScrollBarVisibility visibility) => visibility switch
        {
            SMScrollBarVisibility.Disabled => ScrollBarVisibility.Disabled,
            SMScrollBarVisibility.Auto => ScrollBarVisibility.Auto,
            SMScrollBarVisibility.Hidden => ScrollBarVisibility.Hidden,
            _ => ScrollBarVisibility.Visible
        };

        public static SMScrollBarVisibility GetSMScrollBarVisibility(ScrollBarVisibility visibility) => visibility switch
        {
            ScrollBarVisibility.Disabled => SMScrollBarVisibility.Disabled,
            ScrollBarVisibility.Auto => SMScrollBarVisibility.Auto,
            ScrollBarVisibility.Hidden => SMScrollBarVisibility.Hidden,
            _ => SMScrollBarVisibility.Visible
        };
    }
}
