using System;
using System.Collections.Generic;
using System.Linq;
using TALLENEX.Shared.Geometry;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Shared.StruCad;

#if UNIFI
using TALLENEX.StruWalker;
#else
using TALLENEX.StruCam;
#endif

namespace TALLENEX.Applications.Cam
{
    public class CopeParameters
    {
        private static int msNextUniqueID = 0;
        private int mUID;
        private CopeVariable mLastModifiedVariable;
        private PieceView    mPieceView = null;
        private CopePattern  mPattern   = null;
        private Cope         mCope      = null;
        private CopeSide     mCopeSide  = CopeSide.Unknown;

        private Dictionary<FaceType, ProfileParameters>                        mProfileParameters   = new Dictionary<FaceType,ProfileParameters>();
        private Dictionary<FaceType, List<InternalPlateIntersection>>          mIntersectionData = new Dictionary<FaceType,List<InternalPlateIntersection>>();
        private Vector2                                                        mMidOrigin = new Vector2(0.0, 0.0);
        private Dictionary<FaceType, int>                                      mMidCopeStartingEdgeIndices = new Dictionary<FaceType, int>();

        private Dictionary<string, CopeVariable> mVariables = new Dictionary<string, CopeVariable>();
        private Dictionary<string, CopeEdgeComponent> mEdgeComponents = new Dictionary<string, CopeEdgeComponent>();



        public CopeParameters(Cope cope, CopePattern pattern, CopeSide copeSide, Vector2 midOrigin, Dictionary<FaceType, int> midCopeStartingEdgeIndices = null, int UID = -1)
        {
            if (UID == -1) mUID = msNextUniqueID++;
            else mUID = UID;

            mCope = cope;
            mPieceView = cope.PieceView;
            mPattern = pattern;
            mCopeSide = copeSide;
            mMidOrigin = midOrigin;

            if (midCopeStartingEdgeIndices != null)
            {
                foreach (KeyValuePair<FaceType, int> kvp in midCopeStartingEdgeIndices)
                    mMidCopeStartingEdgeIndices.Add(kvp.Key, kvp.Value);
            }
            else
            {
                foreach (FaceType faceType in Cope.AllFaces)
                    mMidCopeStartingEdgeIndices.Add(faceType, 0);
            }

            // Create the ProfileParameters objects for each face based on the CopePatterns. Ignore patterns which are empty
            foreach (FaceType faceType in Cope.AllFaces)
            {
                if (pattern.ProfilePatterns.ContainsKey(faceType))
                {
                    ProfileParameters profileParams = new ProfileParameters(faceType, this);

                    foreach (EdgePattern edgePattern in pattern.ProfilePatterns[faceType].EdgePatterns)
                    {
                        if (edgePattern.EdgeType == typeof(Edge2D))
                        {
                            profileParams.AddEdgeParameter(new LineEdgeParameters(edgePattern, Vector2.Zero));
                        }
                        else if (edgePattern.EdgeType == typeof(ArcEdge2D))
                        {
                            ArcEdgeLimit arcEdgeLimit = edgePattern.RangeStart as ArcEdgeLimit;
                            
                            if (arcEdgeLimit != null)
                            {
                                ArcEdgeParameters newEdge = new ArcEdgeParameters(edgePattern, arcEdgeLimit.Direction, arcEdgeLimit.StartAngle, arcEdgeLimit.EndAngle, 0.0);
                                if (Cope.CopeEdgesReversed(faceType, copeSide))
                                    if (copeSide == CopeSide.Right) // do it once for the reversed
                                        newEdge = newEdge.GenerateXFlippedCopy() as ArcEdgeParameters;
                                profileParams.AddEdgeParameter(newEdge);
                            }
                        }
                        else
                        {
                            throw new Exception("CopeParameters c'tor - unknown edge pattern type");
                        }
                    }

                    mProfileParameters.Add(faceType, profileParams);
                }
            }

            // Generate the default void edge definitions
            foreach (ProfileParameters faceParams in mProfileParameters.Values)
            {
                ProfileSide profileSide = Cope.CopeSideToProfileSide(faceParams.FaceType, copeSide);
                faceParams.SetDefaultEdges(profileSide);
            }

            // create the edge components
            foreach (KeyValuePair<string, string> kvp in Pattern.EdgeComponentExpressions)
            {
                CopeEdgeComponent compo = new CopeEdgeComponent(kvp.Key, kvp.Value, Pattern);
                compo.MapToCope(this);
                mEdgeComponents.Add(compo.Name, compo);
            }
            
            foreach (CopeVariablePattern varPattern in Pattern.VariablePatterns.Values)
            {
                CopeVariable varInstance = new CopeVariable(varPattern, this);
                mVariables.Add(varInstance.Name, varInstance);
            }

        }

