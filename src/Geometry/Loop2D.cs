using System;
using System.Windows.Forms;
using System.Collections.Generic;
using TALLENEX.Shared.Geometry;
using TALLENEX.StruCam;
using static TALLENEX.StruCam.Profile;

namespace TALLENEX.Applications.Cam.Geometry
{
    /// <summary>
    /// A Loop is a list of connected edges (current list should be in anti-clockwise order,
    /// where the material that the loop represents is on the left hand side).
    /// </summary>
    public class Loop2D
    {
        /// <summary>
        /// Initializes a new instance of the Loop2D class
        /// </summary>
        /// <param name="profileType">The type of profile this loop represents</param>
        /// <param name="scribeType"></param>
        public Loop2D(ProfileType profileType, ScribeType scribeType)
        {
            this.mProfileType = profileType;
            this.mScribeType = scribeType;
        }

        #region Properties

        /// <summary>
        /// The edges of the loop
        /// </summary>
        public List<Edge2D> Edges
        {
            get { return mEdges; }
        }

        /// <summary>
        /// The profile type that this loop represents
        /// </summary>
        public ProfileType ProfileType
        {
            get { return mProfileType; }
        }

        /// <summary>
        /// The scribe type
        /// </summary>
        public ScribeType ScribeType
        {
            get { return mScribeType; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates a duplicate of this instance
        /// </summary>
        /// <returns>Loop2D</returns>
        public Loop2D Clone()
        {
            // create a clone
            Loop2D clone = new Loop2D(this.ProfileType, this.ScribeType);

            // add the edges to it
            foreach(Edge2D edge in this.Edges) clone.AddEdge(edge.Clone());

            // return the clone
            return clone;
        }

        /// <summary>
        /// Removes any edges of this loop which are zero length
        /// </summary>
        public void RemoveZeroLengthEdges()
        {
            // iterate backwards through list so removing an item doesn't throw everything off
            for(int i=mEdges.Count-1; i>=0; i--)
            {
                // Arcs are checked by radius rather than direction vector, because a full-circle
                // arc has its start equal to its end and must not be taken as zero length.
                if (mEdges[i] is ArcEdge2D)
                {
                    // check for zero radiused arcs
                    ArcEdge2D arc = mEdges[i] as ArcEdge2D;
                    if (arc.Radius == 0.0)
                    {
                        mEdges.RemoveAt(i);
                    }
                }
                else if (mEdges[i].DirectionVector == Vector2.Zero)
                {
                    // remove zero length edges
                    mEdges.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Reverses the path around the loop (ie clockwise to anti-clockwise)
        /// </summary>
        public void Reverse()
        {
            // flip direction on each edge
            foreach(Edge2D edge in mEdges)
            {
                // Each edge has to swap its own start and end before the list is reversed, or the
                // reversed loop would run end to start through every edge.
                edge.FlipDirection();
            }

            // reverse order
            mEdges.Reverse();
        }

        /// <summary>
        /// Adds an individual edge to the loop
        /// </summary>
        /// <param name="edge">Edge2D</param>
        public void AddEdge(Edge2D edge)
        {
            mEdges.Add(edge);
        }

        /// <summary>
        /// Removes an individual edge from the loop
        /// </summary>
        /// <param name="edge">Edge2D</param>
        public void RemoveEdge(Edge2D edge)
        {
            mEdges.Remove(edge);
        }

        /// <summary>
        /// Removes multiple continuous edges from the loop, which may or may not wrap around
        /// the start of the loop
        /// </summary>
        /// <param name="index">Zero based index of first edge to remove</param>
        /// <param name="count">Number of edges to remove</param>
        public void RemoveEdgesWithWrap(int index, int count)
        {
            // The range runs past the end, so it is split into a tail part and a head part. For
            // example, with 10 edges, index 8 and count 4 remove edges 8 and 9, then edges 0 and
            // 1.
            if (index + count > Edges.Count)
            {
                int count1 = Edges.Count - index;
                int count2 = count - count1;

                // The tail is removed first so that the head indices at the front of the list are
                // still valid when they are removed.
                mEdges.RemoveRange(index, count1);
                mEdges.RemoveRange(0, count2);
            }
            else
            {
                mEdges.RemoveRange(index, count);
            }
        }

        /// <summary>
        /// Replaces the specified edges with a new series of edges, doesn't work if you want to
        /// add an edge wrapping around the start of the loop
        /// </summary>
        /// <param name="index">Zero-based index of first edge to remove</param>
        /// <param name="count">Number of edges to remove</param>
        /// <param name="newEdges">New edges to insert in their place</param>
        public void ReplaceEdgesWithWrap(int index, int count, List<Edge2D> newEdges)
        {
            // remove the old edges
            bool loopToInsertAtEnd = index + count > mEdges.Count;
            this.RemoveEdgesWithWrap(index, count);

            int insertAt;
            // A wrapped removal also takes edges from the front, so the new edges go on the end,
            // where they close the loop back onto the surviving first edge.
            if (loopToInsertAtEnd || index >= mEdges.Count - 1) // Allows for a single edge to be replaced by the on function.
            {
                insertAt = mEdges.Count;
                mEdges.AddRange(newEdges);
            }
            else
            {
                // The new edges go at the index, before the edge that now sits at that index once
                // the removal is done.
                insertAt = index;
                mEdges.InsertRange(insertAt, newEdges);
            }

            int lastIndex = insertAt - 1;
            // An insert at position 0 has its preceding edge at the end of the loop, because the
            // loop is closed.
            if (lastIndex == -1) lastIndex = mEdges.Count - 1;
            // The neighbouring edges are moved onto the ends of the new run so that the loop stays
            // connected. This moves the shared vertex objects, not copies of them.
            mEdges[lastIndex].EndVertex.Position = newEdges[0].StartVertex.Position;

            // The index wraps to 0 when the new edges end the list, so the edge that follows them
            // is the first edge of the loop.
            int firstIndex = (insertAt + newEdges.Count) % Edges.Count;
            mEdges[firstIndex].StartVertex.Position = newEdges[newEdges.Count - 1].EndVertex.Position;
        }

        /// <summary>
        /// Removes a single edge from the loop by index
        /// </summary>
        /// <param name="index"></param>
        public void RemoveEdge(int index)
        {
            mEdges.RemoveAt(index);
        }

        /// <summary>
        /// Inserts an edge into a specific position in the loop
        /// </summary>
        /// <param name="index">index to insert edge at</param>
        /// <param name="edge"></param>
        public void InsertEdge(int index, Edge2D edge)
        {
            mEdges.Insert(index, edge);
        }


        /// <summary>
        /// Converts continuous piecewise linear curves defined by a small number of points into a small number of bends.
        /// </summary>
        public void ConvertPieceWiseLinearCurvesIntoArcs()
        {
            List<CurveSegment> segments = new List<CurveSegment>();

            // Get curve segments
            for (int i = 0; i < mEdges.Count; i++)
            {
                // Each segment is the corner at the start of edge i+1, made from three consecutive
                // vertices. Its centre stays null when no circle passes through the points, such
                // as when they lie on one line.
                CurveSegment segment = new CurveSegment();
                // The last edge pairs with the first edge because the loop is closed.
                int nextIndex = i + 1 < mEdges.Count ? i + 1 : 0;
                segment.Edge1 = mEdges[i];
                segment.Edge2 = mEdges[nextIndex];
                Vertex2D vertex1 = segment.Edge1.StartVertex;
                Vertex2D vertex2 = segment.Edge2.StartVertex;
                Vertex2D vertex3 = segment.Edge2.EndVertex;
                Vector2 centre;
                double radius;
                if (Functions.GetCircleFromPoints(vertex1.Position, vertex2.Position, vertex3.Position, out centre, out radius))
                {
                    segment.Centre = centre;
                }
                segments.Add(segment);
            }

            // Form curves from segments by including every second one.
            List<LinearCurve> curves = new List<LinearCurve>();
            LinearCurve currentCurve = null;
            for (int i = 0; i < segments.Count; i++)
            {
                int nextSegmentIndex = i + 1 < segments.Count ? i + 1 : 0;
                CurveSegment segment1 = segments[i];
                CurveSegment segment2 = segments[nextSegmentIndex];

                // Two adjacent corners that agree on roughly the same circle extend the current
                // curve. The segment list is treated as cyclic, so the last segment is tested
                // against the first.
                if (CurveSegment.DoSegmentsFormCurve(segment1, segment2))
                {
                    if (currentCurve == null)
                    {
                        currentCurve = new LinearCurve();
                        curves.Add(currentCurve);
                    }
                    currentCurve.AddSegment(segment1);
                    currentCurve.AddSegment(segment2);
                }
                else
                {
                    if (currentCurve != null)
                    {
                        currentCurve = null;
                        // Once a curve has ended, the next segment is skipped so that it cannot
                        // start a new curve, since it shares an edge with the curve that just
                        // ended.
                        i++;
                    }
                }
            }

            // If there are curves, insert an arc into the main list of edges, and remove those forming the curved 
            // sections but leaving the straight sections.
            if (curves.Count > 0)
            {
                // The whole loop is one curve, so it is replaced by a single full-circle arc. The
                // arc starts and ends at the lowest point of the averaged circle, and only the
                // bevels of the first edge are kept.
                if (curves.Count == 1 && curves[0].Edges.Count == mEdges.Count)
                {
                    // Special case where zero length linear sections come before and after the curve, which results in
                    // fours edges at the start and none at the end since there are zero length linear sections.
                    mEdges.Clear();
                    double radius = curves[0].Radius;
                    Vector2 p = new Vector2(curves[0].Centre.X, curves[0].Centre.Y - radius);
                    Vertex2D v = new Vertex2D(p);
                    Bevel2D startBevel = curves[0].Edges[0].BevelA.Clone();
                    Bevel2D endBevel = curves[0].Edges[0].BevelB.Clone();
                    mEdges.Add(new ArcEdge2D(v, v, curves[0].Centre, curves[0].Direction, startBevel, endBevel));
                }
                else
                {
                    if (curves.Count > 1)
                    {
                        LinearCurve firstCurve = curves[0];
                        LinearCurve lastCurve = curves[curves.Count - 1];
                        // A curve that runs across the start of the list shows up as a last curve
                        // and a first curve sharing a segment, so the two are merged into one.
                        if (firstCurve.Segments[0] == lastCurve.Segments[lastCurve.Segments.Count - 1])
                        {
                            // The first and last segments form an arc and should be combined
                            foreach (CurveSegment segment in firstCurve.Segments)
                            {
                                lastCurve.AddSegment(segment);
                            }
                            curves.Remove(firstCurve);
                        }
                        else if (firstCurve.Edges[0] == lastCurve.Edges[lastCurve.Edges.Count - 1])
                        {
                            // Arcs on either end are at the same edge
                            if (lastCurve.Segments.Count > 2)
                            {
                                lastCurve.Segments.RemoveAt(lastCurve.Segments.Count - 1);
                            }
                            else
                            {
                                curves.Remove(lastCurve);
                            }
                        }
                    }

                    foreach (LinearCurve curve in curves)
                    {
                        // A curve spanning just one edge is not replaced by an arc.
                        if (curve.Edges.Count > 1)
                        {
                            Edge2D edgeBeforeArc = curve.Edges[0];
                            Edge2D edgeAfterArc = curve.Edges[curve.Edges.Count - 1];
                            // The arc is inserted before the first edge of the curve and the
                            // curve's edges are removed after it, so the arc takes their place.
                            // The arc reuses the outer vertex objects, which keeps the
                            // neighbouring edges connected.
                            int index = mEdges.IndexOf(edgeBeforeArc);
                            Bevel2D startBevel = edgeBeforeArc.BevelA.Clone();
                            Bevel2D endBevel = edgeBeforeArc.BevelB.Clone();
                            mEdges.Insert(index, new ArcEdge2D(edgeBeforeArc.StartVertex, edgeAfterArc.EndVertex, curve.Centre, curve.Direction, startBevel, endBevel));
                            foreach (Edge2D edge in curve.Edges)
                            {
                                mEdges.Remove(edge);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks that the loop is fully closed and therefore starts and ends at the same position
        /// only active in debug builds, but methods that call it should continue to call it!
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public void VerifyLoopIsClosed()
        {
            for(int i=0; i<mEdges.Count; i++)
            {
                Edge2D edge1 = mEdges[i];
                Edge2D edge2 = mEdges[(i+1) % mEdges.Count];
                // This compares vertex objects by reference, so edges must share vertex instances.
                // Positions that are equal but held in separate objects will fail the check.
                System.Diagnostics.Debug.Assert(edge1.EndVertex == edge2.StartVertex, "The loop is not fully closed");
            }
        }

        /// <summary>
        /// Calculates the loop area - result will be negative if the loop is clockwise
        /// </summary>
        /// <returns></returns>
        public double GetLoopArea()
        {
            double area = 0.0;
            foreach(Edge2D edge in mEdges)
            {
                Vector2 v0 = edge.StartVertex.Position;
                Vector2 v1 = edge.EndVertex.Position;
				// This is the shoelace sum over the edge chords. Arcs count only as their straight
				// chord here, and the sign follows the loop direction. For example, the
				// anti-clockwise unit square (0,0),(1,0),(1,1),(0,1) gives 1.0.
				area += (v0.X * v1.Y) - (v1.X * v0.Y);
            }
			area /= 2.0;

            return area;
        }
        
        /// <summary>
        /// Gets the centroid of the loop (by calculating the area centriod of points
        /// on the loop, which is more representative of the whole loop)
        /// </summary>
        /// <returns></returns>
        public Vector2 GetLoopCentroid()
        {
            Vector2 centroid = Vector2.Zero;
            double A = 0.0;

            foreach(Edge2D edge in mEdges)
            {
                Vector2 v0 = edge.StartVertex.Position;
                Vector2 v1 = edge.EndVertex.Position;
				// The shoelace polygon centroid uses each term weighted by the midpoint sum,
				// divided by 6 times the signed area. A loop of zero area divides by zero here.
				double x = (v1.X * v0.Y) - (v0.X * v1.Y);
				centroid += (v0 + v1) * x;
                A += x;
            }

            A /= 2.0;
            centroid /= 6.0 * A;

            return centroid;
        }

        /// <summary>
        /// Returns the index of the given edge, plus some (possibly wrapping) add value
        /// </summary>
        /// <param name="edgeIndex"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public int AddToEdgeIndex(int edgeIndex, int value)
        {
            int newIndex = edgeIndex;
            if (value > 0)
            {
                // For example, with 5 edges, index 3 plus 4 gives 7 mod 5, which is 2.
                newIndex = (edgeIndex + value) % Edges.Count;
            }
            else if (value < 0)
            {
                // The step is reduced modulo the count first so that large negative steps wrap
                // correctly. For example, with 5 edges, index 1 minus 7 reduces to minus 2, giving
                // -1, which becomes 4.
                int newValue = -(-value % Edges.Count);
                newIndex = edgeIndex + newValue;
                if (newIndex < 0) newIndex = Edges.Count + newIndex;
            }

            return newIndex;
        }

        /// <summary>
        /// Checks whether any of the vertices of this loop are inside another loop
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool HasAnyVertexInsideOtherLoop(Loop2D other)
        {
            bool pointInside = false;

            List<Vector2> loop2Vectors = new List<Vector2>();
            // Only start vertices are used, so the other loop is tested as a polygon of its
            // chords, and arcs are flattened.
            foreach (Edge2D edge2 in other.Edges) loop2Vectors.Add(edge2.StartVertex.Position);

            foreach (Edge2D edge1 in mEdges)
            {

                // A vertex lying on the other loop's outline may count as inside or outside,
                // depending on the even-odd crossing rule.
                if (PointInPoly2D(loop2Vectors, edge1.StartVertex.Position))
                {
                    pointInside = true;
                    break;
                }
            }

            return pointInside;
        }

        private bool PointInPoly2D(List<Vector2> v, Vector2 p)
        {
            int i, j; j = v.Count - 1;
            bool oddNodes = false;
            for (i = 0; i < v.Count; i++)
            {
                // This is an even-odd ray cast toward +X. The strict Y comparisons on both sides
                // skip horizontal edges, which also keeps the division from being by zero.
                if (v[i].Y > p.Y != v[j].Y > p.Y &&
                (p.X < (v[j].X - v[i].X) * (p.Y - v[i].Y) / (v[j].Y - v[i].Y) + v[i].X))
                    oddNodes = !oddNodes;
                j = i;
            }

            return oddNodes;
        }

        public override string ToString()
        {
            return String.Format("{0} ({1} edges)", GetType().Name, mEdges.Count);
        }

        #endregion

        #region Data

        // List of lines and arcs that make up the loop
        private List<Edge2D> mEdges = new List<Edge2D>();

        // The profile type that this loop represents
        private ProfileType mProfileType = ProfileType.External;

        // Scribe type
        private ScribeType mScribeType = ScribeType.Unknown;

        #endregion
    }
}
