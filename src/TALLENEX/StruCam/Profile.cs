namespace TALLENEX.StruCam
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// One cut outline on a face of a piece: a closed polygon of profile points. Each point also
    /// carries the data of the edge that starts at it (the bevels and the kind of source edge);
    /// the last point's edge closes the outline back to the first point.
    /// </summary>
    [Serializable]
    public class Profile
    {
        #region Enumerations

        /// <summary>
        /// Whether an outline is the outside of a face or a hole cut inside it.
        /// </summary>
        [Serializable]
        public enum ProfileType
        {
            /// <summary>
            /// The outer outline of a face.
            /// </summary>
            External = 0,

            /// <summary>
            /// An inner cut-out.
            /// </summary>
            Internal
        }

        /// <summary>
        /// The winding order of an outline in face coordinates (X along the piece, Y across the
        /// face, Y pointing up).
        /// </summary>
        [Serializable]
        public enum WindingOrder
        {
            /// <summary>
            /// Clockwise: the signed area of the outline is negative.
            /// </summary>
            Clockwise = 0,

            /// <summary>
            /// Counter-clockwise: the signed area of the outline is positive.
            /// </summary>
            CounterClockwise
        }

        #endregion

        #region Data

        private Piece mParentPiece;
        private Face mFace = Face.None;
        private ProfileType mProfileType = ProfileType.External;
        private ScribeType mScribeProfileType = ScribeType.Unknown;
        private List<ProfilePoint> mProfilePoints = new List<ProfilePoint>();

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an empty external profile of a piece.
        /// </summary>
        public Profile(Piece parentPiece)
        {
            mParentPiece = parentPiece;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The piece the profile belongs to.
        /// </summary>
        public Piece ParentPiece
        {
            get { return mParentPiece; }
        }

        /// <summary>
        /// The face the outline lies on.
        /// </summary>
        public Face Face
        {
            get { return mFace; }
            set { mFace = value; }
        }

        /// <summary>
        /// External or internal outline.
        /// </summary>
        public ProfileType ProfileTypeSetting
        {
            get { return mProfileType; }
            set { mProfileType = value; }
        }

        /// <summary>
        /// What the outline is marked as, besides being cut.
        /// </summary>
        public ScribeType ScribeProfileType
        {
            get { return mScribeProfileType; }
            set { mScribeProfileType = value; }
        }

        /// <summary>
        /// The points of the outline, in order.
        /// </summary>
        public List<ProfilePoint> ProfilePoints
        {
            get { return mProfilePoints; }
        }

        /// <summary>
        /// The winding order of the points, from the sign of the enclosed area. An outline with no
        /// area counts as clockwise.
        /// </summary>
        public WindingOrder ContourDirection
        {
            get { return GetSignedArea() > 0.0 ? WindingOrder.CounterClockwise : WindingOrder.Clockwise; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reverses the points when they do not already wind in the given order. The outline and
        /// the bevels of each edge are kept.
        /// </summary>
        public void SetRotation(WindingOrder order)
        {
            if (mProfilePoints.Count > 2 && ContourDirection != order)
            {
                ReverseProfilePoints();
            }
        }

        /// <summary>
        /// Reverses the order of the points, so the outline is walked the other way. The data of
        /// each edge (bevels and source edge type) moves with the edge: after the reversal the
        /// edge from a point to the next is the same edge as before, so it carries the same data.
        /// Reversing twice gives back the original.
        /// </summary>
        public void ReverseProfilePoints()
        {
            int count = mProfilePoints.Count;
            if (count < 2)
            {
                return;
            }

            List<ProfilePoint> original = new List<ProfilePoint>(mProfilePoints);
            List<Pair> firstBevels = new List<Pair>(count);
            List<Pair> secondBevels = new List<Pair>(count);
            List<ProfilePoint.EdgeType> edgeTypes = new List<ProfilePoint.EdgeType>(count);
            foreach (ProfilePoint point in original)
            {
                firstBevels.Add(point.FirstBevel);
                secondBevels.Add(point.SecondBevel);
                edgeTypes.Add(point.SourceEdgeType);
            }

            mProfilePoints.Reverse();

            // The new point k is the old point count-1-k, and the edge from it to the new point
            // k+1 is the old edge that started at point count-2-k.
            for (int k = 0; k < count; k++)
            {
                int oldEdge = (count - 2 - k + count) % count;
                ProfilePoint point = mProfilePoints[k];
                point.FirstBevel = firstBevels[oldEdge];
                point.SecondBevel = secondBevels[oldEdge];
                point.SourceEdgeType = edgeTypes[oldEdge];
            }
        }

        /// <summary>
        /// The bounding box of the points; all zero when there are none.
        /// </summary>
        public void GetProfileBounds(out double minX, out double minY, out double maxX, out double maxY)
        {
            if (mProfilePoints.Count == 0)
            {
                minX = minY = maxX = maxY = 0.0;
                return;
            }

            minX = minY = double.MaxValue;
            maxX = maxY = double.MinValue;
            foreach (ProfilePoint point in mProfilePoints)
            {
                minX = Math.Min(minX, point.X);
                minY = Math.Min(minY, point.Y);
                maxX = Math.Max(maxX, point.X);
                maxY = Math.Max(maxY, point.Y);
            }
        }

        /// <summary>
        /// The height of the profile's face across the piece: the section depth for the web faces,
        /// the section width for the flanges (see <see cref="Piece.GetFaceDepth"/>).
        /// </summary>
        public double GetDepthOfFace()
        {
            return mParentPiece != null ? mParentPiece.GetFaceDepth(mFace) : 0.0;
        }

        /// <summary>
        /// The signed area of the outline (shoelace formula), positive when the points wind
        /// counter-clockwise.
        /// </summary>
        private double GetSignedArea()
        {
            double area = 0.0;
            int count = mProfilePoints.Count;
            for (int i = 0; i < count; i++)
            {
                ProfilePoint a = mProfilePoints[i];
                ProfilePoint b = mProfilePoints[(i + 1) % count];
                area += a.X * b.Y - b.X * a.Y;
            }
            return 0.5 * area;
        }

        #endregion
    }
}
