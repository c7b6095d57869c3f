// Stands in for the host: a path value (a file or folder path, kept as its text).
using System;

namespace NationalInstruments.DataValues
{
    /// <summary>A path value, kept as the text it was made from; value equality.</summary>
    public sealed class NIPath : IEquatable<NIPath>
    {
        public NIPath(string path)
        {
            PathString = path ?? string.Empty;
        }

        public string PathString { get; }

        /// <summary>The path written as <paramref name="text"/> (how a saved path is read back).</summary>
        public static NIPath Parse(string text) => new NIPath(text);

        public bool Equals(NIPath other) => other != null && other.PathString == PathString;

        public override bool Equals(object obj) => Equals(obj as NIPath);

        public override int GetHashCode() => PathString.GetHashCode();

        public override string ToString() => PathString;
    }
}
