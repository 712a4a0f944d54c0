/*
 * Builds a 3D boundary-representation model of a piece from its 2D face profiles, then cuts the
 * piece's holes into that model. CreateSolidFromProfileViews records the piece and its DSTV shape
 * code. It then turns each face profile into a BrepPlate by mapping the profile's 2D loops into
 * world space and sweeping them through the bevel depths. DrillTheSolid then places each hole on
 * its face, finds the plate solid the hole enters by ray tests against plate faces, and drills it,
 * collecting the cut volumes as BrepHole entries. Every 2D-to-3D mapping goes through
 * GetProfile2DToWorld3DTransformation, which reads the uncut box of the piece view, so PieceView
 * must be set before either step runs.
 */
namespace TALLENEX.Applications.Cam.Geometry
{
    using TALLENEX.DSTV;
    using TALLENEX.Shared.Geometry;
    using TALLENEX.Shared.Geometry.SolidModel;
    using TALLENEX.StruCam;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Holds the plates, holes and shape data of one piece. Each CreateSolidFromProfileViews call
    /// rebuilds the plate list, and each DrillTheSolid call replaces the hole list.
    /// </summary>
    public class Solid3D
    {
        /// <summary>
        /// One entry per face profile that yielded a solid, in the order the profile views were
        /// processed. FindHoleFaceAndDistance searches these when placing holes.
        /// </summary>
        private System.Collections.Generic.List<TALLENEX.Applications.Cam.Geometry.BrepPlate> mBrepPlates;
        public static bool msBevelsCutStrict = false;
        private const float msDistanceBetweenSections = 50f;
        private const double msSnapTolerance = 50.0;
        private const int msNumDefaultFaces = 4;
        /// <summary>
        /// Set by CreateSolidFromProfileViews. Its section sizes drive face offsets, plate
        /// thicknesses and the radius of round sections.
        /// </summary>
        private TALLENEX.StruCam.Piece mOriginalPiece;
        /// <summary>
        /// Supplies the piece length, the shape type and the per-face profile views. It must be
        /// assigned before any method that maps profile coordinates, since those read it directly.
        /// </summary>
        private TALLENEX.Applications.Cam.PieceView mPieceView;
        /// <summary>
        /// DSTV shape code of the section, empty until CreateSolidFromProfileViews runs. It selects
        /// which faces get plates and where face origins are placed.
        /// </summary>
        private string mOrignalShapeNameDSTV;
        /// <summary>
        /// Null until DrillTheSolid first runs; each call replaces it with a new list.
        /// </summary>
        private System.Collections.Generic.List<BrepHole> mBrepHoles;
        private double mMinimumXOrdinate;
        /// <summary>
        /// Ids of debug world markers. DebugRemoveAllWorldMarkers removes each one from the
        /// renderer and empties the list.
        /// </summary>
        private System.Collections.Generic.List<int> mWorldMarkerIDs;

        /// <summary>
        /// Starts with no plates, an empty shape code and no hole list, so
        /// CreateSolidFromProfileViews has to run before drilling.
        /// </summary>
        public Solid3D()
        {
            this.mBrepPlates = new System.Collections.Generic.List<TALLENEX.Applications.Cam.Geometry.BrepPlate>();
            this.mOrignalShapeNameDSTV = string.Empty;
            this.mMinimumXOrdinate = 0.0;
            this.mWorldMarkerIDs = new System.Collections.Generic.List<int>();
        }

        /// <summary>
        /// Null before DrillTheSolid runs. Afterwards it holds one entry per hole whose drill call
        /// produced a cut volume.
        /// </summary>
        internal System.Collections.Generic.List<BrepHole> BrepHoles
        {
            get
            {
                return this.mBrepHoles;
            }
        }

        internal System.Collections.Generic.List<TALLENEX.Applications.Cam.Geometry.BrepPlate> BrepPlates
        {
            get
            {
                return this.mBrepPlates;
            }
        }

        internal TALLENEX.Applications.Cam.PieceView PieceView
        {
            get
            {
                return this.mPieceView;
            }
            set
            {
                this.mPieceView = value;
            }
        }

        /// <summary>
        /// Axis-aligned box of the uncut stock. X spans the section depth, Y spans the width (or
        /// the depth again for circular hollow sections), and Z runs from 0 to the piece length.
        /// With depth 300, width 150 and length 6000, it spans (-150, -75, 0) to (150, 75, 6000).
        /// </summary>
        internal TALLENEX.Shared.Geometry.Box UnCutBounds
        {
            get
            {
                double z = this.mPieceView.PieceLength;
                double y = (this.mPieceView.ShapeType == ShapeType.CircularHollowSection) ? this.mPieceView.OriginalPiece.Section.Depth : this.mPieceView.OriginalPiece.Section.Width;
                double x = this.mPieceView.OriginalPiece.Section.Depth;
                TALLENEX.Shared.Geometry.Vector3 minPoint = new TALLENEX.Shared.Geometry.Vector3 {
                    Z = 0.0,
                    X = -x / 2.0,
                    Y = -y / 2.0
                };
                TALLENEX.Shared.Geometry.Vector3 maxPoint = new TALLENEX.Shared.Geometry.Vector3 {
                    Z = z,
                    X = x / 2.0,
                    Y = y / 2.0
                };
                return new TALLENEX.Shared.Geometry.Box(minPoint, maxPoint);
            }
        }

