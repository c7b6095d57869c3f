// Stand-in for the host: the source model's brushes (solid colour, linear and radial gradients).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using WpfMedia = System.Windows.Media;

namespace NationalInstruments.Core
{
    /// <summary>
    /// An immutable brush with value equality. Text forms: "#AARRGGBB" (solid),
    /// "LinearGradient sx,sy ex,ey #AARRGGBB@offset ..." and
    /// "RadialGradient cx,cy rx ry ox,oy #AARRGGBB@offset ...".
    /// </summary>
    public abstract class SMBrush : IEquatable<SMBrush>
    {
        public abstract bool Equals(SMBrush other);

        public override bool Equals(object obj) => obj is SMBrush other && Equals(other);

        public abstract override int GetHashCode();

        public static bool operator ==(SMBrush left, SMBrush right) => left is null ? right is null : left.Equals(right);

        public static bool operator !=(SMBrush left, SMBrush right) => !(left == right);

        /// <summary>Converts a WPF brush to the model brush; null for null or a brush kind with no model form.</summary>
        public static SMBrush FromBrush(WpfMedia.Brush brush)
        {
            // Only solid, linear-gradient and radial-gradient WPF brushes map here; an ImageBrush,
            // DrawingBrush or VisualBrush gives null. The WPF brush's Opacity, Transform,
            // SpreadMethod and MappingMode are not carried over, so converting to the model and
            // back resets them to WPF defaults.
            switch (brush)
            {
                case WpfMedia.SolidColorBrush solid:
                    return new SMSolidColorBrush(SMColor.FromPlatformColor(solid.Color));
                case WpfMedia.LinearGradientBrush linear:
                    return new SMLinearGradientBrush(
                        Stops(linear),
                        new SMPoint(linear.StartPoint.X, linear.StartPoint.Y),
                        new SMPoint(linear.EndPoint.X, linear.EndPoint.Y));
                case WpfMedia.RadialGradientBrush radial:
                    return new SMRadialGradientBrush(
                        Stops(radial),
                        new SMPoint(radial.Center.X, radial.Center.Y),
                        radial.RadiusX,
                        radial.RadiusY,
                        new SMPoint(radial.GradientOrigin.X, radial.GradientOrigin.Y));
                default:
                    return null;
            }
        }

        private static IEnumerable<SMGradientStop> Stops(WpfMedia.GradientBrush brush) =>
            brush.GradientStops.Select(s => new SMGradientStop(SMColor.FromPlatformColor(s.Color), s.Offset)).ToList();

        /// <summary>Converts the model brush to a WPF brush.</summary>
        public abstract WpfMedia.Brush ToBrush();

        /// <summary>Reads the text form written by <see cref="object.ToString"/>.</summary>
        public static SMBrush Parse(string text)
        {
            if (text == null)
                throw new ArgumentNullException(nameof(text));
            var parts = text.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (parts[0])
            {
                case "LinearGradient":
                    return new SMLinearGradientBrush(parts.Skip(3).Select(SMGradientStop.Parse), SMPoint.Parse(parts[1]), SMPoint.Parse(parts[2]));
                case "RadialGradient":
                    return new SMRadialGradientBrush(
                        parts.Skip(5).Select(SMGradientStop.Parse),
                        SMPoint.Parse(parts[1]),
                        double.Parse(parts[2], CultureInfo.InvariantCulture),
                        double.Parse(parts[3], CultureInfo.InvariantCulture),
                        SMPoint.Parse(parts[4]));
                default:
                    return new SMSolidColorBrush(SMColor.Parse(parts[0]));
            }
        }
    }

    /// <summary>A brush of one colour.</summary>
    public sealed class SMSolidColorBrush : SMBrush
    {
        public SMSolidColorBrush(SMColor color)
        {
            Color = color;
        }

        public SMSolidColorBrush(byte alpha, byte red, byte green, byte blue)
            : this(new SMColor(alpha, red, green, blue))
        {
        }

        public SMColor Color { get; }

        public override bool Equals(SMBrush other) => other is SMSolidColorBrush solid && solid.Color == Color;

        public override int GetHashCode() => Color.GetHashCode();

        public override WpfMedia.Brush ToBrush() => new WpfMedia.SolidColorBrush(Color.ToPlatformColor());

        public override string ToString() => Color.ToString();
    }

    /// <summary>One colour stop of a gradient.</summary>
    public readonly struct SMGradientStop : IEquatable<SMGradientStop>
    {
        public SMGradientStop(SMColor color, double offset)
        {
            Color = color;
            Offset = offset;
        }

        public SMColor Color { get; }
        public double Offset { get; }

        public bool Equals(SMGradientStop other) => Color == other.Color && Offset.Equals(other.Offset);
        public override bool Equals(object obj) => obj is SMGradientStop other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(Color, Offset);
        public static bool operator ==(SMGradientStop left, SMGradientStop right) => left.Equals(right);
        public static bool operator !=(SMGradientStop left, SMGradientStop right) => !left.Equals(right);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0}@{1}", Color, Offset);

