/*
 * Describes the range of shapes one profile edge may take and tests real edges against it. An
 * EdgePattern holds two limits of the same kind, plus an angle tolerance and an Optional flag. For
 * lines each limit is a direction angle; for arcs each is an angle span with a curve direction.
 * Match takes an Edge2D or ArcEdge2D from one side of a profile and reflects right-side edges to
 * compare them with the limits. It checks the angles with AngleWithinRangeAndTolerence and returns
 * a new EdgeParameters with the unreflected geometry and the edge's bevels, or null.
 * CloneAndMirrorY builds limits for reflected shapes.
 */
using System;
using TALLENEX.Shared.Geometry;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Shared.Utility;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// One end of an EdgePattern's range: subclasses set mType to the edge class they describe and
    /// add their own angle fields.
    /// </summary>
    public abstract class EdgeLimit
    {
        /// <summary>
        /// Set by each subclass constructor after the base constructor has run; EdgePattern
        /// compares it between its two limits and reports it as EdgeType.
        /// </summary>
        public Type mType;

        /// <summary>
        /// Read by EdgePattern.HasBevelLimits and copied by Clone along with the four bevel values.
        /// </summary>
        public bool mBevelLimitsApply;
        public double mNearBevelAngleDegrees;
        public double mFarBevelAngleDegrees;
        public double mNearBevelDepth;
        public double mFarBevelDepth;

        public EdgeLimit(bool bevelLimitsApply, double nearBevelAngleDegrees, double nearBevelDepth, double farBevelAngleDegrees, double farbevelDepth)
        {
            mBevelLimitsApply = bevelLimitsApply;
            mNearBevelAngleDegrees = nearBevelAngleDegrees;
            mNearBevelDepth = nearBevelDepth;
            mFarBevelAngleDegrees = farBevelAngleDegrees;
            mFarBevelDepth = farbevelDepth;

            // Both bevel angles must lie in 0 to 360 inclusive, otherwise construction throws.
            if (mNearBevelAngleDegrees < 0 || mNearBevelAngleDegrees > 360)
                throw new Exception("EdgePattern - Bevel angle limits < 0 or > 360");

            if (mFarBevelAngleDegrees < 0 || mFarBevelAngleDegrees > 360)
                throw new Exception("EdgePattern - Bevel angle limits < 0 or > 360");
        }

        public abstract EdgeLimit Clone();
        public abstract EdgeLimit CloneAndMirrorY();
    }

    /// <summary>
    /// One end of a line pattern: a direction angle in the same convention as
    /// LineEdgeParameters.AngleDegrees, measured from +Y toward +X.
    /// </summary>
    public class LineEdgeLimit : EdgeLimit
    {
        private double mAngleDegrees;

        public LineEdgeLimit(double angleDegrees, bool bevelLimitsApply, double nearBevelAngleDegrees, double nearBevelDepth, double farBevelAngleDegrees, double farbevelDepth) : 
            base(bevelLimitsApply, nearBevelAngleDegrees, nearBevelDepth, farBevelAngleDegrees, farbevelDepth)
        {
            mType = typeof(Edge2D);
            mAngleDegrees = angleDegrees;            

            // Accepts -360 to 360 inclusive; Match adds 180 and the range test wraps once, so any
            // value in this range ends up between 0 and 360.
            if(mAngleDegrees < -360 || mAngleDegrees > 360)
                throw new Exception("EdgePattern - Angle limits < 0 or > 360");
        }

        // ignore bevel / ignore bevel tolerence args
        public LineEdgeLimit(double angleDegrees)
            : base(false, 0, 0, 0, 0)
        {
            // Zero bevel values keep the base range checks from throwing; this constructor does
            // not check the angle's range.
            mType = typeof(Edge2D);
            mAngleDegrees = angleDegrees;
        }

        public double AngleDegrees
        {
            get { return mAngleDegrees; }
            set { mAngleDegrees = value; }
        }

        public override EdgeLimit Clone()
        {
            LineEdgeLimit cloned = new LineEdgeLimit(mAngleDegrees, mBevelLimitsApply, mNearBevelAngleDegrees, mNearBevelDepth, mFarBevelAngleDegrees, mFarBevelDepth);
            return cloned;
        }

        public override EdgeLimit CloneAndMirrorY()
        {
            LineEdgeLimit cloned = Clone() as LineEdgeLimit;
            // Negating the angle matches negating X under the Atan2(X, Y) convention: 30 becomes
            // -30.
            cloned.AngleDegrees = -cloned.AngleDegrees;
            return cloned;
        }
    }

    /// <summary>
    /// One end of an arc pattern: an allowed span for an arc angle, swept from StartAngle to
    /// EndAngle in Direction, as AngleWithinRangeAndTolerence tests it.
    /// </summary>
    public class ArcEdgeLimit : EdgeLimit
    {
        private CurveDirection mDirection;
        private double mStartAngle;
        private double mEndAngle;

        public ArcEdgeLimit(double startAngle, double endAngle, CurveDirection direction, bool bevelLimitsApply, double nearBevelAngleDegrees, double nearBevelDepth, double farBevelAngleDegrees, double farbevelDepth) :
            base(bevelLimitsApply, nearBevelAngleDegrees, nearBevelDepth, farBevelAngleDegrees, farbevelDepth)
        {
            mType = typeof(ArcEdge2D);
            mStartAngle = startAngle;
            mEndAngle = endAngle;
            mDirection = direction;
        }

        // ignore bevel / ignore bevel tolerence args
        public ArcEdgeLimit(double startAngle, double endAngle, CurveDirection direction)
            : base(false, 0, 0, 0, 0)
        {
            mType = typeof(ArcEdge2D);
            mStartAngle = startAngle;
            mEndAngle = endAngle;
            mDirection = direction;
        }

        public CurveDirection Direction
        {
            get { return mDirection; }
            set { mDirection = value; }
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

        public override EdgeLimit Clone()
        {
            ArcEdgeLimit cloned = new ArcEdgeLimit(mStartAngle, mEndAngle, mDirection, mBevelLimitsApply, mNearBevelAngleDegrees, mNearBevelDepth, mFarBevelAngleDegrees, mFarBevelDepth);
            return cloned;
        }

        public override EdgeLimit CloneAndMirrorY()
        {
            // Mirrors across the X axis like ArcEdgeParameters.GenerateYFlippedCopy: each angle
            // becomes 360 minus itself and the direction reverses.
            CurveDirection direction = mDirection == CurveDirection.Clockwise ? CurveDirection.AntiClockwise : CurveDirection.Clockwise; ;
            double start = ArcEdgeParameters.MirrorArcAngleToOppositeYQuadrant(mStartAngle);
            double end = ArcEdgeParameters.MirrorArcAngleToOppositeYQuadrant(mEndAngle);
            // Clone carries the bevel limits over; the three properties are then overwritten with
            // the mirrored values.
            ArcEdgeLimit cloned = Clone() as ArcEdgeLimit;
            cloned.Direction = direction;
            cloned.StartAngle = start;
            cloned.EndAngle = end;
            return cloned;
        }
    }
    

    public class EdgePattern
    {
        private EdgeLimit mStart;
        private EdgeLimit mEnd;
        /// <summary>
        /// False from the constructor; Clone copies it and CloneAndSetOptional sets it to true.
        /// </summary>
        private bool mOptional;
        /// <summary>
        /// Degrees added on both sides of every span before an angle is tested.
        /// </summary>
        private double mAngleTolerence;

        public EdgePattern(EdgeLimit rangeStart, EdgeLimit rangeEnd, double angleTolerence)
        {
            // Mixing a line limit with an arc limit throws; a null limit throws when its mType is
            // read.
            if(rangeStart.mType != rangeEnd.mType)
                throw new Exception("EdgePattern - limits have different edge type");

            mStart = rangeStart;
            mEnd = rangeEnd;
            mOptional = false;
            mAngleTolerence = angleTolerence;
        }

        public bool HasBevelLimits
        {
            get { return mStart.mBevelLimitsApply || mEnd.mBevelLimitsApply; }
        }

        public bool Optional
        {
            get { return mOptional; }
            set { mOptional = value; }
        }

        public Type EdgeType
        {
            get { return mStart.mType; }
        }

        public EdgeLimit RangeStart
        {
            get { return mStart; }
        }

        public EdgeLimit RangeEnd
        {
            get { return mEnd; }
        }

        /// <summary>
        /// Both limits are cloned, so changing the copy's limits does not reach this pattern.
        /// </summary>
        public EdgePattern Clone()
        {
            EdgePattern cloned = new EdgePattern(RangeStart.Clone(), RangeEnd.Clone(), mAngleTolerence);
            cloned.Optional = Optional;
            return cloned;
        }

        public EdgePattern CloneAndSetOptional()
        {
            EdgePattern cloned = Clone();
            cloned.Optional = true;
            return cloned;
        }

        /// <summary>
        /// Returns null when the types differ or the geometry falls outside the limits; returned
        /// parameters reference this pattern.
        /// </summary>
        public EdgeParameters Match(ProfileSide profileSide, Edge2D edgeToMatch)
        {
            EdgeParameters generatedParameters = null;
            bool geometryMatch = false;

            // GetType is compared exactly, so an edge matches a branch only when its runtime class
            // is that class itself, not a subclass.
            if (edgeToMatch.GetType() == typeof(ArcEdge2D) && EdgeType == typeof(ArcEdge2D))
            {
                ArcEdge2D arc = edgeToMatch as ArcEdge2D;
                ArcEdgeLimit rangeStart = mStart as ArcEdgeLimit;
                ArcEdgeLimit rangeEnd = mEnd as ArcEdgeLimit;

                // Convert arc in graph to start/end angles in degrees
                double radius;
                double startAngle;
                double endAngle;
                CurveDirection direction;
                // Gives angles in 0 to 360, e.g. -90 becomes 270.
                GetArcEdgeParametersFromArcEdge(arc, out direction, out startAngle, out endAngle, out radius);

                // Now, here's the thing to test against the profile - if the edge is from the right side of
                // profile it'll be mirrored across montain range (i.e. along the y axis) and the arc limits (start/end angle)
                // will be in the opposite quadrant - so to compare the two we mirror the arc values back so they
                // are are in the range expected by the limits - i.e. going from right[320-330]->left[210-220] becomes 
                // right[30-40]->left[150-140] .. then it meets the expected limit criteria for an edge against the left
                // montain range profile and all works nicely
                double arcStart = startAngle;
                double arcEnd = endAngle;
                if (profileSide == ProfileSide.Right)
                {
                    // Only the copies used for testing are reflected; the parameters built below
                    // keep the edge's own angles and direction.
                    arcStart = ArcEdgeParameters.MirrorArcAngleToOppositeXQuadrant(startAngle);
                    arcEnd = ArcEdgeParameters.MirrorArcAngleToOppositeXQuadrant(endAngle);
                }

                // We also need to flip the curve direction, can't use mirroring across y as its opposite for profiles on the left
                CurveDirection flippedDirection = direction;
                if(profileSide == ProfileSide.Right)
                {
                    flippedDirection = flippedDirection == CurveDirection.Clockwise ? CurveDirection.AntiClockwise : CurveDirection.Clockwise;
                }
                // Only the start limit's direction is compared.
                geometryMatch = flippedDirection == rangeStart.Direction;

                // Check if angle is within limits +/- tolerence
                geometryMatch &= AngleWithinRangeAndTolerence(arcStart, rangeStart.StartAngle, rangeStart.EndAngle, mAngleTolerence, flippedDirection);
                // The start angle is tested against the start limit's span and the end angle
                // against the end limit's span, both swept in the possibly flipped direction.
                geometryMatch &= AngleWithinRangeAndTolerence(arcEnd, rangeEnd.StartAngle, rangeEnd.EndAngle, mAngleTolerence, flippedDirection);

                if (geometryMatch)
                {
                    // Built from the unreflected values, so a right-side edge keeps its real
                    // orientation.
                    generatedParameters = new ArcEdgeParameters(this, direction, startAngle, endAngle, radius);
                }
            }
            else if (edgeToMatch.GetType() == typeof(Edge2D) && EdgeType == typeof(Edge2D))
            {
                LineEdgeLimit rangeStart = mStart as LineEdgeLimit;
                LineEdgeLimit rangeEnd = mEnd as LineEdgeLimit;

                // Only the delta's direction is tested; its length is kept in the returned
                // parameters.
                Vector2 delta = edgeToMatch.EndVertex.Position - edgeToMatch.StartVertex.Position;

                Vector2 vector = delta;

                // Flip vector using y plane
                if (profileSide == ProfileSide.Right)
                {
                    // Negating X reflects across the Y axis, as the arc branch does with its
                    // angles.
                    vector.X = -vector.X;
                }

                // Same convention as LineEdgeParameters.AngleDegrees, giving -180 to 180.
                double angle = System.Math.Atan2(vector.X, vector.Y) * (180.0 / System.Math.PI);

                geometryMatch = true;
                double start = rangeStart.AngleDegrees;
                double end = rangeEnd.AngleDegrees;

                // turn everything positive
                angle += 180;
                // Adding 180 moves the edge angle into 0 to 360; limits from -360 to 360 may still
                // be negative and are wrapped inside the range test.
                start += 180;
                end += 180;

                // One wrap suffices for the edge angle: 180 becomes 360, then 0.
                if (angle >= 360) angle -= 360;
                if (start >= 360) start -= 360;
                if (end >= 360) end -= 360;
                
                // Line spans always run anticlockwise from the start limit to the end limit.
                // Example: limits -10 and 10 with tolerance 1 become 170 and 190, widened to 169
                // and 191; delta (0,5) has angle 0, shifted to 180, so it matches.
                geometryMatch = AngleWithinRangeAndTolerence(angle, start, end, mAngleTolerence, CurveDirection.AntiClockwise);

                if (geometryMatch)
                {
                    generatedParameters = new LineEdgeParameters(this, delta);
                }
            }

            bool bevelMatch = true;

            if (geometryMatch && bevelMatch)
            {
                // hey, we found a match - assign the edge bevels to the params - just to keep bevel info together
                generatedParameters.FirstBevel = edgeToMatch.NearsideBevel().Clone();
                // The edge's near bevel becomes FirstBevel and its far bevel SecondBevel.
                generatedParameters.SecondBevel = edgeToMatch.FarsideBevel().Clone();
            }
            else
            {
                // Also reached when neither branch ran, so every mismatch returns null.
                generatedParameters = null;
            }

            return generatedParameters;
        }

        /// <summary>
        /// Tests whether angle lies on the span swept from rangeStart to rangeEnd in the given
        /// direction after widening it by tolerence at each end; angle should be in 0 to 360 and
        /// the bounds are wrapped once into that range.
        /// </summary>
        private bool AngleWithinRangeAndTolerence(double angle, double rangeStart, double rangeEnd, double tolerence, CurveDirection curveDirection)
        {
            // To avoid faccy inequalities:
            // startLimit = startAngle or startAngle (-) tolerence
            // endLimit = endAngle  or endAngle (+) tolerence

            bool matched = false;
            if (curveDirection == CurveDirection.AntiClockwise)
            {
                rangeEnd += tolerence;
                rangeStart -= tolerence;

                // A single wrap each way covers bounds from -360 up to 720 after widening.
                if (rangeStart >= 360) rangeStart -= 360;
                if (rangeEnd >= 360) rangeEnd -= 360;
                if (rangeStart < 0) rangeStart += 360;
                if (rangeEnd < 0) rangeEnd += 360;

                // Anticlockwise with end above start is a plain interval; otherwise the span
                // crosses 0, e.g. 350 to 10 with tolerance 2 widens to 348 and 12 and accepts
                // angles up to 12 or from 348.
                if (rangeEnd > rangeStart)
                {
                    if (angle >= rangeStart && angle <= rangeEnd)
                    {
                        matched = true;
                    }
                }
                else
                {
                    if (angle <= rangeEnd || angle >= rangeStart)
                    {
                        matched = true;
                    }
                }
            }
            else
            {
                // Clockwise spans run downward from start to end, so start widens upward and end
                // downward.
                rangeEnd -= tolerence;
                rangeStart += tolerence;

                if (rangeStart >= 360) rangeStart -= 360;
                if (rangeEnd >= 360) rangeEnd -= 360;
                if (rangeStart < 0) rangeStart += 360;
                if (rangeEnd < 0) rangeEnd += 360;

                // Here the clockwise sweep passes through 0: start 10, end 350, tolerance 2 gives
                // 12 and 348 and accepts angles up to 12 or from 348. The else branch is a plain
                // interval: 100 down to 80 with tolerance 1 accepts 79 to 101.
                if (rangeEnd > rangeStart)
                {
                    if (angle <= rangeStart || angle >= rangeEnd)
                    {
                        matched = true;
                    }
                }
                else
                {
                    if (angle >= rangeEnd && angle <= rangeStart)
                    {
                        matched = true;
                    }
                }
            }

            return matched;
        }

        /// <summary>
        /// Copies radius and direction and brings both angles into 0 to 360, e.g. 450 becomes 90;
        /// exactly 360 stays 360.
        /// </summary>
        private void GetArcEdgeParametersFromArcEdge(ArcEdge2D arcEdge, out CurveDirection dir, out double startAngle, out double endAngle, out double radius)
        {
            radius = arcEdge.Radius;

            dir = arcEdge.Direction;
            startAngle = arcEdge.StartAngleDegrees;
            endAngle = arcEdge.EndAngleDegrees;

            if (startAngle < 0) startAngle = 360 + startAngle;  // arc returns (-ve) angles
            if (endAngle < 0) endAngle = 360 + endAngle;        // arc returns (-ve) angles
            while (startAngle > 360) startAngle = startAngle - 360;
            while (endAngle > 360) endAngle = endAngle - 360;
        }
    }
}
