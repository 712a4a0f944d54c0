/*
 * Builds the cope library's square corner notch cut patterns, plus the delegates that keep each
 * pattern's user variables in step with its edge components. BuildNotchSquareCornerComponents
 * fills the shared edge patterns, component-expression sets and profile patterns. It must run
 * before BuildNotchSquareCornerLibrary, because every Build_SquareNotch_* step reads those fields.
 * Each step stores a new CopePattern in the shared mBuildCopePattern, adds profiles and edge
 * components, and then hands it to AddSquareNotch or AddSquareNotchPartialDepth, which map the
 * span and radius variables, attach the delegates and register it with AddPattern. The set
 * delegate turns spans into straight edge lengths by subtracting the corner radius, the get
 * delegate adds the radius back, and the bounds delegate clamps each variable.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Utility;

namespace TALLENEX.Applications.Cam
{
	public partial class CopeLibrary
	{
		/// <summary>
		/// Pattern identifier exposed as a getter that returns the same literal on every call.
		/// </summary>
		public static string IDNotchSquareTopFlangeBot_Partial_M { get { return "NotchSquareTopFlangeBot_Partial_M"; } }

		/// <summary>
		/// Keys into CopeVariable.EdgeComponents for the plain notch. DelegateSet_SquareNotch and
		/// DelegateGet_SquareNotch index these three keys directly, with no ContainsKey check, so
		/// any pattern using those delegates must have all three components mapped. AddSquareNotch
		/// and AddSquareNotchPartialDepth both map them.
		/// </summary>
		public static string NotchComponentWidth { get { return "notchWidth"; } }
		public static string NotchComponentHeight { get { return "notchHeight"; } }
		public static string NotchComponentRadius { get { return "notchRadius"; } }
		
		/// <summary>
		/// Keys for the second, depth-axis notch. The depth delegates check ContainsKey before
		/// writing any of them, so a pattern that maps none of these keys passes through
		/// DelegateSet_SquareDepthNotch unchanged.
		/// </summary>
		public static string NotchComponentDepthWidth { get { return "depthNotchWidth"; } }
		public static string NotchComponentDepthHeight { get { return "depthNotchHeight"; } }
		public static string NotchComponentDepthRadius { get { return "depthNotchRadius"; } }
		
		/// <summary>
		/// Base names only: AddSquareNotch appends "0" and "1", so this base yields the two
		/// component names "notchWidthDiagram0" and "notchWidthDiagram1".
		/// </summary>
		public static string NotchComponent_DiagramWidthExpression { get { return "notchWidthDiagram"; } } // + [0/1]
		public static string NotchComponent_DiagramHeightExpression { get { return "notchHeightDiagram"; } } // + [0/1]
		public static string NotchComponentDepth_DiagramWidthExpression { get { return "depthNotchWidthDiagram"; } } // + [0/1]
		public static string NotchComponentDepth_DiagramHeightExpression { get { return "depthNotchHeightDiagram"; } } // + [0/1]
		
		/// <summary>
		/// Fills every notch-square field that the Build_SquareNotch_* steps read. It must run
		/// before BuildNotchSquareCornerLibrary.
		/// </summary>
		void BuildNotchSquareCornerComponents()
		{
			// Defaults used when variables are mapped: each span starts at 0.2, and the radius is
			// 0.2 * 0.25 = 0.05. Span_1_0 also gets the caller's side offset added, so an offset
			// of 0.5 gives a default of 0.7.
			mDefaultNotchSize = 0.2;
			mDefaultNotchRadius = mDefaultNotchSize * 0.25; // 0.05;

		 	// Copefix has the coping axis going in a sort of V from the corner and so uses -2 above and 0 below for y dimensions, 
			//   this gives [0] as coping axis and [1] as perpendicular, equiv to tslib N0 below and N2 above assuming outside angled edge is 45 degrees
			mNotchSquareTopEdgePattern = new List<EdgePattern>( new [] { mEdgeLineVerticalDown, mArcEdgeBRQuadrantCW, mEdgeLineHorizLeft } );
			// Mirror of the top pattern: a rightward line, then the arc, then a downward line, so
			// that the straight edges sit at slots 0 and 2 and the arc sits at slot 1.
			mNotchSquareBotEdgePattern = new List<EdgePattern>( new [] { mEdgeLineHorizRight, mArcEdgeTRQuadrantCW, mEdgeLineVerticalDown } );
			
			// Only the arc in slot 1 is replaced, by the value CloneAndSetOptional returns. The
			// mArcEdge... fields themselves are not reassigned, and the straight-line slots keep
			// their shared objects.
			mNotchSquareTopEdgePattern[1] = mNotchSquareTopEdgePattern[1].CloneAndSetOptional();
			mNotchSquareBotEdgePattern[1] = mNotchSquareBotEdgePattern[1].CloneAndSetOptional();

			// Arguments are the width, height and radius expressions plus a depth-axis flag, and
			// their indices follow the edge patterns. In the top pattern, slot 2 runs horizontally
			// left, so the width is its x negated ("-bf2.x"), and slot 0 is vertical, giving the
			// height. In the bottom pattern the roles swap: the width comes from slot 0 and the
			// height from slot 2. The radius always comes from the arc in slot 1.
			mNotchSquareBFTopComponents = new NotchSquareComponents( "-bf2.x", "bf0.y", "bf1.radius", false );
			mNotchSquareBFBotComponents = new NotchSquareComponents( "bf0.x", "bf2.y", "bf1.radius", false );

			mNotchSquareTFTopComponents = new NotchSquareComponents( "-tf2.x", "tf0.y", "tf1.radius", false );
			mNotchSquareTFBotComponents = new NotchSquareComponents( "tf0.x", "tf2.y", "tf1.radius", false );

			mNotchSquareWFTopComponents = new NotchSquareComponents( "-wf2.x", "wf0.y", "wf1.radius", false );
			mNotchSquareWFBotComponents = new NotchSquareComponents( "wf0.x", "wf2.y", "wf1.radius", false );

			mNotchSquareWRTopComponents = new NotchSquareComponents( "-wr2.x", "wr0.y", "wr1.radius", false );
			mNotchSquareWRBotComponents = new NotchSquareComponents( "wr0.x", "wr2.y", "wr1.radius", false );

			// Same expressions as the coping-axis sets above, but with the flag true. These are
			// separate instances, passed as the depth-axis argument to AddSquareNotchPartialDepth.
			mDepthAxisNotchSquareBFTopComponents = new NotchSquareComponents( "-bf2.x", "bf0.y", "bf1.radius", true );
			mDepthAxisNotchSquareBFBotComponents = new NotchSquareComponents( "bf0.x", "bf2.y", "bf1.radius", true );

			mDepthAxisNotchSquareTFTopComponents = new NotchSquareComponents( "-tf2.x", "tf0.y", "tf1.radius", true );
			mDepthAxisNotchSquareTFBotComponents = new NotchSquareComponents( "tf0.x", "tf2.y", "tf1.radius", true );

			mDepthAxisNotchSquareWFTopComponents = new NotchSquareComponents( "-wf2.x", "wf0.y", "wf1.radius", true );
			mDepthAxisNotchSquareWFBotComponents = new NotchSquareComponents( "wf0.x", "wf2.y", "wf1.radius", true );

			mDepthAxisNotchSquareWRTopComponents = new NotchSquareComponents( "-wr2.x", "wr0.y", "wr1.radius", true );
			mDepthAxisNotchSquareWRBotComponents = new NotchSquareComponents( "wr0.x", "wr2.y", "wr1.radius", true );
			
			// Arguments are the face, the span, a cut-through flag and the edge pattern. The same
			// list instance, mNotchSquareTopEdgePattern or mNotchSquareBotEdgePattern, is handed
			// to every top or bottom profile built here.
			mNotchSquareBFTopProfile = new ProfilePattern( FaceType.BotFlange, CopeSpan.Top, false, mNotchSquareTopEdgePattern );
			mNotchSquareBFBotProfile = new ProfilePattern( FaceType.BotFlange, CopeSpan.Bot, false, mNotchSquareBotEdgePattern );

			mNotchSquareTFTopProfile = new ProfilePattern( FaceType.TopFlange, CopeSpan.Top, false, mNotchSquareTopEdgePattern );
			mNotchSquareTFBotProfile = new ProfilePattern( FaceType.TopFlange, CopeSpan.Bot, false, mNotchSquareBotEdgePattern );
			
			// The CutThrough variants differ from the plain profiles only in passing true as the
			// third argument.
			mNotchSquareBFTopProfileCutThrough = new ProfilePattern( FaceType.BotFlange, CopeSpan.Top, true, mNotchSquareTopEdgePattern );
			mNotchSquareBFBotProfileCutThrough = new ProfilePattern( FaceType.BotFlange, CopeSpan.Bot, true, mNotchSquareBotEdgePattern );

			mNotchSquareTFTopProfileCutThrough = new ProfilePattern( FaceType.TopFlange, CopeSpan.Top, true, mNotchSquareTopEdgePattern );
			mNotchSquareTFBotProfileCutThrough = new ProfilePattern( FaceType.TopFlange, CopeSpan.Bot, true, mNotchSquareBotEdgePattern );

			mNotchSquareWFTopProfile = new ProfilePattern( FaceType.WebFront, CopeSpan.Top, false, mNotchSquareTopEdgePattern );
			mNotchSquareWFBotProfile = new ProfilePattern( FaceType.WebFront, CopeSpan.Bot, false, mNotchSquareBotEdgePattern );

			mNotchSquareWRTopProfile = new ProfilePattern( FaceType.WebRear, CopeSpan.Top, false, mNotchSquareTopEdgePattern );
			mNotchSquareWRBotProfile = new ProfilePattern( FaceType.WebRear, CopeSpan.Bot, false, mNotchSquareBotEdgePattern );
			
			mNotchSquareWFTopProfileCutThrough = new ProfilePattern( FaceType.WebFront, CopeSpan.Top, true, mNotchSquareTopEdgePattern );
			mNotchSquareWFBotProfileCutThrough = new ProfilePattern( FaceType.WebFront, CopeSpan.Bot, true, mNotchSquareBotEdgePattern );

			mNotchSquareWRTopProfileCutThrough = new ProfilePattern( FaceType.WebRear, CopeSpan.Top, true, mNotchSquareTopEdgePattern );
			mNotchSquareWRBotProfileCutThrough = new ProfilePattern( FaceType.WebRear, CopeSpan.Bot, true, mNotchSquareBotEdgePattern );
		}

		/// <summary>
		/// Runs each profile-family builder in turn. Each one overwrites mBuildCopePattern and
		/// registers its finished patterns through AddPattern, so this call order is the order in
		/// which patterns are added.
		/// </summary>
		void BuildNotchSquareCornerLibrary()
		{
			Build_SquareNotch_Shared();
			Build_SquareNotch_B();
			Build_SquareNotch_I();
			Build_SquareNotch_U();
			Build_SquareNotch_L();
			Build_SquareNotch_T();
			Build_SquareNotch_M();
		}

		/// <summary>
		/// Bounds for the depth-axis notch, called from DelegateBounds_SquareNotch with the
		/// variable names to use. It returns true only when var is the named radius or height
		/// variable, and for any other variable it leaves min and max as the caller set them. The
		/// width co-variable is read without a null check, so it must exist. A missing height
		/// co-variable counts as 0.
		/// </summary>
		public bool DelegateBounds_SquareDepthNotch( CopeVariable var, string widthVarName, string heightVarName, string radiusVarName, ref double min, ref double max )
		{
			bool result = false;
			// A scale of 1.0 means variable values are used unchanged.
			double userToInchScale = 1.0;
			
			CopeVariable widthVar; var.GetCoVariable( widthVarName, out widthVar );
			CopeVariable heightVar; var.GetCoVariable( heightVarName, out heightVar );
			CopeVariable radiusVar; var.GetCoVariable( radiusVarName, out radiusVar );
			
			double notchWidth_Inch = widthVar.Value * userToInchScale;
			double notchHeight_Inch = heightVar != null ? heightVar.Value * userToInchScale : 0;
			
			// Only the Y limit is used here; DelegateBounds_SquareNotch uses X for the notch
			// width.
			Vector2 otherSidesLimits = GetLimitsDefinedByOtherCopeSidesForVariableBounds( var, false );
			
			double internalPlateLimit_Negative, internalPlateLimit_Positive;
			GetInternalPlateLimitsForVariableBounds( var, out internalPlateLimit_Negative, out internalPlateLimit_Positive );
			
			if ( var.NameIs( radiusVarName ) )
			{
				min = 0;
				// The radius may not exceed the width, nor the height less the negative plate
				// limit. Example: width 0.2, height 0.2 and a negative limit of 0.05 give max =
				// min(0.2, 0.15) = 0.15.
				max = Math.Min( notchWidth_Inch, notchHeight_Inch - internalPlateLimit_Negative );
				result = true;
			}
			else if ( var.NameIs( heightVarName ) )
			{
				// The height must leave room for the radius above the negative plate limit; for
				// example, a limit of 0.05 with a radius of 0.05 gives min = 0.1. The radius
				// co-variable is read without a null check, so it must exist whenever var is the
				// height variable.
				min = internalPlateLimit_Negative + radiusVar.Value;
				max = Math.Min( internalPlateLimit_Positive, otherSidesLimits.Y );
				result = true;
			}

			return result;
		}
		
		/// <summary>
		/// Writes the depth-axis edge components from the named variables, each reduced by the
		/// depth radius. Each co-variable is read only inside the statement whose key is present,
		/// so a pattern without depth keys never touches its possibly missing depth variables.
		/// </summary>
		public void DelegateSet_SquareDepthNotch( CopeVariable var, string widthVarName, string heightVarName, string radiusVarName )
		{
			CopeVariable widthVar; var.GetCoVariable( widthVarName, out widthVar );
			CopeVariable heightVar; var.GetCoVariable( heightVarName, out heightVar );
			CopeVariable radiusVar; var.GetCoVariable( radiusVarName, out radiusVar );
			
			// Example: a width of 0.2 and a depth radius of 0.05 store 0.15 as the straight
			// length.
			if ( var.EdgeComponents.ContainsKey( NotchComponentDepthWidth ) ) var.EdgeComponents[ NotchComponentDepthWidth ].SetComponentValue( widthVar.Value - radiusVar.Value );
			if ( var.EdgeComponents.ContainsKey( NotchComponentDepthHeight ) ) var.EdgeComponents[ NotchComponentDepthHeight ].SetComponentValue( heightVar.Value - radiusVar.Value );
			if ( var.EdgeComponents.ContainsKey( NotchComponentDepthRadius ) ) var.EdgeComponents[ NotchComponentDepthRadius ].SetComponentValue( radiusVar.Value );
		}
		
		/// <summary>
		/// Inverse of DelegateSet_SquareDepthNotch: it rebuilds the named variable's value from the
		/// stored components by adding the radius back. It acts only when var is the named radius
		/// or height variable.
		/// </summary>
		public void DelegateGet_SquareDepthNotch( CopeVariable var, string widthVarName, string heightVarName, string radiusVarName )
		{
			bool radiusIs = var.NameIs( radiusVarName );
			bool heightIs =  var.NameIs( heightVarName );
			bool widthIs =  var.NameIs( widthVarName );
			
			if ( radiusIs || heightIs )
			{
				double radiusComponentValue = 0;
				
				// If the depth radius key is absent the radius stays 0, so the value rebuilt below
				// is the bare component value.
				if ( var.EdgeComponents.ContainsKey( NotchComponentDepthRadius ) ) var.EdgeComponents[ NotchComponentDepthRadius ].GetComponentValue( out radiusComponentValue );
				
				if ( radiusIs )
				{
					var.SetValue( radiusComponentValue );
				}
				else if ( widthIs )
				{
					double widthComponentValue;
					var.EdgeComponents[ NotchComponentDepthWidth ].GetComponentValue( out widthComponentValue );
					var.SetValue( widthComponentValue + radiusComponentValue );
				}
				else if ( heightIs )
				{
					double heightComponentValue;
					// The depth height key is read without a ContainsKey check, so it must be
					// mapped whenever the height variable exists.
					var.EdgeComponents[ NotchComponentDepthHeight ].GetComponentValue( out heightComponentValue );
					var.SetValue( heightComponentValue + radiusComponentValue );
				}
			}
		}
		
		/// <summary>
		/// Bounds for the plain notch variables, followed by a pass through the depth-axis bounds.
		/// min and max are reset to 0 first, so a variable that no branch handles reports 0..0 and
		/// false. The co-variables Span_0, Span_1_0 and Radius_0 are dereferenced without null
		/// checks, and AddSquareNotch maps all three.
		/// </summary>
		private bool DelegateBounds_SquareNotch( CopeVariable var, ref double min, ref double max )
		{
			bool result = false;
			CopeVariable spanVar0, spanVar1, spanVar2; var.GetCoVariable( SpanVariableNames[ (int)eCopeVarNameSpan.Span_0 ], out spanVar0 );
														var.GetCoVariable( SpanVariableNames[ (int)eCopeVarNameSpan.Span_1_0 ], out spanVar1 );
														var.GetCoVariable( SpanVariableNames[ (int)eCopeVarNameSpan.Span_2_0 ], out spanVar2 );
			CopeVariable radiusVar0, radiusVar1; var.GetCoVariable( RadiusVariableNames[ (int)eCopeVarNameRadius.Radius_0 ], out radiusVar0 );
												 var.GetCoVariable( RadiusVariableNames[ (int)eCopeVarNameRadius.Radius_1 ], out radiusVar1 );
			PieceView pv = var.Cope.PieceView;

			double userToInchScale = 1.0;
			double notchWidth_Inch = spanVar0.Value * userToInchScale;
			double height0_Inch = spanVar1.Value * userToInchScale;
			
			Vector2 otherSidesLimits = GetLimitsDefinedByOtherCopeSidesForVariableBounds( var, false );
			
			min = max = 0;
			
			if ( var.NameIs( SpanVariableNames[ (int)eCopeVarNameSpan.Span_0 ] ) )
			{
				// The width must cover the larger corner radius. Example: Radius_0 of 0.05 and
				// Radius_1 of 0.08 give min = 0.08. Without a depth radius variable, only Radius_0
				// counts.
				min = ( radiusVar1 == null ? radiusVar0.Value : Math.Max( radiusVar0.Value, radiusVar1.Value ) );
				// The width is capped by the piece length and by the X limit set by the other cope
				// sides.
				max = Math.Min( pv.PieceLength, otherSidesLimits.X );
				result = true;
			}
			else
			{
				double internalPlateLimit_Negative, internalPlateLimit_Positive;
				GetInternalPlateLimitsForVariableBounds( var, out internalPlateLimit_Negative, out internalPlateLimit_Positive );
				
				if ( var.NameIs( RadiusVariableNames[ (int)eCopeVarNameRadius.Radius_0 ] ) )
				{
					// The radius branch leaves min at 0. Example: a width of 0.2, Span_1_0 of 0.7
					// and a negative plate limit of 0.05 give max = min(0.2, 0.65) = 0.2.
					max = Math.Min( notchWidth_Inch, height0_Inch - internalPlateLimit_Negative );
					result = true;
				}
				else if ( var.NameIs( SpanVariableNames[ (int)eCopeVarNameSpan.Span_1_0 ] ) )
				{
					min = internalPlateLimit_Negative + radiusVar0.Value;
					max = Math.Min( internalPlateLimit_Positive, otherSidesLimits.Y );
					result = true;
				}
			}

			// The depth pass uses Span_0 as its width, Span_2_0 as its height and Radius_1 as its
			// radius. It overwrites min and max only for Radius_1 or Span_2_0, and because of |=,
			// true from either pass is kept.
			result |= DelegateBounds_SquareDepthNotch( var, SpanVariableNames[ (int)eCopeVarNameSpan.Span_0 ],
															SpanVariableNames[ (int)eCopeVarNameSpan.Span_2_0 ],
															RadiusVariableNames[ (int)eCopeVarNameRadius.Radius_1 ],
															ref min, ref max );
			
			return result;
		}
		
		/// <summary>
		/// Converts the user variables into stored edge lengths. Example: Span_0 of 0.2, Span_1_0
		/// of 0.7 and Radius_0 of 0.05 store a width of 0.15, a height of 0.65 and a radius of
		/// 0.05. DelegateGet_SquareNotch reverses this by adding the radius back.
		/// </summary>
		public void DelegateSet_SquareNotch( CopeVariable var )
		{
			CopeVariable spanVar0, spanVar1;
			var.GetCoVariable( SpanVariableNames[ (int)eCopeVarNameSpan.Span_0 ], out spanVar0 );
			var.GetCoVariable( SpanVariableNames[ (int)eCopeVarNameSpan.Span_1_0 ], out spanVar1 );
			CopeVariable radiusVar0; var.GetCoVariable( RadiusVariableNames[ (int)eCopeVarNameRadius.Radius_0 ], out radiusVar0 );

			var.EdgeComponents[ NotchComponentRadius ].SetComponentValue( radiusVar0.Value );
			var.EdgeComponents[ NotchComponentWidth ].SetComponentValue( spanVar0.Value - radiusVar0.Value );
			var.EdgeComponents[ NotchComponentHeight ].SetComponentValue( spanVar1.Value - radiusVar0.Value );
			
			// For plain notches none of the depth keys are mapped, so this call changes nothing
			// there.
			DelegateSet_SquareDepthNotch( var,  SpanVariableNames[ (int)eCopeVarNameSpan.Span_0 ],
												SpanVariableNames[ (int)eCopeVarNameSpan.Span_2_0 ],
												RadiusVariableNames[ (int)eCopeVarNameRadius.Radius_1 ] );
		}

		/// <summary>
		/// Rebuilds one user variable from the stored components. For example, a stored width of
		/// 0.15 plus a radius of 0.05 gives Span_0 = 0.2, which matches DelegateSet_SquareNotch.
		/// The depth pass then handles Radius_1 and Span_2_0.
		/// </summary>
		public void DelegateGet_SquareNotch( CopeVariable var )
		{
			double radiusComponentValue;
			
			// The radius component is read first, before the name tests, because both span
			// branches add it back.
			var.EdgeComponents[ NotchComponentRadius ].GetComponentValue( out radiusComponentValue );
		
			if ( var.NameIs( RadiusVariableNames[ (int)eCopeVarNameRadius.Radius_0 ] ) )
			{
				var.SetValue( radiusComponentValue );
			}
			else if ( var.NameIs( SpanVariableNames[ (int)eCopeVarNameSpan.Span_0 ] ) )
			{
				double widthComponentValue;
				var.EdgeComponents[ NotchComponentWidth ].GetComponentValue( out widthComponentValue );
				var.SetValue( widthComponentValue + radiusComponentValue );
			}
			else if ( var.NameIs( SpanVariableNames[ (int)eCopeVarNameSpan.Span_1_0 ] ) )
			{
				double heightComponentValue;
				var.EdgeComponents[ NotchComponentHeight ].GetComponentValue( out heightComponentValue );
				var.SetValue( heightComponentValue + radiusComponentValue );
			}

			DelegateGet_SquareDepthNotch( var,  SpanVariableNames[ (int)eCopeVarNameSpan.Span_0 ],
												SpanVariableNames[ (int)eCopeVarNameSpan.Span_2_0 ],
												RadiusVariableNames[ (int)eCopeVarNameRadius.Radius_1 ] );
		}

		//---------------

		void AddSquareNotch( double defaultSideOffsetY, NotchSquareComponents copingAxisComponents )
		{
			// Completes the pattern already stored in mBuildCopePattern, so the caller must create
			// it and add its profiles first. It maps Span_0 to the width component, Span_1_0 to
			// the height component and Radius_0 to the radius component. It then attaches the
			// shared bounds, get and set delegates and registers the pattern.
			string[] radiusComponents = new string[]		{ NotchComponentRadius };
			string[] widthComponents = new string[]			{ NotchComponentWidth };
			string[] heightComponents = new string[]		{ NotchComponentHeight };
			// Appending "0" and "1" gives the two diagram component names for each axis, which are
			// passed with the width and height variables.
			string[] widthDiagramComponents = new string[]	{ NotchComponent_DiagramWidthExpression + "0", NotchComponent_DiagramWidthExpression + "1" };
			string[] heightDiagramComponents = new string[]	{ NotchComponent_DiagramHeightExpression + "0", NotchComponent_DiagramHeightExpression + "1" };
			
			mBuildCopePattern.AddEdgeComponents( copingAxisComponents.diagramWidthExpressions );
			mBuildCopePattern.AddEdgeComponents( copingAxisComponents.diagramHeightExpressions );

			mBuildCopePattern.MapVariable( SpanVariableNames[ (int)eCopeVarNameSpan.Span_0 ], mDefaultNotchSize, widthComponents, widthDiagramComponents, 0, false );
			// The side offset only shifts the default height. The flange full-depth and partial
			// patterns pass 0.5, giving 0.2 + 0.5 = 0.7.
			mBuildCopePattern.MapVariable( SpanVariableNames[ (int)eCopeVarNameSpan.Span_1_0 ], mDefaultNotchSize + defaultSideOffsetY, heightComponents, heightDiagramComponents, 0, false );
			mBuildCopePattern.MapVariable( RadiusVariableNames[ (int)eCopeVarNameRadius.Radius_0 ], mDefaultNotchRadius, radiusComponents, 0, false );

			mBuildCopePattern.AddDelegateVariableBounds( DelegateBounds_SquareNotch );
			mBuildCopePattern.AddDelegateGetAndSet( new DelegateVariableGet( DelegateGet_SquareNotch ), new DelegateVariableSet( DelegateSet_SquareNotch ) );

			AddPattern( mBuildCopePattern );
		}
		
		/// <summary>
		/// Like AddSquareNotch, but it also maps the depth-axis variables Span_2_0 and Radius_1,
		/// each defaulting like the plain notch (0.2 and 0.05). Both kinds of variable share one
		/// set of delegates, so DelegateBounds_SquareNotch and the get and set delegates reach the
		/// depth values through their depth-axis helpers.
		/// </summary>
		void AddSquareNotchPartialDepth( double defaultSideOffsetY, NotchSquareComponents copingAxisComponents, NotchSquareComponents depthAxisComponents )
		{
			string[] radiusComponents0 = new string[]		{ NotchComponentRadius };
			string[] radiusComponents1 = new string[]		{ NotchComponentDepthRadius };
			string[] widthComponents = new string[]			{ NotchComponentWidth };
			string[] heightComponents = new string[]		{ NotchComponentHeight };
			string[] heightComponents1 = new string[]		{ NotchComponentDepthHeight, NotchComponentDepthRadius };		// Cumulative between the 2 height vars // used for the UI image only
			string[] widthDiagramComponents = new string[]	{ NotchComponent_DiagramWidthExpression + "0", NotchComponent_DiagramWidthExpression + "1" };
			string[] heightDiagramComponents = new string[]	{ NotchComponent_DiagramHeightExpression + "0", NotchComponent_DiagramHeightExpression + "1" };
			string[] height1DiagramComponents = new string[]{ NotchComponentDepth_DiagramHeightExpression + "0", NotchComponentDepth_DiagramHeightExpression + "1" };

			mBuildCopePattern.AddEdgeComponents( copingAxisComponents.diagramWidthExpressions );
			mBuildCopePattern.AddEdgeComponents( copingAxisComponents.diagramHeightExpressions );
			// Only the depth axis's height diagram expressions are added; its width diagram
			// expressions are not.
			mBuildCopePattern.AddEdgeComponents( depthAxisComponents.diagramHeightExpressions );
	
			mBuildCopePattern.MapVariable( SpanVariableNames[ (int)eCopeVarNameSpan.Span_0 ], mDefaultNotchSize, widthComponents, widthDiagramComponents, 0, false );
			mBuildCopePattern.MapVariable( SpanVariableNames[ (int)eCopeVarNameSpan.Span_1_0 ], mDefaultNotchSize + defaultSideOffsetY, heightComponents, heightDiagramComponents, 0, false );
			mBuildCopePattern.MapVariable( SpanVariableNames[ (int)eCopeVarNameSpan.Span_2_0 ], mDefaultNotchSize, heightComponents1, height1DiagramComponents, 0, false );
			mBuildCopePattern.MapVariable( RadiusVariableNames[ (int)eCopeVarNameRadius.Radius_0 ], mDefaultNotchRadius, radiusComponents0, 0, false );
			mBuildCopePattern.MapVariable( RadiusVariableNames[ (int)eCopeVarNameRadius.Radius_1 ], mDefaultNotchRadius, radiusComponents1, 0, false );

			mBuildCopePattern.AddDelegateVariableBounds( DelegateBounds_SquareNotch );
			mBuildCopePattern.AddDelegateGetAndSet( new DelegateVariableGet( DelegateGet_SquareNotch ), new DelegateVariableSet( DelegateSet_SquareNotch ) );

			AddPattern( mBuildCopePattern );
		}

		/// <summary>
		/// Registers one full-depth pattern for the UL profiles with the flange coping axis. It
		/// cuts through the top-flange bottom and bottom-flange top profiles, and cuts a full-span
		/// vertical line through both web faces.
		/// </summary>
		void Build_SquareNotch_Shared()
		{
			//----------
			// 2/3way Width Notch, the no depth Variation of 3way C channel
			mBuildCopePattern = new CopePattern( IDNotchSquareBotFlangeTop_Full_UL, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesUL, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None );

			mBuildCopePattern.AddProfilePattern( mNotchSquareTFBotProfileCutThrough );
			mBuildCopePattern.AddProfilePattern( mNotchSquareBFTopProfileCutThrough );
			
			mBuildCopePattern.AddProfilePattern( new ProfilePattern( FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown ) );
			mBuildCopePattern.AddProfilePattern( new ProfilePattern( FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown ) );

			// Adds the width, height and radius expressions of the component set that is passed to
			// AddSquareNotch below; AddSquareNotch then adds that set's diagram expressions.
			mBuildCopePattern.AddEdgeComponents( new string[] { mNotchSquareTFBotComponents.Width, mNotchSquareTFBotComponents.Height, mNotchSquareTFBotComponents.Radius } );

			AddSquareNotch( 0, mNotchSquareTFBotComponents );
		}
		
		/// <summary>
		/// Registers two web-coping-axis patterns for the B profiles. Each pairs the web-front
		/// profile of one span with the web-rear profile of the opposite span: a front top with a
		/// rear bottom, and a front bottom with a rear top.
		/// </summary>
		void Build_SquareNotch_B()
		{
			//----------
			// WebFrontTop
			mBuildCopePattern = new CopePattern( IDNotchSquareWebFrontTop_B, CutTypeFlags.CornerNotchSquare, mProfilesB, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None );

			mBuildCopePattern.AddProfilePattern( mNotchSquareWFTopProfileCutThrough );
			mBuildCopePattern.AddProfilePattern( mNotchSquareWRBotProfileCutThrough );
			
			mBuildCopePattern.AddEdgeComponents( new string[] { mNotchSquareWFTopComponents.Width, mNotchSquareWFTopComponents.Height, mNotchSquareWFTopComponents.Radius } );

			AddSquareNotch( 0, mNotchSquareWFTopComponents );

			//---------- 
			// WebFrontBot
			mBuildCopePattern = new CopePattern( IDNotchSquareWebFrontBot_B, CutTypeFlags.CornerNotchSquare, mProfilesB, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None );
			
			mBuildCopePattern.AddProfilePattern( mNotchSquareWFBotProfileCutThrough );
			mBuildCopePattern.AddProfilePattern( mNotchSquareWRTopProfileCutThrough );
		
			mBuildCopePattern.AddEdgeComponents( new string[] { mNotchSquareWFBotComponents.Width, mNotchSquareWFBotComponents.Height, mNotchSquareWFBotComponents.Radius } );

			AddSquareNotch( 0, mNotchSquareWFBotComponents );
		}

		/// <summary>
		/// Registers the I-profile patterns: full-depth web notches, full-depth flange notches,
		/// partial-depth flange notches with a second notch on the web front, and flange-only
		/// notches. Each block creates a new mBuildCopePattern and finishes with one of the
		/// AddSquareNotch calls, which registers it.
		/// </summary>
		void Build_SquareNotch_I()
		{
			//----------
			// WebFrontTop_Full, 3WayTopFlangeTopEnd
			mBuildCopePattern = new CopePattern( IDNotchSquareWebFrontTop_I, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesI, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None );

			// Full-depth web variant: a non-cut-through vertical line across the whole top flange,
			// along with the same web profile pair as the B pattern.
			mBuildCopePattern.AddProfilePattern( new ProfilePattern( FaceType.TopFlange, CopeSpan.Full, false, mEdgeLineVerticalDown ) );
			mBuildCopePattern.AddProfilePattern( mNotchSquareWFTopProfileCutThrough );
			mBuildCopePattern.AddProfilePattern( mNotchSquareWRBotProfileCutThrough );
			
			mBuildCopePattern.AddEdgeComponents( new string[] { mNotchSquareWFTopComponents.Width, mNotchSquareWFTopComponents.Height, mNotchSquareWFTopComponents.Radius } );

			AddSquareNotch( 0, mNotchSquareWFTopComponents );

			//---------- 
			// WebFrontBot_Full, 3WayTopFlangeBotEnd
			mBuildCopePattern = new CopePattern( IDNotchSquareWebFrontBot_I, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesI, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None );
			
			mBuildCopePattern.AddProfilePattern( new ProfilePattern( FaceType.BotFlange, CopeSpan.Full, false, mEdgeLineVerticalDown ) );
			mBuildCopePattern.AddProfilePattern( mNotchSquareWFBotProfileCutThrough );
			mBuildCopePattern.AddProfilePattern( mNotchSquareWRTopProfileCutThrough );
		
			mBuildCopePattern.AddEdgeComponents( new string[] { mNotchSquareWFBotComponents.Width, mNotchSquareWFBotComponents.Height, mNotchSquareWFBotComponents.Radius } );

			AddSquareNotch( 0, mNotchSquareWFBotComponents );

			//---------------
			// BotFlangeTop_Full (90 degree cut)
			mBuildCopePattern = new CopePattern( IDNotchSquareBotFlangeTop_Full_I, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesI, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None );

			// Full-depth flange variant: both web faces are cut through along a full-span vertical
			// line, and the two opposing flange profiles are cut through.
			mBuildCopePattern.AddProfilePattern( new ProfilePattern( FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown ) );
			mBuildCopePattern.AddProfilePattern( new ProfilePattern( FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown ) );
			
			mBuildCopePattern.AddProfilePattern( mNotchSquareBFTopProfileCutThrough );
			mBuildCopePattern.AddProfilePattern( mNotchSquareTFBotProfileCutThrough );
			
			mBuildCopePattern.AddEdgeComponents( new string[] { mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius } );

			// The same match delegate, with the same arguments (both flange faces and 0), is added
			// to every full-depth and partial flange pattern in this method, but not to the
			// flange-only ones.
			mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType> { FaceType.BotFlange, FaceType.TopFlange, 0 } );
			
			// An offset of 0.5 makes the default Span_1_0 0.7 instead of 0.2.
			AddSquareNotch( 0.5, mNotchSquareBFTopComponents );
	
			//---------------
			// BotFlangeBot_Full (90 degree cut)
			mBuildCopePattern = new CopePattern( IDNotchSquareBotFlangeBot_Full_I, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesI, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None );

			mBuildCopePattern.AddProfilePattern( new ProfilePattern( FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown ) );
			mBuildCopePattern.AddProfilePattern( new ProfilePattern( FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown ) );
			
			mBuildCopePattern.AddProfilePattern( mNotchSquareBFBotProfileCutThrough );
			mBuildCopePattern.AddProfilePattern( mNotchSquareTFTopProfileCutThrough );
			
			mBuildCopePattern.AddEdgeComponents( new string[] { mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius } );

			mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType> { FaceType.BotFlange, FaceType.TopFlange, 0 } );
			
			AddSquareNotch( 0.5, mNotchSquareBFBotComponents );
	
			//-----------
			// 3WayBotFlangeTopPartial (<90 degree cut)
			mBuildCopePattern = new CopePattern( IDNotchSquareBotFlangeTop_Partial_I, CutTypeFlags.CornerNotchSquarePartialDepth, mProfilesI, mSidesLeftRight, FaceType.BotFlange, CopePattern.Flags.None );

			mBuildCopePattern.AddProfilePattern( mNotchSquareBFTopProfile );
			mBuildCopePattern.AddProfilePattern( mNotchSquareWFBotProfileCutThrough );
			mBuildCopePattern.AddProfilePattern( mNotchSquareWRTopProfileCutThrough );
			
			mBuildCopePattern.AddEdgeComponents( new string[] { mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius } );
			// The depth-axis set comes from the web-front bottom components, and it is also the
			// depth-axis argument passed to AddSquareNotchPartialDepth below.
			mBuildCopePattern.AddEdgeComponents( new string[] { mDepthAxisNotchSquareWFBotComponents.Width, mDepthAxisNotchSquareWFBotComponents.Height, mDepthAxisNotchSquareWFBotComponents.Radius } );
			
			mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType> { FaceType.BotFlange, FaceType.TopFlange, 0 } );

			AddSquareNotchPartialDepth( 0.5, mNotchSquareBFTopComponents, mDepthAxisNotchSquareWFBotComponents );

			//---------
			// 3WayBotFlangeBot (<90 degree cut)
			mBuildCopePattern = new CopePattern( IDNotchSquareBotFlangeBot_Partial_I, CutTypeFlags.CornerNotchSquarePartialDepth, mProfilesI, mSidesLeftRight, FaceType.BotFlange, CopePattern.Flags.None );

			mBuildCopePattern.AddProfilePattern( mNotchSquareBFBotProfile );
			mBuildCopePattern.AddProfilePattern( mNotchSquareWFBotProfileCutThrough );
			mBuildCopePattern.AddProfilePattern( mNotchSquareWRTopProfileCutThrough );
			
			mBuildCopePattern.AddEdgeComponents( new string[] { mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius } );
			// Both bottom-flange partial patterns take their depth-axis set from the web-front
			// bottom components; the top-flange pair below uses the web-front top components.
			mBuildCopePattern.AddEdgeComponents( new string[] { mDepthAxisNotchSquareWFBotComponents.Width, mDepthAxisNotchSquareWFBotComponents.Height, mDepthAxisNotchSquareWFBotComponents.Radius } );
			
			mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType> { FaceType.BotFlange, FaceType.TopFlange, 0 } );

			AddSquareNotchPartialDepth( 0.5, mNotchSquareBFBotComponents, mDepthAxisNotchSquareWFBotComponents );

			//---------
			// 3WayTopFlangeTop (<90 degree cut)
			mBuildCopePattern = new CopePattern( IDNotchSquareTopFlangeTop_Partial_I, CutTypeFlags.CornerNotchSquarePartialDepth, mProfilesI, mSidesLeftRight, FaceType.TopFlange, CopePattern.Flags.None );

			mBuildCopePattern.AddProfilePattern( mNotchSquareTFTopProfile );
			mBuildCopePattern.AddProfilePattern( mNotchSquareWFTopProfileCutThrough );
			mBuildCopePattern.AddProfilePattern( mNotchSquareWRBotProfileCutThrough );
			
			mBuildCopePattern.AddEdgeComponents( new string[] { mNotchSquareTFTopComponents.Width, mNotchSquareTFTopComponents.Height, mNotchSquareTFTopComponents.Radius } );
			// The depth-axis set is taken from the web-front top components, matching the
			// web-front top profile cut just above.
			mBuildCopePattern.AddEdgeComponents( new string[] { mDepthAxisNotchSquareWFTopComponents.Width, mDepthAxisNotchSquareWFTopComponents.Height, mDepthAxisNotchSquareWFTopComponents.Radius } );
			
			mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType> { FaceType.BotFlange, FaceType.TopFlange, 0 } );

			AddSquareNotchPartialDepth( 0.5, mNotchSquareTFTopComponents, mDepthAxisNotchSquareWFTopComponents );

			//---------
			// 3WayTopFlangeBot (<90 degree cut)
			mBuildCopePattern = new CopePattern( IDNotchSquareTopFlangeBot_Partial_I, CutTypeFlags.CornerNotchSquarePartialDepth, mProfilesI, mSidesLeftRight, FaceType.TopFlange, CopePattern.Flags.None );

			mBuildCopePattern.AddProfilePattern( mNotchSquareTFBotProfile );
			mBuildCopePattern.AddProfilePattern( mNotchSquareWFTopProfileCutThrough );
			mBuildCopePattern.AddProfilePattern( mNotchSquareWRBotProfileCutThrough );
			
			mBuildCopePattern.AddEdgeComponents( new string[] { mNotchSquareTFBotComponents.Width, mNotchSquareTFBotComponents.Height, mNotchSquareTFBotComponents.Radius } );
			mBuildCopePattern.AddEdgeComponents( new string[] { mDepthAxisNotchSquareWFTopComponents.Width, mDepthAxisNotchSquareWFTopComponents.Height, mDepthAxisNotchSquareWFTopComponents.Radius } );
			
			mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType> { FaceType.BotFlange, FaceType.TopFlange, 0 } );

			AddSquareNotchPartialDepth( 0.5, mNotchSquareTFBotComponents, mDepthAxisNotchSquareWFTopComponents );

			//----------
			// BotFlangeOnlyTop
			mBuildCopePattern = new CopePattern( IDNotchSquareBotFlangeOnlyTop_I, CutTypeFlags.CornerNotchSquare, mProfilesI, mSidesLeftRight, FaceType.BotFlange, CopePattern.Flags.None );

			// Flange-only variant: one non-cut-through flange profile, no web cuts and no match
			// delegate, with the default height unshifted (offset 0).
			mBuildCopePattern.AddProfilePattern( mNotchSquareBFTopProfile );
			
			mBuildCopePattern.AddEdgeComponents( new string[] { mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius } );

			AddSquareNotch( 0, mNotchSquareBFTopComponents );

			//---------- 
			// BotFlangeOnlyBot
			mBuildCopePattern = new CopePattern( IDNotchSquareBotFlangeOnlyBot_I, CutTypeFlags.CornerNotchSquare, mProfilesI, mSidesLeftRight, FaceType.BotFlange, CopePattern.Flags.None );
			
			mBuildCopePattern.AddProfilePattern( mNotchSquareBFBotProfile );
		
			mBuildCopePattern.AddEdgeComponents( new string[] { mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius } );

			AddSquareNotch( 0, mNotchSquareBFBotComponents );

			//-----------
			// TopFlangeOnlyTop
			mBuildCopePattern = new CopePattern( IDNotchSquareTopFlangeOnlyTop_I, CutTypeFlags.CornerNotchSquare, mProfilesI, mSidesLeftRight, FaceType.TopFlange, CopePattern.Flags.None );

			// Same flange-only shape on the top flange, built from the top-flange top profile and
			// components.
			mBuildCopePattern.AddProfilePattern( mNotchSquareTFTopProfile );
			
			mBuildCopePattern.AddEdgeComponents( new string[] { mNotchSquareTFTopComponents.Width, mNotchSquareTFTopComponents.Height, mNotchSquareTFTopComponents.Radius } );

			AddSquareNotch( 0, mNotchSquareTFTopComponents );

			//---------- 
			// TopFlangeOnlyBot
			mBuildCopePattern = new CopePattern( IDNotchSquareTopFlangeOnlyBot_I, CutTypeFlags.CornerNotchSquare, mProfilesI, mSidesLeftRight, FaceType.TopFlange, CopePattern.Flags.None );
			
			// The last flange-only variant, on the top flange's bottom span.
			mBuildCopePattern.AddProfilePattern( mNotchSquareTFBotProfile );
		
			mBuildCopePattern.AddEdgeComponents( new string[] { mNotchSquareTFBotComponents.Width, mNotchSquareTFBotComponents.Height, mNotchSquareTFBotComponents.Radius } );

			AddSquareNotch( 0, mNotchSquareTFBotComponents );
		}
	}
}
