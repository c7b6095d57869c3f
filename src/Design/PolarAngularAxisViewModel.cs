/*
 * Builds and maintains the designer-side polar angular axis view. CreateScaleView makes a
 * PolarAngularAxis with default angular labeled divisions, range minor divisions and minor grid
 * lines colored from the model. CreateScaleMonitor attaches a monitor that also watches the view's
 * MajorDivisions. As grid line and labeled division component view models are added or removed,
 * the axis takes their elements or falls back to defaults, and re-applies the content font to its
 * label formatter. SetProperty sends ScaleKind straight to the view and passes every other
 * property to the base class, while CreateCommandContent builds the configuration pane.
 */
using NationalInstruments;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Restricted;
using NationalInstruments.SourceModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View Model for the PolarAngularAxis object.
    /// </summary>
    public class PolarAngularAxisViewModel : AxisViewModel, IGraphViewModelComponent
    {
        /// <summary>
        /// Constructor because our base class requires it.
        /// </summary>
        /// <param name="model">Our friendly sourcemodel.</param>
        public PolarAngularAxisViewModel(AxisModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Gets a reference to the AngularAxis element.
        /// </summary>
        public PolarAngularAxis PolarAngularAxisElement
        {
            get
            {
                // The cast assumes ProxiedElement is the PolarAngularAxis built by
                // CreateScaleView; any other scale type throws InvalidCastException.
                return (PolarAngularAxis)ProxiedElement;
            }
        }

        /// <summary>
        /// Gets a reference to the model this ViewModel wraps.
        /// </summary>
        public new AxisModel AxisModel
        {
            get
            {
                // Hides the base AxisModel member with a cast of Model, so callers holding a
                // base-typed reference reach the base member instead.
                return (AxisModel)this.Model;
            }
        }

        /// <inheritdoc/>
        protected override Scale CreateScaleView()
        {
            // The minor grid line color is read from the model only here; later color changes
            // reach the view through SetMinorGridLinesColor.
            return new PolarAngularAxis()
            {
                Label = LocalizedStrings.PolarAngularAxisLabel_DisplayName,
                LabelVisibility = Visibility.Collapsed,
                MajorDivisions = new AngularRangeLabeledDivisions(),
                MinorDivisions = new RangeDivisions(),
                MinorGridLines = new GridLines()
                {
                    Stroke = new SolidColorBrush(this.AxisModel.MinorGridLinesColor),
                },
            };
        }

        /// <inheritdoc/>
        protected override object CreateScaleMonitor(Scale scale)
        {
            // The monitor adds MajorDivisionsProperty to its watched properties, so it observes
            // the MajorDivisions swaps made by AddComponent and ComponentRemoved.
            return new AngularAxisViewMonitor<RangeScale, PolarAngularAxisModel>(this, scale as RangeScale);
        }

        /// <inheritdoc/>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // ScaleKind is matched by name and its value is cast to AngularScaleKind, so a value
            // of any other type throws InvalidCastException.
            if (identifier.Name == "ScaleKind")
            {
                this.PolarAngularAxisElement.ScaleKind = (AngularScaleKind)value;
            }
            else
            {
                base.SetProperty(identifier, value);
            }
        }

        /// <inheritdoc/>
        public override void AddComponent(IUIViewModel componentViewModel)
        {
            // The component's view must exist before its element is read in the branches below.
            UIViewModelHelpers.EnsureViewCreated(componentViewModel);
            if (componentViewModel is GridLinesViewModel)
            {
                this.PolarAngularAxisElement.MajorGridLines = ((GridLinesViewModel)componentViewModel).GridLinesElement;
            }
            else if (componentViewModel is RangeLabeledDivisionsViewModel)
            {
                // Replacing the divisions brings in their label presenter, so the content font is
                // applied again right after; ValuePresenterWithFont may replace that presenter
                // with a fresh formatter.
                this.PolarAngularAxisElement.MajorDivisions = (RangeLabeledDivisions)((RangeLabeledDivisionsViewModel)componentViewModel).ProxiedElement;
                this.SetContentFontToView();
            }

            // The base call comes after the axis has picked up the component's element.
            base.AddComponent(componentViewModel);
        }

        /// <inheritdoc/>
        public override void ComponentRemoved(Element owner, Element oldComponent, TransactionItem transactionItem)
        {
            // The base class handles removal first; the axis then restores its own defaults for
            // the removed part.
            base.ComponentRemoved(owner, oldComponent, transactionItem);

            if (oldComponent is GridLinesModel)
            {
                // ClearValue returns the dependency property to its default instead of assigning
                // null.
                this.PolarAngularAxisElement.ClearValue(PolarAngularAxis.MajorGridLinesProperty);
            }
            else if (oldComponent is RangeLabeledDivisionsModel)
            {
                // A new default AngularRangeLabeledDivisions, as in CreateScaleView, keeps
                // MajorDivisions from being left empty.
                this.PolarAngularAxisElement.MajorDivisions = new AngularRangeLabeledDivisions();
            }
        }

        /// <inheritdoc/>
        protected override void SetMinorGridLinesColor(Color gridLinesColor)
        {
            // A new brush is created on each call instead of changing the Color of the existing
            // one.
            this.PolarAngularAxisElement.MinorGridLines.Stroke = new SolidColorBrush(gridLinesColor);
        }

        #region IGraphViewModelComponent

        /// <summary>
        /// Stored for the owning graph; nothing in this class reads it.
        /// </summary>
        GraphBaseViewModel IGraphViewModelComponent.GraphOwner { get; set; }
        IViewMonitor IGraphViewModelComponent.ViewMonitor
        {
            // Exposes the monitor made by CreateScaleMonitor; the cast assumes it implements
            // IViewMonitor.
            get { return (IViewMonitor)this.ScaleMonitor; }
        }

        #endregion IGraphViewModelComponent

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Called through inheriting abstract class.")]
        protected override IEnumerable<RenderData> RenderData
        {
            get
            {
                yield return new ViewModelIconData(this)
                {
                    ImageUri = new ResourceUri(typeof(PolarAngularAxisViewModel), "Resources/FrontPanel/NeutralPolarAngularAxis"),
                };
            }
        }

        /// <inheritdoc/>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            // Each using scope opens a pane section or group and closes it on dispose, so every
            // command added inside a scope lands in that group.
            base.CreateCommandContent(context);

            using (context.AddConfigurationPaneHeaderContent())
            {
                this.AddConfigurationPanelHeaderContent(context);
            }

            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
                {
                    using (context.AddGroup(ContentFontSettingCommand.ContentFontSubgroupCommand))
                    {
                        FontEditorHelpers.AddFontEditor(context, ContentFontSettingCommand.UIComponentModelContentFontFamilyCommand, ContentFontSettingCommand.UIComponentModelContentFontSizeCommand, ContentFontSettingCommand.UIComponentModelContentFontStyleCommand);
                    }
                }

                using (context.AddGroup(ConfigurationPaneCommands.LayoutGroupCommand))
                {
                    context.Add(GraphScaleCommands.SetAxisVisibilityCommand, CheckBoxFactory.ForConfigurationPane);
                    context.Add(GraphScaleCommands.SetGridVisibilityCommand, CheckBoxFactory.ForConfigurationPane);
                    // The layout group offers three check boxes: axis visibility, grid visibility
                    // and inversion of the angular scale.
                    context.Add(GraphScaleCommands.InvertPolarAngularScaleCommand, CheckBoxFactory.ForConfigurationPane);
                }

                using (context.AddGroup(ConfigurationPaneCommands.FormatGroupCommand))
                {
                    // A combo box chooses between degree and radian labels.
                    using (context.AddGroup(GraphScaleCommands.SetPolarAngularAxisFormatCommand, ComboBoxLayoutFactory.ForConfigurationPane))
                    {
                        context.Add(GraphScaleCommands.SetPolarAngularAxisFormatDegreesCommand);
                        context.Add(GraphScaleCommands.SetPolarAngularAxisFormatRadiansCommand);
                    }

                    // A second combo box offers 4, 8 or 12 divisions.
                    using (context.AddGroup(GraphScaleCommands.SetPolarAngularAxisDivisionsCommand, ComboBoxLayoutFactory.ForConfigurationPane))
                    {
                        context.Add(GraphScaleCommands.SetPolarAngularAxisDivisions4Command);
                        context.Add(GraphScaleCommands.SetPolarAngularAxisDivisions8Command);
                        context.Add(GraphScaleCommands.SetPolarAngularAxisDivisions12Command);
                    }
                }
            }
        }

        /// <summary>
        /// This was used to set the axis label's font for the classic graphs, since that's no longer supported.
        /// </summary>
        public override void SetLabelFontToView()
        {
        }

        /// <summary>
        /// Gets the ValueFormatter we use to display the labels, and ensures that it has a non-frozen instance.
        /// </summary>
        private AngularValueFormatter ValuePresenterWithFont
        {
            get
            {
                // A fresh formatter replaces a missing or frozen presenter, because a frozen
                // Freezable cannot have its Padding or font changed.
                if (this.PolarAngularAxisElement.MajorDivisions.LabelPresenter == null ||
                    this.PolarAngularAxisElement.MajorDivisions.LabelPresenter.IsFrozen)
                {
                    this.PolarAngularAxisElement.MajorDivisions.LabelPresenter = new AngularValueFormatter();
                }

                // The cast assumes that a presenter which is present and not frozen is an
                // AngularValueFormatter; any other type throws.
                return (AngularValueFormatter)this.PolarAngularAxisElement.MajorDivisions.LabelPresenter;
            }
        }

        /// <inheritdoc/>
        public override void SetContentFontToView()
        {
            AngularValueFormatter valueFormatter = ValuePresenterWithFont;
            // Padding is reset from the model's constant on every call, before the model's content
            // font is copied onto the formatter.
            valueFormatter.Padding = PolarAngularAxisModel.AngularValueFormatterPadding;

            UIComponentViewModel.SetFontToValueFormatter(valueFormatter, this.AxisModel.ContentFont);
        }

        private sealed class AngularAxisViewMonitor<TView, TModel> : ScaleViewMonitor<TView, TModel>
            where TView : RangeScale
            where TModel : PolarAngularAxisModel
        {
            #region Dependency Properties
            /// <summary>
            /// Typed as object so any divisions instance can be held; changes to it invoke
            /// OnPropertyChanged.
            /// </summary>
            public static readonly DependencyProperty MajorDivisionsProperty
                = DependencyProperty.Register(
                    "MajorDivisions",
                    typeof(object),
                    typeof(AngularAxisViewMonitor<TView, TModel>),
                    new PropertyMetadata(OnPropertyChanged));


            #endregion
            /// <summary>
            /// The caller's properties are combined with MajorDivisionsProperty through
            /// AddBaseProperties before being handed to the base constructor.
            /// </summary>
            public AngularAxisViewMonitor(ScaleBaseViewModel owner, TView scale, params DependencyProperty[] properties)
                 : base(owner, scale, AddBaseProperties(properties, MajorDivisionsProperty))
            {
            }

            /// <inheritdoc/>
            protected override void SetProperty(TModel model, string propertyName, object value)
            {
                base.SetProperty(model, propertyName, value);
            }
        }
    }
}
