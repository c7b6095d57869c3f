// Stand-in for the host's type system (NationalInstruments.DataTypes): immutable type descriptions
// with the kinds, enumerations, typedefs, clusters and arrays the plug-in builds.
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Core;

namespace NationalInstruments.DataTypes
{
    public enum NITypeKind
    {
        Unset,
        Boolean,
        String,
        UInt16,
        UInt32,
        Int32,
        Single,
        Double,
        Enum,
        Cluster,
        Array,
        Typedef,
        Refnum,
        Int8,
        UInt8,
        Int16,
        Int64,
        UInt64,
        ComplexSingle,
        ComplexDouble,
        FixedPoint,
        ComplexFixedPoint,
        Number,
        ComplexNumber,
        Timestamp,
        UntypedReferenceCluster,
        Path,
        Void,
        AnalogWaveform,
        DigitalWaveform,
        DigitalTable,
        Color,

        /// <summary>The old name of <see cref="Int8"/>.</summary>
        Byte = Int8,

        /// <summary>The old name of <see cref="UInt8"/>.</summary>
        UnsignedByte = UInt8
    }

    /// <summary>An immutable description of a data type. Two types are equal when they describe the same thing.</summary>
    public sealed class NIType : IEquatable<NIType>
    {
        public static readonly NIType Unset = new NIType(NITypeKind.Unset);

        internal NIType(NITypeKind kind, string name = null, NIType elementType = null, IEnumerable<NIType> fields = null,
            IEnumerable<string> enumItems = null, QualifiedName namespaceName = null, bool isSigned = true)
        {
            IsSignedFixedPointEncoding = isSigned;
            Kind = kind;
            Name = name;
            ElementType = elementType;
            Fields = (fields ?? Enumerable.Empty<NIType>()).ToList();
            EnumItems = (enumItems ?? Enumerable.Empty<string>()).ToList();
            NamespaceName = namespaceName;
        }

        public NITypeKind Kind { get; }

        /// <summary>For the fixed-point kinds: whether the encoding is signed.</summary>
        internal bool IsSignedFixedPointEncoding { get; }

        /// <summary>The field name of a cluster field, the typedef name, or the refnum name.</summary>
        public string Name { get; }

        /// <summary>The array element, the enumeration's storage type, or the typedef's content.</summary>
        public NIType ElementType { get; }

        public IReadOnlyList<NIType> Fields { get; }

        public IReadOnlyList<string> EnumItems { get; }

        public QualifiedName NamespaceName { get; }

        /// <summary>For a member of an enumeration: its value (the member's position).</summary>
        internal ulong EnumValue { get; private set; }

        /// <summary>A member of an enumeration over this type, named <paramref name="name"/> with the value <paramref name="value"/>.</summary>
        internal NIType MakeEnumMember(string name, ulong value) => new NIType(Kind, name) { EnumValue = value };

        public bool IsUnset() => Kind == NITypeKind.Unset;

        public bool IsArray() => Kind == NITypeKind.Array;

        /// <summary>True for a scalar of a built-in kind (boolean, string, number, time stamp): not an array, cluster, enumeration, typedef or reference.</summary>
        public bool IsPrimitive =>
            Kind != NITypeKind.Unset && Kind != NITypeKind.Array && Kind != NITypeKind.Cluster && Kind != NITypeKind.Enum &&
            Kind != NITypeKind.Typedef && Kind != NITypeKind.Refnum && Kind != NITypeKind.UntypedReferenceCluster && Kind != NITypeKind.Void;

        public bool IsCluster() => Kind == NITypeKind.Cluster;

        public bool IsEnum() => Kind == NITypeKind.Enum;

        public bool IsTypedef() => Kind == NITypeKind.Typedef;

        /// <summary>The element type of an array; Unset for any other type.</summary>
        public NIType GetElementType() => IsArray() ? ElementType : Unset;

        public NIType MakeArray() => new NIType(NITypeKind.Array, elementType: this);

