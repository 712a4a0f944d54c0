namespace TALLENEX.StruCam
{
    using System;
    using System.Collections.Generic;
    using TALLENEX.Shared.Geometry;

    /// <summary>
    /// A chain of straight and arc edges on a face of a piece, in face coordinates: X along the
    /// piece from 0 to its length, Y across the face from 0 to the face's height.
    /// </summary>
    [Serializable]
    public class Contour
    {
        #region Data

        private Piece mParentPiece;
        private Face mFace;
        private List<ContourEdge> mEdges = new List<ContourEdge>();

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an empty contour on a face of a piece.
        /// </summary>
        public Contour(Piece parentPiece, Face face)
        {
            mParentPiece = parentPiece;
            mFace = face;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The piece the contour is on; its length and section give the face's extent.
        /// </summary>
        public Piece ParentPiece
        {
            get { return mParentPiece; }
        }

        /// <summary>
        /// The face the contour is on.
        /// </summary>
        public Face Face
        {
            get { return mFace; }
            set { mFace = value; }
        }

        /// <summary>
        /// The edges, in order.
        /// </summary>
        public List<ContourEdge> Edges
        {
            get { return mEdges; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds an edge at the end.
        /// </summary>
        public void AddEdge(ContourEdge edge)
        {
            mEdges.Add(edge);
        }

        /// <summary>
        /// Replaces the edge at an index.
        /// </summary>
        public void SetEdge(int index, ContourEdge edge)
        {
            mEdges[index] = edge;
        }

        /// <summary>
        /// Mirrors the contour end for end: X becomes the piece length minus X. Arcs turn the
        /// other way so that they keep their shape. With reverseDirection the edges are also
        /// reversed (see <see cref="FlipDirection"/>), so the mirrored contour keeps its sense of
        /// turning.
        /// </summary>
        public void FlipInFaceXAxis(bool reverseDirection)
        {
            double length = mParentPiece != null ? mParentPiece.Length : 0.0;
            foreach (ContourEdge edge in mEdges)
            {
                edge.MirrorX(length);
            }

            if (reverseDirection)
            {
                FlipDirection();
            }
        }

        /// <summary>
        /// Mirrors the contour across its face: Y becomes the face's height minus Y (the section
        /// depth on the web faces, the width on the flanges). Arcs turn the other way so that they
        /// keep their shape. With reverseDirection the edges are also reversed.
        /// </summary>
        public void FlipInFaceYAxis(bool reverseDirection)
        {
            double height = mParentPiece != null ? mParentPiece.GetFaceDepth(mFace) : 0.0;
            foreach (ContourEdge edge in mEdges)
            {
                edge.MirrorY(height);
            }

            if (reverseDirection)
            {
                FlipDirection();
            }
        }

        /// <summary>
        /// Reverses the contour: the edges come in the opposite order and each runs from its old
        /// end to its old start, so the same path is traced backwards.
        /// </summary>
        public void FlipDirection()
        {
            mEdges.Reverse();
            foreach (ContourEdge edge in mEdges)
            {
                edge.FlipDirection();
            }
        }

        /// <summary>
        /// The polyline that traces the contour: the start of the first edge, then the points of
        /// each edge with arcs broken into chords. Where an edge does not start at the end of the
        /// one before, its start is added as well. Empty for a contour without edges.
        /// </summary>
        public List<Vector2> GetTessellatedPoints()
        {
            List<Vector2> points = new List<Vector2>();
            foreach (ContourEdge edge in mEdges)
            {
                List<Vector2> edgePoints = edge.GetTessellatedPoints();
                int first = (points.Count > 0 && points[points.Count - 1] == edgePoints[0]) ? 1 : 0;
                for (int i = first; i < edgePoints.Count; i++)
                {
                    points.Add(edgePoints[i]);
                }
            }
            return points;
        }

        /// <summary>
        /// A copy of the contour with copies of its edges, on the same piece and face.
        /// </summary>
        public virtual Contour Clone()
        {
            Contour clone = (Contour)MemberwiseClone();
            clone.mEdges = CloneEdges();
            return clone;
        }

        /// <summary>
        /// Copies of the edges, in order.
        /// </summary>
        protected List<ContourEdge> CloneEdges()
        {
            List<ContourEdge> edges = new List<ContourEdge>(mEdges.Count);
            foreach (ContourEdge edge in mEdges)
            {
                edges.Add(edge.Clone());
            }
            return edges;
        }

        #endregion
    }
}
