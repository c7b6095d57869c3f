/*
 * Keeps a color scale's source model (ColorScaleModel) and its design-time view (ColorScaleDouble)
 * in step in both directions. Model changes arrive through SetProperty and are copied onto the
 * view, while the nested monitor watches the view's IsInverted value and the adjuster attached by
 * ScaleLegendCommandHost, and writes them back to the model inside transactions. When the view's
 * range changes, OnRangeChanged rebuilds the model's gradient markers from the view's marker
 * values. An IsInverted write that the monitor queued on the dispatcher is held in
 * InvertScaleDispatcher, so OnRangeChanged can cancel it and apply the flip in its own
 * transaction. CreateScaleMonitor must run before IGraphViewModelComponent.ViewMonitor returns
 * anything but null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Internal;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;
using NationalInstruments.Shell;
using NationalInstruments.Composition;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Represents the view model component for ColorScale.
    /// </summary>
    public class ColorScaleViewModel : ScaleBaseViewModel, IGraphViewModelComponent
    {
        /// <summary>
        /// Adds IsInvertedProperty to whatever properties the caller passes, and defers IsInverted
        /// writes to the model through the dispatcher instead of applying them at once.
        /// </summary>
        private sealed class ColorScaleViewMonitor<TView, TModel> : ScaleViewMonitor<TView, TModel>
            where TView : Scale
            where TModel : ColorScaleModel
        {
            /// <summary>
            /// Represents the dependency property for IsInverted on ColorScale.
            /// </summary>
            public static readonly DependencyProperty IsInvertedProperty = DependencyProperty.Register(
                "IsInverted",
                typeof(bool),
                typeof(ColorScaleViewMonitor<TView, TModel>),
                new PropertyMetadata(OnPropertyChanged));

            /// <summary>
            /// Watches the adjuster that ScaleLegendCommandHost attaches to the scale, so a change
            /// made there reaches ColorScaleModel.Adjuster.
            /// </summary>
            private readonly DependencyPropertyListener _actualAdjusterListener;

            /// <summary>
            /// AddBaseProperties appends IsInvertedProperty to the caller's list, so IsInverted is
            /// monitored even when no properties are passed.
            /// </summary>
            public ColorScaleViewMonitor(ScaleBaseViewModel owner, TView scale, params DependencyProperty[] properties)
                : base(owner, scale, AddBaseProperties(properties, IsInvertedProperty))
            {
                _actualAdjusterListener = new DependencyPropertyListener(scale, ScaleLegendCommandHost.ActualAdjusterProperty);
                _actualAdjusterListener.Changed += ActualAdjusterListenerOnChanged;
            }

            /// <summary>
            /// Actual adjuster listener changed handler.
            /// </summary>
            /// <param name="sender">Sender.</param>
            /// <param name="e"><see cref="DependencyPropertyListenerChangedEventArgs"/>.</param>
            private void ActualAdjusterListenerOnChanged(object sender, DependencyPropertyListenerChangedEventArgs e)
            {
                // With no ColorScaleModel or no transaction manager, there is nowhere to record
                // the change, so it is dropped.
                var colorScaleModel = Owner.Model as ColorScaleModel;
                if (colorScaleModel?.TransactionManager == null)
                {
                    return;
                }

                var updatedAdjuster = (RangeAdjuster)e.NewValue;
                // SetProperty pushes the model's adjuster onto this same attached property, which
                // raises Changed again; when the value already matches the model, no transaction
                // is opened.
                if (!Equals(updatedAdjuster, colorScaleModel.Adjuster))
                {
                    bool isTopLevelTransaction = colorScaleModel.TransactionManager.ShouldBeginTransaction() == BeginTransactionState.BeginTransaction;
                    bool isInteractiveTransactionAllowed = colorScaleModel.TransactionManager.InteractiveTransactionOwner != null;
                    // Cases: top-level gives TransactTopLevel with Interactive purpose; not
                    // top-level with an interactive owner gives a nested Interactive transaction;
                    // not top-level with no owner gives TransactTopLevel with UserCommand purpose.
                    bool transactionNeeds = isTopLevelTransaction || !isInteractiveTransactionAllowed;
                    var purpose = (isTopLevelTransaction || isInteractiveTransactionAllowed)
                        ? TransactionPurpose.Interactive
                        : TransactionPurpose.UserCommand;

                    if (transactionNeeds)
                    {
                        colorScaleModel.TransactionManager.TransactTopLevel("editing axis adjuster", purpose, () => { colorScaleModel.Adjuster = updatedAdjuster; });
                    }
                    else
                    {
                        // Reached only when a transaction is already open and an interactive owner
                        // exists. Commit has to be called before the using block disposes the
                        // transaction.
                        using (var transaction = colorScaleModel.TransactionManager.BeginTransaction("editing axis adjuster", purpose))
                        {
                            colorScaleModel.Adjuster = updatedAdjuster;
                            transaction.Commit();
                        }
                    }
                }
            }

            /// <summary>
            /// IsInverted is handled specially; all other names use the base behavior.
            /// </summary>
            protected override void SetModelProperty(TModel model, string propertyName, object value)
            {
                if (propertyName == nameof(ColorScaleModel.IsInverted))
                {
                    var colorScaleViewModel = (ColorScaleViewModel)Owner;

                    // If the model already holds this value, or a transaction is in progress, the
                    // view's IsInverted change is not queued at all.
                    if (!model.IsInverted.Equals((bool)value) && !model.TransactionManager.IsTransacting)
                    {
                        // The queued operation is stored on the owner so TryToInvertScale can
                        // abort it if a range change arrives first.
                        colorScaleViewModel.InvertScaleDispatcher = Dispatcher.BeginInvoke(
                            new Action(
                            () =>
                            {
                                // ShouldUpdateModelProperty is checked again when the queued
                                // action runs, because the model can change between queueing and
                                // execution.
                                if (ShouldUpdateModelProperty(model))
                                {
                                    base.SetModelProperty(model, propertyName, value);
                                }
                            })
                            );
                    }
                }
                else
                {
                    base.SetModelProperty(model, propertyName, value);
                }
            }

            /// <summary>
            /// IsInverted is assigned straight to the model; other names go to the base
            /// implementation.
            /// </summary>
            protected override void SetProperty(TModel model, string propertyName, object value)
            {
                if (propertyName == nameof(ColorScaleModel.IsInverted))
                {
                    model.IsInverted = (bool)value;
                }
                else
                {
                    base.SetProperty(model, propertyName, value);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorScaleViewModel"/> class.
        /// </summary>
        /// <param name="model">The model object.</param>
        public ColorScaleViewModel(ScaleModel model)
            : base(model)
        {
        }

        #region Base class override

        /// <summary>
        /// Sets the scale label font to view element.
        /// </summary>
        public override void SetLabelFontToView()
        {
            // Rebuilds the label template on the current view, so font and ScaleColor changes show
            // up in the label.
            UpdateScaleLabelTemplate(ColorScaleElement);
        }

        /// <summary>
        /// Creates a scale view ModelessView template.
        /// </summary>
        /// <returns>A Scale view ModelessView.</returns>
        protected override Scale CreateScaleView()
        {
            // Creates the default view: the label is hidden, the adjuster is None, and major
            // division labels use a formatter with 4 units of left padding.
            return new ColorScaleDouble
            {
                Label = LocalizedStrings.ColorScale_DisplayName,
                LabelVisibility = Visibility.Collapsed,
                Adjuster = RangeAdjuster.None,
                MajorDivisions = new ScaleLabeledDivisions
                {
                    LabelPresenter = new GeneralValueFormatter("G6", "0.00E0") { Padding = new Thickness(4, 0, 0, 0) }
                }
            };
        }

        /// <summary>
        /// Initializes the Scale view.
        /// </summary>
        /// <param name="view">The Scale view.</param>
        protected override void InitializeView(object view)
        {
            // The cast expects the ColorScaleDouble built by CreateScaleView.
            var colorScale = (ColorScaleDouble)view;

            UpdateScaleLabelTemplate(colorScale);

            // Seeds the attached adjuster from the model, so the monitor's listener sees a value
            // equal to the model's and does not write it back.
            ScaleLegendCommandHost.SetActualAdjuster(colorScale, ColorScaleModel.Adjuster);
            // Detach removes this handler.
            colorScale.RangeChanged += OnRangeChanged;
            base.InitializeView(view);
        }

        /// <summary>
        /// Updates the scale label template.
        /// </summary>
        /// <param name="view">The scale view.</param>
        private void UpdateScaleLabelTemplate(Scale view)
        {
            var baseModel = (ScaleBaseModel)Model;

            var customConvert = new SMColorToSMBrushConverter();
            // ScaleColor is converted to a solid brush so the label foreground follows the scale
            // color.
            SMSolidColorBrush foreground = (SMSolidColorBrush)customConvert.Convert(baseModel.ScaleColor, null, null, null);

            var template = GetLabelTemplateForView(baseModel.LabelFont, foreground, CartesianScaleLabelEditorHelper.LabelDataTemplateString);
            CartesianScaleLabelEditorHelper.SetupLabelForDesigner(this, view, template);
        } 

        /// <summary>
        /// Compares the model's range (offsets of its first and last gradient stops) with the
        /// view's range (values of its first and last markers). For example, model offsets 0 and
        /// 100 against view markers 0 and 50 differ, so new stops are built with the model's colors
        /// and the view's values 0 and 50.
        /// </summary>
        private void OnRangeChanged(object sender, EventArgs eventArgs)
        {
            var model = (ColorScaleModel)Model;
            // Indexes the first and last stops, so the model needs at least one gradient stop and
            // the view at least one marker.
            var runtimeRange =
                new Range<double>(model.Markers.GradientStops[0].Offset, model.Markers.GradientStops[model.Markers.GradientStops.Count - 1].Offset);
            var designRange = new Range<double>((double)ColorScaleElement.Markers[0].Value,
                (double)ColorScaleElement.Markers[ColorScaleElement.Markers.Count - 1].Value);

            if (runtimeRange != designRange)
            {
                var stops = new List<SMGradientStop>();
                // Stops are paired with markers by index, so the model needs at least as many
                // gradient stops as the view has markers.
                for (int i = 0; i < ColorScaleElement.Markers.Count; i++)
                {
                    var stop = new SMGradientStop(model.Markers.GradientStops[i].Color,
                        (double)ColorScaleElement.Markers[i].Value);
                    stops.Add(stop);
                }
                // The top-level branch only replaces the markers. The nested branch also folds any
                // pending IsInverted change into the same transaction.
                if (Model.TransactionManager.ShouldBeginTransaction() == BeginTransactionState.BeginTransaction)
                {
                    Model.TransactionManager.TransactTopLevel("changing range of axis in response to a side effect", TransactionPurpose.Interactive,
                            () =>
                            {
                                model.Markers = new SMLinearGradientBrush(stops);
                            });
                }
                else
                {
                    using (var transaction = Model.TransactionManager.BeginTransaction("editing axis range"))
                    {
                        model.Markers = new SMLinearGradientBrush(stops);
                        TryToInvertScale(model);
                        transaction.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Acts only while the queued IsInverted write is still Pending. It aborts that write and
        /// toggles the model instead. Because the write was queued only when its value differed
        /// from the model, the toggle sets the same value it would have set.
        /// </summary>
        private void TryToInvertScale(ColorScaleModel model)
        {
            if (InvertScaleDispatcher != null)
            {
                if (InvertScaleDispatcher.Status == DispatcherOperationStatus.Pending)
                {
                    InvertScaleDispatcher.Abort();
                    InvertScaleDispatcher = null;
                    model.IsInverted = !model.IsInverted;
                }
            }
        }

        /// <summary>
        /// Written by the monitor's SetModelProperty and read and cleared by TryToInvertScale.
        /// After the queued action runs, its status is no longer Pending, so TryToInvertScale
        /// leaves the model alone.
        /// </summary>
        private DispatcherOperation InvertScaleDispatcher { get; set; }

        /// <summary>
        /// Sets a property given a property identifier and a value instance.
        /// </summary>
        /// <param name="identifier">PropertySymbol identifier.</param>
        /// <param name="value">Value instance.</param>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // Copies each model property change onto the view. Names not listed here go to the
            // base view model.
            switch (identifier.Name)
            {
                case nameof(ColorScaleModel.Location):
                    ColorScaleElement.Location = (RelativeLocation)value;
                    break;
                case nameof(ColorScaleModel.ScaleKind):
                    ColorScaleElement.ScaleKind = (RangeScaleKind)value;
                    break;
                case nameof(ColorScaleModel.Adjuster):
                    // The adjuster is set as the attached property the monitor listens to. Its
                    // equality check stops this value from echoing back into the model.
                    ScaleLegendCommandHost.SetActualAdjuster(ProxiedElement, (RangeAdjuster)value);
                    break;
                case nameof(ColorScaleModel.HighColor):
                    ColorScaleElement.HighColor = (SMColor)value;
                    break;
                case nameof(ColorScaleModel.LowColor):
                    ColorScaleElement.LowColor = (SMColor)value;
                    break;
                case nameof(ColorScaleModel.IsInverted):
                    ColorScaleElement.IsInverted = (bool)value;
                    break;
                case nameof(ColorScaleModel.Markers):
                    // Each gradient stop becomes one marker: the stop's offset becomes the marker
                    // value and its color is converted to a platform Color.
                    var markers = ((SMLinearGradientBrush)value).GradientStops.Select(s => new ColorScaleMarker(s.Offset, (Color)s.Color));
                    ColorScaleElement.Markers.ReplaceAll(markers);
                    break;
                case nameof(ColorScaleModel.ScaleColor):
                    // ScaleColor drives both the tick and label brushes. The label template is
                    // then rebuilt, because it takes its foreground from ScaleColor.
                    var brush = new SolidColorBrush(((SMColor)value).ToPlatformColor());
                    ColorScaleElement.MajorDivisions.TickBrush = brush;
                    ColorScaleElement.MajorDivisions.LabelBrush = brush;
                    SetLabelFontToView();
                    break;
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        #endregion

        #region Command

        /// <summary>
        /// Populates the command panel with commands.
        /// </summary>
        /// <param name="context">Command panel context.</param>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            // Base commands come first. Then the configuration pane gets the color scale settings
            // command plus separate label font and content font editor groups.
            base.CreateCommandContent(context);

            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.DefaultGroupCommand))
                {
                    context.Add(GraphCommands.ColorScaleSettingsCommand, ButtonFactory.ForConfigurationPane);
                    using (context.AddGroup(GraphCommands.LabelFontSubgroupCommand))
                    {
                        context.AddFontEditor(
                            ContentFontSettingCommand.UIComponentModelLabelFontFamilyCommand,
                            ContentFontSettingCommand.UIComponentModelLabelFontSizeCommand,
                            ContentFontSettingCommand.UIComponentModelLabelFontStyleCommand);
                    }

                    using (context.AddGroup(ContentFontSettingCommand.ContentFontSubgroupCommand))
                    {
                        context.AddFontEditor(
                            ContentFontSettingCommand.UIComponentModelContentFontFamilyCommand,
                            ContentFontSettingCommand.UIComponentModelContentFontSizeCommand,
                            ContentFontSettingCommand.UIComponentModelContentFontStyleCommand);
                    }
                }
            }
        }

        /// <summary>
        /// The cast assumes the major divisions' LabelPresenter is a ValueFormatter.
        /// SetContentFontToView applies the content font through it.
        /// </summary>
        private ValueFormatter ValuePresenterWithFont => (ValueFormatter)ColorScaleElement.MajorDivisions.LabelPresenter;

        #endregion
        /// <summary>
        /// Adds an individual component view model.
        /// </summary>
        /// <param name="componentViewModel">The component view model.</param>
        public override void AddComponent(IUIViewModel componentViewModel)
        {
            //CreateView to initialize the models before converting to viewModelElement which may be not inialized yet
            UIViewModelHelpers.EnsureViewCreated(componentViewModel);
            // A divisions component replaces the view's MajorDivisions, so the content font and
            // the brushes from ScaleColor are applied again to the new object.
            if (componentViewModel is RangeLabeledDivisionsViewModel divisionsViewModel)
            {
                ColorScaleElement.MajorDivisions = (ScaleLabeledDivisions)divisionsViewModel.ProxiedElement;
                SetContentFontToView();
                InitializeMajorDivisionsBrushProperties(ColorScaleElement.MajorDivisions);
            }
            base.AddComponent(componentViewModel);
        }

        /// <summary>
        /// initializes MajorDivisions's brush properties with scalecolor property
        /// </summary>
        /// <param name="majorDivisions">MajorDivisions in ScaleLabeledDivisions type</param>
        private void InitializeMajorDivisionsBrushProperties(ScaleLabeledDivisions majorDivisions)
        {
            var brush = new SolidColorBrush(ColorScaleModel.ScaleColor);
            majorDivisions.TickBrush = brush;
            majorDivisions.LabelBrush = brush;
        }

        /// <summary>
        /// Sets the scale content font to view element
        /// </summary>
        public override void SetContentFontToView()
        {
            // The content font is set on the major divisions' label presenter, which is where the
            // tick labels get their font.
            SetFontToValueFormatter(ValuePresenterWithFont, ColorScaleModel.ContentFont);
        }

        #region Public properties

        /// <summary>
        /// Gets the ColorScale Scale.
        /// </summary>
        public ColorScaleDouble ColorScaleElement => (ColorScaleDouble)ProxiedElement;

        /// <summary>
        /// Gets the ColorScaleModel.
        /// </summary>
        public ColorScaleModel ColorScaleModel => (ColorScaleModel)Model;

        /// <summary>
        /// Detaches an SMModel from the ViewModel.
        /// </summary>
        public void Detach()
        {
            // Stops model change notifications and unhooks the RangeChanged handler added in
            // InitializeView. The null check covers a view model whose view was never created.
            Model.TransactionManager.NotificationManager.RemoveObserver(Model, this);
            if (ColorScaleElement != null)
            {
                ColorScaleElement.RangeChanged -= OnRangeChanged;
            }
        }
        #endregion

        #region IGraphViewModelComponent Members

        /// <summary>
        /// Gets or sets the owner of the component.
        /// </summary>
        GraphBaseViewModel IGraphViewModelComponent.GraphOwner { get; set; }

        /// <summary>
        /// Gets the view monitor.
        /// </summary>
        IViewMonitor IGraphViewModelComponent.ViewMonitor => (IViewMonitor)_axisMonitor;

        #endregion // IGraphViewModelComponent Members

        #region RenderData
        /// <summary>
        /// Gets presentation render data for the ColorScale Scale ViewModel.
        /// </summary>
        protected override IEnumerable<RenderData> RenderData
        {
            get
            {
                // Supplies one icon entry, drawn from the color scale resource image.
                yield return new ViewModelIconData(this)
                {
                    ImageUri = new ResourceUri(typeof(ColorScaleViewModel), "Resources/FrontPanel/NeutralColorScale")
                };
            }
        }

        #endregion
        #region ViewMonitor implementation

        /// <summary>
        /// Set by CreateScaleMonitor and returned by IGraphViewModelComponent.ViewMonitor. It is
        /// null until CreateScaleMonitor is called.
        /// </summary>
        private object _axisMonitor;

        /// <summary>
        /// Creates a Scale view monitor and keeps it as the axis monitor.
        /// </summary>
        /// <param name="scale">The Scale to create a listener for.</param>
        /// <returns>ViewMonitor for changes to the Scale</returns>
        protected override object CreateScaleMonitor(Scale scale)
        {
            // Each call replaces the stored monitor, so ViewMonitor returns the monitor for the
            // most recently created scale.
            _axisMonitor = new ColorScaleViewMonitor<ColorScaleDouble, ColorScaleModel>(this, (ColorScaleDouble)scale);
            return _axisMonitor;
        }

        #endregion
    }
}
