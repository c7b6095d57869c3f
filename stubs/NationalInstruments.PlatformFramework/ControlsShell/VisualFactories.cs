// Stands in for the host's visual factories: a factory makes the WPF element that presents a
// command (in the ribbon or the configuration pane), with or without a label.
using System;
using NationalInstruments.Core;

namespace NationalInstruments.Controls.Shell
{
    /// <summary>Makes the visual of a command.</summary>
    public interface ICommandVisualFactory
    {
        bool CreateLabel { get; }

        PlatformVisual CreateCommandVisual();
    }

    /// <summary>A factory whose visual is made by <see cref="CreateVisual"/>.</summary>
    public abstract class VisualFactory : ICommandVisualFactory
    {
        public bool CreateLabel { get; set; } = true;

        public PlatformVisual CreateCommandVisual() => CreateVisual();

        protected abstract PlatformVisual CreateVisual();

        /// <summary>Attaches the visual to the command it presents; nothing more to do by default.</summary>
        public virtual void Attach(ICommandEx command, PlatformVisual visual, ICommandAttachContext context)
        {
        }
    }

    /// <summary>A content control of the shell (the host of an editor control in the pane).</summary>
    public class ShellContentControl : System.Windows.Controls.ContentControl
    {
    }

    /// <summary>The color picker a color command shows.</summary>
    public class ShellColorBox : System.Windows.Controls.Control
    {
        private System.Windows.Media.Brush _brush;

        /// <summary>The brush picked; setting it raises <see cref="BrushChanged"/>.</summary>
        public System.Windows.Media.Brush Brush
        {
            get => _brush;
            set
            {
                _brush = value;
                BrushChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The color of the brush picked (transparent for none or a brush that is not solid).</summary>
        public System.Windows.Media.Color Color => (_brush as System.Windows.Media.SolidColorBrush)?.Color ?? System.Windows.Media.Colors.Transparent;

        public event EventHandler BrushChanged;

        public bool ColorOnly { get; set; }

        public bool ShowMoreColors { get; set; }

        public bool BorderColorBox { get; set; }
    }
}
