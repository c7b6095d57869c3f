// Stand-in for the host: how a control property is bound to data, and how well a proposed binding fits.
using NationalInstruments.DataTypes;

namespace NationalInstruments.CommonModel
{
    /// <summary>How a control property is bound to data.</summary>
    public class PropertyBindingBehavior
    {
        /// <param name="dataType">The type of the bound data.</param>
        /// <param name="isTypeAdaptable">Whether the control may take on the type of the data bound to it.</param>
        /// <param name="bufferSize">How many values the binding holds at once.</param>
        /// <param name="supportsLatching">Whether the bound value may latch (buttons).</param>
        public PropertyBindingBehavior(NIType dataType, bool isTypeAdaptable = false, int bufferSize = 1, bool supportsLatching = false)
        {
            DataType = dataType;
            IsTypeAdaptable = isTypeAdaptable;
            BufferSize = bufferSize;
            SupportsLatching = supportsLatching;
        }

        public NIType DataType { get; }

        public bool IsTypeAdaptable { get; }

        public int BufferSize { get; }

        public bool SupportsLatching { get; }

        public override string ToString() => DataType + (BufferSize == 1 ? string.Empty : " x" + BufferSize);
    }

    /// <summary>How well a proposed binding fits a control property.</summary>
    public enum PropertyTypeCompatibility
    {
        Incompatible,
        Compatible,
        CompatibleWithWarning,
        NeedConversion,
        ExplicitConversionRequired,
        Error,
        ExactMatch,
        CoercionNeeded,
        Full,
        EnumRequiresUpdate,
        MustBeCoerced,
        InvalidDefaultProperty,
        WrongWiringValueType,
        PropertyWarningDescription,
        NotASpecializedProperty,
        ContextuallyCompatible,
        Unexpected,
        IncompatibleBehavior,
        FullyCompatible,
        IncompatibleProperty,
        /// <summary>The binding is refused.</summary>
        Denied,
        /// <summary>The type fits as it is.</summary>
        DirectlyCompatible,
        /// <summary>The binding is decided when the document is checked in.</summary>
        RequiredOnCheckIn,
        /// <summary>The rule asked does not decide for this property.</summary>
        NotApplicable,
        /// <summary>The rule asked cannot tell; the decision is left elsewhere.</summary>
        Unknown
    }

    /// <summary>The answer of a type moderator about a proposed binding.</summary>
    public class PropertyTypeCompatibilityResult
    {
        /// <summary>A binding that fits once its value is coerced to <paramref name="coercedType"/>.</summary>
        public PropertyTypeCompatibilityResult(NIType coercedType)
            : this(PropertyTypeCompatibility.MustBeCoerced)
        {
            CoercedType = coercedType;
        }

        /// <summary>The type the bound value is coerced to; null unless it must be.</summary>
        public NIType CoercedType { get; }

        public PropertyTypeCompatibilityResult(PropertyTypeCompatibility compatibility)
        {
            Compatibility = compatibility;
        }

        public PropertyTypeCompatibility Compatibility { get; }

        public override string ToString() => Compatibility.ToString();
    }
}
