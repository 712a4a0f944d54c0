/*
 * Parses a cope estimator expression such as "+FW00.angle" into an optional sign, a two-character
 * face code, an edge index and an optional component name, then binds it to one cope's parameters
 * so that a single number can be read from or written into that edge. The constructor parses the
 * expression and throws if it is invalid. MapToCope must then succeed before GetComponentValue,
 * SetComponentValue or FindAssociatedEdge are used, because only MapToCope fills in the cope,
 * side, profile and edge fields that they dereference. The sign is applied on both set and get, so
 * a value written and read back through the same expression comes out unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Shared.Geometry;

namespace TALLENEX.Applications.Cam
{
	public class CopeEdgeComponent
	{
		// Derived from string expression for cope estimator for edge/component of cope
		// -"name=LS00" as used in cope estimator configuration - "LS" = left flange on side section, 00th edge index (i.e. generally the root edge)
		// - optionally add component - "name=LS00.angle" as used in cope estimator configuration - "LS" = left flange on side section, 00th edge index, line angle from coped beam root
		// - optionally prefix with '+' or '-' to negate the value

		// Lookup a cope estimator component name with enum type
		private static Dictionary<string, CopeEdgeComponent.Component> mComponentNameLookup;

		/// <summary>
		/// Builds the suffix table once per type. ParseExpression scans it linearly with a
		/// case-insensitive comparison, so "BoundsSideOrigin" and "boundsSideOrigin" both match.
		/// Dictionary.Add throws if the same exact key is added twice.
		/// </summary>
		static CopeEdgeComponent()
		{
			mComponentNameLookup = new Dictionary<string, CopeEdgeComponent.Component>();
			mComponentNameLookup.Add("angle", Component.LineAngle);
			mComponentNameLookup.Add("x", Component.LineXVector);
			mComponentNameLookup.Add("y", Component.LineYVector);
			mComponentNameLookup.Add("radius", Component.ArcRadius);
			mComponentNameLookup.Add("arcAngleS", Component.ArcAngleStart);
			mComponentNameLookup.Add("arcAngleE", Component.ArcAngleEnd);
			mComponentNameLookup.Add("bevelAngleA", Component.BevelAngleA);
			mComponentNameLookup.Add("bevelDepthA", Component.BevelDepthA);
			mComponentNameLookup.Add("bevelAngleB", Component.BevelAngleB);
			mComponentNameLookup.Add("bevelDepthB", Component.BevelDepthB);
			mComponentNameLookup.Add("midOrigin", Component.MidOrigin);
			mComponentNameLookup.Add("boundsEdge", Component.Bounds_Edge);
			mComponentNameLookup.Add("boundsEdgeStartX", Component.Bounds_StartX);
			mComponentNameLookup.Add("boundsEdgeStartY", Component.Bounds_StartY);
			mComponentNameLookup.Add("boundsEdgeEndX", Component.Bounds_EndX);
			mComponentNameLookup.Add("boundsEdgeEndY", Component.Bounds_EndY);
			mComponentNameLookup.Add("boundsArcCentreX", Component.Bounds_ArcCentreX);
			mComponentNameLookup.Add("boundsArcCentreY", Component.Bounds_ArcCentreY);
			mComponentNameLookup.Add("BoundsSideOrigin", Component.Bounds_SideOrigin);
		}

		public enum Component
		{
			Unknown = 0,
			LineAngle,
			LineXVector,
			LineYVector,
			ArcRadius,
			ArcAngleStart,
			ArcAngleEnd,
			BevelAngleA,
			BevelDepthA,
			BevelAngleB,
			BevelDepthB,
			MidOrigin,

			Bounds_Edge,
			Bounds_StartX,
			Bounds_StartY,
			Bounds_EndX,
			Bounds_EndY,
			Bounds_ArcCentreX,
			Bounds_ArcCentreY,
			Bounds_SideOrigin
		}

		/// <summary>
		/// mGotMapping is true only after ParseExpression accepts the whole expression, and
		/// MapToCope refuses to bind without it.
		/// </summary>
		private string mName = "";
		private bool mGotMapping = false;
		private bool mNegateValue = false;

		private FaceType mFaceType = FaceType.Unknown;
		/// <summary>
		/// Stays -1 until parsing reads the digits after the face code; leading zeros are allowed,
		/// so "00" gives 0.
		/// </summary>
		private int mEdgeIndex = -1;
		private CopeSide mCopeSide = CopeSide.Unknown;
		/// <summary>
		/// Copied from the pattern's profile for this face during parsing. It decides whether
		/// left/right edges are counted from the end of the face's edge list.
		/// </summary>
		private CopeSpan mSpan = CopeSpan.Unknown;

		/// <summary>
		/// These four references stay null until MapToCope runs.
		/// </summary>
		private Cope mCope = null;
		private CopeParameters mCopeParameters = null;
		private ProfileParameters mProfileParameters = null;
		private EdgeParameters mEdgeParameters = null;

		private CopeEdgeComponent.Component mComponentType = CopeEdgeComponent.Component.Unknown;

		/// <summary>
		/// Any malformed expression throws here, so a constructed instance always holds a parsed
		/// face, index and span.
		/// </summary>
		public CopeEdgeComponent(string name, string expression, CopePattern pattern)
		{
			// Parse a string expression for example "+FW00.angle" for use in cope estimator configuration
			ParseExpression(name, expression, pattern);
		}
		public string Name
		{
			get { return mName; }
		}
		public FaceType FaceType
		{
			get { return mFaceType; }
		}


		public CopeEdgeComponent.Component ComponentType
		{
			get { return mComponentType; }
		}
		public CopeParameters CopeParameters
		{
			get { return mCopeParameters; }
		}
		public EdgeParameters EdgeParameters
		{
			get { return mEdgeParameters; }
		}
		/// <summary>
		/// Without onOppositeFace, the face is swapped as follows: WebFront becomes BotFlange,
		/// WebRear becomes TopFlange, BotFlange becomes WebFront, and any other face becomes
		/// WebRear. Returns null when the cope has no edge list for that face and side.
		/// </summary>
		public Edge2D FindAssociatedEdge(bool onOppositeFace)
		{
			// Get the associated estimate on this edge or the other face if specified
			Edge2D associatedEdge = null;

			FaceType faceType = mFaceType;
			// If converting between web and flanges, automatically adjust
			if (onOppositeFace)
			{
				if (faceType == FaceType.WebFront || faceType == FaceType.WebRear)
					faceType = faceType == FaceType.WebFront ? FaceType.BotFlange : FaceType.TopFlange;
				else
					faceType = faceType == FaceType.BotFlange ? FaceType.WebFront : FaceType.WebRear;
			}
			List<Edge2D> edges = mCope.EdgesForFace(faceType, mCopeSide);
			if (edges != null)
			{
				// Left/right copes store bottom-span edges after the top ones, so the index is
				// shifted to the tail. Example: 10 face edges, 4 profile edges and index 1 give 10
				// - 4 + 1 = 7. On the opposite face the rule flips, and every span except Bot
				// takes the tail.
				int usableEdgeIndex = mEdgeIndex;
				if (Cope.LeftRightSides.Contains(mCopeSide))
				{
					if (onOppositeFace)
					{
						if (mSpan != CopeSpan.Bot) // assume opposite of top
							usableEdgeIndex = edges.Count - mProfileParameters.EdgeParameters.Count + mEdgeIndex;
					}
					else
					{
						if (mSpan == CopeSpan.Bot) // only assume bot (opposite of top)
							usableEdgeIndex = edges.Count - mProfileParameters.EdgeParameters.Count + mEdgeIndex;
					}
				}
				else
				{
					// For copes not on the left or right side, the offset is added only when
					// GetStartingEdgeIndexForMidCope reports one.
					int offset;
					if (mCopeParameters.GetStartingEdgeIndexForMidCope(faceType, out offset))
					{
						usableEdgeIndex += offset;
					}
				}
				// An index outside the list makes the List indexer throw
				// ArgumentOutOfRangeException.
				associatedEdge = edges[usableEdgeIndex];
			}
			return associatedEdge;
		}
		/// <summary>
		/// Trace of "+FW00.angle": the '+' moves index to 1, "FW" moves it to 3, the digits "00"
		/// move it to 5, the '.' moves it to 6, and "angle" (5 characters) ends it at 11, which
		/// equals the length. Throws rather than returning false.
		/// </summary>
		private bool ParseExpression(string name, string edgeExpression, CopePattern pattern)
		{
			// Parse a string expression for example "+FW00.angle" for use in cope estimator configuration
			mGotMapping = false;
			mComponentType = CopeEdgeComponent.Component.Unknown;
			mName = name;
			// Expressions of two characters or fewer skip parsing entirely and fall through to the
			// throw below.
			if (edgeExpression.Length > 2)
			{
				int index = 0;
				bool pos = (edgeExpression[index] == '+');
				bool neg = (edgeExpression[index] == '-');
				if (pos || neg)
				{
					mNegateValue = neg;
					++index;
				}
				// Get the FaceType from the 2 character code
				string faceTypeString = edgeExpression.Substring(index, 2);
				// The two characters after the optional sign are the face code.
				mFaceType = CopeLibrary.FaceCodeToFaceType[faceTypeString];
				bool gotFaceType = mFaceType != FaceType.Unknown;
				index += 2;
				// Get the edge index
				string edgeIndexString = "";
				while (index < edgeExpression.Length && Char.IsDigit(edgeExpression[index]))
				{
					edgeIndexString += edgeExpression[index];
					++index;
				}
				bool gotEdgeIndex = edgeIndexString.Length > 0;
				if (gotEdgeIndex)
					gotEdgeIndex &= Int32.TryParse(edgeIndexString, out mEdgeIndex);
				// Get the component type
				bool gotComponent = true;
				// The index++ consumes one character whether or not it is the '.' separator.
				if (index < edgeExpression.Length && edgeExpression[index++] == '.')
				{
					gotComponent = false;
					// The rest of the string must equal a whole key. Adding the key length then
					// moves index exactly to the end, and that is what the end-of-string check
					// below relies on.
					string edgeComponent = edgeExpression.Substring(index, edgeExpression.Length - index);
					foreach (KeyValuePair<string, Component> lookup in CopeEdgeComponent.mComponentNameLookup)
					{
						if (String.Compare(lookup.Key, edgeComponent, StringComparison.OrdinalIgnoreCase) == 0)
						{
							index += lookup.Key.Length;
							mComponentType = lookup.Value;
							gotComponent = true;
							break;
						}
					}
				}
				// Done
				bool badExpression = (index == edgeExpression.Length);
				badExpression &= (gotFaceType && gotEdgeIndex && gotComponent);
				if (badExpression)
				{
					// Get the cope span for the particular profile
					badExpression = pattern.ProfilePatterns.ContainsKey(mFaceType);
					if (badExpression)
						mSpan = pattern.ProfilePatterns[mFaceType].Span;
				}
				mGotMapping = badExpression;
			}
			if (!mGotMapping)
			{
				throw new Exception("CopeEdgeComponent::ParseExpression Failed - " + name + "=" + edgeExpression);
			}
			return mGotMapping;
		}
		/// <summary>
		/// Binds to the profile chosen by face, side and span. The parsed edge index must be below
		/// that profile's edge count. Throws instead of returning false, and the cope and side are
		/// overwritten on every call.
		/// </summary>
		public bool MapToCope(CopeParameters copeParameters)
		{
			// Configure based on cope and edge index
			bool mapped = false;
			if (mGotMapping && copeParameters != null)
			{
				mCope = copeParameters.Cope;
				mCopeSide = copeParameters.CopeSide;
				mCopeParameters = copeParameters;
				mProfileParameters = copeParameters.GetProfileParametersFor(mFaceType, mCopeSide, mSpan);
				if (mProfileParameters != null && mProfileParameters.EdgeParameters != null && mProfileParameters.EdgeParameters.Count > mEdgeIndex)
				{
					mEdgeParameters = mProfileParameters.EdgeParameters[mEdgeIndex];
					mapped = true;
				}
			}
			if (!mapped)
			{
				throw new Exception("CopeEdgeComponent::MapToCope: Failed");
			}
			return mapped;
		}
		public bool SetComponentValue(double value)
		{
			// Sets the component value
			bool set = true;
			// The sign is applied before any mirroring or conversion, which matches
			// GetComponentValue applying it last.
			if (mNegateValue)
				value = -value;

			switch (mComponentType)
			{
				case CopeEdgeComponent.Component.LineAngle:
					if (mEdgeParameters is LineEdgeParameters)
					{
						LineEdgeParameters lep = mEdgeParameters as LineEdgeParameters;
						double y = lep.VectorY;
						// Keeps the vector's Y and sets X = Y·tan(angle), so the angle is measured
						// from the Y axis. Example: Y = 10 and 45° give tan = 1, so the vector
						// becomes (10, 10).
						double x = Math.Tan(value * Math.PI / 180.0);
						lep.Vector = new Vector2(y * x, y);
					}
					else
					{
						throw new Exception("CopeEdgeComponent::SetComponentValue - Angle passed and edge is not a line");
					}
					break;
				case CopeEdgeComponent.Component.LineXVector:
				case CopeEdgeComponent.Component.LineYVector:
					if (mEdgeParameters is LineEdgeParameters)
					{
						LineEdgeParameters lep = mEdgeParameters as LineEdgeParameters;
						if (mComponentType == CopeEdgeComponent.Component.LineXVector)
						{
							// X is mirrored on the right side so that configuration values use the
							// same sense on both sides. GetComponentValue mirrors it back.
							double vectorX = mCopeSide == CopeSide.Right ? -value : value;
							lep.VectorX = vectorX;
						}
						if (mComponentType == CopeEdgeComponent.Component.LineYVector)
						{
							lep.VectorY = value;
						}
					}
					else
					{
						throw new Exception("CopeEdgeComponent::SetComponentValue - Axis passed and edge is not a line");
					}
					break;
				case CopeEdgeComponent.Component.ArcRadius:
					if (mEdgeParameters is ArcEdgeParameters)
					{
						ArcEdgeParameters arc = mEdgeParameters as ArcEdgeParameters;
						arc.Radius = value;
					}
					else
					{
						throw new Exception("CopeEdgeComponent::SetComponentValue - Radius passed and edge is not an arc");
					}
					break;
				case CopeEdgeComponent.Component.ArcAngleStart:
					if (mEdgeParameters is ArcEdgeParameters)
					{
						ArcEdgeParameters arc = mEdgeParameters as ArcEdgeParameters;
						arc.StartAngle = value;
					}
					else
					{
						throw new Exception("CopeEdgeComponent::SetComponentValue - ArcAngleS passed and edge is not an arc");
					}
					break;
				case CopeEdgeComponent.Component.ArcAngleEnd:
					if (mEdgeParameters is ArcEdgeParameters)
					{
						ArcEdgeParameters arc = mEdgeParameters as ArcEdgeParameters;
						arc.EndAngle = value;
					}
					else
					{
						throw new Exception("CopeEdgeComponent::SetComponentValue - ArcAngleE passed and edge is not an arc");
					}
					break;
				case CopeEdgeComponent.Component.BevelAngleA:
					// Bevel components apply to any edge type, so there is no line or arc check
					// here.
					mEdgeParameters.FirstBevel.AngleDegrees = value;
					break;
				case CopeEdgeComponent.Component.BevelDepthA:
					mEdgeParameters.FirstBevel.Depth = value;
					break;
				case CopeEdgeComponent.Component.BevelAngleB:
					mEdgeParameters.SecondBevel.AngleDegrees = value;
					break;
				case CopeEdgeComponent.Component.BevelDepthB:
					mEdgeParameters.SecondBevel.Depth = value;
					break;
				case CopeEdgeComponent.Component.MidOrigin:
					// MidOrigin writes cope-level placement rather than edge data, so its effect
					// is shared by every component bound to the same CopeParameters.
					mCopeParameters.SetMidPlacement(value, true);
					break;
				default:
					set = false;
					// Unrecognised component types throw here, so this method only ever returns
					// true.
					throw new Exception("CopeEdgeComponent::SetComponentValue - unknown type");
			}
			return set;
		}
		public bool GetComponentValue(out double value)
		{
			// Gets the component value
			bool get = true;
			// Each case below either overwrites this zero or throws.
			value = 0;

			switch (mComponentType)
			{
				case CopeEdgeComponent.Component.LineAngle:
					if (mEdgeParameters is LineEdgeParameters)
					{
						LineEdgeParameters lep = mEdgeParameters as LineEdgeParameters;
						// Reads the edge's own AngleDegrees property instead of recomputing it
						// from the vector.
						value = lep.AngleDegrees;
					}
					else
					{
						throw new Exception("CopeEdgeComponent::GetComponentValue - Angle passed and edge is not a line");
					}
					break;
				case CopeEdgeComponent.Component.LineXVector:
				case CopeEdgeComponent.Component.LineYVector:
					if (mEdgeParameters is LineEdgeParameters)
					{
						LineEdgeParameters lep = mEdgeParameters as LineEdgeParameters;
						if (mComponentType == CopeEdgeComponent.Component.LineXVector)
						{
							value = lep.VectorX;
							// Mirrors X for the right side before the sign is applied below,
							// undoing the mirroring in SetComponentValue.
							value = mCopeSide == CopeSide.Right ? -value : value;
						}
						else if (mComponentType == CopeEdgeComponent.Component.LineYVector)
						{
							value = lep.VectorY;
						}
					}
					else
					{
						throw new Exception("CopeEdgeComponent::GetComponentValue - Axis passed and edge is not a line");
					}
					break;
				case CopeEdgeComponent.Component.ArcRadius:
					if (mEdgeParameters is ArcEdgeParameters)
					{
						ArcEdgeParameters arc = mEdgeParameters as ArcEdgeParameters;
						value = arc.Radius;
					}
					else
					{
						throw new Exception("CopeEdgeComponent::GetComponentValue - Radius passed and edge is not a arc");
					}
					break;
				case CopeEdgeComponent.Component.ArcAngleStart:
					if (mEdgeParameters is ArcEdgeParameters)
					{
						ArcEdgeParameters arc = mEdgeParameters as ArcEdgeParameters;
						value = arc.StartAngle;
					}
					else
					{
						throw new Exception("CopeEdgeComponent::GetComponentValue - ArcAngleS passed and edge is not a arc");
					}
					break;
				case CopeEdgeComponent.Component.ArcAngleEnd:
					if (mEdgeParameters is ArcEdgeParameters)
					{
						ArcEdgeParameters arc = mEdgeParameters as ArcEdgeParameters;
						value = arc.EndAngle;
					}
					else
					{
						throw new Exception("CopeEdgeComponent::GetComponentValue - ArcAngleE passed and edge is not a arc");
					}
					break;
				case CopeEdgeComponent.Component.BevelAngleA:
					value = mEdgeParameters.FirstBevel.AngleDegrees;
					break;
				case CopeEdgeComponent.Component.BevelDepthA:
					value = mEdgeParameters.FirstBevel.Depth;
					break;
				case CopeEdgeComponent.Component.BevelAngleB:
					value = mEdgeParameters.SecondBevel.AngleDegrees;
					break;
				case CopeEdgeComponent.Component.BevelDepthB:
					value = mEdgeParameters.SecondBevel.Depth;
					break;
				case CopeEdgeComponent.Component.MidOrigin:
					// Only the X coordinate of the cope's mid origin is exposed.
					value = mCopeParameters.MidOrigin.X;
					break;
				default:
					get = false;
					throw new Exception("CopeEdgeComponent::GetComponentValue - unknown type");
			}
			// Negation comes last so that it reverses the negation SetComponentValue applies
			// first.
			if (mNegateValue)
				value = -value;
			return get;
		}
	}
}
