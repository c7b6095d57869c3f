/*
 * Builds a RangeAnnotation for a range limit owned by a Cartesian axis and attaches it to the
 * scale of that axis's view model. Model property changes are then pushed onto the annotation:
 * Fill and Stroke are always combined with the model's current Opacity, and Value becomes a range
 * open on one side. CreateView must run before SetProperty, since every setter reaches the
 * annotation through ProxiedElement.
 */
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using System.Windows.Controls;
using System;
using NationalInstruments.Controls.Properties;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Core;
using System.Windows;
using NationalInstruments.MocCommon;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// A UI interpretation for the <see cref="RangeAnnotation" /> widget.
    /// </summary>
    public class RangeLimitViewModel : NonVisualUIViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RangeLimitViewModel"/> class.
        /// </summary>
        /// <param name="model">The <see cref="RangeLimitModel"/>.</param>
        public RangeLimitViewModel(RangeLimitModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Gets the Range Annotation model element the view model encapsulates.
        /// </summary>
        /// <value>The RangeAnnotation.</value>
        public RangeAnnotation LimitElement
        {
            get
            {
                // The cast throws InvalidCastException if the proxied element was not created by
                // CreateView.
                return (RangeAnnotation)ProxiedElement;
            }
        }

        /// <summary>
        /// Gets the limit model.
        /// </summary>
        /// <value>
        /// The limit model.
        /// </value>
        public RangeLimitModel LimitModel
        {
            get { return (Controls.SourceModel.RangeLimitModel)Model; }
        }

        /// <summary>
        /// Creates the limit view.
        /// </summary>
        /// <returns>RangeAnnotation control</returns>
        public override object CreateView()
        {
            var rangeLimitView = new RangeAnnotation();
            // Arrow and label start collapsed, and no property handled in SetProperty turns them
            // back on.
            rangeLimitView.ArrowVisibility = Visibility.Collapsed;
            rangeLimitView.LabelVisibility = Visibility.Collapsed;
            // The owner must be a CartesianAxisModel; any other owner makes this cast throw.
            var cartesianAxisModel = (CartesianAxisModel)LimitModel.Owner;
            // Finds or creates the owning axis's view model, so the annotation is positioned
            // against the same scale object the axis itself displays.
            var coordinate = (IScale)((CartesianAxisViewModel)EditControl.FindOrCreateViewModelForModel(parentView: null, element: cartesianAxisModel)).ProxiedElement;
            // A horizontal axis drives the annotation's horizontal coordinate; any other
            // orientation is treated as vertical.
            if (cartesianAxisModel.Orientation == SMOrientation.Horizontal)
            {
                rangeLimitView.HorizontalAxis = coordinate;
            }
            else
            {
                rangeLimitView.VerticalAxis = coordinate;
            }
            return rangeLimitView;
        }

        /// <summary>
        /// Sets the specified identifier.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <param name="value">The value.</param>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            switch (identifier.Name)
            {
                case "Enabled":
                    // Enabled is a bool: true maps to Visible and false to Collapsed, so a
                    // disabled limit takes no layout space.
                    var converter = new BooleanToVisibilityConverter();
                    LimitElement.Visibility = (Visibility)converter.Convert(value, null, null, null);
                    break;
                case "Opacity":
                    // Both brushes are rebuilt from the model's stored Fill and Stroke, so the
                    // model keeps its original brushes and only the displayed copies carry the
                    // opacity.
                    LimitElement.Fill = RangeLimitModel.ConvertBrushWithOpacity(LimitModel.Fill, (double)value);
                    LimitElement.Stroke = RangeLimitModel.ConvertBrushWithOpacity(LimitModel.Stroke, (double)value);
                    break;
                case "Fill":
                    // Uses the model's current Opacity so a new fill does not lose the opacity
                    // already set.
                    LimitElement.Fill = RangeLimitModel.ConvertBrushWithOpacity((SMBrush)value, LimitModel.Opacity);
                    break;
                case "Stroke":
                    LimitElement.Stroke = RangeLimitModel.ConvertBrushWithOpacity((SMBrush)value, LimitModel.Opacity);
                    break;
                case "StrokeStyle":
                    LineStyle style = (LineStyle)value;
                    LimitElement.StrokeDashArray = LineStyleValueTranslator.GetDoubleCollection(style);
                    break;
                case "StrokeWidth":
                    LimitElement.StrokeThickness = (double)value;
                    break;
                case "Value":
                    // Determine if the RangeLimit is the High or Low
                    var axisModel = (Controls.SourceModel.CartesianAxisModel)LimitModel.Owner;
                    // Reference comparison: only the axis's HighLimit counts as high, and any
                    // other limit is handled as the low limit.
                    var highLimit = LimitModel == axisModel.HighLimit;

                    // Set up the new range
                    var newValue = (double)value;
                    var containingRange = new Range<double>(double.NegativeInfinity, double.PositiveInfinity);
                    // For a value of 10, a high limit shades from 10 up to positive infinity and a
                    // low limit shades from negative infinity up to 10.
                    var newRange = highLimit ?
                        new Range<double>(newValue, double.PositiveInfinity) :
                        new Range<double>(double.NegativeInfinity, newValue);

                    // Assign the HorizontalRange or VerticalRange depending on the orientation
                    if (axisModel.Orientation == SMOrientation.Horizontal)
                    {
                        // The cross direction gets the unbounded range so the band spans the whole
                        // plot perpendicular to the axis.
                        LimitElement.HorizontalRange = newRange;
                        LimitElement.VerticalRange = containingRange;
                    }
                    else
                    {
                        LimitElement.HorizontalRange = containingRange;
                        LimitElement.VerticalRange = newRange;
                    }
                    break;
                default:
                    // Properties not listed above fall through to the base view model.
                    base.SetProperty(identifier, value);
                    break;
            }
        }
    }
}
