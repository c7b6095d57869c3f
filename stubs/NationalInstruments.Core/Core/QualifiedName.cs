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
    }
}
