// Stand-in for the solid-modelling kernel's Vertex (TALLENEX.Shared.Geometry.SolidModel): a point
// of the boundary representation and the edges that meet there.
namespace TALLENEX.Shared.Geometry.SolidModel
{
    using System.Collections.Generic;

    /// <summary>
    /// A point of a solid's boundary. The edges that start or end here are recorded by AddEdge.
    /// </summary>
    public class Vertex
    {
        private Vector3 mPosition;
        private List<Edge> mEdges = new List<Edge>();

        /// <summary>
        /// Creates a vertex at the given position, with no edges yet.
        /// </summary>
        public Vertex(Vector3 position)
        {
            mPosition = position;
        }

        /// <summary>
        /// The vertex position.
        /// </summary>
        public Vector3 Position
        {
            get { return mPosition; }
        }

        /// <summary>
        /// Records an edge that meets at this vertex; adding the same edge twice keeps one entry.
        /// </summary>
        public void AddEdge(Edge edge)
        {
            if (edge != null && !mEdges.Contains(edge))
            {
                mEdges.Add(edge);
            }
        }
    }
}
