using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace NationalInstruments.Restricted.Controls.Design
{
    /// <summary>Reverses an input path, can be used on multiple figure paths, though it reverses the order of the figures.</summary>
    public class PathGeometryReverser : BasePathVisitor
    {
        /// <summary>
        /// Holds every point of the first pass. The second pass pops them in the same visiting
        /// order, so they come back last-first.
        /// </summary>
        Stack<Point> _points;
        bool _building;

        /// <summary>Reverses the geomtry.</summary>
        /// <param name="geometry">The geomtry.</param>
        public void Reverse(PathGeometry geometry)
        {
            var traverser = new BasePathVisitorTraverser(this);
            // A fresh stack per call, so a left-over point from an earlier call cannot leak in.
            _points = new Stack<Point>();

            // First iterate through everything and pull all the points into a stack
            _building = true;

            // Example: start A, line to B, line to C pushes A, B, C. The rebuild then gives start
            // C, line to B, line to A.
            traverser.Accept(geometry);

            // Go through again and simply rebuild
            _building = false;

            // The geometry must not change its point count between the two passes, or Pop runs out
            // and throws InvalidOperationException.
            traverser.Accept(geometry);
        }

        /// <summary>
        /// Visits the path figure.
        /// </summary>
        /// <param name="figure">The figure.</param>
        public override void Visit(PathFigure figure)
        {
            if (_building)
            {
                _points.Push(figure.StartPoint);
            }
            else
            {
                // Points flow across figures. With figures [A,B] and [C,D], figure one becomes
                // [D,C] and figure two [B,A].
                figure.StartPoint = _points.Pop();
            }
        }

        /// <summary>
        /// Visits the poly line segment.
        /// </summary>
        /// <param name="segment">The segment.</param>
        public override void Visit(PolyLineSegment segment)
        {
            if (_building)
            {
                segment.Points.SafeForEach(point => _points.Push(point));
            }
            else
            {
                // Assigns points by position, so a point can land in a different segment than it
                // came from. Only the total count has to match.
                for (int i = 0; i < segment.Points.Count; i++)
                {
                    segment.Points[i] = _points.Pop();
                }
            }
        }

        /// <summary>
        /// Visits the line segment.
        /// </summary>
        /// <param name="segment">The segment.</param>
        public override void Visit(LineSegment segment)
        {
            if (_building)
            {
                _points.Push(segment.Point);
            }
            else
            {
                segment.Point = _points.Pop();
            }
        }

        /// <summary>
        /// Visits the quadratic bezier segment.
        /// </summary>
        /// <param name="segment">The segment.</param>
        public override void Visit(QuadraticBezierSegment segment)
        {
            if (_building)
            {
                _points.Push(segment.Point1);
                _points.Push(segment.Point2);
            }
            else
            {
                segment.Point1 = _points.Pop();
                segment.Point2 = _points.Pop();
            }
        }

        /// <summary>
        /// Visits the bezier segment.
        /// </summary>
        /// <param name="segment">The segment.</param>
        public override void Visit(BezierSegment segment)
        {
            if (_building)
            {
                _points.Push(segment.Point1);
                _points.Push(segment.Point2);
                _points.Push(segment.Point3);
            }
            else
            {
                segment.Point1 = _points.Pop();
                segment.Point2 = _points.Pop();
                segment.Point3 = _points.Pop();
            }
        }

        /// <summary>
        /// Visits the arc segment.
        /// </summary>
        /// <param name="segment">The segment.</param>
        public override void Visit(ArcSegment segment)
        {
            // Only the end point is stored. Size, angle and IsLargeArc stay as they are.
            if (_building)
            {
                _points.Push(segment.Point);
            }
            else
            {
                // Reverse the arc sweep direction
                segment.SweepDirection = (segment.SweepDirection == SweepDirection.Clockwise) ? SweepDirection.Counterclockwise : SweepDirection.Clockwise;
                segment.Point = _points.Pop();
            }
        }
    }
}
