/*
 * Builds and queries a library of cope patterns for a CAM program. BuildLibrary first fills shared
 * fields: line and arc edge limits, the EdgePatterns made from them, and ordered lists of coping
 * faces. It then runs the component builders and the pattern-library builders, which can read
 * those fields. Patterns are stored in mLibrary keyed by ID, and the Get helpers search it. The
 * DelegateMatch_ methods all take the same arguments: the extracted edges per face, the candidate
 * pattern, the cope, its side and extra parameters. The bevel helpers name bevel edge components,
 * bound bevel variables and push their values into diagram components.
 */
using System;
using System.Collections.Generic;
using Geometry = TALLENEX.Applications.Cam.Geometry;

namespace TALLENEX.Applications.Cam
{
	public partial class CopeLibrary
	{
		#region Edge Limits
		public void BuildLibrary()
		{
			// Used by the straight-line edge patterns and to set the min and max line limits 0.01
			// inside ±90 and either side of 0.
			const double toleranceMid = 0.01; // Pretty tight because there are some potential edges between lines.
			// Zero tolerance for the line patterns whose limits are already placed toleranceMid
			// inside the axis angles.
			const double toleranceOuter = 0.0;
			const double toleranceArcs = 0.1;

			#region Build Edge Limits
			// The exact-angle limits (180, ±90, 0) feed the vertical and horizontal line patterns
			// below. The Min/Max pairs straddle the same angles by toleranceMid, so Minus90Max is
			// -89.99 and Plus90Min is 89.99.
			mEdgeAngleLimit180 = new LineEdgeLimit(180d);
			mEdgeAngleLimitPlus90 = new LineEdgeLimit(90d);
			mEdgeAngleLimitMinus90 = new LineEdgeLimit(-90d);
			mEdgeAngleLimitZero = new LineEdgeLimit(0d);
			mEdgeAngleLimitPlus90Min = new LineEdgeLimit(90d-toleranceMid);
			mEdgeAngleLimitPlus90Max = new LineEdgeLimit(90d+toleranceMid);
			mEdgeAngleLimitMinus90Min = new LineEdgeLimit(-90d-toleranceMid);
			mEdgeAngleLimitMinus90Max = new LineEdgeLimit(-90d+toleranceMid);
			mEdgeAngleLimitZeroMin = new LineEdgeLimit(0d-toleranceMid);
			mEdgeAngleLimitZeroMax = new LineEdgeLimit(0d+toleranceMid);
			
			mEdgeAngleLimitZero = new LineEdgeLimit(0d);
			
			// Each line pattern passes the same limit twice, so these accept a single direction
			// within toleranceMid. For example, VerticalUp takes 180 and 180 with a tolerance of
			// 0.01.
			mEdgeLineVerticalUp = new EdgePattern(mEdgeAngleLimit180, mEdgeAngleLimit180, toleranceMid);
			mEdgeLineVerticalDown = new EdgePattern(mEdgeAngleLimitZero, mEdgeAngleLimitZero, toleranceMid);
			mEdgeLineHorizLeft = new EdgePattern(mEdgeAngleLimitMinus90, mEdgeAngleLimitMinus90, toleranceMid);
			mEdgeLineHorizRight = new EdgePattern(mEdgeAngleLimitPlus90, mEdgeAngleLimitPlus90, toleranceMid);
			// The band patterns use the Min/Max limits with zero tolerance. Any runs from -89.99
			// to 89.99, SkewLeft from -89.99 to -0.01 and SkewRight from 0.01 to 89.99. This keeps
			// the two skew bands off the exact 0 direction.
			mEdgeLineAny = new EdgePattern(mEdgeAngleLimitMinus90Max, mEdgeAngleLimitPlus90Min, toleranceOuter);
			mEdgeLineSkewLeft = new EdgePattern(mEdgeAngleLimitMinus90Max, mEdgeAngleLimitZeroMin, toleranceOuter);
			mEdgeLineSkewRight = new EdgePattern(mEdgeAngleLimitZeroMax, mEdgeAngleLimitPlus90Min, toleranceOuter);
			
			// Every stored arc limit is the mirrored clone from CloneAndMirrorY, not the limit
			// built from the listed angles. Each quadrant runs from one axis angle to the next, in
			// the stated direction.
			mArcEdgeLimitBRQuadrantCW = new ArcEdgeLimit(0d, 270d, Geometry.CurveDirection.Clockwise).CloneAndMirrorY();
			mArcEdgeLimitBLQuadrantCW = new ArcEdgeLimit(270d, 180d, Geometry.CurveDirection.Clockwise).CloneAndMirrorY();
			mArcEdgeLimitTLQuadrantCW = new ArcEdgeLimit(180d, 90d, Geometry.CurveDirection.Clockwise).CloneAndMirrorY();
			mArcEdgeLimitTRQuadrantCW = new ArcEdgeLimit(90d, 0d, Geometry.CurveDirection.Clockwise).CloneAndMirrorY();
			
			// 2008-10-1: Updated  to 180 instead of 181
			mArcEdgeLimitBRQuadrantCWRathole = new ArcEdgeLimit(90d, 180d, Geometry.CurveDirection.Clockwise).CloneAndMirrorY();
			// Each rathole limit uses the angles of the diagonally opposite quadrant in swapped
			// order. For example, BL rathole CW is (0, 90) while TR CW is (90, 0).
			mArcEdgeLimitBLQuadrantCWRathole = new ArcEdgeLimit(0d, 90d, Geometry.CurveDirection.Clockwise).CloneAndMirrorY();
			mArcEdgeLimitTLQuadrantCWRathole = new ArcEdgeLimit(270d, 0d, Geometry.CurveDirection.Clockwise).CloneAndMirrorY();
			mArcEdgeLimitTRQuadrantCWRathole = new ArcEdgeLimit(180d, 270d, Geometry.CurveDirection.Clockwise).CloneAndMirrorY();
			
			// The anticlockwise quadrants use the same angle pairs as the clockwise ones,
			// reversed. For example, BR is (270, 0) here and (0, 270) clockwise.
			mArcEdgeLimitBRQuadrantACW = new ArcEdgeLimit(270d, 0d, Geometry.CurveDirection.AntiClockwise).CloneAndMirrorY();
			mArcEdgeLimitBLQuadrantACW = new ArcEdgeLimit(180d, 270d, Geometry.CurveDirection.AntiClockwise).CloneAndMirrorY();
			mArcEdgeLimitTLQuadrantACW = new ArcEdgeLimit(90d, 180d, Geometry.CurveDirection.AntiClockwise).CloneAndMirrorY();
			mArcEdgeLimitTRQuadrantACW = new ArcEdgeLimit(0d, 90d, Geometry.CurveDirection.AntiClockwise).CloneAndMirrorY();
			
			// 2008-10-1: Updated for consistancy and to 180 instead of 181
			mArcEdgeLimitBRQuadrantACWRathole = new ArcEdgeLimit(180d, 90d, Geometry.CurveDirection.AntiClockwise).CloneAndMirrorY();
			// The same swap rule as the clockwise ratholes applies: BL rathole ACW (90, 0) pairs
			// with TR ACW (0, 90).
			mArcEdgeLimitBLQuadrantACWRathole = new ArcEdgeLimit(90d, 0d, Geometry.CurveDirection.AntiClockwise).CloneAndMirrorY();
			mArcEdgeLimitTLQuadrantACWRathole = new ArcEdgeLimit(0d, 270d, Geometry.CurveDirection.AntiClockwise).CloneAndMirrorY();
			mArcEdgeLimitTRQuadrantACWRathole = new ArcEdgeLimit(270d, 180d, Geometry.CurveDirection.AntiClockwise).CloneAndMirrorY();
			
			// Half-circle limits span 180 degrees each. The right half clockwise runs from 90 to
			// 270, and the anticlockwise version reverses it.
			mArcEdgeLimitRHalfCW = new ArcEdgeLimit(90d, 270d, Geometry.CurveDirection.Clockwise).CloneAndMirrorY();
			mArcEdgeLimitLHalfCW = new ArcEdgeLimit(270d, 90d, Geometry.CurveDirection.Clockwise).CloneAndMirrorY();
			mArcEdgeLimitTHalfCW = new ArcEdgeLimit(180d, 0d, Geometry.CurveDirection.Clockwise).CloneAndMirrorY();
			mArcEdgeLimitBHalfCW = new ArcEdgeLimit(0d, 180d, Geometry.CurveDirection.Clockwise).CloneAndMirrorY();

			mArcEdgeLimitRHalfACW = new ArcEdgeLimit(270d, 90d, Geometry.CurveDirection.AntiClockwise).CloneAndMirrorY();
			mArcEdgeLimitLHalfACW = new ArcEdgeLimit(90d, 270d, Geometry.CurveDirection.AntiClockwise).CloneAndMirrorY();
			mArcEdgeLimitTHalfACW = new ArcEdgeLimit(0d, 180d, Geometry.CurveDirection.AntiClockwise).CloneAndMirrorY();
			mArcEdgeLimitBHalfACW = new ArcEdgeLimit(180d, 0d, Geometry.CurveDirection.AntiClockwise).CloneAndMirrorY();
			
			// Each single-quadrant arc pattern uses the same limit for both ends, with the looser
			// arc tolerance of 0.1.
			mArcEdgeBLQuadrantCW = new EdgePattern(mArcEdgeLimitBLQuadrantCW, mArcEdgeLimitBLQuadrantCW, toleranceArcs);
			mArcEdgeBRQuadrantCW = new EdgePattern(mArcEdgeLimitBRQuadrantCW, mArcEdgeLimitBRQuadrantCW, toleranceArcs);
			mArcEdgeTLQuadrantCW = new EdgePattern(mArcEdgeLimitTLQuadrantCW, mArcEdgeLimitTLQuadrantCW, toleranceArcs);
			mArcEdgeTRQuadrantCW = new EdgePattern(mArcEdgeLimitTRQuadrantCW, mArcEdgeLimitTRQuadrantCW, toleranceArcs);

			mArcEdgeBLQuadrantACW = new EdgePattern(mArcEdgeLimitBLQuadrantACW, mArcEdgeLimitBLQuadrantACW, toleranceArcs);
			mArcEdgeBRQuadrantACW = new EdgePattern(mArcEdgeLimitBRQuadrantACW, mArcEdgeLimitBRQuadrantACW, toleranceArcs);
			mArcEdgeTLQuadrantACW = new EdgePattern(mArcEdgeLimitTLQuadrantACW, mArcEdgeLimitTLQuadrantACW, toleranceArcs);
			mArcEdgeTRQuadrantACW = new EdgePattern(mArcEdgeLimitTRQuadrantACW, mArcEdgeLimitTRQuadrantACW, toleranceArcs);

			mArcEdgeBLQuadrantCWRathole = new EdgePattern(mArcEdgeLimitBLQuadrantCWRathole, mArcEdgeLimitBLQuadrantCWRathole, toleranceArcs);
			mArcEdgeBRQuadrantCWRathole = new EdgePattern(mArcEdgeLimitBRQuadrantCWRathole, mArcEdgeLimitBRQuadrantCWRathole, toleranceArcs);
			mArcEdgeTLQuadrantCWRathole = new EdgePattern(mArcEdgeLimitTLQuadrantCWRathole, mArcEdgeLimitTLQuadrantCWRathole, toleranceArcs);
			mArcEdgeTRQuadrantCWRathole = new EdgePattern(mArcEdgeLimitTRQuadrantCWRathole, mArcEdgeLimitTRQuadrantCWRathole, toleranceArcs);

			mArcEdgeBLQuadrantACWRathole = new EdgePattern(mArcEdgeLimitBLQuadrantACWRathole, mArcEdgeLimitBLQuadrantACWRathole, toleranceArcs);
			mArcEdgeBRQuadrantACWRathole = new EdgePattern(mArcEdgeLimitBRQuadrantACWRathole, mArcEdgeLimitBRQuadrantACWRathole, toleranceArcs);
			mArcEdgeTLQuadrantACWRathole = new EdgePattern(mArcEdgeLimitTLQuadrantACWRathole, mArcEdgeLimitTLQuadrantACWRathole, toleranceArcs);
			mArcEdgeTRQuadrantACWRathole = new EdgePattern(mArcEdgeLimitTRQuadrantACWRathole, mArcEdgeLimitTRQuadrantACWRathole, toleranceArcs);
    		
			// Each half pattern is built from two adjacent quadrant limits, given in the order the
			// arc passes through them. For example, the clockwise left half goes from BL to TL.
			mArcEdgeLHalfOppositeQuadrantsCW = new EdgePattern(mArcEdgeLimitBLQuadrantCW, mArcEdgeLimitTLQuadrantCW, toleranceArcs);
			mArcEdgeRHalfOppositeQuadrantsCW = new EdgePattern(mArcEdgeLimitTRQuadrantCW, mArcEdgeLimitBRQuadrantCW, toleranceArcs);
			mArcEdgeTHalfOppositeQuadrantsCW = new EdgePattern(mArcEdgeLimitTLQuadrantCW, mArcEdgeLimitTRQuadrantCW, toleranceArcs);
			mArcEdgeBHalfOppositeQuadrantsCW = new EdgePattern(mArcEdgeLimitBRQuadrantCW, mArcEdgeLimitBLQuadrantCW, toleranceArcs);

			mArcEdgeLHalfOppositeQuadrantsACW = new EdgePattern(mArcEdgeLimitTLQuadrantACW, mArcEdgeLimitBLQuadrantACW, toleranceArcs);
			mArcEdgeRHalfOppositeQuadrantsACW = new EdgePattern(mArcEdgeLimitBRQuadrantACW, mArcEdgeLimitTRQuadrantACW, toleranceArcs);
			mArcEdgeTHalfOppositeQuadrantsACW = new EdgePattern(mArcEdgeLimitTRQuadrantACW, mArcEdgeLimitTLQuadrantACW, toleranceArcs);
			mArcEdgeBHalfOppositeQuadrantsACW = new EdgePattern(mArcEdgeLimitBLQuadrantACW, mArcEdgeLimitBRQuadrantACW, toleranceArcs);
			
			#region Cope Axes
			// The two all-faces lists differ only in order. The first entry matters, because
			// DelegateMatch_MustBeSymetricalInYaxis checks symmetry on CopingAxes[0] alone.
			mCopingAxisAll_WebFirst = new List<FaceType>(new FaceType[] {FaceType.WebFront, FaceType.WebRear, FaceType.BotFlange, FaceType.TopFlange});
			mCopingAxisAll_FlangesFirst = new List<FaceType>(new FaceType[] {FaceType.BotFlange, FaceType.TopFlange, FaceType.WebFront, FaceType.WebRear});
			
			mCopingAxisBotFlangeAndWebFront = new List<FaceType>(new FaceType[] {FaceType.BotFlange, FaceType.WebFront});
			mCopingAxisBotFlangeAndWebRear = new List<FaceType>(new FaceType[] {FaceType.BotFlange, FaceType.WebRear});
			mCopingAxisTopFlangeAndWebFront = new List<FaceType>(new FaceType[] {FaceType.TopFlange, FaceType.WebFront});
			mCopingAxisTopFlangeAndWebRear = new List<FaceType>(new FaceType[] {FaceType.TopFlange, FaceType.WebRear});

			mCopingAxisFlanges = new List<FaceType>(new FaceType[] {FaceType.BotFlange, FaceType.TopFlange});
			// Holds the same faces as mCopingAxisFlanges, in the reverse order, so the top flange
			// comes first.
			mCopingAxisFlangesTopFirst = new List<FaceType>(new FaceType[] {FaceType.TopFlange, FaceType.BotFlange});
			mCopingAxisWeb = new List<FaceType>(new FaceType[] {FaceType.WebFront, FaceType.WebRear});

			#endregion
			#endregion

			#region Build Component Libraries
			// Component builders run before the pattern-library builders, and all of them run
			// after the shared limits, patterns and axis lists above have been assigned.
			BuildNotchSquareCornerComponents();
			BuildNotchSquareCornerRatholeComponents();
			BuildNotchSquareCentreComponents();
			BuildNotchSquareCentreRatholeComponents();
			BuildNotchChamferedCornerComponents();
			BuildNotchSquareMidComponents();
			BuildNotchSquareMidRatholeComponents();
			BuildRoundedCornerComponents();
			#endregion

			#region Build Pattern Libraries
			BuildMitreLibrary();
			BuildFicepLibrary();
			BuildNotchSquareCentreLibrary();
			BuildNotchSquareCentreRatholeLibrary();
			BuildHadFabLibrary();
			BuildBevelledDoubleChamferLibrary();
			BuildNotchSquareCornerLibrary();
			BuildNotchSquareCornerRatholeLibrary();
			BuildNotchChamferedCornerLibrary();
			BuildRoundedCornerLibrary();
			BuildNotchSquareMidLibrary();
			BuildNotchSquareMidRatholeLibrary();
			BuildNoneLibrary();
			BuildDeprecatedLibrary();
			BuildHangingVShapeLibrary();
			BuildUnknownLibrary();
			BuildTestLibrary();
			#endregion
		}
		#endregion

