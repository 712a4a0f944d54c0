/*
 * Registers the square-notch rathole cope patterns for three profile families, one method each for
 * the I, U and L families. Each region builds one pattern in the shared field mBuildCopePattern.
 * It first constructs a new CopePattern from an ID, a cut-type flag (full depth, partial depth or
 * plain rathole), the family's profile list, mSidesLeftRight, a coping axis or single face, and
 * CopePattern.Flags.None. It then adds profile patterns, edge-component name triples (Width,
 * Height, Radius) and sometimes a delegate match. It ends by calling AddSquareNotch or
 * AddSquareNotchPartialDepth with the same component sets, and the next region then replaces the
 * field with a fresh pattern.
 */
using TALLENEX.Shared.StruCad;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Utility;
using System;
using System.Collections.Generic;

namespace TALLENEX.Applications.Cam
{
    public partial class CopeLibrary
    {
        // this method builds all 'I' shapes 
        private void Build_SquareNotchRathole_I()
        {
            #region IDNotchSquareRatholeWebFrontTop_I
            mBuildCopePattern = new CopePattern(
                IDNotchSquareRatholeWebFrontTop_I, CutTypeFlags.CornerNotchSquareRatholeFullDepth, mProfilesI,       // ID, type, defaults profiles list, sides, defaults face
                mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);                                                 // [,sides] [,works on faces] [,options]

            // profiles first
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(                               // profile for Top Flange
                FaceType.TopFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
            // The web-front cut-through at the top is paired with the web-rear cut-through at the
            // bottom. Every web cut-through pair in this file crosses sides this way: WF Top goes
            // with WR Bot, and WF Bot goes with WR Top.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFTopProfileCutThrough);
            // This is the rear half of the crossed pair; the front-top notch is matched to the
            // rear-bottom profile.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRBotProfileCutThrough);

            // now the edge components, in the order they are defined
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareWFTopComponents.Width, mNotchSquareWFTopComponents.Height, mNotchSquareWFTopComponents.Radius });

            AddSquareNotch(0.0, mNotchSquareWFTopComponents);
            #endregion

            #region IDNotchSquareRatholeWebFrontBot_I
            // Mirror of the previous region for the bottom of the web front. The full-span flange
            // profile becomes BotFlange, and the cut-throughs swap to WF Bot / WR Top.
            mBuildCopePattern = new CopePattern(
                IDNotchSquareRatholeWebFrontBot_I, CutTypeFlags.CornerNotchSquareRatholeFullDepth, mProfilesI,
                mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);

            // profiles first
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(                               // profile for Bot Flange
                FaceType.BotFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));

            // Front-bottom cut-through, crossed with the rear-top profile on the next line.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFBotProfileCutThrough);
            // The rear-top profile completes the crossed web pair for this notch.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRTopProfileCutThrough);

