/*
 * Builds and registers square mid-span notch cope patterns for several profile families.
 * BuildNotchSquareMidComponents first fills fields with defaults, five-edge outlines, component
 * expression sets and profile patterns. BuildNotchSquareMidLibrary then runs one builder per
 * family. Each builder assigns a new CopePattern to the shared mBuildCopePattern, adds its profile
 * patterns and calls AddMidSquareNotch. That method maps four user variables (centre, width,
 * height, radius) onto edge components, attaches the delegates and registers the pattern. At edit
 * time, the set delegate turns user values into component values and the get delegate reverses
 * this. The bounds delegate limits each value by neighbouring side cuts and other cuts on the same
 * side.
 */
using System;
using System.Collections.Generic;
using TALLENEX.Shared.Geometry;

namespace TALLENEX.Applications.Cam
{
	public partial class CopeLibrary
	{
		#region Mid-Span Notch declarations
		/// <summary>
		/// Pattern identifiers passed to the CopePattern constructors in the Build_SquareMidNotch
		/// methods. The suffix matches the profile list (mProfilesT, mProfilesI and so on) the
		/// pattern is built with.
		/// </summary>
		public static string IDMidNotchFlangeBot_T { get { return "NotchSquareMiddleFlangeBot_T"; } }
		public static string IDMidNotchFlangeTop_T { get { return "NotchSquareMiddleFlangeTop_T"; } }
		public static string IDMidNotchWebBot_T { get { return "NotchSquareMiddleWebBot_T"; } }
		public static string IDMidNotchBotFlangeBot_I { get { return "NotchSquareMiddleBotFlangeBot_I"; } }
		public static string IDMidNotchBotFlangeTop_I { get { return "NotchSquareMiddleBotFlangeTop_I"; } }
		public static string IDMidNotchTopFlangeBot_I { get { return "NotchSquareMiddleTopFlangeBot_I"; } }
		public static string IDMidNotchTopFlangeTop_I { get { return "NotchSquareMiddleTopFlangeTop_I"; } }
		public static string IDMidNotchBotFlangeBot_U { get { return "NotchSquareMiddleBotFlangeBot_U"; } }
		public static string IDMidNotchTopFlangeBot_U { get { return "NotchSquareMiddleTopFlangeBot_U"; } }
		public static string IDMidNotchFlangeBot_L { get { return "NotchSquareMiddleFlangeBot_L"; } }
		public static string IDMidNotchWebTop_L { get { return "NotchSquareMiddleWebTop_L"; } }
		public static string IDMidNotchWebTop_B { get { return "NotchSquareMiddleWebTop_B"; } }
		public static string IDMidNotchWebBot_B { get { return "NotchSquareMiddleWebBot_B"; } }

