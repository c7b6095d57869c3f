using System.Windows.Media;
using System.Windows.Shapes;

namespace NationalInstruments.Restricted.Controls.Design
{
    /// <include file='XMLDoc/BasePathVisitor.cs.xml' path='BasePathVisitor/Class/Member[@name="Class"]/docs/*'/>
    public abstract class BasePathVisitor : IPathVisitor
    {
        /// <summary>Initializes a new instance of the <see cref="BasePathVisitor"/> class.</summary>
        protected BasePathVisitor()
        {
        }

        /// <summary>Visits the path.</summary>
        /// <param name="p">The path.</param>
        public virtual void Visit(Path p)
        {
        }

        /// <summary>Visits the path geometry.</summary>
        /// <param name="geometry">The geometry.</param>
        public virtual void Visit(PathGeometry geometry)
        {
        }

        /// <summary>Visits the geometry.</summary>
        /// <param name="geometry">The geometry.</param>
        public virtual void Visit(Geometry geometry)
        {
        }

        /// <summary>Visits the path figure.</summary>
        /// <param name="figure">The figure.</param>
        public virtual void Visit(PathFigure figure)
        {
        }

        /// <summary>Visits the poly line segment.</summary>
        /// <param name="segment">The segment.</param>
        public virtual void Visit(PolyLineSegment segment)
        {
        }

        /// <summary>Visits the line segment.</summary>
        /// <param name="segment">The segment.</param>
        public virtual void Visit(LineSegment segment)
        {
        }

        /// <summary>Visits the quadratic bezier segment.</summary>
        /// <param name="segment">The segment.</param>
        public virtual void Visit(QuadraticBezierSegment segment)
        {
        }

        /// <summary>Visits the bezier segment.</summary>
        /// <param name="segment">The segment.</param>
        public virtual void Visit(BezierSegment segment)
        {
        }

        /// <summary>Visits the arc segment.</summary>
        /// <param name="segment">The segment.</param>
        public virtual void Visit(ArcSegment segment)
        {
        }
    }
}