        public Cope Cope { get { return mCope; } }
        public PieceView PieceView { get { return mPieceView; } }
        public CopePattern Pattern { get { return mPattern; } }
        public CopeSide CopeSide   { get { return mCopeSide; } }
        public Vector2 MidOrigin { get { return mMidOrigin; } }
        public CopeVariable LastModifiedVariable
        {
            get { return mLastModifiedVariable; }
            set { mLastModifiedVariable = value; }
        }

        public int UID { get { return mUID; } }

        public Dictionary<FaceType, ProfileParameters> ProfileParameters { get { return mProfileParameters; } }

        public Dictionary<FaceType, List<InternalPlateIntersection>> IntersectionData
        {
            get { return mIntersectionData; }
            set { mIntersectionData = value; }
        }

        public Dictionary<string, CopeVariable> Variables { get { return mVariables; } }
        public Dictionary<string, CopeEdgeComponent> EdgeComponents { get { return mEdgeComponents; } }



        public CopeParameters Clone(Cope clonedCope)
        {
            CopeParameters p = new CopeParameters(clonedCope, this.mPattern, this.mCopeSide, this.MidOrigin, this.mMidCopeStartingEdgeIndices, mUID);

            FaceType[] faces = { FaceType.TopFlange, FaceType.WebFront, 
                                             FaceType.BotFlange, FaceType.WebRear };
            foreach (FaceType faceType in faces)
            {
                if (this.ProfileParameters.ContainsKey(faceType))
                {
                    p.ProfileParameters[faceType] = this.ProfileParameters[faceType].Clone(p);
                }

                if (this.IntersectionData.ContainsKey(faceType))
                {
                    List<InternalPlateIntersection> clonedInters = new List<InternalPlateIntersection>();
                    for (int i = 0; i < IntersectionData[faceType].Count; i++)
                        clonedInters.Add(IntersectionData[faceType][i].Clone());
                    p.IntersectionData.Add(faceType, clonedInters);
                }

                bool checkBounds = CopeVariable.BoundsCheckEnabled;
                CopeVariable.BoundsCheckEnabled = false;
                foreach (CopeVariable var in this.Variables.Values)
                    p.Variables[var.Name].SetValue(var.Value);

                if(this.mLastModifiedVariable == null)
                    p.LastModifiedVariable = null;
                else
                    p.LastModifiedVariable = p.Variables[this.mLastModifiedVariable.Name];
                CopeVariable.BoundsCheckEnabled = checkBounds;
            }

            return p;
        }


        internal void SetMidPlacement(double origin, bool insertNewNonePatternsBetweenCopes = true)
        {
            if (Pattern.IsAllMidSpans())
            {
                mMidOrigin = new Vector2(origin, 0.0);
                RebuildMidCopeSequence(insertNewNonePatternsBetweenCopes);
      
            }
            else
            {
                throw new Exception("CopeParameters - Attempt to set mid-placement of none-mid cope");
            }
        }


        /// <summary>
        /// This can cause them to re-order, so we need to re-adjust the starting points of each edge so it "scans" properly
        /// </summary>
        public void RebuildMidCopeSequence(bool insertNewNonePatternsBetweenCopes = true)
        {
            if (insertNewNonePatternsBetweenCopes)
                mCope.GetSideParameters(mCopeSide).ReInsertNonePatternsBetweenMidCopes();
            
            foreach (FaceType faceType in Cope.AllFaces)
            {
                List<ProfileParameters> orderedParams = mCope.GetSideParameters(mCopeSide).GetOrderedParametersForFace(faceType);
                int startingEdgeIndex = 0;
                for (int i = 0; i < orderedParams.Count; i++)
                {
                    orderedParams[i].CopeParameters.SetStartingEdgeIndexForMidCope(faceType, startingEdgeIndex);
                    startingEdgeIndex += orderedParams[i].EdgeParameters.Count;

                }
            }
        }

