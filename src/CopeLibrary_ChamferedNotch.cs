/*
 * Builds and registers the chamfered corner-notch cope patterns, and supplies the callbacks that
 * bound, read, write and pre-screen their width and height variables.
 * BuildNotchChamferedCornerComponents fills shared edge-pattern, component-name and
 * profile-pattern fields that the Build_ChamferedNotch_* methods read, so it has to run before
 * BuildNotchChamferedCornerLibrary. Each Build_ChamferedNotch_* step assigns a fresh CopePattern
 * to mBuildCopePattern, adds profile patterns, edge components and sometimes an inner-plate match
 * delegate. It then calls AddChamferedNotch, which maps the variables, attaches the shared
 * delegates and registers the pattern. mBuildCopePattern is therefore scratch state that is valid
 * only between its assignment and that AddChamferedNotch call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Utility;
using TALLENEX.Applications.Cam.Geometry;

namespace TALLENEX.Applications.Cam
   {//? 1 API
   public partial class CopeLibrary
      {
      /// <summary>
      /// chamfered notch corners have almost a dozen different components to them, so the
      /// edge patterns, components and profile patterns they share are built once here
      /// </summary>
      private void BuildNotchChamferedCornerComponents()
         {
         // Every top-span chamfer profile uses the same single left-skewed line and every
         // bottom-span profile the same right-skewed line. Each profile built below holds a
         // reference to one of these two list instances, so adding to either list changes every
         // profile that uses it.
         mNotchChamferedTopEdgePattern = new List<EdgePattern> { mEdgeLineSkewLeft };
         mNotchChamferedBotEdgePattern = new List<EdgePattern> { mEdgeLineSkewRight };

         // Each face gets a top and a bottom component set that differ only in the sign of the x
         // term: top uses the negated x ("-bf0.x"), bottom the plain one ("bf0.x"), and both share
         // the same y term. The Build_ methods pass the Width and Depth names of these sets to
         // AddEdgeComponents.
         mNotchChamferedBFTopComponents = new NotchChamferedComponents("-bf0.x", "bf0.y");
         mNotchChamferedBFBotComponents = new NotchChamferedComponents("bf0.x", "bf0.y");
         mNotchChamferedTFTopComponents = new NotchChamferedComponents("-tf0.x", "tf0.y");
         mNotchChamferedTFBotComponents = new NotchChamferedComponents("tf0.x", "tf0.y");
         mNotchChamferedWFTopComponents = new NotchChamferedComponents("-wf0.x", "wf0.y");
         mNotchChamferedWFBotComponents = new NotchChamferedComponents("wf0.x", "wf0.y");
         mNotchChamferedWRTopComponents = new NotchChamferedComponents("-wr0.x", "wr0.y");
         mNotchChamferedWRBotComponents = new NotchChamferedComponents("wr0.x", "wr0.y");

         // The third constructor argument is the only difference between these four and the next
         // four: false here, true in the *CutThrough variants. All eight share the two
         // edge-pattern lists above.
         mNotchChamferedBFTopProfile = new ProfilePattern(FaceType.BotFlange, CopeSpan.Top, false, mNotchChamferedTopEdgePattern);
         mNotchChamferedBFBotProfile = new ProfilePattern(FaceType.BotFlange, CopeSpan.Bot, false, mNotchChamferedBotEdgePattern);
         mNotchChamferedTFTopProfile = new ProfilePattern(FaceType.TopFlange, CopeSpan.Top, false, mNotchChamferedTopEdgePattern);
         mNotchChamferedTFBotProfile = new ProfilePattern(FaceType.TopFlange, CopeSpan.Bot, false, mNotchChamferedBotEdgePattern);
         mNotchChamferedBFTopProfileCutThrough = new ProfilePattern(FaceType.BotFlange, CopeSpan.Top, true, mNotchChamferedTopEdgePattern);
         mNotchChamferedBFBotProfileCutThrough = new ProfilePattern(FaceType.BotFlange, CopeSpan.Bot, true, mNotchChamferedBotEdgePattern);
         mNotchChamferedTFTopProfileCutThrough = new ProfilePattern(FaceType.TopFlange, CopeSpan.Top, true, mNotchChamferedTopEdgePattern);
         mNotchChamferedTFBotProfileCutThrough = new ProfilePattern(FaceType.TopFlange, CopeSpan.Bot, true, mNotchChamferedBotEdgePattern);

         // Same scheme for the two web faces: a top and a bottom span, each in a plain and a
         // cut-through form.
         mNotchChamferedWFTopProfile = new ProfilePattern(FaceType.WebFront, CopeSpan.Top, false, mNotchChamferedTopEdgePattern);
         mNotchChamferedWFBotProfile = new ProfilePattern(FaceType.WebFront, CopeSpan.Bot, false, mNotchChamferedBotEdgePattern);
         mNotchChamferedWRTopProfile = new ProfilePattern(FaceType.WebRear, CopeSpan.Top, false, mNotchChamferedTopEdgePattern);
         mNotchChamferedWRBotProfile = new ProfilePattern(FaceType.WebRear, CopeSpan.Bot, false, mNotchChamferedBotEdgePattern);
         mNotchChamferedWFTopProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Top, true, mNotchChamferedTopEdgePattern);
         mNotchChamferedWFBotProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Bot, true, mNotchChamferedBotEdgePattern);
         mNotchChamferedWRTopProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Top, true, mNotchChamferedTopEdgePattern);
         mNotchChamferedWRBotProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Bot, true, mNotchChamferedBotEdgePattern);
         }

      /// <summary>
      /// Build the chamfered notch corner library
      /// </summary>
      private void BuildNotchChamferedCornerLibrary()
         {
         Build_ChamferedNotch_Shared();
         Build_ChamferedNotch_B();
         Build_ChamferedNotch_U();
         Build_ChamferedNotch_L();
         Build_ChamferedNotch_I();
         Build_ChamferedNotch_T();
         Build_ChamferedNotch_M();
         }

      /// <summary>
      /// bounds for chamfered notch variables
      /// </summary>
      /// <param name="var"></param>
      /// <param name="min"></param>
      /// <param name="max"></param>
      /// <returns></returns>
      private bool Delegate_ChamferedNotchVariableBounds(CopeVariable var, ref double min, ref double max)
         {
         // Only the width, height and depth names set min or max and return true; for any other
         // variable the method returns false and leaves both refs as the caller passed them.
         bool retValue = false;

         CopeVariable width, height, depth;
         PieceView pieceView = var.Cope.PieceView;
         var.GetCoVariable(SpanVariableNames[0], out width);
         var.GetCoVariable(SpanVariableNames[1], out height);
         var.GetCoVariable(SpanVariableNames[2], out depth);

		   // limit.X caps the width and limit.Y caps the height, so a notch cannot reach past the
		   // other cope sides of the same piece.
		   Vector2 limit = GetLimitsDefinedByOtherCopeSidesForVariableBounds(var, false);

         // Width only gets an upper bound; min keeps the caller's value. For example, with a piece
         // length of 120 and limit.X of 40, max becomes 40; if limit.X were 200, the piece length
         // of 120 would win.
         if (var.NameIs(SpanVariableNames[0]))
            {
            retValue = true;
            double widthMax = Math.Min(pieceView.PieceLength, limit.X);
            max = widthMax;
            }
         else
            {
            // Height and depth both take their lower bound, and depth also its upper bound, from
            // the internal plate limits.
            double depthMin, depthMax;
            GetInternalPlateLimitsForVariableBounds(var, out depthMin, out depthMax);

            // Height is capped by whichever is smaller, the plate limit or limit.Y. With depthMax
            // 10 and limit.Y 6, max is 6.
            if (var.NameIs(SpanVariableNames[1]))
               {
               retValue = true;
               min = depthMin;
               max = Math.Min(depthMax, limit.Y);
               }
            else if (var.NameIs(SpanVariableNames[2]))
               {
               // Depth is not capped by the other cope sides, only by the plate limits.
               retValue = true;
               min = depthMin;
               max = depthMax;
               }
            }

         // Returning true signals that min and max were set for this variable.
         return retValue;
         }

      /// <summary>
      /// reconcile the flux variable value for a chamfered notch with its width/height/depth component coordinates
      /// </summary>
      /// <param name="var"></param>
      public void DelegateSet_ChamferedNotch(CopeVariable var)
         {
         // All three co-variables are looked up, but only width and height are written into edge
         // components; the depth component is not set here.
         CopeVariable width, height, depth;
         var.GetCoVariable(SpanVariableNames[0], out width);
         var.GetCoVariable(SpanVariableNames[1], out height);
         var.GetCoVariable(SpanVariableNames[2], out depth);

         // The components are looked up by the names NotchComponentWidth and NotchComponentHeight,
         // which AddChamferedNotch maps to the width and height variables.
         var.EdgeComponents[NotchComponentWidth].SetComponentValue(width.Value);
         var.EdgeComponents[NotchComponentHeight].SetComponentValue(height.Value);
         }

      /// <summary>
      /// reconcile the width/height/depth flux variable values for a chamfered notch with their respective component coordinates
      /// </summary>
      public void DelegateGet_ChamferedNotch(CopeVariable var)
         {
         // This is the reverse of DelegateSet_ChamferedNotch: the variable is refreshed from its
         // mapped component. Only the width and height names are handled, and any other variable,
         // depth included, keeps its current value.
         if (var.NameIs(SpanVariableNames[0]))
            {
            double width;
            var.EdgeComponents[NotchComponentWidth].GetComponentValue(out width);
            var.SetValue(width);
            }
         else if (var.NameIs(SpanVariableNames[1]))
            {
            double height;
            var.EdgeComponents[NotchComponentHeight].GetComponentValue(out height);
            var.SetValue(height);
            }
         }

      /// <summary>
      /// Add a chamfered notch to the library
      /// </summary>
      /// <param name="defaultSideOffsetY"></param>
      private void AddChamferedNotch(double defaultSideOffsetY)
         {
         // Each variable is mapped to a one-element array holding the component name that
         // DelegateGet_ChamferedNotch and DelegateSet_ChamferedNotch later use as the
         // EdgeComponents key.
         string[] width = new string[] { NotchComponentWidth };
         string[] height = new string[] { NotchComponentHeight };
         
         // the default "dimensions" are just used as an indicator for visualization purposes and as the
         // plumbcut default, but none of the actual flux variables match this scheme
         // vars don't have the same hierarchy/matching criteria that the copePatterns do, where order matters

         mBuildCopePattern.MapVariable(SpanVariableNames[0], // width
            mDefaultNotchSize, width, 0, false);
         
         mBuildCopePattern.MapVariable(SpanVariableNames[1], // height
            mDefaultNotchSize + defaultSideOffsetY, height, 0, false);
         
         // These delegates are attached to mBuildCopePattern, so the caller must assign and
         // configure that pattern first. Every chamfered notch shares the same bounds and get/set
         // callbacks.
         mBuildCopePattern.AddDelegateVariableBounds(Delegate_ChamferedNotchVariableBounds);
         mBuildCopePattern.AddDelegateGetAndSet(DelegateGet_ChamferedNotch, DelegateSet_ChamferedNotch);
         
         // Two match delegates are added: the coarse face-count test below and the vertex-position
         // test. Both use null parameters, unlike the inner-plate delegates some Build_ methods
         // add.
         mBuildCopePattern.AddDelegateMatch(DelegateMatch_ChamferedNotch, null);
         mBuildCopePattern.AddDelegateMatch(DelegateMatch_AnyVertexMustSitOnLeftOrRightSideOfPiece, null);
        
         // Registering is the last step; the Build_ methods replace mBuildCopePattern right after
         // this call, so anything not added before it is lost.
         AddPattern(mBuildCopePattern);
         }

      /// <summary>
      /// defines, in conjunction with AnyVertexMustSitOnLeftOrRightSideOfPiece, the matching characteristics
      /// of chamfered notches
      /// </summary>
      /// <param name="extractedCopeEdges"></param>
      /// <param name="copePattern"></param>
      /// <param name="cope"></param>
      /// <param name="copeSide"></param>
      /// <returns></returns>
      public bool DelegateMatch_ChamferedNotch(Dictionary<FaceType, List<Edge2D>> extractedCopeEdges, CopePattern copePattern, Cope cope, CopeSide copeSide, List<ValueType> delegateParams)
         {
         // The test passes only when cope edges were extracted from more than one face. An empty
         // dictionary or a single face returns false. It ignores the pattern, cope, side and
         // parameter arguments.
         bool continueTest = extractedCopeEdges.Count > 1;
         return continueTest;
         }
			
      /// <summary>
      /// Build chamfered shared corner notches
      /// </summary>
      private void Build_ChamferedNotch_Shared()
         { // bot flange w/full web, full flange height corner chamfer
         // This pattern uses the UL profiles and the flange coping axis, so it covers both U and L
         // style pieces. Its CutTypeFlags value marks it as full depth.
         mBuildCopePattern = new CopePattern(IDNotchChamferedBotFlangeTop_Full_UL,
            CutTypeFlags.CornerNotchChamferedFullDepth, mProfilesUL, mSidesLeftRight, 
				mCopingAxisFlanges, 
				CopePattern.Flags.None);

         // Both web faces must show a full-span vertical cut-through edge, while the chamfer sits
         // at the top flange's bottom span and the bottom flange's top span.
         mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown));
         mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown));
         mBuildCopePattern.AddProfilePattern(mNotchChamferedTFBotProfileCutThrough);
         mBuildCopePattern.AddProfilePattern(mNotchChamferedBFTopProfileCutThrough);
         
         // The editable width and depth come from the top-flange bottom component set, whose x
         // term is not negated.
         mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedTFBotComponents.Width, mNotchChamferedTFBotComponents.Depth});

         // The parameters pass the two flange faces plus a zero to the inner-plate test, so this
         // pattern also requires an edge that crosses both faces of an inner plate.
         mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate,
            new List<ValueType> { FaceType.TopFlange, FaceType.BotFlange, 0 });

			// 2016 books, notches aren't offset 
         AddChamferedNotch(0);
         }

      /// <summary>
      /// Build chamfered notch corner library - B
      /// B pieces may or may not have web face material to work with,
      /// so by default we tag them with no indication to assume if a, b, c, or d
      /// </summary>
      private void Build_ChamferedNotch_B()
         { // web front only, top (full flange length)
         // B patterns pair a web-front span with the opposite span on the web rear: front top with
         // rear bottom here, and front bottom with rear top below. No inner-plate delegate is
         // added, so only the shared delegates from AddChamferedNotch screen matches.
         mBuildCopePattern = new CopePattern(IDNotchChamferedWebFrontTop_B,
            CutTypeFlags.CornerNotchChamfered, mProfilesB, mSidesLeftRight, 
				mCopingAxisWeb, 
				CopePattern.Flags.None);

         // Both profiles are cut-through variants, and the components follow the web-front span,
         // so the top pattern uses the negated x term.
         mBuildCopePattern.AddProfilePattern(mNotchChamferedWFTopProfileCutThrough);
         mBuildCopePattern.AddProfilePattern(mNotchChamferedWRBotProfileCutThrough);
         mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedWFTopComponents.Width, mNotchChamferedWFTopComponents.Depth });
         AddChamferedNotch(0);

         // web front only, bot (full flange length)
         mBuildCopePattern = new CopePattern(IDNotchChamferedWebFrontBot_B,
            CutTypeFlags.CornerNotchChamfered, mProfilesB, mSidesLeftRight, 
				mCopingAxisWeb, 
				CopePattern.Flags.None);

         // This is the mirror of the top pattern: the front bottom and rear top spans, with the
         // non-negated web-front components.
         mBuildCopePattern.AddProfilePattern(mNotchChamferedWFBotProfileCutThrough);
         mBuildCopePattern.AddProfilePattern(mNotchChamferedWRTopProfileCutThrough);
         mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedWFBotComponents.Width, mNotchChamferedWFBotComponents.Depth });
         AddChamferedNotch(0);
         }

      /// <summary>
      /// Build chamfered notch corner library - I
      /// I pieces always have web face material to work with, so we've gotten more specific with
      /// our shapes
      /// </summary>
      private void Build_ChamferedNotch_I()
         {
         // web front only, top (full flange length)
         mBuildCopePattern = new CopePattern(IDNotchChamferedWebFrontTop_I,
            CutTypeFlags.CornerNotchChamferedFullDepth, mProfilesI, mSidesLeftRight, 
				mCopingAxisWeb, 
				CopePattern.Flags.None);

         mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
         mBuildCopePattern.AddProfilePattern(mNotchChamferedWFTopProfileCutThrough);
         mBuildCopePattern.AddProfilePattern(mNotchChamferedWRBotProfileCutThrough);
         mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedWFTopComponents.Width, mNotchChamferedWFTopComponents.Depth });
         AddChamferedNotch(0);

         // web front only, bot (full flange length)
         mBuildCopePattern = new CopePattern(IDNotchChamferedWebFrontBot_I,
            CutTypeFlags.CornerNotchChamferedFullDepth, mProfilesI, mSidesLeftRight, 
				mCopingAxisWeb, 
				CopePattern.Flags.None);

         mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
         mBuildCopePattern.AddProfilePattern(mNotchChamferedWFBotProfileCutThrough);
         mBuildCopePattern.AddProfilePattern(mNotchChamferedWRTopProfileCutThrough);
         mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedWFBotComponents.Width, mNotchChamferedWFBotComponents.Depth });
         AddChamferedNotch(0);

         // bot flange w/full web, full flange height corner chamfer
         mBuildCopePattern = new CopePattern(IDNotchChamferedBotFlangeTop_Full_I,
            CutTypeFlags.CornerNotchChamferedFullDepth, mProfilesI, mSidesLeftRight,             
				mCopingAxisFlanges, 
				CopePattern.Flags.None);

         mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown));
         mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown));         
         mBuildCopePattern.AddProfilePattern(mNotchChamferedBFTopProfileCutThrough);
         mBuildCopePattern.AddProfilePattern(mNotchChamferedTFBotProfileCutThrough);
         
         mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedBFTopComponents.Width, mNotchChamferedBFTopComponents.Depth});

         mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate,
            new List<ValueType> { FaceType.BotFlange, FaceType.TopFlange, 0 });

         // The inner-plate test gets the flanges in bottom-then-top order here, the reverse of the
         // shared UL pattern.
         AddChamferedNotch(0.5);

         // bot flange w/full web, full flange height corner chamfer
         mBuildCopePattern = new CopePattern(IDNotchChamferedBotFlangeBot_Full_I,
            CutTypeFlags.CornerNotchChamferedFullDepth, mProfilesI, mSidesLeftRight, 
				mCopingAxisFlanges, 
				CopePattern.Flags.None);

         mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown));
         mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown));         
         mBuildCopePattern.AddProfilePattern(mNotchChamferedBFBotProfileCutThrough);
         mBuildCopePattern.AddProfilePattern(mNotchChamferedTFTopProfileCutThrough);
         
         mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedBFBotComponents.Width, mNotchChamferedBFBotComponents.Depth});

         mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate,
            new List<ValueType> { FaceType.BotFlange, FaceType.TopFlange, 0 });

         AddChamferedNotch(0.5);

         // bot flange w/no web, top (1/4 of flange length)
         mBuildCopePattern = new CopePattern(IDNotchChamferedBotFlangeOnlyTop_I,
            CutTypeFlags.CornerNotchChamfered, mProfilesI, mSidesLeftRight,
				FaceType.BotFlange, 
				CopePattern.Flags.None);

         // The flange-only patterns use the face itself as the coping axis and a single
         // non-cut-through profile. The "does not intersect" delegate separates them from the
         // full-height patterns, which require an inner-plate crossing.
         mBuildCopePattern.AddProfilePattern(mNotchChamferedBFTopProfile);
         mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedBFTopComponents.Width, mNotchChamferedBFTopComponents.Depth });
         mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate,
            new List<ValueType> { FaceType.BotFlange, FaceType.TopFlange, 0 });

         AddChamferedNotch(0);

         // bot flange only, bot (1/4 of flange length)
         mBuildCopePattern = new CopePattern(IDNotchChamferedBotFlangeOnlyBot_I,
            CutTypeFlags.CornerNotchChamfered, mProfilesI, mSidesLeftRight,
				FaceType.BotFlange, 
				CopePattern.Flags.None);

         mBuildCopePattern.AddProfilePattern(mNotchChamferedBFBotProfile);
         mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedBFBotComponents.Width, mNotchChamferedBFBotComponents.Depth });
         mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate,
            new List<ValueType> { FaceType.BotFlange, FaceType.TopFlange, 0 });

         AddChamferedNotch(0);

         // top flange only, top (1/4 of flange length)
         mBuildCopePattern = new CopePattern(IDNotchChamferedTopFlangeOnlyTop_I,
            CutTypeFlags.CornerNotchChamfered, mProfilesI, mSidesLeftRight,
				FaceType.TopFlange, 
				CopePattern.Flags.None);

         mBuildCopePattern.AddProfilePattern(mNotchChamferedTFTopProfile);
         mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedTFTopComponents.Width, mNotchChamferedTFTopComponents.Depth });
         mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate,
            new List<ValueType> { FaceType.BotFlange, FaceType.TopFlange, 0 });

         AddChamferedNotch(0);

         // top flange only, bot (1/4 of flange length)
         mBuildCopePattern = new CopePattern(IDNotchChamferedTopFlangeOnlyBot_I,
            CutTypeFlags.CornerNotchChamfered, mProfilesI, mSidesLeftRight,
				FaceType.TopFlange, 
				CopePattern.Flags.None);

         mBuildCopePattern.AddProfilePattern(mNotchChamferedTFBotProfile);
         mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedTFBotComponents.Width, mNotchChamferedTFBotComponents.Depth });
         mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate,
            new List<ValueType> { FaceType.BotFlange, FaceType.TopFlange, 0 });
         AddChamferedNotch(0);
         }

      /// <summary>
      /// Build chamfered notch corner library - U
      /// </summary>
      private void Build_ChamferedNotch_U()
         {
         // web front only, top (full flange length)
         mBuildCopePattern = new CopePattern(IDNotchChamferedWebFrontTop_U,
            CutTypeFlags.CornerNotchChamferedFullDepth, mProfilesU, mSidesLeftRight,
				mCopingAxisWeb, 
				CopePattern.Flags.None);

         mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
         mBuildCopePattern.AddProfilePattern(mNotchChamferedWFTopProfileCutThrough);
         mBuildCopePattern.AddProfilePattern(mNotchChamferedWRBotProfileCutThrough);
         mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedWFTopComponents.Width, mNotchChamferedWFTopComponents.Depth });
         // The web faces are passed here instead of the flanges, so the crossing must be through
         // an inner plate's web faces.
         mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, 
            new List<ValueType> { FaceType.WebFront, FaceType.WebRear, 0 });
         AddChamferedNotch(0);

         // web front only, bot (full flange length)
         mBuildCopePattern = new CopePattern(IDNotchChamferedWebFrontBot_U,
            CutTypeFlags.CornerNotchChamferedFullDepth, mProfilesU, mSidesLeftRight,
				mCopingAxisWeb, 
				CopePattern.Flags.None);

         // The bottom notch pairs the web-front bottom span with the web-rear top span, plus the
         // top-flange guard edge.
         mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
         mBuildCopePattern.AddProfilePattern(mNotchChamferedWFBotProfileCutThrough);
         mBuildCopePattern.AddProfilePattern(mNotchChamferedWRTopProfileCutThrough);
         mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedWFBotComponents.Width, mNotchChamferedWFBotComponents.Depth });
         mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, 
            new List<ValueType> { FaceType.WebFront, FaceType.WebRear, 0 });
         AddChamferedNotch(0);

         // top flange only, top (1/4 of flange length)
         mBuildCopePattern = new CopePattern(IDNotchChamferedTopFlangeOnlyTop_U,
            CutTypeFlags.CornerNotchChamfered, mProfilesU, mSidesLeftRight,
				FaceType.TopFlange, 
				CopePattern.Flags.None);

         // Only two flange-only U patterns are registered: the top-flange top and the
         // bottom-flange bottom spans.
         mBuildCopePattern.AddProfilePattern(mNotchChamferedTFTopProfile);
         mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedTFTopComponents.Width, mNotchChamferedTFTopComponents.Depth });
         mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate,
            new List<ValueType> { FaceType.BotFlange, FaceType.TopFlange, 0 });
         AddChamferedNotch(0);

         // bot flange only, bot (1/4 of flange length)
         mBuildCopePattern = new CopePattern(IDNotchChamferedBotFlangeOnlyBot_U,
            CutTypeFlags.CornerNotchChamfered, mProfilesU, mSidesLeftRight,
				FaceType.BotFlange, 
				CopePattern.Flags.None);

         mBuildCopePattern.AddProfilePattern(mNotchChamferedBFBotProfile);
         mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedBFBotComponents.Width, mNotchChamferedBFBotComponents.Depth });
         mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate, 
            new List<ValueType> { FaceType.BotFlange, FaceType.TopFlange, 0 });
         AddChamferedNotch(0);
         }

      /// <summary>
      /// Build chamfered notch corner library - L
      /// </summary>
      private void Build_ChamferedNotch_L()
         {
         // bot flange w/web at full height
         mBuildCopePattern = new CopePattern(IDNotchChamferedWebFrontBot_L,
            CutTypeFlags.CornerNotchChamferedFullDepth, mProfilesL, mSidesLeftRight,
				mCopingAxisWeb, 
				CopePattern.Flags.None);

            // Both flanges must show full-span cut-through vertical edges, and the web must cross
            // an inner plate's web faces.
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchChamferedWFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchChamferedWRTopProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedWFBotComponents.Width, mNotchChamferedWFBotComponents.Depth });
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate,
               new List<ValueType> { FaceType.WebFront, FaceType.WebRear, 0 });
            AddChamferedNotch(0);

         // web front only, top, no flanges, no edge rounds
         mBuildCopePattern = new CopePattern(IDNotchChamferedWebFrontOnlyTop_L,
            CutTypeFlags.CornerNotchChamfered, mProfilesL, mSidesLeftRight,
				mCopingAxisWeb, 
				CopePattern.Flags.None);

         mBuildCopePattern.AddProfilePattern(mNotchChamferedWFTopProfileCutThrough);
         mBuildCopePattern.AddProfilePattern(mNotchChamferedWRBotProfileCutThrough);
         
         mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedWFTopComponents.Width, mNotchChamferedWFTopComponents.Depth });
         // The web-only top pattern requires the edge not to cross either web face of any inner
         // plate, which separates it from the full-height pattern above.
         mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate,
            new List<ValueType> { FaceType.WebFront, FaceType.WebRear, 0 });
         AddChamferedNotch(0);

         // top flange only, top
         mBuildCopePattern = new CopePattern(IDNotchChamferedTopFlangeOnlyTop_L,
            CutTypeFlags.CornerNotchChamfered, mProfilesL, mSidesLeftRight,
				mCopingAxisFlanges, 
				CopePattern.Flags.None);

         // The flange pattern uses the flange coping axis and pairs the top flange's top span with
         // the bottom flange's bottom span. Both are cut-through, and the components follow the
         // top-flange top set.
         mBuildCopePattern.AddProfilePattern(mNotchChamferedTFTopProfileCutThrough);
         mBuildCopePattern.AddProfilePattern(mNotchChamferedBFBotProfileCutThrough);
         mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedTFTopComponents.Width, mNotchChamferedTFTopComponents.Depth });
         mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate,
            new List<ValueType> { FaceType.BotFlange, FaceType.TopFlange, 0 });
            
         AddChamferedNotch(0);
         }

      }//? 1 API
   }//? 1 ns
