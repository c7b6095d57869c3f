// Stand-in for the host: what the data grid columns dialog uses from the shell (dragging rows of
// a WPF data grid, the context a command visual is attached in, and the host of a visual).
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using NationalInstruments.Composition;

namespace NationalInstruments.Controls.Shell
{
    /// <summary>Where a row drag stands.</summary>
    public enum DataGridDragState
    {
        Start,
        Move,
        End,

        // The same states under the names the tab items editor uses.
        DragStarted = Start,
        DragEnded = End
    }

    public sealed class DataGridDragEventArgs : EventArgs
    {
        public DataGridDragEventArgs(DataGridDragState state, DataGridRow draggingRow, DataGridRow overRow)
        {
            State = state;
            DraggingRow = draggingRow;
            OverRow = overRow;
        }

        public DataGridDragState State { get; }

        /// <summary>The row being dragged.</summary>
        public DataGridRow DraggingRow { get; }

        /// <summary>The row under the pointer; null when there is none.</summary>
        public DataGridRow OverRow { get; }
    }

    /// <summary>Reports the dragging of a row of <see cref="Grid"/>: pressed on a row, moved with the button down, released.</summary>
    public sealed class DataGridDragBehavior
    {
        private DataGridRow _draggingRow;

        public DataGridDragBehavior(System.Windows.Controls.DataGrid grid)
        {
            Grid = grid;
            grid.PreviewMouseLeftButtonDown += (sender, args) =>
            {
                _draggingRow = RowAt(args.OriginalSource as DependencyObject);
                if (_draggingRow != null)
                {
                    StateChanged?.Invoke(this, new DataGridDragEventArgs(DataGridDragState.Start, _draggingRow, _draggingRow));
                }
            };
            grid.PreviewMouseMove += (sender, args) =>
            {
                if (_draggingRow != null && args.LeftButton == MouseButtonState.Pressed)
                {
                    StateChanged?.Invoke(this, new DataGridDragEventArgs(DataGridDragState.Move, _draggingRow, RowAt(args.OriginalSource as DependencyObject)));
                }
            };
            grid.PreviewMouseLeftButtonUp += (sender, args) =>
            {
                if (_draggingRow != null)
                {
                    var row = _draggingRow;
                    _draggingRow = null;
                    StateChanged?.Invoke(this, new DataGridDragEventArgs(DataGridDragState.End, row, RowAt(args.OriginalSource as DependencyObject)));
                }
            };
        }

        public System.Windows.Controls.DataGrid Grid { get; }

        public event EventHandler<DataGridDragEventArgs> StateChanged;

        private static DataGridRow RowAt(DependencyObject element)
        {
            while (element != null && !(element is DataGridRow))
            {
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }
            return element as DataGridRow;
        }
    }

    /// <summary>What a command visual is attached in (the pane that shows it).</summary>
    public interface ICommandAttachContext
    {
    }

    public static class VisualHostExtensions
    {
        /// <summary>The composition host of the editor the visual is shown in; the stand-in's visuals are shown in none.</summary>
        public static ICompositionHost GetHost(this DependencyObject visual) => null;
    }
}

namespace NationalInstruments.Controls
{
    using System.Collections.Generic;
    using NationalInstruments.Controls.Shell;
    using NationalInstruments.Core;
    using NationalInstruments.Shell;

    /// <summary>A command as it is shown: the command and the parameter its visual works with (the core's command instance, under the shell's name).</summary>
    public class ShellCommandInstance : NationalInstruments.Core.ShellCommandInstance
    {
        public ShellCommandInstance(ICommandEx command, ICommandParameter commandParameter = null)
            : base(command, commandParameter)
        {
        }
    }
}
