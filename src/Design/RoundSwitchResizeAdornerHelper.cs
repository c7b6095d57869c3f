/*
 * Keeps a round switch in proportion while it is resized in the designer. CalculateBounds sets the
 * size from the proposed rectangle so that the extra width beyond the left and right content
 * equals the extra height beyond the content multiplied by RoundSwitchRatio. ConvertBounds then
 * moves the origin for drags on the top or left, so that the opposite edges stay where they were.
 */
using System;
using System.Windows;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.SourceModel;
using NationalInstruments.Controls.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Adorner helper for Round Switches.
    /// </summary>
    internal sealed class RoundSwitchResizeAdornerHelper : ResizeAdornerHelper
    {
        /// <summary>
        /// Must be a BooleanSwitchViewModel, or the cast in RoundSwitchView throws.
        /// </summary>
        private readonly VisualViewModel _viewModel;
        /// <summary>
        /// Multiplier linking the extra height to the extra width in CalculateBounds.
        /// </summary>
        private const double RoundSwitchRatio = 1.0638297872340425;

        /// <summary>Constructor.</summary>
        /// <param name="designer">Designer view model.</param>
        /// <param name="viewModel">View model.</param>
        public RoundSwitchResizeAdornerHelper(DesignerEditControlViewModel designer, VisualViewModel viewModel) :
            base(designer, viewModel)
        {
            _viewModel = viewModel;
        }

        private RoundSwitch RoundSwitchView
        {
            // Null when the proxied element is not a RoundSwitch.
            get { return ((BooleanSwitchViewModel)_viewModel).ProxiedElement as RoundSwitch; }
        }

        /// <summary>Converts bounds for resizing.</summary>
        /// <param name="rect">The rectangle to resize.</param>
        /// <param name="direction">The resize direction.</param>
        /// <returns>the converted bounds.</returns>
        public override SMRect ConvertBounds(SMRect rect, ResizeDirections direction)
        {
            var originalBounds = _viewModel.Bounds;
            var newValue = CalculateBounds(rect, direction);

            // Moves the origin back by the growth so the bottom-right corner stays fixed. With an
            // old bottom of 60, a new Y of 10 and H of 70, the delta is 20, so Y becomes -10 and
            // the bottom stays at 60.
            if (direction == ResizeDirections.TopLeft)
            {
                float originalBottom = originalBounds.Y + originalBounds.Height;
                float originalRight = originalBounds.X + originalBounds.Width;
                float heightDelta = (newValue.Y + newValue.Height) - originalBottom;
                float widthDelta = (newValue.X + newValue.Width) - originalRight;

                newValue.X -= widthDelta;
                newValue.Y -= heightDelta;
            }
            else if (direction == ResizeDirections.TopRight || direction == ResizeDirections.Top)
            {
                float originalBottom = originalBounds.Y + originalBounds.Height;
                float heightDelta = newValue.Y + newValue.Height - originalBottom;

                // Top drags keep the original X and shift Y so the bottom edge stays put.
                newValue.X = originalBounds.X;
                newValue.Y -= heightDelta;
            }
            else if (direction == ResizeDirections.BottomLeft || direction == ResizeDirections.Left)
            {
                float originalRight = originalBounds.X + originalBounds.Width;
                float widthDelta = newValue.X + newValue.Width - originalRight;

                newValue.X -= widthDelta;
                // Left drags keep the original Y and shift X so the right edge stays put.
                newValue.Y = originalBounds.Y;
            }
            return newValue;
        }

        private SMRect CalculateBounds(SMRect newValue, ResizeDirections direction)
        {
            SMRect size = newValue;

            float w = newValue.Width;
            float h = newValue.Height;

            FrameworkElement leftContent, rightContent;
            BooleanResizeHelper.GetContentElements(RoundSwitchView, out leftContent, out rightContent);

            // Without both content elements, no proportion is enforced.
            if (leftContent == null || rightContent == null)
            {
                return newValue;
            }

            double contentWidth = leftContent.ActualWidth + rightContent.ActualWidth;
            double contentHeight = System.Math.Max(leftContent.ActualHeight, rightContent.ActualHeight);

            // With content 20×10 and a proposed 120×50, heightConstrainedByWidth is about 62.6 and
            // widthConstrainedByHeight is about 104.
            float widthConstrainedByHeight = (float)((w - contentWidth) / RoundSwitchRatio + contentHeight);
            float heightConstrainedByWidth = (float)((h - contentHeight) * RoundSwitchRatio + contentWidth);

            if (heightConstrainedByWidth > w)
            {
                // True for Left, Right, or both. A horizontal drag keeps the width and derives the
                // height, never less than the minimum height.
                if ((ResizeDirections.Left | ResizeDirections.Right).HasFlag(direction))
                {
                    size.Height = System.Math.Max(widthConstrainedByHeight, _viewModel.MinimumSize.Height);
                    size.Width = w;
                }
                else
                {
                    size.Width = System.Math.Max(heightConstrainedByWidth, _viewModel.MinimumSize.Width);
                    size.Height = h;
                }
            }
            else if (widthConstrainedByHeight > h)
            {
                // A vertical drag keeps the height and derives the width; other directions derive
                // the height instead.
                if ((ResizeDirections.Top | ResizeDirections.Bottom).HasFlag(direction))
                {
                    size.Width = System.Math.Max(heightConstrainedByWidth, _viewModel.MinimumSize.Width);
                    size.Height = h;
                }
                else
                {
                    size.Height = System.Math.Max(widthConstrainedByHeight, _viewModel.MinimumSize.Height);
                    size.Width = w;
                }
            }
            else
            {
                // If neither derived value exceeds the proposed size, that size is kept as is.
                size.Height = h;
                size.Width = w;
            }

            return size;
        }

        /// <summary>
        /// Calls ConvertBounds for tests.
        /// </summary>
        internal SMRect TestResizeAdornerConvertBounds(SMRect newValue, ResizeDirections direction)
        {
            // Lets tests call ConvertBounds directly.
            return ConvertBounds(newValue, direction);
        }
    }
}
