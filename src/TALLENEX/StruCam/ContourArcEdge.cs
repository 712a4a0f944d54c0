namespace TALLENEX.StruCam
{
    using System;
    using System.Collections.Generic;
    using TALLENEX.Shared.Geometry;

    /// <summary>
    /// A circular arc edge of a contour: from Start to End about Centre, turning in Direction.
    /// When Start and End coincide the arc is a full circle.
    /// </summary>
    [Serializable]
    public class ContourArcEdge : ContourEdge
    {
        #region Data

        private double mCentreX;
        private double mCentreY;
        private ArcDirection mDirection;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an arc from start to end about centre.
        /// </summary>
        public ContourArcEdge(Vector2 start, Vector2 end, Vector2 centre, ArcDirection direction)
            : base(start, end)
        {
            Centre = centre;
            mDirection = direction;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The centre of the arc.
        /// </summary>
        public Vector2 Centre
        {
            get { return new Vector2(mCentreX, mCentreY); }
            set
            {
                mCentreX = value.X;
                mCentreY = value.Y;
            }
        }

        /// <summary>
        /// The way the arc turns from Start to End.
        /// </summary>
        public ArcDirection Direction
        {
            get { return mDirection; }
            set { mDirection = value; }
        }

        /// <summary>
        /// True.
        /// </summary>
        public override bool IsArc
        {
            get { return true; }
        }

        /// <summary>
        /// The radius: the mean distance of Start and End from the centre.
        /// </summary>
        public double Radius
        {
            get { return 0.5 * (Start.DistanceToPoint(Centre) + End.DistanceToPoint(Centre)); }
        }

        /// <summary>
        /// The angle the arc turns through from Start to End in radians, positive anticlockwise;
        /// a full turn when Start and End coincide.
        /// </summary>
        public double SweepAngle
        {
            get
            {
                Vector2 start = Start - Centre;
                Vector2 end = End - Centre;

                // The anticlockwise turn from start to end, in (0, 2pi]; coinciding ends make a
                // full turn.
                double anticlockwise = 2.0 * Math.PI;
                if (start != end)
                {
                    anticlockwise = Math.Atan2(end.Y, end.X) - Math.Atan2(start.Y, start.X);
                    if (anticlockwise <= 0.0)
                    {
                        anticlockwise += 2.0 * Math.PI;
                    }
                }

                if (mDirection == ArcDirection.AntiClockwise)
                {
                    return anticlockwise;
                }

                // Clockwise the arc takes the rest of the circle, or the full turn.
                return (start == end) ? -2.0 * Math.PI : -(2.0 * Math.PI - anticlockwise);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The point a fraction of the way round the arc: 0 gives Start, 1 gives End.
        /// </summary>
        public override Vector2 GetPositionAlongEdge(double fraction)
        {
            Vector2 start = Start - Centre;
            double angle = Math.Atan2(start.Y, start.X) + fraction * SweepAngle;
            return Centre + Radius * new Vector2(Math.Cos(angle), Math.Sin(angle));
        }

        /// <summary>
        /// A copy of the arc.
        /// </summary>
        public override ContourEdge Clone()
        {
            return new ContourArcEdge(Start, End, Centre, mDirection);
        }

        /// <summary>
        /// Swaps Start and End and the turning direction, so the arc runs the other way along the
        /// same path.
        /// </summary>
        public override void FlipDirection()
        {
            base.FlipDirection();
            mDirection = OppositeDirection(mDirection);
        }

        /// <summary>
        /// Mirrors the arc in the line X = length / 2. A mirror image turns the other way.
        /// </summary>
        public override void MirrorX(double length)
        {
            base.MirrorX(length);
            mCentreX = length - mCentreX;
            mDirection = OppositeDirection(mDirection);
        }

        /// <summary>
        /// Mirrors the arc in the line Y = height / 2. A mirror image turns the other way.
        /// </summary>
        public override void MirrorY(double height)
        {
            base.MirrorY(height);
            mCentreY = height - mCentreY;
            mDirection = OppositeDirection(mDirection);
        }

        /// <summary>
        /// Points along the arc from Start to End: one chord per 48 units of arc length or per
        /// 18 degrees, whichever gives more, and at least 5 chords.
        /// </summary>
        public override List<Vector2> GetTessellatedPoints()
        {
            double sweep = Math.Abs(SweepAngle);
            int segments = (int)Math.Ceiling(Math.Max(Radius * sweep / 48.0, 10.0 * sweep / Math.PI));
            segments = Math.Max(segments, 5);

            List<Vector2> points = new List<Vector2>(segments + 1);
            points.Add(Start);
            for (int i = 1; i < segments; i++)
            {
                points.Add(GetPositionAlongEdge((double)i / segments));
            }
            points.Add(End);
            return points;
        }

        private static ArcDirection OppositeDirection(ArcDirection direction)
        {
            return direction == ArcDirection.Clockwise ? ArcDirection.AntiClockwise : ArcDirection.Clockwise;
        }

        #endregion
    }
}