		/// <summary>
		/// Keys the pattern by its ID. Dictionary.Add throws if that ID is already present or is
		/// null.
		/// </summary>
		public void AddPattern(CopePattern pattern)
		{
			mLibrary.Add(pattern.ID, pattern);
		}		

		/// <summary>
		/// Returns null when no pattern has this ID, so callers must check the result.
		/// </summary>
		public CopePattern GetPattern(String name)
		{
			CopePattern pattern = null;
			if(mLibrary.ContainsKey(name)) 
			{
				pattern = mLibrary[name];
			}
			return pattern;
		}

		#region Pattern Helper Methods

		/// <summary>
		/// Scans the library for the first none-cut pattern that implements the face and span.
		/// Dictionary enumeration order decides which one wins when several qualify. Returns null
		/// if none does.
		/// </summary>
		public CopePattern GetNoneCutPatternFor(FaceType face, CopeSpan span)
		{
			CopePattern pattern = null;
			foreach(CopePattern candidate in mLibrary.Values)
			{
				if(candidate.IsNoneCutPattern())
				{
					if(candidate.ImplementsFaceAndSpan(face, span, true))
					{
						pattern = candidate; 
						break;
					}
				}
			}
			return pattern;
		}

		/// <summary>
		/// Looks for a mitre pattern that supports the shape and implements the face over the full
		/// span. It returns the first hit in enumeration order, or null.
		/// </summary>
		public CopePattern GetMitreCutPatternFor(ShapeType shapeType, FaceType face)
		{
			CopePattern pattern = null;
			foreach(CopePattern candidate in mLibrary.Values)
			{
				if(candidate.IsMitreCutPattern() && candidate.SupportsShapeType(shapeType))
				{
					if(candidate.ImplementsFaceAndSpan(face, CopeSpan.Full, true))
					{
						pattern = candidate; 
						break;
					}
				}
			}
			return pattern;
		}

