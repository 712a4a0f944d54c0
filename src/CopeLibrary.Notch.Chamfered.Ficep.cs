/*
 * Declares cope patterns for chamfered end notches on T and M profiles, and three angle-profile
 * patterns whose span variables are tied to named edge components through get, set and bounds
 * callbacks. Every builder block reassigns the shared field mBuildCopePattern, adds per-face
 * profile patterns, edge component names and match or variable callbacks, and then registers the
 * result, so each block must be finished before the next one starts. For the angle patterns, a set
 * callback gathers the current span variable values and converts them into edge component values
 * using the piece's profile sizes. A get callback reads one span back from those components, and a
 * bounds callback limits how far a span may be edited given the others.
 */
namespace TALLENEX.Applications.Cam {
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using TALLENEX.Shared.Geometry;



	/// <summary>
	/// Defines a collection of <see cref="CopePattern"/> objects, that can be used to represent if not all then most simple copes on 
	/// structural steel profiles.
	/// </summary>
	/// <remarks>
	/// <p>The <see cref="CopePattern"/>s provided in this library are fairly minimalistic, the intention being to show as many of the
	/// capabilities of the CopeProcessing engine as possible while using <see cref="CopePattern"/>s that themselves are relatively
	/// simple.
	/// </p>
	/// <p>The <see cref="CopePattern"/>s are mostly variable dimension except as where they can't be, and mostly 'coupled' such that the
	/// variables that govern the distribution of the 4 sides of the cope span are linked though the <see cref="CopeVariableInfo.OwnerVariableName"/>
	/// property.
	/// </p>
	/// <p>
	/// To allow for easy insertion on a WYSIWYG screen interface, the libraries should be displayed in the order in which they are
	/// defined in the code and logically be a visual progression, following repeats of the same combination of coped sides only for
	/// alternative flange thickness options. This is easier than it sounds because the sides are always added in the order
	/// left, top, right, bottom.
	/// </p>
	/// </remarks>
	public partial class CopeLibrary
  {




    #region library notch chamfered

