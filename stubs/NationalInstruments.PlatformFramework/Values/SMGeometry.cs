// Stand-in for the host: the source model's point, size and thickness values.
using System;
using System.Globalization;

namespace NationalInstruments.Core
{
    /// <summary>A point; value equality; text form "x,y".</summary>
    public struct SMPoint : IEquatable<SMPoint>
    {
        public SMPoint(double x, double y)
        {
            X = (float)x;
            Y = (float)y;
        }

        public float X { get; set; }
        public float Y { get; set; }

        public static explicit operator SMPoint(System.Windows.Point point) => new SMPoint(point.X, point.Y);

        public bool Equals(SMPoint other) => X.Equals(other.X) && Y.Equals(other.Y);
        public override bool Equals(object obj) => obj is SMPoint other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(X, Y);
        public static bool operator ==(SMPoint left, SMPoint right) => left.Equals(right);
        public static bool operator !=(SMPoint left, SMPoint right) => !left.Equals(right);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1}", X, Y);

        public static SMPoint Parse(string text)
        {
            var parts = text.Split(',');
            return new SMPoint(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
        }
    }

    /// <summary>A width and height; value equality; text form "width,height".</summary>
    public struct SMSize : IEquatable<SMSize>
    {
        public SMSize(double width, double height)
        {
            Width = (float)width;
            Height = (float)height;
        }

        public static SMSize Empty { get; } = new SMSize(0, 0);

        public float Width { get; set; }
        public float Height { get; set; }

        /// <summary>The smallest size holding both sizes.</summary>
        public static SMSize Union(SMSize first, SMSize second) =>
            new SMSize(Math.Max(first.Width, second.Width), Math.Max(first.Height, second.Height));

        public static SMSize operator -(SMSize left, SMSize right) => new SMSize(left.Width - right.Width, left.Height - right.Height);

        public static SMSize operator +(SMSize left, SMSize right) => new SMSize(left.Width + right.Width, left.Height + right.Height);

        public static explicit operator SMSize(System.Windows.Size size) => new SMSize(size.Width, size.Height);

        public static explicit operator System.Windows.Size(SMSize size) => new System.Windows.Size(Math.Max(0, size.Width), Math.Max(0, size.Height));

        public bool Equals(SMSize other) => Width.Equals(other.Width) && Height.Equals(other.Height);
        public override bool Equals(object obj) => obj is SMSize other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(Width, Height);
        public static bool operator ==(SMSize left, SMSize right) => left.Equals(right);
        public static bool operator !=(SMSize left, SMSize right) => !left.Equals(right);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1}", Width, Height);

        public static SMSize Parse(string text)
        {
            var parts = text.Split(',');
            return new SMSize(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
        }
    }

    /// <summary>Four edge widths; value equality; text form "left,top,right,bottom".</summary>
    public readonly struct SMThickness : IEquatable<SMThickness>
    {
        public SMThickness(float uniform)
            : this(uniform, uniform, uniform, uniform)
        {
        }

        public SMThickness(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public float Left { get; }
        public float Top { get; }
        public float Right { get; }
        public float Bottom { get; }

        public static explicit operator SMThickness(System.Windows.Thickness thickness) =>
            new SMThickness((float)thickness.Left, (float)thickness.Top, (float)thickness.Right, (float)thickness.Bottom);

        public static implicit operator System.Windows.Thickness(SMThickness thickness) =>
            new System.Windows.Thickness(thickness.Left, thickness.Top, thickness.Right, thickness.Bottom);

        public bool Equals(SMThickness other) =>
            Left.Equals(other.Left) && Top.Equals(other.Top) && Right.Equals(other.Right) && Bottom.Equals(other.Bottom);
        public override bool Equals(object obj) => obj is SMThickness other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(Left, Top, Right, Bottom);
        public static bool operator ==(SMThickness left, SMThickness right) => left.Equals(right);
        public static bool operator !=(SMThickness left, SMThickness right) => !left.Equals(right);
        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", Left, Top, Right, Bottom);

        public static SMThickness Parse(string text)
        {
            var parts = text.Split(',');
            if (parts.Length == 1)
                return new SMThickness(float.Parse(parts[0], CultureInfo.InvariantCulture));
            return new SMThickness(
                float.Parse(parts[0], CultureInfo.InvariantCulture),
                float.Parse(parts[1], CultureInfo.InvariantCulture),
                float.Parse(parts[2], CultureInfo.InvariantCulture),
                float.Parse(parts[3], CultureInfo.InvariantCulture));
        }
    }
}
