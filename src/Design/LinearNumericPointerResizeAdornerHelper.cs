using System;
using System.Windows;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Resizes a linear pointer (slider, tank): a dragged rectangle never makes the control smaller
    /// than the minimum size its view model calculates; the edge opposite the dragged handle stays
    /// where it was.
    /// </summary>
    internal sealed class LinearNumericPointerResizeAdornerHelper : ResizeAdornerHelper
    {
        private readonly LinearNumericPointerViewModel _viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="LinearNumericPointerResizeAdornerHelper"/> class.
        /// </summary>
        /// <param name="designer">The designer the adorner belongs to.</param>
        /// <param name="viewModel">The view model of the pointer being resized.</param>
        /// <param name="view">The pointer's view.</param>
        public LinearNumericPointerResizeAdornerHelper(DesignerEditControlViewModel designer, LinearNumericPointerViewModel viewModel, FrameworkElement view)
            : base(designer, viewModel)
        {
            _viewModel = viewModel;
            View = view;
        }

        /// <summary>Gets the pointer's view.</summary>
        public FrameworkElement View { get; }

        /// <inheritdoc />
        public override SMRect ConvertBounds(SMRect rect, ResizeDirections direction)
        {
            Size minimum = _viewModel.CalculatedMinSize();
            SMRect newBounds = rect;
            float width = Math.Max(rect.Width, (float)minimum.Width);
            float height = Math.Max(rect.Height, (float)minimum.Height);

            // A handle on the left or top moves that edge, so a widened (clamped) rectangle grows
            // back toward the handle and keeps the right or bottom edge in place.
            if (direction == ResizeDirections.Left || direction == ResizeDirections.TopLeft || direction == ResizeDirections.BottomLeft)
            {
                newBounds.X = rect.X + rect.Width - width;
            }

            if (direction == ResizeDirections.Top || direction == ResizeDirections.TopLeft || direction == ResizeDirections.TopRight)
            {
                newBounds.Y = rect.Y + rect.Height - height;
            }

            newBounds.Width = width;
            newBounds.Height = height;
            return newBounds;
        }
    }
}
