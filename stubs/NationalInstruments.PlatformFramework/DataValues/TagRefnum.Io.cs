// Stands in for the host: the value of a tag refnum, a reference to a named resource (an I/O
// channel, a tag) given by its text.
using System;

namespace NationalInstruments.DataValues
{
    public sealed class TagRefnum : IEquatable<TagRefnum>
    {
        public TagRefnum(string value)
        {
            Value = value;
        }

        /// <summary>The text naming the resource.</summary>
        public string Value { get; }

        public bool Equals(TagRefnum other) => other is not null && other.Value == Value;

        public override bool Equals(object obj) => Equals(obj as TagRefnum);

        public override int GetHashCode() => Value?.GetHashCode() ?? 0;

        public override string ToString() => Value;
    }
}
