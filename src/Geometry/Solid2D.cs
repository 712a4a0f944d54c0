using System;
using System.Linq;
using System.Collections.Generic;
using TALLENEX.Shared.Geometry;
using System.Collections.ObjectModel;

namespace TALLENEX.Applications.Cam.Geometry
{
    /// <summary>
    /// A 2D solid representation which can be constructed by a profile processor
    /// </summary>
    public class Solid2D
    {
        #region Properties

        /// <summary>
        /// Gets the faces of this solid
        /// </summary>
        public ReadOnlyCollection<Face2D> Faces
        {
            // This gives a read-only view of the list, so faces can only be changed through
            // AddFace and RemoveFace.
            get { return mFaces.AsReadOnly(); }
        }

        /// <summary>
        /// Gets all of the vertices of this solid
        /// </summary>
        public IEnumerable<Vertex2D> Vertices
        {
            get
            {
                // Edges shared between loops or faces are reported once, compared by Edge2D
                // equality.
                var query = from face in mFaces from loop in face.Loops from edge in loop.Edges
                                   select new { face, loop, edge };

                // Adjacent edges share vertices, so Distinct collapses each shared vertex to one
                // entry.
                var vertices = from a in query from vertex in new[] { a.edge.StartVertex, a.edge.EndVertex } select vertex;
                return vertices.Distinct();
            }
        }

        /// <summary>
        /// Gets all of the edges of this solid
        /// </summary>
        public IEnumerable<Edge2D> Edges
        {
            get
            {
                var query = from face in mFaces from loop in face.Loops from edge in loop.Edges
                            select new { face, loop, edge };

                var edges = from a in query select a.edge;
                return edges.Distinct();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clones this instance
        /// </summary>
        /// <returns></returns>
        public Solid2D Clone()
        {
            var clone = new Solid2D();
            foreach (var face in this.Faces) clone.AddFace(face.Clone());

            return clone;
        }
        
        /// <summary>
        /// Returns whether there is any geometry in this solid
        /// </summary>
        /// <returns></returns>
        public bool HasAnyGeometry()
        {
            bool result = false;
            foreach (var face in this.Faces)
            {
                foreach (var loop in face.Loops)
                {
                    if (loop.Edges.Count != 0)
                    {
                        result = true;
                        // This break leaves only the inner loop. The outer loop keeps going, but
                        // result is already settled.
                        break;
                    }    
                }
            }
            return result;
        }

        /// <summary>
        /// Adds a (pre-generated) face to this solid
        /// </summary>
        /// <param name="face"></param>
        public void AddFace(Face2D face)
        {
            mFaces.Add(face);
        }

        /// <summary>
        /// Adds a face to the solid to form the next base surface for additional extrusions
        /// </summary>
        public Face2D AddFace()
        {
            var face = new Face2D();
            mFaces.Add(face);
            return face;
        }

        /// <summary>
        /// Removes a specific face from the solid
        /// </summary>
        /// <param name="face"></param>
        public void RemoveFace(Face2D face)
        {
            mFaces.Remove(face);
        }

        /// <summary>
        /// Removes a face from the solid, at the specific zero-based index
        /// </summary>
        /// <param name="index"></param>
        public void RemoveFace(int index)
        {
            mFaces.RemoveAt(index);
        }

        public bool PointInsideSolid(Vector2 point)
        {
            foreach (var face in mFaces)
                if (face.PointInsideFace(point)) return true;

            return false;
        }

        public bool EdgesMatchInAnyOrder_IgnoreZeroLengthEdges(Solid2D other, double tolerence)
        {
            bool match = false;

            List<Edge2D> thisEdges = new List<Edge2D>();
            List<Edge2D> otherEdges = new List<Edge2D>();
            foreach (var face in Faces)
                foreach (var loop in face.Loops)
                    foreach (var edge in loop.Edges)
                        if (edge.DirectionVector.Length() > tolerence) thisEdges.Add(edge);

            foreach (var face in other.Faces)
                foreach (var loop in face.Loops)
                    foreach (var edge in loop.Edges)
                        if (edge.DirectionVector.Length() > tolerence) otherEdges.Add(edge);

            if (thisEdges.Count == otherEdges.Count)
            {
                int matchCount = 0;
                foreach (var thisEdge in thisEdges)
                    foreach (var otherEdge in otherEdges)
                        if (thisEdge.Matches(otherEdge, tolerence))
                        {
                            // Each matched edge is removed so that it cannot match a second edge.
                            // The loop breaks straight after the removal, which keeps the
                            // enumeration valid.
                            otherEdges.Remove(otherEdge);
                            matchCount++;
                            break;
                        }
                // With equal counts, every edge on this side matching a distinct edge means the
                // two sets pair up one to one.
                match = (thisEdges.Count == matchCount) && otherEdges.Count == 0;
            }
            return match;
        }

        #endregion

        #region Data

        // The faces of this solid, each with one or more loops
        private List<Face2D> mFaces = new List<Face2D>();

        #endregion
    }
}
