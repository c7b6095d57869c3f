using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

using NationalInstruments.Core;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Design;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Sizing rules for boolean switches and buttons. All size writes go through UpdateSize so they
    /// share one transaction behavior.
    /// </summary>
    internal static class BooleanResizeHelper
    {
        /// <summary>
        /// Calculate the minimum size for slider switch
        /// </summary>
        /// <param name="switchModel">The model that the view will be created for</param>
        /// <returns>Minimum size of switch.</returns>
        internal static SMSize CalculateMinimumSizeForSwitch(BooleanSwitchModel switchModel)
        {
            // Each overload replaces one input and takes every other value from the model.
            return CalculateMinimumSizeForSwitch(switchModel, switchModel.TrueContent, switchModel.FalseContent,
                switchModel.ContentVisibility, switchModel.FalseContentVisibility, switchModel.Font);
        }

        /// <summary>
        /// Calculate the minimum size for slider switch
        /// </summary>
        /// <param name="switchModel">The model that the view will be created for</param>
        /// <param name="trueContent">The string associated with the true value of the control being measured.</param>
        /// <param name="falseContent">The string associated with the false value of the control being measured.</param>
        /// <returns>Minimum size of switch.</returns>
        internal static SMSize CalculateMinimumSizeForSwitch(BooleanSwitchModel switchModel, string trueContent, string falseContent)
        {
            return CalculateMinimumSizeForSwitch(switchModel, trueContent, falseContent, switchModel.ContentVisibility,
                switchModel.FalseContentVisibility, switchModel.Font);
        }

        /// <summary>
        /// Calculate the minimum size for slider switch
        /// </summary>
        /// <param name="switchModel">The model that the view will be created for</param>
        /// <param name="trueContentVisibility">The visibility of the true content.</param>
        /// <param name="falseContentVisibility">The visibility of the false content.</param>
        /// <returns>Minimum size of switch.</returns>
        internal static SMSize CalculateMinimumSizeForSwitch(BooleanSwitchModel switchModel, Visibility trueContentVisibility, Visibility falseContentVisibility)
        {
            return CalculateMinimumSizeForSwitch(switchModel, switchModel.TrueContent, switchModel.FalseContent,
                trueContentVisibility, falseContentVisibility, switchModel.Font);
        }

        /// <summary>
        /// Calculate the minimum size for slider switch
        /// </summary>
        /// <param name="switchModel">The model that the view will be created for</param>
        /// <param name="font">The font to measure with.</param>
        /// <returns>Minimum size of switch.</returns>
        internal static SMSize CalculateMinimumSizeForSwitch(BooleanSwitchModel switchModel, SMFont font)
        {
            return CalculateMinimumSizeForSwitch(switchModel, switchModel.TrueContent, switchModel.FalseContent,
                switchModel.ContentVisibility, switchModel.FalseContentVisibility, font);
        }

        /// <summary>
        /// Calculate the minimum size for slider switch
        /// </summary>
        /// <param name="switchModel">The model that the view will be created for.</param>
        /// <param name="trueContent">The string associated with the true value of the control being measured.</param>
        /// <param name="falseContent">The string associated with the false value of the control being measured.</param>
        /// <param name="trueContentVisibility">The visibility of the true content.</param>
        /// <param name="falseContentVisibility">The visibility of the false content.</param>
        /// <returns>Minimum size of switch.</returns>
        internal static SMSize CalculateMinimumSizeForSwitch(BooleanSwitchModel switchModel, string trueContent, string falseContent,
            Visibility trueContentVisibility, Visibility falseContentVisibility, SMFont font)
        {
            // The power button has a fixed minimum no matter what its text or visibility is.
            if (switchModel.Shape == SwitchShape.PowerButton)
            {
                return _powerButtonMinSize;
            }

            SMSize originalTrueContentSize = SMSize.Empty;
            SMSize originalFalseContentSize = SMSize.Empty;

            // Only Visible content is measured, so Hidden counts the same as Collapsed.
            if (trueContentVisibility == Visibility.Visible)
            {
                originalTrueContentSize = (SMSize)FontSettingHelpers.CalculateMinSize(GetContentStringForSizeCalculation(trueContent), font);
            }
            if (falseContentVisibility == Visibility.Visible)
            {
                originalFalseContentSize = (SMSize)FontSettingHelpers.CalculateMinSize(GetContentStringForSizeCalculation(falseContent), font);
            }
            var unionSize = SMSize.Union(originalTrueContentSize, originalFalseContentSize);

            SMSize newMinSize = new SMSize();

            // The round switch adds both label widths to its base width and adds the combined
            // label height to its base height. Example: labels 20 and 25 wide give a minimum width
            // of 60 + 45 = 105.
            if (switchModel.Shape == SwitchShape.Round)
            {
                newMinSize.Width = _roundSwitchBaseMinSize.Width + originalTrueContentSize.Width + originalFalseContentSize.Width;
                newMinSize.Height = _roundSwitchBaseMinSize.Height + unionSize.Height;
            }
            else if (switchModel.Shape == SwitchShape.Slider)
            {
                if (switchModel.Orientation == SMOrientation.Right)
                {
                    // The label must fit in 0.85 of half the track. Example: a label 34 wide gives
                    // 2 * 34 / 0.85 = 80. The length never goes below 24.
                    double minLengthBasedOnComputedContentSize = 2 * unionSize.Width / _maxContentWidthToControlWidthRatioForHorizontalSwitch;
                    newMinSize.Width = (float)Math.Max(BooleanSwitchModel.SliderSwitchMinimumLength, minLengthBasedOnComputedContentSize);
                    newMinSize.Height = 8 + unionSize.Height;
                }
                else if (switchModel.Orientation == SMOrientation.Down)
                {
                    // This is the vertical counterpart of the horizontal rule: the label height,
                    // not its width, sets the length.
                    double minLengthBasedOnComputedContentSize = 2 * unionSize.Height / _maxContentHeightToControlHeightRatioForVerticalSwitch;
                    newMinSize.Height = (float)Math.Max(BooleanSwitchModel.SliderSwitchMinimumLength, minLengthBasedOnComputedContentSize);
                    newMinSize.Width = 12 + unionSize.Width;
                    // Extra width is added when either label is visible.
                    if (switchModel.ContentVisibility == Visibility.Visible || switchModel.FalseContentVisibility == Visibility.Visible)
                    {
                        newMinSize.Width += BooleanSwitchModel.VerticalSliderSwitchContentLeftMargin;
                    }
                }
            }
            // Shapes other than round and slider keep the default size. Every result is rounded up
            // to whole units.
            newMinSize = new SMSize((float)Math.Ceiling(newMinSize.Width), (float)Math.Ceiling(newMinSize.Height));
            return newMinSize;
        }

        /// <summary>
        /// Shifts the size by the change in the minimum size, so any space the user added beyond
        /// the minimum is kept. Example: width 100 with the minimum going from 80 to 90 gives 110.
        /// </summary>
        internal static void UpdateSwitchSizeWithFontChanges(this BooleanSwitchModel switchModel, SMFont oldFont)
        {
            if (switchModel == null)
            {
                return;
            }

            var oldMinSize = BooleanResizeHelper.CalculateMinimumSizeForSwitch(switchModel, oldFont);
            var newMinSize = BooleanResizeHelper.CalculateMinimumSizeForSwitch(switchModel, switchModel.Font);

            var newToOldMinSizeDifference = newMinSize - oldMinSize;

            var minWidth = Math.Round(Math.Max(newMinSize.Width, 0), MidpointRounding.AwayFromZero);
            var minHeight = Math.Round(Math.Max(newMinSize.Height, 0), MidpointRounding.AwayFromZero);
            // A shrinking font can reduce the size, but never below the new minimum.
            var newWidth = Math.Max(switchModel.Width + newToOldMinSizeDifference.Width, minWidth);
            var newHeight = Math.Max(switchModel.Height + newToOldMinSizeDifference.Height, minHeight);

            UpdateSize(switchModel, newWidth, newHeight, switchModel.Left, switchModel.Top, minWidth, minHeight);
        }

        /// <summary>
        /// Uses the rendered label sizes of the view, not the model text. Without a view, or
        /// without a rendered false label, width and height are simply swapped.
        /// </summary>
        internal static SizeWithMinimums GetUpdatedSliderSwitchSizeForOrientationChange(BooleanSwitchModel switchModel, Switch booleanSwitch,
            SMOrientation updatedOrientation)
        {
            if (booleanSwitch == null)
            {
                return InvertDimensionSizes(switchModel);
            }

            var trueContentElementSize = GetContentElementSize(booleanSwitch, ContentElement.TrueElement);
            var falseContentElementSize = GetContentElementSize(booleanSwitch, ContentElement.FalseElement);

            if (falseContentElementSize.IsEmpty)
            {
                return InvertDimensionSizes(switchModel);
            }

            // The larger label in each dimension is rounded up, so both labels fit after the
            // change.
            var maximumContentElementWidth = Math.Ceiling(Math.Max(trueContentElementSize.Width, falseContentElementSize.Width));
            var maximumContentElementHeight = Math.Ceiling(Math.Max(trueContentElementSize.Height, falseContentElementSize.Height));
            var maximumContentElementSize = new Size(maximumContentElementWidth, maximumContentElementHeight);
            var currentSwitchSize = new Size(booleanSwitch.ActualWidth, booleanSwitch.ActualHeight);
            return GetOrientationChangeResizeInformation(updatedOrientation, currentSwitchSize, maximumContentElementSize);
        }

        private static SizeWithMinimums GetOrientationChangeResizeInformation(SMOrientation updatedOrientation,
            Size currentSwitchSize, Size maximumContentElementSize)
        {
            if (updatedOrientation == SMOrientation.Down)
            {
                return GetVerticalOrientationResizeInformation(currentSwitchSize, maximumContentElementSize);
            }

            return GetHorizontalOrientationResizeInformation(currentSwitchSize, maximumContentElementSize);
        }

        /// <summary>
        /// The old height becomes the new width: the track length is replaced by the label width,
        /// plus 5 when a label has size. The old width becomes the new height. Example: 80x20 with
        /// a 30x12 label gives width 20 - 12 + 30 + 5 = 43 and height 80.
        /// </summary>
        private static SizeWithMinimums GetVerticalOrientationResizeInformation(Size currentSwitchSize, Size maximumContentElementSize)
        {
            bool contentElementHasSize = maximumContentElementSize.Width > 0;
            var minLengthBasedOnComputedContentSize = 2 * maximumContentElementSize.Height / _maxContentHeightToControlHeightRatioForVerticalSwitch;
            double minHeight = Math.Max(BooleanSwitchModel.SliderSwitchMinimumLength, minLengthBasedOnComputedContentSize);
            double minWidth = BooleanSwitchModel.VerticalSliderSwitchMinimumThickness + maximumContentElementSize.Width;
            if (contentElementHasSize)
            {
                minWidth += BooleanSwitchModel.VerticalSliderSwitchContentLeftMargin;
            }
            double updatedWidth = currentSwitchSize.Height - maximumContentElementSize.Height + maximumContentElementSize.Width;
            if (contentElementHasSize)
            {
                updatedWidth += BooleanSwitchModel.VerticalSliderSwitchContentLeftMargin;
            }
            double updatedHeight = Math.Max(currentSwitchSize.Width, minHeight);
            return new SizeWithMinimums(Math.Max(updatedWidth, minWidth), updatedHeight, minWidth, minHeight);
        }

        /// <summary>
        /// This reverses the vertical rule. The old height becomes the new width, floored at the
        /// horizontal minimum length. The new height is the old width minus the label width (and 5
        /// more when the label has width), plus the label height, floored at 8 plus the label
        /// height.
        /// </summary>
        private static SizeWithMinimums GetHorizontalOrientationResizeInformation(Size currentSwitchSize, Size maximumContentElementSize)
        {
            var minLengthBasedOnComputedContentSize = 2 * maximumContentElementSize.Width / _maxContentWidthToControlWidthRatioForHorizontalSwitch;
            double minWidth = Math.Max(BooleanSwitchModel.SliderSwitchMinimumLength, minLengthBasedOnComputedContentSize);
            double minHeight = BooleanSwitchModel.HorizontalSliderSwitchMinimumThickness + maximumContentElementSize.Height;
            double updatedWidth = currentSwitchSize.Width - maximumContentElementSize.Width;
            if (maximumContentElementSize.Width > 0)
            {
                updatedWidth -= BooleanSwitchModel.VerticalSliderSwitchContentLeftMargin;
            }
            double updatedHeight = Math.Max(currentSwitchSize.Height, minWidth);
            return new SizeWithMinimums(updatedHeight, Math.Max(updatedWidth + maximumContentElementSize.Height, minHeight), minWidth, minHeight);
        }

        /// <summary>
        /// Gets the size of the provided ContentElement within the current view
        /// </summary>
        /// <param name="booleanSwitch">The ConfigurableBooleanSwitch view.</param>
        /// <param name="contentElement">The TrueRenderedText or FalseRenderedText element.</param>
        /// <returns>The current size of the provided ContentElement</returns>
        private static Size GetContentElementSize(Switch booleanSwitch, ContentElement contentElement)
        {
            GetContentElements(booleanSwitch, out var trueContentElement, out var falseContentElement);

            FrameworkElement element = contentElement == ContentElement.TrueElement ? trueContentElement : falseContentElement;
            if (element == null)
            {
                // Size.Empty, rather than a zero size, lets callers tell a missing element from an
                // element with no size.
                return Size.Empty;
            }
            return new Size(element.ActualWidth, element.ActualHeight);
        }

        /// <summary>
        /// Update switch size when true/false content visibility changed if necessary.
        /// </summary>
        /// <param name="switchModel">The model being updated.</param>
        /// <param name="booleanSwitch">The Switch view.</param>
        /// <param name="oldTrueContentVisibility">
        /// Old Visibility of TrueContent, should be the value passed in the PropertyChanged Notification.
        /// </param>
        /// <param name="oldFalseContentVisibility">
        /// Old Visibility of FalseContent, should be the value passed in the PropertyChanged Notification.
        /// </param>
        /// <param name="isRolledBack">true if the current caller is rollback</param>
        internal static void UpdateSwitchSizeWhenTogglingContentVisibility(BooleanSwitchModel switchModel,
            Switch booleanSwitch, Visibility oldTrueContentVisibility, Visibility oldFalseContentVisibility, bool isRolledBack)
        {
            // Power buttons and missing model or view are left untouched.
            if (!IsValidInputForTogglingContentVisibility(switchModel, booleanSwitch))
            {
                return;
            }

            // On rollback, the transaction already restored the model size. Only the view's
            // visibilities are synced, so no new size change is recorded.
            if (isRolledBack)
            {
                booleanSwitch.ApplyBooleanSwitchContentVisibilityFromSwitchModel(switchModel);
                return;
            }

            var oldMinSize = CalculateMinimumSizeForSwitch(switchModel, oldTrueContentVisibility, oldFalseContentVisibility);
            var newMinSize = CalculateMinimumSizeForSwitch(switchModel);
            // The difference is rounded away from zero, so a half-unit change still moves the
            // size.
            var newToOldSizeDifference = newMinSize - oldMinSize;
            newToOldSizeDifference.Width = (float)Math.Round(newToOldSizeDifference.Width, MidpointRounding.AwayFromZero);
            newToOldSizeDifference.Height = (float)Math.Round(newToOldSizeDifference.Height, MidpointRounding.AwayFromZero);
            var newWidth = switchModel.Width + newToOldSizeDifference.Width;
            var newHeight = switchModel.Height + newToOldSizeDifference.Height;

            // The model is resized before the view shows the new visibility. The view is updated
            // last in either path.
            UpdateSize(switchModel, newWidth, newHeight, switchModel.Left, switchModel.Top, newMinSize.Width, newMinSize.Height);

            booleanSwitch.ApplyBooleanSwitchContentVisibilityFromSwitchModel(switchModel);
        }

        /// <summary>
        /// Checks if the provided parameters are valid inputs for updating the size of a switch
        /// </summary>
        /// <param name="switchModel">The model being updated.</param>
        /// <param name="booleanSwitch">The Switch view.</param>
        /// <returns>True if the switch size can be updated for the content visibility change.</returns>
        private static bool IsValidInputForTogglingContentVisibility(BooleanSwitchModel switchModel, Switch booleanSwitch)
        {
            if (switchModel == null || booleanSwitch == null)
            {
                return false;
            }
            return switchModel.Shape != SwitchShape.PowerButton;
        }

        private static void ApplyBooleanSwitchContentVisibilityFromSwitchModel(this Switch booleanSwitch, BooleanSwitchModel switchModel)
        {
            booleanSwitch.ContentVisibility = switchModel.ContentVisibility;
            booleanSwitch.FalseContentVisibility = switchModel.FalseContentVisibility;
        }

        /// <summary>
        /// Width and height, and their minimums, trade places as the switch turns.
        /// </summary>
        private static SizeWithMinimums InvertDimensionSizes(VisualModel model)
        {
            // needed for Slider switches, they grow differently depending on orientation
            var height = model.Height;
            var width = model.Width;
            var minHeight = model.MinHeight;
            var minWidth = model.MinWidth;

            return new SizeWithMinimums(height, width, minHeight, minWidth);
        }

        public static void UpdateContent(VisualModel model, ContentControl booleanElement, object content)
        {
            if (booleanElement == null)
            {
                return;
            }

            var buttonModel = model as BooleanButtonModel;

            // && binds tighter than ||. Boolean controls that are not buttons, and buttons showing
            // an image, only get the new content and are not resized.
            if (buttonModel == null && model is BooleanControlModel || buttonModel != null && buttonModel.Content is ImageModel)
            {
                booleanElement.SetValue(ContentControl.ContentProperty, content);
                return;
            }

            var booleanButton = booleanElement as BooleanButton;
            if (booleanButton == null)
            {
                return;
            }
            booleanButton.SetValue(ContentControl.ContentProperty, content);

            // Ensure the content presenter is actually updated before requesting the new size below.
            booleanButton.UpdateLayout();
            GetContentElements(booleanButton, out var trueContentElement, out _);

            if (trueContentElement == null)
            {
                return;
            }

            // Measure the content element with unlimited space to get its new desired size,
            // and grow the button by the difference to the previous content size.
            Size origContentSize = new Size(trueContentElement.ActualWidth, trueContentElement.ActualHeight);
            // An unbounded measure gives the size the content wants, not the size it currently
            // has.
            trueContentElement.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

            Size newContentSize = new Size(
                trueContentElement.DesiredSize.Width,
                trueContentElement.DesiredSize.Height);

            double updatedWidth = booleanButton.ActualWidth;
            double updatedHeight = booleanButton.ActualHeight;

            // The button grows only when the new content is bigger than the whole button. It then
            // grows by the content's change, not by the content's full size.
            if (newContentSize.Width > updatedWidth)
            {
                updatedWidth += newContentSize.Width - origContentSize.Width;
            }
            if (newContentSize.Height > updatedHeight)
            {
                updatedHeight += newContentSize.Height - origContentSize.Height;
            }

            // purpose of the check here is to ensure that small text still is above the min size border
            var minWidth = Math.Max(newContentSize.Width, 13);
            var minHeight = Math.Max(newContentSize.Height, 13);
            UpdateSize(model, updatedWidth, updatedHeight, model.Left, model.Top, minWidth, minHeight);
        }

        /// <summary>
        /// Finds a child with the provided name by searching the visual tree recursively.
        /// </summary>
        /// <param name="parent">The FrameworkElement to start the search from</param>
        /// <param name="name">The name of the element to be found.</param>
        /// <returns>FrameworkElement</returns>
        private static FrameworkElement FindChildByName(FrameworkElement parent, string name)
        {
            // Depth-first and pre-order: a direct child is tested before its own descendants, and
            // the first match wins.
            var childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (string.CompareOrdinal(((FrameworkElement)child).Name, name) == 0)
                {
                    return (FrameworkElement)child;
                }

                FrameworkElement childChild = FindChildByName((FrameworkElement)child, name);
                if (childChild != null)
                {
                    return childChild;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the elements that display the true and false content of a boolean button.
        /// </summary>
        /// <param name="booleanButton">The boolean button containing rendered text content.</param>
        /// <param name="trueContentElement">(out) The element containing the true state content.</param>
        /// <param name="falseContentElement">The element containing the false state content</param>
        internal static void GetContentElements(ContentControl booleanButton, out FrameworkElement trueContentElement, out FrameworkElement falseContentElement)
        {
            trueContentElement = null;
            falseContentElement = null;

            if (booleanButton != null)
            {
                // BooleanContentButton is tested first so it gets the true and false text part
                // names rather than the single presenter.
                if (booleanButton is BooleanContentButton)
                {
                    var interactiveTemplateManager = InteractiveTemplateBehavior.GetInteractiveTemplateManager(booleanButton);
                    string trueRenderedTextElementName = "PART_ContentTrue";
                    string falseRenderedTextElementName = "PART_ContentFalse";
                    // if there's a template manager, but it's not in use
                    if (interactiveTemplateManager != null && !interactiveTemplateManager.IsInInteractiveMode)
                    {
                        // A template manager that is present but not interactive shows the
                        // rendered-text parts instead of the live content parts.
                        trueRenderedTextElementName = "PART_RenderedTextElement";
                        falseRenderedTextElementName = "PART_FalseRenderedTextElement";
                    }
                    trueContentElement = FindChildByName(booleanButton, trueRenderedTextElementName);
                    falseContentElement = FindChildByName(booleanButton, falseRenderedTextElementName);
                }
                else if (booleanButton is BooleanButton)
                {
                    var interactiveTemplateManager = InteractiveTemplateBehavior.GetInteractiveTemplateManager(booleanButton);
                    string interactiveContentPresenterName = "PART_InteractiveContentPresenter";
                    // if there's a template manager, but it's not in use
                    if (interactiveTemplateManager != null && !interactiveTemplateManager.IsInInteractiveMode)
                    {
                        // A plain boolean button has a single presenter, so the false element is
                        // always null here.
                        interactiveContentPresenterName = "PART_ContentPresenter";
                    }
                    trueContentElement = FindChildByName(booleanButton, interactiveContentPresenterName);
                    falseContentElement = null;
                }
            }
        }

        private static void UpdateSize(VisualModel model, double width, double height, double left, double top,
            double minWidth, double minHeight)
        {
            // A zero or negative size is dropped entirely, including any position change.
            if (height > 0 && width > 0)
            {
                model.TransactionManager.TransactViewControlsSizeBehavior("Update boolean button model size", () =>
                {
                    // Each property is written only when it differs, so unchanged values add
                    // nothing to the transaction. The minimum is applied only to a dimension that
                    // changes.
                    if (width != model.Width)
                    {
                        model.Width = (float)Math.Max(width, minWidth);
                    }

                    if (height != model.Height)
                    {
                        model.Height = (float)Math.Max(height, minHeight);
                    }

                    if (left != model.Left)
                    {
                        model.Left = (float)left;
                    }

                    if (top != model.Top)
                    {
                        model.Top = (float)top;
                    }
                });
            }
        }

        private static string GetContentStringForSizeCalculation(string contentString)
        {
            var toBeMeasuredString = contentString;
            // A final newline is not measured by FormattedText, so if this string ends with a newline
            // a trailing character is appended so that the last line is measured as well.
            if (toBeMeasuredString.EndsWith(Environment.NewLine))
            {
                // Only a string that ends with Environment.NewLine is padded; any other line
                // ending is measured as it is.
                toBeMeasuredString += " "; // looks better than when using extra "\n".
            }
            return toBeMeasuredString;
        }

        private enum ContentElement
        {
            TrueElement,
            FalseElement
        }

        private static readonly SMSize _roundSwitchBaseMinSize = new SMSize(60, 56);
        private static readonly SMSize _powerButtonMinSize = new SMSize(20, 20);
        private const int _contentCount = 2;
        private const double _maxContentWidthToControlWidthRatioForHorizontalSwitch = 0.85;
        private const double _maxContentHeightToControlHeightRatioForVerticalSwitch = 0.85;
    }

    /// <summary>
    /// MultiValueConveter that receives a list of three bools [FalseContent is not Empty, ToggleResizesToContent,
    /// IsConfiguring], and returns Visibility.Visible if ToggleResizesToContent is true and either FalseContent
    /// is not empty or IsConfiguring is true, and Visibility.Hidden otherwise.
    /// </summary>
    public class BooleansToVisibilityConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// Implements MultiValueConvert on an array of three booleans [FalseContent is not Empty, ToggleResizesToContent,
        /// IsConfiguring] and returns Visibility.Visible if ToggleResizesToContent is true and either FalseContent
        /// is not empty or IsConfiguring is true, and Visibility.Hidden otherwise.
        /// </summary>
        /// <param name="values">values is an array of three booleans [FalseContent is not Empty, ToggleResizesToContent,
        /// IsConfiguring]</param>
        /// <param name="targetType">Not used</param>
        /// <param name="parameter">Not used</param>
        /// <param name="culture">Not used</param>
        /// <returns>The computed Visibility value</returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                var falseContentIsNotEmpty = (bool)values[0];
                var toggleResizesToContent = (bool)values[1];
                var isConfiguring = (bool)values[2];
                // Hidden, not Collapsed, keeps the element's layout space while it is not shown.
                return toggleResizesToContent && (isConfiguring || falseContentIsNotEmpty)
                    ? Visibility.Visible
                    : Visibility.Hidden;
            }
            catch (InvalidCastException)
            {
                // An input that is not a bool, such as an unset binding value, yields Hidden
                // instead of an exception.
                return Visibility.Hidden;
            }
        }

        /// <summary>
        /// MultiValueConverter ConvertBack has not been defined in this class and is unsupported
        /// </summary>
        /// <param name="value">not used.</param>
        /// <param name="targetTypes">not used.</param>
        /// <param name="parameter">not used.</param>
        /// <param name="culture">not used.</param>
        /// <returns>Not supported for these converters.</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter works in one direction only; two-way bindings through it are not
            // supported.
            throw new NotSupportedException();
        }

        #endregion
    }
}