		/// <summary>
		/// Searches like GetNoneCutPatternFor, but for unknown-cut patterns. Returns null when
		/// nothing matches.
		/// </summary>
		public CopePattern GetUnknownCutPatternFor(FaceType face, CopeSpan span)
		{
			CopePattern pattern = null;
			foreach(CopePattern candidate in mLibrary.Values)
			{
				if(candidate.IsUnknownCutPattern())
				{
					if(candidate.ImplementsFaceAndSpan(face, span, true))
					{
						pattern = candidate; 
						break;
					}
				}
			}
			return pattern;
		}

		/// <summary>
		/// Returns the library dictionary itself, so any change a caller makes to it changes the
		/// library.
		/// </summary>
		public Dictionary<String, CopePattern> GetAllPatterns()
		{
			return mLibrary;
		}
		
		#endregion

		#region Delegates
		/// <summary>
		/// Returns false for every input, so a pattern using this delegate never passes this check.
		/// </summary>
		public bool DelegateMatch_Never(Dictionary<FaceType,List<Geometry.Edge2D>> extractedCopeEdges, CopePattern copePattern, Cope cope, CopeSide copeSide, List<ValueType> delegateParams)
		{
			return false;
		}

		/// <summary>
		/// Needs at least one count, and every count must be zero. If no face or inner plate was
		/// tested, the list is empty and the result is false, not true.
		/// </summary>
		public bool DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate(Dictionary<FaceType,List<Geometry.Edge2D>> extractedCopeEdges, CopePattern copePattern, Cope cope, CopeSide copeSide, List<ValueType> delegateParams)
		{
			List<int> numIntersectionsToInnerPlateForEdgeOnFace = GetNumIntersectionsToInnerPlateForEdgeOnFaces(extractedCopeEdges, copePattern, cope, copeSide, delegateParams);

			bool delMatched = (numIntersectionsToInnerPlateForEdgeOnFace.Count > 0);
			foreach(int numIntersectionsToInnerPlateThisInner in numIntersectionsToInnerPlateForEdgeOnFace)
				delMatched &= (numIntersectionsToInnerPlateThisInner == 0);
			return delMatched;
		}