        private void SetStartingEdgeIndexForMidCope(FaceType face, int edgeIndex)
        {
            mMidCopeStartingEdgeIndices[face] = edgeIndex;
        }

        internal bool GetStartingEdgeIndexForMidCope(FaceType face, out int edgeIndex)
        {
            bool rc = mMidCopeStartingEdgeIndices.ContainsKey(face);
            if (rc)
            {
                edgeIndex = mMidCopeStartingEdgeIndices[face];
            }
            else
            {
                edgeIndex = -1;
            }
            return rc;
        }


        internal bool GetVariable(string variableName, out CopeVariable var)
        {
            bool rc = false;
            var = null;
            if (Variables.ContainsKey(variableName))
            {
                var = Variables[variableName];
                rc = true;
            }
            return rc;
        }

        public bool ExtractVariablesValuesFromPiece()
        {
            foreach (CopeVariable var in mVariables.Values)
                var.MapToCope(this);

            bool checkBounds = CopeVariable.BoundsCheckEnabled;
            CopeVariable.BoundsCheckEnabled = false;

            foreach (CopeVariable var in mVariables.Values)
            {
                foreach (DelegateVariableGet getter in mPattern.DelegateVariableGetters)
                {
                    getter(var);
                }
            }

            CopeVariable.BoundsCheckEnabled = checkBounds;
            return mVariables.Count > 0 && mPattern.DelegateVariableGetters.Count > 0;
        }

        public bool ApplyVariablesToPiece()
        {
            List<FaceType> modifiedFaces = new List<FaceType>();

            foreach (CopeVariable var in mVariables.Values)
                var.MapToCope(this);

            foreach(CopeVariable var in mVariables.Values)
            {
                List<FaceType> faces = var.AllAssociatedFaces;
                foreach (FaceType faceType in faces)
                {
                    if (mProfileParameters.ContainsKey(faceType) &&
                        mProfileParameters[faceType].EdgeParameters.Count > 0)
                    {
                        mProfileParameters[faceType].ClearDefaultEdges();
                    }
                }

            }

            if (mLastModifiedVariable != null)
            {
                foreach (DelegateVariableSet setter in mPattern.DelegateVariableSetters)
                    setter(mLastModifiedVariable);
            }

            foreach (CopeVariable var in mVariables.Values)
            {
                foreach (DelegateVariableSet setter in mPattern.DelegateVariableSetters)
                {
                    setter(var);

                    List<FaceType> faces = mCope.GetAllFacesAssociatedWithVariable(mPattern.ID, var.Name, mCopeSide);

                    foreach (FaceType faceType in faces)
                    {
                        if (!modifiedFaces.Contains(faceType))
                            modifiedFaces.Add(faceType);
                    }
                }
            }
            
            foreach (FaceType faceType in modifiedFaces)
                MirrorSharedFaceParameters(faceType, mCopeSide);

            mLastModifiedVariable = null;

            return mVariables.Count > 0 && mPattern.DelegateVariableSetters.Count > 0;
        }


        internal List<ProfileParameters> FindParametersWithEdits(CopeParameters otherParams, bool checkEdgeVectors, bool checkBevels)
        {
            List<ProfileParameters> list = new List<ProfileParameters>();

            foreach (ProfileParameters profileParams in ProfileParameters.Values)
            {
                foreach (ProfileParameters otherProfileParams in otherParams.ProfileParameters.Values)
                {
                    if (profileParams.FaceType == otherProfileParams.FaceType)
                    {
                        if (profileParams.Pattern.Span == CopeSpan.Full && otherProfileParams.Pattern.Span != CopeSpan.Full ||
                            (profileParams.Pattern.Span != CopeSpan.Full && otherProfileParams.Pattern.Span == CopeSpan.Full))
                        {
                            // we're comparing a full cope to a non-full cope (probably the right side against the master left side, where there is no right side)
                            list.Add(profileParams);
                        }
                        else if (profileParams.Pattern.Span == otherProfileParams.Pattern.Span)
                        {
                            if (profileParams.CopeParameters.Pattern.ID != otherProfileParams.CopeParameters.Pattern.ID)
                            {
                                // The cope patterns differ - we need to update it wholesale
                                list.Add(profileParams);
                            }
                            else
                            {
                                if (!profileParams.AreEdgeParametersSame(otherProfileParams, checkEdgeVectors, checkBevels) ||
                                     MidOrigin != otherParams.MidOrigin)
                                {
                                    if (!list.Contains(profileParams))
                                        list.Add(profileParams);
                                }
                            }
                        }
                    }
                }
            }

            return list;
        }