        /// <summary>
        /// Appends at most one BrepPlate for one face profile. A face the shape code does not use,
        /// a profile with no loops, or a profile whose sweeps all fail adds nothing. It relies on
        /// the shape code and piece set by CreateSolidFromProfileViews and on PieceView.
        /// </summary>
        public void CreateBrepPlateFromProfile(TALLENEX.Applications.Cam.ProfileView profileView)
        {
            TALLENEX.Shared.Geometry.SolidModel.BrepSolid solid = null;
            // Skips faces that get no plate for this shape code: the rear web for every code
            // except "M", the top flange for "L", "B", "RO" and "RU", and the bottom flange for
            // "B", "T", "RO" and "RU".
            if (((profileView.FaceType == TALLENEX.Applications.Cam.FaceType.WebRear) && !this.mOrignalShapeNameDSTV.Equals("M")) || (((profileView.FaceType == TALLENEX.Applications.Cam.FaceType.TopFlange) && (this.mOrignalShapeNameDSTV.Equals("L") || this.mOrignalShapeNameDSTV.Equals("B") || this.mOrignalShapeNameDSTV.Equals("RO") || this.mOrignalShapeNameDSTV.Equals("RU"))) || ((profileView.FaceType == TALLENEX.Applications.Cam.FaceType.BotFlange) && (this.mOrignalShapeNameDSTV.Equals("B") || this.mOrignalShapeNameDSTV.Equals("T") || this.mOrignalShapeNameDSTV.Equals("RO") || this.mOrignalShapeNameDSTV.Equals("RU")))))
            {
                return;
            }
            // For "RU" the whole piece is one solid disc of radius depth/2, swept along the piece
            // length. It is built once, from the front web profile only, and the profile loops are
            // not used, so no cut-outs appear in this solid.
            if (this.mOrignalShapeNameDSTV.Equals("RU"))
            {
                if (profileView.FaceType != TALLENEX.Applications.Cam.FaceType.WebFront)
                {
                    return;
                }
                TALLENEX.Shared.Geometry.SolidModel.Face face = null;
                TALLENEX.Shared.Geometry.SolidModel.Construct.MakeCircleFace(this.mOriginalPiece.Section.Depth / 2.0, out face);
                TALLENEX.Shared.Geometry.SolidModel.Sweep.SweepFace(face, new TALLENEX.Shared.Geometry.Vector3(0.0, 0.0, this.mPieceView.PieceLength), out solid);
                this.mBrepPlates.Add(new TALLENEX.Applications.Cam.Geometry.BrepPlate(solid, profileView.FaceType));
                return;
            }
            // For "RO" the same sweep uses a ring whose wall thickness is the section's web
            // thickness.
            if (this.mOrignalShapeNameDSTV.Equals("RO"))
            {
                if (profileView.FaceType != TALLENEX.Applications.Cam.FaceType.WebFront)
                {
                    return;
                }
                TALLENEX.Shared.Geometry.SolidModel.Face hollowCircleFace = null;
                TALLENEX.Shared.Geometry.SolidModel.Construct.MakeCircleHollowFace(this.mOriginalPiece.Section.Depth / 2.0, this.mOriginalPiece.Section.WebThickness, out hollowCircleFace);
                TALLENEX.Shared.Geometry.SolidModel.Sweep.SweepFace(hollowCircleFace, new TALLENEX.Shared.Geometry.Vector3(0.0, 0.0, this.mPieceView.PieceLength), out solid);
                this.mBrepPlates.Add(new TALLENEX.Applications.Cam.Geometry.BrepPlate(solid, profileView.FaceType));
                return;
            }
            // "C", "SO" and an empty code have no plate construction. Other faces are skipped
            // silently, but the front web throws NotImplementedException, so building such a piece
            // fails at that face.
            if (this.mOrignalShapeNameDSTV.Equals("C") || this.mOrignalShapeNameDSTV.Equals("SO") || (this.mOrignalShapeNameDSTV.Length == 0))
            {
                if (profileView.FaceType != TALLENEX.Applications.Cam.FaceType.WebFront)
                {
                    return;
                }
                throw new System.NotImplementedException("Profile face type not supported");
            }
            // General case: the face's 2D profile lies on a plane at the face origin. The plane's
            // normal is the reversed face Z axis, so it points away from the material.
            TALLENEX.Shared.Geometry.Vector3 worldOrigin = TALLENEX.Shared.Geometry.Vector3.Zero;
            TALLENEX.Shared.Geometry.Vector3 faceAxisXToWorld = TALLENEX.Shared.Geometry.Vector3.Zero;
            TALLENEX.Shared.Geometry.Vector3 faceAxisYToWorld = TALLENEX.Shared.Geometry.Vector3.Zero;
            TALLENEX.Shared.Geometry.Vector3 faceAxisZToWorld = TALLENEX.Shared.Geometry.Vector3.Zero;
            this.GetProfile2DToWorld3DTransformation(profileView.FaceType, out worldOrigin, out faceAxisXToWorld, out faceAxisYToWorld, out faceAxisZToWorld);
            TALLENEX.Shared.Geometry.SolidModel.Plane surface = new TALLENEX.Shared.Geometry.SolidModel.Plane(worldOrigin, -faceAxisZToWorld);
            System.Collections.Generic.List<System.Collections.Generic.List<Loop2D>> profileLoopsAtAllBevelDepths;
            System.Collections.Generic.List<double> distances;
            // Each entry of the first list holds the profile's loops at one bevel depth, and
            // distances holds that depth at the same index. A profile with no depths adds no
            // plate.
            profileView.GetProfileLoopsAtAllBevelDepths(out profileLoopsAtAllBevelDepths, out distances);
            if (profileLoopsAtAllBevelDepths.Count == 0)
            {
                return;
            }
            // Counts the external loops at depth 0. Each one becomes its own shell, so a face
            // profile with two separate outlines yields two shells in one solid.
            int count = Enumerable.ToList<Loop2D>(Enumerable.Where<Loop2D>(profileLoopsAtAllBevelDepths[0], delegate (Loop2D x) {
                return x.ProfileType == TALLENEX.StruCam.Profile.ProfileType.External;
            })).Count;
            System.Collections.Generic.List<System.Collections.Generic.List<int>> innerLoopIndicesPerOuterLoop = new System.Collections.Generic.List<System.Collections.Generic.List<int>>();
            // Assigns each internal loop at depth 0 to every outer loop in which it has any
            // vertex. The result is indexed by outer loop and holds indices into the depth-0 list
            // of internal loops.
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    System.Collections.Generic.List<Loop2D> outerLoops = Enumerable.ToList<Loop2D>(Enumerable.Where<Loop2D>(profileLoopsAtAllBevelDepths[0], delegate (Loop2D x) {
                        return x.ProfileType == TALLENEX.StruCam.Profile.ProfileType.External;
                    }));
                    System.Collections.Generic.List<Loop2D> innerLoops = Enumerable.ToList<Loop2D>(Enumerable.Where<Loop2D>(profileLoopsAtAllBevelDepths[0], delegate (Loop2D x) {
                        return x.ProfileType == TALLENEX.StruCam.Profile.ProfileType.Internal;
                    }));
                    System.Collections.Generic.List<int> innerLoopIndices = new System.Collections.Generic.List<int>();
                    for (int j = 0; j < innerLoops.Count; j++)
                    {
                        if (innerLoops[j].HasAnyVertexInsideOtherLoop(outerLoops[i]))
                        {
                            innerLoopIndices.Add(j);
                        }
                    }
                    innerLoopIndicesPerOuterLoop.Add(innerLoopIndices);
                }
            }
            System.Collections.Generic.List<TALLENEX.Shared.Geometry.SolidModel.Shell> shells = new System.Collections.Generic.List<TALLENEX.Shared.Geometry.SolidModel.Shell>();
            // Builds one shell per outer loop. At each depth, that outer loop and its assigned
            // inner loops are mapped to 3D, paired with an offset along the face Z axis. With
            // distances [0, 10], the second set of loops gets an offset of 10 units into the
            // material.
            for (int k = 0; k < count; k++)
            {
                System.Collections.Generic.List<System.Collections.Generic.List<TALLENEX.Shared.Geometry.SolidModel.Loop>> profileLoops = new System.Collections.Generic.List<System.Collections.Generic.List<TALLENEX.Shared.Geometry.SolidModel.Loop>>();
                System.Collections.Generic.List<TALLENEX.Shared.Geometry.Vector3> offsetVectorsBeforeSweep = new System.Collections.Generic.List<TALLENEX.Shared.Geometry.Vector3>();
                // Every depth list must list its outer and inner loops in the same order as depth
                // 0. Otherwise the indices in innerLoopIndicesPerOuterLoop pick the wrong loops.
                int depthCount = distances.Count;
                for (int m = 0; m < depthCount; m++)
                {
                    double bevelDistance = distances[m];
                    System.Collections.Generic.List<Loop2D> outerLoopsAtDepth = Enumerable.ToList<Loop2D>(Enumerable.Where<Loop2D>(profileLoopsAtAllBevelDepths[m], delegate (Loop2D x) {
                        return x.ProfileType == TALLENEX.StruCam.Profile.ProfileType.External;
                    }));
                    System.Collections.Generic.List<Loop2D> innerLoopsAtDepth = Enumerable.ToList<Loop2D>(Enumerable.Where<Loop2D>(profileLoopsAtAllBevelDepths[m], delegate (Loop2D x) {
                        return x.ProfileType == TALLENEX.StruCam.Profile.ProfileType.Internal;
                    }));
                    System.Collections.Generic.List<TALLENEX.Shared.Geometry.SolidModel.Loop> loopsAtDepth = new System.Collections.Generic.List<TALLENEX.Shared.Geometry.SolidModel.Loop>();
                    // Puts the outer loop first, then its inner loops. This throws if a deeper
                    // level has fewer outer loops than depth 0, because k is counted at depth 0.
                    TALLENEX.Shared.Geometry.SolidModel.Loop loop = this.Loop2DToLoop3D(profileView.FaceType, outerLoopsAtDepth[k]);
                    loopsAtDepth.Add(loop);
                    System.Collections.Generic.List<int> innerLoopIndices = innerLoopIndicesPerOuterLoop[k];
                    foreach (int innerLoopIndex in innerLoopIndices)
                    {
                        loop = this.Loop2DToLoop3D(profileView.FaceType, innerLoopsAtDepth[innerLoopIndex]);
                        loopsAtDepth.Add(loop);
                    }
                    profileLoops.Add(loopsAtDepth);
                    // Positive bevel distances give offsets into the material, since the face Z
                    // axis points inward on every handled face.
                    offsetVectorsBeforeSweep.Add(faceAxisZToWorld * bevelDistance);
                }
                System.Collections.Generic.List<TALLENEX.Shared.Geometry.SolidModel.Face> sweptFaces;
                // A failed sweep drops this outer loop without error, so the plate can end up with
                // fewer shells than outer loops.
                if (TALLENEX.Shared.Geometry.SolidModel.Sweep.SweepSurfaceUsingMultipleProfilesAtDepths(surface, profileLoops, offsetVectorsBeforeSweep, out sweptFaces))
                {
                    shells.Add(new TALLENEX.Shared.Geometry.SolidModel.Shell(sweptFaces.ToArray()));
                }
            }
            // All shells of the face go into one lump and one solid, so each face contributes a
            // single BrepPlate; with no shells the face adds none.
            if (shells.Count > 0)
            {
                TALLENEX.Shared.Geometry.SolidModel.Lump myShell = new TALLENEX.Shared.Geometry.SolidModel.Lump(shells.ToArray());
                solid = new TALLENEX.Shared.Geometry.SolidModel.BrepSolid(myShell);
                this.mBrepPlates.Add(new TALLENEX.Applications.Cam.Geometry.BrepPlate(solid, profileView.FaceType));
            }
        }

        /// <summary>
        /// Entry point for building. It records the piece, derives the piece's DSTV code, clears
        /// old plates and builds plates in one pass over the profile views. Call it before
        /// DrillTheSolid, which reads the piece and searches the plates built here.
        /// </summary>
        public void CreateSolidFromProfileViews(TALLENEX.StruCam.Piece originalPiece, System.Collections.Generic.List<TALLENEX.Applications.Cam.ProfileView> profileViews)
        {
            this.mOriginalPiece = originalPiece;
            // The code set here steers every later face choice and origin offset, so it must be
            // set before any profile is processed.
            TALLENEX.DSTV.DstvUtility.ConvertToDSTVShapeCode(this.mOriginalPiece.Section.Shape, out this.mOrignalShapeNameDSTV);
            double x;
            // Only the minimum X is kept; the maximum is discarded.
            this.mOriginalPiece.CalculateXMaxMin(out x, out this.mMinimumXOrdinate);
            this.DebugRemoveAllWorldMarkers();
            // Clearing first keeps plates from an earlier call out of the new model.
            this.mBrepPlates.Clear();
            foreach (TALLENEX.Applications.Cam.ProfileView view in profileViews)
            {
                this.CreateBrepPlateFromProfile(view);
            }
        }

        /// <summary>
        /// Cuts each hole into the plate solid it enters and stores the removed volumes in a fresh
        /// mBrepHoles list. Returns false if any hole's ray found no plate face; such holes are
        /// skipped and get no BrepHole, while the rest are still drilled. An empty hole list
        /// returns true.
        /// </summary>
        public bool DrillTheSolid(System.Collections.Generic.List<TALLENEX.Applications.Cam.HoleView> holes)
        {
            bool allHolesHitFace = true;
            this.mBrepHoles = new System.Collections.Generic.List<BrepHole>();
            int holeIndex = 0;
            while (holeIndex < holes.Count)
            {
                TALLENEX.Applications.Cam.HoleView holeView = holes[holeIndex];
                TALLENEX.Applications.Cam.FaceType face = holeView.Face;
                bool isFlangeHole = (face == TALLENEX.Applications.Cam.FaceType.TopFlange) || (face == TALLENEX.Applications.Cam.FaceType.BotFlange);
                TALLENEX.StruCam.Section section = this.mOriginalPiece.Section;
                // Flange holes pass through the flange thickness and all other holes through the
                // web thickness. This value is the default depth and the limit that decides blind
                // versus through handling below.
                double plateThickness = isFlangeHole ? ((double) section.FlangeThickness) : ((double) section.WebThickness);
                TALLENEX.Applications.Cam.HoleType holeType = holeView.HoleType;
                // Only Slot and SquareSlot get slot vectors below.
                bool isSlot = (holeType == TALLENEX.Applications.Cam.HoleType.Slot) || (holeType == TALLENEX.Applications.Cam.HoleType.SquareSlot);
                double holeDepth = plateThickness;
                // Both values start as half the nominal diameter. The entry tool uses arcDiameter
                // and the exit tool uses holeDiameter, so only pop marks and countersinks give the
                // two ends different sizes.
                double holeDiameter = ((double) holeView.Diameter) / 2.0;
                double arcDiameter = ((double) holeView.Diameter) / 2.0;
                double cSinkDepth = 0.0;
                double cSinkAngleDegrees = 0.0;
                bool bored = false;
                switch (holeView.HoleType)
                {
                    case TALLENEX.Applications.Cam.HoleType.BlindHole:
                        holeDepth = (double) holeView.Depth;
                        break;

                    // Pop marks go 10% of the plate thickness deep, capped at 1: an 8 thick plate
                    // gives 0.8, and a 20 thick plate gives 1. The entry size comes from
                    // CalculateCountersunkHeadDiameterFromDepthAndAngle with angle 110, doubled
                    // and capped at 10.
                    case TALLENEX.Applications.Cam.HoleType.PopMark:
                        holeDepth = Math.Min(1.0, plateThickness * 0.1);
                        arcDiameter = Math.Min(10.0, HoleView.CalculateCountersunkHeadDiameterFromDepthAndAngle(holeDepth, holeDiameter, 110.0) * 2.0);
                        break;

                    // Countersinks keep the full plate depth for the bore and record the sink
                    // depth; the entry size becomes half the head diameter.
                    case TALLENEX.Applications.Cam.HoleType.CounterSunk:
                        cSinkDepth = (double) holeView.Depth;
                        cSinkAngleDegrees = holeView.CounterSunkAngle;
                        bored = holeView.CountersunkBored;
                        arcDiameter = ((double) holeView.HeadDiameter) / 2.0;
                        break;

                    default:
                        holeDepth = plateThickness;
                        break;
                }
                TALLENEX.Shared.Geometry.Vector3 entryPoint;
                TALLENEX.Shared.Geometry.Vector3 holeDirection;
                // The hole centre in face coordinates maps to a point on the face plane. The
                // direction returned is the face Z axis, which points into the material.
                TALLENEX.Shared.Geometry.Vector2 position = holeView.Position + holeView.VectorFromPosToCentre;
                this.GetGlobalHolePosition(position, holeView.ParentPiece.GetProfileView(holeView.Face), out entryPoint, out holeDirection);
                TALLENEX.Shared.Geometry.Vector3 holeDepthVector = holeDepth * holeDirection;
                TALLENEX.Shared.Geometry.Vector3 slotVector = TALLENEX.Shared.Geometry.Vector3.Zero;
                TALLENEX.Shared.Geometry.Vector3 slotDirection = TALLENEX.Shared.Geometry.Vector3.Zero;
                double height = 0.0;
                double slotLength = 0.0;
                // Slots store the world-space vector from the start centre to the end centre. When
                // a slot height is given, a unit direction toward Position plus SlotXVector is
                // also computed, along with the slot height and length.
                if (isSlot)
                {
                    position = holeView.SlotEndPosition + holeView.VectorFromPosToCentre;
                    TALLENEX.Shared.Geometry.Vector3 slotPoint;
                    TALLENEX.Shared.Geometry.Vector3 slotPointAxisDirection;
                    this.GetGlobalHolePosition(position, holeView.ParentPiece.GetProfileView(holeView.Face), out slotPoint, out slotPointAxisDirection);
                    slotVector = slotPoint - entryPoint;
                    if (holeView.SlotHeight != 0.0)
                    {
                        height = holeView.SlotHeight;
                        slotLength = holeView.SlotLength;
                        position = ((holeView.Position + holeView.SlotXVector) + holeView.VectorFromPosToCentre);
                        this.GetGlobalHolePosition(position, holeView.ParentPiece.GetProfileView(holeView.Face), out slotPoint, out slotPointAxisDirection);
                        slotDirection = (slotPoint - entryPoint).GetNormalizedCopy();
                    }
                }
                TALLENEX.Shared.Geometry.SolidModel.Face hitFace = null;
                // The ray starts 0.2 behind the entry point, so a face lying exactly at the entry
                // point is still ahead of it.
                double? hitDistance = this.FindHoleFaceAndDistance(entryPoint - (holeDirection * 0.2), holeDirection, face, out hitFace);
                // No face was hit: the hole counts as a miss and nothing is drilled for it.
                if (hitFace == null)
                {
                    allHolesHitFace = false;
                }
                else
                {
                    // The hole is cut into the plate solid that owns the nearest face found.
                    TALLENEX.Shared.Geometry.SolidModel.BrepSolid plateSolid = hitFace.ParentSolid;
                    if (hitDistance.HasValue)
                    {
                        // Moves the entry point to the hit. The ray began at entry - 0.2·dir, so
                        // the hit lies at entry + (d - 0.2)·dir. With d = 0.2 the entry stays put;
                        // with d = 5.2 it moves 5 units inward.
                        entryPoint += holeDirection * (hitDistance.Value - 0.2);
                    }
                    TALLENEX.Shared.Geometry.Vector3 exitPoint = entryPoint + holeDepthVector;
                    // Shallow blind holes and pop marks end at their set depth from the entry
                    // point.
                    if (((holeView.HoleType == TALLENEX.Applications.Cam.HoleType.BlindHole) && (holeDepth < plateThickness)) || (holeView.HoleType == TALLENEX.Applications.Cam.HoleType.PopMark))
                    {
                        exitPoint = entryPoint + (holeDirection * holeDepth);
                    }
                    else
                    {
                        // Through holes probe back from 0.2 past the nominal exit and pull the
                        // exit onto the nearest face box found from that side. hitFace is
                        // overwritten here, but plateSolid was already taken from the entry face.
                        exitPoint = (entryPoint + holeDepthVector) + (holeDirection * 0.2);
                        hitDistance = this.FindHoleFaceAndDistance(exitPoint, -holeDirection, face, out hitFace);
                        if (hitDistance.HasValue)
                        {
                            exitPoint += -holeDirection * hitDistance.Value;
                        }
                    }
                    // Square holes and square slots are cut with a profile shape; all others are
                    // cut as circles.
                    TALLENEX.Shared.Geometry.SolidModel.Drill.Hole.HoleShape shape = ((holeType == TALLENEX.Applications.Cam.HoleType.Square) || (holeType == TALLENEX.Applications.Cam.HoleType.SquareSlot)) ? TALLENEX.Shared.Geometry.SolidModel.Drill.Hole.HoleShape.Profile : TALLENEX.Shared.Geometry.SolidModel.Drill.Hole.HoleShape.Circle;
                    TALLENEX.Shared.Geometry.Vector3 start = entryPoint;
                    TALLENEX.Shared.Geometry.Vector3 throughHoleStart = exitPoint;
                    // Builds two tool definitions: one at the entry pointing in, with the entry
                    // size, and one at the exit pointing back, with the nominal size. The drill
                    // routine chosen below decides how each is used.
                    TALLENEX.Shared.Geometry.SolidModel.Drill.Hole drillHole = new TALLENEX.Shared.Geometry.SolidModel.Drill.Hole(shape, start, holeDirection, arcDiameter);
                    TALLENEX.Shared.Geometry.SolidModel.Drill.Hole throughHole = new TALLENEX.Shared.Geometry.SolidModel.Drill.Hole(shape, throughHoleStart, -holeDirection, holeDiameter);
                    // Slot data goes onto both tools, so the entry and exit cuts share one slot
                    // outline.
                    if (isSlot)
                    {
                        drillHole.SlotVector = new TALLENEX.Shared.Geometry.Vector3?(slotVector);
                        throughHole.SlotVector = new TALLENEX.Shared.Geometry.Vector3?(slotVector);
                        if (height != 0.0)
                        {
                            drillHole.SlotHeight = new double?(height);
                            throughHole.SlotHeight = new double?(height);
                            drillHole.SlotLength = new double?(slotLength);
                            throughHole.SlotLength = new double?(slotLength);
                            drillHole.SlotDirectionVector = new TALLENEX.Shared.Geometry.Vector3?(slotDirection);
                            throughHole.SlotDirectionVector = new TALLENEX.Shared.Geometry.Vector3?(slotDirection);
                        }
                    }
                    bool includeOnLayer = true;
                    // The order of these tests matters. A blind hole at least the plate thickness
                    // deep, and a countersink whose sink depth reaches the plate thickness, both
                    // fall through to the plain DrillHole call; the countersink still uses the
                    // head-based entry size.
                    if ((holeView.HoleType == TALLENEX.Applications.Cam.HoleType.BlindHole) && (holeDepth < plateThickness))
                    {
                        TALLENEX.Shared.Geometry.SolidModel.Drill.DrillBlindHole(plateSolid, drillHole, holeDepth, includeOnLayer);
                    }
                    else if (holeView.HoleType == TALLENEX.Applications.Cam.HoleType.PopMark)
                    {
                        TALLENEX.Shared.Geometry.SolidModel.Drill.DrillPopMark(plateSolid, drillHole, throughHole, includeOnLayer);
                    }
                    else if ((holeView.HoleType == TALLENEX.Applications.Cam.HoleType.CounterSunk) && (cSinkDepth < plateThickness))
                    {
                        TALLENEX.Shared.Geometry.SolidModel.Drill.DrillCountersunkHole(plateSolid, drillHole, throughHole, cSinkDepth, bored, includeOnLayer);
                    }
                    else
                    {
                        TALLENEX.Shared.Geometry.SolidModel.Drill.DrillHole(plateSolid, drillHole, throughHole, includeOnLayer);
                    }
                    // The cut volume is read from Drill.LastHoleDrilled straight after the drill
                    // call rather than returned by it. The clash flag comes from the hole face's
                    // profile view and stays false when that view is missing.
                    TALLENEX.Shared.Geometry.SolidModel.BrepSolid brepSolidHole = TALLENEX.Shared.Geometry.SolidModel.Drill.LastHoleDrilled();
                    if (brepSolidHole != null)
                    {
                        brepSolidHole.ReverseFaces();
                        bool isClashing = false;
                        TALLENEX.Applications.Cam.ProfileView pv = this.mPieceView.GetProfileView(face);
                        if (pv != null)
                        {
                            isClashing = pv.HoleCentreLineIsClashing(holeView);
                        }
                        this.mBrepHoles.Add(new BrepHole(brepSolidHole, holeView, isClashing));
                    }
                }
                holeIndex++;
            }
            return allHolesHitFace;
        }

        /// <summary>
        /// Removes each recorded debug marker from the renderer, then empties the id list so the
        /// same ids are not removed again.
        /// </summary>
        private void DebugRemoveAllWorldMarkers()
        {
            foreach (int markerId in this.mWorldMarkerIDs)
            {
                TALLENEX.Shared.Graphics3D.Render.Impl.DebugRemovedWorldMarker(markerId);
            }
            this.mWorldMarkerIDs.Clear();
        }

        /// <summary>
        /// Casts a ray and returns the distance to the nearest bounding box of a planar plate face,
        /// with that face in returnface; both are null when nothing is hit. Flange holes skip web
        /// plates, and all other holes skip flange plates. The distance is measured to the face's
        /// bounding box, not to the face surface.
        /// </summary>
        private double? FindHoleFaceAndDistance(TALLENEX.Shared.Geometry.Vector3 startpos, TALLENEX.Shared.Geometry.Vector3 direction, TALLENEX.Applications.Cam.FaceType holeFace, out TALLENEX.Shared.Geometry.SolidModel.Face returnface)
        {
            double boxHitDistance;
            bool isFlangeHole = (holeFace == TALLENEX.Applications.Cam.FaceType.TopFlange) || (holeFace == TALLENEX.Applications.Cam.FaceType.BotFlange);
            TALLENEX.Shared.Geometry.Ray ray = new TALLENEX.Shared.Geometry.Ray(startpos, direction);
            double? nearestDistance = null;
            returnface = null;
            foreach (TALLENEX.Applications.Cam.Geometry.BrepPlate plate in this.mBrepPlates)
            {
                if ((isFlangeHole && ((plate.FaceType == TALLENEX.Applications.Cam.FaceType.WebFront) || (plate.FaceType == TALLENEX.Applications.Cam.FaceType.WebRear))) || (!isFlangeHole && ((plate.FaceType == TALLENEX.Applications.Cam.FaceType.TopFlange) || (plate.FaceType == TALLENEX.Applications.Cam.FaceType.BotFlange))))
                {
                    continue;
                }
                foreach (TALLENEX.Shared.Geometry.SolidModel.Face localfreturnface in plate.BrepSolid.FaceList)
                {
                    if (localfreturnface.Surface is TALLENEX.Shared.Geometry.SolidModel.Plane)
                    {
                        TALLENEX.Shared.Geometry.Box boundingBox = localfreturnface.GetBoundingBox();
                        if (ray.Intersects(boundingBox, out boxHitDistance))
                        {
                            // On equal distances the face found first is kept, since a later face
                            // must be strictly nearer to replace it.
                            if (!nearestDistance.HasValue)
                            {
                                nearestDistance = new double?(boxHitDistance);
                                returnface = localfreturnface;
                            }
                            else if ((boxHitDistance < nearestDistance.Value) && (nearestDistance != null))
                            {
                                nearestDistance = new double?(boxHitDistance);
                                returnface = localfreturnface;
                            }
                        }
                    }
                }
            }
            return nearestDistance;
        }

        /// <summary>
        /// Converts one 2D profile loop into a closed 3D loop on the given face. It works on a
        /// copy, so reversing an internal loop leaves the caller's loop unchanged; internal loops
        /// are reversed, and outer loops keep their order.
        /// </summary>
        private TALLENEX.Shared.Geometry.SolidModel.Loop Loop2DToLoop3D(TALLENEX.Applications.Cam.FaceType faceType, Loop2D loop)
        {
            // Computes the reversed face Z axis once. It becomes the arc axis for anticlockwise
            // arcs, and its negation the axis for clockwise arcs.
            TALLENEX.Shared.Geometry.Vector3 negatedFaceAxisZ = this.TransformVectorProfile2DToWorld3D(faceType, new TALLENEX.Shared.Geometry.Vector3(0.0, 0.0, -1.0));
            Loop2D loopCopy = loop.Clone();
            if (loop.ProfileType == TALLENEX.StruCam.Profile.ProfileType.Internal)
            {
                loopCopy.Reverse();
            }
            int count = loopCopy.Edges.Count;
            TALLENEX.Shared.Geometry.SolidModel.Vertex[] vertices = new TALLENEX.Shared.Geometry.SolidModel.Vertex[count];
            // Each 2D edge contributes its start vertex, so n edges give n shared vertices.
            for (int j = 0; j < count; j++)
            {
                vertices[j] = new TALLENEX.Shared.Geometry.SolidModel.Vertex(this.TransformPosProfile2DToWorld3D(faceType, loopCopy.Edges[j].StartVertex.Position));
            }
            TALLENEX.Shared.Geometry.SolidModel.Coedge[] theCoedges = new TALLENEX.Shared.Geometry.SolidModel.Coedge[count];
            for (int i = 0; i < count; i++)
            {
                // Edge i joins vertex i to vertex i+1, wrapping at the end. With 4 edges, edge 3
                // runs from vertex 3 back to vertex 0, which closes the loop.
                TALLENEX.Shared.Geometry.SolidModel.Edge myEdge = new TALLENEX.Shared.Geometry.SolidModel.Edge(vertices[i], vertices[(i + 1) % count]);
                if (loopCopy.Edges[i] is ArcEdge2D)
                {
                    ArcEdge2D arcEdge = loopCopy.Edges[i] as ArcEdge2D;
                    // Arc edges keep the straight edge's end vertices and gain a circle curve. The
                    // radius is copied unchanged, which holds because every face axis is a unit
                    // vector.
                    TALLENEX.Shared.Geometry.Vector3 centre = this.TransformPosProfile2DToWorld3D(faceType, arcEdge.Centre);
                    TALLENEX.Shared.Geometry.Vector3 axis = (arcEdge.Direction == CurveDirection.AntiClockwise) ? negatedFaceAxisZ : -negatedFaceAxisZ;
                    double radius = arcEdge.Radius;
                    TALLENEX.Shared.Geometry.SolidModel.Arc curve = new TALLENEX.Shared.Geometry.SolidModel.Arc(centre, axis, radius);
                    myEdge.Curve = curve;
                }
                // Each edge is registered on its start vertex only. The coedge runs forward with
                // no owner, and the Loop receives the coedges in profile order.
                vertices[i].AddEdge(myEdge);
                theCoedges[i] = new TALLENEX.Shared.Geometry.SolidModel.Coedge(null, myEdge, TALLENEX.Shared.Geometry.SolidModel.Coedge.Direction.Forward);
            }
            return new TALLENEX.Shared.Geometry.SolidModel.Loop(theCoedges);
        }

        /// <summary>
        /// Same mapping as TransformPosProfile2DToWorld3D for a 2D point, plus the face Z axis as
        /// the drilling direction. That axis points into the material on the four handled faces;
        /// other face types yield a zero origin and a zero direction.
        /// </summary>
        private void GetGlobalHolePosition(TALLENEX.Shared.Geometry.Vector2 holeStartCentrePoint, TALLENEX.Applications.Cam.ProfileView profileView, out TALLENEX.Shared.Geometry.Vector3 solidStartPoint, out TALLENEX.Shared.Geometry.Vector3 axisDirectionVector)
        {
            TALLENEX.Shared.Geometry.Vector3 worldOrigin = TALLENEX.Shared.Geometry.Vector3.Zero;
            TALLENEX.Shared.Geometry.Vector3 faceAxisXToWorld = TALLENEX.Shared.Geometry.Vector3.Zero;
            TALLENEX.Shared.Geometry.Vector3 faceAxisYToWorld = TALLENEX.Shared.Geometry.Vector3.Zero;
            TALLENEX.Shared.Geometry.Vector3 faceAxisZToWorld = TALLENEX.Shared.Geometry.Vector3.Zero;
            this.GetProfile2DToWorld3DTransformation(profileView.FaceType, out worldOrigin, out faceAxisXToWorld, out faceAxisYToWorld, out faceAxisZToWorld);
            solidStartPoint = (worldOrigin + (holeStartCentrePoint.X * faceAxisXToWorld)) + (holeStartCentrePoint.Y * faceAxisYToWorld);
            axisDirectionVector = faceAxisZToWorld;
        }

        /// <summary>
        /// Maps a face's 2D profile axes into world space. When a face's origin marker lies past
        /// the middle of its view, the face's Z origin and X axis (or its Y origin and Y axis) move
        /// to the opposite end. flipZ is always false here.
        /// </summary>
        public void GetProfile2DToWorld3DTransformation(TALLENEX.Applications.Cam.FaceType faceType, out TALLENEX.Shared.Geometry.Vector3 worldOrigin, out TALLENEX.Shared.Geometry.Vector3 faceAxisXToWorld, out TALLENEX.Shared.Geometry.Vector3 faceAxisYToWorld, out TALLENEX.Shared.Geometry.Vector3 faceAxisZToWorld)
        {
            double webThickness = this.mOriginalPiece.Section.WebThickness;
            double flangeThickness = this.mOriginalPiece.Section.FlangeThickness;
            TALLENEX.Shared.Geometry.Box unCutBounds = this.UnCutBounds;
            bool flipX = false;
            bool flipY = false;
            bool flipZ = false;
            // The flip flags come from the face's own profile view; if there is none, both stay
            // false.
            TALLENEX.Applications.Cam.ProfileView profileView = this.mPieceView.GetProfileView(faceType);
            if (profileView != null)
            {
                flipX = profileView.OriginMarker.X > (profileView.ProfileSize.X * 0.5);
                flipY = profileView.OriginMarker.Y > (profileView.ProfileSize.Y * 0.5);
            }
            // For "L" and "U" the X flip is inverted, so an origin marker in the first half of the
            // view flips the X axis instead.
            if (this.mOrignalShapeNameDSTV.Equals("L"))
            {
                flipX = !flipX;
            }
            if (this.mOrignalShapeNameDSTV.Equals("U"))
            {
                flipX = !flipX;
            }
            // Face types other than the four handled below return zero for the origin and for
            // every axis.
            worldOrigin = TALLENEX.Shared.Geometry.Vector3.Zero;
            faceAxisXToWorld = TALLENEX.Shared.Geometry.Vector3.Zero;
            faceAxisYToWorld = TALLENEX.Shared.Geometry.Vector3.Zero;
            faceAxisZToWorld = TALLENEX.Shared.Geometry.Vector3.Zero;
            switch (faceType)
            {
                // Top flange: the origin is at the minimum X side, and the Z axis is +X, into the
                // flange. Unflipped, profile X runs along -Z from the piece end and profile Y runs
                // along +Y. With bounds (-150,-75,0)-(150,75,6000), the point (100, 20) maps to
                // (-150, -55, 5900).
                case TALLENEX.Applications.Cam.FaceType.TopFlange:
                    worldOrigin.X = unCutBounds.MinPoint.X;
                    faceAxisZToWorld = flipZ ? new TALLENEX.Shared.Geometry.Vector3(-1.0, 0.0, 0.0) : new TALLENEX.Shared.Geometry.Vector3(1.0, 0.0, 0.0);
                    worldOrigin.Y = flipY ? unCutBounds.MaxPoint.Y : unCutBounds.MinPoint.Y;
                    faceAxisYToWorld = flipY ? new TALLENEX.Shared.Geometry.Vector3(0.0, -1.0, 0.0) : new TALLENEX.Shared.Geometry.Vector3(0.0, 1.0, 0.0);
                    worldOrigin.Z = flipX ? unCutBounds.MinPoint.Z : unCutBounds.MaxPoint.Z;
                    faceAxisXToWorld = flipX ? new TALLENEX.Shared.Geometry.Vector3(0.0, 0.0, 1.0) : new TALLENEX.Shared.Geometry.Vector3(0.0, 0.0, -1.0);
                    return;

                // Bottom flange: for "L" and "T" the origin sits one flange thickness above
                // minimum X; otherwise it sits at maximum X. In both cases the Z axis is -X,
                // pointing into the material.
                case TALLENEX.Applications.Cam.FaceType.BotFlange:
                    if (this.mOrignalShapeNameDSTV.Equals("L"))
                    {
                        worldOrigin.X = unCutBounds.MinPoint.X + flangeThickness;
                    }
                    else if (this.mOrignalShapeNameDSTV.Equals("T"))
                    {
                        worldOrigin.X = unCutBounds.MinPoint.X + flangeThickness;
                    }
                    else
                    {
                        worldOrigin.X = unCutBounds.MaxPoint.X;
                    }
                    faceAxisZToWorld = flipZ ? new TALLENEX.Shared.Geometry.Vector3(1.0, 0.0, 0.0) : new TALLENEX.Shared.Geometry.Vector3(-1.0, 0.0, 0.0);
                    worldOrigin.Y = flipY ? unCutBounds.MaxPoint.Y : unCutBounds.MinPoint.Y;
                    faceAxisYToWorld = flipY ? new TALLENEX.Shared.Geometry.Vector3(0.0, -1.0, 0.0) : new TALLENEX.Shared.Geometry.Vector3(0.0, 1.0, 0.0);
                    worldOrigin.Z = flipX ? unCutBounds.MinPoint.Z : unCutBounds.MaxPoint.Z;
                    faceAxisXToWorld = flipX ? new TALLENEX.Shared.Geometry.Vector3(0.0, 0.0, 1.0) : new TALLENEX.Shared.Geometry.Vector3(0.0, 0.0, -1.0);
                    return;

                // Front web: for "I" and "T" the origin is half a web thickness past the Y centre;
                // for "M", "RO" and "RU" it is at maximum Y; for the rest it is one web thickness
                // above minimum Y. With width 150 and web 10, "I" gives Y = 0 + 5 = 5, and the -Y
                // Z axis crosses the web to Y = -5.
                case TALLENEX.Applications.Cam.FaceType.WebFront:
                    if (!this.mOrignalShapeNameDSTV.Equals("M") && !this.mOrignalShapeNameDSTV.Equals("RO") && !this.mOrignalShapeNameDSTV.Equals("RU"))
                    {
                        if (this.mOrignalShapeNameDSTV.Equals("I") || this.mOrignalShapeNameDSTV.Equals("T"))
                        {
                            worldOrigin.Y = (unCutBounds.MaxPoint.Y - ((unCutBounds.MaxPoint.Y - unCutBounds.MinPoint.Y) * 0.5)) + (webThickness * 0.5);
                        }
                        else
                        {
                            worldOrigin.Y = unCutBounds.MinPoint.Y + webThickness;
                        }
                    }
                    else
                    {
                        worldOrigin.Y = unCutBounds.MaxPoint.Y;
                    }
                    faceAxisZToWorld = flipZ ? new TALLENEX.Shared.Geometry.Vector3(0.0, 1.0, 0.0) : new TALLENEX.Shared.Geometry.Vector3(0.0, -1.0, 0.0);
                    // On web faces the Y flip moves the origin across X and reverses profile Y
                    // along world X.
                    worldOrigin.X = flipY ? unCutBounds.MaxPoint.X : unCutBounds.MinPoint.X;
                    faceAxisYToWorld = flipY ? new TALLENEX.Shared.Geometry.Vector3(-1.0, 0.0, 0.0) : new TALLENEX.Shared.Geometry.Vector3(1.0, 0.0, 0.0);
                    worldOrigin.Z = flipX ? unCutBounds.MinPoint.Z : unCutBounds.MaxPoint.Z;
                    faceAxisXToWorld = flipX ? new TALLENEX.Shared.Geometry.Vector3(0.0, 0.0, 1.0) : new TALLENEX.Shared.Geometry.Vector3(0.0, 0.0, -1.0);
                    return;

                // The rear web mirrors the front. For "I" and "T" the origin is half a web
                // thickness below the Y centre; otherwise it is at minimum Y. The Z axis is +Y, so
                // it runs through the web toward the front face.
                case TALLENEX.Applications.Cam.FaceType.WebRear:
                    if (this.mOrignalShapeNameDSTV.Equals("I") || this.mOrignalShapeNameDSTV.Equals("T"))
                    {
                        worldOrigin.Y = (unCutBounds.MinPoint.Y + ((unCutBounds.MaxPoint.Y - unCutBounds.MinPoint.Y) * 0.5)) - (webThickness * 0.5);
                    }
                    else
                    {
                        worldOrigin.Y = unCutBounds.MinPoint.Y;
                    }
                    faceAxisZToWorld = flipZ ? new TALLENEX.Shared.Geometry.Vector3(0.0, -1.0, 0.0) : new TALLENEX.Shared.Geometry.Vector3(0.0, 1.0, 0.0);
                    worldOrigin.X = flipY ? unCutBounds.MaxPoint.X : unCutBounds.MinPoint.X;
                    faceAxisYToWorld = flipY ? new TALLENEX.Shared.Geometry.Vector3(-1.0, 0.0, 0.0) : new TALLENEX.Shared.Geometry.Vector3(1.0, 0.0, 0.0);
                    worldOrigin.Z = flipX ? unCutBounds.MinPoint.Z : unCutBounds.MaxPoint.Z;
                    faceAxisXToWorld = flipX ? new TALLENEX.Shared.Geometry.Vector3(0.0, 0.0, 1.0) : new TALLENEX.Shared.Geometry.Vector3(0.0, 0.0, -1.0);
                    return;
            }
        }

        /// <summary>
        /// Maps a 2D profile point onto the face plane. Each call recomputes the whole
        /// transformation, including the profile view lookup, so a loop with many vertices pays
        /// that cost once per vertex.
        /// </summary>
        public TALLENEX.Shared.Geometry.Vector3 TransformPosProfile2DToWorld3D(TALLENEX.Applications.Cam.FaceType faceType, TALLENEX.Shared.Geometry.Vector2 profilePos)
        {
            TALLENEX.Shared.Geometry.Vector3 worldOrigin = TALLENEX.Shared.Geometry.Vector3.Zero;
            TALLENEX.Shared.Geometry.Vector3 faceAxisXToWorld = TALLENEX.Shared.Geometry.Vector3.Zero;
            TALLENEX.Shared.Geometry.Vector3 faceAxisYToWorld = TALLENEX.Shared.Geometry.Vector3.Zero;
            TALLENEX.Shared.Geometry.Vector3 faceAxisZToWorld = TALLENEX.Shared.Geometry.Vector3.Zero;
            this.GetProfile2DToWorld3DTransformation(faceType, out worldOrigin, out faceAxisXToWorld, out faceAxisYToWorld, out faceAxisZToWorld);
            return (worldOrigin + (profilePos.X * faceAxisXToWorld)) + (profilePos.Y * faceAxisYToWorld);
        }

        /// <summary>
        /// Same as the 2D overload, but moves the point profileDepth along the face Z axis; on the
        /// top flange a depth of 10 moves it 10 units toward +X.
        /// </summary>
        public TALLENEX.Shared.Geometry.Vector3 TransformPosProfile2DToWorld3D(TALLENEX.Applications.Cam.FaceType faceType, TALLENEX.Shared.Geometry.Vector2 profilePos, double profileDepth)
        {
            TALLENEX.Shared.Geometry.Vector3 worldOrigin = TALLENEX.Shared.Geometry.Vector3.Zero;
            TALLENEX.Shared.Geometry.Vector3 faceAxisXToWorld = TALLENEX.Shared.Geometry.Vector3.Zero;
            TALLENEX.Shared.Geometry.Vector3 faceAxisYToWorld = TALLENEX.Shared.Geometry.Vector3.Zero;
            TALLENEX.Shared.Geometry.Vector3 faceAxisZToWorld = TALLENEX.Shared.Geometry.Vector3.Zero;
            this.GetProfile2DToWorld3DTransformation(faceType, out worldOrigin, out faceAxisXToWorld, out faceAxisYToWorld, out faceAxisZToWorld);
            return ((worldOrigin + (profilePos.X * faceAxisXToWorld)) + (profilePos.Y * faceAxisYToWorld)) + (profileDepth * faceAxisZToWorld);
        }

        /// <summary>
        /// Takes the depth from the point's Z component instead of a separate argument.
        /// </summary>
        public TALLENEX.Shared.Geometry.Vector3 TransformPosProfile2DToWorld3D(TALLENEX.Applications.Cam.FaceType faceType, TALLENEX.Shared.Geometry.Vector3 profilePos)
        {
            TALLENEX.Shared.Geometry.Vector3 worldOrigin = TALLENEX.Shared.Geometry.Vector3.Zero;
            TALLENEX.Shared.Geometry.Vector3 faceAxisXToWorld = TALLENEX.Shared.Geometry.Vector3.Zero;
            TALLENEX.Shared.Geometry.Vector3 faceAxisYToWorld = TALLENEX.Shared.Geometry.Vector3.Zero;
            TALLENEX.Shared.Geometry.Vector3 faceAxisZToWorld = TALLENEX.Shared.Geometry.Vector3.Zero;
            this.GetProfile2DToWorld3DTransformation(faceType, out worldOrigin, out faceAxisXToWorld, out faceAxisYToWorld, out faceAxisZToWorld);
            return ((worldOrigin + (profilePos.X * faceAxisXToWorld)) + (profilePos.Y * faceAxisYToWorld)) + (profilePos.Z * faceAxisZToWorld);
        }

        /// <summary>
        /// Maps a direction: the origin is ignored, so only the axis orientation and flips apply.
        /// </summary>
        public TALLENEX.Shared.Geometry.Vector3 TransformVectorProfile2DToWorld3D(TALLENEX.Applications.Cam.FaceType faceType, TALLENEX.Shared.Geometry.Vector2 profileVector)
        {
            TALLENEX.Shared.Geometry.Vector3 worldOrigin = TALLENEX.Shared.Geometry.Vector3.Zero;
            TALLENEX.Shared.Geometry.Vector3 faceAxisXToWorld = TALLENEX.Shared.Geometry.Vector3.Zero;
            TALLENEX.Shared.Geometry.Vector3 faceAxisYToWorld = TALLENEX.Shared.Geometry.Vector3.Zero;
            TALLENEX.Shared.Geometry.Vector3 faceAxisZToWorld = TALLENEX.Shared.Geometry.Vector3.Zero;
            this.GetProfile2DToWorld3DTransformation(faceType, out worldOrigin, out faceAxisXToWorld, out faceAxisYToWorld, out faceAxisZToWorld);
            return (profileVector.X * faceAxisXToWorld) + (profileVector.Y * faceAxisYToWorld);
        }

        /// <summary>
        /// Direction version with a Z component; Loop2DToLoop3D passes (0, 0, -1) here to get the
        /// reversed face Z axis.
        /// </summary>
        public TALLENEX.Shared.Geometry.Vector3 TransformVectorProfile2DToWorld3D(TALLENEX.Applications.Cam.FaceType faceType, TALLENEX.Shared.Geometry.Vector3 profileVector)
        {
            TALLENEX.Shared.Geometry.Vector3 worldOrigin = TALLENEX.Shared.Geometry.Vector3.Zero;
            TALLENEX.Shared.Geometry.Vector3 faceAxisXToWorld = TALLENEX.Shared.Geometry.Vector3.Zero;
            TALLENEX.Shared.Geometry.Vector3 faceAxisYToWorld = TALLENEX.Shared.Geometry.Vector3.Zero;
            TALLENEX.Shared.Geometry.Vector3 faceAxisZToWorld = TALLENEX.Shared.Geometry.Vector3.Zero;
            this.GetProfile2DToWorld3DTransformation(faceType, out worldOrigin, out faceAxisXToWorld, out faceAxisYToWorld, out faceAxisZToWorld);
            return ((profileVector.X * faceAxisXToWorld) + (profileVector.Y * faceAxisYToWorld)) + (profileVector.Z * faceAxisZToWorld);
        }
    }
}
