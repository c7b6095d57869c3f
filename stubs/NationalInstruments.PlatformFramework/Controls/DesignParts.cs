// Stand-in for the host: the parts of a control's design (the images and regions a skin can
// replace) and how each part behaves.
using System;

namespace NationalInstruments.Controls
{
    /// <summary>How a design part behaves; flags.</summary>
    [Flags]
    public enum PartBehaviors : long
    {
        None = 0,
        AllowOperationsWhenUnassigned = 1L << 0,
        AllowResizeOrStretchForCrossedPlaceholder = 1L << 1,
        AllowResizeOrStretchForUncrossedPlaceholder = 1L << 2,
        AllowTilingForCrossedPlaceholder = 1L << 3,
        AllowTilingForUncrossedPlaceholder = 1L << 4,
        AllowedWhenDataBound = 1L << 5,
        ArtOnly = 1L << 6,
        BaseImage = 1L << 7,
        BinaryRasterMaskSelector = 1L << 8,
        CanRemove = 1L << 9,
        ClearedWhenComponentIsDeleted = 1L << 10,
        ContentDependent = 1L << 11,
        ContentOverlay = 1L << 12,
        ContentPlaceholder = 1L << 13,
        Cosmetic = 1L << 14,
        DefinesMargin = 1L << 15,
        DisplayDataBound = 1L << 16,
        DisplayMutable = 1L << 17,
        DisplayRecommended = 1L << 18,
        Embedded = 1L << 19,
        HasNullableBrush = 1L << 20,
        Hitable = 1L << 21,
        HoverAnimation = 1L << 22,
        Interactive = 1L << 23,
        IsGeometry = 1L << 24,
        KeyboardFocusBorder = 1L << 25,
        LineProfileSelector = 1L << 26,
        OmitFromDesignSkins = 1L << 27,
        OmitFromProperties = 1L << 28,
        Optional = 1L << 29,
        RenderChildProperties = 1L << 30,
        RequiredForDesigner = 1L << 31,
        ResizeContent = 1L << 32,
        RoundnessAffectsImageOnly = 1L << 33,
        SelectionEnabled = 1L << 34,
        ShowOnlyLocalValue = 1L << 35,
        StateBit = 1L << 36,
        SupportsCustomImageFill = 1L << 37,
        SupportsStrokeTransparency = 1L << 38,
        TargetsApplication = 1L << 39,
        TargetsWork = 1L << 40,
        UseBackgroundImageOnError = 1L << 41,
        UseContentPlaceholder = 1L << 42,
        UseSkinImageIfBehaviorNotChanged = 1L << 43,
        UserImportable = 1L << 44,
        Visible = 1L << 45,
        VisibleBit = 1L << 46
    }

    /// <summary>A named render property of a control (one replaceable part).</summary>
    public sealed class RenderProperty
    {
        public RenderProperty(string name, Type ownerType)
        {
            Name = name;
            OwnerType = ownerType;
        }

        public string Name { get; }
        public Type OwnerType { get; }

        public override string ToString() => OwnerType.Name + "." + Name;
    }

    /// <summary>One design part of a control: its render property, display name and behaviours.</summary>
    public sealed class PartInformation
    {
        public PartInformation(RenderProperty property)
            : this(property, property?.Name, PartBehaviors.None)
        {
        }

        public PartInformation(RenderProperty property, string name)
            : this(property, name, PartBehaviors.None)
        {
        }

        public PartInformation(RenderProperty property, string name, PartBehaviors behaviors)
        {
            Property = property;
            Name = name;
            Behaviors = behaviors;
        }

        public RenderProperty Property { get; }
        public string Name { get; }
        public PartBehaviors Behaviors { get; }
    }

    /// <summary>The render properties every control has.</summary>
    public static class CommonRenderProperties
    {
        public static readonly RenderProperty BackgroundImageProperty = new RenderProperty("BackgroundImage", typeof(CommonRenderProperties));
        public static readonly RenderProperty ContentPlaceholderImageProperty = new RenderProperty("ContentPlaceholderImage", typeof(CommonRenderProperties));
        public static readonly RenderProperty ControlDesignProperty = new RenderProperty("ControlDesign", typeof(CommonRenderProperties));
        public static readonly RenderProperty HorizontalOrientationContentPlaceholderImageProperty = new RenderProperty("HorizontalOrientationContentPlaceholderImage", typeof(CommonRenderProperties));
        public static readonly RenderProperty VerticalOrientationContentPlaceholderImageProperty = new RenderProperty("VerticalOrientationContentPlaceholderImage", typeof(CommonRenderProperties));

        /// <summary>Sets the design of a visual (kept per visual; the runtime's visuals are not here).</summary>
        public static void SetControlDesign(object visual, ControlDesign design) => RenderPropertyValues.Set(visual, ControlDesignProperty, design);

        public static void SetContentPlaceholderImage(object visual, RenderDataCollection images) => RenderPropertyValues.Set(visual, ContentPlaceholderImageProperty, images);
    }

    /// <summary>The render properties of the numeric controls.</summary>
    public static class NumericRenderProperties
    {
        public static readonly RenderProperty CalendarBackgroundImageProperty = new RenderProperty("CalendarBackgroundImage", typeof(NumericRenderProperties));
        public static readonly RenderProperty DecrementBackgroundImageProperty = new RenderProperty("DecrementBackgroundImage", typeof(NumericRenderProperties));
        public static readonly RenderProperty HorizontalOrientationLinearNumericFillImageProperty = new RenderProperty("HorizontalOrientationLinearNumericFillImage", typeof(NumericRenderProperties));
        public static readonly RenderProperty HorizontalOrientationLinearNumericTrackImageProperty = new RenderProperty("HorizontalOrientationLinearNumericTrackImage", typeof(NumericRenderProperties));
        public static readonly RenderProperty HorizontalOrientationPointerBackgroundImageProperty = new RenderProperty("HorizontalOrientationPointerBackgroundImage", typeof(NumericRenderProperties));
        public static readonly RenderProperty IncrementBackgroundImageProperty = new RenderProperty("IncrementBackgroundImage", typeof(NumericRenderProperties));
        public static readonly RenderProperty LinearNumericFillImageProperty = new RenderProperty("LinearNumericFillImage", typeof(NumericRenderProperties));
        public static readonly RenderProperty PointerBackgroundImageProperty = new RenderProperty("PointerBackgroundImage", typeof(NumericRenderProperties));
        public static readonly RenderProperty ScaleAreaImageProperty = new RenderProperty("ScaleAreaImage", typeof(NumericRenderProperties));
        public static readonly RenderProperty SpindleBackgroundImageProperty = new RenderProperty("SpindleBackgroundImage", typeof(NumericRenderProperties));
        public static readonly RenderProperty TrackImageProperty = new RenderProperty("TrackImage", typeof(NumericRenderProperties));
        public static readonly RenderProperty VerticalOrientationLinearNumericFillImageProperty = new RenderProperty("VerticalOrientationLinearNumericFillImage", typeof(NumericRenderProperties));
        public static readonly RenderProperty VerticalOrientationLinearNumericTrackImageProperty = new RenderProperty("VerticalOrientationLinearNumericTrackImage", typeof(NumericRenderProperties));
        public static readonly RenderProperty VerticalOrientationPointerBackgroundImageProperty = new RenderProperty("VerticalOrientationPointerBackgroundImage", typeof(NumericRenderProperties));
    }
}
