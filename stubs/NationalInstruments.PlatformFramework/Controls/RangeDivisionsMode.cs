// Stand-in for the host: how a scale's divisions are placed, either automatically or a fixed
// count. A reference type, as the plug-in's converters use it (an "as" cast, a count factory).
using System;
using System.Globalization;

namespace NationalInstruments.Controls
{
    public sealed class RangeDivisionsMode : IEquatable<RangeDivisionsMode>
    {
        private RangeDivisionsMode(int? count)
        {
            Count = count;
        }

        /// <summary>Divisions placed automatically.</summary>
        public static RangeDivisionsMode Auto { get; } = new RangeDivisionsMode(null);

        /// <summary>The fixed count, or null for <see cref="Auto"/>.</summary>
        public int? Count { get; }

        /// <summary>A mode with a fixed count of divisions.</summary>
        public static RangeDivisionsMode CreateCountMode(int count) => new RangeDivisionsMode(count);

        /// <summary>Reads the text <see cref="ToString"/> writes ("Auto" or "Count: n").</summary>
        public static RangeDivisionsMode Parse(string text)
        {
            if (text == "Auto")
            {
                return Auto;
            }
            var parts = text.Split(':');
            if (parts.Length == 2 && parts[0] == "Count")
            {
                return CreateCountMode(int.Parse(parts[1].Trim(), CultureInfo.InvariantCulture));
            }
            throw new FormatException("Not a range divisions mode: " + text);
        }

        public override string ToString() => Count.HasValue ? "Count: " + Count.Value.ToString(CultureInfo.InvariantCulture) : "Auto";

        public bool Equals(RangeDivisionsMode other) => other is not null && other.Count == Count;

        public override bool Equals(object obj) => Equals(obj as RangeDivisionsMode);

        public override int GetHashCode() => Count.GetHashCode();

        public static bool operator ==(RangeDivisionsMode left, RangeDivisionsMode right) => left is null ? right is null : left.Equals(right);

        public static bool operator !=(RangeDivisionsMode left, RangeDivisionsMode right) => !(left == right);
    }
}