        #endregion
		#region notch dimensions
		/// <summary>
		/// Component names that the get and set delegates use as keys into var.EdgeComponents.
		/// AddMidSquareNotch also uses them as targets when mapping variables.
		/// </summary>
		public static string MidNotchComponentOrigin { get { return "notchOrigin"; } }
		public static string MidNotchComponentWidth { get { return "notchWidth"; } }
		public static string MidNotchComponentHeightL { get { return "notchHeightL"; } }
		public static string MidNotchComponentHeightR { get { return "notchHeightR"; } }
		public static string MidNotchComponentRadiusL { get { return "notchRadiusL"; } }
		public static string MidNotchComponentRadiusR { get { return "notchRadiusR"; } }
		public static string MidNotchComponentDepthWidth { get { return "depthNotchWidth"; } }
		public static string MidNotchComponentDepthHeightL { get { return "depthNotchHeightL"; } }
		public static string MidNotchComponentDepthHeightR { get { return "depthNotchHeightR"; } }
		public static string MidNotchComponentDepthRadiusL { get { return "depthNotchRadiusL"; } }
		public static string MidNotchComponentDepthRadiusR { get { return "depthNotchRadiusR"; } }
        #endregion
		#region Build Square Notch Components - Profiles
		private void BuildNotchSquareMidComponents()
		{
			// Defaults used when AddMidSquareNotch maps the variables: 0.2 for both width and
			// height, no corner radius, and the centre at 1.0.
			mDefaultMidNotchSize = 0.2;
			mDefaultMidNotchRadius = 0.0;
			mDefaultMidNotchOrigin = 1.0;

			// The bottom outline is five edges in order: vertical up, arc, horizontal, arc,
			// vertical down. Indices 0 to 4 match the edge numbers in expressions such as bf2.x or
			// bf1.radius.
			mMidNotchSquareEdgePatternProfileBot = new List<EdgePattern>
					{mEdgeLineVerticalUp, mArcEdgeTLQuadrantCW, mEdgeLineHorizRight, mArcEdgeTRQuadrantCW, mEdgeLineVerticalDown};
			// Entries 1 to 3 (both arcs and the horizontal line) are replaced with the result of
			// CloneAndSetOptional. The two vertical lines keep the shared edge objects.
			mMidNotchSquareEdgePatternProfileBot[1] = mMidNotchSquareEdgePatternProfileBot[1].CloneAndSetOptional();
			mMidNotchSquareEdgePatternProfileBot[2] = mMidNotchSquareEdgePatternProfileBot[2].CloneAndSetOptional();
			mMidNotchSquareEdgePatternProfileBot[3] = mMidNotchSquareEdgePatternProfileBot[3].CloneAndSetOptional();

			// The top outline mirrors the bottom one: it starts downward, uses the anticlockwise
			// bottom arcs and ends upward.
			mMidNotchSquareEdgePatternProfileTop = new List<EdgePattern> 
					{mEdgeLineVerticalDown, mArcEdgeBLQuadrantACW, mEdgeLineHorizRight, mArcEdgeBRQuadrantACW, mEdgeLineVerticalUp};
			mMidNotchSquareEdgePatternProfileTop[1] = mMidNotchSquareEdgePatternProfileTop[1].CloneAndSetOptional();
			mMidNotchSquareEdgePatternProfileTop[2] = mMidNotchSquareEdgePatternProfileTop[2].CloneAndSetOptional();
			mMidNotchSquareEdgePatternProfileTop[3] = mMidNotchSquareEdgePatternProfileTop[3].CloneAndSetOptional();
			//Flanges
			mMidNotchSquareBFBotComponents = new MidNotchSquareComponents("bf2.x", "-bf0.y", "bf4.y", "bf1.radius", "bf3.radius", false);
			// Each set refers to edge 2's x, the y of edges 0 and 4, and the radius of arcs 1 and
			// 3. Bottom-named sets negate edge 0's y, while top-named sets negate edge 4's y.
			mMidNotchSquareTFTopComponents = new MidNotchSquareComponents("tf2.x", "tf0.y", "-tf4.y", "tf1.radius", "tf3.radius", false);
			mMidNotchSquareBFTopComponents = new MidNotchSquareComponents("bf2.x", "bf0.y", "-bf4.y", "bf1.radius", "bf3.radius", false);
			mMidNotchSquareTFBotComponents = new MidNotchSquareComponents("tf2.x", "-tf0.y", "tf4.y", "tf1.radius", "tf3.radius", false);

			//Webs
			mMidNotchSquareWRBotComponents = new MidNotchSquareComponents("wr2.x", "-wr0.y", "wr4.y", "wr1.radius", "wr3.radius", false);
			mMidNotchSquareWRTopComponents = new MidNotchSquareComponents("wr2.x", "wr0.y", "-wr4.y", "wr1.radius", "wr3.radius", false);

			mMidNotchSquareWFTopComponents = new MidNotchSquareComponents("wf2.x", "wf0.y", "-wf4.y", "wf1.radius", "wf3.radius", false);
			mMidNotchSquareWFBotComponents = new MidNotchSquareComponents("wf2.x", "-wf0.y", "wf4.y", "wf1.radius", "wf3.radius", false);

			//flanges BFBot = bottomFlangeAndBottomSide, so this has pattern of the form of TOP FLANGE
			mMidNotchSquareBFBotProfileCutThrough = new ProfilePattern(FaceType.BotFlange, CopeSpan.Mid, true, mMidNotchSquareEdgePatternProfileBot);
			// The third argument is true for the CutThrough patterns and false for the plain ones.
			// Each flange face gets both outlines, so the Bot or Top after the face prefix picks
			// the outline, not the face.
			mMidNotchSquareTFTopProfileCutThrough = new ProfilePattern(FaceType.TopFlange, CopeSpan.Mid, true, mMidNotchSquareEdgePatternProfileTop);
			mMidNotchSquareBFTopProfileCutThrough = new ProfilePattern(FaceType.BotFlange, CopeSpan.Mid, true, mMidNotchSquareEdgePatternProfileTop);
			mMidNotchSquareTFBotProfileCutThrough = new ProfilePattern(FaceType.TopFlange, CopeSpan.Mid, true, mMidNotchSquareEdgePatternProfileBot);
			mMidNotchSquareBFBotProfile = new ProfilePattern(FaceType.BotFlange, CopeSpan.Mid, false, mMidNotchSquareEdgePatternProfileBot);
			mMidNotchSquareTFTopProfile = new ProfilePattern(FaceType.TopFlange, CopeSpan.Mid, false, mMidNotchSquareEdgePatternProfileTop);
			mMidNotchSquareBFTopProfile = new ProfilePattern(FaceType.BotFlange, CopeSpan.Mid, false, mMidNotchSquareEdgePatternProfileTop);
			mMidNotchSquareTFBotProfile = new ProfilePattern(FaceType.TopFlange, CopeSpan.Mid, false, mMidNotchSquareEdgePatternProfileBot);

			//WF
			mMidNotchSquareWFTopProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Mid, true, mMidNotchSquareEdgePatternProfileTop);
			// Web faces only get cut-through patterns. The builders always pair a front pattern
			// with the opposite rear outline, for example WF Bot with WR Top.
			mMidNotchSquareWFBotProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Mid, true, mMidNotchSquareEdgePatternProfileBot);

