/*
 * Holds the state and static entry points of a cope pattern library. A private constructor calls
 * BuildLibrary, and the static members AllPatterns, Pattern and IsValidCopePatternID reach the
 * library only through the instance that Impl returns. The instance fields group edge limits, edge
 * patterns, per-face profile patterns and notch component sets for each kind of cut. Next to them
 * sit a string-keyed dictionary of CopePattern objects and flag masks for sides and profile
 * shapes. Nearly every field starts as null or 0, so code that reads one before it is assigned
 * gets that default. Two static helpers stand apart: one checks a variable name against three name
 * collections, and one compares two positions against a fixed tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TALLENEX.Applications.Cam
{
    public partial class CopeLibrary
    {
        // Cope Edge Limits 
        private EdgeLimit mEdgeAngleLimit180 = null;
        /// <summary>
        /// The four fixed angle limits (180, Plus90, Minus90, Zero) start as null. Each remains
        /// null until something assigns it, so a reader that runs earlier must handle null.
        /// </summary>
        private EdgeLimit mEdgeAngleLimitPlus90 = null;
        private EdgeLimit mEdgeAngleLimitMinus90 = null;
        private EdgeLimit mEdgeAngleLimitZero = null;

        // Rotations within bounds of angles
        private EdgeLimit mEdgeAngleLimitPlus90Min = null;
        /// <summary>
        /// Min/Max pairs exist only for Plus90, Minus90 and Zero. The 180 limit above has no such
        /// pair, so code that looks up a bound for 180 by analogy would find no field.
        /// </summary>
        private EdgeLimit mEdgeAngleLimitPlus90Max = null;
        private EdgeLimit mEdgeAngleLimitMinus90Min = null;
        private EdgeLimit mEdgeAngleLimitMinus90Max = null;
        private EdgeLimit mEdgeAngleLimitZeroMin = null;
        private EdgeLimit mEdgeAngleLimitZeroMax = null;

        // Generic Face Adjustment Edge Patterns
        private EdgePattern mEdgeLineAny = null;
        /// <summary>
        /// There are seven straight-line edge patterns: Any, two vertical directions, two
        /// horizontal directions and two skews. They are typed EdgePattern, unlike the EdgeLimit
        /// fields above them.
        /// </summary>
        private EdgePattern mEdgeLineVerticalDown = null;
        private EdgePattern mEdgeLineVerticalUp = null;
        private EdgePattern mEdgeLineHorizLeft = null;
        private EdgePattern mEdgeLineHorizRight = null;
        private EdgePattern mEdgeLineSkewLeft = null;
        private EdgePattern mEdgeLineSkewRight = null;

        // Cope Edge Limits 
        private EdgeLimit mArcEdgeLimitBLQuadrantCW = null;
        /// <summary>
        /// There are sixteen quadrant arc limits, one for each mix of corner (BL, BR, TL, TR),
        /// direction (CW, ACW) and plain or Rathole. Adding a corner or direction means adding four
        /// fields here and four matching EdgePattern fields below.
        /// </summary>
        private EdgeLimit mArcEdgeLimitBRQuadrantCW = null;
        private EdgeLimit mArcEdgeLimitTLQuadrantCW = null;
        private EdgeLimit mArcEdgeLimitTRQuadrantCW = null;
        private EdgeLimit mArcEdgeLimitBLQuadrantCWRathole = null;
        private EdgeLimit mArcEdgeLimitBRQuadrantCWRathole = null;
        private EdgeLimit mArcEdgeLimitTLQuadrantCWRathole = null;
        private EdgeLimit mArcEdgeLimitTRQuadrantCWRathole = null;
        private EdgeLimit mArcEdgeLimitBLQuadrantACW = null;
        private EdgeLimit mArcEdgeLimitBRQuadrantACW = null;
        private EdgeLimit mArcEdgeLimitTLQuadrantACW = null;
        private EdgeLimit mArcEdgeLimitTRQuadrantACW = null;
        private EdgeLimit mArcEdgeLimitBLQuadrantACWRathole = null;
        private EdgeLimit mArcEdgeLimitBRQuadrantACWRathole = null;
        private EdgeLimit mArcEdgeLimitTLQuadrantACWRathole = null;
        private EdgeLimit mArcEdgeLimitTRQuadrantACWRathole = null;

        // 1/2 ARC Limits
        private EdgeLimit mArcEdgeLimitLHalfCW = null;
        /// <summary>
        /// There are eight half-arc limits, one per side (L, R, T, B) for each of CW and ACW. These
        /// have no Rathole variant, unlike the quadrant limits.
        /// </summary>
        private EdgeLimit mArcEdgeLimitRHalfCW = null;
        private EdgeLimit mArcEdgeLimitTHalfCW = null;
        private EdgeLimit mArcEdgeLimitBHalfCW = null;
        private EdgeLimit mArcEdgeLimitLHalfACW = null;
        private EdgeLimit mArcEdgeLimitRHalfACW = null;
        private EdgeLimit mArcEdgeLimitTHalfACW = null;
        private EdgeLimit mArcEdgeLimitBHalfACW = null;

        // Generic Face Adjustment Edge Patterns
        private EdgePattern mArcEdgeBLQuadrantCW = null;
        /// <summary>
        /// These sixteen quadrant arc patterns mirror the sixteen quadrant limits one for one, by
        /// corner, direction and Rathole flag. Keep the two sets in step when either one changes.
        /// </summary>
        private EdgePattern mArcEdgeBRQuadrantCW = null;
        private EdgePattern mArcEdgeTLQuadrantCW = null;
        private EdgePattern mArcEdgeTRQuadrantCW = null;
        private EdgePattern mArcEdgeBLQuadrantCWRathole = null;
        private EdgePattern mArcEdgeBRQuadrantCWRathole = null;
        private EdgePattern mArcEdgeTLQuadrantCWRathole = null;
        private EdgePattern mArcEdgeTRQuadrantCWRathole = null;
        private EdgePattern mArcEdgeBLQuadrantACW = null;
        private EdgePattern mArcEdgeBRQuadrantACW = null;
        private EdgePattern mArcEdgeTLQuadrantACW = null;
        private EdgePattern mArcEdgeTRQuadrantACW = null;
        private EdgePattern mArcEdgeBLQuadrantACWRathole = null;
        private EdgePattern mArcEdgeBRQuadrantACWRathole = null;
        private EdgePattern mArcEdgeTLQuadrantACWRathole = null;
        private EdgePattern mArcEdgeTRQuadrantACWRathole = null;

        // 1/2 ARC Patterns
        private EdgePattern mArcEdgeLHalfOppositeQuadrantsCW = null;
        /// <summary>
        /// These eight half-arc patterns, named OppositeQuadrants, line up with the eight half-arc
        /// limits by side and direction.
        /// </summary>
        private EdgePattern mArcEdgeRHalfOppositeQuadrantsCW = null;
        private EdgePattern mArcEdgeTHalfOppositeQuadrantsCW = null;
        private EdgePattern mArcEdgeBHalfOppositeQuadrantsCW = null;
        private EdgePattern mArcEdgeLHalfOppositeQuadrantsACW = null;
        private EdgePattern mArcEdgeRHalfOppositeQuadrantsACW = null;
        private EdgePattern mArcEdgeTHalfOppositeQuadrantsACW = null;
        private EdgePattern mArcEdgeBHalfOppositeQuadrantsACW = null;

        // A master list of patterns for all axis and combinations of copes
        private List<FaceType> mCopingAxisAll_WebFirst;
        /// <summary>
        /// The nine face-type lists have no initializer, so each is null, not empty, until
        /// assigned. Because they are List&lt;FaceType&gt;, their order is kept, which lets the
        /// WebFirst and FlangesFirst variants hold the same faces in different sequences.
        /// </summary>
        private List<FaceType> mCopingAxisAll_FlangesFirst;
        private List<FaceType> mCopingAxisBotFlangeAndWebFront;
        private List<FaceType> mCopingAxisBotFlangeAndWebRear;
        private List<FaceType> mCopingAxisTopFlangeAndWebFront;
        private List<FaceType> mCopingAxisTopFlangeAndWebRear;
        private List<FaceType> mCopingAxisFlanges;
        private List<FaceType> mCopingAxisFlangesTopFirst;
        private List<FaceType> mCopingAxisWeb;

        // Cope Pattern
        private CopePattern mBuildCopePattern;

        // Hanging Line V Shape
        private List<EdgePattern> mHangingVShapeEdgePattern = null;
        /// <summary>
        /// The hanging V shape has one edge-pattern list and only cut-through profiles. There is
        /// one for WF and one for WR, and no BF or TF variant.
        /// </summary>
        private ProfilePattern mHangingVShapeWFProfileCutThrough = null; // WF Front
        private ProfilePattern mHangingVShapeWRProfileCutThrough = null; // WR Rear

        // Rounded Corner
        private List<EdgePattern> mRoundedCornerTopPattern = null;
        /// <summary>
        /// The rounded corner keeps separate Top and Bot edge lists, so each face profile below
        /// comes as a Top/Bot pair.
        /// </summary>
        private List<EdgePattern> mRoundedCornerBotPattern = null;
        /// <summary>
        /// There are sixteen rounded-corner profiles, one for each mix of face (BF, TF, WF, WR),
        /// Top or Bot, and plain or CutThrough.
        /// </summary>
        private ProfilePattern mRoundedCornerBFTopProfile = null;
        private ProfilePattern mRoundedCornerBFBotProfile = null;
        private ProfilePattern mRoundedCornerTFTopProfile = null;
        private ProfilePattern mRoundedCornerTFBotProfile = null;
        private ProfilePattern mRoundedCornerBFTopProfileCutThrough = null;
        private ProfilePattern mRoundedCornerBFBotProfileCutThrough = null;
        private ProfilePattern mRoundedCornerTFTopProfileCutThrough = null;
        private ProfilePattern mRoundedCornerTFBotProfileCutThrough = null;
        private ProfilePattern mRoundedCornerWFTopProfile = null;
        private ProfilePattern mRoundedCornerWFBotProfile = null;
        private ProfilePattern mRoundedCornerWRTopProfile = null;
        private ProfilePattern mRoundedCornerWRBotProfile = null;
        private ProfilePattern mRoundedCornerWFTopProfileCutThrough = null;
        private ProfilePattern mRoundedCornerWFBotProfileCutThrough = null;
        private ProfilePattern mRoundedCornerWRTopProfileCutThrough = null;
        private ProfilePattern mRoundedCornerWRBotProfileCutThrough = null;

        // Bevelled Double Chamfer
        private List<EdgePattern> mBevelledDoubleChamferdgePattern = null;
        /// <summary>
        /// The bevelled double chamfer has two edge lists: a general one and one for the internal
        /// face. The profiles below split the same way, into four outer cut-through fields and four
        /// InternalPlate cut-through fields.
        /// </summary>
        private List<EdgePattern> mBevelledDoubleChamferInternalFaceEdgePattern = null;
        private ProfilePattern mBevelledDoubleChamferBFProfileCutThrough = null;
        private ProfilePattern mBevelledDoubleChamferTFProfileCutThrough = null;
        private ProfilePattern mBevelledDoubleChamferWFProfileCutThrough = null;
        private ProfilePattern mBevelledDoubleChamferWRProfileCutThrough = null;
        /// <summary>
        /// The InternalPlate profiles again cover BF, TF, WF and WR, but only as cut-through. No
        /// plain variant exists for this shape.
        /// </summary>
        private ProfilePattern mBevelledDoubleChamferInternalPlateBFProfileCutThrough = null; // internal to profile
        private ProfilePattern mBevelledDoubleChamferInternalPlateTFProfileCutThrough = null; // internal to profile
        private ProfilePattern mBevelledDoubleChamferInternalPlateWFProfileCutThrough = null; // internal to profile
        private ProfilePattern mBevelledDoubleChamferInternalPlateWRProfileCutThrough = null; // internal to profile

        // Notch Square, Centred 
        private NotchSquareCentreComponents mNotchSquareCentreBFComponents = null;
        /// <summary>
        /// The centred square notch has one component set per face (BF, TF, WF, WR), with no
        /// Top/Bot split, because it uses a single edge list rather than a Top/Bot pair.
        /// </summary>
        private NotchSquareCentreComponents mNotchSquareCentreTFComponents = null;
        private NotchSquareCentreComponents mNotchSquareCentreWFComponents = null;
        private NotchSquareCentreComponents mNotchSquareCentreWRComponents = null;
        /// <summary>
        /// This single edge list feeds eight centred-notch profiles: plain and CutThrough for each
        /// of the four faces.
        /// </summary>
        private List<EdgePattern> mNotchSquareCentrePattern = null;
        private ProfilePattern mNotchSquareCentreBFProfile = null;
        private ProfilePattern mNotchSquareCentreTFProfile = null;
        private ProfilePattern mNotchSquareCentreBFProfileCutThrough = null;
        private ProfilePattern mNotchSquareCentreTFProfileCutThrough = null;
        private ProfilePattern mNotchSquareCentreWFProfile = null;
        private ProfilePattern mNotchSquareCentreWRProfile = null;
        private ProfilePattern mNotchSquareCentreWFProfileCutThrough = null;
        private ProfilePattern mNotchSquareCentreWRProfileCutThrough = null;

        // Notch Chamfered
        private List<EdgePattern> mNotchChamferedTopEdgePattern = null;
        /// <summary>
        /// The chamfered notch has a Top and a Bot edge list. It uses sixteen profiles (four faces
        /// × Top/Bot × plain/CutThrough) and eight component sets (four faces × Top/Bot).
        /// </summary>
        private List<EdgePattern> mNotchChamferedBotEdgePattern = null;
        private ProfilePattern mNotchChamferedBFTopProfile = null;
        private ProfilePattern mNotchChamferedBFBotProfile = null;
        private ProfilePattern mNotchChamferedTFTopProfile = null;
        private ProfilePattern mNotchChamferedTFBotProfile = null;
        private ProfilePattern mNotchChamferedBFTopProfileCutThrough = null;
        private ProfilePattern mNotchChamferedBFBotProfileCutThrough = null;
        private ProfilePattern mNotchChamferedTFTopProfileCutThrough = null;
        private ProfilePattern mNotchChamferedTFBotProfileCutThrough = null;
        private ProfilePattern mNotchChamferedWFTopProfile = null;
        private ProfilePattern mNotchChamferedWFBotProfile = null;
        private ProfilePattern mNotchChamferedWRTopProfile = null;
        private ProfilePattern mNotchChamferedWRBotProfile = null;
        private ProfilePattern mNotchChamferedWFTopProfileCutThrough = null;
        private ProfilePattern mNotchChamferedWFBotProfileCutThrough = null;
        private ProfilePattern mNotchChamferedWRTopProfileCutThrough = null;
        private ProfilePattern mNotchChamferedWRBotProfileCutThrough = null;
        private NotchChamferedComponents mNotchChamferedBFTopComponents = null;
        private NotchChamferedComponents mNotchChamferedBFBotComponents = null;
        private NotchChamferedComponents mNotchChamferedTFTopComponents = null;
        private NotchChamferedComponents mNotchChamferedTFBotComponents = null;
        private NotchChamferedComponents mNotchChamferedWFTopComponents = null;
        private NotchChamferedComponents mNotchChamferedWFBotComponents = null;
        private NotchChamferedComponents mNotchChamferedWRTopComponents = null;
        private NotchChamferedComponents mNotchChamferedWRBotComponents = null;

        // Middle Profile Notch, Square
        private double mDefaultMidNotchSize;
        /// <summary>
        /// These three mid-notch defaults are plain doubles with no initializer, so they read as
        /// 0.0 until assigned.
        /// </summary>
        private double mDefaultMidNotchRadius;
        private double mDefaultMidNotchOrigin;

        /// <summary>
        /// The mid-notch square has twelve profiles, not sixteen. BF and TF have both plain and
        /// CutThrough Top/Bot forms, while WF and WR have only the CutThrough Top/Bot forms.
        /// </summary>
        private List<EdgePattern> mMidNotchSquareEdgePatternProfileTop = null;
        private List<EdgePattern> mMidNotchSquareEdgePatternProfileBot = null;
        private ProfilePattern mMidNotchSquareBFTopProfile = null;
        private ProfilePattern mMidNotchSquareBFBotProfile = null;
        private ProfilePattern mMidNotchSquareTFTopProfile = null;
        private ProfilePattern mMidNotchSquareTFBotProfile = null;
        private ProfilePattern mMidNotchSquareBFTopProfileCutThrough = null;
        private ProfilePattern mMidNotchSquareBFBotProfileCutThrough = null;
        private ProfilePattern mMidNotchSquareTFTopProfileCutThrough = null;
        private ProfilePattern mMidNotchSquareTFBotProfileCutThrough = null;
        private ProfilePattern mMidNotchSquareWFTopProfileCutThrough = null;
        private ProfilePattern mMidNotchSquareWFBotProfileCutThrough = null;
        private ProfilePattern mMidNotchSquareWRTopProfileCutThrough = null;
        private ProfilePattern mMidNotchSquareWRBotProfileCutThrough = null;

        /// <summary>
        /// There are eight mid-notch component sets, one per face and Top/Bot. They appear in a
        /// different Top/Bot order per face, which does not matter for fields.
        /// </summary>
        private MidNotchSquareComponents mMidNotchSquareBFBotComponents = null;
        private MidNotchSquareComponents mMidNotchSquareBFTopComponents = null;
        private MidNotchSquareComponents mMidNotchSquareTFTopComponents = null;
        private MidNotchSquareComponents mMidNotchSquareTFBotComponents = null;
        private MidNotchSquareComponents mMidNotchSquareWFTopComponents = null;
        private MidNotchSquareComponents mMidNotchSquareWFBotComponents = null;
        private MidNotchSquareComponents mMidNotchSquareWRBotComponents = null;
        private MidNotchSquareComponents mMidNotchSquareWRTopComponents = null;

        // Notch Square, Start and End
        private double mDefaultNotchSize;
        /// <summary>
        /// The start/end square notch keeps its own size and radius defaults, separate from the
        /// mid-notch ones, and both are 0.0 until assigned.
        /// </summary>
        private double mDefaultNotchRadius;
        private List<EdgePattern> mNotchSquareTopEdgePattern = null;
        private List<EdgePattern> mNotchSquareBotEdgePattern = null;
        private ProfilePattern mNotchSquareBFTopProfile = null;
        private ProfilePattern mNotchSquareBFBotProfile = null;
        private ProfilePattern mNotchSquareTFTopProfile = null;
        private ProfilePattern mNotchSquareTFBotProfile = null;
        private ProfilePattern mNotchSquareBFTopProfileCutThrough = null;
        private ProfilePattern mNotchSquareBFBotProfileCutThrough = null;
        private ProfilePattern mNotchSquareTFTopProfileCutThrough = null;
        private ProfilePattern mNotchSquareTFBotProfileCutThrough = null;
        private ProfilePattern mNotchSquareWFTopProfile = null;
        private ProfilePattern mNotchSquareWFBotProfile = null;
        private ProfilePattern mNotchSquareWRTopProfile = null;
        private ProfilePattern mNotchSquareWRBotProfile = null;
        private ProfilePattern mNotchSquareWFTopProfileCutThrough = null;
        private ProfilePattern mNotchSquareWFBotProfileCutThrough = null;
        private ProfilePattern mNotchSquareWRTopProfileCutThrough = null;
        private ProfilePattern mNotchSquareWRBotProfileCutThrough = null;

        private NotchSquareComponents mNotchSquareBFTopComponents = null;
        private NotchSquareComponents mNotchSquareBFBotComponents = null;
        private NotchSquareComponents mNotchSquareTFTopComponents = null;
        private NotchSquareComponents mNotchSquareTFBotComponents = null;
        private NotchSquareComponents mNotchSquareWFTopComponents = null;
        private NotchSquareComponents mNotchSquareWFBotComponents = null;
        private NotchSquareComponents mNotchSquareWRTopComponents = null;
        private NotchSquareComponents mNotchSquareWRBotComponents = null;

        /// <summary>
        /// A second set of eight NotchSquareComponents, prefixed DepthAxis, sits beside the plain
        /// set above with the same face and Top/Bot split. The two sets are distinct fields and may
        /// be assigned independently.
        /// </summary>
        private NotchSquareComponents mDepthAxisNotchSquareBFTopComponents = null;
        private NotchSquareComponents mDepthAxisNotchSquareBFBotComponents = null;
        private NotchSquareComponents mDepthAxisNotchSquareTFTopComponents = null;
        private NotchSquareComponents mDepthAxisNotchSquareTFBotComponents = null;
        private NotchSquareComponents mDepthAxisNotchSquareWFTopComponents = null;
        private NotchSquareComponents mDepthAxisNotchSquareWFBotComponents = null;
        private NotchSquareComponents mDepthAxisNotchSquareWRTopComponents = null;
        private NotchSquareComponents mDepthAxisNotchSquareWRBotComponents = null;

        // Rathole Start and End
        private List<EdgePattern> mNotchSquareRatholeTopEdgePattern = null;
        /// <summary>
        /// The start/end rathole notch follows the sixteen-profile layout of the square notch but
        /// has no component-set fields.
        /// </summary>
        private List<EdgePattern> mNotchSquareRatholeBotEdgePattern = null;
        private ProfilePattern mNotchSquareRatholeBFTopProfile = null;
        private ProfilePattern mNotchSquareRatholeBFBotProfile = null;
        private ProfilePattern mNotchSquareRatholeTFTopProfile = null;
        private ProfilePattern mNotchSquareRatholeTFBotProfile = null;
        private ProfilePattern mNotchSquareRatholeBFTopProfileCutThrough = null;
        private ProfilePattern mNotchSquareRatholeBFBotProfileCutThrough = null;
        private ProfilePattern mNotchSquareRatholeTFTopProfileCutThrough = null;
        private ProfilePattern mNotchSquareRatholeTFBotProfileCutThrough = null;
        private ProfilePattern mNotchSquareRatholeWFTopProfile = null;
        private ProfilePattern mNotchSquareRatholeWFBotProfile = null;
        private ProfilePattern mNotchSquareRatholeWRTopProfile = null;
        private ProfilePattern mNotchSquareRatholeWRBotProfile = null;
        private ProfilePattern mNotchSquareRatholeWFTopProfileCutThrough = null;
        private ProfilePattern mNotchSquareRatholeWFBotProfileCutThrough = null;
        private ProfilePattern mNotchSquareRatholeWRTopProfileCutThrough = null;
        private ProfilePattern mNotchSquareRatholeWRBotProfileCutThrough = null;

        // Rathole Centred
        private List<EdgePattern> mNotchSquareRatholeCentrePattern = null;
        /// <summary>
        /// The centred rathole uses one edge list and eight profiles, plain and CutThrough for each
        /// face, matching the centred square notch but again without component sets.
        /// </summary>
        private ProfilePattern mNotchSquareRatholeCentreBFProfile = null;
        private ProfilePattern mNotchSquareRatholeCentreTFProfile = null;
        private ProfilePattern mNotchSquareRatholeCentreBFProfileCutThrough = null;
        private ProfilePattern mNotchSquareRatholeCentreTFProfileCutThrough = null;
        private ProfilePattern mNotchSquareRatholeCentreWFProfile = null;
        private ProfilePattern mNotchSquareRatholeCentreWRProfile = null;
        private ProfilePattern mNotchSquareRatholeCentreWFProfileCutThrough = null; 
        private ProfilePattern mNotchSquareRatholeCentreWRProfileCutThrough = null;

        // Middle Profile Notch, Square - RATHOLE
        private List<EdgePattern> mMidNotchSquareRatholeEdgePatternProfileTop = null;
        /// <summary>
        /// The mid-notch rathole copies the twelve-profile layout of the mid-notch square, where WF
        /// and WR have only cut-through forms, and it has no size, radius or component fields of
        /// its own.
        /// </summary>
        private List<EdgePattern> mMidNotchSquareRatholeEdgePatternProfileBot = null;
        private ProfilePattern mMidNotchSquareRatholeBFTopProfile = null;
        private ProfilePattern mMidNotchSquareRatholeBFBotProfile = null;
        private ProfilePattern mMidNotchSquareRatholeTFTopProfile = null;
        private ProfilePattern mMidNotchSquareRatholeTFBotProfile = null;
        private ProfilePattern mMidNotchSquareRatholeBFTopProfileCutThrough = null;
        private ProfilePattern mMidNotchSquareRatholeBFBotProfileCutThrough = null;
        private ProfilePattern mMidNotchSquareRatholeTFTopProfileCutThrough = null;
        private ProfilePattern mMidNotchSquareRatholeTFBotProfileCutThrough = null;
        private ProfilePattern mMidNotchSquareRatholeWFTopProfileCutThrough = null;
        private ProfilePattern mMidNotchSquareRatholeWFBotProfileCutThrough = null;
        private ProfilePattern mMidNotchSquareRatholeWRTopProfileCutThrough = null;
        private ProfilePattern mMidNotchSquareRatholeWRBotProfileCutThrough = null;

        /// <summary>
        /// Unlike the pattern fields above, this dictionary is created by its initializer. Field
        /// initializers run before the constructor body, so mLibrary is already non-null when the
        /// constructor calls BuildLibrary.
        /// </summary>
        private Dictionary<String, CopePattern> mLibrary = new Dictionary<String, CopePattern>();

        /// <summary>
        /// The side masks are built from CopeSide members with bitwise OR. This only gives distinct
        /// masks if each member occupies its own bit, so a member sharing a bit with another would
        /// make them indistinguishable here.
        /// </summary>
        private CopeSide mSidesAll = CopeSide.All;
        private CopeSide mSidesLeftRight = CopeSide.Left | CopeSide.Right;
        private CopeSide mSidesTopBot = CopeSide.Bot | CopeSide.Top;

        /// <summary>
        /// mProfilesAll combines six shape letters: U, I, L, M, T and B. The narrower masks below
        /// are subsets of it, for example mProfilesIULMT is the same set without B.
        /// </summary>
        private DSTVShapeType mProfilesAll = DSTVShapeType.U | DSTVShapeType.I |
                                              DSTVShapeType.L | DSTVShapeType.M |
                                              DSTVShapeType.T | DSTVShapeType.B;
        private DSTVShapeType mProfilesIULMT = DSTVShapeType.U | DSTVShapeType.I |
                                                DSTVShapeType.L | DSTVShapeType.M |
                                                DSTVShapeType.T;
        private DSTVShapeType mProfilesIUT = DSTVShapeType.U | DSTVShapeType.I |
                                              DSTVShapeType.T;
        private DSTVShapeType mProfilesIUL = DSTVShapeType.U | DSTVShapeType.I |
                                              DSTVShapeType.L;
        private DSTVShapeType mProfilesIUB = DSTVShapeType.U | DSTVShapeType.I |
                                              DSTVShapeType.B;
        /// <summary>
        /// The order of operands in an OR does not matter, so mProfilesIL (L | I) and a mask
        /// written I | L would be equal. Names list the letters, not any priority.
        /// </summary>
        private DSTVShapeType mProfilesIL = DSTVShapeType.L | DSTVShapeType.I;
        private DSTVShapeType mProfilesIU = DSTVShapeType.U | DSTVShapeType.I;
        private DSTVShapeType mProfilesLB = DSTVShapeType.L | DSTVShapeType.B;
        /// <summary>
        /// Single-letter masks hold exactly one DSTVShapeType flag each. They are kept as fields so
        /// each shape set can be referred to by a named field, whether it holds one shape or
        /// several.
        /// </summary>
        private DSTVShapeType mProfilesB = DSTVShapeType.B;
        private DSTVShapeType mProfilesI = DSTVShapeType.I;
        private DSTVShapeType mProfilesM = DSTVShapeType.M;
        private DSTVShapeType mProfilesU = DSTVShapeType.U;
        private DSTVShapeType mProfilesL = DSTVShapeType.L;
        private DSTVShapeType mProfilesT = DSTVShapeType.T;
        private DSTVShapeType mProfilesUL = DSTVShapeType.U | DSTVShapeType.L;

        /// <summary>
        /// This returns true if the name appears in any of the three name collections.
        /// </summary>
        public static bool IsValidVarName(String varName)
        {
            // The || chain stops at the first collection that contains the name, so
            // AngleVariableNames is consulted only when SpanVariableNames does not match, and
            // RadiusVariableNames only when neither of the others does.
            return
                SpanVariableNames.Contains(varName) ||
                AngleVariableNames.Contains(varName) ||
                RadiusVariableNames.Contains(varName);
        }

        /// <summary>
        /// The constructor is private, so code outside the class cannot create a library with new
        /// and must go through Impl. Each construction calls BuildLibrary exactly once.
        /// </summary>
        private CopeLibrary()
        {
            BuildLibrary();
        }

        /// <summary>
        /// Impl is the only route from the static members to instance state. AllPatterns, Pattern
        /// and IsValidCopePatternID all call into whatever instance this getter returns.
        /// </summary>
        public static CopeLibrary Impl
        {
            get
            {
                // Each read of Impl evaluates _impl.Value afresh. Callers that need the library
                // repeatedly may hold the returned reference instead of reading the property each
                // time.
                return _impl.Value;
            }
        }

        /// <summary>
        /// Every read calls GetAllPatterns on the current instance, so two reads in a row make two
        /// calls rather than reusing a stored result.
        /// </summary>
        public static Dictionary<string, CopePattern> AllPatterns
        {
            get
            {
                return Impl.GetAllPatterns();
            }
        }

        /// <summary>
        /// The name is passed through unchanged to GetPattern on the instance, which decides how an
        /// unknown name is handled.
        /// </summary>
        public static CopePattern Pattern(String name)
        {
            return Impl.GetPattern(name);
        }

   
        /// <summary>
        /// This checks the ID as a key of the dictionary that AllPatterns returns. Since that is a
        /// Dictionary, passing null as patternID throws ArgumentNullException instead of returning
        /// false.
        /// </summary>
        public static bool IsValidCopePatternID(String patternID)
        {
            return AllPatterns.ContainsKey(patternID);
        }

        /// <summary>
        /// This reports whether two positions lie within a fixed 0.02 of each other, and the order
        /// of the arguments does not matter because the absolute difference is used.
        /// </summary>
        public static bool PosWithinEndOfPieceTolerence(double a, double b)
        {
            // The tolerance is a local constant in the same units as a and b, so changing it
            // affects every caller at once.
            double TOLERANCE = 0.02;
            // The comparison is strict: a difference of exactly 0.02 counts as outside. For
            // example, a = 5.0 and b = 5.015 give 0.015, so the method returns true. With b = 5.03
            // the difference is 0.03 and it returns false.
            return (Math.Abs(a - b) < TOLERANCE);
        }


    }


}
