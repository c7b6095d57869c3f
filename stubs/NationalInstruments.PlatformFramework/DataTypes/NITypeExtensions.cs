// Stand-in for the host's type system: the questions the plug-in asks of a type (its kind, whether it
// is numeric, integer, floating point, complex, fixed point, signed ...). A typedef answers as the
// type it names.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.DataTypes
{
    public static class NITypeExtensions
    {
        /// <summary>The type a typedef names (repeatedly); any other type itself.</summary>
        private static NIType Content(NIType type)
        {
            while (type != null && type.IsTypedef())
            {
                type = type.ElementType;
            }
            return type ?? NIType.Unset;
        }

        public static NITypeKind GetKind(this NIType type) => Content(type).Kind;

        /// <summary>The array of <paramref name="rank"/> dimensions of the type.</summary>
        public static NIType MakeArray(NIType type, int rank) => type.MakeArray(rank);

        private static bool Is(NIType type, NITypeKind kind) => type.GetKind() == kind;

        public static bool IsUnknown(this NIType type) => Is(type, NITypeKind.Unset);

        public static bool IsArray(this NIType type) => Is(type, NITypeKind.Array);

        public static bool IsEnumeration(this NIType type) => Is(type, NITypeKind.Enum);

        public static bool IsString(this NIType type) => Is(type, NITypeKind.String);

        public static bool IsBoolean(this NIType type) => Is(type, NITypeKind.Boolean);

        /// <summary>True for a cluster with no fields.</summary>
        public static bool IsEmptyCluster(this NIType type) => Is(type, NITypeKind.Cluster) && Content(type).Fields.Count == 0;

        /// <summary>The name the user gave the type (a cluster field's name); null when it has none.</summary>
        public static string GetUserDefinedName(this NIType type) => type.Name;

        /// <summary>The name of the type definition a typedef is; null for any other type.</summary>
        public static string GetTypeDefinitionQualifiedName(this NIType type) => type.IsTypedef() ? type.Name : null;

        /// <summary>The type a typedef names (through every typedef level); any other type itself.</summary>
        public static NIType GetUnderlyingType(this NIType type) => Content(type);

        /// <summary>The id of the .NET class a reference type refers to (its "DotNetClassId" attribute); null when it has none.</summary>
        public static string GetDotNetClassIdAttribute(this NIType type) => Attribute(type, "DotNetClassId");

        /// <summary>The name of the .NET assembly that class is in (its "DotNetAssemblyName" attribute); null when it has none.</summary>
        public static string GetDotNetAssemblyName(this NIType type) => Attribute(type, "DotNetAssemblyName");

        private static string Attribute(NIType type, string name) =>
            type.Attributes.Where(attribute => attribute.Key == name).Select(attribute => attribute.Value as string).FirstOrDefault();

        /// <summary>True for a reference (a refnum or a reference cluster).</summary>
        public static bool IsReferenceType(this NIType type) => Is(type, NITypeKind.Refnum) || Is(type, NITypeKind.UntypedReferenceCluster);

        /// <summary>True for an array of <paramref name="rank"/> dimensions (the stand-in's arrays have one) whose element passes <paramref name="elementTest"/>.</summary>
        public static bool IsArrayOfType(this NIType type, Func<NIType, bool> elementTest, int rank) =>
            type.IsArray() && rank == 1 && elementTest(type.GetElementType());

        /// <summary>True for an array of any rank whose element passes <paramref name="elementTest"/>.</summary>
        public static bool IsArrayOfType(this NIType type, Func<NIType, bool> elementTest) =>
            type.IsArray() && elementTest(type.GetElementType());

        public static bool IsTimestamp(this NIType type) => Is(type, NITypeKind.Timestamp);

        public static bool IsInt8(this NIType type) => Is(type, NITypeKind.Int8);

        public static bool IsUInt8(this NIType type) => Is(type, NITypeKind.UInt8);

        public static bool IsInt16(this NIType type) => Is(type, NITypeKind.Int16);

        public static bool IsUInt16(this NIType type) => Is(type, NITypeKind.UInt16);

        public static bool IsInt32(this NIType type) => Is(type, NITypeKind.Int32);

        public static bool IsUInt32(this NIType type) => Is(type, NITypeKind.UInt32);

        public static bool IsInt64(this NIType type) => Is(type, NITypeKind.Int64);

        public static bool IsUInt64(this NIType type) => Is(type, NITypeKind.UInt64);

        public static bool IsSingle(this NIType type) => Is(type, NITypeKind.Single);

        public static bool IsDouble(this NIType type) => Is(type, NITypeKind.Double);

        public static bool IsComplexSingle(this NIType type) => Is(type, NITypeKind.ComplexSingle);

        public static bool IsComplexDouble(this NIType type) => Is(type, NITypeKind.ComplexDouble);

        public static bool IsComplexFloatingPoint(this NIType type) => type.IsComplexSingle() || type.IsComplexDouble();

        /// <summary>The eight integer kinds, signed and unsigned.</summary>
        public static bool IsInteger(this NIType type)
        {
            switch (type.GetKind())
            {
                case NITypeKind.Int8:
                case NITypeKind.UInt8:
                case NITypeKind.Int16:
                case NITypeKind.UInt16:
                case NITypeKind.Int32:
                case NITypeKind.UInt32:
                case NITypeKind.Int64:
                case NITypeKind.UInt64:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>Single and Double, real or complex.</summary>
        public static bool IsFloatingPoint(this NIType type)
        {
            switch (type.GetKind())
            {
                case NITypeKind.Single:
                case NITypeKind.Double:
                case NITypeKind.ComplexSingle:
                case NITypeKind.ComplexDouble:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>Complex single, complex double and complex fixed point.</summary>
        public static bool IsComplex(this NIType type)
        {
            switch (type.GetKind())
            {
                case NITypeKind.ComplexSingle:
                case NITypeKind.ComplexDouble:
                case NITypeKind.ComplexFixedPoint:
                case NITypeKind.ComplexNumber:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>A real fixed-point type, of any encoding.</summary>
        public static bool IsAnyFixedPoint(this NIType type) => Is(type, NITypeKind.FixedPoint) || Is(type, NITypeKind.Number);

        public static bool IsAnyRealFixedPoint(this NIType type) => type.IsAnyFixedPoint();

        /// <summary>A complex fixed-point type, of any encoding.</summary>
        public static bool IsAnyComplexFixedPoint(this NIType type) => Is(type, NITypeKind.ComplexFixedPoint) || Is(type, NITypeKind.ComplexNumber);

        public static bool IsSignedFixedPoint(this NIType type) => type.IsAnyFixedPoint() && Content(type).IsSignedFixedPointEncoding;

        public static bool IsUnsignedFixedPoint(this NIType type) => type.IsAnyFixedPoint() && !Content(type).IsSignedFixedPointEncoding;

        public static bool IsAnySignedFixedPoint(this NIType type) => type.IsSignedFixedPoint();

        public static bool IsSignedComplexFixedPoint(this NIType type) => type.IsAnyComplexFixedPoint() && Content(type).IsSignedFixedPointEncoding;

        public static bool IsUnsignedComplexFixedPoint(this NIType type) => type.IsAnyComplexFixedPoint() && !Content(type).IsSignedFixedPointEncoding;

        public static bool IsIntegerOrFixedPoint(this NIType type) => type.IsInteger() || type.IsAnyFixedPoint();

        /// <summary>Numeric types of a fixed size: integers, floating point and complex (not the arbitrary-size Number kinds).</summary>
        public static bool IsFixedSizeNumeric(this NIType type) => type.IsInteger() || type.IsFloatingPoint() || type.IsComplex();

        /// <summary>Integers, floating point, complex and fixed point (an enumeration or a timestamp is not numeric).</summary>
        public static bool IsNumeric(this NIType type) =>
            type.IsInteger() || type.IsFloatingPoint() || type.IsComplex() || type.IsAnyFixedPoint();

        /// <summary>Whether the type holds negative values: signed integers, floating point and signed fixed point.</summary>
        public static bool IsSigned(this NIType type)
        {
            switch (type.GetKind())
            {
                case NITypeKind.Int8:
                case NITypeKind.Int16:
                case NITypeKind.Int32:
                case NITypeKind.Int64:
                    return true;
                case NITypeKind.FixedPoint:
                case NITypeKind.ComplexFixedPoint:
                case NITypeKind.Number:
                case NITypeKind.ComplexNumber:
                    return Content(type).IsSignedFixedPointEncoding;
                default:
                    return type.IsFloatingPoint();
            }
        }

        /// <summary>The runtime type that holds a value of this type (see <see cref="PFTypes.NITypeToRuntimeType"/>).</summary>
        public static Type NITypeToRuntimeType(this NIType type) => PFTypes.NITypeToRuntimeType(type);

        /// <summary>The type of a runtime value: Unset for null or a value of no known type.</summary>
        public static NIType GetNIType(this object value) => value == null ? NIType.Unset : PFTypes.TypeToNIType(value.GetType());

        /// <summary>
        /// The smallest value of a numeric type. The stand-in's fixed-point types carry no word
        /// length, so they span a 64-bit integer word with no fraction bits.
        /// </summary>
        public static Number RangeMin(this NIType type) => Number.Create(Bound(type, "MinValue"));

        /// <summary>The largest value of a numeric type.</summary>
        public static Number RangeMax(this NIType type) => Number.Create(Bound(type, "MaxValue"));

        /// <summary>The step between two neighbouring values: one for the integer and fixed-point types.</summary>
        public static Number Delta(this NIType type) => Number.Create(1L, (int)type.MinBitPosition());

        /// <summary>The position of the lowest bit of a fixed-point word: zero, as it has no fraction bits.</summary>
        public static long MinBitPosition(this NIType type) => 0;

        /// <summary>True when a value of the type is not held as a plain number by the runtime and must be marshaled.</summary>
        public static bool DoesSingleTypeRequireMarshaling(this NIType type) =>
            type.IsInt64() || type.IsUInt64() || type.IsComplex() || type.IsAnyFixedPoint() || type.IsAnyComplexFixedPoint() || type.IsTimestamp();

        private static double Bound(NIType type, string name)
        {
            if (type.IsAnyFixedPoint() || type.IsAnyComplexFixedPoint())
            {
                return name == "MinValue" ? (type.IsSignedFixedPoint() || type.IsSignedComplexFixedPoint() ? long.MinValue : 0) : long.MaxValue;
            }
            var runtimeType = type.NITypeToRuntimeType();
            return Convert.ToDouble(runtimeType.GetField(name).GetValue(null), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Starts an enumeration whose values are stored as <paramref name="underlyingType"/>.</summary>
        public static EnumerationBuilder DefineEnumeration(this NIType underlyingType) => new EnumerationBuilder(underlyingType);

        /// <summary>The members of an enumeration in value order, or the fields of a cluster; none for any other type.</summary>
        public static IList<NIType> GetMembers(this NIType type)
        {
            var content = Content(type);
            if (content.IsEnum())
            {
                return content.EnumItems.Select((item, index) => content.ElementType.MakeEnumMember(item, (ulong)index)).ToList();
            }
            return content.Fields.ToList();
        }

        /// <summary>The name of a member or field.</summary>
        public static string GetName(this NIType type) => type.Name;

        /// <summary>The value of an enumeration member, as <typeparamref name="T"/>.</summary>
        public static T GetEnumerationValue<T>(this NIType member) => (T)Convert.ChangeType(member.EnumValue, typeof(T), System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>The type that holds the values: an enumeration's underlying type; a cluster field's type without its name; any other type itself.</summary>
        public static NIType GetDataType(this NIType type)
        {
            var content = Content(type);
            if (content.IsEnum())
            {
                return content.ElementType;
            }
            return type.Name != null && type.Kind != NITypeKind.Typedef && type.Kind != NITypeKind.Refnum ? type.WithName(null) : type;
        }

        /// <summary>Whether two types are the same type; the stand-in's types carry no modifiers.</summary>
        public static bool EqualsWithoutModifiers(this NIType type, NIType other) => type == other;
    }

    /// <summary>Builds an enumeration: members are added in value order (0, 1, 2 ...).</summary>
    public sealed class EnumerationBuilder
    {
        private readonly NIType _underlyingType;
        private readonly List<string> _members = new List<string>();

        internal EnumerationBuilder(NIType underlyingType)
        {
            _underlyingType = underlyingType;
        }

        public EnumerationBuilder AddMember(string name)
        {
            _members.Add(name);
            return this;
        }

        public NIType CreateType() => _underlyingType.MakeEnumeration(_members.ToArray());
    }
}
