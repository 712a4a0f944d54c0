/*
 * Measures where the edges of one cope face cross the horizontal band of an internal plate, from
 * Positions.First down to Positions.Second, and turns those crossings into bevels on individual
 * cope edges. GatherIntersections stores the cope side and clips each straight face edge to the
 * band through GetEdgeIntersectionsToInternalPlate. For each clipped edge it adds to a running
 * crossing count and bounding box, and it can also call GatherBevelsForInternalPlateIntersection.
 * That bevel step finds the matching edges of the plate's first internal face through the piece
 * view's cope and merges new bevels into one list through SetBevel, so state builds up across
 * repeated calls. EdgeToInternalPlateIntersectData carries one clipped edge between these steps,
 * and Clone copies all the accumulated state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Utility;
using TALLENEX.Applications.Cam;
using TALLENEX.Applications.Cam.Geometry;

namespace TALLENEX.Applications.Cam
{
    #region class InternalPlateIntersection

    public class InternalPlateIntersection
    {
        #region enum TypeMask

        /// <summary>
        /// Flags passed to GatherIntersections; only Bevels is tested there, and the crossing count
        /// and bounds are updated whatever mask is passed.
        /// </summary>
        public enum TypeMask
        {
            Origins = 1,
            Bevels = 2,
        }

        #endregion

        /// <summary>
        /// Read by both the bevel sign rules and the cope edge lookup in
        /// GetInternalFaceEdgesThatIntersectThisFace, so it must hold the right side before bevels
        /// are gathered.
        /// </summary>
        private CopeSide mCopeSide;
        /// <summary>
        /// Counts crossings of the plate's top and bottom lines; an edge that crosses both adds
        /// two.
        /// </summary>
        private int mNumFaceIntersectionsFound;
        private Vector2 mIntersectMin; // min coordinate of internal plate where intersections have been found
        private Vector2 mIntersectMax; // max coordinate of internal plate where intersections have been found
        private List<BevelToApply> mBevels;
        private InternalPlateDef mInternalPlateDef;

        public InternalPlateIntersection(InternalPlateDef internalPlateDef)
        {
            mInternalPlateDef = internalPlateDef;
            mBevels = new List<BevelToApply>();
            mNumFaceIntersectionsFound = 0;
            // Starts as an inverted box so that the first clipped edge replaces both corners;
            // until an intersection is found, Min stays greater than Max.
            mIntersectMin = new Vector2(double.MaxValue, double.MaxValue);
            mIntersectMax = new Vector2(double.MinValue, double.MinValue);
            mCopeSide = CopeSide.Unknown;
        }

        public InternalPlateDef InternalPlateDef
        {
            get { return mInternalPlateDef; }
        }

        /// <summary>
        /// Positive when Positions.Second has the larger y, which the strict inside test yTop &lt;
        /// y &lt; yBot in GetEdgeIntersectionsToInternalPlate expects; also used to mirror bevel
        /// depths.
        /// </summary>
        public double PlateDepth
        {
            get { return mInternalPlateDef.Positions.Second - mInternalPlateDef.Positions.First; }
        }

        public PieceView PieceView
        {
            get { return mInternalPlateDef.PieceView; }
        }

        public FaceType FaceType
        {
            get { return mInternalPlateDef.ProfileView.FaceType; }
        }

        public CopeSide CopeSide
        {
            get { return mCopeSide; }
            set { mCopeSide = value; }
        }

        public int NumFaceIntersectionsFound
        {
            get { return mNumFaceIntersectionsFound; }
            set { mNumFaceIntersectionsFound = value; }
        }

        public Vector2 IntersectMin
        {
            get { return mIntersectMin; }
            set { mIntersectMin = value; }
        }

        public Vector2 IntersectMax
        {
            get { return mIntersectMax; }
            set { mIntersectMax = value; }
        }

        public List<BevelToApply> Bevels
        {
            get { return mBevels; }
            set { mBevels = value; }
        }

        /// <summary>
        /// The new instance refers to the same InternalPlateDef and copies the counters and bounds.
        /// Each bevel is cloned, so editing the clone's bevels leaves this instance's bevels
        /// unchanged.
        /// </summary>
        public InternalPlateIntersection Clone()
        {
            var clone = new InternalPlateIntersection(mInternalPlateDef);
            clone.CopeSide = mCopeSide;
            clone.NumFaceIntersectionsFound = NumFaceIntersectionsFound;
            clone.IntersectMin = IntersectMin;
            clone.IntersectMax = IntersectMax;
            var bevels = new List<BevelToApply>();
            foreach (var bevel in mBevels)
            {
                bevels.Add(bevel.Clone());
            }
            clone.Bevels = bevels;
            return clone;
        }
        
        //Method: GatherIntersections(CopeSide copeSide, List<Edge2D> faceEdges, TypeMask intersectionTypes)
        //Summary: This method takes the face of the cope and checks to see if the edges of the cope will intersect the plate given. 
        //         If they do, this method calculates where the intersections are so we can draw out where a plate is live for holes
        //         and to calculate bevels for the plate. 

        public void GatherIntersections(CopeSide copeSide, List<Edge2D> faceEdges, TypeMask intersectionTypes)
        {
            // Stored first because the bevel step and its cope edge lookup both read mCopeSide.
            mCopeSide = copeSide;

            // one edge may intersect the plate in two places

            double yTop = mInternalPlateDef.Positions.First;
            double yBot = mInternalPlateDef.Positions.Second;

            // get edge intersections for internal plate

            var edgeIntersectData = new List<EdgeToInternalPlateIntersectData>();
            // clippedEdges stays index-aligned with edgeIntersectData, so the second loop can pair
            // each original edge with its clipped data.
            var clippedEdges = new List<Edge2D>();
            for (int i = 0; i < faceEdges.Count; i++)
            {
                var edge = faceEdges[i];
                
                if (GetEdgeIntersectionsToInternalPlate(edge, yTop, yBot, out var data) == true)
                {
                    edgeIntersectData.Add(data);
                    clippedEdges.Add(edge);
                }
            }

            // apply intersections onto the higher level class

            for (int i = 0; i < edgeIntersectData.Count; i++)
            {
                var edge = clippedEdges[i];
                var data = edgeIntersectData[i];

                // A zero clip height means the kept part is horizontal or has collapsed to a
                // point. Examples are a horizontal edge lying inside the band, or a top crossing
                // where clipBot fell back to clipTop. Such edges add no count, bounds or bevels.
                double clipHeight = data.mClippedEdgeBot.Y - data.mClippedEdgeTop.Y;
                if (clipHeight == 0)
                {
                    continue;
                }

                if (data.mIntersectsTop == true)
                {
                    mNumFaceIntersectionsFound++;
                }

                if (data.mIntersectsBot == true)
                {
                    mNumFaceIntersectionsFound++;
                }

                // find internal plate bounds for edge intersection

                var edgeIntersectMin = new Vector2(Math.Min(data.mClippedEdgeTop.X, data.mClippedEdgeBot.X),
                                                   Math.Min(data.mClippedEdgeTop.Y, data.mClippedEdgeBot.Y));

                // Bounding box of this clipped segment; it is also passed to the bevel step, which
                // measures depth from it.
                var edgeIntersectMax = new Vector2(Math.Max(data.mClippedEdgeTop.X, data.mClippedEdgeBot.X),
                                                   Math.Max(data.mClippedEdgeTop.Y, data.mClippedEdgeBot.Y));

                // Grows the accumulated box, which keeps growing across calls. Example: segments
                // (2.5,10)-(7.5,30) and (12,15)-(14,20) give Min (2.5,10) and Max (14,30).
                mIntersectMin = new Vector2(Math.Min(mIntersectMin.X, edgeIntersectMin.X), Math.Min(mIntersectMin.Y, edgeIntersectMin.Y));
                mIntersectMax = new Vector2(Math.Max(mIntersectMax.X, edgeIntersectMax.X), Math.Max(mIntersectMax.Y, edgeIntersectMax.Y));

                if (intersectionTypes.HasFlag(TypeMask.Bevels))
                {
                    // gather bevels

                    GatherBevelsForInternalPlateIntersection(edge, edgeIntersectMin, edgeIntersectMax, data);
                }
            }
        }

        /// <summary>
        /// Turns one clipped edge into bevels on the matching edges of the plate's first internal
        /// face. The angle is atan2 of the clipped edge's horizontal run over its depth into the
        /// plate, with the run scaled by the cosine of each matching edge's angle to the Y axis.
        /// </summary>
        private void GatherBevelsForInternalPlateIntersection(Edge2D edge, Vector2 edgeIntersectMin, Vector2 edgeIntersectMax, EdgeToInternalPlateIntersectData edgeIntersectionData)
        {
            double yTop = mInternalPlateDef.Positions.First;
            double yBot = mInternalPlateDef.Positions.Second;

            // AngleWithVector yields degrees here, as the 90 test and the later PI/180 conversion
            // show.
            double angleEdgeToYAxis = edge.DirectionVector.AngleWithVector(Vector2.YAxis);

            // skip edges whose angle is bigger than 90 seen through YAxis

            if (Math.Abs(angleEdgeToYAxis) >= 90.0)
            {
                return;
            }

            double angleDegrees = angleEdgeToYAxis;

            // edge intersects neither side

            if (edgeIntersectionData.mIntersectsTop == false && edgeIntersectionData.mIntersectsBot == false)
            {
                return;
            }

            // The top branch takes precedence, so an edge crossing both lines is handled only as a
            // top crossing.
            if (edgeIntersectionData.mIntersectsTop == true)
            {
                // Depth is how far the clipped edge reaches below yTop. Example: yTop 10 and yBot
                // 30 give PlateDepth 20, and a clipped edge (6.5,10)-(9,20) gives depth 10 and run
                // 2.5. For a matching edge at 0 degrees to the Y axis the cosine is 1, so the
                // angle is atan2(2.5, 10), about 14.04 degrees, stored at depth 20 - 10 = 10.
                double depth = Math.Abs(edgeIntersectMax.Y - yTop);
                // Signed run from the clipped top point to the clipped bottom point; the top
                // branch keeps only the magnitude of the final angle, while the bottom branch
                // keeps its sign.
                double lengthOfIntersection = edgeIntersectionData.mClippedEdgeBot.X - edgeIntersectionData.mClippedEdgeTop.X;
                angleDegrees = Math.Atan2(lengthOfIntersection, depth) * 180.0 / Math.PI;

                // Each returned index points into that face's cope edge list and becomes the
                // bevel's EdgeIndex.
                GetInternalFaceEdgesThatIntersectThisFace(mInternalPlateDef.FaceTypes.First, out List<Edge2D> internalEdges, out List<int> indicesOfInternalEdges);

                for (int i = 0; i < internalEdges.Count; i++)
                {
                    var normal = internalEdges[i].DirectionVector; 
                    double angleDiffFromEdgeNormal = normal.AngleWithVector(Vector2.YAxis) * Math.PI / 180.0;
                    double lengthOfIntersectionWithAngle = lengthOfIntersection * Math.Cos(angleDiffFromEdgeNormal);
                    angleDegrees = Math.Atan2(lengthOfIntersectionWithAngle, depth) * 180.0 / Math.PI;

                    var bevel = new BevelToApply(Math.Abs(angleDegrees), PlateDepth - depth, indicesOfInternalEdges[i]);

                    // Flips when angleEdgeToYAxis is positive on CopeSide.Left, or negative on any
                    // other side. FlipSides negates the angle and measures the depth from the
                    // opposite face.
                    bool needToFlip = mCopeSide == CopeSide.Left ? (angleEdgeToYAxis > 0) : (angleEdgeToYAxis < 0);
                    if (needToFlip)
                    {
                        bevel.FlipSides(PlateDepth);
                    }

                    SetBevel(bevel);
                }
            }
            else if (edgeIntersectionData.mIntersectsBot == true)
            {
                // Depth is how far the clipped edge reaches above yBot, measured from its smallest
                // y.
                double depth = Math.Abs(yBot - edgeIntersectMin.Y);
                double lengthOfIntersection = edgeIntersectionData.mClippedEdgeBot.X - edgeIntersectionData.mClippedEdgeTop.X;
                angleDegrees = Math.Atan2(lengthOfIntersection, depth) * 180.0 / Math.PI;

                GetInternalFaceEdgesThatIntersectThisFace(mInternalPlateDef.FaceTypes.First, out List<Edge2D> internalEdges, out List<int> indicesOfInternalEdges);

                for (int i = 0; i < internalEdges.Count; i++)
                {
                    var normal = internalEdges[i].DirectionVector;
                    double angleDiffFromEdgeNormal = normal.AngleWithVector(Vector2.YAxis) * Math.PI / 180.0;
                    double lengthOfIntersectionWithAngle = lengthOfIntersection * Math.Cos(angleDiffFromEdgeNormal);
                    angleDegrees = Math.Atan2(lengthOfIntersectionWithAngle, depth) * 180.0 / Math.PI;

                    // Bottom bevels are not flipped by the edge's angle. Only the sign depends on
                    // the cope side, negated on the left, and the depth stays as measured from
                    // yBot.
                    BevelToApply bevel = mCopeSide == CopeSide.Left ? new BevelToApply(-angleDegrees, depth, indicesOfInternalEdges[i]) : new BevelToApply(angleDegrees, depth, indicesOfInternalEdges[i]);

                    SetBevel(bevel);
                }
            }
        }

        /// <summary>
        /// Merges a bevel into mBevels. A bevel added here replaces the angle and depth of an
        /// existing entry with the same edge index and the same sign instead of adding a duplicate,
        /// so the later value wins.
        /// </summary>
        private void SetBevel(BevelToApply bevel)
        {
            bool alreadyExist = false;

            // A zero-angle bevel is kept only when its depth is 0 or exactly PlateDepth, meaning
            // at one of the plate faces; a flat bevel at mid depth is dropped.
            if (bevel.AngleDegrees == 0 && bevel.Depth != 0 && bevel.Depth != PlateDepth)
                return;

            for (int i = 0; i < mBevels.Count; i++)
            {
                bool doesApply = mBevels[i].EdgeIndex == bevel.EdgeIndex;
                // Zero counts as non-negative, so a 0 angle and a positive angle on the same edge
                // replace each other.
                bool haveSameSign = (mBevels[i].AngleDegrees >= 0 && bevel.AngleDegrees >= 0) || (mBevels[i].AngleDegrees < 0 && bevel.AngleDegrees < 0);

                if (doesApply && haveSameSign)
                {
                    mBevels[i].AngleDegrees = bevel.AngleDegrees;
                    mBevels[i].Depth = bevel.Depth;
                    alreadyExist = true;
                    break;
                }
            }

            if (alreadyExist == false)
            {
                mBevels.Add(bevel);
            }
        }

        /// <summary>
        /// Finds the cope edges of the face named by faceOfInternalEdge that cross the band where
        /// this plate lies on that face's profile. It returns empty lists when that profile reports
        /// no plate position for this face type, or when the cope returns no edges for that face.
        /// </summary>
        private void GetInternalFaceEdgesThatIntersectThisFace(InternalFaceType faceOfInternalEdge, out List<Edge2D> internalEdges, out List<int> indicesOfInternalEdges)
        {
            internalEdges = new List<Edge2D>();
            indicesOfInternalEdges = new List<int>();

            var pieceView = PieceView;
            var profileView = pieceView.GetProfileView(ProfileView.InternalFaceTypeToFaceType(faceOfInternalEdge));

            if (profileView.GetInternalPlateYPositions(FaceType, out double yTop, out double yBot) == false)
            {
                return;
            }

            var otherFaceType = profileView.FaceType;
            var cope = pieceView.Cope;

            var faceEdges = cope.EdgesForFace(otherFaceType, mCopeSide);
            
            if (faceEdges == null)
            {
                return;
            }

            for (int i = 0; i < faceEdges.Count; i++)
            {
                var edge = faceEdges[i];
                // Only the true or false result is used here; the clipped data is discarded.
                if (GetEdgeIntersectionsToInternalPlate(edge, yTop, yBot, out var intersect) == true)
                {
                    indicesOfInternalEdges.Add(i);
                    internalEdges.Add(edge);
                }
            }
        }
        
        //Method: GetEdgeIntersectionsToInternalPlate(Edge2D edge, double yTop, double yBot, out EdgeToInternalPlateIntersectData data)
        //Summary: This method takes an individual edge of the cope and checks to see if either end point is past the top face of the internal plate
        //         while the other point is below the top face of the internal plate. It does the same for the bottom faces of the plates.

        private bool GetEdgeIntersectionsToInternalPlate(Edge2D edge, double yTop, double yBot, out EdgeToInternalPlateIntersectData edgeIntersectionData)
        {
            var clipTop = Vector2.Zero;
            var clipBot = Vector2.Zero;

            // initialize edgeIntersectionData
            edgeIntersectionData = new EdgeToInternalPlateIntersectData();

            if (edge is ArcEdge2D arcEdge)
            {
                // for now skipping arc edges for intersections with internal plates
                return false;
            }

            // direction from start to end

            var dir = edge.EndVertex.Position - edge.StartVertex.Position;

            // adjust y coordinates of edge to internal plate

            double edgeTopY = edge.StartVertex.Position.Y;
            // Despite the names, edgeTopY is the start vertex y and edgeBotY is the end vertex y,
            // whichever of the two is higher.
            double edgeBotY = edge.EndVertex.Position.Y;

            // end points lying within internal plate

            bool topPointInsideInternalPlate = edgeTopY > yTop && edgeTopY < yBot;
            // Inside is strict, so an endpoint exactly on yTop or yBot counts as outside.
            bool botPointInsideInternalPlate = edgeBotY > yTop && edgeBotY < yBot;

            // determine if edge intersects each side of find internal plate

            edgeIntersectionData.mIntersectsTop = Functions.LineLineIntersectionFractions2D(new Vector2(0, yTop), new Vector2(1, yTop), edge.StartVertex.Position, edge.EndVertex.Position, out _, out double fractionAlong, 0);
            edgeIntersectionData.mIntersectsBot = Functions.LineLineIntersectionFractions2D(new Vector2(0, yBot), new Vector2(1, yBot), edge.StartVertex.Position, edge.EndVertex.Position, out _, out double fractionAlong2, 0);
            // A crossing counts only when it lies on the edge segment itself, with the fraction in
            // [0,1] inclusive.
            edgeIntersectionData.mIntersectsTop = edgeIntersectionData.mIntersectsTop && fractionAlong >= 0 && fractionAlong <= 1;
            edgeIntersectionData.mIntersectsBot = edgeIntersectionData.mIntersectsBot && fractionAlong2 >= 0 && fractionAlong2 <= 1;

            // Drops a lone crossing at an endpoint when neither endpoint is strictly inside.
            // Example: with yTop 10 and yBot 30, an edge (0,0)-(5,10) only touches the top line,
            // so it does not enter the plate.
            if (edgeIntersectionData.mIntersectsTop == true && edgeIntersectionData.mIntersectsBot == false && (fractionAlong == 0 || fractionAlong == 1) && (!topPointInsideInternalPlate && !botPointInsideInternalPlate))
                edgeIntersectionData.mIntersectsTop = false;

            if (edgeIntersectionData.mIntersectsBot == true && edgeIntersectionData.mIntersectsTop == false && (fractionAlong2 == 0 || fractionAlong2 == 1) && (!topPointInsideInternalPlate && !botPointInsideInternalPlate))
                edgeIntersectionData.mIntersectsBot = false;

            // at least one edge intersects the plate

            // If the intersection lies within the edge, set the start and end positions to those intersections.
            // Else, if the edge is within the plate, we can use the points on the this cope for the intersections
            if (edgeIntersectionData.mIntersectsTop == true && edgeIntersectionData.mIntersectsBot == true)
            {
                // Both lines are crossed, so the segment runs between the two crossing points.
                // Example: edge (0,0)-(10,40) with yTop 10 and yBot 30 gives fractions 0.25 and
                // 0.75, and so the points (2.5,10) and (7.5,30).
                clipTop = new Vector2(edge.StartVertex.Position.X + fractionAlong * dir.X, yTop);
                clipBot = new Vector2(edge.StartVertex.Position.X + fractionAlong2 * dir.X, yBot);

                edgeIntersectionData.mIntersects = true;
            }
            else if (edgeIntersectionData.mIntersectsTop == true)
            {
                clipTop = new Vector2(edge.StartVertex.Position.X + fractionAlong * dir.X, yTop);

                // The kept end is the first endpoint below yTop, with the start checked before the
                // end. If neither qualifies, the segment collapses to the crossing point and is
                // later skipped for zero height.
                if (edge.StartVertex.Position.Y > yTop)
                    clipBot = edge.StartVertex.Position;
                else if (edge.EndVertex.Position.Y > yTop)
                    clipBot = edge.EndVertex.Position;
                else
                    clipBot = clipTop;

                edgeIntersectionData.mIntersects = true;
            }
            else if(edgeIntersectionData.mIntersectsBot == true)
            {
                clipBot = new Vector2(edge.StartVertex.Position.X + fractionAlong2 * dir.X, yBot);

                // Mirror of the top case: the first endpoint above yBot is kept, start before end,
                // with a fallback to the crossing point.
                if (edge.StartVertex.Position.Y < yBot)
                    clipTop = edge.StartVertex.Position;
                else if (edge.EndVertex.Position.Y < yBot)
                    clipTop = edge.EndVertex.Position;
                else
                    clipTop = clipBot;

                edgeIntersectionData.mIntersects = true;
            }
            else
            {
                // With no crossing, the edge counts only when both endpoints are strictly inside,
                // and then it is kept whole. Otherwise mIntersects stays false and both clip
                // points stay at zero.
                if(topPointInsideInternalPlate && botPointInsideInternalPlate)
                {
                    clipTop = edge.StartVertex.Position;
                    clipBot = edge.EndVertex.Position;

                    edgeIntersectionData.mIntersects = true;
                }
            }   

            // output clipped edge
            if (clipTop.Y > clipBot.Y)
            {
                // Orders the output so that mClippedEdgeTop has the smaller or equal y whatever
                // the edge direction; the bevel step's signed run is taken in this order.
                edgeIntersectionData.mClippedEdgeTop = clipBot;
                edgeIntersectionData.mClippedEdgeBot = clipTop;
            }
            else
            {
                edgeIntersectionData.mClippedEdgeTop = clipTop;
                edgeIntersectionData.mClippedEdgeBot = clipBot;
            }

            // The out data is filled even when false is returned.
            return edgeIntersectionData.mIntersects;
        }
    }

    #endregion

    #region class EdgeToInternalPlateIntersectData

    /// <summary>
    /// Result of clipping one edge to a plate band: which plate lines the edge crosses, and the
    /// clipped segment with its smaller-y point first.
    /// </summary>
    public class EdgeToInternalPlateIntersectData
    {
        public bool mIntersects;
        public bool mIntersectsTop;
        public Vector2 mClippedEdgeTop;
        public bool mIntersectsBot;
        public Vector2 mClippedEdgeBot;

        public EdgeToInternalPlateIntersectData()
        {
            mIntersects = false;
            mIntersectsTop = false;
            mClippedEdgeTop = Vector2.Zero;
            mIntersectsBot = false;
            mClippedEdgeBot = Vector2.Zero;
        }
    }

    #endregion

    #region class BevelToApply

    /// <summary>
    /// One bevel: an angle in degrees, a depth within the plate and the index of a cope edge in its
    /// face's edge list; the parameterless constructor uses -1 as the index.
    /// </summary>
    public class BevelToApply
    {
        private double mAngleDegrees;
        private double mDepth;
        private int mEdgeIndex;

        public BevelToApply()
        {
            mAngleDegrees = 0;
            mDepth = 0;
            mEdgeIndex = -1;
        }

        public BevelToApply(double angleDegrees, double depth, int edgeIndex)
        {
            mAngleDegrees = angleDegrees;
            mDepth = depth;
            mEdgeIndex = edgeIndex;
        }

        public double AngleDegrees
        {
            get { return mAngleDegrees; }
            set { mAngleDegrees = value; }
        }

        public double Depth
        {
            get { return mDepth; }
            set { mDepth = value; }
        }

        public int EdgeIndex
        {
            get { return mEdgeIndex; }
            set { mEdgeIndex = value; }
        }

        public BevelToApply Clone()
        {
            var clone = new BevelToApply(mAngleDegrees, mDepth, mEdgeIndex);
            return clone;
        }

        /// <summary>
        /// Mirrors the bevel through the plate by negating the angle and measuring the depth from
        /// the other face. Example: angle 14 at depth 4 with plate depth 20 becomes -14 at depth
        /// 16. Zero-angle bevels are left unchanged.
        /// </summary>
        public void FlipSides(double plateDepth)
        {
            if (mAngleDegrees != 0)
            {
                mAngleDegrees = -mAngleDegrees;
                mDepth = plateDepth - mDepth;
            }
        }
    }

    #endregion
}
