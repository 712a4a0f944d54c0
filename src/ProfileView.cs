/*
 * Holds one face of a piece as a 2D solid made of loops of bevelled edges inside mProfileSize, and
 * edits, queries, draws and picks that face for the parent PieceView. ConstructFaceGeometry or
 * RestoreUncutGeometry must fill mSolidGeometry before the other geometry, drawing or clash calls.
 * ConstructProfileInternalLines must run before plate markers, limits or clash distances are used.
 * GetProfileLoopsAtAllBevelDepths slices the bevels into loops at each distinct depth, then trims
 * crossing edges and pads gaps so edge indices line up across depths. Drawing and picking work in
 * profile coordinates, and the pick methods first subtract mProfileOffset. #define DEBUG keeps
 * this file's Debug.Assert and DrawDebug calls in every build.
 */
#define DEBUG
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Utility;
using System.Diagnostics;
using TALLENEX.StruCam;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Applications.Cam.Controls;
using System.Drawing.Imaging;

namespace TALLENEX.Applications.Cam
{
    public class ProfileView
    {
        /// <summary>
        /// This value serves three purposes: the smallest scribe text height that is drawn, the
        /// smallest split radius that is drawn as an arc, and the last and loosest position
        /// tolerance that FindEdge tries.
        /// </summary>
        private const double MINIMUMSCRIBEHEIGHT = 0.1;
        /// <summary>
        /// This is the default position tolerance for PosWithinTolerence. It is also the first
        /// tolerance FindEdge tries, the line-line intersection tolerance, and the minimum slot
        /// length that earns a slot dimension.
        /// </summary>
        private const double POSITION_TOLERENCE = 0.000001;
        /// <summary>
        /// This is the largest angle, in degrees, between two directions that DirWithinTolerence
        /// still treats as parallel. FindEdge also reuses the number as one of its position
        /// tolerances.
        /// </summary>
        private const double PARALLEL_TOLERENCE_DEGREES = 0.01;

        #region Variables

        /// <summary>
        /// X is the length of the face and Y is its height. The flips mirror coordinates against
        /// these values, FindEdge clamps vertices into 0..X and 0..Y, and the drawing code uses
        /// them as the face rectangle.
        /// </summary>
        Vector2 mProfileSize;
        /// <summary>
        /// This offset is subtracted from every pick rectangle so that the hit tests run in the
        /// same coordinates as the geometry.
        /// </summary>
        Vector2 mProfileOffset;
        FaceType mFaceType;
        /// <summary>
        /// DrawProfile translates to this point before it draws the background and origin marker. A
        /// non-zero Y moves the background rectangle one profile height above yMin.
        /// </summary>
        PointF mOriginMarker;

        PieceView mParentPiece;
        /// <summary>
        /// This solid is null until it is constructed or assigned. Nearly every geometry, draw,
        /// pick-by-bounds and clash method reads its Faces, Loops and Edges without a null check.
        /// </summary>
        Solid2D mSolidGeometry;

        List<Profile> mProfiles = new List<Profile>();
        bool mInternalPlatesVisible;
        /// <summary>
        /// These plate definitions are rebuilt by ConstructProfileInternalLines. They feed the
        /// plate rectangles in DrawProfile, the limit lines in DrawLimits and the plate lines in
        /// the clash distance.
        /// </summary>
        private List<InternalPlateDef> mInternalPlates = new List<InternalPlateDef>();
        /// <summary>
        /// These are the Y positions of the dotted root radius lines. Each internal plate
        /// contributes one line just outside each of its two boundaries.
        /// </summary>
        private List<double> mRootRadiusLines = new List<double>();
        /// <summary>
        /// These are the Y positions of chain-dashed centre lines. DrawProfile draws each one
        /// across the full profile length plus a small overhang at both ends.
        /// </summary>
        private List<float> mCentreLines = new List<float>();
        /// <summary>
        /// This flag starts true, so a new view is hidden by DisplayProfile unless the parent
        /// displays all faces or the flag is cleared.
        /// </summary>
        private bool mDummyProfile = true;
        private DimensionalReference mCutsDimensionalReference;
        private DimensionalReference mHolesDimensionalReference;


        /// <summary>
        /// These three lists run in parallel, one entry per debug point at the same index.
        /// AddDebugPoint and ClearDebugPoints always change all three together so the indices stay
        /// matched.
        /// </summary>
        private List<Vector2> mDebugPoints             = new List<Vector2>();
        private List<Color>   mDebugPointColors        = new List<Color>();
        private List<double>  mDebugPointRadii         = new List<double>();
        /// <summary>
        /// A single font is shared by all instances and used for the edge index labels in
        /// DrawDebug.
        /// </summary>
        private static Font   mDebugFont               = new Font(FontFamily.GenericSansSerif, 20f);

        /// <summary>
        /// This list records the mid copes whose name has already been drawn during the current
        /// piece draw, so a cope that spans several draw sections is labelled only once.
        /// BeginPieceDraw empties it.
        /// </summary>
        List<ProfileParameters> mMidCopesWithDrawnCopeNames = new List<ProfileParameters>();

        #endregion

        #region Statics