            // now the edge components, in the order they are defined
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareWFBotComponents.Width, mNotchSquareWFBotComponents.Height, mNotchSquareWFBotComponents.Radius });

            // The same component set feeds both the edge-component names above and this call, so a
            // change to one set of names affects both steps.
            AddSquareNotch(0.0, mNotchSquareWFBotComponents);
            #endregion

            #region IDNotchSquareRatholeBotFlangeTop_Full_I
            // Full-depth flange notch. It passes the mCopingAxisFlanges axis instead of a single
            // face, and registers full-span profiles for both web faces.
            mBuildCopePattern = new CopePattern(
                IDNotchSquareRatholeBotFlangeTop_Full_I, CutTypeFlags.CornerNotchSquareRatholeFullDepth, mProfilesI,
                mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);

            // profiles first
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(                               // profile for WebFront
                FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown));
            // Both web profiles pass true for the boolean argument, whereas the flange profiles in
            // the web blocks above pass false.
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(                               // profile for WebRear
                FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown));

            // Flange cut-throughs are crossed like the web ones: BotFlange top with TopFlange
            // bottom here, and BotFlange bottom with TopFlange top in the next region.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFTopProfileCutThrough);
            // TopFlange bottom cut-through, the crossed partner of the BotFlange top profile.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFBotProfileCutThrough);

            // One triple only. The full-depth blocks register a single component set, while the
            // partial blocks further down register two.
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius });

            // The argument list is a List<ValueType>, so the two FaceType enum values and the int
            // 0 are each boxed into one list. BotFlange comes before TopFlange.
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType> { FaceType.BotFlange, FaceType.TopFlange, 0 });
            // Passes 0.5 where the web blocks passed 0.0, and uses the BotFlange top component set
            // registered on the line above.
            AddSquareNotch(0.5, mNotchSquareBFTopComponents);
            #endregion

            #region IDNotchSquareRatholeBotFlangeBot_Full_I
            // Counterpart of the previous region for the bottom face of the bottom flange. It uses
            // the same web profiles, delegate match and 0.5 value.
            mBuildCopePattern = new CopePattern(
                IDNotchSquareRatholeBotFlangeBot_Full_I, CutTypeFlags.CornerNotchSquareRatholeFullDepth, mProfilesI,
                mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);

            // profiles first
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(                               // profile for WebFront
                FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown));
            // Same WebRear full-span profile with true as in the previous region.
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(                               // profile for WebRear
                FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown));

            // The BotFlange bottom cut-through is crossed with the TopFlange top cut-through on
            // the next line.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFBotProfileCutThrough);
            // TopFlange top cut-through completing the crossed flange pair.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFTopProfileCutThrough);

            // The BotFlange bottom components replace the top set used in the previous region.
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius });

            // Identical delegate match and argument list to the previous region.
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType> { FaceType.BotFlange, FaceType.TopFlange, 0 });
            // Same 0.5 value as the other full-depth flange block.
            AddSquareNotch(0.5, mNotchSquareBFBotComponents);
            #endregion

            #region IDNotchSquareRatholeBotFlangeTop_Partial_I
            // Partial-depth notch on the top of the bottom flange. The face argument is
            // FaceType.BotFlange itself rather than an axis list. The first profile is the
            // non-cut-through mNotchSquareRatholeBFTopProfile instead of a full-span web pair.
            mBuildCopePattern = new CopePattern(
                IDNotchSquareRatholeBotFlangeTop_Partial_I, CutTypeFlags.CornerNotchSquareRatholePartialDepth,
                mProfilesI, mSidesLeftRight, FaceType.BotFlange, CopePattern.Flags.None);

            // profiles first
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFTopProfile);         // profile for BotFlange-Top as partial

            // Both BotFlange partial blocks use this WF Bot / WR Top web pair.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFBotProfileCutThrough);
            // Rear-top partner of the front-bottom cut-through above.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRTopProfileCutThrough);

            // Partial blocks register two triples: the flange notch set first, then the depth-axis
            // set.
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius });
            // The depth-axis set comes from the web-front bottom side, matching the WF Bot
            // cut-through above. AddSquareNotchPartialDepth receives the two sets in this same
            // order.
            mBuildCopePattern.AddEdgeComponents(new string[] { mDepthAxisNotchSquareWFBotComponents.Width, mDepthAxisNotchSquareWFBotComponents.Height, mDepthAxisNotchSquareWFBotComponents.Radius });

            // Same delegate match and argument list as the full-depth flange blocks. The TopFlange
            // partial blocks below also reuse it unchanged.
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType> { FaceType.BotFlange, FaceType.TopFlange, 0 });
            // First argument is the flange notch set and second is the depth-axis set, mirroring
            // the two AddEdgeComponents calls.
            AddSquareNotchPartialDepth(0.5, mNotchSquareBFTopComponents, mDepthAxisNotchSquareWFBotComponents);
            #endregion

            #region IDNotchSquareRatholeBotFlangeBot_Partial_I
            // Differs from the previous region only in the flange profile and notch component set.
            // The web cut-throughs and the WF Bot depth-axis set are unchanged.
            mBuildCopePattern = new CopePattern(
                IDNotchSquareRatholeBotFlangeBot_Partial_I, CutTypeFlags.CornerNotchSquareRatholePartialDepth,
                mProfilesI, mSidesLeftRight, FaceType.BotFlange, CopePattern.Flags.None);

            // profiles first
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFBotProfile);         // profile for BotFlange-Bot as partial

            // Same WF Bot cut-through as the BotFlange top partial.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFBotProfileCutThrough);
            // Same WR Top cut-through as the BotFlange top partial.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRTopProfileCutThrough);

            // The BotFlange bottom notch set is registered first.
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius });
            // The depth-axis set is identical to the previous region.
            mBuildCopePattern.AddEdgeComponents(new string[] { mDepthAxisNotchSquareWFBotComponents.Width, mDepthAxisNotchSquareWFBotComponents.Height, mDepthAxisNotchSquareWFBotComponents.Radius });

            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType> { FaceType.BotFlange, FaceType.TopFlange, 0 });
            // Passes 0.5 and the bottom-face notch set with the unchanged depth-axis set.
            AddSquareNotchPartialDepth(0.5, mNotchSquareBFBotComponents, mDepthAxisNotchSquareWFBotComponents);
            #endregion

            #region IDNotchSquareRatholeTopFlangeTop_Partial_I
            // TopFlange partials switch the web side to WF Top / WR Bot and use the WF Top
            // depth-axis set.
            mBuildCopePattern = new CopePattern(
                IDNotchSquareRatholeTopFlangeTop_Partial_I, CutTypeFlags.CornerNotchSquareRatholePartialDepth,
                mProfilesI, mSidesLeftRight, FaceType.TopFlange, CopePattern.Flags.None);

            // profiles first
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFTopProfile);         // profile for Top-TopFlange as partial

            // Front-top cut-through, crossed with rear-bottom on the next line.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFTopProfileCutThrough);
            // Rear-bottom partner of the front-top cut-through.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRBotProfileCutThrough);

            // TopFlange top notch set first.
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareTFTopComponents.Width, mNotchSquareTFTopComponents.Height, mNotchSquareTFTopComponents.Radius });
            // The WF Top depth-axis set matches the WF Top cut-through above.
            mBuildCopePattern.AddEdgeComponents(new string[] { mDepthAxisNotchSquareWFTopComponents.Width, mDepthAxisNotchSquareWFTopComponents.Height, mDepthAxisNotchSquareWFTopComponents.Radius });

            // The argument list still names BotFlange first, identical to the bottom-flange
            // blocks.
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType> { FaceType.BotFlange, FaceType.TopFlange, 0 });
            // Notch set and depth-axis set are passed in registration order, with 0.5.
            AddSquareNotchPartialDepth(0.5, mNotchSquareTFTopComponents, mDepthAxisNotchSquareWFTopComponents);
            #endregion

            #region IDNotchSquareRatholeTopFlangeBot_Partial_I
            // Bottom face of the top flange, otherwise the same as the previous region.
            mBuildCopePattern = new CopePattern(
                IDNotchSquareRatholeTopFlangeBot_Partial_I, CutTypeFlags.CornerNotchSquareRatholePartialDepth,
                mProfilesI, mSidesLeftRight, FaceType.TopFlange, CopePattern.Flags.None);

            // profiles first
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFBotProfile);         // profile for Bot-TopFlange as partial

            // Same WF Top cut-through as the TopFlange top partial.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFTopProfileCutThrough);
            // Same WR Bot cut-through as the TopFlange top partial.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRBotProfileCutThrough);

            // The TopFlange bottom notch set is registered first.
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareTFBotComponents.Width, mNotchSquareTFBotComponents.Height, mNotchSquareTFBotComponents.Radius });
            // Same WF Top depth-axis set as the previous region.
            mBuildCopePattern.AddEdgeComponents(new string[] { mDepthAxisNotchSquareWFTopComponents.Width, mDepthAxisNotchSquareWFTopComponents.Height, mDepthAxisNotchSquareWFTopComponents.Radius });

            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType> { FaceType.BotFlange, FaceType.TopFlange, 0 });
            AddSquareNotchPartialDepth(0.5, mNotchSquareTFBotComponents, mDepthAxisNotchSquareWFTopComponents);
            #endregion

            #region non profile based rubbish, for the greater good
            #region IDNotchSquareRatholeBotFlangeOnlyTop
            // The flange-only patterns use CutTypeFlags.CornerNotchSquareRathole and a single
            // flange face. Each registers one profile (the same partial flange profile used above)
            // and one component triple. None adds a web cut-through or a delegate match.
            mBuildCopePattern = new CopePattern(
                IDNotchSquareRatholeBotFlangeOnlyTop_I, CutTypeFlags.CornerNotchSquareRathole, mProfilesI,
                mSidesLeftRight, FaceType.BotFlange, CopePattern.Flags.None);

            // profiles first
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFTopProfile);         // profile for BotFlange-Top as partial

            // now the edge components, in the order they are defined
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius });

            AddSquareNotch(0.0, mNotchSquareBFTopComponents);
            #endregion

            #region IDNotchSquareRatholeBotFlangeOnlyBot
            // Bottom face of the bottom flange, with the same shape as the previous region.
            mBuildCopePattern = new CopePattern(
                IDNotchSquareRatholeBotFlangeOnlyBot_I, CutTypeFlags.CornerNotchSquareRathole, mProfilesI,
                mSidesLeftRight, FaceType.BotFlange, CopePattern.Flags.None);

            // profiles first
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFBotProfile);         // profile for BotFlange-Bot as partial

            // now the edge components, in the order they are defined
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius });

            // Same 0.0 value and notch set as registered above.
            AddSquareNotch(0.0, mNotchSquareBFBotComponents);
            #endregion

            #region IDNotchSquareRatholeTopFlangeOnlyTop
            // Top face of the top flange.
            mBuildCopePattern = new CopePattern(
                IDNotchSquareRatholeTopFlangeOnlyTop_I, CutTypeFlags.CornerNotchSquareRathole, mProfilesI,
                mSidesLeftRight, FaceType.TopFlange, CopePattern.Flags.None);

            // profiles first
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFTopProfile);         // profile for TopFlange-Top as partial

            // now the edge components, in the order they are defined
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareTFTopComponents.Width, mNotchSquareTFTopComponents.Height, mNotchSquareTFTopComponents.Radius });

            // Same 0.0 value and the TopFlange top notch set.
            AddSquareNotch(0.0, mNotchSquareTFTopComponents);
            #endregion

            #region IDNotchSquareRatholeTopFlangeOnlyBot
            mBuildCopePattern = new CopePattern(
                IDNotchSquareRatholeTopFlangeOnlyBot_I, CutTypeFlags.CornerNotchSquareRathole, mProfilesI,
                mSidesLeftRight, FaceType.TopFlange, CopePattern.Flags.None);

            // profiles first
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFBotProfile);         // profile for TopFlange-Bot as partial

            // now the edge components, in the order they are defined
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareTFBotComponents.Width, mNotchSquareTFBotComponents.Height, mNotchSquareTFBotComponents.Radius });

            AddSquareNotch(0.0, mNotchSquareTFBotComponents);
            #endregion


            #endregion
        }

        /// <summary>
        /// Registers six U patterns: two full-depth web, two partial flange and two flange-only.
        /// Compared with I, there are no full-depth flange blocks and no delegate matches, and
        /// every notch call passes 0.0. Only TopFlangeOnlyTop and BotFlangeOnlyBot of the four
        /// flange-only variants are built.
        /// </summary>
        private void Build_SquareNotchRathole_U()
        {
            #region IDNotchSquareRatholeWebFrontTop_U
            mBuildCopePattern = new CopePattern(
                IDNotchSquareRatholeWebFrontTop_U, CutTypeFlags.CornerNotchSquareRatholeFullDepth, mProfilesU,       // ID, type, defaults profiles list, sides, defaults face
                mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);                                                 // [,sides] [,works on faces] [,options]

            // profiles first
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(                               // profile for Bot Flange
                FaceType.BotFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFTopProfileCutThrough);
            // Rear-bottom partner of the front-top cut-through.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRBotProfileCutThrough);

            // now the edge components, in the order they are defined
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareWFTopComponents.Width, mNotchSquareWFTopComponents.Height, mNotchSquareWFTopComponents.Radius });

            // 0.0, as in every U block.
            AddSquareNotch(0.0, mNotchSquareWFTopComponents);
            #endregion

            #region IDNotchSquareRatholeWebFrontBot_U
            mBuildCopePattern = new CopePattern(
                IDNotchSquareRatholeWebFrontBot_U, CutTypeFlags.CornerNotchSquareRatholeFullDepth, mProfilesU,
                mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);

            // profiles first
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(                               // profile for Top Flange
                FaceType.TopFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));

            // Front-bottom cut-through, crossed with rear-top.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFBotProfileCutThrough);
            // Rear-top partner of the front-bottom cut-through.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRTopProfileCutThrough);

            // now the edge components, in the order they are defined
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareWFBotComponents.Width, mNotchSquareWFBotComponents.Height, mNotchSquareWFBotComponents.Radius });

            // Uses the WF Bot notch set registered above.
            AddSquareNotch(0.0, mNotchSquareWFBotComponents);
            #endregion

            #region IDNotchSquareRatholeBotFlangeTop_Partial_U
            // U partials use the mCopingAxisAll_FlangesFirst axis instead of a single flange face.
            mBuildCopePattern = new CopePattern(
                IDNotchSquareRatholeBotFlangeTop_Partial_U, CutTypeFlags.CornerNotchSquareRatholePartialDepth, mProfilesU,
                mSidesLeftRight, mCopingAxisAll_FlangesFirst, CopePattern.Flags.None);

            // profiles first
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFTopProfile);         // profile for BotFlange-Top as partial

            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRBotProfileCutThrough);
            // Front-top partner of the rear-bottom cut-through.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFTopProfileCutThrough);

            // Flange notch set first.
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius });
            mBuildCopePattern.AddEdgeComponents(new string[] { mDepthAxisNotchSquareWRBotComponents.Width, mDepthAxisNotchSquareWRBotComponents.Height, mDepthAxisNotchSquareWRBotComponents.Radius });

            // No delegate match is added before this call, and 0.0 is passed.
            AddSquareNotchPartialDepth(0.0, mNotchSquareBFTopComponents, mDepthAxisNotchSquareWRBotComponents);
            #endregion

            #region IDNotchSquareRatholeTopFlangeBot_Partial_U
            // Bottom face of the top flange, with the rear-top / front-bottom cut-through pair.
            mBuildCopePattern = new CopePattern(
                IDNotchSquareRatholeTopFlangeBot_Partial_U, CutTypeFlags.CornerNotchSquareRatholePartialDepth, mProfilesU,
                mSidesLeftRight, mCopingAxisAll_FlangesFirst, CopePattern.Flags.None);

            // profiles first
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFBotProfile);         // profile for Bot-TopFlange as partial

            // Rear cut-through first, as in the other U partial.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRTopProfileCutThrough);
            // Front-bottom partner of the rear-top cut-through.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFBotProfileCutThrough);

            // TopFlange bottom notch set first.
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareTFBotComponents.Width, mNotchSquareTFBotComponents.Height, mNotchSquareTFBotComponents.Radius });
            // The WR Top depth-axis set matches the WR Top cut-through above.
            mBuildCopePattern.AddEdgeComponents(new string[] { mDepthAxisNotchSquareWRTopComponents.Width, mDepthAxisNotchSquareWRTopComponents.Height, mDepthAxisNotchSquareWRTopComponents.Radius });

            // Notch set and depth-axis set are passed in registration order.
            AddSquareNotchPartialDepth(0.0, mNotchSquareTFBotComponents, mDepthAxisNotchSquareWRTopComponents);
            #endregion

            #region IDNotchSquareRatholeTopFlangeOnlyTop_U
            mBuildCopePattern = new CopePattern(
                IDNotchSquareRatholeTopFlangeOnlyTop_U, CutTypeFlags.CornerNotchSquareRathole, mProfilesU,
                mSidesLeftRight, FaceType.TopFlange, CopePattern.Flags.None);

            // profiles first
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFTopProfile);         // profile for TopFlange-Top as partial

            // now the edge components, in the order they are defined
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareTFTopComponents.Width, mNotchSquareTFTopComponents.Height, mNotchSquareTFTopComponents.Radius });

            // 0.0 with the TopFlange top notch set.
            AddSquareNotch(0.0, mNotchSquareTFTopComponents);
            #endregion

            #region IDNotchSquareRatholeBotFlangeOnlyBot_U
            // Flange-only bottom of the bottom flange, the last U pattern.
            mBuildCopePattern = new CopePattern(
                IDNotchSquareRatholeBotFlangeOnlyBot_U, CutTypeFlags.CornerNotchSquareRathole, mProfilesU,
                mSidesLeftRight, FaceType.BotFlange, CopePattern.Flags.None);

            // profiles first
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFBotProfile);         // profile for BotFlange-Bot as partial

            // now the edge components, in the order they are defined
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius });

            // Last U pattern.
            AddSquareNotch(0.0, mNotchSquareBFBotComponents);
            #endregion

        }

        /// <summary>
        /// Registers four L patterns: one full-depth web, one web-only, one partial flange and one
        /// flange-only. None adds a delegate match, and each notch call passes 0.0.
        /// </summary>
        private void Build_SquareNotchRathole_L()
        {
            #region IDNotchSquareRatholeWebFrontBot_L
            // Only the web-front bottom gets a full-depth pattern for L.
            mBuildCopePattern = new CopePattern(
                IDNotchSquareRatholeWebFrontBot_L, CutTypeFlags.CornerNotchSquareRatholeFullDepth, mProfilesL,
                mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);

            // profiles first
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(                               // profile for Top Flange
                FaceType.TopFlange, CopeSpan.Full, true, mEdgeLineVerticalDown));

            mBuildCopePattern.AddProfilePattern(new ProfilePattern(                               // profile for Bot Flange
                FaceType.BotFlange, CopeSpan.Full, true, mEdgeLineVerticalDown));

            // Crossed WF Bot / WR Top pair, as elsewhere.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFBotProfileCutThrough);
            // Rear-top partner of the front-bottom cut-through.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRTopProfileCutThrough);

            // now the edge components, in the order they are defined
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareWFBotComponents.Width, mNotchSquareWFBotComponents.Height, mNotchSquareWFBotComponents.Radius });

            // Uses the WF Bot notch set.
            AddSquareNotch(0.0, mNotchSquareWFBotComponents);
            #endregion

            #region IDNotchSquareRatholeWebFrontOnlyTop_L
            // Web-only top notch: web coping axis with the plain rathole cut type. It has no
            // full-span flange profile, only the two web cut-throughs.
            mBuildCopePattern = new CopePattern(
                IDNotchSquareRatholeWebFrontOnlyTop_L, CutTypeFlags.CornerNotchSquareRathole, mProfilesL,
                mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);

            // profiles first
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFTopProfileCutThrough);
            // Rear-bottom partner of the front-top cut-through.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRBotProfileCutThrough);

            // now the edge components, in the order they are defined
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareWFTopComponents.Width, mNotchSquareWFTopComponents.Height, mNotchSquareWFTopComponents.Radius });

            // Uses the WF Top notch set.
            AddSquareNotch(0.0, mNotchSquareWFTopComponents);
            #endregion

            #region IDNotchSquareRatholeBotFlangeTop_Partial_L
            mBuildCopePattern = new CopePattern(
                IDNotchSquareRatholeBotFlangeTop_Partial_L, CutTypeFlags.CornerNotchSquareRatholePartialDepth, mProfilesL,
                mSidesLeftRight, mCopingAxisAll_FlangesFirst, CopePattern.Flags.None);

            // profiles first
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFTopProfileCutThrough); // profile for BotFlange-Top
            // Crossed partner of the BotFlange top cut-through.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFBotProfileCutThrough); // profile for TopFlange-Bot

            // Rear-top cut-through, crossed with front-bottom on the next line.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRTopProfileCutThrough); // profile for WebRear-Top
            // Front-bottom partner of the rear-top cut-through.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFBotProfileCutThrough); // profile for WebFront-Bot

            // BotFlange top notch set first.
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius });
            // The depth-axis set is taken from the web-rear top side, matching the WR Top
            // cut-through above.
            mBuildCopePattern.AddEdgeComponents(new string[] { mDepthAxisNotchSquareWRTopComponents.Width, mDepthAxisNotchSquareWRTopComponents.Height, mDepthAxisNotchSquareWRTopComponents.Radius });

            // No delegate match is added before this call, and 0.0 is passed.
            AddSquareNotchPartialDepth(0.0, mNotchSquareBFTopComponents, mDepthAxisNotchSquareWRTopComponents);
            #endregion

            #region IDNotchSquareRatholeTopFlangeOnlyTop_L
            // Flange-only top pattern using the mCopingAxisFlanges axis with the plain rathole cut
            // type.
            mBuildCopePattern = new CopePattern(
                IDNotchSquareRatholeTopFlangeOnlyTop_L, CutTypeFlags.CornerNotchSquareRathole, mProfilesL,
                mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);

            // profiles first
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFTopProfileCutThrough); // profile for TopFlange-Top
            // Crossed partner of the TopFlange top cut-through, so this flange-only block
            // registers two flange cut-throughs rather than one partial profile.
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFBotProfileCutThrough); // profile for BotFlange-Bot

            // now the edge components, in the order they are defined
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareTFTopComponents.Width, mNotchSquareTFTopComponents.Height, mNotchSquareTFTopComponents.Radius });

            // Last pattern registered by the L method.
            AddSquareNotch(0.0, mNotchSquareTFTopComponents);
            #endregion


        }
    }
}
