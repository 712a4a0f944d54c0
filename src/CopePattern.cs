/*
 * Defines a cope template (CopePattern) and the named variables it exposes (CopeVariablePattern).
 * A CopePattern holds the cut type, flag masks of supported profile shapes and cope sides, the
 * faces it copes, one ProfilePattern per face, "name=expression" edge components, variable
 * mappings and lists of callback delegates. These are filled by calling the Add* and MapVariable
 * methods after construction. MatchAndAddMissingOptionalEdges then matches each face's
 * ProfilePattern against a cope's edges and runs the match delegates in order. On success it
 * inserts the template's missing optional edges, registers the parameters on the Cope, repositions
 * the face origin or mid placement, re-reads variable values and removes the consumed edges from
 * the unmatched set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.StruCad;
using TALLENEX.Shared.Graphics3D;
using TALLENEX.Applications.Cam.Geometry;

namespace TALLENEX.Applications.Cam
{
    public class CopePattern
    {
        /// <summary>
        /// Bit values tested through HasFlag; ReadOnly is the only non-zero member.
        /// </summary>
        public enum Flags
        {
            None = 0,
            ReadOnly = 1
        }

        private Flags mFlags;

        private string mID;
        public string ID { get { return mID; } set { mID = value; } }

        /// <summary>
        /// An instance made through this constructor keeps only the field initialisers: an empty
        /// coping-axis list, empty dictionaries, the Unknown side mask and a null ID and display
        /// name.
        /// </summary>
        private CopePattern()
        { }

        /// <summary>
        /// The single axis is wrapped in a new one-element list, so CopingAxes has exactly one
        /// entry. The display name starts as the localised text of the cut type and can be
        /// overwritten later through DisplayName.
        /// </summary>
        public CopePattern(string ID, CutTypeFlags cutType, DSTVShapeType supportedProfileMask, CopeSide supportedSidesMask, FaceType copingAxis, Flags flags = Flags.None)
        {
            mID = ID;
            mCutType = cutType;
            mFlags = flags;
            mSupportedProfileMask = supportedProfileMask;
            mSupportedCopeSideMask = supportedSidesMask;
            mCopingAxes = new List<FaceType>() { copingAxis };
            mDisplayName = SystemStringHandler.GetLocalisedEnumValue(mCutType);
        }

        /// <summary>
        /// The caller's list is stored by reference, not copied, so later changes to it show
        /// through CopingAxes and DisplayNameFace.
        /// </summary>
        public CopePattern(string ID, CutTypeFlags cutType, DSTVShapeType supportedProfileMask, CopeSide supportedSidesMask, List<FaceType> copingAxes, Flags flags = Flags.None)
        {
            mID = ID;
            mCutType = cutType;
            mFlags = flags;
            mSupportedProfileMask = supportedProfileMask;
            mSupportedCopeSideMask = supportedSidesMask;
            mCopingAxes = copingAxes;
            mDisplayName = SystemStringHandler.GetLocalisedEnumValue(mCutType);
        }

        private CutTypeFlags mCutType;
        public CutTypeFlags CutType
        { get { return mCutType; } }

        private string mDisplayName;
        public string DisplayName { get { return mDisplayName; } set { mDisplayName = value; } }

        /// <summary>
        /// Builds a caption for the coped faces, with four axes meaning every face and giving an
        /// empty string. Otherwise the first axis needs to exist; indexing an empty list throws.
        /// </summary>
        public string DisplayNameFace
        {
            get
            {
                if (CopingAxes.Count == 4)
                    return "";
                else
                {

                    // Only the first axis decides between flange and web; any first axis other
                    // than the two flanges goes down the web branch.
                    bool isFlange = CopingAxes[0] == FaceType.TopFlange || CopingAxes[0] == FaceType.BotFlange;
                    bool isBoth = false;

                    if (isFlange)
                    {
                        isBoth = CopingAxes.Contains(FaceType.TopFlange) && CopingAxes.Contains(FaceType.BotFlange);
                    }
                    else
                    {
                        isBoth = CopingAxes.Contains(FaceType.WebFront) && CopingAxes.Contains(FaceType.WebRear);
                    }

                    string s = "";
                    // Examples: {TopFlange, BotFlange} gives FlangeCaption, {BotFlange} gives
                    // BottomFlangeCaption, {WebFront, WebRear} gives WebCaption, and {WebRear}
                    // gives WebRearCaption.
                    if (isFlange)
                    {
                        if (isBoth)
                            s = CamViewerStrings.FlangeCaption;
                        else if (CopingAxes[0] == FaceType.TopFlange)
                            s = CamViewerStrings.TopFlangeCaption;
                        else
                            s = CamViewerStrings.BottomFlangeCaption;
                    }
                    else
                    {
                        if (isBoth)
                            s = CamViewerStrings.WebCaption;
                        else if (CopingAxes[0] == FaceType.WebFront)
                            s = CamViewerStrings.WebFrontCaption;
                        else
                            s = CamViewerStrings.WebRearCaption;
                    }
                    return s;
                }

            }
        }



        /// <summary>
        /// Both masks are tested with HasFlag, so with the default zero shape mask no non-zero
        /// shape flag passes SupportsShapeType.
        /// </summary>
        private DSTVShapeType mSupportedProfileMask = default(DSTVShapeType);
        private CopeSide mSupportedCopeSideMask = CopeSide.Unknown;

        private List<FaceType> mCopingAxes = new List<FaceType>();
        public List<FaceType> CopingAxes
        { get { return mCopingAxes; } }

        /// <summary>
        /// Keyed by each ProfilePattern's FaceType, so a pattern holds at most one ProfilePattern
        /// per face.
        /// </summary>
        private Dictionary<FaceType, ProfilePattern> mProfilePatterns = new Dictionary<FaceType, ProfilePattern>();
        public Dictionary<FaceType, ProfilePattern> ProfilePatterns
        { get { return mProfilePatterns; } }

        //Exactly one
        private DelegateResolveEditedFace mDelegateResolveEditedFace = null;
        /// <summary>
        /// Set by AddDelegateDelegateResolveEditedFace, which overwrites any earlier resolver.
        /// </summary>
        public DelegateResolveEditedFace DelegateResolveEditedFace
        { get { return mDelegateResolveEditedFace; } }

        //Any number
        //Sequential order can be important - for mitres - least important first.
        private List<DelegateCopeMatch> mDelegateMatch = new List<DelegateCopeMatch>();
        /// <summary>
        /// Parallel to mDelegateMatch: entry i holds the extra arguments for delegate i, and may be
        /// null. Both lists are only appended together in AddDelegateMatch, which keeps their
        /// counts equal.
        /// </summary>
        private List<List<ValueType>> mDelegateMatchParams = new List<List<ValueType>>();

        //Zero or any number
        private List<DelegateVariableGet> mDelegateVariableGetters = new List<DelegateVariableGet>();
        /// <summary>
        /// Getters and setters are appended independently and null ones are skipped, so the two
        /// lists can differ in length and need not pair by index.
        /// </summary>
        public List<DelegateVariableGet> DelegateVariableGetters
        { get { return mDelegateVariableGetters; } }

        private List<DelegateVariableSet> mDelegateVariableSetters = new List<DelegateVariableSet>();
        public List<DelegateVariableSet> DelegateVariableSetters
        { get { return mDelegateVariableSetters; } }

        //Zero or One
        private DelegateVariableBounds mDelegateVariableBounds = null;
        public DelegateVariableBounds DelegateVariableBounds
        { get { return mDelegateVariableBounds; } }



        /// <summary>
        /// Maps the text left of '=' to the text right of it, as parsed by AddEdgeComponents.
        /// </summary>
        private Dictionary<string, string> mEdgeComponentExpressions = new Dictionary<string, string>();
        public Dictionary<string, string> EdgeComponentExpressions
        { get { return mEdgeComponentExpressions; } }

        /// <summary>
        /// Keyed by variable name; the first MapVariable call for a name wins.
        /// </summary>
        private Dictionary<string, CopeVariablePattern> mVariablePattern = new Dictionary<string, CopeVariablePattern>();
        public Dictionary<string, CopeVariablePattern> VariablePatterns
        { get { return mVariablePattern; } }

        public void AddDelegateMatch(DelegateCopeMatch delegateMatch, List<ValueType> delegateParams = null)
        {
            mDelegateMatch.Add(delegateMatch);
            mDelegateMatchParams.Add(delegateParams);
        }

        /// <summary>
        /// Enum.HasFlag with Flags.None is true for every value, because a zero flag is contained
        /// in any mask.
        /// </summary>
        public bool HasFlag(Flags flag)
        {
            return mFlags.HasFlag(flag);
        }

        /// <summary>
        /// Converts the shape to its DSTV flag through Cope.ShapeTypeToDSTV and checks that bit in
        /// the mask. Several shapes are supported by OR-ing their flags into the mask given to the
        /// constructor.
        /// </summary>
        public bool SupportsShapeType(ShapeType shapeType)
        {
            DSTVShapeType dstvShapeType = Cope.ShapeTypeToDSTV[shapeType];
            return mSupportedProfileMask.HasFlag(dstvShapeType);
        }

        /// <summary>
        /// A combined copeSide argument passes only if every one of its bits is in the
        /// supported-sides mask.
        /// </summary>
        public bool SupportsCopeSide(CopeSide copeSide)
        {
            return mSupportedCopeSideMask.HasFlag(copeSide);
        }

        public bool ImplementsFace(FaceType face)
        {
            return mProfilePatterns.ContainsKey(face);
        }
        /// <summary>
        /// Returns false when there are no profile patterns, rather than true for an empty set.
        /// </summary>
        public bool IsAllMidSpans() //for Angle Point
        {
            bool res = mProfilePatterns.Count > 0;
            foreach (ProfilePattern pp in mProfilePatterns.Values)
            {
                if (pp.Span != CopeSpan.Mid)
                {
                    res = false;
                    break;
                }
            }
            return res;
        }
        /// <summary>
        /// A Full span counts as covering any requested span unless exactSpanMatch is set. Example:
        /// a WebFront pattern with span Full, queried with (WebFront, Top), gives true, or false
        /// when exactSpanMatch is true.
        /// </summary>
        public bool ImplementsFaceAndSpan(FaceType face, CopeSpan span, bool exactSpanMatch = false)
        {
            bool res = false;
            foreach (ProfilePattern pp in mProfilePatterns.Values)
            {
                if (pp.FaceType == face)
                {
                    //exactSpanMatch is used for "edited", as in that case we want to use exactly the same templates.
                    if (pp.Span == span ||
                        (pp.Span == CopeSpan.Full && !exactSpanMatch))
                    {
                        res = true;
                        break;
                    }
                }
            }
            return res;
        }

        public bool IsUnknownCutPattern()
        {
            return mCutType == CutTypeFlags.Unknown;
        }
        public bool IsNoneCutPattern()
        {
            return mCutType == CutTypeFlags.None;
        }
        public bool IsNotchPattern()
        {
            // The notch checks compare against explicit cut types rather than bits, so a new notch
            // variant is recognised only once it is added to these lists.
            return IsNotchSquarePattern() || IsNotchChamferedPattern();
        }
        public bool IsNotchSquarePattern()
        {
            return
                (mCutType == CutTypeFlags.CornerNotchSquare ||
                mCutType == CutTypeFlags.CornerNotchSquareRathole ||
                mCutType == CutTypeFlags.CornerNotchSquarePartialDepth ||
                mCutType == CutTypeFlags.CornerNotchSquareRatholePartialDepth ||
                mCutType == CutTypeFlags.CornerNotchSquareFullDepth ||
                mCutType == CutTypeFlags.CornerNotchSquareRatholeFullDepth ||

                mCutType == CutTypeFlags.MiddleNotchSquare ||
                mCutType == CutTypeFlags.MiddleNotchSquareRathole ||
                mCutType == CutTypeFlags.MiddleNotchSquarePartialDepth ||
                mCutType == CutTypeFlags.MiddleNotchSquareRatholePartialDepth  ||
                mCutType == CutTypeFlags.MiddleNotchSquareFullDepth ||
                mCutType == CutTypeFlags.MiddleNotchSquareRatholeFullDepth ||

                mCutType == CutTypeFlags.CentreNotchSquare ||
                mCutType == CutTypeFlags.CentreNotchSquareRathole ||
                mCutType == CutTypeFlags.CentreNotchSquarePartialDepth ||
                mCutType == CutTypeFlags.CentreNotchSquareRatholePartialDepth ||
                mCutType == CutTypeFlags.CentreNotchSquareFullDepth ||
                mCutType == CutTypeFlags.CentreNotchSquareRatholeFullDepth);
        }
        /// <summary>
        /// The rathole variants are a subset of the square list above, so any pattern passing this
        /// also passes IsNotchSquarePattern.
        /// </summary>
        public bool IsNotchSquareRatholePattern()
        {
            return (mCutType == CutTypeFlags.CornerNotchSquareRathole ||
                mCutType == CutTypeFlags.CornerNotchSquareRatholePartialDepth ||
                mCutType == CutTypeFlags.CornerNotchSquareRatholeFullDepth ||

                mCutType == CutTypeFlags.MiddleNotchSquareRathole ||
                mCutType == CutTypeFlags.MiddleNotchSquareRatholePartialDepth ||
                mCutType == CutTypeFlags.MiddleNotchSquareRatholeFullDepth ||

                mCutType == CutTypeFlags.CentreNotchSquareRathole ||
                mCutType == CutTypeFlags.CentreNotchSquareRatholePartialDepth ||
                mCutType == CutTypeFlags.CentreNotchSquareRatholeFullDepth);
        }
        public bool IsNotchChamferedPattern()
        {
            return (mCutType == CutTypeFlags.CornerNotchChamfered || mCutType == CutTypeFlags.CornerNotchChamferedPartialDepth || mCutType == CutTypeFlags.CornerNotchChamferedFullDepth); ;
        }
        public bool IsHangingVShapePattern()
        {
            return (mCutType == CutTypeFlags.HangingVShape);
        }
        public bool IsMitreCutPattern()
        {
            return (mCutType == CutTypeFlags.Mitre);
        }


        /// <summary>
        /// Unlike indexing ProfilePatterns, this returns null for a face the pattern does not
        /// implement.
        /// </summary>
        public ProfilePattern ProfilePattern(FaceType faceType)
        {
            ProfilePattern pp = null;
            if (mProfilePatterns.ContainsKey(faceType))
                pp = mProfilePatterns[faceType];
            return pp;
        }

        public void AddProfilePattern(ProfilePattern profilePattern)
        {
            // Dictionary.Add throws ArgumentException if a ProfilePattern for the same face was
            // already added.
            mProfilePatterns.Add(profilePattern.FaceType, profilePattern);
        }
        /// <summary>
        /// Splits on '='. Input with no '=' or with more than one is ignored without error. Parts
        /// are not trimmed, so "W = H/2" stores key "W " and value " H/2", while "W=H/2" stores "W"
        /// and "H/2". A repeated key makes Dictionary.Add throw.
        /// </summary>
        public void AddEdgeComponents(string expression)
        {
            var x = expression.Split(new char[] { '=' });
            if (x.Length == 2)
            {
                mEdgeComponentExpressions.Add(x[0], x[1]);
            }
        }
        public void AddEdgeComponents(string[] expressions)
        {
            foreach (string expression in expressions)
            {
                AddEdgeComponents(expression);
            }
        }

        /// <summary>
        /// Wraps the single diagram component in a one-element array and defers to the
        /// default-bounds overload.
        /// </summary>
        public bool MapVariable(string name, double defaultValue, string diagramComponent, int labelStaggerIndex = 0, bool hidden = false)
        {
            return MapVariable(name, defaultValue, new string[] { diagramComponent }, labelStaggerIndex, hidden);
        }

        //Default bounds (from piece dimensions) - ie. max possible cut profile
        public bool MapVariable(string name, double defaultValue, string[] diagramComponents, int labelStaggerIndex = 0, bool hidden = false)
        {
            // Passes null bounds components to CopeVariablePattern, which marks the variable as
            // using default bounds. Returns false and keeps the existing entry if the name is
            // already mapped.
            bool res = false;
            if (!mVariablePattern.ContainsKey(name))
            {
                var x = new CopeVariablePattern(this, name, defaultValue, diagramComponents, null, labelStaggerIndex, hidden);
                mVariablePattern.Add(name, x);
                res = true;
            }
            return res;
        }

        //Supplied bounds (from specific Cope) - ie. max cut profile given other elements on piece
        public bool MapVariable(string name, double defaultValue, string[] diagramComponents, string[] boundsComponents, int labelStaggerIndex = 0, bool hidden = false)
        {
            // Same duplicate rule as the default-bounds overload: only the first mapping of a name
            // is stored, and later calls return false.
            bool res = false;
            if (!mVariablePattern.ContainsKey(name))
            {
                var x = new CopeVariablePattern(this, name, defaultValue, diagramComponents, boundsComponents, labelStaggerIndex, hidden);
                mVariablePattern.Add(name, x);
                res = true;
            }
            return res;
        }


        /// <summary>
        /// Replaces any earlier resolver; passing null clears it.
        /// </summary>
        public void AddDelegateDelegateResolveEditedFace(DelegateResolveEditedFace delegateResolveEditedFace)
        {
            mDelegateResolveEditedFace = delegateResolveEditedFace;
        }
        /// <summary>
        /// Null arguments are skipped, so a getter can be added without a setter and the other way
        /// round.
        /// </summary>
        public void AddDelegateGetAndSet(DelegateVariableGet delegateVariableGet, DelegateVariableSet delegateVariableSet)
        {
            if (delegateVariableGet != null)
                mDelegateVariableGetters.Add(delegateVariableGet);
            if (delegateVariableSet != null)
                mDelegateVariableSetters.Add(delegateVariableSet);
        }
        /// <summary>
        /// Replaces any earlier bounds delegate; passing null clears it.
        /// </summary>
        public void AddDelegateVariableBounds(DelegateVariableBounds delegateVariableBounds)
        {
            mDelegateVariableBounds = delegateVariableBounds;
        }

        /// <summary>
        /// Returns true only when at least one face with both a ProfilePattern and a profile view
        /// with geometry matched, no such face failed, and every match delegate accepted. If no
        /// face qualifies, the result stays false. All changes to the cope, to
        /// finalEdgesIncludingOptionalEdges and to unMatchedEdges happen only on success.
        /// </summary>
        public bool MatchAndAddMissingOptionalEdges(
            Dictionary<FaceType, int> startIndicesInFinalEdges,
            Dictionary<FaceType, List<Edge2D>> finalEdgesIncludingOptionalEdges,
            Dictionary<FaceType, List<Edge2D>> matchEdges,
            Dictionary<FaceType, List<Edge2D>> unMatchedEdges,
            Cope cope,
            CopeSide copeSide)
        {
            bool res = false;

            // Per face, a map from template index to each optional template edge that was absent
            // from the input edges.
            Dictionary<FaceType, Dictionary<int, Edge2D>> allMissingOptionalEdges = new Dictionary<FaceType, Dictionary<int, Edge2D>>();

            Dictionary<FaceType, List<Edge2D>> extractedEdges = new Dictionary<FaceType, List<Edge2D>>();
            // The fixed order sets which face seeds the Top/Bot bounds below and which face's
            // failure stops the loop first.
            FaceType[] finalEdgeFaces = new FaceType[] 
            {
                FaceType.TopFlange, FaceType.WebFront, FaceType.BotFlange, FaceType.WebRear
            };
            // One CopeParameters is shared by every face. The check after Match expects Match to
            // have registered an entry for the face in it, and the returned parameters then
            // overwrite that entry.
            CopeParameters copeParameters = new CopeParameters(cope, this, copeSide, Vector2.Zero, null, -1);
            foreach (FaceType faceType in finalEdgeFaces)
            {
                ProfileView profileView = cope.PieceView.GetProfileView(faceType);
                if (mProfilePatterns.ContainsKey(faceType) && profileView != null)
                {
                    // A face without geometry is skipped and neither passes nor fails the pattern.
                    if (!profileView.HasGeometry())
                    {
                        continue;
                    }

                    // A face the pattern implements and that has geometry but no edges to match
                    // fails the whole pattern.
                    if (!matchEdges.ContainsKey(faceType) ||
                        matchEdges[faceType].Count == 0)
                    {
                        res = false;
                        break;
                    }

                    // Converts the cope side into the face-local profile side that the
                    // ProfilePattern matches against.
                    ProfileSide profileSide = Cope.CopeSideToProfileSide(faceType, copeSide);
                    //other method parameters
                    Dictionary<int, Edge2D> missingOptionalEdges;
                    List<Edge2D> extractedEdgesWithoutParameters;

                    ProfileParameters pParameters = mProfilePatterns[faceType].Match(
                        profileSide,
                        matchEdges[faceType],
                        copeParameters,
                        out missingOptionalEdges,
                        out extractedEdgesWithoutParameters);

                    if (pParameters == null ||
                        !copeParameters.ProfileParameters.ContainsKey(faceType))
                    {
                        res = false;
                        break;
                    }

                    // Only non-empty results are kept, so later loops visit just the faces that
                    // produced missing optional edges or extracted edges.
                    if (missingOptionalEdges.Count > 0)
                        allMissingOptionalEdges.Add(faceType, missingOptionalEdges);
                    if (extractedEdgesWithoutParameters.Count > 0)
                        extractedEdges.Add(faceType, extractedEdgesWithoutParameters);

                    res = true;
                    copeParameters.ProfileParameters[faceType] = pParameters;
                }
            }

            // Delegates run only after all faces matched, in insertion order, each receiving the
            // raw matchEdges. The first rejection ends the loop and leaves res false.
            if (res && mDelegateMatch.Count > 0)
            {
                for (int i = 0; i < mDelegateMatch.Count; i++)
                {
                    DelegateCopeMatch delegateMatch = mDelegateMatch[i];
                    List<ValueType> delegateParams = mDelegateMatchParams[i];
                    res &= delegateMatch(matchEdges, this, cope, copeSide, delegateParams);
                    if (!res)
                    {
                        break;
                    }
                }
            }

            if (res)
            {
                //start index in final edges is padded so that it is correct for the expanded arrays(because of optional template edges)
                Dictionary<FaceType, Dictionary<int, Edge2D>> extractedMissingOptionalEdges = new Dictionary<FaceType, Dictionary<int, Edge2D>>();
                foreach (KeyValuePair<FaceType, Dictionary<int, Edge2D>> kvp in allMissingOptionalEdges)
                {
                    FaceType faceType = kvp.Key;
                    // The indexer needs a start index for every face that has missing optional
                    // edges, or it throws KeyNotFoundException. Example: start index 5 and
                    // template index 2 give key 7 in the final edge list.
                    int startIndexInFinalEdges = startIndicesInFinalEdges[faceType];

                    Dictionary<int, Edge2D> missingOptionalEdges = new Dictionary<int, Edge2D>();
                    foreach (KeyValuePair<int, Edge2D> kvp2 in kvp.Value)
                    {
                        int index = kvp2.Key;
                        Edge2D edge = kvp2.Value;
                        missingOptionalEdges.Add(index + startIndexInFinalEdges, edge);
                    }
                    extractedMissingOptionalEdges.Add(faceType, missingOptionalEdges);
                }
                // The edge lists are expanded before AddMatchedParameters, so the cope receives
                // lists whose positions line up with the padded start indices.
                AddMissingOptionalEdges(finalEdgesIncludingOptionalEdges, extractedMissingOptionalEdges);
                cope.AddMatchedParameters(copeParameters, startIndicesInFinalEdges, finalEdgesIncludingOptionalEdges, true);

                //move piece ("mother piece only box") to align on cope side
                if (copeSide == CopeSide.Left || copeSide == CopeSide.Right)
                {
                    //left and right side only
                    foreach (FaceType faceType in finalEdgeFaces)
                    {
                        if (finalEdgesIncludingOptionalEdges.ContainsKey(faceType) &&
                            copeParameters.ProfileParameters.ContainsKey(faceType))
                        {
                            // Only Full and Top span faces move the face origin. Bottom and Mid
                            // patterns leave it alone on left and right copes.
                            if (copeParameters.ProfileParameters[faceType].Pattern.Span == CopeSpan.Full ||
                                copeParameters.ProfileParameters[faceType].Pattern.Span == CopeSpan.Top)
                            {
                                // The first edge of the face needs to exist; indexing an empty
                                // list throws.
                                double fromWindowLeftSideX = finalEdgesIncludingOptionalEdges[faceType][0].StartVertex.Position.X; //the first vertex defines the left side of the left side or top cope
                                Vector2 pieceOrigin = cope.SideOrigin(copeSide, faceType);
                                double copeLeftSideWindowOffset = pieceOrigin.X + copeParameters.ProfileParameters[faceType].EdgesOriginOffsetX;
                                // The new origin puts the pattern's edge origin on the first
                                // vertex. Example: first vertex X 120, side origin X 100 and
                                // EdgesOriginOffsetX 5 give 120 - 105 = 15.
                                cope.SetFaceOrigin(faceType, copeSide, (fromWindowLeftSideX - copeLeftSideWindowOffset));
                            }
                        }
                    }
                }
                else if (copeSide == CopeSide.Top || copeSide == CopeSide.Bot)
                {
                    //the order of X is important - if Shape is U1, and the top flange cope is an LeftHotdog,
                    //then the bounds are not given correctly on the "hotdog" side (isInnerOfProfileOpening == true),
                    //but then the piece is moved incorrectly.
                    bool reverseYandX = true; // X before Y
                    // Stays empty until the first qualifying face seeds it, whatever that
                    // GetBounds call returns. Later faces are merged only when their GetBounds
                    // succeeds. If no face qualifies, the read of maxBounds[0] below throws
                    // IndexOutOfRangeException.
                    Vector2[] maxBounds = new Vector2[0];
                    foreach (FaceType faceType in finalEdgeFaces)
                    {
                        if (finalEdgesIncludingOptionalEdges.ContainsKey(faceType) &&
                            copeParameters.ProfileParameters.ContainsKey(faceType) )
                        {
                            if (maxBounds.Length == 0)
                            {
                                copeParameters.ProfileParameters[faceType].GetBounds(out maxBounds, reverseYandX);
                            }
                            else
                            {
                                Vector2[] newBounds;
                                if (copeParameters.ProfileParameters[faceType].GetBounds(out newBounds, reverseYandX))
                                {
                                    // Component-wise minimum of both corners. Example:
                                    // (10,4),(50,30) merged with (8,6),(60,20) gives
                                    // (8,4),(50,20).
                                    maxBounds[0].X = Math.Min(maxBounds[0].X, newBounds[0].X);
                                    maxBounds[0].Y = Math.Min(maxBounds[0].Y, newBounds[0].Y);
                                    maxBounds[1].X = Math.Min(maxBounds[1].X, newBounds[1].X);
                                    maxBounds[1].Y = Math.Min(maxBounds[1].Y, newBounds[1].Y);
                                }
                            }
                        }
                    }
                    // The placement value is the X of the first merged corner; GetBounds was asked
                    // for X before Y through reverseYandX.
                    double y = maxBounds[0].X;

                    copeParameters.SetMidPlacement(y, false);
                }


                //Recalculate 
                foreach (CopeParameters cp in cope.GetSideParameters(copeSide).CopeParameters)
                {
                    // Runs for every CopeParameters on this side, not only the new one, so all
                    // values are read again after the origin or placement change.
                    cp.ExtractVariablesValuesFromPiece();
                }


                //remove non-missing-optional-edges, from unmatched edges
                foreach (FaceType ft in Cope.AllFaces)
                {
                    // Only edges that Match extracted are removed. unMatchedEdges needs an entry
                    // for each face that has extracted edges, or its indexer throws.
                    if (extractedEdges.ContainsKey(ft))
                    {
                        foreach (Edge2D e in extractedEdges[ft])
                        {
                            if (unMatchedEdges[ft].Contains(e))
                            {
                                unMatchedEdges[ft].Remove(e);
                            }
                        }
                    }
                }

            }
            return res;
        }

        /// <summary>
        /// Rebuilds each affected face's edge list with the missing optional edges placed at their
        /// padded indices. The new list replaces the entry in the caller's dictionary.
        /// </summary>
        private void AddMissingOptionalEdges(
            Dictionary<FaceType, List<Edge2D>> allFinalEdges,
            Dictionary<FaceType, Dictionary<int, Edge2D>> allMissingOptionalEdges)
        {
            //group missing edges (including their indices) so that it is "parallel" to the profile edges
            foreach (KeyValuePair<FaceType, Dictionary<int, Edge2D>> a in allMissingOptionalEdges)
            {
                FaceType faceType = a.Key;
                Dictionary<int, Edge2D> missingEdges = a.Value;
                List<Edge2D> profileEdges = allFinalEdges[faceType];
                //find where to insert the missing edges in the "main initial collection"
                int latestIndex = 0;
                foreach (int k in missingEdges.Keys)
                    latestIndex = Math.Max(latestIndex, k);

                List<Edge2D> fullEdges = new List<Edge2D>();
                int j = 0;
                // Walks final positions i, taking a missing edge where one is keyed at i and
                // otherwise the next original edge. It keeps going while originals remain or i has
                // not passed the largest missing index. Example: originals [A,B,C] and missing
                // {1:X, 4:Y} give [A,X,B,C,Y]. Every position below the largest missing index
                // needs an original edge to fill it, or profileEdges[j] throws.
                for (int i = 0; j < profileEdges.Count || i <= latestIndex; i++)
                {
                    if (missingEdges.ContainsKey(i))
                    {
                        //insert
                        fullEdges.Add(missingEdges[i]);
                    }
                    else
                    {
                        //use the original main profile edge
                        fullEdges.Add(profileEdges[j++]);
                    }
                }

                allFinalEdges[faceType] = fullEdges;

            }
        }





        /// <summary>
        /// Two patterns conflict when they share a face and either span there is Full, or both use
        /// the same span other than Mid. Two Mid spans, or Top against Bot, on the same face do not
        /// conflict. The test gives the same result whichever pattern is the receiver.
        /// </summary>
        public bool ConflictsWith(CopePattern otherPattern)
        {
            bool res = false;
            foreach (ProfilePattern pp in otherPattern.ProfilePatterns.Values)
            {
                FaceType face = pp.FaceType;
                if (this.ProfilePatterns.ContainsKey(face))
                {
                    CopeSpan span = pp.Span;
                    CopeSpan span2 = ProfilePatterns[face].Span;
                    if (span == CopeSpan.Full || span2 == CopeSpan.Full ||
                        (span == span2 && span != CopeSpan.Mid)
                        )
                    {
                        res = true;
                        break;
                    }
                }
            }
            return res;
        }
    }

    /// <summary>
    /// A named variable of a CopePattern, read-only after construction. The component arrays are
    /// stored by reference. BoundsComponents is null when the variable was mapped with default
    /// bounds.
    /// </summary>
    public class CopeVariablePattern
    {
        private string mName;
        private double mDefaultValue;
        private bool mHidden;
        private string[] mDiagramComponents;
        private string[] mBoundsComponents;
        private CopePattern mPattern;
        private int mLabelStaggerIndex;


        /// <summary>
        /// Instances made through this constructor keep every field at its default, including a
        /// null name and null owner.
        /// </summary>
        private CopeVariablePattern()
        { }
        public CopeVariablePattern(CopePattern copePattern,
            string name, double defaultValue, string[] diagramComponents, string[] boundsComponents,
            int labelStaggerIndex, bool hidden)
        {
            // Back-reference to the owning pattern, which MapVariable passes as itself.
            mPattern = copePattern;
            mName = name;
            mDefaultValue = defaultValue;
            mHidden = hidden;
            mDiagramComponents = diagramComponents;
            mBoundsComponents = boundsComponents;
            mLabelStaggerIndex = labelStaggerIndex;
        }
        public string[] DiagramComponents
        {
            get { return mDiagramComponents; }
        }
        public string[] BoundsComponents
        {
            get { return mBoundsComponents; }
        }
        public string Name
        {
            get { return mName; }
        }
        public CopePattern CopePattern
        {
            get { return mPattern; }
        }
        public bool Hidden
        {
            get { return mHidden; }
        }
        public double DefaultValue
        {
            get { return mDefaultValue; }
        }
        public int LabelStaggerIndex
        {
            get { return mLabelStaggerIndex; }
        }
    }
}
