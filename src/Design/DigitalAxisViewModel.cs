using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;
using System;
using NationalInstruments.Design;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Controls.Shell;
using NationalInstruments.DynamicProperties;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View model for the LVDigitalAxis
    /// </summary>
    public class DigitalAxisViewModel : ScaleBaseViewModel, IGraphViewModelComponent
    {
        /// <summary>Constructor.</summary>
        public DigitalAxisViewModel(DigitalAxisModel model) : base(model)
        {
        }

        /// <summary>
        /// Gets digital axis view
        /// </summary>
        public DigitalAxis DigitalAxisElement => (DigitalAxis)ProxiedElement;

        /// <summary>
        /// Gets digital axis model
        /// </summary>
        public DigitalAxisModel DigitalAxisModel => (DigitalAxisModel)Element;

        /// <inheritdoc />
        protected override Scale CreateScaleView() => new DigitalAxis { Label = Resources.LocalizedStrings.DigitalAxisLabel_DisplayName, LabelVisibility = Visibility.Collapsed };

        /// <inheritdoc />
        protected override void InitializeView(object view)
        {
            // The view passed in must be a DigitalAxis.
            var axis = ((DigitalAxis) view);

            // need to set these to trigger the template to be made
            UpdatePlotLabelTemplate(axis);

            // DigitalAxisModel.ContentFont actually has a FontHeight converted from GroupHeight
            SMFont height = DigitalAxisModel.ContentFont;
            // ContentFont stores the group height as a font size. It is converted back here and
            // set on the view before base initialization runs.
            axis.GroupHeight = DigitalAxisModel.GetGroupHeightFromFontSize(height.AsWpfFontSize);

            base.InitializeView(view);
        }

        /// <inheritdoc />
        protected override object CreateScaleMonitor(Scale scale) => new DigitalAxisViewMonitor(this, (DigitalAxis)scale);

        /// <inheritdoc />
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // Handled cases return without calling the base, so the base does not apply them a
            // second time.
            switch (identifier.Name)
            {
                // Matched by literal name, so it must stay equal to the model's property symbol
                // name.
                case "GroupHeightValue":
                    DigitalAxisElement.GroupHeight = (double) value;
                    return;

                case nameof(DigitalAxis.ScreenOffset):
                    DigitalAxisElement.ScreenOffset = (double) value;
                    return;

                case nameof(ScaleBaseModel.ScaleColor):
                    // The scale color drives both the expander stroke and the label foreground.
                    // The label template therefore has to be rebuilt as well.
                    SolidColorBrush brush = new SolidColorBrush(((SMColor) value).ToPlatformColor());
                    DigitalAxisElement.ExpanderStroke = brush;

                    UpdatePlotLabelTemplate(DigitalAxisElement);

                    return;
                default:
                    // falls back to the model for anything we don't explicitly handle
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        /// <summary>
        /// Set by the graph that owns this axis.
        /// </summary>
        GraphBaseViewModel IGraphViewModelComponent.GraphOwner { get; set; }

        /// <summary>
        /// Requires the scale monitor to implement IViewMonitor.
        /// </summary>
        IViewMonitor IGraphViewModelComponent.ViewMonitor => (IViewMonitor)ScaleMonitor;

        /// <inheritdoc />
        protected override IEnumerable<RenderData> RenderData
        {
            get
            {
                yield return new ViewModelIconData(this)
                {
                    ImageUri = new ResourceUri(typeof(DigitalAxisViewModel), "Resources/FrontPanel/NeutralDigitalAxis")
                };
            }
        }

        #region Template strings
        /// <summary>
        /// Placeholders are {0} family, {1} size, {2} style, {3} weight, {4} decorations and {5}
        /// foreground. When formatted, "{{Binding Path=., Mode=TwoWay}}" becomes "{Binding Path=.,
        /// Mode=TwoWay}".
        /// </summary>
        private static readonly string _labelDataTemplateStringFormat =
@"<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"">
                <TextBlock Text=""{{Binding Path=., Mode=TwoWay}}"" Cursor=""IBeam"" TextAlignment=""Center"" FontFamily=""{0}"" FontSize=""{1}"" FontStyle=""{2}"" FontWeight=""{3}"" TextDecorations=""{4}"" Foreground=""{5}""/>
              </DataTemplate>";
        #endregion

        #region Property updates

        /// <inheritdoc />
        public override void SetLabelFontToView()
        {
            // The label font is baked into the template text, so any font change rebuilds the
            // whole template.
            UpdatePlotLabelTemplate(DigitalAxisElement);
        }

        /// <inheritdoc />
        /// Since the "text" font property syncronization is incredibly non-functional in the designer, for the first iteration, we are not displaying the standard scale text.
        public override void SetContentFontToView()
        {
        }

        /// <summary>
        /// This method generates assembles the template which can displays the labels on the axis. This technique has three effects:
        /// * The labels face the right way at any view and expander geometry.
        /// * The digital axis can apply the LabelFont manually such that it can be rendered and interacted with at different angles than the standard scale.
        /// * The content can be displayed as a plot's content and still be interacted with.
        /// </summary>
        private void UpdatePlotLabelTemplate(DigitalAxis axis)
        {
            //  Plot text content template with the scale label font and color
            var converter = new SMColorToSMBrushConverter();
            // The ScaleColor SMColor is converted to a solid brush for the template's Foreground.
            axis.PlotLabelTemplate = GetLabelTemplateForView(
                DigitalAxisModel.LabelFont,
                (SMSolidColorBrush)converter.Convert(((NationalInstruments.Controls.SourceModel.ScaleBaseModel)Model).ScaleColor, null, null, null),
                _labelDataTemplateStringFormat
            );
        }
        #endregion

        #region Digital Axis ViewMonitor Class
        /// <summary>
        /// Copies ScreenOffset changes made on the axis view back into the model.
        /// </summary>
        private sealed class DigitalAxisViewMonitor : ScaleViewMonitor<DigitalAxis, DigitalAxisModel>
        {
            /// <summary>
            /// Watches the axis's ScreenOffset. The registered name must match the case handled in
            /// SetProperty below.
            /// </summary>
            public static readonly DependencyProperty ScreenOffsetProperty = DependencyProperty.Register(nameof(DigitalAxis.ScreenOffset), typeof(object), typeof(DigitalAxisViewMonitor), new PropertyMetadata(new PropertyChangedCallback(OnPropertyChanged)));

            public DigitalAxisViewMonitor(DigitalAxisViewModel owner, DigitalAxis axis) :
                base(owner, axis, ScreenOffsetProperty) { }

            protected override void SetProperty(DigitalAxisModel model, string propertyName, object value)
            {
                switch (propertyName)
                {
                    case nameof(DigitalAxis.ScreenOffset):
                        // The monitored value must be a double, or this cast throws.
                        model.ScreenOffset = (double)value;
                        return;
                    default:
                        // falls back to the base class for anything we don't explicitly handle
                        base.SetProperty(model, propertyName, value);
                        break;
                }
            }
        }
        #endregion

    }
}
