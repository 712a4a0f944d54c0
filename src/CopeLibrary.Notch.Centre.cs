/*
 * Builds cope patterns for a bevelled double chamfer and for square centre notches, and supplies
 * the delegates that bound, write and read their variables. Every builder works through the shared
 * mBuildCopePattern field. It creates a CopePattern, adds profile patterns and named edge
 * components, then calls an Add helper, which maps user variables onto component names, attaches
 * the delegates and passes the pattern to AddPattern. Because the helper reads the field, it must
 * run right after its builder has assigned it. Build_SquareCentreNotch reads component sets and
 * profile patterns that BuildNotchSquareCentreComponents fills, so that method has to run first.
 * At edit time the set delegates turn variable values into component values, deriving the
 * dependent heights from the profile height, and the get delegates reverse that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TALLENEX.Shared.StruCad;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Controls;
using STM = TALLENEX.Shared.Controls.StatusManager;

namespace TALLENEX.Applications.Cam
{
    public partial class CopeLibrary
    {
		/// <summary>
		/// Maps the four span variables, the bevel angle and the bevel depth onto the bull-nose
		/// components that Build_BevelledDoubleChamfer_I registers, so it works on the pattern that
		/// method has just stored in mBuildCopePattern.
		/// </summary>
		private void AddBevelledDoubleChamfer()
		{
			// Each span variable drives a single component; radiusExpressions holds the top width
			// component name.
			string[] radiusExpressions = new string[] { BullNoseComponentTopWidth };
			string[] heightTopExpressions = new string[] { BullNoseComponentTopHeight };
			string[] widthBotExpressions = new string[] { BullNoseComponentBotWidth };
			string[] heightBotExpressions = new string[] { BullNoseComponentBotHeight };
			// All four spans start from the same default notch size.
			double defaultTopWidth = mDefaultNotchSize;
			double defaultHeightTop = mDefaultNotchSize;
			double defaultBotWidth = mDefaultNotchSize;
			double defaultHeightBot = mDefaultNotchSize;

			// define variables, bounds, get and set delegates
			mBuildCopePattern.MapVariable(SpanVariableNames[0], defaultTopWidth, radiusExpressions, 0, false);
			mBuildCopePattern.MapVariable(SpanVariableNames[1], defaultHeightTop, heightTopExpressions, 0, false);
			mBuildCopePattern.MapVariable(SpanVariableNames[2], defaultBotWidth, widthBotExpressions, 0, false);
			mBuildCopePattern.MapVariable(SpanVariableNames[3], defaultHeightBot, heightBotExpressions, 0, false);
			// DelegateBounds_BullNose caps each height by the other, and the get/set pair moves
			// values between variables and components.
			mBuildCopePattern.AddDelegateVariableBounds(DelegateBounds_BullNose);
			mBuildCopePattern.AddDelegateGetAndSet(DelegateGet_BullNose, DelegateSet_BullNose);
			// One angle variable and one depth variable each drive three bevel components, one for
			// each bottom-flange edge added below.
			double angleA = 45;
			double bevelDepth = 0.3;
			// Adds bevel components for bottom-flange edges 0, 1 and 2; the MapVariable calls that
			// follow list three bevel angle and depth names, one for each of these edges, so these
			// calls come first.
			AddBevelEdgeComponents(mBuildCopePattern, FaceType.BotFlange, 0, 0);
			AddBevelEdgeComponents(mBuildCopePattern, FaceType.BotFlange, 0, 1);
			AddBevelEdgeComponents(mBuildCopePattern, FaceType.BotFlange, 0, 2);
			mBuildCopePattern.MapVariable(AngleVariableNames[0], angleA, new[] {
					"bevel00AngleA", "bevel01AngleA", "bevel02AngleA" }, 0, false);
			mBuildCopePattern.MapVariable(SpanVariableNames[4], bevelDepth, new[] {
					"bevel00DepthA", "bevel01DepthA", "bevel02DepthA" }, 0, false);
			AddPattern(mBuildCopePattern);
		}

		/// <summary>
		/// Builds the I-profile bevelled double chamfer: a flange-coped pattern whose bottom
		/// flange, top flange and internal-plate web profiles are all cut through, with named
		/// components bound to edge expressions.
		/// </summary>
		private void Build_BevelledDoubleChamfer_I()
		{
			// mBuildCopePattern is assigned first because every following call, including
			// AddBevelledDoubleChamfer, works on this field.
			mBuildCopePattern = new CopePattern(IDBevelledDoubleChamferBotFlangeTop_Full_I,
				CutTypeFlags.DoubleChamferWithBevel, mProfilesI, mSidesLeftRight, mCopingAxisFlanges);

			mBuildCopePattern.AddProfilePattern(mBevelledDoubleChamferInternalPlateWFProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mBevelledDoubleChamferInternalPlateWRProfileCutThrough);

			mBuildCopePattern.AddProfilePattern(mBevelledDoubleChamferBFProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mBevelledDoubleChamferTFProfileCutThrough);

			// Each definition has the form name=expression; top width is edge 0's x negated, so an
			// edge x of -50 gives a top width of 50.
			mBuildCopePattern.AddEdgeComponents(BullNoseComponentTopWidth + "=-bf0.x");
			mBuildCopePattern.AddEdgeComponents(BullNoseComponentTopHeight + "=bf0.y");
			// Mid height has no variable of its own; DelegateSet_BullNose derives it from the
			// profile height.
			mBuildCopePattern.AddEdgeComponents(BullNoseComponentMidHeight + "=bf1.y");
			mBuildCopePattern.AddEdgeComponents(BullNoseComponentBotWidth + "=bf2.x");
			mBuildCopePattern.AddEdgeComponents(BullNoseComponentBotHeight + "=bf2.y");

			// Bevel angle for each bottom-flange edge, fed through the single shared angle
			// variable.
			mBuildCopePattern.AddEdgeComponents(BullNoseComponentBevelAngle1 + "=bf0.bevelAngleA");
			mBuildCopePattern.AddEdgeComponents(BullNoseComponentBevelAngle2 + "=bf1.bevelAngleA");
			mBuildCopePattern.AddEdgeComponents(BullNoseComponentBevelAngle3 + "=bf2.bevelAngleA");

			// Bevel depth for each bottom-flange edge, fed through the single shared depth
			// variable.
			mBuildCopePattern.AddEdgeComponents(BullNoseComponentBevelDepth1 + "=bf0.bevelDepthA");
			mBuildCopePattern.AddEdgeComponents(BullNoseComponentBevelDepth2 + "=bf1.bevelDepthA");
			mBuildCopePattern.AddEdgeComponents(BullNoseComponentBevelDepth3 + "=bf2.bevelDepthA");

			// internal plate
			mBuildCopePattern.AddEdgeComponents(BullNoseComponentInnerPlateTopWidth + "=-wf0.x");
			// Inner plate components repeat the outer layout on the web front edges; their names
			// are passed to DelegateSet_Bevel in DelegateSet_BullNose.
			mBuildCopePattern.AddEdgeComponents(BullNoseComponentInnerPlateTopHeight + "=wf0.y");
			mBuildCopePattern.AddEdgeComponents(BullNoseComponentInnerPlateMidHeight + "=wf1.y");
			mBuildCopePattern.AddEdgeComponents(BullNoseComponentInnerPlateBotWidth + "=wf2.x");
			mBuildCopePattern.AddEdgeComponents(BullNoseComponentInnerPlateBotHeight + "=wf2.y");

			AddBevelledDoubleChamfer();
		}

		/// <summary>
		/// Bounds delegate for the bull-nose variables. Widths are capped by the piece length and
		/// the other cope sides, and each height by the profile height minus the other height. Only
		/// max is changed for the span variables, and any other variable goes to the shared bevel
		/// bounds.
		/// </summary>
		private bool DelegateBounds_BullNose(CopeVariable var, ref double min, ref double max)
		{
			bool handled = false;
			PieceView piece = var.Cope.PieceView;
			CopeVariable midHeightVar;
			// SpanVariableNames[1] is the top height; midHeightVar holds it and feeds the bottom
			// height bound.
			var.GetCoVariable(SpanVariableNames[1], out midHeightVar);
			CopeVariable bottomHeightVar;
			var.GetCoVariable(SpanVariableNames[3], out bottomHeightVar);
			FaceType primaryCopingAxis = var.GetCopingFace();

			ProfileView profile = piece.GetProfileView(primaryCopingAxis); // get for primary coping axis
			double profileHeight = profile.ProfileSize.Y;
			// limits.X, from the other cope sides, caps both widths together with the piece
			// length.
			var limits = GetLimitsDefinedByOtherCopeSidesForVariableBounds(var, false);
			if (var.NameIs(SpanVariableNames[0]) || var.NameIs(SpanVariableNames[2])) // TopWidth or BotWidth
			{
				handled = true;
				max = Math.Min(piece.PieceLength, limits.X);

			}
			else if (var.NameIs(SpanVariableNames[1])) // top height
			{
				handled = true;
				// Top and bottom heights are kept within the profile height: with a 300 profile
				// and a bottom height of 100, top height may reach 200.
				max = profileHeight - bottomHeightVar.Value;

			}
			else if (var.NameIs(SpanVariableNames[3])) // bot height
			{
				handled = true;
				// Mirror of the top height bound: bottom height may take whatever the top height
				// leaves.
				max = profileHeight - midHeightVar.Value;
			}
			else
			{

				// Bevel angle and depth bounds come from the shared helper, given the angle and
				// depth variable names.
				Delegate_BevelVariableBounds(var, ref min, ref max, AngleVariableNames[0], SpanVariableNames[4], null, null);

			}
			return handled;

		}

		/// <summary>
		/// Writes the four span variables into their components and derives the mid height from
		/// what the two heights leave of the profile height. It then passes the angle and depth
		/// variables and the inner-plate component names to DelegateSet_Bevel.
		/// </summary>
		public void DelegateSet_BullNose(CopeVariable var)
		{
			CopeVariable varTopWidth;
			var.GetCoVariable(SpanVariableNames[0], out varTopWidth);
			CopeVariable varTopHeight;
			var.GetCoVariable(SpanVariableNames[1], out varTopHeight);
			CopeVariable varBotWidth;
			var.GetCoVariable(SpanVariableNames[2], out varBotWidth);
			CopeVariable varBotHeight;
			var.GetCoVariable(SpanVariableNames[3], out varBotHeight);

			// set outer profile
			var.EdgeComponents[BullNoseComponentTopWidth].SetComponentValue(varTopWidth.Value);
			var.EdgeComponents[BullNoseComponentTopHeight].SetComponentValue(varTopHeight.Value);
			var.EdgeComponents[BullNoseComponentBotWidth].SetComponentValue(varBotWidth.Value);
			var.EdgeComponents[BullNoseComponentBotHeight].SetComponentValue(varBotHeight.Value);

			FaceType primaryCopingAxis = var.GetCopingFace();
			ProfileView profile = var.Cope.PieceView.GetProfileView(primaryCopingAxis); // get for primary coping axis
			double profileHeight = profile.ProfileSize.Y;
			// Example: profile height 300, top 100 and bottom 80 give a mid height of 120, so the
			// three heights add back up to the profile height.
			var.EdgeComponents[BullNoseComponentMidHeight].SetComponentValue(profileHeight - (varTopHeight.Value + varBotHeight.Value));
			DelegateSet_Bevel(var, 0, AngleVariableNames[0], SpanVariableNames[4], BullNoseComponentInnerPlateTopHeight, BullNoseComponentInnerPlateMidHeight, BullNoseComponentInnerPlateBotHeight, BullNoseComponentInnerPlateTopWidth, BullNoseComponentInnerPlateBotWidth);
		}
		/// <summary>
		/// Reads the matching component back into whichever span variable is asked for; the top
		/// width needs no sign change here because the negation sits in its component expression.
		/// </summary>
		public void DelegateGet_BullNose(CopeVariable var)
		{
			if (var.NameIs(SpanVariableNames[0])) // TopWidth
			{
				double val;
				var.EdgeComponents[BullNoseComponentTopWidth].GetComponentValue(out val);
				var.SetValue(val);
			}
			else if (var.NameIs(SpanVariableNames[1])) // TopHeight
			{
				double val;
				var.EdgeComponents[BullNoseComponentTopHeight].GetComponentValue(out val);
				var.SetValue(val);
			}
			else if (var.NameIs(SpanVariableNames[2])) // BotWidth
			{
				double val;
				var.EdgeComponents[BullNoseComponentBotWidth].GetComponentValue(out val);
				var.SetValue(val);
			}
			else if (var.NameIs(SpanVariableNames[3])) // BotHeight
			{
				double val;
				var.EdgeComponents[BullNoseComponentBotHeight].GetComponentValue(out val);
				var.SetValue(val);
			}
			// DelegateGet_Bevel runs for every variable, after any span branch.
			DelegateGet_Bevel(var, 0, 0, AngleVariableNames[0], SpanVariableNames[4]);
		}

		/// <summary>
		/// Pattern IDs for the square centre notches; the _I or _M suffix matches the mProfilesI or
		/// mProfilesM set each is built with in Build_SquareCentreNotch.
		/// </summary>
		public static string IDNotchCentre_BF_Full_I { get { return "NotchSquareCentreBotFlange_Full_I"; } }
		public static string IDNotchCentre_WF_Full_I { get { return "NotchSquareCentreWebFront_Full_I"; } }
		public static string IDNotchCentre_BF_Full_M { get { return "NotchSquareCentreBotFlange_Full_M"; } }
		public static string IDNotchCentre_WF_Full_M { get { return "NotchSquareCentreWebFront_Full_M"; } }
		public static string IDNotchCentre_BF_Partial_I { get { return "NotchSquareCentreBotFlange_Partial_I"; } }
		public static string IDNotchCentre_TF_Partial_I { get { return "NotchSquareCentreTopFlange_Partial_I"; } }
		/// <summary>
		/// DelegateSet_CentreNotch_IM writes width minus radius into both width components, the
		/// notch height less two radii into Height0, half the leftover profile height into Height1
		/// and Height2, and the fillet radius into both radius components.
		/// </summary>
		public static string CentreNotchComponentWidth0 { get { return "notchWidth0"; } }
		public static string CentreNotchComponentWidth1 { get { return "notchWidth1"; } }
		public static string CentreNotchComponentHeight0 { get { return "notchHeight0"; } }
		public static string CentreNotchComponentHeight1 { get { return "notchHeight1"; } }
		public static string CentreNotchComponentHeight2 { get { return "notchHeight2"; } }
		public static string CentreNotchComponentRadius0 { get { return "notchRadius0"; } }
		public static string CentreNotchComponentRadius1 { get { return "notchRadius1"; } }

		/// <summary>
		/// Builds the centre notch component sets for four faces from the same expressions with
		/// only the face prefix changed, plus one seven-edge list that all eight profile patterns
		/// share.
		/// </summary>
		private void BuildNotchSquareCentreComponents()
		{
			// Edge indices in the expressions follow the pattern list below: widths from h0 at 1
			// and h1 at 5 (negated), heights from the vertical edges at 3, 0 and 6, radii from the
			// arcs at 2 and 4.
			mNotchSquareCentreBFComponents = new NotchSquareCentreComponents("bf1.x", "-bf5.x", "bf3.y", "bf0.y", "bf6.y", "bf2.radius", "bf4.radius");
			mNotchSquareCentreTFComponents = new NotchSquareCentreComponents("tf1.x", "-tf5.x", "tf3.y", "tf0.y", "tf6.y", "tf2.radius", "tf4.radius");
			mNotchSquareCentreWFComponents = new NotchSquareCentreComponents("wf1.x", "-wf5.x", "wf3.y", "wf0.y", "wf6.y", "wf2.radius", "wf4.radius");
			mNotchSquareCentreWRComponents = new NotchSquareCentreComponents("wr1.x", "-wr5.x", "wr3.y", "wr0.y", "wr6.y", "wr2.radius", "wr4.radius");
			// Edge order is down, right, optional arc, down, optional arc, left, down; the two
			// arcs carry the radius components.
			mNotchSquareCentrePattern = new List<EdgePattern>() {
				mEdgeLineVerticalDown,	// v0
				mEdgeLineHorizRight,	// h0
				(mArcEdgeTRQuadrantCW).CloneAndSetOptional(),	// a0
				mEdgeLineVerticalDown,	// v1
				(mArcEdgeBRQuadrantCW).CloneAndSetOptional(),	// a1
				mEdgeLineHorizLeft,	// h1
				mEdgeLineVerticalDown	// v2
			};
			// The boolean selects the cut-through variants; every profile pattern here is built on
			// the same edge list instance.
			mNotchSquareCentreBFProfile = new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, false, mNotchSquareCentrePattern);
			mNotchSquareCentreTFProfile = new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, false, mNotchSquareCentrePattern);
			mNotchSquareCentreBFProfileCutThrough = new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, mNotchSquareCentrePattern);
			mNotchSquareCentreTFProfileCutThrough = new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, mNotchSquareCentrePattern);
			mNotchSquareCentreWFProfile = new ProfilePattern(FaceType.WebFront, CopeSpan.Full, false, mNotchSquareCentrePattern);
			mNotchSquareCentreWRProfile = new ProfilePattern(FaceType.WebRear, CopeSpan.Full, false, mNotchSquareCentrePattern);
			mNotchSquareCentreWFProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mNotchSquareCentrePattern);
			mNotchSquareCentreWRProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mNotchSquareCentrePattern);
		}

		/// <summary>
		/// Entry point for the square centre notch library; it needs the fields that
		/// BuildNotchSquareCentreComponents fills.
		/// </summary>
		private void BuildNotchSquareCentreLibrary()
		{
			Build_SquareCentreNotch();
		}

		/// <summary>
		/// Creates six centre notch patterns in turn. Each block reassigns mBuildCopePattern and
		/// ends with AddCentreNotch or AddPatrialDepthCentreNotch, which read that field, so the
		/// helper call must stay last in its block.
		/// </summary>
		private void Build_SquareCentreNotch()
		{
			mBuildCopePattern = new CopePattern(IDNotchCentre_BF_Full_I,
				CutTypeFlags.CentreNotchSquareFullDepth, mProfilesI, mSidesLeftRight, mCopingAxisFlanges);
			mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown));
			mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown));
			mBuildCopePattern.AddProfilePattern(mNotchSquareCentreTFProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mNotchSquareCentreBFProfileCutThrough);
			AddCentreNotch(mNotchSquareCentreBFComponents);

			// Partial-depth notches are coped on one flange only and pair the flange notch with
			// web depth profiles.
			mBuildCopePattern = new CopePattern(IDNotchCentre_BF_Partial_I,
				CutTypeFlags.CentreNotchSquarePartialDepth, mProfilesI, mSidesLeftRight, FaceType.BotFlange);
			mBuildCopePattern.AddProfilePattern(mNotchSquareCentreBFProfile);
			// The bottom-flange version uses the front-bottom and rear-top web profiles; the
			// top-flange version below uses the reverse.
			mBuildCopePattern.AddProfilePattern(mNotchSquareWFBotProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mNotchSquareWRTopProfileCutThrough);
			AddPatrialDepthCentreNotch(mNotchSquareCentreBFComponents, mDepthAxisNotchSquareWFBotComponents);

			mBuildCopePattern = new CopePattern(IDNotchCentre_TF_Partial_I,
				CutTypeFlags.CentreNotchSquarePartialDepth, mProfilesI, mSidesLeftRight, FaceType.TopFlange);
			mBuildCopePattern.AddProfilePattern(mNotchSquareCentreTFProfile);
			mBuildCopePattern.AddProfilePattern(mNotchSquareWFTopProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mNotchSquareWRBotProfileCutThrough);
			AddPatrialDepthCentreNotch(mNotchSquareCentreTFComponents, mDepthAxisNotchSquareWFTopComponents);

			mBuildCopePattern = new CopePattern(IDNotchCentre_WF_Full_I,
				CutTypeFlags.CentreNotchSquare, mProfilesI, mSidesLeftRight, mCopingAxisWeb);
			mBuildCopePattern.AddProfilePattern(mNotchSquareCentreWFProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mNotchSquareCentreWRProfileCutThrough);
			AddCentreNotch(mNotchSquareCentreWFComponents);

			// M-profile patterns reuse the same component sets; the flange version adds no web
			// profiles.
			mBuildCopePattern = new CopePattern(IDNotchCentre_BF_Full_M,
				CutTypeFlags.CentreNotchSquareFullDepth, mProfilesM, mSidesLeftRight, mCopingAxisFlanges);
			mBuildCopePattern.AddProfilePattern(mNotchSquareCentreTFProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mNotchSquareCentreBFProfileCutThrough);
			AddCentreNotch(mNotchSquareCentreBFComponents);

			mBuildCopePattern = new CopePattern(IDNotchCentre_WF_Full_M,
				CutTypeFlags.CentreNotchSquareFullDepth, mProfilesM, mSidesLeftRight, mCopingAxisWeb);
			mBuildCopePattern.AddProfilePattern(mNotchSquareCentreWFProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mNotchSquareCentreWRProfileCutThrough);
			AddCentreNotch(mNotchSquareCentreWFComponents);
		}

		/// <summary>
		/// Registers the coping-axis components and maps width, height and radius onto them.
		/// Height1 and Height2 get no variable, since DelegateSet_CentreNotch_IM derives them. It
		/// also attaches DelegateMatch_MustBeSymetricalInYaxis as the match delegate.
		/// </summary>
		private void AddCentreNotch(NotchSquareCentreComponents copingAxisComponents)
		{
			// One radius variable drives both fillet components and one width variable drives both
			// width components, so both sides of the notch get the same value.
			string[] varRadiusRExpressions = new string[] { CentreNotchComponentRadius0, CentreNotchComponentRadius1 };
			string[] varWidthRExpressions = new string[] { CentreNotchComponentWidth0, CentreNotchComponentWidth1 };
			string[] varHeightRExpressions = new string[] { CentreNotchComponentHeight0 };
			string[] NotchCentreDiagramWidthExpressions = new string[] {
				NotchComponent_DiagramWidthExpression + "0",
				NotchComponent_DiagramWidthExpression + "1",
				NotchComponent_DiagramWidthExpression + "2"
			};
			string[] NotchCentreDiagramHeightExpressions = new string[] {
				NotchComponent_DiagramHeightExpression + "0",
				NotchComponent_DiagramHeightExpression + "1",
				NotchComponent_DiagramHeightExpression + "2"
			};
			
			mBuildCopePattern.AddEdgeComponents(copingAxisComponents.Width);
			mBuildCopePattern.AddEdgeComponents(copingAxisComponents.Height);
			mBuildCopePattern.AddEdgeComponents(copingAxisComponents.Radius);
			mBuildCopePattern.AddEdgeComponents(copingAxisComponents.diagramWidthExpressions);
			mBuildCopePattern.AddEdgeComponents(copingAxisComponents.diagramHeightExpressions);			
			// Width and height also drive three diagram expressions each, alongside their
			// components.
			mBuildCopePattern.MapVariable(SpanVariableNames[0], mDefaultNotchSize, varWidthRExpressions, NotchCentreDiagramWidthExpressions, 0, false);
			mBuildCopePattern.MapVariable(SpanVariableNames[1], mDefaultNotchSize, varHeightRExpressions, NotchCentreDiagramHeightExpressions, 0, false);
			mBuildCopePattern.MapVariable(RadiusVariableNames[0], mDefaultNotchRadius, varRadiusRExpressions, 0, false);
			mBuildCopePattern.AddDelegateMatch(DelegateMatch_MustBeSymetricalInYaxis, null);
			mBuildCopePattern.AddDelegateGetAndSet(DelegateGet_CentreNotch, DelegateSet_CentreNotch_IM);
			mBuildCopePattern.AddDelegateVariableBounds(DelegateBounds_CentreNotch);
			AddPattern(mBuildCopePattern);
		}

		/// <summary>
		/// Same as AddCentreNotch, plus the web depth-axis components, a depth span variable and a
		/// second radius. The shared delegates reach these through SpanVariableNames[2] and
		/// RadiusVariableNames[1].
		/// </summary>
		private void AddPatrialDepthCentreNotch(NotchSquareCentreComponents copingAxisComponents, NotchSquareComponents depthAxisComponents)
		{
			string[] varRadiusRExpressions = new string[] { CentreNotchComponentRadius0, CentreNotchComponentRadius1 };
			string[] varRadiusMExpressions = new string[] { NotchComponentDepthRadius };
			string[] varWidthRExpressions = new string[] { CentreNotchComponentWidth0, CentreNotchComponentWidth1 };
			string[] varHeightRExpressions = new string[] { CentreNotchComponentHeight0 };
			// The depth variable drives both the depth height and the depth radius components.
			string[] varHeightMExpressions = new string[] { NotchComponentDepthHeight, NotchComponentDepthRadius };
			string[] NotchCentreDiagramWidthExpressions = new string[] {
				NotchComponent_DiagramWidthExpression + "0",
				NotchComponent_DiagramWidthExpression + "1",
				NotchComponent_DiagramWidthExpression + "2"
			};
			string[] NotchCentreDiagramHeightExpressions = new string[] {
				NotchComponent_DiagramHeightExpression + "0",
				NotchComponent_DiagramHeightExpression + "1",
				NotchComponent_DiagramHeightExpression + "2"
			};
			// Only two diagram height expressions exist for the depth axis, against three for the
			// coping axis.
			string[] NotchDepthDiagramHeightExpressions = new string[] {
				NotchComponentDepth_DiagramHeightExpression + "0",
				NotchComponentDepth_DiagramHeightExpression + "1",
			};
			
			mBuildCopePattern.AddEdgeComponents(copingAxisComponents.Width);
			mBuildCopePattern.AddEdgeComponents(copingAxisComponents.Height);
			mBuildCopePattern.AddEdgeComponents(copingAxisComponents.Radius);
			mBuildCopePattern.AddEdgeComponents(copingAxisComponents.diagramWidthExpressions);
			mBuildCopePattern.AddEdgeComponents(copingAxisComponents.diagramHeightExpressions);	
			mBuildCopePattern.AddEdgeComponents(depthAxisComponents.Height);
			mBuildCopePattern.AddEdgeComponents(depthAxisComponents.Width);
			mBuildCopePattern.AddEdgeComponents(depthAxisComponents.Radius);
			mBuildCopePattern.AddEdgeComponents(depthAxisComponents.diagramHeightExpressions);
			mBuildCopePattern.AddEdgeComponents(depthAxisComponents.diagramWidthExpressions);
			mBuildCopePattern.MapVariable(SpanVariableNames[0], mDefaultNotchSize, varWidthRExpressions, NotchCentreDiagramWidthExpressions, 0, false);
			mBuildCopePattern.MapVariable(SpanVariableNames[1], mDefaultNotchSize, varHeightRExpressions, NotchCentreDiagramHeightExpressions, 0, false);
			mBuildCopePattern.MapVariable(SpanVariableNames[2], mDefaultNotchSize, varHeightMExpressions, NotchDepthDiagramHeightExpressions, 0, false);
			mBuildCopePattern.MapVariable(RadiusVariableNames[0], mDefaultNotchRadius, varRadiusRExpressions, 0, false);
			mBuildCopePattern.MapVariable(RadiusVariableNames[1], mDefaultNotchRadius, varRadiusMExpressions, 0, false);
			mBuildCopePattern.AddDelegateMatch(DelegateMatch_MustBeSymetricalInYaxis, null);
			mBuildCopePattern.AddDelegateGetAndSet(DelegateGet_CentreNotch, DelegateSet_CentreNotch_IM);
			mBuildCopePattern.AddDelegateVariableBounds(DelegateBounds_CentreNotch);
			AddPattern(mBuildCopePattern);
		}

		/// <summary>
		/// Bounds delegate for all centre notch variables, full and partial depth alike.
		/// FilletRadiusM is checked for null because patterns from AddCentreNotch map no
		/// RadiusVariableNames[1].
		/// </summary>
		public bool DelegateBounds_CentreNotch(CopeVariable var, ref double min, ref double max)
		{
			bool handled = false;
			PieceView piece = var.Cope.PieceView;
			CopeVariable HalfNotchWidth, HalfNotchHeight, HalfNotchDepth, FilletRadiusR, FilletRadiusM;
			var.GetCoVariable(SpanVariableNames[0], out HalfNotchWidth);
			var.GetCoVariable(SpanVariableNames[1], out HalfNotchHeight);
			var.GetCoVariable(SpanVariableNames[2], out HalfNotchDepth);
			var.GetCoVariable(RadiusVariableNames[0], out FilletRadiusR);
			var.GetCoVariable(RadiusVariableNames[1], out FilletRadiusM);

			var limits = GetLimitsDefinedByOtherCopeSidesForVariableBounds(var, false);
			if (var.NameIs(SpanVariableNames[0])) // HalfNotchWidth
			{
				// Width cannot drop below the larger fillet radius: radii 8 and 12 give a minimum
				// of 12.
				min = (FilletRadiusM == null) ? FilletRadiusR.Value : Math.Max(FilletRadiusR.Value, FilletRadiusM.Value);
				max = Math.Min(piece.PieceLength, limits.X);
				handled = true;
			}
			else if (var.NameIs(SpanVariableNames[1])) // HalfNotchHeight
			{
				// Uses the pattern's first coping axis rather than the variable's coping face.
				FaceType primaryCopingAxis = var.Pattern.CopePattern.CopingAxes[0];
				ProfileView profile = piece.GetProfileView(primaryCopingAxis);
				// Height gets bounds here only when the profile has internal plates; otherwise it
				// stays unhandled unless the depth helper below handles it.
				if (profile != null && profile.NumInternalPlates > 0)
				{
					double profileHeight = profile.ProfileSize.Y;
					double internalPlateThickness = profile.GetInternalPlateThickness();
					if (profile.InternalPlateIsInCentreOfProfile())
					{
						// With a centred plate the notch must clear the plate plus both fillets:
						// thickness 10 and radius 5 give a minimum of 20.
						min = internalPlateThickness + FilletRadiusR.Value * 2;
						max = Math.Min(profileHeight, limits.X);
						handled = true;
					}
					else
					{
						min = FilletRadiusR.Value * 2;
						// With an off-centre plate, two plate thicknesses come off the profile
						// height, e.g. 300 - 2*10 = 280 before the limits.X cap.
						max = Math.Min(profileHeight - internalPlateThickness * 2, limits.X);
						handled = true;
					}
				}
			}
			else if (var.NameIs(RadiusVariableNames[0]))
			{
				// Radius may not exceed the width or half the height, so both fillets fit: width
				// 50 and height 60 give a maximum of 30.
				max = Math.Min(HalfNotchWidth.Value, HalfNotchHeight.Value * 0.5);
				handled = true;
			}
			// The depth helper runs for every variable, and its result is OR-ed in, so either path
			// can mark the variable handled.
			handled |= DelegateBounds_SquareDepthNotch(var, SpanVariableNames[0], SpanVariableNames[2], RadiusVariableNames[1], ref min, ref max);
			return handled;
		}

		/// <summary>
		/// Writes the notch variables into components, with Height1 and Height2 splitting what the
		/// notch height leaves of the profile height. Height1 + Height0 + Height2 + 2R therefore
		/// equals the profile height. Depth-axis values go to DelegateSet_SquareDepthNotch.
		/// </summary>
		public void DelegateSet_CentreNotch_IM(CopeVariable var)
		{
			CopeVariable HalfNotchWidth, HalfNotchHeight, FilletRadiusR;
			var.GetCoVariable(SpanVariableNames[0], out HalfNotchWidth);
			var.GetCoVariable(SpanVariableNames[1], out HalfNotchHeight);
			var.GetCoVariable(RadiusVariableNames[0], out FilletRadiusR);
			PieceView piece = var.Cope.PieceView;
			FaceType primaryCopingAxis = var.Pattern.CopePattern.CopingAxes[0];
			ProfileView profile = piece.GetProfileView(primaryCopingAxis); // get for primary coping axis
			double profileHeight = profile.ProfileSize.Y;

			// set outer profile
			var.EdgeComponents[CentreNotchComponentWidth0].SetComponentValue(HalfNotchWidth.Value - FilletRadiusR.Value);
			var.EdgeComponents[CentreNotchComponentWidth1].SetComponentValue(HalfNotchWidth.Value - FilletRadiusR.Value);
			var.EdgeComponents[CentreNotchComponentHeight0].SetComponentValue(HalfNotchHeight.Value - FilletRadiusR.Value * 2);
			// Example: profile height 300, height 100 and radius 10 give Height0 80 and 100 above
			// and below, and 100 + 80 + 100 + 2*10 = 300.
			double height12 = (profileHeight - HalfNotchHeight.Value) * 0.5;
			var.EdgeComponents[CentreNotchComponentHeight1].SetComponentValue(height12);
			var.EdgeComponents[CentreNotchComponentHeight2].SetComponentValue(height12);
			var.EdgeComponents[CentreNotchComponentRadius0].SetComponentValue(FilletRadiusR.Value);
			var.EdgeComponents[CentreNotchComponentRadius1].SetComponentValue(FilletRadiusR.Value);
			DelegateSet_SquareDepthNotch(var, SpanVariableNames[0], SpanVariableNames[2], RadiusVariableNames[1]);

		}
		/// <summary>
		/// Reverses DelegateSet_CentreNotch_IM: width is Width0 plus the radius and height is
		/// Height0 plus twice the radius, so 40 with radius 10 gives back 50, and 80 gives back
		/// 100.
		/// </summary>
		public void DelegateGet_CentreNotch(CopeVariable var)
		{
			double val;
			// Radius0 is read first for every variable because both the width and the height
			// reconstruction need it.
			var.EdgeComponents[CentreNotchComponentRadius0].GetComponentValue(out val);
			if (var.NameIs(RadiusVariableNames[0]))
			{
				var.SetValue(val);
			}

			if (var.NameIs(SpanVariableNames[0]))
			{
				double val1;
				var.EdgeComponents[CentreNotchComponentWidth0].GetComponentValue(out val1);
				var.SetValue(val1 + val);
			}
			else if (var.NameIs(SpanVariableNames[1]))
			{
				double val1;
				var.EdgeComponents[CentreNotchComponentHeight0].GetComponentValue(out val1);
				var.SetValue(val1 + val * 2);
			}
			else if (var.NameIs(RadiusVariableNames[0]))
			{
				double val1;
				var.EdgeComponents[CentreNotchComponentRadius0].GetComponentValue(out val1);
				var.SetValue(val1);
			}
			// Depth-axis variables are read back by the shared square depth helper.
			DelegateGet_SquareDepthNotch(var, SpanVariableNames[0], SpanVariableNames[2], RadiusVariableNames[1]);
		}

		/// <summary>
		/// Pattern IDs for chamfered notches, grouped by profile suffix; each property returns a
		/// fixed string.
		/// </summary>
		public static string IDNotchChamferedWebFrontTop_B { get { return "NotchChamferedWebFrontTop_B"; } }
		public static string IDNotchChamferedWebFrontBot_B { get { return "NotchChamferedWebFrontBot_B"; } }
		public static string IDNotchChamferedWebFrontTop_I { get { return "NotchChamferedWebFrontTop_I"; } }
		public static string IDNotchChamferedWebFrontBot_I { get { return "NotchChamferedWebFrontBot_I"; } }
		public static string IDNotchChamferedBotFlangeTop_Full_I { get { return "NotchChamferedBotFlangeTop_Full_I"; } }
		public static string IDNotchChamferedBotFlangeBot_Full_I { get { return "NotchChamferedBotFlangeBot_Full_I"; } }
		public static string IDNotchChamferedBotFlangeTop_Partial_I { get { return "NotchChamferedBotFlangeTop_Partial_I"; } }
		public static string IDNotchChamferedBotFlangeBot_Partial_I { get { return "NotchChamferedBotFlangeBot_Partial_I"; } }
		public static string IDNotchChamferedTopFlangeTop_Partial_I { get { return "NotchChamferedTopFlangeTop_Partial_I"; } }
		public static string IDNotchChamferedTopFlangeBot_Partial_I { get { return "NotchChamferedTopFlangeBot_Partial_I"; } }
		public static string IDNotchChamferedBotFlangeOnlyTop_I { get { return "NotchChamferedBotFlangeOnlyTop_I"; } }
		public static string IDNotchChamferedBotFlangeOnlyBot_I { get { return "NotchChamferedBotFlangeOnlyBot_I"; } }
		public static string IDNotchChamferedTopFlangeOnlyTop_I { get { return "NotchChamferedTopFlangeOnlyTop_I"; } }
		public static string IDNotchChamferedTopFlangeOnlyBot_I { get { return "NotchChamferedTopFlangeOnlyBot_I"; } }

		public static string IDNotchChamferedWebFrontTop_U { get { return "NotchChamferedWebFrontTop_U"; } }
		public static string IDNotchChamferedWebFrontBot_U { get { return "NotchChamferedWebFrontBot_U"; } }
		public static string IDNotchChamferedBotFlangeOnlyBot_U { get { return "NotchChamferedBotFlangeOnlyBot_U"; } }
		public static string IDNotchChamferedTopFlangeOnlyTop_U { get { return "NotchChamferedTopFlangeOnlyTop_U"; } }
		public static string IDNotchChamferedBotFlangeTop_Partial_U { get { return "NotchChamferedBotFlangeTop_Partial_U"; } }
		public static string IDNotchChamferedTopFlangeBot_Partial_U { get { return "NotchChamferedTopFlangeBot_Partial_U"; } }

		public static string IDNotchChamferedWebFrontBot_L { get { return "NotchChamferedWebFrontBot_L"; } }
		public static string IDNotchChamferedWebFrontOnlyTop_L { get { return "NotchChamferedWebFrontOnlyTop_L"; } }
		public static string IDNotchChamferedTopFlangeOnlyTop_L { get { return "NotchChamferedTopFlangeOnlyTop_L"; } }
		public static string IDNotchChamferedBotFlangeTop_Full_UL { get { return "NotchChamferedBotFlangeTop_Full_UL"; } }



		public static string IDNotchChamferedWebFrontTop_T { get { return "NotchChamferedWebFrontTop_T"; } }
		public static string IDNotchChamferedWebFrontBot_T { get { return "NotchChamferedWebFrontBot_T"; } }
		public static string IDNotchChamferedBotFlangeTop_Full_T { get { return "NotchChamferedBotFlangeTop_Full_T"; } }
		public static string IDNotchChamferedBotFlangeBot_Full_T { get { return "NotchChamferedBotFlangeBot_Full_T"; } }
		public static string IDNotchChamferedBotFlangeTop_Partial_T { get { return "NotchChamferedBotFlangeTop_Partial_T"; } }
		public static string IDNotchChamferedBotFlangeBot_Partial_T { get { return "NotchChamferedBotFlangeBot_Partial_T"; } }
		public static string IDNotchChamferedBotFlangeOnlyTop_T { get { return "NotchChamferedBotFlangeOnlyTop_T"; } }
		public static string IDNotchChamferedBotFlangeOnlyBot_T { get { return "NotchChamferedBotFlangeOnlyBot_T"; } }

		public static string IDNotchChamferedBotFlangeTop_Full_M { get { return "NotchChamferedBotFlangeTop_Full_M"; } }
		public static string IDNotchChamferedBotFlangeBot_Full_M { get { return "NotchChamferedBotFlangeBot_Full_M"; } }
		public static string IDNotchChamferedWebFrontTop_Full_M { get { return "NotchChamferedWebFrontTop_Full_M"; } }
		public static string IDNotchChamferedWebFrontBot_Full_M { get { return "NotchChamferedWebFrontBot_Full_M"; } }
		public static string IDNotchChamferedBotFlangeTop_Partial_M { get { return "NotchChamferedBotFlangeTop_Partial_M"; } }
		public static string IDNotchChamferedBotFlangeBot_Partial_M { get { return "NotchChamferedBotFlangeBot_Partial_M"; } }
		public static string IDNotchChamferedTopFlangeTop_Partial_M { get { return "NotchChamferedTopFlangeTop_Partial_M"; } }
		public static string IDNotchChamferedTopFlangeBot_Partial_M { get { return "NotchChamferedTopFlangeBot_Partial_M"; } }

	}
}