        public static SMGradientStop Parse(string text)
        {
            var at = text.IndexOf('@');
            return new SMGradientStop(SMColor.Parse(text.Substring(0, at)), double.Parse(text.Substring(at + 1), CultureInfo.InvariantCulture));
        }
    }

    /// <summary>A brush made of colour stops.</summary>
    public interface ISMGradientBrush
    {
        IReadOnlyList<SMGradientStop> GradientStops { get; }
    }

    /// <summary>Base of the gradient brushes: the stops.</summary>
    public abstract class SMGradientBrush : SMBrush, ISMGradientBrush
    {
        protected SMGradientBrush(IEnumerable<SMGradientStop> stops)
        {
            GradientStops = (stops ?? Enumerable.Empty<SMGradientStop>()).ToArray();
        }

        public IReadOnlyList<SMGradientStop> GradientStops { get; }

        protected WpfMedia.GradientStopCollection PlatformStops() =>
            new WpfMedia.GradientStopCollection(GradientStops.Select(s => new WpfMedia.GradientStop(s.Color.ToPlatformColor(), s.Offset)));

        protected string StopsText() => string.Join(" ", GradientStops);
    }

    /// <summary>A gradient along a line, from StartPoint (0,0 by default) to EndPoint (1,1 by default).</summary>
    public sealed class SMLinearGradientBrush : SMGradientBrush
    {
        public SMLinearGradientBrush(IEnumerable<SMGradientStop> stops)
            : this(stops, new SMPoint(0, 0), new SMPoint(1, 1))
        {
        }

        public SMLinearGradientBrush(IEnumerable<SMGradientStop> stops, SMPoint startPoint, SMPoint endPoint)
            : base(stops)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        public SMPoint StartPoint { get; }
        public SMPoint EndPoint { get; }

        public override bool Equals(SMBrush other) =>
            other is SMLinearGradientBrush linear && linear.StartPoint == StartPoint && linear.EndPoint == EndPoint &&
            linear.GradientStops.SequenceEqual(GradientStops);

        /// <summary>
        /// The hash takes only the number of stops while Equals compares every stop in order. Equal
        /// brushes still get equal hashes, and brushes that differ only in stop colours collide.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(StartPoint, EndPoint, GradientStops.Count);

        public override WpfMedia.Brush ToBrush() =>
            new WpfMedia.LinearGradientBrush(PlatformStops(), new System.Windows.Point(StartPoint.X, StartPoint.Y), new System.Windows.Point(EndPoint.X, EndPoint.Y));

        public override string ToString() => ("LinearGradient " + StartPoint + " " + EndPoint + " " + StopsText()).TrimEnd();
    }

    /// <summary>A gradient around a centre (0.5,0.5 and radii 0.5 by default).</summary>
    public sealed class SMRadialGradientBrush : SMGradientBrush
    {
        public SMRadialGradientBrush(IEnumerable<SMGradientStop> stops)
            : this(stops, new SMPoint(0.5, 0.5), 0.5, 0.5, new SMPoint(0.5, 0.5))
        {
        }

        public SMRadialGradientBrush(IEnumerable<SMGradientStop> stops, SMPoint center, double radiusX, double radiusY, SMPoint gradientOrigin)
            : base(stops)
        {
            Center = center;
            RadiusX = radiusX;
            RadiusY = radiusY;
            GradientOrigin = gradientOrigin;
        }

        public SMPoint Center { get; }
        public double RadiusX { get; }
        public double RadiusY { get; }
        public SMPoint GradientOrigin { get; }

        public override bool Equals(SMBrush other) =>
            other is SMRadialGradientBrush radial && radial.Center == Center && radial.RadiusX.Equals(RadiusX) &&
            radial.RadiusY.Equals(RadiusY) && radial.GradientOrigin == GradientOrigin && radial.GradientStops.SequenceEqual(GradientStops);

        public override int GetHashCode() => HashCode.Combine(Center, RadiusX, RadiusY, GradientOrigin, GradientStops.Count);

        /// <summary>
        /// Only the centre, the radii and the origin are set; SpreadMethod, MappingMode, Opacity
        /// and Transform keep the WPF defaults (Pad, RelativeToBoundingBox, 1, identity).
        /// </summary>
        public override WpfMedia.Brush ToBrush() =>
            new WpfMedia.RadialGradientBrush(PlatformStops())
            {
                Center = new System.Windows.Point(Center.X, Center.Y),
                RadiusX = RadiusX,
                RadiusY = RadiusY,
                GradientOrigin = new System.Windows.Point(GradientOrigin.X, GradientOrigin.Y)
            };

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "RadialGradient {0} {1} {2} {3} {4}", Center, RadiusX, RadiusY, GradientOrigin, StopsText()).TrimEnd();
    }
}
