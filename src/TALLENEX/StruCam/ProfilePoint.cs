namespace TALLENEX.StruCam
{
    using System;

    /// <summary>
    /// One point of a profile outline, with the data of the edge that starts at it: the bevels
    /// (weld preparations) on the two sides of the plate and the kind of edge it came from.
    /// </summary>
    [Serializable]
    public class ProfilePoint
    {
        #region Enumerations

        /// <summary>
        /// The kind of edge that starts at a point.
        /// </summary>
        [Serializable]
        public enum EdgeType
        {
            /// <summary>
            /// A straight edge.
            /// </summary>
            Line = 0,

            /// <summary>
            /// The first or last chord of an arc sampled into points.
            /// </summary>
            Arc,

            /// <summary>
            /// A chord inside a sampled arc.
            /// </summary>
            FillerPoint
        }

        #endregion

        #region Data

        private Piece mParentPiece;
        private Face mFace;
        private Pair mPoint;
        private Pair mFirstBevel;
        private Pair mSecondBevel;
        private EdgeType mSourceEdgeType = EdgeType.Line;
        private DimensionReference? mDstvDimensionalReference;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a point without bevels.
        /// </summary>
        public ProfilePoint(Piece parentPiece, Face face, Pair point)
            : this(parentPiece, face, point, new Pair(0.0, 0.0), new Pair(0.0, 0.0))
        {
        }

        /// <summary>
        /// Creates a point with the bevels (angle in degrees, depth) of the edge that starts at
        /// it. The pairs are copied.
        /// </summary>
        public ProfilePoint(Piece parentPiece, Face face, Pair point, Pair firstBevel, Pair secondBevel)
        {
            mParentPiece = parentPiece;
            mFace = face;
            mPoint = point != null ? new Pair(point) : new Pair();
            mFirstBevel = firstBevel != null ? new Pair(firstBevel) : new Pair();
            mSecondBevel = secondBevel != null ? new Pair(secondBevel) : new Pair();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The piece the point belongs to.
        /// </summary>
        public Piece ParentPiece
        {
            get { return mParentPiece; }
        }

        /// <summary>
        /// The face the point lies on.
        /// </summary>
        public Face Face
        {
            get { return mFace; }
            set { mFace = value; }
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
        /// X of the position.
        /// </summary>
        public double X
        {
            get { return mPoint.X; }
            set { mPoint.X = value; }
        }

        /// <summary>
        /// Y of the position.
        /// </summary>
        public double Y
        {
            get { return mPoint.Y; }
            set { mPoint.Y = value; }
        }

        /// <summary>
        /// The first bevel of the edge starting here: (angle in degrees, depth); (0, 0) for none.
        /// </summary>
        public Pair FirstBevel
        {
            get { return mFirstBevel; }
            set { mFirstBevel = value ?? new Pair(); }
        }

        /// <summary>
        /// The second bevel of the edge starting here: (angle in degrees, depth); (0, 0) for
        /// none.
        /// </summary>
        public Pair SecondBevel
        {
            get { return mSecondBevel; }
            set { mSecondBevel = value ?? new Pair(); }
        }

        /// <summary>
        /// True when either bevel has an angle or a depth.
        /// </summary>
        public bool HasBevelData
        {
            get
            {
                return mFirstBevel.X != 0.0 || mFirstBevel.Y != 0.0 || mSecondBevel.X != 0.0 || mSecondBevel.Y != 0.0;
            }
        }

        /// <summary>
        /// The kind of edge that starts at this point.
        /// </summary>
        public EdgeType SourceEdgeType
        {
            get { return mSourceEdgeType; }
            set { mSourceEdgeType = value; }
        }

        /// <summary>
        /// Where the DSTV dimensions of the point are measured from, or null for the default.
        /// </summary>
        public DimensionReference? DstvDimensionalReference
        {
            get { return mDstvDimensionalReference; }
            set { mDstvDimensionalReference = value; }
        }

        #endregion
    }
}