        /// <summary>An array of <paramref name="rank"/> dimensions of this type.</summary>
        public NIType MakeArray(int rank) => rank <= 1 ? MakeArray() : new NIType(NITypeKind.Array, elementType: this) { Rank = rank };

        /// <summary>The number of dimensions of an array type (1 unless made with more).</summary>
        public int Rank { get; private set; } = 1;

        /// <summary>The named attributes the type carries (a refnum's resource class and namespace, ...), in the order they were added.</summary>
        public IReadOnlyList<KeyValuePair<string, object>> Attributes { get; private set; } = new KeyValuePair<string, object>[0];

        /// <summary>This type with the attribute <paramref name="name"/> set to <paramref name="value"/> (replacing a value it had).</summary>
        public NIType AddAttribute(string name, object value) =>
            new NIType(Kind, Name, ElementType, Fields, EnumItems, NamespaceName, IsSignedFixedPointEncoding)
            {
                Rank = Rank,
                EnumValue = EnumValue,
                Attributes = Attributes.Where(a => a.Key != name).Append(new KeyValuePair<string, object>(name, value)).ToList()
            };

        public NIType MakeEnumeration(params string[] items) => new NIType(NITypeKind.Enum, elementType: this, enumItems: items);

        public NIType MakeTypedef(string name, bool isStrict = false) => new NIType(NITypeKind.Typedef, name, this);

        public NIType AddNamespaceName(QualifiedName namespaceName) =>
            new NIType(Kind, Name, ElementType, Fields, EnumItems, namespaceName, IsSignedFixedPointEncoding);

        internal NIType WithName(string name) => new NIType(Kind, name, ElementType, Fields, EnumItems, NamespaceName, IsSignedFixedPointEncoding);

        public bool Equals(NIType other) => other is not null && ToString() == other.ToString();

        public override bool Equals(object obj) => Equals(obj as NIType);

        public override int GetHashCode() => ToString().GetHashCode();

        public static bool operator ==(NIType left, NIType right) => left?.Equals(right) ?? right is null;

        public static bool operator !=(NIType left, NIType right) => !(left == right);

        /// <summary>
        /// Reads the text <see cref="ToString"/> writes for a scalar type, or such a type followed
        /// by "[]" for its array.
        /// </summary>
        public static NIType Parse(string text)
        {
            if (text.EndsWith("[]", StringComparison.Ordinal))
            {
                return Parse(text.Substring(0, text.Length - 2)).MakeArray();
            }
            var kind = (NITypeKind)Enum.Parse(typeof(NITypeKind), text == "Byte" ? "Int8" : text == "UnsignedByte" ? "UInt8" : text);
            return kind == NITypeKind.Unset ? Unset : new NIType(kind);
        }

        public override string ToString()
        {
            string text;
            switch (Kind)
            {
                case NITypeKind.Array:
                    text = ElementType.ToString() + "[" + new string(',', Rank - 1) + "]";
                    break;
                case NITypeKind.Cluster:
                    text = "Cluster{" + string.Join(", ", Fields.Select(f => f.WithName(null) + " " + f.Name)) + "}";
                    break;
                case NITypeKind.Enum:
                    text = "Enum<" + ElementType + ">(" + string.Join(", ", EnumItems) + ")";
                    break;
                case NITypeKind.Typedef:
                    text = "Typedef " + Name + " of " + ElementType;
                    break;
                case NITypeKind.Refnum:
                    text = "Refnum " + Name;
                    break;
                case NITypeKind.FixedPoint:
                case NITypeKind.ComplexFixedPoint:
                    text = (IsSignedFixedPointEncoding ? "Signed" : "Unsigned") + Kind;
                    break;
                case NITypeKind.Int8:
                    text = "Int8";
                    break;
                case NITypeKind.UInt8:
                    text = "UInt8";
                    break;
                default:
                    text = Kind.ToString();
                    break;
            }
            if (Attributes.Count > 0)
            {
                text += " [" + string.Join(", ", Attributes.Select(a => a.Key + "=" + a.Value)) + "]";
            }
            return NamespaceName == null ? text : NamespaceName + "::" + text;
        }
    }
}