    /// <summary>
    /// Defines variable width and depth 'chamfered edged' slot cuts at the end of a web or flange.
    /// </summary>
    void Build_ChamferedNotch_T()
    {
      // ID NOTCH END CHAMFERED WEB FRONT UP //

      mBuildCopePattern = new CopePattern(IDNotchChamferedWebFrontTop_T, CutTypeFlags.CornerNotchChamferedFullDepth, mProfilesT,
        mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
      // Full-depth web notch on a T profile: both flanges get a full-span straight vertical edge,
      // so the cut runs right through them while the web carries the chamfered shape.
      mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, mEdgeLineVerticalDown));
      mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, mEdgeLineVerticalDown));
      // Front-top and rear-bottom web cut-through patterns are paired because both are added for
      // this one notch.
      mBuildCopePattern.AddProfilePattern(mNotchChamferedWFTopProfileCutThrough);
      mBuildCopePattern.AddProfilePattern(mNotchChamferedWRBotProfileCutThrough);

      // The width and depth component names are exposed as the edge components of this pattern, in
      // width-then-depth order, as in every block below.
      mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedWFTopComponents.Width, mNotchChamferedWFTopComponents.Depth });
      // Full-depth variants use the 'intersects both faces' match, while the shallower variants
      // use the 'does not intersect any face' match; each receives the two faces of the coped
      // plate pair followed by a trailing 0.
      mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate,
        new List<ValueType>(new ValueType[] { FaceType.WebFront, FaceType.WebRear, 0}));

      // AddChamferedNotch takes no pattern argument and is called only after mBuildCopePattern is
      // fully configured; the next block then overwrites the field.
      AddChamferedNotch(0);






      // ID NOTCH END CHAMFERED WEB FRONT DOWN //

      mBuildCopePattern = new CopePattern(IDNotchChamferedWebFrontBot_T, CutTypeFlags.CornerNotchChamfered, mProfilesT, mSidesLeftRight,
        mCopingAxisWeb, CopePattern.Flags.None);
      // Unlike the front-top block, this variant adds no straight flange edges and is flagged
      // CornerNotchChamfered rather than the full-depth flag, so only the web faces are cut.
      mBuildCopePattern.AddProfilePattern(mNotchChamferedWFBotProfileCutThrough);
      mBuildCopePattern.AddProfilePattern(mNotchChamferedWRTopProfileCutThrough);

      mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedWFBotComponents.Width, mNotchChamferedWFBotComponents.Depth });
      // Chooses the non-intersecting match so this pattern applies only when the edge meets no
      // face of any inner plate.
      mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate,
        new List<ValueType>(new ValueType[] { FaceType.WebFront, FaceType.WebRear, 0}));

      AddChamferedNotch(0);







      // ID NOTCH END CHAMFERED BOTTOM FLANGE TOP, FULL DEPTH //

      mBuildCopePattern = new CopePattern(IDNotchChamferedBotFlangeTop_Full_T, CutTypeFlags.CornerNotchChamferedFullDepth, mProfilesT,
        mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
      // Full-depth flange notch: both web faces get a full-span straight vertical edge, so the cut
      // passes through the web as well as the flanges.
      mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown));
      mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown));
      mBuildCopePattern.AddProfilePattern(mNotchChamferedBFTopProfileCutThrough);
      mBuildCopePattern.AddProfilePattern(mNotchChamferedTFBotProfileCutThrough);

      mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedBFTopComponents.Width, mNotchChamferedBFTopComponents.Depth });
      mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate,
        new List<ValueType>(new ValueType[] { FaceType.TopFlange, FaceType.BotFlange, 0}));

      // The two full-depth bottom-flange T variants pass 0.5 here, while every other call in this
      // method passes 0.
      AddChamferedNotch(0.5);






      // ID NOTCH END CHAMFERED BOTTOM FLANGE BOT, FULL DEPTH //

      mBuildCopePattern = new CopePattern(IDNotchChamferedBotFlangeBot_Full_T, CutTypeFlags.CornerNotchChamferedFullDepth, mProfilesT,
        mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
      mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown));
      mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown));
      mBuildCopePattern.AddProfilePattern(mNotchChamferedBFBotProfileCutThrough);
      mBuildCopePattern.AddProfilePattern(mNotchChamferedTFTopProfileCutThrough);
      
      mBuildCopePattern.AddEdgeComponents(new string[] {mNotchChamferedBFBotComponents.Width, mNotchChamferedBFBotComponents.Depth});
      mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate,
        new List<ValueType>(new ValueType[] { FaceType.TopFlange, FaceType.BotFlange, 0}));

      AddChamferedNotch(0.5);








      // ID NOTCH END CHAMFERED BOTTOM FLANGE ONLY TOP //

      mBuildCopePattern = new CopePattern(IDNotchChamferedBotFlangeOnlyTop_T, CutTypeFlags.CornerNotchChamfered, mProfilesT, mSidesLeftRight,
        mCopingAxisFlanges, CopePattern.Flags.None);
      // The flange-only variant repeats the full-depth face pairing but leaves out the straight
      // web edges.
      mBuildCopePattern.AddProfilePattern(mNotchChamferedBFTopProfileCutThrough);
      mBuildCopePattern.AddProfilePattern(mNotchChamferedTFBotProfileCutThrough);

      mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedBFTopComponents.Width, mNotchChamferedBFTopComponents.Depth });
      mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate,
        new List<ValueType>(new ValueType[] { FaceType.TopFlange, FaceType.BotFlange, 0}));
      
      AddChamferedNotch(0);








      // ID NOTCH END CHAMFERED BOTTOM FLANGE ONLY BOT//

      mBuildCopePattern = new CopePattern(IDNotchChamferedBotFlangeOnlyBot_T, CutTypeFlags.CornerNotchChamfered, mProfilesT, mSidesLeftRight,
        mCopingAxisFlanges, CopePattern.Flags.None);
      mBuildCopePattern.AddProfilePattern(mNotchChamferedBFBotProfileCutThrough);
      mBuildCopePattern.AddProfilePattern(mNotchChamferedTFTopProfileCutThrough);

      mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedBFBotComponents.Width, mNotchChamferedBFBotComponents.Depth });
      mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate,
        new List<ValueType>(new ValueType[] { FaceType.TopFlange, FaceType.BotFlange, 0}));

      AddChamferedNotch(0);
    }



    /// <summary>
    /// Defines variable width and depth 'chamfered edged' full depth slot cuts at the ends of the flanges and webs of <c>_M</c> profiles.
    /// </summary>
    void Build_ChamferedNotch_M()
    {
      // ID NOTCH END CHAMFERED BOTTOM FLANGE TOP, FULL DEPTH //

      mBuildCopePattern = new CopePattern(IDNotchChamferedBotFlangeTop_Full_M, CutTypeFlags.CornerNotchChamferedFullDepth, mProfilesM,
        mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
      // M profiles get only one straight edge for the crossed member: WebFront here, WebRear in
      // the bottom variant, and in the web variants TopFlange or BotFlange. The third argument is
      // false, where the T blocks pass true.
      mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, false, mEdgeLineVerticalDown));
      mBuildCopePattern.AddProfilePattern(mNotchChamferedBFTopProfileCutThrough);
      mBuildCopePattern.AddProfilePattern(mNotchChamferedTFBotProfileCutThrough);

      mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedBFTopComponents.Width, mNotchChamferedBFTopComponents.Depth });
      mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate,
        new List<ValueType>(new ValueType[] { FaceType.TopFlange, FaceType.BotFlange, 0}));

      AddChamferedNotch(0);



      // ID NOTCH END CHAMFERED BOTTOM FLANGE BOT, FULL DEPTH //

      mBuildCopePattern = new CopePattern(IDNotchChamferedBotFlangeBot_Full_M, CutTypeFlags.CornerNotchChamferedFullDepth, mProfilesM,
        mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
      // Mirror of the block above: WebRear replaces WebFront and the bottom/top cut-through pair
      // replaces the top/bottom pair.
      mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, false, mEdgeLineVerticalDown));
      mBuildCopePattern.AddProfilePattern(mNotchChamferedBFBotProfileCutThrough);
      mBuildCopePattern.AddProfilePattern(mNotchChamferedTFTopProfileCutThrough);

      mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedBFBotComponents.Width, mNotchChamferedBFBotComponents.Depth });
      mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate,
        new List<ValueType>(new ValueType[] { FaceType.TopFlange, FaceType.BotFlange, 0}));

      AddChamferedNotch(0);



      // ID NOTCH END CHAMFERED WEB FRONT TOP, FULL DEPTH //

      mBuildCopePattern = new CopePattern(IDNotchChamferedWebFrontTop_Full_M, CutTypeFlags.CornerNotchChamferedFullDepth, mProfilesM,
        mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
      // Web variants on M profiles add a straight edge on one flange only, TopFlange for the top
      // notch.
      mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
      mBuildCopePattern.AddProfilePattern(mNotchChamferedWFTopProfileCutThrough);
      mBuildCopePattern.AddProfilePattern(mNotchChamferedWRBotProfileCutThrough);

      mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedWFTopComponents.Width, mNotchChamferedWFTopComponents.Depth });
      mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate,
        new List<ValueType>(new ValueType[] { FaceType.WebFront, FaceType.WebRear, 0}));

      AddChamferedNotch(0);



      // ID NOTCH END CHAMFERED WEB FRONT BOT, FULL DEPTH //

      mBuildCopePattern = new CopePattern(IDNotchChamferedWebFrontBot_Full_M, CutTypeFlags.CornerNotchChamferedFullDepth, mProfilesM,
        mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
      mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
      mBuildCopePattern.AddProfilePattern(mNotchChamferedWFBotProfileCutThrough);
      mBuildCopePattern.AddProfilePattern(mNotchChamferedWRTopProfileCutThrough);

      mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedWFBotComponents.Width, mNotchChamferedWFBotComponents.Depth });
      mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate,
        new List<ValueType>(new ValueType[] { FaceType.WebFront, FaceType.WebRear, 0}));

      AddChamferedNotch(0);
    }






    # endregion








    # region library notch chamfered



    /// <summary>
    /// Fixed pattern names used as the CopePattern identifiers for the three angle-profile patterns
    /// built below.
    /// </summary>
    public static string IDFicepHFL_NL_01     { get { return "HF_L_NL01"; } }
    public static string IDFicepHFL_NR_01     { get { return "HF_L_NR01"; } }
    public static string IDFicepHFL_ND_01     { get { return "HF_L_ND01"; } }


    /// <summary>
    /// Builds the <c>_L</c> suffixed libraries.
    /// </summary>
    void BuildGalvoLinLibrary()
    {
      // Build_GalvoLin_L is currently the only builder called from here.
      Build_GalvoLin_L();
    }






    /// <summary>
    /// Uses the ficep names internally as the pattern names as shipped as a library in this project.
    /// </summary>
    void Build_GalvoLin_L()
    {
      // Initial values for the four NL spans, passed to MapVariable below; the ND pattern reuses
      // them for spans 4 to 7.
      double a = 0.2;
      double b = 0.2;
      double c = 0.2;
      double d = 0.2;

      // Each string names an edge component and gives the expression it is bound to, for example
      // nl_wfx0 bound to the negated x of wf0; the names on the left are the keys later used in
      // EdgeComponents lookups.
      string[] sides_nl = new string[] {"nl_wfx0=-wf0.x", "nl_wfx2=wf2.x"};
      string[] sides_nl2 = new string[] {"nl_wfy0=wf0.y", "nl_wfy1=wf1.y", "nl_wfy2=wf2.y"};
      string[] sides_nl3 = new string[] {"nl_bfx1=bf1.x"};
      string[] sides_nl4 = new string[] {"nl_bfy0=bf0.y", "nl_bfy2=bf2.y"};

      // Each NL span variable drives exactly one edge component; spans 0 and 2 drive web x
      // components, spans 1 and 3 drive web y components.
      string[] HFNL01Span0 = new string[] {"nl_wfx0"};
      string[] HFNL01Span1 = new string[] {"nl_wfy0"};
      string[] HFNL01Span2 = new string[] {"nl_wfx2"};
      string[] HFNL01Span3 = new string[] {"nl_wfy2"};

      // The two skew lists start with the same shared edges but are kept as separate instances
      // because a different entry of each is made optional below.
      List<EdgePattern> NotchSkewLeftRight = new List<EdgePattern> {mEdgeLineSkewLeft, mEdgeLineVerticalDown, mEdgeLineSkewRight};
      List<EdgePattern> NotchSkewLeftRight2 = new List<EdgePattern> {mEdgeLineSkewLeft, mEdgeLineVerticalDown, mEdgeLineSkewRight};
      List<EdgePattern> NotchDownRightDown = new List<EdgePattern> {mEdgeLineVerticalDown, mEdgeLineHorizRight, mEdgeLineVerticalDown};
      List<EdgePattern> NotchDownLeftDown = new List<EdgePattern> {mEdgeLineVerticalDown, mEdgeLineHorizLeft, mEdgeLineVerticalDown};


      // The optional edge returned by CloneAndSetOptional is stored back into the list slot; the
      // other lists still hold the shared edge fields. The rear web's last skew becomes optional,
      // and the front web's first skew becomes optional.
      NotchSkewLeftRight2[2] = NotchSkewLeftRight2[2].CloneAndSetOptional();
      NotchSkewLeftRight[0] = NotchSkewLeftRight[0].CloneAndSetOptional();
      // NL uses mCopingAxisAll_WebFirst, while NR below uses the flanges-first axis.
      mBuildCopePattern = new CopePattern(IDFicepHFL_NL_01, CutTypeFlags.GalvoLin_NL_01, mProfilesL, mSidesLeftRight, mCopingAxisAll_WebFirst,
        CopePattern.Flags.None);
      mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, NotchSkewLeftRight));
      mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, NotchSkewLeftRight2));
      mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, NotchDownLeftDown));
      mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, NotchDownRightDown));

      // Registers all four NL component groups. The ND pattern adds the same four groups again
      // before its own components.
      mBuildCopePattern.AddEdgeComponents(sides_nl);
      mBuildCopePattern.AddEdgeComponents(sides_nl2);
      mBuildCopePattern.AddEdgeComponents(sides_nl3);
      mBuildCopePattern.AddEdgeComponents(sides_nl4);


      // Maps span i to its component list with the default value set above; the fourth argument is
      // 0 for every NL mapping.
      mBuildCopePattern.MapVariable(SpanVariableNames[0], a, HFNL01Span0, 0, false);
      mBuildCopePattern.MapVariable(SpanVariableNames[1], b, HFNL01Span1, 0, false);
      mBuildCopePattern.MapVariable(SpanVariableNames[2], c, HFNL01Span2, 0, false);
      mBuildCopePattern.MapVariable(SpanVariableNames[3], d, HFNL01Span3, 0, false);
      // Wires the NL get/set callbacks and the bounds callback that enforce the relations worked
      // out in Set_HFNL01_L and Bounds_HFNL01.
      mBuildCopePattern.AddDelegateGetAndSet(DelegateGet_HFNL01_L, DelegateSet_HFNL01_L);
      mBuildCopePattern.AddDelegateVariableBounds(Delegate_HFNL01Bounds);
      // Registers the NL pattern before mBuildCopePattern is reused for NR.
      AddPattern(mBuildCopePattern);



      // Initial values for the NR spans; h is twice the others, so with f = 0.2 the derived
      // nr_bfy2 = h - f = 0.2 starts out non-negative.
      double e = 0.2;
      double f = 0.2;
      double g = 0.2;
      double h = 0.4;

      // NR components sit on the bottom flange; Set_HFNR01_L writes all five of these names.
      string[] sides_nr = new string[] {"nr_bfx3=bf3.x", "nr_bfx1=bf1.x"};
      string[] sides_nr2 = new string[] {"nr_bfy3=bf3.y", "nr_bfy2=bf2.y", "nr_bfy0=bf0.y"};

      // Names of NR outer variables 
      string[] HFNR01Span3 = new string[1] {"nr_bfx3"};
      string[] HFNR01Span4 = new string[1] {"nr_bfy3"};
      string[] HFNR01Span5 = new string[1] {"nr_bfx1"};
      // Span 3 covers two components because Get_HFNR01_L reports it as nr_bfy3 + nr_bfy2; it is
      // also the only mapping here with a fourth argument of 1.
      string[] HFNR01Span6 = new string[2] {"nr_bfy2", "nr_bfy3"};

      // The top-flange outline is a skew followed by a vertical-horizontal-vertical step; the
      // bottom-flange list below ends in the matching right skew.
      List<EdgePattern> NotchSkewLeft2 = new List<EdgePattern> {
        mEdgeLineSkewLeft, mEdgeLineVerticalDown, mEdgeLineHorizLeft, mEdgeLineVerticalDown
      };
      List<EdgePattern> NotchVerticalsSkewRight2 = new List<EdgePattern> {mEdgeLineVerticalDown, mEdgeLineHorizRight,
        mEdgeLineVerticalDown, mEdgeLineSkewRight
      };
      // NR copes the flanges first, and both web faces get only a full-span straight vertical
      // edge.
      mBuildCopePattern = new CopePattern(IDFicepHFL_NR_01, CutTypeFlags.GalvoLin_NR_01, mProfilesL, mSidesLeftRight,
        mCopingAxisAll_FlangesFirst, CopePattern.Flags.None);
      mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, NotchSkewLeft2));
      mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, NotchVerticalsSkewRight2));
      mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown));
      mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown));

      mBuildCopePattern.AddEdgeComponents(sides_nr);
      mBuildCopePattern.AddEdgeComponents(sides_nr2);
      mBuildCopePattern.MapVariable(SpanVariableNames[0], e, HFNR01Span3, 0, false);
      mBuildCopePattern.MapVariable(SpanVariableNames[1], f, HFNR01Span4, 0, false);
      mBuildCopePattern.MapVariable(SpanVariableNames[2], g, HFNR01Span5, 0, false);
      // The default h = 0.4 is the total of nr_bfy3 and nr_bfy2 as Set_HFNR01_L splits it.
      mBuildCopePattern.MapVariable(SpanVariableNames[3], h, HFNR01Span6, 1, false);

      mBuildCopePattern.AddDelegateGetAndSet(DelegateGet_HFNR01_L, DelegateSet_HFNR01_L);
      mBuildCopePattern.AddDelegateVariableBounds(DelegateBounds_HFNR01);
      AddPattern(mBuildCopePattern);



      #region Notch 01
      // ND reuses the nr_ component names but binds them to later bottom-flange points (bf5, bf4,
      // bf3, bf2), because its flange outlines have six edges rather than four.
      string[] sides_nd = new string[] {"nr_bfx3=bf5.x", "nr_bfx1=bf3.x"};
      string[] sides_nd2 = new string[] {"nr_bfy3=bf5.y", "nr_bfy2=bf4.y", "nr_bfy0=bf2.y"};

      // Six-edge flange outlines: the skew plus two steps on top, and two steps plus the skew on
      // the bottom.
      List<EdgePattern> NotchSkewNotch = new List<EdgePattern> {mEdgeLineSkewLeft, mEdgeLineVerticalDown, mEdgeLineHorizLeft,
        mEdgeLineVerticalDown, mEdgeLineHorizLeft, mEdgeLineVerticalDown
      };
      List<EdgePattern> NotchNotchSkew = new List<EdgePattern> {mEdgeLineVerticalDown, mEdgeLineHorizRight, mEdgeLineVerticalDown,
        mEdgeLineHorizRight, mEdgeLineVerticalDown, mEdgeLineSkewRight
      };
      List<EdgePattern> NotchSkewLeftRight3 = new List<EdgePattern> {mEdgeLineSkewLeft, mEdgeLineVerticalDown, mEdgeLineSkewRight};
      List<EdgePattern> NotchSkewLeftRight4 = new List<EdgePattern> {mEdgeLineSkewLeft, mEdgeLineVerticalDown, mEdgeLineSkewRight};


      // All entries except index 3 are made optional in both six-edge lists, so only the middle
      // vertical of the top outline and the middle horizontal of the bottom outline stay required.
      NotchSkewNotch[0] = NotchSkewNotch[0].CloneAndSetOptional();      // mEdgeLineSkewLeft
      NotchSkewNotch[1] = NotchSkewNotch[1].CloneAndSetOptional();      // mEdgeLineVerticalDown
      NotchSkewNotch[2] = NotchSkewNotch[2].CloneAndSetOptional();      // mEdgeLineHorizLeft
      NotchSkewNotch[4] = NotchSkewNotch[4].CloneAndSetOptional();      // mEdgeLineHorizLeft
      NotchSkewNotch[5] = NotchSkewNotch[5].CloneAndSetOptional();      // mEdgeLineVerticalDown
      NotchNotchSkew[0] = NotchNotchSkew[0].CloneAndSetOptional();      // mEdgeLineVerticalDown
      NotchNotchSkew[1] = NotchNotchSkew[1].CloneAndSetOptional();      // mEdgeLineHorizRight
      NotchNotchSkew[3] = NotchNotchSkew[3].CloneAndSetOptional();      // mEdgeLineHorizRight
      NotchNotchSkew[4] = NotchNotchSkew[4].CloneAndSetOptional();      // mEdgeLineVerticalDown
      NotchNotchSkew[5] = NotchNotchSkew[5].CloneAndSetOptional();      // mEdgeLineSkewRight
      NotchSkewLeftRight4[2] = NotchSkewLeftRight4[2].CloneAndSetOptional();
      NotchSkewLeftRight3[0] = NotchSkewLeftRight3[0].CloneAndSetOptional();


      // ND combines both shapes: it uses the web-first axis like NL and the optional-skew web
      // lists built just above.
      mBuildCopePattern = new CopePattern(IDFicepHFL_ND_01, CutTypeFlags.GalvoLin_ND_01, mProfilesL, mSidesLeftRight,
        mCopingAxisAll_WebFirst, CopePattern.Flags.None);
      mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, NotchSkewLeftRight3));
      mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, NotchSkewLeftRight4));
      mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, NotchSkewNotch));
      mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, NotchNotchSkew));

      // ND carries the NL components and the ND-bound nr_ components together, so both sets of
      // keys are available to its callbacks.
      mBuildCopePattern.AddEdgeComponents(sides_nl);
      mBuildCopePattern.AddEdgeComponents(sides_nl2);
      mBuildCopePattern.AddEdgeComponents(sides_nl3);
      mBuildCopePattern.AddEdgeComponents(sides_nl4);
      mBuildCopePattern.AddEdgeComponents(sides_nd);
      mBuildCopePattern.AddEdgeComponents(sides_nd2);

      // Spans 0 to 3 reuse the NR mappings and defaults, and spans 4 to 7 reuse the NL ones, so
      // SpanVariableNames must hold at least eight names here.
      mBuildCopePattern.MapVariable(SpanVariableNames[0], e, HFNR01Span3, 0, false);
      mBuildCopePattern.MapVariable(SpanVariableNames[1], f, HFNR01Span4, 0, false);
      mBuildCopePattern.MapVariable(SpanVariableNames[2], g, HFNR01Span5, 0, false);
      mBuildCopePattern.MapVariable(SpanVariableNames[3], h, HFNR01Span6, 1, false);
      // NL mappings move to spans 4 to 7 in this pattern, while Get_HFNL01_L and Bounds_HFNL01
      // match NL values against spans 0 to 3.
      mBuildCopePattern.MapVariable(SpanVariableNames[4], a, HFNL01Span0, 0, false);

      mBuildCopePattern.MapVariable(SpanVariableNames[5], b, HFNL01Span1, 0, false);
      mBuildCopePattern.MapVariable(SpanVariableNames[6], c, HFNL01Span2, 0, false);
      mBuildCopePattern.MapVariable(SpanVariableNames[7], d, HFNL01Span3, 0, false);
      mBuildCopePattern.AddDelegateGetAndSet(DelegateGet_HFND01_L, DelegateSet_HFND01_L);
      mBuildCopePattern.AddDelegateVariableBounds(DelegateBounds_HFND01);
      AddPattern(mBuildCopePattern);
      #endregion
    }


    /// <summary>
    /// Calculates and returns the width required of a flange chamfer to allow the height of the chamfer given the slope of the chamfer and
    /// the depth of the flange to be chamfferred.
    /// </summary>
    double GetWidthOfFlangeBevelCreatedByWebChamfer(PieceView pieceView, double c, double d)
    {
      // Stays 0 when either c or d is 0, which also avoids dividing by zero.
      double fakeOBWidth = 0;

      // Take this opportunity to calculate the width of the chamfer that would be created by the
      // web chamfer defined and pass that up to the pattern
      if ((c != 0) && (d != 0))
      {
        // The depth is capped by the top flange's plate depth, even though the result is written
        // to a bottom-flange component in Set_HFNL01_L.
        double xPlateDepth = pieceView.GetProfileView(FaceType.TopFlange).PlateDepth;
        // Only the part of the chamfer height that fits in the plate produces a bevel.
        double xDepth = (d < xPlateDepth) ? d : xPlateDepth;
        double xSlope = d / c;
        // Equals xDepth * c / d. Example: c = 10, d = 20, plate depth 8 gives xDepth = 8, slope =
        // 2 and width 4; if d does not exceed the plate depth, the result is simply c.
        fakeOBWidth = xDepth / xSlope;
      }
      return fakeOBWidth;
    }

    /// <summary>
    /// Set callback for NL: reads the four span values from the co-variables and rewrites every NL
    /// edge component from them.
    /// </summary>
    public void DelegateSet_HFNL01_L(CopeVariable var)
    {
      CopeVariable SpanVariableNames_0;
      var.GetCoVariable(SpanVariableNames[0], out SpanVariableNames_0);

      CopeVariable SpanVariableNames_1;
      var.GetCoVariable(SpanVariableNames[1], out SpanVariableNames_1);

      CopeVariable SpanVariableNames_2;
      var.GetCoVariable(SpanVariableNames[2], out SpanVariableNames_2);

      CopeVariable SpanVariableNames_3;
      var.GetCoVariable(SpanVariableNames[3], out SpanVariableNames_3);

      // All four spans are passed in span order, so Set_HFNL01_L always recomputes the whole
      // outline rather than just the edited span.
      Set_HFNL01_L(var, SpanVariableNames_0.Value, SpanVariableNames_1.Value,
                SpanVariableNames_2.Value, SpanVariableNames_3.Value);
    }



    /// <summary>
    /// The implementation of the API method to query the actual variables created from the pattern - needed by dependent editing functions.
    /// </summary>
    public void DelegateGet_HFNL01_L(CopeVariable var)
    {
      // Get_HFNL01_L leaves this at 0 for a name it does not recognise, so an unmatched variable
      // is set to 0.
      double value = 0;

      Get_HFNL01_L(var, var.Name, out value);
      var.SetValue(value);
    }




    /// <summary>
    /// Bounds callback for NL: gathers the four span values and delegates the limit calculation to
    /// Bounds_HFNL01.
    /// </summary>
    public bool Delegate_HFNL01Bounds(CopeVariable var, ref double min, ref double max)
    {
      // Passed as ndWidth, so for NL the span 2 limit is not reduced by any notch width.
      double e = 0;

      CopeVariable SpanNames_0;
      var.GetCoVariable(SpanVariableNames[0], out SpanNames_0);

      CopeVariable SpanNames_1;
      var.GetCoVariable(SpanVariableNames[1], out SpanNames_1);

      CopeVariable SpanNames_2;
      var.GetCoVariable(SpanVariableNames[2], out SpanNames_2);

      CopeVariable SpanNames_3;
      var.GetCoVariable(SpanVariableNames[3], out SpanNames_3);

      // Returns false and leaves min 0, max the web height when the variable is not one of the
      // four NL spans.
      return Bounds_HFNL01(var, var.Name, e, SpanNames_0.Value, SpanNames_1.Value, SpanNames_2.Value, SpanNames_3.Value, 
                                                                              ref min, ref max);
    }




    /// <summary>
    /// Writes the web components directly from the spans and derives the remaining web and flange
    /// components from the piece geometry, so the y components add up to the plate heights.
    /// </summary>
    private void Set_HFNL01_L(CopeVariable var, double a, double b, double c, double d)
    {
      // Bevel width on the flange caused by the web chamfer with height c and depth d; see
      // GetWidthOfFlangeBevelCreatedByWebChamfer for the arithmetic.
      double vbf_t7 = GetWidthOfFlangeBevelCreatedByWebChamfer(var.Cope.PieceView, c, d);

      // Requires getting wf/bf heights
      PieceView piece = var.Cope.PieceView;
      ProfileView xPV = piece.GetProfileView(FaceType.WebFront);
      double tl_wfy1_plate_height = xPV.ProfileSize.Y;
      double t1 = piece.OriginalPiece.Section.WebThickness;
      ProfileView yPV = piece.GetProfileView(FaceType.BotFlange);
      double tl_bfy2_plate_height = yPV.ProfileSize.Y;


      // Spans map one-to-one onto the NL components listed in HFNL01Span0 to HFNL01Span3.
      var.EdgeComponents["nl_wfx0"].SetComponentValue(a);
      var.EdgeComponents["nl_wfy0"].SetComponentValue(b);
      var.EdgeComponents["nl_wfx2"].SetComponentValue(c);
      var.EdgeComponents["nl_wfy2"].SetComponentValue(d);

      // Straight vertical left between the two chamfers, so wfy0 + wfy1 + wfy2 equals the web
      // height. Example: height 100, b = 20, d = 30 gives 50. Bounds_HFNL01 limits b and d so that
      // this value is not negative.
      double z = tl_wfy1_plate_height - (b + d);
      var.EdgeComponents["nl_wfy1"].SetComponentValue(z);
      // Keeps the flange bevel in step with the current web chamfer instead of having it edited
      // separately.
      var.EdgeComponents["nl_bfx1"].SetComponentValue(vbf_t7);
      // The bottom flange is split at the web thickness, so nl_bfy0 + nl_bfy2 equals the bottom
      // flange's profile height.
      var.EdgeComponents["nl_bfy0"].SetComponentValue(t1);
      var.EdgeComponents["nl_bfy2"].SetComponentValue(tl_bfy2_plate_height - t1);
    }



    /// <summary>
    /// Reads the value of the named span variable from the edge component that holds it.
    /// </summary>
    private void Get_HFNL01_L(CopeVariable var, string varNameInNL, out double value)
    {
      // Unmatched names fall through with value 0; comparisons are ordinal, so case must match
      // exactly.
      value = 0;

      // HF_L_NL01
      if (string.Compare(varNameInNL, SpanVariableNames[0], StringComparison.Ordinal) == 0)
      {
        var.EdgeComponents["nl_wfx0"].GetComponentValue(out value);
      }
      else if (string.Compare(varNameInNL, SpanVariableNames[1], StringComparison.Ordinal) == 0)
      {
        var.EdgeComponents["nl_wfy0"].GetComponentValue(out value);
      }
      else if (string.Compare(varNameInNL, SpanVariableNames[2], StringComparison.Ordinal) == 0)
      {
        var.EdgeComponents["nl_wfx2"].GetComponentValue(out value);
      }
      else if (string.Compare(varNameInNL, SpanVariableNames[3], StringComparison.Ordinal) == 0)
      {
        var.EdgeComponents["nl_wfy2"].GetComponentValue(out value);
      }
    }



    /// <summary>
    /// Sets min and max for one NL span. Every span starts with min 0 and max equal to the web
    /// height; the branches then narrow max by the other spans and by the limits coming from other
    /// cope sides.
    /// </summary>
    private bool Bounds_HFNL01(CopeVariable var, string varNameInNR, double ndWidth, double a, double b, double c, double d, ref double min, ref double max)
    {
      bool ret = false;
      PieceView piece = var.Cope.PieceView;

      ProfileView xPV = piece.GetProfileView(FaceType.WebFront);
      double tl_webf_flth = piece.OriginalPiece.Section.FlangeThickness;
      double p1_tl_wfy1_plate_height = xPV.ProfileSize.Y;
      // Horizontal spans are held to 90% of the web's x size.
      double p1_tl_wfx1_plate_depth = xPV.ProfileSize.X * 0.9;


      #region wf chamfer Height a! safe
      min = 0;
      max = p1_tl_wfy1_plate_height;
      // The x component of this vector caps the horizontal spans, so they stay clear of limits set
      // by the other cope sides.
      Vector2 inner = GetLimitsDefinedByOtherCopeSidesForVariableBounds(var, true);
      if (string.Compare(varNameInNR, SpanVariableNames[0], StringComparison.Ordinal) == 0)
      {
        // Span 0 is limited by whichever is smaller, the 90% web width or the limit from the other
        // sides.
        max = Math.Min(p1_tl_wfx1_plate_depth, inner.X);
        ret = true;
      }
      #endregion


      #region wf chamfer Depth b!
      else if (string.Compare(varNameInNR, SpanVariableNames[1], StringComparison.Ordinal) == 0)
      {
        // Keeps b + d within the web height so nl_wfy1 in Set_HFNL01_L does not go negative.
        // Example: height 100, d = 30 gives max 70.
        max = p1_tl_wfy1_plate_height - d;
        ret = true;
      }
      #endregion


      #region wf chamfer height c - interlock!
      else if (string.Compare(varNameInNR, SpanVariableNames[2], StringComparison.Ordinal) == 0)
      {
        double cd = ndWidth;
        // Same cap as span 0, reduced by ndWidth; the NL bounds callback passes 0, so here it
        // matches span 0.
        max = Math.Min(p1_tl_wfx1_plate_depth - cd, inner.X - cd);
        ret = true;
      }
      #endregion


      #region wf chamfer depth d! - interlock
      else if (string.Compare(varNameInNR, SpanVariableNames[3], StringComparison.Ordinal) == 0)
      {
        min = 0;
        // Mirror of the span 1 rule, with b and d swapped.
        max = p1_tl_wfy1_plate_height - b;
        ret = true;
      }
      #endregion


      // True only when the name matched one of the four NL spans.
      return ret;
    }



    /// <summary>
    /// Set callback for NR: first reconciles spans 1 and 3, then reads all four spans and rewrites
    /// the bottom-flange components.
    /// </summary>
    public void DelegateSet_HFNR01_L(CopeVariable var)
    {
      // Runs before the values are read, so any adjustment PreSet makes to the partner variable is
      // already included in the values passed on.
      PreSet_HFNR01_L(var);

      CopeVariable SpanNVH;
      var.GetCoVariable(SpanVariableNames[0], out SpanNVH);

      CopeVariable SpanVHW;
      var.GetCoVariable(SpanVariableNames[1], out SpanVHW);

      CopeVariable SpanVWH;
      var.GetCoVariable(SpanVariableNames[2], out SpanVWH);

      CopeVariable SpanVariableNames_3;
      var.GetCoVariable(SpanVariableNames[3], out SpanVariableNames_3);

      // Passed as 0, so the full bottom-flange height is used as the notch depth in Set_HFNR01_L.
      double notchSpanY = 0;
      
      Set_HFNR01_L(var, notchSpanY, SpanNVH.Value, SpanVHW.Value, SpanVWH.Value, SpanVariableNames_3.Value);
    }



    /// <summary>
    /// The implementation of the API method to query the actual variables created from the pattern - needed by dependent editing functions.
    /// </summary>
    public void DelegateGet_HFNR01_L(CopeVariable var)
    {
      // Get_HFNR01_L leaves this at 0 for a name it does not recognise, so an unmatched variable
      // is set to 0.
      double value = 0;

      Get_HFNR01_L(var, var.Name, out value);
      var.SetValue(value);
    }




    /// <summary>
    /// Implements the method needed to return optimally safe moving limits for the edge components of a pattern.
    /// </summary>
    public bool DelegateBounds_HFNR01(CopeVariable var, ref double min, ref double max)
    {
      // Passed as Bounds_HFNR01's third argument, as in the NL bounds callback.
      double e = 0;

      CopeVariable SpanNames_0;
      var.GetCoVariable(SpanVariableNames[0], out SpanNames_0);

      CopeVariable SpanNames_1;
      var.GetCoVariable(SpanVariableNames[1], out SpanNames_1);

      CopeVariable SpanNames_2;
      var.GetCoVariable(SpanVariableNames[2], out SpanNames_2);

      CopeVariable SpanNames_3;
      var.GetCoVariable(SpanVariableNames[3], out SpanNames_3);

      bool ret = Bounds_HFNR01(var, var.Name, e, SpanNames_0.Value, SpanNames_1.Value, SpanNames_2.Value, SpanNames_3.Value, 
                                                                              ref min, ref max);
      return ret;
    }




    /// <summary>
    /// Only spans 1 and 3 are linked here; edits to spans 0 and 2 change nothing in this step.
    /// </summary>
    private void PreSet_HFNR01_L(CopeVariable var)
    {
      CopeVariable spanVHW;
      var.GetCoVariable(SpanVariableNames[0], out spanVHW);

      CopeVariable vWH;
      var.GetCoVariable(SpanVariableNames[1], out vWH);

      CopeVariable vhw;
      var.GetCoVariable(SpanVariableNames[2], out vhw);

      CopeVariable vWHVariableNames_3;
      var.GetCoVariable(SpanVariableNames[3], out vWHVariableNames_3);

      // Editing span 1 pushes span 3 up if needed, and editing span 3 pushes span 1 down, so span
      // 3 stays at or above span 1 and the d - b written in Set_HFNR01_L is not negative.
      if (var.NameIs(SpanVariableNames[1]))
      {
        // Deal with what v.WH can do to vWHVariableNames_3 - move it away only
        var.EnsureOtherVariableIsNotLessThanThis(vWHVariableNames_3);
      }
      else if (var.NameIs(SpanVariableNames[3]))
      {
        // Deal with what vWHVariableNames_3 can do to v.WH - move it away only
        var.EnsureOtherVariableIsNotGreaterThanThis(vWH);
      }
    }



    /// <summary>
    /// Splits the bottom flange height into three stacked pieces, nr_bfy3 = b, nr_bfy2 = d - b and
    /// nr_bfy0 = height - notchSpanY - d, whose sum is the height minus notchSpanY.
    /// </summary>
    private void Set_HFNR01_L(CopeVariable var, double notchSpanY, double a, double b, double c, double d)
    {
      PieceView piece = var.Cope.PieceView;
      ProfileView xPV = piece.GetProfileView(FaceType.BotFlange);
      // With notchSpanY 0, as passed by DelegateSet_HFNR01_L, this is the full bottom-flange
      // profile height.
      double p1_tl_bfy0_nch_depth = xPV.ProfileSize.Y - notchSpanY;

      var.EdgeComponents["nr_bfx3"].SetComponentValue(a);
      var.EdgeComponents["nr_bfy3"].SetComponentValue(b);
      var.EdgeComponents["nr_bfx1"].SetComponentValue(c);
      // Span 3 is stored as the difference from span 1. Example: b = 10, d = 30 gives nr_bfy2 =
      // 20.
      var.EdgeComponents["nr_bfy2"].SetComponentValue(d - b);
      // Example: height 50, d = 30 gives 20, so 10 + 20 + 20 adds back up to 50.
      var.EdgeComponents["nr_bfy0"].SetComponentValue(p1_tl_bfy0_nch_depth - d);
    }



    /// <summary>
    /// The implementation of the API method to query the actual variables created from the pattern - needed by dependent editing functions.
    /// </summary>
    private void Get_HFNR01_L(CopeVariable var, string varNameInNR, out double value)
    {
      // Unmatched names return 0.
      value = 0;

      if (string.Compare(varNameInNR, SpanVariableNames[0], StringComparison.Ordinal) == 0)
      {
        var.EdgeComponents["nr_bfx3"].GetComponentValue(out value);
      }
      // Starts a new comparison chain rather than continuing the one above; a span 0 name matches
      // none of the names below, so its value is kept.
      if (string.Compare(varNameInNR, SpanVariableNames[1], StringComparison.Ordinal) == 0)
      {
        var.EdgeComponents["nr_bfy3"].GetComponentValue(out value);
      }
      else if (string.Compare(varNameInNR, SpanVariableNames[2], StringComparison.Ordinal) == 0)
      {
        var.EdgeComponents["nr_bfx1"].GetComponentValue(out value);
      }
      else if (var.NameIs(SpanVariableNames[3]))
      {
        double nr_bfy3;
        var.EdgeComponents["nr_bfy3"].GetComponentValue(out nr_bfy3);

        double nr_bfy2;
        var.EdgeComponents["nr_bfy2"].GetComponentValue(out nr_bfy2);

        // Rebuilds span 3 as the total of the two components Set_HFNR01_L split it into, for
        // example 10 + 20 = 30.
        value = nr_bfy3 + nr_bfy2;
      }
    }
    #endregion






    # region library deprecated



    /// <summary>
    /// The body is empty, so calling this adds no patterns.
    /// </summary>
    void BuildDeprecatedLibrary()
    {
    }
    #endregion
  }
}