        public ProfileParameters GetProfileParametersFor(FaceType faceType, CopeSide side, CopeSpan span)
        {
            ProfileParameters ret = null;

            if (mPattern.ProfilePatterns.ContainsKey(faceType) &&
                this.ProfileParameters.ContainsKey(faceType))
            {
                ProfileParameters thisProfileParams = this.ProfileParameters[faceType];
                if (thisProfileParams != null && thisProfileParams.Pattern.Span == span)
                {
                    ret = thisProfileParams;
                }
            }

            return ret;
        }
        
        internal void DetectHaunches(FaceType editedFace, CopeSide editedCopeSide)
        {
            ProfileView pv = mCope.PieceView.GetProfileView(editedFace);

            if (pv == null) return;

            mCope.ClearDetectedHaunch(editedFace);

            CopeSide otherCopeSide = mCopeSide == CopeSide.Left ? CopeSide.Right : CopeSide.Left;
            List<Edge2D> thisCopeEdges = mCope.EdgesForFace(editedFace, editedCopeSide);
            List<Edge2D> otherCopeEdges = mCope.EdgesForFace(editedFace, otherCopeSide);
            if (otherCopeEdges != null && thisCopeEdges != null)
            {
                Vector2[] edgeIntersection;
                foreach (Edge2D otherEdge in thisCopeEdges)
                {
                    foreach (Edge2D thisEdge in otherCopeEdges)
                    {
                        if (otherEdge.IntersectsWith(thisEdge, out edgeIntersection, 0.0))
                        {
                            if (Pattern.IsMitreCutPattern() && 
                                (mCope.ImplementsPattern(otherCopeSide, CopeLibrary.IDEndMitre) ||
                                 mCope.ImplementsPattern(otherCopeSide, CopeLibrary.IDEndMitreB)))
                            {
                                bool haunchPositiveDirection = false;
                                if (editedCopeSide == CopeSide.Left)
                                {
                                    if (Math.Abs(thisCopeEdges[0].DirectionVector.X) > Math.Abs(otherCopeEdges[0].DirectionVector.X))
                                        haunchPositiveDirection = thisCopeEdges[0].DirectionVector.X < 0.0;
                                    else
                                        haunchPositiveDirection = otherCopeEdges[0].DirectionVector.X > 0.0;
                                }
                                else
                                {
                                    if (Math.Abs(thisCopeEdges[0].DirectionVector.X) > Math.Abs(otherCopeEdges[0].DirectionVector.X))
                                        haunchPositiveDirection = thisCopeEdges[0].DirectionVector.X > 0.0;
                                    else
                                        haunchPositiveDirection = otherCopeEdges[0].DirectionVector.X < 0.0;
                                }
                                
                                mCope.OnDetectedHaunch(editedFace, edgeIntersection[0], haunchPositiveDirection);
                                if (Cope.LastError == Cope.Error.EdgeOutsidePieceBounds)
                                    Cope.LastError = Cope.Error.None;
                            }
                            else
                            {
                                Cope.LastError = Cope.Error.EdgeIntersectsOppositeCope;
                                break;
                            }
                        }
                    }
                }
            }

            if (Cope.LastError == Cope.Error.None && Cope.LastWarning == Cope.Error.None && thisCopeEdges != null)
            {
                if (pv.EdgesIntersectAnyInnerProfile(thisCopeEdges))
                {
                    Cope.LastWarning = Cope.Error.EdgeIntersectsInnerprofile;
                }
            }

            if (Cope.LastError == Cope.Error.None && Cope.LastWarning == Cope.Error.None && thisCopeEdges != null)
            {
                if (pv.IsAnyInnerProfileFullyOnSideOfEdges(Cope.CopeSideToProfileSide(pv.FaceType, editedCopeSide), thisCopeEdges))
                {
                    Cope.LastWarning = Cope.Error.RemovesInnerprofile;
                }
            }

            if (Cope.LastError == Cope.Error.None)
            {
                int copeStartIndex, copeEndIndex;
                Loop2D origLoop, straightenedLoop;
                mCope.FindCopeEndsInProfile(mCopeSide, editedFace, out origLoop, out copeStartIndex, out straightenedLoop, out copeEndIndex);
            
                if (copeStartIndex == -1 || copeEndIndex == -1)
                {
                    Cope.LastError = Cope.Error.UnableToDetermineCopeOrigin;
                }
            }

        }
        