		public bool DelegateMatch_EdgeIntersectsAnyFaceOfAnyInnerPlate(Dictionary<FaceType,List<Geometry.Edge2D>> extractedCopeEdges, CopePattern copePattern, Cope cope, CopeSide copeSide, List<ValueType> delegateParams)
		{
			// The delegate is given the face and the number of edges from the right edge on that face that should intersect the inner plates
			List<int> numIntersectionsToInnerPlateForEdgeOnFace = GetNumIntersectionsToInnerPlateForEdgeOnFaces(extractedCopeEdges, copePattern, cope, copeSide, delegateParams);
			// This is true when the edge crosses at least one face of any inner plate tested,
			// because the list holds one count per plate, zeros included.
			bool match = false;
			foreach(int numIntersectionsToInnerPlateThisInner in numIntersectionsToInnerPlateForEdgeOnFace)
				match |= (numIntersectionsToInnerPlateThisInner > 0);
			return match;
		}

		/// <summary>
		/// True only when some plate reports exactly two face intersections. A count of 1 or 3 does
		/// not qualify.
		/// </summary>
		public bool DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate(Dictionary<FaceType,List<Geometry.Edge2D>> extractedCopeEdges, CopePattern copePattern, Cope cope, CopeSide copeSide, List<ValueType> delegateParams)
		{
			// The delegate is given the face and the number of edges from the right edge on that face that should intersect the inner plates
			List<int> numIntersectionsToInnerPlateForEdgeOnFace = GetNumIntersectionsToInnerPlateForEdgeOnFaces(extractedCopeEdges, copePattern, cope, copeSide, delegateParams);
			bool match = false;
			foreach(int numIntersectionsToInnerPlateThisInner in numIntersectionsToInnerPlateForEdgeOnFace)
			{
				if(numIntersectionsToInnerPlateThisInner == 2)
				{
					match = true;
					break;
				}
			}
			return match;
		}

