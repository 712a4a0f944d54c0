/*
 * Pairs one feature type with a set of filters and a list of actions, and runs them on a
 * PieceView. Process collects the candidate features for the type and runs each filter on that
 * full set. It combines the filter results with the single And/Or setting, then applies the
 * actions in order. Action types in BatchAction.ActionsToApplyOnceAfterFetchingParameters are held
 * back and run once at the end. CutsToScribesOperation and
 * VShapeEndToMitreCutAndMitreScribeOperation are workers that BatchAction.ApplyCutsAction creates,
 * shares and clears on this object while the actions run. If no action logs anything, Process
 * writes a count summary.
 */
namespace TALLENEX.Applications.Cam.BatchProcessing
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;    
    using TALLENEX.Shared.StruCad;

    //
    // Summary:
    // Represents an operation in Batch Processing - collection of...
    /// <summary>
    /// Batch Operation
    /// </summary>
    [Serializable]
    public class BatchOperation
    {
        //
        // Summary:
        // Gets or sets the filters.
        //
        // Remarks:
        // Required
        private List<BatchFilter> mFilters = new List<BatchFilter>();

        public List<BatchFilter> Filters
        {
            get { return mFilters; }
            set { mFilters = value; }
        }     

        //
        // Summary:
        // Gets or sets the action.
        //
        // Remarks:
        // Required
        private List<BatchAction> mActions = new List<BatchAction>();
        public List<BatchAction> Actions
        {
            get { return mActions; }
            set { mActions = value; }
        }

        private FeatureType mFeature;
        public FeatureType Feature
        {
            get { return mFeature; }
            set { mFeature = value; }
        }

        //
        // Summary:
        // Gets or sets logical operation of the filter collection.
        private LogicalOperation mLogicalOperation;

        /// <summary>
        /// One setting applies between every pair of filters; mixed And/Or is not expressible.
        /// </summary>
        public LogicalOperation LogicalOperation
        {
            get { return mLogicalOperation; }
            set { mLogicalOperation = value; }
        }

        private CutsToScribes mCutsToScribes;
        /// <summary>
        /// Shared work state for CutsToScribes between BatchAction calls; ApplyCutsAction creates
        /// it on demand and sets it back to null after its final run.
        /// </summary>
        public CutsToScribes CutsToScribesOperation
        {
            get { return mCutsToScribes; }
            set { mCutsToScribes = value; }
        }

        private VShapeEndToMitreCutAndMitreScribe mVShapeEndToMitreCutAndMitreScribe;
        public VShapeEndToMitreCutAndMitreScribe VShapeEndToMitreCutAndMitreScribeOperation
        {
            get { return mVShapeEndToMitreCutAndMitreScribe; }
            set { mVShapeEndToMitreCutAndMitreScribe = value; }
        }

        //
        // Summary:
        // Gets the string representation of the operation
        //
        // Remarks:
        // Eg. Holes where X > 100 and Y > 100 - Hole Diameter = 30
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0}: {1} ", CamViewerStrings.FilterStatement, CamStringHandler.GetLocalisedEnumValue(mFeature));
            if (mFilters.Count > 0)
            {
                sb.AppendFormat("{0} ", CamViewerStrings.WhereStatement);
                for (int i = 0; i < mFilters.Count; i++)
                {
                    if (i > 0)
                    {
                        // The logical operator is written between filters only, never before the
                        // first one.
                        sb.AppendFormat(" {0} ", CamStringHandler.GetLocalisedEnumValue(mLogicalOperation));
                    }
                    sb.Append(mFilters[i].ToString());
                }
            }
            sb.AppendFormat(" - {0}: ", CamViewerStrings.ActionStatement);
            if (mActions.Count > 0)
            {
                for (int i = 0; i < mActions.Count; i++)
                {
                    if (i > 0)
                    {
                        sb.Append(", ");
                    }
                    sb.Append(mActions[i].ToString());
                }
            }
            else
            {
                sb.AppendFormat(CamViewerStrings.NoneStatement);
            }
            return sb.ToString();
        }


        //
        // Summary:
        // Processes the specified piece view.
        //
        // Parameters:
        //   pieceView:
        //     The piece view.
        public void Process(out List<Tuple<BatchProcessor.LogLevel, string>> logMessages, PieceView pieceView)
        {
            logMessages = new List<Tuple<BatchProcessor.LogLevel, string>>();

            List<object> initialFeatures = new List<object>();
            switch (mFeature)
            {
                case FeatureType.Hole:
                    // PieceDimensions and Piece both use the piece view itself as their only
                    // feature.
                    initialFeatures.AddRange(pieceView.Holes.Cast<object>());
                    break;
                case FeatureType.Scribe: 
                    initialFeatures.AddRange(pieceView.Scribes.Cast<object>());
                    break;
                case FeatureType.PieceDimensions:
                    initialFeatures.Add(pieceView); //piece - for piece dimensions
                    break;
                case FeatureType.Cuts:
                    // Cuts candidates are every cope on all four sides, in the same order that
                    // ApplyCutsAction counts them.
                    List<CopeParameters> copeParameters = new List<CopeParameters>();
                    copeParameters.AddRange(pieceView.Cope.GetSideParameters(CopeSide.Left).CopeParameters);
                    copeParameters.AddRange(pieceView.Cope.GetSideParameters(CopeSide.Right).CopeParameters);
                    copeParameters.AddRange(pieceView.Cope.GetSideParameters(CopeSide.Top).CopeParameters);
                    copeParameters.AddRange(pieceView.Cope.GetSideParameters(CopeSide.Bot).CopeParameters);
                    initialFeatures.AddRange(copeParameters);
                    break;
                case FeatureType.Piece:
                    initialFeatures.Add(pieceView); //piece - for piece dimensions
                    break;
            }    
            
            HashSet<object> currentFeatures = null;
            foreach (var f in mFilters)
            {
                // Every filter runs on the full initial set, not on the result so far, so And
                // works by intersection and Or works by union.
                IEnumerable<object> filtered = f.ApplyFilter(initialFeatures, mFeature);
                if (currentFeatures == null)
                {
                    currentFeatures = new HashSet<object>(filtered);
                }
                else
                {
                    if (mLogicalOperation == LogicalOperation.And)
                    {
                        currentFeatures.IntersectWith(filtered);
                    }
                    else
                    {
                        currentFeatures.UnionWith(filtered);
                    }
                }
            }

            // With no filters, every candidate is selected.
            if (currentFeatures == null)
            {
                currentFeatures = new HashSet<object>(initialFeatures);
            }

            if (currentFeatures.Count > 0)
            {
                // The summary count is the selection size, not the number of features that an
                // action actually changed.
                int numberOfSelectedFeatures = currentFeatures.Count;

                List<Tuple<BatchProcessor.LogLevel, string>> innerLogMessages;
                bool isDeleteAction = false;
                List<BatchAction> deferredActions = new List<BatchAction>();
                foreach (BatchAction a in mActions)
                {
                    // Overwritten for every action, so only the last action decides between the
                    // deleted and modified wording.
                    isDeleteAction = (a.ActionType == ActionType.Delete);
                    // Deferred types are collected once each; a new BatchAction with only
                    // ActionType set stands in for them, so Parameter, Operation and Value of the
                    // listed actions are not carried over.
                    if(BatchAction.ActionsToApplyOnceAfterFetchingParameters.Contains(a.ActionType))
                    {
                        bool actionToBeDeferred = false;
                        foreach(BatchAction dferredAction in deferredActions)
                        {
                            if(dferredAction.ActionType == a.ActionType)
                            {
                                actionToBeDeferred = true;
                                break;
                            }
                        }
                        if (!actionToBeDeferred)
                        {
                            BatchAction deferredAction = new BatchAction();
                            deferredAction.ActionType = a.ActionType;
                            deferredActions.Add(deferredAction);
                        }
                    }
                    else
                    {
                        // Immediate actions run in list order with the final flag false; their
                        // return values are ignored.
                        a.ApplyAction(pieceView, currentFeatures, this, false, out innerLogMessages);
                        if (innerLogMessages != null && innerLogMessages.Count > 0)
                            logMessages.AddRange(innerLogMessages);
                    }                   
                }

                foreach(BatchAction dferredAction in deferredActions)
                {
                    // Deferred actions run after all others, with the final flag true, so their
                    // conversion happens exactly once.
                    dferredAction.ApplyAction(pieceView, currentFeatures, this, true, out innerLogMessages);
                    if (innerLogMessages != null && innerLogMessages.Count > 0)
                        logMessages.AddRange(innerLogMessages);
                }

                //No message to be shown for Cut-Delete / CutsToScribes cos shows own message on return
                if (logMessages.Count == 0)
                {
                    if (isDeleteAction)
                    {
                        string msg = string.Format(CamViewerStrings.DeletedMatchingCriteria, numberOfSelectedFeatures, SystemStringHandler.GetLocalisedEnumValue(mFeature));
                        Tuple<BatchProcessor.LogLevel, string> logMessage = new Tuple<BatchProcessor.LogLevel, string>(BatchProcessor.LogLevel.Information, msg);
                        logMessages.Add(logMessage);
                    }
                    else
                    {
                        string msg = string.Format(CamViewerStrings.ModifiedMatchingCriteria, numberOfSelectedFeatures, SystemStringHandler.GetLocalisedEnumValue(mFeature));
                        Tuple<BatchProcessor.LogLevel, string> logMessage = new Tuple<BatchProcessor.LogLevel, string>(BatchProcessor.LogLevel.Information, msg);
                        logMessages.Add(logMessage);
                    }
                }
            }
            else
            {
                // An empty selection runs no action and logs one informational line.
                Tuple<BatchProcessor.LogLevel, string> logMessage = new Tuple<BatchProcessor.LogLevel, string>(BatchProcessor.LogLevel.Information, CamViewerStrings.NoFeaturesMatchingCriteriaCaption);
                logMessages.Add(logMessage);
            }
        }
    }
}
