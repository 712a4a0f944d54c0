/*
 * Registers square corner-notch cope patterns for four profile groups, named by the suffixes U, L,
 * T and M, plus two fixed IDs and a one-call library builder. Each block follows the same order:
 * create a CopePattern in the shared mBuildCopePattern field with an ID, cut-type flag, profile
 * set, mSidesLeftRight and a coping axis; add profile patterns; add one or two Width/Height/Radius
 * edge-name sets; then close with AddSquareNotch or, for partial depth,
 * AddSquareNotchPartialDepth. Partial-depth blocks also pass a depth-axis component set that
 * matches one of their web profiles. Every block reuses the one field, so the closing call must
 * follow its setup and come before the next assignment.
 */
using System;
using System.Collections.Generic;

namespace TALLENEX.Applications.Cam
{
    public partial class CopeLibrary
    {
        /// <summary>
        /// Builds the six square-notch patterns for the mProfilesU group: two full-depth web-front
        /// notches, two partial-depth flange notches that carry a second depth-axis component set,
        /// and two single-flange notches. Every closing call here passes 0 as its first argument.
        /// </summary>
        private void Build_SquareNotch_U()
        {
            //Web Front Top
            mBuildCopePattern = new CopePattern(IDNotchSquareWebFrontTop_U, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesU, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);      // WF full depth
            // Adds a full-span bottom-flange profile pattern built inline with the flag false and
            // mEdgeLineVerticalDown. The M group's web-front-top block pairs the top flange
            // instead, and the T group passes true, so these inline patterns are not
            // interchangeable between methods.
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
            // The same pre-built cut-through profile field is added in several blocks across these
            // methods, so any change to how that field is built reaches every one of them.
            mBuildCopePattern.AddProfilePattern(mNotchSquareWFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWRBotProfileCutThrough);              // WR cut through
            // Passes the names held by the components object, not numbers: one three-element array
            // per call, Width then Height then Radius. The same components object then goes to
            // AddSquareNotch, so both calls draw on one source.
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareWFTopComponents.Width, mNotchSquareWFTopComponents.Height, mNotchSquareWFTopComponents.Radius });
            // Closes the block. The pattern exists here only in the shared mBuildCopePattern
            // field, which the next block overwrites, so this call must stay after the profile and
            // edge setup and before the next new CopePattern. The first argument is 0 in every
            // block except four in the T group.
            AddSquareNotch(0, mNotchSquareWFTopComponents);

