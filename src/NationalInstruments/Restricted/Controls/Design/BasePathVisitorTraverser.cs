/*
 * Walks a WPF Path depth-first and hands each node to one IPathVisitor in preorder: first the
 * path, then its geometry, then each figure, and then each figure's segments in collection order.
 * A parent is always visited before its children, so a visitor can create a container in
 * Visit(PathFigure) and fill it in the segment visits that follow. The visitor is fixed at
 * construction, and every Accept overload is virtual so that a subclass can change or prune the
 * walk.
 */
using System.Windows.Media;
using System.Windows.Shapes;

namespace NationalInstruments.Restricted.Controls.Design
{
    /// <include file='XMLDoc/BasePathVisitorTraverser.cs.xml' path='BasePathVisitorTraverser/Class/Member[@name="Class"]/docs/*'/>
    public class BasePathVisitorTraverser
    {
        /// <summary>
        /// Receives every Visit call; the constructor stores it as given, so a null visitor fails
        /// at the first Accept.
        /// </summary>
        IPathVisitor _visitor;

        /// <include file='XMLDoc/BasePathVisitorTraverser.cs.xml' path='BasePathVisitorTraverser/Class/Member[@name="Visitor"]/docs/*'/> 
        protected IPathVisitor Visitor
        {
            get
            {
                return _visitor;
            }
        }

        /// <include file='XMLDoc/BasePathVisitorTraverser.cs.xml' path='BasePathVisitorTraverser/Class/Member[@name="Constructor"]/docs/*'/>
        public BasePathVisitorTraverser(IPathVisitor visitor)
        {
            _visitor = visitor;
        }

        /// <include file='XMLDoc/BasePathVisitorTraverser.cs.xml' path='BasePathVisitorTraverser/Class/Member[@name="Accept"]/docs/*'/>
        public virtual void Accept(Path p)
        {
            // The path itself is visited before its data is inspected.
            _visitor.Visit(p);
            // A PathGeometry gets the full walk over figures and segments. Any other Geometry,
            // such as an EllipseGeometry, gets only Visit(Geometry). Null Data ends the walk after
            // the path.
            var pathGeometry = p.Data as PathGeometry;

            if (pathGeometry != null)
            {
                Accept(pathGeometry);
            }
            else if (p.Data != null)
            {
                Accept(p.Data);
            }
        }

        /// <summary>Accept the path geometry.</summary>
        /// <param name="geometry">The path geometry.</param>
        public virtual void Accept(PathGeometry geometry)
        {
            _visitor.Visit(geometry);

            // Figures are visited in collection order, and each figure is handled completely
            // before the next begins.
            foreach (var figure in geometry.Figures)
            {
                Accept(figure);
            }
        }

        /// <summary>Accept the geometry.</summary>
        /// <param name="geometry">The geometry.</param>
        public virtual void Accept(Geometry geometry)
        {
            _visitor.Visit(geometry);
        }

        /// <summary>Accept the path figure.</summary>
        /// <param name="figure">The path figure.</param>
        public virtual void Accept(PathFigure figure)
        {
            // The figure is visited before its segments so that the visitor can prepare state for
            // them.
            _visitor.Visit(figure);

            // Each segment is matched against the five supported types in turn. Segment types not
            // listed, such as PolyBezierSegment or PolyQuadraticBezierSegment, match no branch and
            // are passed over without a Visit.
            foreach (var segment in figure.Segments)
            {
                LineSegment lineSegment;
                PolyLineSegment polyLineSegment;
                QuadraticBezierSegment quadraticBezierSegment;
                BezierSegment bezierSegment;
                ArcSegment arcSegment;

                if ((lineSegment = segment as LineSegment) != null)
                {
                    Accept(lineSegment);
                }
                else if ((polyLineSegment = segment as PolyLineSegment) != null)
                {
                    Accept(polyLineSegment);
                }
                else if ((quadraticBezierSegment = segment as QuadraticBezierSegment) != null)
                {
                    Accept(quadraticBezierSegment);
                }
                else if ((bezierSegment = segment as BezierSegment) != null)
                {
                    Accept(bezierSegment);
                }
                else if ((arcSegment = segment as ArcSegment) != null)
                {
                    Accept(arcSegment);
                }
            }
        }

        /// <summary>Accept the poly line segment.</summary>
        /// <param name="segment">The poly line segment.</param>
        public virtual void Accept(PolyLineSegment segment)
        {
            _visitor.Visit(segment);
        }

        /// <summary>Accept the line segment.</summary>
        /// <param name="segment">The line segment.</param>
        public virtual void Accept(LineSegment segment)
        {
            _visitor.Visit(segment);
        }

        /// <summary>Accept the quadratic bezier segment.</summary>
        /// <param name="segment">The quadratic bezier segment.</param>
        public virtual void Accept(QuadraticBezierSegment segment)
        {
            _visitor.Visit(segment);
        }

        /// <summary>Accept the bezier segment.</summary>
        /// <param name="segment">The bezier segment.</param>
        public virtual void Accept(BezierSegment segment)
        {
            _visitor.Visit(segment);
        }

        /// <summary>Accept the arc segment.</summary>
        /// <param name="segment">The arc segment.</param>
        public virtual void Accept(ArcSegment segment)
        {
            _visitor.Visit(segment);
        }
    }
}
