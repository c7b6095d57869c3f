/*
 * Keeps a meter's resize bounds in the shape of a semicircle plus a fixed lip, then re-anchors the
 * result to the edge opposite the dragged handle. ConvertBounds first runs CalculateBounds, which
 * compares the proposed width and height with the size each implies for the other and resets one
 * side to fit, never below the view model's minimum size. ConvertBounds then shifts X and Y
 * against the view model's current bounds so the fixed edges stay put.
 */
using System;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Internal helper class used for resizing the meter control
    /// </summary>
    internal sealed class MeterResizeAdornerHelper : ResizeAdornerHelper
    {
        /// <summary>
        /// Size of lip, the non-semicircle part of the vertical meter
        /// </summary>
        public const float MeterLipSize = 30;
        private readonly VisualViewModel _viewModel;
        
        /// <summary>
        /// Creates a new instance of <see cref="MeterResizeAdornerHelper"/>
        /// </summary>
        public MeterResizeAdornerHelper(DesignerEditControlViewModel designer, VisualViewModel viewModel) : base(designer, viewModel)
        {
            _viewModel = viewModel;
        }

        /// <summary>
        /// Calculates bounds for selection array to draw selection rectangle 
        /// </summary>
        public override SMRect ConvertBounds(SMRect rect, ResizeDirections direction)
        {
            // The view model's current bounds are the reference for the edges that must not move.
            SMRect oldBounds = _viewModel.Bounds;
            SMRect newBounds = CalculateBounds(rect, direction);
            if (direction == ResizeDirections.TopLeft)
            {
                float oldBottom = oldBounds.Y + oldBounds.Height;
                float oldRight = oldBounds.X + oldBounds.Width;
                // The offsets are how far the new bottom and right edges moved, and subtracting
                // them pins those edges. Example: old Y 10 and height 100 give bottom 110; new Y
                // 20 and height 80 give bottom 100 and offset -10, so Y becomes 30 and the bottom
                // stays at 110.
                float bottomOffset = newBounds.Y + newBounds.Height - oldBottom;
                float rightOffset = newBounds.X + newBounds.Width - oldRight;
                newBounds.X -= rightOffset;
                newBounds.Y -= bottomOffset;
            }
            else if (direction == ResizeDirections.TopRight || direction == ResizeDirections.Top)
            {
                float oldBottom = oldBounds.Y + oldBounds.Height;
                float bottomOffset = newBounds.Y + newBounds.Height - oldBottom;
                // Top handles pin the bottom edge and keep the left edge at its old X.
                newBounds.X = oldBounds.X;
                newBounds.Y -= bottomOffset;
            }
            else if (direction == ResizeDirections.BottomRight || direction == ResizeDirections.Right || direction == ResizeDirections.Bottom)
            {
                // no changes
            }
            else if (direction == ResizeDirections.BottomLeft || direction == ResizeDirections.Left)
            {
                float oldRight = oldBounds.X + oldBounds.Width;
                float rightOffset = newBounds.X + newBounds.Width - oldRight;
                // Left handles pin the right edge and keep the top at its old Y.
                newBounds.X -= rightOffset;
                newBounds.Y = oldBounds.Y;
                return newBounds;
            }

            return newBounds;
        }
        
        private SMRect CalculateBounds(SMRect newValue, ResizeDirections direction)
        {
            SMRect newRect = newValue;
            float width = newValue.Width;
            float height = newValue.Height;
            // semicircleHeight is the height that fits the proposed width, and semicircleWidth is
            // the width that fits the proposed height. For example, width 100 and height 100 give
            // 80 and 140.
            float semicircleHeight = (width / 2) + MeterLipSize;
            float semicircleWidth = (height - MeterLipSize) * 2;
            // The height is too tall for the width (140 > 100). A direction within the Left|Right
            // flags keeps the width and lowers the height to 80. Other directions widen to 140.
            // Each is clamped to the minimum size.
            if (semicircleWidth > width)
            {
                if ((ResizeDirections.Left | ResizeDirections.Right).HasFlag(direction))
                {
                    newRect.Height = Math.Max(semicircleHeight, _viewModel.MinimumSize.Height);
                    newRect.Width = width;
                }
                else
                {
                    newRect.Width = Math.Max(semicircleWidth, _viewModel.MinimumSize.Width);
                    newRect.Height = height;
                }
            }
            else if (semicircleHeight > height)
            {
                // The width is too wide for the height, e.g. width 200 and height 100 give 130 >
                // 100. A direction within the Top|Bottom flags keeps the height and narrows the
                // width to 140. Other directions raise the height to 130.
                if ((ResizeDirections.Top | ResizeDirections.Bottom).HasFlag(direction))
                {
                    newRect.Width = Math.Max(semicircleWidth, _viewModel.MinimumSize.Width);
                    newRect.Height = height;
                }
                else
                {
                    newRect.Height = Math.Max(semicircleHeight, _viewModel.MinimumSize.Height);
                    newRect.Width = width;
                }
            }
            else
            {
                // Both sides already fit the shape, so the proposed size passes through unchanged.
                newRect.Height = height;
                newRect.Width = width;
            }

            return newRect;
        }

        // for testing purpose only
        // To make sure the calculated bounds is same if the ResizeAdornerHelper.ConvertBounds are maintained
        internal SMRect TestResizeAdornerConvertBounds(SMRect newValue, ResizeDirections direction) => ConvertBounds(newValue, direction);
    }
}