        /// <summary>
        /// Maps an internal face type to its face. The outer and the Inside variant of each face
        /// give the same FaceType, and any other value gives Unknown.
        /// </summary>
        public static FaceType InternalFaceTypeToFaceType(InternalFaceType internalFaceType)
        {
            FaceType retVal = FaceType.Unknown;
            switch (internalFaceType)
            {
                case InternalFaceType.WebFront:
                case InternalFaceType.WebFrontInside:
                    retVal = FaceType.WebFront;
                    break;

                case InternalFaceType.WebRear:
                case InternalFaceType.WebRearInside:
                    retVal = FaceType.WebRear;
                    break;

                case InternalFaceType.TopFlange:
                case InternalFaceType.TopFlangeInside:
                    retVal = FaceType.TopFlange;
                    break;

                case InternalFaceType.BottomFlange:
                case InternalFaceType.BottomFlangeInside:
                    retVal = FaceType.BotFlange;
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Always returns the outer variant, never an Inside one. A round trip therefore loses the
        /// inside flag: TopFlangeInside maps to TopFlange and then back to
        /// InternalFaceType.TopFlange.
        /// </summary>
        public static InternalFaceType FaceTypeToInternalFaceType(FaceType faceType)
        {
            InternalFaceType retVal = InternalFaceType.Unknown;
            switch (faceType)
            {
                case FaceType.WebFront:
                    retVal = InternalFaceType.WebFront;
                    break;

                case FaceType.WebRear:
                    retVal = InternalFaceType.WebRear;
                    break;

                case FaceType.TopFlange:
                    retVal = InternalFaceType.TopFlange;
                    break;

                case FaceType.BotFlange:
                    retVal = InternalFaceType.BottomFlange;
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// This is true only for the four Inside values. All other values, Unknown included, give
        /// false.
        /// </summary>
        public static bool InternalFaceTypeIsInside(InternalFaceType internalFaceType)
        {
            return (internalFaceType == InternalFaceType.WebFrontInside || internalFaceType == InternalFaceType.WebRearInside || internalFaceType == InternalFaceType.TopFlangeInside || internalFaceType == InternalFaceType.BottomFlangeInside);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Only the parent and the face are stored here. The solid geometry, the sizes and the
        /// plates are left empty until the construction methods or setters fill them.
        /// </summary>
        internal ProfileView(PieceView parent, FaceType faceType)
        {
            mParentPiece = parent;
            mFaceType = faceType;
        }

        #endregion

        #region Properties

        internal PieceView ParentPieceView
        {
            get { return mParentPiece; }
        }

        internal Vector2 ProfileSize
        {
            get { return mProfileSize; }
            set { mProfileSize = value; }
        }

        /// <summary>
        /// Web faces use the section's web thickness and all other faces use its flange thickness.
        /// Several methods below compute the same value inline.
        /// </summary>
        internal double PlateDepth
        {
            get {
                return (mFaceType == FaceType.WebFront || mFaceType == FaceType.WebRear )  ?  mParentPiece.OriginalPiece.Section.WebThickness : mParentPiece.OriginalPiece.Section.FlangeThickness;
            }
        }

        internal Vector2 ProfileOffset
        {
            get { return mProfileOffset; }
            set { mProfileOffset = value; }
        }

        internal FaceType FaceType
        {
            get { return mFaceType; }
            set { mFaceType = value; }
        }

        internal PointF OriginMarker
        {
            get { return mOriginMarker; }
            set { mOriginMarker = value; }
        }

        internal Solid2D SolidGeometry
        {
            get { return mSolidGeometry; }
            set { mSolidGeometry = value; }
        }

        public ReadOnlyCollection<InternalPlateDef> InternalPlates
        {
            // AsReadOnly wraps the live list, so the returned collection shows plates added or
            // cleared later but cannot change them.
            get { return mInternalPlates.AsReadOnly(); }
        }

        public int NumInternalPlates
        {
            get { return mInternalPlates.Count; }
        }

        internal ReadOnlyCollection<double> RootRadiusLines
        {
            get { return mRootRadiusLines.AsReadOnly(); }
        }

        internal List<float> CentreLines
        {
            // Unlike the other collections, this returns the list itself, so callers can add and
            // remove centre lines directly.
            get { return mCentreLines; }
        }

        internal ReadOnlyCollection<Profile> Profiles
        {
            get { return mProfiles.AsReadOnly(); }
        }

        internal bool InternalPlatesVisible
        {
            get { return mInternalPlatesVisible; }
            set { mInternalPlatesVisible = value; }
        }

        internal bool DummyProfile
        {
            get { return mDummyProfile; }
            set { mDummyProfile = value; }
        }

        internal bool DisplayProfile
        {
            // The profile is shown when the parent is set to show all faces, or when this view is
            // not a dummy.
            get { return mParentPiece.DisplayAllFaces || !mDummyProfile; }
        }

        internal DimensionalReference CutsDimensionalReference
        {
            get { return mCutsDimensionalReference; }
            set { mCutsDimensionalReference = value; }
        }

        internal DimensionalReference HolesDimensionalReference
        {
            get { return mHolesDimensionalReference; }
            set { mHolesDimensionalReference = value; }
        }

        #endregion

        #region DebugFuncion

        public void DebugTest()  
        {
        }
        #endregion
        #region Geometry

        /// <summary>
        /// Profiles are only ever appended, and no method here removes them.
        /// </summary>
        internal void AddProfile(Profile profile)
        {
            mProfiles.Add(profile);
        }

        /// <summary>
        /// This returns true only when the first face's first loop has at least one edge. Other
        /// faces and loops are not checked, and a null solid gives false.
        /// </summary>
        public Boolean HasGeometry()
        {
            Boolean retVal = false;
            if (mSolidGeometry != null) {
                if (mSolidGeometry.Faces != null && mSolidGeometry.Faces.Count > 0)
                {
                    if (mSolidGeometry.Faces[0].Loops != null && mSolidGeometry.Faces[0].Loops.Count > 0)
                    {
                        if (mSolidGeometry.Faces[0].Loops[0].Edges != null && mSolidGeometry.Faces[0].Loops[0].Edges.Count > 0)
                            retVal = true;
                    }
                }
            }
            return retVal;
        }


        #region Geometry manipulation

        /// <summary>
        /// Calls FlipBevels on every edge of every loop, giving it the plate depth. The depth is
        /// web thickness for web faces and flange thickness otherwise, so the bevels are flipped
        /// against the thickness of this face.
        /// </summary>
        public void FlipSolidGeometryBevels()
        {

            foreach (Face2D face in mSolidGeometry.Faces)
            {
                foreach (Loop2D loop in face.Loops)
                {
                    foreach (Edge2D edge in loop.Edges)
                    {
                        // Flip the bevels, but we need to identify whether we're dealing with Flange shapes or not...
                        var plateDepth = (mFaceType == FaceType.WebFront || mFaceType == FaceType.WebRear ? mParentPiece.OriginalPiece.Section.WebThickness : mParentPiece.OriginalPiece.Section.FlangeThickness);
                        edge.FlipBevels(plateDepth);
                    }
                }
            }
        }

        /// <summary>
        /// Rotates the geometry half a turn about the centre of the profile rectangle by mapping
        /// (x, y) to (X - x, Y - y). A half turn keeps the winding of each loop, so arc directions
        /// and edge order are kept.
        /// </summary>
        public void FlipSolidGeometryXY()
        {
            foreach (Face2D face in mSolidGeometry.Faces)
            {
                foreach (Loop2D loop in face.Loops)
                {
                    for (int i = 0; i < loop.Edges.Count; i++)
                    {
                        Edge2D edge = loop.Edges[i];
                        Vector2 startPos = edge.StartVertex.Position;
                        Vector2 endPos = edge.EndVertex.Position;

                        // For example, on a 1000 by 200 profile, the point (100, 50) becomes (900,
                        // 150).
                        Vector2 newStartPos = new Vector2(ProfileSize.X - startPos.X, ProfileSize.Y - startPos.Y);
                        Vector2 newEndPos = new Vector2(ProfileSize.X - endPos.X, ProfileSize.Y - endPos.Y);
                        // The bevels are cloned so the new edge does not share Bevel2D objects
                        // with the edge it replaces.
                        Bevel2D newBevelA = edge.BevelA.Clone();
                        Bevel2D newBevelB = edge.BevelB.Clone();

                        if (edge is ArcEdge2D)
                        {
                            var arc = (ArcEdge2D)edge;
                            var centre = arc.Centre;
                            var newCentre = new Vector2(ProfileSize.X - centre.X, ProfileSize.Y - centre.Y);
                            // Each replacement edge gets its own new vertices, so neighbouring
                            // edges no longer share vertex objects after the flip.
                            loop.Edges[i] = new ArcEdge2D(new Vertex2D(newStartPos), new Vertex2D(newEndPos), newCentre, arc.Direction, newBevelA, newBevelB);
                        }
                        else
                        {
                            loop.Edges[i] = new Edge2D(new Vertex2D(newStartPos), new Vertex2D(newEndPos), newBevelA, newBevelB);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Mirrors the geometry left to right by mapping x to X - x and leaving y unchanged. A
        /// mirror reverses the sense of rotation, so each arc's direction is flipped, and each loop
        /// is reversed once all of its edges are replaced.
        /// </summary>
        public void FlipSolidGeometryY()
        {
            foreach (Face2D face in mSolidGeometry.Faces)
            {
                foreach (Loop2D loop in face.Loops)
                {
                    for (int i = 0; i < loop.Edges.Count; i++)
                    {
                        Edge2D edge = loop.Edges[i];
                        Vector2 startPos = edge.StartVertex.Position;
                        Vector2 endPos = edge.EndVertex.Position;

                        // For example, on a 1000 long profile, (100, 50) becomes (900, 50).
                        Vector2 newStartPos = new Vector2(ProfileSize.X - startPos.X, startPos.Y);
                        Vector2 newEndPos = new Vector2(ProfileSize.X - endPos.X, endPos.Y);
                        Bevel2D newBevelA = edge.BevelA.Clone();
                        Bevel2D newBevelB = edge.BevelB.Clone();

                        if (edge is ArcEdge2D)
                        {
                            var arc = (ArcEdge2D)edge;
                            // FlipDirection changes the old arc in place before its Direction is
                            // read, so the new arc is built with the reversed direction.
                            arc.FlipDirection();
                            var centre = arc.Centre;
                            var newCentre = new Vector2(ProfileSize.X - centre.X, centre.Y);
                            loop.Edges[i] = new ArcEdge2D(new Vertex2D(newStartPos), new Vertex2D(newEndPos), newCentre, arc.Direction, newBevelA, newBevelB);
                        }
                        else
                        {
                            loop.Edges[i] = new Edge2D(new Vertex2D(newStartPos), new Vertex2D(newEndPos), newBevelA, newBevelB);
                        }
                    }

                    // The loop is reversed only after every edge in it has been mirrored.
                    loop.Reverse();
                }
            }
        }

        #endregion

        #region Geometry utilities

        /// <summary>
        /// Builds one set of loops for each distinct depth through the plate, from 0 up to the
        /// plate depth, with bevelled edges shifted inward by the part of the bevel that the depth
        /// cuts through. The distinct depths are returned in ascending order. The stacked loops are
        /// then cleaned: zero-length edges are removed, edges that cross are trimmed, and gaps are
        /// bridged. Before returning, allProfiles is replaced by the padded loops from
        /// HandleNonJoinedEdgesInProfileStack.
        /// </summary>
        public void GetProfileLoopsAtAllBevelDepths(out List<List<Loop2D>> allProfiles, out List<double> allProfileDepths)
        {
            string shape;
            DSTV.DstvUtility.ConvertToDSTVShapeCode(mParentPiece.OriginalPiece.Section.Shape, out shape);

            // The plate depth here is the thickness of the face the bevels cut through.
            double plateDepth = (mFaceType == FaceType.WebFront || mFaceType == FaceType.WebRear ? mParentPiece.OriginalPiece.Section.WebThickness : mParentPiece.OriginalPiece.Section.FlangeThickness);

            // Each valid bevel adds the depth at which it ends, which is plateDepth minus its
            // depth. Duplicates are removed by exact equality only.
            List<double> depths = new List<double>();
            foreach (Face2D face in mSolidGeometry.Faces)
            {
                foreach (Loop2D loop in face.Loops)
                {
                    foreach (Edge2D edge in loop.Edges)
                    {
                        if (edge.BevelA.IsValid)
                        {
                            // For example, a 4 deep bevel on a 10 thick plate adds 6.
                            double bevelEndDepth = plateDepth - edge.BevelA.Depth;
                            if (!depths.Contains(bevelEndDepth))
                                depths.Add(bevelEndDepth);
                        }
                        if (edge.BevelB.IsValid)
                        {
                            double bevelEndDepth = plateDepth - edge.BevelB.Depth;
                            if (!depths.Contains(bevelEndDepth))
                                depths.Add(bevelEndDepth);
                        }
                    }
                }
            }

            bool addZeroProfile = false;
            bool addMaxProfile  = false;

            // Depths within 0.00001 of either end of the plate are snapped to exactly 0 or
            // plateDepth, so near-equal values merge in the unique pass below.
            double twoDecimalPlacesEpsilon = 0.00001;
            for (int i = 0; i < depths.Count; i++)
            {
                // This test also catches negative values, which occur when a bevel is deeper than
                // the plate, and snaps them to 0.
                if (depths[i] < twoDecimalPlacesEpsilon)
                {
                    depths[i] = 0;
                    addZeroProfile = true;
                }
                if (Math.Abs(depths[i] - plateDepth) < twoDecimalPlacesEpsilon)
                {
                    depths[i] = plateDepth;
                    addMaxProfile = true;
                }
            }

            // Both plate surfaces are always present in the result. With the 4 deep bevel on a 10
            // plate, depths becomes {6, 0, 10}.
            if (!addZeroProfile)
                depths.Add(0);
            if (!addMaxProfile)
                depths.Add(plateDepth);

            
            // Make a list of ascending unique depth values
            allProfileDepths = new List<double>();
            foreach (double v in depths)
            {
                if (!allProfileDepths.Contains(v))
                    allProfileDepths.Add(v);
            }
            // The sort is ascending, so the example gives 0, 6, 10. allProfiles is built in this
            // same order.
            allProfileDepths.Sort((double x, double y) =>
            {
                return x.CompareTo(y);
            });

            allProfiles = new List<List<Loop2D>>();
            // One list of loops is added per depth per face, in depth-major order. When the solid
            // has a single face, allProfiles[i] therefore matches allProfileDepths[i].
            for (int i = 0; i < allProfileDepths.Count; i++)
            {
                double depth = allProfileDepths[i];

                foreach (Face2D face in mSolidGeometry.Faces)
                {
                    List<Loop2D> faceProfiles = new List<Loop2D>();

                    foreach (Loop2D loop2d in face.Loops)
                    {
                        // The loop is cloned so the stored geometry is never moved. Bevel data and
                        // original positions are read from loop2d, and only newLoop's vertices are
                        // shifted.
                        Loop2D newLoop = loop2d.Clone();
                        // Whether the loop is external decides, together with the arc direction,
                        // which side the bevel contour lies on.
                        bool isExternalLoop = loop2d.ProfileType == Profile.ProfileType.External;

                        // Adjust all edges in the loop based on the depth
                        for (int e = 0; e < loop2d.Edges.Count; e++)
                        {
                            Edge2D edge = loop2d.Edges[e];
                            Edge2D newEdge = newLoop.Edges[e];
                            // Edges that the current depth does not cross keep a stacked distance
                            // of 0.
                            double stackedProfileBevelDistance = 0;

                            
                            // Process the nearside bevel (if it has one), to see if this edge intersects with the current profile depth
                            Bevel2D nsBevel = edge.NearsideBevel();
                            if (nsBevel.IsValid)
                            {
                                // Note that the nearside bevel looks different on external / internal contours - thanks to Profile.IsContourClockwise
                                double nsBevelEndDepth = plateDepth - nsBevel.Depth;

                                // f is how far the depth has travelled toward the end of the
                                // nearside bevel. With the bevel ending at 6: depth 0 gives f = 0,
                                // flipped to 1, so the edge moves the whole way to the inner
                                // contour; depth 3 gives 0.5; depth 6 gives f = 1, which fails the
                                // test, so the edge is not moved.
                                double f = depth / nsBevelEndDepth;
                                // If this value is > 0 then the depth intersects with the edge
                                if (f >= 0 && f < 1)
                                {
                                    // We need to flip the fraction (because we're going from top to bottom)
                                    f = 1 - f;

                                    // Straight edges are inverted on internal loops. Arcs are
                                    // inverted when they are clockwise on an external loop or
                                    // anticlockwise on an internal loop.
                                    bool invertEdgeBevelContours = false;

                                    // For arcs, we need to check the direction of the arc - if it is clockwise, then we need to invert the contours we use...
                                    if (edge is ArcEdge2D)
                                    {
                                        ArcEdge2D arcEdge = edge as ArcEdge2D;
                                        if (isExternalLoop && (arcEdge.Direction == CurveDirection.Clockwise))
                                        {
                                            invertEdgeBevelContours = !invertEdgeBevelContours;
                                        }
                                        else if (!isExternalLoop && (arcEdge.Direction == CurveDirection.AntiClockwise))
                                        {
                                            invertEdgeBevelContours = !invertEdgeBevelContours;
                                        }
                                    }
                                    else
                                    if (!isExternalLoop)
                                    {
                                        invertEdgeBevelContours = !invertEdgeBevelContours;
                                    }


                                    // The bevel inner contour shouldn't stay where it is - it follows the path between the bevel start and bevel end contours...
                                    // Start

                                    Vector2 stPt = edge.StartVertex.Position;
                                    // The inner contour end points are where this edge would lie
                                    // at full bevel cut-in. The offsets below scale the move from
                                    // the outer edge toward them by f.
                                    Vector2 endPt = edge.EndVertex.Position;
                                    Vector2 bevelInnerContourStart, bevelInnerContourEnd;
                                    // The inner contour points come from the edge, based on the
                                    // plate depth and the inversion flag computed above.
                                    edge.GetNearsideBevelInnerContourStartEnd(plateDepth, invertEdgeBevelContours, out bevelInnerContourStart, out bevelInnerContourEnd);

                                    // For example, if the inner contour start lies 4 units in from
                                    // the edge start and f is 0.5, the new start moves 2 units in.
                                    Vector2 newStPtOffset = (bevelInnerContourStart - stPt) * f;
                                    Vector2 newEndPtOffset = (bevelInnerContourEnd - endPt) * f;
                                    // Only the length of the start offset is kept as the stacked
                                    // distance. HandleEdgesNotJoining and the strict branch of
                                    // ProcessEdgeIntersect compare edges by it.
                                    stackedProfileBevelDistance = newStPtOffset.Length();

                                    // The edge's start and end are shifted depending on the direction of the bevels...
                                    newEdge.StartVertex.Position += newStPtOffset;
                                    // The start and end move by their own offsets, so an edge
                                    // whose inner contour is not parallel to it changes direction
                                    // as well as position.
                                    newEdge.EndVertex.Position += newEndPtOffset;

                                }
                            }

                            // Far side bevel
                            Bevel2D fsBevel = edge.FarsideBevel();
                            // The farside bevel covers the bottom part of the plate, from
                            // plateDepth minus its depth down to plateDepth. With a 4 deep farside
                            // bevel on a 10 plate it starts at 6, and f = (depth - 6) / 4: depth 8
                            // gives 0.5 and depth 10 gives 1, the full cut-in. Depth 6 gives 0,
                            // which is excluded.
                            if (fsBevel.IsValid)
                            {
                                // Note that the farside bevel looks different on external / internal contours - thanks to Profile.IsContourClockwise


                                // Farside bevel start depth is simple - this is where the plate depth - bevel depth...
                                double fsBevelStartDepth = plateDepth - fsBevel.Depth;

                                // Farside bevel end depth is the plate depth...
                                // FS         FE
                                //  +---------+
                                //              \
                                //               \
                                //                +
                                // We need to identify the fraction along the original edge that the depth lines coincides with...

                                double f = (depth - fsBevelStartDepth) / fsBevel.Depth;
                                // If this value is > 0 then the depth intersects with the edge
                                if (f > 0 && f <= 1)
                                {
                                    // This uses the same inversion rules as the nearside bevel.
                                    bool invertEdgeBevelContours = false;

                                    // For arcs, we need to check the direction of the arc - if it is clockwise, then we need to invert the contours we use...
                                    if (edge is ArcEdge2D)
                                    {
                                        ArcEdge2D arcEdge = edge as ArcEdge2D;
                                        if (isExternalLoop && (arcEdge.Direction == CurveDirection.Clockwise))
                                        {
                                            invertEdgeBevelContours = !invertEdgeBevelContours;
                                        }
                                        else if (!isExternalLoop && (arcEdge.Direction == CurveDirection.AntiClockwise))
                                        {
                                            invertEdgeBevelContours = !invertEdgeBevelContours;
                                        }
                                    }
                                    else
                                    if (!isExternalLoop)
                                    {
                                        invertEdgeBevelContours = !invertEdgeBevelContours;
                                    }

                                    // The bevel inner contour shouldn't stay where it is - it follows the path between the bevel start and bevel end contours...
                                    // Start
                                    Vector2 stPt  = edge.StartVertex.Position;
                                    Vector2 endPt = edge.EndVertex.Position;
                                    Vector2 bevelInnerContourStart, bevelInnerContourEnd;


                                    // The farside inner contour comes from the edge and is scaled
                                    // by f. Unlike the nearside bevel, the cut-in grows with
                                    // depth.
                                    edge.GetFarsideBevelInnerContourStartEnd(plateDepth, invertEdgeBevelContours, out bevelInnerContourStart, out bevelInnerContourEnd);

                                    // When an edge has both bevels and both apply, the farside
                                    // offsets are added after the nearside ones, and the stacked
                                    // distance keeps only the farside value.
                                    Vector2 newStPtOffset  = (bevelInnerContourStart - stPt)    * f;
                                    Vector2 newEndPtOffset = (bevelInnerContourEnd -   endPt )  * f;
                                    stackedProfileBevelDistance = newStPtOffset.Length();

                                    // The edge's start and end are shifted depending on the direction of the bevels...
                                    newEdge.StartVertex.Position += newStPtOffset;
                                    newEdge.EndVertex.Position += newEndPtOffset;
                                }
                            }

                            // Store the distance along the profile that we're going to bevel up to
                            newEdge.mStackedProfileBevelDistance = stackedProfileBevelDistance;
                        }


                        // The loop is added even when none of its edges moved, so every depth
                        // holds the same loops in the same order.
                        faceProfiles.Add(newLoop);

                    }
                    allProfiles.Add(faceProfiles);
                }
            }

            ///////////////////////////////////////////////////////////////////////////////////////
            // Now look for overlapping profiles that should really be joined, and just thake out the ones that shouldn't exist...

            foreach (List<Loop2D> allProfilesAtDepth in allProfiles)
            {
                // Zero-length edges are removed first so that the neighbour checks below always
                // compare real directions.
                foreach (Loop2D loop in allProfilesAtDepth)
                {
                    // This runs on the shifted clones, not on the stored geometry.
                    loop.RemoveZeroLengthEdges();
                }
            }

            // Although named as an area, this value is used as a distance tolerance for
            // intersection and join tests.
            double areaEpsilon = 0.0001;
            // The order matters: edges that overshoot or undershoot each other are first snapped
            // to their true intersections, and only the gaps left after that are bridged.
            HandleIntersectingEdgesInProfileStack(allProfiles, areaEpsilon);

            List<List<Loop2D>> joinedProfiles;
            // The joined list is a fresh set of loops. The input loops are only used as the
            // source.
            HandleNonJoinedEdgesInProfileStack(allProfiles, out joinedProfiles, areaEpsilon);
            allProfiles = joinedProfiles;
        }

        /// <summary>
        /// For every edge at every depth, looks for the point where the previous edge meets it and
        /// where it meets the next edge. When ProcessEdgeIntersect accepts a point, both shared end
        /// points are moved onto it. Edges are visited in order, so a start moved on the next edge
        /// is already in place when the loop reaches that edge.
        /// </summary>
        private void HandleIntersectingEdgesInProfileStack(List<List<Loop2D>> allProfiles, double tolerence)
        {
            // Trim edges that meet in a bad way...
            for (int depthIndex = 0; depthIndex < allProfiles.Count; depthIndex++)
            {
                List<Loop2D> allLoopsAtDepth = allProfiles[depthIndex];

                for (int loopIndex = 0; loopIndex < allLoopsAtDepth.Count; loopIndex++)
                {
                    Loop2D profileLoop = allLoopsAtDepth[loopIndex];

                    for (int edgeIndex = 0; edgeIndex < profileLoop.Edges.Count; edgeIndex++)
                    {

                        // k is the index of the previous edge
                        // j is the index of the current edge
                        // l is the index of the next edge
                        int k = (edgeIndex == 0 ? profileLoop.Edges.Count - 1 : edgeIndex - 1);
                        int j = (edgeIndex                      );
                        // The indices wrap around: in a 5 edge loop, edge 0 has previous edge 4
                        // and edge 4 has next edge 0.
                        int l = ((edgeIndex + 1)                              ) % profileLoop.Edges.Count;

                        Edge2D prevE     = profileLoop.Edges[k];
                        Edge2D currentE = profileLoop.Edges[j];
                        Edge2D nextE     = profileLoop.Edges[l];


                        // Find how much of the current edge intersects with the previous & next edge?
                        Vector2 prevEndCommonPos;
                        bool prevEndMeetsCurrentEdgeStart;
                        // With otherIsPrevious set, the pair is passed to the intersection as
                        // previous then current, so the point nearest the previous edge's end is
                        // chosen.
                        ProcessEdgeIntersect(currentE, prevE, true, tolerence, out prevEndMeetsCurrentEdgeStart, out prevEndCommonPos);

                        Vector2 nextEndCommonPos;
                        bool currentEdgeEndMeetsNextStart;
                        // Here the current edge comes first and the next edge second.
                        ProcessEdgeIntersect(currentE, nextE, false, tolerence, out currentEdgeEndMeetsNextStart, out nextEndCommonPos);

                        //// If there is an intersection then look to amend the edge...

                        if (prevEndMeetsCurrentEdgeStart)
                        {
                            // Both end points are set to the same position, which closes the
                            // corner exactly.
                            currentE.StartVertex.Position = prevEndCommonPos;
                            prevE.EndVertex.Position      = prevEndCommonPos;
                        }
                        if (currentEdgeEndMeetsNextStart)
                        {
                            // This also moves the next edge's start, which that edge's own pass
                            // sees as already joined.
                            currentE.EndVertex.Position  = nextEndCommonPos;
                            nextE.StartVertex.Position   = nextEndCommonPos;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether two neighbouring edges should be joined at their computed intersection.
        /// The answer is false when no intersection exists. In non-strict mode the point must lie
        /// within the arc or arcs involved; two straight edges pass if the point lies on either
        /// one. In strict mode the edges must be bevelled by comparable amounts and the point must
        /// lie on both.
        /// </summary>
        private void ProcessEdgeIntersect(Edge2D thisEdge, Edge2D otherEdge, bool otherIsPrevious, double tolerence, out bool edgesIntersect, out Vector2 intersectionPos)
        {
            edgesIntersect = false;
            intersectionPos = Vector2.Zero;

            bool foundIntersect;
            // EdgeToFollowingEdgeIntersection expects the earlier edge first, so the argument
            // order depends on which neighbour is being tested.
            if (otherIsPrevious)
                foundIntersect = EdgeToFollowingEdgeIntersection(otherEdge, thisEdge, out intersectionPos);
            else
                foundIntersect = EdgeToFollowingEdgeIntersection(thisEdge, otherEdge, out intersectionPos);
                
            if (foundIntersect)
            {
                // Non-strict mode is taken when the global Solid3D.msBevelsCutStrict flag is off.
                if (!Solid3D.msBevelsCutStrict)
                {
                    bool thisEdgeIsArc = thisEdge is ArcEdge2D;
                    bool otherEdgeIsArc = otherEdge is ArcEdge2D;

                    // Two arcs must both contain the point.
                    if (thisEdgeIsArc && otherEdgeIsArc)
                    {
                        edgesIntersect = thisEdge.PointOnEdgeAndWithinExtents(intersectionPos, tolerence);
                        edgesIntersect &= otherEdge.PointOnEdgeAndWithinExtents(intersectionPos, tolerence);
                    }
                    else if (thisEdgeIsArc)
                    {
                        edgesIntersect = thisEdge.PointOnEdgeAndWithinExtents(intersectionPos, tolerence);
                    }
                    else if (otherEdgeIsArc)
                    {
                        edgesIntersect = otherEdge.PointOnEdgeAndWithinExtents(intersectionPos, tolerence);
                    }
                    else
                    {
                        // For two straight edges, the tests are combined with OR. A point on the
                        // extension of one edge is therefore still accepted if it lies on the
                        // other, which lets a short edge be extended to meet its neighbour.
                        edgesIntersect = thisEdge.PointOnEdgeAndWithinExtents(intersectionPos, tolerence);
                        edgesIntersect |= otherEdge.PointOnEdgeAndWithinExtents(intersectionPos, tolerence);
                    }
                }
                else
                {
                    // The join is allowed only when the other edge is not bevelled in by more than
                    // the tolerance beyond this edge. For example, stacked distances of 2 for this
                    // edge and 3 for the other differ by 1, so no join is made and the gap is left
                    // for HandleNonJoinedEdgesInProfileStack.
                    if ((otherEdge.mStackedProfileBevelDistance - thisEdge.mStackedProfileBevelDistance) <= tolerence )
                    {
                        edgesIntersect = thisEdge.PointOnEdgeAndWithinExtents(intersectionPos, tolerence);
                        edgesIntersect &= otherEdge.PointOnEdgeAndWithinExtents(intersectionPos, tolerence);
                    }
                }
            }
        }

        /// <summary>
        /// This works in two passes. The first pass finds, for every depth, loop and edge, the
        /// bridge edges needed where the previous edge's end does not meet this edge's start, and
        /// records the most bridge edges any depth needs at each loop and edge index. The second
        /// pass rebuilds every loop, putting exactly that many edges before each original edge,
        /// padded with zero-length edges where needed. Every depth therefore ends up with the same
        /// edge count and the same indexing.
        /// </summary>
        private void HandleNonJoinedEdgesInProfileStack(List<List<Loop2D>> allProfiles, out List<List<Loop2D>> joinedProfiles, double tolerence)
        {
            // Find all edges that do not meet with the previous one in the loop, and fun a triangle from that one to the alingned edges above and below...
            var allNotchEdgesToAdd      = new List<List<List<NotchEdgesToAdd>>>();
            // The maximum is keyed by loop index and edge index only. The same indices at
            // different depths are treated as the same edge of the stack.
            var allMaxNotchEdgesPerDist = new List<List<int>>();
            for (int depthIndex = 0; depthIndex < allProfiles.Count; depthIndex++)
            {
                List<Loop2D> allLoopsAtDepth = allProfiles[depthIndex];
                allNotchEdgesToAdd.Add(new List<List<NotchEdgesToAdd>>());

                for (int loopIndex = 0; loopIndex < allLoopsAtDepth.Count; loopIndex++)
                {
                    Loop2D profileLoop = allLoopsAtDepth[loopIndex];
                    allNotchEdgesToAdd[depthIndex].Add(new List<NotchEdgesToAdd>());

                    // The per-loop list is created the first time that loop index is seen,
                    // whatever the depth.
                    if (!(loopIndex < allMaxNotchEdgesPerDist.Count))
                        allMaxNotchEdgesPerDist.Add(new List<int>());

                    for (int edgeIndex = 0; edgeIndex < profileLoop.Edges.Count; edgeIndex++)
                    {

                        // k is the index of the previous edge
                        // j is the index of the current edge
                        // l is the index of the next edge
                        int k = (edgeIndex == 0 ? profileLoop.Edges.Count - 1 : edgeIndex - 1);
                        int j = (edgeIndex);
                        int l = ((edgeIndex + 1)) % profileLoop.Edges.Count;

                        Edge2D prevE = profileLoop.Edges[k];
                        Edge2D currentE = profileLoop.Edges[j];
                        Edge2D nextE = profileLoop.Edges[l];


                        // If the current edge's start (and hence the previous edge's end) is not joined, then it'll need to be fixed up
                        bool prevEndMeetsCurrentEdgeStart = ( ( prevE.EndVertex.Position - currentE.StartVertex.Position).Length() <= tolerence) ;

                        // An empty NotchEdgesToAdd is stored for edges that already join. This
                        // keeps the per-edge lists aligned with the edge indices.
                        NotchEdgesToAdd edgesToAdd = new NotchEdgesToAdd();

                        // Only unjoined corners get bridge edges. HandleEdgesNotJoining may also
                        // move prevE's end or currentE's start in allProfiles, and the second pass
                        // clones those moved edges.
                        if ( !prevEndMeetsCurrentEdgeStart)
                            HandleEdgesNotJoining(   depthIndex,  loopIndex,  k, j,   allProfiles, tolerence, out edgesToAdd  );

                        // Entries are added in edge order, so [depth][loop][edge] lines up with
                        // the loop's edges.
                        allNotchEdgesToAdd[depthIndex][loopIndex].Add(edgesToAdd);

                        // The maximum grows with each depth. For example, if edge 3 needs 2 bridge
                        // edges at depth 0 and none at depth 6, the maximum for edge 3 is 2.
                        if (!(edgeIndex < allMaxNotchEdgesPerDist[loopIndex].Count))
                            allMaxNotchEdgesPerDist[loopIndex].Add(edgesToAdd.mEdges.Count);
                        else
                        if (allMaxNotchEdgesPerDist[loopIndex][edgeIndex] < edgesToAdd.mEdges.Count)
                            allMaxNotchEdgesPerDist[loopIndex][edgeIndex] = edgesToAdd.mEdges.Count;
                    }
                }
            }

            // Now we have created new edges for each bit that doesn't join, now we need to add in the gaps...
            joinedProfiles = new List<List<Loop2D>>();
            // The second pass starts only after every depth's bridge counts are known.
            for (int depthIndex = 0; depthIndex < allProfiles.Count; depthIndex++)
            {
                List<Loop2D> allLoopsAtDepth = allProfiles[depthIndex];

                joinedProfiles.Add(new List<Loop2D>());

                for (int loopIndex = 0; loopIndex < allLoopsAtDepth.Count; loopIndex++)
                {
                    Loop2D profileLoop = allLoopsAtDepth[loopIndex];
                    // Cloning and then clearing keeps everything Clone carries except the edges,
                    // which are rebuilt below.
                    var joinedLoopEdges = profileLoop.Clone();
                    joinedLoopEdges.Edges.Clear();

                    for (int edgeIndex = 0; edgeIndex < profileLoop.Edges.Count; edgeIndex++)
                    {
                        // Following the example, edge 3 gets two edges before it at every depth.
                        int maxNum = allMaxNotchEdgesPerDist[loopIndex][edgeIndex];
                        var notchEdges = allNotchEdgesToAdd[depthIndex][loopIndex][edgeIndex];
                        for (int i = 0; i < maxNum; i++)
                        {
                            // Real bridge edges are used first, in the order HandleEdgesNotJoining
                            // produced them.
                            if (i < notchEdges.mEdges.Count)
                            {
                                joinedLoopEdges.Edges.Add(notchEdges.mEdges[i]);
                            }
                            else
                            {
                                // Padding edges are zero length and sit at the original edge's
                                // start, so they fill the slot without changing the outline.
                                Vertex2D pt = new Vertex2D(profileLoop.Edges[edgeIndex].StartVertex.Position);
                                joinedLoopEdges.Edges.Add(new Edge2D(pt, pt, new Bevel2D(), new Bevel2D()));
                            }
                        }

                        // The original edge is cloned after its bridge edges, so each bridge runs
                        // from the previous edge's end to this edge's start.
                        joinedLoopEdges.Edges.Add(profileLoop.Edges[edgeIndex].Clone());

                    }
                    joinedProfiles[depthIndex].Add(joinedLoopEdges);

                }
            }
        }

        /// <summary>
        /// Makes the edges that close the gap between prevE's end and currentE's start. In
        /// non-strict mode this is one straight edge across the gap. In strict mode it routes
        /// through the corner point of whichever of the two edges is bevelled in least over all
        /// depths, and may trim one of the edges so that a single edge is enough.
        /// </summary>
        private void HandleEdgesNotJoining(int badProfileIndex, int badLoopIndex, int badEdgeIndex0, int badEdgeIndex1, List<List<Loop2D>> allProfiles, double tolerence, out NotchEdgesToAdd edgesToAdd)
        {
            edgesToAdd = new NotchEdgesToAdd();

            Loop2D profileLoop = allProfiles[badProfileIndex][badLoopIndex];
            Edge2D prevE = profileLoop.Edges[badEdgeIndex0];
            Edge2D currentE = profileLoop.Edges[badEdgeIndex1];

            // Non-strict mode bridges the gap with one straight, unbevelled edge.
            if (!Solid3D.msBevelsCutStrict)
            {
                Vertex2D newEdgeStart = new Vertex2D(prevE.EndVertex.Position);
                Vertex2D newEdgeEnd = new Vertex2D(currentE.StartVertex.Position);
                Edge2D newEdge = new Edge2D(newEdgeStart, newEdgeEnd, new Bevel2D(), new Bevel2D());
                edgesToAdd.mEdges.Add(newEdge);
            }
            else
            {
                // We need to choose the position which is within the bevelled area above the two edge lines...
                Edge2D vPrevE = null;
                Edge2D h1     = null;
                Edge2D vThisE = null;

                Vector2 cutOffPoint = Vector2.Zero;
                double stackedProfileBevelLevel = double.MaxValue;

                // Every depth is searched at the same loop index, and this relies on every depth
                // holding the same loops in the same order. The smallest stacked distance wins;
                // the previous edge's end or the current edge's start is taken as the cut-off
                // point. Ties keep the first one found.
                for (int i = 0; i < allProfiles.Count; i++)
                {
                    List<Loop2D> loopsAtDepth = allProfiles[i];
                    Loop2D loop = loopsAtDepth[badLoopIndex];

                    // An edge that no depth bevels has a distance of 0, so its position at the
                    // first such depth becomes the cut-off point.
                    if (loop.Edges[badEdgeIndex0].mStackedProfileBevelDistance < stackedProfileBevelLevel)
                    {
                        stackedProfileBevelLevel = loop.Edges[badEdgeIndex0].mStackedProfileBevelDistance;
                        cutOffPoint = loop.Edges[badEdgeIndex0].EndVertex.Position;
                    }
                    if (loop.Edges[badEdgeIndex1].mStackedProfileBevelDistance < stackedProfileBevelLevel)
                    {
                        stackedProfileBevelLevel = loop.Edges[badEdgeIndex1].mStackedProfileBevelDistance;
                        cutOffPoint = loop.Edges[badEdgeIndex1].StartVertex.Position;
                    }
                }

                // h0 is where the previous edge ends, v is the cut-off point, and h1 is where the
                // current edge starts.
                Vertex2D vPos = new Vertex2D(cutOffPoint);
                Vertex2D h0Pos = new Vertex2D(prevE.EndVertex.Position);
                Vertex2D h1Pos = new Vertex2D(currentE.StartVertex.Position);

                // By default the gap is closed with two edges, h0 to v and then v to h1.
                vPrevE = new Edge2D(h0Pos, vPos, new Bevel2D(), new Bevel2D());
                h1 =     new Edge2D(vPos, h1Pos, new Bevel2D(), new Bevel2D());
                vThisE = null;

                Vector2 anIntCommon;
                // If the line from h0 to v crosses the current edge, the current edge can start at
                // that crossing instead, and one edge from h0 replaces the two.
                if (EdgeToFollowingEdgeIntersection(vPrevE, currentE, out anIntCommon))
                {

                    if (currentE.PointOnEdgeAndWithinExtents(anIntCommon, tolerence) && vPrevE.PointOnEdgeAndWithinExtents(anIntCommon, tolerence))
                    {
                        // The trim is made only when it moves the start by more than the
                        // tolerance. Otherwise the two-edge route is kept.
                        if ((anIntCommon - currentE.StartVertex.Position).Length() > tolerence)
                        {
                            currentE.StartVertex.Position = anIntCommon;
                            h1Pos = new Vertex2D(currentE.StartVertex.Position);
                            h1 = new Edge2D(vPos, h1Pos, new Bevel2D(), new Bevel2D());

                            // The current edge's start is moved in place, so the clone taken in
                            // the second pass starts at the crossing.
                            vThisE = new Edge2D(h0Pos, new Vertex2D(anIntCommon), new Bevel2D(), new Bevel2D());

                        }
                    }
                }

                // In the same way, if the line from v to h1 crosses the previous edge, the
                // previous edge is shortened to end there.
                if (EdgeToFollowingEdgeIntersection(h1, prevE, out anIntCommon))
                {
                    if (prevE.PointOnEdgeAndWithinExtents(anIntCommon, tolerence) && h1.PointOnEdgeAndWithinExtents(anIntCommon, tolerence))
                    {
                        if ((anIntCommon - prevE.EndVertex.Position).Length() > tolerence)
                        {
                            // This changes the previous edge in allProfiles. When both trims
                            // succeed, the bridge from this second trim is the one used.
                            prevE.EndVertex.Position = anIntCommon;
                            h0Pos = new Vertex2D(prevE.EndVertex.Position);
                            vPrevE = new Edge2D(h0Pos, vPos, new Bevel2D(), new Bevel2D());

                            vThisE = new Edge2D(new Vertex2D(anIntCommon), h1Pos, new Bevel2D(), new Bevel2D());
                        }
                    }
                }



                // One trimmed bridge replaces the two-edge route. Without a trim, both edges are
                // added in order.
                if (vThisE != null)
                {
                    edgesToAdd.mEdges.Add(vThisE);
                }
                else
                {
                    edgesToAdd.mEdges.Add(vPrevE);
                    edgesToAdd.mEdges.Add(h1);
                }
            }
        }



        private void AddDebugMarkerToWorld(Vector2 profilePos2D, double depth, Color color)
        {
            Vector3 pos3D = PieceTransformations.StandardPieceRotation * mParentPiece.SolidModel.TransformPosProfile2DToWorld3D(mFaceType, new Vector3(profilePos2D.X, profilePos2D.Y, depth));
            TALLENEX.Shared.Graphics3D.Render.Impl.DebugAddWorldMarkerSphere(pos3D, color, 1);

        }

        /// <summary>
        /// Finds where two consecutive edges would meet if extended. For a line and an arc, the
        /// line is intersected with the arc's full circle; for two arcs, the two circles are
        /// intersected; for two lines, the infinite lines are intersected. Where there are two
        /// candidates, the one nearer e1's end is chosen. The return value only says an
        /// intersection exists, and callers check the extents.
        /// </summary>
        private bool EdgeToFollowingEdgeIntersection(Edge2D e1, Edge2D e2, out Vector2 intersectPoint)
        {
            bool retVal             = false;
            double intersectTol     = POSITION_TOLERENCE;

            intersectPoint = Vector2.Zero;

            Vector2 e1sv = e1.StartVertex.Position;
            Vector2 e1ev = e1.EndVertex.Position;
            Vector2 e2sv = e2.StartVertex.Position;
            Vector2 e2ev = e2.EndVertex.Position;

            double edge1Fraction, edge2Fraction;

            ArcEdge2D arc1 = null;
            ArcEdge2D arc2 = null;

            Vector2 arcShapeStart = Vector2.Zero;
            Vector2 arcShapeDir = Vector2.Zero;


            // For two arcs, arcShapeStart and arcShapeDir are not needed, and both circles are
            // used.
            if (e1 is ArcEdge2D && e2 is ArcEdge2D)
            {
                arc1 = e1 as ArcEdge2D;
                arc2 = e2 as ArcEdge2D;
            }
            else if (e1 is ArcEdge2D)
            {
                arc1 = e1 as ArcEdge2D;
                arcShapeStart = e2sv;
                arcShapeDir = (e2ev - e2sv).GetNormalizedCopy();
            }
            else if (e2 is ArcEdge2D)
            {
                // When only the second edge is an arc, it still becomes arc1 and the first edge
                // becomes the line. The nearest-point choice below still measures from e1's end.
                arc1 = e2 as ArcEdge2D;
                arcShapeStart = e1sv;
                arcShapeDir = (e1ev - e1sv).GetNormalizedCopy();
            }




            if (arc1 != null && arc2 == null) // arc edge of prev face
            {
                // Intersection point between circle centered on arc and line of upcoming edge
                Vector2 intersection1, intersection2;
                // The line is taken as infinite through the other edge's start, along its unit
                // direction.
                if (Functions.LineIntersectsWithCircle(arcShapeStart, arcShapeDir, arc1.Centre, arc1.Radius, out intersection1, out intersection2))
                {
                    // We have an intersection with the upcoming edge, but are the intersection point within the bounds of the upcoming edge?
                    // Note - as we don't know what direction the arc is going in, we chack both the interected points - and choose the one that is closest to 'intersectPoint'
                    if ( (intersection1 - e1ev).Length() < (intersection2 -  e1ev).Length())
                        intersectPoint = intersection1;
                    else
                        intersectPoint = intersection2;

                    retVal = true;

                }
            }
            else if (arc1 != null && arc2 != null) // arc edge of prev face
            {
                // Intersection point between circle centered on arc and circle for other arc
                Vector2 intersection1, intersection2;
                // Two circles that do not meet give no result, and the edges are left unchanged.
                if (Functions.CircleIntersectsWithCircle(arc1.Centre, arc1.Radius, arc2.Centre, arc2.Radius, out intersection1, out intersection2))
                {
                    // We have an intersection with the path given by the upcoming arc, but are the intersection point within the bounds of th earc?
                    // Note - as we don't know what direction the arc is going in, we chack both the interected points - and choose the one that is closest to 'intersectPoint' [e1ev]
                    if ((intersection1 - e1ev).Length() < (intersection2 - e1ev).Length())
                        intersectPoint = intersection1;
                    else
                        intersectPoint = intersection2;
                    retVal = true;
                }
            }
            else
            {

                // Only edge1Fraction is used to build the point, measured along e1 from its start.
                if (Functions.LineLineIntersectionFractions2D(e1sv, e1ev, e2sv, e2ev, out edge1Fraction, out edge2Fraction, intersectTol))
                {
                    intersectPoint = e1sv + ((e1ev - e1sv) * edge1Fraction);
                    retVal      = true;
                }
            }
            return retVal;
        }

        #region Geometry iteration and output

        /// <summary>
        /// Returns copies of the loops in the face
        /// </summary>
        public List<Loop2D> GetLoopsAtDepth(double Depth)
        {
            List<Loop2D> returnLoops = new List<Loop2D>();

            foreach (Face2D face in mSolidGeometry.Faces)
            {
                foreach (Loop2D loop2d in face.Loops)
                {
                    Loop2D newLoop = loop2d.Clone();
                    returnLoops.Add(newLoop);
                }
            }

            return returnLoops;
        }

        /// <summary>
        /// Returns all profile loops in the face
        /// </summary>
        public List<Loop2D> GetProfileLoops()
        {
            // Unlike GetLoopsAtDepth, this returns the stored loop objects, so changing them
            // changes mSolidGeometry.
            var profileLoops = new List<Loop2D>();

            foreach (Face2D face in mSolidGeometry.Faces)
            {
                foreach (Loop2D loop2d in face.Loops)
                {
                    profileLoops.Add(loop2d);
                }
            }

            return profileLoops;
        }

        /// <summary>
        /// Removes all profile loops from the face
        /// </summary>
        public void RemoveAllProfileLoops()
        {
            var profileLoops = new List<Loop2D>();

            foreach (Face2D face in mSolidGeometry.Faces)
            {
                // The faces stay in the solid with no loops, so HasGeometry returns false
                // afterwards.
                face.Loops.Clear();
            }
        }

        /// <summary>
        /// Returns the EXTERNAL profile loops in the face
        /// </summary>
        public List<Loop2D> GetExternalProfileLoops()
        {
            // The loops returned are the stored objects, filtered to External loops only.
            List<Loop2D> returnLoops = new List<Loop2D>();

            foreach (Face2D face in mSolidGeometry.Faces)
            {
                foreach (Loop2D loop2d in face.Loops)
                {
                    if (loop2d.ProfileType == Profile.ProfileType.External)
                        returnLoops.Add(loop2d);
                }
            }

            return returnLoops;
        }

        /// <summary>
        /// Returns the external loop that reaches furthest toward the given side: the smallest X
        /// for Left, the largest X for Right, the smallest Y for Top and the largest Y for Bot.
        /// Only vertex positions are compared, so arc bulges are ignored. It returns null when
        /// there is no external loop, or for any other side value.
        /// </summary>
        public Loop2D GetExternalProfileLoop( ProfileSide alignSide)
        {
            Loop2D profileLoop = null;

            // The running extreme starts at the far opposite end, so the first vertex seen always
            // replaces it.
            double minOrMaxPos = (alignSide == ProfileSide.Left || alignSide == ProfileSide.Top) ? double.MaxValue : double.MinValue;
            double posFoundSoFar = minOrMaxPos;

            foreach (Face2D face in mSolidGeometry.Faces)
            {
                foreach (Loop2D loop2d in face.Loops)
                {
                    if (loop2d.ProfileType == Profile.ProfileType.External)
                    {
                        bool edgeHasPositionSoFar = false;
                        foreach (Edge2D e in loop2d.Edges)
                        {
                            if (alignSide == ProfileSide.Left)
                            {
                                posFoundSoFar = Math.Min(posFoundSoFar, e.StartVertex.Position.X);
                                posFoundSoFar = Math.Min(posFoundSoFar, e.EndVertex.Position.X);
                                // A loop counts when one of its vertices equals the running
                                // extreme at the time it is visited. A later loop that reaches the
                                // same extreme also counts, so ties go to the last loop.
                                edgeHasPositionSoFar |= posFoundSoFar == e.StartVertex.Position.X || posFoundSoFar == e.EndVertex.Position.X;
                            }
                            else if (alignSide == ProfileSide.Right)
                            {
                                posFoundSoFar = Math.Max(posFoundSoFar, e.StartVertex.Position.X);
                                posFoundSoFar = Math.Max(posFoundSoFar, e.EndVertex.Position.X);
                                edgeHasPositionSoFar |= posFoundSoFar == e.StartVertex.Position.X || posFoundSoFar == e.EndVertex.Position.X;
                            }
                            else if (alignSide == ProfileSide.Top)
                            {
                                posFoundSoFar = Math.Min(posFoundSoFar, e.StartVertex.Position.Y);
                                posFoundSoFar = Math.Min(posFoundSoFar, e.EndVertex.Position.Y);
                                edgeHasPositionSoFar |= posFoundSoFar == e.StartVertex.Position.Y || posFoundSoFar == e.EndVertex.Position.Y;
                            }
                            else if (alignSide == ProfileSide.Bot)
                            {
                                posFoundSoFar = Math.Max(posFoundSoFar, e.StartVertex.Position.Y);
                                posFoundSoFar = Math.Max(posFoundSoFar, e.EndVertex.Position.Y);
                                edgeHasPositionSoFar |= posFoundSoFar == e.StartVertex.Position.Y || posFoundSoFar == e.EndVertex.Position.Y;
                            }
                        }
                        // Earlier loops that were beaten stay beaten, because the running extreme
                        // is carried across all the loops.
                        if (edgeHasPositionSoFar)
                        {
                            profileLoop = loop2d;
                        }
                    }
                }
            }

            return profileLoop;
        }


        #endregion

        /// <summary>
        /// The comparison is strict, so a difference exactly equal to the tolerance fails.
        /// </summary>
        bool PosWithinTolerence(double a, double b)
        {
            return Math.Abs(a - b) < POSITION_TOLERENCE;
        }

        bool PosWithinTolerence(double a, double b, double tolerence)
        {
            return Math.Abs(a - b) < tolerence;
        }

        /// <summary>
        /// Compares the headings of two vectors to within PARALLEL_TOLERENCE_DEGREES. Opposite
        /// directions fail. A zero-length vector gives NaN, and NaN fails the final test.
        /// </summary>
        bool DirWithinTolerence(Vector2 v1, Vector2 v2)
        {
            // Normalising does not change the angles below. It only forces the NaN case for
            // zero-length input.
            v1 = v1 * (1 / v1.Length());
            v2 = v2 * (1 / v2.Length());

            // Atan2 is given (X, Y), so the angle is measured from the +Y axis, but both vectors
            // use the same convention. For example, (1, 0) gives 90 degrees and (0, 1) gives 0.
            double a1 = Math.Atan2(v1.X, v1.Y);
            double a2 = Math.Atan2(v2.X, v2.Y);

            double diff = a1 - a2;
            diff *= 180.0 / Math.PI;

            // With a limit of 0.01 degrees, the two directions must be almost exactly parallel.
            return (Math.Abs(diff) < PARALLEL_TOLERENCE_DEGREES);
        }

        /// <summary>
        /// Returns the index of the edge of profileLoop that lies on the horizontal line Y =
        /// axisPos and runs in direction dir, choosing the one furthest toward alignSide, or -1 if
        /// none. Tolerances are tried from tight to loose, and the first tolerance that finds any
        /// edge ends the search.
        /// </summary>
        int FindEdge(Loop2D profileLoop, ProfileSide alignSide, Vector2 dir, double axisPos)
        {
            int retVal = -1;
            double posFoundSoFar = 0;


            // The position tolerances tried in order are 0.000001, 0.00001, 0.0001, 0.001, 0.01
            // and 0.1.
            double[] tolArray = new double[] { POSITION_TOLERENCE, 0.00001, 0.0001, 0.001, PARALLEL_TOLERENCE_DEGREES, MINIMUMSCRIBEHEIGHT };

            double equalLineTolerence = 0.0001;

            int tolIndex = 0;
            // A looser tolerance is tried only when every edge failed at the tighter one.
            while (retVal == -1 && tolIndex < tolArray.Length)
            {
                double posTol = tolArray[tolIndex++];

                for (int edgeIndex = 0; edgeIndex < profileLoop.Edges.Count; edgeIndex++)
                {
                    Edge2D thisEdge     = profileLoop.Edges[edgeIndex];
                    Vector2 thisV0      = thisEdge.StartVertex.Position;
                    Vector2 thisV1    = thisEdge.EndVertex.Position;
                    
                    // The end points are clamped into the profile rectangle before testing, so a
                    // vertex slightly outside it still matches an axis at 0 or at the profile
                    // height.
                    thisV0.X = Math.Min( thisV0.X, ProfileSize.X);
                    thisV0.Y = Math.Min( thisV0.Y, ProfileSize.Y);
                    thisV0.X = Math.Max( thisV0.X, 0);
                    thisV0.Y = Math.Max( thisV0.Y, 0);
                    thisV1.X = Math.Min( thisV1.X, ProfileSize.X);
                    thisV1.Y = Math.Min( thisV1.Y, ProfileSize.Y);
                    thisV1.X = Math.Max( thisV1.X, 0);
                    thisV1.Y = Math.Max( thisV1.Y, 0);
                    
                    bool onAxis = false;
                    bool thisDirIsCorrect;

                    // An edge is on the axis when either end is within the tolerance of axisPos,
                    // so an edge that leaves the axis at one end still qualifies.
                    onAxis = PosWithinTolerence(thisV0.Y, axisPos, posTol) || PosWithinTolerence(thisV1.Y, axisPos, posTol);

                    if (onAxis)
                    {
                        Vector2 thisDirection = thisV1 - thisV0;

                        // Edges shorter than 0.0001 are accepted in any direction, since their
                        // direction cannot be measured.
                        if (thisDirection.Length() < equalLineTolerence)
                            thisDirIsCorrect = true;
                        else
                            thisDirIsCorrect = DirWithinTolerence(thisDirection, dir);

                        if (thisDirIsCorrect)
                        {
                            double xMin = thisV0.X < thisV1.X ? thisV0.X : thisV1.X;
                            double xMax = thisV0.X > thisV1.X ? thisV0.X : thisV1.X;

                            double yMin = thisV0.Y < thisV1.Y ? thisV0.Y : thisV1.Y;
                            double yMax = thisV0.Y > thisV1.Y ? thisV0.Y : thisV1.Y;

                            // The first matching edge is kept as the best so far, with its extreme
                            // on alignSide.
                            if (retVal == -1)
                            {
                                retVal = edgeIndex;

                                if (alignSide == ProfileSide.Left)
                                    posFoundSoFar = xMin;
                                else if (alignSide == ProfileSide.Right)
                                    posFoundSoFar = xMax;
                                else if (alignSide == ProfileSide.Top)
                                    posFoundSoFar = yMin;
                                else if (alignSide == ProfileSide.Bot)
                                    posFoundSoFar = yMax;
                            }
                            else
                            {
                                if (alignSide == ProfileSide.Left)
                                {
                                    if (xMin <= posFoundSoFar)
                                    {
                                        // When two edges reach the same X, the tie goes to an edge
                                        // that is next to the current best in loop order.
                                        if (xMin == posFoundSoFar)
                                        {
                                            // On the axis at Y = 0, the edge after the best one
                                            // wins a tie. On any other axis, the edge before it
                                            // wins.
                                            bool fromTopSide = axisPos == 0;
                                            // The wrap from the last index to index 0 also counts
                                            // as adjacent.
                                            bool thisEdgeAfterFoundSoFar = ((edgeIndex == retVal + 1) || ((edgeIndex == 0) && retVal == profileLoop.Edges.Count - 1));
                                            bool thisEdgeBeforeFoundSoFar = ((edgeIndex == retVal - 1) || ((edgeIndex == profileLoop.Edges.Count - 1) && retVal == 0));

                                            if ((fromTopSide && thisEdgeAfterFoundSoFar) || (!fromTopSide && thisEdgeBeforeFoundSoFar))
                                            {
                                                retVal = edgeIndex;
                                                posFoundSoFar = xMin;
                                            }
                                        }
                                        else
                                        {
                                            retVal = edgeIndex;
                                            posFoundSoFar = xMin;
                                        }
                                    }
                                }
                                else if (alignSide == ProfileSide.Right)
                                {
                                    if (xMax >= posFoundSoFar)
                                    {
                                        if (xMax == posFoundSoFar)
                                        {
                                            bool fromTopSide = axisPos == ProfileSize.Y;
                                            bool thisEdgeAfterFoundSoFar = ((edgeIndex == retVal + 1) || ((edgeIndex == 0) && retVal == profileLoop.Edges.Count - 1));
                                            bool thisEdgeBeforeFoundSoFar = ((edgeIndex == retVal - 1) || ((edgeIndex == profileLoop.Edges.Count - 1) && retVal == 0));

                                            if ((fromTopSide && thisEdgeAfterFoundSoFar) || (!fromTopSide && thisEdgeBeforeFoundSoFar))
                                            {
                                                retVal = edgeIndex;
                                                posFoundSoFar = xMax;
                                            }
                                        }
                                        else
                                        {
                                            retVal = edgeIndex;
                                            posFoundSoFar = xMax;
                                        }
                                    }
                                }
                                else if (alignSide == ProfileSide.Top)
                                {
                                    // Top and Bot have no tie rule: any later edge with an equal
                                    // or better extreme replaces the best.
                                    if (yMin <= posFoundSoFar)
                                    {
                                        retVal = edgeIndex;
                                        posFoundSoFar = yMin;
                                    }
                                }
                                else if (alignSide == ProfileSide.Bot)
                                {
                                    if (yMax >= posFoundSoFar)
                                    {
                                        retVal = edgeIndex;
                                        posFoundSoFar = yMax;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return retVal;

        }

        /// <summary>
        /// Returns true when any edge in the list crosses any Internal loop. Once a hit is found,
        /// the result cannot go back to false.
        /// </summary>
        public bool EdgesIntersectAnyInnerProfile(List<Edge2D> edges)
        {
            bool retVal = false;
            foreach (Face2D face in mSolidGeometry.Faces)
            {
                foreach (Loop2D loop in face.Loops)
                {
                    if (loop.ProfileType == Profile.ProfileType.Internal)
                    {
                        if (EdgesIntersectLoop(edges, loop))
                        {
                            retVal = true;
                            break;
                        }
                    }
                }
            }
            return retVal;
        }

        public bool IsAnyInnerProfileFullyOnSideOfEdges(ProfileSide side, List<Edge2D> edges)
        {
            bool retVal         = false;
            if (!EdgesIntersectAnyInnerProfile(edges))
            {
            }
            return retVal;
        }



        /// <summary>
        /// Checks every loop edge against every given edge with zero tolerance. The break leaves
        /// only the inner scan, but the result stays true.
        /// </summary>
        public bool EdgesIntersectLoop(List<Edge2D> edges, Loop2D loop)
        {
            bool retVal = false;
            double intersectTol = 0;

            for (int loopEdgeIndex = 0; loopEdgeIndex < loop.Edges.Count; loopEdgeIndex++)
            {
                Edge2D thisEdge = loop.Edges[loopEdgeIndex];

                foreach (Edge2D otherEdge in edges)
                {
                    Vector2 [] intersections = null;
                    if (otherEdge.IntersectsWith(thisEdge, out intersections, intersectTol))
                    {
                        retVal = true;
                        break;
                    }
                }
            }
            return retVal;
        }



        /// <summary>
        /// Finds the index of the first edge of a left or right cope on the extreme external loop:
        /// the edge after the one that runs along the top axis (Y = 0) heading -X for Left, or
        /// along Y = profile height heading +X for Right. Top and Bot throw.
        /// </summary>
        public bool FindCopeFirstEdgeIndex(ProfileSide side, out Loop2D profileLoop,  out int index)
        {
            index = -1;
            profileLoop = null;

            if (side == ProfileSide.Left || side == ProfileSide.Right)
            {
                profileLoop = GetExternalProfileLoop(side);

                if (profileLoop != null)
                {
                    // The direction given to FindEdge is the way the loop runs along that
                    // boundary, so the edge just before the cope is found and the cope starts at
                    // the next edge.
                    if (side == ProfileSide.Left)
                        index = FindEdge(profileLoop, side, new Vector2(-1, 0), 0);
                    else if (side == ProfileSide.Right)                                 
                        index = FindEdge(profileLoop, side, new Vector2(1, 0), ProfileSize.Y);

                    // The modulo wraps, so when the found edge is the last one the cope starts at
                    // index 0.
                    if (index != -1)
                        index = (index + 1) % profileLoop.Edges.Count;
                }
            }
            else
            {
                throw new Exception("FindCopeFirstEdgeIndex - unsupported side: " + side);
            }

            return index != -1;
        }

        /// <summary>
        /// This is the counterpart of FindCopeFirstEdgeIndex. It finds the boundary edge on the
        /// opposite axis and steps one edge back to get the last edge of the cope.
        /// </summary>
        public bool FindCopeLastEdgeIndex(ProfileSide side, out Loop2D profileLoop, out int index)
        {
            index = -1;
            profileLoop = null;

            if (side == ProfileSide.Left || side == ProfileSide.Right)
            {
                profileLoop = GetExternalProfileLoop(side);

                if (profileLoop != null)
                {
                    if (side == ProfileSide.Left)
                        index = FindEdge(profileLoop, side, new Vector2(1, 0), ProfileSize.Y);
                    else if (side == ProfileSide.Right)
                        index = FindEdge(profileLoop, side, new Vector2(-1, 0), 0);
                    // When FindEdge returns -1, it is passed through, so the method returns false.
                    if (index != -1)
                    {
                        // Index 0 steps back to the last edge. Otherwise the modulo has no effect,
                        // because index - 1 is never negative here.
                        if (index == 0)
                            index = profileLoop.Edges.Count - 1;
                        else
                            index = (index - 1) % profileLoop.Edges.Count;
                    }
                }
            }
            else
            {
                throw new Exception("FindCopeLastEdgeIndex - unsupported side: " + side);
            }

            return index != -1;
        }

        #endregion

        #region Profile Chop Extend
        /// <summary>
        /// Moves geometry along X or Y so the profile is chopped or extended at a left or start
        /// origin and at a right or end origin. Straight edge end points each go through
        /// ChopExtendTool.ChopExtendPosition. Arcs are kept as arcs only when they can be moved as
        /// a whole, and are otherwise replaced by straight edges between their new end points.
        /// </summary>
        public void ChopExtend(double leftOrigin, double leftDistance, double rightOrigin, double rightDistance, ChopExtendDirection direction)
        {
            if (direction == ChopExtendDirection.X)
            {
                foreach (Face2D face in mSolidGeometry.Faces)
                {
                    foreach (Loop2D loop in face.Loops)
                    {
                        for (int i = 0; i < loop.Edges.Count; i++)
                        {
                            Edge2D edge = loop.Edges[i];
                            Vector2 startPos = edge.StartVertex.Position;
                            Vector2 endPos = edge.EndVertex.Position;

                            Bevel2D newBevelA = edge.BevelA.Clone();
                            Bevel2D newBevelB = edge.BevelB.Clone();

                            if (edge is ArcEdge2D)
                            {
                                ArcEdge2D arc = (ArcEdge2D)edge;
                                Vector2 centre = arc.Centre;
                                double newStartX, newEndX;
                                bool fromX;
                                double _xS = startPos.X;
                                double _xE = endPos.X;

                                // Both ends of the arc go through the same tool call that straight
                                // edges use. The returned flag for each end is kept.
                                ChopExtendTool.ChopExtendPosition(startPos.X, out newStartX, out fromX, leftOrigin, leftDistance, true, rightOrigin, rightDistance, true, true);
                                bool fromTestStart = fromX;
                                ChopExtendTool.ChopExtendPosition(endPos.X, out newEndX, out fromX, leftOrigin, leftDistance, true, rightOrigin, rightDistance, true, true);
                                bool fromTestEnd = fromX;

                                // If the flag is set for either end, the arc is replaced by a
                                // straight edge between the two new positions.
                                if (fromTestStart | fromTestEnd)
                                {
                                    startPos.X = newStartX;
                                    endPos.X = newEndX;

                                    loop.Edges[i] = new Edge2D(new Vertex2D(startPos), new Vertex2D(endPos), newBevelA, newBevelB);
                                }
                                else
                                {
                                    // Otherwise the arc is moved by the raw distances. An arc
                                    // wholly past an origin moves with its centre and stays an
                                    // arc. An arc with only one end past an origin has that end
                                    // moved and becomes a straight edge.
                                    bool addArc = false;
                                    if (leftDistance != 0)
                                    {
                                        // The left or start test uses >=, so an end exactly on the
                                        // left origin counts as past it.
                                        if ((_xS >= leftOrigin) && (_xE >= leftOrigin))
                                        {
                                            startPos.X += leftDistance;
                                            centre.X += leftDistance;
                                            endPos.X += leftDistance;
                                        }
                                        else if (_xS >= leftOrigin)
                                        {
                                            startPos.X += leftDistance;
                                            addArc = true;
                                        }
                                        else if (_xE >= leftOrigin)
                                        {
                                            endPos.X += leftDistance;
                                            addArc = true;
                                        }
                                    }
                                    if (rightDistance != 0)
                                    {
                                        // The right or end test uses a strict >, so an end exactly
                                        // on the right origin does not move.
                                        if ((_xS > rightOrigin) && (_xE > rightOrigin))
                                        {
                                            startPos.X += rightDistance;
                                            centre.X += rightDistance;
                                            endPos.X += rightDistance;
                                        }
                                        else if (_xS > rightOrigin)
                                        {
                                            startPos.X += rightDistance;
                                            addArc = true;
                                        }
                                        else if (_xE > rightOrigin)
                                        {
                                            endPos.X += rightDistance;
                                            addArc = true;
                                        }
                                    }
                                    // Once one end has moved without the other, the arc's centre
                                    // and radius no longer fit both ends, so a straight edge is
                                    // built instead.
                                    if (addArc)
                                    {
                                        loop.Edges[i] = new Edge2D(new Vertex2D(startPos), new Vertex2D(endPos), newBevelA, newBevelB);
                                    }
                                    else
                                    {
                                        loop.Edges[i] = new ArcEdge2D(new Vertex2D(startPos), new Vertex2D(endPos), centre, arc.Direction, newBevelA, newBevelB);
                                    }
                                }

                            }
                            else // Not an arc
                            {
                                // Straight edges are always rebuilt from the tool's positions. The
                                // flag it returns is not used here.
                                double x;
                                bool xFrom;
                                ChopExtendTool.ChopExtendPosition(startPos.X, out x, out xFrom, leftOrigin, leftDistance, true, rightOrigin, rightDistance, true, true);
                                startPos.X = x;
                                ChopExtendTool.ChopExtendPosition(endPos.X, out x, out xFrom, leftOrigin, leftDistance, true, rightOrigin, rightDistance, true, true);
                                endPos.X = x;


                                loop.Edges[i] = new Edge2D(new Vertex2D(startPos), new Vertex2D(endPos), newBevelA, newBevelB);
                            }
                        }

                    }
                }
            }
            else
            {

                // The Y direction repeats the X logic on the Y coordinates, with the same left and
                // right origins and distances.
                foreach (Face2D face in mSolidGeometry.Faces)
                {
                    foreach (Loop2D loop in face.Loops)
                    {
                        for (int i = 0; i < loop.Edges.Count; i++)
                        {
                            Edge2D edge = loop.Edges[i];
                            Vector2 startPos = edge.StartVertex.Position;
                            Vector2 endPos = edge.EndVertex.Position;

                            Bevel2D newBevelA = edge.BevelA.Clone();
                            Bevel2D newBevelB = edge.BevelB.Clone();

                            if (edge is ArcEdge2D)
                            {
                                ArcEdge2D arc = (ArcEdge2D)edge;
                                Vector2 centre = arc.Centre;
                                double newStartY, newEndY;
                                bool fromY;
                                double _yS = startPos.Y;
                                double _yE = endPos.Y;

                                ChopExtendTool.ChopExtendPosition(startPos.Y, out newStartY, out fromY, leftOrigin, leftDistance, true, rightOrigin, rightDistance, true, true);
                                bool fromTestStart = fromY;
                                ChopExtendTool.ChopExtendPosition(endPos.Y, out newEndY, out fromY, leftOrigin, leftDistance, true, rightOrigin, rightDistance, true, true);
                                bool fromTestEnd = fromY;

                                if (fromTestStart | fromTestEnd)
                                {
                                    startPos.Y = newStartY;
                                    endPos.Y = newEndY;

                                    loop.Edges[i] = new Edge2D(new Vertex2D(startPos), new Vertex2D(endPos), newBevelA, newBevelB);
                                }
                                else
                                {
                                    bool addArc = false;
                                    if (leftDistance != 0)
                                    {
                                        if ((_yS >= leftOrigin) && (_yE >= leftOrigin))
                                        {
                                            startPos.Y += leftDistance;
                                            centre.Y += leftDistance;
                                            endPos.Y += leftDistance;
                                        }
                                        else if (_yS >= leftOrigin)
                                        {
                                            startPos.Y += leftDistance;
                                            addArc = true;
                                        }
                                        else if (_yE > leftOrigin)
                                        {
                                            endPos.Y += leftDistance;
                                            addArc = true;
                                        }
                                    }
                                    if (rightDistance != 0)
                                    {
                                        if ((_yS > rightOrigin) && (_yE > rightOrigin))
                                        {
                                            startPos.Y += rightDistance;
                                            centre.Y += rightDistance;
                                            endPos.Y += rightDistance;
                                        }
                                        else if (_yS > rightOrigin)
                                        {
                                            startPos.Y += rightDistance;
                                            addArc = true;
                                        }
                                        else if (_yE > rightOrigin)
                                        {
                                            endPos.Y += rightDistance;
                                            addArc = true;
                                        }
                                    }
                                    if (addArc)
                                    {
                                        loop.Edges[i] = new Edge2D(new Vertex2D(startPos), new Vertex2D(endPos), newBevelA, newBevelB);
                                    }
                                    else
                                    {
                                        loop.Edges[i] = new ArcEdge2D(new Vertex2D(startPos), new Vertex2D(endPos), centre, arc.Direction, newBevelA, newBevelB);
                                    }
                                }

                            }
                            else // Not an arc
                            {
                                double y;
                                bool yFrom;
                                ChopExtendTool.ChopExtendPosition(startPos.Y, out y, out yFrom, leftOrigin, leftDistance, true, rightOrigin, rightDistance, true, true);
                                startPos.Y = y;
                                ChopExtendTool.ChopExtendPosition(endPos.Y, out y, out yFrom, leftOrigin, leftDistance, true, rightOrigin, rightDistance, true, true);
                                endPos.Y = y;


                                loop.Edges[i] = new Edge2D(new Vertex2D(startPos), new Vertex2D(endPos), newBevelA, newBevelB);
                            }
                        }

                    }
                }
            }
        }

        #endregion

        #endregion

        #region Drawing

        #region Geometry draw
        /// <summary>
        /// Builds a GraphicsPath with one closed figure per loop in every face. Straight edges
        /// become lines and arcs become AddArc segments. The caller owns and disposes the path.
        /// </summary>
        internal GraphicsPath GetOutlinePath()
        {
            GraphicsPath gp = new GraphicsPath();

            foreach (Face2D face in mSolidGeometry.Faces)
            {
                foreach (Loop2D loop in face.Loops)
                {
                    // Each loop starts its own figure, so the internal loops stay separate from
                    // the external outline.
                    gp.StartFigure();

                    foreach (Edge2D edge in loop.Edges)
                    {
                        if (edge is ArcEdge2D)
                        {
                            ArcEdge2D arcEdge = (ArcEdge2D)edge;
                            double radius = arcEdge.Radius;

                            // If the radius is zero then we have a full 360 degree arc - don't be tempted to skip drawing it because the vertices are at the same location
                            if (radius != 0)
                            {
                                // The rectangle starts as a point at the centre and is inflated by
                                // the radius on every side. For example, centre (50, 20) with
                                // radius 10 gives the square (40, 10, 20, 20).
                                RectangleF arcRect = new RectangleF(arcEdge.Centre, SizeF.Empty);
                                arcRect.Inflate((float)radius, (float)radius);

                                Vector2 arcPos = arcEdge.StartVertex.Position - arcEdge.Centre;
                                // The start angle comes from the start vertex's position around
                                // the centre, converted to degrees. The signed sweep then sets the
                                // direction of travel.
                                double tmp = Math.Atan2(arcPos.Y, arcPos.X);
                                tmp *= 180 / Math.PI;

                                gp.AddArc(arcRect, (float)tmp, (float)arcEdge.SignedAngleDegrees);
                            }
                        }
                        else // straight line
                        {
                            gp.AddLine(edge.StartVertex.Position, edge.EndVertex.Position);
                        }
                    }
                    // Closing the figure adds the last segment back to the figure's start.
                    gp.CloseFigure();
                }
            }

            return gp;
        }

        /// <summary>
        /// GraphicsPath fills with the alternate rule by default, so internal loops nested in the
        /// external outline show through as holes.
        /// </summary>
        internal void FillOutlineGeometry(Graphics graphics)
        {
            using (GraphicsPath gp = GetOutlinePath())
            {
                graphics.FillPath(Brushes.WhiteSmoke, gp);
            }
        }

        /// <summary>
        /// Draws every edge as its own line or arc. A nearside bevelled edge first fills the band
        /// between the edge and its inner bevel contour with the bevel brush, and is then stroked
        /// with the bevelled-edge pen. Edges without a bevel use the plain outline pen.
        /// </summary>
        internal void DrawOutlineGeometry(Graphics graphics)
        {
            // Width 0 pens draw one device pixel wide whatever the transform.
            using (Pen outlinePen = new Pen(Palette.PieceEdge, 0))
            {
                using (Pen outlinePenBevelled = new Pen(Palette.PieceEdgeBevelled, 0))
                {
                    foreach (Face2D face in mSolidGeometry.Faces)
                    {
                        foreach (Loop2D loop in face.Loops)
                        {
                            bool isExternalLoop = loop.ProfileType == Profile.ProfileType.External;

                            foreach (Edge2D edge in loop.Edges)
                            {
                                bool edgeInvertBevelContours = false;

                                if (edge is ArcEdge2D)
                                {
                                    ArcEdge2D arcEdge = (ArcEdge2D)edge;

                                    double radius = arcEdge.Radius;
                                    RectangleF arcRect = new RectangleF(arcEdge.Centre, SizeF.Empty);
                                    arcRect.Inflate((float)radius, (float)radius);

                                    Vector2 arcPos = arcEdge.StartVertex.Position - arcEdge.Centre;
                                    // Here the stored start angle is used for the arc, not the
                                    // angle from the start vertex that GetOutlinePath computes.
                                    double startAnlge = arcEdge.StartAngleDegrees;
                                    double arcStartAngle = startAnlge * (Math.PI / 180);

                                    if (edge.HasNearsideBevel())
                                    {
                                        // For arcs in this drawing, the inner contour is inverted
                                        // for anticlockwise arcs on external loops and clockwise
                                        // arcs on internal loops.
                                        if (isExternalLoop && (arcEdge.Direction == CurveDirection.AntiClockwise))
                                        {
                                            edgeInvertBevelContours = !edgeInvertBevelContours;
                                        }
                                        else if (!isExternalLoop && (arcEdge.Direction == CurveDirection.Clockwise))
                                        {
                                            edgeInvertBevelContours = !edgeInvertBevelContours;
                                        }
                                       
                                        // Has Bevel polygon
                                        double plateDepth = (mFaceType == FaceType.WebFront || mFaceType == FaceType.WebRear ? mParentPiece.OriginalPiece.Section.WebThickness : mParentPiece.OriginalPiece.Section.FlangeThickness);


                                        // I need to know the depth along the bevel surface...
                                        double stBevelMeasureDist = arcEdge.GetNearsideBevelCutInDistance(plateDepth, edgeInvertBevelContours);

                                        // The inner arc is drawn on the same centre with the
                                        // radius reduced by the bevel cut-in distance.
                                        RectangleF remainingRect = new RectangleF(arcEdge.Centre, SizeF.Empty);
                                        // For example, a radius of 30 with a cut-in of 5 gives an
                                        // inner square 50 wide.
                                        remainingRect.Inflate((float)radius - (float)stBevelMeasureDist, (float)radius - (float)stBevelMeasureDist);

                                        Vector2 stPtExt = edge.StartVertex.Position;
                                        Vector2 endPtExt = edge.EndVertex.Position;
                                        Vector2 bevelInnerContourStart, bevelInnerContourEnd;
                                        arcEdge.GetNearsideBevelInnerContourStartEnd(plateDepth, edgeInvertBevelContours, out bevelInnerContourStart, out bevelInnerContourEnd);


                                        using (GraphicsPath gp = new GraphicsPath())
                                        {
                                            // The band follows the outer arc forward, crosses to
                                            // the inner contour end, returns along the inner arc
                                            // with the sweep negated, and crosses back to the
                                            // outer start.
                                            gp.AddArc(arcRect, (float)startAnlge, (float)arcEdge.SignedAngleDegrees);
                                            gp.AddLine(endPtExt, bevelInnerContourEnd);
                                            gp.AddArc(remainingRect, (float)( startAnlge + arcEdge.SignedAngleDegrees ), (float)(-arcEdge.SignedAngleDegrees) );
                                            gp.AddLine(bevelInnerContourStart, stPtExt);
                                            graphics.FillPath(Palette.BevelBrush, gp);
                                        }
                                        // The edge is stroked after the band is filled so the
                                        // outline stays on top.
                                        graphics.DrawArc(outlinePenBevelled, arcRect, (float)startAnlge, (float)arcEdge.SignedAngleDegrees);
                                    }
                                    else
                                    {   // no bevel polygon 
                                        // Arcs with an empty rectangle are skipped, since GDI+
                                        // cannot draw an arc in a zero-sized rectangle.
                                        if (arcRect.Size.Height > 0 || arcRect.Size.Width > 0)
                                            graphics.DrawArc(outlinePen, arcRect, (float)startAnlge, (float)arcEdge.SignedAngleDegrees);
                                    }
                                }
                                else // straight line
                                {
                                    if (edge.HasNearsideBevel())
                                    {
                                        // Straight edges invert the contour on internal loops
                                        // only, the same rule used when stacking the bevel depths.
                                        if (!isExternalLoop)
                                        {
                                            edgeInvertBevelContours = !edgeInvertBevelContours;
                                        }

                                        double plateDepth = (mFaceType == FaceType.WebFront || mFaceType == FaceType.WebRear ? mParentPiece.OriginalPiece.Section.WebThickness : mParentPiece.OriginalPiece.Section.FlangeThickness);

                                        Vector2 stPtExt = edge.StartVertex.Position;
                                        Vector2 endPtExt = edge.EndVertex.Position;
                                        Vector2 bevelInnerContourStart, bevelInnerContourEnd;
                                        edge.GetNearsideBevelInnerContourStartEnd(plateDepth, edgeInvertBevelContours, out bevelInnerContourStart, out bevelInnerContourEnd);

                                        // The band is a four-sided figure from the edge start to
                                        // the inner contour start, along the inner contour, back
                                        // to the edge end, and closing along the edge.
                                        using (GraphicsPath gp = new GraphicsPath())
                                        {
                                            gp.StartFigure();
                                            gp.AddLine(stPtExt, bevelInnerContourStart);
                                            gp.AddLine(bevelInnerContourStart, bevelInnerContourEnd);
                                            gp.AddLine(bevelInnerContourEnd, endPtExt);
                                            gp.AddLine(endPtExt, stPtExt);
                                            gp.CloseFigure();
                                            graphics.FillPath(Palette.BevelBrush, gp);
                                        }
                                        // The straight edge is stroked over the filled band so it
                                        // stays visible.
                                        graphics.DrawLine(outlinePenBevelled, edge.StartVertex.Position, edge.EndVertex.Position);
                                    }
                                    else
                                    {
                                        graphics.DrawLine(outlinePen, edge.StartVertex.Position, edge.EndVertex.Position);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shades, in white, the strip along the inside of the outline and along each internal
        /// plate boundary where hole centres are too close to an edge. The pen is clipped to the
        /// outline and centred on each line, so the visible strip is half the pen width.
        /// </summary>
        internal void DrawLimits(Graphics graphics, double holeDiameter)
        {
            using (GraphicsPath clipPath = GetOutlinePath())
            {
                using (Region clipRegion = new Region(clipPath))
                {
                    // The current clip is saved so it can be restored after drawing inside the
                    // outline only.
                    Region g = graphics.Clip;
                    graphics.ClipToPath(clipPath);

                    using (Pen limitPen = new Pen(Color.White))
                    {
                        // The pen is twice the limit wide. For example, a coefficient of 1.5 and a
                        // hole diameter of 20 give a 60 wide pen and a 30 wide strip, which
                        // matches the coefficient times two times the radius used by
                        // HoleCentreIsClashing.
                        limitPen.Width = 2f * mParentPiece.DistanceFromEdgeCoefficient * (float)holeDiameter;
                        limitPen.LineJoin = LineJoin.Round;
                        graphics.DrawPath(limitPen, clipPath);

                        // Both boundaries of each plate are drawn across the full profile length,
                        // because plate lines also count as edges in GetClosestDistanceToEdge.
                        foreach (float limit in InternalPlates.SelectMany(x => new double[] { x.Positions.First, x.Positions.Second }))
                            graphics.DrawLine(limitPen, 0, limit, (float)mProfileSize.X, limit);
                    }
                    // The original clip is restored so later drawing is not limited to the
                    // outline.
                    graphics.Clip = g;
                }
            }
        }
        #region Debug
        /// <summary>
        /// All three parallel lists are cleared together so their indices stay matched.
        /// </summary>
        internal void ClearDebugPoints()
        {
            mDebugPoints.Clear();
            mDebugPointColors.Clear();
            mDebugPointRadii.Clear();
        }

        /// <summary>
        /// A radius of -1 means the default size, one hundredth of the profile height. For example,
        /// a profile 200 high gives radius 2.
        /// </summary>
        internal void AddDebugPoint(Vector2 pos, Color color, double radius = -1)
        {
            mDebugPoints.Add(pos);
            mDebugPointColors.Add(color);
            if (radius == -1)
                radius = mProfileSize.Y / 100;
            mDebugPointRadii.Add(radius);
        }

        /// <summary>
        /// Draws each debug primitive with a new pen in its own colour. A null list draws nothing.
        /// </summary>
        internal void DrawDebugRenderPrimitives(Graphics graphics, List<PieceViewDebugRenderPrimitive> debugRenderPrimitives)
        {
            if (debugRenderPrimitives != null)
            {
                foreach (PieceViewDebugRenderPrimitive dp in debugRenderPrimitives)
                {
                    using (Pen pen = new Pen(dp.color))
                    {
                        switch (dp.shapeType)
                        {
                            case PieceViewDebugRenderPrimitive.ShapeType.Rectangle:
                                graphics.DrawRectangle(pen, dp.rectangle);
                                break;
                            case PieceViewDebugRenderPrimitive.ShapeType.Circle:
                                // The radius is doubled before being passed, so DrawCircle is
                                // given a size twice the radius.
                                graphics.DrawCircle(pen, dp.circleOrigin, (float)dp.circleRadius * 2);
                                break;
                            case PieceViewDebugRenderPrimitive.ShapeType.Line:
                                graphics.DrawLine(pen, dp.lineStart, dp.lineEnd);
                                break;
                            case PieceViewDebugRenderPrimitive.ShapeType.Poly:
                                // Polygons with fewer than two points are skipped.
                                if (dp.poly.Count > 1)
                                {
                                    GraphicsPath gp = new GraphicsPath();
                                    gp.StartFigure();

                                    for (int i = 0; i < dp.poly.Count - 2; i++)
                                        gp.AddLine(dp.poly[i], dp.poly[i + 1]);
                                    gp.AddLine(dp.poly[dp.poly.Count - 1], dp.poly[0]);
                                    gp.CloseFigure();

                                    graphics.DrawPath(pen, gp);
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The Conditional attribute removes calls from builds without DEBUG, but this file defines
        /// DEBUG, so the call from DrawProfile is always kept.
        /// </summary>
        [Conditional("DEBUG")]
        internal void DrawDebug(Graphics graphics)
        {
            bool connectEdges = false;


            // Each debug point is drawn as a circle in its own colour, at twice its stored radius.
            for (int i = 0; i < mDebugPoints.Count; i++)
            {
                using (Pen pen = new Pen(mDebugPointColors[i]))
                {
                    graphics.DrawCircle(pen, new PointF((float)mDebugPoints[i].X, (float)mDebugPoints[i].Y), (float)mDebugPointRadii[i] * 2);
                }
            }

            if (connectEdges)
            {
                Color[] colors = { Color.Turquoise, Color.Violet, Color.Green, Color.Yellow, Color.DeepSkyBlue };
                int colorIndex = 0;
                // Draw each edge normal in teh face...
                foreach (Face2D face in mSolidGeometry.Faces)
                {
                    foreach (Loop2D loop in face.Loops)
                    {
                        using (Pen pen = new Pen(colors[colorIndex++ % colors.Length], 3))
                        {
                            pen.StartCap = LineCap.DiamondAnchor;
                            pen.EndCap = LineCap.ArrowAnchor;

                            foreach (Edge2D edge in loop.Edges)
                            {
                                Vector2 stPtExt = edge.StartVertex.Position;
                                Vector2 endPtExt = edge.EndVertex.Position;

                                Vector2 dir = endPtExt - stPtExt;
                                dir.Normalize();

                                stPtExt += dir * 5;
                                endPtExt -= dir * 5;

                                double dirX = dir.X;
                                dir.X = dir.Y;
                                dir.Y = -dirX;

                                stPtExt += dir * 5;
                                endPtExt += dir * 5;

                                graphics.DrawLine(pen, stPtExt, endPtExt);
                            }
                        }
                    }
                }

                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;

                foreach (Face2D face in mSolidGeometry.Faces)
                {
                    foreach (Loop2D loop in face.Loops)
                    {
                        int eIndex = 0;
                        foreach (Edge2D edge in loop.Edges)
                        {
                            eIndex++;

                            Vector2 stPtExt = edge.StartVertex.Position;
                            Vector2 endPtExt = edge.EndVertex.Position;
                            
                            DrawSection thisSect = mParentPiece.ActiveDrawSection;
                            double st = thisSect.Start;
                            double en = thisSect.End;

                            if( stPtExt.X < st && endPtExt.X < st)
                            { // outside section - don't draw...
                            }
                            else if(  stPtExt.X > en && endPtExt.X > en)
                            { // outside section - don't draw...
                            }
                            else 
                            {
                                if (stPtExt.X < st)
                                    stPtExt.X = st;
                                if (stPtExt.X > en)
                                    stPtExt.X = en;
                                if (endPtExt.X < st)
                                    endPtExt.X = st;
                                if (endPtExt.X > en)
                                    endPtExt.X = en;

                                Vector2 dir = endPtExt - stPtExt;
                                dir.Normalize();

                                stPtExt += dir * 5;
                                endPtExt -= dir * 5;

                                double dirX = dir.X;
                                dir.X = dir.Y;
                                dir.Y = -dirX;

                                Vector2 offset = stPtExt + 0.5 * (endPtExt - stPtExt);
                                offset += dir * 20;
                                graphics.DrawString((eIndex - 1).ToString(), mDebugFont, Brushes.Brown, offset, sf);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Draws the face in layers. First comes the background rectangle and origin marker at the
        /// origin offset, then the outline fill and the chain centre lines. Next come the internal
        /// plate rectangles and root radius lines, clipped to the outline. Last come the bevelled
        /// outline and the debug points. Each later layer paints over the earlier ones.
        /// </summary>
        internal void DrawProfile(Graphics graphics, bool drawOriginMarker)
        {
            // Draw origin marker
            Matrix originalTransform = graphics.Transform;
            graphics.TranslateTransform(mOriginMarker.X, mOriginMarker.Y);
            // A non-zero Y on the origin marker means the origin is shifted, and the background
            // rectangle is then placed one full height above yMin.
            bool originIsShifted = OriginMarker.Y != 0;
            double yMin, yMax;
            GetYExtents(out yMin, out yMax);

            RectangleF r;
            // For example, with yMin 0 and yMax 200, the shifted rectangle spans y -200 to 0 and
            // the normal one spans 0 to 200.
            if (originIsShifted)
                r = new RectangleF(0, (float)(yMin - (yMax - yMin)), (float)mProfileSize.X, (float)(yMax - yMin));
            else
                r = new RectangleF(0, (float)yMin, (float)mProfileSize.X, (float)(yMax - yMin));

            graphics.FillRectangle(Brushes.MintCream, r);

            using (Pen pen = new Pen(Palette.RemovedMaterialEdges, 0))
            {
                graphics.DrawRectangle(pen, r);
            }

            if (drawOriginMarker)
            {
                // The marker size scales with the drawing scale. For example, 600 gives 2: two
                // filled squares in opposite diagonal quadrants inside a 4 wide outline.
                float adjuster = mParentPiece.DrawingScale / 300;

                graphics.FillRectangle(Brushes.Green, 0, 0, adjuster, adjuster);
                graphics.FillRectangle(Brushes.Green, -adjuster, -adjuster, adjuster, adjuster);
                using (Pen pen = new Pen(Color.Green, 0))
                {
                    graphics.DrawRectangle(pen, -adjuster, -adjuster, 2 * adjuster, 2 * adjuster);
                }
            }
            // The transform is restored before the outline fill, so everything after this is drawn
            // in unshifted profile coordinates.
            graphics.Transform = originalTransform;

            // Draw outline geometry
            FillOutlineGeometry(graphics);

            // Draw linemark lines
            using (Pen chainPen = new Pen(Color.Black, 0))
            {
                // The overhang past each end of the centre lines scales with the drawing scale,
                // one hundred and fiftieth of it.
                float dashSizer = mParentPiece.DrawingScale / 150;
                chainPen.DashPattern = mParentPiece.ChainPattern;

                foreach (float linePos in mCentreLines)
                {
                    graphics.DrawLine(chainPen, -dashSizer, linePos, (float)mProfileSize.X + dashSizer, linePos);
                }
            }

            // The graphics state is saved because smoothing, pixel offset and clip are changed for
            // the plate markers and must not leak into the outline drawing.
            GraphicsState oldGraphicsState = graphics.Save();

            // Draw internal plate markers
            graphics.SmoothingMode = SmoothingMode.Default;
            graphics.PixelOffsetMode = PixelOffsetMode.Default;
            Color ipFillColor = Color.FromArgb(128, 64, 64);

            using (Pen ipFillPen = new Pen(ipFillColor, 0))
            using (Pen dashedPen = new Pen(Color.Black, 0))
            using (Pen solidPen = new Pen(Color.Black, 0))
            {
                dashedPen.DashPattern = mParentPiece.DashPattern;

                // We need to draw the ip markers only within the profile geometry
                Region originalClip = graphics.Clip;
                // Plate markers and root radius lines are clipped to the outline so they do not
                // spill over cuts and copes.
                using (GraphicsPath gp = GetOutlinePath())
                {
                    using (Region r2 = new Region(gp))
                    {
                        graphics.ClipToPath(gp);



                        foreach (InternalPlateDef ip in mInternalPlates)
                        {
                            float s = (float)ip.Positions.First;
                            float e = (float)ip.Positions.Second;
                            float thickness = Math.Abs(e - s);

                            // Each plate is a full-length band from its first to its second
                            // position. For example, a plate from 0 to 15 gives a band 15 high at
                            // the top.
                            RectangleF rIp = new RectangleF(0, s, (float)mProfileSize.X, e - s);

                            StringFormat format = new StringFormat();
                            format.Alignment = StringAlignment.Center;
                            format.LineAlignment = StringAlignment.Center;
                            format.FormatFlags = StringFormatFlags.NoClip;

                            // Visible plates are filled grey and outlined solid. Hidden plates are
                            // only outlined with the dashed pen.
                            if (mInternalPlatesVisible)
                            {
                                graphics.FillRectangle(Brushes.LightGray, rIp);
                                graphics.DrawRectangle(solidPen, rIp);
                            }
                            else
                            {
                                graphics.DrawRectangle(dashedPen, rIp);
                            }
                        }
                        ipFillPen.DashPattern = mParentPiece.DotPattern;
                        // Root radius lines share the plate pen colour with a dotted pattern and
                        // span the full length.
                        foreach (double rootRadius in mRootRadiusLines)
                        {
                            float rr = (float)rootRadius;
                            graphics.DrawLine(ipFillPen, 0, rr, (float)mProfileSize.X, rr);
                        }

                        // The clip is put back before the saved state is restored below.
                        graphics.Clip = originalClip;
                    }

                }
            }

            // Restore state (as the contorted ip marker drawing screws up the rendering off stuff afterwards
            graphics.Restore(oldGraphicsState);

            // The outline is drawn last so it sits on top of the fill, the centre lines and the
            // plate markers.
            DrawOutlineGeometry(graphics);

            DrawDebug(graphics);
        }

        /// <summary>
        /// Draws the mark for a hole of the given type at its position. For the rear side, left and
        /// right threads are swapped and countersunk holes get a full X instead of a single
        /// diagonal.
        /// </summary>
        private void DrawHoleSymbol(Graphics graphics, Pen pen, PointF position, float holeSize, HoleType holeType, bool rearSide)
        {
            // Viewed from the rear, a thread turns the other way, so the handedness is swapped
            // before drawing.
            if (rearSide)
            {
                if (holeType == HoleType.RightThreaded)
                {
                    holeType = HoleType.LeftThreaded;
                }
                else if (holeType == HoleType.LeftThreaded)
                {
                    holeType = HoleType.RightThreaded;
                }
            }

            // The symbol half size is half the hole size scaled by 1.25 for countersunk and 1.5
            // otherwise. For example, a hole size of 20 gives arms of 12.5 or 15.
            float size = holeSize / 2;
            if (holeType == HoleType.CounterSunk)
                size *= 1.25f;
            else
                size *= 1.5f;
            // Plain, pop mark, slot, square and blind holes all use the same plus-shaped cross.
            switch (holeType)
            {
                case HoleType.Regular:
                case HoleType.PopMark:
                case HoleType.Slot:
                case HoleType.SquareSlot:
                case HoleType.Square:
                case HoleType.BlindHole:
                    graphics.DrawLine(pen, position.X - size, position.Y, position.X + size, position.Y);
                    graphics.DrawLine(pen, position.X, position.Y - size, position.X, position.Y + size);
                    break;
                // The front side draws only one diagonal. The rear side adds the other to make an
                // X.
                case HoleType.CounterSunk:
                    graphics.DrawLine(pen, position.X + size, position.Y - size, position.X - size, position.Y + size);
                    if (rearSide)
                        graphics.DrawLine(pen, position.X - size, position.Y - size, position.X + size, position.Y + size);
                    break;
                case HoleType.LeftThreaded:
                case HoleType.RightThreaded:
                    // The thread ticks start at the hole radius and are half that long. For
                    // example, a hole size of 20 gives ticks starting 10 from the centre and 5
                    // long.
                    float diameter = holeSize / 2;
                    float length = diameter * 0.5f;
                    // Left and right threads draw the same four ticks slanted in opposite
                    // directions.
                    if (holeType == HoleType.LeftThreaded)
                    {
                        graphics.DrawLine(pen, position.X + diameter, position.Y, position.X + diameter + length, position.Y + length);
                        graphics.DrawLine(pen, position.X - diameter, position.Y, position.X - diameter - length, position.Y - length);
                        graphics.DrawLine(pen, position.X, position.Y + diameter, position.X - length, position.Y + diameter + length);
                        graphics.DrawLine(pen, position.X, position.Y - diameter, position.X + length, position.Y - diameter - length);
                    }
                    else
                    {
                        graphics.DrawLine(pen, position.X + diameter, position.Y, position.X + diameter + length, position.Y - length);
                        graphics.DrawLine(pen, position.X - diameter, position.Y, position.X - diameter - length, position.Y + length);
                        graphics.DrawLine(pen, position.X, position.Y + diameter, position.X + length, position.Y + diameter + length);
                        graphics.DrawLine(pen, position.X, position.Y - diameter, position.X - length, position.Y - diameter - length);
                    }
                    break;
            }
        }

        internal bool HoleVisibleFromOtherSide()
        {
            switch (mParentPiece.ShapeType)
            {
                case ShapeType.UniversalBeam:
                case ShapeType.UniversalColumn:
                case ShapeType.AsymmetricBeamSection:
                case ShapeType.RolledSteelChannels:
                case ShapeType.ParallelFlangeChannels:
                    return mFaceType == FaceType.WebFront || mFaceType == FaceType.WebRear;
                case ShapeType.SquareHollowSection:
                case ShapeType.RectangularHollowSection:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// The stamp is drawn only on the parent's stamp face and only when there is text. The
        /// angle is negated for RotateTransform, and the transform is restored afterwards.
        /// </summary>
        internal void DrawStamp(Graphics graphics)
        {
            if (!string.IsNullOrEmpty(mParentPiece.StampText) && mFaceType == mParentPiece.StampFace)
            {
                Matrix tmp = graphics.Transform;
                graphics.TranslateTransform((float)mParentPiece.StampPosition.X, (float)mParentPiece.StampPosition.Y);
                graphics.RotateTransform((float)-mParentPiece.StampTextAngle);
                graphics.DrawString(mParentPiece.StampText, mParentPiece.DrawFont, Brushes.Black, PointF.Empty);
                graphics.Transform = tmp;
            }
        }

        /// <summary>
        /// Draws every scribe on this face: text parts as rotated strings and contour parts as
        /// polylines. Selected parts and parts of selected scribes use the selection colours.
        /// </summary>
        internal void DrawScribes(Graphics graphics)
        {
            float placeHolderScale = 5 / mParentPiece.ViewScale;
            using (Pen pScribe = new Pen(Palette.Scribe))
            using (Pen pSelected = new Pen(Palette.Selected, 2))
            using (Pen pSelectedInside = new Pen(Palette.Selected))
            {
                pScribe.LineJoin = LineJoin.Bevel;
                pSelected.LineJoin = LineJoin.Bevel;
                pSelectedInside.LineJoin = LineJoin.Bevel;

                // Only scribes on this face are drawn.
                foreach (Scribe scribe in mParentPiece.Scribes.Where(x => (x.Face == mFaceType)))
                {
                    foreach (ScribePart scPart in scribe.Parts)
                    {
                        // Text is skipped when it is empty, starts with "$", or is no taller than
                        // MINIMUMSCRIBEHEIGHT.
                        if (scPart.Text != null && !string.IsNullOrEmpty(scPart.Text.Name) && !scPart.Text.Name.StartsWith("$") && scPart.Text.Height > MINIMUMSCRIBEHEIGHT)
                        {
                            Matrix tmp = graphics.Transform;
                            // A World-unit font makes the text height a length in profile units,
                            // so it scales with the view.
                            Font smallFont = new Font(mParentPiece.FontFamily, (float)scPart.Text.Height, GraphicsUnit.World);

                            Brush scribeBrush = Palette.ScribeBrush;
                            if (scPart.Selected || scribe.Selected)
                            {
                                scribeBrush = Palette.SelectedBrush;
                            }

                            // The text is placed by translating to its position and rotating by
                            // the negated angle, so it draws at the origin.
                            graphics.TranslateTransform((float)scPart.Text.Position.X, (float)scPart.Text.Position.Y);

                            graphics.RotateTransform((float)-scPart.Text.Angle);

                            graphics.DrawString(scPart.Text.Name, smallFont, scribeBrush, PointF.Empty);
                            // The measured size is stored on the text because PickScribes uses
                            // RenderedSize to build each text's hit box.
                            SizeF textSize = graphics.MeasureString(scPart.Text.Name, smallFont);
                            scPart.Text.RenderedSize = new Vector2(textSize.Width, textSize.Height);
                            graphics.Transform = tmp;
                        }
                        // Contours are tessellated into points, so arcs are drawn as polylines.
                        if (scPart.Contour.Edges.Count > 0)
                        {
                            List<Vector2> scribeEdgePoints = scPart.Contour.GetTessellatedPoints();
                            PointF[] scribeEdgeScreenPoints = scribeEdgePoints.Select(x => new PointF((float)x.X, (float)x.Y)).ToArray();
                            // A selected part uses the thicker selection pen. A part of a selected
                            // scribe uses the thin selection pen.
                            if (scPart.Selected)
                            {
                                graphics.DrawLines(pSelected, scribeEdgeScreenPoints);
                            }
                            else
                            if (scribe.Selected)
                            {
                                graphics.DrawLines(pSelectedInside, scribeEdgeScreenPoints);
                            }
                            else
                            {
                                graphics.DrawLines(pScribe, scribeEdgeScreenPoints);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws each split on this face as segments between consecutive points. The pen depends on
        /// each starting point's power code: solid purple for Power, dashed otherwise. A segment
        /// whose start has a radius above MINIMUMSCRIBEHEIGHT is drawn as an arc when a centre can
        /// be found, and as a line otherwise.
        /// </summary>
        internal void DrawSplits(Graphics graphics)
        {
            float placeHolderScale = 5 / mParentPiece.ViewScale;
            using (Pen powercode1Pen = new Pen(Color.Purple, 2))
            using (Pen powercode2Pen = new Pen(Color.Purple, 2))
            using (Pen ultrasonicPen = new Pen(Color.DarkBlue))
            {
                powercode2Pen.DashStyle = DashStyle.Dash;

                foreach (Split x in mParentPiece.Splits.Where(x => x.Face == mFaceType))
                {
                    // A split needs at least two points to give a segment.
                    if (x.Points.Count > 1)
                    {
                        PointF[] splitPoints = x.Points.Select(xCont => new PointF((float)xCont.Position.X, (float)xCont.Position.Y)).ToArray();
                        for (int i = 0; i < splitPoints.Count() - 1; i++)
                        {
                            Pen drawingPen;
                            if (x.Points[i].PowerCode == DSTV.DstvUtility.SLPowerCode.Power)
                            {
                                drawingPen = powercode1Pen;
                            }
                            else
                            {
                                drawingPen = powercode2Pen;
                            }

                            // The radius is used unsigned for the arc size. Its sign is kept to
                            // decide which way the arc turns.
                            double dia = Math.Abs(x.Points[i].Radius);
                            if (dia > MINIMUMSCRIBEHEIGHT)
                            { 
                                // Default circle: Z > 0
                                double cX, cY;
                                // The centre is found from the two end points and the signed
                                // radius. A false result means no centre, and the segment is drawn
                                // straight.
                                bool circleCenterBeforeEdgeStart = StruCam.Geometry.FindCentreFromRadiusAndTwoPoints(x.Points[i].Position.X, x.Points[i].Position.Y, x.Points[i + 1].Position.X, x.Points[i + 1].Position.Y, x.Points[i].Radius, out cX, out cY);

                                if (circleCenterBeforeEdgeStart)
                                {
                                    double angle1 = Math.Atan2( x.Points[i].Position.Y - cY, x.Points[i].Position.X - cX);
                                    double angle2 = Math.Atan2(x.Points[i + 1].Position.Y - cY, x.Points[i + 1].Position.X - cX);
                                    int arcDir = 1; 
                                    // With arcDir fixed at 1, the branch taken depends only on the
                                    // sign of the radius.
                                    if( arcDir * x.Points[i].Radius < 0.0 )
                                    {
                                        // These branches keep the arc on the short way round
                                        // across the ±180 degree seam. For a negative radius with
                                        // angle1 at -170 degrees and angle2 at 170, angle1 becomes
                                        // 190, giving a sweep of -20 instead of +340.
                                        if (angle1 < angle2 && angle1 * angle2 < 0.0)
                                        {
                                            angle1 += 2.0 * Math.PI; // fix angle[0]
                                        }
                                        else if (Math.Abs(angle2 - Math.PI) < 1e-3 && angle1 > -1e-3) // fix angle[1]
                                        {
                                            // An end point exactly at +180 degrees is moved to
                                            // -180 so the sweep runs the intended way.
                                            angle2 = -Math.PI;
                                        }
                                    }
                                    else
                                    {
                                        // For a positive radius with angle1 at 170 degrees and
                                        // angle2 at -170, angle2 becomes 190, giving a sweep of
                                        // +20.
                                        if (angle1 > angle2 && angle1 * angle2 < 0.0)
                                        {
                                            angle2 += 2.0 * Math.PI; // fix angle[1]
                                        }
                                        else if (Math.Abs(angle1 - Math.PI) < 1e-3 && angle2 > -1e-3) // fix angle[0]
                                        {
                                            angle1 = -Math.PI;
                                        }
                                    }

                                    // The bounding square and the angles are truncated to whole
                                    // numbers, and the angles are converted from radians to
                                    // degrees first, so arcs land to the nearest unit and degree.
                                    int cmin0 = (int)(cX - dia);
                                    int cmin1 = (int)(cY - dia);
                                    int csize0 = (int)(2.0 * dia);
                                    int csize1 = (int)(2.0 * dia);
                                    int cstart0 = (int)(57.295779513082320 * angle1);
                                    int cstart1 = (int)(57.295779513082320 * angle2);
                                    // The sweep is the difference of the truncated degree angles,
                                    // so its sign gives the direction of travel.
                                    int csweep = cstart1 - cstart0;
                                    graphics.DrawArc(drawingPen, cmin0, cmin1, csize0, csize1, cstart0, csweep);
                                }
                                else
                                {
                                    graphics.DrawLine(drawingPen, splitPoints[i], splitPoints[i + 1]);
                                }

                            }
                            else
                            {
                                graphics.DrawLine(drawingPen, splitPoints[i], splitPoints[i + 1]);
                            }
                        }
                    }
                }
            }
        }

        #region Hole Drawing

        /// <summary>
        /// Builds a copy of a hole from the opposite face as seen through the piece. Y is mirrored
        /// against the profile height, and the slot height and angle are negated. Square holes
        /// whose origin is at the top left are shifted down one diameter so their reference corner
        /// stays at the top left.
        /// </summary>
        private HoleView RearHole(HoleView hole)
        {
            FaceType rearFace = mFaceType.GetSharedFaceType();

            Vector2 pos = hole.Position;
            // For example, Y 30 on a profile 200 high becomes 170.
            pos.Y = mProfileSize.Y - pos.Y;

            double slotHeight = -hole.SlotHeight;
            double slotAngleRadians = -hole.SlotAngleRadians;
            // Continuing the example, a square hole with diameter 20 and a top-left origin ends at
            // 190.
            if (hole.HoleType == HoleType.Square && DSTV.DstvHole.SquareOrigin == DSTV.DstvHoleSettings.SquareHoleOrigin.TopLeft)
            {
                pos.Y += (double)hole.Diameter;
            }

            HoleView newHole = new HoleView(mParentPiece, rearFace, hole.HoleType,
                                            (double)hole.Diameter, pos, hole.SlotLength,
                                            slotHeight, slotAngleRadians, (double)hole.Depth,
                                            (double)hole.HeadDiameter, hole.CountersunkBored);
            return newHole;
        }

        /// <summary>
        /// Draws the holes on this face in colours set by selection and clash state. When holes
        /// show through from the other side, it then draws the opposite face's holes, apart from
        /// pop marks, mirrored by RearHole and in the rear-face or non-selectable colours.
        /// </summary>
        internal void DrawHoles(Graphics graphics)
        {
            Brush selectableBrush = Palette.SelectableBrush;
            Brush selectableRearFaceBrush = Palette.SelectableRearFaceBrush;
            Brush selectedBrush = Palette.SelectedBrush;
            Brush partialSelectedBrush = Palette.PartialSelectedBrush;
            Brush notSelectableBrush = Palette.NotSelectableBrush;
            Brush hiLightedBrush = Palette.HiLightedBrush;

            using (Pen selectablePen = new Pen(Palette.Selectable, 0))
            using (Pen selectableRearFacePen = new Pen(Palette.SelectableRearFace, 0))
            using (Pen notSelectablePen = new Pen(Palette.NotSelectable, 0))
            using (Pen partialSelectedPen = new Pen(Palette.PartialSelected, 0))
            using (Pen selectedPen = new Pen(Palette.Selected, 0))
            using (Pen hiLightedPen = new Pen(Palette.HiLighted, 0))
            {
                foreach (HoleView hole in mParentPiece.Holes.Where(x => x.Face == mFaceType))
                {
                    Brush brush;
                    Pen pen;
                    // With the new hole edit tool, a hole selected only as part of a group, or not
                    // as a selected array, is drawn as partly selected.
                    if (hole.Selected)
                    {
                        if (!Forms.CamForm.UseNewHoleEditTool)
                        {
                            brush = selectedBrush;
                            pen = selectedPen;
                        }
                        else
                        {
                            if (hole.WasSelectedDueToGrouping || !hole.SelectedArray)
                            {
                                brush = partialSelectedBrush;
                                pen = partialSelectedPen;
                            }
                            else
                            {
                                brush = selectedBrush;
                                pen = selectedPen;
                            }
                        }
                    }
                    else
                    {
                        // Unselected holes are highlighted when limits are displayed and their
                        // centre line clashes with an edge.
                        if (mParentPiece.DisplayLimits && HoleCentreLineIsClashing(hole))
                        {
                            brush = hiLightedBrush;
                            pen = hiLightedPen;
                        }
                        else
                        {
                            brush = selectableBrush;
                            pen = selectablePen;
                        }
                    }


                    DrawHole(graphics, hole, brush, pen, false);
                }

                // Rear holes are drawn only for shapes and faces where HoleVisibleFromOtherSide
                // returns true.
                bool holeVisibleFromOtherSide = HoleVisibleFromOtherSide();
                if (holeVisibleFromOtherSide)
                {
                    FaceType oppositeFace = mFaceType.GetSharedFaceType();

                    // Pop marks on the other face are excluded from rear drawing, matching
                    // PickRearHoles and the rear dimensions.
                    foreach (HoleView hole in mParentPiece.Holes.Where(x => (x.Face == oppositeFace) && (x.HoleType != HoleType.PopMark)))
                    {
                        HoleView newHole = RearHole(hole);

                        Brush brush;
                        Pen pen;
                        // Rear holes that are in a selected array are shown as not selectable. All
                        // other rear holes use the rear-face colours.
                        if (hole.SelectedArray)
                        {
                            brush = notSelectableBrush;
                            pen = notSelectablePen;
                        }
                        else
                        {
                            brush = selectableRearFaceBrush;
                            pen = selectableRearFacePen;
                        }
                        if (holeVisibleFromOtherSide)
                        {
                            pen.DashStyle = DashStyle.Solid;
                        }
                        else
                        {
                            pen.DashStyle = DashStyle.Dot;
                        }
                        DrawHole(graphics, newHole, brush, pen, true);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the hole's shape, then draws its symbol. Slots are drawn under a transform centred
        /// on the slot and rotated by its angle, pop marks have no fill, squares are filled square,
        /// and all other types are filled circles.
        /// </summary>
        private void DrawHole(Graphics graphics, HoleView hole, Brush brush, Pen pen, bool rearSide)
        {
            if (hole.HoleType == HoleType.Slot || hole.HoleType == HoleType.SquareSlot)
            {
                // The transform is saved before translating and rotating to the slot centre, and
                // restored once the fill is drawn.
                Matrix tmp = graphics.Transform;
                float angle = (float)hole.SlotAngleDegrees;
                float len = (float)hole.SlotLength;
                float height = (float)hole.SlotHeight;
                float diam = (float)hole.Diameter;
                Vector2 center = hole.CentrePos;

                graphics.TranslateTransform((float)center.X, (float)center.Y);
                graphics.RotateTransform(angle);

                if (hole.HoleType == HoleType.Slot)
                {
                    // A rounded slot is drawn as two overlapping rectangles plus four circles at
                    // the corners of the length by height rectangle. For example, diameter 20,
                    // length 60 and height 0 give a 60 by 20 core, an 80 by 0 band, and circles at
                    // both ends.
                    float width = diam + len;
                    float height2 = diam + Math.Abs(height);
                    graphics.FillRectangle(brush, -len / 2,-height2 / 2,len, height2);
                    graphics.FillRectangle(brush, -width / 2, -Math.Abs(height / 2), width, Math.Abs(height));
                    graphics.FillCircle(brush, new PointF(-len / 2, -height / 2), diam);
                    graphics.FillCircle(brush, new PointF(len / 2, -height / 2), diam);
                    graphics.FillCircle(brush, new PointF(-len / 2, height / 2), diam);
                    graphics.FillCircle(brush, new PointF(len / 2, height / 2), diam);
                }
                else
                {
                    // A square slot is a plain rectangle of length by height, with no rounding.
                    graphics.FillRectangle(brush, (float)-(len / 2), (float)-(Math.Abs(height) / 2), len, (float)Math.Abs(height));
                }
                graphics.Transform = tmp;
            }
            else if (hole.HoleType == HoleType.PopMark)
            {
                // Pop marks are drawn by their symbol only
            }
            else
            if (hole.HoleType == HoleType.Square)
            {
                Vector2 vP = hole.CentrePos;
                graphics.FillSquare(brush, vP, (float)hole.Diameter);
            }
            else
            {
                graphics.FillCircle(brush, hole.Position, (float)hole.Diameter);
            }

            // A slot gets a cross at each end of its centre line, and the same pair again offset
            // by the slot height, marking all four end centres.
            if (hole.HoleType == HoleType.Slot)
            {
                DrawHoleSymbol(graphics, pen, hole.Position, (float)hole.Diameter, HoleType.Slot, rearSide);
                DrawHoleSymbol(graphics, pen, hole.SlotEndPosition, (float)hole.Diameter, HoleType.Slot, rearSide);

                // The offset is perpendicular to the slot. At angle 0 with height 10 it is (0,
                // 10), and the Y is subtracted below, so the second pair sits 10 above.
                float offsetX = (float)(hole.SlotHeight * Math.Sin(hole.SlotAngleRadians));
                float offsetY = (float)(hole.SlotHeight * Math.Cos(hole.SlotAngleRadians));
                DrawHoleSymbol(graphics, pen, new PointF((float)hole.Position.X + offsetX, (float)hole.Position.Y - offsetY), (float)hole.Diameter, HoleType.Slot, rearSide);
                DrawHoleSymbol(graphics, pen, new PointF((float)hole.SlotEndPosition.X + offsetX, (float)hole.SlotEndPosition.Y - offsetY), (float)hole.Diameter, HoleType.Slot, rearSide);
            }
            else if (hole.HoleType == HoleType.PopMark)
            {
                // Pop marks use a fixed symbol size of 14, whatever their diameter.
                DrawHoleSymbol(graphics, pen, hole.Position, 14, HoleType.PopMark, rearSide);
            }
            else if (rearSide && (hole.HoleType == HoleType.Square && DSTV.DstvHole.SquareOrigin == DSTV.DstvHoleSettings.SquareHoleOrigin.TopLeft))
            {
                // For a rear square hole with a top-left origin, the symbol is drawn one diameter
                // above the shifted position, which undoes the shift RearHole applied. Continuing
                // the RearHole example, 190 minus 20 gives 170.
                DrawHoleSymbol(graphics, pen, new PointF((float)hole.Position.X, (float)((double)hole.PositionY - (double)hole.Diameter)), (float)hole.Diameter, hole.HoleType, rearSide);
            }
            else if (hole.HoleType == HoleType.SquareSlot)
            {
                // A square slot's symbol uses half the smaller of its length and height as the
                // hole size.
                float diameter = (float)(Math.Min(hole.SlotLength, hole.SlotHeight) * 0.5);
                DrawHoleSymbol(graphics, pen, hole.Position, diameter, hole.HoleType, rearSide);
            }
            else
            {
                DrawHoleSymbol(graphics, pen, hole.Position, (float)hole.Diameter, hole.HoleType, rearSide);
            }
        }

        /// <summary>
        /// Dimensions the selected holes on this face, and then any rear-selected holes from the
        /// opposite face (pop marks excluded) mirrored onto this face. The parent's Baseline
        /// setting chooses baseline dimensions per hole or one continuous chain.
        /// </summary>
        internal void DrawHoleDimensions(Graphics graphics)
        {
            List<HoleView> selectedHoles = mParentPiece.Holes.Where(x => x.Face == mFaceType && x.Selected).ToList();

            if (mParentPiece.Baseline)
            {
                DrawHoleDimensionsBaseLine(graphics, selectedHoles);
            }
            else
            {
                DrawHoleDimensionsContinuous(graphics, selectedHoles);
            }

            if (HoleVisibleFromOtherSide())
            {
                FaceType oppositeFace = mFaceType.GetSharedFaceType();
                // Rear holes are chosen by RearSelected, not Selected.
                List<HoleView> rearSelectedHoles = mParentPiece.Holes.Where(x => x.Face == oppositeFace && x.RearSelected && (x.HoleType != HoleType.PopMark)).ToList();

                // Each list entry is replaced by its mirrored copy, which leaves the stored holes
                // unchanged.
                for (int i = 0; i < rearSelectedHoles.Count; i++)
                {
                    rearSelectedHoles[i] = RearHole(rearSelectedHoles[i]);
                }


                if (mParentPiece.Baseline)
                {
                    DrawHoleDimensionsBaseLine(graphics, rearSelectedHoles);
                }
                else
                {
                    DrawHoleDimensionsContinuous(graphics, rearSelectedHoles);
                }
            }
        }

        /// <summary>
        /// Baseline mode dimensions each hole separately from the profile corners.
        /// </summary>
        private void DrawHoleDimensionsBaseLine(Graphics graphics, List<HoleView> selectedHoles)
        {
            foreach (HoleView sHole in selectedHoles)
            {
                DrawHoleDimensions(graphics, sHole);
            }
        }

        /// <summary>
        /// Builds chain dimensions. The distinct hole X positions are chained from the origin and
        /// the distinct Y positions from the top-right corner, with a last dimension from the final
        /// hole out to the profile edge, and slot lengths are dimensioned on the way. Nothing is
        /// drawn for an empty list.
        /// </summary>
        private void DrawHoleDimensionsContinuous(Graphics graphics, List<HoleView> selectedHoles)
        {
            if (selectedHoles.Any())
            {
                // The dimension lines sit just beyond the profile, at its size plus one hundredth
                // of the drawing scale. For example, length 1000 with scale 500 gives 1005.
                float drawScaleX = (float)mProfileSize.X + mParentPiece.DrawingScale / 100;
                float drawScaleY = (float)mProfileSize.Y + mParentPiece.DrawingScale / 100;
                List<HoleView> orderedHoleViews = selectedHoles.OrderBy(x => x.CentrePos.X).ThenBy(x => x.CentrePos.Y).ToList();

                foreach (HoleView hole in orderedHoleViews)
                {
                    // The stored hole positions are rounded to two decimals, so holes that differ
                    // only below that precision share an X or Y and merge into one dimension
                    // below.
                    hole.PositionX = (Length)Math.Round((double)hole.PositionX, 2);
                    hole.PositionY = (Length)Math.Round((double)hole.PositionY, 2);
                }

                // One hole is kept for each distinct centre X, in the X-then-Y order. For example,
                // holes at X 100, 100 and 250 give a chain of 0 to 100, 100 to 250, and 250 to the
                // profile length.
                List<HoleView> xDimHoleViews = orderedHoleViews.GroupBy(x => x.CentrePos.X).Select(x => x.First()).Distinct().ToList();

                orderedHoleViews = selectedHoles.OrderBy(x => x.CentrePos.Y).ThenBy(x => x.CentrePos.X).ToList();
                // The Y chain is built the same way from the holes sorted by Y then X.
                List<HoleView> yDimHoleViews = orderedHoleViews.GroupBy(x => x.CentrePos.Y).Select(x => x.First()).Distinct().ToList();


                for (int i = 0; i < yDimHoleViews.Count; i++)
                {
                    // The first vertical dimension starts at (profile length, 0), and each later
                    // one starts at the previous distinct Y.
                    if (i == 0)
                    {
                        mParentPiece.DrawDimension(graphics, new PointF((float)mProfileSize.X, 0), yDimHoleViews[i].Position, drawScaleX, DimensionDirection.Vertical, DimensionTextPosition.Perpendicular, null);
                    }
                    else
                    {
                        mParentPiece.DrawDimension(graphics, yDimHoleViews[i - 1].Position, yDimHoleViews[i].Position, drawScaleX, DimensionDirection.Vertical, DimensionTextPosition.Perpendicular, null);
                    }


                    var hv = yDimHoleViews[i];
                    // Slots longer than POSITION_TOLERENCE also get an angled dimension along
                    // their length.
                    if (hv.HoleType == HoleType.Slot || hv.HoleType == HoleType.SquareSlot)
                    {
                        if (hv.SlotLength > POSITION_TOLERENCE)
                        {
                            mParentPiece.DrawAngledDimension(graphics, hv.Position, hv.SlotEndPosition, (float)hv.Diameter * 0.75f);
                        }
                    }
                }

                for (int i = 0; i < xDimHoleViews.Count; i++)
                {
                    if (i == 0)
                    {
                        mParentPiece.DrawDimension(graphics, new PointF(0, 0), xDimHoleViews[i].Position, drawScaleY, DimensionDirection.Horizontal, DimensionTextPosition.Perpendicular, null);
                    }
                    else
                    {
                        mParentPiece.DrawDimension(graphics, xDimHoleViews[i - 1].Position, xDimHoleViews[i].Position, drawScaleY, DimensionDirection.Horizontal, DimensionTextPosition.Perpendicular, null);
                    }

                    var hv = xDimHoleViews[i];
                    if (hv.HoleType == HoleType.Slot || hv.HoleType == HoleType.SquareSlot)
                    {
                        if (hv.SlotLength > POSITION_TOLERENCE)
                        {
                            mParentPiece.DrawAngledDimension(graphics, hv.Position, hv.SlotEndPosition, (float)hv.Diameter * 0.75f);
                        }
                    }
                }

                // Both chains end with a dimension from the last distinct hole to the far profile
                // boundary.
                mParentPiece.DrawDimension(graphics, yDimHoleViews[yDimHoleViews.Count - 1].Position, new PointF(0, (float)mProfileSize.Y), drawScaleX, DimensionDirection.Vertical, DimensionTextPosition.Perpendicular, null);
                mParentPiece.DrawDimension(graphics, xDimHoleViews[xDimHoleViews.Count - 1].Position, new PointF((float)mProfileSize.X, 0), drawScaleY, DimensionDirection.Horizontal, DimensionTextPosition.Perpendicular, null);
            }
        }

        /// <summary>
        /// Dimensions one hole from the profile corners. Horizontally it is measured from (0,
        /// profile height). Vertically it is measured from the bottom-right or top-right corner,
        /// depending on whether the parent flips this hole's face for display.
        /// </summary>
        private void DrawHoleDimensions(Graphics graphics, HoleView hole)
        {
            // When the face is flipped for display, the vertical dimension is measured from the
            // opposite corner.
            bool flippedFace = mParentPiece.FlipHoleForDisplay(hole.Face);

            float drawScaleX = (float)mProfileSize.X + mParentPiece.DrawingScale / 100;
            float drawScaleY = (float)mProfileSize.Y + mParentPiece.DrawingScale / 100;

            mParentPiece.DrawDimension(graphics, new PointF(0, (float)mProfileSize.Y), hole.Position, drawScaleY, DimensionDirection.Horizontal, DimensionTextPosition.Perpendicular, null);
            if (flippedFace)
            {
                mParentPiece.DrawDimension(graphics, new PointF((float)mProfileSize.X, (float)mProfileSize.Y), hole.Position, drawScaleX, DimensionDirection.Vertical, DimensionTextPosition.Perpendicular, null);
            }
            else
            {
                mParentPiece.DrawDimension(graphics, new PointF((float)mProfileSize.X, 0), hole.Position, drawScaleX, DimensionDirection.Vertical, DimensionTextPosition.Perpendicular, null);
            }

            if (hole.HoleType == HoleType.Slot || hole.HoleType == HoleType.SquareSlot)
            {
                if (hole.SlotLength > POSITION_TOLERENCE)
                {
                    mParentPiece.DrawAngledDimension(graphics, hole.Position, hole.SlotEndPosition, (float)hole.Diameter * 0.75f);
                }
            }
        }

        #endregion

        #region Dimension Drawing

        /// <summary>
        /// Draws the overall length dimension above the first displayed profile view only, and a
        /// height dimension at the left of every view. Circular sections label the height with a
        /// diameter sign, and asymmetric beams offset the height dimension to centre it within the
        /// section width.
        /// </summary>
        internal void DrawProfileDimensions(Graphics graphics)
        {
            float d = mParentPiece.DrawingScale / 100;
            float d2 = mParentPiece.DrawingScale / 50;
            RectangleF prfexternal = new RectangleF(PointF.Empty, new SizeF((float)mProfileSize.X, (float)mProfileSize.Y));

            // Only the first view for which DisplayProfile is true draws the overall length, so
            // the piece shows it once.
            if (this == mParentPiece.ProfileViews.Where(x => x.DisplayProfile).FirstOrDefault())
            {
                string s = string.Format(CamViewerStrings.OverallLength, mParentPiece.OriginalPiece.Section.StockSize, mParentPiece.GetLengthString(prfexternal.Width));
                mParentPiece.DrawDimension(graphics, new PointF(prfexternal.Left, 0), new PointF(prfexternal.Right, 0), -d2, DimensionDirection.Horizontal, DimensionTextPosition.Parallel, s);
            }

            string label = null;

            if (mParentPiece.ShapeType == ShapeType.CircularHollowSection || mParentPiece.ShapeType == ShapeType.CircularSection)
            {
                label = string.Format("Ø{0}", mParentPiece.GetLengthString(prfexternal.Height));
            }

            // For example, an asymmetric section 300 wide with a profile 250 high gives an offset
            // of 25, the same yMin that GetYExtents uses for its flanges.
            double asymLeftOffset = mParentPiece.ShapeType == ShapeType.AsymmetricBeamSection ? 0.5 * (mParentPiece.OriginalPiece.Section.Width - mProfileSize.Y) : 0;

            mParentPiece.DrawDimension(graphics, new PointF(0, (float)asymLeftOffset + prfexternal.Top), new PointF(0, (float)asymLeftOffset + prfexternal.Bottom), -d, DimensionDirection.Vertical, DimensionTextPosition.Parallel, label);

        }
        #endregion

        /// <summary>
        /// The face name is centred on half the shrunk profile length and aligned by its bottom, so
        /// it sits just above the profile at one four hundredth of the drawing scale.
        /// </summary>
        internal void DrawFaceNameLabel(Graphics graphics)
        {
            float d = mParentPiece.DrawingScale / 400;
            StringFormat drawFormat = new StringFormat();
            drawFormat.Alignment = StringAlignment.Center;
            drawFormat.LineAlignment = StringAlignment.Far;
            PointF position = new PointF((float)mParentPiece.GetShrunkPosition(mProfileSize.X) / 2, -d);
            graphics.DrawString(TALLENEX.Shared.StruCad.SystemStringHandler.GetLocalisedEnumValue(mFaceType), mParentPiece.DrawFont, Brushes.Black, position, drawFormat);
        }

        #region Cope drawing

        #region Label drawing
        /// <summary>
        /// Must be called at the start of each piece draw so that every mid cope's name can be
        /// drawn once again.
        /// </summary>
        internal void BeginPieceDraw()
        {
            mMidCopesWithDrawnCopeNames.Clear();
        }

        /// <summary>
        /// Draws the cope labels and brackets for the requested sides. Left and right copes get top
        /// and bottom half brackets with a pattern name at a quarter and at three quarters of the
        /// height. Top and bottom copes get one bracket per mid cope along its X bounds, with the
        /// name centred over it. Selection state picks the colours, and names are hidden while
        /// another pattern is selected.
        /// </summary>
        internal void DrawCopeLabels(Graphics graphics, CopeSide [] sidesToDraw)
        {
            // All offsets scale with the drawing scale. For example, 360 gives a scale of 2 and a
            // label offset of 4.
            float scale = mParentPiece.DrawingScale / 180;
            float textOffset = scale;
            float labelOffset = scale * 2;

            Cope cope = mParentPiece.Cope;

            // Left and right sides...
            foreach (CopeSide side in Cope.LeftRightSides)
            {
                if (sidesToDraw.Contains(side))
                {
                    ProfileSide profileSide2D = Cope.CopeSideToProfileSide(mFaceType, side);

                    // Once any cope side is selected, unselected labels use the not-selectable
                    // colours.
                    Color fontColor   = cope.SelectedSide == CopeSide.Unknown ? Palette.SelectableCopeLabel              : Palette.NotSelectable ;
                    Brush fontBrush   = cope.SelectedSide == CopeSide.Unknown ? Palette.SelectableBrushCopeLabel         : Palette.NotSelectableBrush;
                    // Left labels sit the label offset left of 0, and right labels sit the same
                    // distance beyond the shrunk profile length.
                    float xPos = profileSide2D == ProfileSide.Left ? - labelOffset : (float)mParentPiece.GetShrunkPosition(mProfileSize.X) + labelOffset;

                    #region SatlPatterns
                    // The centre is where the two half brackets meet. The two name positions are
                    // at one quarter and three quarters of the height.
                    PointF center = new PointF(xPos, (float)(mProfileSize.Y * 0.5));
                    PointF origin  = new PointF(xPos, (float)(mProfileSize.Y * 0.25));
                    PointF end     = new PointF(xPos, (float)(mProfileSize.Y * 0.75));

                    Color color1 = fontColor;
                    Brush brush1 = fontBrush;

                    Color color2 = fontColor;
                    Brush brush2 = fontBrush;

                    // A Full span cope, when present, supplies both the top and the bottom half,
                    // so both names and both brackets come from the same parameters.
                    ProfileParameters boxParameter  =                               cope.GetParametersForFace(side, mFaceType, CopeSpan.Full);
                    ProfileParameters topParameters = (boxParameter == null) ? cope.GetParametersForFace(side, mFaceType, CopeSpan.Top)  : boxParameter;
                    ProfileParameters botParameters = (boxParameter == null) ? cope.GetParametersForFace(side, mFaceType, CopeSpan.Bot)  : boxParameter;
                    
                    if (boxParameter != null)
                    {
                        topParameters = botParameters = boxParameter;
                        boxParameter  = null;
                    }

                    // A half counts as selected when it is the exact selection, or when its cope
                    // belongs to the selected pattern.
                    bool topExactSelect       = topParameters != null && cope.IsExactSelectedFace(side, mFaceType, CopeSpan.Top, topParameters.CopeParameters.UID);
                    bool topPartOfPatternSelect = topParameters != null && cope.IsPartOfSelectedPattern(topParameters.CopeParameters.UID);

                    color1 = topExactSelect ? Palette.Selected: (topPartOfPatternSelect ? Palette.Selected : fontColor );
                    brush1 = topExactSelect ? Palette.SelectedBrush : (topPartOfPatternSelect ? Palette.SelectedBrush : fontBrush);

                    bool botExactSelect       = botParameters != null && cope.IsExactSelectedFace(side, mFaceType, CopeSpan.Bot, botParameters.CopeParameters.UID);
                    bool botPartOfPatternSelect = botParameters != null && cope.IsPartOfSelectedPattern(botParameters.CopeParameters.UID);

                    color2 = botExactSelect ? Palette.Selected: (botPartOfPatternSelect ? Palette.Selected : fontColor );
                    brush2 = botExactSelect ? Palette.SelectedBrush : (botPartOfPatternSelect ? Palette.SelectedBrush : fontBrush);

                    StringFormat format = new StringFormat();
                    format.Alignment = (profileSide2D == ProfileSide.Left ? StringAlignment.Far : StringAlignment.Near);
                    format.LineAlignment = StringAlignment.Center;

                    // On short profiles the two names are pushed apart by half the scale each. For
                    // example, scale 10 and height 30 give 7.5 and 22.5, a gap of 15, which is
                    // under 20, so they move to 2.5 and 27.5.
                    if (Math.Abs(origin.Y - end.Y) < scale * 2)
                    {
                        origin.Y -= scale/2;
                        end.Y += scale / 2;
                    }

                    // The name is drawn only when nothing is selected or when this cope is part of
                    // the selected pattern. The bracket below is drawn in either case.
                    if (topParameters != null && (cope.SelectedSide == CopeSide.Unknown || topPartOfPatternSelect))
                    {
                        PointF topNamePos = origin;
                        if (profileSide2D == ProfileSide.Left)
                            topNamePos.X -= scale + textOffset;
                        else
                            topNamePos.X += scale + textOffset;

                        string topPatternNameToDisplay = topParameters.CopeParameters.Pattern.DisplayName;
                        graphics.DrawString(topPatternNameToDisplay, mParentPiece.DrawFont, brush1, topNamePos, format);
                    }

                    if (botParameters != null && (cope.SelectedSide == CopeSide.Unknown || botPartOfPatternSelect))
                    {
                        PointF botNamePos = end;
                        if (profileSide2D == ProfileSide.Left)
                            botNamePos.X -= scale + textOffset;
                        else
                            botNamePos.X += scale + textOffset;

                        string botPatternNameToDisplay = botParameters.CopeParameters.Pattern.DisplayName;
                        graphics.DrawString(botPatternNameToDisplay, mParentPiece.DrawFont, brush2, botNamePos, format);
                    }
                    #endregion

                    // The top bracket runs from the centre up half the height (negative length),
                    // and the bottom one runs down the same distance.
                    DrawCopeBracket(graphics, profileSide2D, scale, topExactSelect, topPartOfPatternSelect, color1, center,     -(float)(mProfileSize.Y * 0.5));
                    DrawCopeBracket(graphics, profileSide2D, scale, botExactSelect, botPartOfPatternSelect, color2, center,       (float)(mProfileSize.Y * 0.5));
                }       
            }

           // For each face, we need to handle the Top and Bot sides...
            foreach (CopeSide side in Cope.TopBotSides)
            {
                if (sidesToDraw.Contains(side))
                {
                    ProfileSide profileSide2D = Cope.CopeSideToProfileSide(mFaceType, side);
                    // Top and bottom copes are drawn in the order that GetOrderedParametersForFace
                    // returns.
                    List<ProfileParameters> orderedParameters = cope.GetSideParameters(side).GetOrderedParametersForFace(mFaceType);

                    foreach (ProfileParameters parameters in orderedParameters)
                    {
                        #region SatlPatterns
                        // Select the label for 
                        //   TF - Outer bounds
                        //   WF - Centre of WF
                        //   BF - Centre of WF
                        //   WR - Centre of WR

                        bool onlyFaceNameForFace = true;
                        string patternNameToDisplay = parameters.CopeParameters.Pattern.DisplayName;
                        Vector2 [] bounds   = new Vector2[] { Vector2.Zero, Vector2.Zero};
                        Vector2 [] boundsTmp;
                        // If the bounds cannot be found, the bracket falls back to starting at 0
                        // with zero length.
                        bool haveBounds = parameters.GetBounds(out boundsTmp, onlyFaceNameForFace);
                        if (haveBounds)
                            bounds = boundsTmp;

                        Color fontColor     = cope.SelectedSide == CopeSide.Unknown ? Palette.SelectableCopeLabel              : Palette.NotSelectable ;
                        Brush fontBrush     = cope.SelectedSide == CopeSide.Unknown ? Palette.SelectableBrushCopeLabel         : Palette.NotSelectableBrush;

                        // Top labels sit above the profile and bottom labels below it, by the
                        // label offset.
                        float yPos          = profileSide2D == ProfileSide.Top ? - labelOffset : (float)mProfileSize.Y + labelOffset;
                        float xPos          = (float)bounds[0].X;
                        PointF origin       = new PointF(xPos, yPos);
                        // The bracket spans the cope's X bounds.
                        float bracketLength = (float)(bounds[1].X - bounds[0].X);

                        Color color             = fontColor;
                        Brush brush             = fontBrush;

                        bool isExactSelection   = cope.IsExactSelectedFace(side, mFaceType, CopeSpan.Mid, parameters.CopeParameters.UID);
                        bool partOfSelectedPattern = cope.IsPartOfSelectedPattern(parameters.CopeParameters.UID);
                        
                        color = isExactSelection ? Palette.Selected: (partOfSelectedPattern ? Palette.Selected : fontColor );
                        brush = isExactSelection ? Palette.SelectedBrush : (partOfSelectedPattern ? Palette.SelectedBrush : fontBrush);

                        // if we didn't have selected sides, draw all title text
                        if ((cope.SelectedSide == CopeSide.Unknown || partOfSelectedPattern) && !mMidCopesWithDrawnCopeNames.Contains(parameters))
                        {
                            // The title is centred on the bracket unless it is clamped below.
                            StringFormat format = new StringFormat();
                            format.Alignment = StringAlignment.Center;
                            format.LineAlignment = StringAlignment.Center;

                            PointF titlePos = new PointF((float)(bounds[0].X + bracketLength * 0.5), origin.Y);

                            double fromPos = mParentPiece.ActiveDrawSection.Start;
                            double toPos = mParentPiece.ActiveDrawSection.End;

                            // A name is recorded as drawn, and clamped to the active draw section,
                            // only when one end of the cope's bounds lies inside that section.
                            // This stops later sections drawing it again.
                            if ((bounds[0].X >= fromPos && bounds[0].X <= toPos) || (bounds[1].X >= fromPos && bounds[1].X <= toPos))
                            {
                                mMidCopesWithDrawnCopeNames.Add(parameters);

                                // A title centre left of the section is moved to the section start
                                // and left-aligned. One right of the section is moved to the
                                // section end and right-aligned.
                                if (titlePos.X < mParentPiece.ActiveDrawSection.Start)
                                {
                                    titlePos.X = mParentPiece.ActiveDrawSection.Start;
                                    format.Alignment = StringAlignment.Near;
                                }
                                else if (titlePos.X > mParentPiece.ActiveDrawSection.End)
                                {
                                    titlePos.X = mParentPiece.ActiveDrawSection.End;
                                    format.Alignment = StringAlignment.Far;
                                }
                            }

                            // The title moves further out than the bracket by the scale plus the
                            // text offset.
                            if (profileSide2D == ProfileSide.Top)
                                titlePos.Y -= scale + textOffset;
                            else
                                titlePos.Y += scale + textOffset;

                            int start;
                            double zRotation = parameters.CopeParameters.MidOrigin.X;
                            parameters.CopeParameters.GetStartingEdgeIndexForMidCope(mFaceType, out start);

                            graphics.DrawString(patternNameToDisplay, mParentPiece.DrawFont, brush, titlePos, format);
                        }
                       
                        // The bracket is drawn whether or not the title is drawn, so copes stay
                        // marked even when their name is hidden.
                        DrawCopeBracket(graphics, profileSide2D, scale, isExactSelection, partOfSelectedPattern, color, origin, bracketLength);
                        #endregion
                    }
                
                }
            }
        }

        /// <summary>
        /// Draws a cope bracket beside the given side of the profile. An exact selection is drawn
        /// as a solid bar as thick as the bracket depth. Otherwise it is drawn as a line with two
        /// end ticks pointing back toward the profile, two wide when part of the selection and one
        /// pixel otherwise. A negative length draws the bracket the other way along the side.
        /// </summary>
        private void DrawCopeBracket(Graphics graphics, ProfileSide side, float bracketDepth, bool exactSelection, bool partofSelection, Color color, PointF origin, float bracketLength)
        {
            // The bracket is first moved outward from the profile by its depth.
            if (side == ProfileSide.Left)
                origin.X -= bracketDepth;
            else if (side == ProfileSide.Right)
                origin.X += bracketDepth;
            else if (side == ProfileSide.Top)
                origin.Y -= bracketDepth;
            else if (side == ProfileSide.Bot)
                origin.Y += bracketDepth;

            // On Left and Top the ticks point in the positive direction, back toward the profile.
            // On Right and Bot they point negative. Either way they end where the origin was
            // before the shift.
            float directionDep = (side == ProfileSide.Left || side == ProfileSide.Top) ? bracketDepth : -bracketDepth;
            bool horizontalBracket = (side == ProfileSide.Top || side == ProfileSide.Bot);

            // For the solid bar, the pen width equals the depth and the line runs down the middle
            // of the band, so the bar fills the band from the shifted origin back to the profile.
            if (exactSelection)
            {
                using (Pen pen = new Pen(color, Math.Abs(directionDep)))
                {
                    PointF start, end;

                    if (horizontalBracket)
                    {
                        start = new PointF(origin.X, origin.Y + directionDep * 0.5f);
                        end = new PointF(origin.X + bracketLength, origin.Y + directionDep * 0.5f);
                    }
                    else
                    {
                        start = new PointF(origin.X + directionDep * 0.5f, origin.Y);
                        end = new PointF(origin.X + directionDep * 0.5f, origin.Y + bracketLength);
                    }
                    graphics.DrawLine(pen, start, end);
                }
            }
            else
            {
                // Pen width 0 draws one device pixel wide.
                using (Pen pen = new Pen(color, partofSelection ? 2 : 0))
                {
                    PointF origin1;
                    PointF end1;
                    PointF origin2;
                    PointF end2;
                    PointF origin3;
                    PointF end3;
                    // Top and bottom brackets run along X with vertical ticks. Left and right
                    // brackets run along Y with horizontal ticks.
                    if (horizontalBracket)
                    {
                        origin1 = new PointF(origin.X, origin.Y);
                        end1 = new PointF(origin.X + bracketLength, origin.Y);

                        origin2 = new PointF(origin.X + bracketLength, origin.Y);
                        end2 = new PointF(origin.X + bracketLength, origin.Y + directionDep);

                        origin3 = new PointF(origin.X, origin.Y);
                        end3 = new PointF(origin.X, origin.Y + directionDep);
                    }
                    else
                    {
                        origin1 = new PointF(origin.X, origin.Y);
                        end1 = new PointF(origin.X, origin.Y + bracketLength);

                        origin2 = new PointF(origin.X, origin.Y + bracketLength);
                        end2 = new PointF(origin.X + directionDep, origin.Y + bracketLength);

                        origin3 = new PointF(origin.X, origin.Y);
                        end3 = new PointF(origin.X + directionDep, origin.Y);
                    }
                    graphics.DrawLine(pen, origin1, end1);
                    graphics.DrawLine(pen, origin2, end2);
                    graphics.DrawLine(pen, origin3, end3);
                }
            }
        }
        #endregion

        #region Stitch edge draw

        internal void DrawCopeEdges(Graphics graphics)
        {
        }
        #endregion

        /// <summary>
        /// Draws a red rectangle around the stitched cope edges of one side. Its X extent covers
        /// those edges on all four faces, and its Y extent covers only this face's edges. The X
        /// range always includes the side's own end of the profile.
        /// </summary>
        internal void DrawCopeBounds(Graphics graphics, CopeSide copeSide)
        {
            Cope cope = mParentPiece.Cope;

            if (cope != null)
            {
                // X starts at the cope side's end of the profile. Y starts inverted, with the
                // minimum at the full height and the maximum at 0, so any edge on this face sets
                // both.
                Vector2 min = new Vector2(copeSide == CopeSide.Left ? 0 : mProfileSize.X, mProfileSize.Y);
                Vector2 max = new Vector2(copeSide == CopeSide.Left ? 0 : mProfileSize.X, 0);

                var edgesPerFace = cope.GetSideParameters(copeSide).GeneratedStitchedEdges;

                // The faces are visited in a fixed order. The order does not change the result,
                // since only minimums and maximums are kept.
                FaceType [] facesInOrder = new FaceType[] { FaceType.TopFlange , FaceType.WebFront , FaceType.BotFlange , FaceType.WebRear };

                foreach( FaceType faceType in facesInOrder)
                {
                    if (edgesPerFace.ContainsKey(faceType))
                    {
                        var edges = edgesPerFace == null ? null : edgesPerFace[faceType];
                        if (edges != null)
                        {
                            foreach (Edge2D edge in edges)
                            {
                                min.X = Math.Min(edge.StartVertex.Position.X, min.X);
                                max.X = Math.Max(edge.StartVertex.Position.X, max.X);
                                min.X = Math.Min(edge.EndVertex.Position.X, min.X);
                                max.X = Math.Max(edge.EndVertex.Position.X, max.X);

                                // Only edges on this face widen the Y range. Edges on other faces
                                // still widen the X range.
                                if (faceType == mFaceType)
                                {
                                    min.Y = Math.Min(edge.StartVertex.Position.Y, min.Y);
                                    max.Y = Math.Max(edge.StartVertex.Position.Y, max.Y);
                                    min.Y = Math.Min(edge.EndVertex.Position.Y, min.Y);
                                    max.Y = Math.Max(edge.EndVertex.Position.Y, max.Y);
                                }
                            }
                        }
                    }
                }

                Vector2 infMin = min;

                // The rectangle spans the X range and this face's Y range, starting at the minimum
                // corner.
                float fullDepth     = (float)(max.X - min.X);
                float faceDepth     = (float)(max.Y - min.Y);

                using (Pen pen = new Pen(Color.Red, 1))
                {
                    graphics.DrawRectangle(pen, (float)infMin.X, (float)infMin.Y, fullDepth, faceDepth);
                }
            }
        }

        /// <summary>
        /// Selects the cope under the pick point. It first tests the top and bottom mid copes, then
        /// left and right copes by the half of the profile that was hit, and stops at the first
        /// match. Only the rectangle's location is tested, and it is moved into profile coordinates
        /// first.
        /// </summary>
        internal void PickCopes(RectangleF rectangle, Controls.View2DControl.PickType pickType)
        {
            // The pick is moved from view coordinates into profile coordinates.
            rectangle.X -= (float)mProfileOffset.X;
            rectangle.Y -= (float)mProfileOffset.Y;

            double pointTolerence = (15) / mParentPiece.ViewScale;

            bool selectionMade = false;
            Cope cope = mParentPiece.Cope;

            // Check for top / bot side selections
            foreach (CopeSide copeSide in Cope.TopBotSides)
            {
                ProfileSide profileSide2D = Cope.CopeSideToProfileSide(mFaceType, copeSide);
                List<ProfileParameters> orderedParameters = mParentPiece.Cope.GetSideParameters(copeSide).GetOrderedParametersForFace(mFaceType);

                foreach (ProfileParameters parameters in orderedParameters)
                {
                    Vector2 [] bounds;
                    // Copes whose bounds cannot be found cannot be picked here.
                    if (parameters.GetBounds(out bounds, false))
                    {
                        CopeSpan boundsSpan = parameters.Pattern.Span;

                        // Grow tol bounds a little to make it easier to select cope label...
                        double textOffSet = mParentPiece.DrawingScale / 180f * 6f;
                        // The pick area reaches out past the profile edge to cover the label, by
                        // six one hundred and eightieths of the drawing scale (6 at a scale of
                        // 180), and in to the middle of the profile height.
                        if (profileSide2D == ProfileSide.Top)
                        {
                            bounds[0].Y -= textOffSet;
                            bounds[1].Y = mProfileSize.Y * 0.5;
                        }
                        else
                        {
                            bounds[0].Y = mProfileSize.Y * 0.5;
                            bounds[1].Y += textOffSet;
                        }

                        Vector2 pntPick = rectangle.Location;

                        // The bounds are inclusive, so a pick exactly on an edge of the area
                        // counts.
                        if ((pntPick.X >= bounds[0].X && pntPick.X <= bounds[1].X && pntPick.Y >= bounds[0].Y && pntPick.Y <= bounds[1].Y))
                        {
                            // The selection is recorded on the cope with this face and the
                            // pattern's span.
                            cope.SetSelection(copeSide, mFaceType, boundsSpan, parameters.CopeParameters.UID);
                            selectionMade = true;
                            break;
                        }
                    }
                }
                // A hit on one side also stops the search of the remaining sides.
                if(selectionMade)
                {
                    break;
                }
            }

            // Now check for all the patterns that start - end - are all in this face...
            if (!selectionMade)
            {
                // Left and right copes are tested by their top and bottom halves only. A Full span
                // is found through the fallback below.
                CopeSpan[] spansToTest = new CopeSpan[] { CopeSpan.Top, CopeSpan.Bot };

                // The pick area reaches outward by twenty one hundred and eightieths of the
                // drawing scale. For example, a scale of 360 gives 40.
                double boxExt = mParentPiece.DrawingScale / 180 * 20;

                foreach (CopeSide side in Cope.LeftRightSides)
                {
                    foreach (CopeSpan span in spansToTest)
                    {
                        Vector2[] bounds = new Vector2[] { Vector2.Zero, Vector2.Zero };
                        // The left area runs from beyond the start to the middle of the length,
                        // and the right area from the middle to beyond the end.
                        if (side == CopeSide.Left)
                        {
                            bounds[1].X = mProfileSize.X * 0.5;
                            bounds[0].X = -boxExt;
                        }
                        else
                        {
                            bounds[0].X = mProfileSize.X * 0.5;
                            bounds[1].X = mProfileSize.X + boxExt;
                        }

                        // The top half runs from 0 to the middle of the height, and the bottom
                        // half from the middle to the full height.
                        if (span == CopeSpan.Top)
                        { 
                            bounds[0].Y = 0;
                            bounds[1].Y = (float)(ProfileSize.Y * 0.5);
                        }
                        else
                        {
                            bounds[0].Y = ProfileSize.Y * 0.5;
                            bounds[1].Y = ProfileSize.Y;
                        }

                        Vector2 pntPick = rectangle.Location;

                        if ((pntPick.X >= bounds[0].X && pntPick.X <= bounds[1].X && pntPick.Y >= bounds[0].Y && pntPick.Y <= bounds[1].Y))
                        {
                            // A half span cope is tried first. If there is none, a Full span cope
                            // on the same side is selected with the half that was clicked.
                            ProfileParameters clickedCope = cope.GetParametersForFace(side, mFaceType, span);
                            if (clickedCope == null)
                                clickedCope = cope.GetParametersForFace(side, mFaceType, CopeSpan.Full);

                            if (clickedCope != null)
                            { 
                                cope.SetSelection(side, mFaceType, span, clickedCope.CopeParameters.UID);
                                selectionMade = true;
                                break;
                            }
                        }
                    }
                    if (selectionMade)
                    {
                        break;
                    }
                }
           }
        }
        #endregion
        #endregion

        #region Scribe Picking

        /// <summary>
        /// Returns the scribe parts on this face that the pick hits. Text parts are tested by their
        /// rotated rendered box and contour parts by their edges. A point pick must lie within a
        /// tolerance of an edge, a cross pick must cross an edge or touch it, and a window pick
        /// must contain the whole part.
        /// </summary>
        internal IEnumerable<ScribePart> PickScribes(RectangleF rectangle, Controls.View2DControl.PickType pickType)
        {
            List<ScribePart> selectedScribeParts = new List<ScribePart>();

            double pointTolerence = (15) / mParentPiece.ViewScale;

            // The pick is moved into profile coordinates before any test.
            rectangle.X -= (float)mProfileOffset.X;
            rectangle.Y -= (float)mProfileOffset.Y;

            foreach (Scribe scribe in mParentPiece.Scribes)
            {
                if (scribe.Face == this.FaceType)
                {
                    foreach (ScribePart part in scribe.Parts)
                    {
                        // Text follows the same rules as DrawScribes, except that the height limit
                        // is not applied.
                        if (part.Text != null && !string.IsNullOrEmpty(part.Text.Name) && !part.Text.Name.StartsWith("$"))
                        {
                            if (pickType == Controls.View2DControl.PickType.Point)
                            {
                                // The text box is truncated to whole units. It uses RenderedSize,
                                // which DrawScribes sets, so text that has never been drawn has no
                                // size to hit.
                                RectangleF rectText = new RectangleF((float)(int)part.Text.Position.X, (float)(int)part.Text.Position.Y, (float)(int)part.Text.RenderedSize.X, (float)(int)part.Text.RenderedSize.Y);
                                // The pick rectangle is unrotated, and the text box is rotated by
                                // the negated angle, the same rotation used for drawing.
                                if (Functions.RotatedRectanglesIntersect(rectangle, rectText, 0, -part.Text.Angle * (Math.PI / 180)))
                                {
                                    selectedScribeParts.Add(part);
                                }
                            }
                            else if (pickType == Controls.View2DControl.PickType.Cross)
                            {
                                RectangleF rectText = new RectangleF((float)(int)part.Text.Position.X, (float)(int)part.Text.Position.Y, (float)(int)part.Text.RenderedSize.X, (float)(int)part.Text.RenderedSize.Y);
                                if (Functions.RotatedRectanglesIntersect(rectangle, rectText, 0, -part.Text.Angle * (Math.PI / 180)))
                                {
                                    selectedScribeParts.Add(part);
                                }
                            }
                            else if (pickType == Controls.View2DControl.PickType.Window)
                            {
                                RectangleF rectText = new RectangleF((float)(int)part.Text.Position.X, (float)(int)part.Text.Position.Y, (float)(int)part.Text.RenderedSize.X, (float)(int)part.Text.RenderedSize.Y);

                                // For a window pick, the four corners of the rotated text box are
                                // built by rotating offsets from its top left corner.
                                Matrix2 m = Matrix2.Rotation(-part.Text.Angle * (Math.PI / 180));
                                Vector2[] relativeRectPnts = new Vector2[4];
                                relativeRectPnts[0] = ((Vector2)rectText.Location + m * new Vector2((double)(0), (double)(0)));
                                relativeRectPnts[1] = ((Vector2)rectText.Location + m * new Vector2((double)(rectText.Width), (double)(0)));
                                relativeRectPnts[2] = ((Vector2)rectText.Location + m * new Vector2((double)(rectText.Width), (double)(rectText.Height)));
                                relativeRectPnts[3] = ((Vector2)rectText.Location + m * new Vector2((double)(0), (double)(rectText.Height)));

                                // A window pick selects the text only when all four corners are
                                // inside the pick rectangle.
                                if (rectangle.Contains(relativeRectPnts[0]) && rectangle.Contains(relativeRectPnts[1]) && rectangle.Contains(relativeRectPnts[2]) && rectangle.Contains(relativeRectPnts[3]))
                                {
                                    selectedScribeParts.Add(part);
                                }
                            }
                        }

                        // Contour edges are tested as straight segments between their start and
                        // end points.
                        if (pickType == Controls.View2DControl.PickType.Point)
                        {
                            for (int i = 0; i < part.Contour.Edges.Count; i++)
                            {
                                Vector2 start = part.Contour.Edges[i].Start;
                                Vector2 end = part.Contour.Edges[i].End;
                                double fraction;
                                // The point tolerance is 15 divided by the view scale, so the hit
                                // distance stays the same on screen at any zoom.
                                if (Functions.PointLineIntersection2D(rectangle.Location, start, end, out fraction, pointTolerence))
                                {
                                    selectedScribeParts.Add(part);
                                }
                            }
                        }
                        else if (pickType == Controls.View2DControl.PickType.Cross)
                        {
                            // The pick rectangle is truncated to whole units for the crossing
                            // test.
                            Rectangle bounds = new Rectangle((int)rectangle.Location.X, (int)rectangle.Location.Y, (int)rectangle.Width, (int)rectangle.Height);
                            for (int i = 0; i < part.Contour.Edges.Count; i++)
                            {
                                Vector2 start = part.Contour.Edges[i].Start;
                                Vector2 end = part.Contour.Edges[i].End;
                                double fraction;
                                if (Functions.LineCrossRectangle((float)start.X, (float)start.Y, (float)end.X, (float)end.Y, bounds) || Functions.PointLineIntersection2D(rectangle.Location, start, end, out fraction, pointTolerence))
                                {
                                    selectedScribeParts.Add(part);
                                }
                            }
                        }
                        else if (pickType == Controls.View2DControl.PickType.Window)
                        {
                            // A window pick needs at least one edge, and every edge end inside the
                            // rectangle.
                            bool partSelected = part.Contour.Edges.Count > 0;

                            foreach (ContourEdge edge in part.Contour.Edges)
                            {
                                partSelected &= rectangle.Contains(edge.Start) && rectangle.Contains(edge.End);
                            }

                            if (partSelected)
                            {
                                selectedScribeParts.Add(part);
                            }
                        }
                    }
                }
            }
            return selectedScribeParts.AsEnumerable();
        }

        #endregion

        #region Hole Picking

        /// <summary>
        /// Returns the holes on this face hit by the pick, using the hole's own tests: a point pick
        /// uses the rectangle's location, a cross pick intersects the rectangle, and a window pick
        /// must contain the hole.
        /// </summary>
        internal IEnumerable<HoleView> PickHoles(RectangleF rectangle, Controls.View2DControl.PickType pickType)
        {
            List<HoleView> selectedHoles = new List<HoleView>();

            rectangle.X -= (float)mProfileOffset.X;
            rectangle.Y -= (float)mProfileOffset.Y;

            foreach (HoleView hv in mParentPiece.Holes.Where(x => x.Face == mFaceType))
            {
                if (pickType == Controls.View2DControl.PickType.Point)
                {
                    if (hv.Intersects(rectangle.Location))
                        selectedHoles.Add(hv);
                }
                else if (pickType == Controls.View2DControl.PickType.Cross)
                {
                    if (hv.Intersects(rectangle))
                        selectedHoles.Add(hv);
                }
                else if (pickType == Controls.View2DControl.PickType.Window)
                {
                    if (hv.ContainedBy(rectangle))
                        selectedHoles.Add(hv);
                }
            }

            return selectedHoles.AsEnumerable();
        }

        /// <summary>
        /// Hit tests the opposite face's holes (pop marks excluded) in their mirrored positions,
        /// but returns the original hole objects so callers act on the stored holes. It returns an
        /// empty list where holes do not show through.
        /// </summary>
        internal IEnumerable<HoleView> PickRearHoles(RectangleF rectangle, Controls.View2DControl.PickType pickType)
        {
            List<HoleView> selectedHoles = new List<HoleView>();

            if (HoleVisibleFromOtherSide())
            {
                FaceType oppositeFace = mFaceType.GetSharedFaceType();

                rectangle.X -= (float)mProfileOffset.X;
                rectangle.Y -= (float)mProfileOffset.Y;

                foreach (HoleView hole in mParentPiece.Holes.Where(x => (x.Face == oppositeFace) && (x.HoleType != HoleType.PopMark)))
                {
                    // The mirrored copy is used only for the hit test.
                    HoleView hv = RearHole(hole);

                    if (pickType == Controls.View2DControl.PickType.Point)
                    {
                        if (hv.Intersects(rectangle.Location))
                            selectedHoles.Add(hole);
                    }
                    else if (pickType == Controls.View2DControl.PickType.Cross)
                    {
                        if (hv.Intersects(rectangle))
                            selectedHoles.Add(hole);

                    }
                    else if (pickType == Controls.View2DControl.PickType.Window)
                    {
                        if (hv.ContainedBy(rectangle))
                            selectedHoles.Add(hole);
                    }

                }
            }
            return selectedHoles.AsEnumerable();
        }


        #endregion

        #region Plate geometry construction

        /// <summary>
        /// Builds a new solid with one face and one loop per contour. Point j starts the edge to
        /// point j + 1 and carries bevels 2j and 2j + 1, and the last point closes back to the
        /// first. For example, 4 points give 4 edges, and the closing edge P3 to P0 uses bevels 6
        /// and 7. Arcs are then rebuilt from runs of short straight edges.
        /// </summary>
        internal void ConstructFaceGeometry(List<List<Vector2>> profilePoints, List<List<Bevel2D>> profileBevels, List<Profile.ProfileType> profileTypes, List<ScribeType> scribeTypes)
        {
            // Convert the points recieved from the piece into loops of edges with bevels...
            int loopCount = profilePoints.Count;

            // The #define at the top keeps this assert in every build.
            Debug.Assert(loopCount == profileBevels.Count && loopCount == profileTypes.Count && loopCount == scribeTypes.Count, "ConstructFaceGeometry - There should be the same number of point and bevel loops");
            // When the point and bevel list counts differ, the existing geometry is kept
            // unchanged.
            if (profilePoints.Count == profileBevels.Count)
            {
                // The solid is replaced before any loop is checked. An empty point list therefore
                // leaves an empty solid with no faces.
                mSolidGeometry = new Solid2D();

                if (profilePoints.Count != 0)
                {
                    Face2D face = mSolidGeometry.AddFace();

                    // Parse through each loop (if there are multiple loops - then transfer engine has caluclated that the external is the first and inner are the latter).
                    for (int i = 0; i < profilePoints.Count; i++)
                    {
                        List<Vector2>        contourPoints   = profilePoints[i];
                        List<Bevel2D>        contourBevels   = profileBevels[i];
                        Profile.ProfileType  profileType     = profileTypes[i];
                        ScribeType           scribeType      = scribeTypes[i];

                        // Each loop needs exactly two bevels per point. A loop that does not is
                        // skipped, while the other loops are still built.
                        Debug.Assert(contourPoints.Count * 2 == contourBevels.Count, "ConstructFaceGeometry - There should be two bevels per profilePoint in a loop.");

                        if (contourPoints.Count * 2 == contourBevels.Count)
                        {
                            Loop2D newProfileLoop = face.AddLoop(profileType, scribeType);
                            Vertex2D firstVertex    = null;
                            Vertex2D prevVertex     = null;
                            Bevel2D  prevBevel      = null;
                            Bevel2D  prevBevel2     = null;
                            // Consecutive edges share the Vertex2D object at their common point.
                            for (int j = 0; j < contourPoints.Count; j++)
                            {
                                Vector2 profilePoint = contourPoints[j];
                                // The bevels are cloned so the loop does not share Bevel2D objects
                                // with the caller's lists.
                                Bevel2D bevel1 = contourBevels[j * 2].Clone();
                                Bevel2D bevel2 = contourBevels[j * 2 + 1].Clone();

                                Vertex2D newVertex = new Vertex2D(profilePoint);

                                if (firstVertex == null)
                                {
                                    firstVertex = newVertex;
                                }

                                if (prevVertex != null)
                                {
                                    // Each edge is added when its end point is reached, using the
                                    // bevels stored for its start point.
                                    newProfileLoop.AddEdge(new Edge2D(prevVertex, newVertex, prevBevel, prevBevel2));
                                }

                                // The current point and its bevels are carried forward to start
                                // the next edge.
                                prevVertex  = newVertex;
                                prevBevel   = bevel1;
                                prevBevel2  = bevel2;
                            }
                            // Now add the last vertex and join...
                            newProfileLoop.AddEdge(new Edge2D(prevVertex, firstVertex, prevBevel, prevBevel2));

                            // Now convert the edges with stored "points"(NURBS curves), into Arcs that can be more easily understood not exhaustive!!!
                            newProfileLoop.ConvertPieceWiseLinearCurvesIntoArcs();
                        }
                    }
                }
            }
        }

        #region Internal Lines

        /// <summary>
        /// Rebuilds the internal plate markers and root radius lines for this face from the section
        /// and shape. Each plate is the Y band where another face's plate crosses this one, and it
        /// sets whether plates are drawn filled. With a positive root radius, a line is added just
        /// outside each plate boundary.
        /// </summary>
        internal void ConstructProfileInternalLines(Section pieceSection, ShapeType shapeType, double rootRadius)
        {
            // Both lists are cleared first, so repeated calls do not add duplicates.
            mRootRadiusLines.Clear();
            mInternalPlates.Clear();
            FaceType faceType = FaceType;

            bool topFlangeFace   = (faceType == FaceType.TopFlange);
            bool bottomFlangeFace = (faceType == FaceType.BotFlange);
            bool webFrontFace       = (faceType == FaceType.WebFront);
            bool webRearFace       = (faceType == FaceType.WebRear);
            bool flangeFace = topFlangeFace || bottomFlangeFace;

            double sectionWidth = pieceSection.Width;
            double sectionDepth = pieceSection.Depth;

            // On flange faces the web plate is centred on half the section width.
            double xMiddle = sectionWidth / 2;
            double yMiddle = mProfileSize.Y / 2;

            double webThickness = pieceSection.WebThickness;
            double flangeThickness = pieceSection.FlangeThickness;
            double halfWebThickness = webThickness / 2;

            // A root radius of zero or less adds no root radius lines.
            bool addRootMarkers = rootRadius > 0;
            switch (shapeType)
            {
                case ShapeType.UniversalBeam:
                case ShapeType.UniversalColumn:
                case ShapeType.AsymmetricBeamSection:
                    if (topFlangeFace)
                    {
                        InternalPlatesVisible = false;
                        // For example, a section 150 wide with an 8 thick web puts the web band on
                        // the top flange at 71 to 79.
                        AddInternalPlateMarkers(InternalFaceType.WebRear, xMiddle - halfWebThickness, InternalFaceType.WebFront, xMiddle + halfWebThickness);
                    }
                    else if (bottomFlangeFace)
                    {
                        InternalPlatesVisible = false;
                        AddInternalPlateMarkers(InternalFaceType.WebFront, xMiddle - halfWebThickness, InternalFaceType.WebRear, xMiddle + halfWebThickness);
                    }
                    else
                    {
                        InternalPlatesVisible = true;

                        // Web face
                        if (webFrontFace)
                        {
                            // For example, a section 300 deep with 15 thick flanges gives plates
                            // at 0 to 15 and 285 to 300 on the web front.
                            AddInternalPlateMarkers(InternalFaceType.TopFlange, 0, InternalFaceType.TopFlangeInside, flangeThickness);
                            AddInternalPlateMarkers(InternalFaceType.BottomFlangeInside, sectionDepth - flangeThickness, InternalFaceType.BottomFlange, sectionDepth);
                        }
                        else
                        {
                            AddInternalPlateMarkers(InternalFaceType.BottomFlange, 0, InternalFaceType.BottomFlangeInside, flangeThickness);
                            AddInternalPlateMarkers(InternalFaceType.TopFlangeInside, sectionDepth - flangeThickness, InternalFaceType.TopFlange, sectionDepth);
                        }
                    }
                    break;

                case ShapeType.RolledSteelChannels:
                case ShapeType.ParallelFlangeChannels:
                    if (bottomFlangeFace)
                    {
                        AddInternalPlateMarkers(InternalFaceType.WebRear, 0, InternalFaceType.WebFront, webThickness); 
                    }
                    else if (topFlangeFace)
                    {
                        AddInternalPlateMarkers(InternalFaceType.WebFront, sectionWidth - webThickness, InternalFaceType.WebRear, sectionWidth);
                    }
                    else if (webRearFace)
                    {
                        AddInternalPlateMarkers(InternalFaceType.TopFlange, 0, InternalFaceType.TopFlangeInside, flangeThickness);
                        AddInternalPlateMarkers(InternalFaceType.BottomFlangeInside, sectionDepth - flangeThickness, InternalFaceType.BottomFlange, sectionDepth);
                    }
                    else
                    {
                        AddInternalPlateMarkers(InternalFaceType.BottomFlange, 0, InternalFaceType.BottomFlangeInside, flangeThickness);
                        AddInternalPlateMarkers(InternalFaceType.TopFlangeInside, sectionDepth - flangeThickness, InternalFaceType.TopFlange, sectionDepth);
                    }
                    // For channels, only the web front shows its plates filled.
                    InternalPlatesVisible = (this.FaceType == FaceType.WebFront);
                    break;
                case ShapeType.RightSquareAngle:
                    if (topFlangeFace)
                    {
                        AddInternalPlateMarkers(InternalFaceType.WebFront, sectionWidth - webThickness, InternalFaceType.WebRear, sectionWidth);
                        InternalPlatesVisible = false;
                    }
                    else if (bottomFlangeFace)
                    {
                        AddInternalPlateMarkers(InternalFaceType.WebRear, 0, InternalFaceType.WebFront, webThickness);
                        InternalPlatesVisible = true;
                    }
                    else if (this.FaceType == FaceType.WebFront)
                    {
                        AddInternalPlateMarkers(InternalFaceType.BottomFlange, sectionDepth - flangeThickness, InternalFaceType.BottomFlangeInside, sectionDepth);
                        InternalPlatesVisible = true;
                    }
                    else if (this.FaceType == FaceType.WebRear)
                    {
                        AddInternalPlateMarkers(InternalFaceType.TopFlange, 0, InternalFaceType.TopFlangeInside, flangeThickness);
                        InternalPlatesVisible = false;
                    }
                    break;
                case ShapeType.SquareHollowSection:
                case ShapeType.RectangularHollowSection:
                    InternalPlatesVisible = false;
                    if (topFlangeFace)
                    {
                        AddInternalPlateMarkers(InternalFaceType.WebRear, 0, InternalFaceType.WebRearInside, webThickness);
                        AddInternalPlateMarkers(InternalFaceType.WebFrontInside, sectionWidth - webThickness, InternalFaceType.WebFront, sectionWidth);
                    }
                    else if (bottomFlangeFace)
                    {
                        AddInternalPlateMarkers(InternalFaceType.WebFront, 0, InternalFaceType.WebFrontInside, webThickness);
                        AddInternalPlateMarkers(InternalFaceType.WebRearInside, sectionWidth - webThickness, InternalFaceType.WebRear, sectionWidth);
                    }
                    else if (webFrontFace)
                    {
                        AddInternalPlateMarkers(InternalFaceType.TopFlange, 0, InternalFaceType.TopFlangeInside, flangeThickness);
                        AddInternalPlateMarkers(InternalFaceType.BottomFlangeInside, sectionDepth - flangeThickness, InternalFaceType.BottomFlange, sectionDepth);
                    }
                    else // webRearFace
                    {
                        AddInternalPlateMarkers(InternalFaceType.BottomFlange, 0, InternalFaceType.BottomFlangeInside, flangeThickness);
                        AddInternalPlateMarkers(InternalFaceType.TopFlangeInside, sectionDepth - flangeThickness, InternalFaceType.TopFlange, sectionDepth);
                    }
                    break;
                case ShapeType.TeeSection:
                    if (topFlangeFace)
                    {
                        AddInternalPlateMarkers(InternalFaceType.WebRear, xMiddle - halfWebThickness, InternalFaceType.WebFront, xMiddle + halfWebThickness);
                    }
                    else if (bottomFlangeFace)
                    {
                        AddInternalPlateMarkers(InternalFaceType.WebFront, xMiddle - halfWebThickness, InternalFaceType.WebRear, xMiddle + halfWebThickness);
                    }
                    else if (this.FaceType == FaceType.WebFront)
                    {
                        AddInternalPlateMarkers(InternalFaceType.TopFlange, 0, InternalFaceType.TopFlangeInside, flangeThickness);
                    }
                    else if (this.FaceType == FaceType.WebRear)
                    {
                        AddInternalPlateMarkers(InternalFaceType.BottomFlange, sectionDepth - flangeThickness, InternalFaceType.BottomFlangeInside, sectionDepth);
                    }
                    InternalPlatesVisible = (this.FaceType != FaceType.TopFlange);
                    break;
            }

            if (addRootMarkers)
            {
                foreach (InternalPlateDef p in InternalPlates)
                {
                    // Continuing the web example with a root radius of 10, the lines are at -10,
                    // 25, 275 and 310.
                    mRootRadiusLines.Add(p.Positions.First - rootRadius);
                    mRootRadiusLines.Add(p.Positions.Second + rootRadius);
                }
            }
        }

        /// <summary>
        /// The plate is stored with this view as its owner and its two boundary face types and
        /// positions, in the order given.
        /// </summary>
        internal void AddInternalPlateMarkers(InternalFaceType faceTypeMin, double yMin, InternalFaceType faceTypeMax, double yMax)
        {
            mInternalPlates.Add(new InternalPlateDef(this, faceTypeMin, yMin, faceTypeMax, yMax));
        }

        /// <summary>
        /// True when either boundary of any plate is the given internal face type. The match is
        /// exact, so outer and Inside variants differ.
        /// </summary>
        public bool HasInternalFaceType(InternalFaceType faceType)
        {
            bool result = false;
            foreach (InternalPlateDef plate in mInternalPlates)
            {
                if (plate.FaceTypes.First == faceType ||plate.FaceTypes.Second == faceType)
                    { result = true; break; }
            }
            return result;
        }

        /// <summary>
        /// Provides the yMin and yMax extents for internal plates that this profile face posesses
        /// </summary>
        public bool GetInternalPlateYPositions(FaceType faceType, out double yMin, out double yMax)
        {
            // The first plate whose boundaries map to the face gives the extents. When none
            // matches and the parent says the face is shared, the face from GetSharedFaceType is
            // tried instead. Both outputs are 0 when nothing is found.
            bool retVal = false;

            yMin = yMax = 0;
            foreach (InternalPlateDef plate in mInternalPlates)
            {
                if ((InternalFaceTypeToFaceType(plate.FaceTypes.First) == faceType) || (InternalFaceTypeToFaceType(plate.FaceTypes.Second) == faceType))
                {
                    yMin = plate.Positions.First;
                    yMax = plate.Positions.Second;
                    retVal = true;
                    break;
                }
            }

            if (!retVal)
            {
                if (mParentPiece.IsSharedFace(faceType))
                {
                    // Get the shared face type, and look for the profile...
                    FaceType sharedFaceType = faceType.GetSharedFaceType();
                    foreach (InternalPlateDef plate in mInternalPlates)
                    {
                        if ((InternalFaceTypeToFaceType(plate.FaceTypes.First) == sharedFaceType) || (InternalFaceTypeToFaceType(plate.FaceTypes.Second) == sharedFaceType))
                        {
                            yMin = plate.Positions.First;
                            yMax = plate.Positions.Second;
                            retVal = true;
                            break;
                        }
                    }
                }
            }
            return retVal;
        }


        /// <summary>
        /// Returns the thickness of the internal plate markers
        /// </summary>
        public double GetInternalPlateThickness()
        {
            // Only the first plate's thickness is returned, and 0 when there are no plates.
            double ipThickness = 0;
            if (mInternalPlates.Count > 0)
                ipThickness = mInternalPlates[0].Thickness;
            return ipThickness;
        }

        /// <summary>
        /// True when the first plate does not start exactly at 0 or at the profile height. False
        /// when there are no plates.
        /// </summary>
        public bool InternalPlateIsInCentreOfProfile()
        {
            bool retVal = false;
            if (mInternalPlates.Count > 0)
                retVal = mInternalPlates[0].Positions.First != 0 && mInternalPlates[0].Positions.First != mProfileSize.Y;
            return retVal;
        }
        #endregion

        /// <summary>
        /// Replaces the geometry with the plain uncut rectangle of the profile, from yMin to yMax
        /// across the full length. The internal loops are kept unless removeInternalCutsAlso is
        /// set. All bevels are removed.
        /// </summary>
        internal void RestoreUncutGeometry(bool removeInternalCutsAlso = false)
        {
            double yMin, yMax;
            GetYExtents(out yMin, out yMax);

            List<Loop2D> profileInternalLoops = new List<Loop2D>();

            // The internal loops are collected before the solid is replaced. Afterwards they would
            // be gone.
            if (!removeInternalCutsAlso)
            {
                foreach (Face2D face in mSolidGeometry.Faces)
                {
                    List<Loop2D> matchingLoops = face.Loops.Where(x => x.ProfileType == Profile.ProfileType.Internal).ToList();
                    if (matchingLoops.Count > 0)
                        profileInternalLoops.AddRange(matchingLoops);
                }
            }

            // The old solid, with its external cuts and bevels, is discarded.
            mSolidGeometry = new Solid2D();

            Face2D uncutFace = mSolidGeometry.AddFace();
            Loop2D loop = uncutFace.AddLoop(Profile.ProfileType.External, ScribeType.Unknown);

            Vertex2D firstVertex = new Vertex2D(new Vector2(0, yMin));
            Vertex2D secondVertex = new Vertex2D(new Vector2(mProfileSize.X, yMin));
            Vertex2D thirdVertex = new Vertex2D(new Vector2(mProfileSize.X, yMax));
            Vertex2D fourthVertex = new Vertex2D(new Vector2(0, yMax));
            
            // The rectangle runs from (0, yMin) down the start edge, along the bottom, up the end
            // edge, and back along the top.
            loop.AddEdge(new Edge2D(firstVertex, fourthVertex,  new Bevel2D(), new Bevel2D()));
            loop.AddEdge(new Edge2D(fourthVertex, thirdVertex,  new Bevel2D(), new Bevel2D()));
            loop.AddEdge(new Edge2D(thirdVertex,  secondVertex, new Bevel2D(), new Bevel2D()));
            loop.AddEdge(new Edge2D(secondVertex, firstVertex,  new Bevel2D(), new Bevel2D()));

            // The retained internal loops are the same objects, moved into the new face without
            // copying.
            if (!removeInternalCutsAlso)
            {
                // Now add all the extra internal loops back into the profile...
                foreach (Loop2D internalProfileLoop in profileInternalLoops)
                {
                    uncutFace.AddLoop(internalProfileLoop);
                }
            }
        }
        #endregion
        /// <summary>
        /// Only the length changes. The height and the geometry are left as they are.
        /// </summary>
        internal void ResetProfile(double xExtent)
        {
            mProfileSize.X = xExtent;
        }

        /// <summary>
        /// Rebuilds arcs from runs of short straight edges in every loop of every face.
        /// </summary>
        internal void ConvertPieceWiseLinearCurvesIntoArcs()
        {
            foreach (Face2D face in mSolidGeometry.Faces)
            {
                foreach (Loop2D loop in face.Loops)
                {
                    loop.ConvertPieceWiseLinearCurvesIntoArcs();
                }
            }
        }

        /// <summary>
        /// For asymmetric beam flanges, the profile height is centred within the section width. For
        /// example, width 300 and height 250 give yMin 25 and yMax 275. All other faces use 0 to
        /// the height.
        /// </summary>
        internal void GetYExtents(out double yMin, out double yMax)
        {
            double sectionHeight = mProfileSize.Y;

            // Need to exclude any plate overlay for flanges on LRF models...
            if (mParentPiece.ShapeType == ShapeType.AsymmetricBeamSection && (mFaceType == FaceType.TopFlange || this.mFaceType == FaceType.BotFlange))
            {
                yMin = 0.5 * (mParentPiece.OriginalPiece.Section.Width - sectionHeight);
                yMax = yMin + sectionHeight;
            }
            else
            {
                yMin = 0;
                yMax = sectionHeight;
            }
        }

        /// <summary>
        /// Returns the squared distance from the position to the nearest point on the edge's
        /// straight chord, so arcs are measured by their chord.
        /// </summary>
        private double GetClosestDistanceToEdgeSquared(Vector2 position, Edge2D edge)
        {
            Vector2 c1 = edge.StartVertex.Position;
            Vector2 c2 = edge.EndVertex.Position;

            Vector2 dif = c2 - c1;
            // t is scaled by the squared length and clamped to 0..1, so the nearest point stays
            // between the two vertices.
            double t = (position - c1) % dif;
            t /= dif.LengthSquared();
            t = MathHelper.Clamp(t, 0d, 1d);
            Vector2 pointOnLine = c1 + dif * t;
            return (position - pointOnLine).LengthSquared();
        }

        /// <summary>
        /// The distance is measured vertically to a horizontal line at that Y.
        /// </summary>
        private double GetClosestDistanceToLine(Vector2 position, double line)
        {
            return Math.Abs(position.Y - line);
        }

        /// <summary>
        /// Returns the distance to the nearest edge of the solid, or to the nearest internal plate
        /// boundary when there are plates. The solid must have at least one edge, since Min on an
        /// empty sequence throws.
        /// </summary>
        private double GetClosestDistanceToEdge(Vector2 position)
        {
            double cad = Math.Sqrt(mSolidGeometry.Edges.Min(x => GetClosestDistanceToEdgeSquared(position, x)));
            if (mInternalPlates.Count > 0)
            {
                // Both boundaries of every plate are treated as horizontal edges.
                double cad2 = mInternalPlates.SelectMany(x => new double[] { x.Positions.First, x.Positions.Second }).Min(y => GetClosestDistanceToLine(position, y));
                return Math.Min(cad, cad2);
            }

            return cad;
        }

        private double GetClosestDistanceToRootRadius(Vector2 position)
        {
            double cad = mRootRadiusLines.Min(x => GetClosestDistanceToLine(position, x));
            return cad;
        }

        /// <summary>
        /// A circle clashes when its centre is outside the solid, or when the gap from its rim to
        /// the nearest edge is no more than the coefficient times its diameter. For example, radius
        /// 10 with coefficient 1 clashes within 30 of an edge.
        /// </summary>
        private bool CircleIsClashing(Vector2 position, double radius)
        {
            if (!mSolidGeometry.PointInsideSolid(position))
                return true;

            double cad = GetClosestDistanceToEdge(position);
            if (cad - radius <= mParentPiece.DistanceFromEdgeCoefficient * 2 * radius)
                return true;

            return false;
        }

        /// <summary>
        /// A hole centre clashes when it is outside the solid, or when it is within the coefficient
        /// times the diameter of an edge. This is the same distance DrawLimits shades.
        /// </summary>
        private bool HoleCentreIsClashing(Vector2 position, double radius)
        {
            if (!mSolidGeometry.PointInsideSolid(position))
                return true;

            double cad = GetClosestDistanceToEdge(position);
            if (cad <= mParentPiece.DistanceFromEdgeCoefficient * 2 * radius)
                return true;

            return false;
        }

        /// <summary>
        /// A hole clashes when its circle clashes. For slots, the circle at the slot's end position
        /// is also tested.
        /// </summary>
        public bool HoleIsClashing(HoleView hole)
        {
            if (CircleIsClashing(hole.Position, (double)hole.Diameter / 2))
                return true;

            if (hole.HoleType == HoleType.Slot || hole.HoleType == HoleType.SquareSlot)
            {
                return CircleIsClashing(hole.SlotEndPosition, (double)hole.Diameter / 2);
            }

            return false;
        }

        /// <summary>
        /// This is like HoleIsClashing but tests only the centre, at the hole position and also at
        /// the slot end for slots.
        /// </summary>
        public bool HoleCentreLineIsClashing(HoleView hole)
        {
            if (HoleCentreIsClashing(hole.Position, (double)hole.Diameter / 2))
                return true;

            if (hole.HoleType == HoleType.Slot || hole.HoleType == HoleType.SquareSlot)
            {
                return HoleCentreIsClashing(hole.SlotEndPosition, (double)hole.Diameter / 2);
            }

            return false;
        }

        #endregion
    }
}
