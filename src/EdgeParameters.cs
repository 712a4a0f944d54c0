/*
 * Stores the shape of one matched profile edge. A line is kept as a delta vector, and an arc as a
 * start angle, end angle, radius and direction. Each also keeps the two bevels taken from the
 * matched edge and the EdgePattern whose Match built it. GenerateEdge turns these relative values
 * back into a positioned Edge2D or ArcEdge2D, while GetBounds and GetStartToEndDelta measure the
 * shape without a real position. The flip and mirror methods build reflected copies for the
 * opposite side or face, using static arc-angle helpers that EdgePattern.cs also calls.
 * AreVectorsSame compares geometry and AreBevelsSame compares bevels within a small tolerance.
 */
using System;
using System.Linq;
using TALLENEX.Shared.Geometry;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Shared.Utility;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// Base for the stored shape of one edge; subclasses keep the geometry, while the pattern
    /// reference and the two bevels live here.
    /// </summary>
    public abstract class EdgeParameters
    {
        /// <summary>
        /// First and second bevel of the edge; the constructor fills both with fresh Bevel2D
        /// objects, so neither is null unless a setter assigns null.
        /// </summary>
        private Pair<Bevel2D, Bevel2D> mBevels;
        
        /// <summary>
        /// Implementations return a new object with cloned bevels; the pattern reference is passed
        /// along as is.
        /// </summary>
        public abstract EdgeParameters Clone();
        /// <summary>
        /// Gives the edge's extent as points measured from the edge's start point; both subclasses
        /// build it through GenerateEdge with bounds checking disabled.
        /// </summary>
        public abstract void GetBounds(out Vector2[] bounds);
        /// <summary>
        /// Vector from the edge's start point to its end point; for an arc this is the chord and
        /// ignores the curve direction.
        /// </summary>
        public abstract Vector2 GetStartToEndDelta();
        public abstract EdgeParameters GenerateXFlippedCopy();
        public abstract EdgeParameters GenerateYFlippedCopy();
        /// <summary>
        /// Sides in Left or Right mirror the shape horizontally, every other side vertically; with
        /// flipBevels set, both bevels are also flipped through the plate depth.
        /// </summary>
        public abstract EdgeParameters GenerateMirroredSharedFaceCopy(CopeSide fromSide, bool flipBevels, double plateDepth);
        // "disablePieceBoundsCheck" - sometimes when generating a mirrored copy of a shared cope, the first line/arc can be partially 
        // off the piece - this is OK, as it the copying procedure adjusts them all so they're finally in bounds - in this is case disablePieceBoundsCheck needs to be true, 
        // otherwise valid legimate copes will appear to have these off bounds lines!
        public abstract Edge2D GenerateEdge(Vector2 pos, Vector2 faceSize, bool disablePieceBoundsCheck);
        /// <summary>
        /// Compares only geometry, never bevels or pattern; an object of the other subclass always
        /// compares as different.
        /// </summary>
        public abstract bool AreVectorsSame(EdgeParameters other);

        /// <summary>
        /// Pattern that matched this edge; nothing here checks it for null, and every copy receives
        /// the same reference.
        /// </summary>
        protected EdgePattern mPattern = null;
        public EdgeParameters(EdgePattern pattern)
        {
            mBevels = new Pair<Bevel2D, Bevel2D>(new Bevel2D(), new Bevel2D());
            mPattern = pattern;
        }

        public EdgePattern Pattern
        {
            get { return mPattern; }
        }

        public Bevel2D FirstBevel
        {
            get { return mBevels.First; }
            set { mBevels.First = value; }
        }

        public Bevel2D SecondBevel
        {
            get { return mBevels.Second; }
            set { mBevels.Second = value; }
        }

        /// <summary>
        /// True when the bevel pairs agree either in order or swapped, so the same edge described
        /// from its other end still compares equal.
        /// </summary>
        public virtual bool AreBevelsSame(EdgeParameters other)
        {
            bool bevelsSame = false;
            // Angle and depth must each differ by less than 0.00001; for example 45.000004 against
            // 45.0 passes, 45.00002 against 45.0 does not.
            double angleTolerence = 0.00001;
            double depthTolerence = 0.00001;

            // Same-order check: angle and depth of the first bevels must both agree, and likewise
            // for the second bevels.
            bool firstToFirst =
                (System.Math.Abs(other.FirstBevel.AngleDegrees - FirstBevel.AngleDegrees) < angleTolerence &&
                System.Math.Abs(other.FirstBevel.Depth - FirstBevel.Depth) < depthTolerence);

            bool secondToSecond =
                (System.Math.Abs(other.SecondBevel.AngleDegrees - SecondBevel.AngleDegrees) < angleTolerence &&
                System.Math.Abs(other.SecondBevel.Depth - SecondBevel.Depth) < depthTolerence);

            if (firstToFirst && secondToSecond)
            {
                bevelsSame = true;
            }
            else
            {
                // check bevels opposite way
                bool firstToSecond =
                    (System.Math.Abs(other.SecondBevel.AngleDegrees - FirstBevel.AngleDegrees) < angleTolerence &&
                    System.Math.Abs(other.SecondBevel.Depth - FirstBevel.Depth) < depthTolerence);

                // Swapped check: this object's second bevel against the other's first; both halves
                // of the swap must hold.
                bool secondToFirst =
                    (System.Math.Abs(other.FirstBevel.AngleDegrees - SecondBevel.AngleDegrees) < angleTolerence &&
                    System.Math.Abs(other.FirstBevel.Depth - SecondBevel.Depth) < depthTolerence);

                if (firstToSecond && secondToFirst)
                {
                    bevelsSame = true;
                }
            }

            return bevelsSame;
        }
    }

    /// <summary>
    /// Straight edge stored only as a vector from start to end, with no position of its own.
    /// </summary>
    public class LineEdgeParameters : EdgeParameters
    {
        private Vector2 mVector;
        public LineEdgeParameters(EdgePattern pattern, Vector2 edgeVector)
            : base(pattern)
        {
            mVector = edgeVector;
        }

        public Vector2  Vector
        {
            get { return mVector; }
            set { mVector = value; }
        }
        public double VectorX
        {
            get { return mVector.X; }
            set { mVector.X = value; }
        }
        public double VectorY
        {
            get { return mVector.Y; }
            set { mVector.Y = value; }
        }
        /// <summary>
        /// Measured from the +Y axis toward +X because X is passed to Atan2 first: (0,1) gives 0,
        /// (1,0) gives 90, (0,-1) gives 180 and (-1,0) gives -90, so results lie in -180 to 180.
        /// </summary>
        public double AngleDegrees
        {
            get
            {
                return System.Math.Atan2(mVector.X, mVector.Y) * (180.0 / System.Math.PI);
            }
        }

        public override EdgeParameters Clone()
        {
            LineEdgeParameters cloned = new LineEdgeParameters(mPattern, mVector);
            cloned.FirstBevel = FirstBevel.Clone();
            cloned.SecondBevel = SecondBevel.Clone();
            return cloned;
        }

        public override Vector2 GetStartToEndDelta()
        {
            return Vector;
        }

        public override void GetBounds(out Vector2[] bounds)
        {
            // Starts the line at the origin with an unbounded face and the check off, so no upper
            // snapping occurs and Cope.LastError is untouched; a negative coordinate within 0.025
            // of zero is still snapped to zero.
            Edge2D edge = GenerateEdge(Vector2.Zero, new Vector2(double.MaxValue, double.MaxValue), true);
            bounds = edge.GetBounds();
        }

        public override EdgeParameters GenerateXFlippedCopy()
        {
            // Negating X mirrors the line left to right; the bevels are copied without flipping.
            LineEdgeParameters cloned = new LineEdgeParameters(mPattern, new Vector2(-mVector.X, mVector.Y));
            cloned.FirstBevel = FirstBevel.Clone();
            cloned.SecondBevel = SecondBevel.Clone();
            return cloned;
        }

        public override EdgeParameters GenerateYFlippedCopy()
        {
            // Negating Y mirrors the line top to bottom.
            LineEdgeParameters cloned = new LineEdgeParameters(mPattern, new Vector2(mVector.X, -mVector.Y));
            cloned.FirstBevel = FirstBevel.Clone();
            cloned.SecondBevel = SecondBevel.Clone();
            return cloned;
        }

        /// <summary>
        /// Example: from a left or right side, vector (3,4) becomes (-3,4); from any other side it
        /// becomes (3,-4).
        /// </summary>
        public override EdgeParameters GenerateMirroredSharedFaceCopy(CopeSide fromSide, bool flipBevels, double plateDepth)
        {
            LineEdgeParameters cloned;
            
            if (fromSide == CopeSide.Left || fromSide == CopeSide.Right)
                cloned = GenerateXFlippedCopy() as LineEdgeParameters;
            else
                cloned = GenerateYFlippedCopy() as LineEdgeParameters;

            if (flipBevels)
            {
                // Only the copy's bevels, obtained through Clone in the flip methods, are flipped
                // here; this object's bevels are not touched.
                cloned.FirstBevel.FlipSides(plateDepth);
                cloned.SecondBevel.FlipSides(plateDepth);
            }

            return cloned;
        }

        public override bool AreVectorsSame(EdgeParameters other)
        {
            bool vectorsSame = false;
            LineEdgeParameters otherLine = other as LineEdgeParameters;
            if (otherLine != null)
            {
                // Uses Vector2's == operator with no tolerance added here, unlike AreBevelsSame.
                vectorsSame = (Vector == otherLine.Vector);
            }
            return vectorsSame;
        }

        /// <summary>
        /// Places the line at pos inside a face running from (0,0) to faceSize and returns an
        /// Edge2D carrying clones of both bevels.
        /// </summary>
        public override Edge2D GenerateEdge(Vector2 pos, Vector2 faceSize, bool disablePieceBoundsCheck)
        {
            Vector2 from = pos;
            Vector2 to = pos + Vector;
            Vector2 boundsMin = Vector2.Zero;
            Vector2 boundsMax = new Vector2(faceSize.X, faceSize.Y);
            // Endpoints overshooting a face edge by less than 0.025 are pulled onto it before the
            // range test: with faceSize (100,50), an end X of 100.02 becomes 100 and passes, while
            // 100.03 stays and is reported.
            double snapTolerence = 0.025;
            SnapToBoundsWithinTolerence(ref from, boundsMin, boundsMax, snapTolerence);
            SnapToBoundsWithinTolerence(ref to, boundsMin, boundsMax, snapTolerence);

            Vertex2D fromVertex = new Vertex2D(from);
            Vertex2D toVertex = new Vertex2D(to);

            // Tests the already snapped points, which the vertices above also use.
            if ((from.X < boundsMin.X || from.Y < boundsMin.Y ||
                to.X < boundsMin.X || to.Y < boundsMin.Y ||
                from.X > boundsMax.X || from.Y > boundsMax.Y ||
                to.X > boundsMax.X || to.Y > boundsMax.Y) && !disablePieceBoundsCheck)
            {
                // Only records the error; the edge is still built and returned, and nothing here
                // clears an earlier error when a later edge fits.
                Cope.LastError = Cope.Error.EdgeOutsidePieceBounds;
            }

            Edge2D edge = new Edge2D(fromVertex, toVertex, FirstBevel.Clone(), SecondBevel.Clone()); 
            return edge;
        }

        /// <summary>
        /// Each axis is handled separately, and a coordinate moves only when it lies outside by
        /// strictly less than the tolerance; points inside, or farther out, are left as they are.
        /// </summary>
        private void SnapToBoundsWithinTolerence(ref Vector2 v, Vector2 boundsMin, Vector2 boundsMax, double tolerence)
        {
            // If point is within a tolerence out of bounds, move to just in bounds - this stops rounding errors outputting 
            // an "off bounds error" then subsequently not locating the pattern
            if (v.X < boundsMin.X && System.Math.Abs(v.X - boundsMin.X) < tolerence)
                v.X = boundsMin.X;
            if (v.X > boundsMax.X && System.Math.Abs(v.X - boundsMax.X) < tolerence)
                v.X = boundsMax.X;
            if (v.Y < boundsMin.Y && System.Math.Abs(v.Y - boundsMin.Y) < tolerence)
                v.Y = boundsMin.Y;
            if (v.Y > boundsMax.Y && System.Math.Abs(v.Y - boundsMax.Y) < tolerence)
                v.Y = boundsMax.Y;
        }
    }

    /// <summary>
    /// Arc stored as start and end angles in degrees, a radius and a direction; its center follows
    /// from where the start point is placed.
    /// </summary>
    public class ArcEdgeParameters : EdgeParameters
    {
        /// <summary>
        /// Reflects an angle across the X axis, giving 360 minus the angle: 30 becomes 330, 200
        /// becomes 160, and 0 stays 0 through the wrap below. Inputs are expected in 0 to 360.
        /// </summary>
        public static double MirrorArcAngleToOppositeYQuadrant(double angle)
        {
            double mirrored = angle;
            if (mirrored >= 0 && mirrored <= 180)
            {
                // Quad1 -> Quad3
                mirrored = 180 - mirrored;
                // With the previous line this gives 360 - angle, so an input of 0 yields 360 and
                // needs the wrap.
                mirrored = 180 + mirrored;
                if (mirrored >= 360) mirrored -= 360;
            }
            else
            {
                // Quad3 -> Quad1
                mirrored = 360 - mirrored;
            }
            return mirrored;
        }

        /// <summary>
        /// Reflects an angle across the Y axis, giving 180 minus the angle brought into 0 to 360:
        /// 30 becomes 150, 200 becomes 340, 300 becomes 240.
        /// </summary>
        public static double MirrorArcAngleToOppositeXQuadrant(double angle)
        {
            double mirrored = angle;

            if(mirrored >= 90 && mirrored <= 270)
            {
                // across y axis - i.e. from left->right / right-> left
                mirrored -= 90;
                // For 90 to 270 these steps give 540 - angle, which the wrap turns into 180 -
                // angle; 180 gives 0 and 270 stays 270.
                mirrored = 180 - mirrored;
                mirrored = 270 + mirrored;
                if (mirrored >= 360) mirrored -= 360;
            }
            else
            {
                // Below 90 the three steps give 180 - angle, e.g. 30 to 150; above 270 they give
                // 540 - angle, e.g. 300 to 240.
                mirrored = mirrored >= 270 ? mirrored - 270 : mirrored + 90;
                mirrored = 180 - mirrored;
                mirrored = 90 + mirrored;
            }
            return mirrored;
        }

        /// <summary>
        /// Angles are in degrees from the +X axis, as the Cos and Sin calls below read them.
        /// </summary>
        private double mStartAngle;
        private double mEndAngle;
        private double mRadius;
        private CurveDirection mDirection;

        public ArcEdgeParameters(EdgePattern pattern, CurveDirection direction, double startAngle, double endAngle, double radius)
            : base(pattern)
        {
            mDirection = direction;
            mStartAngle = startAngle;
            mEndAngle = endAngle;
            mRadius = radius;
        }

        public double StartAngle
        {
            get { return mStartAngle; }
            set { mStartAngle = value; }
        }

        public double EndAngle
        {
            get { return mEndAngle; }
            set { mEndAngle = value; }
        }

        public double Radius
        {
            get { return mRadius; }
            set { mRadius = value; }
        }

        public CurveDirection Direction
        {
            get { return mDirection; }
            set { mDirection = value; }
        }

        public override EdgeParameters Clone()
        {
            ArcEdgeParameters cloned = new ArcEdgeParameters(mPattern, mDirection, mStartAngle, mEndAngle, mRadius);
            cloned.FirstBevel = FirstBevel.Clone();
            cloned.SecondBevel = SecondBevel.Clone();
            return cloned;
        }

        /// <summary>
        /// Works on a circle centered on the origin, since only angles and radius affect the chord.
        /// Example: radius 10, start 0, end 90 gives start (10,0), end (0,10) and delta (-10,10).
        /// </summary>
        public override Vector2 GetStartToEndDelta()
        {
            double DegreesToRads = System.Math.PI / 180.0;

            Vector2 center = Vector2.Zero;
            Vector2 start = new Vector2(System.Math.Cos(mStartAngle * DegreesToRads), System.Math.Sin(mStartAngle * DegreesToRads));
            Vector2 end = new Vector2(System.Math.Cos(mEndAngle * DegreesToRads), System.Math.Sin(mEndAngle * DegreesToRads));

            start *= mRadius;
            end *= mRadius;

            return end - start;
        }

        public override void GetBounds(out Vector2[] bounds)
        {
            double DegreesToRads = System.Math.PI / 180.0;

            // Generate bounds at origin, because height and width will be the same
            // but position may change.
            Vector2 start = new Vector2(System.Math.Cos(mStartAngle * DegreesToRads), System.Math.Sin(mStartAngle * DegreesToRads));
            start *= mRadius;
            // Passing the start point as pos makes GenerateEdge's shift zero, so the arc keeps its
            // center at the origin; the two bounds points are then shifted to be measured from the
            // start point, as in the line version.
            ArcEdge2D edge = GenerateEdge(start, new Vector2(double.MaxValue, double.MaxValue), true) as ArcEdge2D;
            bounds = edge.GetBounds();
            bounds[0] -= start;         // Need to negate the offset caused by position.
            bounds[1] -= start;
        }

        public override EdgeParameters GenerateMirroredSharedFaceCopy(CopeSide fromSide, bool flipbevels, double plateDepth)
        {
            ArcEdgeParameters cloned;
            
            if(Cope.LeftRightSides.Contains(fromSide))
            {
                // The caller takes these edges in reverse order. With each line's X negated, that
                // reflects the chain across the X axis and traces it backwards. The arc matches: its
                // angles are reflected across X, start and end swap and the direction is kept.
                cloned = new ArcEdgeParameters(mPattern, mDirection, MirrorArcAngleToOppositeYQuadrant(mEndAngle), MirrorArcAngleToOppositeYQuadrant(mStartAngle),mRadius);
            }
            else
            {
                // Top and bottom sides reuse the Y flip: each angle becomes 360 minus itself and
                // the direction reverses.
                cloned = GenerateYFlippedCopy() as ArcEdgeParameters;
            }

            // Flips the bevels held by the new copy.
            if (flipbevels)
            {
                cloned.FirstBevel.FlipSides(plateDepth);
                cloned.SecondBevel.FlipSides(plateDepth);
            }

            return cloned;
        }

        public override EdgeParameters GenerateXFlippedCopy()
        {
            // A reflection reverses the sense of travel, so the direction flips with the angles:
            // clockwise 30 to 60 becomes anticlockwise 150 to 120.
            CurveDirection direction = mDirection == CurveDirection.Clockwise ? CurveDirection.AntiClockwise : CurveDirection.Clockwise;
            ArcEdgeParameters cloned = new ArcEdgeParameters(mPattern, direction, MirrorArcAngleToOppositeXQuadrant(mStartAngle), MirrorArcAngleToOppositeXQuadrant(mEndAngle), mRadius);
            cloned.FirstBevel = FirstBevel.Clone();
            cloned.SecondBevel = SecondBevel.Clone();
            return cloned;
        }

        public override EdgeParameters GenerateYFlippedCopy()
        {
            // Example: clockwise 30 to 60 becomes anticlockwise 330 to 300.
            CurveDirection direction = mDirection == CurveDirection.Clockwise ? CurveDirection.AntiClockwise : CurveDirection.Clockwise;
            ArcEdgeParameters cloned = new ArcEdgeParameters(mPattern, direction, MirrorArcAngleToOppositeYQuadrant(mStartAngle), MirrorArcAngleToOppositeYQuadrant(mEndAngle), mRadius);
            cloned.FirstBevel = FirstBevel.Clone();
            cloned.SecondBevel = SecondBevel.Clone();
            return cloned;
        }

        public override bool AreVectorsSame(EdgeParameters other)
        {
            bool vectorsSame = false;
            ArcEdgeParameters otherArc = other as ArcEdgeParameters;
            if (otherArc != null)
            {
                // Angles, radius and direction must all be exactly equal; 0 and 360 count as
                // different although they name the same point.
                vectorsSame = (mStartAngle == otherArc.StartAngle);
                vectorsSame &= (mEndAngle == otherArc.EndAngle);
                vectorsSame &= (mRadius == otherArc.Radius);
                vectorsSame &= (mDirection == otherArc.Direction);
            }
            return vectorsSame;
        }

        /// <summary>
        /// Builds the arc on an origin-centered circle, then moves start, end and center by one
        /// shift so the start lands on pos. Example: pos (5,5), radius 10, start 0, end 90 gives
        /// start (5,5), end (-5,15) and center (-5,5).
        /// </summary>
        public override Edge2D GenerateEdge(Vector2 pos, Vector2 faceSize, bool disablePieceBoundsCheck)
        {
            double DegreesToRads = System.Math.PI / 180.0;

            Vector2 center = Vector2.Zero;
            Vector2 start = new Vector2(System.Math.Cos(mStartAngle * DegreesToRads), System.Math.Sin(mStartAngle * DegreesToRads));
            Vector2 end = new Vector2(System.Math.Cos(mEndAngle * DegreesToRads), System.Math.Sin(mEndAngle * DegreesToRads));

            start *= mRadius;
            end *= mRadius;

            // position arc so start is at pos
            Vector2 shift = pos - start;
            start += shift;
            end += shift;
            center += shift;

            Vertex2D from = new Vertex2D(start);
            Vertex2D to = new Vertex2D(end);

            // The arc has no bounds check, unlike the line version, so faceSize
            // and disablePieceBoundsCheck have no effect here.
            ArcEdge2D edge = new ArcEdge2D(from, to, center, mDirection, FirstBevel.Clone(), SecondBevel.Clone());
            return edge;
        }
    }
}