        internal void ResolveInternalPlateBevels()
        {
            FaceType[] flangesAndWebs ={ FaceType.TopFlange, FaceType.WebFront,
                                       FaceType.BotFlange, FaceType.WebRear };

            Dictionary<FaceType, List<InternalPlateIntersection>> plateIntersections = new Dictionary<FaceType, List<InternalPlateIntersection>>();

            // First, gather up all the plate-intersection data
            foreach (FaceType faceType in flangesAndWebs)
            {
                if (mProfileParameters.ContainsKey(faceType) && mProfileParameters[faceType].BevelsInternalFaces)
                {
                    List<InternalPlateIntersection> intersections = GatherInternalPlateIntersectionData(faceType, InternalPlateIntersection.TypeMask.Bevels);
                    plateIntersections[faceType] = intersections;
                }

            }


            // Clear out all bevels generated by this plate intersection (so we start fresh)
            foreach (FaceType faceType in flangesAndWebs)
            {
                if (plateIntersections.ContainsKey(faceType))
                {
                    List<InternalPlateIntersection> intersections = plateIntersections[faceType];
                    foreach (InternalPlateIntersection internPI in intersections)
                    {
                        if (internPI.NumFaceIntersectionsFound != 0)
                        {
                            FaceType plateFaceType = ProfileView.InternalFaceTypeToFaceType(internPI.InternalPlateDef.FaceTypes.First);
                            ClearIntersectionBevels(plateFaceType, internPI);
                        }
                    }
                }
            }


            // Finally, reapply them
            foreach (FaceType faceType in flangesAndWebs)
            {
                if (plateIntersections.ContainsKey(faceType))
                {
                    List<InternalPlateIntersection> intersections = plateIntersections[faceType];
                    foreach (InternalPlateIntersection internPI in intersections)
                    {
                        if (internPI.NumFaceIntersectionsFound != 0)
                        {
                            FaceType plateFaceType = ProfileView.InternalFaceTypeToFaceType(internPI.InternalPlateDef.FaceTypes.First);
                            bool flipBevels = ProfileView.InternalFaceTypeIsInside(internPI.InternalPlateDef.FaceTypes.First);
                            ApplyEditedFaceInternalPlateBevelChanges(faceType, plateFaceType, flipBevels, internPI);
                        }
                    }
                }
            }
        }

        private void ClearIntersectionBevels(FaceType internalPlateFace, InternalPlateIntersection postEditIntersection)
        {
            double plateDepth = postEditIntersection.PlateDepth;

            ProfileParameters plateParams = mCope.GetParametersForFace(mCopeSide, internalPlateFace, CopeSpan.Full);
            ProfileParameters sharedFaceParams = null;

            if (mPieceView.IsSharedFace(internalPlateFace))
            {
                FaceType sharedFaceType = FaceTypeFunctions.GetSharedFaceType(internalPlateFace);
                sharedFaceParams = mCope.GetParametersForFace(mCopeSide, sharedFaceType, CopeSpan.Full);
            }

            if (plateParams != null)
            {
                foreach (EdgeParameters eParams in plateParams.EdgeParameters)
                {
                    if (eParams.FirstBevel.IsGeneratedByInternalPlateIntersection)
                        eParams.FirstBevel = new Bevel2D();

                    if (eParams.SecondBevel.IsGeneratedByInternalPlateIntersection)
                        eParams.SecondBevel = new Bevel2D();

                }
            }

            if (sharedFaceParams != null)
            {
                foreach (EdgeParameters eParams in sharedFaceParams.EdgeParameters)
                {
                    if (eParams.FirstBevel.IsGeneratedByInternalPlateIntersection)
                        eParams.FirstBevel = new Bevel2D();

                    if (eParams.SecondBevel.IsGeneratedByInternalPlateIntersection)
                        eParams.SecondBevel = new Bevel2D();

                }
            }
            
        }

