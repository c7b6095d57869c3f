using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace NationalInstruments.Restricted.Controls.Design
{
    /// <summary>A visitor that transforms all points in a geometry.</summary>
    public class PathGeometryTransformer : BasePathVisitor
    {
        /// <summary>
        /// Kept for one Transform call. Points change in place, so callers that need the original
        /// must clone first.
        /// </summary>
        GeneralTransform _transform;

        /// <summary>Transforms the geometry using the specified transform.</summary>
        /// <param name="geometry">The geometry.</param>
        /// <param name="transform">The transform.</param>
        public void Transform(PathGeometry geometry, GeneralTransform transform)
        {
            _transform = transform;
            new BasePathVisitorTraverser(this).Accept(geometry);
        }

        /// <summary>Visits the polyline segment.</summary>
        /// <param name="segment">The segment.</param>
        public override void Visit(PolyLineSegment segment)
        {
            // ToArray matters: Select is lazy, so clearing the list before the points were
            // materialized would leave nothing to add back.
            var pointsToAdd = segment.Points.Select(point => _transform.Transform(point)).ToArray();
            segment.Points.Clear();
            segment.Points.AddRange(pointsToAdd);
        }

        /// <summary>Visits the line segment.</summary>
        /// <param name="segment">The segment.</param>
        public override void Visit(LineSegment segment)
        {
            segment.Point = _transform.Transform(segment.Point);
        }

        /// <summary>Visits the quadratic bezier segment.</summary>
        /// <param name="segment">The segment.</param>
        public override void Visit(QuadraticBezierSegment segment)
        {
            segment.Point1 = _transform.Transform(segment.Point1);
            segment.Point2 = _transform.Transform(segment.Point2);
        }

        /// <summary>Visits the bezier segment.</summary>
        /// <param name="segment">The segment.</param>
        public override void Visit(BezierSegment segment)
        {
            segment.Point1 = _transform.Transform(segment.Point1);
            segment.Point2 = _transform.Transform(segment.Point2);
            segment.Point3 = _transform.Transform(segment.Point3);
        }

        /// <summary>Visits the arc segment.</summary>
        /// <param name="segment">The segment.</param>
        public override void Visit(ArcSegment segment)
        {
            // Only the end point is mapped. Size and RotationAngle are kept unchanged.
            segment.Point = _transform.Transform(segment.Point);
        }

        /// <summary>Visits the path figure.</summary>
        /// <param name="figure">The figure.</param>
        public override void Visit(PathFigure figure)
        {
            // GeneralTransform.Transform throws InvalidOperationException when a point cannot be
            // mapped. Points already changed stay changed.
            figure.StartPoint = _transform.Transform(figure.StartPoint);
        }
    }
}
