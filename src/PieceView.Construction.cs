/*
 * Builds the editable CAM model of a piece from its imported StruCam data. It creates copes from a
 * comment block, from header mitres or from edges found on the contours, and builds face profiles
 * with bevels, splits, scribes, holes and the stamp. The cope methods wrap each change to mCope in
 * PrepareToEdit/ResolveEdits and end with RefreshCopes, which pushes the cope into the profile
 * views and redoes the layout. The construction methods read mOriginalPiece and add to mSplits,
 * mScribes and the piece's Holes through GetProfileView. For WebFront and BotFlange faces, Y
 * values are mirrored against the profile height so they match the view's face coordinates.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using TALLENEX.Shared.Geometry;
using System.Linq;
using TALLENEX.Shared.Utility;
using TALLENEX.DSTV;
using TALLENEX.StruCam;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Applications.Cam.Controls;

namespace TALLENEX.Applications.Cam
{
    // Represents a single piece that can be used by a CAM machine. Includes cut features and scribes.
	public partial class PieceView : IUnitsProvider
	{
        #region Private Methods - Copes
        //Check for Comment Block cuts
        private void ApplyCommentBlockCopes()
        {
            // Three passes run over the parsed lines. The first applies every pattern with
            // defaults. The second resets each listed variable to 0 and reapplies it. The third
            // writes the given values. So every reset is done before any real value is set, even
            // when several lines target the same side.
            if (mCopeCommentBlock != null && mCopeCommentBlock.Valid)
            {
                //Apply the comment copes.
                foreach (CopeCommentLine line in mCopeCommentBlock.ParsedCommentLines)
                    mCope.ApplyPatternWithDefaults(line.CopePatternID, line.CopeSide, true, 0.0);

                // Resets each named variable to zero. This pass and the next skip variables
                // silently when the pattern has no parameters on that side or no variable of that
                // name.
                foreach (CopeCommentLine line in mCopeCommentBlock.ParsedCommentLines)
                {
                    foreach (Tuple<string, double> var in line.CopeVariables)
                    {
                        // Parameters are looked up per variable. They are null when the pattern
                        // did not end up on this side.
                        CopeParameters parameters = mCope.GetParametersImplementingPattern(line.CopeSide, line.CopePatternID);
                        string varname = var.Item1;
                        if (parameters != null && parameters.Variables.ContainsKey(varname))
                        {
                            CopeVariable variable = parameters.Variables[varname];
                            // Each single variable change is its own edit: it is prepared, pushed
                            // to the piece by ApplyVariablesToPiece, then resolved.
                            mCope.PrepareToEdit();
                            variable.SetValue(0.0);
                            parameters.ApplyVariablesToPiece();
                            mCope.ResolveEdits(false);
                        }
                    }
                }
                // Writes the values from the comment lines over the zeroed variables.
                foreach (CopeCommentLine line in mCopeCommentBlock.ParsedCommentLines)
                {
                    foreach (Tuple<string, double> var in line.CopeVariables)
                    {
                        CopeParameters parameters = mCope.GetParametersImplementingPattern(line.CopeSide, line.CopePatternID);
                        string varname = var.Item1;
                        if (parameters != null && parameters.Variables.ContainsKey(varname))
                        {
                            // Item2 holds the value parsed for the variable named by Item1.
                            double varvalue = var.Item2;
                            CopeVariable variable = parameters.Variables[varname];
                            mCope.PrepareToEdit();
                            variable.SetValue(varvalue);
                            parameters.ApplyVariablesToPiece();
                            mCope.ResolveEdits(false);
                        }
                    }
                }
            }
            // Runs whether or not a valid block exists. A null control only updates the profile
            // views and the layout, not the 3D view.
            RefreshCopes(null);
        }
        /// <summary>
        /// Matches library cope patterns against the contour edges on one cope side. Whatever does
        /// not match ends up as an unknown cut for that face.
        /// </summary>
        public void AutoDetectCopeFromContours(CopeSide copeSide)
        {
            // These edge lists are changed in place below and are handed to the pattern matcher
            // and to AddMatchedParameters.
            Dictionary<FaceType, List<Edge2D>> pieceEdges = mCope.ExtractCopeEdgesAndValidateEditable(copeSide);

            // ignore edges that are length 0
            foreach (List<Edge2D> edges in pieceEdges.Values)
            {
                // After RemoveAt, the next edge slides into slot i, so i is stepped back to look
                // at it again. Example: for [a, 0-length, 0-length, b], i=1 removes one, i returns
                // to 0 and then 1, and the second zero-length edge is removed as well.
                for (int i = 0; i < edges.Count; i++)
                {
                    if (edges[i].DirectionVector.Length() == 0)
                    {
                        edges.RemoveAt(i);
                        i--;
                    }
                }
            }


            // Every face starts at offset 0. The convex and concave lists start as copies of the
            // edges found. After each match the code below compares or rebuilds them from
            // pieceEdges or concaveFaceEdges.
            Dictionary<FaceType, int> faceOffsetIndicies = new Dictionary<FaceType, int>();
            Dictionary<FaceType, List<Edge2D>> convexFaceEdges = new Dictionary<FaceType, List<Edge2D>>();
            Dictionary<FaceType, List<Edge2D>> concaveFaceEdges = new Dictionary<FaceType, List<Edge2D>>();
            foreach (FaceType face in pieceEdges.Keys)
            {
                faceOffsetIndicies[face] = 0;
                convexFaceEdges[face] = new List<Edge2D>();
                convexFaceEdges[face].AddRange(pieceEdges[face]);
                concaveFaceEdges[face] = new List<Edge2D>();
                concaveFaceEdges[face].AddRange(pieceEdges[face]);
            }

            // Top/Bot are flange sides. On these, conflicts are not checked and the pattern loop
            // repeats.
            bool isFlanges = (copeSide == CopeSide.Top || copeSide == CopeSide.Bot);

            bool foundNewMatch = false;
            int patternsFoundMatching = 0;
            List<CopePattern> appliedPatterns = new List<CopePattern>();
            // On web sides the body runs once. On flange sides it repeats until a full pass over
            // the library finds no match, so a pattern can match again in a later pass.
            do
            {
                foundNewMatch = false;

				// try all the patterns, skipping unknowns
				foreach (CopePattern cpPat in CopeLibrary.AllPatterns.Values)
				{
					// A pattern is tried only if it is not an unknown cut and supports both this
					// shape type and this cope side.
					if (cpPat.IsUnknownCutPattern()) continue;

					if (!cpPat.SupportsShapeType(this.ShapeType))
					{
						continue;
					}

					if (!cpPat.SupportsCopeSide(copeSide))
					{
						continue;
					}

					bool conflicts = false;
					// On web sides a pattern is skipped when it conflicts with any pattern already
					// matched in this call.
					if (!isFlanges)
					{
						foreach (CopePattern appliedPattern in appliedPatterns)
						{
							if (cpPat.ConflictsWith(appliedPattern))
							{
								conflicts = true;
								break;
							}
						}
					}

					if (conflicts) continue;

					// When this returns true the pattern counts as matched, and the lists are
					// brought in line below.
					if (cpPat.MatchAndAddMissingOptionalEdges(faceOffsetIndicies, pieceEdges, convexFaceEdges, concaveFaceEdges, mCope, copeSide)) 
					{
						appliedPatterns.Add(cpPat);
						foundNewMatch = true;
						patternsFoundMatching++;
						// update list of concave edges (remove edges that were a part of the pattern)
						if (!isFlanges)
						{
							foreach (FaceType face in pieceEdges.Keys)
							{
								// Web sides: a convex list whose count differs from the face's
								// piece edges is refilled from pieceEdges.
								if (convexFaceEdges[face].Count != pieceEdges[face].Count)
								{
									convexFaceEdges[face].Clear();
									convexFaceEdges[face].AddRange(pieceEdges[face]);
								}
							}
						}
						else
						{
							// rebuild all the remaining list
							foreach (FaceType face in pieceEdges.Keys)
							{
								// Flange sides: each face's offset grows by the number of edge
								// patterns the match has on that face. Example: 3 edge patterns on
								// TopFlange move its offset from 0 to 3 for the next attempt.
								if (cpPat.ProfilePatterns.ContainsKey(face))
									faceOffsetIndicies[face] += cpPat.ProfilePatterns[face].EdgePatterns.Count;
							}
							// Convex lists are replaced by fresh copies of what remains in the
							// concave lists.
							foreach (FaceType face in concaveFaceEdges.Keys)
							{
								convexFaceEdges[face] = new List<Edge2D>();
								convexFaceEdges[face].AddRange(concaveFaceEdges[face]);
							}
						}

						// Logs the side, the first coping axis and the pattern ID of each match.
						if (Cope.DebugTextEnabled)
						{
							string debugText = copeSide + " " + cpPat.CopingAxes[0] + " matched: " + cpPat.ID;
							Debug.WriteLine(debugText);
						}
					}
					
				} 
				// if flanges are involved go through the whole list of patterns again, because of Left/Right patterns sharing an edge on the flange.
			} while (isFlanges && foundNewMatch);

            // add unknowns for all the remaining faces
            foreach (FaceType faceType in Cope.AllFaces)
            {
                // Flange faces are skipped on pieces without flanges.
                if ((faceType == FaceType.TopFlange || faceType == FaceType.BotFlange) && !HasFlanges()) continue;

                FaceType face = faceType;
                CopeSpan span = CopeSpan.Unknown;
                int edgeCount = 0;
                {
                    // Flange sides: unmatched concave edges count toward edgeCount, and a face
                    // without Mid parameters is marked Mid, meaning unmatched.
                    if (copeSide == CopeSide.Top || copeSide == CopeSide.Bot)
                    {
                        if (concaveFaceEdges.ContainsKey(face))
                            edgeCount += concaveFaceEdges[face].Count;

                        bool isMid = (mCope.GetParametersForFace(copeSide, face, CopeSpan.Mid) != null);
                        if (!isMid)
                        {
                            span = CopeSpan.Mid;
                        }
                    }
                    else // web cope side
                    {
                        // Web sides: a face with Full parameters counts as covered. With neither
                        // Top nor Bot it is Full, with only Top it is Bot, and with only Bot it is
                        // Top. With both Top and Bot it stays Unknown.
                        bool isFull = (mCope.GetParametersForFace(copeSide, face, CopeSpan.Full) != null);
                        bool isTop = (mCope.GetParametersForFace(copeSide, face, CopeSpan.Top) != null);
                        bool isBot = (mCope.GetParametersForFace(copeSide, face, CopeSpan.Bot) != null);

                        if (!isFull)
                        {
                            if (!isTop && !isBot)
                                span = CopeSpan.Full;
                            if (isTop && !isBot)
                                span = CopeSpan.Bot;
                            if (!isTop && isBot)
                                span = CopeSpan.Top;
                        }

                        edgeCount = 0;
                        // On Left/Right, edges that lie along the piece end (X within tolerance of
                        // 0 for Left or PieceLength for Right at both ends) are not counted. Arc
                        // edges are always counted.
                        if (Cope.LeftRightSides.Contains(copeSide))
                        {
                            if (concaveFaceEdges.ContainsKey(face))
                            {
                                double endPos = (copeSide == CopeSide.Left) ? 0.0 : PieceLength;
                                foreach (var edge in concaveFaceEdges[face])
                                {
                                    bool isArc = (edge is ArcEdge2D);
                                    bool isEOP = !isArc && CopeLibrary.PosWithinEndOfPieceTolerence(edge.StartVertex.Position.X, endPos)
                                        && CopeLibrary.PosWithinEndOfPieceTolerence(edge.EndVertex.Position.X, endPos);
                                    if (!isEOP)
                                        edgeCount++;
                                }
                            }
                        }
                        else
                        {
                            // Takes the number of faces in the dictionary, not the number of
                            // edges.
                            edgeCount = concaveFaceEdges.Count;
                        }
                    }
                }

                // A missing span or leftover edges makes this face fall back to an unknown cut.
                if (span != CopeSpan.Unknown || (edgeCount > 0))
                {
                    if (span != CopeSpan.Unknown)
                        System.Diagnostics.Debug.WriteLine(copeSide + " failed to match: " + face + "|" + span + ". Setting all on this side to unknown.");
                    else
                        System.Diagnostics.Debug.WriteLine(copeSide + " " + face + " has " + edgeCount + " unmatched edges. Setting all on this side to unknown.");

                    // fall back to unknowns
                    CopePattern copePat = CopeLibrary.Impl.GetUnknownCutPatternFor(face, CopeSpan.Full);
                    // The unknown pattern is always asked for with CopeSpan.Full, whatever span
                    // was found. Without one in the library, detection stops with an exception.
                    if (copePat == null)
                    {
                        throw new Exception("PieceView::AutoDetectCopeFromContours - Library does not contain unknown cut for " + face + " | " + span);
                    }
                    // The unknown cut is placed at a zero offset with no extra data and index -1.
                    CopeParameters foundParameters = new CopeParameters(this.mCope, copePat, copeSide, Vector2.Zero, null, -1);

                    // Offsets are reset to 0 for every face, so the unknown cut is added from the
                    // start of the edge lists.
                    faceOffsetIndicies.Clear();
                    foreach (FaceType faceInDic in pieceEdges.Keys)
                        faceOffsetIndicies[faceInDic] = 0;
                    mCope.AddMatchedParameters(foundParameters, faceOffsetIndicies, pieceEdges, false);
                }
            }
        }
        // Used when no external contours exist
        private void ConvertHeaderMitresToCopes()
        {
            // Used only when the piece has no external contours. Otherwise the copes come from the
            // contours.
            if (!mOriginalPiece.HasExternalContours)
            {
                // Puts the no-cut pattern on all four sides in one edit. Each ID is built by
                // joining IDNone, the face and the span.
                mCope.PrepareToEdit();
                mCope.ApplyPatternWithDefaults(CopeLibrary.IDNone + FaceType.WebFront + CopeSpan.Top, CopeSide.Left, true, 0.0);
                mCope.ApplyPatternWithDefaults(CopeLibrary.IDNone + FaceType.WebFront + CopeSpan.Top, CopeSide.Right, true, 0.0);
                mCope.ApplyPatternWithDefaults(CopeLibrary.IDNone + FaceType.WebFront + CopeSpan.Mid, CopeSide.Top, true, 0.0);
                mCope.ApplyPatternWithDefaults(CopeLibrary.IDNone + FaceType.WebFront + CopeSpan.Mid, CopeSide.Bot, true, 0.0);
                mCope.ResolveEdits(false);

                double leftWebMitreAngle, righWebtMitreAngle, leftFlangeMitreAngle, righFlangetMitreAngle;
                // The header mitres are then turned into skew-cut copes on the left and right
                // ends.
                PieceMitresToWebFlangeSkewAngles(mOriginalPiece, out leftWebMitreAngle, out righWebtMitreAngle, out leftFlangeMitreAngle, out righFlangetMitreAngle);
                HeaderMitreToCope(CopeSide.Left, leftWebMitreAngle, leftFlangeMitreAngle);
                HeaderMitreToCope(CopeSide.Right, righWebtMitreAngle, righFlangetMitreAngle);
                RefreshCopes(null);
            }
        }
        
        // Routine to Setup a Mitre into a skewcut
        private void HeaderMitreToCope(CopeSide copeSide, double webMitreAngle, double flangeMitreAngle)
        {
			// Both angles at 0 leave the side with the copes it already has.
			if (webMitreAngle != 0.0 || flangeMitreAngle != 0.0)
            {
                // Each angle must lie strictly between -90 and 90. For example, 90 is rejected, an
                // error box is shown and no mitre cope is applied.
                if (webMitreAngle >= 90.0 || webMitreAngle <= -90.0 || flangeMitreAngle >= 90.0 || flangeMitreAngle <= -90.0)
                {
                    MessageBox.Show(CamViewerStrings.CopeInvalidSkewCutAngleHeaderCaption, CamViewerStrings.CopeInvalidParametersCaption, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                else
                {
                    // Plates use the IDEndMitreB pattern. Only IDEndMitre also takes the flange
                    // angle further down.
                    string matchText = (OriginalPiece.IsAPlate()) ? CopeLibrary.IDEndMitreB : CopeLibrary.IDEndMitre;
                    mCope.PrepareToEdit();
                    mCope.ApplyPatternWithDefaults(matchText, copeSide, true, 0.0);
                    mCope.ResolveEdits(false);
                    // The parameters are found again after the edit. If the pattern did not apply,
                    // no angles are set.
                    CopeParameters parameters = mCope.GetParametersImplementingPattern(copeSide, matchText);
                    if (parameters != null)
                    {
                        mCope.PrepareToEdit();
                        // The first angle variable takes the web angle, in its own edit.
                        mCope.SetVariable(parameters, CopeLibrary.AngleVariableNames[0], webMitreAngle);
                        mCope.ResolveEdits(false);

                        if (matchText == CopeLibrary.IDEndMitre)
                        {
                            mCope.PrepareToEdit();
                            mCope.SetVariable(parameters, CopeLibrary.AngleVariableNames[1], flangeMitreAngle);
                            mCope.ResolveEdits(false);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Index 0 of the mitre arrays is the left end and index 1 the right. Web angles are
        /// negated and flange angles pass through unchanged. Example: WebMitres[0]=15 gives a left
        /// web skew of -15.
        /// </summary>
        private void PieceMitresToWebFlangeSkewAngles(TALLENEX.StruCam.Piece piece, out double leftWebMitreAngle, out double righWebtMitreAngle,
            out double leftFlangeMitreAngle, out double righFlangetMitreAngle)
        {
            leftWebMitreAngle = -piece.WebMitres[0];
            righWebtMitreAngle = -piece.WebMitres[1];
            leftFlangeMitreAngle = piece.FlangeMitres[0];
            righFlangetMitreAngle = piece.FlangeMitres[1];
        }

        /// <summary>
        /// The reverse of PieceMitresToWebFlangeSkewAngles. Running both brings back the original
        /// mitre values.
        /// </summary>
        private void WebFlangeSkewAnglesToToPieceMitres(TALLENEX.StruCam.Piece piece, double leftWebMitreAngle, double righWebtMitreAngle,
            double leftFlangeMitreAngle, double righFlangetMitreAngle)
        {
            // Negate web angles due to an orientation issue
            piece.WebMitres[0] = -leftWebMitreAngle;
            piece.WebMitres[1] = -righWebtMitreAngle; 
            piece.FlangeMitres[0] = leftFlangeMitreAngle;
            piece.FlangeMitres[1] = righFlangetMitreAngle;
        }
        public void RefreshCopes(CamControl camControl)
        {
            // Does nothing before the cope exists.
            if (mCope != null)
            {
                // Note: mCope.RefreshCopes is more thorough than CamControl.ApplyEdits, but adds Undo/Redos.
                mCope.ApplyToProfileView();
                RefreshLayout();
                // A control is optional. When one is given, it also marks the solid as edited,
                // reports moved features and redraws the 3D view.
                if (camControl != null)
                {
                    camControl.SolidUpdater.FlagPieceEdited();
                    camControl.OnAllFeaturesMoved();
                    camControl.Invalidate3DView();
                }
            }
        }
        #endregion

        #region Private Methods - Scribes

        // Helper function to crate a profile
        private void GatherStruCamProfileData(FaceType faceType, ReadOnlyCollection<Profile> profiles, double profileYSize, out List<List<Vector2>> profilePoints,
            out List<List<Bevel2D>> profileBevels, out List<Profile.ProfileType> profileTypes, out List<ScribeType> scribeTypes)
        {
            // Fills four parallel lists with one entry per contour. Index i in each list describes
            // the same contour.
            profilePoints = new List<List<Vector2>>();
            profileBevels = new List<List<Bevel2D>>();
            profileTypes = new List<Profile.ProfileType>();
            scribeTypes = new List<ScribeType>();

            // In TALLENEX's face coordinate systems for ProfileViews, all contours should have a clockwise winding order
            Profile.WindingOrder ac_orientation = Profile.WindingOrder.Clockwise;

            // First pass: only contours already in clockwise order, and only when the piece has
            // external contours.
            if (mOriginalPiece.HasExternalContours && profiles != null && profiles.Count > 0)
            {
                // flipYAxis is used because the assumptions are wrong for FlanceFace and BotFlange.
                // Instead of fixing them everywhere (such as profile drawing), the points are simply flipped in the Y-axis.
                // They could be incorrectly clockwise, but the simple flip of Y axis actually fixes the orientation issue.
                bool flipYAxis = (faceType == FaceType.WebFront || faceType == FaceType.BotFlange);
                // For right square angles the flipped flange is TopFlange instead of BotFlange.
                if (ShapeType == ShapeType.RightSquareAngle)
                {
                    flipYAxis = (faceType == FaceType.WebFront || faceType == FaceType.TopFlange);
                }
                foreach (var profile in profiles)
                {
                    if (profile.ContourDirection == ac_orientation)
                    {
                        List<Vector2> points;
                        List<Bevel2D> bevels;
                        StruCamProfileToPointsAndBevels(profile, profileYSize, flipYAxis, out points, out bevels);
                        profileTypes.Add(profile.ProfileTypeSetting);
                        scribeTypes.Add(profile.ScribeProfileType);
                        profileBevels.Add(bevels);
                        profilePoints.Add(points);
                    }
                }
            }
            else
            {
                // Without contours, one rectangle the size of the face is made up as the external
                // profile.
                Vector2 profileSize = GetProfileSizeForUndefinedFace(faceType);
                double topY = 0;
                double botY = profileSize.Y;

                if (faceType == FaceType.TopFlange || faceType == FaceType.BotFlange)
                {
                    // if the top flange is not the largest, we need to center it relative to the web
                    if (ShapeType == ShapeType.AsymmetricBeamSection)
                    {
                        // Centres a narrower flange inside the section width. Example: width 300
                        // and flange 200 give topY 50 and botY 250.
                        topY = 0.5 * (mOriginalPiece.Section.Width - profileSize.Y); 
                        botY = topY + profileSize.Y;
                    }
                }

                var points = new List<Vector2>();
                var bevels = new List<Bevel2D>();

                // Corners in order (0,top), (0,bot), (X,bot), (X,top).
                points.Add(new Vector2(0.0, topY));
                points.Add(new Vector2(0.0, botY));
                points.Add(new Vector2(profileSize.X, botY));
                points.Add(new Vector2(profileSize.X, topY));

                // Two bevels per point, 8 for the 4 corners, matching the two bevels per point
                // made by StruCamProfileToPointsAndBevels.
                for (int i = 0; i < 2 * 4; i++) bevels.Add(new Bevel2D());

                profileTypes.Add(TALLENEX.StruCam.Profile.ProfileType.External);
                scribeTypes.Add(TALLENEX.StruCam.ScribeType.Unknown);
                profileBevels.Add(bevels);
                profilePoints.Add(points);
            }

            // Second pass: contours in the other winding order, whether or not the piece has
            // external contours. They come after every clockwise contour or the made-up rectangle.
            if (profiles != null && profiles.Count > 0)
            {
                bool flipYAxis = (faceType == FaceType.WebFront || faceType == FaceType.BotFlange);
                if (ShapeType == ShapeType.RightSquareAngle)
                {
                    flipYAxis = (faceType == FaceType.WebFront || faceType == FaceType.TopFlange);
                }
                foreach (var profile in profiles)
                {
                    if (profile.ContourDirection != ac_orientation)
                    {
                        Profile.WindingOrder stru_camOrientation = profile.ContourDirection;
                        // Each contour is set to clockwise while it is read, and its own winding
                        // is set back afterwards.
                        profile.SetRotation(ac_orientation);

                        List<Vector2> points;
                        List<Bevel2D> bevels;
                        StruCamProfileToPointsAndBevels(profile, profileYSize, flipYAxis, out points, out bevels);
                        profileTypes.Add(profile.ProfileTypeSetting);
                        scribeTypes.Add(profile.ScribeProfileType);
                        profileBevels.Add(bevels);
                        profilePoints.Add(points);

                        profile.SetRotation(stru_camOrientation);
                    }
                }
            }

        }

        // Helper function which converts the StruCAM profiles to the desired 2D points and bevels.
        private void StruCamProfileToPointsAndBevels(Profile profile, double profileSizeY, bool flipPoints,
            out List<Vector2> points, out List<Bevel2D> bevels)
        {
            // Mirroring Y reverses the winding, so the points are reversed first to keep it.
            // Example: with profileSizeY 300, a point at Y=20 becomes Y=280.
            if (flipPoints) profile.ReverseProfilePoints();
            if (flipPoints)
                points = profile.ProfilePoints.Select(x => new Vector2(x.X, profileSizeY - x.Y)).ToList();
            else
                points = profile.ProfilePoints.Select(x => new Vector2(x.X, x.Y)).ToList();

            // OPTION D - Extract Start and End bevels.
			bevels = new List<Bevel2D>();
            // Two bevels per point, first then second. They are read while the points are still
            // reversed, so they stay in step with the mirrored points.
            foreach(ProfilePoint pointScribe in profile.ProfilePoints)
            {
                bevels.Add(BevelFromProfilePoint(pointScribe, 0));
                bevels.Add(BevelFromProfilePoint(pointScribe, 1));
            }
            // Reverses the points back so the profile is left unchanged.
            if (flipPoints) profile.ReverseProfilePoints();
        }

        /// <summary>
        /// Index 0 gives the first bevel and any other index the second. A point without bevel data
        /// gives a default Bevel2D.
        /// </summary>
        private Bevel2D BevelFromProfilePoint(ProfilePoint p, int bevelIndex)
        {
            Bevel2D curentBevel = new Bevel2D();
            if (p.HasBevelData)
            {
                if (bevelIndex == 0)
                {
                    curentBevel = new Bevel2D(p.FirstBevel.X, p.FirstBevel.Y, false);
                }
                else
                {
                    curentBevel = new Bevel2D(p.SecondBevel.X, p.SecondBevel.Y, false);
                }
            }
            return curentBevel;
        }
      
        // Returns size of face when undefined (used when TopFlangeUse = TopFlangeUseType.Undefined in Flange-type sections).
        private Vector2 GetProfileSizeForUndefinedFace(FaceType faceType)
        {
            // X is the piece length. Y is the flange width for flange faces and the section depth
            // for the web.
            double xSize = (float)mPieceLength;
            double ySize;
            if (faceType == FaceType.BotFlange || faceType == FaceType.TopFlange)
            {
                ySize = mOriginalPiece.Section.Width; //Sections with flanges
                if (ShapeType == ShapeType.AsymmetricBeamSection)
                {
                    // Note: Asymmetric Beams have a normal MetalSection, which uses section.Width for both flanges.
                    // The Asymmetric Beam Flange sizes are stored in Section.Parameters. 
                    // In strucad, Parameters[1] is the Size of the Upper flange and Parameters[2] is the size of the Lower flange.
                    if (faceType == FaceType.TopFlange)
                    {
                        // Asymmetric beams take the top flange size from Parameters[1] and the
                        // bottom flange size from Parameters[2].
                        ySize = mOriginalPiece.Section.Parameters[1];
                    }
                    else if (faceType == FaceType.BotFlange)
                    {
                        ySize = mOriginalPiece.Section.Parameters[2];
                    }
                }
            }
            else
            {
                ySize = mOriginalPiece.Section.Depth; //Section web
            }

			return new Vector2(xSize, ySize);
		}
		
        // Gets the default profile size 
		private Vector2 GetDefaultProfileSize(Profile profile)
        {
            // X is the width of the profile bounds. Y is the face depth, or the flange parameter
            // on asymmetric beams.
            double minX, minY, maxX, maxY;
            profile.GetProfileBounds(out minX, out minY, out maxX, out maxY);

            double ySize = profile.GetDepthOfFace();
            if (ShapeType == ShapeType.AsymmetricBeamSection)
            {
                // Note: Asymmetric Beams have a normal MetalSection, which uses section.Width for both flanges.
                // The Asymmetric Beam Flange sizes are stored in Section.Parameters. 
                // In strucad, Parameters[1] is the Size of the Upper flange and Parameters[2] is the size of the Lower flange.
                if (profile.Face == TALLENEX.StruCam.Face.TopFlange)
                {
                    ySize = mOriginalPiece.Section.Parameters[1];
                }
                else if (profile.Face == TALLENEX.StruCam.Face.BottomFlange)
                {
                    ySize = mOriginalPiece.Section.Parameters[2];
                }
            }

            //  GetDepthOfFace appearsto be setup to be incompatable with GetProfileBounds in rotated sections

            return new Vector2(maxX - minX, ySize);
        }
		
        // The size bounds of a profile.
        private Vector2 GetProfileBoundsSize(Profile profile)
        {
            // The width and height of the profile's bounding box.
            double minX, minY, maxX, maxY;
            profile.GetProfileBounds(out minX, out minY, out maxX, out maxY);
            return new Vector2(maxX - minX, maxY - minY);
        }
        #endregion
        #region Private Methods - Construction
        // Helper function to setup Splits
        private void ConstructSplits()
        {
            // Each SL polyline becomes one Split on its face. Lines on faces with no profile view
            // are skipped.
            foreach (SLPolyLine splitLine in mOriginalPiece.SLPolyLines)
            {
                FaceType face = ConvertFaceType(splitLine.Face);
                ProfileView profileView = GetProfileView(face);
                if (profileView != null)
                {


                    // These faces use mirrored Y, measured from the profile height.
                    bool isWebOrFlangeBot = (profileView.FaceType == FaceType.WebFront || profileView.FaceType == FaceType.BotFlange); 

                    /*
                     * Note - if isWebOrFlangeBot, we need to do acrobatics to the StruCAM system and go around to the front, otherwise our
                     * profile appears from XD's perspective at slPolyLine.SLPoints[i].Point.Y and not profileSizeY - slPolyLine.SLPoints[i].Point.Y
                     * */
                    Split split = new Split(this, face);
                    List<Vector2> points;
                    if (isWebOrFlangeBot)
                    {
                        // Example: profile height 300 and a split point at Y=40 give Y=260 in the
                        // view.
                        points = splitLine.SLPoints.Select(x => new Vector2(x.Point.X, profileView.ProfileSize.Y - x.Point.Y)).ToList();
                    }
                    else
                    {
                        points = splitLine.SLPoints.Select(x => new Vector2(x.Point.X, x.Point.Y)).ToList();
                    }
                    

                    // points[i] was built from SLPoints[i], so the converted positions stay in
                    // order with radius and power.
                    for (int i = 0; i < splitLine.SLPoints.Count; i++)
                    {

                        DstvUtility.SLPowerCode powerCode = DstvUtility.SLPowerCode.FullPower;
                        // A point not set to full power is cut at half power.
                        if (!splitLine.SLPoints[i].FullPower)
                        {
                            powerCode = DstvUtility.SLPowerCode.HalfPower;
                        }
                        SplitPoint slpw = new SplitPoint(points[i], splitLine.SLPoints[i].Radius, powerCode);
                        split.Points.Add(slpw);
                    }

                    mSplits.Add(split);
                }
            }
        }

        // Helper function to setup Scribes
        private void ConstructScribes()
        {
            // all unscribed fittings without a group
            var allUngrouped = new List<Fitting>();
            // Starts with every fitting. Those found in a group are removed, so only ungrouped
            // ones stay.
            allUngrouped.AddRange(mOriginalPiece.Fittings);

            // add any scribed with groups
            List<FittingGroup> fittingGroups = mOriginalPiece.FittingGroups;
            foreach (FittingGroup fittingGroup in fittingGroups)
            {
                // Empty groups make no scribe.
                if (fittingGroup.Fittings.Count > 0)
                {
                    // Setup the type of scribe...
                    Scribe.GroupType groupType = Scribe.GroupType.Default;
                    ScribeData scribeData = null;
                    // Weld and layout marking groups take their data only if Data has the matching
                    // type. If not, the scribe stays Default with no data.
                    if (fittingGroup.TypeOfGroup == FittingGroup.GroupType.WeldMarking)
                    {
                        var weldMarkingData = fittingGroup.Data as FittingGroupWeldMarkingData;
                        if(weldMarkingData != null)
                        {
                            groupType = Scribe.GroupType.WeldMarking;
                            scribeData = new ScribeWWeldMarkingData(weldMarkingData.WeldGuid, weldMarkingData.PrimaryGuid, weldMarkingData.SecondaryGuid);
                        }
                    }
                    else if (fittingGroup.TypeOfGroup == FittingGroup.GroupType.LayoutMarking)
                    {
                        var layoutMarkingData = fittingGroup.Data as FittingGroupLayoutMarkingData;
                        if(layoutMarkingData != null)
                        {
                            groupType = Scribe.GroupType.LayoutMarking;
                            scribeData = new ScribeLayoutMarkingData(layoutMarkingData.PrimaryGuid, layoutMarkingData.SecondaryGuid);
                        }
                    }
                    else if (fittingGroup.TypeOfGroup == FittingGroup.GroupType.Default)
                    {
                        groupType = Scribe.GroupType.Default;
                    }
                    
                    // The first fitting's face is used for the whole group.
                    FaceType face = ConvertFaceType(fittingGroup.Fittings[0].Face);
                    Scribe scribe = new Scribe(groupType, this, face, scribeData);
                    foreach (Fitting fitting in fittingGroup.Fittings)
                    {
                        // Removing it here keeps the fitting from also becoming a separate scribe
                        // below.
                        allUngrouped.Remove(fitting); //Remove this scribe piece if already added to a scribe group.
                        AddFittingToScribe(scribe, fitting);
                    }
                    // The first fitting decides the mark type: a Scribe mark becomes Punch and any
                    // other becomes Powder.
                    scribe.TypeOfProfileMark = fittingGroup.Fittings[0].TypeOfProfileMark == Fitting.ProfileMarkType.Scribe ? 
                        Scribe.ProfileMarkType.Punch : Scribe.ProfileMarkType.Powder;
                    mScribes.Add(scribe);
                }
            }

            //setup all the ungrouped scribes
            foreach (Fitting fitting in allUngrouped)
            {
                FaceType face = ConvertFaceType(fitting.Face);
                Scribe scribe = new Scribe(Scribe.GroupType.Default, this, face, null);
                scribe.TypeOfProfileMark = fitting.TypeOfProfileMark == Fitting.ProfileMarkType.Scribe ? Scribe.ProfileMarkType.Punch : Scribe.ProfileMarkType.Powder;
                AddFittingToScribe(scribe, fitting);
                mScribes.Add(scribe);
            }
        }

        // Helper function to add a scribe profile to a StruCAD scribe.
		private void AddFittingToScribe(Scribe scribe, Fitting fitting)
        {
            // Fittings on a face with no profile view are dropped.
            FaceType face = ConvertFaceType(fitting.Face);
            ProfileView profileView = GetProfileView(face);
            if (profileView != null)
            {
                ScribePart scribePart = new ScribePart(scribe);
                //2013.11.20 - Switch for flange face need to flip Y
                bool isWebOrFlangeBot = (profileView.FaceType == FaceType.WebFront || profileView.FaceType == FaceType.BotFlange);

                // Text is added only when the mark has a name that is neither null nor empty. Its
                // Y is mirrored on web and bottom flange faces.
                if (fitting.MarkName != null && fitting.MarkName != string.Empty)
                {
                    scribePart.Text = new ScribeText(scribePart);
                    scribePart.Text.Name = fitting.MarkName;
                    scribePart.Text.Position = new Vector2(fitting.X, isWebOrFlangeBot ? profileView.ProfileSize.Y - fitting.Y : fitting.Y);
                    scribePart.Text.Angle = fitting.Angle;
                    scribePart.Text.Height = fitting.Height;
                }

                // Contours are cloned so the flip does not change the source fitting.
                foreach (var slPart in fitting.Contours)
                {
                    var slPart_Composite_Cloned = (ScribeContour)slPart.Clone();

                    if (isWebOrFlangeBot) slPart_Composite_Cloned.FlipInFaceYAxis(false);

                    scribePart.Contour = slPart_Composite_Cloned;
                }
                // The part is added even when the fitting has no text and no contours.
                scribe.Parts.Add(scribePart);
            }


		}
		
        //Setup Holes
        private void ConstructHoles()
        {
            // group all ungrouped holes into a temporary group
            List<Hole> ungroupedStamps = new List<Hole>();
            // Starts with every hole. Grouped ones are removed, so the later loop handles only the
            // ungrouped holes and stamps.
            ungroupedStamps.AddRange(mOriginalPiece.HoleList);

            List<HoleGroup> originHoleGroups = mOriginalPiece.HoleGroups;
            foreach (HoleGroup origHoleGroup in originHoleGroups)
            {
                // Empty groups are skipped.
                if (origHoleGroup.Holes.Count > 0)
                {
                    var tempGroup = new List<HoleView>();

                    foreach (Hole hole in origHoleGroup.Holes)
                    {
                        ungroupedStamps.Remove(hole);

                        // A stamp is not a hole view. It only sets the stamp position and face,
                        // without flipping Y, and a later stamp overwrites an earlier one.
                        if (hole.IsStamp)
                        {
                            FaceType face = StruCamFaceToFaceType[hole.Face];
                            mStampPosition = new Vector2(hole.X, hole.Y);
                            mStampFace = face;
                        }
                        else
                        {
                            // Converted holes go into the piece view's Holes and into a temporary
                            // group used for array detection. Holes that convert to null are left
                            // out.
                            var tempHole = CamHoleToHoleView(hole);
                            if (tempHole != null)
                            {
                                var pView = GetProfileView(tempHole.Face);
                                pView.ParentPieceView.Holes.Add(tempHole);
                                tempGroup.Add(tempHole);
                            }
                        }
                    }

                    // identify the holes in the real editable group to re-add
                    bool isHoleGroupArray = origHoleGroup.TypeOfGroup == HoleGroup.GroupType.Array;

                    HoleViewGroup centerHole;
                    FaceType groupFace;
                    Vector2 spacing;
                    var editTool = new HoleEditTool();
                    // Tries to fit the group's holes as a rectangular array. On success it gives
                    // the centre hole group that each hole is linked to.
                    bool fitAsRect = editTool.DetectHoleArrayGroupsFromHoleList(tempGroup, this, out centerHole,
                        out groupFace, out spacing);

                    if (fitAsRect)
                    {
                        //add the group to the holeview(s)
                        foreach (HoleView tempHole in tempGroup)
                        {
                            tempHole.Group = centerHole;
                        }
                    }
                }
            }

            // fill out the remaining individual holes & stamps
            foreach (Hole hole in ungroupedStamps)
            {
                if (hole.IsStamp)
                {
                    FaceType face = StruCamFaceToFaceType[hole.Face];
                    mStampPosition = new Vector2(hole.X, hole.Y);
                    mStampFace = face;
                }
                else
                {
                    var tempHole = CamHoleToHoleView(hole);
                    if (tempHole != null)
                    {
                        var pView = GetProfileView(tempHole.Face);
                        pView.ParentPieceView.Holes.Add(tempHole);
                    }
                }
            }
        }
        #endregion
    }
}