        private void ApplyEditedFaceInternalPlateBevelChanges(FaceType editedFaceType, FaceType internalPlateFace, bool flipBevels, InternalPlateIntersection postEditIntersection)
        {
            double plateDepth = postEditIntersection.PlateDepth;

            ProfileParameters plateParams = mCope.GetParametersForFace(mCopeSide, internalPlateFace, CopeSpan.Full);
            ProfileParameters sharedFaceParams = null;

            if (mPieceView.IsSharedFace(internalPlateFace))
            {
                FaceType sharedFaceType = FaceTypeFunctions.GetSharedFaceType(internalPlateFace);
                sharedFaceParams = mCope.GetParametersForFace(mCopeSide, sharedFaceType, CopeSpan.Full);
            }

            foreach (BevelToApply bevel in postEditIntersection.Bevels)
            {
                BevelToApply bevelToApply = bevel.Clone();

                if (flipBevels)
                    bevelToApply.FlipSides(plateDepth);

                if (plateParams != null && bevelToApply.AngleDegrees != 0.0)
                {
                    int edgeIndex = bevelToApply.EdgeIndex;
                    if (edgeIndex != -1)
                    {
                        {
                            if (bevelToApply.AngleDegrees >= 0.0)
                                plateParams.EdgeParameters[edgeIndex].FirstBevel = new Bevel2D(bevelToApply.AngleDegrees, bevelToApply.Depth, true);
                            else
                                plateParams.EdgeParameters[edgeIndex].SecondBevel = new Bevel2D(bevelToApply.AngleDegrees, bevelToApply.Depth, true);

                            if (sharedFaceParams != null)
                            {
                                // Reverse the first/second bevels (and angles) because they are drawn upside-down
                                Bevel2D firstBevelClone  = plateParams.EdgeParameters[edgeIndex].FirstBevel.Clone();
                                Bevel2D secondBevelClone = plateParams.EdgeParameters[edgeIndex].SecondBevel.Clone();
                                
                                firstBevelClone.FlipSides(plateDepth);
                                secondBevelClone.FlipSides(plateDepth);

                                int shareFaceEdgeIndex = sharedFaceParams.EdgeParameters.Count - 1 - edgeIndex;
                                if (shareFaceEdgeIndex != -1)
                                {
                                    sharedFaceParams.EdgeParameters[shareFaceEdgeIndex].SecondBevel = firstBevelClone;
                                    sharedFaceParams.EdgeParameters[shareFaceEdgeIndex].FirstBevel = secondBevelClone;
                                }
                            }
                        }
                    }
                }
            }
        }


        internal void ResolveInternalPlateOffsets(FaceType editedFace, CopeSide editedCopeSide)
        {
            if (mProfileParameters.ContainsKey(editedFace))
            {
                List<InternalPlateIntersection> plateIntersections = GatherInternalPlateIntersectionData(editedFace, InternalPlateIntersection.TypeMask.Origins);
                foreach (InternalPlateIntersection plateIntersection in plateIntersections)
                {
                    if (plateIntersection.NumFaceIntersectionsFound != 0)
                    {
                        FaceType plateFaceType = ProfileView.InternalFaceTypeToFaceType(plateIntersection.InternalPlateDef.FaceTypes.First);
                        FaceType secondPlateFaceType = ProfileView.InternalFaceTypeToFaceType(plateIntersection.InternalPlateDef.FaceTypes.Second);

                        // if this is a 'same-face' plate intersection, we only need to move its origin - not the one
                        // for the second face (since there isnt one!)
                        if (secondPlateFaceType != plateFaceType)
                        {
                            ApplyEditedFaceInternalPlateOriginChanges(editedFace, plateFaceType, plateIntersection);
                            ApplyEditedFaceInternalPlateOriginChanges(editedFace, secondPlateFaceType, plateIntersection);
                        }
                        else
                        {
                            ApplyEditedFaceInternalPlateOriginChanges(editedFace, plateFaceType, plateIntersection);
                        }
                    }
                }
            }
        }


