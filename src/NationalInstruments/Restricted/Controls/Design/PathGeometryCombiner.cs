using System.Linq;
using System.Windows;
using System.Windows.Media;
namespace NationalInstruments.Restricted.Controls.Design
{
    /// <summary>A visitor that combines its operands in to the first.</summary>
    public class PathGeometryCombiner : BasePathVisitor
    {
        /// <summary>
        /// Every segment from the second geometry goes to this one figure of the first.
        /// </summary>
        PathFigure _figureToExtend;

        /// <summary>Combines the geometries.</summary>
        /// <param name="p1">The geometry getting extended.</param>
        /// <param name="p2">The geometry extending p1.</param>
        public void Combine(PathGeometry p1, PathGeometry p2)
        {
            // Extends the last figure of p1. The start points of p2's figures are not read, so its
            // figures join into one continuous run from p1's current end point.
            _figureToExtend = p1.Figures.LastOrDefault();
            if (_figureToExtend == null)
            {
                // An empty p1 gets a new figure with the default start point (0,0).
                _figureToExtend = new PathFigure();
                p1.Figures.Add(_figureToExtend);
            }

            // p2 is only read. Its segments are copied, not moved.
            new BasePathVisitorTraverser(this).Accept(p2);
        }

        /// <summary>Visits the arc segment.</summary>
        /// <param name="segment">The segment.</param>
        public override void Visit(ArcSegment segment)
        {
            var copiedSegment = new ArcSegment();
            copiedSegment.Point = segment.Point;
            copiedSegment.SweepDirection = segment.SweepDirection;
            copiedSegment.Size = segment.Size;
            copiedSegment.IsLargeArc = segment.IsLargeArc;
            copiedSegment.RotationAngle = segment.RotationAngle;
            _figureToExtend.Segments.Add(copiedSegment);
        }

        /// <summary>Visits the line segment.</summary>
        /// <param name="segment">The segment.</param>
        public override void Visit(LineSegment segment)
        {
            var copiedSegment = new LineSegment();
            copiedSegment.Point = segment.Point;
            _figureToExtend.Segments.Add(copiedSegment);
        }

        /// <summary>Visits the polyline segment.</summary>
        /// <param name="segment">The segment.</param>
        public override void Visit(PolyLineSegment segment)
        {
            var copiedSegment = new PolyLineSegment();
            // The copy has its own point list, so p1 and p2 do not share it.
            copiedSegment.Points.AddRange(segment.Points);
            _figureToExtend.Segments.Add(copiedSegment);
        }

        /// <summary>Visits the quadratic bezier segment.</summary>
        /// <param name="segment">The segment.</param>
        public override void Visit(QuadraticBezierSegment segment)
        {
            var copiedSegment = new QuadraticBezierSegment();
            copiedSegment.Point1 = segment.Point1;
            copiedSegment.Point2 = segment.Point2;
            _figureToExtend.Segments.Add(copiedSegment);
        }

        /// <summary>Visits the bezier segment.</summary>
        /// <param name="segment">The segment.</param>
        public override void Visit(BezierSegment segment)
        {
            var copiedSegment = new BezierSegment();
            copiedSegment.Point1 = segment.Point1;
            copiedSegment.Point2 = segment.Point2;
            copiedSegment.Point3 = segment.Point3;
            _figureToExtend.Segments.Add(copiedSegment);
        }
    }
}
