/*
 * Builds the rathole notch patterns of the cope library from shared edge outlines and face
 * profiles. BuildNotchSquareCentreRatholeComponents and BuildNotchSquareMidRatholeComponents turn
 * a short list of edge patterns into one ProfilePattern per face and cut-through setting, and
 * store each in its own field. The library builders then make the patterns one at a time in the
 * shared field mBuildCopePattern, add profiles, edge component names and sometimes a delegate
 * match, and call AddCentreNotch, AddSquareNotch or a partial depth form while that field still
 * holds the pattern. Build_SquareCentreRatholeNotch reads the fields set by
 * BuildNotchSquareCentreRatholeComponents, so that builder has to run first.
 */
using System;
using System.Collections.Generic;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// The rathole variants of the centre and mid square notches, the T and M corner rathole
    /// builders and the HadFab library. Each rathole pattern is its square notch twin with the
    /// corner arcs swapped for the rathole arcs, the same faces, sides, edge components and
    /// delegates. Its ID is the twin's ID with "NotchSquare" read as "NotchSquareRathole", which
    /// is how CopeEditControl switches a notch between the two when its rathole box is ticked.
    /// </summary>
    public partial class CopeLibrary
    {
        #region Centre Notch Rathole IDs

        /// <summary>
        /// Each ID is a static property that returns a fixed literal. Replacing
        /// "NotchSquareRathole" with "NotchSquare" in "NotchSquareRatholeCentreBotFlange_Full_I"
        /// gives "NotchSquareCentreBotFlange_Full_I". Editing one of these strings therefore also
        /// changes which square notch ID it pairs with.
        /// </summary>
        public static string IDNotchCentreRathole_BF_Full_I { get { return "NotchSquareRatholeCentreBotFlange_Full_I"; } }
        public static string IDNotchCentreRathole_WF_Full_I { get { return "NotchSquareRatholeCentreWebFront_Full_I"; } }
        public static string IDNotchCentreRathole_BF_Full_M { get { return "NotchSquareRatholeCentreBotFlange_Full_M"; } }
        public static string IDNotchCentreRathole_WF_Full_M { get { return "NotchSquareRatholeCentreWebFront_Full_M"; } }
        public static string IDNotchCentreRathole_BF_Partial_I { get { return "NotchSquareRatholeCentreBotFlange_Partial_I"; } }
        public static string IDNotchCentreRathole_TF_Partial_I { get { return "NotchSquareRatholeCentreTopFlange_Partial_I"; } }

        #endregion

        #region Mid-Span Notch Rathole IDs

        /// <summary>
        /// Thirteen mid notch IDs, grouped by the section letter at the end: three T, four I, two
        /// U, two L and two B. These letters match the five Build_SquareMidRatholeNotch_ builders
        /// called below.
        /// </summary>
        public static string IDMidNotchRatholeFlangeBot_T { get { return "NotchSquareRatholeMiddleFlangeBot_T"; } }
        public static string IDMidNotchRatholeFlangeTop_T { get { return "NotchSquareRatholeMiddleFlangeTop_T"; } }
        public static string IDMidNotchRatholeWebBot_T { get { return "NotchSquareRatholeMiddleWebBot_T"; } }
        public static string IDMidNotchRatholeBotFlangeBot_I { get { return "NotchSquareRatholeMiddleBotFlangeBot_I"; } }
        public static string IDMidNotchRatholeBotFlangeTop_I { get { return "NotchSquareRatholeMiddleBotFlangeTop_I"; } }
        public static string IDMidNotchRatholeTopFlangeBot_I { get { return "NotchSquareRatholeMiddleTopFlangeBot_I"; } }
        public static string IDMidNotchRatholeTopFlangeTop_I { get { return "NotchSquareRatholeMiddleTopFlangeTop_I"; } }
        public static string IDMidNotchRatholeBotFlangeBot_U { get { return "NotchSquareRatholeMiddleBotFlangeBot_U"; } }
        public static string IDMidNotchRatholeTopFlangeBot_U { get { return "NotchSquareRatholeMiddleTopFlangeBot_U"; } }
        public static string IDMidNotchRatholeFlangeBot_L { get { return "NotchSquareRatholeMiddleFlangeBot_L"; } }
        public static string IDMidNotchRatholeWebTop_L { get { return "NotchSquareRatholeMiddleWebTop_L"; } }
        public static string IDMidNotchRatholeWebTop_B { get { return "NotchSquareRatholeMiddleWebTop_B"; } }
        public static string IDMidNotchRatholeWebBot_B { get { return "NotchSquareRatholeMiddleWebBot_B"; } }

        #endregion

        #region Build Centre Notch Rathole Components

        /// <summary>
        /// The centre notch outline with its two corner arcs as ratholes. The edge order is the
        /// centre notch's (v0, h0, a0, v1, a1, h1, v2), so the centre notch components, whose
        /// expressions index these edges, serve both.
        /// </summary>
        private void BuildNotchSquareCentreRatholeComponents()
        {
            // The four straight edges reuse the shared line fields as they are, and v0, v1 and v2
            // are all the same mEdgeLineVerticalDown. Only the two arcs go through
            // CloneAndSetOptional, so a matched outline may leave out either corner arc.
            mNotchSquareRatholeCentrePattern = new List<EdgePattern>() {
                mEdgeLineVerticalDown,  // v0
                mEdgeLineHorizRight,    // h0
                (mArcEdgeTRQuadrantCWRathole).CloneAndSetOptional(),  // a0
                mEdgeLineVerticalDown,  // v1
                (mArcEdgeBRQuadrantCWRathole).CloneAndSetOptional(),  // a1
                mEdgeLineHorizLeft,     // h1
                mEdgeLineVerticalDown   // v2
            };
            // Eight profiles come from this one outline: each of the four faces, once with false
            // and once with true as the third argument. The true ones are the fields named
            // CutThrough, and every one of the eight spans the full length.
            mNotchSquareRatholeCentreBFProfile = new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, false, mNotchSquareRatholeCentrePattern);
            mNotchSquareRatholeCentreTFProfile = new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, false, mNotchSquareRatholeCentrePattern);
            mNotchSquareRatholeCentreBFProfileCutThrough = new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, mNotchSquareRatholeCentrePattern);
            mNotchSquareRatholeCentreTFProfileCutThrough = new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, mNotchSquareRatholeCentrePattern);
            mNotchSquareRatholeCentreWFProfile = new ProfilePattern(FaceType.WebFront, CopeSpan.Full, false, mNotchSquareRatholeCentrePattern);
            mNotchSquareRatholeCentreWRProfile = new ProfilePattern(FaceType.WebRear, CopeSpan.Full, false, mNotchSquareRatholeCentrePattern);
            mNotchSquareRatholeCentreWFProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mNotchSquareRatholeCentrePattern);
            mNotchSquareRatholeCentreWRProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mNotchSquareRatholeCentrePattern);
        }

        #endregion

        #region Build Centre Notch Rathole Library

        /// <summary>
        /// Only forwards to Build_SquareCentreRatholeNotch, which reads the profile fields that
        /// BuildNotchSquareCentreRatholeComponents assigns.
        /// </summary>
        private void BuildNotchSquareCentreRatholeLibrary()
        {
            Build_SquareCentreRatholeNotch();
        }

        /// <summary>
        /// One rathole pattern for each centre notch pattern of Build_SquareCentreNotch. The
        /// partial depth ones cut their web part with the corner rathole outline.
        /// </summary>
        private void Build_SquareCentreRatholeNotch()
        {
            mBuildCopePattern = new CopePattern(IDNotchCentreRathole_BF_Full_I,
                CutTypeFlags.CentreNotchSquareRatholeFullDepth, mProfilesI, mSidesLeftRight, mCopingAxisFlanges);
            // Both web faces get a plain vertical line at full span, cut through, and no notch
            // outline. The M version of this pattern further down has no web profiles at all.
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeCentreTFProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeCentreBFProfileCutThrough);
            AddCentreNotch(mNotchSquareCentreBFComponents);

            // The coping axis here is a single FaceType rather than one of the mCopingAxis fields.
            // Only the bottom flange takes the centre outline, and it is not cut through. The web
            // takes the corner rathole profiles front bottom and rear top, both cut through.
            mBuildCopePattern = new CopePattern(IDNotchCentreRathole_BF_Partial_I,
                CutTypeFlags.CentreNotchSquareRatholePartialDepth, mProfilesI, mSidesLeftRight, FaceType.BotFlange);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeCentreBFProfile);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRTopProfileCutThrough);
            // The partial depth call takes two sets of components: the flange notch's and the
            // depth axis web front bottom notch's.
            AddPatrialDepthCentreNotch(mNotchSquareCentreBFComponents, mDepthAxisNotchSquareWFBotComponents);

            // The top flange mirror of the pattern above: top flange outline, web front top with
            // web rear bottom, and the web front top depth axis components.
            mBuildCopePattern = new CopePattern(IDNotchCentreRathole_TF_Partial_I,
                CutTypeFlags.CentreNotchSquareRatholePartialDepth, mProfilesI, mSidesLeftRight, FaceType.TopFlange);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeCentreTFProfile);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRBotProfileCutThrough);
            AddPatrialDepthCentreNotch(mNotchSquareCentreTFComponents, mDepthAxisNotchSquareWFTopComponents);

            mBuildCopePattern = new CopePattern(IDNotchCentreRathole_WF_Full_I,
                CutTypeFlags.CentreNotchSquareRathole, mProfilesI, mSidesLeftRight, mCopingAxisWeb);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeCentreWFProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeCentreWRProfileCutThrough);
            AddCentreNotch(mNotchSquareCentreWFComponents);

            mBuildCopePattern = new CopePattern(IDNotchCentreRathole_BF_Full_M,
                CutTypeFlags.CentreNotchSquareRatholeFullDepth, mProfilesM, mSidesLeftRight, mCopingAxisFlanges);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeCentreTFProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeCentreBFProfileCutThrough);
            AddCentreNotch(mNotchSquareCentreBFComponents);

            mBuildCopePattern = new CopePattern(IDNotchCentreRathole_WF_Full_M,
                CutTypeFlags.CentreNotchSquareRatholeFullDepth, mProfilesM, mSidesLeftRight, mCopingAxisWeb);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeCentreWFProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeCentreWRProfileCutThrough);
            AddCentreNotch(mNotchSquareCentreWFComponents);
        }

        #endregion

        #region Build Mid Notch Rathole Components

        /// <summary>
        /// The mid notch outlines with their corner arcs as ratholes. The edge order is the mid
        /// notch's (leg, arc, width, arc, leg), so the mid notch components serve both, and the
        /// arcs and the width stay optional as they are there.
        /// </summary>
        private void BuildNotchSquareMidRatholeComponents()
        {
            // The bottom outline goes up a leg, round the top-left arc, across to the right, round
            // the top-right arc and down the other leg: a notch entered from below. Both arcs turn
            // clockwise.
            mMidNotchSquareRatholeEdgePatternProfileBot = new List<EdgePattern>
                    {mEdgeLineVerticalUp, mArcEdgeTLQuadrantCWRathole, mEdgeLineHorizRight, mArcEdgeTRQuadrantCWRathole, mEdgeLineVerticalDown};
            // Entries 1 to 3, the two arcs and the width line, are replaced by what
            // CloneAndSetOptional returns. Entries 0 and 4, the legs, stay as the shared line
            // fields.
            mMidNotchSquareRatholeEdgePatternProfileBot[1] = mMidNotchSquareRatholeEdgePatternProfileBot[1].CloneAndSetOptional();
            mMidNotchSquareRatholeEdgePatternProfileBot[2] = mMidNotchSquareRatholeEdgePatternProfileBot[2].CloneAndSetOptional();
            mMidNotchSquareRatholeEdgePatternProfileBot[3] = mMidNotchSquareRatholeEdgePatternProfileBot[3].CloneAndSetOptional();

            // The top outline is the mirror of the bottom one: down a leg, the bottom-left and
            // bottom-right arcs turning anticlockwise, and back up. It is entered from above.
            mMidNotchSquareRatholeEdgePatternProfileTop = new List<EdgePattern>
                    {mEdgeLineVerticalDown, mArcEdgeBLQuadrantACWRathole, mEdgeLineHorizRight, mArcEdgeBRQuadrantACWRathole, mEdgeLineVerticalUp};
            // The same optional treatment as the bottom outline, for the arcs and the width at
            // indices 1 to 3.
            mMidNotchSquareRatholeEdgePatternProfileTop[1] = mMidNotchSquareRatholeEdgePatternProfileTop[1].CloneAndSetOptional();
            mMidNotchSquareRatholeEdgePatternProfileTop[2] = mMidNotchSquareRatholeEdgePatternProfileTop[2].CloneAndSetOptional();
            mMidNotchSquareRatholeEdgePatternProfileTop[3] = mMidNotchSquareRatholeEdgePatternProfileTop[3].CloneAndSetOptional();

            //Flanges
            mMidNotchSquareRatholeBFBotProfileCutThrough = new ProfilePattern(FaceType.BotFlange, CopeSpan.Mid, true, mMidNotchSquareRatholeEdgePatternProfileBot);
            // Each flange gets both outlines. The bottom flange takes the bottom outline and the
            // top outline, and so does the top flange. Each profile spans the middle of the piece
            // rather than the full length.
            mMidNotchSquareRatholeTFTopProfileCutThrough = new ProfilePattern(FaceType.TopFlange, CopeSpan.Mid, true, mMidNotchSquareRatholeEdgePatternProfileTop);
            mMidNotchSquareRatholeBFTopProfileCutThrough = new ProfilePattern(FaceType.BotFlange, CopeSpan.Mid, true, mMidNotchSquareRatholeEdgePatternProfileTop);
            mMidNotchSquareRatholeTFBotProfileCutThrough = new ProfilePattern(FaceType.TopFlange, CopeSpan.Mid, true, mMidNotchSquareRatholeEdgePatternProfileBot);
            // The same four flange and outline pairs as above, with false as the third argument,
            // so they are not the cut-through profiles.
            mMidNotchSquareRatholeBFBotProfile = new ProfilePattern(FaceType.BotFlange, CopeSpan.Mid, false, mMidNotchSquareRatholeEdgePatternProfileBot);
            mMidNotchSquareRatholeTFTopProfile = new ProfilePattern(FaceType.TopFlange, CopeSpan.Mid, false, mMidNotchSquareRatholeEdgePatternProfileTop);
            mMidNotchSquareRatholeBFTopProfile = new ProfilePattern(FaceType.BotFlange, CopeSpan.Mid, false, mMidNotchSquareRatholeEdgePatternProfileTop);
            mMidNotchSquareRatholeTFBotProfile = new ProfilePattern(FaceType.TopFlange, CopeSpan.Mid, false, mMidNotchSquareRatholeEdgePatternProfileBot);

            //WF
            mMidNotchSquareRatholeWFTopProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Mid, true, mMidNotchSquareRatholeEdgePatternProfileTop);
            // The web faces get only cut-through profiles, one per outline. There is no plain web
            // version here.
            mMidNotchSquareRatholeWFBotProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Mid, true, mMidNotchSquareRatholeEdgePatternProfileBot);

            //WR
            mMidNotchSquareRatholeWRTopProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Mid, true, mMidNotchSquareRatholeEdgePatternProfileTop);
            // The web rear profiles use the same two outlines as the front, so the front and rear
            // pair up top with bottom only when a pattern adds them that way.
            mMidNotchSquareRatholeWRBotProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Mid, true, mMidNotchSquareRatholeEdgePatternProfileBot);
        }

        #endregion

        #region Build Mid Notch Rathole Library

        /// <summary>
        /// Calls one builder for each section letter that ends the mid notch IDs, in the order B,
        /// L, U, I, T.
        /// </summary>
        private void BuildNotchSquareMidRatholeLibrary()
        {
            Build_SquareMidRatholeNotch_B();
            Build_SquareMidRatholeNotch_L();
            Build_SquareMidRatholeNotch_U();
            Build_SquareMidRatholeNotch_I();
            Build_SquareMidRatholeNotch_T();
        }

        #endregion

        #region Corner Notch Rathole T and M

        /// <summary>
        /// The rathole twins of Build_SquareNotch_T: the same faces, components, inner plate match
        /// and side offsets, with the rathole profiles.
        /// </summary>
        private void Build_SquareNotchRathole_T()
        {
            //Web Front Top
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeWebFrontTop_T, CutTypeFlags.CornerNotchSquareRatholeFullDepth, mProfilesT, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            // Both flanges get a full-span, cut-through vertical line. The web takes front top
            // with rear bottom, the same front-to-rear top/bottom swap that every web pair in this
            // file uses.
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRBotProfileCutThrough);
            // Three component names, in the order width, height, radius, from the same component
            // set that AddSquareNotch receives on the next line.
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareWFTopComponents.Width, mNotchSquareWFTopComponents.Height, mNotchSquareWFTopComponents.Radius });
            AddSquareNotch(0, mNotchSquareWFTopComponents);

            // Web Front Bot
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeWebFrontBot_T, CutTypeFlags.CornerNotchSquareRathole, mProfilesT, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            // Only the two web rathole profiles are added, with no flange lines, and the cut type
            // flag is the plain rathole one rather than the full depth one.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRTopProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareWFBotComponents.Width, mNotchSquareWFBotComponents.Height, mNotchSquareWFBotComponents.Radius });
            AddSquareNotch(0, mNotchSquareWFBotComponents);

            // BF top - full depth
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeBotFlangeTop_Full_T, CutTypeFlags.CornerNotchSquareRatholeFullDepth, mProfilesT, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
            // The full depth flange notch. Both web faces get a full-span cut-through line, and
            // the flanges pair bottom flange top with top flange bottom.
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFBotProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius });
            // The match arguments are boxed into a List of ValueType: the two flange FaceType
            // values and the int 0. The four T flange patterns with an inner plate match all pass
            // these same three.
            mBuildCopePattern.AddDelegateMatch(new DelegateCopeMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate), new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });
            // The 0.5 goes only with the four T flange patterns that carry the inner plate match.
            // Every other pattern in this file passes 0.
            AddSquareNotch(0.5, mNotchSquareBFTopComponents);

            // BF Bot - full depth
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeBotFlangeBot_Full_T, CutTypeFlags.CornerNotchSquareRatholeFullDepth, mProfilesT, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown));
            // The mirror of the pattern above, with bottom flange bottom paired with top flange
            // top.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFTopProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius });
            mBuildCopePattern.AddDelegateMatch(new DelegateCopeMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate), new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });
            AddSquareNotch(0.5, mNotchSquareBFBotComponents);

            // BF top - partial depth
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeBotFlangeTop_Partial_T, CutTypeFlags.CornerNotchSquareRatholePartialDepth, mProfilesT, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
            // The partial depth patterns add four cut-through profiles: the flange pair plus web
            // front top and web rear bottom. There are no full-span web lines.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRBotProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius });
            // A second triple of component names, for the depth axis web front top notch, added
            // after the flange triple.
            mBuildCopePattern.AddEdgeComponents(new string[] { mDepthAxisNotchSquareWFTopComponents.Width, mDepthAxisNotchSquareWFTopComponents.Height, mDepthAxisNotchSquareWFTopComponents.Radius });
            mBuildCopePattern.AddDelegateMatch(new DelegateCopeMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate), new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });
            // Receives the flange components and the depth axis components, the same two sets
            // whose names were added just above.
            AddSquareNotchPartialDepth(0.5, mNotchSquareBFTopComponents, mDepthAxisNotchSquareWFTopComponents);

            // BF bot - partial depth
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeBotFlangeBot_Partial_T, CutTypeFlags.CornerNotchSquareRatholePartialDepth, mProfilesT, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
            // Bottom flange bottom also takes the web front top profile and the web front top
            // depth components, the same ones used by the bottom flange top partial above.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRBotProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius });
            mBuildCopePattern.AddEdgeComponents(new string[] { mDepthAxisNotchSquareWFTopComponents.Width, mDepthAxisNotchSquareWFTopComponents.Height, mDepthAxisNotchSquareWFTopComponents.Radius });
            mBuildCopePattern.AddDelegateMatch(new DelegateCopeMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate), new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });
            AddSquareNotchPartialDepth(0.5, mNotchSquareBFBotComponents, mDepthAxisNotchSquareWFTopComponents);

            // Bottom flange only
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeBotFlangeOnlyTop_T, CutTypeFlags.CornerNotchSquareRathole, mProfilesT, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
            // The flange-only patterns add just the flange profile pair. They have no web profile,
            // no delegate match and an offset of 0, and use the plain rathole cut type.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFBotProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius });
            AddSquareNotch(0, mNotchSquareBFTopComponents);

            // Bottom flange bot only
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeBotFlangeOnlyBot_T, CutTypeFlags.CornerNotchSquareRathole, mProfilesT, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
            // The bottom flange bottom counterpart, paired with the top flange top profile.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFTopProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius });
            AddSquareNotch(0, mNotchSquareBFBotComponents);
        }

        /// <summary>
        /// The rathole twins of Build_SquareNotch_M: each full depth notch takes a single opposite
        /// face at full span, and each partial depth notch pairs one flange with one web face.
        /// </summary>
        private void Build_SquareNotchRathole_M()
        {
            // BF top - full depth
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeBotFlangeTop_Full_M, CutTypeFlags.CornerNotchSquareRatholeFullDepth, mProfilesM, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
            // In M, a full depth notch adds one full-span profile on a single other face with
            // false as the third argument, where T adds two cut-through lines. Here that face is
            // the web front.
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, false, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFBotProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius });
            AddSquareNotch(0, mNotchSquareBFTopComponents);

            // BF Bot - full depth
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeBotFlangeBot_Full_M, CutTypeFlags.CornerNotchSquareRatholeFullDepth, mProfilesM, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
            // The bottom flange bottom notch takes the web rear face instead of the web front.
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, false, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFTopProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius });
            AddSquareNotch(0, mNotchSquareBFBotComponents);

            //Web Front Top
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeWebFrontTop_Full_M, CutTypeFlags.CornerNotchSquareRatholeFullDepth, mProfilesM, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            // The web notches take a flange face instead: the top flange for web front top here,
            // and the bottom flange for web front bottom below.
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRBotProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareWFTopComponents.Width, mNotchSquareWFTopComponents.Height, mNotchSquareWFTopComponents.Radius });
            AddSquareNotch(0, mNotchSquareWFTopComponents);

            // Web Front Bot
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeWebFrontBot_Full_M, CutTypeFlags.CornerNotchSquareRatholeFullDepth, mProfilesM, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            // The same form as the web front top pattern, with the bottom flange line and the web
            // front bottom with web rear top rathole profiles.
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRTopProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareWFBotComponents.Width, mNotchSquareWFBotComponents.Height, mNotchSquareWFBotComponents.Radius });
            AddSquareNotch(0, mNotchSquareWFBotComponents);

            // BF top - partial depth
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeBotFlangeTop_Partial_M, CutTypeFlags.CornerNotchSquareRatholePartialDepth, mProfilesM, mSidesLeftRight, mCopingAxisBotFlangeAndWebFront, CopePattern.Flags.None);
            // The M partial depth patterns use a coping axis field that names one flange and one
            // web face. They add that flange's and that web face's non-cut-through profiles, and
            // pass 0 with no delegate match.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFTopProfile);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFBotProfile);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius });
            mBuildCopePattern.AddEdgeComponents(new string[] { mDepthAxisNotchSquareWFBotComponents.Width, mDepthAxisNotchSquareWFBotComponents.Height, mDepthAxisNotchSquareWFBotComponents.Radius });
            AddSquareNotchPartialDepth(0, mNotchSquareBFTopComponents, mDepthAxisNotchSquareWFBotComponents);

            // BF bot - partial depth
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeBotFlangeBot_Partial_M, CutTypeFlags.CornerNotchSquareRatholePartialDepth, mProfilesM, mSidesLeftRight, mCopingAxisBotFlangeAndWebRear, CopePattern.Flags.None);
            // Bottom flange bottom pairs with web rear top, and its depth components are the web
            // rear top set, matching the coping axis field.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFBotProfile);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRTopProfile);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius });
            mBuildCopePattern.AddEdgeComponents(new string[] { mDepthAxisNotchSquareWRTopComponents.Width, mDepthAxisNotchSquareWRTopComponents.Height, mDepthAxisNotchSquareWRTopComponents.Radius });
            AddSquareNotchPartialDepth(0, mNotchSquareBFBotComponents, mDepthAxisNotchSquareWRTopComponents);

            // TF top - partial depth
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeTopFlangeTop_Partial_M, CutTypeFlags.CornerNotchSquareRatholePartialDepth, mProfilesM, mSidesLeftRight, mCopingAxisTopFlangeAndWebRear, CopePattern.Flags.None);
            // Top flange top pairs with web rear bottom, the rear face again taking the opposite
            // top/bottom position.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFTopProfile);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRBotProfile);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareTFTopComponents.Width, mNotchSquareTFTopComponents.Height, mNotchSquareTFTopComponents.Radius });
            mBuildCopePattern.AddEdgeComponents(new string[] { mDepthAxisNotchSquareWRBotComponents.Width, mDepthAxisNotchSquareWRBotComponents.Height, mDepthAxisNotchSquareWRBotComponents.Radius });
            AddSquareNotchPartialDepth(0, mNotchSquareTFTopComponents, mDepthAxisNotchSquareWRBotComponents);

            // TF bot - partial depth
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeTopFlangeBot_Partial_M, CutTypeFlags.CornerNotchSquareRatholePartialDepth, mProfilesM, mSidesLeftRight, mCopingAxisTopFlangeAndWebFront, CopePattern.Flags.None);
            // Top flange bottom pairs with web front top, which completes the four flange and web
            // face pairings.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFBotProfile);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFTopProfile);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareTFBotComponents.Width, mNotchSquareTFBotComponents.Height, mNotchSquareTFBotComponents.Radius });
            mBuildCopePattern.AddEdgeComponents(new string[] { mDepthAxisNotchSquareWFTopComponents.Width, mDepthAxisNotchSquareWFTopComponents.Height, mDepthAxisNotchSquareWFTopComponents.Radius });
            AddSquareNotchPartialDepth(0, mNotchSquareTFBotComponents, mDepthAxisNotchSquareWFTopComponents);
        }

        #endregion

        #region HadFab Library

        /// <summary>
        /// The HadFab library is the set of "HF_" patterns (HF_L_NL01, HF_L_NR01, HF_L_ND01) that
        /// Build_GalvoLin_L builds and that the Fenice output in PieceView.Output.cs writes as macros;
        /// nothing else builds them.
        /// </summary>
        private void BuildHadFabLibrary()
        {
            // The whole HadFab set comes from this one call, so any pattern meant for this library
            // has to be built inside BuildGalvoLinLibrary.
            BuildGalvoLinLibrary();
        }

        #endregion
    }
}
