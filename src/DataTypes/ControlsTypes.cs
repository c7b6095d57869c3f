using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using System;

namespace NationalInstruments.Controls.DataTypes
{
    /// <summary>
    /// This is a public API.
    /// </summary>
    public static class ControlsTypes
    {
        /// <summary>
        /// The LabVIEW typedef file name which represents <see cref="StatusIndicatorTypedef"/>.
        /// </summary>
        private const string StatusIndicatorTypedefName = "Status Indicator.gtype";

        /// <summary>
        /// An enum type representing the state displayed by the status indicator. The <see cref="StatusIndicatorTypedef"/> 
        /// wraps this in a Typedef.
        /// </summary>
        static readonly private NIType StatusIndicatorType = NITypes.UInt32.MakeEnumeration(
            "<Blank>",
            "Pass",
            "Fail",
            "Processing",
            "Warning",
            "Connected",
            "Disconnected");

        /// <summary>
        /// This is a public API.
        /// A typedef content type which wraps a <see cref="StatusIndicatorType"/>.
        /// </summary>
        static readonly public NIType StatusIndicatorTypedef =
            StatusIndicatorType.MakeTypedef(StatusIndicatorTypedefName, false).AddNamespaceName(new QualifiedName("NI", "G Core", "User Interface"));

        /// <summary>
        /// Item names of the ScrollBarVisibility enumeration, used when building its typedef.
        /// </summary>
        private static class ScrollBarVisibilityValues
        {
            public static readonly string None = "None";
            public static readonly string Automatic = "Automatic";
        }

        /// <summary>
        /// Creates typedef corresponds to ScrollBarVisibility enum
        /// </summary>
        /// <remarks>Enum values are stored in this commonly used Uint16 type.</remarks>
        private static NIType CreateScrollBarVisibilityTypedef()
        {
            // Per the remarks, this uses UInt16 storage, with items listed None then Automatic. It
            // sits in the same namespace as the status indicator typedef.
            return NITypes.UInt16.MakeEnumeration(ScrollBarVisibilityValues.None, ScrollBarVisibilityValues.Automatic)
                .MakeTypedef("ScrollBarVisibility.gtype")
                .AddNamespaceName(new QualifiedName("NI", "G Core", "User Interface"));
        }

        /// <summary>
        /// Built once when the type initializes. The nested value class initializes on its own
        /// first use, so field order does not affect it. StringControlPropertyTypeResolver hands
        /// out this same instance.
        /// </summary>
        public static readonly NIType ScrollBarVisibility = CreateScrollBarVisibilityTypedef();
    }
}