		public bool DelegateMatch_AnyVertexMustSitOnLeftOrRightSideOfPiece(Dictionary<FaceType,List<Geometry.Edge2D>> extractedCopeEdges, CopePattern copePattern, Cope cope, CopeSide copeSide, List<ValueType> delegateParams)
		{
			// Extended matching: Want to see wether any of the X points of any edge that's a part of the cope 
			// pattern are sitting on the left or right side of the piece, by just checking their X position.

			PieceView pieceView = cope.PieceView;
			// Counts the faces that could be tested and those with a vertex on the cope end. The
			// result is true only when the two counts are equal.
			int numFacesChecked = 0;
			int numFacesMatched = 0;
			if(pieceView != null)
			{
				// The left cope sits at X = 0. Any other side is tested against the piece length.
				double copeEdgeX = (copeSide == CopeSide.Left)?(0):(pieceView.PieceLength);
				foreach(FaceType face in Cope.AllFaces)
				{
					// Web faces are always considered. Flange faces are considered only when the
					// piece has flanges.
					if(!((face == FaceType.WebFront || face == FaceType.WebRear) || (pieceView.HasFlanges() && (face == FaceType.TopFlange || face == FaceType.BotFlange)))) continue;
					if(copePattern.CopingAxes.Contains(face))
					{
						if(extractedCopeEdges.ContainsKey(face) && copePattern.ProfilePatterns.ContainsKey(face))
						{
							bool edgeSittingOnEnd = false;
							List<Geometry.Edge2D> edges = extractedCopeEdges[face];
							foreach(Geometry.Edge2D edge in edges)
							{
								// Checks both ends of each edge against the cope-end X. It stops
								// at the first edge that touches, since one touching vertex is
								// enough for this face.
								edgeSittingOnEnd |= PosWithinEndOfPieceTolerence(edge.StartVertex.Position.X, copeEdgeX);
								edgeSittingOnEnd |= PosWithinEndOfPieceTolerence(edge.EndVertex.Position.X, copeEdgeX);
								if(edgeSittingOnEnd) break;
							}
							numFacesChecked++;
							if (edgeSittingOnEnd) numFacesMatched++;
						}
					}
				}
			}

			// Also true when no face was checked, including when the cope has no piece view.
			return (numFacesMatched == numFacesChecked);
		}

