/*
 * Designer view model for a polar radius axis, built on a PolarRadiusAxis scale view with labeled
 * major divisions, plain minor divisions and colored minor grid lines. Model changes to Radius,
 * Adjuster, the minor grid line color and the content font are pushed onto the view. Major grid
 * lines and divisions are wired in as components are added and cleared when they are removed. A
 * nested monitor runs the other way, writing view Radius changes back to the model and turning
 * changes of the attached actual adjuster into model Adjuster edits inside a transaction. The
 * adjuster lives in ScaleLegendCommandHost's attached property, not in the scale's own Adjuster,
 * which is created as None.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Internal;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.DataTypes;
using NationalInstruments.SourceModel;
namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Createable View Model for the <see cref="PolarRadiusAxis"/> Model UI.
    /// </summary>
    public class PolarRadiusAxisViewModel : AxisViewModel, IGraphViewModelComponent
    {
        /// <summary>
        /// Constructor for PolarRadiusAxisViewModel.
        /// </summary>
        /// <param name="model">model element to represent using this view model</param>
        public PolarRadiusAxisViewModel(AxisModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Gets the polar radius axis.
        /// </summary>
        public PolarRadiusAxis PolarRadiusAxisElement => (PolarRadiusAxis)ProxiedElement;

        /// <summary>
        /// The constructor accepts any AxisModel, but InitializeView and the monitor also expect a
        /// PolarRadiusAxisModel.
        /// </summary>
        private AxisModel AxisModel => (AxisModel)Model;

        #region Overrides from AxisViewModel

        /// <inheritdoc />
        protected override Primitives.Scale CreateScaleView()
        {
            // Adjuster stays None here because InitializeView sets the actual adjuster through the
            // attached property. The label is collapsed, which matches SetLabelFontToView doing
            // nothing. RangeLabeledDivisions is used so that the ValuePresenterWithFont cast works
            // before any divisions component is added. The minor grid line color is read from the
            // model only at this point; later changes go through SetMinorGridLinesColor.
            PolarRadiusAxis polarRadiusAxis = new PolarRadiusAxis()
            {
                Adjuster = RangeAdjuster.None,
                Label = LocalizedStrings.PolarRadialAxisLabel_DisplayName,
                LabelVisibility = Visibility.Collapsed,
                MajorDivisions = new RangeLabeledDivisions(),
                MinorDivisions = new RangeDivisions(),
                MinorGridLines = new GridLines
                {
                    Stroke = new SolidColorBrush(AxisModel.MinorGridLinesColor)
                }
            };
            return polarRadiusAxis;
        }

        /// <inheritdoc />
        protected override void InitializeView(object view)
        {
            // Seeds the attached actual adjuster from the model before base initialization; the
            // cast throws if the model is only a plain AxisModel.
            ScaleLegendCommandHost.SetActualAdjuster((Primitives.Scale)view, ((PolarRadiusAxisModel)Model).Adjuster);
            base.InitializeView(view);
        }

        /// <inheritdoc />
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // Dispatches on the symbol's name string, so these cases must match the model's
            // property names exactly.
            switch (identifier.Name)
            {
                case "Radius":
                    // Unboxes, so the value must be a boxed double; an int would throw.
                    PolarRadiusAxisElement.Radius = (double)value;
                    break;
                case "Adjuster":
                    {
                        var actualAdjuster = (RangeAdjuster)value;
                        // Writes the attached property and leaves the scale's own Adjuster
                        // untouched. This wakes the monitor's listener, which compares the value
                        // with the model's Adjuster. For a model-originated change the two match,
                        // so no transaction is raised and the change does not loop back.
                        ScaleLegendCommandHost.SetActualAdjuster(ProxiedElement, actualAdjuster);
                        break;
                    }
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }
        /// <inheritdoc />
        public override void AddComponent(IUIViewModel componentViewModel)
        {
            // The component's view must exist before its element is read below.
            UIViewModelHelpers.EnsureViewCreated(componentViewModel);
            // An added grid lines component becomes the major grid lines; the minor ones come from
            // CreateScaleView.
            if (componentViewModel is GridLinesViewModel gridLinesViewModel)
            {
                PolarRadiusAxisElement.MajorGridLines = gridLinesViewModel.GridLinesElement;
            }
            else if (componentViewModel is RangeLabeledDivisionsViewModel majorDivisionsViewModel)
            {
                PolarRadiusAxisElement.MajorDivisions = (RangeLabeledDivisions)majorDivisionsViewModel.ProxiedElement;
                // The new divisions replace the ones whose label presenter carried the font, so
                // the content font is applied again.
                SetContentFontToView();
            }
            // Base handling runs for every component, after the polar-specific wiring.
            base.AddComponent(componentViewModel);
        }
        /// <inheritdoc />
        public override void ComponentRemoved(Element owner, Element oldComponent, TransactionItem transactionItem)
        {
            // Base runs first, then the local value is cleared so the property falls back to its
            // default or style value.
            base.ComponentRemoved(owner, oldComponent, transactionItem);
            if (oldComponent is GridLinesModel)
            {
                ProxiedElement.ClearValue(PolarRadiusAxis.MajorGridLinesProperty);
            }
            else if (oldComponent is RangeLabeledDivisionsModel)
            {
                ((NationalInstruments.Controls.Primitives.RangeScale)PolarRadiusAxisElement).ClearValue(Primitives.RangeScale.MajorDivisionsProperty);
            }
        }

        /// <inheritdoc />
        protected override void SetMinorGridLinesColor(Color gridLinesColor)
        {
            // Replaces the whole brush instead of changing the existing one's color.
            PolarRadiusAxisElement.MinorGridLines.Stroke = new SolidColorBrush(gridLinesColor);
        }

        #endregion

        #region IGraphViewModelComponent commands

        GraphBaseViewModel IGraphViewModelComponent.GraphOwner { get; set; }

        /// <summary>
        /// Casts the base ScaleMonitor, which is the object returned by CreateScaleMonitor.
        /// </summary>
        IViewMonitor IGraphViewModelComponent.ViewMonitor => (IViewMonitor) ScaleMonitor;

        #endregion

        #region IUIViewModel

        /// <inheritdoc />
        protected override IEnumerable<RenderData> RenderData
        {
            get
            {
                yield return new ViewModelIconData(this)
                {
                    ImageUri = new ResourceUri(typeof(PolarRadiusAxisViewModel), "Resources/FrontPanel/NeutralPolarRadiusAxis")
                };
            }
        }

        /// <inheritdoc/>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            // Base content comes first, then the header, then the pane groups in display order.
            base.CreateCommandContent(context);
            using (context.AddConfigurationPaneHeaderContent())
            {
                AddConfigurationPanelHeaderContent(context);
            }

            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
                {
                    // The font editor sits in a content-font subgroup nested inside the visual
                    // style group.
                    using (context.AddGroup(ContentFontSettingCommand.ContentFontSubgroupCommand))
                    {
                        FontEditorHelpers.AddFontEditor(context,
                            ContentFontSettingCommand.UIComponentModelContentFontFamilyCommand,
                            ContentFontSettingCommand.UIComponentModelContentFontSizeCommand,
                            ContentFontSettingCommand.UIComponentModelContentFontStyleCommand);
                    }
                }

                using (context.AddGroup(ConfigurationPaneCommands.LayoutGroupCommand))
                {
                    context.Add(GraphScaleCommands.SetGridVisibilityCommand,
                        CheckBoxFactory.ForConfigurationPane);
                    context.Add(GraphScaleCommands.SetAxisVisibilityCommand,
                        CheckBoxFactory.ForConfigurationPane);
                }

                // Format group holds the polar display type and the digits settings.
                using (context.AddGroup(ConfigurationPaneCommands.FormatGroupCommand))
                {
                    GraphScaleCommands.AddPolarAxisDisplayTypeContent(context);
                    GraphScaleCommands.AddAxisDigitsContent(context);
                }

                using (context.AddGroup(ConfigurationPaneCommands.ScaleGroupCommand))
                {
                    context.Add(GraphScaleCommands.SetAxisAutoScaleCommand,
                        ChoiceComboBoxFactory.ForConfigurationPane);
                    // Radius is edited as a double, matching the double casts in both SetProperty
                    // methods.
                    context.Add(GraphScaleCommands.PolarAxisRadiusCommand,
                        new NumericTextBoxFactory(NITypes.Double));
                }
            }
        }
        #endregion

        /// <summary>
        /// Keeps a typed reference to the monitor that CreateScaleMonitor also returns to the base.
        /// </summary>
        private PolarRadiusAxisViewMonitor AxisMonitor { get; set; }

        /// <inheritdoc />
        protected override object CreateScaleMonitor(Primitives.Scale scale)
        {
            // The as cast gives null if the scale is not a PolarRadiusAxis.
            AxisMonitor = new PolarRadiusAxisViewMonitor(this, scale as PolarRadiusAxis);
            return AxisMonitor;
        }

        /// <summary>
        /// Sets the font of the axis label.
        /// </summary>
        public override void SetLabelFontToView()
        {
            //empty, no label
        }

        /// <summary>
        /// Chain of casts that throws unless MajorDivisions is ScaleLabeledDivisions with a
        /// ValueFormatter as its label presenter.
        /// </summary>
        private ValueFormatter ValuePresenterWithFont => (ValueFormatter)((ScaleLabeledDivisions)((Primitives.RangeScale)PolarRadiusAxisElement).MajorDivisions).LabelPresenter;

        /// <summary>
        /// Sets the font of the axis labels.
        /// </summary>
        public override void SetContentFontToView()
        {
            // Pushes the model's ContentFont onto the formatter that draws the axis labels.
            SetFontToValueFormatter(ValuePresenterWithFont, AxisModel.ContentFont);
        }

        /// <summary>
        /// Monitor that carries view-side changes back into the PolarRadiusAxisModel.
        /// </summary>
        private sealed class PolarRadiusAxisViewMonitor : ScaleBaseViewModel.ScaleViewMonitor<PolarRadiusAxis, PolarRadiusAxisModel>
        {
            /// <summary>
            /// Passed to the base constructor as the extra property to track; its changes go
            /// through OnPropertyChanged.
            /// </summary>
            public static readonly DependencyProperty RadiusProperty =
                DependencyProperty.Register("Radius", typeof(double), typeof(PolarRadiusAxisViewMonitor),
                    new PropertyMetadata(OnPropertyChanged));
            /// <summary>
            /// Held in a field so the subscription made in the constructor stays with this monitor.
            /// </summary>
            private readonly DependencyPropertyListener _actualAdjusterListener;

            public PolarRadiusAxisViewMonitor(ScaleBaseViewModel owner, PolarRadiusAxis scale)
                : base(owner, scale, RadiusProperty)
            {
                // Listens to the attached actual adjuster that the view model's SetProperty and
                // InitializeView write.
                _actualAdjusterListener = new DependencyPropertyListener(scale, ScaleLegendCommandHost.ActualAdjusterProperty);
                _actualAdjusterListener.Changed += ActualAdjusterListenerOnChanged;
            }

            protected override void SetProperty(PolarRadiusAxisModel model, string propertyName, object value)
            {
                // Radius is set directly on the model; every other name goes to the base.
                if (propertyName == "Radius")
                {
                    model.Radius = (double)value;
                }
                else
                {
                    base.SetProperty(model, propertyName, value);
                }
            }

            private void ActualAdjusterListenerOnChanged(object sender,
                DependencyPropertyListenerChangedEventArgs e)
            {
                PolarRadiusAxisModel actualAxisModel = Owner.Model as PolarRadiusAxisModel;
                if (actualAxisModel?.TransactionManager == null)
                    return; // this is not an interactive change (via the UI), no reason to create transactions

                RangeAdjuster newActualAdjuster = (RangeAdjuster)e.NewValue;

                // Equal values mean the model already agrees, so nothing is written and no
                // transaction is opened.
                if (!Equals(newActualAdjuster, actualAxisModel.Adjuster))
                {
                    // starting a top-level transaction is not supported while an interactive transaction is happening,
                    // therefore this check is required (otherwise, this logic will throw an exception when
                    // misusing the expand-to-fit toggle when in the middle of some ui interaction)
                    bool canNestInTransaction = actualAxisModel.TransactionManager.ShouldBeginTransaction() == BeginTransactionState.Proceed;
                    // True while some interactive transaction is already under way.
                    bool transactionMustBeNested = actualAxisModel.TransactionManager.InteractiveTransactionOwner != null;
                    // Worked cases: if canNest is true, a top-level transaction is used with
                    // PartOfExisting. If canNest is false and there is no owner, a top-level
                    // transaction is used with StartNew. If canNest is false and an owner exists,
                    // a nested transaction is used with PartOfExisting.
                    bool startTopLevelTransaction = canNestInTransaction || !transactionMustBeNested;
                    var transactionPurpose = (canNestInTransaction || transactionMustBeNested)
                        ? TransactionPurpose.PartOfExistingInteractiveOperation
                        : TransactionPurpose.StartNewInteractiveOperation;
                    // One setter shared by both paths, so both write the same value.
                    System.Action setterMethod = () => actualAxisModel.Adjuster = newActualAdjuster;
                    if (startTopLevelTransaction)
                    {
                        actualAxisModel.TransactionManager.TransactTopLevel("editing axis adjuster", transactionPurpose,
                                setterMethod);
                    }
                    else
                    {
                        // The using block disposes the transaction even if the setter throws, in
                        // which case Commit is never reached.
                        using (IActiveTransaction transaction = actualAxisModel.TransactionManager.BeginTransaction("editing axis adjuster", transactionPurpose))
                        {
                            setterMethod();
                            transaction.Commit();
                        }
                    }
                }
            }
        }
    }
}
