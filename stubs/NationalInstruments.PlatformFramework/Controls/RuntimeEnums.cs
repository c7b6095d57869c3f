// Stand-in for the host: the runtime controls' enumerations that the plug-in's models store.
using System;

namespace NationalInstruments.Controls
{
    /// <summary>Whether a control is written to (control) or only shows a value (indicator); the
    /// values are the ones the plug-in's several control families use.</summary>
    public enum Directionality
    {
        Default,
        Invalid,
        None,
        Control,
        Indicator,
        Input,
        Output,
        InputOnly,
        InputAndOutput,
        In,
        Out,
        InOut,
        ReadOnly,
        ReadOnlyMode,
        ReadWrite,
        Readwrite,
        Write,
        TwoWay,
        BiDirectional,
        Both,
        Value,
        Terminal,
        Interface,
        BindingAllowed,
        Disabled,
        NotDisabled,
        Horizontal,
        RightToLeft,
        ParentToElement
    }

    [Flags]
    public enum CompassInteractionModes
    {
        NoInteraction = 0,
        Slide = 1,
        Absolute = 2,
        Computed = 4,
        OutsideRingWheel = 8
    }

    public enum HorizontalLocation
    {
        Left,
        Right
    }

    public enum LineStyle
    {
        Solid,
        Dot,
        DashDot,
        MediumDash,
        LargeDash
    }

    public enum MechanicalAction
    {
        RestoreValue
    }

    /// <summary>How a numeric formatter shows its value.
    /// One format goes by several names: the web's floating-point notation with digits (Normal)
    /// is also Float, FloatingPoint and FixedPoint; Hexadecimal is Hex and Binary is Bin.</summary>
    public enum NumericDisplayFormat
    {
        Normal,
        Float = Normal,
        FloatingPoint = Normal,
        FixedPoint = Normal,
        Fixed,
        Exponential,
        Engineering,
        Scientific,
        Decimal,
        Hex,
        Hexadecimal = Hex,
        Octal,
        Bin,
        Binary = Bin,
        ComplexCartesian,
        StandardDotNetType
    }

    /// <summary>Whether a formatter's digit count is a precision or a number of significant digits.</summary>
    public enum DigitDisplayType
    {
        ByPrecision,
        BySignificance,

        /// <summary>The precision digit type under the name the graph's axis commands use.</summary>
        Precision = ByPrecision
    }

    public enum NumericPointerCoercionMode
    {
        None,
        ToIntervalFromMinimum
    }

    [Flags]
    public enum NumericPointerInteractionModes
    {
        None = 0,
        Thumb = 1,
        Slide = 2,
        DiscreteSlider = 4,
        Scale = 8,
        TextInput = 16,
        Tooltip = 32,
        VirtualJoystick = 64,
        BidirectionalYAxis = 128,
        All = Thumb | Slide | DiscreteSlider | Scale | TextInput | Tooltip | VirtualJoystick | BidirectionalYAxis
    }

    [Flags]
    public enum NumericTextBoxInteractionModes
    {
        None = 0,
        TextInput = 1,
        UseButtons = 2,
        Edit = 4,
        AllTextBoxModes = TextInput | UseButtons | Edit,
        ViewOnly = 8,
        NotEditableIndicator = 16,
        Unknown = 32
    }

    [Flags]
    public enum OdometerInteractionModes
    {
        None = 0,
        MouseInteractions = 1,
        KeyboardInteractions = 2
    }

    public enum RangeScaleKind
    {
        Linear,
        Logarithmic
    }

    public enum RelativeLocation
    {
        NearSide,
        FarSide,
        Far,
        Left,
        Right,
        Top,
        // The near side: bottom for a horizontal axis, left for a vertical one.
        TopLeft = NearSide
    }

    public enum RelativeOrientation
    {
        None,
        Natural
    }

    public enum SpeedometerScaleType
    {
        Mph
    }

    public enum TickShape
    {
        Rectangle
    }

    [Flags]
    public enum TimeStampTextBoxInteractionModes
    {
        None = 0,
        SelectionText = 1,
        SpinButtons = 2,
        CalendarButton = 4,
        ClipToSection = 8,
        CapabilityToEdit = 16,
        ReadOnly = 32,
        AnySpinButton = SpinButtons | CalendarButton
    }
}