		public bool DelegateMatch_MustBeSymetricalInYaxis(Dictionary<FaceType,List<Geometry.Edge2D>> extractedCopeEdges, CopePattern copePattern, Cope cope, CopeSide copeSide, List<ValueType> delegateParams)
		{
			// Starts as true, so a missing piece view, or no edges on the first coping face,
			// counts as symmetrical.
			bool matches = true;
			
			PieceView pieceView = cope.PieceView;
			if(pieceView != null)
			{
				// Only the first coping axis is checked, and CopingAxes must have at least one
				// entry.
				FaceType face = copePattern.CopingAxes[0];
				if(extractedCopeEdges.ContainsKey(face))
				{
					const double ACCURACY = 0.02;
					double profileHeight = pieceView.GetProfileView(face).ProfileSize.Y;
					List<Geometry.Edge2D> edges = extractedCopeEdges[face];
					// The number of mirrored pairs is the edge count with its low bit cleared,
					// then halved. For 5 edges, n = 2: edges 0 and 4 are compared, then 1 and 3.
					int n = (edges.Count&0xFFFE) / 2;
					for(int i=0;i<n;i++)
					{
						Geometry.Edge2D edgeA = edges[i].Clone();
						// Pairs edges from both ends of the list, so the edge order must run
						// across the profile.
						Geometry.Edge2D edgeB = edges[edges.Count-1-i].Clone();
						// Before we can see if they differ, we need to flip one of the edges since they are mirrored in pre-pos
						edgeB.FlipInProfileY(profileHeight);

						// Needed to check if both edges are of the same type, since comparison of different edge types
						// was resulting in false positives of symmetry
						if (!(((edgeA as Geometry.ArcEdge2D) != null) == ((edgeB as Geometry.ArcEdge2D) != null)))
						{
							matches = false;
							break;
						}
						
						// Start is compared with start and end with end, after the flip. Either
						// gap over 0.02 breaks symmetry.
						double sp = (edgeA.StartVertex.Position - edgeB.StartVertex.Position).Length();
						double ep = (edgeA.EndVertex.Position - edgeB.EndVertex.Position).Length();
						if (sp > ACCURACY || ep > ACCURACY)
						{
							matches = false;
							break;
						}
					}
					// With an odd count, the middle edge has no partner. It must match its own
					// flip about the profile height. For 5 edges, this is edge 2.
					if (matches && ((edges.Count&1)==1))
					{	// Middle edge
						Geometry.Edge2D edge = edges[n].Clone();
						Geometry.Edge2D edgeClone = edges[n].Clone();
						edgeClone.FlipInProfileY(profileHeight);
						double sp = (edge.StartVertex.Position - edgeClone.StartVertex.Position).Length();
						double ep = (edge.EndVertex.Position - edgeClone.EndVertex.Position).Length();
						if (sp > ACCURACY || ep > ACCURACY)
							matches = false;
					}
				}
			}
			return matches;
		}

		public bool DelegateMatch_CopingAxisEdgesMustCutThrough(Dictionary<FaceType,List<Geometry.Edge2D>> extractedCopeEdges, CopePattern copePattern, Cope cope, CopeSide copeSide, List<ValueType> delegateParams)
		{
			// The edges on a coping face, mirrored across the profile, must match the edges on the face that shares it.
			PieceView pieceView = cope.PieceView;
			// A face counts as checked when it is a coping axis with both extracted edges and a
			// profile pattern. It counts as matched only if its flipped edges line up with its
			// shared face.
			int numFacesChecked = 0;
			int numFacesMatched = 0;
			if(pieceView != null)
			{
				// Only WebFront and BotFlange start a check. Their paired faces are reached
				// through GetSharedFaceType.
				List<FaceType> facesToCheck = new List<FaceType>(new FaceType[] {FaceType.WebFront, FaceType.BotFlange});
				foreach(FaceType face in facesToCheck)
				{
					if(copePattern.CopingAxes.Contains(face) && extractedCopeEdges.ContainsKey(face) && copePattern.ProfilePatterns.ContainsKey(face))
					{
						numFacesChecked++;
						FaceType sharedFace = FaceTypeFunctions.GetSharedFaceType(face);
						// If the shared face is missing from the axes, the edges or the profile
						// patterns, the face stays checked but unmatched, so the result is false.
						if(copePattern.CopingAxes.Contains(sharedFace) && extractedCopeEdges.ContainsKey(sharedFace) && copePattern.ProfilePatterns.ContainsKey(sharedFace))
						{
							bool cutsThrough = false;
							double profileHeight = pieceView.GetProfileView(face).ProfileSize.Y;
							List<Geometry.Edge2D> flippedEdges = new List<Geometry.Edge2D>();
							foreach(Geometry.Edge2D edge in extractedCopeEdges[face])
							{
								Geometry.Edge2D flippedEdge = edge.Clone();
								// Each edge is flipped about this face's profile height. The list
								// is then reversed so the order lines up with the shared face's
								// edges.
								flippedEdge.FlipInProfileY(profileHeight);
								flippedEdges.Add(flippedEdge);
							}
							flippedEdges.Reverse();
							List<Geometry.Edge2D> sharedEdges = extractedCopeEdges[sharedFace];
							// Different edge counts leave cutsThrough false. Otherwise each pair
							// must match within 0.02.
							if(flippedEdges.Count == sharedEdges.Count)
							{
								const double ACCURACY = 0.02;
								cutsThrough = true;
								for(int i=0;i<flippedEdges.Count;i++)
								{
									if(!flippedEdges[i].Matches(sharedEdges[i], ACCURACY))
									{
										cutsThrough = false;
										break;
									}
								}
							}
							if (cutsThrough) numFacesMatched++;
						}
					}
				}
			}
			// True when no face was checked at all, such as when the piece view is null.
			return (numFacesChecked == numFacesMatched);
		}

