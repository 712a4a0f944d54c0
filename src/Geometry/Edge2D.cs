/*
 * Represents a straight edge between two Vertex2D objects with two bevel slots, and is the base
 * type whose virtual geometry members ArcEdge2D overrides. Bevels are looked up by side from the A
 * and B slots, and their angle and depth give the cut-in distance used to offset the edge for the
 * inner contour. Nearest-point, bounds and intersection queries rest on projecting a point onto
 * the edge, and IntersectsWith picks line-line, line-circle or circle-circle math from the runtime
 * types, then keeps only points within both edges' extents.
 */
namespace TALLENEX.Applications.Cam.Geometry
{
    using System;
    using TALLENEX.Shared.Geometry;

    /// <summary>
    /// Represents a 2D edge on a face.
    /// </summary>
    public class Edge2D
    {
        protected Vertex2D mStartVertex;
        protected Vertex2D mEndVertex;
        protected Bevel2D mBevelA;
        protected Bevel2D mBevelB;
        public double mStackedProfileBevelDistance = 0.0;

        /// <summary>
        /// Creatte a new Edge2D
        /// </summary>
        /// <param name="startVertex">Start vertex.</param>
        /// <param name="endVertex">End vertex.</param>
        public Edge2D(Vertex2D startVertex, Vertex2D endVertex, Bevel2D bevelA, Bevel2D bevelB)
        {
            mStartVertex = startVertex;
            mEndVertex = endVertex;
            mBevelA = bevelA;
            mBevelB = bevelB;
        }

        /// <summary>
        /// Start of edge.
        /// </summary>
        public Vertex2D StartVertex
        {
            get { return mStartVertex; }
            set { mStartVertex = value; }
        }

        /// <summary>
        /// End of edge.
        /// </summary>
        public Vertex2D EndVertex
        {
            get { return mEndVertex; }
            set { mEndVertex = value; }
        }

        /// <summary>
        /// Direction vector.
        /// </summary>
        public Vector2 DirectionVector
        {
            // Not normalized: its length is the edge length, and it points from start to end.
            get { return mEndVertex.Position - StartVertex.Position; }
        }

        /// <summary>
        /// Bevel on side A of edge.
        /// </summary>
        public Bevel2D BevelA { get { return mBevelA; } }

        /// <summary>
        /// Bevel on side B of edge.
        /// </summary>
        public Bevel2D BevelB { get { return mBevelB; } }

        /// <summary>
        /// Flip the position of the vertices around a Y flip line.
        /// </summary>
        /// <param name="plateHeight"></param>
        public virtual void FlipInProfileY(double plateHeight)
        {
            Vector2 startPos = StartVertex.Position;
            Vector2 endPos = EndVertex.Position;

            // Mirrors y as plateHeight - y and swaps which vertex gets which position, so the
            // edge's direction of travel is reversed as well as mirrored.
            StartVertex.Position = new Vector2(endPos.X, plateHeight - endPos.Y);
            EndVertex.Position = new Vector2(startPos.X, plateHeight - startPos.Y);
        }

        public void FlipBevels(double plateDepth)
        {
            // Flips both bevel slots; a bevel with a zero angle ignores the flip.
            mBevelA.FlipSides(plateDepth);
            mBevelB.FlipSides(plateDepth);
        }
        /// <summary>
        /// Whether this edge has a nearside bevel.
        /// </summary>
        /// <returns>Whether has valid nearside bevel</returns>
        public bool HasNearsideBevel()
        {
            return NearsideBevel().IsValid;
        }

        /// <summary>
        /// Get the nearside bevel, if has one.
        /// </summary>
        /// <returns>Nearside bevel, if has one.</returns>
        public Bevel2D NearsideBevel()
        {
            // Slot A wins when both slots qualify. When neither does, a new zero-angle bevel is
            // returned, so callers get a non-null but invalid bevel that is not attached to this
            // edge.
            if (BevelA.IsValid && BevelA.IsOnNearside) return BevelA;
            else if (BevelB.IsValid && BevelB.IsOnNearside) return BevelB;
            else return new Bevel2D();
        }

        /// <summary>
        /// Whether this edge has a farside bevel.
        /// </summary>
        /// <returns>Whether has valid farside bevel.</returns>
        public bool HasFarsideBevel()
        {
            return FarsideBevel().IsValid;
        }

