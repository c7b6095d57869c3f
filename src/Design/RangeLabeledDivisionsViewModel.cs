using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Design;
using System.Windows.Controls;
using NationalInstruments.DynamicProperties;
using System;
using NationalInstruments.Controls.Properties;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Core;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using System.Windows;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The ViewModel for the <see cref="RangeLabeledDivisions" /> Control.
    /// </summary>
    public class RangeLabeledDivisionsViewModel : NonVisualUIViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RangeLabeledDivisionsViewModel" /> class.
        /// </summary>
        /// <param name="model">The SMDivisions model</param>
        public RangeLabeledDivisionsViewModel(Controls.SourceModel.RangeLabeledDivisionsModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Gets the RangeLabeledDivisions element the view model encapsulates.
        /// </summary>
        /// <value>The RangeLabeledDivisions.</value>
        public RangeLabeledDivisions DivisionsElement
        {
            get
            {
                return (RangeLabeledDivisions)ProxiedElement;
            }
        }

        private Controls.SourceModel.RangeLabeledDivisionsModel DivisionsModel
        {
            get
            {
                return (Controls.SourceModel.RangeLabeledDivisionsModel)Model;
            }
        }

        /// <summary>
        /// Creates the view.
        /// </summary>
        /// <returns>RangeLabeledDivisions object</returns>
        public override object CreateView()
        {
            var divisionsType = DivisionsModel.DivisionsType;
            // Axis owners always get the built-in division type and ignore DivisionsType: angular
            // axes get AngularRangeLabeledDivisions, all other axes RangeLabeledDivisions. Other
            // owners use DivisionsType, or RangeLabeledDivisions when it is null.
            if (divisionsType == null || DivisionsModel.Owner is AxisModel)
            {
                if (DivisionsModel.Owner is PolarAngularAxisModel)
                {
                    divisionsType = typeof(AngularRangeLabeledDivisions);
                }
                else
                {
                    divisionsType = typeof(RangeLabeledDivisions);
                }
            }
            // The chosen type must derive from RangeLabeledDivisions and have a parameterless
            // constructor.
            var rangeLabeledDivisions = (RangeLabeledDivisions)Activator.CreateInstance(divisionsType);
            rangeLabeledDivisions.LabelPresenter = GetLabelPresenterFromModelValue(DivisionsModel.LabelPresenter);
            return rangeLabeledDivisions;
        }

        /// <summary>
        /// Convert from the format model's value presenter attribute from model to a wpf relient type
        /// </summary>
        /// <param name="presenter">The model value</param>
        /// <returns>value presenter</returns>
        private ValuePresenter GetLabelPresenterFromModelValue(SMValueFormatter presenter)
        {
            // The timestamp modifier is applied before the null check, so it can decide whether a
            // formatter is created at all.
            presenter = Controls.SourceModel.RangeLabeledDivisionsModel.UpdateFormatPrefixWithTimeStampModifier(Model, presenter);

            ValuePresenter converted;
            if (presenter.IsNullOrDefault())
            {
                converted = null;
            }
            else
            {
                ValueFormatter formatter;
                // This checks the model's DivisionsType, not the type CreateView chose. An angular
                // formatter replaces the presenter's own format.
                if (DivisionsModel.DivisionsType == typeof(AngularRangeLabeledDivisions))
                {
                    formatter = new AngularValueFormatter { Padding = PolarAngularAxisModel.AngularValueFormatterPadding };
                }
                else
                {
                    formatter = (ValueFormatter)presenter.AsValueFormatter;
                }

                // Labels use the owner's content font when the owner is a UI component.
                var ownerModel = DivisionsModel.Owner as UIComponentModel;
                if (ownerModel != null)
                {
                    formatter.FontFamily = ownerModel.ContentFont.AsWpfFontFamily;
                    formatter.FontSize = ownerModel.ContentFont.AsWpfFontSize;
                    formatter.FontStyle = ownerModel.ContentFont.AsWpfFontStyle;
                    formatter.FontWeight = ownerModel.ContentFont.AsWpfFontWeight;
                }
                converted = formatter;
            }
            // Only acts when the result is an LVTimeStampFormatter.
            UpdateUseTimeStampIfNecessary(converted);

            var axisModel = DivisionsModel.Owner as CartesianAxisModel;
            // Vertical axes and color scales get a 4 px gap between labels and ticks. For a color
            // scale, axisModel is null but Location is never read, because the first test
            // short-circuits.
            if (axisModel?.Orientation == SMOrientation.Vertical|| DivisionsModel.Owner is ColorScaleModel)
            {
                // Add padding in between label and ticks for vertical axis. This padding is added to the left for a left axis and to the right for a right axis.
                var verticalPadding = DivisionsModel.Owner is ColorScaleModel ||  axisModel.Location == RelativeLocation.Left ?
                    new Thickness() { Left = 4.0 } :
                    new Thickness() { Right = 4.0 };

                //It is possible that converted is null. This happens when LabelValuePrefix is "SystemDefaultValue" or default (meaning value is empty).
                //In this case a general formatter is created so that the padding can still be applied.
                if (converted == null)
                {
                    // A null presenter would leave nowhere to put the padding, so a general
                    // formatter is created to carry it.
                    converted = new GeneralValueFormatter("G6", "0.00E0")
                    {
                        Padding = verticalPadding
                    };
                }
                else
                {
                    ((ValueFormatter)converted).Padding = verticalPadding;
                }                
            }
            return converted;
        }

        private void UpdateUseTimeStampIfNecessary(ValuePresenter formatter)
        {
            var converted = formatter as LVTimeStampFormatter;
            if (converted == null)
            {
                return;
            }
            var graphModel = DivisionsModel.GetFirstAncestorOfType<IGraphModelWithPreferIndexData>();
            if (graphModel != null)
            {
                //Use the opposite of what is set in the graph model.
                converted.UseTimeStamp = !graphModel.PreferIndexData;
            }
        }

        /// <summary>
        /// Sets the model property.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <param name="value">The value.</param>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            switch (identifier.Name)
            {
                case "TickVisibility":
                    DivisionsElement.TickVisibility = SMVisibilityConverter.ToVisibility((SMVisibility)value);
                    // The owner must be a ScaleModel. Its baseline is 1 px while ticks are visible
                    // and 0 when they are hidden.
                    var model = (ScaleModel)DivisionsModel.Owner;
                    var divisions = (Scale)((NonVisualUIViewModel)EditControl.FindOrCreateViewModelForModel(parentView: null, element: model)).ProxiedElement;
                    divisions.BaselineStrokeThickness = DivisionsElement.TickVisibility == Visibility.Visible ? 1 : 0;
                    break;
                case "LabelVisibility":
                    DivisionsElement.LabelVisibility = SMVisibilityConverter.ToVisibility((SMVisibility)value);
                    break;
                case "LabelPresenter":
                    var presenter = value as SMValueFormatter;
                    // Uses the same conversion as CreateView, so font and padding are applied
                    // again after a format change.
                    DivisionsElement.LabelPresenter = GetLabelPresenterFromModelValue(presenter);
                    break;
                case "Mode":
                    RangeDivisionsMode mode = (RangeDivisionsMode)value;
                    DivisionsElement.Mode = mode;
                    break;
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }
    }
}
