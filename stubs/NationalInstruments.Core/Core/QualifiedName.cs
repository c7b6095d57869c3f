// Stand-in for the host's NationalInstruments.Core: a name made of ordered parts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.Core
{
    /// <summary>A name made of parts, such as a namespace path.</summary>
    public sealed class QualifiedName : IEquatable<QualifiedName>
    {
        public QualifiedName(params string[] names)
        {
            Names = names.ToList();
        }

        public IReadOnlyList<string> Names { get; }

        /// <summary>True for a name of no parts.</summary>
        public bool IsEmpty => Names.Count == 0;

        public bool Equals(QualifiedName other) => other != null && Names.SequenceEqual(other.Names);

        public override bool Equals(object obj) => Equals(obj as QualifiedName);

        public override int GetHashCode() => ToString().GetHashCode();

        public override string ToString() => string.Join("::", Names);

        /// <summary>The parts joined by <paramref name="separator"/>.</summary>
        public string ToString(string separator) => string.Join(separator, Names);

        /// <summary>The last part; null for an empty name.</summary>
        public string Last => Names.Count > 0 ? Names[Names.Count - 1] : null;

        /// <summary>The name without its first part (empty for a name of one part or none).</summary>
        public QualifiedName EndingSegment => new QualifiedName(Names.Skip(1).ToArray());
    }
}
