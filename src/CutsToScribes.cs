/*
 * Replaces cut geometry on a steel piece with scribe lines placed where the cuts would have run,
 * and clips those lines away from holes, internal plates and profile edges. A caller enters
 * through PerformOperation, which either works on the selected cope cut or on all cuts. Both paths
 * first adjust notch modifiers (default rounding radius, optional holes at radius centres). They
 * then gather the cut edges, remove the cut, and pass the edges to ClipScribesToPiece.
 * ClipScribesToPiece builds clash rectangles and circles per face and splits each edge with
 * ClipScribeEdge, keeping only pieces that stay inside the profile contour. The piece view, the
 * cope and the distance settings read at construction are shared state for every step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALLENEX.Applications.Cam.Geometry;
using DstvUtility = TALLENEX.DSTV.DstvUtility;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Utility;
using StruCam = TALLENEX.StruCam;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// A class to scribe in cut profiles that are suitable for performing bolting and welding action.
    /// </summary>
    [Serializable]
    public class CutsToScribes
    {
        // Variables:
        protected PieceView mPieceView = null;
        /// <summary>
        /// Cached cope of mPieceView; the PieceView setter keeps it in step with the view,
        /// including setting it to null when the view is null.
        /// </summary>
        protected Cope mCope = null;
        /// <summary>
        /// When true, HandleKnownCopeModifiers adds a regular hole at the centre of each rounded
        /// notch corner on faces that receive scribes.
        /// </summary>
        protected bool mDrillHolesForNotchRoundingRadius = false;
        /// <summary>
        /// Radius written into notch-square radius variables whose value is zero; zero turns that
        /// substitution off entirely.
        /// </summary>
        protected double mDefaultNotchRoundingRadiusWhereZero = 0;
        /// <summary>
        /// Clearance added to each hole's radius (and around slots) to form the hole clash regions
        /// that scribes must stop short of.
        /// </summary>
        protected double mMinDistanceToHole = 5.0;
        /// <summary>
        /// Clearance around profile edges and internal profile loops, used to grow each edge into a
        /// clash rectangle.
        /// </summary>
        protected double mMinDistanceToEdge = 5.0;
        /// <summary>
        /// Safety margin and tool diameter are passed together to the internal plate clash
        /// calculation, which sizes the bands a scribe tool cannot reach.
        /// </summary>
        protected double mToolSafetyMargin = 3.0;
        protected double mToolDiameter = 68.0;
        /// <summary>
        /// Passed to Scribe.CreateDashesInContour for every kept scribe; the constructor replaces
        /// this default with 1 or 0 from the options file.
        /// </summary>
        protected int mPreferredNumberOfLineDashesPerEdge = 1;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pieceView"></param>
        public CutsToScribes(PieceView pieceView)
        {
            // Set default values from inifile:
            double defaultMinDistanceToHole = 5.0;
            double defaultMinDistanceToEdge = 5.0;
            double defaultToolSafetyMargin = 3.0;
            double defaultToolDiameter = 68.0;
            double defaultNotchRoundingRadius = 0.0;
            bool defaultDrillHolesForNotchRoundingRadius = false;
            int defaultPreferredNumberOfLineDashesPerEdge = 0;
            // Settings come from an options XML file in a fixed subfolder of the common
            // application-data folder; if Read returns false the hard-coded defaults above are
            // kept, so construction still succeeds without the file.
            string appDataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            string specificAppDataFolder = System.IO.Path.Combine(appDataFolder, "BrivoRix Ltd\\BIMReview\\");
            string optionsFilePath = System.IO.Path.Combine(specificAppDataFolder, "BIMReviewOptions.xml");
            SettingsFile optionsFile = new SettingsFile(optionsFilePath);
            if (optionsFile.Read())
            {
                defaultMinDistanceToHole = (double)optionsFile["MinimumHoleDistance"];
                defaultMinDistanceToEdge = (double)optionsFile["MinimumEdgeDistance"];
                defaultToolDiameter = (double)optionsFile["ToolDiameter"];
                defaultToolSafetyMargin = (double)optionsFile["ToolSafetyMargin"];
                defaultNotchRoundingRadius = (double)optionsFile["DefaultNotchRoundingRadius"];
                defaultDrillHolesForNotchRoundingRadius = (bool)optionsFile["DrillHolesAtNotchRoundingRadius"];
                // The boolean dashed-lines option is turned into a dash count: true gives 1 dash
                // per edge, false gives 0.
                defaultPreferredNumberOfLineDashesPerEdge = (bool)optionsFile["UseDashedScribeLines"] ? 1 : 0;
            }

            // Initialise variables:
            this.mPieceView = pieceView;
            // The cope is taken from the view here, so pieceView must not be null at construction.
            this.mCope = pieceView.Cope;
            mMinDistanceToHole = defaultMinDistanceToHole;
            mMinDistanceToEdge = defaultMinDistanceToEdge;
            mToolSafetyMargin = defaultToolSafetyMargin;
            mToolDiameter = defaultToolDiameter;
            mPreferredNumberOfLineDashesPerEdge = defaultPreferredNumberOfLineDashesPerEdge;
            this.mDrillHolesForNotchRoundingRadius = defaultDrillHolesForNotchRoundingRadius;
            this.mDefaultNotchRoundingRadiusWhereZero = defaultNotchRoundingRadius;            
        }

        // Accessors:
        public PieceView PieceView { get { return mPieceView; } set { mPieceView = value; mCope = mPieceView == null ? null : mPieceView.Cope; } }
        public double MinDistanceToHole { get { return mMinDistanceToHole; } set { mMinDistanceToHole = value; } }
        public double MinDistanceToEdge { get { return mMinDistanceToEdge; } set { mMinDistanceToEdge = value; } }
        public double ToolSafetyMargin { get { return mToolSafetyMargin; } set { mToolSafetyMargin = value; } }
        public double ToolDiameter { get { return mToolDiameter; } set { mToolDiameter = value; } }
        public int PreferredNumberOfLineDashesPerEdge { get { return mPreferredNumberOfLineDashesPerEdge; } set { mPreferredNumberOfLineDashesPerEdge = value; } }
        public bool DrillHolesForNotchRoundingRadius { get { return mDrillHolesForNotchRoundingRadius; } set { mDrillHolesForNotchRoundingRadius = value; } }
        public double DefaultNotchRoundingRadiusWhereZero { get { return mDefaultNotchRoundingRadiusWhereZero; } set { mDefaultNotchRoundingRadiusWhereZero = value; } }

        // Public methods:
        internal bool PerformOperation(bool selectedCutsOnly, out int numCutsFullyClippedByClash)
        {
            // Dispatches on selectedCutsOnly; the out count is the number of input edges that
            // produced no surviving scribe at all.
            bool success = false;
            if (selectedCutsOnly)
                success = RemoveSelectedCopeCutsAndScribeCutLines(out numCutsFullyClippedByClash);
            else
                success = RemoveAllCutsAndScribeCutLines(out numCutsFullyClippedByClash);
            return success;
        }

        /// <summary>
        /// Works on the cope parameter set currently selected: it needs a non-null, editable cope
        /// with a selection, otherwise it returns false with a zero count and changes nothing.
        /// </summary>
        private bool RemoveSelectedCopeCutsAndScribeCutLines(out int numCutsFullyClippedByClash)
        {
            numCutsFullyClippedByClash = 0;
            bool success = false; // is set up below
            if (mCope != null && mCope.Editable && mCope.SelectedParameters != null)
            {
                // Retrieve the geometry lines that require scribing (replicating the cutting behaviour):
                Dictionary<FaceType, List<Edge2D>> scribeLines = new Dictionary<FaceType, List<Edge2D>>();
                // The selection (side, face, span and parameter UID) is captured before the
                // modifier step, because that step edits and refreshes the cope, and SetSelection
                // below puts the same selection back.
                int paramUid = mCope.SelectedParameters.UID;
                CopeSide copeSide = mCope.SelectedSide;
                FaceType face = mCope.SelectedFace;
                CopeSpan copeSpan = mCope.SelectedSpan;

                // Make script-specific default changes to known profile modifiers (such as notch rounding radius):
                success = mCope.SelectedParameters != null && HandleKnownCopeModifiers(paramUid);

                // Restore cope selection:
                mCope.SetSelection(copeSide, face, copeSpan, paramUid);
                // The result of the modifier step is replaced here: from this point success only
                // reflects whether a selection exists after restoring it.
                success = mCope.SelectedParameters != null;
                
                if (success)
                {
                    // Collects the generated edges of the selected cut on each face that should
                    // receive scribes, dropping edges that lie along the piece's outer bounds
                    // since those are not cut lines.
                    foreach (FaceType iFace in Cope.AllFaces)
                    {
                        if (FaceIsPreferredToReceiveScribedCuts(iFace))
                        {
                            if (mCope.SelectedParameters.ProfileParameters.ContainsKey(iFace))
                            {
                                ProfileParameters pp = mCope.SelectedParameters.ProfileParameters[iFace];
                                List<Edge2D> geometryLines = pp.GeneratedPartEdges;
                                // A preferred face whose profile parameters give null edges makes
                                // the whole operation fail, though the loop still visits the
                                // remaining faces.
                                success = success && geometryLines != null;
                                if (geometryLines != null)
                                {
                                    foreach (Edge2D edge in geometryLines)
                                    {
                                        if (!EdgeRunsAlongPieceBounds(iFace, edge))
                                        {
                                            if (!scribeLines.ContainsKey(iFace))
                                                scribeLines.Add(iFace, new List<Edge2D>());
                                            // Edges are cloned so the stored copies do not depend
                                            // on the cut geometry that is replaced below.
                                            scribeLines[iFace].Add(edge.Clone());
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (success)
                {
                    // Top and bottom copes are only converted when the span is Mid; other spans
                    // leave the cut in place and return false.
                    if (copeSide == CopeSide.Top || copeSide == CopeSide.Bot)
                    {
                        success = copeSpan == CopeSpan.Mid;
                    }
                    
                    // Clear the geometry cut, replacing it with another that won't do anything:
                    if (success)
                    {
                        // The cut is replaced by the library's none-cut pattern for the same face
                        // and span, so the cope entry remains but cuts nothing; this must come
                        // after the edges were gathered above.
                        CopePattern beNoneCutPattern = CopeLibrary.Impl.GetNoneCutPatternFor(face, copeSpan);
                        string noneCutPatternID = beNoneCutPattern.ID;
                        mPieceView.ApplyNewPatternToSelectedCope(noneCutPatternID, false);

                        // Scribe in lines where the cutting lines were:
                        Dictionary<FaceType, List<Scribe>> clippedScribes;
                        // Clipping runs after the pattern change, so its clash regions are built
                        // from the piece as it is once the cut has been replaced.
                        ClipScribesToPiece(scribeLines, out clippedScribes, out numCutsFullyClippedByClash);
                        foreach (List<Scribe> clippedScribeList in clippedScribes.Values)
                            mPieceView.Scribes.AddRange(clippedScribeList);
                    }
                }
            }
            return success; 
        }

        /// <summary>
        /// Converts every cut on the piece: edges come from the solid geometry of each preferred
        /// face's profile view rather than from cope parameters, then all cuts are removed and the
        /// clipped scribes added.
        /// </summary>
        private bool RemoveAllCutsAndScribeCutLines(out int numCutsFullyClippedByClash)
        {
            // First get a database of preferred cutting lines (to be scribed instead):
            Dictionary<FaceType, List<Edge2D>> scribeLines = new Dictionary<FaceType, List<Edge2D>>();

            numCutsFullyClippedByClash = 0;

            // Make script-specific default changes to known profile modifiers (such as notch rounding radius):
            bool success = HandleKnownCopeModifiers();

            if (success)
            {
                foreach (FaceType iFace in Cope.AllFaces)
                {
                    if (FaceIsPreferredToReceiveScribedCuts(iFace))
                    {
                        ProfileView pv = mPieceView.GetProfileView(iFace);
                        if (pv != null)
                        {
                            foreach (Face2D face2d in pv.SolidGeometry.Faces)
                            {
                                foreach (Loop2D loop in face2d.Loops)
                                {
                                    // Internal loops are skipped here; ClipScribesToPiece instead
                                    // turns them into clash rectangles so scribes keep clear of
                                    // them.
                                    if (loop.ProfileType == TALLENEX.StruCam.Profile.ProfileType.Internal)
                                    {
                                        // internal profiles are only used to cut into the profiles, they aren't drawn (so don't create scribes for them).
                                        continue;
                                    }
                                    List<Edge2D> edges = loop.Edges;
                                    // A loop with null edges makes the operation fail, and nothing
                                    // is removed or scribed in that case.
                                    success = success && edges != null;
                                    if (edges != null)
                                    {
                                        foreach (Edge2D edge in edges)
                                        {
                                            if (!EdgeRunsAlongPieceBounds(iFace, edge))
                                            {
                                                if (!scribeLines.ContainsKey(iFace))
                                                    scribeLines.Add(iFace, new List<Edge2D>());
                                                scribeLines[iFace].Add(edge.Clone());
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (success)
            {
                // Clear all holes, cope cuts and saved engravings (but don't reset the piece codes yet, as that alters the named view).
                mPieceView.RemoveAllCuts(false);

                // Scribe in lines where the cutting lines were:
                Dictionary<FaceType, List<Scribe>> clippedScribes;
                // All faces in scribeLines are clipped in one call, and the resulting scribes of
                // every face go into the piece's single scribe list.
                ClipScribesToPiece(scribeLines, out clippedScribes, out numCutsFullyClippedByClash);
                foreach (List<Scribe> clippedScribeList in clippedScribes.Values)
                    mPieceView.Scribes.AddRange(clippedScribeList);
            }

            return success;
        }
        /// <summary>
        /// Applies the per-UID modifier handling to every non-empty cope parameter set on every
        /// cope side, AND-ing the results so one failure makes the whole result false while the
        /// rest are still processed.
        /// </summary>
        private bool HandleKnownCopeModifiers()
        {
            bool success = true;
            // Loop over each cope:
            foreach (CopeSide copeSide in Cope.AllSides)
            {
                SideParameters sideParameters = mCope.GetSideParameters(copeSide);
                // UIDs are collected first and handled afterwards, so no cope edit is made while
                // sideParameters.CopeParameters is being enumerated.
                List<int> copeParamUids = new List<int>();
                foreach (CopeParameters copeParameters in sideParameters.CopeParameters)
                {
                    if (copeParameters.Pattern.IsNoneCutPattern())
                        continue; // ignore these - they won't affect the shape of any cut.
                    copeParamUids.Add(copeParameters.UID);
                }
                foreach (int copeParamUid in copeParamUids)
                {
                    // The compound &= evaluates its right side every time, so later parameter sets
                    // are handled even after an earlier failure.
                    success &= HandleKnownCopeModifiers(copeParamUid);
                }
            }
            return success;
        }
        
        /// <summary>
        /// Two independent steps for one parameter set: substitute the default notch rounding
        /// radius for zero radius variables, then optionally add holes at rounded corners; with
        /// both options off it returns true and does nothing.
        /// </summary>
        private bool HandleKnownCopeModifiers(int copeParamUid)
        {
            bool success = true;
            if (success && mDefaultNotchRoundingRadiusWhereZero != 0)
            {
                // The parameter set is fetched by UID rather than held as an object, because edits
                // and refreshes below can rebuild what the cope returns.
                CopeParameters copeParameters = mCope.GetParametersWithUID(copeParamUid);
                success = success && copeParameters != null && mCope != null && mCope.Editable;
                if (success)
                {
                    // Only notch-square patterns are modified; any other pattern passes through
                    // with success still true.
                    if (copeParameters.Pattern.IsNotchSquarePattern())
                    {
                        // Handle 'RA' - scribe hole diameters:
                        if (mDefaultNotchRoundingRadiusWhereZero != 0)
                        {
                            if (copeParameters.Variables.ContainsKey(CopeLibrary.RadiusVariableNames[0]))
                            {
                                // Only a radius of exactly zero is replaced, so a non-zero radius
                                // set by the user is kept; for example a zero first radius with a
                                // default of 8 becomes 8.
                                if (copeParameters.Variables[CopeLibrary.RadiusVariableNames[0]].Value == 0)
                                {
                                    // Each variable change follows PrepareToEdit, SetVariable,
                                    // ResolveEdits; the view's copes are refreshed only when
                                    // ResolveEdits reports success.
                                    mCope.PrepareToEdit();
                                    mCope.SetVariable(copeParameters, CopeLibrary.RadiusVariableNames[0], mDefaultNotchRoundingRadiusWhereZero);
                                    CopeVariable testVar;
                                    if (mCope.GetVariable(copeParameters, CopeLibrary.RadiusVariableNames[0], out testVar))
                                    {
                                        if (testVar.Value != mDefaultNotchRoundingRadiusWhereZero)
                                        {
                                        }
                                    }
                                    if (mCope.ResolveEdits(false)) // no redraw while generating geometry
                                        mPieceView.RefreshCopes(null);
                                }
                            }

                            // Handle 'RB' - scribe hole diameters:
                            copeParameters = mCope.GetParametersWithUID(copeParamUid);
                            success &= copeParameters != null;
                            // The second radius variable is handled the same way, and only if this
                            // pattern defines it.
                            if (success && copeParameters.Variables.ContainsKey(CopeLibrary.RadiusVariableNames[1]))
                            {
                                if (copeParameters.Variables[CopeLibrary.RadiusVariableNames[1]].Value == 0)
                                {
                                    mCope.PrepareToEdit();
                                    mCope.SetVariable(copeParameters, CopeLibrary.RadiusVariableNames[1], mDefaultNotchRoundingRadiusWhereZero);
                                    CopeVariable testVar;
                                    if (mCope.GetVariable(copeParameters, CopeLibrary.RadiusVariableNames[0], out testVar))
                                    {
                                        if (testVar.Value != mDefaultNotchRoundingRadiusWhereZero)
                                        {
                                        }
                                    }
                                    if (mCope.ResolveEdits(false)) // no redraw while generating geometry
                                        mPieceView.RefreshCopes(null);
                                }
                            }
                        }
                    }
                }
                else
                {
                    success = false;
                }
            }

            // Runs after the radius step, so a radius that was zero and has just been replaced
            // produces an arc here; an arc of zero radius never gets a hole.
            if (success && mDrillHolesForNotchRoundingRadius)
            {
                CopeParameters copeParameters = mCope.GetParametersWithUID(copeParamUid);
                success &= copeParameters != null;
                if (success)
                {
                    if (copeParameters.Pattern.IsNotchSquarePattern())
                    {
                        // Only faces preferred for scribes receive holes, matching where the
                        // scribe lines themselves go.
                        foreach (KeyValuePair<FaceType, ProfileParameters> pair in copeParameters.ProfileParameters)
                        {
                            FaceType face = pair.Key;
                            if (FaceIsPreferredToReceiveScribedCuts(face))
                            {
                                ProfileParameters pp = pair.Value;
                                List<Edge2D> geometryLines = pp.GeneratedPartEdges;
                                if (geometryLines != null)
                                {
                                    foreach (Edge2D edge in geometryLines)
                                    {
                                        if (edge is ArcEdge2D)
                                        {
                                            // Add a hole to represent this radius instead of having the scribe line:
                                            ArcEdge2D arc = edge as ArcEdge2D;
                                            if (arc.Radius > 0)
                                            {
                                                // Each positive-radius arc becomes a regular hole of
                                                // twice its radius at the arc centre; a generated
                                                // arc of radius 10 gives a hole of diameter 20.
                                                double dia = arc.Radius * 2;
                                                Vector2 wsPos = arc.Centre;
                                                HoleView holeView = new HoleView(mPieceView, face, HoleType.Regular, dia, wsPos, 0, 0, 0, -1, dia, false);
                                                mPieceView.Holes.Add(holeView);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Decides which face of a shared pair takes the scribes, so a cut seen on both sides of
        /// the same material is scribed once; faces that are not shared always return true.
        /// </summary>
        internal bool FaceIsPreferredToReceiveScribedCuts(FaceType face)
        {
            bool bResult = true;
            if (mPieceView.IsSharedFace(face))
            {
                FaceType sharedFace = FaceTypeFunctions.GetSharedFaceType(face);

                // A face with internal plates yields to a partner without them, since plates would
                // block the scribe on this side.
                if (mPieceView.FaceHasInternalPlates(face) && !mPieceView.FaceHasInternalPlates(sharedFace))
                {
                    bResult = false;
                }

                if (mPieceView.FaceHasInternalPlates(face) && mPieceView.FaceHasInternalPlates(sharedFace))
                {
                    // When both or neither face have internal plates the tie goes to WebFront or
                    // BotFlange; in the remaining case (only the partner has plates) the result
                    // stays true.
                    bResult = (face == FaceType.WebFront) || (face == FaceType.BotFlange);
                }

                if (!mPieceView.FaceHasInternalPlates(face) && !mPieceView.FaceHasInternalPlates(sharedFace))
                {
                    bResult = (face == FaceType.WebFront) || (face == FaceType.BotFlange);
                }

            }
            return bResult;
        }

        /// <summary>
        /// Splits the scribeLine up when they cross holes / internal plates / edges.
        /// If scribes are completely clipped, nothing is scribed.
        /// In this way, the user only sees scribes for allowable cuts.
        /// Note that often the breakage of cutting line to scribe lines leaves a short 
        /// hanging scribe line with no connection to anything - per design.
        /// </summary>
        /// <param name="scribeLines"></param>
        public void ClipScribesToPiece(Dictionary<FaceType, List<Edge2D>> scribeLines, out Dictionary<FaceType, List<Scribe>> clippedScribes, out int numCutsFullyClippedByClash, bool bScribeOnAllFace=false)
        {
            // For each face that has lines to scribe, gathers all clash regions, clips every line,
            // wraps each surviving piece as its own single-part scribe and keeps it only if it
            // lies inside the profile contour; the count grows by one for every input edge with no
            // kept piece.
            numCutsFullyClippedByClash = 0;
            clippedScribes = new Dictionary<FaceType, List<Scribe>>();
            foreach (FaceType face in Cope.AllFaces)
            {             
                // Operator precedence makes this ContainsKey AND (preferred OR bScribeOnAllFace),
                // so setting bScribeOnAllFace bypasses only the preferred-face rule, never the
                // need for lines on that face.
                if (scribeLines.ContainsKey(face) && FaceIsPreferredToReceiveScribedCuts(face) | bScribeOnAllFace == true )
                {
                    // Retrieve the clash region lines (to be used to successively stop scribing)...
                    // ...internal plates:
                    List<List<Vector2>> internalPlatePolys;
                    // Clash regions are rebuilt per face from the piece as it currently is, using
                    // the instance distance settings rather than arguments.
                    this.GetInternalPlateClashPolys(face, mToolSafetyMargin, mToolDiameter, out internalPlatePolys);
                    
                    // ...holes (and hole clashes):
                    List<List<Vector2>> holeClashPolys;
                    List<Tuple<Vector2, double>> holeClashCircles;
                    this.GetHoleClashCirclesAndPolys(face, mMinDistanceToHole, out holeClashPolys, out holeClashCircles);

                    // ...profile clashes:
                    List<List<Vector2>> contourClashPolys, contourEnclosingPolys;
                    this.GetContourClashAndEnclosingPolys(face, mMinDistanceToEdge, out contourClashPolys, out contourEnclosingPolys);

                    // Merge 'em into one database each:
                    List<Tuple<Vector2, double>> clashCircles = new List<Tuple<Vector2, double>>();
                    // Hole slots, contour edges and internal plates all go into one rectangle list
                    // and round holes and slot ends into one circle list, so ClipScribeEdge treats
                    // them alike.
                    List<List<Vector2>> clashPolys = new List<List<Vector2>>();
                    clashPolys.AddRange(internalPlatePolys);
                    clashPolys.AddRange(contourClashPolys);
                    clashPolys.AddRange(holeClashPolys);
                    clashCircles.AddRange(holeClashCircles);
                    
                    // For each of the scribe lines to be scribed, clip out the result and store it in the database:
                    foreach (Edge2D edge in scribeLines[face])
                    {
                        // Run the clipping process:
                        List<Edge2D> clippedScribeEdges = this.ClipScribeEdge(clashPolys, clashCircles, edge);

                        // Check the result against the contour to see if it is inside the contour or not:
                        bool scribedAtLeastOneEdge = false;
                        if (clippedScribeEdges.Count > 0)
                        {
                            List<Scribe> scribeList = new List<Scribe>();
                            foreach (Edge2D clippedEdge in clippedScribeEdges)
                            {
                                TALLENEX.StruCam.ContourEdge contourEdge = null;
                                if (clippedEdge is ArcEdge2D)
                                {
                                    ArcEdge2D arcEdge = clippedEdge as ArcEdge2D;
                                    // Arc pieces keep the original centre and direction,
                                    // translated into the StruCam arc direction, so the scribe
                                    // follows the same curve.
                                    contourEdge = new TALLENEX.StruCam.ContourArcEdge(
                                        arcEdge.StartVertex.Position,
                                        arcEdge.EndVertex.Position,
                                        arcEdge.Centre,
                                        (arcEdge.Direction == CurveDirection.AntiClockwise) ? StruCam.ArcDirection.AntiClockwise : StruCam.ArcDirection.Clockwise);
                                }
                                else
                                {
                                    contourEdge = new TALLENEX.StruCam.ContourEdge(clippedEdge.StartVertex.Position, clippedEdge.EndVertex.Position);
                                }
                                Scribe scribe = new Scribe(Scribe.GroupType.Default, mPieceView, face, null);
                                ScribePart scribePart = new ScribePart(scribe);
                                // Every piece becomes its own Scribe with one part and a one-edge
                                // contour on the matching StruCam face.
                                scribePart.Contour = new StruCam.ScribeContour(mPieceView.OriginalPiece, PieceView.FaceTypeToStruCamFace[face], StruCam.DimensionReference.GeometryPlate);
                                scribePart.Contour.AddEdge(contourEdge);
                                scribe.Parts.Add(scribePart);
                                scribeList.Add(scribe);
                            }

                            // Add any new scribes into the least, but only if they are within the contour bounds:
                            foreach (Scribe scribe in scribeList)
                            {
                                // A piece poking outside any enclosing contour is dropped without
                                // counting as a separate clash; only an edge with no kept piece
                                // increments the count.
                                if (this.IsScribeInsideProfileContours(scribe, contourEnclosingPolys))
                                {
                                    scribedAtLeastOneEdge = true;

                                    // Dashes are created only for scribes that are kept.
                                    scribe.CreateDashesInContour(this.mPreferredNumberOfLineDashesPerEdge,0,true);

                                    if (!clippedScribes.ContainsKey(face))
                                        clippedScribes.Add(face, new List<Scribe>());
                                    clippedScribes[face].Add(scribe);
                                }
                            }
                        }

                        // An edge counts as fully clipped both when clipping left nothing and when
                        // every remaining piece lay outside the contour.
                        if (!scribedAtLeastOneEdge)
                        {
                            ++numCutsFullyClippedByClash;
                        }
                    }
                }
            }
        }
        // Protected methods:
        private bool IsScribeInsideProfileContours(Scribe scribe, List<List<Vector2>> contourEnclosingPolys)
        {
            // True only if there is at least one enclosing polygon, the scribe has parts, and
            // every start and end point of every contour edge lies inside every enclosing polygon;
            // endpoints alone are tested, not points between them.
            bool result = contourEnclosingPolys.Count > 0 && scribe.Parts.Count > 0;
            foreach (List<Vector2> poly in contourEnclosingPolys)
            {
                foreach (ScribePart part in scribe.Parts)
                {
                    foreach (StruCam.ContourEdge edge in part.Contour.Edges)
                    {
                        if (!Functions.PointInPoly2D(poly, edge.Start) || !Functions.PointInPoly2D(poly, edge.End))
                        {
                            result = false;
                            // The break only leaves the current part's edge loop; the remaining
                            // parts and polygons are still visited, but result can no longer
                            // become true.
                            break;
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Turns each internal plate clash dimension for this face into a rectangle spanning the
        /// whole piece length in X and the plate's clash extent in Y.
        /// </summary>
        private void GetInternalPlateClashPolys(FaceType face, double toolSafetyMargin, double toolDiameter, out List<List<Vector2>> internalPlatePolys)
        {	        
            double flangeThick = mPieceView.OriginalPiece.Section.FlangeThickness;
            double webThick = mPieceView.OriginalPiece.Section.WebThickness;
            double pieceLength = mPieceView.PieceLength;
	        double rootRadius = mPieceView.RootRadius;
	        DstvUtility.Shape shapeType = PieceView.StruCamShapeTypeToDSTVShapeType[mPieceView.ShapeType];

	        internalPlatePolys = new List<List<Vector2>>();
            double faceHeight = mPieceView.GetProfileView(face).ProfileSize.Y;
            TALLENEX.StruCam.Face struCamFace = PieceView.FaceTypeToStruCamFace[face];
	        // For tees the face is mapped to its tee-specific face, and web and flange thicknesses
	        // are swapped before the clash dimensions are requested.
	        if (shapeType == DstvUtility.Shape.T)
	        {
		        // Tees may need shared plates mirroring about centre of face:
		        struCamFace = TALLENEX.CamDstv.CamDstvPostProcessor.CamFaceToDstvTeeFace(struCamFace);
		        flangeThick = mPieceView.OriginalPiece.Section.WebThickness;
		        webThick = mPieceView.OriginalPiece.Section.FlangeThickness;
	        }
	        List<InternalPlateDimension> ipds = Cam.PieceView.GetToolAndInternalPlateClashDimensionsForDSTVFace(shapeType, struCamFace, faceHeight, flangeThick, webThick, rootRadius, toolSafetyMargin, toolDiameter);
	        foreach (InternalPlateDimension ipd in ipds)
	        {
                List<Vector2> positions = new List<Vector2>();
                // Corners go counter-clockwise from (0, OriginY); with OriginY 10, SizeY 20 and a
                // length of 6000 the band is (0,10)-(6000,30).
                positions.Add(new Vector2(0, ipd.OriginY));
                positions.Add(new Vector2(pieceLength, ipd.OriginY));
                positions.Add(new Vector2(pieceLength, ipd.OriginY + ipd.SizeY));
                positions.Add(new Vector2(0, ipd.OriginY + ipd.SizeY));
                internalPlatePolys.Add(positions);
            }	
        }
        /// <summary>
        /// Builds two sets from the face's profile: clash rectangles that scribes must stay out of
        /// (each edge grown by minDistanceToEdge, and each internal loop's grown bounding box), and
        /// one enclosing polygon per non-internal loop that scribes must stay inside.
        /// </summary>
        private void GetContourClashAndEnclosingPolys(FaceType face, double minDistanceToEdge, out List<List<Vector2>> contourClashPolys, out List<List<Vector2>> contourEnclosingPolys)
        {
            contourClashPolys = new List<List<Vector2>>();
            contourEnclosingPolys = new List<List<Vector2>>();
            ProfileView profileView = mPieceView.GetProfileView(face);
            foreach (Face2D profileFace in profileView.SolidGeometry.Faces)
            {
                foreach(Loop2D loop in profileFace.Loops)
                {
                    if (loop.ProfileType == TALLENEX.StruCam.Profile.ProfileType.Internal)
                    {                        
                        List<Edge2D> profileEdges = loop.Edges;
                        // The bounding box starts from the first edge's bounds, so an internal
                        // loop needs at least one edge.
                        Vector2[] bounds = profileEdges[0].GetBounds();
                        foreach (Edge2D edge in profileEdges)
                        {
                            Vector2[] edgeBounds = edge.GetBounds();
                            bounds[0].X = Math.Min(bounds[0].X, edgeBounds[0].X);
                            bounds[0].Y = Math.Min(bounds[0].Y, edgeBounds[0].Y);
                            bounds[1].X = Math.Max(bounds[1].X, edgeBounds[1].X);
                            bounds[1].Y = Math.Max(bounds[1].Y, edgeBounds[1].Y);
                        }
                        // The box is grown by the edge distance on all sides; a hole loop with
                        // bounds (100,50)-(140,90) and distance 5 becomes (95,45)-(145,95).
                        bounds[0].X -= minDistanceToEdge;
                        bounds[0].Y -= minDistanceToEdge;
                        bounds[1].X += minDistanceToEdge;
                        bounds[1].Y += minDistanceToEdge;
                        List<Vector2> positions = new List<Vector2>();
                        positions.Add(new Vector2(bounds[0].X, bounds[0].Y));
                        positions.Add(new Vector2(bounds[1].X, bounds[0].Y));
                        positions.Add(new Vector2(bounds[1].X, bounds[1].Y));
                        positions.Add(new Vector2(bounds[0].X, bounds[1].Y));
                        contourClashPolys.Add(positions);
                    }
                    else
                    {
                        List<Edge2D> profileEdges = loop.Edges;
                        List<Vector2> profilePositions = new List<Vector2>();
                        for (int iEdge = 0; iEdge < profileEdges.Count; iEdge++)
                        {
                            Edge2D profileEdge = profileEdges[iEdge];

                            // Add clash polygon (extended envelope around line):
                            List<Vector2> positions = new List<Vector2>();
                            if (profileEdge is ArcEdge2D)
                            {
                                // Arcs are approximated by their axis-aligned bounds grown by the
                                // edge distance rather than by a curved band.
                                Vector2[] edgeBounds = profileEdge.GetBounds();
                                edgeBounds[0].X -= minDistanceToEdge;
                                edgeBounds[0].Y -= minDistanceToEdge;
                                edgeBounds[1].X += minDistanceToEdge;
                                edgeBounds[1].Y += minDistanceToEdge;
                                positions.Add(new Vector2(edgeBounds[0].X, edgeBounds[0].Y));
                                positions.Add(new Vector2(edgeBounds[1].X, edgeBounds[0].Y));
                                positions.Add(new Vector2(edgeBounds[1].X, edgeBounds[1].Y));
                                positions.Add(new Vector2(edgeBounds[0].X, edgeBounds[1].Y));

                                // But also add a 'containment poly' in the profile:
                                ArcEdge2D arc = profileEdge as ArcEdge2D;
                                // The enclosing polygon follows the arc through its tessellated
                                // points, so the containment test sees the curve rather than its
                                // chord.
                                List<Vector2> tessellatedPositions = arc.GetTessellatedPositions();
                                profilePositions.AddRange(tessellatedPositions);
                            }
                            else
                            {
                                // A straight edge is extended by the distance at both ends and
                                // widened by the distance on both sides; (0,0)-(100,0) with
                                // distance 5 gives corners (-5,-5), (-5,5), (105,5), (105,-5).
                                Vector2 normDir = profileEdge.DirectionVector.GetNormalizedCopy();
                                Vector2 envelope = normDir * minDistanceToEdge;
                                Vector2 leftDir = new Vector2(-envelope.Y, envelope.X);
                                Vector2 rightDir = new Vector2(envelope.Y, envelope.X);
                                Vector2 lineS = profileEdge.StartVertex.Position - envelope;
                                Vector2 lineE = profileEdge.EndVertex.Position + envelope;
                                positions.Add(lineS - leftDir);
                                positions.Add(lineS + leftDir);
                                positions.Add(lineE + leftDir);
                                positions.Add(lineE - leftDir);

                                // Only each straight edge's start point is added; the next edge's
                                // start supplies the end, so the points form a closed outline in
                                // loop order.
                                profilePositions.Add(profileEdge.StartVertex.Position);
                            }

                            contourClashPolys.Add(positions);
                        }

                        // Add contour containment poly (for when the scribe is fully inside the contour):
                        contourEnclosingPolys.Add(profilePositions);
                    }
                }
            }
        }

        /// <summary>
        /// Converts every hole on this face, and every through hole on the partner of a shared
        /// face, into clash shapes grown by minDistanceToHole: round holes become circles, slots
        /// become rotated rectangles, with end circles for round-ended slots.
        /// </summary>
        private void GetHoleClashCirclesAndPolys(FaceType face, double minDistanceToHole, out List<List<Vector2>> holeClashPolys, out List<Tuple<Vector2, double>> holeClashCircles)
        {
            holeClashPolys = new List<List<Vector2>>();
            holeClashCircles = new List<Tuple<Vector2, double>>();
            foreach (HoleView hole in mPieceView.Holes)
            {
                double webOrFlange = 0;
                switch (face)
                { 
                    case FaceType.WebFront:
                    case FaceType.WebRear:
                        webOrFlange = mPieceView.OriginalPiece.Section.WebThickness;
                        break;
                    default:
                        webOrFlange = mPieceView.OriginalPiece.Section.FlangeThickness;
                        break;
                }

                double faceHeight = mPieceView.GetProfileView(face).ProfileSize.Y;
                // A hole goes through the material unless it is a pop mark or a blind hole
                // shallower than the face's web or flange thickness; only through holes are
                // mirrored onto the shared face.
                bool drillThru = hole.HoleType != HoleType.PopMark && (hole.HoleType != HoleType.BlindHole || hole.Depth >= webOrFlange);
                FaceType sharedFace = FaceTypeFunctions.GetSharedFaceType(hole.Face);
                // A mirrored hole is one drilled from the partner face: its Y is reflected across
                // the face height below, because the two faces view the same material from
                // opposite sides.
                bool isMirroredFace = drillThru && mPieceView.IsSharedFace(face) && face == sharedFace;
                if (hole.Face == face || isMirroredFace)
                {
                    if (hole.HoleType == HoleType.Slot || hole.HoleType == HoleType.SquareSlot)
                    {
                        List<Vector2> positions = new List<Vector2>();
                        // The slot's half-width plus clearance; a 22 diameter slot with clearance
                        // 5 gives 16, and a slot length of 30 gives an unrotated rectangle from
                        // (-5,-16) to (35,16).
                        double holeRadius = hole.Diameter * 0.5 + minDistanceToHole;
                        double slotSideLength = hole.SlotLength;
                        double slotCentreLineHeight = 0;
                        Vector2 tlPos = hole.Position;
                        positions.Add(new Vector2(slotSideLength + minDistanceToHole, holeRadius));
                        positions.Add(new Vector2(-minDistanceToHole, holeRadius));
                        positions.Add(new Vector2(-minDistanceToHole, -(holeRadius + slotCentreLineHeight)));
                        positions.Add(new Vector2(slotSideLength + minDistanceToHole, -(holeRadius + slotCentreLineHeight)));
                        Vector2 slotCenter = new Vector2(0, slotCentreLineHeight * 0.5);
                        Vector2 slotCenter2 = new Vector2(slotSideLength, slotCentreLineHeight * 0.5);
                        double angleRadians = hole.SlotAngleRadians;
                        // With a zero centre-line height the first corner has positive X and Y
                        // whenever the slot length and radius are positive, so the angle is only
                        // negated for negative sizes.
                        if (positions[0].Y < 0)
                            angleRadians = -angleRadians;
                        if (positions[0].X < 0)
                            angleRadians = -angleRadians;
                        Matrix2 rot = Matrix2.Rotation(angleRadians);
                        
                        // rotate about the top left corner:
                        for (int iPos = 0; iPos < positions.Count; iPos++)
                            positions[iPos] = (rot * positions[iPos]) + tlPos;
                        slotCenter = (rot * slotCenter) + tlPos;
                        slotCenter2 = (rot * slotCenter2) + tlPos;

                        if (!isMirroredFace)
                        {
                            holeClashPolys.Add(positions);
                            // Only round-ended slots get circles at both ends; square slots use
                            // the rectangle alone.
                            if (hole.HoleType == HoleType.Slot)
                            {
                                holeClashCircles.Add(new Tuple<Vector2, double>(slotCenter, holeRadius));
                                holeClashCircles.Add(new Tuple<Vector2, double>(slotCenter2, holeRadius));
                            }
                        }
                        else
                        {
                            // Mirroring maps each Y to faceHeight minus Y; with face height 200 a
                            // point at Y 30 moves to Y 170.
                            List<Vector2> mirroredPositions = positions.Select(v => new Vector2(v.X, faceHeight - v.Y)).ToList();
                            slotCenter = new Vector2(slotCenter.X, faceHeight - slotCenter.Y);
                            slotCenter2 = new Vector2(slotCenter2.X, faceHeight - slotCenter2.Y);
                            holeClashPolys.Add(mirroredPositions);
                            if (hole.HoleType == HoleType.Slot)
                            {
                                holeClashCircles.Add(new Tuple<Vector2, double>(slotCenter, holeRadius));
                                holeClashCircles.Add(new Tuple<Vector2, double>(slotCenter2, holeRadius));
                            }
                        }
                    }
                    else
                    {
                        // Regular round hole:
                        Vector2 centrePos = hole.Position; // page z approx == 0...
                        // A 22 diameter hole with clearance 5 becomes a clash circle of radius 16
                        // at the hole position.
                        double holeRadius = hole.Diameter * 0.5 + minDistanceToHole;
                        if (!isMirroredFace)
                        {
                            holeClashCircles.Add(new Tuple<Vector2, double>(centrePos, holeRadius));
                        }
                        else
                        {
                            centrePos = new Vector2(centrePos.X, faceHeight - centrePos.Y);
                            holeClashCircles.Add(new Tuple<Vector2, double>(centrePos, holeRadius));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splits one edge into the parts lying outside every clash region, using fractions along
        /// the edge (0 at the start, 1 at the end); an edge starting inside a clash with no
        /// crossings yields an empty list.
        /// </summary>
        internal List<Edge2D> ClipScribeEdge(List<List<Vector2>> clashPolys, List<Tuple<Vector2, double>> clashCircles, Edge2D scribeEdge)
        {
            List<Edge2D> resultAreas = new List<Edge2D>();
            bool isArc = scribeEdge is ArcEdge2D;

            // Check where the line intersects the clash regions, and find any unique intersection distances:
            Vector2 a = scribeEdge.StartVertex.Position;
            Vector2 b = scribeEdge.EndVertex.Position;            
            List<Tuple<double, bool>> clashIntersectDistances;
            // Each tuple holds a fraction along the edge and true when the edge enters a clash
            // region there, false when it leaves into free space.
            GetEdgeIntersectionDistances(scribeEdge, clashPolys, clashCircles, out clashIntersectDistances);
            clashIntersectDistances = clashIntersectDistances.OrderBy(x => x.Item1).ToList();

            // Calculate if the scribe line starts inside or outside the clash region:
            bool inside = PointInsideClash(clashPolys, -1, clashCircles, -1, a);
            // Remove any repeated occurences (which can happen when r==w and/or angle==some mult of 90 degrees, for example):
            List<Tuple<double, bool>> repeatedOccurrences = new List<Tuple<double,bool>>();
            // Keeps the events strictly alternating from the start state by dropping any event
            // that repeats the current state; starting outside with enter 0.2, enter 0.3, leave
            // 0.5, the enter at 0.3 is removed.
            bool test = inside;
            for (int i = 0; i < clashIntersectDistances.Count; i++)
            {
                if (clashIntersectDistances[i].Item2 == test)
                    repeatedOccurrences.Add(clashIntersectDistances[i]);
                else
                    test = clashIntersectDistances[i].Item2;
            }
            foreach (var clashIntersectDistance in repeatedOccurrences)
                clashIntersectDistances.Remove(clashIntersectDistance);


            // Clip the scribe line:
            // 0. trivial reject/accept:
            if (!inside && clashIntersectDistances.Count == 0)
            {
                // No clash - keep edge as is:
                resultAreas.Add(scribeEdge.Clone());

            }else{

                test = inside;
                Vector2 currStart = a;
                // For each region, (alternating with starting state...):                                
                foreach (Tuple<double, bool> intersection in clashIntersectDistances)
                {
                    // 1. If alternating, as we're now outside the clash region, include this edge portion:
                    if (!test && intersection.Item2)
                    {
                        Vector2 intersectionPos = scribeEdge.GetPositionAlongEdge(intersection.Item1);
                        if (isArc)
                        {
                            ArcEdge2D scribeArcEdge = scribeEdge as ArcEdge2D;
                            resultAreas.Add(new ArcEdge2D(new Vertex2D(currStart), new Vertex2D(intersectionPos),
                                        scribeArcEdge.Centre, scribeArcEdge.Direction, new Bevel2D(), new Bevel2D()));
                        }
                        else
                        {
                            resultAreas.Add(new Edge2D(new Vertex2D(currStart), new Vertex2D(intersectionPos), new Bevel2D(), new Bevel2D()));
                        }
                    }

                    // 2. Move to this intersection position, because we've found at least one 'real' intersection:
                    else
                    {
                        // Leaving a clash region moves the start of the next kept piece to the
                        // exit point, e.g. to 0.5 in the example above.
                        currStart = scribeEdge.GetPositionAlongEdge(intersection.Item1);
                    }

                    // 3. alternate state:
                    test = intersection.Item2;
                }
                // Include the last edge section if outside the clash region...
                if (!test)
                {
                    if (isArc)
                    {
                        ArcEdge2D scribeArcEdge = scribeEdge as ArcEdge2D;
                        resultAreas.Add(new ArcEdge2D(new Vertex2D(currStart), new Vertex2D(b),
                                    scribeArcEdge.Centre, scribeArcEdge.Direction, new Bevel2D(), new Bevel2D()));
                    }
                    else
                    {
                        resultAreas.Add(new Edge2D(new Vertex2D(currStart), new Vertex2D(b), new Bevel2D(), new Bevel2D()));
                    }
                }
            }

            return resultAreas;
        }

        /// <summary>
        /// Collects entry and exit fractions for every clash rectangle and circle; each shape is
        /// handled separately with its own in/out walk and all results go into one list, sorted
        /// later by ClipScribeEdge.
        /// </summary>
        private void GetEdgeIntersectionDistances(Edge2D scribeEdge, List<List<Vector2>> clashPolys, List<Tuple<Vector2, double>> clashCircles, out List<Tuple<double, bool>> clashIntersectDistances)
        {
            clashIntersectDistances = new List<Tuple<double, bool>>();
            ArcEdge2D scribeArcEdge = scribeEdge as ArcEdge2D;
            Vector2 a = scribeEdge.StartVertex.Position;
            Vector2 b = scribeEdge.EndVertex.Position;
            Vector2 lineDir = scribeEdge.DirectionVector;
            for (int iClashPoly = 0; iClashPoly < clashPolys.Count; iClashPoly++)
            {
                List<Vector2> clashPoly = clashPolys[iClashPoly];
                List<double> intersectionDistances = new List<double>();
                if (scribeArcEdge != null)
                {
                    List<double> tempIntersectionDistances;
                    // For an arc scribe, each of the rectangle's four sides is intersected with
                    // the arc; only corners 0 to 3 are used, so every clash polygon is treated as
                    // a quadrilateral.
                    this.GetArcToEdgeIntersectionDistancesDownArc(scribeArcEdge, clashPoly[0], clashPoly[1], out tempIntersectionDistances);
                    intersectionDistances.AddRange(tempIntersectionDistances);
                    this.GetArcToEdgeIntersectionDistancesDownArc(scribeArcEdge, clashPoly[1], clashPoly[2], out tempIntersectionDistances);
                    intersectionDistances.AddRange(tempIntersectionDistances);
                    this.GetArcToEdgeIntersectionDistancesDownArc(scribeArcEdge, clashPoly[2], clashPoly[3], out tempIntersectionDistances);
                    intersectionDistances.AddRange(tempIntersectionDistances);
                    this.GetArcToEdgeIntersectionDistancesDownArc(scribeArcEdge, clashPoly[3], clashPoly[0], out tempIntersectionDistances);
                    intersectionDistances.AddRange(tempIntersectionDistances);
                }
                else 
                {
                    double distA, distB;
                    // For a straight scribe a crossing counts only when it lies within both the
                    // scribe (fraction 0 to 1) and the rectangle side.
                    if (Functions.LineLineIntersectionFractions2D(a, b, clashPoly[0], clashPoly[1], out distA, out distB) && distA >= 0 && distA <= 1 && distB >= 0 && distB <= 1)
                        intersectionDistances.Add(distA);
                    if (Functions.LineLineIntersectionFractions2D(a, b, clashPoly[1], clashPoly[2], out distA, out distB) && distA >= 0 && distA <= 1 && distB >= 0 && distB <= 1)
                        intersectionDistances.Add(distA);
                    if (Functions.LineLineIntersectionFractions2D(a, b, clashPoly[2], clashPoly[3], out distA, out distB) && distA >= 0 && distA <= 1 && distB >= 0 && distB <= 1)
                        intersectionDistances.Add(distA);
                    if (Functions.LineLineIntersectionFractions2D(a, b, clashPoly[3], clashPoly[0], out distA, out distB) && distA >= 0 && distA <= 1 && distB >= 0 && distB <= 1)
                        intersectionDistances.Add(distA);
                }
                
                // Generate new starts or ends depending on whether we're passing in/out
                intersectionDistances = intersectionDistances.OrderBy(x => x).ToList();
                bool inside = Functions.PointInPoly2D(clashPoly, a);
                bool test = inside;
                Vector2 testPos = a;
                foreach (double dist in intersectionDistances)
                {
                    if (test)
                    {
                        Vector2 intersectPos = scribeEdge.GetPositionAlongEdge(dist);
                        // Exits are recorded only when the exit point lies outside all other clash
                        // shapes, so overlapping regions merge into one covered span instead of
                        // leaving a gap between them.
                        if (!PointInsideClash(clashPolys, iClashPoly, clashCircles, -1, intersectPos)) // exclude this one, as the segment at the end of the line will end immediately, resulting in an "out in out in out" result where we want only "out in out".
                        {
                            clashIntersectDistances.Add(new Tuple<double, bool>(dist, false));
                            test = false;
                        }
                    }
                    else
                    {
                        // Entries are always recorded; ClipScribeEdge later drops entries that
                        // arrive while the edge is already inside.
                        clashIntersectDistances.Add(new Tuple<double, bool>(dist, true));
                        test = true;
                    }
                }
            }
            for (int iClashCircle = 0; iClashCircle < clashCircles.Count; iClashCircle++)
            {
                Vector2 clashCirclePos = clashCircles[iClashCircle].Item1;
                double clashCircleRadius = clashCircles[iClashCircle].Item2;
                List<double> intersectionDistances = new List<double>();
                // Get line-circle intersections:
                if (scribeArcEdge != null)
                {
                    List<double> tempIntersectionDistances;
                    this.GetArcToCircleIntersectionDistancesDownArc(scribeArcEdge, clashCirclePos, clashCircleRadius, out tempIntersectionDistances);
                    intersectionDistances.AddRange(tempIntersectionDistances);
                }
                else 
                {
                    Vector2 c;
                    Vector2 d;
                    if (Functions.LineIntersectsWithCircle(a, lineDir, clashCirclePos, clashCircleRadius, out c, out d))
                    {
                        // The intersection points are turned into fractions of the edge length; a
                        // point counts as on the segment only if its distances to both ends add up
                        // to no more than the length, e.g. 40 and 60 on a 100 long edge give 0.4 +
                        // 0.6 = 1.
                        double len = scribeEdge.DirectionVector.Length();
                        double distC = (c - a).Length() / len;
                        double distCEnd = (c - b).Length() / len;
                        if (distC + distCEnd <= 1)
                            intersectionDistances.Add(distC);
                        double distD = (d - a).Length() / len;
                        double distDEnd = (d - b).Length() / len;
                        if (distD + distDEnd <= 1)
                            intersectionDistances.Add(distD);
                    }
                }

                // Generate new starts/stops from dist values:
                intersectionDistances = intersectionDistances.OrderBy(x => x).ToList();
                // The circle's own in/out walk starts from whether the start point is inside this
                // circle.
                bool inside = Functions.PointIntersectsWithCircle(a, clashCirclePos, clashCircleRadius);
                bool test = inside;
                Vector2 testPos = a;
                foreach (double dist in intersectionDistances)
                {
                    if (test)
                    {
                        Vector2 intersectPos = scribeEdge.GetPositionAlongEdge(dist);
                        // Same exclusion as for rectangles, this time leaving out the current
                        // circle when testing the exit point.
                        if (!PointInsideClash(clashPolys, -1, clashCircles, iClashCircle, intersectPos)) // exclude this one, as the segment at the end of the line will end immediately, resulting in an "out in out in out" result where we want only "out in out".
                        {
                            clashIntersectDistances.Add(new Tuple<double, bool>(dist, false));
                            test = false;
                        }
                    }
                    else
                    {
                        clashIntersectDistances.Add(new Tuple<double, bool>(dist, true));
                        test = true;
                    }
                }
            }
        }

        /// <summary>
        /// True when p lies in any clash rectangle or circle other than the two excluded indices
        /// (-1 excludes none); circles are only consulted when clashPolys is non-null, and the
        /// search stops at the first hit.
        /// </summary>
        internal bool PointInsideClash(List<List<Vector2>> clashPolys, int excludeRectangleIndex, List<Tuple<Vector2, double>> clashCircles, int excludeCircleIndex, Vector2 p)
        {
            bool result = false;
            if (clashPolys != null)
            {
                for (int i = 0; i < clashPolys.Count; i++)
                {
                    if (i == excludeRectangleIndex)
                        continue;
                    List<Vector2> clashPoly = clashPolys[i];
                    result |= Functions.PointInPoly2D(clashPoly, p);
                    if (result)
                        break;
                }
                for (int i = 0; i < clashCircles.Count; i++)
                {
                    if (i == excludeCircleIndex)
                        continue;
                    Vector2 clashCirclePos = clashCircles[i].Item1;
                    double clashCircleRadius = clashCircles[i].Item2;
                    result |= Functions.PointIntersectsWithCircle(p, clashCirclePos, clashCircleRadius);
                    if (result)
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Finds where the side from lineS to lineE crosses the arc and returns each crossing as
        /// the fraction of the arc's sweep travelled from its start.
        /// </summary>
        internal void GetArcToEdgeIntersectionDistancesDownArc(ArcEdge2D arc, Vector2 lineS, Vector2 lineE, out List<double> intersectionDistances)
        {
            intersectionDistances = new List<double>();
            Vector2 c;
            Vector2 d;
            Vector2 lineDir = (lineE - lineS).GetNormalizedCopy();
            // The infinite line is intersected with the full circle, then each point is kept only
            // if it is on both the arc's extent and the side segment.
            if (Functions.LineIntersectsWithCircle(lineS, lineDir, arc.Centre, arc.Radius, out c, out d))
            {
                Edge2D edge = new Edge2D(new Vertex2D(lineS), new Vertex2D(lineE), new Bevel2D(), new Bevel2D());
                if (arc.PointOnEdgeAndWithinExtents(c) && edge.PointOnEdgeAndWithinExtents(c))
                {
                    // Angles are taken with Atan2, moved into 0 to 2π and converted to degrees
                    // before being compared.
                    double arcStartRad = System.Math.Atan2(arc.StartVertex.Position.Y - arc.Centre.Y, arc.StartVertex.Position.X - arc.Centre.X);
                    if (arcStartRad < 0)
                        arcStartRad += Math.PI * 2;
                    arcStartRad *= (180.0 / Math.PI);
                    double arcEndRad = System.Math.Atan2(arc.EndVertex.Position.Y - arc.Centre.Y, arc.EndVertex.Position.X - arc.Centre.X);
                    if (arcEndRad < 0)
                        arcEndRad += Math.PI * 2;
                    arcEndRad *= (180.0 / Math.PI);
                    double clashRad = System.Math.Atan2(c.Y - arc.Centre.Y, c.X - arc.Centre.X);
                    if (clashRad < 0)
                        clashRad += Math.PI * 2;
                    clashRad *= (180.0 / Math.PI);
                    double arcAngleDegrees = arc.AngleDegrees;
                    double distDegreesPastStart;
                    if (arc.Direction == CurveDirection.AntiClockwise)
                    {
                        // The angle past the start is measured in the arc's own direction and
                        // wraps through 360; an anticlockwise arc starting at 350° with a 90°
                        // sweep and a crossing at 20° gives 360 - 350 + 20 = 30, a fraction of
                        // 30/90 = 0.33.
                        distDegreesPastStart = (clashRad > arcStartRad) ? clashRad - arcStartRad : 360.0 - arcStartRad + clashRad;
                    }
                    else
                    {
                        distDegreesPastStart = (clashRad < arcStartRad) ? arcStartRad - clashRad : 360.0 - clashRad + arcStartRad;
                    }
                    double dist = distDegreesPastStart / arcAngleDegrees;
                    intersectionDistances.Add(dist);
                }
                if (arc.PointOnEdgeAndWithinExtents(d) && edge.PointOnEdgeAndWithinExtents(d))
                {
                    double arcStartRad = System.Math.Atan2(arc.StartVertex.Position.Y - arc.Centre.Y, arc.StartVertex.Position.X - arc.Centre.X);
                    if (arcStartRad < 0)
                        arcStartRad += Math.PI * 2;
                    arcStartRad *= (180.0 / Math.PI);
                    double arcEndRad = System.Math.Atan2(arc.EndVertex.Position.Y - arc.Centre.Y, arc.EndVertex.Position.X - arc.Centre.X);
                    if (arcEndRad < 0)
                        arcEndRad += Math.PI * 2;
                    arcEndRad *= (180.0 / Math.PI);
                    double clashRad = System.Math.Atan2(d.Y - arc.Centre.Y, d.X - arc.Centre.X);
                    if (clashRad < 0)
                        clashRad += Math.PI * 2;
                    clashRad *= (180.0 / Math.PI);
                    double arcAngleDegrees = arc.AngleDegrees;
                    double distDegreesPastStart;
                    if (arc.Direction == CurveDirection.AntiClockwise)
                    {
                        distDegreesPastStart = (clashRad > arcStartRad) ? clashRad - arcStartRad : 360.0 - arcStartRad + clashRad;
                    }
                    else
                    {
                        distDegreesPastStart = (clashRad < arcStartRad) ? arcStartRad - clashRad : 360.0 - clashRad + arcStartRad;
                    }
                    double dist = distDegreesPastStart / arcAngleDegrees;
                    intersectionDistances.Add(dist);
                }
            }
        }

        /// <summary>
        /// Same fraction conversion as the line version, for crossings between the arc's circle and
        /// a clash circle; only the arc's extent needs checking since the clash circle is closed.
        /// </summary>
        internal void GetArcToCircleIntersectionDistancesDownArc(ArcEdge2D arc, Vector2 circlePos, double circleRadius, out List<double> intersectionDistances)
        {
            intersectionDistances = new List<double>();
            Vector2 c;
            Vector2 d;
            if (Functions.CircleIntersectsWithCircle(arc.Centre, arc.Radius, circlePos, circleRadius, out c, out d))
            {
                if (arc.PointOnEdgeAndWithinExtents(c))
                {
                    double arcStartRad = System.Math.Atan2(arc.StartVertex.Position.Y - arc.Centre.Y, arc.StartVertex.Position.X - arc.Centre.X);
                    if (arcStartRad < 0)
                        arcStartRad += Math.PI * 2;
                    arcStartRad *= (180.0 / Math.PI);
                    double arcEndRad = System.Math.Atan2(arc.EndVertex.Position.Y - arc.Centre.Y, arc.EndVertex.Position.X - arc.Centre.X);
                    if (arcEndRad < 0)
                        arcEndRad += Math.PI * 2;
                    arcEndRad *= (180.0 / Math.PI);
                    double cRad = System.Math.Atan2(c.Y - arc.Centre.Y, c.X - arc.Centre.X);
                    if (cRad < 0)
                        cRad += Math.PI * 2;
                    cRad *= (180.0 / Math.PI);
                    double arcAngleDegrees = arc.AngleDegrees;
                    double distDegreesPastStart;
                    if (arc.Direction == CurveDirection.AntiClockwise)
                    {
                        distDegreesPastStart = (cRad > arcStartRad) ? cRad - arcStartRad : 360.0 - arcStartRad + cRad;
                    }
                    else
                    {
                        distDegreesPastStart = (cRad < arcStartRad) ? arcStartRad - cRad : 360.0 - cRad + arcStartRad;
                    }
                    double dist = distDegreesPastStart / arcAngleDegrees;
                    intersectionDistances.Add(dist);
                }
                if (arc.PointOnEdgeAndWithinExtents(d))
                {
                    double arcStartRad = System.Math.Atan2(arc.StartVertex.Position.Y - arc.Centre.Y, arc.StartVertex.Position.X - arc.Centre.X);
                    if (arcStartRad < 0)
                        arcStartRad += Math.PI * 2;
                    arcStartRad *= (180.0 / Math.PI);
                    double arcEndRad = System.Math.Atan2(arc.EndVertex.Position.Y - arc.Centre.Y, arc.EndVertex.Position.X - arc.Centre.X);
                    if (arcEndRad < 0)
                        arcEndRad += Math.PI * 2;
                    arcEndRad *= (180.0 / Math.PI);
                    double dRad = System.Math.Atan2(d.Y - arc.Centre.Y, d.X - arc.Centre.X);
                    if (dRad < 0)
                        dRad += Math.PI * 2;
                    dRad *= (180.0 / Math.PI);
                    double arcAngleDegrees = arc.AngleDegrees;
                    double distDegreesPastStart;
                    if (arc.Direction == CurveDirection.AntiClockwise)
                    {
                        distDegreesPastStart = (dRad > arcStartRad) ? dRad - arcStartRad : 360.0 - arcStartRad + dRad;
                    }
                    else
                    {
                        distDegreesPastStart = (dRad < arcStartRad) ? arcStartRad - dRad : 360.0 - dRad + arcStartRad;
                    }
                    double dist = distDegreesPastStart / arcAngleDegrees;
                    intersectionDistances.Add(dist);
                }
            }
        }

        /// <summary>
        /// Builds one Scribe with a single part whose contour holds all given edges on this face,
        /// skipping bevelled edges, zero-radius arcs and zero-length lines.
        /// </summary>
        private Scribe EdgeListToScribe(FaceType face, List<Edge2D> edges)
        {
            // Create contour for this face:
            TALLENEX.StruCam.Face struCamFace = PieceView.FaceTypeToStruCamFace[face];
            TALLENEX.StruCam.ScribeContour scribeContour = new TALLENEX.StruCam.ScribeContour(mPieceView.OriginalPiece, struCamFace, StruCam.DimensionReference.GeometryPlate);
            foreach (Edge2D edge in edges)
            {
                // We can't really deal with bevels here, so just ignore it when it occurs - this is mainly for right-angle/notch squares, so it's fine...
                if (edge.HasFarsideBevel() || edge.HasNearsideBevel())
                    continue;

                if (edge is ArcEdge2D)
                {
                    // Represent arc edge:
                    ArcEdge2D arcEdge = edge as ArcEdge2D;
                    if (arcEdge.Radius > 0)
                    {
                        TALLENEX.StruCam.ContourEdge contourEdge = new TALLENEX.StruCam.ContourArcEdge(
                            arcEdge.StartVertex.Position,
                            arcEdge.EndVertex.Position,
                            arcEdge.Centre,
                            (arcEdge.Direction == CurveDirection.AntiClockwise) ? StruCam.ArcDirection.AntiClockwise : StruCam.ArcDirection.Clockwise);
                        scribeContour.AddEdge(contourEdge);
                    }
                }
                else
                {
                    // Represent straight edge:
                    TALLENEX.StruCam.ContourEdge contourEdge = new TALLENEX.StruCam.ContourEdge(edge.StartVertex.Position, edge.EndVertex.Position);
                    if (contourEdge.DirectionVector.Length() > 0)
                    {
                        scribeContour.AddEdge(contourEdge);
                    }
                }
            }
            // This scribe is created with group type Unknown, unlike the Default group used by
            // ClipScribesToPiece.
            Scribe scribe = new Scribe( Scribe.GroupType.Unknown, mPieceView, face, null);
            ScribePart scribePart = new ScribePart(scribe);
            scribePart.Contour = scribeContour;
            scribe.Parts.Add(scribePart);
            return scribe;
        }

        /// <summary>
        /// True when both endpoints lie within 0.1 of the same outer bound of the face (X at 0 or
        /// the piece length, Y at 0 or the face height); such edges are the piece outline rather
        /// than a cut.
        /// </summary>
        private bool EdgeRunsAlongPieceBounds(FaceType face, Edge2D edge)
        {
            bool onBound = false;
            Vector2 pos1 = edge.StartVertex.Position;
            Vector2 pos2 = edge.EndVertex.Position;
            double minX = 0;
            double maxX = mPieceView.PieceLength;
            double faceHeight = mPieceView.GetProfileView(face).ProfileSize.Y;
            double minY = 0;
            double maxY = faceHeight;
            // With the 0.1 tolerance an edge from (0.05,10) to (0.08,90) counts as lying on the X
            // = 0 end.
            double eps = 0.1;

            // Check both line vertices:
            onBound |= ((Math.Abs(pos1.X - minX) <= eps && Math.Abs(pos2.X - minX) <= eps));
            onBound |= ((Math.Abs(pos1.X - maxX) <= eps && Math.Abs(pos2.X - maxX) <= eps));

            onBound |= ((Math.Abs(pos1.Y - maxY) <= eps && Math.Abs(pos2.Y - maxY) <= eps));
	        onBound |= ((Math.Abs(pos1.Y - minY) <= eps && Math.Abs(pos2.Y - minY) <= eps));

            // but if the edge is actually an arc, remove the result:
            if(edge is ArcEdge2D)
            {
                ArcEdge2D arc = edge as ArcEdge2D;
                if (arc.Radius > 0)
                    onBound = false;
            }
	        return onBound;
        }

        /// <summary>
        /// Tests whether e2 turns left by a right angle from e1, as at a square notch corner on an
        /// anticlockwise contour, and always returns the unit bisector of both edges' left normals
        /// in inVector.
        /// </summary>
        private bool EdgesFormRightAngleNotchInAntiClockwiseContour(TALLENEX.StruCam.ContourEdge e1, TALLENEX.StruCam.ContourEdge e2, out Vector2 inVector)
        {
	        bool formNotch=false;
	        Vector2 dir1 = e1.DirectionVector.GetNormalizedCopy();
	        Vector2 dir2 = e2.DirectionVector.GetNormalizedCopy();
	        // The result of dir1 % dir2 is fed to Acos to get the angle between the unit
	        // directions, then converted to degrees.
	        double radsBetween = System.Math.Acos(dir1 % dir2);
	        double degsBetween = radsBetween * 180 / Math.PI;
	        double dot = dir1.X * dir2.Y - dir1.Y * dir2.X; // cross prod
	        // A positive cross product means e2 turns anticlockwise from e1; only such turns
	        // within 0.01° of 90 count as a notch.
	        bool isRightHanded = (dot > 0);
	        double eps = 0.01;
	        if (isRightHanded && Math.Abs(degsBetween - 90) < eps)
            {
                formNotch = true;
            }
	        Vector2 rotated1 = new Vector2(-dir1.Y,dir1.X);
	        Vector2 rotated2 = new Vector2(-dir2.Y,dir2.X);
	        // Each direction is rotated 90° anticlockwise and the two are summed; directions (1,0)
	        // then (0,1) give (0,1) + (-1,0), normalised to about (-0.707, 0.707).
	        inVector = (rotated1 + rotated2).GetNormalizedCopy();
	        return formNotch;
        }
        
    }
}