        /// <summary>
        /// Get the farside bevel, if it has one.
        /// </summary>
        /// <returns>Farside bevel, if has one.</returns>
        public Bevel2D FarsideBevel()
        {
            if (BevelA.IsValid && BevelA.IsOnFarside) return BevelA;
            else if (BevelB.IsValid && BevelB.IsOnFarside) return BevelB;
            else return new Bevel2D();
        }



        /// <summary>
        /// Get the bevel cut in distance at the nearside of this edge.
        /// </summary>
        /// <returns>Cut in distance</returns>
        public double GetNearsideBevelCutInDistance(double plateDepth, bool bevelOnOutsideOfEdge)
        {
            double cutInDist = 0.0;
            Bevel2D bevel = NearsideBevel();
            if (bevel.IsValid)
            {
                // Nearside depth is measured from the other face, so the cut-in is the remaining
                // thickness times the tangent of the angle; e.g. plate depth 20, bevel depth 10
                // and 45 degrees give 10. The angle's sign is dropped, and bevelOnOutsideOfEdge
                // alone sets the sign of the result.
                double depth = plateDepth - bevel.Depth;
                cutInDist = depth * Math.Tan(Math.Abs(bevel.AngleRadians));
                if (bevelOnOutsideOfEdge) cutInDist = -cutInDist;
            }

            return cutInDist;
        }

        /// <summary>
        /// Get the bevel cut in distance at the farside of this edge.
        /// </summary>
        /// <returns>Cut in distance</returns>
        public double GetFarsideBevelCutInDistance(double plateDepth, bool bevelOnOutsideOfEdge)
        {
            double cutInDist = 0.0;

            Bevel2D bevel = FarsideBevel();
            if (bevel.IsValid)
            {
                // Farside uses the bevel depth directly: depth 5 at 30 degrees gives about 2.89.
                double depth = bevel.Depth;
                cutInDist = depth * Math.Tan(Math.Abs(bevel.AngleRadians));
                if (bevelOnOutsideOfEdge) cutInDist = -cutInDist;
            }

            return cutInDist;
        }

        public override string ToString()
        {
            // GetType().Name reports the runtime type, so arcs print as ArcEdge2D.
            return string.Format("{0} ({1} -> {2})", GetType().Name, mStartVertex.Position, mEndVertex.Position);
        }

        public virtual bool Matches(Edge2D otherEdge, double matchEdgePositionTolerence)
        {
            // Positions are compared start-to-start and end-to-end, so the same segment running
            // the opposite way does not match.
            bool sameStart = (StartVertex.Position - otherEdge.StartVertex.Position).Length() < matchEdgePositionTolerence;
            bool sameEnd = (EndVertex.Position - otherEdge.EndVertex.Position).Length() < matchEdgePositionTolerence;
            return sameStart && sameEnd;
        }

        public virtual void Reverse()
        {
            // Swaps the positions held by the existing vertex objects rather than the objects
            // themselves, so shared vertices see the change; FlipDirection swaps the references
            // instead.
            Vector2 tempPos = StartVertex.Position;
            Vector2 tempPos2 = EndVertex.Position;
            StartVertex.Position = tempPos2;
            EndVertex.Position = tempPos;
        }

        public virtual Edge2D Clone()
        {
            // Vertices and bevels are cloned through their own Clone methods rather than shared
            // with this edge.
            return new Edge2D(mStartVertex.Clone(), mEndVertex.Clone(), mBevelA.Clone(), mBevelB.Clone());
        }

        public virtual void GrowBy(double amount)
        {
            // Extends both ends along the edge's line by amount; the start moves backwards, so
            // DirectionVector keeps its direction for the second line. E.g. (0,0)-(10,0) grown by
            // 2 becomes (-2,0)-(12,0), and a negative amount shortens it.
            StartVertex.Position -= DirectionVector.GetNormalizedCopy() * amount;
            EndVertex.Position += DirectionVector.GetNormalizedCopy() * amount;
        }

        public virtual void FlipDirection()
        {
            Vertex2D temp = mStartVertex;
            mStartVertex = mEndVertex;
            mEndVertex = temp;
        }

        public virtual Vector2 GetPositionAlongEdge(double fraction)
        {
            // Linear interpolation: fraction 0 is the start and 1 the end; values outside 0..1
            // extrapolate along the line.
            return mStartVertex.Position + fraction * (mEndVertex.Position - mStartVertex.Position);
        }

