using System.Windows;
using System.Windows.Media;

namespace NationalInstruments.Restricted.Controls.Design
{
    /// <summary>Creates a unique path geometry.</summary>
    public class PathGeometryCloner : BasePathVisitor
    {
        /// <summary>
        /// Segments are always added to _copiedFigure, the most recently visited figure. This
        /// relies on the traverser visiting a figure before its segments.
        /// </summary>
        PathGeometry _copiedGeometry;
        PathFigure _copiedFigure;

        /// <summary>Clones a PathGeometry into a completly unique PathGeometry.</summary>
        /// <param name="geometry">The input geomertry.</param>
        /// <returns>A completly copied geometry.</returns>
        public PathGeometry Clone(PathGeometry geometry)
        {
            // Each call starts a new result, so one cloner can be reused. Segment kinds that the
            // traverser skips do not appear in the copy.
            _copiedGeometry = new PathGeometry();

            new BasePathVisitorTraverser(this).Accept(geometry);

            return _copiedGeometry;
        }

        /// <summary>Visits the path figure.</summary>
        /// <param name="figure">The figure.</param>
        public override void Visit(PathFigure figure)
        {
            // Copies start point, IsClosed and IsFilled. Segments are added as they are visited.
            _copiedFigure = new PathFigure();
            _copiedFigure.StartPoint = figure.StartPoint;
            _copiedFigure.IsClosed = figure.IsClosed;
            _copiedFigure.IsFilled = figure.IsFilled;
            _copiedGeometry.Figures.Add(_copiedFigure);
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
            _copiedFigure.Segments.Add(copiedSegment);
        }

        /// <summary>Visits the line segment.</summary>
        /// <param name="segment">The segment.</param>
        public override void Visit(LineSegment segment)
        {
            var copiedSegment = new LineSegment();
            copiedSegment.Point = segment.Point;
            _copiedFigure.Segments.Add(copiedSegment);
        }

        /// <summary>Visits the polyline segment.</summary>
        /// <param name="segment">The segment.</param>
        public override void Visit(PolyLineSegment segment)
        {
            var copiedSegment = new PolyLineSegment();
            // New segment objects are built, so later edits to the copy do not touch the source
            // segments.
            copiedSegment.Points.AddRange(segment.Points);
            _copiedFigure.Segments.Add(copiedSegment);
        }

        /// <summary>Visits the quadratic bezier segment.</summary>
        /// <param name="segment">The segment.</param>
        public override void Visit(QuadraticBezierSegment segment)
        {
            var copiedSegment = new QuadraticBezierSegment();
            copiedSegment.Point1 = segment.Point1;
            copiedSegment.Point2 = segment.Point2;
            _copiedFigure.Segments.Add(copiedSegment);
        }

        /// <summary>Visits the bezier segment.</summary>
        /// <param name="segment">The segment.</param>
        public override void Visit(BezierSegment segment)
        {
            var copiedSegment = new BezierSegment();
            copiedSegment.Point1 = segment.Point1;
            copiedSegment.Point2 = segment.Point2;
            copiedSegment.Point3 = segment.Point3;
            _copiedFigure.Segments.Add(copiedSegment);
        }
    }
}
