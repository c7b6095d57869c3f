// Stand-in for the host: the map between data types and the runtime (.NET) types that hold their values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.DataTypes
{
    public static class PFTypes
    {
        /// <summary>The color type (a 32-bit ARGB value).</summary>
        public static readonly NIType Color = new NIType(NITypeKind.Color);

        /// <summary>The element type of an array type; the type itself for any other.</summary>
        public static NIType GetElementTypeUsingEphemeral(NIType type) => type.IsArray() ? type.GetElementType() : type;

        private static readonly Dictionary<NITypeKind, Type> _runtimeTypes = new Dictionary<NITypeKind, Type>
        {
            { NITypeKind.Boolean, typeof(bool) },
            { NITypeKind.String, typeof(string) },
            { NITypeKind.Int8, typeof(sbyte) },
            { NITypeKind.UInt8, typeof(byte) },
            { NITypeKind.Int16, typeof(short) },
            { NITypeKind.UInt16, typeof(ushort) },
            { NITypeKind.Int32, typeof(int) },
            { NITypeKind.UInt32, typeof(uint) },
            { NITypeKind.Int64, typeof(long) },
            { NITypeKind.UInt64, typeof(ulong) },
            { NITypeKind.Single, typeof(float) },
            { NITypeKind.Double, typeof(double) },
            { NITypeKind.ComplexSingle, typeof(ComplexSingle) },
            { NITypeKind.ComplexDouble, typeof(ComplexDouble) },
            { NITypeKind.FixedPoint, typeof(Number) },
            { NITypeKind.ComplexFixedPoint, typeof(ComplexNumber) },
            { NITypeKind.Timestamp, typeof(PrecisionDateTime) },
            { NITypeKind.Path, typeof(NationalInstruments.DataValues.NIPath) },
        };

        /// <summary>
        /// The runtime type of a value of <paramref name="type"/>.
        /// </summary>
        public static Type NITypeToRuntimeType(NIType type)
        {
            // A control reference holds its control's proxy.
            var proxyType = NationalInstruments.DataTypes.ControlReferenceNITypes.GetProxyType(type);
            if (proxyType != null)
            {
                return proxyType;
            }
            if (_runtimeTypes.TryGetValue(type.GetKind(), out var runtimeType))
            {
                return runtimeType;
            }
            throw new NotSupportedException("No runtime type is known for " + type + ".");
        }

        /// <summary>The data type whose values <paramref name="runtimeType"/> holds; Unset for any other type.</summary>
        public static NIType TypeToNIType(Type runtimeType)
        {
            var kind = _runtimeTypes.Where(pair => pair.Value == runtimeType).Select(pair => (NITypeKind?)pair.Key).FirstOrDefault();
            switch (kind)
            {
                case NITypeKind.Boolean: return NITypes.Boolean;
                case NITypeKind.String: return NITypes.String;
                case NITypeKind.Int8: return NITypes.Int8;
                case NITypeKind.UInt8: return NITypes.UInt8;
                case NITypeKind.Int16: return NITypes.Int16;
                case NITypeKind.UInt16: return NITypes.UInt16;
                case NITypeKind.Int32: return NITypes.Int32;
                case NITypeKind.UInt32: return NITypes.UInt32;
                case NITypeKind.Int64: return NITypes.Int64;
                case NITypeKind.UInt64: return NITypes.UInt64;
                case NITypeKind.Single: return NITypes.Single;
                case NITypeKind.Double: return NITypes.Double;
                default: return NIType.Unset;
            }
        }
    }
}
