/*
 * Defines one batch step, the action, and runs it against the features that its parent
 * BatchOperation has already selected from a PieceView. ApplyAction handles holes, scribes and
 * piece-level changes directly and sends every Cuts operation to ApplyCutsAction. CutsToScribes
 * and the V-shape conversion keep a worker object on the parent operation between calls. That
 * worker is created on first use and runs and is cleared only when FinalCallForDeferredActions is
 * true. Each path returns whether the piece data was touched and reports its results as
 * level/message pairs through logMessages.
 */
namespace TALLENEX.Applications.Cam.BatchProcessing
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TALLENEX.Shared.Geometry;
    using TALLENEX.Shared.StruCad;

    //
    // Summary:
    // Represents an action in Batch Processing - collection of...
    [Serializable]
    public class BatchAction
    {
        /// <summary>
        /// Action types that always render as "parameter operation value" in ToString, whether or
        /// not a value is set.
        /// </summary>
        public static List<ActionType> ActionsWithRequiredParameters = new List<ActionType>() { ActionType.ChangeParameter, ActionType.ExtendLeft, ActionType.ExtendRight, ActionType.ExtendCentre };
        /// <summary>
        /// Action types that show their parameter and value in ToString only when both are set, and
        /// otherwise show just the action name.
        /// </summary>
        public static List<ActionType> ActionsWithOptionalParameters = new List<ActionType>() { ActionType.CutsToScribes };
        /// <summary>
        /// BatchOperation.Process holds back these types, keeps one instance per type and runs it
        /// once after all other actions with FinalCallForDeferredActions set.
        /// </summary>
        public static List<ActionType> ActionsToApplyOnceAfterFetchingParameters = new List<ActionType>() { ActionType.CutsToScribes, ActionType.VShapeEndToMitreCutAndMitreScribe};

        // Summary:
        // Gets or sets the type of the action.
        //
        // Remarks:
        // Required
        private ActionType mActionType;

        public ActionType ActionType
        {
            get { return mActionType; }
            set { mActionType = value; }
        }

        //
        // Summary:
        // Gets or sets the parameter.
        //
        // Remarks: 
        // Optional based on the Action type
        private Enum mParameter;
        /// <summary>
        /// Held as a plain Enum so each action can carry its own parameter enum; the code tells
        /// them apart with "is" checks before casting, for example ExtendLengthParameters or
        /// CutsToScribesParameters.
        /// </summary>
        public Enum Parameter
        {
            get { return mParameter; }
            set { mParameter = value; }
        }

        //
        // Summary:
        // Gets or sets the operation.
        //
        // Remarks: 
        // Optional based on the Action type
        private ActionOperation mOperation;

        public ActionOperation Operation
        {
            get { return mOperation; }
            set { mOperation = value; }
        }
        //
        // Summary:
        // Gets or sets the value.
        //        
        // Remarks: 
        // Optional based on the Action type
        private object mValue;

        /// <summary>
        /// Boxed value; the code unboxes it directly, so Extend actions need a double here and the
        /// CutsToScribes options need a bool or double to match their parameter.
        /// </summary>
        public object Value
        {
            get { return mValue; }
            set { mValue = value; }
        }

        //
        // Summary:
        // Gets the string repesentation of the action.
        public override string ToString()
        {         
            // A value that parses as a number is printed as it stands; anything else is assumed to
            // be an enum and goes through the localised enum lookup.
            if (ActionsWithRequiredParameters.Contains(mActionType))
            {
                double parsedDouble;
                bool parsingToDoubleSuccessful = double.TryParse(mValue.ToString(), out parsedDouble); 
                string valueStr = string.Empty;                
                if (parsingToDoubleSuccessful)
                {
                    valueStr = mValue.ToString();
                }
                else
                {
                    valueStr = SystemStringHandler.GetLocalisedEnumValue(mValue);                                      
                }
                return string.Format("{0} {1} {2}", SystemStringHandler.GetLocalisedEnumValue(mParameter), SystemStringHandler.GetLocalisedEnumValue(mOperation), valueStr);
            }

            else if (ActionsWithOptionalParameters.Contains(mActionType) && (mValue != null) && (mParameter != null))
            {
                // Reached only when both value and parameter are set, so here, unlike the branch
                // above, mValue.ToString() is never called on null.
                double parsedDouble;
                bool parsingToDoubleSuccessful = double.TryParse(mValue.ToString(), out parsedDouble);
                string valueStr = string.Empty;
                if (parsingToDoubleSuccessful)
                {
                    valueStr = mValue.ToString();
                }
                else
                {
                    valueStr = SystemStringHandler.GetLocalisedEnumValue(mValue);
                }
                return string.Format("{0}: {1} = {2}", SystemStringHandler.GetLocalisedEnumValue(mActionType), SystemStringHandler.GetLocalisedEnumValue(mParameter), valueStr);
            }

            // Fallback for parameterless actions and for optional-parameter actions that have
            // nothing set: just the localised action name.
            return SystemStringHandler.GetLocalisedEnumValue(mActionType);
        }

        //
        // Summary:
        // Applies the action.
        //
        // Parameters:
        //   pieceView:
        //     The piece view.
        //
        //   features:
        //     The features.
        //
        //   parentOperation:
        //     The parent operation.
        public bool ApplyAction(PieceView pieceView, IEnumerable<object> features, BatchOperation parentOperation, bool FinalCallForDeferredActions, out List<Tuple<BatchProcessor.LogLevel, string>> logMessages) //so that can check parent condition
        {
            bool dataChanged = false;
            // Cuts are CopeParameters on the piece's cope rather than list entries, so they need
            // the separate cut logic; that method creates its own log list.
            if (parentOperation.Feature == FeatureType.Cuts)
            {
                dataChanged = ApplyCutsAction(pieceView, features, parentOperation, FinalCallForDeferredActions, out logMessages);
            }
            else
            {
                logMessages = new List<Tuple<BatchProcessor.LogLevel, string>>();

                // For Delete, dataChanged is set before the switch, so a feature type with no case
                // here still reports a change even though nothing is removed.
                if (mActionType == ActionType.Delete)
                {
                    dataChanged = true;
                    switch (parentOperation.Feature)
                    {
                        case FeatureType.Hole:
                            // Removes by membership in the selected set; features that appear in
                            // the piece list but not in the selection stay.
                            pieceView.Holes.RemoveAll(x => features.Contains(x));
                            break;
                        case FeatureType.Scribe: //or notch
                            pieceView.Scribes.RemoveAll(x => features.Contains(x));
                            break;
                    }
                }
                else if (mActionType == ActionType.MirrorY)
                {
                    // MirrorY mirrors the whole piece whatever the selection is, and leaves
                    // dataChanged false.
                    pieceView.MirrorHorizontal();
                }
                else if (mActionType == ActionType.ChangeParameter) //parameter is to be entered by the user
                {
                    dataChanged = true;
                    foreach (object o in features)
                    {
                        object nValue = null; //for mOperation other than SetEqual
                        // Only SetEqual passes the stored value; every other operation passes null
                        // and leaves BatchProcessor.SetValue to decide what that operation does.
                        if (mOperation == ActionOperation.SetEqual)
                        {
                            nValue = mValue;
                        }
                        BatchProcessor.SetValue(parentOperation.Feature, mParameter, o, nValue);
                    }
                }
                
                else if ((mActionType == ActionType.ExtendCentre || mActionType == ActionType.ExtendLeft || mActionType == ActionType.ExtendRight) && mParameter is ExtendLengthParameters && (ExtendLengthParameters)mParameter == ExtendLengthParameters.PieceLength)
                {
                    // Only Add on PieceLength is handled; any other operation falls through with
                    // no change and no log message.
                    if (mOperation == ActionOperation.Add)
                    {
                        // Direct unbox, so the stored value must be a boxed double; a boxed int
                        // would throw InvalidCastException.
                        double increment = (double)mValue;
                        if (increment < 0)
                        {
                            // A negative length is rejected with an error entry, and dataChanged
                            // stays false.
                            logMessages.Add(new Tuple<BatchProcessor.LogLevel, string>(BatchProcessor.LogLevel.Error, CamViewerStrings.BatchExtendNegativeLength));
                        }
                        else
                        {
                            dataChanged = true;
                            ChopExtendDirection dir = ChopExtendDirection.X;
                                        
                            bool leftKeepFree = false, rightKeepFree = false;
                            double leftChopLength =0, rightChopLength =0;
                            if (mActionType == ActionType.ExtendLeft)
                            {
                                leftChopLength = increment;
                            }
                            if (mActionType == ActionType.ExtendRight)
                            {
                                rightChopLength = increment;
                            }
                            // Centre splits the increment evenly: an increment of 100 adds 50 at
                            // each end, while Left or Right puts all 100 on that one end.
                            if (mActionType == ActionType.ExtendCentre)
                            {
                                leftChopLength = increment/2;
                                rightChopLength = increment / 2;
                            }

                            // The default chop point at each end is mid-length, used when that end
                            // has no cope.
                            double leftChopDimension = pieceView.PieceLength / 2;
                            double rightChopDimension = pieceView.PieceLength / 2;

                            Vector2 minP, maxP;
                            // If the left end has cuts, it chops just past their furthest X, so
                            // the added length goes in beyond the cut geometry and the cut itself
                            // is not stretched.
                            if (pieceView.GetCopeBounds(CopeSide.Left, Cope.AllFaces, out minP, out maxP))
                            {
                                leftChopDimension = maxP.X;
                                // Nudges the value by one representable step so the chop plane
                                // sits strictly outside the cope bound rather than on it.
                                leftChopDimension = NextToward(leftChopDimension, double.PositiveInfinity);
                            }
                            if (pieceView.GetCopeBounds(CopeSide.Right, Cope.AllFaces, out minP, out maxP))
                            {
                                // The right end mirrors the left: it chops just before the nearest
                                // X of the right-hand cuts and nudges toward negative infinity.
                                rightChopDimension = minP.X;
                                rightChopDimension = NextToward(rightChopDimension, double.NegativeInfinity);
                            }
                            // Neither end is kept free, and the extension always runs along X.
                            pieceView.ChopExtendPiece(leftChopDimension, leftChopLength, leftKeepFree, rightChopDimension, rightChopLength, rightKeepFree, dir);
                        }
                    }
                }
            }

            return dataChanged;
        }

        //
        // Summary:
        // Applies the action.
        //
        // Parameters:
        //   pieceView:
        //     The piece view.
        //
        //   features:
        //     The features.
        //
        //   parentOperation:
        //     The parent operation.        
        public bool ApplyCutsAction(PieceView pieceView, IEnumerable<object> features, BatchOperation parentOperation, bool FinalCallForDeferredActions, out List<Tuple<BatchProcessor.LogLevel, string>> logMessages)
        {
            // Handles the Cuts feature. Features here must be CopeParameters, because the none-cut
            // count below casts each one with "as" and reads Pattern.
            logMessages = new List<Tuple<BatchProcessor.LogLevel, string>>();
          
            bool dataChanged = false;

            List<CopeParameters> copeParameters = new List<CopeParameters>();
            // Gathers every cope on the piece from all four sides, which gives the full count to
            // compare the selection against.
            copeParameters.AddRange(pieceView.Cope.GetSideParameters(CopeSide.Left).CopeParameters);
            copeParameters.AddRange(pieceView.Cope.GetSideParameters(CopeSide.Right).CopeParameters);
            copeParameters.AddRange(pieceView.Cope.GetSideParameters(CopeSide.Top).CopeParameters);
            copeParameters.AddRange(pieceView.Cope.GetSideParameters(CopeSide.Bot).CopeParameters);
                      
            // Treats the selection as "all cuts" when it covers at least the full cope count; in
            // that case whole-piece calls replace the per-cut loops below.
            bool numberOfSelectedFeaturesMatchesCopeCount = features.Count() >= copeParameters.Count; // > needs to be checked as well due to exclusion of none cut form adding..

            List<Tuple<FaceType, CopeSide, CopeSpan, int>> applicableCutCoords = new List<Tuple<FaceType, CopeSide, CopeSpan, int>>();
            // For a partial selection, records the face, side, span and UID of each real cut so it
            // can be reselected on the cope later; none-cut patterns are skipped.
            if (!numberOfSelectedFeaturesMatchesCopeCount)
            {
                if (pieceView.Cope != null && pieceView.Cope.Editable)
                {
                    foreach (object o in features)
                    {
                        CopeParameters cope = o as CopeParameters;
                        if (cope != null && !cope.Pattern.IsNoneCutPattern())
                        {
                            // Takes the face type and span from the first profile entry of the
                            // cope; this needs at least one ProfileParameters entry.
                            ProfileParameters profileParameter = cope.ProfileParameters.First().Value; //only for profile notches  
                            applicableCutCoords.Add(new Tuple<FaceType, CopeSide, CopeSpan, int>(profileParameter.FaceType, cope.CopeSide, profileParameter.Pattern.Span, cope.UID));                                                    
                        }
                    }
                }
            }

            // Reported count for whole-piece runs: all copes minus the selected none-cut
            // placeholders. For example, 6 copes with 2 none-cut gives 4.
            int totalNumberOfCutCopies = copeParameters.Count;

            List<object> nonCutFeatures = features.Where(x => (x as CopeParameters).Pattern.IsNoneCutPattern()).ToList();            
            totalNumberOfCutCopies -= nonCutFeatures.Count;
                                                         

            if (mActionType == ActionType.Delete)
            {
                int numberOfActuallyModifiedFeatures = 0;
                // Whole-piece delete removes all cuts at once and reports the adjusted count
                // instead of counting each removal.
                if (numberOfSelectedFeaturesMatchesCopeCount)
                {
                    numberOfActuallyModifiedFeatures = totalNumberOfCutCopies;
                    pieceView.RemoveAllCuts(false);
                    dataChanged = true;                                        
                }
                else
                {
                    // Partial delete replaces each selected cut's pattern with the matching
                    // none-cut pattern, and counts only the cuts that SetSelection could find.
                    if (pieceView.Cope != null && pieceView.Cope.Editable)
                    {
                        foreach (Tuple<FaceType, CopeSide, CopeSpan, int> c in applicableCutCoords)
                        {
                            FaceType ft = c.Item1;
                            CopeSide cs = c.Item2;
                            CopeSpan cspan = c.Item3;
                            int uid = c.Item4;
                            // Full span is mapped to Top both for the none-cut pattern lookup and
                            // for SetSelection.
                            if (cspan == CopeSpan.Full) cspan = CopeSpan.Top;
                            CopePattern ncp = CopeLibrary.Impl.GetNoneCutPatternFor(ft, cspan);
                            if (pieceView.Cope.SetSelection(cs, ft, cspan, uid))
                            {
                                pieceView.ApplyNewPatternToSelectedCope(ncp.ID, false);
                                numberOfActuallyModifiedFeatures++;
                            }
                        }
                    }
                    // Marked as changed even when no selection succeeded and the count is 0.
                    dataChanged = true;                    
                }

                string msg = string.Format(CamViewerStrings.DeletedMatchingCriteria, numberOfActuallyModifiedFeatures, SystemStringHandler.GetLocalisedEnumValue(parentOperation.Feature));               
                logMessages.Add(new Tuple<BatchProcessor.LogLevel, string>(BatchProcessor.LogLevel.Information, msg));
            }
            else if (mActionType == ActionType.CutsToScribes)
            {
                // The worker object lives on the parent operation, so option settings from earlier
                // calls for the same operation carry over to the final run.
                if (parentOperation.CutsToScribesOperation == null)
                {
                    parentOperation.CutsToScribesOperation = new CutsToScribes(pieceView);
                }

                // Each option applies only under SetEqual; other operations leave the worker's
                // setting as it was.
                if (mParameter != null)
                {
                    if (mParameter is CutsToScribesParameters && (CutsToScribesParameters)mParameter == CutsToScribesParameters.DrillHolesAtNotchRoundingRadius)
                    {
                        if (mOperation == ActionOperation.SetEqual)
                        {
                            bool newValue = (bool)mValue;
                            parentOperation.CutsToScribesOperation.DrillHolesForNotchRoundingRadius = newValue;
                        }
                    }

                    if (mParameter is CutsToScribesParameters && (CutsToScribesParameters)mParameter == CutsToScribesParameters.DefaultNotchRoundingRadius)
                    {
                        if (mOperation == ActionOperation.SetEqual)
                        {
                            double newValue = (double)mValue;
                            parentOperation.CutsToScribesOperation.DefaultNotchRoundingRadiusWhereZero = newValue;
                        }
                    }

                    if (mParameter is CutsToScribesParameters && (CutsToScribesParameters)mParameter == CutsToScribesParameters.UseDashedScribeLines)
                    {
                        if (mOperation == ActionOperation.SetEqual)
                        {
                            bool newValue = (bool)mValue;
                            // Maps the bool to a dash count: true gives 1 per edge and false gives
                            // 0.
                            parentOperation.CutsToScribesOperation.PreferredNumberOfLineDashesPerEdge = newValue ? 1 : 0;
                        }
                    }
                }
                // Conversion happens only on the final call; earlier calls just configure the
                // shared worker.
                if (FinalCallForDeferredActions)
                {
                    int numberOfActuallyModifiedFeatures = 0;
                    int numberOfActuallyExcessiveScribes = 0;

                    // Rebinds the worker to the current piece, since it may have been created
                    // while processing another piece.
                    parentOperation.CutsToScribesOperation.PieceView = pieceView;
                    if (numberOfSelectedFeaturesMatchesCopeCount)
                    {
                        numberOfActuallyModifiedFeatures = totalNumberOfCutCopies;                       
                        // The whole-piece run converts in one pass with false; the partial run
                        // selects each recorded cut and converts it with true.
                        parentOperation.CutsToScribesOperation.PerformOperation(false, out numberOfActuallyExcessiveScribes);
                    }
                    else
                    {
                        if (pieceView.Cope != null && pieceView.Cope.Editable)
                        {
                            foreach (Tuple<FaceType, CopeSide, CopeSpan, int> c in applicableCutCoords)
                            {
                                FaceType ft = c.Item1;
                                CopeSide cs = c.Item2;
                                CopeSpan cspan = c.Item3;
                                int uid = c.Item4;
                                if (cspan == CopeSpan.Full) cspan = CopeSpan.Top;
                                if (pieceView.Cope.SetSelection(cs, ft, cspan, uid))
                                {
                                    numberOfActuallyModifiedFeatures++;
                                    int excessiveScribes;
                                    parentOperation.CutsToScribesOperation.PerformOperation(true, out excessiveScribes);
                                    // Clashing-scribe counts from each per-cut run are summed for
                                    // the single warning below.
                                    numberOfActuallyExcessiveScribes += excessiveScribes;
                                }
                            }
                        }
                    }
                    string msg = string.Format(CamViewerStrings.CutsToScribesResultsCaption, numberOfActuallyModifiedFeatures, SystemStringHandler.GetLocalisedEnumValue(parentOperation.Feature));
                    logMessages.Add(new Tuple<BatchProcessor.LogLevel, string>(BatchProcessor.LogLevel.Information, msg));

                    if (numberOfActuallyExcessiveScribes != 0)
                    {
                        string msg2 = string.Format(CamViewerStrings.CutsToScribesClashScribesCaption, numberOfActuallyExcessiveScribes);
                        logMessages.Add(new Tuple<BatchProcessor.LogLevel, string>(BatchProcessor.LogLevel.Warning, msg2));
                    }
                    // Clearing the worker means the next operation run starts with a fresh
                    // instance and default options.
                    parentOperation.CutsToScribesOperation = null;
                    dataChanged = true;
                }
            }
            else if(mActionType == ActionType.VShapeEndToMitreCutAndMitreScribe)
            {
                // Same shared-worker lifecycle as CutsToScribes, but this one takes no options and
                // is never given the selected features; it works on the piece view alone.
                if (parentOperation.VShapeEndToMitreCutAndMitreScribeOperation == null)
                {
                    parentOperation.VShapeEndToMitreCutAndMitreScribeOperation = new VShapeEndToMitreCutAndMitreScribe(pieceView);
                }
                if (FinalCallForDeferredActions)
                {
                    parentOperation.VShapeEndToMitreCutAndMitreScribeOperation.PieceView = pieceView; //for each
                    int numberOfActuallyModifiedFeatures, numberOfActuallyExcessiveScribes;
                    double minimumConverteableAngle, maximumConverteableAngle, chosenExtensionTop, chosenExtensionBot;
                    double? minimumAngleAllowedTop, maximumAngleAllowedTop, minimumAngleAllowedBot, maximumAngleAllowedBot;
                    bool eitherSideCanFitOn, canFitOnChosenSide, chosenPreferedSide;
                    // All results come back as out values, and the log text below is built only
                    // from them.
                    parentOperation.VShapeEndToMitreCutAndMitreScribeOperation.PerformOperation(out numberOfActuallyModifiedFeatures, out numberOfActuallyExcessiveScribes, 
                    out minimumConverteableAngle, out maximumConverteableAngle, out minimumAngleAllowedTop, out maximumAngleAllowedTop, out minimumAngleAllowedBot, out maximumAngleAllowedBot,
                     out eitherSideCanFitOn, out chosenPreferedSide, out canFitOnChosenSide, out chosenExtensionTop, out chosenExtensionBot);

                    string topBotAngleConversionInfo = "";
                    // The angle block is added only if at least one top or bottom limit exists;
                    // each number uses the "#,0.0" format, so 45.27 prints as "45.3".
                    if(minimumAngleAllowedTop.HasValue || maximumAngleAllowedTop.HasValue || minimumAngleAllowedBot.HasValue || maximumAngleAllowedBot.HasValue)
                    {
                        topBotAngleConversionInfo = Environment.NewLine + CamViewerStrings.VShapeToMitreAngleLimitsCaption;
                        topBotAngleConversionInfo += " ";
                        topBotAngleConversionInfo += CamViewerStrings.MinimumCaption + "=" + minimumConverteableAngle.ToString("#,0.0") + "  " + CamViewerStrings.MaximumCaption + "=" + maximumConverteableAngle.ToString("#,0.0");
                        topBotAngleConversionInfo += Environment.NewLine;
                        topBotAngleConversionInfo += CamViewerStrings.VShapeToMitreAnglesPieceCaption;
                        topBotAngleConversionInfo += " ";
                        // Prints min and max joined by " , ", or only the one that exists, and
                        // puts two spaces before a following bottom entry.
                        if (minimumAngleAllowedTop.HasValue || maximumAngleAllowedTop.HasValue)
                        {
                            topBotAngleConversionInfo += CamViewerStrings.TopCaption + "=";
                            if(minimumAngleAllowedTop.HasValue)
                            {
                                topBotAngleConversionInfo += minimumAngleAllowedTop.Value.ToString("#,0.0");
                                if (maximumAngleAllowedTop.HasValue)
                                    topBotAngleConversionInfo += " , ";
                            }
                            if (maximumAngleAllowedTop.HasValue)
                                topBotAngleConversionInfo += maximumAngleAllowedTop.Value.ToString("#,0.0");
                            if (minimumAngleAllowedBot.HasValue || maximumAngleAllowedBot.HasValue)
                                topBotAngleConversionInfo += "  ";
                        }
                        if (minimumAngleAllowedBot.HasValue || maximumAngleAllowedBot.HasValue)
                        {
                            topBotAngleConversionInfo += CamViewerStrings.BottomCaption + "=";
                            if (minimumAngleAllowedBot.HasValue)
                            {
                                topBotAngleConversionInfo += minimumAngleAllowedBot.Value.ToString("#,0.0");
                                if (maximumAngleAllowedBot.HasValue)
                                    topBotAngleConversionInfo += " , ";
                            }
                            if (maximumAngleAllowedBot.HasValue)
                                topBotAngleConversionInfo += maximumAngleAllowedBot.Value.ToString("#,0.0");
                        }
                        topBotAngleConversionInfo += Environment.NewLine;
                    }
                    // If nothing was converted, the error text depends on eitherSideCanFitOn: true
                    // means the shape fits but the angles are out of range, so the angle block is
                    // included; false gives only the shape-failure text.
                    if (numberOfActuallyModifiedFeatures == 0)
                    {
                        if (eitherSideCanFitOn)
                        {
                            string msg = topBotAngleConversionInfo;
                            msg += CamViewerStrings.VShapeToMitreTopBotAnglesFailCaption;
                            logMessages.Add(new Tuple<BatchProcessor.LogLevel, string>(BatchProcessor.LogLevel.Error, msg));
                        }
                        else
                        {
                            string msg = CamViewerStrings.VShapeToMitreFailShapeCaption;
                            logMessages.Add(new Tuple<BatchProcessor.LogLevel, string>(BatchProcessor.LogLevel.Error, msg));
                        }
                    }
                    else
                    {                        
                        string msg = topBotAngleConversionInfo;
                        msg += CamViewerStrings.VShapeToMitreTopExtendCaption + "=" + chosenExtensionTop.ToString("#,0.0");
                        msg += Environment.NewLine;
                        msg += CamViewerStrings.VShapeToMitreBotExtendCaption + "=" + chosenExtensionBot.ToString("#,0.0");
                        msg += Environment.NewLine;
                        // When the chosen side was not one that could fit, this extra line is
                        // added, and chosenPreferedSide decides whether it names top or bottom.
                        if (!canFitOnChosenSide)
                        {
                            if (chosenPreferedSide)
                                msg += CamViewerStrings.VShapeToMitreChoseTopNotPreferredCaption + Environment.NewLine;
                            else
                                msg += CamViewerStrings.VShapeToMitreChoseBotNotPreferredCaption + Environment.NewLine;
                        }
                        // chosenPreferedSide true means the top side was used and false means the
                        // bottom side.
                        if (chosenPreferedSide) //chosenSideTop
                            msg += CamViewerStrings.VShapeToMitreChoseTopCaption + Environment.NewLine;
                        else                        
                            msg += CamViewerStrings.VShapeToMitreChoseBotCaption + Environment.NewLine;
                        
                        logMessages.Add(new Tuple<BatchProcessor.LogLevel, string>(BatchProcessor.LogLevel.Information, msg));

                        if (numberOfActuallyExcessiveScribes != 0)
                        {
                            string msg2 = string.Format(CamViewerStrings.CutsToScribesClashScribesCaption, numberOfActuallyExcessiveScribes);                            
                            logMessages.Add(new Tuple<BatchProcessor.LogLevel, string>(BatchProcessor.LogLevel.Warning, msg2));
                        }
                    }
                    // Cleared after the final call, so each run creates a new worker.
                    parentOperation.VShapeEndToMitreCutAndMitreScribeOperation = null;
                    dataChanged = true;
                }
            }

            return dataChanged;
        }

        //
        // Summary:
        // Gets the next representable double after x in the direction of y.
        //
        // Parameters:
        //   x:
        //
        //   y:
        private double NextToward(double x, double y)
        {
            // Infinities and NaN are returned unchanged.
            if (double.IsPositiveInfinity(x) || double.IsNegativeInfinity(x)) return x;
            if (double.IsNaN(x)) return x;
            else if (x > y)
            {
                // The step starts at x itself and is halved until subtracting half of it no longer
                // changes x; that step is then subtracted. For x = 0 the step is 0, so 0 is
                // returned unchanged.
                double nextDown = x;
                while (true)
                {
                    double k = x - nextDown / 2;
                    if (k == x) break;
                    nextDown /= 2;
                }
                return x - nextDown;
            }
            else
            {
                // Same halving search, adding instead: for x = 1 the step ends at 2^-52, which
                // gives 1 + 2^-52, the next double above 1.
                double nextUp = x;
                while (true)
                {
                    double j = x + nextUp / 2;
                    if (j == x) break;
                    nextUp /= 2;
                }
                return x + nextUp;
            }
        }
    }
}