        /// <summary>
        /// Get the start and end positions of the inner contour at the nearside bevel.
        /// </summary>
        /// <param name="plateDepth"></param>
        /// <param name="bevelOnOutsideOfEdge"></param>
        /// <param name="startPos"></param>
        /// <param name="endPos"></param>
        public virtual void GetNearsideBevelInnerContourStartEnd(double plateDepth, bool bevelOnOutsideOfEdge, out Vector2 startPos, out Vector2 endPos)
        {
            startPos = StartVertex.Position;
            endPos = EndVertex.Position;

            if (HasNearsideBevel())
            {
                double cutInDist = GetNearsideBevelCutInDistance(plateDepth, bevelOnOutsideOfEdge);
                // (dir.Y, -dir.X) is dir turned 90 degrees clockwise, i.e. to the right of travel:
                // for an edge along +X it is (0,-1). Both ends shift by the same vector, so the
                // offset edge stays parallel.
                Vector2 dir = (EndVertex.Position - StartVertex.Position).GetNormalizedCopy();
                Vector2 cutInDir = new Vector2(dir.Y, -dir.X);
                Vector2 cutInVector = cutInDir * cutInDist;
                startPos = startPos + cutInVector;
                endPos = endPos + cutInVector;
            }
        }

        /// <summary>
        /// Get the start and end positions of the inner contour at the farside bevel.
        /// </summary>
        /// <param name="plateDepth"></param>
        /// <param name="bevelOnOutsideOfEdge"></param>
        /// <param name="startPos"></param>
        /// <param name="endPos"></param>
        public virtual void GetFarsideBevelInnerContourStartEnd(double plateDepth, bool bevelOnOutsideOfEdge, out Vector2 startPos, out Vector2 endPos)
        {
            startPos = StartVertex.Position;
            endPos = EndVertex.Position;

            if (HasFarsideBevel())
            {
                double cutInDist = GetFarsideBevelCutInDistance(plateDepth, bevelOnOutsideOfEdge);
                // Same perpendicular offset as the nearside method, using the farside cut-in
                // distance.
                Vector2 dir = (EndVertex.Position - StartVertex.Position).GetNormalizedCopy();
                Vector2 cutInDir = new Vector2(dir.Y, -dir.X);
                Vector2 cutInVector = cutInDir * cutInDist;
                startPos = startPos + cutInVector;
                endPos = endPos + cutInVector;
            }
        }

        public virtual Vector2 NearestPointOnInfiniteEdge(Vector2 p)
        {
            Vector2 diff = p - StartVertex.Position;
            Vector2 diff2 = EndVertex.Position - StartVertex.Position;

            double lenSq = diff2.LengthSquared();
            double numerator = diff % diff2;
            // ratio places the result at start + ratio * (end - start) on the unbounded line
            // through the edge.
            double ratio = numerator / lenSq;

            return StartVertex.Position + diff2 * ratio;
        }

        /// <summary>
        /// Get the nearest point on a finite version of the edge.
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public virtual Vector2 NearestPointOnFiniteEdge(Vector2 p)
        {
            Vector2 diff = p - StartVertex.Position;
            Vector2 diff2 = EndVertex.Position - StartVertex.Position;

            double lenSq = diff2.LengthSquared();
            double numerator = diff % diff2;
            double ratio = numerator / lenSq;

            // The finite version clamps: a ratio below 0 returns the start, above 1 the end, and
            // otherwise the projected point.
            if (ratio < 0.0) return StartVertex.Position;
            if (ratio > 1.0) return EndVertex.Position;

            return StartVertex.Position + diff2 * ratio;
        }

        public virtual Vector2[] GetBounds()
        {
            Vector2[] bounds = new Vector2[2];
            // bounds[0] gets the minimum X and Y and bounds[1] the maximum, forming the
            // axis-aligned box of the two endpoints.
            bounds[0].X = Math.Min(StartVertex.Position.X, EndVertex.Position.X);
            bounds[1].X = Math.Max(StartVertex.Position.X, EndVertex.Position.X);
            bounds[0].Y = Math.Min(StartVertex.Position.Y, EndVertex.Position.Y);
            bounds[1].Y = Math.Max(StartVertex.Position.Y, EndVertex.Position.Y);
            return bounds;
        }