		/// <summary>
		/// Returns one intersection count for each inner plate of each face tested. It gives an
		/// empty list if no candidate face is both implemented and present in the extracted edges.
		/// </summary>
		public List<int> GetNumIntersectionsToInnerPlateForEdgeOnFaces(Dictionary<FaceType,List<Geometry.Edge2D>> extractedCopeEdges, CopePattern copePattern, Cope cope, CopeSide copeSide, List<ValueType> delegateParams)
		{
			List<int> result = new List<int>();
			
			// The delegate is given the faces that might provide an intersection and the number of edges
			// from the right edge of whatever span is defined on those faces that should intersect the inner plates
			if(delegateParams.Count<2)
			{
				// At least one face and the edge offset are required.
				throw new System.Exception("GetNumIntersectionsToInnerPlateForEdgeOnFaces - Incorrect number of params");
			}
			int paramIndex = 0;
			List<FaceType> candidateFaces = new List<FaceType>();
			// Leading FaceType values are the candidate faces. The first value of any other type
			// ends the list and must be the int offset, because the cast unboxes it. For example,
			// {WebFront, WebRear, 1} gives two faces and an offset of 1.
			for(;paramIndex<delegateParams.Count;paramIndex++)
			{
				if (delegateParams[paramIndex].GetType() == typeof(FaceType))
					candidateFaces.Add((FaceType)delegateParams[paramIndex]);
				else
					break;
			}
			int numEdgesFromRight = (int)(delegateParams[paramIndex++]);
			foreach(FaceType face in candidateFaces)
			{
				if(copePattern.ImplementsFace(face) && extractedCopeEdges.ContainsKey(face)) 
				{
					List<Geometry.Edge2D> edges = extractedCopeEdges[face];
					CopeSpan span = copePattern.ProfilePatterns[face].Span;
					// The offset counts from the list end for a Bot span and from the start for
					// any other span. With 5 edges and an offset of 1, a Bot span gives index 3
					// and any other span gives index 1.
					int edgeIndex = (span == CopeSpan.Bot)?(edges.Count-(1+numEdgesFromRight)):(numEdgesFromRight);
					// An index outside the edge list, such as a negative one from a Bot span with
					// an offset at least as large as the edge count, is skipped.
					if (edgeIndex >= 0 && edgeIndex < edges.Count)
					{
						List<Geometry.Edge2D> edgesToCheck = new List<Geometry.Edge2D>();
						edgesToCheck.Add(edges[edgeIndex]);
						ProfileView pv = cope.PieceView.GetProfileView(face);
						// Only the one chosen edge is tested against each internal plate of this
						// face's profile. Each plate adds its own count, including zero.
						foreach(InternalPlateDef ipd in pv.InternalPlates)
						{
							InternalPlateIntersection ip = new InternalPlateIntersection(ipd);
							ip.GatherIntersections(copeSide, edgesToCheck, InternalPlateIntersection.TypeMask.Origins);
							result.Add(ip.NumFaceIntersectionsFound);
						}
					}
				}
			}
			return result;
		}
		#endregion

		#region Bevel Helper Method
		/// <summary>
		/// Adds two edge-component pairs, one for bevel side A and one for side B. Each entry has
		/// the form
		/// bevel&lt;bevelIndex&gt;&lt;edgeIndex&gt;AngleA=&lt;faceCode&gt;&lt;edgeIndex&gt;.bevelAngleA,
		/// with the two indices written side by side.
		/// </summary>
		private void AddBevelEdgeComponents(CopePattern toPattern, FaceType face, int bevelIndex, int edgeIndex)
		{
			// The face must have an entry in FaceTypeToFaceCode, or the lookup throws.
			String faceCode = FaceTypeToFaceCode[face];
			toPattern.AddEdgeComponents(new String[]
			{
				"bevel" + bevelIndex + edgeIndex + "AngleA=" + faceCode+edgeIndex + ".bevelAngleA",
				"bevel" + bevelIndex + edgeIndex + "DepthA=" + faceCode+edgeIndex + ".bevelDepthA",
			});
			toPattern.AddEdgeComponents(new String[]
			{
				"bevel" + bevelIndex + edgeIndex + "AngleB=" + faceCode+edgeIndex + ".bevelAngleB",
				"bevel" + bevelIndex + edgeIndex + "DepthB=" + faceCode+edgeIndex + ".bevelDepthB",
			});
		}

		/// <summary>
		/// Sets the allowed range of one bevel variable through the ref arguments. A variable
		/// matching none of the names leaves min and max unchanged. The result is false in every
		/// branch.
		/// </summary>
		private bool Delegate_BevelVariableBounds(CopeVariable var,
			// Output the new mins and maxs for the variable
			ref double min, ref double max,
			// The names of the variables to be selected
			string bevelAngleAVariableName, string bevelSpanAVariableName,
			string bevelAngleBVariableName, string bevelSpanBVariableName
			)
		{
			bool changedAnyVariableValue = false;
			if (var.NameIs(bevelAngleAVariableName))
			{
				// Angle A is limited to 0 to 89 degrees and angle B to -89 to 0, so the two sides
				// slope opposite ways.
				min = 0d;
				max = 89d;
			}
			else if (var.NameIs(bevelAngleBVariableName))
			{
				min = -89d;
				max = 0d;
			}
			else
			{
				// Web faces use the section's web thickness, and all other faces use the flange
				// thickness.
				double flangeThickness = ((var.GetCopingFace() == FaceType.WebFront) || (var.GetCopingFace() == FaceType.WebRear)) ? var.Cope.PieceView.OriginalPiece.Section.WebThickness : var.Cope.PieceView.OriginalPiece.Section.FlangeThickness;
				if (var.NameIs(bevelSpanAVariableName))
				{
					double spanB = 0.0;
					if (null != bevelSpanBVariableName)
					{
						CopeVariable bevelDepthB;
						var.GetCoVariable(bevelSpanBVariableName, out bevelDepthB);
						spanB = bevelDepthB.Value;
					}
					min = 0d;
					// The two depths together may not exceed the thickness. With a thickness of 10
					// and depth B at 3, depth A may range from 0 to 7. With no B name, the full
					// thickness is allowed.
					max = flangeThickness - spanB;
				}
				else if (var.NameIs(bevelSpanBVariableName))
				{
					double spanA = 0.0;
					if (null != bevelSpanAVariableName)
					{
						CopeVariable bevelDepthA;
						var.GetCoVariable(bevelSpanAVariableName, out bevelDepthA);
						spanA = bevelDepthA.Value;
					}
					min = 0d;
					max = flangeThickness - spanA;
				}
			}
			return changedAnyVariableValue;
		}