        private void ApplyEditedFaceInternalPlateOriginChanges(FaceType editedFaceType, FaceType internalPlateFace, InternalPlateIntersection plateIntersection)
        {
            double internalPlateFaceOrigin = mCope.FaceOrigin(this.CopeSide, internalPlateFace);

            // We need to see where this InternalFace intersects with other cope (inside their internal faces),
            // then figure out what we need to change so that it just touches
            if (this.CopeSide == CopeSide.Left)
            {
                double xIntersect = 0.0;
                if (GetIntersectionWithInternalPlateNoFaceOrigin(mCopeSide, internalPlateFace, editedFaceType, out xIntersect))
                {
                    double newOrigin = plateIntersection.IntersectMin.X - xIntersect;
                    mCope.SetFaceOrigin(internalPlateFace, mCopeSide, newOrigin);
                }
            }
            else if (this.CopeSide == CopeSide.Right)
            {
                double xIntersect = 0.0;
                if (GetIntersectionWithInternalPlateNoFaceOrigin(mCopeSide, internalPlateFace, editedFaceType, out xIntersect))
                {
                    double newOrigin = plateIntersection.IntersectMax.X - xIntersect;
                    mCope.SetFaceOrigin(internalPlateFace, mCopeSide, newOrigin);
                }
            }
            else
            {
                throw new Exception("ApplyEditedFaceInternalPlateChanges - Invalid face side " + this.CopeSide);
            }
        }


        private bool GetIntersectionWithInternalPlateNoFaceOrigin(CopeSide copeSide, FaceType faceType, FaceType internalFaceType, out double xIntersect)
        {
            bool hasIntersect = false;
            xIntersect = (copeSide == CopeSide.Left ? double.MaxValue : double.MinValue);
            ProfileView pv = this.PieceView.GetProfileView(faceType);
            foreach (InternalPlateDef plate in pv.InternalPlates)
            {
                FaceType faceA = ProfileView.InternalFaceTypeToFaceType(plate.FaceTypes.First);
                FaceType faceB = ProfileView.InternalFaceTypeToFaceType(plate.FaceTypes.Second);
                if (faceA == internalFaceType || faceB == internalFaceType)
                {
                    // Stich together the edges for this cope, for this face, for this side
                    double faceOrigin = mCope.FaceOrigin(copeSide, faceType);

                    List<Edge2D> curEdges = mCope.GenerateAndStitchEdgesForFace(faceType, copeSide);
                    if (curEdges != null)
                    {
                        foreach (Edge2D edge in curEdges)
                        {
                            // need to remove the face origin from each edge
                            edge.StartVertex.Position = new Vector2(edge.StartVertex.Position.X - faceOrigin, edge.StartVertex.Position.Y);
                            edge.EndVertex.Position = new Vector2(edge.EndVertex.Position.X - faceOrigin, edge.EndVertex.Position.Y);
                        }

                        InternalPlateIntersection intersection = new InternalPlateIntersection(plate);
                        intersection.GatherIntersections(mCopeSide, curEdges, InternalPlateIntersection.TypeMask.Origins);
                        if (intersection.NumFaceIntersectionsFound > 0)
                        {
                            hasIntersect = true;
                            xIntersect = (copeSide == CopeSide.Left ? Math.Min(xIntersect, intersection.IntersectMin.X) :
                                                                      Math.Max(xIntersect, intersection.IntersectMax.X));
                        }
                    }                    
                }
            }

            return hasIntersect;
        }

