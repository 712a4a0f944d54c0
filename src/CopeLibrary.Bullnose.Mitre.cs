/*
 * Registers cope patterns for a rounded bullnose web cut and for mitre end cuts, and supplies the
 * delegates each pattern calls back into. Each Build method fills the shared field
 * mBuildCopePattern with a new CopePattern, attaches face profile patterns, edge-component
 * expressions, mapped variables and delegates, and then registers it with AddPattern. For the
 * bullnose, the set delegate turns four variables (bottom span, top span, centre offset, radius)
 * into line widths, heights and arc angles, and the get delegate reverses that. The bounds
 * delegate limits each of those variables from plate limits and the other variables, and the match
 * delegate rejects web edges whose lines are not tangent to the arc within one degree. The mitre
 * patterns map angles directly onto line components and clamp them to ±89 degrees, and the
 * bevelled variant hands its bevel variables to shared bevel helpers.
 */
using System;
using System.Collections.Generic;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Utility;
using TALLENEX.Applications.Cam.Geometry;

namespace TALLENEX.Applications.Cam
{
    public partial class CopeLibrary
    {
        // G1F33 Rounded BullNose

        private void Build_Ficep_G1F33()
        {
            // The web edge sequence is line, arc, line; the component expressions below refer to
            // these by position as wf0, wf1 and wf2, and both web profile patterns share this one
            // list.
            List<EdgePattern> webCopedEdges = new List<EdgePattern>() { mEdgeLineSkewLeft, mArcEdgeLHalfOppositeQuadrantsACW, mEdgeLineSkewRight };
            ProfilePattern ppWFront = new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, webCopedEdges);
            ProfilePattern ppWRear = new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, webCopedEdges);
            // Component and name arrays for MapVariable: each span variable drives a width plus
            // the radius, and the function arrays bind named values to edge bound properties
            // listed again in the matching name arrays.
            string[] arcCompValues = new string[] { BullNoseComponentArcRadius };
            string[] topCompValues = new string[] { BullNoseComponentTopWidth, BullNoseComponentArcRadius };
            string[] topCompFunction = new string[] { "sideOrigin=wf0.BoundsSideOrigin", "topStartX=wf0.boundsEdgeStartX", "topEndY=wf0.boundsEdgeStartY" };
            string[] topSpanNames = new string[] { "sideOrigin", "topStartX", "topEndY" };
            string[] botCompValues = new string[] { BullNoseComponentBotWidth, BullNoseComponentArcRadius };
            string[] botCompFunction = new string[] { "botEndX=wf2.boundsEdgeEndX", "botStartY=wf2.boundsEdgeEndY" };
            string[] botSpanNames = new string[] { "sideOrigin", "botEndX", "botStartY" };
            string[] centreYCompValues = new string[] { BullNoseComponentCentreY };
            string[] centreYCompValuesFunction = new string[] { "arcCentreY=wf1.boundsArcCentreY", "botEndY=wf2.boundsEdgeEndY" };
            string[] centreYNames = new string[] { "arcCentreY", "botEndY" };
            // Defaults: both spans start at the default notch size, the centre offset at 0.5, and
            // the radius at twice the notch size (held in camSpanBot despite its name).
            double camSide = mDefaultNotchSize;
            double camSpanBot = mDefaultNotchSize * 2;
            double camCentreY = 0.5;

