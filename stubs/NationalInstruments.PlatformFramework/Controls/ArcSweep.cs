// Stand-in for the host: the runtime's arc of a radial scale (start angle and sweep, in degrees).
using System;
using System.Globalization;

namespace NationalInstruments.Controls
{
    /// <summary>An arc; can be frozen, after which it cannot change; value equality; text form "start,sweep".</summary>
    public sealed class ArcSweep : IEquatable<ArcSweep>
    {
        private double _startAngle;
        private double _sweepAngle;

        public ArcSweep()
        {
        }

        public ArcSweep(double startAngle, double sweepAngle)
        {
            _startAngle = startAngle;
            _sweepAngle = sweepAngle;
        }

        public bool IsFrozen { get; private set; }

        public double StartAngle
        {
            get => _startAngle;
            set
            {
                ThrowIfFrozen();
                _startAngle = value;
            }
        }

        public double SweepAngle
        {
            get => _sweepAngle;
            set
            {
                ThrowIfFrozen();
                _sweepAngle = value;
            }
        }

        public void Freeze() => IsFrozen = true;

        /// <summary>The same arc run the other way: it starts where the given arc ends.</summary>
        public static ArcSweep Invert(ArcSweep arc) => new ArcSweep(arc.StartAngle + arc.SweepAngle, -arc.SweepAngle);

        private void ThrowIfFrozen()
        {
            if (IsFrozen)
                throw new InvalidOperationException("The arc is frozen.");
        }

        public bool Equals(ArcSweep other) =>
            other is not null && StartAngle.Equals(other.StartAngle) && SweepAngle.Equals(other.SweepAngle);

        public override bool Equals(object obj) => obj is ArcSweep other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(StartAngle, SweepAngle);
        public static bool operator ==(ArcSweep left, ArcSweep right) => left is null ? right is null : left.Equals(right);
        public static bool operator !=(ArcSweep left, ArcSweep right) => !(left == right);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1}", StartAngle, SweepAngle);

        public static ArcSweep Parse(string text)
        {
            var parts = text.Split(',');
            return new ArcSweep(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
        }
    }
}
