// Stand-in for the solid-modelling kernel's Edge (TALLENEX.Shared.Geometry.SolidModel): a boundary
// curve between two vertices, straight unless it carries a Curve.
namespace TALLENEX.Shared.Geometry.SolidModel
{
    using System.Collections.Generic;

    /// <summary>
    /// An edge from a start vertex to an end vertex. With no Curve it is the straight line between
    /// them; with an Arc it follows the arc from start to end.
    /// </summary>
    public class Edge
    {
        private Vertex mStartVertex;
        private Vertex mEndVertex;
        private Curve mCurve;

        /// <summary>
        /// Creates a straight edge. Start and end may be the same vertex for a closed curve.
        /// </summary>
        public Edge(Vertex start, Vertex end)
        {
            mStartVertex = start;
            mEndVertex = end;
        }

        internal Vertex StartVertex
        {
            get { return mStartVertex; }
        }

        internal Vertex EndVertex
        {
            get { return mEndVertex; }
        }

        /// <summary>
        /// The curve the edge follows; null for a straight edge.
        /// </summary>
        public Curve Curve
        {
            get { return mCurve; }
            set { mCurve = value; }
        }

        /// <summary>
        /// Points along the edge from start to end (both included), or from end to start when
        /// forward is false.
        /// </summary>
        internal List<Vector3> GetPoints(bool forward)
        {
            List<Vector3> points;
            if (mCurve == null)
            {
                points = new List<Vector3> { mStartVertex.Position, mEndVertex.Position };
            }
            else
            {
                points = mCurve.GetPoints(mStartVertex.Position, mEndVertex.Position);
            }
            if (!forward)
            {
                points.Reverse();
            }
            return points;
        }
    }
}
