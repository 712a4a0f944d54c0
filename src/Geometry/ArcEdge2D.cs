/*
 * Models a circular arc between two vertices, defined by a centre and a turning direction, on top
 * of the straight Edge2D base. Sweep angle, radius and points along the arc are all worked out on
 * demand from the vertex positions and the centre, so moving a vertex or the centre changes every
 * derived value. Point-on-edge, nearest-point and bounds queries first work on the full circle and
 * then limit the result to the swept part by comparing polar angles around the centre.
 * GetArcSegments and GetTessellatedPositions turn the arc into straight chords through
 * GetPositionAlongEdge, and the overrides keep the centre and direction consistent when the edge
 * is reversed, mirrored or cloned.
 */
namespace TALLENEX.Applications.Cam.Geometry
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TALLENEX.Shared.Geometry;

    /// <summary>
    /// Arc Edge
    /// </summary>
    public class ArcEdge2D : Edge2D
    {
        private Vector2 mCentre;
        /// <summary>
        /// Turning sense from start to end; it decides which of the two possible arcs between the
        /// vertices is meant, and every angle calculation below reads it.
        /// </summary>
        private CurveDirection mDirection;

        /// <summary>
        /// Create a new ArcEdge.
        /// </summary>
        /// <param name="startVertex">Start vertex.</param>
        /// <param name="endVertex">End vertex.</param>
        /// <param name="centre">Centre of the arc.</param>
        /// <param name="direction">Curve direction.</param>
        public ArcEdge2D(Vertex2D startVertex, Vertex2D endVertex, Vector2 centre, CurveDirection direction, Bevel2D bevelA, Bevel2D bevelB) : base(startVertex, endVertex, bevelA, bevelB)
        {
            mCentre = centre;
            mDirection = direction;
        }

        /// <summary>
        /// Centre of arc.
        /// </summary>
        public Vector2 Centre
        {
            get { return mCentre; }
            set { mCentre = value; }
        }

        public CurveDirection Direction
        {
            get { return mDirection; }
            set { mDirection = value; }
        }

        /// <summary>
        /// Radius of arc
        /// </summary>
        public double Radius
        {
            get
            {
                // Averages the two centre distances, so a centre that is slightly off-equidistant
                // still gives one radius; e.g. distances 9.9 and 10.1 give 10.0.
                double distToStart = mStartVertex.Position.DistanceToPoint(mCentre);
                double distToEnd = mEndVertex.Position.DistanceToPoint(mCentre);
                return (distToStart + distToEnd) / 2.0;
            }
        }

        /// <summary>
        /// Angle of arc in degrees.
        /// </summary>
        public double AngleDegrees
        {
            get
            {
                // Coincident endpoints are taken as a full circle, since the angle difference
                // below would otherwise be zero.
                if (IsCircle)
                {
                    return 360.0;
                }
                else
                {
                    // Sweep is measured from start to end around the centre: the raw difference is
                    // wrapped into [0, 2π) as the anticlockwise sweep and replaced by its
                    // complement for clockwise arcs. With centre (0,0), start (1,0) and end (0,1)
                    // this gives 90 anticlockwise and 270 clockwise.
                    double angleA = Math.Atan2(mStartVertex.Position.Y - mCentre.Y, mStartVertex.Position.X - mCentre.X);
                    double angleB = Math.Atan2(mEndVertex.Position.Y - mCentre.Y, mEndVertex.Position.X - mCentre.X);
                    double angleC = angleB - angleA;
                    if (angleC < 0.0) angleC += 2.0 * Math.PI;
                    if (mDirection == CurveDirection.Clockwise) angleC = 2.0 * Math.PI - angleC;
                    return angleC * 180.0 / Math.PI;
                }
            }
        }

        /// <summary>
        /// Angle of arc in degrees, anticlockwise +ve angle.
        /// </summary>
        public double SignedAngleDegrees
        {
            // E.g. a clockwise 90 degree arc gives -90; GetPositionAlongEdge uses the sign to step
            // in the arc's own direction.
            get { return mDirection == CurveDirection.AntiClockwise ? AngleDegrees : -AngleDegrees; }
        }

        /// <summary>
        /// Angle from centre to startvertex.
        /// </summary>
        public double StartAngleDegrees
        {
            get
            {
                Vector2 v = mStartVertex.Position - mCentre;
                // Atan2 gives the polar angle in the range -180 to 180 degrees, measured
                // anticlockwise from the +X axis.
                double angle = Math.Atan2(v.Y, v.X) * 180.0 / Math.PI;
                return angle;
            }
        }

        /// <summary>
        /// Angle from centre to end vertex.
        /// </summary>
        public double EndAngleDegrees
        {
            get
            {
                Vector2 v = mEndVertex.Position - mCentre;
                double angle = Math.Atan2(v.Y, v.X) * 180.0 / Math.PI;
                return angle;
            }
        }

        /// <summary>
        /// Whether this edge represents a circle (start pos = end pos)
        /// </summary>
        public bool IsCircle
        {
            get
            {
                // Uses exact equality, so endpoints that differ only by rounding are treated as an
                // arc, not a circle.
                return (mStartVertex.Position == mEndVertex.Position);
            }
        }

        /// <summary>
        /// Whether the given point is on the edge.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool PointOnEdge(Vector2 point, double tolerance)
        {
            // The point must first lie within tolerance of the circle through the arc; only then
            // is its angular position checked.
            if (Math.Abs(Radius - point.DistanceToPoint(mCentre)) < tolerance)
            {
                if (IsCircle)
                {
                    return true;
                }

                // Points near either endpoint are accepted before the angle test, so tolerance at
                // the ends is measured as a distance rather than as an angle.
                if (point.DistanceToPoint(mStartVertex.Position) < tolerance ||
                    point.DistanceToPoint(mEndVertex.Position) < tolerance)
                {
                    return true;
                }

                // The point's sweep from the start is wrapped and direction-adjusted exactly as in
                // AngleDegrees, so it can be compared directly with the arc's sweep: for a 90
                // degree anticlockwise arc starting at 0 degrees, a point at 45 degrees gives 45
                // (accepted) and one at 180 gives 180 (rejected).
                double angleA = Math.Atan2(mStartVertex.Position.Y - mCentre.Y, mStartVertex.Position.X - mCentre.X);
                double angleB = Math.Atan2(point.Y - mCentre.Y, point.X - mCentre.X);
                double angle = angleB - angleA;
                if (angle < 0.0) angle += 2.0 * Math.PI;
                if (mDirection == CurveDirection.Clockwise) angle = 2.0 * Math.PI - angle;

                if (Math.Abs(angle * 180.0 / Math.PI) <= Math.Abs(SignedAngleDegrees))
                {
                    return true;
                }
            }

            return false;
        }

        public List<Edge2D> GetArcSegments()
        {
            List<Edge2D> segments = new List<Edge2D>();

            // Segment count grows with both arc length (one per 48 units) and sweep (ten per half
            // turn), with a minimum of 5. E.g. radius 100 and 90 degrees: max(157.1/48 = 3.27, 5)
            // gives 5; a full circle of radius 100 gives max(13.09, 20) = 20.
            double angle = Math.Abs(SignedAngleDegrees) * Math.PI/180.0;
            int numSegments = (int)Math.Ceiling(Math.Max(Radius * angle / 48.0, 10.0 * angle / Math.PI));
            numSegments = Math.Max(numSegments, 5);

            Vector2 prevp = mStartVertex.Position;
            for (int i=1; i<=numSegments; i++)
            {
                double fraction = (double)i / (double)numSegments;
                Vector2 p = GetPositionAlongEdge(fraction);
                // Each chord starts where the previous one ended, so the chords share end
                // positions, but each gets its own new Vertex2D objects and cloned bevels.
                Edge2D seg = new Edge2D(new Vertex2D(prevp), new Vertex2D(p), mBevelA.Clone(), mBevelB.Clone());
                segments.Add(seg);
                prevp = p;
            }

            return segments;
        }

        //
        // Overridden Edge2D functions
        /////////////////////////////////////////////

        public override bool Matches(Edge2D otherEdge, double matchEdgePositionTolerence)
        {
            // Requires the base test (start and end each within tolerance, same orientation), that
            // the other edge is also an arc, then an equal radius within tolerance and the same
            // direction.
            bool sameType = base.Matches(otherEdge, matchEdgePositionTolerence);
            ArcEdge2D otherArcEdge = otherEdge as ArcEdge2D;
            sameType &= (otherArcEdge != null);
            if (sameType)
            {
                sameType &= (Math.Abs(Radius - otherArcEdge.Radius) < matchEdgePositionTolerence);
                sameType &= (Direction == otherArcEdge.Direction);
            }
            return sameType;
        }

        public override void Reverse()
        {
            // Swaps the positions inside the existing vertex objects, so anything holding those
            // vertices sees the change, and flips the direction so the same points of the circle
            // stay covered.
            Vector2 tempPos = StartVertex.Position;
            Vector2 tempPos2 = EndVertex.Position;
            StartVertex.Position = tempPos2;
            EndVertex.Position = tempPos;
            mDirection = (Direction == CurveDirection.Clockwise) ? CurveDirection.AntiClockwise : CurveDirection.Clockwise;
        }

        public override Edge2D Clone()
        {
            // Builds a new arc from cloned vertices and bevels; the centre is a Vector2 value and
            // is copied with it.
            return new ArcEdge2D(mStartVertex.Clone(), mEndVertex.Clone(), mCentre, mDirection, mBevelA.Clone(), mBevelB.Clone());
        }

        public override void GrowBy(double amount)
        {
            // Each vertex is pushed along its own radial direction away from the centre by amount
            // (inward for a negative amount); the centre stays put, so the radius changes by
            // amount rather than the arc growing along its curve.
            Vector2 startDir = (mStartVertex.Position - mCentre).GetNormalizedCopy();
            Vector2 endDir = (mEndVertex.Position - mCentre).GetNormalizedCopy();

            mStartVertex.Position += startDir * amount;
            mEndVertex.Position += endDir * amount;
        }

        public override void FlipInProfileY(double plateHeight)
        {
            // The base call mirrors both vertices (y becomes plateHeight - y) and swaps start and
            // end; mirroring reverses the turning sense and the swap reverses it back, so only the
            // centre needs mirroring and Direction is left as it is.
            base.FlipInProfileY(plateHeight);
            mCentre = new Vector2(mCentre.X, plateHeight - mCentre.Y);
        }

        public override void FlipDirection()
        {
            // Unlike Reverse, this swaps the vertex references themselves and leaves each Vertex2D
            // object's position untouched.
            Vertex2D temp = mStartVertex;
            mStartVertex = mEndVertex;
            mEndVertex = temp;
            mDirection = (mDirection == CurveDirection.AntiClockwise) ? CurveDirection.Clockwise : CurveDirection.AntiClockwise;
        }

        /// <summary>
        /// Get the start and end positions of the inner contour at the nearside bevel.
        /// </summary>
        /// <param name="plateDepth"></param>
        /// <param name="bevelOnOutsideOfEdge"></param>
        /// <param name="startPos"></param>
        /// <param name="endPos"></param>
        public override void GetNearsideBevelInnerContourStartEnd(double plateDepth, bool bevelOnOutsideOfEdge, out Vector2 startPos, out Vector2 endPos)
        {
            startPos = StartVertex.Position;
            endPos = EndVertex.Position;

            if (HasNearsideBevel())
            {
                // Cut-in distance comes from the base class; positive values move each endpoint
                // outward along its radius from the centre, and negative values (bevel on outside)
                // move it toward the centre.
                double cutInDist = GetNearsideBevelCutInDistance(plateDepth, bevelOnOutsideOfEdge);
                double sign = 0.0;
                double angleStart = StartAngleDegrees;
                double angleEnd = EndAngleDegrees;
                angleStart *= Math.PI / 180.0;
                angleEnd *= Math.PI / 180.0;
                sign *= Math.PI / 180.0;

                // Once converted back from degrees, these are unit vectors from the centre through
                // each vertex, so the offset is radial rather than perpendicular to a chord as in
                // the straight-edge version.
                Vector2 startDir = new Vector2(Math.Cos(angleStart + sign), Math.Sin(angleStart + sign));
                Vector2 endDir = new Vector2(Math.Cos(angleEnd + sign), Math.Sin(angleEnd + sign));

                Vector2 startOffset = startDir * cutInDist;
                Vector2 endOffset = endDir * cutInDist;

                startPos += startOffset;
                endPos += endOffset;
            }
        }

        /// <summary>
        /// Get the start and end positions of the inner contour at the farside bevel.
        /// </summary>
        /// <param name="plateDepth"></param>
        /// <param name="bevelOnOutsideOfEdge"></param>
        /// <param name="startPos"></param>
        /// <param name="endPos"></param>
        public override void GetFarsideBevelInnerContourStartEnd(double plateDepth, bool bevelOnOutsideOfEdge, out Vector2 startPos, out Vector2 endPos)
        {
            startPos = StartVertex.Position;
            endPos = EndVertex.Position;

            if (HasFarsideBevel())
            {
                // Same radial offset as the nearside method, but the distance comes from the
                // farside bevel.
                double cutInDist = GetFarsideBevelCutInDistance(plateDepth, bevelOnOutsideOfEdge);
                double sign = 0.0;
                double angleStart = StartAngleDegrees;
                double angleEnd = EndAngleDegrees;
                angleStart *= Math.PI / 180.0;
                angleEnd *= Math.PI / 180.0;
                sign *= Math.PI / 180.0;

                Vector2 startDir = new Vector2(Math.Cos(angleStart + sign), Math.Sin(angleStart + sign));
                Vector2 endDir = new Vector2(Math.Cos(angleEnd + sign), Math.Sin(angleEnd + sign));

                Vector2 startOffset = startDir * cutInDist;
                Vector2 endOffset = endDir * cutInDist;

                startPos += startOffset;
                endPos += endOffset;
            }
        }

        public override Vector2 GetPositionAlongEdge(double fraction)
        {
            Vector2 offset = mStartVertex.Position - mCentre;
            double startAngle = Math.Atan2(offset.Y, offset.X);

            // angle to position
            double angle = startAngle + fraction * (SignedAngleDegrees * Math.PI / 180.0);
            // Start angle plus a fraction of the signed sweep: fraction 0 gives the start, 1 the
            // end and 0.5 the midpoint; e.g. on a clockwise 90 degree arc starting at 0 degrees,
            // fraction 0.5 lands at -45 degrees. The averaged Radius is used, so the endpoints
            // come back exactly only when both vertices are the same distance from the centre.
            Vector2 pos = mCentre + Radius * new Vector2(Math.Cos(angle), Math.Sin(angle));

            return pos;
        }

        public override Vector2 NearestPointOnInfiniteEdge(Vector2 p)
        {
            // Projects p radially onto the full circle, ignoring the arc's extent.
            Vector2 dirVector = (p - mCentre).GetNormalizedCopy();
            return Centre + dirVector * Radius;
        }

        /// <summary>
        /// Get the nearest point on edge to point p
        /// </summary>
        /// <param name="p">Point P</param>
        /// <returns>Nearest point on edge.</returns>
        public override Vector2 NearestPointOnFiniteEdge(Vector2 p)
        {
            // special case, check if p is a vertex.
            if (p == StartVertex.Position) return p;
            else if (p == EndVertex.Position) return p;

            // Exact vertex matches return early; otherwise p is projected onto the circle and, for
            // a true arc, limited to the swept part.
            Vector2 closestPointOnCircle = NearestPointOnInfiniteEdge(p);

            if (IsCircle) return closestPointOnCircle;

            // check if its on the arc section
            return NearestPositionOnArcFromPositionOnCircle(closestPointOnCircle);
        }

        public List<Vector2> GetTessellatedPositions()
        {
            List<Vector2> points = new List<Vector2>();

            // Same segment count as GetArcSegments, but returns numSegments + 1 positions
            // including both ends, e.g. 6 positions for a 5-segment arc.
            double angle = Math.Abs(SignedAngleDegrees) * Math.PI/180.0;
            int numSegments = (int)Math.Ceiling(Math.Max(Radius * angle / 48.0, 10.0 * angle / Math.PI));
            numSegments = Math.Max(numSegments, 5);

            for (int i=0;i<=numSegments;i++)
            {
                double fraction = (double)i / (double)numSegments;
                points.Add(GetPositionAlongEdge(fraction));
            }

            return points;
        }

        /// <summary>
        /// Get the nearest position on arc from a position on the circle
        /// </summary>
        /// <param name="positionOnCircle"></param>
        /// <returns></returns>
        private Vector2 NearestPositionOnArcFromPositionOnCircle(Vector2 positionOnCircle)
        {
            // Get the 2 points
            double startAngle = Math.Atan2(mStartVertex.Position.Y - mCentre.Y, mStartVertex.Position.X - mCentre.X) * 180.0 / Math.PI;
            // All three angles are in degrees; negative Atan2 results are shifted into [0, 360)
            // below so the interval comparisons work within one turn.
            double endAngle = Math.Atan2(mEndVertex.Position.Y - mCentre.Y, mEndVertex.Position.X - mCentre.X) * 180.0 / Math.PI;
            double query = Math.Atan2(positionOnCircle.Y - mCentre.Y, positionOnCircle.X - mCentre.X) * 180.0 / Math.PI;

            double startAngleOriginal = startAngle;
            double endAngleOriginal = endAngle;
            double queryOriginal = query;

            // Normalize angles
            while (startAngle < 0.0) startAngle += 360.0;
            while (endAngle < 0.0) endAngle += 360.0;
            while (query < 0.0) query += 360.0;

            // deltaA and deltaB are the angular gaps from the query to the start and end angles;
            // both stay zero when the query lies inside the swept range, which signals that the
            // point is returned unchanged.
            double deltaA = 0.0, deltaB = 0.0;

            // Clockwise travel decreases the angle, so when endAngle > startAngle the arc wraps
            // through 0 and the interval strictly between start and end is the part not covered.
            if (mDirection == CurveDirection.Clockwise)
            {
                // --------------->[Start angle A]---------->[End angle B]------------->
                if (endAngle > startAngle)
                {
                    if (query > startAngle && query < endAngle)
                    {
                        deltaA = query - startAngle;
                        deltaB = endAngle - query;
                    }
                    else
                    {
                        // do nothing as the query position is between the 2 angles.
                    }
                }
                else
                {
                    // <---------------[End angle B]<-----------------[Start angle A]<--------------
                    if (query < endAngle)
                    {
                        deltaB = endAngle - query;
                        deltaA = 360.0 - startAngle + query;
                    }
                    else if (query > startAngle)
                    {
                        deltaB = endAngle + (360.0 - query);
                        deltaA = query - startAngle;
                    }
                    else
                    {
                        // do nothing as the query position lies between the two angles.
                    }
                }
            }
            else
            {
                // <---------------[Start angle A]<------------[End angle B]<--------------
                if (endAngle > startAngle)
                {
                    // Anticlockwise with endAngle > startAngle covers exactly [start, end], so
                    // queries below start or above end are outside. E.g. start 0, end 90, query
                    // 180: deltaA = 0 + 360 - 180 = 180 and deltaB = 180 - 90 = 90, so the end
                    // vertex is returned.
                    if (query < startAngle)
                    {
                        deltaA = startAngle - query;
                        deltaB = 360.0 - endAngle + query;
                    }
                    else if (query > endAngle)
                    {
                        deltaA = startAngle + (360.0 - query);
                        deltaB = query - endAngle;
                    }
                    else
                    {
                        // do nothing as the query position lies between the two angles.
                    }

                }
                else
                {
                    // --------------->[End angle B]------------[Start angle A]----------------->
                    if (query > endAngle && query < startAngle)
                    {
                        deltaB = query - endAngle;
                        deltaA = startAngle - query;
                    }
                    else
                    {
                        // do nothing as the query position lies between the two angles.
                    }
                }
            }

            if (deltaA == 0.0 && deltaB == 0.0)
            {
                return positionOnCircle;
            }
            else
            {
                // Outside the arc, the endpoint with the smaller angular gap is chosen; on a tie
                // the end vertex is returned.
                return deltaA < deltaB ? mStartVertex.Position : mEndVertex.Position;
            }
        }

        public override Vector2[] GetBounds()
        {
            Vector2[] bounds = new Vector2[2];

            Vector2 p11, p12, p21, p22;

            double rad = Radius;
            // The four axis-extreme points of the circle are the only places an arc can reach
            // beyond its endpoints. Each is moved onto the arc, so one outside the sweep collapses
            // to an endpoint and adds nothing new.
            p11 = mCentre + new Vector2(-rad, 0.0);
            p12 = mCentre + new Vector2( rad, 0.0);
            p21 = mCentre + new Vector2(0.0, -rad);
            p22 = mCentre + new Vector2(0.0,  rad);

            Vector2[] closestPoints = new Vector2[4];
            closestPoints[0] = NearestPositionOnArcFromPositionOnCircle(p11);
            closestPoints[1] = NearestPositionOnArcFromPositionOnCircle(p12);
            closestPoints[2] = NearestPositionOnArcFromPositionOnCircle(p21);
            closestPoints[3] = NearestPositionOnArcFromPositionOnCircle(p22);
            // A full circle has no swept range to limit to, so the raw extremes are used.
            if (IsCircle) closestPoints = new Vector2[] { p11, p12, p21, p22 };


            // bounds[0] is the minimum corner and bounds[1] the maximum; both start from the
            // endpoints and are then widened by the four arc extremes.
            bounds[0] = bounds[1] = mStartVertex.Position;
            bounds[0].X = Math.Min(bounds[0].X, mEndVertex.Position.X);
            bounds[0].Y = Math.Min(bounds[0].Y, mEndVertex.Position.Y);
            bounds[1].X = Math.Max(bounds[1].X, mEndVertex.Position.X);
            bounds[1].Y = Math.Max(bounds[1].Y, mEndVertex.Position.Y);

            for (int i=0;i<4;i++)
            {
                bounds[0].X = Math.Min(bounds[0].X, closestPoints[i].X);
                bounds[0].Y = Math.Min(bounds[0].Y, closestPoints[i].Y);
                bounds[1].X = Math.Max(bounds[1].X, closestPoints[i].X);
                bounds[1].Y = Math.Max(bounds[1].Y, closestPoints[i].Y);
            }
            return bounds;
        }
    }
}
