/*
 * Registers cope library patterns for hanging V shapes and rounded corners, prepares the edge and
 * profile patterns for bevelled double chamfers, and supplies the delegates that move values
 * between named cope variables and edge components. Each Build method assigns a new CopePattern to
 * the shared mBuildCopePattern field and adds its profile patterns. It then calls an Add helper
 * that declares edge components, maps variables, attaches delegates and registers the pattern with
 * AddPattern, so the field must be set before every helper call. Get delegates copy an edge
 * component into a variable and set delegates copy variables back. Bounds for the rounded-corner
 * radius combine limits from neighbouring copes and internal plates.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TALLENEX.Shared.Geometry;


namespace TALLENEX.Applications.Cam
{
	public partial class CopeLibrary
	{
		/// <summary>
		/// Copies one bevel angle or depth edge component into the variable. The component key is
		/// built as "bevel" + bevelIndex + edgeIndex plus a suffix, so bevelIndex 1 and edgeIndex 2
		/// on side A read "bevel12AngleA" or "bevel12DepthA". A variable whose name matches neither
		/// given name is left unchanged.
		/// </summary>
		private void DelegateGet_Bevel(CopeVariable var, int bevelIndex, int edgeIndex,
			string bevelAngleVariableName, string bevelDepthVariableName)
		{
			//Angle Variables
			if (var.NameIs(bevelAngleVariableName))
			{
				CopeEdgeComponent.Component componentAngle = var.PrimaryEdgeComponent.ComponentType;
				// Side A is chosen when the primary component is either BevelAngleA or
				// BevelDepthA, so a depth-typed primary component still selects the A angle; every
				// other component type selects B.
				bool angleA = componentAngle == CopeEdgeComponent.Component.BevelAngleA ||
							  componentAngle == CopeEdgeComponent.Component.BevelDepthA;

				string beveldEdgeComponentAngle = "bevel" + bevelIndex + edgeIndex;
				beveldEdgeComponentAngle += angleA ? "AngleA" : "AngleB";

				double value;
				// The EdgeComponents indexer is used directly, so the built key must already exist
				// on the variable.
				var.EdgeComponents[beveldEdgeComponentAngle].GetComponentValue(out value);

				var.SetValue(value);
			}

			//Depth Variables
			if (var.NameIs(bevelDepthVariableName))
			{
				CopeEdgeComponent.Component componentDepth = var.PrimaryEdgeComponent.ComponentType;
				// Uses the same A/B selection as the angle branch, so the depth and its paired
				// angle always come from the same side.
				bool depthA = componentDepth == CopeEdgeComponent.Component.BevelAngleA ||
							  componentDepth == CopeEdgeComponent.Component.BevelDepthA;

				// Two keys share the same prefix: the angle key is read only to decide the
				// conversion below, and the depth key supplies the value.
				string beveldEdgeComponentDepth = "bevel" + bevelIndex + edgeIndex;
				beveldEdgeComponentDepth += depthA ? "AngleA" : "AngleB";
				string beveldDepthComponentDepthComponent = "bevel" + bevelIndex + edgeIndex;
				beveldDepthComponentDepthComponent += depthA ? "DepthA" : "DepthB";

				double value;
				var.EdgeComponents[beveldDepthComponentDepthComponent].GetComponentValue(out value);

				//depth is defined as distance along perpedicular the flange, has related to angle so that bevel normal to angle
				double beveldEdgeComponentAngle;
				var.EdgeComponents[beveldEdgeComponentDepth].GetComponentValue(out beveldEdgeComponentAngle);

				// With a positive angle, the stored depth is converted to thickness minus depth.
				// For example, thickness 10 and stored depth 3 give 7. A zero or negative angle
				// passes the stored depth through unchanged.
				if (beveldEdgeComponentAngle > 0)
				{
					// Web faces use the section's web thickness, and every other coping face uses
					// the flange thickness.
					switch (var.GetCopingFace())
					{
						case FaceType.WebFront:
						case FaceType.WebRear:
							{
								double thickness = var.Cope.PieceView.OriginalPiece.Section.WebThickness;
								value = thickness - value;
								break;
							}
						default:
							double thickness2 = var.Cope.PieceView.OriginalPiece.Section.FlangeThickness;
							value = thickness2 - value;
							break;
					}
				}

				var.SetValue(value);
			}
		}

		/// <summary>
		/// Returns the vertical range on the coping face's profile that internal plates leave free.
		/// It starts at 0 to profile height and narrows once per plate. A plate touching the foot
		/// or head trims that end, and the span and side decide which end is meant. A plate
		/// elsewhere splits the profile at mid-height. Each plate overwrites the earlier value of
		/// the limit it sets rather than taking the tighter one.
		/// </summary>
		public void GetInternalPlateLimitsForVariableBounds(CopeVariable var, out double limitMinY, out double limitMaxY)
		{
			FaceType face = var.GetCopingFace();
			// The ProfilePatterns indexer requires the coping face to be present in the pattern.
			CopeSpan span = var.Pattern.CopePattern.ProfilePatterns[face].Span;
			CopeSide side = var.CopeSide;

			ProfileView profileView = var.Cope.PieceView.GetProfileView(face);
			double heightOfProfile = profileView.ProfileSize.Y;

			limitMinY = 0.0;
			limitMaxY = heightOfProfile;

			foreach (InternalPlateDef internalPlateDef in profileView.InternalPlates)
			{
				// Foot and head are detected by exact floating-point equality with 0 and the
				// profile height, so a plate offset by any amount falls into the mid-height
				// branch.
				if (internalPlateDef.Positions.First == 0.0) // Internal plate is at the foot
				{
					// Full and Top spans, or a Mid span on the profile's top side, trim from the
					// bottom; all other cases trim from the top by the same plate thickness.
					if (span == CopeSpan.Full ||
						span == CopeSpan.Top ||
						(span == CopeSpan.Mid && Cope.CopeSideToProfileSide(face, side) == ProfileSide.Top))
					{
						limitMinY = internalPlateDef.Thickness;
					}
					else
					{
						limitMaxY = heightOfProfile - internalPlateDef.Thickness;
					}
				}
				else if (internalPlateDef.Positions.Second == heightOfProfile) // Internal plate is at the head
				{
					if (span == CopeSpan.Full ||
						span == CopeSpan.Top ||
						(span == CopeSpan.Mid && Cope.CopeSideToProfileSide(face, side) == ProfileSide.Top))
					{
						limitMaxY = heightOfProfile - internalPlateDef.Thickness;
					}
					else
					{
						limitMinY = internalPlateDef.Thickness;
					}
				}
				else // Internal Plate is anywhere but foot and head
				{
					// For a mid-height plate, the split uses the plate thickness. With height 300
					// and thickness 10, a pattern that has a WebFront profile gets min 155, and
					// any other pattern gets max 145.
					bool WebFrontInternalPlate = var.Pattern.CopePattern.ProfilePatterns.ContainsKey(FaceType.WebFront);
					if (WebFrontInternalPlate)
						limitMinY = (heightOfProfile * 0.5) + (internalPlateDef.Thickness * 0.5);
					else
						limitMaxY = (heightOfProfile * 0.5) - (internalPlateDef.Thickness * 0.5);
				}
			}
		}

		/// <summary>
		/// Returns how far a cope on a Left or Right side may extend before reaching other applied
		/// copes. X limits width and Y limits height, and double.MaxValue means no limit on that
		/// axis. Each of the three passes below runs only for Left or Right sides, so any other
		/// side returns (MaxValue, MaxValue). Every found bound is folded in with Math.Min, so the
		/// tightest neighbour wins.
		/// </summary>
		public Vector2 GetLimitsDefinedByOtherCopeSidesForVariableBounds(CopeVariable var, bool ForceAllFaces = false)
		{
			Vector2 copeSideBounds = new Vector2(double.MaxValue, double.MaxValue);

			PieceView pieceView = var.Cope.PieceView;
			FaceType face = var.GetCopingFace();
			CopeSide side = var.CopeSide;
			CopeSpan span = var.Pattern.CopePattern.ProfilePatterns[face].Span;
			Vector2 sizeOfProfile = pieceView.GetProfileView(face).ProfileSize;

			// By default only the coping face is checked; ForceAllFaces checks every face in
			// Cope.AllFaces. The loops below give index 0 the cope's own span and give later
			// entries the opposite span.
			List<FaceType> allFaces = new List<FaceType>();
			if (ForceAllFaces)
				allFaces.AddRange(Cope.AllFaces);
			else
				allFaces = new List<FaceType>() { face };

			// A cut-through pattern also affects the shared face on the other side of the
			// material, so that face is appended and checked as well.
			if (var.Pattern.CopePattern.ProfilePattern(face).CutsThroughToOtherSide)
			{
				allFaces.Add(face.GetSharedFaceType());
			}

			if (Cope.LeftRightSides.Contains(side))
			{
				CopeSide neighbourSide = (CopeSide)((side == CopeSide.Left) ? 2 : 1); // inside side
				for (int i = 0; i < allFaces.Count; i++)
				{
					FaceType copingFace = allFaces[i];
					// Full span is always tested. A partial span tests its own span on the first
					// face and the opposite span on later faces, where Top maps to Bot and Bot or
					// Mid map to Top. A Full span tests Top and Bot as well.
					List<CopeSpan> spansToTest = new List<CopeSpan>();
					spansToTest.Add(CopeSpan.Full);
					if (span != CopeSpan.Full)
					{
						CopeSpan copingSpan = (i == 0) ? span : (span == CopeSpan.Top) ? CopeSpan.Bot : CopeSpan.Top;
						spansToTest.Add(copingSpan);
					}
					else
					{
						spansToTest.Add(CopeSpan.Top);
						spansToTest.Add(CopeSpan.Bot);
					}

					foreach (var testspan in spansToTest)
					{
						ProfileParameters neighbourParameter = pieceView.Cope.GetParametersForFace(neighbourSide, copingFace, testspan);
						// Missing parameters and none-cut patterns are skipped, so unused
						// neighbours never limit the cope.
						if (neighbourParameter != null && !neighbourParameter.CopeParameters.Pattern.IsNoneCutPattern())
						{
							Vector2[] neighboursBounds;
							if (neighbourParameter.GetBounds(out neighboursBounds, false))
							{
								// A Left cope is limited by the neighbour's minimum X. A Right
								// cope measures from the far edge: with width 200 and a neighbour
								// maximum X of 150, the limit is 50.
								if (side == CopeSide.Left)
									copeSideBounds.X = Math.Min(copeSideBounds.X, neighboursBounds[0].X);
								else
									copeSideBounds.X = Math.Min(copeSideBounds.X, sizeOfProfile.X - neighboursBounds[1].X);
							}
						}
					}
				}
			}

			// Check Webfront/Webrear from other applied cope
			if (Cope.LeftRightSides.Contains(side))
			{
				// The second pass checks the Top and Bot cope sides on each face, picked by span.
				// A Full span checks both, and a partial span checks only the cope side that maps
				// to the matching profile side of that face.
				for (int i = 0; i < allFaces.Count; i++)
				{
					FaceType copingFace = allFaces[i];
					List<CopeSide> neighbourSidesToTest = new List<CopeSide>();
					if (span == CopeSpan.Full)
					{
						neighbourSidesToTest.Add(CopeSide.Top);
						neighbourSidesToTest.Add(CopeSide.Bot);
					}
					else
					{
						CopeSpan copingSpan = (i == 0) ? span : (span == CopeSpan.Top) ? CopeSpan.Bot : CopeSpan.Top;
						if (copingSpan == CopeSpan.Top)
							neighbourSidesToTest.Add(Cope.ProfileSideToCopeSide(copingFace, ProfileSide.Top));

						if (copingSpan == CopeSpan.Bot)
							neighbourSidesToTest.Add(Cope.ProfileSideToCopeSide(copingFace, ProfileSide.Bot));
					}

					foreach (var neighbourSide in neighbourSidesToTest)
					{
						SideParameters neighbourSideParameters = pieceView.Cope.GetSideParameters(neighbourSide);

						Vector2[] neighboursBounds;
						// Uses the side-level parameters for this face instead of per-span profile
						// parameters, with the same Left/Right X rule as the first pass.
						if (neighbourSideParameters.GetBounds(copingFace, out neighboursBounds, true))
						{
							if (side == CopeSide.Left)
								copeSideBounds.X = Math.Min(copeSideBounds.X, neighboursBounds[0].X);
							else if (side == CopeSide.Right)
								copeSideBounds.X = Math.Min(copeSideBounds.X, sizeOfProfile.X - neighboursBounds[1].X);
						}
					}
				}
			}

			// Check top/bot flange applied cope if its side Left/Right
			if (Cope.LeftRightSides.Contains(side) && (span == CopeSpan.Top || span == CopeSpan.Bot))
			{
				// The third pass applies only to Top or Bot spans. It looks at the same cope side,
				// with the opposite span on the coping face and the same span on later faces, and
				// limits height rather than width.
				CopeSpan neighbourSpan = (span == CopeSpan.Top) ? CopeSpan.Bot : CopeSpan.Top;
				for (int i = 0; i < allFaces.Count; i++)
				{
					FaceType copingFace = allFaces[i];
					CopeSpan neighbourSpanCopeFoFace = (i == 0) ? neighbourSpan : span;
					ProfileParameters neighbourParameter = pieceView.Cope.GetParametersForFace(side, copingFace, neighbourSpanCopeFoFace);
					if (neighbourParameter != null && !neighbourParameter.CopeParameters.Pattern.IsNoneCutPattern())
					{
						Vector2[] neighboursBounds;
						if (neighbourParameter.GetBounds(out neighboursBounds, false))
						{
							// A Bot neighbour limits by its minimum Y, and a Top neighbour limits
							// by profile height minus its maximum Y. With height 300 and a Top
							// neighbour's maximum Y of 220, the limit is 80.
							if (span == CopeSpan.Top && neighbourSpanCopeFoFace == CopeSpan.Bot)
								copeSideBounds.Y = Math.Min(copeSideBounds.Y, neighboursBounds[0].Y);
							else if (span == CopeSpan.Top && neighbourSpanCopeFoFace == CopeSpan.Top)
								copeSideBounds.Y = Math.Min(copeSideBounds.Y, sizeOfProfile.Y - neighboursBounds[1].Y);
							else if (span == CopeSpan.Bot && neighbourSpanCopeFoFace == CopeSpan.Top)
								copeSideBounds.Y = Math.Min(copeSideBounds.Y, sizeOfProfile.Y - neighboursBounds[1].Y);
							else if (span == CopeSpan.Bot && neighbourSpanCopeFoFace == CopeSpan.Bot)
								copeSideBounds.Y = Math.Min(copeSideBounds.Y, neighboursBounds[0].Y);
						}
					}
				}
			}
			return copeSideBounds;
		}

		#region HangingVShape
		/// <summary>
		/// Fixed identifiers of the hanging V shape records, one each for the I, U, M and B profile
		/// sets passed to the constructors below.
		/// </summary>
		public static string IDHangingVShapeWF_I { get { return "HangingVShapeWebFront_I"; } }

		public static string IDHangingVShapeWF_U { get { return "HangingVShapeWebFront_U"; } }

		public static string IDHangingVShapeWF_M { get { return "HangingVShapeWebFront_M"; } }

		public static string IDHangingVShapeWF_B { get { return "HangingVShapeWebFront_B"; } }

		/// <summary>
		/// Builds the hanging V shape records.
		/// </summary>
		private void BuildHangingVShapeLibrary()
		{
			BuildHangingVShape();
		}

		/// <summary>
		/// Creates the shared two-skew-line edge list and full-span cut-through web front and web
		/// rear profiles, which all four records reuse. The I, U and M records also get full-span
		/// vertical-down edges on both flanges, while the B record gets only the web profiles. All
		/// records are read-only and use the web coping axis.
		/// </summary>
		private void BuildHangingVShape()
		{
			mHangingVShapeEdgePattern = new List<EdgePattern>() { mEdgeLineSkewLeft, mEdgeLineSkewRight };
			mHangingVShapeWFProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mHangingVShapeEdgePattern);
			mHangingVShapeWRProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mHangingVShapeEdgePattern);

			CopePattern.Flags flags = CopePattern.Flags.ReadOnly;

			// Library record I Beam
			mBuildCopePattern = new CopePattern(IDHangingVShapeWF_I, CutTypeFlags.HangingVShape, mProfilesI, mSidesLeftRight, mCopingAxisWeb, flags);
			mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
			mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
			AddHangingVShape();

			// Library record U Beam
			mBuildCopePattern = new CopePattern(IDHangingVShapeWF_U, CutTypeFlags.HangingVShape, mProfilesU, mSidesLeftRight, mCopingAxisWeb, flags);
			mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
			mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
			AddHangingVShape();

			// Library record Material Beam
			mBuildCopePattern = new CopePattern(IDHangingVShapeWF_M, CutTypeFlags.HangingVShape, mProfilesM, mSidesLeftRight, mCopingAxisWeb, flags);
			mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
			mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
			AddHangingVShape();

			// Library record Other
			mBuildCopePattern = new CopePattern(IDHangingVShapeWF_B, CutTypeFlags.HangingVShape, mProfilesB, mSidesLeftRight, mCopingAxisWeb, flags);
			AddHangingVShape();
		}

		/// <summary>
		/// Completes the record held in mBuildCopePattern and registers it, so it must follow the
		/// assignment of a new CopePattern. It adds both web cut-through profiles and declares the
		/// components w0, h0, w1 and h1 from web front expressions, with w0 negated. It then maps
		/// the four span variables and requires the coping axis edges to cut through.
		/// </summary>
		private void AddHangingVShape()
		{
			mBuildCopePattern.AddProfilePattern(mHangingVShapeWFProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mHangingVShapeWRProfileCutThrough);

			// Add EdgeComponent
			mBuildCopePattern.AddEdgeComponents(new string[] { "w0=-wf0.x", "h0=wf0.y", "w1=wf1.x", "h1=wf1.y" });

			// Add Common Variables to all flanges
			mBuildCopePattern.MapVariable(SpanVariableNames[0], 0.5, "w0", 0, false);
			// SpanVariableNames indices 0 to 3 map to w0, h0, w1 and h1 in that order, each with
			// default 0.5; the get and set delegates below rely on the same pairing.
			mBuildCopePattern.MapVariable(SpanVariableNames[1], 0.5, "h0", 0, false);
			mBuildCopePattern.MapVariable(SpanVariableNames[2], 0.5, "w1", 0, false);
			mBuildCopePattern.MapVariable(SpanVariableNames[3], 0.5, "h1", 0, false);

			mBuildCopePattern.AddDelegateGetAndSet(DelegateGet_HangingVShape, DelegateSet_HangingVShape);
			mBuildCopePattern.AddDelegateMatch(DelegateMatch_CopingAxisEdgesMustCutThrough, null);
			AddPattern(mBuildCopePattern);
		}

		/// <summary>
		/// Writes all four components from the four span co-variables on every call, whichever
		/// variable changed, so the edge components always hold the full current set.
		/// </summary>
		public void DelegateSet_HangingVShape(CopeVariable var)
		{
			CopeVariable var0;
			var.GetCoVariable(SpanVariableNames[0], out var0);
			CopeVariable var1;
			var.GetCoVariable(SpanVariableNames[1], out var1);
			CopeVariable var2;
			var.GetCoVariable(SpanVariableNames[2], out var2);
			CopeVariable var3;
			var.GetCoVariable(SpanVariableNames[3], out var3);

			var.EdgeComponents["w0"].SetComponentValue(var0.Value);
			var.EdgeComponents["h0"].SetComponentValue(var1.Value);
			var.EdgeComponents["w1"].SetComponentValue(var2.Value);
			var.EdgeComponents["h1"].SetComponentValue(var3.Value);
		}

		/// <summary>
		/// Reads back only the component paired with this variable's name, and a name outside the
		/// four span variables leaves the value unchanged.
		/// </summary>
		public void DelegateGet_HangingVShape(CopeVariable var)
		{
			if (var.NameIs(SpanVariableNames[0]))
			{
				double value;
				var.EdgeComponents["w0"].GetComponentValue(out value);
				var.SetValue(value);
			}
			else if (var.NameIs(SpanVariableNames[1]))
			{
				double value;
				var.EdgeComponents["h0"].GetComponentValue(out value);
				var.SetValue(value);
			}
			else if (var.NameIs(SpanVariableNames[2]))
			{
				double value;
				var.EdgeComponents["w1"].GetComponentValue(out value);
				var.SetValue(value);
			}
			else if (var.NameIs(SpanVariableNames[3]))
			{
				double value;
				var.EdgeComponents["h1"].GetComponentValue(out value);
				var.SetValue(value);
			}
		}
		#endregion HangingVShape

		#region RoundedCorner
		/// <summary>
		/// Fixed identifiers of the rounded corner records, named by face, span and profile set.
		/// </summary>
		public static string IDRoundedCorner_BFTop_I { get { return "RoundedCornerBotFlangeTop_I"; } }

		public static string IDRoundedCorner_BFBot_I { get { return "RoundedCornerBotFlangeBot_I"; } }

		public static string IDRoundedCorner_TFTop_I { get { return "RoundedCornerTopFlangeTop_I"; } }

		public static string IDRoundedCorner_TFBot_I { get { return "RoundedCornerTopFlangeBot_I"; } }

		public static string IDRoundedCorner_TFTop_U { get { return "RoundedCornerTopFlangeTop_U"; } }

		public static string IDRoundedCorner_BFBot_U { get { return "RoundedCornerBotFlangeBot_U"; } }

		public static string IDRoundedCorner_BFBot_L { get { return "RoundedCornerBotFlangeBot_L"; } }

		public static string IDRoundedCorner_WFTop_L { get { return "RoundedCornerWebFrontTop_L"; } }

		public static string IDRoundedCorner_BFTop_T { get { return "RoundedCornerBotFlangeTop_T"; } }

		public static string IDRoundedCorner_BFBot_T { get { return "RoundedCornerBotFlangeBot_T"; } }

		public static string IDRoundedCorner_WFBot_T { get { return "RoundedCornerWebFrontBot_T"; } }

		public static string IDRoundedCorner_WFTop_B { get { return "RoundedCornerWebFrontTop_B"; } }

		public static string IDRoundedCorner_WFBot_B { get { return "RoundedCornerWebFrontBot_B"; } }

		/// <summary>
		/// Key of the single radius edge component, shared by the declaration in AddRoundedCorner
		/// and both delegates.
		/// </summary>
		public static string RoundedCornerComponentRadius { get { return "cornerRadius"; } }

		/// <summary>
		/// Builds single-arc edge lists, with a top-left quadrant arc for Top spans and a
		/// bottom-left quadrant arc for Bot spans. It then creates normal and cut-through profile
		/// patterns for each face and span. Build_RoundedCorners reads these fields, so this must
		/// run first.
		/// </summary>
		private void BuildRoundedCornerComponents()
		{
			mRoundedCornerTopPattern = new List<EdgePattern>() { mArcEdgeTLQuadrantACW };
			mRoundedCornerBotPattern = new List<EdgePattern>() { mArcEdgeBLQuadrantACW };
			mRoundedCornerBFTopProfile = new ProfilePattern(FaceType.BotFlange, CopeSpan.Top, false, mRoundedCornerTopPattern);
			mRoundedCornerBFBotProfile = new ProfilePattern(FaceType.BotFlange, CopeSpan.Bot, false, mRoundedCornerBotPattern);
			mRoundedCornerTFTopProfile = new ProfilePattern(FaceType.TopFlange, CopeSpan.Top, false, mRoundedCornerTopPattern);
			mRoundedCornerTFBotProfile = new ProfilePattern(FaceType.TopFlange, CopeSpan.Bot, false, mRoundedCornerBotPattern);
			mRoundedCornerBFTopProfileCutThrough = new ProfilePattern(FaceType.BotFlange, CopeSpan.Top, true, mRoundedCornerTopPattern);
			mRoundedCornerBFBotProfileCutThrough = new ProfilePattern(FaceType.BotFlange, CopeSpan.Bot, true, mRoundedCornerBotPattern);
			mRoundedCornerTFTopProfileCutThrough = new ProfilePattern(FaceType.TopFlange, CopeSpan.Top, true, mRoundedCornerTopPattern);
			mRoundedCornerTFBotProfileCutThrough = new ProfilePattern(FaceType.TopFlange, CopeSpan.Bot, true, mRoundedCornerBotPattern);
			mRoundedCornerWFTopProfile = new ProfilePattern(FaceType.WebFront, CopeSpan.Top, false, mRoundedCornerTopPattern);
			mRoundedCornerWFBotProfile = new ProfilePattern(FaceType.WebFront, CopeSpan.Bot, false, mRoundedCornerBotPattern);
			mRoundedCornerWRTopProfile = new ProfilePattern(FaceType.WebRear, CopeSpan.Top, false, mRoundedCornerTopPattern);
			mRoundedCornerWRBotProfile = new ProfilePattern(FaceType.WebRear, CopeSpan.Bot, false, mRoundedCornerBotPattern);
			mRoundedCornerWFTopProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Top, true, mRoundedCornerTopPattern);
			mRoundedCornerWFBotProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Bot, true, mRoundedCornerBotPattern);
			mRoundedCornerWRTopProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Top, true, mRoundedCornerTopPattern);
			mRoundedCornerWRBotProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Bot, true, mRoundedCornerBotPattern);
		}

		/// <summary>
		/// Builds the rounded corner records.
		/// </summary>
		private void BuildRoundedCornerLibrary()
		{
			Build_RoundedCorners();
		}

		private void Build_RoundedCorners()
		{
			// Library record I Beam
			mBuildCopePattern = new CopePattern(IDRoundedCorner_BFTop_I, CutTypeFlags.CornerRounded, mProfilesI, mSidesLeftRight, FaceType.BotFlange, CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mRoundedCornerBFTopProfile);
			AddRoundedCorner("bf0.radius");
			mBuildCopePattern = new CopePattern(IDRoundedCorner_BFBot_I, CutTypeFlags.CornerRounded, mProfilesI, mSidesLeftRight, FaceType.BotFlange, CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mRoundedCornerBFBotProfile);
			AddRoundedCorner("bf0.radius");

			mBuildCopePattern = new CopePattern(IDRoundedCorner_TFTop_I, CutTypeFlags.CornerRounded, mProfilesI, mSidesLeftRight, FaceType.TopFlange, CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mRoundedCornerTFTopProfile);
			AddRoundedCorner("tf0.radius");
			mBuildCopePattern = new CopePattern(IDRoundedCorner_TFBot_I, CutTypeFlags.CornerRounded, mProfilesI, mSidesLeftRight, FaceType.TopFlange, CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mRoundedCornerTFBotProfile);
			AddRoundedCorner("tf0.radius");


			// Library record U Beam
			mBuildCopePattern = new CopePattern(IDRoundedCorner_BFBot_U, CutTypeFlags.CornerRounded, mProfilesU, mSidesLeftRight, FaceType.BotFlange, CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mRoundedCornerBFBotProfile);
			AddRoundedCorner("bf0.radius");

			mBuildCopePattern = new CopePattern(IDRoundedCorner_TFTop_U, CutTypeFlags.CornerRounded, mProfilesU, mSidesLeftRight, FaceType.TopFlange, CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mRoundedCornerTFTopProfile);
			AddRoundedCorner("tf0.radius");

			// Library record L Beam
			mBuildCopePattern = new CopePattern(IDRoundedCorner_BFBot_L, CutTypeFlags.CornerRounded, mProfilesL, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mRoundedCornerBFBotProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mRoundedCornerTFTopProfileCutThrough);
			AddRoundedCorner("bf0.radius");

			mBuildCopePattern = new CopePattern(IDRoundedCorner_WFTop_L, CutTypeFlags.CornerRounded, mProfilesL, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mRoundedCornerWFTopProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mRoundedCornerWRBotProfileCutThrough);
			AddRoundedCorner("wf0.radius");

			// Library record T Beam
			mBuildCopePattern = new CopePattern(IDRoundedCorner_BFTop_T, CutTypeFlags.CornerRounded, mProfilesT, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mRoundedCornerBFTopProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mRoundedCornerTFBotProfileCutThrough);
			AddRoundedCorner("bf0.radius");

			mBuildCopePattern = new CopePattern(IDRoundedCorner_BFBot_T, CutTypeFlags.CornerRounded, mProfilesT, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mRoundedCornerBFBotProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mRoundedCornerTFTopProfileCutThrough);
			AddRoundedCorner("bf0.radius");

			mBuildCopePattern = new CopePattern(IDRoundedCorner_WFBot_T, CutTypeFlags.CornerRounded, mProfilesT, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mRoundedCornerWFBotProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mRoundedCornerWRTopProfileCutThrough);
			AddRoundedCorner("wf0.radius");

			// Library record Other
			mBuildCopePattern = new CopePattern(IDRoundedCorner_WFTop_B, CutTypeFlags.CornerRounded, mProfilesB, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mRoundedCornerWFTopProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mRoundedCornerWRBotProfileCutThrough);
			AddRoundedCorner("wf0.radius");

			mBuildCopePattern = new CopePattern(IDRoundedCorner_WFBot_B, CutTypeFlags.CornerRounded, mProfilesB, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mRoundedCornerWFBotProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mRoundedCornerWRTopProfileCutThrough);
			AddRoundedCorner("wf0.radius");
		}
		
		/// <summary>
		/// Completes and registers the record in mBuildCopePattern. For example, "bf0.radius"
		/// declares "cornerRadius=bf0.radius", and the first radius variable is mapped to that
		/// component with mDefaultNotchRadius as its default. It also attaches the get, set and
		/// bounds delegates.
		/// </summary>
		private void AddRoundedCorner(string edgeComponent)
		{
			string[] componentNames = new string[] { RoundedCornerComponentRadius };
			mBuildCopePattern.AddEdgeComponents(RoundedCornerComponentRadius + "=" + edgeComponent);
			mBuildCopePattern.MapVariable(RadiusVariableNames[0], mDefaultNotchRadius, componentNames, 0, false);

			mBuildCopePattern.AddDelegateGetAndSet(DelegateGet_RoundedCorner, DelegateSet_RoundedCorner);
			mBuildCopePattern.AddDelegateVariableBounds(DelegateBounds_RoundedCorner);
			AddPattern(mBuildCopePattern);
		}

		/// <summary>
		/// Only the first radius variable is written, and other names are ignored.
		/// </summary>
		public void DelegateSet_RoundedCorner(CopeVariable var)
		{
			if (var.NameIs(RadiusVariableNames[0]))
			{
				var.EdgeComponents[RoundedCornerComponentRadius].SetComponentValue(var.Value);
			}
		}

		/// <summary>
		/// Reads the radius component back, only for the first radius variable.
		/// </summary>
		public void DelegateGet_RoundedCorner(CopeVariable var)
		{
			if (var.NameIs(RadiusVariableNames[0]))
			{
				double value;
				var.EdgeComponents[RoundedCornerComponentRadius].GetComponentValue(out value);
				var.SetValue(value);
			}
		}

		/// <summary>
		/// Sets the radius range to run from 0 up to the smallest of the neighbour width limit, the
		/// neighbour height limit and the internal plate upper limit. For example, neighbours (80,
		/// MaxValue) with a plate maximum of 290 give 80. With no neighbours or plates, the maximum
		/// is the profile height. Other names get 0 and 0 and return false.
		/// </summary>
		private bool DelegateBounds_RoundedCorner(CopeVariable var, ref double min, ref double max)
		{
			bool limitSet = false;
			// Neighbour limits are computed before the name check, so they are calculated for
			// every variable.
			Vector2 neighbourLimits = GetLimitsDefinedByOtherCopeSidesForVariableBounds(var);

			min = max = 0.0;

			if (var.NameIs(RadiusVariableNames[0]))
			{
				double internalPlateLimitMinY, internalPlateLimitMaxY;
				GetInternalPlateLimitsForVariableBounds(var, out internalPlateLimitMinY, out internalPlateLimitMaxY);
				if (var.NameIs(RadiusVariableNames[0]))
				{
					max = Math.Min(neighbourLimits.X, neighbourLimits.Y);
					max = Math.Min(internalPlateLimitMaxY, max);
					limitSet = true;
				}
			}
			return limitSet;
		}
		#endregion RoundedCorner

		#region BevelledDoubleChamfer
		public static string IDBevelledDoubleChamferBotFlangeTop_Full_I { get { return "BevelledDoubleChamferBotFlangeTop_Full_I"; } }

		/// <summary>
		/// Fixed edge component key strings for bull-nose arcs, widths, heights, bevels and
		/// internal plates, kept as properties so declarations and lookups use identical names.
		/// </summary>
		public static string BullNoseComponentArcAngleStart { get { return "bullArcS"; } }

		public static string BullNoseComponentArcAngleEnd   { get { return "bullArcE"; } }

		public static string BullNoseComponentArcRadius { get { return "bullRadius"; } }

		public static string BullNoseComponentCentreY { get { return "bullCentreY"; } }

		public static string BullNoseComponentTopWidth { get { return "bullTopWidth"; } }

		public static string BullNoseComponentTopHeight { get { return "bullTopHeight"; } }

		public static string BullNoseComponentMidHeight { get { return "bullMidHeight"; } }

		public static string BullNoseComponentBotWidth { get { return "bullBotWidth"; } }

		public static string BullNoseComponentBotHeight { get { return "bullBotHeight"; } }

		public static string BullNoseComponentBevelAngle1 { get { return "bullBevelAngle1"; } }

		public static string BullNoseComponentBevelAngle2 { get { return "bullBevelAngle2"; } }

		public static string BullNoseComponentBevelAngle3 { get { return "bullBevelAngle3"; } }

		public static string BullNoseComponentBevelDepth1 { get { return "bullBevelDepth1"; } }

		public static string BullNoseComponentBevelDepth2 { get { return "bullBevelDepth2"; } }

		public static string BullNoseComponentBevelDepth3 { get { return "bullBevelDepth3"; } }

		public static string BullNoseComponentInnerPlateTopWidth { get { return "bullInnerPlayerTopWidth"; } }

		public static string BullNoseComponentInnerPlateTopHeight { get { return "bullInnerPlayerTopHeight"; } }

		public static string BullNoseComponentInnerPlateMidHeight { get { return "bullInnerPlayerMidHeight"; } }

		public static string BullNoseComponentInnerPlateBotWidth { get { return "bullInnerPlayerBotWidth"; } }

		public static string BullNoseComponentInnerPlateBotHeight { get { return "bullInnerPlayerBotHeight"; } }

		/// <summary>
		/// Builds a three-edge list of skew left, vertical down and skew right for the main face,
		/// in which the vertical edge is optional. For internal plate faces it builds a copy in
		/// which the two skew edges are optional instead. It then creates full-span cut-through
		/// profiles of both lists for all four faces.
		/// </summary>
		private void BuildBevelledDoubleChamferComponents()
		{
			// Bottom Face Cope
			mBevelledDoubleChamferdgePattern = new List<EdgePattern>() { mEdgeLineSkewLeft, mEdgeLineVerticalDown, mEdgeLineSkewRight };
			// The list entry is replaced with the result of CloneAndSetOptional instead of
			// changing the shared mEdgeLineVerticalDown field.
			mBevelledDoubleChamferdgePattern[1] = mBevelledDoubleChamferdgePattern[1].CloneAndSetOptional();

			// Internal Plate Top/Bot FaceCope
			mBevelledDoubleChamferInternalFaceEdgePattern = new List<EdgePattern>() { mEdgeLineSkewLeft, mEdgeLineVerticalDown, mEdgeLineSkewRight };
			mBevelledDoubleChamferInternalFaceEdgePattern[0] = mBevelledDoubleChamferInternalFaceEdgePattern[0].CloneAndSetOptional();
			mBevelledDoubleChamferInternalFaceEdgePattern[2] = mBevelledDoubleChamferInternalFaceEdgePattern[2].CloneAndSetOptional();

			// Cut throughs
			mBevelledDoubleChamferTFProfileCutThrough = new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, mBevelledDoubleChamferdgePattern);
			mBevelledDoubleChamferBFProfileCutThrough = new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, mBevelledDoubleChamferdgePattern);
			mBevelledDoubleChamferWFProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mBevelledDoubleChamferdgePattern);
			mBevelledDoubleChamferWRProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mBevelledDoubleChamferdgePattern);
			
			// Internal Plate cut throughs
			mBevelledDoubleChamferInternalPlateTFProfileCutThrough = new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, mBevelledDoubleChamferInternalFaceEdgePattern);
			mBevelledDoubleChamferInternalPlateBFProfileCutThrough = new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, mBevelledDoubleChamferInternalFaceEdgePattern);
			mBevelledDoubleChamferInternalPlateWFProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mBevelledDoubleChamferInternalFaceEdgePattern);
			mBevelledDoubleChamferInternalPlateWRProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mBevelledDoubleChamferInternalFaceEdgePattern);
		}

		/// <summary>
		/// Builds the shared chamfer components first, then the I-profile chamfer record.
		/// </summary>
		private void BuildBevelledDoubleChamferLibrary()
		{
			BuildBevelledDoubleChamferComponents();
			Build_BevelledDoubleChamfer_I();
		}
		#endregion
	}
}
