/*
 * Converts a V-shaped end on the web of B, I, U or M sections into a straight mitre cut plus a
 * scribe, for the left end, the right end or both. The public class reads the machine's mitre
 * angle limits, then builds one VShapeEndHandler per end whose cope setup qualifies. It picks a
 * single cut side (top or bottom) for both ends from the angle limits and from the extra material
 * each choice adds. Each handler then replaces its chamfer patterns with none-cut patterns, chops
 * or extends the piece, applies a mitre pattern at the computed angle and adds a clipped scribe.
 * All edits go through the shared Cope and PieceView, so the handlers must be built before any of
 * them performs its operation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Utility;
using TALLENEX.Applications.Cam.Geometry;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// Holds the machine mitre range and the piece being edited. The Cope it works on is always
    /// taken from the current PieceView.
    /// </summary>
    [Serializable]
    public class VShapeEndToMitreCutAndMitreScribe
    {
        /// <summary>
        /// Inclusive angle limits, in degrees from vertical, that a mitre cut must fall within to
        /// be machinable.
        /// </summary>
        private double mMachineMitreMinCutAngle;
        private double mMachineMitreMaxCutAngle;

        private PieceView mPieceView = null;
        private Cope mCope = null;

        public VShapeEndToMitreCutAndMitreScribe(PieceView pieceView)
        {
            // Defaults used when the options file cannot be read: a range of 0 to 80 degrees.
            double minCutAngle = 0;
            double maxCutAngle = 80;

            string commonAppDataFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string settingsFolder = System.IO.Path.Combine(commonAppDataFolder, "BrivoRix Ltd\\BIMReview\\");
            string optionsFile = System.IO.Path.Combine(settingsFolder, "BIMReviewOptions.xml");
            SettingsFile settings = new SettingsFile(optionsFile);
            // Both keys are read and cast to double only when Read succeeds; otherwise the
            // defaults above stay in force.
            if (settings.Read())
            {
                minCutAngle = (double)settings["MachineMitreMinCutAngle"];
                maxCutAngle = (double)settings["MachineMitreMaxCutAngle"];
            }

            mPieceView = pieceView;
            mCope = pieceView.Cope;
            mMachineMitreMinCutAngle = minCutAngle;
            mMachineMitreMaxCutAngle = maxCutAngle;
        }

        public PieceView PieceView
        {
            get { return mPieceView; }
            // Keeps mCope in step with the view, so a null view also leaves mCope null.
            set
            {
                mPieceView = value;
                mCope = (mPieceView == null ? null : mPieceView.Cope);
            }
        }

        /// <summary>
        /// Returns true only when at least one end was converted. The angle and limit outputs are
        /// filled even when nothing is converted, so the caller can report why.
        /// </summary>
        internal bool PerformOperation(out int numVShapesConverted, out int numCutsFullyClippedByClash,
                                        out double minMitreAngle, out double maxMitreAngle,
                                        out double? topAngleL, out double? topAngleR,
                                        out double? botAngleL, out double? botAngleR,
                                        out bool beyondMachineMitreAngleRange, out bool cutSideIsTop, out bool cutPreferredSide,
                                        out double topMaterialAdded, out double botMaterialAdded)
        {
            bool operationWasOK = false;

            // Both handlers are built before any edit is made, so each end's geometry is read from
            // the unmodified copes.
            VShapeEndHandler vShapeEndHandlerL = GetVShapeEndParameters(CopeSide.Left);
            VShapeEndHandler vShapeEndHandlerR = GetVShapeEndParameters(CopeSide.Right);
            {
                minMitreAngle = mMachineMitreMinCutAngle;
                maxMitreAngle = mMachineMitreMaxCutAngle;

                // An end with no qualifying V shape reports null for both of its angles rather
                // than a number.
                topAngleL = botAngleL = topAngleR = botAngleR = null;
                if (vShapeEndHandlerL != null)
                {
                    topAngleL = vShapeEndHandlerL.TopAngleFromVertical;
                    botAngleL = vShapeEndHandlerL.BotAngleFromVertical;
                }
                if (vShapeEndHandlerR != null)
                {
                    topAngleR = vShapeEndHandlerR.TopAngleFromVertical;
                    botAngleR = vShapeEndHandlerR.BotAngleFromVertical;
                }

                DetermineCutSideAndPerformOperation(vShapeEndHandlerL, vShapeEndHandlerR,
                                                    out numVShapesConverted, out numCutsFullyClippedByClash,
                                                    out beyondMachineMitreAngleRange,
                                                    out cutSideIsTop, out cutPreferredSide,
                                                    out topMaterialAdded, out botMaterialAdded);
                operationWasOK = numVShapesConverted > 0;
            }

            return operationWasOK;
        }

        /// <summary>
        /// Returns a handler only when this end of the web front carries a full-height V shape with
        /// real depth. That shape is either two notch-chamfered patterns (one top, one bottom) or
        /// one hanging V pattern. Any other count of patterns on the face, or any failed test,
        /// gives null.
        /// </summary>
        private VShapeEndHandler GetVShapeEndParameters(CopeSide side)
        {
            VShapeEndHandler vHandler = null;

            //Note: should we do this on webfront & webrear?
            List<DSTVShapeType> allowableShapeTypes = new List<DSTVShapeType>() { DSTVShapeType.B, DSTVShapeType.I, DSTVShapeType.U, DSTVShapeType.M }; //only really applies to B or I sections
            //but we'll do the operation on our original V section!
            List<FaceType> allowableFaceTypes = new List<FaceType>() { FaceType.WebFront };

            // The piece's shape type is mapped to its DSTV letter; only B, I, U and M sections go
            // further.
            DSTVShapeType shapeType = Cope.ShapeTypeToDSTV[mPieceView.ShapeType];
            if (allowableShapeTypes.Contains(shapeType))
            {
                // Tolerance in model units for the height-coverage test and the minimum chamfer
                // depth.
                double epsilon = 0.01;

                SideParameters sideParms = mCope.GetSideParameters(side);
                foreach (FaceType thisFace in allowableFaceTypes)
                {
                    //There should either be 1 or 2 fullTop-chamfered patterns applied to this end.
                    List<CopeParameters> copingSpecs = sideParms.CopeParameters.Where(x => (x.Pattern.CopingAxes[0] == thisFace)).ToList();
                    // Exactly two patterns are needed for the chamfer pair; three or more on the
                    // face are ignored, as is zero.
                    if (copingSpecs.Count == 2)
                    {
                        CopeParameters parm1 = copingSpecs[0];
                        CopeParameters parm2 = copingSpecs[1];
                        if (parm1.Pattern.IsNotchChamferedPattern() && parm2.Pattern.IsNotchChamferedPattern())
                        {
                            FaceType patternFace = parm1.Pattern.CopingAxes[0];
                            double pieceFaceHeight = mPieceView.GetProfileView(patternFace).ProfileSize.Y;

                            // The first pattern is taken as the top chamfer unless it does not
                            // implement the top span, in which case the second one is. The
                            // remaining pattern becomes the bottom chamfer.
                            CopeParameters topChamferedParams = parm1;
                            if (!parm1.Pattern.ImplementsFaceAndSpan(patternFace, CopeSpan.Top, true)) //i.e. not top chamfered, then botChamfered
                            {
                                topChamferedParams = parm2;
                            }
                            CopeParameters botChamferedParams = (topChamferedParams == parm2 ? parm1 : parm2);

                            //Note: It is expected that profileParams for each cope parameters will just have a single full top or bot chamfered edge
                            double chamferDepth_topPatSpan = topChamferedParams.Variables[CopeLibrary.SpanVariableNames[0]].Value;
                            // Span variable 0 is read as the chamfer depth and span variable 1 as
                            // its height.
                            double chamferDepth_botPatSpan = botChamferedParams.Variables[CopeLibrary.SpanVariableNames[0]].Value;
                            double chamferHeight_topPatSpan = topChamferedParams.Variables[CopeLibrary.SpanVariableNames[1]].Value;
                            double chamferHeight_botPatSpan = botChamferedParams.Variables[CopeLibrary.SpanVariableNames[1]].Value;
                            // The two chamfer heights must together cover the whole face. For a
                            // face height of 300, heights of 150 and 150 leave 0 and pass, while
                            // 140 and 150 leave 10 and fail. Heights that add up to more than the
                            // face also pass.
                            if ((pieceFaceHeight - (chamferHeight_topPatSpan + chamferHeight_botPatSpan)) < epsilon)
                            {
                                // Both chamfers must be deeper than the tolerance, or the end is
                                // not really a V.
                                if (chamferDepth_topPatSpan > epsilon && chamferDepth_botPatSpan > epsilon)
                                {
                                    List<Edge2D> stitchedEdges = sideParms.GeneratedStitchedEdges[patternFace];
                                    // The first and last stitched edges of the face are cloned as
                                    // the top and bottom mitre edges. The clones keep the
                                    // handler's geometry fixed while the copes are replaced later.
                                    if (stitchedEdges.Count > 1)
                                    {
                                        List<CopeParameters> involvedParameters = new List<CopeParameters>();
                                        involvedParameters.Add(topChamferedParams);
                                        involvedParameters.Add(botChamferedParams);
                                        vHandler = new VShapeEndHandler(mCope, side, patternFace, involvedParameters, 
                                                                        stitchedEdges.First().Clone(), stitchedEdges.Last().Clone());
                                        // Leaves the face loop at the first qualifying face.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (copingSpecs.Count == 1) //could be a single profile applied with HangingVShapePattern? check.
                    {
                        CopeParameters vCope = copingSpecs[0];
                        if (vCope.Pattern.IsHangingVShapePattern())
                        {
                            FaceType patternFace = vCope.Pattern.CopingAxes[0];
                            double pieceFaceHeight = mPieceView.GetProfileView(patternFace).ProfileSize.Y;

                            //Note: It is expected that profileParams will just have a single HangingVShape edge
                            double chamferDepthApex = vCope.Variables[CopeLibrary.SpanVariableNames[0]].Value;
                            double chamferDepthBase = vCope.Variables[CopeLibrary.SpanVariableNames[2]].Value;
                            double chamferHeightApex = vCope.Variables[CopeLibrary.SpanVariableNames[1]].Value;
                            double chamferHeightBase = vCope.Variables[CopeLibrary.SpanVariableNames[3]].Value;
                            if ((pieceFaceHeight - (chamferHeightApex + chamferHeightBase)) < epsilon)
                            {
                                if (chamferDepthApex > epsilon && chamferDepthBase > epsilon)
                                {
                                    List<Edge2D> stitchedEdges = sideParms.GeneratedStitchedEdges[patternFace];
                                    if (stitchedEdges.Count > 1)
                                    {
                                        List<CopeParameters> involvedParameters = new List<CopeParameters>();
                                        involvedParameters.Add(vCope);
                                        vHandler = new VShapeEndHandler(mCope, side, patternFace, involvedParameters, 
                                                                        stitchedEdges.First().Clone(), stitchedEdges.Last().Clone());
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return vHandler;
        }

        /// <summary>
        /// Zeroes every output, then decides whether one shared cut side can be used and runs each
        /// end's handler with it. Nothing is changed when both handlers are null or no angle is in
        /// range.
        /// </summary>
        private void DetermineCutSideAndPerformOperation(VShapeEndHandler leftSideHandler, VShapeEndHandler rightSideHandler,
                                                            out int numVShapesConverted, out int numCutsFullyClippedByClash,
                                                            out bool beyondMachineMitreAngleRange, out bool cutSideIsTop, out bool cutPreferredSide,
                                                            out double topMaterialAdded, out double botMaterialAdded)
        {
            numVShapesConverted = numCutsFullyClippedByClash = 0;

            beyondMachineMitreAngleRange = cutPreferredSide = cutSideIsTop = false;
            topMaterialAdded = botMaterialAdded = 0;

            if (leftSideHandler != null || rightSideHandler != null)
            {
                //determine cut side based on material added to top or bot print file?
                //in future we might like the users to select the option which they prefer?
                bool topAngleOK, botAngleOK;
                // With only one handler, that end alone decides angle validity and the material
                // counts. With both, each side is valid only if it is within range at both ends,
                // and the material values add up.
                if (leftSideHandler == null)
                {
                    topAngleOK = rightSideHandler.TopAngleFromVertical >= mMachineMitreMinCutAngle &&
                                    rightSideHandler.TopAngleFromVertical <= mMachineMitreMaxCutAngle;
                    botAngleOK = rightSideHandler.BotAngleFromVertical >= mMachineMitreMinCutAngle &&
                                    rightSideHandler.BotAngleFromVertical <= mMachineMitreMaxCutAngle;
                    topMaterialAdded = rightSideHandler.LengthToExtendTopChamferToMitre;
                    botMaterialAdded = rightSideHandler.LengthToExtendBotChamferToMitre;
                }
                else if (rightSideHandler == null)
                {
                    topAngleOK = leftSideHandler.TopAngleFromVertical >= mMachineMitreMinCutAngle &&
                                    leftSideHandler.TopAngleFromVertical <= mMachineMitreMaxCutAngle;

                    botAngleOK = leftSideHandler.BotAngleFromVertical >= mMachineMitreMinCutAngle &&
                                    leftSideHandler.BotAngleFromVertical <= mMachineMitreMaxCutAngle;
                    topMaterialAdded = leftSideHandler.LengthToExtendTopChamferToMitre;
                    botMaterialAdded = leftSideHandler.LengthToExtendBotChamferToMitre;
                }
                else
                {
                    topAngleOK = rightSideHandler.TopAngleFromVertical >= mMachineMitreMinCutAngle &&
                                    rightSideHandler.TopAngleFromVertical <= mMachineMitreMaxCutAngle;
                    botAngleOK = rightSideHandler.BotAngleFromVertical >= mMachineMitreMinCutAngle &&
                                    rightSideHandler.BotAngleFromVertical <= mMachineMitreMaxCutAngle;

                    topAngleOK &= leftSideHandler.TopAngleFromVertical >= mMachineMitreMinCutAngle &&
                                    leftSideHandler.TopAngleFromVertical <= mMachineMitreMaxCutAngle;

                    botAngleOK &= leftSideHandler.BotAngleFromVertical >= mMachineMitreMinCutAngle &&
                                    leftSideHandler.BotAngleFromVertical <= mMachineMitreMaxCutAngle;
                    topMaterialAdded = leftSideHandler.LengthToExtendTopChamferToMitre + rightSideHandler.LengthToExtendTopChamferToMitre;
                    botMaterialAdded = leftSideHandler.LengthToExtendBotChamferToMitre + rightSideHandler.LengthToExtendBotChamferToMitre;
                }
                // A tie counts as not less material on top, so it goes to the bottom branch.
                bool lessMaterialOnTop = topMaterialAdded < botMaterialAdded;

                // When neither side is machinable, only the out-of-range flag is set and no end is
                // edited.
                if (!botAngleOK && !topAngleOK)
                {
                    beyondMachineMitreAngleRange = true;
                }
                else if (lessMaterialOnTop)
                {
                    cutPreferredSide = topAngleOK;
                    cutSideIsTop = topAngleOK;
                }
                else
                {
                    cutPreferredSide = botAngleOK;
                    cutSideIsTop = !botAngleOK;
                }

                if (!beyondMachineMitreAngleRange)
                {
                    // The right end is edited before the left. Each end that reports success adds
                    // one conversion and its count of scribes fully clipped by a clash.
                    if (rightSideHandler != null)
                    {
                        int numClippedScribes = 0;
                        if (rightSideHandler.PerformOperation(cutSideIsTop, out numClippedScribes))
                        {
                            numVShapesConverted++;
                            numCutsFullyClippedByClash += numClippedScribes;
                        }
                    }
                    if (leftSideHandler != null)
                    {
                        int numClippedScribes = 0;
                        if (leftSideHandler.PerformOperation(cutSideIsTop, out numClippedScribes))
                        {
                            numVShapesConverted++;
                            numCutsFullyClippedByClash += numClippedScribes;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Works out the mitre geometry for one V-shaped end from cloned top and bottom edges, and then
    /// rewrites that end's copes.
    /// </summary>
    internal class VShapeEndHandler
    {
        Cope mCope;
        CopeSide mSide;
        FaceType mFace;
        List<CopeParameters> mCopeParams;
        Edge2D mTopMitreEdge;
        Edge2D mBotMitreEdge;

        double mTopAngleFromVertical;
        double mBotAngleFromVertical;
        double mLengthToExtendTopChamferToMitre;
        /// <summary>
        /// Horizontal length, rounded to 6 decimals, that a mitre across the full face height would
        /// reach beyond the X extent of the top or bottom chamfer edge. It can be negative.
        /// </summary>
        double mLengthToExtendBotChanferToMitre; 

        double mDistanceFromApexToEnd; //distance from apex of v-section to open end of member (along X axis <=! NOTE)
        //if an arc.. then probably need Edge2d.EdgeLength (public method missing) - Assumption that Y = const for X axis ass V sections will anwyay have no curvature.
        //Would actually be MACH point or Piece cut/xtend point?.. but API to do this doesn't exist: i.e. just need updated plate marks with new geometry.

        public VShapeEndHandler(Cope cope, CopeSide side, FaceType face, List<CopeParameters> copeParams, Edge2D topEdge, Edge2D botEdge)
        {
            mCope = cope;
            mSide = side;
            mFace = face;
            mCopeParams = copeParams;
            mTopMitreEdge = topEdge;
            mBotMitreEdge = botEdge;
            // The angles must be computed first because the material calculation reads them.
            CalculateEndAngles();
            CalculateMaterialAddedByExtendingEachMitre();

            // On the left end the distance is the X of the top edge's end vertex. On the right end
            // it is measured back from the piece length.
            if (mSide == CopeSide.Left)
            {
                mDistanceFromApexToEnd = mTopMitreEdge.EndVertex.Position.X;
            }
            else
            {
                double pieceLength = mCope.PieceView.PieceLength;
                mDistanceFromApexToEnd = pieceLength - mTopMitreEdge.EndVertex.Position.X;
            }
        }

        public double TopAngleFromVertical
        {
            get { return mTopAngleFromVertical; }
        }

        public double BotAngleFromVertical
        {
            get { return mBotAngleFromVertical; }
        }

        public double LengthToExtendTopChamferToMitre
        {
            get { return mLengthToExtendTopChamferToMitre; }
        }

        public double LengthToExtendBotChamferToMitre
        {
            get { return mLengthToExtendBotChanferToMitre; }
        }

        public double DistanceFromApexToEnd
        {
            get { return mDistanceFromApexToEnd; }
        }

        /// <summary>
        /// Converts each edge's direction to a degree angle in [0, 360) with Atan2. It then
        /// measures that angle from vertical, with a sign that mirrors between the left and right
        /// ends. Example: on the left end, a top edge pointing at 120 degrees gives 90 - (180 -
        /// 120) = 30. On the right end, a top edge at 60 degrees gives 90 - 60 = 30.
        /// </summary>
        private void CalculateEndAngles()
        {
            Vector2 topVector = mTopMitreEdge.DirectionVector;
            Vector2 botVector = mBotMitreEdge.DirectionVector;

            double topLength = (mTopMitreEdge.EndVertex.Position - mTopMitreEdge.StartVertex.Position).Length();
            double botLength = (mBotMitreEdge.EndVertex.Position - mBotMitreEdge.StartVertex.Position).Length();

            double topAngle = Math.Atan2(topVector.Y, topVector.X) * (180 / Math.PI);
            double botAngle = Math.Atan2(botVector.Y, botVector.X) * (180 / Math.PI);

            if (topAngle < 0)
            {
                topAngle += 360; //I think all angles should be +ve angles of less than 360
            }
            if (botAngle < 0)
            {
                botAngle += 360;
            }

            if (mSide == CopeSide.Left)
            {
                mTopAngleFromVertical = 90 - (180 - topAngle);
                mBotAngleFromVertical = 90 - botAngle;
            }
            else
            {
                mTopAngleFromVertical = 90 - topAngle;
                mBotAngleFromVertical = 90 - (180 - botAngle); //135 -> -45 -> -20
            }
        }

        private void CalculateMaterialAddedByExtendingEachMitre()
        {
            mLengthToExtendTopChamferToMitre = MaterialAddedByExtendingMitre(mTopAngleFromVertical, mTopMitreEdge);
            mLengthToExtendBotChanferToMitre = MaterialAddedByExtendingMitre(mBotAngleFromVertical, mBotMitreEdge);
        }

        /// <summary>
        /// Finds the horizontal run of a mitre at the given angle across the full face height, then
        /// subtracts the horizontal extent of the existing chamfer edge. Example: at 30 degrees on
        /// a 200-high face the run is tan(30°)*200 = 115.470054. With an edge spanning 100 in X the
        /// result is 15.470054. A negative angle gives a negative run.
        /// </summary>
        private double MaterialAddedByExtendingMitre(double absMitreAngle, Edge2D mitreEdge)
        {
            double angleM = absMitreAngle * (Math.PI / 180);

            double pieceFaceHeight = mCope.PieceView.GetProfileView(mFace).ProfileSize.Y;
            double angleH = Math.Tan(angleM) * pieceFaceHeight;

            //Rounding here (to 6 decimal places) IS VERY IMPORTANT! We expect a result of -0 to indicate that 
            //we don't need to add any material - catches the case of a -0 result rather than very small +ve or -ve 
            //when we make the chop and the value gets converted to a +ve value (as the output request parms don't expect -ve values!)
            //NOTE: THIS IS NOT POSSIBLE IF WE CONTINUE TO OUTPUT 6 SIG FIGS IN MACHINE DATA - SO WE STILL HAVE TO CATCH THIS CASE!
            //      Currently, CA_Chop.xsl script catches this case and outputs negative to 6 decimal places, unless the value is small enough to be -ve 0 (of which it then outputs as positive!)
            angleH = Math.Round(angleH, 6);

            double edgeXExtent = Math.Abs(mitreEdge.EndVertex.Position.X - mitreEdge.StartVertex.Position.X);
            double dX = angleH - edgeXExtent;

            return dX;
        }

        /// <summary>
        /// The order matters. The V-shape patterns are removed first, then the piece length is
        /// changed, then the mitre pattern is applied and its angle set. Last, the copes are
        /// refreshed and a scribe is added along the edge on the uncut side.
        /// </summary>
        public bool PerformOperation(bool cutTop, out int numCutsFullyClippedByClash)
        {
            bool operationWasOK = false;

            numCutsFullyClippedByClash = 0;

            //Change the top to be chamfered to straight & remove the bot chamber..
            //NOTE: Begs the question here as to what if User really prefers a V cut at this end
            //      - well.. in that case they just opt NOT to apply this operation (or don't press run!)
            double pieceLength = mCope.PieceView.PieceLength;
            double pieceFaceHeight = mCope.PieceView.GetProfileView(mFace).ProfileSize.Y;

            // Each pattern that implements the top or full span is replaced with the none-cut
            // pattern in the top slot, and each bottom-span pattern in the bottom slot. The slot
            // is selected by the pattern's UID so that ApplyNewPatternToSelectedCope acts on it.
            foreach (CopeParameters copeParam in mCopeParams)
            {
                if (copeParam.Pattern.ImplementsFaceAndSpan(mFace, CopeSpan.Top, false) ||
                    copeParam.Pattern.ImplementsFaceAndSpan(mFace, CopeSpan.Full, false))
                {
                    mCope.SetSelection(mSide, mFace, CopeSpan.Top, copeParam.UID);
                    CopePattern cutPattern = CopeLibrary.Impl.GetNoneCutPatternFor(mFace, CopeSpan.Top);
                    string patternID = cutPattern.ID;
                    mCope.PieceView.ApplyNewPatternToSelectedCope(patternID, false);
                    operationWasOK = true;
                }
                else if (copeParam.Pattern.ImplementsFaceAndSpan(mFace, CopeSpan.Bot, false))
                {
                    mCope.SetSelection(mSide, mFace, CopeSpan.Bot, copeParam.UID);
                    CopePattern cutPattern = CopeLibrary.Impl.GetNoneCutPatternFor(mFace, CopeSpan.Bot);
                    string patternID = cutPattern.ID;
                    mCope.PieceView.ApplyNewPatternToSelectedCope(patternID, false);
                    operationWasOK = true;
                }
            }

            operationWasOK = true;
            double lengthChange = 0;
            if (operationWasOK)
            {
                // The length change is the extra material of the chosen side less the distance
                // from the apex to the end. Example: 15.47 of material with the apex 10 from the
                // end gives a change of 5.47.
                lengthChange = cutTop ? mLengthToExtendTopChamferToMitre : mLengthToExtendBotChanferToMitre;
                lengthChange -= mDistanceFromApexToEnd;

                if (lengthChange != 0)
                {
                    // The right end passes the change in the second position pair, beside the
                    // piece length. The left end passes it in the first pair, with its flag set to
                    // true.
                    if (mSide == CopeSide.Right)
                    {
                        mCope.PieceView.ChopExtendPiece(0, 0, false, pieceLength, lengthChange, false, ChopExtendDirection.X);
                    }
                    else
                    {
                        mCope.PieceView.ChopExtendPiece(0, lengthChange, false, pieceLength, 0, true, ChopExtendDirection.X);
                    }
                }
            }

            //Add a mitre cut (at the correct angle!)
            if (operationWasOK)
            {
                double mitreAngle_degrees = 0;
                if (mSide == CopeSide.Left)
                {
                    // The signs mirror between the ends: a top cut on the left and a bottom cut on
                    // the right use the negated angle.
                    mitreAngle_degrees = cutTop ? -mTopAngleFromVertical : mBotAngleFromVertical;
                }
                else
                {
                    mitreAngle_degrees = cutTop ? mTopAngleFromVertical : -mBotAngleFromVertical;
                }

                //Just look for the adjacent parameters that aren't manually edited?
                //doesn't seem good to base it on a preset pattern selection from the main UI, because we might not 
                //expect this print file to be safe to modify.
                ProfileParameters profileParams = mCope.GetParametersForFace(mSide, mFace, CopeSpan.Top);
                // The top-span parameters only supply a UID. That UID selects the bottom slot into
                // which the mitre pattern is applied; if no top-span parameters exist, no mitre is
                // added.
                if (profileParams != null)
                {
                    mCope.SetSelection(mSide, mFace, CopeSpan.Bot, profileParams.CopeParameters.UID);
                    CopePattern writePattern = CopeLibrary.Impl.GetMitreCutPatternFor(mCope.PieceView.ShapeType, mFace);
                    if (writePattern != null)
                    {
                        // The UID returned by the apply call finds the new parameters. The angle
                        // variable is set between PrepareToEdit and ResolveEdits, so that the edit
                        // is resolved.
                        int copeParamUID = mCope.PieceView.ApplyNewPatternToSelectedCope(writePattern.ID, false);
                        CopeParameters copeParams = mCope.GetParametersWithUID(copeParamUID);

                        mCope.PrepareToEdit();
                        mCope.SetVariable(copeParams, CopeLibrary.AngleVariableNames[0], mitreAngle_degrees);
                        mCope.ResolveEdits(false);
                    }
                }
            }

            //Now add a scribe parallel to the new edge
            if (operationWasOK)
            {
                // Copes are refreshed before the scribe is built so that clipping runs against the
                // updated piece.
                mCope.PieceView.RefreshCopes(null);
                // The scribe follows the edge on the side that was not cut: cutting the top
                // scribes along the bottom edge, and the other way round.
                Edge2D mitreEdge = cutTop ? mBotMitreEdge : mTopMitreEdge;
                Vector2 newEdgeStartPos = mitreEdge.StartVertex.Position;
                Vector2 newEdgeDir = mitreEdge.DirectionVector.GetNormalizedCopy();
                if (mSide == CopeSide.Left)
                {
                    // On the left end the length change is applied at the start of the piece, so
                    // the scribe's start is moved by the same amount in X.
                    newEdgeStartPos = new Vector2(newEdgeStartPos.X + lengthChange, newEdgeStartPos.Y);
                }

                // The scribe runs from the edge's start along its unit direction for one face
                // height, with default bevels at both ends.
                Edge2D newEdge = new Edge2D(new Vertex2D(newEdgeStartPos), new Vertex2D(newEdgeStartPos + newEdgeDir * pieceFaceHeight),
                                            new Bevel2D(), new Bevel2D());

                FaceType scribeFace = mFace;
                DSTVShapeType shapeType = Cope.ShapeTypeToDSTV[mCope.PieceView.ShapeType];
                // On U sections a web-front scribe is moved to the web rear and mirrored in Y
                // across the face height.
                if (shapeType == DSTVShapeType.U)
                {
                    if (scribeFace == FaceType.WebFront)
                    {
                        scribeFace = FaceType.WebRear;

                        //frig - so scribe ends up being cut backwards - ugh!
                        newEdge.FlipInProfileY(pieceFaceHeight);
                    }
                }

                Dictionary<FaceType, List<Edge2D>> newEdges = new Dictionary<FaceType, List<Edge2D>>();
                newEdges.Add(scribeFace, new List<Edge2D>() { newEdge });

                CutsToScribes cutsToScribes = new CutsToScribes(mCope.PieceView);
                Dictionary<FaceType, List<Scribe>> newScribesPerFace;
                // Clipping may split, shorten or remove the scribe. Scribes removed entirely are
                // counted in the output, and every scribe that survives on any face is added to
                // the piece view.
                cutsToScribes.ClipScribesToPiece(newEdges, out newScribesPerFace, out numCutsFullyClippedByClash);

                foreach (List<Scribe> scribes in newScribesPerFace.Values)
                {
                    mCope.PieceView.Scribes.AddRange(scribes);
                }
            }

            return operationWasOK;
        }
    }
}