			//WR
			mMidNotchSquareWRTopProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Mid, true, mMidNotchSquareEdgePatternProfileTop);
			mMidNotchSquareWRBotProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Mid, true, mMidNotchSquareEdgePatternProfileBot);
		}
        #endregion
		#region Build all notches
		/// <summary>
		/// Each builder reads the patterns, component sets and defaults that
		/// BuildNotchSquareMidComponents assigns, so that method has to run before this one.
		/// </summary>
		private void BuildNotchSquareMidLibrary()
		{
			//Web notches
			Build_SquareMidNotch_B();
			Build_SquareMidNotch_L();
			Build_SquareMidNotch_U();
			Build_SquareMidNotch_I();
			Build_SquareMidNotch_T();
		}
		#endregion
		#region AddMidSquareNotch
		/// <summary>
		/// Completes whatever pattern mBuildCopePattern currently holds. Each caller must therefore
		/// assign a new CopePattern and add its profile patterns first. The pattern is registered
		/// by AddPattern at the end.
		/// </summary>
		private void AddMidSquareNotch(MidNotchSquareComponents copingAxisComponents)
		{

			string[] origin = new[] { MidNotchComponentOrigin };
			// Width and height also drive both radius components, because the setter derives the
			// straight lengths from width, height and radius together.
			string[] width = new[] { MidNotchComponentWidth, MidNotchComponentRadiusL, MidNotchComponentRadiusR };
			string[] height = new[] { MidNotchComponentHeightL, MidNotchComponentHeightR, MidNotchComponentRadiusL, MidNotchComponentRadiusR };
			string[] radius = new[] { MidNotchComponentRadiusL, MidNotchComponentRadiusR };
			// String concatenation gives three expression names ending in 0, 1 and 2.
			string[] diagramWidths = new[] { NotchComponent_DiagramWidthExpression + 0, NotchComponent_DiagramWidthExpression + 1, NotchComponent_DiagramWidthExpression + 2 };
			string[] diagramHeights = new[] { NotchComponent_DiagramHeightExpression + 0, NotchComponent_DiagramHeightExpression + 1, NotchComponent_DiagramHeightExpression + 2 };

			// Registers the six geometric components of the chosen axis set, followed by its
			// diagram width and height expressions.
			mBuildCopePattern.AddEdgeComponents(new[] 
										{ copingAxisComponents.MidOrigin, copingAxisComponents.Width,
										  copingAxisComponents.HeightL, copingAxisComponents.HeightR,
										  copingAxisComponents.RadiusL, copingAxisComponents.RadiusR });

			mBuildCopePattern.AddEdgeComponents(copingAxisComponents.diagramWidthExpressions);
			mBuildCopePattern.AddEdgeComponents(copingAxisComponents.diagramHeightExpressions);

			// Span 0 is the notch centre, span 1 its full width, span 2 its height and radius 0
			// its corner radius. This is how the get and set delegates convert them.
			mBuildCopePattern.MapVariable(SpanVariableNames[0], mDefaultMidNotchOrigin, origin, 0, false);
			mBuildCopePattern.MapVariable(SpanVariableNames[1], mDefaultMidNotchSize, width, diagramWidths, 0, false);
			mBuildCopePattern.MapVariable(SpanVariableNames[2], mDefaultMidNotchSize, height, diagramHeights, 0, false);
			mBuildCopePattern.MapVariable(RadiusVariableNames[0], mDefaultMidNotchRadius, radius, 0, false);

			// Every mid square notch shares the same bounds, get and set delegates, and these
			// branch on the variable name at run time.
			mBuildCopePattern.AddDelegateVariableBounds(DelegateBounds_MidSquareNotch);
			mBuildCopePattern.AddDelegateGetAndSet(DelegateGet_MidSquareNotch, DelegateSet_MidSquareNotch);

			AddPattern(mBuildCopePattern);
		}
        #endregion
		#region Variable bounds
		/// <summary>
		/// Returns true for the four mapped variable names. Any other name leaves min and max at 0
		/// and returns false.
		/// </summary>
		private bool DelegateBounds_MidSquareNotch(CopeVariable var, ref double min, ref double max)
		{
			bool retVal = false;
			CopeVariable cSpan0,cSpan1,cSpan2,cRadius;
			PieceView pView = var.Cope.PieceView;
					
			var.GetCoVariable(SpanVariableNames[0], out cSpan0);
			var.GetCoVariable(SpanVariableNames[1], out cSpan1);
			var.GetCoVariable(SpanVariableNames[2], out cSpan2);
			var.GetCoVariable(RadiusVariableNames[0], out cRadius);
			
			double centerOffset = cSpan0.Value;
			
			// identify the diagram bounds
			Vector2[] leftBounds = new Vector2[2];
			Vector2[] rightBounds = new Vector2[2];
			FaceType actualFace = var.GetCopingFace();
			// The limits come from the left and right sides' cuts on this variable's coping face.
			// The left limit is the end of the left cut, and the right limit is the start of the
			// right cut.
			pView.Cope.GetSideParameters(CopeSide.Left).GetBounds(actualFace, out leftBounds, false);
			pView.Cope.GetSideParameters(CopeSide.Right).GetBounds(actualFace, out rightBounds, false);

			double leftLimitPoint = leftBounds[1].X;
			double rightLimitPoint = rightBounds[0].X;
			min = max = 0;

			//diagram outMidOffset
			if (var.NameIs(SpanVariableNames[0]))
			{
				// The centre may move until either half of the width reaches a side limit. For
				// example, limits 0.5 and 3.0 with width 0.2 give a range of 0.6 to 2.9.
				min = leftLimitPoint + cSpan1.Value * 0.5;
                max = rightLimitPoint - cSpan1.Value * 0.5;
				retVal = true;
			}
			else if (var.NameIs(SpanVariableNames[1]))
			{
				double minPoint = leftLimitPoint;
				double maxPoint = rightLimitPoint;

				//ProfilePatterns
				List<CopeParameters> cuts = var.Cope.GetSideParameters(var.CopeSide).CopeParameters;
				// Narrows the free interval around the centre using every other real cut on the
				// same side. A profile starting right of the centre pulls maxPoint in, and one
				// ending left of it pushes minPoint out. A profile that spans the centre changes
				// neither.
				foreach (CopeParameters cel in cuts)
				{
					// The notch's own cope parameters are skipped by UID so that its profiles are
					// not counted as obstacles.
					if ((cel.UID != var.PrimaryEdgeComponent.CopeParameters.UID)
						&& (!cel.Pattern.IsNoneCutPattern()))
					{
						foreach (ProfileParameters cpp in cel.ProfileParameters.Values)
						{
							Vector2[] cppBounds;
							cpp.GetBounds(out cppBounds, false);
							if (cppBounds[0].X > centerOffset)
								maxPoint = Math.Min(maxPoint, cppBounds[0].X);
							else if (cppBounds[1].X < centerOffset)
								minPoint = Math.Max(minPoint, cppBounds[1].X);
						}
					}
				}
				//min span
				min = cRadius.Value * 2.0;
				// The width must hold both arcs, so the minimum is 2 × radius. Because the notch
				// is centred, the maximum is twice the smaller free distance. For example, centre
				// 1.5, minPoint 1.0 and maxPoint 2.2 give max = min(1.0, 1.4) = 1.0.
				max = (centerOffset - minPoint) * 2.0;
				max = Math.Min(max, (maxPoint - centerOffset) * 2.0);
				retVal = true;
			}
			else if (var.NameIs(SpanVariableNames[2]))
			{
				//It depends on Top and Bot Side variables and Pieces. So I'm using a method that contains all that logic
				double limits1, limits2;
				// The height ranges from limits1 plus the radius, which leaves room for the arcs,
				// up to limits2.
				GetInternalPlateLimitsForVariableBounds(var, out limits1, out limits2);
				//min span, it must have good clearance
				min = limits1 + cRadius.Value;
				max = limits2;
				retVal = true;
			}
			else if (var.NameIs(RadiusVariableNames[0]))
			{
				min = 0;
                // The radius cannot exceed the height or half the width, since each arc is cut out
                // of both.
                max = Math.Min(cSpan2.Value, cSpan1.Value * 0.5);
				retVal = true;
			}
			return retVal;
		}
        #endregion
		#region Square Notch Get-Set
		/// <summary>
		/// Rewrites every component from all four co-variables, whichever one changed. The origin
		/// is the centre minus half the width, the straight width loses both arcs, and each height
		/// loses one radius. For example, centre 1.5, width 0.2, height 0.2 and radius 0.05 give
		/// origin 1.4, straight width 0.1 and heights 0.15.
		/// </summary>
		public void DelegateSet_MidSquareNotch(CopeVariable var)
		{
			CopeVariable cSpan0,cSpan1, cSpan2, cRadius;
					
			var.GetCoVariable(SpanVariableNames[0], out cSpan0);
			var.GetCoVariable(SpanVariableNames[1], out cSpan1);
			var.GetCoVariable(SpanVariableNames[2], out cSpan2);
			var.GetCoVariable(RadiusVariableNames[0], out cRadius);
			double width = cSpan1.Value;
			double origin = cSpan0.Value - width * 0.5;
			
			var.EdgeComponents[MidNotchComponentOrigin].SetComponentValue(origin);
			var.EdgeComponents[MidNotchComponentRadiusL].SetComponentValue(cRadius.Value);
			var.EdgeComponents[MidNotchComponentRadiusR].SetComponentValue(cRadius.Value);
		    var.EdgeComponents[MidNotchComponentWidth].SetComponentValue(cSpan1.Value - cRadius.Value * 2.0);	
		    var.EdgeComponents[MidNotchComponentHeightL].SetComponentValue(cSpan2.Value - cRadius.Value);
			var.EdgeComponents[MidNotchComponentHeightR].SetComponentValue(cSpan2.Value - cRadius.Value);
		}
		
		/// <summary>
		/// Inverts the setter only for the variable being read, using the left radius and left
		/// height components. With the setter's example it rebuilds centre 1.4 + 0.2 × 0.5 = 1.5,
		/// width 0.2 and height 0.2.
		/// </summary>
		public void DelegateGet_MidSquareNotch(CopeVariable var)
		{	
			double GetR0;
			// The radius is read first because the centre, width and height all add it back.
			var.EdgeComponents[MidNotchComponentRadiusL].GetComponentValue(out GetR0);
			
			if (var.NameIs(RadiusVariableNames[0]))
			{
				var.SetValue(GetR0);
			}
			else if (var.NameIs(SpanVariableNames[0]))
			{
				double GetWidth;
				var.EdgeComponents[MidNotchComponentWidth].GetComponentValue(out GetWidth);

		        double width = GetWidth + GetR0 * 2.0;

		        double GetOrigin;
				var.EdgeComponents[MidNotchComponentOrigin].GetComponentValue(out GetOrigin);
				var.SetValue(GetOrigin + width * 0.5);
			}
			else if (var.NameIs(SpanVariableNames[1]))
			{
				double GetWidthConnecting;
				var.EdgeComponents[MidNotchComponentWidth].GetComponentValue(out GetWidthConnecting);
				var.SetValue(GetWidthConnecting + GetR0 * 2.0);
			}
			else if (var.NameIs(SpanVariableNames[2]))
			{
				double getHeightConnecting;
				var.EdgeComponents[MidNotchComponentHeightL].GetComponentValue(out getHeightConnecting);
				var.SetValue(getHeightConnecting + GetR0);
			}
		}

        #endregion
		#region USER-BUILT COPE PATTERNS MID **************************************************** 
		#region Mid Square Notch B
		public static string IDNotchSquareWebFrontTop_B { get { return "NotchSquareWebFrontTop_B"; } }
		public static string IDNotchSquareWebFrontBot_B { get { return "NotchSquareWebFrontBot_B"; } }
        #region B
        /// <summary>
        /// The bottom notch cuts through the web by pairing the front-face bottom outline with the
        /// rear-face top outline. The top notch does the reverse. Both are sized by the web-front
        /// component sets.
        /// </summary>
        void Build_SquareMidNotch_B()
		{
			mBuildCopePattern = new CopePattern(IDMidNotchWebBot_B, CutTypeFlags.MiddleNotchSquare, mProfilesB, CopeSide.Bot, mCopingAxisWeb, CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareWFBotProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareWRTopProfileCutThrough);
			AddMidSquareNotch(mMidNotchSquareWFBotComponents);
			
			// Reassigning mBuildCopePattern is safe here only because AddMidSquareNotch has
			// already registered the previous pattern.
			mBuildCopePattern = new CopePattern(IDMidNotchWebTop_B, CutTypeFlags.MiddleNotchSquare, mProfilesB, CopeSide.Top, mCopingAxisWeb, CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareWFTopProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareWRBotProfileCutThrough);
			AddMidSquareNotch(mMidNotchSquareWFTopComponents);
		}
        #endregion
        #endregion
		#region Mid Square Notch L
		#region L
		/// <summary>
		/// The bottom notch sits on the flange axis and cuts through both flanges. The top notch
		/// cuts through the web.
		/// </summary>
		void Build_SquareMidNotch_L()
		{
			mBuildCopePattern = new CopePattern(IDMidNotchFlangeBot_L, CutTypeFlags.MiddleNotchSquare, mProfilesL, CopeSide.Bot, mCopingAxisFlanges, CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareTFTopProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareBFBotProfileCutThrough);
			AddMidSquareNotch(mMidNotchSquareBFBotComponents);
			
			mBuildCopePattern = new CopePattern(IDMidNotchWebTop_L, CutTypeFlags.MiddleNotchSquare, mProfilesL, CopeSide.Top, mCopingAxisWeb, CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareWFTopProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareWRBotProfileCutThrough);
			AddMidSquareNotch(mMidNotchSquareWFTopComponents);
		}
        #endregion
        #endregion
		#region Mid Square Notch U
		#region U
		void Build_SquareMidNotch_U()
		{
			// Both notches use the plain flange patterns, one per flange, and both sit on the
			// bottom side.
			mBuildCopePattern = new CopePattern(IDMidNotchBotFlangeBot_U, CutTypeFlags.MiddleNotchSquare, mProfilesU, CopeSide.Bot, FaceType.BotFlange, CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareBFBotProfile);
			AddMidSquareNotch(mMidNotchSquareBFBotComponents);

			mBuildCopePattern = new CopePattern(IDMidNotchTopFlangeBot_U, CutTypeFlags.MiddleNotchSquare, mProfilesU, CopeSide.Bot, FaceType.TopFlange, CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareTFTopProfile);
			AddMidSquareNotch(mMidNotchSquareTFTopComponents);
		}
        #endregion
        #endregion
		#region Mid Square Notch I
		#region I
		/// <summary>
		/// Four flange notches, a bottom-side and a top-side one for each flange. Each uses the
		/// plain pattern and component set with the same flange and side name.
		/// </summary>
		void Build_SquareMidNotch_I()
		{	
			//Notch BFBot - Split Up
			mBuildCopePattern = new CopePattern(IDMidNotchBotFlangeBot_I, CutTypeFlags.MiddleNotchSquare, mProfilesI, CopeSide.Bot, FaceType.BotFlange, CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareBFBotProfile);
			AddMidSquareNotch(mMidNotchSquareBFBotComponents);

			//Notch BFBot - Split Down
			mBuildCopePattern = new CopePattern(IDMidNotchBotFlangeTop_I, CutTypeFlags.MiddleNotchSquare, mProfilesI, CopeSide.Top, FaceType.BotFlange, CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareBFTopProfile);
			AddMidSquareNotch(mMidNotchSquareBFTopComponents);

			//Notch TFTop - Split Up
			mBuildCopePattern = new CopePattern(IDMidNotchTopFlangeBot_I, CutTypeFlags.MiddleNotchSquare, mProfilesI, CopeSide.Bot, FaceType.TopFlange, CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareTFTopProfile);
			AddMidSquareNotch(mMidNotchSquareTFTopComponents);

			//Notch TFTop - Split Down
			mBuildCopePattern = new CopePattern(IDMidNotchTopFlangeTop_I, CutTypeFlags.MiddleNotchSquare, mProfilesI, CopeSide.Top, FaceType.TopFlange, CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareTFBotProfile);
			AddMidSquareNotch(mMidNotchSquareTFBotComponents);
		}
        #endregion
        #endregion
		#region Mid Square Notch T
		#region T
		/// <summary>
		/// A bottom web notch built like the B one, plus bottom and top notches on the flange axis
		/// that cut through both flanges.
		/// </summary>
		void Build_SquareMidNotch_T()
		{
			mBuildCopePattern = new CopePattern(IDMidNotchWebBot_T, CutTypeFlags.MiddleNotchSquare, mProfilesT, CopeSide.Bot, mCopingAxisWeb, CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareWFBotProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareWRTopProfileCutThrough);
			AddMidSquareNotch(mMidNotchSquareWFBotComponents);

            mBuildCopePattern = new CopePattern(IDMidNotchFlangeBot_T, CutTypeFlags.MiddleNotchSquare, mProfilesT, CopeSide.Bot, mCopingAxisFlanges, CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareTFTopProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareBFBotProfileCutThrough);
			AddMidSquareNotch(mMidNotchSquareBFBotComponents);
			
			mBuildCopePattern = new CopePattern(IDMidNotchFlangeTop_T, CutTypeFlags.MiddleNotchSquare, mProfilesT, CopeSide.Top, mCopingAxisFlanges, CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareTFBotProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mMidNotchSquareBFTopProfileCutThrough);
			AddMidSquareNotch(mMidNotchSquareBFTopComponents);
		}
        #endregion
        #endregion
		#endregion

		#region USER-BUILT COPE PATTERNS *************************************************** 

		#region Square Notch IDs
		/// <summary>
		/// ID strings for square notch patterns, named by face, side and profile-family suffix,
		/// some with Full, Partial or Only. Each property returns its literal.
		/// </summary>
		public static string IDNotchSquareWebFrontTop_I { get { return "NotchSquareWebFrontTop_I"; } }
		public static string IDNotchSquareWebFrontBot_I { get { return "NotchSquareWebFrontBot_I"; } }
		public static string IDNotchSquareBotFlangeTop_Full_I { get { return "NotchSquareBotFlangeTop_Full_I"; } }
		public static string IDNotchSquareBotFlangeBot_Full_I { get { return "NotchSquareBotFlangeBot_Full_I"; } }
		public static string IDNotchSquareBotFlangeTop_Partial_I { get { return "NotchSquareBotFlangeTop_Partial_I"; } }
		public static string IDNotchSquareBotFlangeBot_Partial_I { get { return "NotchSquareBotFlangeBot_Partial_I"; } }
		public static string IDNotchSquareTopFlangeTop_Partial_I { get { return "NotchSquareTopFlangeTop_Partial_I"; } }
		public static string IDNotchSquareTopFlangeBot_Partial_I { get { return "NotchSquareTopFlangeBot_Partial_I"; } }
		public static string IDNotchSquareBotFlangeOnlyTop_I { get { return "NotchSquareBotFlangeOnlyTop_I"; } }
		public static string IDNotchSquareBotFlangeOnlyBot_I { get { return "NotchSquareBotFlangeOnlyBot_I"; } }
		public static string IDNotchSquareTopFlangeOnlyTop_I { get { return "NotchSquareTopFlangeOnlyTop_I"; } }
		public static string IDNotchSquareTopFlangeOnlyBot_I { get { return "NotchSquareTopFlangeOnlyBot_I"; } }
		public static string IDNotchSquareWebFrontTop_U { get { return "NotchSquareWebFrontTop_U"; } }
		public static string IDNotchSquareWebFrontBot_U { get { return "NotchSquareWebFrontBot_U"; } }
		public static string IDNotchSquareBotFlangeOnlyBot_U { get { return "NotchSquareBotFlangeOnlyBot_U"; } }
		public static string IDNotchSquareTopFlangeOnlyTop_U { get { return "NotchSquareTopFlangeOnlyTop_U"; } }
		public static string IDNotchSquareBotFlangeTop_Partial_U { get { return "NotchSquareBotFlangeTop_Partial_U"; } }
		public static string IDNotchSquareTopFlangeBot_Partial_U { get { return "NotchSquareTopFlangeBot_Partial_U"; } }
		public static string IDNotchSquareWebFrontBot_L { get { return "NotchSquareWebFrontBot_L"; } }
		public static string IDNotchSquareWebFrontOnlyTop_L { get { return "NotchSquareWebFrontOnlyTop_L"; } }
		public static string IDNotchSquareBotFlangeTop_Partial_L { get { return "NotchSquareBotFlangeTop_Partial_L"; } }
		public static string IDNotchSquareTopFlangeOnlyTop_L { get { return "NotchSquareTopFlangeOnlyTop_L"; } }
		public static string IDNotchSquareBotFlangeTop_Full_UL { get { return "NotchSquareBotFlangeTop_Full_UL"; } }
		public static string IDNotchSquareWebFrontTop_T { get { return "NotchSquareWebFrontTop_T"; } }
		public static string IDNotchSquareWebFrontBot_T { get { return "NotchSquareWebFrontBot_T"; } }
		public static string IDNotchSquareBotFlangeTop_Full_T { get { return "NotchSquareBotFlangeTop_Full_T"; } }
		public static string IDNotchSquareBotFlangeBot_Full_T { get { return "NotchSquareBotFlangeBot_Full_T"; } }
		public static string IDNotchSquareBotFlangeTop_Partial_T { get { return "NotchSquareBotFlangeTop_Partial_T"; } }
		public static string IDNotchSquareBotFlangeBot_Partial_T { get { return "NotchSquareBotFlangeBot_Partial_T"; } }
		public static string IDNotchSquareBotFlangeOnlyTop_T { get { return "NotchSquareBotFlangeOnlyTop_T"; } }
		public static string IDNotchSquareBotFlangeOnlyBot_T { get { return "NotchSquareBotFlangeOnlyBot_T"; } }
		public static string IDNotchSquareBotFlangeTop_Full_M { get { return "NotchSquareBotFlangeTop_Full_M"; } }
		public static string IDNotchSquareBotFlangeBot_Full_M { get { return "NotchSquareBotFlangeBot_Full_M"; } }
		public static string IDNotchSquareWebFrontTop_Full_M { get { return "NotchSquareWebFrontTop_Full_M"; } }
		public static string IDNotchSquareWebFrontBot_Full_M { get { return "NotchSquareWebFrontBot_Full_M"; } }
		public static string IDNotchSquareBotFlangeTop_Partial_M { get { return "NotchSquareBotFlangeTop_Partial_M"; } }
		public static string IDNotchSquareBotFlangeBot_Partial_M { get { return "NotchSquareBotFlangeBot_Partial_M"; } }
		public static string IDNotchSquareTopFlangeTop_Partial_M { get { return "NotchSquareTopFlangeTop_Partial_M"; } }
		#endregion
		#endregion // USER BUILT COPES
	}
}