            // The first pattern covers mProfilesB with the two web faces only; the second pattern
            // below repeats the same component and variable setup for mProfilesIU.
            mBuildCopePattern = new CopePattern(IDFicepG1F33_B, CutTypeFlags.RoundedBullnose, mProfilesB, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(ppWFront);
            mBuildCopePattern.AddProfilePattern(ppWRear);
            // The top width is the negated x of wf0, so it is measured in the opposite direction
            // to the bottom width read from wf2.
            mBuildCopePattern.AddEdgeComponents(BullNoseComponentTopWidth + "=-wf0.x");
            mBuildCopePattern.AddEdgeComponents(BullNoseComponentTopHeight + "=wf0.y");
            mBuildCopePattern.AddEdgeComponents(BullNoseComponentBotWidth + "=wf2.x");
            mBuildCopePattern.AddEdgeComponents(BullNoseComponentBotHeight + "=wf2.y");
            mBuildCopePattern.AddEdgeComponents(BullNoseComponentArcAngleStart + "=wf1.arcAngleS");
            mBuildCopePattern.AddEdgeComponents(BullNoseComponentArcAngleEnd + "=wf1.arcAngleE");
            mBuildCopePattern.AddEdgeComponents(BullNoseComponentArcRadius + "=wf1.radius");
            mBuildCopePattern.AddEdgeComponents(BullNoseComponentCentreY + "=wf1.y");
            // The function arrays are added after the plain components they sit alongside.
            mBuildCopePattern.AddEdgeComponents(botCompFunction);
            mBuildCopePattern.AddEdgeComponents(topCompFunction);
            mBuildCopePattern.AddEdgeComponents(centreYCompValuesFunction);
            // The last two arguments are 0 and false for every mapping here; only the default
            // value and the driven components differ between variables.
            mBuildCopePattern.MapVariable(SpanVariableNames[0], camSide, botCompValues, botSpanNames, 0, false); // bot span
            mBuildCopePattern.MapVariable(SpanVariableNames[1], camSide, topCompValues, topSpanNames, 0, false);
            mBuildCopePattern.MapVariable(SpanVariableNames[2], camCentreY, centreYCompValues, centreYNames, 0, false);
            mBuildCopePattern.MapVariable(RadiusVariableNames[0], camSpanBot, arcCompValues, 0, false);
            // Bounds, get/set and match delegates are wired after all components and variables
            // exist, since the delegates look components up by name.
            mBuildCopePattern.AddDelegateVariableBounds(new DelegateVariableBounds(DelegateBounds_G1F33));
            mBuildCopePattern.AddDelegateGetAndSet(new DelegateVariableGet(DelegateGet_G1F33), new DelegateVariableSet(DelegateSet_G1F33));
            mBuildCopePattern.AddDelegateMatch(new DelegateCopeMatch(DelegateMatch_G1F33), null);
            AddPattern(mBuildCopePattern);

            // Same web setup as above, plus top and bottom flange profiles that each expect a
            // single vertical-down line; ppWFront and ppWRear are the same objects already added
            // to the first pattern.
            mBuildCopePattern = new CopePattern(IDFicepG1F33_IU, CutTypeFlags.RoundedBullnose, mProfilesIU, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(ppWFront);
            mBuildCopePattern.AddProfilePattern(ppWRear);
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddEdgeComponents(BullNoseComponentTopWidth + "=-wf0.x");
            mBuildCopePattern.AddEdgeComponents(BullNoseComponentTopHeight + "=wf0.y");
            mBuildCopePattern.AddEdgeComponents(BullNoseComponentBotWidth + "=wf2.x");
            mBuildCopePattern.AddEdgeComponents(BullNoseComponentBotHeight + "=wf2.y");
            mBuildCopePattern.AddEdgeComponents(BullNoseComponentArcAngleStart + "=wf1.arcAngleS");
            mBuildCopePattern.AddEdgeComponents(BullNoseComponentArcAngleEnd + "=wf1.arcAngleE");
            mBuildCopePattern.AddEdgeComponents(BullNoseComponentArcRadius + "=wf1.radius");
            mBuildCopePattern.AddEdgeComponents(BullNoseComponentCentreY + "=wf1.y");
            mBuildCopePattern.AddEdgeComponents(botCompFunction);
            mBuildCopePattern.AddEdgeComponents(topCompFunction);
            mBuildCopePattern.AddEdgeComponents(centreYCompValuesFunction);
            mBuildCopePattern.MapVariable(SpanVariableNames[0], camSide, botCompValues, botSpanNames, 0, false); // bot span
            mBuildCopePattern.MapVariable(SpanVariableNames[1], camSide, topCompValues, topSpanNames, 0, false);
            mBuildCopePattern.MapVariable(SpanVariableNames[2], camCentreY, centreYCompValues, centreYNames, 0, false);
            mBuildCopePattern.MapVariable(RadiusVariableNames[0], camSpanBot, arcCompValues, 0, false);
            mBuildCopePattern.AddDelegateVariableBounds(new DelegateVariableBounds(DelegateBounds_G1F33));
            mBuildCopePattern.AddDelegateGetAndSet(new DelegateVariableGet(DelegateGet_G1F33), new DelegateVariableSet(DelegateSet_G1F33));
            mBuildCopePattern.AddDelegateMatch(new DelegateCopeMatch(DelegateMatch_G1F33), null);
            AddPattern(mBuildCopePattern);
        }

        /// <summary>
        /// isMatch starts false and becomes true only once a PieceView exists; any failed tangency
        /// check sets it false and nothing sets it back. Flange faces and faces absent from the
        /// pattern are skipped, and for each remaining face the same WebFront edges are tested. If
        /// edge 1 is not an ArcEdge2D, no test runs and the current result stands.
        /// </summary>
        public bool DelegateMatch_G1F33(Dictionary<FaceType, List<Edge2D>> extractedCopeEdges, CopePattern copePattern, Cope cope,
                                        CopeSide copeSide, List<ValueType> delegateParams)
        {
            bool isMatch = false;
            {
                // Tolerance is in degrees, because both compared angles are converted from radians
                // before the comparison.
                double tolerance = (double)1;
                PieceView pieceView = cope.PieceView;
                if (pieceView != null)
                {
                    isMatch = true;
                    foreach (FaceType currentFace in Cope.AllFaces)
                    {
                        bool isSimpleFace = currentFace == FaceType.TopFlange || currentFace == FaceType.BotFlange;
                        if (isSimpleFace)
                        {
                            continue; // nothing to check 
                        }
                        if (!copePattern.ProfilePatterns.ContainsKey(currentFace))
                        {
                            continue;
                        }
                        // Edges are indexed as the pattern was built: 0 is the first line, 1 the
                        // arc, 2 the second line.
                        ArcEdge2D arcEdge = extractedCopeEdges[FaceType.WebFront][1] as ArcEdge2D;
                        if (arcEdge != null)
                        {
                            Vector2 startLineStartPoint = extractedCopeEdges[FaceType.WebFront][0].StartVertex.Position;
                            Vector2 startLineEndPoint = extractedCopeEdges[FaceType.WebFront][0].EndVertex.Position;
                            Vector2 endLineStartPoint = extractedCopeEdges[FaceType.WebFront][2].StartVertex.Position;
                            Vector2 endLineEndPoint = extractedCopeEdges[FaceType.WebFront][2].EndVertex.Position;
                            // calculate if the start tangent of the arc is the same as the line angle
                            {
                                double t1, t2;
                                // Tangent directions are taken from the first line's start point,
                                // the end away from the arc; if that point lies inside the circle
                                // no tangent exists and the match fails.
                                if (!CalculateArcTangentsForPoint(arcEdge.Centre, arcEdge.Radius, startLineStartPoint, out t1, out t2))
                                {
                                    isMatch = false;
                                }
                                else
                                {
                                    double t1Degrees = t1 * MathUtil.RadToDeg;
                                    double t2Degrees = t2 * MathUtil.RadToDeg;
                                    // The line direction runs from its start toward the arc. Which
                                    // tangent applies depends on side: Left compares against t2,
                                    // Right against t1.
                                    double lineAngle = Math.Atan2((startLineEndPoint.Y - startLineStartPoint.Y), (startLineEndPoint.X - startLineStartPoint.X)) * MathUtil.RadToDeg;
                                    double arcTangent = copeSide == CopeSide.Left ? t2Degrees : t1Degrees;
                                    if (Math.Abs(lineAngle - arcTangent) > tolerance)
                                        isMatch = false;
                                }
                            }
                            // calculate if the end tangent of the arc is the same as the line angle
                            {
                                double t1, t2;
                                // The second line is measured from its end point back toward its
                                // start, so its direction also points from the outer point toward
                                // the arc; the tangent choice is swapped relative to the first
                                // line.
                                if (!CalculateArcTangentsForPoint(arcEdge.Centre, arcEdge.Radius, endLineEndPoint, out t1, out t2))
                                {
                                    isMatch = false;
                                }
                                else
                                {
                                    double t1Degrees = t1 * MathUtil.RadToDeg;
                                    double t2Degrees = t2 * MathUtil.RadToDeg;
                                    double lineAngle = Math.Atan2((endLineStartPoint.Y - endLineEndPoint.Y), (endLineStartPoint.X - endLineEndPoint.X)) * MathUtil.RadToDeg;
                                    double arcTangent = copeSide == CopeSide.Left ? t1Degrees : t2Degrees;
                                    if (Math.Abs(lineAngle - arcTangent) > tolerance)
                                        isMatch = false;
                                }
                            }
                        }
                    }
                }
            }
            return isMatch;
        }

        /// <summary>
        /// Returns true only for the four bullnose variables. Spans get only a max, the centre
        /// offset gets both min and max, the radius only a max; whatever the caller passed stays in
        /// the untouched bound.
        /// </summary>
        private bool DelegateBounds_G1F33(CopeVariable var, ref double min, ref double max)
        {
            bool isResolved = false;
            CopeVariable camSpanBot, camSpanTop, camCentreY, camRad;
            {
                PieceView pieceView = var.Cope.PieceView;
                var.GetCoVariable(SpanVariableNames[0], out camSpanBot);
                var.GetCoVariable(SpanVariableNames[1], out camSpanTop);
                var.GetCoVariable(SpanVariableNames[2], out camCentreY);
                var.GetCoVariable(RadiusVariableNames[0], out camRad);
                FaceType copingFace = var.GetCopingFace();
                ProfileView coopingProfileView = pieceView.GetProfileView(copingFace);
                double profileHeight = coopingProfileView.ProfileSize.Y;
                // copeLimits.X caps the spans so they do not run past the room left by cuts on the
                // other cope sides.
                Vector2 copeLimits = GetLimitsDefinedByOtherCopeSidesForVariableBounds(var, false);
                if (var.NameIs(SpanVariableNames[0]) || var.NameIs(SpanVariableNames[1]))
                {
                    isResolved = true;
                    max = Math.Min(pieceView.PieceLength, copeLimits.X);
                }
                // The centre offset is profileHeight minus the arc centre's Y (see
                // DelegateSet_G1F33), so limits worked out on centre Y are flipped into the
                // variable at the end.
                if (var.NameIs(SpanVariableNames[2]))
                {
                    isResolved = true;
                    // find limits on drawing lines - DO NOT OVERLAP WEB CUTS
                    double limitSpanY1, limitSpanY2;
                    GetInternalPlateLimitsForVariableBounds(var, out limitSpanY1, out limitSpanY2);
                    // there are two cut arcs require calcs to determine their limits
                    // calculate the span from profile edge that triggers the arc cut from bot arc centreY.
                    double botCentre_MR;
                    // When the top span exceeds the radius, the lowest centre Y is one radius
                    // beyond the plate limit. Otherwise, because cosCenterY equals sideX / x, the
                    // law-of-cosines line reduces to sqrt(x² − sideX²). Example: radius 50,
                    // limitSpanY1 20 gives cornerMinY 10 and x 60; top span 30 gives sideX 30; the
                    // distance is sqrt(3600 − 900) ≈ 51.96.
                    if (camSpanTop.Value > camRad.Value) // farAway
                    {
                        botCentre_MR = limitSpanY1 + camRad.Value;
                    }
                    else
                    {
                        double cornerMinY = limitSpanY1 / 2;
                        double x = camRad.Value + cornerMinY; // a
                        double sideX = x - camSpanTop.Value; // b
                        double pointCenterY = x; // c
                        double cosCenterY = sideX / pointCenterY;
                        double distCentreY = Math.Sqrt((sideX * sideX) + (pointCenterY * pointCenterY) - (2 * sideX * pointCenterY * cosCenterY));
                        botCentre_MR = distCentreY; // the arc centerY must be greater than this value to drawn.
                    }
                    double topCentre_ML;
                    // Mirror of the case above for the bottom span, measured from the top plate
                    // limit, with the result converted back into a Y from profileHeight.
                    if (camSpanBot.Value > camRad.Value) // farAway
                    {
                        topCentre_ML = limitSpanY2 - camRad.Value;
                    }
                    else
                    {
                        double cornerMinY = profileHeight - limitSpanY2; // distance from corner to plate top edge
                        double x = camRad.Value + cornerMinY; // a
                        double sideX = x - camSpanBot.Value; // b
                        double pointCenterY = x; // c
                        double cosCenterY = sideX / pointCenterY;
                        double distCentreY = Math.Sqrt((sideX * sideX) + (pointCenterY * pointCenterY) - (2 * sideX * pointCenterY * cosCenterY));
                        topCentre_ML = profileHeight - distCentreY;
                    }
                    // Example: profileHeight 300, botCentre_MR 60 and topCentre_ML 240 give a
                    // variable range of 60 to 240.
                    max = profileHeight - botCentre_MR;
                    min = profileHeight - topCentre_ML;
                }
                else if (var.NameIs(RadiusVariableNames[0]))
                {
                    // the bot limits are calculated by the IU or PFC Profile edges
                    // it is not possible to maintain the profile edges while resizing the arc all the time
                    double limitSpanY1, limitSpanY2;
                    GetInternalPlateLimitsForVariableBounds(var, out limitSpanY1, out limitSpanY2);
                    // limitMaxY is the arc centre's Y; the radius is the smaller gap from it to
                    // either plate limit. Example: height 300 and offset 150 give centre Y 150;
                    // limits 20 and 280 give gaps of 130 and 130, so max is 130.
                    double limitMaxY = profileHeight - camCentreY.Value;
                    double maxRad1 = limitMaxY - limitSpanY1;
                    double maxRad2 = limitSpanY2 - limitMaxY;
                    max = Math.Min(maxRad1, maxRad2);
                    isResolved = true;
                }
            }
            return isResolved;
        }

        /// <summary>
        /// Rebuilds every bullnose component from the current values of all four variables,
        /// whichever one changed. The arc centre's X equals the radius, so the circle touches x =
        /// 0; the arc's top point is at the top span on y = 0, and its bottom point is at the
        /// bottom span on y = profileHeight.
        /// </summary>
        public void DelegateSet_G1F33(CopeVariable var)
        {
            FaceType copingFace = var.GetCopingFace();
            ProfileView coopingProfileView = var.Cope.PieceView.GetProfileView(copingFace);
            double profileHeight = coopingProfileView.ProfileSize.Y;
            {
                CopeVariable camSpanBot, camSpanTop, camCentreY, camRad;
                var.GetCoVariable(SpanVariableNames[0], out camSpanBot);
                var.GetCoVariable(SpanVariableNames[1], out camSpanTop);
                var.GetCoVariable(SpanVariableNames[2], out camCentreY);
                var.GetCoVariable(RadiusVariableNames[0], out camRad);
                Vector2 arcCenter = new Vector2(camRad.Value, profileHeight - camCentreY.Value);
                Vector2 arcStartPoint = new Vector2(camSpanTop.Value, 0);
                Vector2 arcEndPoint = new Vector2(camSpanBot.Value, profileHeight);
                double arcStartAngle, arcEndAngle;
                {   // calculate start / end angle
                    CalculateArcStartEndAngle(var.CopeSide, arcCenter, camRad.Value, arcStartPoint, arcEndPoint, out arcStartAngle, out arcEndAngle);
                }
                var.EdgeComponents[BullNoseComponentArcAngleStart].SetComponentValue(arcStartAngle);
                var.EdgeComponents[BullNoseComponentArcAngleEnd].SetComponentValue(arcEndAngle);
                // With both spans zero the radius component is written as zero instead of the
                // variable's radius.
                if (camSpanBot.Value == 0 && camSpanTop.Value == 0)
                    var.EdgeComponents[BullNoseComponentArcRadius].SetComponentValue(0);
                else
                    var.EdgeComponents[BullNoseComponentArcRadius].SetComponentValue(camRad.Value);

                // calculate bot and top spans
                {
                    // calculate top bounds
                    Vector2[] arcTopHalfBounds, arcBotHalfBounds;
                    // The two arc halves are measured from the radius component's edge parameters,
                    // read only after the angle and radius writes above.
                    ArcEdgeParameters arcParams = var.EdgeComponents[BullNoseComponentArcRadius].EdgeParameters as ArcEdgeParameters;
                    GetBoundsOfArcTopAndBottomHalfs(var.CopeSide, arcParams, out arcTopHalfBounds, out arcBotHalfBounds);
                    // set span node values
                    var.EdgeComponents[BullNoseComponentTopWidth].SetComponentValue(camSpanTop.Value - (arcTopHalfBounds[1].X - arcTopHalfBounds[0].X));
                    var.EdgeComponents[BullNoseComponentBotWidth].SetComponentValue(camSpanBot.Value - (arcBotHalfBounds[1].X - arcBotHalfBounds[0].X));

                    // calculate centreY, height top and height bot
                    double heightTopPart = arcTopHalfBounds[1].Y - arcTopHalfBounds[0].Y;
                    double heightBotPart = arcBotHalfBounds[1].Y - arcBotHalfBounds[0].Y;
                    // Example: centre Y 150 with a top-half height of 50 and a bottom-half height
                    // of 50 gives a top height of 100, and a bottom height of 300 − (50 + 50 +
                    // 100) = 100 for profileHeight 300.
                    double heightToArcCentreY = arcCenter.Y - heightTopPart;
                    var.EdgeComponents[BullNoseComponentTopHeight].SetComponentValue(heightToArcCentreY); // set height to arc center
                    var.EdgeComponents[BullNoseComponentBotHeight].SetComponentValue(profileHeight - (heightTopPart + heightBotPart + heightToArcCentreY));
                }
            }
        }

        /// <summary>
        /// Splits the arc at 180 degrees for Left or 0 for Right. The top half runs from the
        /// original start to the split and the bottom half from the split to the original end. Both
        /// are generated at the origin with an unbounded limit and are used only for their size. A
        /// half whose start and end angles differ by less than 0.0001 degrees gets zero-size
        /// bounds, so it adds no width or height.
        /// </summary>
        private void GetBoundsOfArcTopAndBottomHalfs(CopeSide copeSide, ArcEdgeParameters arcParams, out Vector2[] arcTopBounds, out Vector2[] arcBotBounds)
        {
            ArcEdgeParameters topParams = arcParams.Clone() as ArcEdgeParameters;
            ArcEdgeParameters botParams = arcParams.Clone() as ArcEdgeParameters;
            topParams.EndAngle = copeSide == CopeSide.Left ? 180 : 0;
            botParams.StartAngle = copeSide == CopeSide.Left ? 180 : 0;
            ArcEdge2D topArc = topParams.GenerateEdge(Vector2.Zero, new Vector2(Double.MaxValue, Double.MaxValue), true) as ArcEdge2D;
            ArcEdge2D botArc = botParams.GenerateEdge(Vector2.Zero, new Vector2(Double.MaxValue, Double.MaxValue), true) as ArcEdge2D;

            // calculate span that arc will impact
            double min = 0.0001;
            if (Math.Abs(topArc.StartAngleDegrees - topArc.EndAngleDegrees) < min)
            {
                arcTopBounds = new Vector2[] { new Vector2(0, 0), new Vector2(0, 0) };
            }
            else
            {
                arcTopBounds = topArc.GetBounds();
            }
            if (Math.Abs(botArc.StartAngleDegrees - botArc.EndAngleDegrees) < min)
            {
                arcBotBounds = new Vector2[] { new Vector2(0, 0), new Vector2(0, 0) };
            }
            else
            {
                arcBotBounds = botArc.GetBounds();
            }
        }

        /// <summary>
        /// Converts tangent directions into arc angles. The arithmetic reduces to: Left start =
        /// tangentTo + 90 and end = tangentFrom − 90; Right start = 90 − tangentTo and end = 270 −
        /// tangentFrom, the mirror across the Y axis. Example: tangentTo 30 and tangentFrom 150
        /// give Left 120/60 and Right 60/120. A failed tangent only writes a debug line; the
        /// clamped angles are still used.
        /// </summary>
        private void CalculateArcStartEndAngle(CopeSide copeSide, Vector2 arcCentre, double arcRadius, Vector2 topEndPoint, Vector2 botEndPoint, out double arcStartAngle, out double arcEndAngle)
        {
            double t1, t2; // given in radians
            if (!CalculateArcTangentsForPoint(arcCentre, arcRadius, topEndPoint, out t1, out t2))
            {
                System.Diagnostics.Debug.WriteLine("DelegateSet_RoundedBullNose: Parameters are invalid because the topEndPoint is inside arc circle, tangent does not exist!");
            }
            // The top point uses the second tangent and the bottom point the first, so the two
            // lines meet the circle on opposite sides.
            double tangentTo = t2 * MathUtil.RadToDeg;
            {
                double bt1, bt2;
                if (!CalculateArcTangentsForPoint(arcCentre, arcRadius, botEndPoint, out bt1, out bt2))
                {
                    System.Diagnostics.Debug.WriteLine("DelegateSet_RoundedBullNose: Parameters are invalid because the botEndPoint is inside arc circle, tangent does not exist!");
                }
                double tangentFrom = bt1 * MathUtil.RadToDeg;
                if (copeSide == CopeSide.Left)
                {
                    double a1 = tangentTo + 180;
                    double a2 = tangentFrom + 0;
                    arcStartAngle = 90 - ((180) - (a1));
                    arcEndAngle = 90 - ((180) - (a2));
                }
                else // right
                {
                    double a1 = 90 - (tangentTo - 90);
                    double a2 = 90 + ((90 * 3) - tangentFrom);
                    arcStartAngle = 90 - ((180) - (a1));
                    arcEndAngle = 90 - ((180) - (a2));
                }
            }
        }

        /// <summary>
        /// Returns the two directions, in radians, from point to its tangent points on the circle.
        /// Example: centre (0,0), radius 5 and point (10,0) give distance 10, t = asin(0.5) = 30°,
        /// and a direction of 180°, so T1 is 150° and T2 is 210°.
        /// </summary>
        private bool CalculateArcTangentsForPoint(Vector2 arcCentre, double arcRadius, Vector2 point, out double angleT1, out double angleT2)
        {
            bool resolved = true;
            // Despite its name, this is the vector from point to the centre; each tangent line
            // deviates from it by asin(radius / distance).
            Vector2 centreToPoint = arcCentre - point;
            double centreToPointLength = centreToPoint.Length();
            double sinConstantT = 0;
            // A point on the centre is unresolved; sinConstantT stays 0 and both angles equal the
            // direction.
            if (centreToPointLength == 0)
            {
                resolved = false;
            }
            else
            {
                sinConstantT = arcRadius / centreToPointLength;
            }
            // A point inside the circle makes the ratio exceed 1. It is clamped because Math.Asin
            // returns NaN outside [−1, 1], so the angles stay finite while resolved reports
            // failure.
            if (sinConstantT > 1 || sinConstantT < -1)
            {
                resolved = false;
                sinConstantT = sinConstantT > 1 ? 1 : -1;
            }
            double t = Math.Asin(sinConstantT); // catch outside range
            double pointAngleToPoint = Math.Atan2(centreToPoint.Y, centreToPoint.X);
            angleT1 = pointAngleToPoint - t;
            angleT2 = pointAngleToPoint + t;
            return resolved;
        }

        /// <summary>
        /// Reverses DelegateSet_G1F33 for whichever variable is asked for; a name outside the four
        /// leaves the variable untouched.
        /// </summary>
        public void DelegateGet_G1F33(CopeVariable var)
        {
            if (var.NameIs(SpanVariableNames[0]))
            {
                double compValue;
                var.EdgeComponents[BullNoseComponentBotWidth].GetComponentValue(out compValue);
                ArcEdgeParameters arcParams = (var.EdgeComponents[BullNoseComponentArcRadius].EdgeParameters.Clone()) as ArcEdgeParameters;
                // The bottom half starts at the same 180/0 split used by
                // GetBoundsOfArcTopAndBottomHalfs, so adding its width undoes the subtraction in
                // the set delegate.
                arcParams.StartAngle = var.CopeSide == CopeSide.Left ? 180 : 0;
                ArcEdge2D arc = arcParams.GenerateEdge(Vector2.Zero, new Vector2(Double.MaxValue, Double.MaxValue), true) as ArcEdge2D;
                Vector2[] arcBounds = arc.GetBounds();
                double arcWidth = arcBounds[1].X - arcBounds[0].X;
                var.SetValue(compValue + arcWidth);
            }
            else if (var.NameIs(SpanVariableNames[1]))
            {
                double compValue;
                var.EdgeComponents[BullNoseComponentTopWidth].GetComponentValue(out compValue);
                ArcEdgeParameters arcParams = (var.EdgeComponents[BullNoseComponentArcRadius].EdgeParameters.Clone()) as ArcEdgeParameters;
                // The top half ends at the split, matching the top-half bounds used when the top
                // width was written.
                arcParams.EndAngle = var.CopeSide == CopeSide.Left ? 180 : 0;
                ArcEdge2D arc = arcParams.GenerateEdge(Vector2.Zero, new Vector2(Double.MaxValue, Double.MaxValue), true) as ArcEdge2D;
                Vector2[] arcTopHalfBounds = arc.GetBounds();
                double arcWidth = arcTopHalfBounds[1].X - arcTopHalfBounds[0].X;
                var.SetValue(compValue + arcWidth);
            }
            else if (var.NameIs(SpanVariableNames[2]))
            {
                // The centre offset is read from the arc edge actually found rather than from a
                // component; if none is found, the value is left as it was.
                ArcEdge2D arcEdge = var.EdgeComponents[BullNoseComponentArcRadius].FindAssociatedEdge(false) as ArcEdge2D;
                if (arcEdge != null)
                {
                    FaceType copingFace = var.GetCopingFace();
                    ProfileView coopingProfileView = var.Cope.PieceView.GetProfileView(copingFace);
                    double profileHeight = coopingProfileView.ProfileSize.Y;
                    var.SetValue(profileHeight - arcEdge.Centre.Y);
                }
            }
            else if (var.NameIs(RadiusVariableNames[0]))
            {
                double compValue;
                var.EdgeComponents[BullNoseComponentArcRadius].GetComponentValue(out compValue);
                var.SetValue(compValue);
            }
        }

        // End Mitre

        static public string IDEndMitreB { get { return "EndMitreB"; } }
        static public string IDEndMitre { get { return "EndMitre"; } }
        static public string IDBevelledMitre { get { return "BevelledMitre"; } }
        /// <summary>
        /// The bevelled mitre is registered before the standard mitre patterns.
        /// </summary>
        private void BuildMitreLibrary()
        {
            Build_Bevelled_Mitre();
            Build_Standard_Mitre();
        }
        private void Build_Bevelled_Mitre()
        {
            // Bevelled mitre for mProfilesB: all four faces accept any single line edge.
            mBuildCopePattern = new CopePattern(IDBevelledMitre, CutTypeFlags.MitreWithBevels, mProfilesB, mSidesLeftRight, mCopingAxisWeb);

            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineAny));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineAny));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, mEdgeLineAny));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, mEdgeLineAny));
            // faceHeight reads wf0.y; DelegateSet_BevelledMitre fills it from the section depth.
            mBuildCopePattern.AddEdgeComponents(new string[2] { "webAngle=wf0.angle", "faceHeight=wf0.y" });
            mBuildCopePattern.MapVariable(AngleVariableNames[0], 10, "webAngle");
            // Bevel components for web front edge 0 are added before the bevel angle and depth
            // variables are mapped onto bevel00 names.
            AddBevelEdgeComponents(mBuildCopePattern, FaceType.WebFront, 0, 0);
            mBuildCopePattern.MapVariable(AngleVariableNames[1], 45, "bevel00AngleA");
            mBuildCopePattern.MapVariable(SpanVariableNames[0], 0.3, "bevel00DepthA");
            mBuildCopePattern.MapVariable(AngleVariableNames[2], -45, "bevel00AngleB");
            mBuildCopePattern.MapVariable(SpanVariableNames[1], 0.3, "bevel00DepthB");
            // The match parameters here are { false, false, true }, while the standard mitre
            // patterns pass { true, false, false } to the same DelegateMatch_Mitre.
            mBuildCopePattern.AddDelegateMatch(new DelegateCopeMatch(this.DelegateMatch_Mitre),
                                                new List<ValueType>() { false, false, true }); // Required for bevel updates
            mBuildCopePattern.AddDelegateGetAndSet(new DelegateVariableGet(DelegateGet_BevelledMitre), new DelegateVariableSet(DelegateSet_BevelledMitre));
            mBuildCopePattern.AddDelegateVariableBounds(new DelegateVariableBounds(Delegate_BevelledMitreVariableBounds));
            AddPattern(mBuildCopePattern);
        }

        /// <summary>
        /// Always returns true: the web angle is held to ±89 degrees, and every other variable goes
        /// to the shared bevel bounds with both angle/depth pairs.
        /// </summary>
        private bool Delegate_BevelledMitreVariableBounds(CopeVariable var, ref double min, ref double max)
        {
            if (var.NameIs(AngleVariableNames[0])) // Main cut angle web
            {
                min = -89;
                max = 89;
            }
            else
            {
                // drawing angles required for bevel bounds calculations 
                Delegate_BevelVariableBounds(var, ref min, ref max, AngleVariableNames[1], SpanVariableNames[0], AngleVariableNames[2], SpanVariableNames[1]);
            }
            return true;
        }

        public void DelegateSet_BevelledMitre(CopeVariable var)
        {
            // faceHeight is rewritten from the section depth on every call, whichever variable
            // changed.
            var.EdgeComponents["faceHeight"].SetComponentValue(var.Cope.PieceView.OriginalPiece.Section.Depth);
            if (var.NameIs(AngleVariableNames[0])) // Main cut angle web & G2F34
            {
                var.EdgeComponents["webAngle"].SetComponentValue(var.Value);
            }
            // Both bevel setters run for every variable, each given its own angle and depth
            // variable names.
            DelegateSet_Bevel(var, 0, AngleVariableNames[1], SpanVariableNames[0]); // same name for all bevels - Val1 & heightA
            DelegateSet_Bevel(var, 0, AngleVariableNames[2], SpanVariableNames[1]); // same name for all bevels - Val2 & heightB
        }

        public void DelegateGet_BevelledMitre(CopeVariable var)
        {
            // The web angle is read back directly; the bevel getters then run for every variable,
            // as in the setter.
            if (var.NameIs(AngleVariableNames[0])) // Main cut angle web & G2F34
            {
                double compValue;
                var.EdgeComponents["webAngle"].GetComponentValue(out compValue);
                var.SetValue(compValue);
            }
            DelegateGet_Bevel(var, 0, 0, AngleVariableNames[1], SpanVariableNames[0]); // same name for all bevels - Val1 & heightA
            DelegateGet_Bevel(var, 0, 0, AngleVariableNames[2], SpanVariableNames[1]); // same name for all bevels - Val2 & heightB
        }

        private void Build_Standard_Mitre()
        {
            // EndMitreB for mProfilesB: web faces only, one web angle variable.
            mBuildCopePattern = new CopePattern(IDEndMitreB, CutTypeFlags.Mitre, mProfilesB, mSidesLeftRight, mCopingAxisWeb);
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineAny));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineAny));
            mBuildCopePattern.AddEdgeComponents(new string[2] { "webAngle=wf0.angle", "webHeight=wf0.y" });
            mBuildCopePattern.MapVariable(AngleVariableNames[0], 10, "webAngle");
            mBuildCopePattern.AddDelegateDelegateResolveEditedFace(DelegatePreResolveEditedFace_EndMitre);
            mBuildCopePattern.AddDelegateMatch(new DelegateCopeMatch(this.DelegateMatch_Mitre),
                                                new List<ValueType>() { true, false, false }); // Required for bevel updates
            mBuildCopePattern.AddDelegateGetAndSet(new DelegateVariableGet(DelegateGet_Mitre), new DelegateVariableSet(DelegateSet_Mitre));
            mBuildCopePattern.AddDelegateVariableBounds(new DelegateVariableBounds(Delegate_MitreVariableBounds));
            AddPattern(mBuildCopePattern);

            // DSTV & ULMT
            mBuildCopePattern = new CopePattern(IDEndMitre, CutTypeFlags.Mitre, mProfilesIULMT, mSidesLeftRight, mCopingAxisAll_WebFirst);
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineAny));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineAny));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, mEdgeLineAny));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, mEdgeLineAny));
            mBuildCopePattern.AddEdgeComponents(new string[4] { "webAngle=wf0.angle", "flangeAngle=bf0.angle", "webHeight=wf0.y", "flangeHeight=bf0.y" });
            mBuildCopePattern.MapVariable(AngleVariableNames[0], 10, "webAngle");
            mBuildCopePattern.MapVariable(AngleVariableNames[1], 0, "flangeAngle");
            // Both standard mitre patterns resolve the edited face through
            // DelegatePreResolveEditedFace_EndMitre before it is used.
            mBuildCopePattern.AddDelegateDelegateResolveEditedFace(DelegatePreResolveEditedFace_EndMitre);
            mBuildCopePattern.AddDelegateMatch(new DelegateCopeMatch(this.DelegateMatch_Mitre),
                                                new List<ValueType>() { true, false, false }); // Required for bevel updates
            mBuildCopePattern.AddDelegateGetAndSet(new DelegateVariableGet(DelegateGet_Mitre), new DelegateVariableSet(DelegateSet_Mitre));
            mBuildCopePattern.AddDelegateVariableBounds(new DelegateVariableBounds(Delegate_MitreVariableBounds));
            AddPattern(mBuildCopePattern);
        }

        /// <summary>
        /// Every mitre variable, web or flange angle, gets the same range, which stops short of ±90
        /// degrees.
        /// </summary>
        private bool Delegate_MitreVariableBounds(CopeVariable var, ref double min, ref double max)
        {
            min = -89d;
            max = 89d;
            return true;
        }

        public void DelegateSet_Mitre(CopeVariable var)
        {
            // The web height comes from the section depth; the flange height, from the section
            // width, exists only in the EndMitre pattern, hence the ContainsKey guard.
            var.EdgeComponents["webHeight"].SetComponentValue(var.Cope.PieceView.OriginalPiece.Section.Depth);
            if (var.EdgeComponents.ContainsKey("flangeHeight")) var.EdgeComponents["flangeHeight"].SetComponentValue(var.Cope.PieceView.OriginalPiece.Section.Width);
            if (var.NameIs(AngleVariableNames[0])) // Main cut angle web & G2F34
            {
                var.EdgeComponents["webAngle"].SetComponentValue(var.Value);
            }
            else if (var.NameIs(AngleVariableNames[1])) // Main cut angle flange & G2F35
            {
                var.EdgeComponents["flangeAngle"].SetComponentValue(var.Value);
            }
        }

        public void DelegateGet_Mitre(CopeVariable var)
        {
            if (var.NameIs(AngleVariableNames[0])) // Main cut angle web
            {
                double compValue;
                var.EdgeComponents["webAngle"].GetComponentValue(out compValue);
                var.SetValue(compValue);
            }
            else if (var.NameIs(AngleVariableNames[1])) // Main cut angle flange
            {
                double compValue;
                var.EdgeComponents["flangeAngle"].GetComponentValue(out compValue);
                var.SetValue(compValue);
            }
        }

        /// <summary>
        /// Runs only for pieces with flanges. It reads the first edge angle on the web front and
        /// the bottom flange, counting a non-line edge as 0. Internal-face bevelling on both web
        /// faces is turned on when either angle is exactly 0. When both are angled, the bottom
        /// flange's first-edge bevels are replaced with fresh Bevel2D objects. Example: web 10 and
        /// flange 0 turn bevelling on; web 10 and flange 5 turn it off and reset the bevels.
        /// </summary>
        public void DelegatePreResolveEditedFace_EndMitre(Cope cope, FaceType editedFaceType, CopeSide editedCopeSide)
        {
            if (cope.PieceView.HasFlanges())
            {
                ProfileParameters webFront = cope.GetParametersForFace(editedCopeSide, FaceType.WebFront, CopeSpan.Full);
                ProfileParameters webRear = cope.GetParametersForFace(editedCopeSide, FaceType.WebRear, CopeSpan.Full);
                ProfileParameters botFlgRear = cope.GetParametersForFace(editedCopeSide, FaceType.BotFlange, CopeSpan.Full);
                double lineAngleWF = 0;
                double lineAngleFL = 0;
                {
                    LineEdgeParameters lineParamsWF = webFront.EdgeParameters[0] as LineEdgeParameters;
                    LineEdgeParameters lineParamsFL = botFlgRear.EdgeParameters[0] as LineEdgeParameters;
                    if (lineParamsWF != null) lineAngleWF = lineParamsWF.AngleDegrees;
                    if (lineParamsFL != null) lineAngleFL = lineParamsFL.AngleDegrees;
                }
                // Exact comparison with 0: an angle of 0.001 degrees counts as angled.
                bool bRet = (lineAngleWF == 0) || (lineAngleFL == 0);
                if (webFront != null) webFront.BevelsInternalFaces = bRet;
                if (webRear != null) webRear.BevelsInternalFaces = bRet;
                if (!bRet)
                {
                    botFlgRear.EdgeParameters[0].FirstBevel = new Bevel2D();
                    botFlgRear.EdgeParameters[0].SecondBevel = new Bevel2D();
                }
            }
        }
    }
}
