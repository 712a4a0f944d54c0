namespace TALLENEX.StruCam
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A split (DSTV "SL") polyline on a face: the path along which a piece is cut apart, with the
    /// power and corner radius at each point.
    /// </summary>
    [Serializable]
    public class SLPolyLine
    {
        private Face mFace = Face.None;
        private List<SLPoint> mSLPoints = new List<SLPoint>();

        /// <summary>
        /// The face the line lies on; its points share it.
        /// </summary>
        public Face Face
        {
            get { return mFace; }
            set { mFace = value; }
        }

        /// <summary>
        /// The points of the line, in order.
        /// </summary>
        public List<SLPoint> SLPoints
        {
            get { return mSLPoints; }
        }
    }

    /// <summary>
    /// One point of a split polyline.
    /// </summary>
    [Serializable]
    public class SLPoint
    {
        private SLPolyLine mPolyLine;
        private Pair mPoint;
        private bool mFullPower = true;
        private double mRadius;

        /// <summary>
        /// Creates a full-power point at the origin of a line.
        /// </summary>
        public SLPoint(SLPolyLine polyLine)
            : this(polyLine, new Pair(), true, 0.0)
        {
        }

        /// <summary>
        /// Creates a point of a line. The position is copied.
        /// </summary>
        public SLPoint(SLPolyLine polyLine, Pair point, bool fullPower, double radius)
        {
            mPolyLine = polyLine;
            mPoint = point != null ? new Pair(point) : new Pair();
            mFullPower = fullPower;
            mRadius = radius;
        }

        /// <summary>
        /// The line the point belongs to.
        /// </summary>
        public SLPolyLine PolyLine
        {
            get { return mPolyLine; }
        }

        /// <summary>
        /// The face of the point's line.
        /// </summary>
        public Face Face
        {
            get { return mPolyLine != null ? mPolyLine.Face : Face.None; }
        }

        /// <summary>
        /// The position on the face. Changing its X or Y moves the point.
        /// </summary>
        public Pair Point
        {
            get { return mPoint; }
            set { mPoint = value ?? new Pair(); }
        }

        /// <summary>
        /// True when the segment from this point is cut at full power, false for half power.
        /// </summary>
        public bool FullPower
        {
            get { return mFullPower; }
            set { mFullPower = value; }
        }

        /// <summary>
        /// The radius of the segment from this point to the next; 0 for a straight segment. A
        /// positive radius puts the centre on the left of the segment, a negative one on the
        /// right (see <see cref="Geometry.FindCentreFromRadiusAndTwoPoints"/>).
        /// </summary>
        public double Radius
        {
            get { return mRadius; }
            set { mRadius = value; }
        }
    }
}
