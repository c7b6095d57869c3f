using System.Windows.Media;
using System.Windows.Shapes;

namespace NationalInstruments.Restricted.Controls.Design
{
    /// <summary>
    /// Visits the parts of a path, one call per node, in the order a <see cref="BasePathVisitorTraverser"/> walks them.
    /// </summary>
    public interface IPathVisitor
    {
        /// <summary>Visits the path.</summary>
        void Visit(Path p);

        /// <summary>Visits the path geometry.</summary>
        void Visit(PathGeometry geometry);

        /// <summary>Visits a geometry that is not a path geometry.</summary>
        void Visit(Geometry geometry);

        /// <summary>Visits the path figure.</summary>
        void Visit(PathFigure figure);

        /// <summary>Visits the poly line segment.</summary>
        void Visit(PolyLineSegment segment);

        /// <summary>Visits the line segment.</summary>
        void Visit(LineSegment segment);

        /// <summary>Visits the quadratic bezier segment.</summary>
        void Visit(QuadraticBezierSegment segment);

        /// <summary>Visits the bezier segment.</summary>
        void Visit(BezierSegment segment);

        /// <summary>Visits the arc segment.</summary>
        void Visit(ArcSegment segment);
    }
}