		private void DelegateSet_Bevel(
			CopeVariable var, int bevelIndex,
			string bevelAngleVariableName, string bevelDepthVariableName,
			string innerPlateHeightTopName = null, string innerPlateHeightMidName = null, string innerPlateHeightBotName = null,
			string innerPlateWidthTopName = null, string innerPlateWidthBotName = null)
		{
			// Acts only when the variable being set is this bevel's angle or depth. It then reads
			// both from the co-variables.
			if (var.NameIs(bevelAngleVariableName) || var.NameIs(bevelDepthVariableName))
			{
				CopeVariable bevelAngle;
				var.GetCoVariable(bevelAngleVariableName, out bevelAngle);
				CopeVariable bevelDepth;
				var.GetCoVariable(bevelDepthVariableName, out bevelDepth);

				double translatedBevelDepth = bevelDepth.Value;
				double translatedAngle = bevelAngle.Value;
				// A zero angle or a zero depth cancels the bevel, so both are set to zero
				// together.
				if ((translatedAngle == 0.0) || (translatedBevelDepth == 0.0))
					translatedAngle = translatedBevelDepth = 0.0;
				if (translatedAngle > 0)
				{	// For nice 2d display
					double flangeThickness = ((bevelDepth.GetCopingFace() == FaceType.WebFront) || (bevelDepth.GetCopingFace() == FaceType.WebRear)) ? var.Cope.PieceView.OriginalPiece.Section.WebThickness : var.Cope.PieceView.OriginalPiece.Section.FlangeThickness;
					// A positive angle shows the remainder of the thickness as the depth. With a
					// thickness of 12 and a depth of 4, the diagram uses 8. A negative angle keeps
					// the depth as entered.
					translatedBevelDepth = flangeThickness - translatedBevelDepth;
				}

				// Find and store the new angle and depth on the angle and depths used for the
				// 2D edge offsets
				foreach(String componentName in bevelAngle.Pattern.DiagramComponents)
				{
					// Writes the translated angle into every A or B angle component in the
					// pattern's diagram, and leaves other component types unchanged.
					CopeEdgeComponent component = bevelAngle.EdgeComponents[componentName];
					if ((component.ComponentType == CopeEdgeComponent.Component.BevelAngleA) ||
						(component.ComponentType == CopeEdgeComponent.Component.BevelAngleB))
					{
						component.SetComponentValue(translatedAngle);
					}
				}
				foreach(String componentName in bevelDepth.Pattern.DiagramComponents)
				{
					CopeEdgeComponent component = bevelDepth.EdgeComponents[componentName];
					if ((component.ComponentType == CopeEdgeComponent.Component.BevelDepthA) ||
						(component.ComponentType == CopeEdgeComponent.Component.BevelDepthB))
					{
						component.SetComponentValue(translatedBevelDepth);
					}
				}

				//
				// Bevel Inner Plates
				//
				if (innerPlateHeightTopName != null)
				{
					// Uses the untranslated depth, cancelling both values if either is zero, the
					// same as the diagram step above.
					double angleRadians = bevelAngle.Value * Math.PI / 180d;
					double bevelDepthValue = bevelDepth.Value;
					if ((angleRadians == 0.0) || (bevelDepthValue == 0.0))
						angleRadians = bevelDepthValue = 0.0;
					FaceType face = var.EdgeComponents[innerPlateHeightTopName].FaceType;
					ProfileView profileView = var.Cope.PieceView.GetProfileView(face);
					double profileHeight = profileView.ProfileSize.Y;
					// The plate width is tan(angle) × depth. At 45 degrees and a depth of 5, the
					// width is 5. A negative angle gives a negative width.
					double innerPlateWidth = System.Math.Tan(angleRadians) * bevelDepthValue;

					var.EdgeComponents[innerPlateHeightTopName].SetComponentValue(bevelDepthValue);
					// Top and bottom heights equal the depth, and the middle takes the rest. With
					// a profile height of 200 and a depth of 5, the heights are 5, 190 and 5.
					var.EdgeComponents[innerPlateHeightMidName].SetComponentValue(profileHeight - bevelDepthValue * 2);
					var.EdgeComponents[innerPlateHeightBotName].SetComponentValue(bevelDepthValue);
					var.EdgeComponents[innerPlateWidthTopName].SetComponentValue(innerPlateWidth);
					var.EdgeComponents[innerPlateWidthBotName].SetComponentValue(innerPlateWidth);
				}
			}
		}
		#endregion
	}
}
