using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Controls.Internal;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.Restricted.FeatureToggles;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
	/// <summary>
	/// The ViewModel implementation for <see cref="CartesianAxisModel"/>.
	/// This class extends <see cref="AxisViewModel"/> by handling the <see cref="CartesianScale"/>-
	/// specific aspects of the axis scale, such as <see cref="CartesianScale.ScaleKind"/>, whether or
	/// not <see cref="CartesianScale.IsInverted"/> and the <see cref="ScaleBase.Location"/>. 
	/// </summary>
	public class CartesianAxisViewModel : AxisViewModel, IGraphViewModelComponent
	{
		private PlatformVisual _nearView;
		private PlatformVisual _farView;

		/// <summary>
		/// Initializes a new instance of the <see cref="CartesianAxisViewModel"/> class.
		/// </summary>
		/// <param name="model">The model the view model represents.</param>
		public CartesianAxisViewModel(CartesianAxisModel model)
			: base(model)
		{
		}

        private RangeScale RangeScaleElement => (RangeScale) ProxiedElement;

        public ICartesianAxis AxisElement => (ICartesianAxis) ProxiedElement;

        public CartesianAxisModel AxisModel => (CartesianAxisModel) Model;

        protected AxisViewHelper Helper { get; private set; }

        // Necessary things that clients of this class need to have access to
	    protected object AxisMonitor { get; private set; }
        private DispatcherOperation InvertScaleDispatcher { get; set; }

        /// <summary>
        /// Factory method to create an AxisViewHelper instance based on the requested type.
        /// Derived classes can override this to change which instance of AxisViewHelper is created.
        /// </summary>
        /// <param name="valueType">The type of the view/model axis.</param>
        /// <param name="view">The axis view.</param>
        /// <returns>A non-null AxisViewHelper instance.</returns>
        protected virtual AxisViewHelper CreateHelper(Type valueType, ICartesianAxis view)
        {
            return AxisViewHelper.CreateHelper(valueType, view);
        }

        /// <summary>
        /// Creates an axis view from the provided type
        /// </summary>
        /// <param name="axisType">The type of the view type to create</param>
        /// <returns>An axis view based on the provided type</returns>
        protected virtual ICartesianAxis CreateViewForType(Type axisType)
        {
            switch (Type.GetTypeCode(axisType))
            {
                case TypeCode.Byte:
                    return new AxisUInt8();
                case TypeCode.SByte:
                    return new AxisInt8();
                case TypeCode.Int16:
                    return new AxisInt16();
                case TypeCode.UInt16:
                    return new AxisUInt16();
                case TypeCode.Int32:
                    return new AxisInt32();
                case TypeCode.UInt32:
                    return new AxisUInt32();
                case TypeCode.Int64:
                    return new AxisInt64();
                case TypeCode.UInt64:
                    return new AxisUInt64();
                case TypeCode.Single:
                    return new AxisSingle();
                case TypeCode.Double:
                    // Only double axes get this setup. The minor grid lines created here are what
                    // SetMinorGridLinesColor later restyles, so that method relies on them being
                    // non-null.
                    var doubleAxis = new AxisDouble();
                    doubleAxis.Adjuster = RangeAdjuster.None;
                    // We need the scale divisions to be initialized in design view
					doubleAxis.MajorDivisions = new RangeLabeledDivisions();
					doubleAxis.MinorDivisions = new RangeDivisions();
                    doubleAxis.MinorGridLines = new GridLines { Stroke = new SolidColorBrush(AxisModel.MinorGridLinesColor) };
                    return doubleAxis;
                default:
                    // Any type code not listed, such as Decimal, Char, Boolean or String, ends up
                    // here.
                    throw new ArgumentException("Type must be a numeric type.");
            }
        }
        
		/// <summary>
		/// Adds a component component to this <see cref="CartesianAxisViewModel"/>.
		/// </summary>
		/// <param name="componentViewModel">The component <see cref="IUIViewModel"/> to add.</param>
		/// <exception cref="ViewModelException">Thrown when the <see cref="UIViewModel"/> could not be added.</exception>
		public override void AddComponent(IUIViewModel componentViewModel)
		{
			// The component's view must exist before its ProxiedElement is attached to the axis.
			componentViewModel.EnsureViewCreated();
			if (componentViewModel is GridLinesViewModel)
			{
				// Set through reflection on AxisBaseType, because the concrete axis class depends
				// on the value type. The base type must expose a public property with this exact
				// name.
				AxisModel.AxisBaseType.GetProperty("MajorGridLines").SetValue(
					AxisElement,
					((GridLinesViewModel)componentViewModel).ProxiedElement, null);
			}
			else if (componentViewModel is RangeLabeledDivisionsViewModel)
			{
				object annotations = ((RangeLabeledDivisionsViewModel) componentViewModel).ProxiedElement;
				AxisModel.AxisBaseType.GetProperty("MajorDivisions").SetValue(AxisElement, annotations, null);
				SetContentFontToView();
			}
            else if (componentViewModel is RangeLimitViewModel)
		    {
		        var limitViewModel = (RangeLimitViewModel) componentViewModel;
		        // Limits are drawn as children of the layered graph, not of the axis, so the limit
		        // view goes to the view model of the limit model's owner's owner.
		        var graphView = (GraphBaseViewModel)EditControl.FindOrCreateViewModelForModel(null, limitViewModel.LimitModel.Owner.Owner);
		        ((LayeredGraph)graphView.ProxiedElement).Children.Add(limitViewModel.ProxiedElement);
		    }
		    // Called last, so the view is already wired before base bookkeeping runs.
		    base.AddComponent(componentViewModel);
		}

		/// <summary>
		///  Removes the specified element from the Axis view model.
		///   Resets the divisions and grid lines.		
		/// </summary>
		/// <param name="owner">The parent element that contains the added components.</param>
		/// <param name="oldComponent">The removed element that was contained by the owner.</param>
		/// <param name="transactionItem">The ITransactionItem that caused the removal.</param>
		public override void ComponentRemoved(
		    Element owner,
		    Element oldComponent,
		    TransactionItem transactionItem)
		{
			base.ComponentRemoved(owner, oldComponent, transactionItem);
			if (oldComponent is GridLinesModel)
			{
				// The grids should default to the cartesian graph grids when removed
				((DependencyObject)AxisElement).ClearValue(Helper.GridLinesProperty);
			}
			else if (oldComponent is RangeLabeledDivisionsModel)
			{
				// If the CartesianScaleLabeledDivisions were removed set the MajorDivions to default values
                ((RangeScale)AxisElement).MajorDivisions = new RangeLabeledDivisions();
			}
		}
	
		/// <summary>
		/// Sets properties that are not associated with a CtlPropSymbol.
		/// Properties that are identifier-based are defined as toolkit connectors and are managed by the toolkit.
		/// </summary>
		/// <param name="identifier">The identifier for the property.</param>
		/// <param name="value">The value of the software model property.</param>
		protected override void SetProperty(PropertySymbol identifier, object value)
		{
			switch (identifier.Name)
			{
				case "Range":
					Helper.Range = (IRange)value;
					break;
				case "Orientation":
					// Orientation and LabelVisibility are converted from source-model enums to WPF
					// values before being set through reflection.
					PropertyInfo info = AxisModel.AxisBaseType.GetProperty("Orientation");
					var orientation = SMOrientationConverter.ToOrientation((SMOrientation)value);
					info.SetValue(ProxiedElement, orientation, null);
					break;
				case "Location":
                    RelativeLocation newLocation = (RelativeLocation)value;
                    AxisModel.AxisBaseType.GetProperty("Location").SetValue(ProxiedElement, newLocation, null);
				    // The padding is applied at once. Rebinding and refreshing the adorners wait
				    // until Background priority, which runs after queued layout and render work,
				    // so the graph's scale hosts reflect the new location first.
				    EnsureLabelPresenterHasProperPadding(newLocation);
				    Dispatcher.CurrentDispatcher.BeginInvoke(
				        DispatcherPriority.Background,
				        new Action(
				            () =>
				            {
				                UpdateViews();
				                SelectionToolViewModel.RefreshAdorners(View);
				            }))
				        .IgnoreAwait();
				    break;
				case "LabelVisibility":
					PropertyInfo info2 = AxisModel.AxisBaseType.GetProperty("LabelVisibility");
                	Visibility labelVisibility = SMVisibilityConverter.ToVisibility((SMVisibility)value);
                	info2.SetValue(ProxiedElement, labelVisibility, null);
					break;
                case "ScaleKind":
					AxisModel.AxisBaseType.GetProperty("ScaleKind").SetValue(ProxiedElement, value, null);
					break;
				case "IsInverted":
					AxisModel.AxisBaseType.GetProperty("IsInverted").SetValue(ProxiedElement, value, null);
					break;
				case "MinorTickVisibility":
                	var minorTickVisibility = SMVisibilityConverter.ToVisibility((SMVisibility)value);
					// Assumes the helper exposes non-null minor divisions.
					Helper.MinorDivisions.TickVisibility = minorTickVisibility;
					break;
                case "Adjuster":
					var adjuster = (RangeAdjuster)value;
                    // The actual adjuster is always set on the view. The previous adjuster is
                    // recorded only for adjusters that do not lock the axis, so a locking choice
                    // never overwrites the remembered one.
                    ScaleLegendCommandHost.SetActualAdjuster((DependencyObject) ProxiedElement, adjuster);
                    if (!ScaleLegendCommandHost.IsAxisLocked(adjuster))
                    {
                        ScaleLegendCommandHost.SetPreviousAdjuster((DependencyObject) ProxiedElement, adjuster);
                    }
                    break;
                default:
					base.SetProperty(identifier, value);
					break;
            }
        }

		/// <summary>
		/// This method is overridden in its children
		/// </summary>
		/// <param name="gridLinesColor">The new color of the minor grid lines.</param>
        protected override void SetMinorGridLinesColor(Color gridLinesColor)
        {
            // Only an AxisDouble has MinorGridLines, set when the view was created.
            if (ProxiedElement is AxisDouble element)
                element.MinorGridLines.Stroke = new SolidColorBrush(gridLinesColor);
        }

        /// <summary>
        /// Updates the proxied view. NOTE: This method sets the ViewModel of the proxied
        /// view to null when a new view is going to be created and bound. Callers
        /// should ensure that the proxied view is either not being used, or that the
        /// proxied view was set to null previously before making changes to their
        /// model that ultimate changed the proxied view returned from ProxiedElement.
        /// </summary>
        private void UpdateViews()
        {
		    // Works for any axis value type. With no graph parent there are no
		    // scale hosts to search, so nothing is rebound.
		    UIElement graphParent = (UIElement)AxisElement.GraphParent;
		    if (graphParent == null) return;

            // Set the current ViewModel for the splitter to be null
            ViewModelBase.SetViewModel(View, null);
            PlatformVisual view = GetCurrentView();
            if (!view.IsEmpty)
            {
                BindToView(view);
            }
            else
            {  // design-app-mode - the scales is not materialized so we need to
                // use the scales from the parent graph.
                // get corresponding scales from Edit Graph's view and update the most recent one.
                IEnumerable<ScaleHost> scaleHosts = ((PlatformVisual)graphParent).FindVisualChildren<ScaleHost>();
                // Looks for the hosts showing this very scale instance on each side. Both are
                // cached, and GetCurrentView picks one by Location. A side with no match becomes
                // the empty value.
                _nearView = scaleHosts.FirstOrDefault(scaleHost =>
                        LayeredGraph.GetTargetPosition(scaleHost) == RelativePosition.NearTarget &&
                        ReferenceEquals(scaleHost.Scale, ProxiedElement));
                _farView = scaleHosts.FirstOrDefault(scaleHost =>
                        LayeredGraph.GetTargetPosition(scaleHost) == RelativePosition.FarTarget &&
                        ReferenceEquals(scaleHost.Scale, ProxiedElement));

                view = GetCurrentView();
                if (!view.IsEmpty)
                {
                    BindToView(view);
                }
            }
        }

		private PlatformVisual GetCurrentView()
		{
		    // FarSide selects the far host. Every other location uses the near host.
		    return ((CartesianAxisModel) Model).Location == RelativeLocation.FarSide ? _farView : _nearView;
		}

        #region GraphBaseViewModel.IGraphViewModelComponent
        GraphBaseViewModel IGraphViewModelComponent.GraphOwner { get; set; }

        IViewMonitor IGraphViewModelComponent.ViewMonitor => (IViewMonitor)AxisMonitor;

        #endregion
        protected override IEnumerable<RenderData> RenderData
        {
            get
            {
                yield return new ViewModelIconData(this)
                {
                    ImageUri = new ResourceUri(typeof(CartesianAxisViewModel), "Resources/FrontPanel/NeutralCartesianAxis")
                };
            }
        }

        /// <summary>
        /// Adds padding to the scale label presenter to make the labels line up with
        /// those on the opposite side of the plot area in dual axis mode.
        /// </summary>
        /// <param name="location">The location of the axis relative to the plot area.</param>
        private void EnsureLabelPresenterHasProperPadding(RelativeLocation location)
        {
            RangeLabeledDivisions majorDivisions = Helper.MajorDivisions;
            if (majorDivisions != null && majorDivisions.LabelPresenter != null)
            {
                // NearSide gets 4 units of right padding and any other location gets 4 units of
                // left padding, so both sides sit the same distance from the plot area.
                majorDivisions.LabelPresenter.Padding = location == RelativeLocation.NearSide ?
                    new Thickness { Right = 4 } :
                    new Thickness { Left = 4 };
            }
        }

        /// <summary>
        /// ViewModel implementation for soft selection UI.
        /// </summary>
        public override IEnumerable<Adorner> GetSoftSelectAdorners()
        {
            yield return new HighlightAdorner(View) {HighlightBrush = SelectionToolViewModel.DefaultSoftSelectionBrush};
        }

        /// <summary>
        /// ViewModel implementation for hard selection UI.
        /// </summary>
        public override IEnumerable<Adorner> GetHardSelectAdorners()
        {
            yield return new HighlightAdorner(View);
        }

		protected override Scale CreateScaleView()
		{
            // The value type is mapped to a runtime type. CreateViewForType throws for non-numeric
            // types.
            Type axisType = PFTypes.NITypeToRuntimeType(AxisModel.ValueType);
            return (RangeScale)CreateViewForType(axisType);
		}

	    protected override object CreateScaleMonitor(Scale scale)
	    {
            // Stored so that IGraphViewModelComponent.ViewMonitor returns this monitor. The `as`
            // cast gives null for a scale that is not a RangeScale.
            AxisMonitor = new CartesianAxisViewMonitor<RangeScale, CartesianAxisModel>(this, scale as RangeScale);

            return AxisMonitor;
	    }

		protected override void InitializeView(object view)
		{
			var axis = (Scale)view;

			// Set the SelectedLabelFont
			DataTemplate labelDataTemplate = GetLabelTemplateForView(
				AxisModel.LabelFont, CartesianScaleLabelEditorHelper.LabelDataTemplateString);
			CartesianScaleLabelEditorHelper.SetupLabelForDesigner(this, axis, labelDataTemplate);
			
            // The adjuster from the model is placed on the view before the base initialization
            // runs.
            ScaleLegendCommandHost.SetActualAdjuster(axis, AxisModel.Adjuster);
			if (AxisModel.Owner is ChartModel)
			{
				AxisHelpers.SetOwnerIsChart(axis, true);
			}

			// Detaches the old helper before replacing it, so a re-initialized view does not leave
			// the earlier helper raising OnRangeChanged.
			if (Helper != null)
			{
				Helper.RangeChanged -= OnRangeChanged;
			}
			Type viewType = PFTypes.NITypeToRuntimeType(AxisModel.ValueType);
			Helper = CreateHelper(viewType, (ICartesianAxis)axis);
			Helper.RangeChanged += OnRangeChanged;

            base.InitializeView(view);

		}

		/// <summary>
		/// Updates the model range when the view's range changes.
		/// </summary>
		/// <param name="sender">The object that sent the event.</param>
		/// <param name="eventArgs">The event arguments.</param>
		protected virtual void OnRangeChanged(object sender, EventArgs eventArgs)
		{
			// We can get this while we're destroying the view, in which case
			// bad things happen because the model is gone.
			if (AxisModel != null && AxisModel.TransactionManager != null)
			{
				IRange axisRange = Helper.Range;
				var graphOwner = ((IGraphViewModelComponent)this).GraphOwner;
				// Runtime updates and changes made inside an interactive transaction are tagged
				// LowLevelInput. Other edits are Standard.
				var purpose = ((graphOwner != null && graphOwner.IsRunTimeUpdate) || AxisModel.TransactionManager.InteractiveTransactionOwner != null)
					? TransactionPurpose.LowLevelInput
					: TransactionPurpose.Standard;
				// Writes only when the view range differs from the model. This stops a
				// model-to-view-to-model echo and avoids empty transactions; object.Equals also
				// covers either side being null.
				if (!object.Equals(axisRange, AxisModel.Range))
				{
					// With no transaction open, a new top-level one is started and always tagged
					// LowLevelInput. Otherwise the change nests in the current one with the
					// purpose chosen above.
					if (AxisModel.TransactionManager.ShouldBeginTransaction() == BeginTransactionState.BeginsNewTransaction)
					{
						AxisModel.TransactionManager.TransactTopLevel("changing range of axis in response to a side effect", TransactionPurpose.LowLevelInput, delegate
						{
							AxisModel.Range = axisRange;
						});
					}
					else
					{
						using (var transaction = AxisModel.TransactionManager.BeginTransaction("editing axis range", purpose))
						{
							AxisModel.Range = axisRange;
							if (InvertScaleDispatcher != null &&
								InvertScaleDispatcher.Status == DispatcherOperationStatus.Pending)
							{
								// A view inversion was queued by the monitor but has not run yet.
								// It is cancelled and applied here instead, so the range change
								// and the inversion are written in one transaction. Toggling
								// matches the queued value: it was queued only when that value
								// differed from the model's bool.
								InvertScaleDispatcher.Abort();
								InvertScaleDispatcher = null;
								AxisModel.IsInverted = !AxisModel.IsInverted;
							}
							transaction.Commit();
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets the label font on the view. This method should be overridden
		/// to perform additional font adjustments.
		/// </summary>
		public override void SetLabelFontToView()
		{
			UpdateScaleLabelTemplate();
		}

		/// <summary>
		/// This method can be overridden to customize how the brushes are applied to the scale.
		/// Default implementation is to set the Foreground and TickBrush properties of the scale.
		/// </summary>
		/// <param name="scaleBrush">The new brush to apply</param>
		protected override void ApplyScaleColorChangeToView(SolidColorBrush scaleBrush)
		{
			base.ApplyScaleColorChangeToView(scaleBrush);
			// The template is rebuilt after the base brush change, so labels use the current
			// ScaleColor as well as the label font.
			UpdateScaleLabelTemplate();
		}

		private void UpdateScaleLabelTemplate()
		{
			var brushConverter = new SMColorToSMBrushConverter();
		    var axisModel = AxisModel;
            // The model's color is converted to a source-model brush because the label template is
            // built from font, brush and template string.
            ScaleElement.LabelTemplate = GetLabelTemplateForView(
		        axisModel.LabelFont,
		        (SMSolidColorBrush) brushConverter.Convert(axisModel.ScaleColor, null, null, null),
                CartesianScaleLabelEditorHelper.LabelDataTemplateString);
            
		}

        /// <summary>
        /// The label presenter of the major divisions must be a ValueFormatter, or the cast throws.
        /// </summary>
        private ValueFormatter ValuePresenterWithFont => (ValueFormatter)(RangeScaleElement.MajorDivisions).LabelPresenter;

        /// <summary>
        /// Content font is the font for major tick labels.
        /// </summary>
	    public override void SetContentFontToView()
	    {
	        UIComponentViewModel.SetFontToValueFormatter(ValuePresenterWithFont, AxisModel.ContentFont);
	    }

		#region Command Host Implementation
		/// <summary>
		/// When enabled, this creates the content on the graph <see cref="IPropertyCommandDescriptor"/> for the
		/// <see cref="IConfigurationPane">configuration pane</see>.
		/// </summary>
		/// <param name="context">The property command host the enabled model element can use to add commands.</param>
		public override void CreateCommandContent(ICommandPresentationContext context)
		{
			base.CreateCommandContent(context);
			
			using (context.AddConfigurationPaneContent())
			{
				using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
				{
					context.Add(GraphScaleCommands.SetAxisLabelVisibilityCommand, CheckBoxFactory.ForConfigurationPane);
					context.Add(GraphScaleCommands.SetGridVisibilityCommand, CheckBoxFactory.ForConfigurationPane);
					using (context.AddGroup(GraphCommands.LabelFontSubgroupCommand))
					{
						FontEditorHelpers.AddFontEditor(context,
							ContentFontSettingCommand.UIComponentModelLabelFontFamilyCommand,
							ContentFontSettingCommand.UIComponentModelLabelFontSizeCommand,
							ContentFontSettingCommand.UIComponentModelLabelFontStyleCommand);
					}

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
					// Only the location command that matches the current orientation is offered.
					if (AxisModel.Orientation == SMOrientation.Horizontal)
					{
						context.Add(GraphScaleCommands.HorizontalAxisLocationCommand);
					}
					else
					{
						context.Add(GraphScaleCommands.VerticalAxisLocationCommand);
					}
				}

				AddFormatGroupCommand(context);

				using (context.AddGroup(ConfigurationPaneCommands.ScaleGroupCommand))
				{
					context.Add(GraphScaleCommands.InvertScaleCommand, CheckBoxFactory.ForConfigurationPane);
					context.Add(GraphScaleCommands.ScaleLabelsCommandInstance, ChoiceRadioGroupFactory.ForConfigurationPane);
					context.Add(GraphScaleCommands.ScaleTickMarksCommandInstance, ChoiceRadioGroupFactory.ForConfigurationPane);
					context.Add(GraphScaleCommands.SetAxisAutoScaleCommand, ChoiceComboBoxFactory.ForConfigurationPane);
					context.Add(GraphScaleCommands.SetAxisMappingCommandInstance, ChoiceRadioGroupFactory.ForConfigurationPane);
					// The min and max editors follow the label formatter, but only when the
					// feature toggle is on. Absolute time gets timestamp boxes, relative time gets
					// span boxes, and everything else gets double numeric boxes.
					if (GraphScaleCommands.IsAbsoluteTimeFormatter(AxisModel.MajorDivisions.LabelPresenter) && ControlsDesignFeatureToggles.IsTimeStampTextBoxForAxisMinMaxValueEnabled)
					{
						context.Add(GraphScaleCommands.CartesianAxisRangeMinimumCommand, new TimeStampTextBoxFactory());
						context.Add(GraphScaleCommands.CartesianAxisRangeMaximumCommand, new TimeStampTextBoxFactory());
					}
					else if (GraphScaleCommands.IsRelativeTimeFormatter(AxisModel.MajorDivisions.LabelPresenter) && ControlsDesignFeatureToggles.IsTimeStampTextBoxForAxisMinMaxValueEnabled)
					{
						// The minimum is set to PrecisionTimeSpan.MinValue so negative spans can
						// be entered.
						context.Add(GraphScaleCommands.CartesianAxisRangeMinimumCommand, new TimeStampTimeSpanTextBoxFactory() {Minimum = PrecisionTimeSpan.MinValue });
						context.Add(GraphScaleCommands.CartesianAxisRangeMaximumCommand, new TimeStampTimeSpanTextBoxFactory() {Minimum = PrecisionTimeSpan.MinValue });
					}
					else
					{
						context.Add(GraphScaleCommands.CartesianAxisRangeMinimumCommand, new NumericTextBoxFactory(NITypes.Double));
						context.Add(GraphScaleCommands.CartesianAxisRangeMaximumCommand, new NumericTextBoxFactory(NITypes.Double));
					}
					context.Add(GraphScaleCommands.DisableMappingChangesCommand, CheckBoxFactory.ForConfigurationPane);
				}

			    // Limit options appear only for a CartesianGraphModel owner, not for other owners
			    // such as charts.
			    if ((AxisModel.Owner as CartesianGraphModel) != null)
			    {
			        GraphScaleCommands.AddAxisLimitsOptionsContent(context);
			    }
			}
		}

		/// <summary>
		/// Adds commands from the context menu to edit the axis format.
		/// </summary>
		/// <param name="context">The property command host.</param>
		protected virtual void AddFormatGroupCommand(ICommandPresentationContext context)
		{
			using (context.AddGroup(ConfigurationPaneCommands.FormatGroupCommand))
			{
				GraphScaleCommands.AddAxisDisplayTypeContent(context);

				GraphScaleCommands.AddAxisDigitsContent(context);

				TimeValueFormatterEditorHelpers.AddTimeValueFormatEditor(context, GraphScaleCommands.EditTimeValueFormatCommand);
			}
		}
		#endregion

		#region Private Inner Classes
		// RangeScale "view monitor" - monitors changes to the scale view.
		// Handles model->view property mapping.
		private sealed class CartesianAxisViewMonitor<TAxisType, TModelType> : ScaleViewMonitor<TAxisType, TModelType>
			where TAxisType : RangeScale
            where TModelType : CartesianAxisModel
		{
			#region Constructor
			/// <summary>
			/// These three properties are always monitored in addition to any the caller passes.
			/// </summary>
			public CartesianAxisViewMonitor(ScaleBaseViewModel owner,
                TAxisType scale, params DependencyProperty[] properties)
				: base(owner, scale, AddBaseProperties(properties,
                new DependencyProperty[]
                {
                    ScaleKindProperty, IsInvertedProperty, LocationProperty
                }))
			{                
                // Watches the attached ActualAdjuster on the scale, so adjuster changes made on
                // the view are copied back to the model.
                _actualAdjusterListener = new DependencyPropertyListener(scale, ScaleLegendCommandHost.ActualAdjusterProperty);
                _actualAdjusterListener.Changed += ActualAdjusterListenerOnChanged;
			}
            #endregion

            #region Instance DependencyProperty Change Handlers

            private readonly DependencyPropertyListener _actualAdjusterListener;    

            private void ActualAdjusterListenerOnChanged(object sender, DependencyPropertyListenerChangedEventArgs e)
            {
                var cartesianAxisModel = Owner.Model as CartesianAxisModel;
                // Same guard as OnRangeChanged: the listener can fire after the model or its
                // transaction manager is gone.
                if (cartesianAxisModel == null || cartesianAxisModel.TransactionManager == null)
                {
                    return;
                }
                var adjuster = (RangeAdjuster) e.NewValue;
                // Writes only when the view's adjuster differs from the model, so model-driven
                // changes echoed back by the listener start no transaction.
                if (!adjuster.Equals(cartesianAxisModel.Adjuster))
                {
                    bool isToplevelTransaction = cartesianAxisModel.TransactionManager.ShouldBeginTransaction() ==
                                                 BeginTransactionState.BeginsNewTransaction;
                    bool isInteractiveTransaction = cartesianAxisModel.TransactionManager.InteractiveTransactionOwner != null;

                    // The top-level path is taken unless a transaction is already open and it is
                    // interactive. Only that nested interactive case uses BeginTransaction below.
                    var shouldPerformTransactTopLevel = isToplevelTransaction || !isInteractiveTransaction;
                    // LowLevelInput when either flag is set, so the top-level path is Standard
                    // only when it nests in a non-interactive transaction.
                    var txnPurpose = isToplevelTransaction | isInteractiveTransaction
                        ? TransactionPurpose.LowLevelInput
                        : TransactionPurpose.Standard;
                    if (shouldPerformTransactTopLevel)
                    {
                        cartesianAxisModel.TransactionManager.TransactTopLevel(
                            "editing axis adjuster", txnPurpose, () =>
                            {
                                cartesianAxisModel.Adjuster = adjuster;
                            });
                    }
                    else
                    {
                        using (var transaction = cartesianAxisModel.TransactionManager
                                .BeginTransaction("editing axis adjuster", txnPurpose))
                        {
                            cartesianAxisModel.Adjuster = adjuster;
                            transaction.Commit();
                        }
                    }
                }
            }
            #endregion

            protected override void SetModelProperty(TModelType model, string propertyName, object value)
			{
				if (propertyName == "IsInverted")
				{
                    var owner = (CartesianAxisViewModel) Owner;
					if (!model.IsInverted.Equals((bool) value))
					{
                        // An IsInverted change from the view is deferred through the dispatcher
                        // instead of written at once. The handle is kept so OnRangeChanged can
                        // cancel it and fold the flip into its own range transaction. The early
                        // return skips the immediate write below.
                        owner.InvertScaleDispatcher = Dispatcher.BeginInvoke(new Action(
                            () =>
                            {
                                // Checked when the queued action runs, not when it was queued, so
                                // a model that can no longer take updates is left alone.
                                if (ShouldUpdateModelProperty(model))
                                {
                                    base.SetModelProperty(model, propertyName, value);
                                }
                    }));
                        return;
                    }
				}
                base.SetModelProperty(model, propertyName, value);
			}

			/// <summary>
			/// This will be called on the UI thread at some time after 
			/// ViewMonitor.ScheduleSetPropertyValue has been called on the CDP update thread.
            /// 
            /// Note that this handler knows specifically about the model for a given view (the model)
			/// and the property being changed (propertyName)
			/// </summary>
			/// <param name="model">The bound model</param>
			/// <param name="propertyName">The property name</param>
			/// <param name="value">The new property value</param>
			protected override void SetProperty(TModelType model, string propertyName, object value)
			{
				switch (propertyName)
				{
					case "ScaleKind":
						// Monitored values arrive as object and are cast to the model's property
						// types here.
						model.ScaleKind = (RangeScaleKind)value;
						break;
					case "IsInverted":
						model.IsInverted = (Boolean)value;
						break;
					case "Location":
						model.Location = (RelativeLocation)value;
						break;
					default:
						base.SetProperty(model, propertyName, value);
						break;
				}
			}

			// -- static dependency property definitions

			public static readonly DependencyProperty ScaleKindProperty =
				DependencyProperty.Register("ScaleKind", typeof(object), typeof(CartesianAxisViewMonitor<TAxisType, TModelType>),
											new PropertyMetadata(OnPropertyChanged));

			public static readonly DependencyProperty IsInvertedProperty =
				DependencyProperty.Register("IsInverted", typeof(bool), typeof(CartesianAxisViewMonitor<TAxisType, TModelType>),
											new PropertyMetadata(OnPropertyChanged));

			public static readonly DependencyProperty LocationProperty =
				DependencyProperty.Register("Location", typeof(RelativeLocation), typeof(CartesianAxisViewMonitor<TAxisType, TModelType>),
											new PropertyMetadata(OnPropertyChanged));
		}
		#endregion
	} // End CartesianAxisViewModel
}
