// Stands in for the host: the editor members the string, path and masked input view models use
// (resize adorners and their options, namespaces they import). Plain: values are stored, nothing more.
using System.Windows.Controls.Primitives;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Design
{
    /// <summary>How a resize adorner is made for a view model.</summary>
    public class ResizeAdornerOptions
    {
        public ResizeAdornerOptions(bool softSelect)
        {
            SoftSelect = softSelect;
        }

        public bool SoftSelect { get; }
    }

    /// <summary>The handles of a resize adorner; it raises the drag events of its handles.</summary>
    public class ResizeControl
    {
        public ResizeControl(ResizeAdornerOptions options)
        {
            Options = options;
        }

        public ResizeAdornerOptions Options { get; }

        public event DragStartedEventHandler DragStarted;

        public event DragCompletedEventHandler DragCompleted;
    }

    /// <summary>The adorner shown around a selected control so that it can be resized.</summary>
    public class ResizeAdorner
    {
        public ResizeAdorner(PlatformVisual adornedView, IEditControl editControl, ResizeAdornerOptions options, ResizeControl resizeControl)
        {
            AdornedView = adornedView;
            EditControl = editControl;
            Options = options;
            ResizeControl = resizeControl;
        }

        public PlatformVisual AdornedView { get; }

        public IEditControl EditControl { get; }

        public ResizeAdornerOptions Options { get; }

        public ResizeControl ResizeControl { get; }
    }

    public abstract partial class VisualViewModel
    {
        /// <summary>The options a resize adorner for this view model is made with.</summary>
        public virtual ResizeAdornerOptions GetResizeAdornerOptions(bool softSelect) => new ResizeAdornerOptions(softSelect);

        /// <summary>Makes the resize adorner of this view model.</summary>
        public virtual ResizeAdorner CreateResizeAdorner(bool softSelect)
        {
            var options = GetResizeAdornerOptions(softSelect);
            return new ResizeAdorner(BoundView, EditControl, options, new ResizeControl(options));
        }
    }
}

namespace NationalInstruments.Controls.ModelInterfaces
{
    /// <summary>Stand-in for the host: a namespace the plug-in imports but takes no type from (yet).</summary>
    internal static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.ReflectionServices
{
    /// <summary>Stand-in for the host: a namespace the plug-in imports but takes no type from (yet).</summary>
    internal static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.Controls
{
    /// <summary>The runtime masked input (password) box: its text, read-only state and change event.</summary>
    public partial class LVPasswordBox
    {
        private string _password = string.Empty;

        /// <summary>Raised when the password changes (old and new text).</summary>
        public event System.EventHandler<ValueChangedEventArgs<string>> PasswordChanged;

        public string Password
        {
            get => _password;
            set
            {
                var old = _password;
                _password = value;
                if (old != value)
                {
                    PasswordChanged?.Invoke(this, new ValueChangedEventArgs<string>(old, value));
                }
            }
        }

        public bool IsReadOnly { get; set; }
    }
}
