using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using NationalInstruments.Restricted;
using NationalInstruments.ExecutionFramework;
using NationalInstruments.SourceModel.Persistence;
using PropertySymbol = NationalInstruments.DynamicProperties.PropertySymbol;
using NationalInstruments.DataTypes;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.Converters;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel.XamlGenerationExtensions;
using System.Linq.Expressions;
using NationalInstruments.DataInfrastructure.Descriptors;
using System.Reflection;
namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Design-time model shared by numeric pointer controls. Each setting is stored as an immediate
    /// value under a PropertySymbol. Custom divisions are child components. The nested helpers turn
    /// the model into XAML and into HTML/JSON attributes.
    /// </summary>
    public abstract class NumericPointerModel : NumericControlModel, INumericPointerModel, INumericModel, IControlModel, IDirectionalControl, INumericCustomDivisionsModel
    {
        #region Constants

        /// <summary>
        /// All interaction modes combined.
        /// </summary>
        public const NumericPointerInteractionModes AllInteractionModes = NumericPointerInteractionModes.Thumb | NumericPointerInteractionModes.DiscreteSlider | NumericPointerInteractionModes.Scale | NumericPointerInteractionModes.Tooltip | NumericPointerInteractionModes.TextInput;

        public const string InteractionModeName = "InteractionMode";
        public const string CoercionModeName = "CoercionMode";
        public const string MechanicalActionName = "MechanicalAction";
        public const string PointerBrushName = "PointerBrush";
        public const string ShowThumbTooltipName = "ShowThumbTooltip";
        public const string ScaleVisibilityName = "ScaleVisibility";
        public const string ScaleLabelName = "ScaleLabel";
        public const string ScaleLabelVisibilityName = "ScaleLabelVisibility";
        public const string ScaleLabelOrientationName = "ScaleLabelOrientation";
        public const string BaselineStrokeThicknessName = "BaselineStrokeThickness";
        public const string BaselineStrokeName = "BaselineStroke";
        public const string ScaleKindName = "ScaleKind";
        public const string DefaultValueFormatter = "LV:G6";
        public const string MinorTickSizeName = "MinorTickSize";
        public const string MajorTickSizeName = "MajorTickSize";
        public const string MinorTickMarkName = "MinorTickMark";
        public const string MajorTickMarkName = "MajorTickMark";
        public const string MinorTickVisibilityName = "MinorTickVisibility";
        public const string MajorTickVisibilityName = "MajorTickVisibility";
        public const string MinorRangeDivisionsModeName = "MinorRangeDivisionsMode";
        public const string MajorRangeDivisionsModeName = "MajorRangeDivisionsMode";
        public const string RangeLabelsOrientationName = "RangeLabelsOrientation";
        public const string RangeLabelsVisibilityName = "RangeLabelsVisibility";
        public const string TickBrushName = "TickBrush";
        public const string LabelBrushName = "LabelBrush";
        public const string LabelPresenterName = "LabelPresenter";
        public const string EnableTextLabelsName = "EnableTextLabels";
        public const string ShowEndPointsOnCustomDivisionsName = "ShowEndPointsOnCustomDivisions";

        #endregion

        #region Static Members

        /// <summary>
        /// Identifies the InteractionMode symbol.
        /// </summary>
        public static readonly PropertySymbol InteractionModeSymbol = UIModel.ExposePropertySymbol<NumericPointerModel>(InteractionModeName, AllInteractionModes);

        /// <summary>
        /// Identifies the CoercionMode symbol.
        /// </summary>
        public static readonly PropertySymbol CoercionSymbol = UIModel.ExposePropertySymbol<NumericPointerModel>(
                    CoercionModeName,
                    NumericPointerCoercionMode.None,
                    EnumObjectPropertySerializer.StaticInstance);

        /// <summary>
        /// Identifies the Mechanical Action symbol.
        /// </summary>
        public static readonly PropertySymbol MechanicalActionSymbol = UIModel.ExposePropertySymbol<NumericPointerModel>(
                    MechanicalActionName,
                    default(MechanicalAction));

        /// <summary>
        /// Identifies the Pointer Brush symbol.
        /// </summary>
        public static readonly PropertySymbol PointerBrushSymbol = UIModel.ExposePropertySymbol<NumericPointerModel>(PointerBrushName, null, SMBrushPropertyExpressionSerializer.StaticInstance);

        /// <summary>
        /// Identifies the ScaleVisibility symbol
        /// </summary>
        public static readonly PropertySymbol ScaleVisibilitySymbol = UIModel.ExposePropertySymbol<NumericPointerModel>(
            ScaleVisibilityName,
            SMVisibility.Visible);

        /// <summary>
        /// Identifies the ShowThumbTooltip symbol
        /// </summary>
        public static readonly PropertySymbol ShowThumbTooltipSymbol = UIModel.ExposePropertySymbol<NumericPointerModel>(
            ShowThumbTooltipName,
            true).WithOverridableMetadata();

        /// <summary>
        /// Identifies the ScaleLabel symbol. 
        /// </summary>
        public static readonly PropertySymbol ScaleLabelSymbol = UIModel.ExposePropertySymbol<NumericPointerModel>(ScaleLabelName, string.Empty);

        /// <summary>
        /// Identifies the ScaleLabelVisibility symbol. 
        /// </summary>
        public static readonly PropertySymbol ScaleLabelVisibilitySymbol = UIModel.ExposePropertySymbol<NumericPointerModel>(ScaleLabelVisibilityName, SMVisibility.Visible);

        /// <summary>
        /// Identifies the Label Orientation symbol.
        /// </summary>
        public static readonly PropertySymbol ScaleLabelOrientationSymbol = UIModel.ExposePropertySymbol<NumericPointerModel>(
                    ScaleLabelOrientationName,
                    RelativeOrientation.None,
                    EnumObjectPropertySerializer.StaticInstance);

        /// <summary>
        /// Identifies the BaselineStrokeThickness symbol
        /// </summary>
        public static readonly PropertySymbol BaselineStrokeThicknessSymbol = UIModel.ExposePropertySymbol<NumericPointerModel>(
            BaselineStrokeThicknessName,
            1.0);

        /// <summary>
        /// Identifies the BaselineStroke symbol
        /// </summary>
        public static readonly PropertySymbol BaselineStrokeSymbol = UIModel.ExposePropertySymbol<NumericPointerModel>(BaselineStrokeName, null, SMBrushPropertyExpressionSerializer.StaticInstance);

        /// <summary>
        /// Identifies the ScaleType symbol.
        /// </summary>
        public static readonly PropertySymbol ScaleKindSymbol = UIModel.ExposePropertySymbol<NumericPointerModel>(
                    ScaleKindName,
                    RangeScaleKind.Linear,
                    EnumObjectPropertySerializer.StaticInstance);

        /// <summary>
        /// Identifies the MinorTickSize symbol. 
        /// </summary>
        public static readonly PropertySymbol MinorTickSizeSymbol = UIModel.ExposePropertySymbol<NumericPointerModel>(MinorTickSizeName, Size.Empty);

        /// <summary>
        /// Identifies the MajorTickSize symbol. 
        /// </summary>
        public static readonly PropertySymbol MajorTickSizeSymbol = UIModel.ExposePropertySymbol<NumericPointerModel>(MajorTickSizeName, Size.Empty);

        /// <summary>
        /// Identifies the MinorTickMark symbol.
        /// </summary>
        public static readonly PropertySymbol MinorTickMarkSymbol = UIModel.ExposePropertySymbol<NumericPointerModel>(
                    MinorTickMarkName,
                    null,
                    EnumObjectPropertySerializer.StaticInstance);

        /// <summary>
        /// Identifies the MajorTickMark symbol.
        /// </summary>
        public static readonly PropertySymbol MajorTickMarkSymbol = UIModel.ExposePropertySymbol<NumericPointerModel>(
                    MajorTickMarkName,
                    null,
                    EnumObjectPropertySerializer.StaticInstance);

        /// <summary>
        /// Identifies the MinorTickVisibility symbol
        /// </summary>
        public static readonly PropertySymbol MinorTickVisibilitySymbol = UIModel.ExposePropertySymbol<NumericPointerModel>(MinorTickVisibilityName, SMVisibility.Visible);

        /// <summary>
        /// Identifies the MajorTickVisibility symbol
        /// </summary>
        public static readonly PropertySymbol MajorTickVisibilitySymbol = UIModel.ExposePropertySymbol<NumericPointerModel>(MajorTickVisibilityName, SMVisibility.Visible);

        /// <summary>
        /// Identifies the MinorRangeDivisionsMode symbol.
        /// </summary>
        public static readonly PropertySymbol MinorRangeDivisionsModeSymbol = UIModel.ExposePropertySymbol<NumericPointerModel>(
                    MinorRangeDivisionsModeName,
                    RangeDivisionsMode.Auto,
                    EnumObjectPropertySerializer.StaticInstance);

        /// <summary>
        /// Identifies the MajorRangeDivisionsMode symbol.
        /// </summary>
        public static readonly PropertySymbol MajorRangeDivisionsModeSymbol = UIModel.ExposePropertySymbol<NumericPointerModel>(
                    MajorRangeDivisionsModeName,
                    RangeDivisionsMode.Auto,
                    EnumObjectPropertySerializer.StaticInstance);

        /// <summary>
        /// Identifies the Label Orientation symbol.
        /// </summary>
        public static readonly PropertySymbol RangeLabelsOrientationSymbol = UIModel.ExposePropertySymbol<NumericPointerModel>(
                    RangeLabelsOrientationName,
                    RelativeOrientation.None,
                    EnumObjectPropertySerializer.StaticInstance);

        /// <summary>
        /// Identifies the RangeLabelsVisibility symbol. 
        /// </summary>
        public static readonly PropertySymbol RangeLabelsVisibilitySymbol = UIModel.ExposePropertySymbol<NumericPointerModel>(RangeLabelsVisibilityName, SMVisibility.Visible);

        /// <summary>
        /// Identifies the Tick Brush symbol.
        /// </summary>
        public static readonly PropertySymbol TickBrushSymbol = UIModel.ExposePropertySymbol<NumericPointerModel>(TickBrushName, null, SMBrushPropertyExpressionSerializer.StaticInstance);

        /// <summary>
        /// Identifies the Label Brush symbol.
        /// </summary>
        public static readonly PropertySymbol LabelBrushSymbol = UIModel.ExposePropertySymbol<NumericPointerModel>(LabelBrushName, null, SMBrushPropertyExpressionSerializer.StaticInstance);

        /// <summary>
        /// Identifies the LabelPresenter symbol. 
        /// </summary>
        public static readonly PropertySymbol LabelPresenterSymbol = UIModel.ExposePropertySymbol<NumericPointerModel>(LabelPresenterName, string.Empty);

        /// <summary>
        /// Identifies the EnableTextLabels symbol.
        /// </summary>
        public static readonly PropertySymbol EnableTextLabelsSymbol = UIModel.ExposePropertySymbol<NumericPointerModel>(EnableTextLabelsName, false);

        /// <summary>
        /// Identifies the ShowEndPointsOnCustomDivisions symbol.
        /// </summary>
        public static readonly PropertySymbol ShowEndPointsOnCustomDivisionsSymbol = UIModel.ExposePropertySymbol<NumericPointerModel>(
                    ShowEndPointsOnCustomDivisionsName,
                    false);

        /// <summary>
        /// The lambda only identifies the generic ConvertValue method. Make supplies the real type
        /// arguments at run time: the new value type first, then a division value's current type.
        /// </summary>
        private static readonly IGenericMaker<Func<object, object>> _convertMaker =
               GenericMemberUtility.CreateMethodMaker<object, object>(() => ConvertValue<object, object>(null));

        /// <summary>
        /// Same pattern as _convertMaker, closed over the runtime type of the new NIType so that
        /// Compare&lt;TValue&gt; works on boxed values.
        /// </summary>
        private static readonly IGenericMaker<Func<object, object, int?>> _compareMaker =
            GenericMemberUtility.CreateMethodMaker<object, object, int?>(() => Compare<object>(null, null));
        #endregion

        #region Public Properties

        #region Interaction Modes

        /// <summary>
        /// Gets or sets the directionality of the XValue control.
        /// </summary>
        public virtual Directionality Directionality
        {
            get
            {
                // Only the exact value TextInput counts as input-only. Any combination that also
                // contains another mode reports InputAndOutput.
                return InteractionMode == NumericPointerInteractionModes.TextInput
                    ? Directionality.InputOnly : Directionality.InputAndOutput;
            }
            set
            {
                switch (value)
                {
                    case Directionality.InputAndOutput:
                        // Switching to InputAndOutput restores every mode and discards any custom
                        // subset that was set before. Values other than the two handled here
                        // throw.
                        InteractionMode = AllInteractionModes;
                        break;
                    case Directionality.InputOnly:
                        InteractionMode = NumericPointerInteractionModes.TextInput;
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Gets or Sets the interaction mode of the UIModel.
        /// </summary>
        public NumericPointerInteractionModes InteractionMode
        {
            get { return this.ImmediateValueOrDefault<NumericPointerInteractionModes>(InteractionModeSymbol); }
            set
            {
                // Directionality is derived from InteractionMode, so it has to be read before the
                // new value is stored. A property-changed notification for Directionality is
                // enlisted only when the derived value actually flips.
                Directionality previousDirectionality = this.Directionality;

                this.SetOrReplaceImmediateValue(InteractionModeSymbol, value);

                if (previousDirectionality != Directionality)
                {
                    TransactionRecruiter.EnlistPropertyChanged(this, nameof(Directionality));
                }
            }
        }

        /// <inheritdoc />
        public override object Interval
        {
            get
            {
                // With coercion off the interval is reported as null. The setter still stores the
                // value, so it comes back when coercion is turned on again.
                if (ImmediateValueOrDefault<NumericCoercionMode>(CoercionSymbol) == NumericCoercionMode.None)
                {
                    return null;
                }

                return ImmediateValueOrDefault<object>(IntervalSymbol);
            }

            set
            {
                SetOrReplaceImmediateValue(IntervalSymbol, value);
            }
        }

        /// <summary>
        /// Gets or Sets whether values will be coerced. 
        /// </summary>
        public NumericPointerCoercionMode CoercionMode
        {
            get { return this.ImmediateValueOrDefault<NumericPointerCoercionMode>(CoercionSymbol); }
            set { this.SetOrReplaceImmediateValue(CoercionSymbol, value); }
        }

        /// <summary>
        /// Gets or Sets the mechanical action of the UIModel.
        /// </summary>
        public MechanicalAction MechanicalAction
        {
            get { return this.ImmediateValueOrDefault<MechanicalAction>(MechanicalActionSymbol); }
            set { this.SetOrReplaceImmediateValue(MechanicalActionSymbol, value); }
        }

        /// <summary>
        /// Gets or Sets the Pointer Brush of the PointerModel
        /// </summary>
        public SMBrush PointerBrush
        {
            get { return this.ImmediateValueOrDefault<SMBrush>(PointerBrushSymbol); }
            set
            {
                this.SetOrReplaceImmediateValue(PointerBrushSymbol, value);
            }
        }
        /// <summary>
        /// Gets or sets ScaleVisibility
        /// </summary>
        public SMVisibility ScaleVisibility
        {
            get { return this.ImmediateValueOrDefault<SMVisibility>(ScaleVisibilitySymbol); }
            set { this.SetOrReplaceImmediateValue(ScaleVisibilitySymbol, value); }
        }

        /// <summary>
        /// Gets or Sets whether the thumb tooltip should be shown or not
        /// </summary>
        public bool ShowThumbTooltip
        {
            get => ImmediateValueOrDefault<bool>(ShowThumbTooltipSymbol);
            set => this.SetOrReplaceImmediateValue(ShowThumbTooltipSymbol, value);
        }

        #endregion
        #region Main Scale Properties

        /// <summary>
        /// Gets or sets the string to display as the main scale label.
        /// </summary>
        public string ScaleLabel
        {
            get { return this.ImmediateValueOrDefault<string>(ScaleLabelSymbol); }
            set { this.SetOrReplaceImmediateValue(ScaleLabelSymbol, value); }
        }

        /// <summary>
        /// Gets or sets ScaleLabelVisibility
        /// </summary>
        public SMVisibility ScaleLabelVisibility
        {
            get { return this.ImmediateValueOrDefault<SMVisibility>(ScaleLabelVisibilitySymbol); }
            set { this.SetOrReplaceImmediateValue(ScaleLabelVisibilitySymbol, value); }
        }

        /// <summary>
        /// Gets or Sets the Label Orientation of the Control It is relative to the natural orientation
        /// of the control.
        /// </summary>
        /// <remarks>
        /// For instance, if the control is facing left, then the labels relative left would be visually up.
        /// </remarks>
        public RelativeOrientation ScaleLabelOrientation
        {
            get { return this.ImmediateValueOrDefault<RelativeOrientation>(ScaleLabelOrientationSymbol); }
            set { this.SetOrReplaceImmediateValue(ScaleLabelOrientationSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the thickness of the NumericScale baseline.
        /// </summary>
        public double BaselineStrokeThickness
        {
            get { return this.ImmediateValueOrDefault<double>(BaselineStrokeThicknessSymbol); }
            set { this.SetOrReplaceImmediateValue(BaselineStrokeThicknessSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the brush used to paint the NumericScale baseline.
        /// </summary>
        public SMBrush BaselineStroke
        {
            get { return this.ImmediateValueOrDefault<SMBrush>(BaselineStrokeSymbol); }
            set { this.SetOrReplaceImmediateValue(BaselineStrokeSymbol, value); }
        }

        /// <summary>
        /// Gets or sets whether the ScaleKind is Linear or Logarithmic.
        /// </summary>
        public RangeScaleKind ScaleKind
        {
            get { return ImmediateValueOrDefault<RangeScaleKind>(ScaleKindSymbol); }
            set { SetOrReplaceImmediateValue(ScaleKindSymbol, value); }
        }
        #endregion

        #region Minor/Major Ranges
        /// <summary>
        /// Gets or Sets the MinorTickSize of the PointerModel.
        /// </summary>
        public Size MinorTickSize
        {
            get { return this.ImmediateValueOrDefault<Size>(MinorTickSizeSymbol); }
            set { this.SetOrReplaceImmediateValue(MinorTickSizeSymbol, value); }
        }

        /// <summary>
        /// Gets or Sets the MajorTickSize of the PointerModel.
        /// </summary>
        public Size MajorTickSize
        {
            get { return this.ImmediateValueOrDefault<Size>(MajorTickSizeSymbol); }
            set { this.SetOrReplaceImmediateValue(MajorTickSizeSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the shape to draw minor ticks in
        /// </summary>
        public TickShape MinorTickMark
        {
            get { return this.ImmediateValueOrDefault<TickShape>(MinorTickMarkSymbol); }
            set { this.SetOrReplaceImmediateValue(MinorTickMarkSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the shape to draw major ticks in
        /// </summary>
        public TickShape MajorTickMark
        {
            get { return this.ImmediateValueOrDefault<TickShape>(MajorTickMarkSymbol); }
            set { this.SetOrReplaceImmediateValue(MajorTickMarkSymbol, value); }
        }

        /// <summary>
        /// Gets or sets MinorTickVisibility
        /// </summary>
        public SMVisibility MinorTickVisibility
        {
            get { return this.ImmediateValueOrDefault<SMVisibility>(MinorTickVisibilitySymbol); }
            set { this.SetOrReplaceImmediateValue(MinorTickVisibilitySymbol, value); }
        }

        /// <summary>
        /// Gets or sets MajorTickVisibility
        /// </summary>
        public SMVisibility MajorTickVisibility
        {
            get { return this.ImmediateValueOrDefault<SMVisibility>(MajorTickVisibilitySymbol); }
            set { this.SetOrReplaceImmediateValue(MajorTickVisibilitySymbol, value); }
        }

        /// <summary>
        /// Gets or Sets the MinorRangeDivisionsMode of the numeric scale
        /// </summary>
        public RangeDivisionsMode MinorRangeDivisionsMode
        {
            get { return ImmediateValueOrDefault<RangeDivisionsMode>(MinorRangeDivisionsModeSymbol); }
            set { SetOrReplaceImmediateValue(MinorRangeDivisionsModeSymbol, value); }
        }

        /// <summary>
        /// Gets or Sets the MajorRangeDivisionsMode of the numeric scale
        /// </summary>
        public RangeDivisionsMode MajorRangeDivisionsMode
        {
            get { return ImmediateValueOrDefault<RangeDivisionsMode>(MajorRangeDivisionsModeSymbol); }
            set { SetOrReplaceImmediateValue(MajorRangeDivisionsModeSymbol, value); }
        }

        /// <summary>
        /// Gets or Sets the Range Labels Orientation of the Control It is relative to the natural orientation
        /// of the control.
        /// </summary>
        public RelativeOrientation RangeLabelsOrientation
        {
            get { return this.ImmediateValueOrDefault<RelativeOrientation>(RangeLabelsOrientationSymbol); }
            set { this.SetOrReplaceImmediateValue(RangeLabelsOrientationSymbol, value); }
        }
        /// <summary>
        /// Gets or sets RangeLabelsVisibility
        /// </summary>
        public SMVisibility RangeLabelsVisibility
        {
            get { return this.ImmediateValueOrDefault<SMVisibility>(RangeLabelsVisibilitySymbol); }
            set { this.SetOrReplaceImmediateValue(RangeLabelsVisibilitySymbol, value); }
        }

        /// <summary>
        /// Gets or sets the brush used to paint numeric scale ticks.
        /// </summary>
        public SMBrush TickBrush
        {
            get { return this.ImmediateValueOrDefault<SMBrush>(TickBrushSymbol); }
            set { this.SetOrReplaceImmediateValue(TickBrushSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the brush used to paint numeric scale labels.
        /// </summary>
        public SMBrush LabelBrush
        {
            get { return this.ImmediateValueOrDefault<SMBrush>(LabelBrushSymbol); }
            set { this.SetOrReplaceImmediateValue(LabelBrushSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the label presenter for the range labels.
        /// </summary>
        public string LabelPresenter
        {
            get { return ImmediateValueOrDefault<string>(LabelPresenterSymbol); }
            set { SetOrReplaceImmediateValue(LabelPresenterSymbol, value); }
        }
        
        /// <summary>
        /// Gets or Sets whether to display values or just datasource names.
        /// </summary>
        public bool EnableTextLabels
        {
            get { return ImmediateValueOrDefault<bool>(EnableTextLabelsSymbol); }
            set { SetOrReplaceImmediateValue(EnableTextLabelsSymbol, value); }
        }

        /// <summary>
        /// Whether or not end divisions are shown when custom divisions exist.
        /// </summary>
        public bool ShowEndPointsOnCustomDivisions
        {
            get { return ImmediateValueOrDefault<bool>(ShowEndPointsOnCustomDivisionsSymbol); }
            set { SetOrReplaceImmediateValue(ShowEndPointsOnCustomDivisionsSymbol, value); }
        }
        #endregion

        #endregion


        #region Numeric PointerModel Overrides

        #region Value Type Mechanics

        /// <inheritdoc/>
        public override void SetValueType(NIType value)
        {
            // Here, changing the value type only reconciles the existing custom divisions with the
            // new type.
            UpdateCustomDivisions(value);
        }
        /// <summary>
        /// Gets the default label format.
        /// </summary>
        protected virtual string DefaultFormat => ValueFormatterConverter.LVFormatterPrefix + ValueFormatterConverter.DefaultLVFormatterSuffix;
        /// <inheritdoc/>
        public override object DefaultValue(PropertySymbol identifier)
        {
            // Defaults are keyed by symbol name, so the Name constants must stay in step with the
            // registered symbols. Names not listed here, ShowThumbTooltip among them, fall back to
            // the base model.
            switch (identifier.Name)
            {
                case InteractionModeName:
                    return AllInteractionModes;
                case CoercionModeName:
                    return NumericPointerCoercionMode.None;
                case MechanicalActionName:
                    return default(MechanicalAction);
                case ScaleVisibilityName:
                case ScaleLabelVisibilityName:
                case RangeLabelsVisibilityName:
                case MinorTickVisibilityName:
                case MajorTickVisibilityName:
                    return SMVisibility.Visible;
                case ScaleLabelName:
                    return null;
                case ScaleLabelOrientationName:
                    return RelativeOrientation.Natural;
                case RangeLabelsOrientationName:
                    return RelativeOrientation.None;
                case BaselineStrokeThicknessName:
                    return 1.0;
                case ScaleKindName:
                    return RangeScaleKind.Linear;
                case MinorTickSizeName:
                case MajorTickSizeName:
                    return new Size(1, 5);
                case MinorTickMarkName:
                case MajorTickMarkName:
                    return TickShape.Rectangle;
                case MinorRangeDivisionsModeName:
                case MajorRangeDivisionsModeName:
                    return RangeDivisionsMode.Auto;
                case BaselineStrokeName:
                case TickBrushName:
                case LabelBrushName:
                case PointerBrushName:
                    return null;
                case LabelPresenterName:
                    // The same prefix-plus-suffix string that DefaultFormat builds.
                    return ValueFormatterConverter.LVFormatterPrefix + ValueFormatterConverter.DefaultLVFormatterSuffix;
                case EnableTextLabelsName:
                case ShowEndPointsOnCustomDivisionsName:
                    return false;
                default:
                    return base.DefaultValue(identifier);
            }
        }

        /// <inheritdoc />
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            switch (identifier.Name)
            {
                case InteractionModeName:
                    return typeof(NumericPointerInteractionModes);
                case CoercionModeName:
                    return typeof(NumericPointerCoercionMode);
                case MechanicalActionName:
                    return typeof(MechanicalAction);
                case ScaleVisibilityName:
                case ScaleLabelVisibilityName:
                case RangeLabelsVisibilityName:
                case MinorTickVisibilityName:
                case MajorTickVisibilityName:
                    return typeof(SMVisibility);
                case ScaleLabelName:
                    return typeof(object);
                case ScaleLabelOrientationName:
                case RangeLabelsOrientationName:
                    return typeof(RelativeOrientation);
                case BaselineStrokeThicknessName:
                    return typeof(double);
                case ScaleKindName:
                    return typeof(RangeScaleKind);
                case MinorTickSizeName:
                case MajorTickSizeName:
                    return typeof(Size);
                case MinorTickMarkName:
                case MajorTickMarkName:
                    return typeof(TickShape);
                case MinorRangeDivisionsModeName:
                case MajorRangeDivisionsModeName:
                    return typeof(RangeDivisionsMode);
                case PointerBrushName:
                case BaselineStrokeName:
                case TickBrushName:
                case LabelBrushName:
                    return typeof(SMBrush);
                case LabelPresenterName:
                    return typeof(string);
                case EnableTextLabelsName:
                case ShowEndPointsOnCustomDivisionsName:
                case ShowThumbTooltipName:
                    return typeof(bool);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        /// <inheritdoc />
        protected override void UpdateEntangledProperties(
            NIType oldNIType,
            NIType newNIType,
            bool updateCurrentValue)
        {
            // The base update runs first. The formatter rule then receives both the old and new
            // types so the stored formatter can follow the numeric type change.
            base.UpdateEntangledProperties(oldNIType, newNIType, updateCurrentValue);
            NumericValueFormatterBatchRule.OnNumericTypeChanged(
                this,
                NumericValueFormatter,
                oldNIType,
                newNIType);
        }

        /// <inheritdoc />
        public NIType ModelType
        {
            get { return ValueType; }
        }

        /// <inheritdoc />
        public SMVisibility RadixVisibility
        {
            get { return SMVisibility.Collapsed; }
            set
            {
                throw new InvalidOperationException("Cannot set radix visibility of the numeric pointer model");
            }
        }

        /// <inheritdoc />
        public override RadixBase Radix
        {
            get
            {
                // Overridden to return a value even if this instance doesn't support showing a radix property
                return CanShowRadix
                    ? base.Radix
                    : INumericModelExtensions.DefaultRadixBase;
            }
            set
            {
                // Setting the radix is rejected unless a subclass enables CanShowRadix.
                if (!CanShowRadix)
                {
                    throw new InvalidOperationException(
                        "Cannot set radix of the numeric pointer model");
                }

                base.Radix = value;
            }
        }

        /// <inheritdoc />
        public string UnitAnnotation
        {
            get { return string.Empty; }
            set
            {
                throw new InvalidOperationException("Cannot set unit annotation of the numeric pointer model");
            }
        }

        /// <inheritdoc />
        public string ValueFormatter
        {
            get { return LabelPresenter; }
            set { LabelPresenter = value; }
        }

        /// <inheritdoc />
        public NumericValueFormatterModel NumericValueFormatter
        {
            get
            {
                // LabelPresenter doubles as the formatter string. If it cannot be parsed, the
                // model's default formatter is used instead.
                if (!NumericValueFormatterParser.TryParse(ValueFormatter, out var formatterModel))
                {
                    formatterModel = this.GetDefaultValueFormatter();
                }

                return formatterModel;
            }
        }

        /// <summary>
        /// Overridable to determine whether a radix control should be shown
        /// </summary>
        public virtual bool CanShowRadix => false;

        /// <summary>
        /// Whether unit annotation controls should be shown
        /// </summary>
        public bool CanShowUnitAnnotation => false;

        #endregion
        #region Divisions

        /// <summary>
        /// Gets the custom divisions in this scale.
        /// </summary>
        public IEnumerable<CustomDivisionModel> CustomDivisions => Components.OfType<CustomDivisionModel>();

        /// <summary>
        /// Clears all custom divisions from this scale.
        /// </summary>
        public void ClearCustomDivisions()
        {
            // Only CustomDivisionModel children are removed; other components stay.
            ComponentsForModify.RemoveFromEndWhere(t => t is CustomDivisionModel);
        }

        /// <summary>
        /// Removes the division from this scale.
        /// </summary>
        /// <param name="division">Division to remove</param>
        public void RemoveCustomDivision(CustomDivisionModel division)
        {
            ComponentsForModify.Remove(division);
        }

        /// <summary>
        /// Adds the division to the scale.
        /// </summary>
        /// <param name="division">Division to add</param>
        public void AddCustomDivision(CustomDivisionModel division)
        {
            ComponentsForModify.Add(division);
        }

        /// <summary>
        /// Creates a new instance of a division model.
        /// </summary>
        /// <returns>CustomDivisionModel</returns>
        public CustomDivisionModel CreateCustomDivision()
        {
            return CustomDivisionModel.Create(ElementCreateInfo.ForNew);
        }

        /// <summary>
        /// Updates CustomDivisions when value type changes
        /// </summary>
        /// <param name="newType">The type we're changing to</param>
        private void UpdateCustomDivisions(NIType newType)
        {
            RemoveExtraCustomDivisions(newType);

            Func<object, object> convert = null;
            // The comparer is closed over the new type, so it compares values only after they have
            // been converted.
            var compare = _compareMaker.Make(newType.NITypeToRuntimeType());

            var isIncreasing = true;
            object previousValue = null;

            foreach (var division in CustomDivisions)
            {
                if (convert == null)
                {
                    // The converter is built once, from the first division's stored runtime type,
                    // and reused for every later division. All divisions are therefore expected to
                    // hold values of that same runtime type.
                    convert = _convertMaker.Make(newType.NITypeToRuntimeType(), division.Value.GetType());
                }

                division.Value = convert(division.Value);

                // previousValue holds the preceding division. Every later division is compared
                // against its neighbour.
                if (previousValue == null)
                {
                    previousValue = division.Value;
                    continue;
                }

                // Compare returns null when the left value is not defined for its type. A null
                // diff is not "< 0", so an undefined value clears isIncreasing.
                var diff = compare(previousValue, division.Value);
                if (!(diff < 0))
                {
                    isIncreasing = false;
                }

                previousValue = division.Value;
            }

            // With no divisions there is no value to compare, and previousValue is still null, so
            // the bounds are left alone.
            if (!CustomDivisions.Any() || !isIncreasing)
            {
                return;
            }

            // The range is widened, never narrowed. For example, a single division at 12 with
            // Minimum 0 and Maximum 10 raises Maximum to 12. A null result from Compare makes both
            // "> 0" and "< 0" false, so an undefined value leaves the bounds unchanged.
            if (compare(previousValue, Maximum) > 0)
            {
                Maximum = previousValue;
            }

            var firstValue = CustomDivisions.First().Value;
            if (compare(firstValue, Minimum) < 0)
            {
                Minimum = firstValue;
            }
        }

        /// <summary>
        /// Remove extra custom divisions if there are more than the divisions
        /// in the integer
        /// </summary>
        /// <param name="newType">The type of the control</param>
        private void RemoveExtraCustomDivisions(NIType newType)
        {
            var maximumAllowedValues = (ulong)CustomDivisions.Count();
            if (newType.IsInteger())
            {
                // For integer types the cap is the width of the type's range, RangeMax minus
                // RangeMin. It is then clamped to the current count.
                maximumAllowedValues = (ulong)(newType.RangeMax() - newType.RangeMin());
                maximumAllowedValues = System.Math.Min(maximumAllowedValues, (ulong) CustomDivisions.Count());
            }

            ulong index = 0;
            // The post-increment means an element at index i is kept while i <= cap, so cap + 1
            // divisions survive. For example, six divisions with a cap of 3 keep indexes 0 to 3
            // and remove 4 and 5. ToList runs the counting predicate exactly once and takes a
            // snapshot before any removal, because CustomDivisions is a live view over Components.
            var extra = CustomDivisions.Where(division => index++ > maximumAllowedValues).ToList();
            // Removal runs from the last surplus division back toward the first.
            extra.Reverse();
            extra.ForEach(division => RemoveComponent(division));
        }

        /// <summary>
        /// Runtime target of _compareMaker. It returns null instead of a comparison result when the
        /// left operand is not a defined value for TValue, and it compares through the type's data
        /// descriptor rather than IComparable.
        /// </summary>
        private static int? Compare<TValue>(TValue left, TValue right)
        {
            var descriptor = (IOpComparison<TValue>)DataTypeDescriptors.GetDescriptorInstance<TValue>();
            return descriptor.IsDefined(left) ? descriptor.Compare(left, right) : (int?)null;
        }

        #endregion

        #endregion
        #region ControlProxyKind
        /// <inheritdoc />
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.NumericScale";
        #endregion
        /// <summary>
        /// Required constructor for deserialization and reflection services.  Do not remove.
        /// </summary>
        protected NumericPointerModel()
        {
        }

        /// <summary>
        /// A xaml helper class for XValueControl
        /// </summary>
        protected abstract class NumericPointerXamlHelper : NumericControlXamlHelper
        {
            /// <summary>
            /// The actual property name for range labels
            /// </summary>
            protected const string RangeLabeledDivisionsName = "RangeLabeledDivisions";

            private const string MinorDivisionsName = "NumericScale.MinorDivisions";
            private const string MajorDivisionsName = "NumericScale.MajorDivisions";

            private const string NumericScaleName = "NumericScale";
            private const string RangeDivisionsName = "RangeDivisions";
            /// <inheritdoc />
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                // Minor and Major variants share one attribute name because they are written on
                // different child elements (MinorDivisions and MajorDivisions). Only the element
                // they land on tells them apart.
                switch (propertyName.Name)
                {
                    case ScaleVisibilityName:
                        return new NameWithNamespace("Visibility", string.Empty);
                    case ScaleLabelName:
                        return new NameWithNamespace("Label", string.Empty);
                    case ScaleLabelVisibilityName:
                    case RangeLabelsVisibilityName:
                        return new NameWithNamespace("LabelVisibility", string.Empty);
                    case ScaleLabelOrientationName:
                    case RangeLabelsOrientationName:
                        return new NameWithNamespace("LabelOrientation", string.Empty);
                    case MinorRangeDivisionsModeName:
                    case MajorRangeDivisionsModeName:
                        return new NameWithNamespace("Mode", string.Empty);
                    case MinorTickSizeName:
                    case MajorTickSizeName:
                        return new NameWithNamespace("TickSize", string.Empty);
                    case MinorTickMarkName:
                    case MajorTickMarkName:
                        return new NameWithNamespace("TickMark", string.Empty);
                    case MinorTickVisibilityName:
                    case MajorTickVisibilityName:
                        return new NameWithNamespace("TickVisibility", string.Empty);
                    case InteractionModeName:
                    case CoercionModeName:
                    case MechanicalActionName:
                    case BaselineStrokeThicknessName:
                    case ScaleKindName:
                    case BaselineStrokeName:
                    case TickBrushName:
                    case LabelBrushName:
                    case PointerBrushName:
                        return DefaultAttributeName(propertyName);
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }

            /// <inheritdoc />
            public override void VisitComponent(UIModel model, UIModel component, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // Each custom division becomes its own XAML element. It inherits the parent
                // model's label and tick colours, so divisions are drawn in the same colours as
                // the regular scale.
                if (component is CustomDivisionModel)
                {
                    var xamlDivisionModel = XamlGenerationHelper.GenerateXamlForModel(component, context);
                    GenerateXamlForColorPropertyInDivision(xamlDivisionModel, AttributeName(model, LabelBrushSymbol), ((NumericPointerModel)model).LabelBrush);
                    GenerateXamlForColorPropertyInDivision(xamlDivisionModel, AttributeName(model, TickBrushSymbol), ((NumericPointerModel)model).TickBrush);
                    // The same collection instance is attached to the Scale element only once,
                    // when its first division is visited. Divisions visited later still appear in
                    // the output because they are added to that same instance.
                    _customDivisions.Add(xamlDivisionModel);

                    var scaleName = uiElement.ParsedType.Name + ".Scale";
                    TypelessXamlElement scaleElement;
                    // Divisions are attached only if the "<Type>.Scale" element already exists on
                    // this element. Otherwise the division stays in the collection and is not
                    // linked here.
                    if (uiElement.TryGetNamedElementValue(scaleName, out scaleElement))
                    {
                        NameWithNamespace customDivisionsName = new NameWithNamespace("CustomDivisions", uiElement.ParsedType.Namespace);
                        if (!scaleElement.ElementPropertyValues.ContainsKey(customDivisionsName))
                        {
                            scaleElement.ElementPropertyValues.Add(customDivisionsName, _customDivisions);
                        }
                    }
                }
            }

            /// <inheritdoc />
            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue,
                TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                NameWithNamespace propertyName = AttributeName(model, propertySymbol);
                string defaultNamespace = ReflectionHelpers.GetXmlnsFromType(typeof(RangeDivisions));

                if (propertyName != null)
                {
                    string scaleNamespace = ReflectionHelpers.GetXmlnsFromType(typeof(NumericScale));
                    string actualPropertyName = propertyName.Name;
                    var scaleElementName = uiElement.ParsedType.Name + ".Scale";

                    switch (propertySymbol.Name)
                    {
                        case ScaleVisibilityName:
                        case ScaleLabelName:
                        case ScaleLabelVisibilityName:
                        case ScaleLabelOrientationName:
                        case BaselineStrokeThicknessName:
                        case ScaleKindName:
                        {
                            // Main-scale settings live on the NumericScale element, stored as the
                            // "<Type>.Scale" element property. It is created on first use and
                            // shared by all later properties.
                            var element = GetOrCreateElementProperty(uiElement, NumericScaleName, scaleElementName, scaleNamespace);
                            CreateOrSetAttributeProperty(element, propertySymbol, propertyValue, propertyName, actualPropertyName);
                        }

                        return;

                        case MajorTickSizeName:
                        case MajorTickMarkName:
                        case MajorTickVisibilityName:
                        case MajorRangeDivisionsModeName:
                        case RangeLabelsOrientationName:
                        case RangeLabelsVisibilityName:
                        {
                            var element = GetOrCreateElementProperty(uiElement, NumericScaleName, scaleElementName, scaleNamespace);
                            // Major settings go on a RangeLabeledDivisions element under
                            // NumericScale.MajorDivisions, and minor settings go on a
                            // RangeDivisions element under NumericScale.MinorDivisions. That split
                            // is why AttributeName can give each Minor/Major pair the same
                            // attribute name without the two colliding.
                            var divisionsElement = GetOrCreateElementProperty(element, RangeLabeledDivisionsName, MajorDivisionsName, defaultNamespace);
                            CreateOrSetAttributeProperty(divisionsElement, propertySymbol, propertyValue, propertyName, actualPropertyName);
                        }

                        return;

                        case MinorTickSizeName:
                        case MinorTickMarkName:
                        case MinorTickVisibilityName:
                        case MinorRangeDivisionsModeName:
                        {
                            var element = GetOrCreateElementProperty(uiElement, NumericScaleName, scaleElementName, scaleNamespace);
                            var divisionsElement = GetOrCreateElementProperty(element, RangeDivisionsName, MinorDivisionsName, defaultNamespace);
                            CreateOrSetAttributeProperty(divisionsElement, propertySymbol, propertyValue, propertyName, actualPropertyName);
                        }

                        return;

                        case MechanicalActionName:
                            // This is an exact match on Modify | Template, not a flag test. Any
                            // other hint combination emits no MechanicalAction attribute, and base
                            // is skipped because of the return.
                            if (context.Hints == (XamlGeneratingHints.Modify | XamlGeneratingHints.Template))
                            {
                                uiElement.AttributePropertyValues.Add(propertyName, propertyValue.CurrentValue);
                            }

                            return;

                        case InteractionModeName:
                            // In a modify-template pass, a text-input-only control is written out
                            // with all interaction modes. Every other value falls through to the
                            // base handling via break.
                            if (context.Hints == (XamlGeneratingHints.Modify | XamlGeneratingHints.Template)
                                && (NumericPointerInteractionModes)propertyValue.CurrentValue == NumericPointerInteractionModes.TextInput)
                            {
                                uiElement.AttributePropertyValues.Add(propertyName, NumericPointerModel.AllInteractionModes);
                                return;
                            }

                            break;

                        case TickBrushName:
                        case LabelBrushName:
                            // Brushes are not written on the control itself; they are pushed down
                            // into the division elements.
                            CreateOrSetScaleBrush(model, uiElement, propertyName, (SMBrush)propertyValue.CurrentValue);

                            return;
                    }
                }

                // Reached when there is no attribute name, and for InteractionMode values that are
                // not rewritten above.
                base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
            }

            /// <summary>
            /// A convenience method that works on "tooltip" model
            /// </summary>
            /// <param name="model">The model</param>
            /// <param name="xaml">The XAML</param>
            /// <param name="context">The XAML Generation context</param>
            public override void OnAddingToDataTemplate(UIModel model, TypelessXamlElement xaml, XamlGenerationContext context)
            {
                // When generating XAML for the tooltip, we need to disable the edit part
                // of the control.
                DisableEditRange(model, xaml);
            }

            /// <inheritdoc />
            /// <summary>
            /// Generates the label presenter and, for partial generation, removes the TextInput interaction mode
            /// </summary>
            /// <param name="model">The model</param>
            /// <param name="uiElement">Element being generated</param>
            /// <param name="context">Generation context</param>
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement,
                XamlGenerationContext context)
            {
                base.GenerateAdditionalData(model, uiElement, context);

                var genericXamlModel = (NumericPointerModel) model;
                // The presenter written here comes from the model's view formatter (see
                // CreateOrSetLabelPresenter), not straight from the LabelPresenter string.
                CreateOrSetLabelPresenter(model, uiElement, genericXamlModel.LabelPresenter);

                // Partial generation strips TextInput, so the generated control cannot be edited
                // as text.
                if (XamlGeneratingHintsHelpers.OptionFromHints(context.Hints) ==
                    XamlGeneratorOption.PartialGeneration)
                {
                    // this method assumes that we only call GenerateAdditionalData when generating
                    // the tooltip, so this is a safe assumption.
                    DisableEditRange(model, uiElement);
                }

                // The tooltip attribute is written only when the feature toggle is on and the
                // control is not input-only with the tooltip enabled.
                if (Restricted.FeatureToggles.ControlsDesignFeatureToggles.IsNumericPointerTooltipEnabled &&
                    ShouldShowTooltip((NumericPointerModel) model))
                {
                    // Any change to this has to be made to the converter for NumericPointerValueTooltip (NumericPointerTooltipControl.cs).
                    var dictKey = new NameWithNamespace("NumericPointerValueTooltip.EnableTooltip",
                        "http://schemas.vendor.example/controls/2009/xaml/presentation/primitives");
                    uiElement.AttributePropertyValues.Add(dictKey, true);
                }
            }

            /// <summary>
            /// Helper method to create or set the label presenter.
            /// </summary>
            /// <param name="model">The numeric pointer model.</param>
            /// <param name="xaml">The xaml element tree.</param>
            /// <param name="presenter">The label presenter.</param>
            protected void CreateOrSetLabelPresenter(UIModel model, TypelessXamlElement xaml, string presenter)
            {
                // The model is used only through INumericModel, to obtain its view formatter.
                var numericPointerModel = (INumericModel) model;

                var scaleName = xaml.ParsedType.Name + ".Scale";
                var scaleNamespace = ReflectionHelpers.GetXmlnsFromType(typeof(NumericScale));
                var scaleElement = GetOrCreateElementProperty(xaml, NumericScaleName, scaleName, scaleNamespace);

                var divisionNamespace = ReflectionHelpers.GetXmlnsFromType(typeof(RangeLabeledDivisions));
                var divisionsElement = GetOrCreateElementProperty(scaleElement, RangeLabeledDivisionsName, MajorDivisionsName, divisionNamespace);

                var viewFormatter = numericPointerModel.GetViewNumericValueFormatter();
                // The labels presenter is always written on the major (labeled) divisions element,
                // which is created if it is missing.
                SetLabelPresenterProperty(model, divisionsElement, viewFormatter);
            }

            protected virtual void SetLabelPresenterProperty(UIModel model, TypelessXamlElement element, string presenter)
            {
                // Assignment through the indexer replaces any earlier value instead of adding a
                // duplicate key.
                element.AttributePropertyValues[(NameWithNamespace)LabelPresenterName] = presenter;
            }

            /// <summary>
            /// Gets or creates an element property.
            /// </summary>
            /// <param name="parentElement">Parent element that needs a child element property</param>
            /// <param name="newElementName">Name of the element being created, if needed</param>
            /// <param name="propertyName">Name of the element property</param>
            /// <param name="elementNamespace">Namespace of the element property</param>
            /// <returns>TypelessXamlElement element</returns>
            private TypelessXamlElement GetOrCreateElementProperty(TypelessXamlElement parentElement, string newElementName, string propertyName, string elementNamespace)
            {
                TypelessXamlElement childElement;
                // The lookup uses the qualified property name, such as
                // "NumericScale.MajorDivisions". A new entry is keyed in the parent's namespace,
                // while the child element's own type name uses elementNamespace.
                if (!parentElement.TryGetNamedElementValue(propertyName, out childElement))
                {
                    // create a new element; we don't have the value already
                    childElement = new TypelessXamlElement(new NameWithNamespace(newElementName, elementNamespace));
                    NameWithNamespace childName = new NameWithNamespace(propertyName, parentElement.ParsedType.Namespace);
                    parentElement.ElementPropertyValues.Add(childName, childElement);
                }

                return childElement;
            }

            /// <summary>
            /// Creates or sets an attribute on a property.
            /// </summary>
            /// <param name="element">Element to create or set the attribute on</param>
            /// <param name="propertyName">Symbol of the property</param>
            /// <param name="propertyValue">Current property value</param>
            /// <param name="attributeName">Name of the attribute (with possible namespace)</param>
            /// <param name="actualPropertyName">The actual name of the attribute</param>
            private void CreateOrSetAttributeProperty(TypelessXamlElement element, PropertySymbol propertyName, PropertyExpression propertyValue, NameWithNamespace attributeName, string actualPropertyName)
            {
                // The presence check is by bare attribute name. A first write adds the namespaced
                // attribute, and a repeat write updates the existing value through the symbol.
                if (!element.HasNamedAttribute(actualPropertyName))
                {
                    element.AttributePropertyValues.Add(attributeName, propertyValue.CurrentValue);
                }
                else
                {
                    element.SetPropertyValue(propertyName, propertyValue.CurrentValue);
                }
            }

            /// <summary>
            /// Modifies the XAML to disable the IValueEdit feature; does nothing if not editable.
            /// </summary>
            /// <param name="model">The model being generated</param>
            /// <param name="xaml">The xaml being generated</param>
            private void DisableEditRange(UIModel model, TypelessXamlElement xaml)
            {
                // Models that are not NumericPointerModel are left untouched.
                NumericPointerModel numericPointerModel = model as NumericPointerModel;
                if (numericPointerModel != null)
                {
                    NumericPointerInteractionModes existingMechanicalAction;
                    var attrName = AttributeName(numericPointerModel, InteractionModeSymbol);
                    object tempObj;
                    // The attribute may already have been written by VisitProperty, either as an
                    // enum value or as text. Going through ToString and Enum.Parse handles both
                    // forms. The old entry is removed so that the Add below does not add the key a
                    // second time.
                    if (xaml.AttributePropertyValues.TryGetValue(attrName, out tempObj))
                    {
                        existingMechanicalAction = (NumericPointerInteractionModes)Enum.Parse(typeof(NumericPointerInteractionModes), tempObj.ToString());
                        xaml.AttributePropertyValues.Remove(attrName);
                    }
                    else
                    {
                        existingMechanicalAction = numericPointerModel.InteractionMode;
                    }

                    // Only the TextInput flag is cleared and the other modes are kept. For
                    // example, Thumb | TextInput becomes Thumb, and TextInput alone becomes no
                    // modes at all.
                    xaml.AttributePropertyValues.Add(attrName, existingMechanicalAction & ~NumericPointerInteractionModes.TextInput);
                }
            }

            /// <summary>
            /// Creates the scale brush on the element.
            /// </summary>
            /// <param name="model">UIModel to create the brush for</param>
            /// <param name="xaml">Element to create the brush on</param>
            /// <param name="brushAttributeName">Name of the attribute (Ex: LabelBrush)</param>
            /// <param name="brush">Current value of the brush</param>
            private void CreateOrSetScaleBrush(UIModel model, TypelessXamlElement xaml, NameWithNamespace brushAttributeName, SMBrush brush)
            {
                // For TickBrush and LabelBrush, we need to set them both in NumericScale.MajorDivisions and RangeDivisions
                // This is so that the color matches between the control and datatemplate tooltip.
                var scaleName = xaml.ParsedType.Name + ".Scale";
                var scaleElement = GetOrCreateElementProperty(xaml, NumericScaleName, scaleName, ReflectionHelpers.GetXmlnsFromType(typeof(NumericScale)));

                var majorDivisionsElement = GetOrCreateElementProperty(scaleElement, RangeLabeledDivisionsName, MajorDivisionsName, ReflectionHelpers.GetXmlnsFromType(typeof(RangeLabeledDivisions)));
                GenerateXamlForColorPropertyInDivision(majorDivisionsElement, brushAttributeName, brush);

                // Label brushes apply only to the labeled major divisions. Tick brushes are also
                // copied to the minor divisions so that all ticks match.
                if (brushAttributeName == AttributeName(model, TickBrushSymbol))
                {
                    var minorDivisionsElement = GetOrCreateElementProperty(scaleElement, RangeDivisionsName, MinorDivisionsName, ReflectionHelpers.GetXmlnsFromType(typeof(RangeDivisions)));
                    GenerateXamlForColorPropertyInDivision(minorDivisionsElement, brushAttributeName, brush);
                }
            }

            /// <summary>
            /// Generates xaml for color property in a division.
            /// </summary>
            /// <param name="division">Division to generate xaml for</param>
            /// <param name="colorAttributeName">Name of the color attribute (LabelBrush or TickBrush)</param>
            /// <param name="brush">Brush to serialize</param>
            private void GenerateXamlForColorPropertyInDivision(TypelessXamlElement division, NameWithNamespace colorAttributeName, SMBrush brush)
            {
                // A null brush writes nothing, so the division keeps whatever colour it already
                // has. A non-null brush is cast to SMSolidColorBrush, so any other brush kind
                // throws InvalidCastException here.
                if (brush != null)
                {
                    division.AttributePropertyValues[colorAttributeName] = ((SMSolidColorBrush)brush).Color;
                }
            }

            private static bool ShouldShowTooltip(NumericPointerModel model)
            {
                // An input-only control never gets the value tooltip, whatever ShowThumbTooltip
                // says.
                return model.Directionality != Directionality.InputOnly && model.ShowThumbTooltip;
            }

            private readonly ICollection<TypelessXamlElement> _customDivisions = new System.Collections.ObjectModel.Collection<TypelessXamlElement>();
        }

        /// <summary>
        /// HtmlGenerator for the NumericPointer
        /// </summary>
        protected abstract class NumericPointerHtmlGenerator : NumericControlHtmlGenerator
        {
            /// <inheritdoc/>
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                // These names are emitted by this generator itself, in TryGenerateHtmlProperty and
                // GenerateAdditionalData. Reserving them keeps other attributes from taking the
                // same names.
                IEnumerable<string> _reservedHtmlAttributeNames = new[] { "coerce", "labels-visibility", "scale-type", "scale-visible", "ticks-visibility" };

                return base.GetReservedHtmlAttributeNames(model)
                    .Concat(FormatterHtmlGenerationExtensions.ReservedHtmlAttributeNames)
                    .Concat(_reservedHtmlAttributeNames);
            }

            /// <inheritdoc/>
            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
            {
                var numericPointerModel = (NumericPointerModel)context.ControlModel;

                switch (propertyName)
                {
                    case CoercionModeName:
                        // Only ToIntervalFromMinimum produces a "coerce" attribute. Returning true
                        // in every case marks the property as handled, so the base generator never
                        // emits it for other modes.
                        if (numericPointerModel.CoercionMode == NumericPointerCoercionMode.ToIntervalFromMinimum)
                        {
                            context.AttributeName = "coerce";
                            context.AttributeValue = numericPointerModel.CoercionMode.SerializeCoercionMode();
                        }
                        return true;
                    case LabelPresenterName:
                        return context.GenerateLabelFormatter(numericPointerModel.NumericValueFormatter, numericPointerModel.ValueType);
                    case ScaleVisibilityName:
                        context.AttributeName = "scale-visible";
                        context.AttributeValue = numericPointerModel.ScaleVisibility.SerializeSMVisibility();
                        return true;
                    case ShowThumbTooltipName:
                        // Returning false without calling base leaves this property out of the
                        // HTML.
                        return false;//This property is not supported in html
                    default:
                        return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
                }
            }

            /// <inheritdoc />
            protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
            {
                var numericPointerModel = (NumericPointerModel)context.ControlModel;

                switch (propertyName)
                {
                    case CoercionModeName:
                        context.AttributeName = "coercionMode";
                        context.AttributeValue = numericPointerModel.CoercionMode.SerializeCoercionMode();
                        return true;
                    case LabelPresenterName:
                        return context.GenerateLabelFormatter(numericPointerModel.NumericValueFormatter, numericPointerModel.ValueType);
                    case ScaleVisibilityName:
                        context.AttributeName = "scaleVisible";
                        context.AttributeValue = numericPointerModel.ScaleVisibility.SerializeSMVisibility();
                        return true;
                    case MajorTickVisibilityName:
                        context.AttributeName = "majorTicksVisible";
                        context.AttributeValue = numericPointerModel.MajorTickVisibility.SerializeSMVisibility();
                        return true;
                    case MinorTickVisibilityName:
                        context.AttributeName = "minorTicksVisible";
                        context.AttributeValue = numericPointerModel.MinorTickVisibility.SerializeSMVisibility();
                        return true;
                    case RangeLabelsVisibilityName:
                        context.AttributeName = "labelsVisible";
                        context.AttributeValue = numericPointerModel.RangeLabelsVisibility.SerializeSMVisibility();
                        return true;
                    case MajorRangeDivisionsModeName:
                        context.AttributeName = "rangeDivisionsMode";
                        // Auto maps to "auto" and every other mode maps to the fixed string
                        // "count(2)".
                        context.AttributeValue = numericPointerModel.MajorRangeDivisionsMode == RangeDivisionsMode.Auto ?
                                                    "auto" : "count(2)";
                        return true;
                    case ShowThumbTooltipName:
                        return false;// This property is not supported in html
                    default:
                        return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
                }
            }

            /// <inheritdoc />
            /// <summary>
            /// Additional data that we generate is Ticks and Labels Visibility. The renderer JS needs
            /// a unified property for how individual ticks or labels can be shown.
            /// </summary>
            /// <param name="model">The model</param>
            /// <param name="uiElement">The property value</param>
            /// <param name="context">The html generation context</param>
            public override void GenerateAdditionalData(UIModel model, TypelessHtmlElement uiElement, IHtmlGenerationContext context)
            {
                base.GenerateAdditionalData(model, uiElement, context);

                var genericNumericPointerModel = (NumericPointerModel)model;
                // Both combined attributes are written only when the Modify hint is set.
                if (context.Hints.AreFlagsSet(HtmlGenerationHints.Modify))
                {
                    SerializeTicksVisibility(genericNumericPointerModel, uiElement, context);
                    SerializeLabelsVisibility(genericNumericPointerModel, uiElement, context);
                }
            }

            /// <summary>
            /// Serializing TicksVisibility by combining HideMajorTicks and HideMinorTicks
            /// </summary>
            /// <param name="model">The control model that has HideMajorTicks and HideMinorTicks</param>
            /// <param name="uiElement">The ui element that we are serializing into html</param>
            /// <param name="context">The HtmlGenerationContext</param>
            private void SerializeTicksVisibility(NumericPointerModel model, TypelessHtmlElement uiElement, IHtmlGenerationContext context)
            {
                // Two visibilities are folded into one value. Visible/Visible gives "minor",
                // Visible major with Collapsed minor gives "major", and Collapsed/Collapsed gives
                // "none". Any other pairing, such as Collapsed major with Visible minor or any
                // Hidden value, leaves the string empty.
                string ticksVisibility = string.Empty;
                if (model.MajorTickVisibility == SMVisibility.Visible && model.MinorTickVisibility == SMVisibility.Visible) { ticksVisibility = "minor".SerializeString(); }
                if (model.MajorTickVisibility == SMVisibility.Visible && model.MinorTickVisibility == SMVisibility.Collapsed) { ticksVisibility = "major".SerializeString(); }
                if (model.MajorTickVisibility == SMVisibility.Collapsed && model.MinorTickVisibility == SMVisibility.Collapsed) { ticksVisibility = "none".SerializeString(); }
                // The string is passed to AddHtmlAttribute as a System.Json JsonValue.
                uiElement.AddHtmlAttribute("ticks-visibility", (System.Json.JsonValue)ticksVisibility);
            }

            /// <summary>
            /// Serializing LabelsVisibility by combining HideRangeLabels and RangeDivisionsMode
            /// </summary>
            /// <param name="model">The control model that has HideRangeLabels and RangeDivisionsMode</param>
            /// <param name="uiElement">The ui element that we are serializing into html</param>
            /// <param name="context">The HtmlGenerationContext</param>
            private void SerializeLabelsVisibility(NumericPointerModel model, TypelessHtmlElement uiElement, IHtmlGenerationContext context)
            {
                string labelsVisibility = string.Empty;
                // Collapsed labels give "none". Visible labels with Auto major divisions give
                // "all". Everything else, including Hidden labels or a non-Auto mode, gives
                // "endPoints".
                if (model.RangeLabelsVisibility == SMVisibility.Collapsed) { labelsVisibility = "none".SerializeString(); }
                else if (model.RangeLabelsVisibility == SMVisibility.Visible && model.MajorRangeDivisionsMode == RangeDivisionsMode.Auto) { labelsVisibility = "all".SerializeString(); }
                else { labelsVisibility = "endPoints".SerializeString(); }
                uiElement.AddHtmlAttribute("labels-visibility", (System.Json.JsonValue)labelsVisibility);
            }
        }
    }
}