            // Web Front Bot
            mBuildCopePattern = new CopePattern(IDNotchSquareWebFrontBot_U, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesU, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);      // WF full depth
            // Mirror of the block above with every top/bottom choice swapped: the top-flange
            // inline pattern, web-front bottom and web-rear top cut-through profiles, and
            // web-front bottom components.
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareWFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWRTopProfileCutThrough);              // WR cut through
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareWFBotComponents.Width, mNotchSquareWFBotComponents.Height, mNotchSquareWFBotComponents.Radius });
            AddSquareNotch(0, mNotchSquareWFBotComponents);


            // BF top - partial depth (use backflange components)
            mBuildCopePattern = new CopePattern(IDNotchSquareBotFlangeTop_Partial_U, CutTypeFlags.CornerNotchSquarePartialDepth, mProfilesU, mSidesLeftRight, mCopingAxisAll_FlangesFirst, CopePattern.Flags.None);             // WF cut depth
            mBuildCopePattern.AddProfilePattern(mNotchSquareBFTopProfile);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWRBotProfileCutThrough);              // WR cut through
            mBuildCopePattern.AddProfilePattern(mNotchSquareWFTopProfileCutThrough);
            // Partial-depth patterns get two three-name sets: this one from the notched flange,
            // the next from the depth-axis components.
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius });
            // The depth-axis set is web rear bottom, matching the web-rear cut-through profile
            // added above. The same object goes to AddSquareNotchPartialDepth as its third
            // argument, so the two must be changed together.
            mBuildCopePattern.AddEdgeComponents(new string[] { mDepthAxisNotchSquareWRBotComponents.Width, mDepthAxisNotchSquareWRBotComponents.Height, mDepthAxisNotchSquareWRBotComponents.Radius });      // Also check for a full depth matching notch
            AddSquareNotchPartialDepth(0, mNotchSquareBFTopComponents, mDepthAxisNotchSquareWRBotComponents);

            // TF bot - partial depth
            mBuildCopePattern = new CopePattern(IDNotchSquareTopFlangeBot_Partial_U, CutTypeFlags.CornerNotchSquarePartialDepth, mProfilesU, mSidesLeftRight, mCopingAxisAll_FlangesFirst, CopePattern.Flags.None);             // WF cut depth
            // Top-flange bottom counterpart of the block above with every top/bottom choice
            // swapped, including the depth-axis components, which become web rear top.
            mBuildCopePattern.AddProfilePattern(mNotchSquareTFBotProfile);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWRTopProfileCutThrough);              // WR cut through
            mBuildCopePattern.AddProfilePattern(mNotchSquareWFBotProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareTFBotComponents.Width, mNotchSquareTFBotComponents.Height, mNotchSquareTFBotComponents.Radius });
            mBuildCopePattern.AddEdgeComponents(new string[] { mDepthAxisNotchSquareWRTopComponents.Width, mDepthAxisNotchSquareWRTopComponents.Height, mDepthAxisNotchSquareWRTopComponents.Radius });      // Also check for a full depth matching notch
            AddSquareNotchPartialDepth(0, mNotchSquareTFBotComponents, mDepthAxisNotchSquareWRTopComponents);

            // Top flange only
            mBuildCopePattern = new CopePattern(IDNotchSquareTopFlangeOnlyTop_U, CutTypeFlags.CornerNotchSquare, mProfilesU, mSidesLeftRight, FaceType.TopFlange, CopePattern.Flags.None);      // TF only
            mBuildCopePattern.AddProfilePattern(mNotchSquareTFTopProfile);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareTFTopComponents.Width, mNotchSquareTFTopComponents.Height, mNotchSquareTFTopComponents.Radius });
            AddSquareNotch(0, mNotchSquareTFTopComponents);

            // Bottom flange only
            mBuildCopePattern = new CopePattern(IDNotchSquareBotFlangeOnlyBot_U, CutTypeFlags.CornerNotchSquare, mProfilesU, mSidesLeftRight, FaceType.BotFlange, CopePattern.Flags.None);      // BF only
            // Same shape as the top-flange-only block, using the bottom-flange bottom profile and
            // components, with FaceType.BotFlange again passed directly as the coping axis.
            mBuildCopePattern.AddProfilePattern(mNotchSquareBFBotProfile);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius });
            AddSquareNotch(0, mNotchSquareBFBotComponents);
        }

        /// <summary>
        /// Builds the four square-notch patterns for mProfilesL. Unlike the U group, its
        /// web-front-top pattern is plain CornerNotchSquare with no inline flange patterns, and it
        /// has a single partial-depth pattern and a single flange-only pattern.
        /// </summary>
        private void Build_SquareNotch_L()
        {
            // Web Front Bot
            mBuildCopePattern = new CopePattern(IDNotchSquareWebFrontBot_L, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesL, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);      // WF full depth
            // Adds both flanges as full-span inline profile patterns, top flange first, with the
            // flag true as in the T group rather than false as in the U and M groups.
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareWFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWRTopProfileCutThrough);              // WR cut through
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareWFBotComponents.Width, mNotchSquareWFBotComponents.Height, mNotchSquareWFBotComponents.Radius });
            AddSquareNotch(0, mNotchSquareWFBotComponents);

            // Web Front Top
            mBuildCopePattern = new CopePattern(IDNotchSquareWebFrontOnlyTop_L, CutTypeFlags.CornerNotchSquare, mProfilesL, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWRBotProfileCutThrough);              // WR cut through
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareWFTopComponents.Width, mNotchSquareWFTopComponents.Height, mNotchSquareWFTopComponents.Radius });
            AddSquareNotch(0, mNotchSquareWFTopComponents);

            // BF top - partial depth (use backflange components)
            mBuildCopePattern = new CopePattern(IDNotchSquareBotFlangeTop_Partial_L, CutTypeFlags.CornerNotchSquarePartialDepth, mProfilesL, mSidesLeftRight, mCopingAxisAll_FlangesFirst, CopePattern.Flags.None);             // WF cut depth
            // Every profile here is a cut-through variant, and the bottom-flange top and
            // top-flange bottom profiles come before the web ones. The U group's equivalent used
            // the plain bottom-flange profile and no top-flange profile.
            mBuildCopePattern.AddProfilePattern(mNotchSquareBFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareTFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWRTopProfileCutThrough);              // WR cut through
            mBuildCopePattern.AddProfilePattern(mNotchSquareWFBotProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius });
            // The depth-axis set is web rear top, matching the web-rear cut-through profile added
            // above. In the U group's bottom-flange-top block it was web rear bottom, so the
            // pairing is chosen per group, not fixed.
            mBuildCopePattern.AddEdgeComponents(new string[] { mDepthAxisNotchSquareWRTopComponents.Width, mDepthAxisNotchSquareWRTopComponents.Height, mDepthAxisNotchSquareWRTopComponents.Radius });      // Also check for a full depth matching notch
            AddSquareNotchPartialDepth(0, mNotchSquareBFTopComponents, mDepthAxisNotchSquareWRTopComponents);

            // Top flange only
            mBuildCopePattern = new CopePattern(IDNotchSquareTopFlangeOnlyTop_L, CutTypeFlags.CornerNotchSquare, mProfilesL, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);      // TF only
            mBuildCopePattern.AddProfilePattern(mNotchSquareTFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareBFBotProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareTFTopComponents.Width, mNotchSquareTFTopComponents.Height, mNotchSquareTFTopComponents.Radius });
            AddSquareNotch(0, mNotchSquareTFTopComponents);
        }

        /// <summary>
        /// Builds the eight square-notch patterns for mProfilesT. It is the only group here whose
        /// patterns add the DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate check, and exactly
        /// those four patterns pass 0.5 rather than 0 to the closing call.
        /// </summary>
        private void Build_SquareNotch_T()
        {
            //Web Front Top
            mBuildCopePattern = new CopePattern(IDNotchSquareWebFrontTop_T, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesT, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);      // WF full depth
            // Both flanges are added inline with the flag true, bottom flange first; the L group's
            // web-front-bottom block adds them top flange first.
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareWFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWRBotProfileCutThrough);              // WR cut through
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareWFTopComponents.Width, mNotchSquareWFTopComponents.Height, mNotchSquareWFTopComponents.Radius });
            AddSquareNotch(0, mNotchSquareWFTopComponents);

            // Web Front Bot
            mBuildCopePattern = new CopePattern(IDNotchSquareWebFrontBot_T, CutTypeFlags.CornerNotchSquare, mProfilesT, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWRTopProfileCutThrough);              // WR cut through
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareWFBotComponents.Width, mNotchSquareWFBotComponents.Height, mNotchSquareWFBotComponents.Radius });
            AddSquareNotch(0, mNotchSquareWFBotComponents);

            // BF top - full depth
            mBuildCopePattern = new CopePattern(IDNotchSquareBotFlangeTop_Full_T, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesT, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareBFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareTFBotProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius });
            // Adds an extra match condition through the DelegateCopeMatch delegate. Its arguments
            // travel as a List<ValueType>, so the two FaceType values and the int 0 are boxed and
            // must be read back as those types. Reordering or retyping them changes what the
            // delegate receives.
            mBuildCopePattern.AddDelegateMatch(new DelegateCopeMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate), new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });
            // 0.5 goes with the delegate match added just above; every block without that match
            // passes 0.
            AddSquareNotch(0.5, mNotchSquareBFTopComponents);

            // BF Bot - full depth
            mBuildCopePattern = new CopePattern(IDNotchSquareBotFlangeBot_Full_T, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesT, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
            // Bottom-side twin of the block above: the same inline web patterns and delegate
            // arguments, with the bottom-flange bottom and top-flange top cut-through profiles and
            // the bottom-flange bottom components.
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareBFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareTFTopProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius });
            mBuildCopePattern.AddDelegateMatch(new DelegateCopeMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate), new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });
            AddSquareNotch(0.5, mNotchSquareBFBotComponents);

            // BF top - partial depth (use backflange components)
            mBuildCopePattern = new CopePattern(IDNotchSquareBotFlangeTop_Partial_T, CutTypeFlags.CornerNotchSquarePartialDepth, mProfilesT, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);             // WF cut depth
            mBuildCopePattern.AddProfilePattern(mNotchSquareBFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareTFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWRBotProfileCutThrough);              // WR cut through
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius });
            // The depth-axis set is web front top, matching the web-front top profile added above;
            // the bottom-flange-bottom partial block below uses the same set.
            mBuildCopePattern.AddEdgeComponents(new string[] { mDepthAxisNotchSquareWFTopComponents.Width, mDepthAxisNotchSquareWFTopComponents.Height, mDepthAxisNotchSquareWFTopComponents.Radius });      // Also check for a full depth matching notch
            mBuildCopePattern.AddDelegateMatch(new DelegateCopeMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate), new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });
            // Passes 0.5 together with the delegate match, and the depth-axis components given to
            // the second edge set.
            AddSquareNotchPartialDepth(0.5, mNotchSquareBFTopComponents, mDepthAxisNotchSquareWFTopComponents);

            // BF bot - partial depth (use backflange components)
            mBuildCopePattern = new CopePattern(IDNotchSquareBotFlangeBot_Partial_T, CutTypeFlags.CornerNotchSquarePartialDepth, mProfilesT, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);             // WF cut depth
            mBuildCopePattern.AddProfilePattern(mNotchSquareBFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareTFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWRBotProfileCutThrough);              // WR cut through
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius });
            mBuildCopePattern.AddEdgeComponents(new string[] { mDepthAxisNotchSquareWFTopComponents.Width, mDepthAxisNotchSquareWFTopComponents.Height, mDepthAxisNotchSquareWFTopComponents.Radius });      // Also check for a full depth matching notch
            mBuildCopePattern.AddDelegateMatch(new DelegateCopeMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate), new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });
            AddSquareNotchPartialDepth(0.5, mNotchSquareBFBotComponents, mDepthAxisNotchSquareWFTopComponents);

            // Bottom flange only
            mBuildCopePattern = new CopePattern(IDNotchSquareBotFlangeOnlyTop_T, CutTypeFlags.CornerNotchSquare, mProfilesT, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);      // BF only
            mBuildCopePattern.AddProfilePattern(mNotchSquareBFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareTFBotProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius });
            AddSquareNotch(0, mNotchSquareBFTopComponents);

            // Bottom flange bot only
            mBuildCopePattern = new CopePattern(IDNotchSquareBotFlangeOnlyBot_T, CutTypeFlags.CornerNotchSquare, mProfilesT, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);      // BF only
            mBuildCopePattern.AddProfilePattern(mNotchSquareBFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareTFTopProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius });
            AddSquareNotch(0, mNotchSquareBFBotComponents);
        }

        /// <summary>
        /// Builds the eight square-notch patterns for mProfilesM: two full-depth flange notches,
        /// two full-depth web-front notches and four partial-depth flange notches, one for each
        /// flange side. Every one closes with 0, and none adds a delegate match.
        /// </summary>
        private void Build_SquareNotch_M()
        {
            // BF top - full depth
            mBuildCopePattern = new CopePattern(IDNotchSquareBotFlangeTop_Full_M, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesM, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
            // Adds only one web face inline, with the flag false: web front here and web rear in
            // the bottom block below. The T group added both faces.
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, false, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareBFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareTFBotProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius });
            AddSquareNotch(0, mNotchSquareBFTopComponents);

            // BF Bot - full depth
            mBuildCopePattern = new CopePattern(IDNotchSquareBotFlangeBot_Full_M, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesM, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, false, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareBFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareTFTopProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius });
            AddSquareNotch(0, mNotchSquareBFBotComponents);


            //Web Front Top
            mBuildCopePattern = new CopePattern(IDNotchSquareWebFrontTop_Full_M, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesM, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);      // WF full depth
            // The inline flange is the top flange for the top web notch, the reverse of the U
            // group's web-front-top block, which pairs the bottom flange.
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareWFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWRBotProfileCutThrough);              // WR cut through
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareWFTopComponents.Width, mNotchSquareWFTopComponents.Height, mNotchSquareWFTopComponents.Radius });
            AddSquareNotch(0, mNotchSquareWFTopComponents);

            // Web Front Bot
            mBuildCopePattern = new CopePattern(IDNotchSquareWebFrontBot_Full_M, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesM, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);      // WF full depth
            // Bottom counterpart of the block above, pairing the bottom flange with the web-front
            // bottom and web-rear top cut-through profiles.
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareWFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWRTopProfileCutThrough);              // WR cut through
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareWFBotComponents.Width, mNotchSquareWFBotComponents.Height, mNotchSquareWFBotComponents.Radius });
            AddSquareNotch(0, mNotchSquareWFBotComponents);




            // BF top - partial depth (use backflange components)
            mBuildCopePattern = new CopePattern(IDNotchSquareBotFlangeTop_Partial_M, CutTypeFlags.CornerNotchSquarePartialDepth, mProfilesM, mSidesLeftRight, mCopingAxisBotFlangeAndWebFront, CopePattern.Flags.None);             // WF cut depth
            mBuildCopePattern.AddProfilePattern(mNotchSquareBFTopProfile);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWFBotProfile);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius });
            // The depth-axis set is web front bottom, matching the web-front bottom profile just
            // added. Each of the four partial blocks pairs its flange with a different web face
            // and side.
            mBuildCopePattern.AddEdgeComponents(new string[] { mDepthAxisNotchSquareWFBotComponents.Width, mDepthAxisNotchSquareWFBotComponents.Height, mDepthAxisNotchSquareWFBotComponents.Radius });      // Also check for a full depth matching notch
            AddSquareNotchPartialDepth(0, mNotchSquareBFTopComponents, mDepthAxisNotchSquareWFBotComponents);

            // BF bot - partial depth (use backflange components)
            mBuildCopePattern = new CopePattern(IDNotchSquareBotFlangeBot_Partial_M, CutTypeFlags.CornerNotchSquarePartialDepth, mProfilesM, mSidesLeftRight, mCopingAxisBotFlangeAndWebRear, CopePattern.Flags.None);             // WF cut depth
            mBuildCopePattern.AddProfilePattern(mNotchSquareBFBotProfile);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWRTopProfile);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius });
            mBuildCopePattern.AddEdgeComponents(new string[] { mDepthAxisNotchSquareWRTopComponents.Width, mDepthAxisNotchSquareWRTopComponents.Height, mDepthAxisNotchSquareWRTopComponents.Radius });      // Also check for a full depth matching notch
            AddSquareNotchPartialDepth(0, mNotchSquareBFBotComponents, mDepthAxisNotchSquareWRTopComponents);

            // TF top - partial depth (use backflange components)
            mBuildCopePattern = new CopePattern(IDNotchSquareTopFlangeTop_Partial_M, CutTypeFlags.CornerNotchSquarePartialDepth, mProfilesM, mSidesLeftRight, mCopingAxisTopFlangeAndWebRear, CopePattern.Flags.None);             // WF cut depth
            mBuildCopePattern.AddProfilePattern(mNotchSquareTFTopProfile);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWRBotProfile);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareTFTopComponents.Width, mNotchSquareTFTopComponents.Height, mNotchSquareTFTopComponents.Radius });
            mBuildCopePattern.AddEdgeComponents(new string[] { mDepthAxisNotchSquareWRBotComponents.Width, mDepthAxisNotchSquareWRBotComponents.Height, mDepthAxisNotchSquareWRBotComponents.Radius });      // Also check for a full depth matching notch
            AddSquareNotchPartialDepth(0, mNotchSquareTFTopComponents, mDepthAxisNotchSquareWRBotComponents);

            // TF bot - partial depth (use backflange components)
            mBuildCopePattern = new CopePattern(IDNotchSquareTopFlangeBot_Partial_M, CutTypeFlags.CornerNotchSquarePartialDepth, mProfilesM, mSidesLeftRight, mCopingAxisTopFlangeAndWebFront, CopePattern.Flags.None);             // WF cut depth
            mBuildCopePattern.AddProfilePattern(mNotchSquareTFBotProfile);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWFTopProfile);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareTFBotComponents.Width, mNotchSquareTFBotComponents.Height, mNotchSquareTFBotComponents.Radius });
            mBuildCopePattern.AddEdgeComponents(new string[] { mDepthAxisNotchSquareWFTopComponents.Width, mDepthAxisNotchSquareWFTopComponents.Height, mDepthAxisNotchSquareWFTopComponents.Radius });      // Also check for a full depth matching notch
            AddSquareNotchPartialDepth(0, mNotchSquareTFBotComponents, mDepthAxisNotchSquareWFTopComponents);
        }

        /// <summary>
        /// Fixed ID strings exposed as static properties. Each read returns the same literal, so
        /// they can be compared by value without an instance.
        /// </summary>
        public static string IDFicepG1F33_B { get { return "G1F33_B"; } }
        public static string IDFicepG1F33_IU { get { return "G1F33_IU"; } }

        /// <summary>
        /// Builds the second library set. Its only step is the single builder call below; unlike
        /// the square-notch methods, it creates no pattern itself.
        /// </summary>
        private void BuildFicepLibrary()
        {
            Build_Ficep_G1F33();
        }

    }
}