        public bool IntersectsWith(Edge2D otherEdge, out Vector2[] intersectPoints, double tolerence)
        {
            bool foundIntersectionA, foundIntersectionB;
            Vector2 intersectPointA, intersectPointB;

            Vector2 line1p1 = StartVertex.Position;
            Vector2 line1p2 = EndVertex.Position;

            Vector2 line2p1 = otherEdge.StartVertex.Position;
            Vector2 line2p2 = otherEdge.EndVertex.Position;

            double OutA, OutB;

            //
            // Use different math to find intersections for arc edges
            //
            ArcEdge2D arc1 = null, arc2 = null;
            Vector2 lineStart = Vector2.Zero, lineDirection = Vector2.Zero;

            // These cases pick the math: arc-arc uses both circles, arc-line takes the line from
            // whichever edge is straight as a start point plus a unit direction, and line-line
            // leaves arc1 and arc2 null.
            if (this is ArcEdge2D && otherEdge is ArcEdge2D)
            {
                arc1 = this as ArcEdge2D;
                arc2 = otherEdge as ArcEdge2D;
            }
            else if (this is ArcEdge2D)
            {
                arc1 = this as ArcEdge2D;
                lineStart = line2p1;
                lineDirection = (line2p2 - line2p1).GetNormalizedCopy();
            }
            else if (otherEdge is ArcEdge2D)
            {
                arc1 = otherEdge as ArcEdge2D;
                lineStart = line1p1;
                lineDirection = (line1p2 - line1p1).GetNormalizedCopy();
            }

            foundIntersectionA = foundIntersectionB = false;
            intersectPointA = intersectPointB = Vector2.Zero;

            //
            // Intersect Arc with Line
            //
            if (arc1 != null && arc2 == null)
            {
                // Circle-line math works on the full circle and the unbounded line, so each
                // candidate is kept only if it lies within the extents of both edges.
                if (Functions.LineIntersectsWithCircle(lineStart, lineDirection, arc1.Centre, arc1.Radius, out intersectPointA, out intersectPointB))
                {
                    foundIntersectionA = PointOnEdgeAndWithinExtents(intersectPointA, tolerence) && otherEdge.PointOnEdgeAndWithinExtents(intersectPointA, tolerence);
                    foundIntersectionB = PointOnEdgeAndWithinExtents(intersectPointB, tolerence) && otherEdge.PointOnEdgeAndWithinExtents(intersectPointB, tolerence);
                }
            }

            //
            // Intersect arc with arc
            //
            else if (arc1 != null && arc2 != null)
            {
                if (Functions.CircleIntersectsWithCircle(arc1.Centre, arc1.Radius, arc2.Centre, arc2.Radius, out intersectPointA, out intersectPointB))
                {
                    foundIntersectionA = PointOnEdgeAndWithinExtents(intersectPointA, tolerence) && otherEdge.PointOnEdgeAndWithinExtents(intersectPointA, tolerence);
                    foundIntersectionB = PointOnEdgeAndWithinExtents(intersectPointB, tolerence) && otherEdge.PointOnEdgeAndWithinExtents(intersectPointB, tolerence);
                }
            }

            //
            // Intersect line with line
            //
            else
            {
                // Two lines give at most one point, built from fraction OutA along this edge and
                // then checked against both edges' extents.
                if (Functions.LineLineIntersectionFractions2D(line1p1, line1p2, line2p1, line2p2, out OutA, out OutB, tolerence))
                {
                    intersectPointA = StartVertex.Position + (EndVertex.Position - StartVertex.Position) * OutA;
                    foundIntersectionA = PointOnEdgeAndWithinExtents(intersectPointA, tolerence) && otherEdge.PointOnEdgeAndWithinExtents(intersectPointA, tolerence);
                }
            }

            // The array holds one or two points, or is null when none survives; the return value
            // reports whether it is non-null.
            if (foundIntersectionA && foundIntersectionB) intersectPoints = new Vector2[] { intersectPointA, intersectPointB };
            else if (foundIntersectionA) intersectPoints = new Vector2[] { intersectPointA };
            else if (foundIntersectionB) intersectPoints = new Vector2[] { intersectPointB };
            else intersectPoints = null;

            return intersectPoints != null;
        }

        public bool PointOnEdgeAndWithinExtents(Vector2 p, double tolerence = 0.000001)
        {
            // will return the nearest point on the infinite line.
            Vector2 pNearestInfinite = NearestPointOnInfiniteEdge(p);

            // will return the same point unless it exceeds maxDistance
            Vector2 pNearest = NearestPointOnFiniteEdge(p);

            // Compares the nearest point on the unbounded line or circle with the nearest point on
            // the bounded edge; they coincide when p's projection falls within the edge, so offset
            // is zero inside and grows as the projection overruns an end. Only the position along
            // the edge is tested here; p's distance from the line or circle does not enter.
            double offset = (pNearest - pNearestInfinite).Length();

            return offset <= tolerence;
        }
    }
}
