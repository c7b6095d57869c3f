// Stands in for the host: the attributes a refnum type carries (the class and namespace of the
// user-defined resource it refers to, and whether its control shows a tag), read from the type's
// attributes; and the type relations the I/O name control's moderator asks about. The stand-in's
// type system has no generic, class or interface types, so those relations reduce to equality.
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.DataTypes
{
    /// <summary>The value of one attribute of a type.</summary>
    public struct AttributeValue
    {
        public AttributeValue(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; }
    }

    public static class RefnumAttributes
    {
        /// <summary>The attribute naming the class of the user-defined resource a refnum refers to.</summary>
        public const string UdrClassAttributeName = "UdrClass";

        /// <summary>The attribute naming the namespace of that class.</summary>
        public const string UdrNamespaceAttributeName = "UdrNamespace";

        /// <summary>The attribute saying that the refnum's control shows a tag (a text) rather than a reference to one.</summary>
        public const string TagAttributeName = "Tag";

        public static bool TryGetRefnumUdrClass(NIType type, out AttributeValue value) => TryGetAttribute(type, UdrClassAttributeName, out value);

        public static bool TryGetRefnumUdrNamespace(NIType type, out AttributeValue? value)
        {
            bool found = TryGetAttribute(type, UdrNamespaceAttributeName, out var attribute);
            value = found ? attribute : (AttributeValue?)null;
            return found;
        }

        public static bool HasRefnumUdrClassAttribute(NIType type) => TryGetRefnumUdrClass(type, out _);

        public static bool HasRefnumUdrNamespaceAttribute(NIType type) => TryGetRefnumUdrNamespace(type, out _);

        /// <summary>True for a refnum of a resource class in the namespace <paramref name="namespaceName"/>.</summary>
        public static bool IsOfUdrNamespace(NIType type, string namespaceName) =>
            TryGetRefnumUdrNamespace(type, out var value) && (string)value.Value.Value == namespaceName;

        /// <summary>True for a refnum of the resource class <paramref name="className"/> in the namespace <paramref name="namespaceName"/>.</summary>
        public static bool IsOfUdrNamespaceAndUdrClass(NIType type, string namespaceName, string className) =>
            IsOfUdrNamespace(type, namespaceName) && TryGetRefnumUdrClass(type, out var value) && (string)value.Value == className;

        /// <summary>True for a refnum whose control shows a tag, a plain text.</summary>
        public static bool IsTag(NIType type) =>
            IsRefnum(type) && TryGetAttribute(type, TagAttributeName, out var value) && value.Value is bool isTag && isTag;

        /// <summary>True for a refnum whose control holds a reference to a tag (a tag refnum value), not the tag's text.</summary>
        public static bool IsTagRefnum(NIType type) => IsRefnum(type) && !IsTag(type);

        private static bool IsRefnum(NIType type) => type != null && type.Kind == NITypeKind.Refnum;

        private static bool TryGetAttribute(NIType type, string name, out AttributeValue value)
        {
            if (IsRefnum(type))
            {
                foreach (var attribute in type.Attributes.Where(a => a.Key == name))
                {
                    value = new AttributeValue(name, attribute.Value);
                    return true;
                }
            }
            value = default;
            return false;
        }
    }

    public static class NITypeRelationExtensions
    {
        /// <summary>True for a generic type with type arguments; the stand-in has none.</summary>
        public static bool IsGenericType(this NIType type) => false;

        /// <summary>True for a generic type parameter; the stand-in has none.</summary>
        public static bool IsGeneric(this NIType type) => false;

        /// <summary>The type arguments of a generic type; none in the stand-in.</summary>
        public static IEnumerable<NIType> GetGenericParameters(this NIType type) => Enumerable.Empty<NIType>();

        /// <summary>The definition of a generic type; a type that is not generic is its own.</summary>
        public static NIType GetGenericTypeDefinition(this NIType type) => type;

        /// <summary>The constraints of a generic parameter; none in the stand-in.</summary>
        public static IEnumerable<NIType> GetConstraints(this NIType type) => Enumerable.Empty<NIType>();

        /// <summary>True for a class or interface type; the stand-in has none.</summary>
        public static bool IsComposite(this NIType type) => false;

        /// <summary>The classes and interfaces a class type derives from; none in the stand-in.</summary>
        public static IEnumerable<NIType> GetAllAncestorInterfacesAndClasses(this NIType type) => Enumerable.Empty<NIType>();

        /// <summary>True when a value of <paramref name="other"/> may be stored where <paramref name="type"/> is expected: with no class hierarchy, when they are the same type.</summary>
        public static bool IsAssignableFrom(this NIType type, NIType other) => type == other;

        /// <summary>True when both are refnums of the same user-defined resource class.</summary>
        public static bool IsOfUdrClass(this NIType type, NIType other) =>
            RefnumAttributes.TryGetRefnumUdrClass(type, out var mine) && RefnumAttributes.TryGetRefnumUdrClass(other, out var theirs) &&
            Equals(mine.Value, theirs.Value);
    }
}