        public List<InternalPlateIntersection> GatherInternalPlateIntersectionData(FaceType faceType, InternalPlateIntersection.TypeMask intersectionTypes)
        {
            List<InternalPlateIntersection> ret = new List<InternalPlateIntersection>();

            ProfileView pv = this.PieceView.GetProfileView(faceType);
            List<Edge2D> thisCopeEdges = mCope.EdgesForFace(faceType, mCopeSide);

            if (thisCopeEdges != null && pv != null)
            {
                foreach (InternalPlateDef plate in this.PieceView.GetProfileView(faceType).InternalPlates)
                {
                    InternalPlateIntersection intersection = new InternalPlateIntersection(plate);
                    intersection.GatherIntersections(mCopeSide, thisCopeEdges, intersectionTypes);
                    ret.Add(intersection);
                }
            }

            return ret;
        }
        

        internal FaceType MirrorSharedFaceParameters(FaceType editedFaceType, CopeSide editedCopeSide)
        {
            bool editedFaceIsSharedFace = this.PieceView.IsSharedFace(editedFaceType);
            FaceType sharedFaceType = FaceType.Unknown;
            if (editedFaceIsSharedFace)
            {
                sharedFaceType = FaceTypeFunctions.GetSharedFaceType(editedFaceType);
            }
            if (mPattern.ProfilePatterns.ContainsKey(editedFaceType))
            {
                if (mPattern.ProfilePatterns[editedFaceType].CutsThroughToOtherSide)
                {
                    if (editedFaceType == FaceType.WebFront) sharedFaceType = FaceType.WebRear;
                    if (editedFaceType == FaceType.WebRear) sharedFaceType = FaceType.WebFront;
                    if (editedFaceType == FaceType.TopFlange) sharedFaceType = FaceType.BotFlange;
                    if (editedFaceType == FaceType.BotFlange) sharedFaceType = FaceType.TopFlange;

                    if (!this.ProfileParameters.ContainsKey(sharedFaceType))
                    {
                        throw new Exception("CopeParameters: Pattern " + this.Pattern.ID + " cuts through from " + editedFaceType + 
                                      " to " + sharedFaceType + " but does not include " + sharedFaceType + " in its parameters set.");
                    }
                }
            }

            if (sharedFaceType != FaceType.Unknown &&
                this.ProfileParameters.ContainsKey(editedFaceType) &&
                this.ProfileParameters.ContainsKey(sharedFaceType))
            {

                ProfileParameters editedFaceParams = this.ProfileParameters[editedFaceType];
                ProfileParameters sharedFaceParams = this.ProfileParameters[sharedFaceType];
                if (editedFaceParams.EdgeParameters.Count != sharedFaceParams.EdgeParameters.Count)
                {
                    throw new Exception("MirrorSharedFaceParameters: Opposite face has different parameter count!");
                }


                if (editedFaceParams != null && sharedFaceParams != null)
                {
                    Vector3 pieceDimensions = new Vector3(this.PieceView.OriginalPiece.Section.Depth,
                                                          this.PieceView.OriginalPiece.Section.Width,
                                                          this.PieceView.PieceLength);

                    Vector2 pieceDims2D = (editedFaceType == FaceType.WebFront || editedFaceType == FaceType.WebRear) ?
                                          (new Vector2(pieceDimensions.Z, pieceDimensions.X)) : // full length and depth
                                          (new Vector2(pieceDimensions.Z, pieceDimensions.Y));  // full length but only flange width

                    double webThiCoord = (editedFaceType == FaceType.WebFront || editedFaceType == FaceType.WebRear) ?
                                          this.PieceView.OriginalPiece.Section.FlangeThickness : this.PieceView.OriginalPiece.Section.WebThickness;


                    for (int i = 0; i < sharedFaceParams.EdgeParameters.Count; i++)
                    {
                        EdgeParameters otherParam;
                        if (TALLENEX.Applications.Cam.Cope.LeftRightSides.Contains(editedCopeSide))
                            otherParam = editedFaceParams.EdgeParameters[sharedFaceParams.EdgeParameters.Count - 1 - i];
                        else
                            otherParam = editedFaceParams.EdgeParameters[i];

                        bool hasMultiHeads = editedFaceIsSharedFace;
                        EdgeParameters mirroredParam = otherParam.GenerateMirroredSharedFaceCopy(editedCopeSide, hasMultiHeads, webThiCoord);
                        sharedFaceParams.SetEdgeParameter(i, mirroredParam);

                    }
                }
            }

            return sharedFaceType;
        }
    }
}
